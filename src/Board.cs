/*
 * Builds one puzzle board of rotatable tiles and animates it in and out. CreateBoard makes the
 * board object under the manager's board parent, sizes the grid from the pack's game type, lets
 * CreateBoardTile make one tile and pivot per cell, and then adds a shadow, the shared answer
 * title or a full-size input receiver depending on the board type. Tiles are kept in row-major
 * order, and SwapTile keeps each tile's name and tileIndex equal to its list slot. Each frame
 * Update slides the board in (Appear), registers Game boards with the game, waits for a click on
 * Answer boards (ShowAnswer), and slides it out (Disappear) before telling the manager and
 * destroying the object. CompareAnswer checks the tiles against the pack key, and UpdateTileNumber
 * followed by CheckChanged detects whether tiles changed since a snapshot.
 */
using UnityEngine;
using System.Collections.Generic;

public class Board : MonoBehaviour {
    /// <summary>
    /// Appear slides the board in, Game takes user input, ShowAnswer waits for a mouse release, and
    /// Disappear slides the board out and then destroys it.
    /// </summary>
    public enum State
    {
        Appear,
        Game, //interact with user
        ShowAnswer,
        Disappear
    }

    /// <summary>
    /// Game boards show the scrambled layout and get an input receiver; Answer boards show the pack
    /// key with the answer title; Hint boards show the key at rest with no shadow, no tile handlers
    /// and no entry animation.
    /// </summary>
    public enum BoardType
    {
        Game,
        Answer,
        Hint
    }

    /// <summary>
    /// The sign gives the horizontal exit direction (Left is negative, Right positive); Top (zero)
    /// makes the board leave vertically and use the reset timing.
    /// </summary>
    public enum DisappearType
    {
        Left = -1,
        Top = 0,
        Right = 1
    }

    State state;
    BoardType boardType;

    GameManager gameManager;

    int boardWidth = 0;
    int boardHeight = 0;
    /// <summary>
    /// Integer 720 / width, which is exact for every size GetBoardSize returns, e.g. 5 wide gives
    /// 144 and 3 wide gives 240.
    /// </summary>
    int tileSize;

    /// <summary>
    /// Entry direction: negative enters from the left, positive from the right, and zero drops in
    /// from above as a reset.
    /// </summary>
    [HideInInspector]
    public int boardDir = 1;
    public DisappearType disappearType = DisappearType.Right;

    /// <summary>
    /// Tiles and pivots are added in the same row-major order, but SwapTile reorders only lstTile,
    /// so after swaps a tile's slot no longer matches its pivot's slot.
    /// </summary>
    List<Tile> lstTile = new List<Tile>();
    List<Transform> lstPivot = new List<Transform>();

    PackSet packSet;

    /// <summary>
    /// One timer shared by the Appear and Disappear phases; it is set back to zero when each phase
    /// completes.
    /// </summary>
    float currTime = 0f;

    /// <summary>
    /// Snapshot written by UpdateTileNumber; CheckChanged indexes it for every tile, so
    /// UpdateTileNumber must run first or CheckChanged goes out of range.
    /// </summary>
    List<int> lstCurrTimeNumber = new List<int>();

    /// <summary>
    /// Set to -720 for boards entering from the left; tiles are laid out shifted by it, and the
    /// shift is taken back off when Appear finishes.
    /// </summary>
    [HideInInspector]
    public float xOffset = 0.0f;
    Transform answer = null;

    Transform shadow = null;
    HintInfo hintInfo = null;

    public void AddTile(Tile tile)
    {
        lstTile.Add(tile);
    }

    public void AddPivot(Transform t)
    {
        lstPivot.Add(t);
    }

    public Board.BoardType GetBoardType()
    {
        return boardType;
    }

    public int GetBoardWidth()
    {
        return boardWidth;
    }

    public int GetBoardHeight()
    {
        return boardHeight;
    }

    public int GetTileSize()
    {
        return tileSize;
    }

    public int GetTileCount()
    {
        return lstTile.Count;
    }

    public Tile GetTile(int index)
    {
        return lstTile[index];
    }

    public Transform GetPivot(int index)
    {
        return lstPivot[index];
    }

    public State GetcurrentState()
    {
        return state;
    }

    public HintInfo GetHintInfo()
    {
        return hintInfo;
    }

