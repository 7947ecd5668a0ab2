/*
 * Runs a tile puzzle game in Unity. At start it reads a color table and a pack table from
 * Resources into flat lists of color sets, pack sets and tile sets, and it indexes the packs by
 * board size in lstGameType. It switches between the start, type-select, pack-list and game
 * screens by turning their GameObjects on and off. A puzzle starts through NewGame, which may show
 * an ad first, and then NewGame2. NewGame2 either makes the current board disappear, whose
 * BoardDistroyed callback then runs the CreateGame coroutine, or runs CreateGame directly when
 * there is no board. Progress lives in a Record, and crowns, score and achievements are derived
 * from it.
 */
#pragma warning disable 162
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Other scripts reach this through ISingleton&lt;GameManager&gt;.Instance, and
/// SetCurrentPuzzleClear in this class also calls back through it.
/// </summary>
public class GameManager : ISingleton<GameManager> {

	public GameObject startScene;
	public GameObject gameTypeSelectScene;
	public GameObject packListScene;
	public GameObject gameScene;
	public Transform boardParent;
	public MainColor mainColor;

	public UISprite selectedInner;
	public UISprite selectedOuter;
	public UISprite selectedFrame;
	public GameObject unselectButton;

	public Property property;
	public PackList packListUI;
	public AnswerTitle answerTitle;
	public LeftCount leftCount;
	public GamePopup gamePopup;

	public PackNumber packNumber;
	public Difficulty difficulty;

	public GameObject hintCollider;
	public GameObject hintPopup;

	public UISprite prevGameButton;
	public UISprite nextGameButton;

	public GameObject review;

	public GameObject uiLoading;

	public GameObject guide;
	/// <summary>
	/// -1 means no tutorial step is active, and DisableTutorial sets it back to -1.
	/// </summary>
	[HideInInspector] public int currTutorial = -1;
	public GameObject[] tutorialType;

	public GameObject resetColllider;

	/// <summary>
	/// Tile sets are stored in file order, and each PackSet's lstTileSet holds indices into this
	/// list.
	/// </summary>
	[HideInInspector] public List<TileSet> lstTileSet = new List<TileSet>();
	/// <summary>
	/// One entry per line of the color table, so a pack's zero-based colorIndex is a line number in
	/// that file.
	/// </summary>
	[HideInInspector] public List<ColorSet> lstColorSet = new List<ColorSet>();
	[HideInInspector] public List<PackSet> lstPackSet = new List<PackSet>();
	/// <summary>
	/// Indexed by (int)GameType, and Start creates all six lists. Each list maps a pack's position
	/// within its board size (the gameTypeIndex) to its index in lstPackSet. For example, if the
	/// third pack line is the first 3x3 pack, then lstGameType[_3x3][0] is 2.
	/// </summary>
	[HideInInspector] public List<int>[] lstGameType = new List<int>[6];

	/// <summary>
	/// This is null until CreateGame builds the first board, and DestroyBoard sets it back to null.
	/// Many methods treat null as "no game on screen".
	/// </summary>
	Board board;

	GameType currGameType;
	/// <summary>
	/// currGameTypeIndex and currPuzzleIndex are -1 when no puzzle is loaded (see
	/// InitCurrentValue). currGameType is not reset with them.
	/// </summary>
	int currGameTypeIndex;
	int currPuzzleIndex;

	/// <summary>
	/// Staged by NewGame2 and read by BoardDistroyed once the old board has finished disappearing.
	/// The puzzle number for that step comes from currPuzzleIndex instead.
	/// </summary>
	GameType nextGameType;
	int nextGameTypeIndex;
	int nextGameDir;

	/// <summary>
	/// Set as a puzzle is cleared and read by other code through the getters. NewGame2 resets all
	/// three for each new puzzle.
	/// </summary>
	bool currClear = false;
	bool currAllClear = false;
	bool currAllPackClear = false;

	[HideInInspector] public Material tileAnswerMaterial;
	[HideInInspector] public Texture2D[] tileAnswerTextures;

	Record record = new Record();
	/// <summary>
	/// One entry per GameType, filled by UpdateCrownInfo. current counts the packs with all five
	/// puzzles cleared, and max is the number of packs of that size.
	/// </summary>
	CrownInfo[] crownInfo = new CrownInfo[6];

	[HideInInspector] public Game game;

	/// <summary>
	/// Becomes true only after Init has loaded both tables and computed crowns.
	/// </summary>
	bool tableLoaded = false;
	bool isPlayingGame = false;

	/// <summary>
	/// Collects hint parse messages from ParseHintTile. OnGUI draws them on screen whenever this is
	/// not empty.
	/// </summary>
	private string parseErrorString = string.Empty;

	/// <summary>
	/// These keep NewGame2's reset and hint flags across the board's disappear animation, so that
	/// BoardDistroyed can pass them on to CreateGame.
	/// </summary>
	bool isResetted = false;
	bool isHint = false;

	/// <summary>
	/// The -1 values make the next CreateGame see a different pack from whatever it asks for. As a
	/// result the colors interpolate, and the pack-intro path runs unless the pack is already
	/// marked shown.
	/// </summary>
	void InitCurrentValue() {
		currPuzzleIndex = -1;
		currGameTypeIndex = -1;
		currClear = false;
		currAllClear = false;
		currAllPackClear = false;
	}

	void Awake() {
		InitCurrentValue();
	}

	// Use this for initialization
	void Start () {
		// The Game component gets the selection sprites and properties before any puzzle exists.
		// The six lstGameType lists must exist before Init, because LoadPackTable appends to them.
		record.godMode = false;

		game = gameObject.AddComponent<Game>();
		game.selectedInner = selectedInner;
		game.selectedOuter = selectedOuter;
		game.selectedFrame = selectedFrame;
		game.unselectButton = unselectButton;
		game.property = property;

		mainColor.gameManager = this;

		tileAnswerMaterial = (Material)Resources.Load("Prefabs/ListItem/PackAnswer");
		// Ten textures loaded once, in this fixed order.
		tileAnswerTextures = new Texture2D[]{
			(Texture2D)Resources.Load("Textures/level_tile_a1"),
			(Texture2D)Resources.Load("Textures/level_tile_a2"),
			(Texture2D)Resources.Load("Textures/level_tile_a3"),
			(Texture2D)Resources.Load("Textures/level_tile_b1"),
			(Texture2D)Resources.Load("Textures/level_tile_c1"),
			(Texture2D)Resources.Load("Textures/level_tile_c2"),
			(Texture2D)Resources.Load("Textures/level_tile_c3"),
			(Texture2D)Resources.Load("Textures/level_tile_c4"),
			(Texture2D)Resources.Load("Textures/level_tile_c5"),
			(Texture2D)Resources.Load("Textures/level_tile_c6"),
		};

		lstGameType[(int)GameType._2x2] = new List<int>();
		lstGameType[(int)GameType._3x3] = new List<int>();
		lstGameType[(int)GameType._3x4] = new List<int>();
		lstGameType[(int)GameType._4x4] = new List<int>();
		lstGameType[(int)GameType._4x5] = new List<int>();
		lstGameType[(int)GameType._5x5] = new List<int>();

		// Tables and crowns are loaded before the social and ad services are initialised.
		Init();
		Singleton.GetSocialAPI().Init();
		ISingleton<AdsChecker>.Instance.Init();
	}

	void Init() {
		// Keeps the device screen from dimming while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;

		// Tables must be loaded before UpdateCrownInfo, because crown maximums come from the
		// lstGameType counts.
		LoadTables();
		ISingleton<SoundManager>.Instance.Init();

		UpdateCrownInfo();
		tableLoaded = true;
	}

	public TileSet GetTileSet(int index)
	{
		// No bounds check here; an index outside the list throws from the List indexer.
		return lstTileSet [index];
	}

