/*
 * Shows a two-picture guide for specific puzzles and arms the tutorial that follows it. On enable
 * it matches currGameType, currGameTypeIndex and currPuzzleIndex against ten fixed cases. A match
 * loads that case's pair of textures from Resources, sets GameManager.currTutorial and tints the
 * arrow and close widgets; with no match the guide turns itself off. OnClose plays the position
 * and scale tweens. When the position tween finishes, the object hides, resets, unloads its
 * textures and then activates the tutorial object numbered by currTutorial.
 */
using UnityEngine;

public class Guide : MonoBehaviour
{
    /// <summary>
    /// Textures loaded in OnEnable and unloaded in Next; null while nothing is held.
    /// </summary>
    private Texture2D guide0;
    private Texture2D guide1;
    public UITexture uiTex0;
    public UITexture uiTex1;
    public UITexture arrow;
    public UITexture close;
    public GameObject g1;
    public GameObject g2;
    /// <summary>
    /// Set once the application is quitting, after which Next activates no tutorial object.
    /// </summary>
    private bool quit;
    /// <summary>
    /// Set from outside before enabling and read only in OnEnable.
    /// </summary>
    [HideInInspector]
    public int currGameType;
    [HideInInspector]
    public int currGameTypeIndex;
    [HideInInspector]
    public int currPuzzleIndex;

    /// <summary>
    /// The row comes from OnEnable's case table; column 0 goes to uiTex0 and column 1 to uiTex1,
    /// each prefixed with "Guide/".
    /// </summary>
    private string[,] texName = {
        { "g1_1", "g1_0" },
        { "g1_2", "g1_0" },
        { "g1_3", "g1_0" },
        { "g1_4", "g1_0" },
        { "g1_5", "g1_0" },
        { "g2_1", "g2_0" },
        { "g2_2", "g2_0" },
        { "g3_1", "g3_0" },
        { "g3_2", "g3_0" },
        { "g4_1", "g4_0" },
    };

    private void OnEnable()
    {
        // Each case sets both the texture row and currTutorial; e.g. type 0, pack 0, puzzle 1
        // gives row 1 and tutorial 4. With no matching case, index stays -1 and currTutorial keeps
        // whatever it held before.
        int index = -1;
        int dataType = currGameType;
        int dataTypeIndex = currGameTypeIndex;
        int puzzle = currPuzzleIndex;

        if (dataType == 0 && dataTypeIndex == 0 && puzzle == 0)
        {
            index = 0;
            ISingleton<GameManager>.Instance.currTutorial = 0;
        }
        if (dataType == 0 && dataTypeIndex == 0 && puzzle == 1)
        {
            index = 1;
            ISingleton<GameManager>.Instance.currTutorial = 4;
        }
        if (dataType == 0 && dataTypeIndex == 0 && puzzle == 2)
        {
            index = 2;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 0 && dataTypeIndex == 0 && puzzle == 3)
        {
            index = 3;
            ISingleton<GameManager>.Instance.currTutorial = 2;
        }
        if (dataType == 0 && dataTypeIndex == 0 && puzzle == 4)
        {
            index = 4;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 0 && dataTypeIndex == 1 && puzzle == 0)
        {
            index = 5;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 0 && dataTypeIndex == 1 && puzzle == 1)
        {
            index = 6;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 0 && dataTypeIndex == 2 && puzzle == 0)
        {
            index = 7;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 0 && dataTypeIndex == 2 && puzzle == 1)
        {
            index = 8;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        if (dataType == 1 && dataTypeIndex == 0 && puzzle == 0)
        {
            index = 9;
            ISingleton<GameManager>.Instance.currTutorial = -1;
        }
        // Only the first puzzle's case (currTutorial 0) shows g2; every other value, including -1
        // or one left from earlier, shows g1.
        if (ISingleton<GameManager>.Instance.currTutorial == 0)
        {
            g1.SetActive(false);
            g2.SetActive(true);
        }
        else
        {
            g1.SetActive(true);
            g2.SetActive(false);
        }

        if (index >= 0)
        {
            string name1 = "Guide/" + texName[index, 0];
            string name2 = "Guide/" + texName[index, 1];
            // The loaded textures are kept in fields so Next can unload them after the guide
            // closes.
            guide0 = (Texture2D)Resources.Load(name1);
            guide1 = (Texture2D)Resources.Load(name2);
            uiTex0.mainTexture = guide0;
            uiTex1.mainTexture = guide1;
        }
        else
        {
            // 가이드 데이터 없음
            gameObject.SetActive(false);
        }
        arrow.color = ISingleton<GameManager>.Instance.mainColor.GetColor(1);
        close.color = ISingleton<GameManager>.Instance.mainColor.GetColor(1);
    }

    private void OnDisable()
    {
        // Off once its screen is left, so the next puzzle's guide opens with its own pictures.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Runs after the close tween. It frees both textures and, unless quitting, activates
    /// GameManager.tutorialType[currTutorial]; a negative currTutorial activates nothing.
    /// </summary>
    private void Next()
    {
        if (guide0 != null)
        {
            Resources.UnloadAsset(guide0);
            guide0 = null;
        }
        if (guide1 != null)
        {
            Resources.UnloadAsset(guide1);
            guide1 = null;
        }
        if (!quit)
        {
            // 튜토리얼인경우 오브젝트 활성화
            int tutorialIndex = ISingleton<GameManager>.Instance.currTutorial;
            if (tutorialIndex >= 0)
            {
                ISingleton<GameManager>.Instance.tutorialType[tutorialIndex].SetActive(true);
            }
        }
    }

    /// <summary>
    /// Restarts both tweens from their beginning and plays them forward; OnTweenFinished and
    /// OnTweenFinishedScale then undo their effects.
    /// </summary>
    public void OnClose()
    {
        TweenPosition myTweenPosition = GetComponent<TweenPosition>();
        TweenScale myTweenScale = GetComponent<TweenScale>();
        myTweenPosition.enabled = true;
        myTweenScale.enabled = true;
        myTweenPosition.ResetToBeginning();
        myTweenScale.ResetToBeginning();
        myTweenPosition.PlayForward();
        myTweenScale.PlayForward();
    }

    private void OnApplicationQuit()
    {
        quit = true;
    }
    /// <summary>
    /// Hides the guide, puts its position back to zero and disables the position tween so the next
    /// opening starts in place, and calls Next last.
    /// </summary>
    public void OnTweenFinished()
    {
        gameObject.SetActive(false);
        transform.localPosition = Vector3.zero;
        TweenPosition myTween = GetComponent<TweenPosition>();
        myTween.enabled = false;
        Next();
    }

    /// <summary>
    /// Restores scale to one and stops the scale tween, ready for the next opening.
    /// </summary>
    public void OnTweenFinishedScale()
    {
        transform.localScale = Vector3.one;
        TweenScale myTween = GetComponent<TweenScale>();
        myTween.enabled = false;
    }
}
