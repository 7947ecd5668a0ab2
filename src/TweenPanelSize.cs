using System.Collections;
using UnityEngine;

/// <summary>
/// Size of the result panel, a widget on this object. ResultText calls SetReverse when a type is
/// complete: after the crown glow the panel shrinks to nothing over popupPlayButtonTime, as
/// GamePopupBackground.Reverse does with its width. Enabling it again restores its size.
/// </summary>
public class TweenPanelSize : MonoBehaviour
{
	private UIWidget widget;
	private int startWidth;
	private int startHeight;

	void Awake ()
	{
		widget = GetComponent<UIWidget> ();
		// The size set in the scene is the full size that OnEnable restores.
		startWidth = widget.width;
		startHeight = widget.height;
	}

	void OnEnable ()
	{
		widget.width = startWidth;
		widget.height = startHeight;
		widget.enabled = true;
	}

	public void SetReverse ()
	{
		StartCoroutine (Reverse ());
	}

	private IEnumerator Reverse ()
	{
		float waitTime = GameManager.Instance.property.resultCrownGlowTime;
		yield return new WaitForSeconds (waitTime);

		// As in GamePopupBackground, the shrink is instant when the puzzle was not cleared.
		float duration = GameManager.Instance.GetCurrentClear () ? GameManager.Instance.property.popupPlayButtonTime : 0.0f;
		float currTime = 0;
		while (currTime < duration) {
			float f = 1.0f - currTime / duration;
			widget.width = Mathf.RoundToInt (startWidth * f);
			widget.height = Mathf.RoundToInt (startHeight * f);
			yield return null;
			currTime += Time.deltaTime;
		}

		widget.width = 0;
		widget.height = 0;
		// Hidden at the end, like GamePopupBackground's sprite after its reverse.
		widget.enabled = false;
	}
}