	public ColorSet GetColorSet(int index)
	{
		return lstColorSet [index];
	}

	public PackSet GetPackSet(int index)
	{
		return lstPackSet[index];
	}

	public int GetPackCount()
	{
		return lstPackSet.Count;
	}

	public GameType GetCurrentGameType()
	{
		return currGameType;
	}

	public int GetCurrentGameTypeIndex()
	{
		return currGameTypeIndex;
	}

	public int GetCurrentPuzzleIndex()
	{
		return currPuzzleIndex;
	}

	public bool GetCurrentClear()
	{
		return currClear;
	}

	public bool GetCurrentAllClear()
	{
		return currAllClear;
	}

	public bool GetCurrentAllPackClear()
	{
		return currAllPackClear;
	}

	public void SetClear(bool clear)
	{
		currClear = clear;
	}

	public int GetCurrentPackIndex()
	{
		// Converts the current size and position into an lstPackSet index. This throws while
		// currGameTypeIndex is -1.
		return lstGameType[(int)currGameType][currGameTypeIndex];
	}

	public void SetGameType(GameType _gametype)
	{
		this.currGameType = _gametype;
	}

	public CrownInfo GetCrownInfo(GameType gameType)
	{
		return crownInfo[(int)gameType];
	}

	public bool IsTableLoaded()
	{
		return tableLoaded;
	}

	public int GetMaxPackCountFromGameType(GameType gameType)
	{
		return lstGameType[(int)gameType].Count;
	}

	public bool IsPlayingGame()
	{
		return isPlayingGame;
	}

	/// <summary>
	/// While the game screen is visible, this leaves only if a board exists, is in its Game state
	/// and is not rotating; otherwise the tap is ignored. It then hides every other screen, stops
	/// the ad timer and plays the button sound.
	/// </summary>
	public void ChangeStartScene()
	{
		if (this.gameScene.activeSelf) {
			if (this.board == null) {
				return;
			}
			if (this.board.GetcurrentState() != Board.State.Game) {
				return;
			}
			if (this.game.GetCurrentState() == ControlState.Rotating) {
				return;
			}
		}

		gameTypeSelectScene.SetActive(false);
		packListScene.SetActive(false);
		gameScene.SetActive(false);
		gamePopup.gameObject.SetActive(false);
		startScene.SetActive(true);
		ISingleton<AdsChecker>.Instance.StopCheck();

		ISingleton<SoundManager>.Instance.PlaySound("button");
	}

	/// <summary>
	/// Same screen switch as ChangeStartScene, but with no board guard, no ad stop and no sound.
	/// </summary>
	public void ChangeStartSceneForGameTypeSelect()
	{
		gameTypeSelectScene.SetActive(false);
		packListScene.SetActive(false);
		gameScene.SetActive(false);
		gamePopup.gameObject.SetActive(false);
		startScene.SetActive(true);
	}

	public void ChangePackListSceneForGameScene()
	{
		ChangePackListScene(this.GetCurrentGameType(), Page.PageType.Game);
	}

	/// <summary>
	/// Uses the same board guard as ChangeStartScene before leaving the game screen.
	/// </summary>
	public void ChangePackListScene(GameType gameType, Page.PageType prevPage)
	{
		if (this.gameScene.activeSelf) {
			if (this.board == null) {
				return;
			}
			if (this.board.GetcurrentState() != Board.State.Game) {
				return;
			}
			if (this.game.GetCurrentState() == ControlState.Rotating) {
				return;
			}
		}

		startScene.SetActive(false);
		gameTypeSelectScene.SetActive(false);
		gamePopup.gameObject.SetActive(false);
		packListScene.SetActive(true);

		// The recent pack is passed to the list only when it belongs to the requested size. For
		// example, if the recent game is 3x3 pack 2 and gameType is 3x3, UpdateList receives 2;
		// for any other size it receives 0.
		int recentPackIndex = 0;

		GameType recentGameType;
		int recentIndex;
		int recentPuzzleIndex;
		record.GetRecentGame (out recentGameType, out recentIndex, out recentPuzzleIndex);
		if (recentGameType == gameType) {
			recentPackIndex = recentIndex;
		}
		packListUI.UpdateList(gameType, recentPackIndex);
		PackList packList = packListScene.GetComponent<PackList> ();
		packList.SetPrevPage (prevPage);
		gameScene.SetActive(false);

		ISingleton<AdsChecker>.Instance.StopCheck();

		ISingleton<SoundManager>.Instance.PlaySound("button");
	}

	/// <summary>
	/// Uses the same board guard as the other screen changes. The UI is refreshed before the screen
	/// is shown. An open popup is closed through OnPopupClose rather than just hidden. Unlike
	/// ChangeStartScene, this plays no sound and does not stop ad checks.
	/// </summary>
	public void ChangeGameTypeSelectScene(Page.PageType prevPage)
	{
		if (this.gameScene.activeSelf) {
			if (this.board == null) {
				return;
			}
			if (this.board.GetcurrentState() != Board.State.Game) {
				return;
			}
			if (this.game.GetCurrentState() == ControlState.Rotating) {
				return;
			}
		}

		GameTypeSelect gameTypeSelect = gameTypeSelectScene.GetComponent<GameTypeSelect> ();
		gameTypeSelect.UpdateUI ();

		gameTypeSelectScene.SetActive(true);
		packListScene.SetActive(false);
		startScene.SetActive(false);

		gameTypeSelect.SetPrevPage (prevPage);

		if (gamePopup.gameObject.activeSelf) {
			gamePopup.OnPopupClose ();
		}
		gameScene.SetActive(false);
	}

	/// <summary>
	/// Returns to the game already on screen if one was started in this session. Otherwise it
	/// starts the recent game stored in the record.
	/// </summary>
	public void PlayRecent()
	{
		if (IsPlayingGame ()) {
			ContinuallyGame();
		} else {
			GameType gameType;
			int gameTypeIndex;
			int puzzleIndex;
			GetRecentGame (out gameType, out gameTypeIndex, out puzzleIndex);
			NewGame (gameType, gameTypeIndex, puzzleIndex);
		}
	}

	/// <summary>
	/// Takes a puzzle's number as PackNumber shows it, "pack - puzzle" counted from one, such as
	/// "2 - 3", and starts that puzzle of the current type. Any other text, a pack or puzzle that
	/// does not exist or a locked pack does nothing, as does a board that is moving or turning.
	/// </summary>
	public void NewGameFromInput(string gameNumber)
	{
		// Exactly two parts are required, so "2-3-4" or "23" is rejected. Trim lets spaces around
		// the dash through.
		string[] numbers = gameNumber.Split('-');
		if (numbers.Length != 2) {
			return;
		}

		int pack = 0;
		int puzzle = 0;
		if (int.TryParse(numbers[0].Trim(), out pack) == false || int.TryParse(numbers[1].Trim(), out puzzle) == false) {
			return;
		}

		GameType gameType = GetCurrentGameType();
		// The range checks use the one-based numbers and the unlock check uses the zero-based
		// pack. For example, "2 - 3" passes pack 2 and puzzle 3, checks IsUnlock(type, 1) and
		// starts NewGame(type, 1, 2).
		if (pack < 1 || pack > GetMaxPackCountFromGameType(gameType) || puzzle < 1 || puzzle > 5 || IsUnlock(gameType, pack - 1) == false) {
			return;
		}

		// Unlike the screen changes, a null board is allowed here, so a puzzle can be started from
		// a screen with no board.
		if (board != null) {
			if (board.GetcurrentState() != Board.State.Game) {
				return;
			}
			if (game.GetCurrentState() == ControlState.Rotating) {
				return;
			}
		}

		NewGame(gameType, pack - 1, puzzle - 1);
	}

