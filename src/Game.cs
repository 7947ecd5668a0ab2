/*
 * Runs one rotation puzzle on a Board: the player drags across tiles to pick a rectangle, then
 * turns it by dragging around its centre or by a hint. OnPress, OnDragOver and OnRelease move
 * controlState through Select, Selected and Rotate. RotateForInput, called from FixedUpdate, turns
 * the tiles live. Rotate2 or RotateForHint then sets a target, and FixedUpdate animates toward it.
 * When the animation ends, tile numbers and angles are updated, ReSort snaps tiles back into grid
 * slots, and the board is checked against the answer. The sprites selectedInner, selectedOuter and
 * selectedFrame follow the selection and must be set before SetBoard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Game : MonoBehaviour {

	/// <summary>
	/// Phase of the interaction. Handlers and FixedUpdate branch on it, and most changes to it also
	/// turn board event receiving on only for Rotate.
	/// </summary>
	ControlState controlState;
	Board board;

	[HideInInspector] public UISprite selectedInner;
	/// <summary>
	/// Accumulated rotation of the selection sprites, in multiples of unitAngle. It is reduced with
	/// % 360, so it can be negative, for example -90.
	/// </summary>
	int selectedCurrAngle;
	[HideInInspector] public UISprite selectedOuter;
	[HideInInspector] public UISprite selectedFrame;
	[HideInInspector] public GameObject unselectButton;
	/// <summary>
	/// Board indices of the selected rectangle in row-major order. Select rebuilds it and Unselect
	/// empties it.
	/// </summary>
	List<int> lstSelected = new List<int>();
	/// <summary>
	/// While true, every input handler returns at once.
	/// </summary>
	public bool isShadowFading;

	public Property property;
	/// <summary>
	/// Touch position at press time, then at the moment a drag becomes a rotation. Live angles are
	/// measured from it, so they are cumulative.
	/// </summary>
	Vector2 lastPickPos;
	/// <summary>
	/// -1 means no anchor yet, so the next OnPress takes the pressed tile as the first corner.
	/// </summary>
	int startSelectedIndex;
	int endSelectedIndex;
	/// <summary>
	/// Rectangle size in tiles. Equal sides allow quarter turns and unequal sides only half turns.
	/// </summary>
	int selectedWidth;
	int selectedHeight;
	// 회전 변수
	Vector3 pivot;
	/// <summary>
	/// Degrees per rotation step: 90 for square selections and 180 otherwise.
	/// </summary>
	float unitAngle;
	float currTime;
	/// <summary>
	/// Number of unitAngle steps applied when an animation completes. Its sign gives the direction
	/// and 0 means snap back.
	/// </summary>
	int rotateFactor;
	/// <summary>
	/// Animation length. FixedUpdate divides by it to get the Lerp factor.
	/// </summary>
	float rotationTime;
	// From Input
	bool rotateStart;
	/// <summary>
	/// Angle reached by live dragging. It is the Lerp start when the animation runs.
	/// </summary>
	float lastRotationAngle;
	/// <summary>
	/// Angle the animation ends at, in degrees, ranging from -180 to 180.
	/// </summary>
	float desiredAngle;
	[HideInInspector] public Transform boardParent;
	/// <summary>
	/// Cleared by SetBoard so that the first FixedUpdate for a new board clears any selection.
	/// </summary>
	bool initUnselected;
	/// <summary>
	/// Set by a press in Rotate state and cleared on release. RotateForInput only tracks the finger
	/// while it is set.
	/// </summary>
	bool press;
	/// <summary>
	/// Screen position of the selection centre, the origin for finger angles.
	/// </summary>
	Vector3 pivotScreenPos;
	/// <summary>
	/// Remaining changes allowed. It is reset to 3 per board and lowered by UpdateCount.
	/// </summary>
	int leftCount;
	// unselect 체크
	float minUnselectRange;

	GameState gameState;

	void Awake() // awake를 쓰면 모든 오브젝트들의 awake를 호출 한 뒤 start를 호출한다 불러오는 순서
	{
		startSelectedIndex = -1;
		endSelectedIndex = -1;
		selectedWidth = 0;
		selectedHeight = 0;
		isShadowFading = false;
		// Example: a 1080-pixel-wide screen gives 36 pixels. A move shorter than this on both axes
		// counts as a tap, and a longer one starts a rotation.
		minUnselectRange = Screen.width / 30.0f; // 무조건 스크린과 같은 비율로 만들어 줌 / 30 은 기준으로 잡아놓은 비율
 	}

	public ControlState GetCurrentState()
	{
		return controlState;
	}

	public GameState GetCurrentGameState()
	{
		return gameState;
	}

	public Board GetBoard()
	{
		return board;
	}

	public void SetStartSelectedIndex(int index)
	{
		startSelectedIndex = index;
	}

	public void SetEndSelectedIndex(int index)
	{
		endSelectedIndex = index;
	}

	public void SetUnitAngle(float angle)
	{
		unitAngle = angle;
	}

	public void SetCurrentGameState(GameState gt)
	{
		gameState = gt;
	}

	public void SetCurrentState(ControlState cs)
	{
		// Only Select and Rotate change event receiving; any other state leaves it as it was.
		if (cs == ControlState.Select)
			board.EnableEventReceiver(false);
		else if (cs == ControlState.Rotate)
			board.EnableEventReceiver(true);
		controlState = cs;
	}

	public float GetRotationTime() {
		return rotationTime;
	}

	public void SetBoard(Board _board)
	{
		board = _board;
		// Tiles are reparented here by ReSort after each rotation.
		boardParent = board.transform;

		// The selection sprites become children of the board so their localPosition uses the same
		// tile coordinates as the tiles.
		selectedInner.transform.parent = board.transform;//play_selected_inner  
		selectedOuter.transform.parent = board.transform;//play_selected_outer
		selectedFrame.transform.parent = board.transform;// play_selected_frame
		unselectButton.transform.parent = board.transform;// play_unselect_button

		selectedInner.transform.localScale = Vector3.one;
		selectedOuter.transform.localScale = Vector3.one;
		selectedFrame.transform.localScale = Vector3.one;
		unselectButton.transform.localScale = Vector3.one;

		// FixedUpdate then calls Unselect once for this board.
		initUnselected = false;
		controlState = ControlState.Select;
		board.EnableEventReceiver(false);

		// Game을 세팅할 때 Board도 세팅해준다.
		leftCount = 3;
		ISingleton<GameManager>.Instance.leftCount.SetCount(leftCount);
		board.UpdateTileNumber();

		GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();

		// Chooses the frame art by board size. Game types not listed keep the current sprite.
		switch (gameType)
		{
		case GameType._2x2:
			selectedFrame.spriteName = "play_frame_2x2";
			break;
		case GameType._3x3:
		case GameType._3x4:
		case GameType._4x4:
		case GameType._4x5:
			selectedFrame.spriteName = "play_frame_3x3 4x4";
			break;
		case GameType._5x5:
			selectedFrame.spriteName = "play_frame_5x5";
			break;
		}
	}

	public void Reset()
	{
		controlState = ControlState.None;
	}

	void OnPress(GameObject go)
	{
		if (isShadowFading)
			return;
		if (GetCurrentGameState() != GameState.Normal)
			return;

		if (controlState == ControlState.Select)
		{
			// First press picks the anchor tile. Later drag-overs only move the opposite corner.
			controlState = ControlState.Selected;

			Tile tile = go.GetComponent<Tile>();
			if (startSelectedIndex < 0)
				startSelectedIndex = tile.tileIndex;
			endSelectedIndex = tile.tileIndex;
			Select(false);
		}
		else if (controlState == ControlState.Rotate)
		{
			// In Rotate state a press only records the start point. Tap versus rotation is decided
			// by how far the finger moves.
			lastPickPos = UICamera.lastTouchPosition;
			press = true;
		}
	}

	void OnDragOver(GameObject go)
	{
		if (isShadowFading)
			return;
		if (GetCurrentGameState() != GameState.Normal)
			return;

		if (controlState == ControlState.Selected)
		{
			Tile tile = go.GetComponent<Tile>();
			if (tile != null)
			{
				endSelectedIndex = tile.tileIndex;
				Select(false);
			}
		}
	}

	void OnRelease(GameObject go)
	{
		if (isShadowFading)
			return;
		if (GetCurrentGameState() != GameState.Normal)
			return;
		int tutorialCheck = ISingleton<GameManager>.Instance.currTutorial;

		if (controlState == ControlState.Selected)
		{
			// Finishing a drag locks the selection and lets the board receive rotation input.
			controlState = ControlState.Rotate;
			board.EnableEventReceiver(true);
			Select(true);
			unselectButton.SetActive(true);
			ISingleton<SoundManager>.Instance.PlaySound("select");
			//튜토리얼 5(두칸짜리 선택)
			if (tutorialCheck == 2)
			{
				// While currTutorial is 2, any selection other than 2x2 is undone at once.
				if ((selectedWidth != 2) || (selectedHeight != 2))
				{
					controlState = ControlState.Select;
					board.EnableEventReceiver(false);
					Unselect();
				}
			}
		}
		else if (controlState == ControlState.Rotate)
		{
			if (press)
			{
				// A finished drag-rotation commits through Rotate2(), which picks the snap target
				// from lastRotationAngle.
				if (rotateStart)
				{
					Rotate2();
					
				}
				else
				{
					float x = UICamera.lastTouchPosition.x - lastPickPos.x;
					float y = UICamera.lastTouchPosition.y - lastPickPos.y;

					// A short tap unselects, except while currTutorial is 0, 1, 5 or 7.
					if (tutorialCheck != 0 && tutorialCheck != 1 && tutorialCheck != 5 
						&& tutorialCheck != 7 && Mathf.Abs(x) < minUnselectRange && Mathf.Abs(y) < minUnselectRange) //튜토리얼 1,2,5,10 에서 선택안풀림.
					{
						controlState = ControlState.Select;
						board.EnableEventReceiver(false);
						Unselect();
						ISingleton<SoundManager>.Instance.PlaySound("unselect");
					}

					//튜토리얼 9에서 터치 시 창닫음.
					if (tutorialCheck == 8)
					{
						TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].GetComponent<TutorialType>();
						tutorial.Next();
						ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].SetActive(false);
					}
				}
				// Cleared on every release so the next press starts a fresh tap-or-drag test.
				press = false;
				rotateStart = false;
			}
		}

		//튜토리얼 1(한칸짜리 선택)
		if (tutorialCheck == 0 && selectedWidth == 1 && selectedHeight == 1)
		{
			TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].GetComponent<TutorialType>();
			tutorial.Next();
			ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].SetActive(false);
		}

		//튜토리얼 5(두칸짜리 선택) 위에 나옴.

		//튜토리얼 7(한칸짜리 선택)
		if (tutorialCheck == 4 && selectedWidth == 1 && selectedHeight == 1)
		{
			TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].GetComponent<TutorialType>();
			tutorial.Next();
			ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].SetActive(false);
		}

		//튜토리얼 9(한칸짜리 선택)
		if (tutorialCheck == 6 && selectedWidth == 1 && selectedHeight == 1)
		{
			TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].GetComponent<TutorialType>();
			tutorial.Next();
			ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].SetActive(false);
		}

		//튜토리얼 1(네칸짜리 선택시 선택창 남아있기)
		if (tutorialCheck == 2 && selectedWidth == 2 && selectedHeight == 2)
		{
			TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].GetComponent<TutorialType>();
			tutorial.Next();
			ISingleton<GameManager>.Instance.tutorialType[tutorialCheck].SetActive(false);
		}
	}

	void UpdateCount()
	{
		// leftCount only drops when the board reports a change. The tile numbers are refreshed in
		// either case.
		if (board.CheckChanged())
		{
			leftCount--;
			ISingleton<GameManager>.Instance.leftCount.SetCount(leftCount);
		}
		board.UpdateTileNumber();
	}

	/// <summary>
	/// Called with false during dragging to preview the rectangle, and with true on release to
	/// commit it. Both calls recompute the rectangle from the two corner indices.
	/// </summary>
	public void Select(bool selectFinished)
	{
		// Example: board width 4, start 1 and end 6 give corners (1,0) and (2,1). Indices 1, 2, 5
		// and 6 are selected, giving a 2x2 selection.
		int startX = startSelectedIndex % board.GetBoardWidth();
		int startY = startSelectedIndex / board.GetBoardWidth();
		int endX = endSelectedIndex % board.GetBoardWidth();
		int endY = endSelectedIndex / board.GetBoardWidth();

		int minX = Mathf.Min(startX, endX);
		int minY = Mathf.Min(startY, endY);
		int maxX = Mathf.Max(startX, endX);
		int maxY = Mathf.Max(startY, endY);

		lstSelected.Clear();
		for (int yy = minY;yy <= maxY;yy++)
		{
			for (int xx = minX;xx <= maxX;xx++)
			{
				int index = yy * board.GetBoardWidth() + xx;
				lstSelected.Add(index);
				Tile tile = board.GetTile(index);
				// Committed tiles get depths 41 and 42 so they draw above the rest.
				// FadeOutFinished restores the per-index depths.
				if (selectFinished)
				{
					tile.sprite.depth = 41;
					tile.line.depth = 42;
				}
			}
		}

		int width = (maxX - minX + 1) * board.GetTileSize();
		int height = (maxY - minY + 1) * board.GetTileSize();
		FadeParam param;
		param = new FadeParam();
		// While previewing, the inner sprite fades in and the outer sprite and frame fade out. On
		// commit this is reversed.
		param.fadeState = selectFinished ? TileShadow.State.FadeOut : TileShadow.State.FadeIn;
		param.sender = gameObject;
		selectedInner.SendMessage("Fade", param);
		selectedInner.width = width;
		selectedInner.height = height;

		param.fadeState = selectFinished ? TileShadow.State.FadeIn : TileShadow.State.FadeOut;
		param.sender = gameObject;
		selectedOuter.SendMessage("Fade", param);
		// The outer sprite is 40 units wider and taller than the selection, 20 on each side.
		selectedOuter.width = width + 40;
		selectedOuter.height = height + 40;

		selectedFrame.SendMessage("Fade", param);
		selectedFrame.width = width;
		selectedFrame.height = height;

		Vector3 current = new Vector3();
		selectedWidth = (maxX - minX + 1);
		selectedHeight = (maxY - minY + 1);
		// Centre of the rectangle in board units. With tile size 100 and the 2x2 example at minX 1
		// and minY 0, x is 50+100+50 = 200 and y is 100.
		current.x = (selectedWidth - 1) * board.GetTileSize() * 0.5f + minX * board.GetTileSize() + board.GetTileSize() * 0.5f;
		current.y = (selectedHeight - 1) * board.GetTileSize() * 0.5f + minY * board.GetTileSize() + board.GetTileSize() * 0.5f;

		// 위치 오류 수정
		current.y *= -1;

		selectedInner.transform.localPosition = current;
		selectedOuter.transform.localPosition = current;
		selectedFrame.transform.localPosition = current;

		// This is the same half-unit offset ReSort gives each tile, so the sprites line up with
		// the tiles.
		selectedInner.transform.localPosition += new Vector3(-0.5f, 0.5f, 0.0f);
		selectedOuter.transform.localPosition += new Vector3(-0.5f, 0.5f, 0.0f);
		selectedFrame.transform.localPosition += new Vector3(-0.5f, 0.5f, 0.0f);

		// Places the unselect button at the top-right corner, 16 units in from each edge.
		Vector3 diff = new Vector3(selectedWidth * board.GetTileSize() * 0.5f - 16, selectedHeight * board.GetTileSize() * 0.5f - 16, 0);
		unselectButton.transform.localPosition = current + diff;

		selectedCurrAngle = 0;

		Vector3 pivotWorld = Vector3.zero;
		foreach (int index in lstSelected)
		{
			Tile tile = board.GetTile(index);
			pivotWorld += tile.transform.position;
		}

		// The pivot is the mean of the tiles' world positions. Finger angles are measured around
		// its screen position.
		pivotWorld /= lstSelected.Count;
		pivotScreenPos = UICamera.currentCamera.WorldToScreenPoint(pivotWorld);
	}

	/// <summary>
	/// Sets the pivot from the mean local tile position and sets time and target for a
	/// unitAngle-based turn. A non-square selection takes twice the usual time.
	/// </summary>
	void Rotate(int factor)
	{
		pivot = Vector3.zero;
		foreach (int index in lstSelected)
		{
			Tile tile = board.GetTile(index);
			pivot += tile.transform.localPosition;
		}
		pivot /= lstSelected.Count;

		unitAngle = selectedWidth == selectedHeight ? 90.0f : 180.0f;
		rotationTime = selectedWidth == selectedHeight ? property.tileRotationTime : property.tileRotationTime * 2;
		controlState = ControlState.Rotating;
		board.EnableEventReceiver(false);

		foreach (int index in lstSelected)
		{
			Tile tile = board.GetTile(index);
			Transform t = tile.transform;
			// Rounds each tile's current z rotation into currAngle. The animation adds angles on
			// top of it.
			tile.currAngle = Mathf.RoundToInt(t.rotation.eulerAngles.z);
			tile.SetPivot(pivot);
		}

		currTime = 0;
		rotateFactor = factor;
	}

	/// <summary>
	/// Converts the angle dragged so far into a snap target. Example on a square selection: 40
	/// degrees gives a target of 90 and factor 1; 150 gives 180 and factor 2; 10 snaps back to 0.
	/// </summary>
	void Rotate2()
	{
		unitAngle = selectedWidth == selectedHeight ? 90.0f : 180.0f;
		
		controlState = ControlState.Rotating;
		board.EnableEventReceiver(false);
		currTime = 0;
		// From Input일 경우
		if (unitAngle == 90)
		{
			if (lastRotationAngle > 15 && lastRotationAngle < 135)
			{
				desiredAngle = 90;
				rotateFactor = 1;
			}
			else if (lastRotationAngle >= 135 || lastRotationAngle <= -135)
			{
				desiredAngle = lastRotationAngle > 0 ? 180 : -180;
				rotateFactor = 2;
			}
			else if (lastRotationAngle > -135 && lastRotationAngle <= -15)
			{
				desiredAngle = -90;
				rotateFactor = -1;
			}
			else
			{
				desiredAngle = 0;
				rotateFactor = 0;
			}
		}
		else
		{
			// A half-turn selection turns if the drag passed 15 degrees either way, otherwise it
			// snaps back.
			if (lastRotationAngle >= 15 || lastRotationAngle <= -15)
			{
				desiredAngle = lastRotationAngle > 0 ? 180 : -180;
				rotateFactor = 1;
			}
			else
			{
				desiredAngle = 0;
				rotateFactor = 0;
			}
		}
		// Time is proportional to the distance still to go. Example: from 40 to 90 degrees takes
		// 50/90 of tileRotationTime.
		rotationTime = (Mathf.Abs(Mathf.Abs(lastRotationAngle) - Mathf.Abs(desiredAngle)) / 90.0f) * property.tileRotationTime;
	}

	/// <summary>
	/// Hint-driven turn. rotate 1 means +90, 2 means a half turn, 3 means -90, and anything else
	/// means none. Non-square selections only respond to 2.
	/// </summary>
	public void RotateForHint(int rotate)
	{
		unitAngle = selectedWidth == selectedHeight ? 90.0f : 180.0f;
		
		controlState = ControlState.Rotating;
		board.EnableEventReceiver(false);
		currTime = 0;
		// The start angle is zeroed, so the half-turn cases always choose -180. The time becomes
		// the full angle over 90 times tileRotationTime.
		lastRotationAngle = 0;
		if (unitAngle == 90)
		{
			if (rotate == 1)
			{
				desiredAngle = 90;
				rotateFactor = 1;
			}
			else if (rotate == 2)
			{
				desiredAngle = lastRotationAngle > 0 ? 180 : -180;
				rotateFactor = 2;
			}
			else if (rotate == 3)
			{
				desiredAngle = -90;
				rotateFactor = -1;
			}
			else
			{
				desiredAngle = 0;
				rotateFactor = 0;
			}
			}
		else
		{
			if (rotate == 2)
			{
				desiredAngle = lastRotationAngle > 0 ? 180 : -180;
				rotateFactor = 1;
			}
			else
			{
				desiredAngle = 0;
				rotateFactor = 0;
			}
		}
		
		rotationTime = (Mathf.Abs(desiredAngle) / 90.0f) * property.tileRotationTime;
	}

	/// <summary>
	/// Recomputes the centre from the tiles' current local positions and hands it to each tile. It
	/// must run before a drag rotation starts, because Rotate2(float) uses this pivot.
	/// </summary>
	public void UpdatePivot()
	{
		pivot = Vector3.zero;
		Tile tile;
		foreach (int index in lstSelected)
		{
			tile = board.GetTile(index);
			pivot += tile.transform.localPosition;
		}
		pivot /= lstSelected.Count;

		foreach (int index in lstSelected)
		{
			tile = board.GetTile(index);
			tile.SetPivot(pivot);
		}
	}

	void RotateForInput()
	{
		if (controlState == ControlState.Rotate)
		{
			if (press)
			{
				// The drag only becomes a rotation once the finger passes minUnselectRange on
				// either axis. Below that, OnRelease treats it as a tap.
				if (!rotateStart)
				{
					float x = UICamera.lastTouchPosition.x - lastPickPos.x;
					float y = UICamera.lastTouchPosition.y - lastPickPos.y;

					// x,y값의 차이가 Screen 기울기만큼 크면 rotate 상태로 변환(커지면)
					if (Mathf.Abs(x) >= minUnselectRange || Mathf.Abs(y) >= minUnselectRange)
					{
						UpdatePivot();

						rotateStart = true;
						unselectButton.SetActive(false);

						// The angle origin restarts here, so the dead-zone movement is not counted
						// as rotation.
						lastPickPos = UICamera.lastTouchPosition;
						rotateStart = true;
					}
				}

				if (rotateStart)
				{
					// Skips frames where the finger has not moved. Otherwise the angle is
					// recomputed from the same two directions around the selection centre.
					if (lastPickPos.x != UICamera.lastTouchPosition.x || lastPickPos.y != UICamera.lastTouchPosition.y)
					{
						Vector2 prevDir = lastPickPos - new Vector2(pivotScreenPos.x, pivotScreenPos.y);
						Vector2 currDir = UICamera.lastTouchPosition - new Vector2(pivotScreenPos.x, pivotScreenPos.y);
						float angle = Common.Angle(prevDir, currDir);
						Rotate2(angle);
					}
				}
			}
		}
	}

	void FixedUpdate()
	{
		// Runs once per board after SetBoard, so the board starts with nothing selected.
		if (!initUnselected)
		{
			Unselect();
			initUnselected = true;
		}
		RotateForInput();
		
		if (controlState == ControlState.Rotating)
		{
			// Inside FixedUpdate, Time.deltaTime gives the fixed step, so the animation advances
			// by physics ticks.
			currTime += Time.deltaTime;
			bool rotated = false;
			float factor = currTime / rotationTime;
			// Clamps the last step so the tiles land on desiredAngle exactly and the completion
			// branch runs once.
			if (currTime > rotationTime)
			{
				currTime = rotationTime;
				rotated = true;
				factor = 1.0f;
			}
			// 돌리기전 각도를 들고 있어야함.
			float angle = Mathf.Lerp(lastRotationAngle, desiredAngle, factor);

			// Skips writing rotations when the angle is effectively zero, for example when
			// snapping back to 0.
			if (Mathf.Abs(angle) > 0.000001f)
			{
				foreach (int index in lstSelected)
				{
					Tile tile = board.GetTile(index);
					tile.pivot.localRotation = Quaternion.Euler(0, 0, angle + tile.currAngle);
				}

				Transform trans = selectedInner.transform;
				trans.localPosition += pivot;
				trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
				trans.localPosition -= pivot;

				trans = selectedOuter.transform;
				trans.localPosition += pivot;
				trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
				trans.localPosition -= pivot;

				trans = selectedFrame.transform;
				trans.localPosition += pivot;
				trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
				trans.localPosition -= pivot;
			}

			if (rotated)
			{
				// A half turn counts as two number steps, so the number shift below is the same
				// for 2 quarter turns and 1 half turn.
				int interval = selectedWidth == selectedHeight ? 1 : 2;
				// 회전 후 각 Tile의 pivot 위치를 변경해준다.
				foreach (int index in lstSelected)
				{
					Tile tile = board.GetTile(index);
					// currAngle keeps the sign of the sum, so -90 is possible.
					tile.currAngle += (int)unitAngle * rotateFactor;
					tile.currAngle %= 360;

					// Cycles tileNumber within [tileStartNumber, tileStartNumber +
					// tileNumberKind). Example with kind 4 and start 0: number 0 and factor 1 give
					// -1, which wraps to 3; number 3 and factor -1 give 4, which becomes 0.
					int newNumber = tile.tileNumber - (rotateFactor * interval) - tile.tileStartNumber;
					if (newNumber < 0)
					{
						newNumber += tile.tileNumberKind;
					}
					newNumber %= tile.tileNumberKind;
					newNumber += tile.tileStartNumber;

					tile.tileNumber = newNumber;
				}
				selectedCurrAngle += (int)unitAngle * rotateFactor;
				selectedCurrAngle %= 360;

				controlState = ControlState.Rotate;
				board.EnableEventReceiver(true);
				currTime = 0;

				// Tiles must be snapped back to grid slots before the answer check reads the
				// board.
				ReSort();

				if (CompareAnswer())
				{
					Debug.Log("correct!");
					Unselect();
					ISingleton<GameManager>.Instance.SetCurrentPuzzleClear();
					UpdateCount();

					// None blocks all further input for this board.
					controlState = ControlState.None;
					// result popup창을 한 박자 느리게 띄우기
					ShowResultPopup(true);
				}

				int currentTutorialCheck = ISingleton<GameManager>.Instance.currTutorial;
				//튜토리얼 6(선택한 타일을 돌림)
				if (currentTutorialCheck == 5)
				{
					// Because of the sign-keeping % 360, a quarter turn can show as 90, 270 or
					// -90.
					if (selectedCurrAngle == 90 || selectedCurrAngle == 270 || selectedCurrAngle == -90 )
					{
						TutorialType tutorial = ISingleton<GameManager>.Instance.tutorialType[currentTutorialCheck].GetComponent<TutorialType>();
						tutorial.Next();
						ISingleton<GameManager>.Instance.tutorialType[currentTutorialCheck].SetActive(false);
					}
				}
			}
		}
	}

	/// <summary>
	/// Rebuilds board order from where tiles are after rotating. Each tile is reparented to the
	/// board, and all pivots are reset.
	/// </summary>
	void ReSort()
	{
		for (int i = 0 ; i < board.GetTileCount() ; ++i)
		{
			Tile tile = board.GetTile(i);
			tile.transform.parent = boardParent;
			tile.transform.localScale = Vector3.one;

			Transform p = board.GetPivot(i);
			p.localPosition = Vector3.zero;
			p.localRotation = Quaternion.identity;
			p.localScale = Vector3.one;
		}

		int tileSize = board.GetTileSize();
		// For each grid cell, the tile whose position floors into that cell is swapped into its
		// index. It is reparented to that index's pivot, snapped to the cell centre, and given its
		// currAngle.
		for (int yy = 0;yy < board.GetBoardHeight() ;++yy)
		{
			for (int xx = 0;xx < board.GetBoardWidth() ;++xx)
			{
				for (int i = 0;i < board.GetTileCount() ;++i)
				{
					Tile tile = board.GetTile(i);
					Vector3 position = tile.transform.localPosition;
					float xFloat = position.x;
					float xFloatTile = xFloat / tileSize;
					int x = Mathf.FloorToInt(xFloatTile);
					// y is negated because rows run downward. Example: tile size 100 and a
					// position of (250, -150) give cell (2, 1).
					float yFloat = -position.y;
					float yFloatTile = yFloat / tileSize;
					int y = Mathf.FloorToInt(yFloatTile);
					if (xx == x && yy == y)
					{
						int index = y * board.GetBoardWidth() + x;
						board.SwapTile(i, index);
						tile = board.GetTile(index);
						tile.transform.parent = board.GetPivot(index);
						tile.pivot = board.GetPivot(index);
						tile.transform.localPosition = new Vector3(x * board.GetTileSize() + board.GetTileSize() * 0.5f, -y * board.GetTileSize() - board.GetTileSize() * 0.5f, 0.0f);
						tile.transform.localPosition += new Vector3(-0.5f, 0.5f, 0.0f);
						tile.transform.localRotation = Quaternion.Euler(0, 0, tile.currAngle);

						break;
					}
				}
			}
		}

		// The selection sprites return to upright, since the turn is now part of the tiles.
		selectedInner.transform.localRotation = Quaternion.identity;
		selectedOuter.transform.localRotation = Quaternion.identity;
		selectedFrame.transform.localRotation = Quaternion.identity;
	}

	/// <summary>
	/// Clears the selection, fades out the outer sprite and frame if active, and hides the unselect
	/// button. The -1 indices make the next press choose a new anchor.
	/// </summary>
	public void Unselect()
	{
		if (selectedOuter != null)
		{
			FadeParam param;
			param = new FadeParam();
			param.fadeState = TileShadow.State.FadeOut;
			param.sender = gameObject;
			if (selectedOuter.gameObject.activeInHierarchy)
				selectedOuter.SendMessage("Fade", param);
			if (selectedFrame.gameObject.activeInHierarchy)
				selectedFrame.SendMessage("Fade", param);
		}
		lstSelected.Clear();
		startSelectedIndex = -1;
		endSelectedIndex = -1;
		selectedWidth = 0;
		selectedHeight = 0;

		selectedInner.transform.localRotation = Quaternion.identity;
		selectedOuter.transform.localRotation = Quaternion.identity;
		selectedFrame.transform.localRotation = Quaternion.identity;

		unselectButton.SetActive(false);
	}

	bool CompareAnswer()
	{
		return board.CompareAnswer();
	}

	/// <summary>
	/// Runs after a fade completes. It restores per-index tile depths, with lines drawn above all
	/// sprites, and updates the count. It shows the result popup once no changes remain.
	/// </summary>
	public void FadeOutFinished()
	{
		if (board != null)
		{
			for (int i = 0;i < board.GetTileCount() ;i++)
			{
				Tile tile = board.GetTile(i);
				if(tile.sprite != null)
				{
					tile.sprite.depth = i + 2;
					tile.line.depth = board.GetTileCount() + i + 2;
				}
				
			}

			FadeParam param;
			param = new FadeParam();
			param.fadeState = TileShadow.State.FadeInOut;
			param.sender = gameObject;
			selectedInner.SendMessage("Fade", param);

			UpdateCount();

			if (leftCount == 0)
			{
				ShowResultPopup(false);
				controlState = ControlState.None;
			}
		}
	}
	
	/// <summary>
	/// With hint true, the game enters Demonstration, which blocks every input handler, and adds a
	/// HintPlayer holding the board's hint info. Otherwise the clear flag is reset.
	/// </summary>
	public void NewGame(bool hint)
	{
		selectedInner.SendMessage("Init");
		selectedOuter.SendMessage("Init");
		selectedFrame.SendMessage("Init");
		unselectButton.SetActive(false);
		
		gameState = hint ? GameState.Demonstration : GameState.Normal;
		if (hint)
		{
			HintPlayer player = gameObject.AddComponent<HintPlayer>();
			player.game = this;
			player.hintInfo = board.GetHintInfo();

		}
		else
			ISingleton<GameManager>.Instance.SetClear(false);
	}

	/// <summary>
	/// On success it plays the unselect sound and marks the game clear before the popup opens.
	/// </summary>
	void ShowResultPopup(bool success)
	{
		// 클리어 시 팝업을 나중에 띄우기 위해 setclear을 여기 위치에 만들어 놓음.
		if (success)
		{
			ISingleton<SoundManager>.Instance.PlaySound("unselect");
			ISingleton<GameManager>.Instance.SetClear(success);
		}

		StartCoroutine(ShowGamePopup());
	}

	IEnumerator ShowGamePopup()
	{
		// Waits one frame before opening the popup.
		yield return null;
		ISingleton<GameManager>.Instance.gamePopup.gameObject.SetActive(true);
	}

	/// <summary>
	/// Live drag rotation. It sets each selected tile's pivot and the selection sprites to the
	/// angle over their committed angles. It stores the angle as the start for a later Rotate2()
	/// snap.
	/// </summary>
	void Rotate2(float angle)
	{
		
		Transform trans;
		foreach (int index in lstSelected)
		{
			Tile tile = board.GetTile(index);
			tile.pivot.localRotation = Quaternion.Euler(0, 0, angle + tile.currAngle);

		}

		trans = selectedInner.transform;
		trans.localPosition += pivot;
		trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
		trans.localPosition -= pivot;

		trans = selectedOuter.transform;
		trans.localPosition += pivot;
		trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
		trans.localPosition -= pivot;

		trans = selectedFrame.transform;
		trans.localPosition += pivot;
		trans.localRotation = Quaternion.Euler(0, 0, angle + selectedCurrAngle);
		trans.localPosition -= pivot;
		lastRotationAngle = angle;
	}

	/// <summary>
	/// Does the same unselect as a tap in Rotate state, but without the sound or any tutorial
	/// conditions.
	/// </summary>
	public void OnClickUnselectButton()
	{
		controlState = ControlState.Select;
		board.EnableEventReceiver(false);
		Unselect();
	}
}
