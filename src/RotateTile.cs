using UnityEngine;

/// <summary>
/// Turns 180 degrees about the pivot on each mouse release.
/// </summary>
public class RotateTile : MonoBehaviour
{
	public Transform pivot;
	private bool rotate;
	private float currAngle;
	private float targetAngle;

	// Use this for initialization
	void Start ()
	{
		currAngle = transform.rotation.eulerAngles.z;
		targetAngle = currAngle + 180;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (Input.GetMouseButtonUp (0)) {
			rotate = true;
		}
		if (rotate == true) {
			// Moves the pivot to the origin, rotates, then moves back, so the spin is about the
			// pivot.
			transform.position += transform.rotation * pivot.position;
			float angle = currAngle + Time.deltaTime * 100;
			if (angle > targetAngle) {
				angle = targetAngle;
				targetAngle = angle + 180;
				rotate = false;
			}
			// Rotate adds to the current rotation, which already includes all earlier steps, so it
			// takes only this frame's step.
			transform.Rotate (0, 0, angle - currAngle);
			currAngle = angle;
			transform.position -= transform.rotation * pivot.position;
		}
	}
}