	void SetColorTable(ColorSet cs)
	{
		Color[] colors = GetColorArray(cs);
		mainColor.SetColor(colors);
	}

	/// <summary>
	/// Always returns four colors. A three-color set repeats its first color, so [c0,c1,c2] gives
	/// [c0,c1,c2,c0]. A shorter set repeats its last color, so [c0,c1] gives [c0,c1,c1,c1]. A
	/// four-color set is copied as it is.
	/// </summary>
	public Color[] GetColorArray(ColorSet cs) {

		int index = 0;
		Color[] colors = new Color[4];
		if (cs.lstColor.Count == 3) {
			for (; index < cs.lstColor.Count; index++) {
				colors [index] = cs.lstColor [index];
			}
			colors [index] = cs.lstColor [0];
		} else {
			for (; index < cs.lstColor.Count; index++) {
				colors [index] = cs.lstColor [index];
			}
			for (; index < 4; index++) {
				colors [index] = cs.lstColor [cs.lstColor.Count-1];
			}
		}

		return colors;
	}

	/// <summary>
	/// Failures are only logged. Whatever rows were added before the failing row stay in the lists,
	/// and startup continues.
	/// </summary>
	void LoadTables()
	{
		if (LoadColorTable() == false) {
			Debug.Log("color table load error");
		}
		if (LoadPackTable() == false) {
			Debug.Log("pack table load error");
		}
	}

	/// <summary>
	/// Adds one puzzle and returns its index in lstTileSet, which the caller stores in the pack's
	/// lstTileSet.
	/// </summary>
	int LoadTileSet(int packIndex, string tiles, string hintTiles, string rotate, GameType gameType, int gameTypeIndex, int puzzleIndex)
	{
		TileSet ts = new TileSet();
		ts.lstTile = new List<int>();
		ts.hintInfo.lstHintTile = new List<int>();

		ParseTileSet(tiles, ref ts.lstTile);
		ParseHintTile(hintTiles, gameType, gameTypeIndex, puzzleIndex, ref ts.hintInfo.lstHintTile);
		// ParseHintTile yields one-based tile numbers, and this loop makes them zero-based.
		for (int i = 0; i < ts.hintInfo.lstHintTile.Count; i++) {
			ts.hintInfo.lstHintTile[i]--;
		}

		// A missing or non-numeric rotate cell counts as 1. Values 1 and 3 are then swapped: "1"
		// gives 3, "3" gives 1, "2" stays 2, and an empty cell ends as 3.
		if (int.TryParse(rotate, out ts.hintInfo.rotate) == false) {
			ts.hintInfo.rotate = 1;
		}
		if (ts.hintInfo.rotate == 1) {
			ts.hintInfo.rotate = 3;
		} else if (ts.hintInfo.rotate == 3) {
			ts.hintInfo.rotate = 1;
		}

		ts.packIndex = packIndex;

		int ret = lstTileSet.Count;
		lstTileSet.Add(ts);

		return ret;
	}

	/// <summary>
	/// Each line becomes one ColorSet. Quotes are stripped, the line is split on commas and empty
	/// cells are skipped. Numbers are read in r,g,b triples from 0 to 255 and scaled to 0..1. The
	/// first r/g/b/a letter, in either case, sets lineColorIndex to 0..3 and ends the line. For
	/// example, "255,0,0,0,255,0,g" gives red and green with lineColorIndex 1.
	/// </summary>
	bool LoadColorTable()
	{
		TextAsset textAsset = (TextAsset)Resources.Load("Tables/color table");
		MemoryStream stream = new MemoryStream(textAsset.bytes);
		StreamReader reader = new StreamReader(stream);
		
		while(!reader.EndOfStream) {
			string rec = reader.ReadLine();
			rec = rec.Replace("\"", string.Empty);
			string[] txts = rec.Split(',');
			
			ColorSet cs = new ColorSet();

			List<Color> lstColor = new List<Color>();
			for (int i = 0; i < txts.Length; )
			{
				if (txts[i] == string.Empty)
				{
					i++;
					continue;
				}
				if (txts[i] == "r" || txts[i] == "R") {
					cs.lineColorIndex = 0;
					break;
				} else if (txts[i] == "g" || txts[i] == "G") {
					cs.lineColorIndex = 1;
					break;
				} else if (txts[i] == "b" || txts[i] == "B") {
					cs.lineColorIndex = 2;
					break;
				} else if (txts[i] == "a" || txts[i] == "A") {
					cs.lineColorIndex = 3;
					break;
				}

				int r = 0;
				int g = 0;
				int b = 0;
				
				// Any non-numeric colour cell aborts the whole table load, returning false.
				if (int.TryParse(txts[i], out r) == false) {
					return false;
				}
				i++;
				if (int.TryParse(txts[i], out g) == false) {
					return false;
				}
				i++;
				if (int.TryParse(txts[i], out b) == false) {
					return false;
				}
				i++;

				Color color = new Color((float)r / 255.0f, (float)g / 255.0f, (float)b / 255.0f);
				lstColor.Add(color);
			}

			cs.lstColor = lstColor;
			lstColorSet.Add(cs);
		}
		
		reader.Close();
		stream.Close();
		
		Resources.UnloadAsset(textAsset);

		return true;
	}

	// pack table의 정보에서 line color index 정보에 1을 빼줘야한다.
	bool LoadPackTable()
	{
		// Column layout: 0 is the key, 1 is the one-based color set, 2 to 6 are the five puzzles'
		// tile strings, 7 to 16 are five hint/rotate pairs, and 17 is the answer tile.
		TextAsset textAsset = (TextAsset)Resources.Load("Tables/pack table");
		MemoryStream stream = new MemoryStream(textAsset.bytes);
		StreamReader reader = new StreamReader(stream);

		while(!reader.EndOfStream) {
			string rec = reader.ReadLine();
			string[] txts = rec.Split(',');
			
			string key = txts[0];
			
			PackSet ps = new PackSet();

			ps.lstKey = new List<int>();
			ps.lstTileSet = new List<int>();

			// 여기부터 읽는다.
			switch (key.Length) {
			case 8:
				ps.gameType = GameType._2x2;
				break;
			case 18:
				ps.gameType = GameType._3x3;
				break;
			case 24:
				ps.gameType = GameType._3x4;
				break;
			case 32:
				ps.gameType = GameType._4x4;
				break;
			case 40:
				ps.gameType = GameType._4x5;
				break;
			case 50:
				ps.gameType = GameType._5x5;
				break;
			default:
				return false;

			}

			ParseTileSet(key, ref ps.lstKey);

			string colorSetIndex = txts[1];
			int colorIndex = 0;
			if (int.TryParse(colorSetIndex, out colorIndex) == false) {
				return false;
			}

			ps.colorIndex = colorIndex - 1;

			// With the largest key value below 2, the answer type depends on the color set's size:
			// 2, 3 or 4 colors give 0, 1 or 2, and any other count leaves the default. A largest
			// value from 2 to 9 gives 3, and anything higher gives 4.
			int maxKey = 0;
			foreach (int key2 in ps.lstKey) {
				maxKey = Mathf.Max(key2, maxKey);
			}
			if (maxKey < 2) {
				// This relies on the color table being loaded first, since colorIndex indexes
				// lstColorSet.
				ColorSet colors = lstColorSet[ps.colorIndex];
				switch (colors.lstColor.Count) {
				case 2:
					ps.answerType = 0;
					break;
				case 3:
					ps.answerType = 1;
					break;
				case 4:
					ps.answerType = 2;
					break;
				}
			} else if (maxKey < 10) {
				ps.answerType = 3;
			} else {
				ps.answerType = 4;
			}

			// The pack's position among packs of its size, taken before it is appended below. For
			// example, the third 3x3 pack read gets 2.
			int gameTypeIndex = lstGameType[(int)ps.gameType].Count;

			ps.gameTypeIndex = gameTypeIndex;

			int packIndex = lstPackSet.Count;

			// Each pack holds exactly five puzzles. Puzzle i reads hint column 7+2i and rotate
			// column 8+2i, so puzzle 4 uses columns 15 and 16.
			for (int i = 0; i < 5; i++) {
				string tiles = txts[2 + i];
				string hintTiles = txts[7 + i * 2];
				string rotate = txts[7 + i * 2 + 1];
				int tileSetIndex = LoadTileSet(packIndex, tiles, hintTiles, rotate, ps.gameType, gameTypeIndex, i);
				ps.lstTileSet.Add(tileSetIndex);
			}

			string answerTileString = txts[17];
			int answerTile = 0;
			if (int.TryParse(answerTileString, out answerTile) == false) {
				answerTile = 0;
			}

			ps.answerTileIndex = answerTile;
			
			// packIndex was taken as lstPackSet.Count before this Add, so the index given to the
			// tile sets matches this pack's position.
			lstPackSet.Add(ps);

			lstGameType[(int)ps.gameType].Add(packIndex);
		}

		reader.Close();
		stream.Close();
		
		Resources.UnloadAsset(textAsset);
		
		return true;
	}

