/*
 * Builds the whole scene in code, starting from Build, which runs Create once. Create makes the
 * camera and root, then the switched-off prefab holder with its registered clones, then the
 * GameManager with its Property and MainColor. Only after that do the store and reachability
 * objects and each screen and popup come, and each Create step writes its objects into GameManager
 * fields. The order matters because later steps read what earlier ones stored. CreateEnding reads
 * gamePopup and boardParent, and the last lines of Create need jump, endingScene and
 * gameTypeSelectScene. WireGame is the one call left for later.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The main scene, built in code: every object the Unity scene would hold, with the public fields a
/// designer would set in the inspector, and the prefabs that Resources.Load asks for. The UI lives
/// in pixels around the origin (720 x 1280), seen by an orthographic camera of size 640.
/// </summary>
public class MainScene {

	/// <summary>
	/// Parent of every screen, popup and shared helper object.
	/// </summary>
	public Transform root;
	public GameManager gameManager;
	public IABManager iabManager;
	public Camera mainCamera;
	/// <summary>
	/// Top-level screens and popups in build order: start, game, game popup, hint popup, review,
	/// ending, type select and pack list.
	/// </summary>
	public List<GameObject> screens = new List<GameObject>();

	Transform prefabs;
	/// <summary>
	/// Made inside the game popup, but its component is added only at the end of Create, once the
	/// ending and type-select screens it points at exist.
	/// </summary>
	GameObject jump;
	GameObject endingScene;

	/// <summary>
	/// The camera, root and every screen are made here in one call; WireGame still has to be called
	/// after GameManager.Start.
	/// </summary>
	public static MainScene Build()
	{
		MainScene scene = new MainScene();
		scene.Create();
		return scene;
	}

	void Create()
	{
		GameObject cameraObject = new GameObject("Main Camera");
		mainCamera = cameraObject.AddComponent<Camera>();
		mainCamera.orthographic = true;
		// Orthographic size is half the visible height, so 640 shows the 1280 pixel tall layout
		// with one unit to a pixel; z -10 keeps the camera in front of widgets at z 0.
		mainCamera.orthographicSize = 640;
		cameraObject.transform.position = new Vector3(0, 0, -10);
		// Set before any widget below is created.
		UICamera.currentCamera = mainCamera;

		root = new GameObject("UI Root").transform;

		// Prefabs sit under a switched-off holder, as assets do: they never run, their clones do.
		prefabs = Inactive("Prefabs", null).transform;
		CreatePrefabs();

		// GameManager comes first, so the singletons that other objects ask for find it.
		GameObject managerObject = new GameObject("GameManager");
		managerObject.transform.parent = root;
		gameManager = managerObject.AddComponent<GameManager>();
		// Property is filled in full before GameManager and MainColor are given it.
		Property property = managerObject.AddComponent<Property>();
		SetProperty(property);
		gameManager.property = property;

		MainColor mainColor = managerObject.AddComponent<MainColor>();
		mainColor.channel = new Color[] { new Color(0.2f, 0.6f, 0.5f), new Color(0.9f, 0.5f, 0.3f), new Color(0.3f, 0.4f, 0.8f), new Color(0.95f, 0.9f, 0.7f) };
		mainColor.property = property;
		gameManager.mainColor = mainColor;

		GameObject iab = Child("IAB", root);
		iabManager = iab.AddComponent<IABManager>();
		iab.AddComponent<IABEventListener>();

		GameObject callstate = Child("callstate", root);
		callstate.AddComponent<InternetReachabilityVerifier>();

		// CreateEnding must follow CreateGameScene and CreateGamePopup, since it reads boardParent
		// and gamePopup from GameManager.
		CreateStartScene();
		CreateGameScene();
		CreateGamePopup();
		CreateHintPopup();
		CreateReview();
		CreateEnding();
		CreateGameTypeSelect();
		CreatePackList();

		// Only the start screen is on when the scene opens.
		gameManager.gameScene.SetActive(false);

		// NewScreen leaves a screen active, the popups are made inactive and the select and pack
		// screens switch themselves off, so the game screen is the one left to hide just above.
		// jump is inactive, so this component does not wake before its fields are set.
		JumpToGameTypeSelect jumpToGameTypeSelect = jump.AddComponent<JumpToGameTypeSelect>();
		jumpToGameTypeSelect.gameTypeSelect = gameManager.gameTypeSelectScene.GetComponent<GameTypeSelect>();
		jumpToGameTypeSelect.endingScene = endingScene;
	}

	static void SetProperty(Property p)
	{
		p.tileRotationCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));
		// Keyframes are (time, value): the board reaches 95% of its travel at 70% of the time and
		// spends the rest easing in.
		p.boardAppearCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.7f, 0.95f), new Keyframe(1, 1));
		// Scale starts at 80% and grows to full size.
		p.boardAppearScaleCurve = new AnimationCurve(new Keyframe(0, 0.8f), new Keyframe(0.5f, 0.9f), new Keyframe(1, 1));
		p.tileRotationTime = 0.3f;
		p.startBoardXPos = 1080f;
		p.startBoardYPos = 200f;
		p.boardAppearTime = 0.6f;
		p.boardAppearTimeForReset = 0.4f;
		p.waitTimeForBoardChange = 0.5f;
		p.shadowStrength = 0.5f;
		p.shadowBrightness = 1.0f;
		p.answerShowTime = 2f;
		p.popupBackgroundTime = 0.2f;
		p.popupBackgroundTimeForGreat = 0.4f;
		p.popupPlayButtonTime = 0.2f;
		// Overshoots to 120% at 60% of the time, then settles to 1.
		p.resultCharScaleAnimation = new AnimationCurve(new Keyframe(0, 0), new Keyframe(0.6f, 1.2f), new Keyframe(1, 1));
		p.resultCharPositionAnimation = new AnimationCurve(new Keyframe(0, 1), new Keyframe(1, 0));
		p.resultCharAnimationTime = 0.5f;
		p.resultCharShownInterval = 0.1f;
		p.resultBottomTime = 0.2f;
		p.resultCrownGlowTime = 1.0f;
		p.levelClearSpriteInterval = 0.1f;
		p.levelClearDisappearTime = 0.2f;
		p.popupEndWaitTime = 0.5f;
		p.levelSelectFadeInTime = 1.0f;
		p.hintSelectInterval = 1.0f;
		p.bgmResumeTime = 0.5f;
		p.bgmMinVolumeWhenEndGame = 0.2f;
	}

	void CreatePrefabs()
	{
		// One tile prefab per board width: size = 720 / x gives 360, 240, 180 and 144, all exact,
		// so x tiles always fill the 720 wide board.
		for (int x = 2; x <= 5; x++) {
			int size = 720 / x;
			GameObject tile = Child("Tile" + x, prefabs);
			UITexture texture = tile.AddComponent<UITexture>();
			texture.width = size;
			texture.height = size;
			texture.depth = 2;
			// The collider is added after width and height are set, so it takes the tile's size.
			NGUITools.AddWidgetCollider(tile);
			tile.AddComponent<UIEventTrigger>();
			GameObject line = Child("line", tile.transform);
			UITexture lineTexture = line.AddComponent<UITexture>();
			lineTexture.width = size;
			lineTexture.height = size;
			Tile t = tile.AddComponent<Tile>();
			t.sprite = texture;
			t.line = lineTexture;
			// Registered under Prefabs/Tiles/2 to Prefabs/Tiles/5, so a board of width x loads
			// Tile x.
			Resources.Register("Prefabs/Tiles/" + x, tile);
		}

		GameObject shadow = Child("Shadow", prefabs);
		// 760 is 20 pixels wider on each side than the 720 white board drawn over it.
		Sprite(shadow, "board_shadow", 760, 760, 0);
		Sprite(Child("WhiteBackground", shadow.transform), "board_white", 720, 720, 1);
		Resources.Register("Prefabs/Tiles/Shadow", shadow);

		GameObject loading = Child("UILoading", prefabs);
		// Full-screen dim at depth 300 with a collider, so it covers and swallows touches on
		// everything built here.
		Sprite(loading, "loading_dim", 720, 1280, 300);
		NGUITools.AddWidgetCollider(loading);
		Label(Child("LoadingText", loading.transform), "Loading...", 301);
		Resources.Register("Prefabs/UILoading", loading);

		GameObject network = Child("UINetworkStatus", prefabs);
		Sprite(network, "network_box", 600, 200, 300);
		Label(Child("NetworkText", network.transform), "Check your network connection.", 301);
		Resources.Register("Prefabs/UINetworkStatus", network);
	}

	void CreateStartScene()
	{
		GameObject start = NewScreen("StartScene");
		start.AddComponent<Page>();
		gameManager.startScene = start;
		Transform t = start.transform;

		Label(Child("Title", t, 0, 420), "TILE TURN", 10);
		GameObject title = Child("TitleTile", t, 0, 250);
		Sprite(title, "title_tile", 160, 160, 10);
		RotateTile rotateTile = title.AddComponent<RotateTile>();
		// The pivot hangs from root, not from the start screen, so it stays active when the start
		// screen is switched off.
		rotateTile.pivot = Child("TitleTilePivot", root).transform;

		// A sub-view camera framed by two markers around the title tile.
		GameObject viewport = Child("ViewportCamera", t);
		Camera viewCamera = viewport.AddComponent<Camera>();
		viewCamera.orthographic = true;
		UIViewport uiViewport = viewport.AddComponent<UIViewport>();
		uiViewport.sourceCamera = mainCamera;
		// The markers frame a 240 by 240 square centred on (0, 250), where the 160 pixel title
		// tile sits, leaving 40 pixels round it.
		uiViewport.topLeft = Child("ViewportTopLeft", t, -120, 370).transform;
		uiViewport.bottomRight = Child("ViewportBottomRight", t, 120, 130).transform;
		// Matches the main camera's orthographic size of 640.
		uiViewport.fullSize = 640;

		Button2("Play", t, 0, 0, 400, 120, gameManager, "PlayRecent");
		// Page.PageType.Start is passed to ChangeGameTypeSelectScene through Call.
		Button2("Levels", t, 0, -150, 400, 120, gameManager, "ChangeGameTypeSelectScene", Page.PageType.Start);
		// Four buttons 160 apart, at x -250, -90, 90 and 250.
		Button("MusicOn", t, -250, -330, gameManager, "BGMOn");
		Button("MusicOff", t, -90, -330, gameManager, "BGMOff");
		Button("SoundOn", t, 90, -330, gameManager, "SoundOn");
		Button("SoundOff", t, 250, -330, gameManager, "SoundOff");
		Button("RemoveAds", t, -150, -480, iabManager, "OnClickBuy");
		Button("Restore", t, 150, -480, iabManager, "OnClickRestoreProduct");
	}

	void CreateGameScene()
	{
		GameObject gameScene = NewScreen("GameScene");
		gameScene.AddComponent<GamePage>();
		gameManager.gameScene = gameScene;
		Transform t = gameScene.transform;
		GameManager gm = gameManager;

		Button("Home", t, -300, 580, gm, "ChangeStartScene");
		Button("List", t, -180, 580, gm, "ChangePackListSceneForGameScene");
		// Difficulty sits on the same object as the label that Label made.
		gm.difficulty = Label(Child("Difficulty", t, 120, 580), "", 10).gameObject.AddComponent<Difficulty>();

		GameObject packNumber = Child("PackNumber", t, -40, 490);
		Label(packNumber, "", 10);
		gm.packNumber = packNumber.AddComponent<PackNumber>();
		gm.packNumber.star = Sprite(Child("PackStar", packNumber.transform, 90, 0), "star", 40, 40, 10);

		GameObject leftCount = Child("LeftCount", t, 250, 490);
		Sprite(leftCount, "no_3", 80, 80, 10);
		gm.leftCount = leftCount.AddComponent<LeftCount>();

		// The returned plate, not the button, is stored, so the game dims the plate.
		gm.prevGameButton = DimmedButton("Prev", t, -270, -575, gm, "PrevGame", 10);
		Button("Reset", t, -90, -575, gm, "ResetGame");
		Button("Hint", t, 90, -575, gm, "ShowHintPopup");
		gm.nextGameButton = DimmedButton("Next", t, 270, -575, gm, "NextGame", 10);

		// Boards hang down from 320 above this point: the tallest (3x4, 960) ends above the buttons.
		GameObject boardParent = Child("BoardParent", t, 0, 130);
		// With the tallest board 320 above this point, its top is at 450, just under the pack
		// number's bottom edge (490 - 40). Its bottom is at 450 - 960 = -510, 10 pixels above the
		// tops of the 110 pixel bottom buttons at -575 (-520).
		gm.boardParent = boardParent.transform;

		GameObject answerTitle = Inactive("AnswerTitle", boardParent.transform);
		AnswerTitle title = answerTitle.AddComponent<AnswerTitle>();
		// Pack index, separator and difficulty sit in a row at x -60, 0 and 80.
		title.packIndex = Label(Child("AnswerPackIndex", answerTitle.transform, -60, 0), "", 20);
		title.separator = Sprite(Child("AnswerSeparator", answerTitle.transform), "pack number_separator", 8, 60, 20);
		title.difficulty = Sprite(Child("AnswerDifficulty", answerTitle.transform, 80, 0), "pack number_2x2", 120, 60, 20);
		gm.answerTitle = title;

		// Sized 360, one 2x2 tile. Depths put the outer ring (44) under the inner (45) and the
		// frame (46).
		gm.selectedInner = SelectionSprite("SelectedInner", boardParent.transform, "play_selected_inner", 45, false);
		gm.selectedOuter = SelectionSprite("SelectedOuter", boardParent.transform, "play_selected_outer", 44, true);
		gm.selectedFrame = SelectionSprite("SelectedFrame", boardParent.transform, "play_frame_2x2", 46, false);
		// The unselect button is wired to Game once GameManager.Start has made it (WireGame).
		// Game puts it 16 units in from the frame's corner: it is sized to fit that corner.
		gm.unselectButton = Button("Unselect", boardParent.transform, 0, 0, null, null, null, 10, 32);
		// GetComponent finds the button's own sprite, not the shadow on its child, so only the
		// face is lifted to 90, above the selection sprites.
		gm.unselectButton.GetComponent<UISprite>().depth = 90;

		// Full-screen blockers: two at 200 above the board and buttons, the loading one at 300.
		gm.resetColllider = Blocker("ResetCollider", t, 200);
		gm.hintCollider = Blocker("HintCollider", t, 200);
		gm.uiLoading = Blocker("Loading", t, 300);

		CreateGuide(t);
		CreateTutorials(t);
	}

	void CreateGuide(Transform parent)
	{
		GameObject guideObject = Inactive("Guide", parent);
		Sprite(guideObject, "guide_background", 640, 900, 150);
		// Blockers are made inactive; switching this one on makes it show and hide with the guide.
		Blocker("GuideBlocker", guideObject.transform, 149).SetActive(true);
		Guide guide = guideObject.AddComponent<Guide>();
		guide.g1 = Child("GuideLayout1", guideObject.transform);
		guide.g2 = Child("GuideLayout2", guideObject.transform);
		guide.uiTex0 = Tex(Child("GuidePicture0", guideObject.transform, 0, 150), 151);
		guide.uiTex1 = Tex(Child("GuidePicture1", guideObject.transform, 0, -150), 151);
		guide.arrow = Tex(Child("GuideArrow", guideObject.transform), 152);
		GameObject close = Button("GuideClose", guideObject.transform, 0, -400, guide, "OnClose", null, 160);
		guide.close = Tex(close, 160);

		// The scale tween comes first, so it ends before the position tween switches the guide off.
		TweenScale scale = guideObject.AddComponent<TweenScale>();
		scale.from = Vector3.one;
		scale.to = new Vector3(0.1f, 0.1f, 1f);
		scale.duration = 0.3f;
		scale.onFinished.Add(new EventDelegate(guide, "OnTweenFinishedScale"));
		// Both tweens are built off and only run when something enables them.
		scale.enabled = false;
		TweenPosition position = guideObject.AddComponent<TweenPosition>();
		position.from = Vector3.zero;
		position.to = new Vector3(0, -700, 0);
		position.duration = 0.3f;
		position.onFinished.Add(new EventDelegate(guide, "OnTweenFinished"));
		position.enabled = false;
		gameManager.guide = guideObject;
	}

	/// <summary>
	/// The nine overlays. Those that Game ends with Next open the overlay named by nextIndex:
	/// 0 -> 1, 4 -> 5 -> 6 -> 7 and 2 -> 8 -> 3. 1, 3 and 7 stay until a clear or leaving the puzzle.
	/// </summary>
	void CreateTutorials(Transform parent)
	{
		// Indexed like the overlays: -1 means no follow-up overlay. For example overlay 0 gets
		// TutorialType1 with next 1, and overlay 1 gets TutorialType2.
		int[] nextIndex = { 1, -1, 8, -1, 5, 6, 7, -1, 3 };
		string[] text = {
			"Tap one tile to select it",
			"Drag round the selection to turn it",
			"Drag across four tiles to select a square",
			"Turn the square",
			"Tap one tile to select it",
			"Drag round it to turn it",
			"Select one tile again",
			"Turn it to match the key",
			"Tap to drop the selection",
		};
		// Overlay i is stored at index i, the index nextIndex refers to.
		gameManager.tutorialType = new GameObject[9];
		for (int i = 0; i < 9; i++) {
			GameObject overlay = Inactive("Tutorial" + i, parent);
			Label(Child("TutorialText" + i, overlay.transform, 0, 380), text[i], 120);
			UITexture picture = Tex(Child("TutorialPicture" + i, overlay.transform, 0, 0), 121);
			if (nextIndex[i] >= 0) {
				TutorialType1 type1 = overlay.AddComponent<TutorialType1>();
				type1.uiTex = picture;
				// Overlay i loads Tutorial/t{i}_0 and Tutorial/t{i}_1; overlay 4 loads t4_0 and
				// t4_1.
				type1.texArray = new Texture2D[] { (Texture2D)Resources.Load("Tutorial/t" + i + "_0"), (Texture2D)Resources.Load("Tutorial/t" + i + "_1") };
				type1.nextIndex = nextIndex[i];
			} else {
				TutorialType2 type2 = overlay.AddComponent<TutorialType2>();
				type2.uiTex = picture;
			}
			gameManager.tutorialType[i] = overlay;
		}
	}

	void CreateGamePopup()
	{
		GameObject popupObject = Inactive("GamePopup", root);
		screens.Add(popupObject);
		Transform t = popupObject.transform;
		GamePopup popup = popupObject.AddComponent<GamePopup>();
		gameManager.gamePopup = popup;
		// Blocker at 100 sits under every popup widget (101 and up) and stops taps reaching the
		// game screen.
		Blocker("PopupBlocker", t, 100).SetActive(true);

		// The forward chain: background, fill, shadow.
		GameObject shadow = Inactive("PopupShadow", t);
		Sprite(shadow, "popup_shadow", 640, 700, 101);
		shadow.AddComponent<GamePopupBackgroundShadow>();
		// Last link of the chain: its tweens have no finish callback, so nothing follows the
		// shadow.
		Tween<TweenHeight>(shadow, null, null).to = 700;
		Tween<TweenAlpha>(shadow, null, null).to = 1;

		GameObject fill = Inactive("PopupFill", t);
		Sprite(fill, "popup_fill", 640, 700, 102);
		GamePopupBackgroundFill backgroundFill = fill.AddComponent<GamePopupBackgroundFill>();
		backgroundFill.nextBackground = shadow;
		backgroundFill.tweenCurve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		// Bright background leads to the fill and then the shadow; the dark background starts no
		// chain.
		popup.brightBackground = PopupBackground("BrightBackground", t, "popup_bright", GamePopupBackgroundType.Normal, fill, null);
		popup.darkBackground = PopupBackground("DarkBackground", t, "popup_dark", GamePopupBackgroundType.Normal, null, null);

		popup.crown = Inactive("Crown", t);
		popup.crown.transform.localPosition = new Vector3(0, 300, 0);
		Sprite(popup.crown, "crown", 160, 120, 130);
		popup.crownShadow = Child("CrownShadow", popup.crown.transform, 0, -8);
		Sprite(popup.crownShadow, "crown_shadow", 160, 120, 129);

		popup.levelBoard = Inactive("LevelBoard", t);
		popup.levelBoard.transform.localPosition = new Vector3(0, -60, 0);
		popup.star = new GameObject[5];
		popup.currentLevel = new GameObject[5];
		for (int i = 0; i < 5; i++) {
			// Five slots at x = -200 + i * 100, from -200 to 200, with the current marker 60 below
			// each and the star one depth above the slot.
			Sprite(Child("Level" + (i + 1), popup.levelBoard.transform, -200 + i * 100, 0), "level_empty", 80, 80, 120);
			popup.star[i] = Child("Star" + (i + 1), popup.levelBoard.transform, -200 + i * 100, 0);
			Sprite(popup.star[i], "level_star", 60, 60, 121);
			popup.currentLevel[i] = Child("Current" + (i + 1), popup.levelBoard.transform, -200 + i * 100, -60);
			Sprite(popup.currentLevel[i], "level_current", 30, 10, 121);
		}

		// The reversed chain of the pack-complete state ends in JumpToGameTypeSelect.
		jump = Inactive("JumpToGameTypeSelect", t);
		// Index 0 is clear, 1 great and 2 fail; only great gets jump and the crown glow.
		popup.resultState = new GameObject[] {
			ResultState("ResultClear", t, "CLEAR", false, popup, null),
			ResultState("ResultGreat", t, "GREAT", false, popup, jump),
			ResultState("ResultFail", t, "FAIL", true, popup, null),
		};

		popup.nextSprite = DimmedButton("NextPack", t, 200, -220, popup, "OnNextPack", 115);
		Button("PopupNext", t, 0, -220, popup, "OnNext", null, 115);
		Button("Retry", t, -200, -220, popup, "OnReset", null, 115);
		popup.closeButton = Button("PopupClose", t, 260, 300, popup, "OnPopupClose", null, 115);

		popup.bottomBackground = Inactive("BottomBackground", t);
		// At -380 with height 140, the strip spans -450 to -310, behind the puzzle buttons.
		popup.bottomBackground.transform.localPosition = new Vector3(0, -380, 0);
		Sprite(popup.bottomBackground, "popup_bottom", 640, 140, 110);
		popup.bottomBackground.AddComponent<GamePopupBottomBackground>();
		Tween<TweenHeight>(popup.bottomBackground, null, null).to = 140;
		Tween<TweenAlpha>(popup.bottomBackground, null, null).to = 1;

		popup.selectPuzzle = Inactive("SelectPuzzle", t);
		for (int i = 1; i <= 5; i++) {
			// Buttons at x -240, -120, 0, 120 and 240, calling OnPuzzleClick1 to OnPuzzleClick5.
			Button("Puzzle" + i, popup.selectPuzzle.transform, -240 + (i - 1) * 120, -380, popup, "OnPuzzleClick" + i, null, 115);
		}
	}

	GameObject PopupBackground(string name, Transform parent, string sprite, GamePopupBackgroundType type, GameObject next, GameObject next2)
	{
		GameObject go = Inactive(name, parent);
		// 600 by 600 at depth 105, over the fill (102) and shadow (101).
		Sprite(go, sprite, 600, 600, 105);
		GamePopupBackground background = go.AddComponent<GamePopupBackground>();
		background.backgroundType = type;
		background.nextBackground = next;
		background.nextBackground2 = next2;
		// Height grows from 0 to 600 in 0.2 (the Tween default), then TweenEnd on the background
		// runs.
		TweenHeight height = Tween<TweenHeight>(go, background, "TweenEnd");
		height.from = 0;
		height.to = 600;
		return go;
	}

	GameObject ResultState(string name, Transform parent, string word, bool failed, GamePopup popup, GameObject jump)
	{
		// The state is the result panel and the first piece of its own chain: each time it shows,
		// it fades in and then switches its inner band on (the band switches itself off with it).
		GameObject state = Inactive(name, parent);
		state.transform.localPosition = new Vector3(0, 120, 0);
		Sprite(state, "result_panel", 560, 160, 111);
		GamePopupBackground panelBackground = state.AddComponent<GamePopupBackground>();
		// Only from is set; to keeps the tween's own default.
		Tween<TweenAlpha>(state, panelBackground, "TweenEnd").from = 0;

		GameObject inner = Inactive(name + "Inner", state.transform);
		panelBackground.nextBackground = inner;
		Sprite(inner, "result_inner", 520, 120, 112);
		GamePopupBackground innerBackground = inner.AddComponent<GamePopupBackground>();
		// Every state's inner band is of type Great, but only the great state has a
		// nextBackground2.
		innerBackground.backgroundType = GamePopupBackgroundType.Great;
		innerBackground.nextBackground2 = jump;
		TweenWidth width = Tween<TweenWidth>(inner, innerBackground, "TweenEnd");
		width.from = 0;
		width.to = 520;

		ResultText text = state.AddComponent<ResultText>();
		text.failed = failed;
		text.tweenPanelSize = state.AddComponent<TweenPanelSize>();
		text.innerBackground = innerBackground;
		text.chars = new GameObject[word.Length];
		for (int i = 0; i < word.Length; i++) {
			GameObject c = Inactive(name + "Char" + i, state.transform);
			// Letters are centred on the panel, 90 apart: CLEAR (5 letters) runs -180 to 180, FAIL
			// (4) -135 to 135. At 80 wide this leaves 10 pixel gaps.
			c.transform.localPosition = new Vector3((i - (word.Length - 1) * 0.5f) * 90, 0, 0);
			// The sprite name is result_ plus the letter in lower case, such as result_c.
			Sprite(c, "result_" + char.ToLower(word[i]), 80, 100, 113);
			c.AddComponent<ResultChar>();
			text.chars[i] = c;
		}

		if (jump != null) {
			GameObject glow = Inactive("CrownGlow", state.transform);
			// 180 above the state at 120 puts the glow at 300, where the crown sits.
			glow.transform.localPosition = new Vector3(0, 180, 0);
			Sprite(glow, "crown_glow", 300, 300, 128);
			CrownGlow crownGlow = glow.AddComponent<CrownGlow>();
			crownGlow.crown = popup.crown;
			crownGlow.crownShadow = popup.crownShadow;
			crownGlow.gamePopup = popup;
			TweenAlpha alpha = Tween<TweenAlpha>(glow, crownGlow, "OnTweenEnd");
			alpha.from = 0;
			alpha.to = 1;
			text.crownGlow = glow;

			// Moved into the great state, so jump only becomes active inside it.
			jump.transform.parent = state.transform;
		}
		return state;
	}

	void CreateHintPopup()
	{
		GameObject popupObject = Inactive("HintPopup", root);
		screens.Add(popupObject);
		Transform t = popupObject.transform;
		popupObject.AddComponent<Popup>();
		HintPopup hint = popupObject.AddComponent<HintPopup>();
		gameManager.hintPopup = popupObject;
		Blocker("HintBlocker", t, 100).SetActive(true);

		hint.background = Sprite(Child("HintBackground", t), "hint_background", 640, 640, 101);
		GameObject board = Child("HintBoard", t, 0, 300);
		// At 0.675 a 720 pixel board shows 486 pixels wide.
		board.transform.localScale = new Vector3(0.675f, 0.675f, 1f);
		hint.boardTransform = board.transform;
		hint.hintButton = Button("UseHint", t, -120, -240, hint, "ShowMessageBox", null, 110).transform;
		hint.getFreeHints = Button("FreeHint", t, 150, -240, hint, "ShowAds", null, 110);
		hint.hintCount = Label(Child("HintCount", t, 60, -120), "", 110);
		hint.colon = Child("HintColon", t, 20, -120);
		Sprite(hint.colon, "hint_colon", 10, 30, 110);
		hint.light = Child("HintLight", t, -40, -120).transform;
		Sprite(hint.light.gameObject, "hint_light", 60, 60, 110);
		Button("HintClose", t, 260, 280, hint, "ClosePopup", null, 110);

		GameObject box = Inactive("MessageBox", t);
		Sprite(box, "message_box", 520, 300, 140);
		// The box's collider stops taps at the hint buttons under it, with its own buttons at 142
		// above it.
		NGUITools.AddWidgetCollider(box);
		Label(Child("MessageText", box.transform, 0, 60), "Use a hint?", 141);
		Button("Yes", box.transform, -120, -80, hint, "ShowHint", null, 142);
		Button("No", box.transform, 120, -80, hint, "HideMessageBox", null, 142);
		UseHint useHint = box.AddComponent<UseHint>();
		// Popup was added to popupObject at the top of this method, so GetComponent finds it.
		useHint.parentPopup = popupObject.GetComponent<Popup>();
		hint.messageBox = box;
	}

	void CreateReview()
	{
		GameObject review = Inactive("Review", root);
		screens.Add(review);
		review.AddComponent<Popup>();
		Review r = review.AddComponent<Review>();
		Blocker("ReviewBlocker", review.transform, 100).SetActive(true);
		Label(Child("ReviewText", review.transform, 0, 100), "Enjoying the game? Rate it!", 110);
		Button("RateNow", review.transform, -140, -80, r, "ReviewNow", null, 110);
		Button("Later", review.transform, 140, -80, r, "Later", null, 110);
		gameManager.review = review;
	}

	void CreateEnding()
	{
		GameObject endingObject = Inactive("EndingScene", root);
		endingScene = endingObject;
		screens.Add(endingObject);
		Transform t = endingObject.transform;
		EndingScene ending = endingObject.AddComponent<EndingScene>();
		// Reads objects the game scene and game popup stored, so these must be built first.
		ending.gamePopup = gameManager.gamePopup;
		ending.gameManager = gameManager;
		ending.popup = gameManager.gamePopup.gameObject;
		ending.brightBackground = gameManager.gamePopup.brightBackground;
		ending.board = gameManager.boardParent.gameObject;
		ending.aniTime = 0.5f;
		// The ending covers the game screen, so taps beneath it reach nothing.
		Blocker("EndingBlocker", t, 150).SetActive(true);

		GameObject background = Child("EndingBackground", t);
		// Tex adds a 400 by 250 texture here, since the object has none.
		Tex(background, 160).uvRect = new Rect(0, 0, 1, 1);
		background.AddComponent<EndingPopupBackground>().parentPopup = ending;
		ending.endingBackground = background;

		GameObject endingPopupObject = Child("EndingPopup", t);
		Label(endingPopupObject, "ALL CLEAR", 170);
		EndingPopup endingPopup = endingPopupObject.AddComponent<EndingPopup>();
		endingPopup.parentPopup = ending;
		GameObject home = Button("EndingHome", endingPopupObject.transform, 0, -300, ending, "GoHome", null, 175);
		// Button switches its result on, so the home button is switched off again until the
		// grow-up animation shows it.
		home.SetActive(false);
		endingPopup.homeButton = home;

		GameObject growUp = Inactive("GrowUp", endingPopupObject.transform);
		Sprite(growUp, "ending_grow_up", 400, 400, 171);
		EndingPopupGrowUp grow = growUp.AddComponent<EndingPopupGrowUp>();
		grow.homeButton = home;
		// Scale from 10% to full and the alpha fade both take 0.2. EndAnimation runs when the
		// scale tween ends.
		TweenScale scale = Tween<TweenScale>(growUp, grow, "EndAnimation");
		scale.from = new Vector3(0.1f, 0.1f, 1f);
		scale.to = Vector3.one;
		TweenAlpha alpha = Tween<TweenAlpha>(growUp, null, null);
		alpha.from = 0;
		alpha.to = 1;
		endingPopup.growupPopup = growUp;
		ending.endingPopup = endingPopupObject;
	}

	void CreateGameTypeSelect()
	{
		GameObject select = NewScreen("GameTypeSelect");
		select.SetActive(false);
		gameManager.gameTypeSelectScene = select;
		Transform t = select.transform;
		GameTypeSelect page = select.AddComponent<GameTypeSelect>();
		// The background that FadeIn fades in over the game screen.
		page.fadeWidget = Sprite(Child("TypeSelectBackground", t), "level_select_background", 720, 1280, 1);
		Label(Child("TypeSelectTitle", t, 0, 520), "SELECT LEVEL", 10);
		Button("TypeSelectBack", t, -300, 580, page, "PrevPage");

		page.crownLabel = new UILabel[6];
		page.lockObject = new GameObject[6];
		page.newMark = new GameObject[6];
		string[] names = { "2x2", "3x3", "3x4", "4x4", "4x5", "5x5" };
		for (int i = 0; i < 6; i++) {
			// Rows 150 apart: y = 360, 210, 60, -90, -240 and -390.
			float y = 360 - i * 150;
			// Passes i as GameType, so that enum's values 0 to 5 must follow the order of names.
			GameObject button = Button("Type" + names[i], t, -100, y, page, "OnClickGameType", (GameType)i);
			button.GetComponent<UISprite>().width = 360;
			page.crownLabel[i] = Label(Child("Crowns" + names[i], t, 160, y), "", 12);
			page.lockObject[i] = Child("Lock" + names[i], t, 240, y);
			Sprite(page.lockObject[i], "lock", 60, 60, 12);
			// The new mark sits 30 above its row, right of the lock.
			page.newMark[i] = Child("New" + names[i], t, 280, y + 30);
			Sprite(page.newMark[i], "new", 60, 30, 12);
		}
	}

	void CreatePackList()
	{
		GameObject list = NewScreen("PackList");
		list.SetActive(false);
		gameManager.packListScene = list;
		Transform t = list.transform;
		PackList page = list.AddComponent<PackList>();
		gameManager.packListUI = page;
		Label(Child("PackListTitle", t, 0, 520), "PACKS", 10);
		Button("PackListBack", t, -300, 580, page, "PrevPage", null, 20);

		page.itemParent = Child("PackItems", t, -240, 300).transform;
		// Three columns of 240 by 240 cells, laid out from itemParent.
		page.columns = 3;
		page.cellSize = new Vector2(240, 240);

		// The template is built inactive.
		GameObject item = Inactive("PackItem", t);
		Sprite(item, "pack_item", 200, 200, 10);
		NGUITools.AddWidgetCollider(item);
		Label(Child("Number", item.transform, 0, 30), "", 11);
		for (int i = 0; i < 5; i++) {
			// Five stars 35 apart, at x -70, -35, 0, 35 and 70.
			Sprite(Child("Star" + i, item.transform, -70 + i * 35, -50), "star_off", 30, 30, 11);
		}
		Sprite(Child("Crown", item.transform, 0, 80), "crown", 60, 40, 12);
		Sprite(Child("Lock", item.transform), "lock", 80, 80, 13);
		page.itemTemplate = item;
	}

	/// <summary>
	/// Wires what only exists once GameManager.Start has run: the unselect button's target, Game.
	/// </summary>
	public void WireGame()
	{
		// gameManager.game is made in GameManager.Start, so calling this before then gives no
		// target. Each call adds another delegate to onClick.
		UIEventTrigger trigger = gameManager.unselectButton.GetComponent<UIEventTrigger>();
		trigger.onClick.Add(new EventDelegate(gameManager.game, "OnClickUnselectButton"));
	}

	// ----- building blocks -----

	GameObject NewScreen(string name)
	{
		// Stays active, unlike the popups built with Inactive.
		GameObject go = Child(name, root);
		screens.Add(go);
		return go;
	}

	static GameObject Child(string name, Transform parent, float x = 0, float y = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			// Only the parent is set here; localPosition is set after it, so x and y are always
			// relative to the parent, or world coordinates with no parent.
			go.transform.parent = parent;
		}
		go.transform.localPosition = new Vector3(x, y, 0);
		return go;
	}

	/// <summary>
	/// Switched off before any component is added, so nothing on it wakes until it is shown.
	/// </summary>
	static GameObject Inactive(string name, Transform parent)
	{
		GameObject go = Child(name, parent);
		// Children later made with Child are themselves active but stay hidden while this object
		// is off.
		go.SetActive(false);
		return go;
	}

	static UISprite Sprite(GameObject go, string spriteName, int width, int height, int depth)
	{
		UISprite sprite = go.AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		sprite.width = width;
		sprite.height = height;
		sprite.depth = depth;
		return sprite;
	}

	static UILabel Label(GameObject go, string text, int depth)
	{
		UILabel label = go.AddComponent<UILabel>();
		label.text = text;
		label.depth = depth;
		return label;
	}

	static UITexture Tex(GameObject go, int depth)
	{
		// An existing texture keeps its size and only gets the depth; a new one starts at 400 by
		// 250.
		UITexture texture = go.GetComponent<UITexture>();
		if (texture == null) {
			texture = go.AddComponent<UITexture>();
			texture.width = 400;
			texture.height = 250;
		}
		texture.depth = depth;
		return texture;
	}

	/// <summary>
	/// A full-screen collider that swallows touches while it is on.
	/// </summary>
	static GameObject Blocker(string name, Transform parent, int depth)
	{
		// Built off; a caller that wants it shown with its parent switches it on.
		GameObject go = Inactive(name, parent);
		UIWidget widget = go.AddComponent<UIWidget>();
		// The 720 by 1280 size covers the whole UI, and the collider is added after the size is
		// set so it covers it too.
		widget.width = 720;
		widget.height = 1280;
		widget.depth = depth;
		NGUITools.AddWidgetCollider(go);
		return go;
	}

	static T Tween<T>(GameObject go, MonoBehaviour target, string method) where T : UITweener
	{
		T tween = go.AddComponent<T>();
		// Every tween built here runs 0.2 unless the caller changes it; with a null target no
		// finish callback is added.
		tween.duration = 0.2f;
		if (target != null) {
			tween.onFinished.Add(new EventDelegate(target, method));
		}
		return tween;
	}

	static UISprite SelectionSprite(string name, Transform parent, string spriteName, int depth, bool outer)
	{
		GameObject go = Child(name, parent);
		// 360 square, the size of one 2x2 tile.
		UISprite sprite = Sprite(go, spriteName, 360, 360, depth);
		TileShadow shadow = go.AddComponent<TileShadow>();
		shadow.isOuter = outer;
		shadow.fadeTime = 0.2f;
		return sprite;
	}

	/// <summary>
	/// A button: sprite, collider, click event and the press effect that hides its shadow. A button
	/// on a popup or the guide is drawn, and hit, above the blocker beneath it.
	/// </summary>
	static GameObject Button(string name, Transform parent, float x, float y, MonoBehaviour target, string method, object arg = null, int depth = 10, int size = 110)
	{
		// Built off and switched on only at the end, so ButtonEffect wakes with its shadow already
		// set.
		GameObject go = Inactive(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		GameObject shadow = Child(name + "Shadow", go.transform, 0, -6);
		// The shadow sits 6 below the face and one depth under it, at 9 for the default depth 10.
		Sprite(shadow, "button_shadow", size, size, depth - 1);
		// The sprite name comes from the button name, so Home uses btn_home.
		Sprite(go, "btn_" + name.ToLower(), size, size, depth);
		NGUITools.AddWidgetCollider(go);
		UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
		// A null target leaves the click empty, as with the unselect button that WireGame wires
		// later.
		if (target != null) {
			trigger.onClick.Add(Call(target, method, arg));
		}
		ButtonEffect effect = go.AddComponent<ButtonEffect>();
		effect.shadow = shadow;
		go.SetActive(true);
		return go;
	}

	/// <summary>
	/// A button on a plate whose alpha carries the dim the game sets, so that the button's press
	/// effect, which puts back the button's own colour, leaves the dim alone. Returns the plate.
	/// </summary>
	static UISprite DimmedButton(string name, Transform parent, float x, float y, MonoBehaviour target, string method, int depth)
	{
		// The plate is two depths under the button: for depth 10 the plate is at 8, the shadow at
		// 9 and the face at 10.
		UISprite plate = Sprite(Child(name + "Plate", parent, x, y), "button_plate", 110, 110, depth - 2);
		Button(name, plate.transform, 0, 0, target, method, null, depth);
		return plate;
	}

	/// <summary>
	/// A large button whose shadow rises over it while pressed.
	/// </summary>
	static GameObject Button2(string name, Transform parent, float x, float y, int width, int height, MonoBehaviour target, string method, object arg = null)
	{
		GameObject go = Inactive(name, parent);
		go.transform.localPosition = new Vector3(x, y, 0);
		// Shadow 8 below the face at depth 9. newDepth 11 is above the face at 10, which lets the
		// shadow rise over it.
		UISprite shadow = Sprite(Child(name + "Shadow", go.transform, 0, -8), "button_shadow", width, height, 9);
		Sprite(go, "btn_" + name.ToLower(), width, height, 10);
		NGUITools.AddWidgetCollider(go);
		UIEventTrigger trigger = go.AddComponent<UIEventTrigger>();
		trigger.onClick.Add(Call(target, method, arg));
		ButtonEffect2 effect = go.AddComponent<ButtonEffect2>();
		effect.shadow = shadow;
		effect.newDepth = 11;
		go.SetActive(true);
		return go;
	}

	static EventDelegate Call(MonoBehaviour target, string method, object arg)
	{
		EventDelegate call = new EventDelegate(target, method);
		// With an argument, the method's first parameter takes it, so such a method must take one.
		// With null, as for PlayRecent, no parameter is set.
		if (arg != null) {
			call.parameters[0].value = arg;
		}
		return call;
	}
}
