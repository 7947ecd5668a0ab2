/*
 * Shows the hint popup with a preview of the current puzzle. On enable it registers as the page's
 * popup and follows GameManager's lists from game type and pack to the puzzle's tile set. It
 * builds a hint-type Board under boardTransform and sizes the background and message box from the
 * board's shape. It also lays out the hint buttons and shows the hint count. The preview is
 * destroyed on disable, ShowHint spends one hint, and a watched ad adds one through AddFreeHints.
 */
using UnityEngine;

public class HintPopup : MonoBehaviour
{
    /// <summary>
    /// Hints granted for each completed ad by AddFreeHints.
    /// </summary>
    private const int addHintCount = 1;
    public Transform boardTransform;
    public Transform hintButton;
    public UISprite background;
    public GameObject messageBox;
    public UILabel hintCount;
    public GameObject colon;
    public Transform light;
    public GameObject getFreeHints;
    /// <summary>
    /// The preview board built in OnEnable, kept so OnDisable can destroy it. OnEnable assigns it
    /// through this.board because a local of the same name shadows it.
    /// </summary>
    private Board board;

    private void OnEnable()
    {
        Popup popup = gameObject.GetComponent<Popup>();
        popup.closeEvent = ClosePopup;
        Page.popup = popup;

        GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();
        int packIndex = ISingleton<GameManager>.Instance.GetCurrentGameTypeIndex();
        int puzzleIndex = ISingleton<GameManager>.Instance.GetCurrentPuzzleIndex();

        // Lookup chain: lstGameType[type][pack] gives a pack set index, and that set's
        // lstTileSet[puzzle] gives the tile set index for the preview.
        int packSetIndex = ISingleton<GameManager>.Instance.lstGameType[(int)gameType][packIndex];
        PackSet packSet = ISingleton<GameManager>.Instance.lstPackSet[packSetIndex];

        int tileSetIndex = packSet.lstTileSet[puzzleIndex];
        TileSet tileSet = ISingleton<GameManager>.Instance.lstTileSet[tileSetIndex];

        // The preview's tiles draw at the background's depth + 2 and their lines at + 3, above it.
        Board board = Board.CreateBoard(ISingleton<GameManager>.Instance, ISingleton<GameManager>.Instance.game, tileSet.packIndex, tileSetIndex, Board.BoardType.Hint, 0, packIndex, background.depth + 1);
        board.transform.parent = boardTransform;
        board.transform.localScale = Vector3.one;
        board.transform.localPosition = new Vector3(-360, 0, 0);
        this.board = board;

        int height = board.GetBoardHeight();
        int tileSize = board.GetTileSize();

        // The message box sits below centre by half the board's scaled pixel height plus 22. E.g.
        // 5 rows of 100 give 500, scaled by 0.675 and truncated to 337, so y = -22 - 168.5 =
        // -190.5.
        height *= tileSize;
        height = (int)(height * 0.675f);

        Vector3 pos = messageBox.transform.localPosition;
        pos.y = -22 - height * 0.5f;
        messageBox.transform.localPosition = pos;

        // Boards taller than wide get a taller background (802 against 640) and sit higher (y 380
        // against 300).
        if (board.GetBoardHeight() > board.GetBoardWidth())
        {
            background.height = 802;
            boardTransform.localPosition = new Vector3(0, 380, 0);
        }
        else
        {
            background.height = 640;
            boardTransform.localPosition = new Vector3(0, 300, 0);
        }

        Color tColor = ISingleton<GameManager>.Instance.mainColor.GetColor(0);
        hintCount.color = tColor;

        UISprite hintButtonSprite = hintButton.GetComponent<UISprite>();

        // Anchor offsets are set in code on each opening, and ResetAndUpdateAnchors at the end
        // applies them to the hint button.
        hintButtonSprite.leftAnchor.absolute = 22;
        hintButtonSprite.rightAnchor.absolute = -270;
        hintButtonSprite.bottomAnchor.absolute = 21;
        hintButtonSprite.topAnchor.absolute = 115;

        // 무료 힌트 덮어씌우기
        getFreeHints.SetActive(true);
        UISprite getFreeHintsSprite = getFreeHints.GetComponent<UISprite>();
        getFreeHintsSprite.leftAnchor.absolute = 5;
        getFreeHintsSprite.rightAnchor.absolute = -22;
        getFreeHintsSprite.bottomAnchor.absolute = 21;
        getFreeHintsSprite.topAnchor.absolute = 115;

        // With ads removed, the count label and colon are hidden and the light moves to its
        // parent's origin.
        if (ISingleton<GameManager>.Instance.GetRemoveAds())
        {
            hintCount.gameObject.SetActive(false);
            colon.SetActive(false);
            light.localPosition = Vector3.zero;
        }
        UpdateFreeHints();
        hintButtonSprite.ResetAndUpdateAnchors();
    }

    private void OnDisable()
    {
        if (board != null)
        {
            Destroy(board.gameObject);
        }
    }

    public void ShowHint()
    {
        // The message box closes whatever the count. A hint is spent only when at least one is
        // left; then the tutorial is disabled and the popup hidden before GameManager resets the
        // game for the hint.
        HideMessageBox();

        if (ISingleton<GameManager>.Instance.GetHintCount() > 0)
        {
            ISingleton<GameManager>.Instance.DisableTutorial();
            ISingleton<GameManager>.Instance.AddHintConunt(-1);
            gameObject.SetActive(false);
            ISingleton<GameManager>.Instance.ResetGameForHint();
        }
    }

    public void ShowMessageBox()
    {
        // With no hints left the box stays closed and no sound plays.
        if (ISingleton<GameManager>.Instance.GetHintCount() > 0)
        {
            messageBox.SetActive(true);

            ISingleton<SoundManager>.Instance.PlaySound("button");
        }
    }

    public void HideMessageBox()
    {
        UseHint useHint = messageBox.GetComponent<UseHint>();
        useHint.ClosePopup();

        ISingleton<SoundManager>.Instance.PlaySound("button");
    }

    public void ClosePopup()
    {
        // Close requests are ignored while the message box is open.
        if (!messageBox.activeSelf)
        {
            gameObject.SetActive(false);
            Page.UpdatePopup();

            ISingleton<SoundManager>.Instance.PlaySound("button");
        }
    }

    public void ShowAds()
    {
        // With ads removed no ad is requested, though the button sound still plays.
        if (!ISingleton<GameManager>.Instance.GetRemoveAds())
        {
            ISingleton<AdsChecker>.Instance.ShowAdsForFreeHints(AddFreeHints);
        }
        ISingleton<SoundManager>.Instance.PlaySound("button");
    }

    // ShowAd Callback
    public void AddFreeHints()
    {
        // The label is refreshed right after adding, since the count is read from GameManager each
        // time.
        ISingleton<GameManager>.Instance.AddHintConunt(addHintCount);
        UpdateFreeHints();
    }

    public void UpdateFreeHints()
    {
        hintCount.text = ISingleton<GameManager>.Instance.GetHintCount().ToString();
    }
}