	/// <summary>
	/// Reads two-digit numbers in order: "0102" gives [1,2]. A trailing odd character is ignored,
	/// and non-numeric pairs are skipped, so the list can come out shorter than the cell count.
	/// </summary>
	void ParseTileSet(string tiles, ref List<int> _lstTile)
	{
		int count = tiles.Length / 2;
		
		for (int j = 0; j < count; j++) {
			string t = tiles.Substring(j * 2, 2);
			int n = 0;
			if (int.TryParse(t, out n)) {
				_lstTile.Add(n);
			}
		}
	}

	/// <summary>
	/// The hint string has four characters: a two-digit one-based start tile, a width digit and a
	/// height digit. The method appends the one-based tile numbers of that rectangle. For example,
	/// on 3x3, "0522" starts at tile 5 (x=1, y=1) and adds 5, 6, 8 and 9. gameIndex and
	/// puzzleNumber are one-based only for the messages.
	/// </summary>
	void ParseHintTile(string tiles, GameType gameType, int gameTypeIndex, int puzzleIndex, ref List<int> _lstTile)
	{
		int gameIndex = gameTypeIndex + 1;
		int puzzleNumber = puzzleIndex + 1;
		int gameTypeWidth = 2;
		int gameTypeHeight = 2;
		switch (gameType) {
		case GameType._2x2:
			gameTypeWidth = 2;
			gameTypeHeight = 2;
			break;
		case GameType._3x3:
			gameTypeWidth = 3;
			gameTypeHeight = 3;
			break;
		case GameType._3x4:
			gameTypeWidth = 3;
			gameTypeHeight = 4;
			break;
		case GameType._4x4:
			gameTypeWidth = 4;
			gameTypeHeight = 4;
			break;
		case GameType._4x5:
			gameTypeWidth = 4;
			gameTypeHeight = 5;
			break;
		case GameType._5x5:
			gameTypeWidth = 5;
			gameTypeHeight = 5;
			break;
		}

		// With any other length nothing is appended, so the puzzle gets an empty hint list.
		if (tiles.Length != 4) {
			Debug.Log("Hint Tile Index Error: " + tiles);
			parseErrorString += "Hint Tile Index Error: " + tiles;
			return;
		}
		
		string hintTileNumber = tiles.Substring(0, 2);
		string widthText = tiles.Substring(2, 1);
		string heightText = tiles.Substring(3, 1);

		int hintTileNo = 0;
		int hintWidth = 1;
		int hintHeight = 1;

		bool success = true;

		success &= (int.TryParse(hintTileNumber, out hintTileNo) == true);
		success &= (int.TryParse(widthText, out hintWidth) == true);
		success &= (int.TryParse(heightText, out hintHeight) == true);

		if (success == false)
		{
			Debug.Log("Hint Error: " + tiles + " Position: " + gameType + "-" + gameIndex + "-" + puzzleNumber);
			parseErrorString += "Hint Error: " + tiles + " Position: " + gameType + "-" + gameIndex + "-" + puzzleNumber;
		}

		// Column and row of the start tile, both zero-based.
		int x = (hintTileNo - 1) % gameTypeWidth;
		int y = (hintTileNo - 1) / gameTypeWidth;

		// A rectangle that runs past the board edge is reported and shrunk to the single start
		// tile.
		if (hintWidth + x > gameTypeWidth ||
		    hintHeight + y > gameTypeHeight) {
			Debug.Log("Hint Error: " + tiles + " Position: " + gameType + "-" + gameIndex + "-" + puzzleNumber);
			parseErrorString += "Hint Error: " + tiles + " Position: " + gameType + "-" + gameIndex + "-" + puzzleNumber;

			hintWidth = 1;
			hintHeight = 1;
		}

		for (int j = 0; j < hintHeight; j++) {
			for (int i = 0; i < hintWidth; i++) {
				int tile = hintTileNo + i + j * gameTypeWidth;
				_lstTile.Add(tile);
			}
		}
	}

	/// <summary>
	/// Does the actual puzzle start once NewGame has decided no ad is due. resetColllider stays
	/// active during the transition and is turned off either here or at the end of CreateGame.
	/// </summary>
	public void NewGame2(GameType gameType, int gameTypeIndex, int gameNumber, bool hint = false, bool isReset = false)
	{
		resetColllider.SetActive (true);
		// The review popup opens at two fixed puzzles of the 3x3 packs, each gated by the review
		// flags in the record. The second opening is marked isSecondReview.
		if (gameType == GameType._3x3 && gameTypeIndex == 1 && gameNumber == 3 && GetReviewCancel () == false && GetReviewOK () == false) {
			Review reviewPopup = review.GetComponent<Review>();
			reviewPopup.isSecondReview = false;
			review.SetActive(true);
		} 
		if (gameType == GameType._3x3 && gameTypeIndex == 4 && gameNumber == 3 && GetReviewOK () == false && GetReviewCancel2 () == false) {
			Review reviewPopup = review.GetComponent<Review>();
			reviewPopup.isSecondReview = true;
			review.SetActive(true);
		}

		// An out-of-range pack position does nothing beyond turning the collider back off.
		if (lstGameType [(int)gameType].Count <= gameTypeIndex) {
			resetColllider.SetActive (false);
			return;
		}

		// Leaving the puzzle closes its tutorial overlays; the new puzzle's guide opens its own.
		DisableTutorial ();
		isPlayingGame = true;

		// Recorded before the board changes. Puzzle index 4, the fifth and last puzzle, also marks
		// the pack's last puzzle as reached.
		record.SetRecentGame(gameType, gameTypeIndex, gameNumber);
		if (gameNumber == 4) {
			record.LastPuzzle (gameType, gameTypeIndex);
		}

		if (gameScene.activeSelf == false) {
			gameScene.SetActive(true);
			packListScene.SetActive(false);
		}

		startScene.SetActive(false);
		gameTypeSelectScene.SetActive(false);
		gamePopup.gameObject.SetActive(false);

		currClear = false;
		currAllClear = false;
		currAllPackClear = false;

		// The direction compares the new puzzle with the current one before any current values
		// change.
		int dir = IsInverseGame (gameType, gameTypeIndex, gameNumber);

		nextGameType = gameType;
		nextGameTypeIndex = gameTypeIndex;
		nextGameDir = dir;

		game.NewGame (hint);

		// With a board on screen, the selection sprites are moved back under boardParent and the
		// old board is told to disappear. BoardDistroyed then builds the new board using nextGame*
		// and the currPuzzleIndex set here.
		if (board != null) {
			selectedInner.transform.parent = boardParent;
			selectedOuter.transform.parent = boardParent;
			selectedFrame.transform.parent = boardParent;
			unselectButton.transform.parent = boardParent;

			currPuzzleIndex = gameNumber;

			board.disappearType = (Board.DisappearType)dir;
			board.Disappear ();

			this.isResetted = isReset;
			this.isHint = hint;

			resetColllider.SetActive (false);
		} else {
			StartCoroutine(CreateGame(gameType, gameTypeIndex, gameNumber, dir, isReset, hint));
		}

		ISingleton<AdsChecker>.Instance.StartCheck();
	}

