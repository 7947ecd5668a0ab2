/*
 * Moves a texture along a spherical interpolation from "from" to "to" once every updateTime,
 * repeating, offset from its position at Start.
 */
using UnityEngine;

public class TutorialType2 : TutorialType
{
	public UITexture uiTex;
	public Vector3 from = new Vector3 (360, 0, 0);
	public Vector3 to = new Vector3 (0, -360, 0);
	public float currTime;
	public float updateTime = 1f;
	private Vector3 startPos;

	// Use this for initialization
	void Start ()
	{
		startPos = uiTex.transform.localPosition;
	}
	
	void OnEnable ()
	{
		currTime = 0;
	}

	void OnDisable ()
	{
	}

	void Update ()
	{
		currTime += Time.deltaTime;
		// The modulo restarts the sweep each cycle, so the texture returns to start plus "from" at
		// the beginning of each period.
		currTime %= updateTime;
		float t = currTime / updateTime;
		Vector3 vec = Vector3.Slerp (from, to, t);
		uiTex.transform.localPosition = startPos + vec;
	}
}