    /// <summary>
    /// Has an effect only if the board carries a BoxCollider2D; otherwise the call does nothing.
    /// </summary>
    public void EnableEventReceiver(bool enable)
    {
        BoxCollider2D bc = gameObject.GetComponent<BoxCollider2D>();
        if (bc != null)
            bc.enabled = enable;
    }





    /// <summary>
    /// Tile layout and hint come from the tile set of gameNumber, and size and colors come from
    /// that tile set's pack, but the key used by Answer and Hint boards and by CompareAnswer comes
    /// from the pack at packIndex.
    /// </summary>
    static public Board CreateBoard(GameManager _gameManager, Game _game, int packIndex, int gameNumber, 
                                    Board.BoardType _type, int dir, int gameTypeIndex, int baseDepth = 1)
    {
        GameObject go = new GameObject("Board");
        go.layer = LayerMask.NameToLayer("UI");

        Board board = go.AddComponent<Board>();
        board.boardType = _type;
        board.gameManager = _gameManager;
        board.boardDir = dir;

        if (board.boardDir < 0)
        {
            board.xOffset = -720;
        }

        board.transform.parent = _gameManager.boardParent;

        // Hint boards are placed at their resting position at once and start in Game, so Update
        // never animates them.
        if (_type == Board.BoardType.Hint)
        {
            board.transform.localPosition = new Vector3(-360f, 320f, 0f);
            board.state = Board.State.Game;
        }
        else
        {

            // A reset board starts startBoardYPos above its rest height; a sideways board starts
            // at startBoardXPos on the side given by boardDir's sign.
            if (board.boardDir == 0)
            {
                board.transform.localPosition = new Vector3(-360f, 320f + _gameManager.property.startBoardYPos, 0f);

            }
            else
            {
                board.transform.localPosition = new Vector3(_gameManager.property.startBoardXPos * board.boardDir, 320f, 0f);
            }
            board.state = Board.State.Appear;
        }
        board.transform.localScale = Vector3.one;

        TileSet ts = _gameManager.GetTileSet(gameNumber);
        PackSet currPackSet = _gameManager.GetPackSet(ts.packIndex);
        ColorSet cs = _gameManager.GetColorSet(currPackSet.colorIndex);

        board.packSet = _gameManager.GetPackSet(packIndex);
        board.hintInfo = ts.hintInfo;

        int x, y;
        GetBoardSize(currPackSet.gameType, out x, out y);
        board.boardWidth = x;
        board.boardHeight = y;
        // E.g. GameType._4x5 gives x = 4 and y = 5, so tiles are 180 units and the grid is 720 by
        // 900.
        board.tileSize = 720 / x;

        // Only Game boards use the tile set's scrambled layout; Answer and Hint boards show the
        // solved key.
        List<int> lstKey = _type == BoardType.Game ? ts.lstTile : board.packSet.lstKey;

        // One tile prefab per grid width, e.g. "Prefabs/Tiles/4" for a 4-wide board.
        string prefabTile = "Prefabs/Tiles/"+ x.ToString();
        GameObject prefab = Resources.Load(prefabTile) as GameObject;

        // Tiles draw at baseDepth + 1 and their line overlays at baseDepth + 2, above the shadow
        // (baseDepth - 1) and its white backing (baseDepth).
        CreateBoardTile(ref board, _game, prefab, x, y, lstKey, cs.lstColor, (_type == Board.BoardType.Hint ? true : false), baseDepth + 1, cs.lineColorIndex);

        if (_type != Board.BoardType.Hint)
        {
            string prefabShadow = "Prefabs/Tiles/Shadow";
            GameObject shadowPrefab = Resources.Load(prefabShadow) as GameObject;
            GameObject Shadow = GameObject.Instantiate(shadowPrefab) as GameObject;
            Shadow.transform.parent = board.transform;
            Shadow.transform.localScale = Vector3.one;
            int increasingX = (board.boardDir >= 0 ? 1 : -1);

            // Centers the shadow on the grid, e.g. a 4x5 board with 180-unit tiles puts it at
            // (360, -450), or at x = -360 for a left board whose tiles are shifted by -720.
            Shadow.transform.localPosition = new Vector3(board.GetBoardWidth() * board.GetTileSize() / 2 * increasingX, -(board.GetBoardHeight() * board.GetTileSize() / 2));

            UISprite shadowSprite = Shadow.GetComponent<UISprite>();
            // The shadow extends 20 units past the grid on each side.
            shadowSprite.width = board.GetBoardWidth() * board.GetTileSize() + 40;
            shadowSprite.height = board.GetBoardHeight() * board.GetTileSize() + 40;
            shadowSprite.depth = baseDepth - 1;

            board.shadow = Shadow.transform;

            GameObject Whitebs = Shadow.transform.GetChild(0).gameObject;
            UISprite whitebsSprite = Whitebs.GetComponent<UISprite>();

            whitebsSprite.width = board.GetBoardWidth() * board.GetTileSize();
            whitebsSprite.height = board.GetBoardHeight() * board.GetTileSize();
            whitebsSprite.depth = baseDepth;
        }


        
        board.answer = null;
        if (_type == Board.BoardType.Answer)
        {
            // The manager owns a single answer title, which is moved onto this board, so only one
            // Answer board can show it at a time.
            AnswerTitle ans = ISingleton<GameManager>.Instance.answerTitle;
            ans.gameTypeIndex = gameTypeIndex;
            ans.transform.parent = board.transform;
            // For a left board (boardDir -1) this is -360, which matches the tiles' -720 shift;
            // Update later subtracts xOffset, moving it to 360.
            ans.transform.localPosition = new Vector3(360 * board.boardDir, -360);
            ans.color = cs.lstColor[0];
            ans.gameObject.SetActive(true);

            board.answer = ans.transform;

        }
        else if (_type == Board.BoardType.Game)
            CreateEventReceiver(board.gameObject, _game);

        if (dir == 0 && _type != Board.BoardType.Hint)
            ISingleton<SoundManager>.Instance.PlaySound("reset");


        return board;
    }

