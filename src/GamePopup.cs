/*
 * Shows the result popup after a puzzle ends. On enable it reads the current game type, pack and
 * puzzle from GameManager, lights one star per cleared puzzle of the pack, and picks the success
 * or failure layout and sound. It also decides whether the next-pack button is live. The buttons
 * then start another puzzle, the next puzzle or the next pack, or reset, all through GameManager.
 * While animating is true, every button handler except the puzzle picks returns at once; OnEnable
 * sets it and JumpToGameTypeSelect clears it.
 */
using UnityEngine;

public class GamePopup : Popup
{
    public GameObject brightBackground;
    public GameObject darkBackground;
    public GameObject crown;
    public GameObject crownShadow;
    public UISprite nextSprite;
    /// <summary>
    /// One entry per puzzle of the pack, indexed 0 to 4; OnEnable reads exactly five entries from
    /// star and currentLevel.
    /// </summary>
    public GameObject[] star;
    public GameObject[] currentLevel;
    public GameObject levelBoard;
    /// <summary>
    /// Index 0 is shown for a clear with fewer than five puzzles of the pack cleared, 1 for a clear
    /// with all five, and 2 for a failure.
    /// </summary>
    public GameObject[] resultState;
    public GameObject bottomBackground;
    public GameObject selectPuzzle;
    public GameObject closeButton;
    /// <summary>
    /// True only when OnEnable finds all five puzzles cleared and, on the type's last pack, its
    /// crowns complete; OnNextPack does nothing while it is false.
    /// </summary>
    [HideInInspector]
    public bool nextPack;
    [HideInInspector]
    public bool animating = true;
    /// <summary>
    /// Number of the pack's five puzzles found cleared by OnEnable; OnNext tests it for 5 to skip
    /// the puzzle-select panel.
    /// </summary>
    private int clearCount;

    private void OnEnable()
    {
        // Registers this popup as the page's current popup and routes its close event to
        // OnPopupClose, which refuses while animating.
        Popup popup = gameObject.GetComponent<Popup>();
        popup.closeEvent = OnPopupClose;
        Page.popup = popup;

        animating = true;

        GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();
        int packIndex = ISingleton<GameManager>.Instance.GetCurrentGameTypeIndex();
        int puzzleIndex = ISingleton<GameManager>.Instance.GetCurrentPuzzleIndex();

        // With either index negative nothing below runs: no star, layout or sound is set, and
        // animating stays true, so the guarded buttons ignore input.
        if (packIndex < 0 || puzzleIndex < 0)
        {
            return;
        }

        clearCount = 0;
        // Each cleared puzzle lights its star and adds one to clearCount, and every level marker
        // is hidden before the current puzzle's marker is shown, so puzzleIndex must be below 5.
        for (int i = 0; i < 5; i++)
        {
            bool clear = ISingleton<GameManager>.Instance.IsClear(gameType, packIndex, i);
            clearCount += clear ? 1 : 0;
            star[i].SetActive(clear);
            currentLevel[i].SetActive(false);
        }
        currentLevel[puzzleIndex].SetActive(true);
        nextPack = clearCount > 4;

        int currentPackCount = ISingleton<GameManager>.Instance.GetMaxPackCountFromGameType(gameType);
        // On the type's last pack (e.g. pack index 2 when there are 3), the next-pack button stays
        // off until the type's crown count reaches its max. OnNextPack makes the same check before
        // leaving the pack.
        if (packIndex + 1 == currentPackCount)
        {
            CrownInfo info = ISingleton<GameManager>.Instance.GetCrownInfo(gameType);
            if (info.current != info.max)
            {
                nextPack = false;
            }
        }
        // A false nextPack dims the next-pack sprite to half alpha rather than hiding it.
        nextSprite.alpha = nextPack ? 1f : 0.5f;

        // A clear hides tutorial object 1 or 7 if that one is current, then shows the all-five or
        // the plain clear layout and reports to the leaderboard and achievements. It passes 5 to
        // PauseBGMandPlayBGM, against 1 for a failure.
        if (ISingleton<GameManager>.Instance.GetCurrentClear())
        {
            int tutorialIndex = ISingleton<GameManager>.Instance.currTutorial;
            if (tutorialIndex == 1 || tutorialIndex == 7)
            {
                ISingleton<GameManager>.Instance.tutorialType[tutorialIndex].SetActive(false);
            }
            if (clearCount == 5)
            {
                resultState[1].SetActive(true);
            }
            else
            {
                resultState[0].SetActive(true);
            }
            brightBackground.SetActive(true);
            darkBackground.SetActive(false);

            // LeaderBoard
            ISingleton<GameManager>.Instance.SendLeaderBoard();
            ISingleton<GameManager>.Instance.SendAchievement();

            ISingleton<SoundManager>.Instance.PlaySound("success");
            ISingleton<SoundManager>.Instance.PauseBGMandPlayBGM(5f);
        }
        else
        {
            resultState[2].SetActive(true);
            brightBackground.SetActive(false);
            darkBackground.SetActive(true);

            ISingleton<SoundManager>.Instance.PlaySound("fail");
            ISingleton<SoundManager>.Instance.PauseBGMandPlayBGM(1f);
        }

        // When GetCurrentAllClear is true the crown object is active but both its sprite and its
        // shadow's sprite are disabled. Otherwise the crown shows, with sprites, only once all
        // five puzzles of the pack are cleared.
        if (ISingleton<GameManager>.Instance.GetCurrentAllClear())
        {
            crown.SetActive(true);
            UISprite sprite = crown.GetComponent<UISprite>();
            sprite.enabled = false;
            UISprite spriteShadow = crownShadow.GetComponent<UISprite>();
            spriteShadow.enabled = false;
        }
        else
        {
            crown.SetActive(clearCount > 4);
            UISprite sprite = crown.GetComponent<UISprite>();
            sprite.enabled = true;
            UISprite spriteShadow = crownShadow.GetComponent<UISprite>();
            spriteShadow.enabled = true;
        }

        levelBoard.SetActive(true);
        closeButton.SetActive(true);

        // Runs only when OnEnable gets past the index check, after the layout is set.
        ISingleton<AdsChecker>.Instance.StopCheck();
    }