	/// <summary>
	/// When the ad checker wants an ad and this is not a reset, the request is stored on AdsChecker
	/// and ShowAds is called instead of starting the puzzle here. Resets never go through the ad
	/// path.
	/// </summary>
	public void NewGame(GameType gameType, int gameTypeIndex, int gameNumber, bool hint = false, bool isReset = false)
	{
		if (ISingleton<AdsChecker>.Instance.IsShowAds() && isReset == false) {
			ISingleton<AdsChecker>.Instance.gameType = gameType;
			ISingleton<AdsChecker>.Instance.gameTypeIndex = gameTypeIndex;
			ISingleton<AdsChecker>.Instance.gameNumber = gameNumber;
			ISingleton<AdsChecker>.Instance.hint = hint;
			ISingleton<AdsChecker>.Instance.ShowAds();
		} else {
			NewGame2(gameType, gameTypeIndex, gameNumber, hint, isReset);
		}
	}

	/// <summary>
	/// Brings back the game screen without rebuilding or changing the board.
	/// </summary>
	public void ContinuallyGame()
	{
		if (gameScene.activeSelf == false) {
			gameScene.SetActive(true);
			packListScene.SetActive(false);
		}

		startScene.SetActive(false);
		gameTypeSelectScene.SetActive(false);
		gamePopup.gameObject.SetActive(false);


		ISingleton<AdsChecker>.Instance.StartCheck();
	}

	/// <summary>
	/// Follows type to pack to tile set: lstGameType gives the pack index, the pack gives the tile
	/// set index, and that gives the TileSet and its colors. The comparisons with
	/// GetCurrentGameType and GetCurrentGameTypeIndex run before currGameType and currGameTypeIndex
	/// are overwritten, so they compare against the previous puzzle.
	/// </summary>
	IEnumerator CreateGame(GameType gameType, int gameTypeIndex, int gameNumber, int dir, bool isReset, bool hint = false)
	{
		game.Reset();

		int packIndex = lstGameType [(int)gameType] [gameTypeIndex];
		PackSet ps = lstPackSet [packIndex];
		int tileSet = ps.lstTileSet [gameNumber];
		TileSet ts = lstTileSet [tileSet];

		ColorSet cs = lstColorSet [ps.colorIndex];

		SetColorTable (cs);

		bool isBoardSet = record.IsShown (gameType, gameTypeIndex);

		if (gameType != GetCurrentGameType () || gameTypeIndex != GetCurrentGameTypeIndex ()) {
			// Colors blend only when moving to a different pack.
			mainColor.InterpolateColor ();
		}

		// The same pack, or a pack already shown once, goes straight to a playable Game board.
		// There are pauses of 0.5s, then 0.7s (one frame on reset), then 0.1s, and the guide opens
		// unless this is a hint restart.
		if (gameType == GetCurrentGameType () && gameTypeIndex == GetCurrentGameTypeIndex () || isBoardSet) {
			currGameType = gameType;
			currGameTypeIndex = gameTypeIndex;
			difficulty.SetDifficulty (gameType);
			packNumber.SetPackNumber (gameType, gameTypeIndex, gameNumber);

			currPuzzleIndex = gameNumber;

			board = Board.CreateBoard (this, game, ts.packIndex, tileSet, Board.BoardType.Game, dir, gameTypeIndex, 1);
			yield return new WaitForSeconds (0.5f);
			
			if (isReset == false) {
				ISingleton<SoundManager>.Instance.PlaySound("move");
			}

			if (isReset) {
				yield return null;
			} else {
				yield return new WaitForSeconds (0.7f);
			}

			if (hint == false) {
				Guide guideInfo = guide.GetComponent<Guide>();
				guideInfo.currGameType = (int)gameType;
				guideInfo.currGameTypeIndex = gameTypeIndex;
				guideInfo.currPuzzleIndex = gameNumber;
				guide.SetActive(true);
			}

			yield return new WaitForSeconds (0.1f);

			resetColllider.SetActive (false);
		} else {
			// On the first visit to a pack, it is marked shown and the counter, difficulty and
			// pack number displays are rebuilt. After a wait of property.waitTimeForBoardChange
			// (none if leftCount reports firstGame), an Answer board is built instead of a Game
			// board.
			currGameType = gameType;
			currGameTypeIndex = gameTypeIndex;

			record.Shown(gameType, gameTypeIndex);

			bool isfirstGame = leftCount.firstGame;

			leftCount.DestroyThis ();

			difficulty.DestroyThis ();
			packNumber.DestroyThis ();
			difficulty.SetDifficulty (gameType);
			packNumber.SetPackNumber (gameType, gameTypeIndex, gameNumber);

			float waitTime = (isfirstGame == false) ? (property.waitTimeForBoardChange) : (0.0f);
			yield return new WaitForSeconds (waitTime);


			currPuzzleIndex = gameNumber;

			board = Board.CreateBoard (this, game, ts.packIndex, tileSet, Board.BoardType.Answer, dir, gameTypeIndex, 1);

			ISingleton<SoundManager>.Instance.PlaySound("move");

			resetColllider.SetActive (false);
		}

		UpdateChangeGameButton ();
	}

	/// <summary>
	/// The board argument is not read. The next puzzle comes from the values NewGame2 staged.
	/// </summary>
	public void BoardDistroyed(Board board)
	{
		answerTitle.transform.parent = boardParent;
		answerTitle.gameObject.SetActive(false);
		
		StartCoroutine(CreateGame(nextGameType, nextGameTypeIndex, currPuzzleIndex, nextGameDir, this.isResetted, this.isHint));
	}