    /// <summary>
    /// Lays tiles out row by row from the top-left: each cell is 720 / xCount wide, and the first
    /// tile's center sits half a cell in from the left and half a cell down.
    /// </summary>
    static void CreateBoardTile(ref Board board, Game _game, GameObject prefab, int xCount, int yCount, List<int> lstTile, List<Color> lstColor, bool hint, int baseDepth, int tileLineColor)
    {
        float tileSize = 720.0f / xCount;
        float xOffset = tileSize / 2;

        Vector3 tilePos = new Vector3(xOffset, -xOffset, 0);

        int colorCount = lstColor.Count;
        int max = colorCount - 1;

        // If any tile number is 2 or more, tiles numbered below 2 use the "a1" sprite; otherwise
        // they use "a" followed by the color count minus one.
        bool secondType = false;
        for(int i=0;i<lstTile.Count;++i)
        {
            int value = lstTile[i];
            if(value >= 2)
            {
                secondType = true;
                break;
            }
        }

        if (secondType)
            max = 1;

        for (int i = 0; i < yCount; ++i)
        {
            for (int j = 0; j < xCount; ++j)
            {

                
                GameObject go = GameObject.Instantiate(prefab) as GameObject;
                UITexture ut = go.GetComponent<UITexture>();
                ut.depth = baseDepth;

                GameObject lineObject = go.transform.GetChild(0).gameObject;
                UITexture lineTexture = lineObject.GetComponent<UITexture>();
                lineTexture.depth = baseDepth + 1;
                // Line colors 0 to 2 are tinted but drawn at alpha 0.01, 3 is opaque black, and
                // any other value is treated like 0.
                switch(tileLineColor)
                {
                    case 0: lineTexture.color = Color.red; lineTexture.alpha = 0.01f; break;
                    case 1: lineTexture.color = Color.green; lineTexture.alpha = 0.01f; break;
                    case 2: lineTexture.color = Color.blue; lineTexture.alpha = 0.01f; break;                    
                    case 3: lineTexture.color = Color.black; lineTexture.alpha = 1f; break;
                    default: lineTexture.color = Color.red; lineTexture.alpha = 0.01f; break;
                }

                int index = i * xCount + j;
                int tileNumber = lstTile[index];

                Tile tile = go.GetComponent<Tile>();
                tile.tileNumber = tileNumber;
                tile.tileIndex = index;
                tile.spriteName = "tile_";
                tile.size = (int)tileSize;
                int rotNum = 0;
                // Numbers 0–1 are the two "a" orientations; 2–5, 6–9, 10–13 and 14–17 are the four
                // rotations of b1, b2, c1 and c2. E.g. 11 on a 4-wide board gives "tile_c1_4",
                // rotNum 1, start 10 and kind 4.
                if(tileNumber < 2)
                {
                    tile.spriteName += "a";
                    tile.spriteName += max.ToString() + "_" + xCount.ToString();
                    rotNum = tileNumber;
                    tile.tileStartNumber = 0;
                    tile.tileNumberKind = 2;
                }
                else if (tileNumber < 6)
                {
                    tile.spriteName += "b";
                    tile.spriteName += "1_" + xCount.ToString();
                    rotNum = tileNumber - 2;
                    tile.tileStartNumber = 2;
                    tile.tileNumberKind = 4;
                }
                else if (tileNumber < 10)
                {
                    tile.spriteName += "b";
                    tile.spriteName += "2_" + xCount.ToString();
                    rotNum = tileNumber - 6;
                    tile.tileStartNumber = 6;
                    tile.tileNumberKind = 4;
                }
                else if (tileNumber < 14)
                {
                    tile.spriteName += "c";
                    tile.spriteName += "1_" + xCount.ToString();
                    rotNum = tileNumber - 10;
                    tile.tileStartNumber = 10;
                    tile.tileNumberKind = 4;
                }
                else if(tileNumber < 18)
                {
                    tile.spriteName += "c";
                    tile.spriteName += "2_" + xCount.ToString();
                    rotNum = tileNumber - 14;
                    tile.tileStartNumber = 14;
                    tile.tileNumberKind = 4;
                }
                else
                {
                    Application.Quit();
                }


                go.name = index.ToString();


                // Each tile sits under its own pivot at the board origin, so the tile's local
                // position is its place on the board.
                GameObject pivot = new GameObject("pivot "+index.ToString());
                pivot.transform.parent = board.transform;
                pivot.transform.localScale = Vector3.one;
                pivot.transform.localPosition = Vector3.zero;
              
                go.transform.parent = pivot.transform;

                tile.pivot = pivot.transform;

                // E.g. 4 wide (180-unit cells), row 2, column 1, xOffset 0: (90 + 180, -90 - 360)
                // = (270, -450), then nudged half a unit left and up.
                Vector3 tileLocalPos = tilePos + new Vector3(j * tileSize + board.xOffset, -i * tileSize, 0);

                go.transform.localPosition = tileLocalPos;
                go.transform.localPosition += new Vector3(-0.5f, 0.5f, 0f);
                go.transform.localScale = Vector3.one;
                // Each rotation step turns the tile 90° clockwise; currAngle is read back from the
                // world rotation, so rotNum 1 is stored as 270.
                float angle = -90 * rotNum;

                go.transform.localRotation = Quaternion.Euler(0f, 0f, angle);
                tile.currAngle = Mathf.RoundToInt(go.transform.rotation.eulerAngles.z);

                board.AddTile(tile);
                board.AddPivot(pivot.transform);

                // Hint tiles get no press, drag or release handlers.
                if (!hint)
                    LinkEventTrigger(go, _game, i * xCount + j);
            }
        }
    }

