using UnityEngine;
using System.Collections;

/// <summary>
/// The difficulty select screen. Every array holds one entry per GameType, in GameType order. Each
/// type button's click calls OnClickGameType with its GameType, which opens the type's pack list
/// only when the type is open (ChangePackListScene itself does not look at locks).
/// </summary>
public class GameTypeSelect : Page
{
	public delegate void FadeInEnd (PageType prevPage);

	/// <summary>
	/// Shows the type's crowns as "current/max".
	/// </summary>
	public UILabel[] crownLabel;
	public GameObject[] lockObject;
	/// <summary>
	/// Marks the type that the last finished type has just opened.
	/// </summary>
	public GameObject[] newMark;
	/// <summary>
	/// The screen's widget that FadeIn fades from alpha 0 to 1.
	/// </summary>
	public UIWidget fadeWidget;

	/// <summary>
	/// Set by JumpToGameTypeSelect to the type just finished; the next UpdateUI marks the type after
	/// it as new and clears this back to -1.
	/// </summary>
	[HideInInspector]
	public int unlockGameType = -1;
	/// <summary>
	/// The type marked new, until the screen is left.
	/// </summary>
	private int newGameType = -1;
	private bool fading = false;

	void Awake ()
	{
		selfPage = PageType.Pack;
	}

	void OnDisable ()
	{
		newGameType = -1;

		// A fade cut short leaves the back key free and the screen fully shown.
		if (fading) {
			fading = false;
			loading = false;
			fadeWidget.alpha = 1.0f;
		}
	}

	public void UpdateUI ()
	{
		if (unlockGameType >= 0) {
			newGameType = unlockGameType + 1;
			unlockGameType = -1;
		}

		for (int i = 0; i < 6; i++) {
			GameType gameType = (GameType)i;

			CrownInfo crownInfo = GameManager.Instance.GetCrownInfo (gameType);
			crownLabel [i].text = crownInfo.current + "/" + crownInfo.max;

			// A type is open when its first pack is.
			bool unlock = GameManager.Instance.IsUnlock (gameType, 0);
			lockObject [i].SetActive (unlock == false);
			newMark [i].SetActive (unlock && i == newGameType);
		}
	}

	/// <summary>
	/// Opens the type's pack list; a locked type does nothing.
	/// </summary>
	public void OnClickGameType (GameType gameType)
	{
		if (GameManager.Instance.IsUnlock (gameType, 0) == false)
			return;

		GameManager.Instance.ChangePackListScene (gameType, PageType.Pack);
	}

	/// <summary>
	/// Shows this screen over the current one and fades it in over levelSelectFadeInTime, then calls
	/// back with PageType.Start (GameManager.ChangeGameTypeSelectScene, which leaves the game screen).
	/// The back key waits while it fades.
	/// </summary>
	public void FadeIn (FadeInEnd callback)
	{
		gameObject.SetActive (true);
		UpdateUI ();
		StartCoroutine (Fade (callback));
	}

	private IEnumerator Fade (FadeInEnd callback)
	{
		fading = true;
		loading = true;

		float fadeTime = GameManager.Instance.property.levelSelectFadeInTime;
		float currTime = 0;
		while (currTime < fadeTime) {
			fadeWidget.alpha = currTime / fadeTime;
			yield return null;
			currTime += Time.deltaTime;
		}
		fadeWidget.alpha = 1.0f;

		fading = false;
		loading = false;

		if (callback != null) {
			callback (PageType.Start);
		}
	}
}
