/*
 * Base for screens that route Escape presses. The topmost popup gets them first; otherwise
 * PrevPage goes to the screen stored in prevPage.
 */
using UnityEngine;

public class Page : MonoBehaviour {

	public enum PageType
	{
		None = -1,
		Start = 0,
		Pack = 1,
		PackList = 2,
		Game = 3,

		MAX_TYPE = 4,
	}

	/// <summary>
	/// Shared by every page. Popups form a chain through parentPopup, and UpdatePopup steps back
	/// one link.
	/// </summary>
	public static Popup popup = null;

	protected PageType prevPage;
	protected PageType selfPage;
	public static bool loading;

	public void PrevPage()
	{
		switch(prevPage)
		{
		case PageType.Start:
			// Back from the start scene quits the app, and back from anywhere else returns to the
			// start scene.
			if(ISingleton<GameManager>.Instance.startScene.activeSelf)
			{
				Application.Quit();
			}
			else
			{
				ISingleton<GameManager>.Instance.ChangeStartScene();
			}
			break;
		case PageType.Pack:
			ISingleton<GameManager>.Instance.ChangeGameTypeSelectScene(PageType.None);
			break;
		case PageType.PackList:
			ISingleton<GameManager>.Instance.ChangePackListScene(
				ISingleton<GameManager>.Instance.GetCurrentGameType(),
				PageType.None);
			break;
		case PageType.Game:
			ISingleton<GameManager>.Instance.PlayRecent();
			break;
		}

		// The button sound plays after every case, including quit.
		ISingleton<SoundManager>.Instance.PlaySound("button");
	}
	public void SetPrevPage(PageType _prevPage) 
	{ 
		// Passing None keeps the current value.
		if(_prevPage != PageType.None)
			prevPage = _prevPage;
	}

	protected virtual void Update()
	{
		if(Input.GetKeyUp(KeyCode.Escape) && !loading)
		{
			if(popup != null)
			{
				popup.OnBackButton();
			}
			else
			{
				PrevPage();
			}
		}
	}

	public static void UpdatePopup()
	{
		if(popup != null)
		{
			popup = popup.parentPopup;
		}
	}
}