    /// <summary>
    /// Reuses the UIEventTrigger already on the tile prefab and adds three callbacks to it. Each
    /// callback calls the Game method of that name (OnPress, OnDragOver, OnRelease) and passes the
    /// tile object as its single argument.
    /// </summary>
    static void LinkEventTrigger(GameObject go, Game _game, int tileIndex)
    {
        UIEventTrigger mouseDragEventTrigger = go.GetComponent<UIEventTrigger>();

        EventDelegate evt1 = new EventDelegate();
        EventDelegate.Parameter param = new EventDelegate.Parameter();
        param.obj = go;

        evt1.Set(_game, "OnPress");
        evt1.parameters.SetValue(param, 0);
        mouseDragEventTrigger.onPress.Add(evt1);

        EventDelegate evt2 = new EventDelegate();
        param = new EventDelegate.Parameter();
        param.obj = go;

        evt2.Set(_game, "OnDragOver");
        evt2.parameters.SetValue(param, 0);
        mouseDragEventTrigger.onDragOver.Add(evt2);

        EventDelegate evt3 = new EventDelegate();
        param = new EventDelegate.Parameter();
        param.obj = go;

        evt3.Set(_game, "OnRelease");
        evt3.parameters.SetValue(param, 0);
        mouseDragEventTrigger.onRelease.Add(evt3);
    }

