using UnityEngine;

/// <summary>
/// The hint popup's confirm box ("use a hint?"). While it shows it is the open popup, above the hint
/// popup: set parentPopup to the hint popup's Popup, so that closing the box hands the back key back
/// to the hint popup. Its buttons call HintPopup.ShowHint and HintPopup.HideMessageBox.
/// </summary>
public class UseHint : Popup
{
	void OnEnable ()
	{
		closeEvent = ClosePopup;
		Page.popup = this;
	}

	/// <summary>
	/// Hides the box and pops the popup stack back to the hint popup; does nothing while hidden.
	/// </summary>
	public void ClosePopup ()
	{
		if (gameObject.activeSelf == false)
			return;
		gameObject.SetActive (false);
		Page.UpdatePopup ();
	}
}
