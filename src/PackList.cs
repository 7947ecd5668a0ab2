using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The pack list screen: one item per pack of a type, made from itemTemplate under itemParent, laid
/// out in rows of columns cells.
///
/// itemTemplate (kept inactive) is a widget with a BoxCollider2D, so it can be pressed (a
/// UIEventTrigger is added when it has none), and these children, found by index:
///   child 0 "Number": UILabel, the pack number counted from one
///   child 1 to 5 "Star0".."Star4": UISprite, "star_on" when that puzzle is clear, else "star_off"
///   child 6 "Crown": shown when all five puzzles are clear
///   child 7 "Lock": shown while the pack is locked
/// </summary>
public class PackList : Page
{
	public GameObject itemTemplate;
	public Transform itemParent;
	public int columns = 3;
	/// <summary>
	/// Distance between the centres of neighbouring items.
	/// </summary>
	public Vector2 cellSize = new Vector2 (240, 240);

	private const int numberChild = 0;
	private const int starChild = 1;
	private const int crownChild = 6;
	private const int lockChild = 7;

	private List<GameObject> lstItem = new List<GameObject> ();
	private GameType gameType;
	/// <summary>
	/// Where itemParent sits with the first row in view; the list moves up from here.
	/// </summary>
	private Vector3 listStartPosition;
	private bool listStartSet = false;

	void Awake ()
	{
		selfPage = PageType.PackList;
	}

	public void UpdateList (GameType _gameType, int recentPackIndex)
	{
		gameType = _gameType;

		// Taken on the first call, before the list has moved.
		if (listStartSet == false) {
			listStartPosition = itemParent.localPosition;
			listStartSet = true;
		}
		itemTemplate.SetActive (false);

		foreach (GameObject go in lstItem) {
			Destroy (go);
		}
		lstItem.Clear ();

		int packCount = GameManager.Instance.GetMaxPackCountFromGameType (gameType);
		for (int i = 0; i < packCount; i++) {
			GameObject go = (GameObject)Instantiate (itemTemplate);
			go.name = "Pack " + (i + 1);
			go.transform.parent = itemParent;
			go.transform.localScale = Vector3.one;
			// Rows go down from the parent, each row left to right.
			go.transform.localPosition = new Vector3 ((i % columns) * cellSize.x, -(i / columns) * cellSize.y, 0);

			UpdateItem (go, i);
			LinkClick (go, i);

			go.SetActive (true);
			lstItem.Add (go);
		}

		// Moves the list up so that the recent pack's row is the first in view.
		int recentRow = Mathf.Min (recentPackIndex, Mathf.Max (packCount - 1, 0)) / columns;
		itemParent.localPosition = listStartPosition + new Vector3 (0, recentRow * cellSize.y, 0);
	}

	void UpdateItem (GameObject go, int packIndex)
	{
		Transform t = go.transform;

		UILabel number = t.GetChild (numberChild).GetComponent<UILabel> ();
		number.text = (packIndex + 1).ToString ();

		int clearCount = 0;
		for (int i = 0; i < 5; i++) {
			bool clear = GameManager.Instance.IsClear (gameType, packIndex, i);
			clearCount += clear ? 1 : 0;
			UISprite star = t.GetChild (starChild + i).GetComponent<UISprite> ();
			star.spriteName = clear ? "star_on" : "star_off";
		}

		t.GetChild (crownChild).gameObject.SetActive (clearCount == 5);
		t.GetChild (lockChild).gameObject.SetActive (GameManager.Instance.IsUnlock (gameType, packIndex) == false);
	}

	/// <summary>
	/// The item's click calls OnClickPack with its pack index.
	/// </summary>
	void LinkClick (GameObject go, int packIndex)
	{
		UIEventTrigger trigger = go.GetComponent<UIEventTrigger> ();
		if (trigger == null) {
			trigger = go.AddComponent<UIEventTrigger> ();
		}
		trigger.onClick.Clear ();

		EventDelegate ed = new EventDelegate ();
		EventDelegate.Parameter param = new EventDelegate.Parameter ();
		param.value = packIndex;

		ed.Set (this, "OnClickPack");
		ed.parameters.SetValue (param, 0);
		trigger.onClick.Add (ed);
	}

	/// <summary>
	/// Starts the pack at its first puzzle; a locked pack does nothing.
	/// </summary>
	public void OnClickPack (int packIndex)
	{
		if (GameManager.Instance.IsUnlock (gameType, packIndex) == false)
			return;

		ISingleton<SoundManager>.Instance.PlaySound ("button");
		GameManager.Instance.NewGame (gameType, packIndex, 0);
	}
}
