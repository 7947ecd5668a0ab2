/*
 * Animates one result character. On enable it grows from zero height and moves vertically along
 * the property curves over resultCharAnimationTime. SetReverse then slides it toward x = 0 while
 * fading it out over popupPlayButtonTime. The full height and start position are captured once in
 * Awake and restored on each enable.
 */
using UnityEngine;

public class ResultChar : MonoBehaviour
{
	private float height;
	private bool ani;
	private float currTime;
	private UISprite sprite;
	private Vector3 startPos;
	private bool reverse;

	void Awake ()
	{
		sprite = GetComponent<UISprite> ();
		height = sprite.height;
		startPos = transform.localPosition;
	}

	void OnEnable ()
	{
		ani = true;
		// It starts collapsed, and the first Update sets the height from the scale curve.
		sprite.height = 0;
		sprite.alpha = 1;
		currTime = 0;
		reverse = false;
		transform.localPosition = startPos;
	}

	void Update ()
	{
		if (ani) {
			currTime += Time.deltaTime;
			float result = 0;
			if (currTime > GameManager.Instance.property.resultCharAnimationTime) {
				currTime = 0;
				result = 1;
				ani = false;
			} else {
				result = currTime / GameManager.Instance.property.resultCharAnimationTime;
			}

			float s = GameManager.Instance.property.resultCharScaleAnimation.Evaluate (result);
			float p = GameManager.Instance.property.resultCharPositionAnimation.Evaluate (result);
			sprite.height = (int)(s * height);
			Vector3 localPos = transform.localPosition;
			// The position curve value is scaled by 20 and sets y directly, not relative to the
			// start y.
			localPos.y = p * 20f;
			transform.localPosition = localPos;
		}

		if (reverse) {
			currTime += Time.deltaTime;
			float result = 0;
			if (currTime > GameManager.Instance.property.popupPlayButtonTime) {
				currTime = 0;
				result = 1;
				reverse = false;
			} else {
				result = currTime / GameManager.Instance.property.popupPlayButtonTime;
			}

			Vector3 localPos = transform.localPosition;
			// Example: with startPos.x of 40 and halfway through, x is 20; at the end x is 0 and
			// alpha is 0.
			localPos.x = startPos.x * (1 - result);
			transform.localPosition = localPos;
			sprite.alpha = 1 - result;
		}
	}

	public void SetReverse ()
	{
		reverse = true;
		currTime = 0;
		// This stops the grow animation, so the two blocks never advance currTime in the same
		// frame.
		ani = false;
	}
}
