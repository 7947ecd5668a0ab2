/*
 * Shows a count as a sprite chosen by name. On each board change after the first, it cross-fades.
 * A copy placed at the same spot fades out and destroys itself, while this object fades back in
 * and then removes its tween. firstGame skips the cross-fade on the first call after enabling, and
 * OnDisable sets it again.
 */
using UnityEngine;

public class LeftCount : MonoBehaviour
{
	private UISprite countSprite;

	[HideInInspector]
	public bool firstGame = true;

	void Awake ()
	{
		countSprite = gameObject.GetComponent<UISprite> ();
	}

	public void SetCount (int count)
	{
		// The sprite name is "no_" plus the count, so SetCount(3) asks for a sprite named "no_3".
		// Without a UISprite nothing changes.
		if (countSprite != null)
			countSprite.spriteName = "no_" + count;
	}

	public void DestroyThis ()
	{
		if (firstGame == false) {
			// The copy is made before SetCount below, so it keeps the sprite shown before this
			// call while this object is set to the new count.
			GameObject go = (GameObject)Instantiate (gameObject);

			TweenAlpha ta = go.GetComponent<TweenAlpha> ();
			if (ta == null) {
				ta = go.AddComponent<TweenAlpha> ();
			}
			// Both tweens use the board-change wait time, so the fade-out and fade-in run over the
			// same span.
			ta.duration = GameManager.Instance.property.waitTimeForBoardChange;
			ta.from = 1;
			ta.to = 0;
			LeftCount lc = go.GetComponent<LeftCount> ();
			EventDelegate ed = new EventDelegate (lc, "TweenEnd");
			ta.onFinished.Add (ed);

			Vector3 localPos = transform.localPosition;
			go.transform.parent = transform.parent;
			go.transform.localScale = Vector3.one;
			go.transform.localPosition = localPos;

			// TweenEnd2 removes this tween once it finishes, so a later call normally adds a fresh
			// one here.
			TweenAlpha ta2 = gameObject.GetComponent<TweenAlpha> ();
			if (ta2 == null) {
				ta2 = gameObject.AddComponent<TweenAlpha> ();
			}
			ta2.duration = GameManager.Instance.property.waitTimeForBoardChange;
			ta2.from = 0;
			ta2.to = 1;

			EventDelegate ed2 = new EventDelegate (this, "TweenEnd2");
			ta2.onFinished.Add (ed2);
		} else {
			firstGame = false;
		}
		SetCount (3);
	}

	void OnDisable ()
	{
		// Sets the first-call skip again, so the next DestroyThis after re-enabling only sets the
		// count.
		firstGame = true;
	}

	public void TweenEnd ()
	{
		Destroy (gameObject);
	}

	public void TweenEnd2 ()
	{
		TweenAlpha ta = gameObject.GetComponent<TweenAlpha> ();
		if (ta != null) {
			Destroy (ta);
		}
	}
}
