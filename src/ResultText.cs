/*
 * Reveals the result characters one at a time on enable, or all at once for a failed result, and
 * hides them again on disable. After the last character, it starts a reverse sequence of panel,
 * characters and inner background when a panel tween is set and GetCurrentAllPackClear is true. It
 * starts a crown glow when GetCurrentAllClear is true. When neither starts, it clears the popup's
 * animating flag.
 */
using UnityEngine;
using System.Collections;

public class ResultText : MonoBehaviour
{
	public GameObject[] chars;
	public bool failed;
	private bool ani;
	private float currTime;
	private int currIndex;
	public TweenPanelSize tweenPanelSize;
	public GamePopupBackground innerBackground;
	public GameObject crownGlow;

	void OnEnable ()
	{
		currTime = 0;
		currIndex = 0;
		if (failed == false) {
			ani = true;
		} else {
			foreach (GameObject go in chars) {
				go.SetActive (true);
			}
			// Shown at once, with no crown glow or reverse to follow: the popup takes its buttons.
			GameManager.Instance.gamePopup.animating = false;
		}
	}

	void Update ()
	{
		if (ani) {
			currTime += Time.deltaTime;
			// This is a loop so a long frame can reveal several characters. For example, a 0.1 s
			// interval and a 0.25 s frame reveal two and carry 0.05 s over.
			while (currTime > GameManager.Instance.property.resultCharShownInterval) {
				chars [currIndex++].SetActive (true);
				currTime -= GameManager.Instance.property.resultCharShownInterval;
				// chars must not be empty, since the first reveal indexes element 0.
				if (currIndex >= chars.Length) {
					currTime = 0;
					currIndex = 0;
					ani = false;
					if (tweenPanelSize != null && GameManager.Instance.GetCurrentAllPackClear () == true) {
						StartCoroutine (Reverse ());
					}
					// When both conditions hold, the glow and the reverse both start, and this
					// code leaves the animating flag set.
					if (GameManager.Instance.GetCurrentAllClear () == true) {
						StartCoroutine (EnableCrownGlow ());
					} else if (tweenPanelSize == null || GameManager.Instance.GetCurrentAllPackClear () == false) {
						// Neither the crown glow nor the reverse follows: the popup takes its buttons.
						GameManager.Instance.gamePopup.animating = false;
					}
					break;
				}
			}
		}
	}

	void OnDisable ()
	{
		// Hides every character so the next enable reveals them from the start.
		foreach (GameObject go in chars) {
			go.SetActive (false);
		}

		if (crownGlow != null) {
			crownGlow.SetActive (false);
		}
	}

	private IEnumerator ReverseTextAni ()
	{
		// The characters reverse only after a further crown-glow time, once the panel and
		// background have started reversing.
		float waitTime = GameManager.Instance.property.resultCrownGlowTime;
		yield return new WaitForSeconds (waitTime);

		foreach (GameObject go in chars) {
			ResultChar rc = go.GetComponent<ResultChar> ();
			rc.SetReverse ();
		}
	}

	private IEnumerator Reverse ()
	{
		float waitTime = GameManager.Instance.property.resultCharAnimationTime;
		// Waits the character animation time, so the last revealed character has finished growing.
		yield return new WaitForSeconds (waitTime);
		tweenPanelSize.SetReverse ();
		StartCoroutine (ReverseTextAni ());
		innerBackground.SetReverse ();
	}

	private IEnumerator EnableCrownGlow ()
	{
		float waitTime = GameManager.Instance.property.resultCharAnimationTime;
		yield return new WaitForSeconds (waitTime);
		if (crownGlow != null) {
			crownGlow.SetActive (true);
		}
	}
}
