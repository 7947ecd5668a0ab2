/*
 * Handles the two buttons of a prompt popup. ReviewNow stores the accepted flag and opens an
 * external URL. Later stores the cancel flag, plus the second one when isSecondReview is set. Both
 * hide the popup, refresh Page's popup state and play the button sound.
 */
using UnityEngine;

public class Review : MonoBehaviour
{
	[HideInInspector]
	public string sceneName;
	[HideInInspector]
	public int stageIndex;
	[HideInInspector]
	public bool isSecondReview;

	public void ReviewNow ()
	{
		GameManager.Instance.SetReviewOK ();
		gameObject.SetActive (false);
		Page.UpdatePopup ();		
		SoundManager.Instance.PlaySound ("button");

		Application.OpenURL ("market://details?id=com.example.tikadak");
	}

	public void Later ()
	{
		GameManager.Instance.SetReviewCancel ();
		if (isSecondReview) {
			GameManager.Instance.SetReviewCancel2 ();
		}
		gameObject.SetActive (false);
		Page.UpdatePopup ();
		SoundManager.Instance.PlaySound ("button");
	}

	void OnEnable ()
	{
		Popup popup = gameObject.GetComponent<Popup> ();
		// Closing the popup any other way is treated as Later.
		popup.closeEvent = new Popup.CloseEvent (Later);
		Page.popup = popup;
	}
}