    /// <summary>
    /// Any game type not listed falls back to 2x2.
    /// </summary>
    static void GetBoardSize(GameType gt, out int x, out int y)
    {
        x = 2;
        y = 2;

        switch (gt)
        {
            case GameType._2x2:
                x = 2;
                y = 2;
                break;
            case GameType._3x3:
                x = 3;
                y = 3;
                break;
            case GameType._3x4:
                x = 3;
                y = 4;
                break;
            case GameType._4x4:
                x = 4;
                y = 4;
                break;
            case GameType._4x5:
                x = 4;
                y = 5;
                break;
            case GameType._5x5:
                x = 5;
                y = 5;
                break;
        }
    }

	/// <summary>
	/// Covers the whole 720x960 area from the top-left at depth 80 with a collider and sends the
	/// same three Game callbacks, with the board object as the argument. The receiver starts
	/// disabled.
	/// </summary>
	static void CreateEventReceiver(GameObject board, Game _game)
	{
		UIWidget widget = board.AddComponent<UIWidget>();
		widget.pivot = UIWidget.Pivot.TopLeft;
		widget.width = 720;
		widget.height = 960;
		widget.depth = 80;
		NGUITools.AddWidgetCollider(board);

		UIEventTrigger mouseDragEventTrigger = board.AddComponent<UIEventTrigger>();

		EventDelegate evt1 = new EventDelegate();
		EventDelegate.Parameter param = new EventDelegate.Parameter();
		param.obj = board;

		evt1.Set(_game, "OnPress");
		evt1.parameters.SetValue(param, 0);
		mouseDragEventTrigger.onPress.Add(evt1);

		EventDelegate evt2 = new EventDelegate();
		param = new EventDelegate.Parameter();
		param.obj = board;

		evt2.Set(_game, "OnDragOver");
		evt2.parameters.SetValue(param, 0);
		mouseDragEventTrigger.onDragOver.Add(evt2);

		EventDelegate evt3 = new EventDelegate();
		param = new EventDelegate.Parameter();
		param.obj = board;

		evt3.Set(_game, "OnRelease");
		evt3.parameters.SetValue(param, 0);
		mouseDragEventTrigger.onRelease.Add(evt3);


        Board b = board.GetComponent<Board>();
        b.EnableEventReceiver(false);
    }




    /// <summary>
    /// Swaps the two list slots and updates both tiles' names and tileIndex to match their new
    /// slots; transforms and pivots are not moved.
    /// </summary>
    public void SwapTile(int oldIndex, int newIndex)
    {
        if (oldIndex == newIndex)
            return;

        lstTile[oldIndex].gameObject.name = newIndex.ToString();
        lstTile[newIndex].gameObject.name = oldIndex.ToString();

        lstTile[oldIndex].tileIndex = newIndex;
        lstTile[newIndex].tileIndex = oldIndex;

        Tile tempTile = lstTile[oldIndex];
        lstTile[oldIndex] = lstTile[newIndex];
        lstTile[newIndex] = tempTile;

    }

    /// <summary>
    /// Tile numbers encode shape and rotation, so a slot matches only if the tile has both the same
    /// kind and the same orientation as the key; stops at the first mismatch.
    /// </summary>
    public bool CompareAnswer()
    {
        for (int i = 0; i < lstTile.Count; ++i)
        {
            Tile t = GetTile(i);
            if (packSet.lstKey[i] != t.tileNumber)
                return false;
        }

        return true;
    }

    /// <summary>
    /// Overwrites existing snapshot entries and appends new ones, so the snapshot grows to the tile
    /// count but never shrinks.
    /// </summary>
    public void UpdateTileNumber()
    {
        for (int i = 0; i < lstTile.Count; ++i)
        {
            Tile t = GetTile(i);
            if (lstCurrTimeNumber.Count > i)
                lstCurrTimeNumber[i] = t.tileNumber;
            else
                lstCurrTimeNumber.Add(t.tileNumber);

        }
    }
    public bool CheckChanged()
    {
        for (int i = 0; i < lstTile.Count; ++i)
        {
            Tile t = GetTile(i);
            if (lstCurrTimeNumber[i] != t.tileNumber)
                return true;
        }

        return false;
    }    

