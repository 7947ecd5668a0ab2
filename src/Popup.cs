/*
 * Back-button target for pages, and it does nothing when no closeEvent is set.
 */
using UnityEngine;

public class Popup : MonoBehaviour {

	public delegate void CloseEvent();
	
	public CloseEvent closeEvent = null;

	public Popup parentPopup = null;
	
	public void OnBackButton()
	{
		if(this.closeEvent != null)
		{
			this.closeEvent();
		}
	}
}