    private void OnPuzzleClick(int gameNumber)
    {
        // Unlike the other buttons this does not check animating; it hides the popup first, then
        // restarts play at the chosen puzzle of the same type and pack.
        gameObject.SetActive(false);

        GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();
        int currTypeIndex = ISingleton<GameManager>.Instance.GetCurrentGameTypeIndex();

        ISingleton<GameManager>.Instance.NewGame(gameType, currTypeIndex, gameNumber, false, false);
    }

    /// <summary>
    /// Button handlers 1 to 5 map to puzzle indices 0 to 4.
    /// </summary>
    public void OnPuzzleClick1()
    {
        OnPuzzleClick(0);
    }

    public void OnPuzzleClick2()
    {
        OnPuzzleClick(1);
    }

    public void OnPuzzleClick3()
    {
        OnPuzzleClick(2);
    }

    public void OnPuzzleClick4()
    {
        OnPuzzleClick(3);
    }

    public void OnPuzzleClick5()
    {
        OnPuzzleClick(4);
    }

    public void OnNextPack()
    {
        if (animating)
        {
            return;
        }

        if (nextPack)
        {
            GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();

            // Targets the first puzzle of the following pack. Example: from pack 2, index becomes
            // 3, and what happens next depends on the crown check and on the size of lstGameType
            // for this type.
            int tIndex = (int)gameType;
            int index = ISingleton<GameManager>.Instance.GetCurrentGameTypeIndex();
            index++;

            int currentPackCount = ISingleton<GameManager>.Instance.GetMaxPackCountFromGameType(gameType);
            // If the target is the last pack of the type and the crowns are incomplete, the pack
            // list scene opens instead of a game.
            if (index == currentPackCount)
            {
                CrownInfo info = ISingleton<GameManager>.Instance.GetCrownInfo(gameType);
                if (info.current != info.max)
                {
                    ISingleton<GameManager>.Instance.ChangePackListScene(gameType, Page.PageType.Game);
                    return;
                }
            }

            // Game type numbers run from 0 to 5, so stepping past the last type makes the button
            // do nothing.
            int maxGameType = 6;

            // Past the end of this type's pack list, play moves to pack 0, puzzle 0 of the next
            // type, but only if that type's first pack is unlocked. Example: if lstGameType[0]
            // holds 3 packs and index is 3, tIndex becomes 1.
            if (index >= ISingleton<GameManager>.Instance.lstGameType[tIndex].Count)
            {
                tIndex++;
                if (tIndex >= maxGameType)
                {
                    return;
                }
                if (!ISingleton<GameManager>.Instance.IsUnlock((GameType)tIndex, 0))
                {
                    return;
                }
                ISingleton<GameManager>.Instance.NewGame((GameType)tIndex, 0, 0, false, false);
            }
            else
            {
                // A locked next pack within the same type leaves the popup as it is.
                if (!ISingleton<GameManager>.Instance.IsUnlock(gameType, index))
                {
                    return;
                }
                ISingleton<GameManager>.Instance.NewGame(gameType, index, 0, false, false);
            }
        }
    }

    public void OnNext()
    {
        if (animating)
        {
            return;
        }

        GameType gameType = ISingleton<GameManager>.Instance.GetCurrentGameType();
        int currentPackIndex = ISingleton<GameManager>.Instance.GetCurrentGameTypeIndex();

        // With all five puzzles cleared, NextGame is called directly. Otherwise, once
        // IsLastPuzzleShown is true, the bottom background and puzzle-select panel are shown in
        // place of NextGame.
        if (clearCount == 5)
        {
            ISingleton<GameManager>.Instance.NextGame();
        }
        else if (ISingleton<GameManager>.Instance.IsLastPuzzleShown(gameType, currentPackIndex))
        {
            bottomBackground.SetActive(true);
            selectPuzzle.SetActive(true);
        }
        else
        {
            ISingleton<GameManager>.Instance.NextGame();
        }
    }

    private void OnDisable()
    {
        // A popup that is no longer shown, however it was hidden, no longer takes the back key.
        if (Page.popup == this)
        {
            Page.UpdatePopup();
        }

        // OnEnable only turns layouts on, so every result layout and the puzzle-select parts are
        // turned off here to have the next opening start with none shown.
        foreach (GameObject go in resultState)
        {
            go.SetActive(false);
        }

        bottomBackground.SetActive(false);
        selectPuzzle.SetActive(false);
    }

    public void OnPopupClose()
    {
        // Ignored while animating; otherwise hides the popup and lets Page pick its current popup
        // again.
        if (animating)
        {
            return;
        }
        gameObject.SetActive(false);
        Page.UpdatePopup();
    }

    public void OnReset()
    {
        // Ignored while animating; otherwise hands the reset to GameManager.ResetGame.
        if (animating)
        {
            return;
        }

        ISingleton<GameManager>.Instance.ResetGame();
    }
}