    // Update is called once per frame
    void Update () {

        if(state == State.Appear)
        {
            currTime += Time.deltaTime;
            // A reset (top) entry uses its own duration; sideways entries use boardAppearTime.
            float appearTime = boardDir == 0
                    ? gameManager.property.boardAppearTimeForReset
                    : gameManager.property.boardAppearTime;

            float ratio = currTime / appearTime;
            if (currTime > appearTime)
            {
                currTime = 0;
                ratio = 1.0f;

                // Game boards become interactive and are handed to the game; Answer boards wait
                // for a click.
                if (boardType == BoardType.Game)
                {                    
                    state = Board.State.Game;                    
                    gameManager.game.SetBoard(this);
                }
                else if (boardType == BoardType.Answer)
                {
                    state = Board.State.ShowAnswer;
                }            
                

                // Snaps to the resting transform and removes the left-entry shift from the tiles,
                // answer title and shadow, so a left board ends with the same layout as any other.
                transform.localPosition = new Vector3(-360f, 320f, 0f);
                transform.localScale = Vector3.one;

                Vector3 adjustPos;
                for (int i = 0; i < lstTile.Count; ++i)
                {
                    Tile t = lstTile[i];
                    adjustPos = t.transform.localPosition;
                    t.transform.localPosition = new Vector3(adjustPos.x - xOffset, adjustPos.y, adjustPos.z);
                }

                if (answer != null)
                {
                    adjustPos = answer.localPosition;
                    answer.localPosition = new Vector3(adjustPos.x - xOffset, adjustPos.y, adjustPos.z);
                }

                // Only Game and Answer boards pass through Appear, and both always have a shadow.
                adjustPos = shadow.localPosition;
                shadow.localPosition = new Vector3(adjustPos.x - xOffset, adjustPos.y, adjustPos.z);
            }
            else            
            {
                if (boardDir != 0)
                {

                    float startX = (gameManager.property.startBoardXPos - 360) * boardDir;
                    float pos = gameManager.property.GetBoardAppearCurve(ratio);
                    float scaleX = gameManager.property.GetBoardAppearScaleCurve(ratio);

                    // When the curve reaches 1, x = -360 * boardDir; for a left board that is 360,
                    // which together with the tiles' -720 shift shows the grid where -360 would
                    // show an unshifted one.
                    transform.localPosition = new Vector3(-360f * boardDir + startX * (1 - pos), 320f, 0f);
                    transform.localScale = new Vector3(scaleX, 1f, 1f);
                }
                else
                {
                    float startY = gameManager.property.startBoardYPos;
                    float posY = gameManager.property.GetBoardAppearCurve(ratio);

                    // Equals 320 + startBoardYPos * (1 - curve), so the board drops from its start
                    // height to 320.
                    transform.localPosition = new Vector3(-360f, 320f + gameManager.property.startBoardYPos - startY * posY, 0f);
                    transform.localScale = new Vector3(1, 1f, 1f);
                }
            }
        }

        if(state == Board.State.ShowAnswer)
        {
            // Any left-button release anywhere ends the answer display.
            if(Input.GetMouseButtonUp(0))
            {
                state = Board.State.Disappear;
            }
        }
        
        if (this.state == Board.State.Disappear)
        {
            currTime += Time.deltaTime;
            float appearTime = disappearType == Board.DisappearType.Top
                    ? gameManager.property.boardAppearTimeForReset
                    : gameManager.property.boardAppearTime;

            float ratio = currTime / appearTime;
            if (currTime > appearTime)
            {
                currTime = 0;
                ratio = 1.0f;

                // The manager receives this board before the object is destroyed.
                gameManager.SendMessage("BoardDistroyed", this);
                GameObject.Destroy(this.gameObject);
                
            }
            else
            {         
                int increasing = 1;
                if (disappearType < Board.DisappearType.Top)
                    increasing = -1;

                if(disappearType != Board.DisappearType.Top)
                {
                    float startX = (gameManager.property.startBoardXPos - 360) * increasing;
                    float pos = gameManager.property.GetBoardAppearCurve(ratio);
                    // With the curve at 1 this gives x = -startBoardXPos for a Right exit and x =
                    // startBoardXPos - 720 for a Left exit.
                    transform.localPosition = new Vector3(-360f - startX * pos, 320f, 0f);
                }
                else
                {
                    float startY = gameManager.property.startBoardYPos;
                    float posY = gameManager.property.GetBoardAppearCurve(ratio);
                    // The board rises by startBoardYPos as the curve goes to 1.
                    transform.localPosition = new Vector3(-360f, 320f + startY * posY, 0f);
                }
            }
        }
    }

    /// <summary>
    /// The timer is shared with Appear, so calling this while the board is still appearing
    /// continues from the elapsed time instead of zero.
    /// </summary>
    public void Disappear()
    {
        this.state = Board.State.Disappear;
    }

}
