/*
 * Runs the ending as five position lerps, one after another, each lasting aniTime. The popup moves
 * out to the right, the bright background left and the board up, while the ending background and
 * ending popup move to the origin. Start records each object's start position, OnEnable restarts
 * the sequence, FixedUpdate steps it, and OnDisable puts everything back. GoHome hides the ending
 * and returns to the start scene.
 */
using UnityEngine;

public class EndingScene : MonoBehaviour
{
    public GameObject popup;
    public GameObject brightBackground;
    public GameObject board;
    public GameObject endingBackground;
    public GameObject endingPopup;

    public GamePopup gamePopup;
    public GameManager gameManager;


    public enum AniState
    {
        Popup,
        BrightBackground,
        Board,
        EndingBackground,
        EndingPopup,
        Max
    }

    public struct AniInfo
    {
        public GameObject go;
        public Vector3 startPos;
        public Vector3 endPos;
    }

    /// <summary>
    /// Indexed by AniState, one entry for each animated object.
    /// </summary>
    AniInfo[] aniInfo;
    Vector3 popupPos;
    Vector3 brightBackgroundPos;
    Vector3 boardPos;
    Vector3 endingBackgroundPos;
    Vector3 endingPopupPos;

    AniState aniState;

    float currTime = 0;
    /// <summary>
    /// Also read by the ending popup and background to time their own steps.
    /// </summary>
    public float aniTime = 1.0f;

    bool wait = true;


    
    // Use this for initialization
    void Start()
    {
        aniInfo = new AniInfo[(int)AniState.Max];
        aniInfo[0].go = popup;
        aniInfo[0].startPos = popup.transform.localPosition;
        aniInfo[0].endPos = new Vector3(1000, 0, 0);

        aniInfo[1].go = brightBackground;
        aniInfo[1].startPos = brightBackground.transform.localPosition;
        aniInfo[1].endPos = new Vector3(-1000, 0, 0);

        aniInfo[2].go = board;
        aniInfo[2].startPos = board.transform.localPosition;
        aniInfo[2].endPos = new Vector3(0, 1000, 0);

        aniInfo[3].go = endingBackground;
        aniInfo[3].startPos = endingBackground.transform.localPosition;
        aniInfo[3].endPos = new Vector3(0, 0, 0);

        aniInfo[4].go = endingPopup;
        aniInfo[4].startPos = endingPopup.transform.localPosition;
        aniInfo[4].endPos = new Vector3(0, 0, 0);        

        endingBackground.SetActive(false);
        endingPopup.SetActive(false);        
    }

    void OnEnable()
    {
        wait = false;
        aniState = AniState.Popup;
        currTime = 0;
    }


    void FixedUpdate()
    {
        if (!wait)
        {
            // Inside FixedUpdate, Time.deltaTime is the fixed time step.
            currTime += Time.deltaTime;
            if (currTime > aniTime)
            {
                // Overflow carries into the next step, e.g. with aniTime 1.0 and currTime 1.02 the
                // current step finishes at 1.0 and the next starts at f = 0.02.
                currTime -= aniTime;
                float f = currTime / aniTime;
                Ani(aniState, 1.0f);
                aniState++;

                // These objects are activated as their step begins, which starts their own
                // OnEnable timers.
                if (aniState == AniState.EndingBackground)
                    endingBackground.SetActive(true);
                if (aniState == AniState.EndingPopup)
                    endingPopup.SetActive(true);

                if (aniState < AniState.Max)
                {
                    Ani(aniState, f);
                }
                else
                {
                    wait = true;
                }
            }
            else
            {
                float f = currTime / aniTime;
                Ani(aniState, f);
            }
        }
    }

    void Ani(AniState _aniState, float f)
    {
        Vector3 start = aniInfo[(int)_aniState].startPos;
        Vector3 end = aniInfo[(int)_aniState].endPos;

        Vector3 aniPos = Vector3.Lerp(start, end, f);

        aniInfo[(int)_aniState].go.transform.localPosition = aniPos;
    }
    
    /// <summary>
    /// Puts every object back at its start position so the next enable replays the sequence from
    /// the same layout.
    /// </summary>
    void OnDisable()
    {
        for (int i = 0; i < (int)AniState.Max; ++i)
        {
            aniInfo[i].go.transform.localPosition = aniInfo[i].startPos;
        }
    }

    public void GoHome()
    {
        this.gameObject.SetActive(false);
        endingBackground.SetActive(false);
        endingPopup.SetActive(false);
        // The ending leaves the result popup animating; cleared so it closes and lets go of the back key.
        gamePopup.animating = false;
        gamePopup.OnPopupClose();
        gameManager.ChangeStartScene();
    }
}
