/*
 * Gives the signed angle between two 2D vectors.
 */
using UnityEngine;


public class Common {

	//두벡터의 끼인각을 구한다.
	public static float Angle(Vector2 from, Vector2 to)
	{
		float fAngle = Vector2.Angle(from, to);
		// A clockwise turn gives a negative cross z, so (1,0) to (0,-1) yields -90.
		if (Vector3.Cross(from,to).z < 0)
		{
			fAngle  *= -1;
		}

		return fAngle;
	}
}