	/// <summary>
	/// For each size, max is the number of packs. current counts packs whose five puzzles are all
	/// cleared (clearCount &gt; 4 means all 5). Packs are looked up by position within their size.
	/// </summary>
	public void UpdateCrownInfo()
	{
		int allClearCount = 4;

		int type = (int)GameType._2x2;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}

			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}

		type = (int)GameType._3x3;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}
			
			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}

		type = (int)GameType._3x4;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}
			
			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}

		type = (int)GameType._4x4;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}
			
			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}

		type = (int)GameType._4x5;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}
			
			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}

		type = (int)GameType._5x5;
		crownInfo[type].current = 0;
		crownInfo[type].max = lstGameType[type].Count;
		for (int pi = 0; pi < lstGameType[type].Count; pi++) {
			int clearCount = 0;
			for (int gi = 0; gi < 5; gi++) {
				if (record.IsClear((GameType)type, pi, gi)) {
					clearCount++;
				} 
			}
			
			if (clearCount > allClearCount) {
				crownInfo[type].current++;
			}
		}
	}

	public bool IsClear(GameType gameType, int packIndex, int puzzleIndex)
	{
		return record.IsClear(gameType, packIndex, puzzleIndex);
	}

	public bool IsUnlock(GameType gameType, int packIndex)
	{
		return record.IsUnock(gameType, packIndex);
	}

	public bool IsLastPuzzleShown(GameType gameType, int packIndex)
	{
		return record.IsLastPuzzle(gameType, packIndex);
	}

	public void GameClear(GameType gameType, int packIndex, int puzzleIndex)
	{
		record.Clear (gameType, packIndex, puzzleIndex);
	}

	/// <summary>
	/// Counts cleared puzzles over all sizes, one point each. The pack count per size is found by
	/// scanning lstPackSet. For example, three cleared in one pack and five in another give 8.
	/// </summary>
	public int GetScore()
	{
		int ret = 0;

		for (int ti = 0; ti < 6; ti++) {
			GameType gameType = (GameType)ti;

			int packCount = 0;

			for (int pi = 0; pi < this.GetPackCount(); pi++) {
				PackSet ps = this.lstPackSet [pi];
				
				if (gameType == ps.gameType) {
					packCount++;
				}
			}

			for (int gi = 0; gi < packCount; gi++) {
				bool isAllClear = true;
				for (int ti2 = 0; ti2 < 5; ti2++) {
					if (record.IsClear(gameType, gi, ti2)) {
						ret++;
					} else {
						isAllClear = false;
					}
				}
			}
		}

		return ret;
	}

	public bool GetReviewOK()
	{
		return record.GetReviewOK ();
	}

	public void SetReviewOK()
	{
		record.SetReviewOK ();
	}

	public bool GetReviewCancel()
	{
		return record.GetReviewCancel ();
	}

	public void SetReviewCancel()
	{
		record.SetReviewCancel ();
	}

	public bool GetReviewCancel2()
	{
		return record.GetReviewCancel2 ();
	}
	
	public void SetReviewCancel2()
	{
		record.SetReviewCancel2 ();
	}

	/// <summary>
	/// The pack's clear count is taken before recording this clear. currAllClear is set only when
	/// the pack was not already full (or god mode is on) and is full afterwards. For example,
	/// clearing the fifth of five sets it, and replaying a full pack does not.
	/// </summary>
	public void SetCurrentPuzzleClear() {
		GameType gameType = GetCurrentGameType (); 
		int packIndex = GetCurrentGameTypeIndex (); 
		int puzzleIndex = GetCurrentPuzzleIndex (); 
		
		int clearCount = 0;
		for (int i = 0; i < 5; i++) {
			bool clear = ISingleton<GameManager>.Instance.IsClear (gameType, packIndex, i);
			clearCount += (clear == false) ? (0) : (1);
		}
		
		record.Clear (gameType, packIndex, puzzleIndex);
		
		if (clearCount != 5 || record.godMode) {
			clearCount = 0;
			for (int i = 0; i < 5; i++) {
				bool clear = ISingleton<GameManager>.Instance.IsClear (gameType, packIndex, i);
				clearCount += (clear == false) ? (0) : (1);
			}
			
			if (clearCount == 5) {
				currAllClear = true;
			}
		}
		
		// The all-packs flag is set only when this call takes the size from current < max to
		// current == max, or in god mode when it was already full.
		bool updated = false;
		if (crownInfo [(int)GetCurrentGameType ()].current < crownInfo [(int)GetCurrentGameType ()].max) {
			updated = true;
		}

		UpdateCrownInfo ();
		
		if (updated) {
			if (crownInfo [(int)GetCurrentGameType ()].current == crownInfo [(int)GetCurrentGameType ()].max) {
				currAllPackClear = true;
			}
		} else if (record.godMode) {
			currAllPackClear = true;
		}

		UpdateChangeGameButton();
		packNumber.SetPackNumber(GetCurrentGameType(), GetCurrentGameTypeIndex(), GetCurrentPuzzleIndex());
	}

	/// <summary>
	/// Steps back one puzzle. From puzzle 0 it goes to puzzle 4 of the previous pack, and from the
	/// first pack to the last pack of the previous size. Before the first size it does nothing.
	/// Unlock status is not checked when going back.
	/// </summary>
	public void PrevGame()
	{
		if (board == null) {
			return;
		}
		if (board.GetcurrentState() != Board.State.Game) {
			return;
		}
		if (game.GetCurrentState() == ControlState.Rotating) {
			return;
		}

		DisableTutorial ();

		int puzzleIndex = GetCurrentPuzzleIndex ();
		int typeIndex = GetCurrentGameTypeIndex ();
		int type = (int)GetCurrentGameType ();

		puzzleIndex--;
		if (puzzleIndex < 0) {
			typeIndex--;
			if (typeIndex < 0) {
				type--;
				if (type < 0) {
					return;
				}
				NewGame((GameType)type, lstGameType[type].Count - 1, 4);
			} else {
				NewGame((GameType)type, typeIndex, 4);
			}
		} else {
			NewGame((GameType)type, typeIndex, puzzleIndex);
		}


	}

	public void NextGame() 
	{
		if (board == null) {
			return;
		}
		if (board.GetcurrentState() != Board.State.Game) {
			return;
		}
		if (game.GetCurrentState() == ControlState.Rotating) {
			return;
		}

		DisableTutorial ();

		int gameTypeMax = 6;

		int puzzleIndex = GetCurrentPuzzleIndex ();
		int typeIndex = GetCurrentGameTypeIndex ();
		int type = (int)GetCurrentGameType ();

		int maxPackCount = GetMaxPackCountFromGameType ((GameType)type);

		// On the last puzzle of the last pack, if some packs of this size still lack crowns, the
		// pack list opens instead of moving on.
		if (typeIndex + 1 == maxPackCount && puzzleIndex == 4) {
			CrownInfo currentCrownInfo = GetCrownInfo((GameType)type);
			if (currentCrownInfo.current != currentCrownInfo.max) {
				ISingleton<GameManager>.Instance.ChangePackListScene(GetCurrentGameType(), Page.PageType.Game);
				return;
			}
		}

		// Steps forward one puzzle, rolling over into the next pack and then the next size. The
		// target pack must be unlocked, and past the sixth size nothing happens.
		puzzleIndex++;
		if (puzzleIndex > 4) {
			typeIndex++;
			if (typeIndex >= lstGameType[type].Count) {
				type++;
				if (type >= gameTypeMax) {
					return;
				}
				if (IsUnlock((GameType)type, 0) == false) {
					return;
				}
				NewGame((GameType)type, 0, 0);
			} else {
				if (IsUnlock((GameType)type, typeIndex) == false) {
					return;
				}
				NewGame((GameType)type, typeIndex, 0);
			}
		} else {
			NewGame ((GameType)type, typeIndex, puzzleIndex);
		}
	}

	/// <summary>
	/// Restarts the same puzzle with isReset set, so no ad is shown and IsInverseGame returns 0 for
	/// the disappear direction.
	/// </summary>
	public void ResetGame()
	{
		if (board == null) {
			return;
		}
		if (board.GetcurrentState() != Board.State.Game) {
			return;
		}
		if (game.GetCurrentState() == ControlState.Rotating) {
			return;
		}

		DisableTutorial ();
		ISingleton<SoundManager>.Instance.PlaySound ("reset");
		
		int puzzleIndex = GetCurrentPuzzleIndex ();
		int typeIndex = GetCurrentGameTypeIndex ();
		int type = (int)GetCurrentGameType ();
		NewGame ((GameType)type, typeIndex, puzzleIndex, false, true);
	}

	/// <summary>
	/// Like ResetGame but with hint set, so CreateGame does not open the guide. Tutorials are not
	/// closed here.
	/// </summary>
	public void ResetGameForHint()
	{
		if (board == null) {
			return;
		}
		if (board.GetcurrentState() != Board.State.Game) {
			return;
		}
		if (game.GetCurrentState() == ControlState.Rotating) {
			return;
		}

		ISingleton<SoundManager>.Instance.PlaySound ("reset");
		
		int puzzleIndex = GetCurrentPuzzleIndex ();
		int typeIndex = GetCurrentGameTypeIndex ();
		int type = (int)GetCurrentGameType ();
		NewGame ((GameType)type, typeIndex, puzzleIndex, true, true);
	}

	public void GetRecentGame(out GameType gameType, out int gameTypeIndex, out int puzzleIndex)
	{
		record.GetRecentGame (out gameType, out gameTypeIndex, out puzzleIndex);
	}

	/// <summary>
	/// Clears the record of every puzzle, unlock, last-puzzle and shown flag for each loaded pack,
	/// then sets the recent game to the first 2x2 puzzle.
	/// </summary>
	void InitRecord()
	{
		for (int gi = 0; gi < 6; gi++) {
			GameType gameType = (GameType)gi;
			for (int pi = 0; pi < lstGameType[gi].Count; pi++) {
				for (int ti = 0; ti < 5; ti++) {
					record.ResetRecord(gameType, pi, ti);
				}

				record.ResetUnlock(gameType, pi);
				record.ResetLastPuzzle(gameType, pi);
				record.ResetShown(gameType, pi);
			}
		}

		record.SetRecentGame (GameType._2x2, 0, 0);
	}

	/// <summary>
	/// Encodes each position as type*100000 + pack*10 + puzzle and compares them: -1 is backwards,
	/// 0 is the same and 1 is forwards. For example, type 1, pack 2, puzzle 4 gives 100024, and
	/// moving to pack 3, puzzle 0 gives 100030, so the result is 1. The result is cast to
	/// Board.DisappearType.
	/// </summary>
	int IsInverseGame(GameType gameType, int gameTypeIndex, int puzzleIndex)
	{
		int currType = (int)GetCurrentGameType();
		int currIndex = GetCurrentGameTypeIndex();
		int currPuzzle = GetCurrentPuzzleIndex();

		int currValue = currType * 100000 + currIndex * 10 + currPuzzle;
		int nextValue = (int)gameType * 100000 + gameTypeIndex * 10 + puzzleIndex;

		if (currValue > nextValue) {
			return -1;
		} else if (currValue == nextValue) {
			return 0;
		} else {
			return 1;
		}
	}

	/// <summary>
	/// Does nothing without a board. Otherwise the shared sprites and the answer title go back
	/// under boardParent before the board object is destroyed. The current values are reset so the
	/// next start counts as a new pack.
	/// </summary>
	public void DestroyBoard() {
		if (this.board != null) {
			selectedInner.transform.parent = boardParent;
			selectedOuter.transform.parent = boardParent;
			selectedFrame.transform.parent = boardParent;
			unselectButton.transform.parent = boardParent;

			answerTitle.transform.parent = boardParent;
			answerTitle.gameObject.SetActive(false);
			
			gamePopup.gameObject.SetActive(false);

			mainColor.init = false;

			GameObject.Destroy(this.board.gameObject);
			this.board = null;

			InitCurrentValue();
		}
	}

	/// <summary>
	/// Mirrors PrevGame and NextGame. A button is dimmed to 0.5 when its move would do nothing and
	/// is 1.0 otherwise. On the last puzzle with crowns missing, Next stays bright because NextGame
	/// then opens the pack list.
	/// </summary>
	public void UpdateChangeGameButton()
	{
		// 이전으로
		int puzzleIndex = GetCurrentPuzzleIndex ();
		int typeIndex = GetCurrentGameTypeIndex ();
		int type = (int)GetCurrentGameType ();
		
		puzzleIndex--;
		if (puzzleIndex < 0) {
			typeIndex--;
			if (typeIndex < 0) {
				type--;
				if (type < 0) {
					prevGameButton.alpha = 0.5f;
				} else {
					prevGameButton.alpha = 1.0f;
				}
			} else {
				prevGameButton.alpha = 1.0f;
			}
		} else {
			prevGameButton.alpha = 1.0f;
		}
		
		// 다음으로
		int gameTypeMax = 6;
		
		puzzleIndex = GetCurrentPuzzleIndex ();
		typeIndex = GetCurrentGameTypeIndex ();
		type = (int)GetCurrentGameType ();
		
		int maxPackCount = GetMaxPackCountFromGameType ((GameType)type);
		
		if (typeIndex + 1 == maxPackCount && puzzleIndex == 4) {
			CrownInfo currentCrownInfo = GetCrownInfo((GameType)type);
			if (currentCrownInfo.current != currentCrownInfo.max) {
				nextGameButton.alpha = 1.0f;
				return;
			}
		}
		
		puzzleIndex++;
		if (puzzleIndex > 4) {
			typeIndex++;
			if (typeIndex >= lstGameType [type].Count) {
				type++;
				if (type >= gameTypeMax) {
					nextGameButton.alpha = 0.5f;
					return;
				}
				if (IsUnlock((GameType)type, 0) == false) {
					nextGameButton.alpha = 0.5f;
				} else {
					nextGameButton.alpha = 1.0f;
				}
			} else {
				if (IsUnlock((GameType)type, typeIndex) == false) {
					nextGameButton.alpha = 0.5f;
				} else {
					nextGameButton.alpha = 1.0f;
				}
			}
		} else {
			nextGameButton.alpha = 1.0f;
		}
	}

	/// <summary>
	/// Opens only while a board is in its Game state and not rotating.
	/// </summary>
	public void ShowHintPopup()
	{
		if (board == null) {
			return;
		}
		
		if (this.board.GetcurrentState() != Board.State.Game) {
			return;
		}

		if (game.GetCurrentState() == ControlState.Rotating) {
			return;
		}

		hintPopup.SetActive (true);
		ISingleton<SoundManager>.Instance.PlaySound ("button");
	}
	
	public bool IsBGMOn()
	{
		return record.IsBGMOn ();
	}
	
	public bool IsSoundOn()
	{
		return record.IsSoundOn ();
	}
	
	public void BGMOn()
	{
		record.BGMOn (true);
	}
	
	public void BGMOff()
	{
		record.BGMOn (false);
	}
	
	public void SoundOn() {
		record.SoundOn (true);
	}
	public void SoundOff() {
		record.SoundOn (false);
	}

	public bool GetRemoveAds()
	{
		return record.GetRemoveAds ();
	}

	public void SetRemoveAds()
	{
		record.SetRemoveAds ();
	}

	public int GetHintCount()
	{
		return record.GetHintCount ();
	}

	public void AddHintConunt(int count)
	{
		record.AddHintConunt (count);
	}

	/// <summary>
	/// Draws the collected parse errors twice, a black copy offset by 2 pixels under a white one,
	/// so the text stands out as a shadowed label.
	/// </summary>
	void OnGUI()
	{
		if (parseErrorString != string.Empty) {
			GUIStyle style = new GUIStyle ();
			style.fontSize = 40;
			style.normal.textColor = Color.white;
			
			GUIStyle style2 = new GUIStyle ();
			style2.fontSize = 40;
			style2.normal.textColor = Color.black;
			
			GUI.Label (new Rect (2, 2, 720, 300), parseErrorString, style2);
			GUI.Label (new Rect (0, 0, 720, 300), parseErrorString, style);
		}
	}

	/// <summary>
	/// Skipped in god mode. Otherwise the score is the number of cleared puzzles from GetScore.
	/// </summary>
	public void SendLeaderBoard() {
		if (this.record.godMode) {
			return;
		}

		int score = this.GetScore ();
		SocialAPI.SendBoardScore (score);

		Debug.Log ("Score: " + score);
	}

	/// <summary>
	/// Skipped in god mode. All conditions are computed first, and then every one that is met is
	/// reported, again on each call.
	/// </summary>
	public void SendAchievement() {
		if (this.record.godMode) {
			return;
		}

		Debug.Log ("Send Archievement");

		bool levelClear1 = false;
		List<GameType> lstClearLevelGameType = new List<GameType> ();
		lstClearLevelGameType.Add(GameType._2x2);
		levelClear1 = CheckLevelClear (ref lstClearLevelGameType);

		bool levelClear2 = false;
		lstClearLevelGameType.Clear();
		lstClearLevelGameType.Add(GameType._2x2);
		lstClearLevelGameType.Add(GameType._3x3);
		levelClear2 = CheckLevelClear (ref lstClearLevelGameType);

		bool levelClear3 = false;
		lstClearLevelGameType.Clear();
		lstClearLevelGameType.Add(GameType._3x4);
		lstClearLevelGameType.Add(GameType._4x4);
		levelClear3 = CheckLevelClear (ref lstClearLevelGameType);

		bool levelClearAll = false;
		lstClearLevelGameType.Clear();
		lstClearLevelGameType.Add(GameType._2x2);
		lstClearLevelGameType.Add(GameType._3x3);
		lstClearLevelGameType.Add(GameType._3x4);
		lstClearLevelGameType.Add(GameType._4x4);
		lstClearLevelGameType.Add(GameType._4x5);
		lstClearLevelGameType.Add(GameType._5x5);
		levelClearAll = CheckLevelClear (ref lstClearLevelGameType);

		bool starCount30 = false;
		List<GameType> lstGreenStarGameType = new List<GameType> ();
		lstGreenStarGameType.Add(GameType._2x2);
		lstGreenStarGameType.Add(GameType._3x3);
		starCount30 = CheckStarCount (ref lstGreenStarGameType, 30);

		bool starCount40 = false;
		lstGreenStarGameType.Clear ();
		lstGreenStarGameType.Add(GameType._2x2);
		lstGreenStarGameType.Add(GameType._3x3);
		starCount40 = CheckStarCount (ref lstGreenStarGameType, 70);

		bool starCount60 = false;
		List<GameType> lstYellowStarGameType = new List<GameType> ();
		lstYellowStarGameType.Add(GameType._3x4);
		lstYellowStarGameType.Add(GameType._4x4);
		starCount60 = CheckStarCount (ref lstYellowStarGameType, 70);

		bool crownCount10green = false;
		List<GameType> lstClearGreenGameType = new List<GameType> ();
		lstClearGreenGameType.Add(GameType._2x2);
		lstClearGreenGameType.Add(GameType._3x3);
		crownCount10green = CheckCrownCount (ref lstClearGreenGameType, 10);

		bool crownCount10yellow = false;
		List<GameType> lstClearYellowGameType = new List<GameType> ();
		lstClearYellowGameType.Add(GameType._3x4);
		lstClearYellowGameType.Add(GameType._4x4);
		crownCount10yellow = CheckCrownCount (ref lstClearYellowGameType, 10);

		bool crownCount10red = false;
		List<GameType> lstClearRedGameType = new List<GameType> ();
		lstClearRedGameType.Add(GameType._4x5);
		lstClearRedGameType.Add(GameType._5x5);
		crownCount10red = CheckCrownCount (ref lstClearRedGameType, 10);

		if (levelClear1) {
			Debug.Log ("1.Level Clear 1 > Complete 2X2 Mode > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_LEVEL_CLEAR_1");
		}

		if (levelClear2) {
			Debug.Log ("5.Level Clear 2 > Complete Easy Level > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_LEVEL_CLEAR_2");
		}

		if (levelClear3) {
			Debug.Log ("8.Level Clear 3 > Complete Normal Level > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_LEVEL_CLEAR_3");
		}

		if (levelClearAll) {
			Debug.Log ("10.Tikadak! > Solve All Puzzles > 1000xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_ALL_PUZZLES");
		}

		if (starCount30) {
			Debug.Log ("2.Star Collecting 1 > Get 30 Green Stars > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_STAR_COLLECTING_1");
		}

		if (starCount40) {
			Debug.Log ("4.Star Collecting 2 > Get 70 Green Stars > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_STAR_COLLECTING_2");
		}

		if (starCount60) {
			Debug.Log ("7.Star Collecting 3 > Get 70 Yellow Stars > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_STAR_COLLECTING_3");
		}

		if (crownCount10green) {
			Debug.Log ("3.Green Crown > Get 10 Green Crowns > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_GREEN_CROWN");
		}

		if (crownCount10yellow) {
			Debug.Log ("6.Yellow Crown > Get 10 Yellow Crowns > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_YELLOW_CROWN");
		}

		if (crownCount10red) {
			Debug.Log ("9.Red Crown > Get 10 Red Crowns > 500xp");
			SocialAPI.SendAchiveComplete ("ACHIEVEMENT_ID_RED_CROWN");
		}
	}

	/// <summary>
	/// True only if every puzzle of every pack of all listed sizes is cleared. A size with no packs
	/// counts as cleared, and the first uncleared puzzle ends the search.
	/// </summary>
	bool CheckLevelClear(ref List<GameType> lstGameType) {
		bool isClear = true;
		for (int gi = 0; gi < lstGameType.Count; gi++) {
			GameType gameType = lstGameType[gi];
			
			int packCount = 0;
			
			for (int pi = 0; pi < this.GetPackCount(); pi++) {
				PackSet ps = this.lstPackSet [pi];
				
				if (gameType == ps.gameType) {
					packCount++;
				}
			}

			for (int gi2 = 0; gi2 < packCount; gi2++) {
				for (int ti = 0; ti < 5; ti++) {
					if (record.IsClear(gameType, gi2, ti) == false) {
						isClear = false;
						break;
					}
				}
				if (isClear == false) {
					break;
				}
			}

			if (isClear == false) {
				break;
			}
		}
		return isClear;
	}

	/// <summary>
	/// Totals the cleared puzzles over the listed sizes and compares the total with the threshold.
	/// </summary>
	bool CheckStarCount(ref List<GameType> lstGameType, int checkCount) {
		int count = 0;
		for (int gi = 0; gi < lstGameType.Count; gi++) {
			GameType gameType = lstGameType[gi];
			
			int packCount = 0;
			
			for (int pi = 0; pi < this.GetPackCount(); pi++) {
				PackSet ps = this.lstPackSet [pi];
				
				if (gameType == ps.gameType) {
					packCount++;
				}
			}
			
			for (int gi2 = 0; gi2 < packCount; gi2++) {
				for (int ti = 0; ti < 5; ti++) {
					if (record.IsClear(gameType, gi2, ti)) {
						count++;
					}
				}
			}
		}
		return count >= checkCount;
	}

	/// <summary>
	/// Counts packs with all five puzzles cleared over the listed sizes and compares that count
	/// with the threshold.
	/// </summary>
	bool CheckCrownCount(ref List<GameType> lstGameType, int checkCount) {
		int count = 0;
		for (int gi = 0; gi < lstGameType.Count; gi++) {
			GameType gameType = lstGameType[gi];
			
			int packCount = 0;
			
			for (int pi = 0; pi < this.GetPackCount(); pi++) {
				PackSet ps = this.lstPackSet [pi];
				
				if (gameType == ps.gameType) {
					packCount++;
				}
			}
			
			for (int gi2 = 0; gi2 < packCount; gi2++) {
				bool isAllClear = true;
				for (int ti = 0; ti < 5; ti++) {
					if (record.IsClear(gameType, gi2, ti) == false) {
						isAllClear = false;
					}
				}

				if (isAllClear) {
					count++;
				}
			}
		}
		return count >= checkCount;
	}

	/// <summary>
	/// Hides every tutorial object and marks no tutorial step as active.
	/// </summary>
	public void DisableTutorial() {
		currTutorial = -1;
		foreach (GameObject obj in tutorialType) {
			obj.SetActive(false);
		}
	}
}
