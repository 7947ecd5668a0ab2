/*
 * Decides between the ending scene and a return to game-type selection. Crowns count as complete
 * only if, for each of three pairs of game types, the summed current crowns reach the summed
 * maximum; then the object turns itself off and shows endingScene. Otherwise it records the
 * current type for gameTypeSelect, and Update starts a coroutine. That coroutine waits
 * popupEndWaitTime, clears the result popup's animating flag and fades into the game-type select
 * scene.
 */
using System.Collections;
using UnityEngine;

public class JumpToGameTypeSelect : MonoBehaviour
{
    public GameTypeSelect gameTypeSelect;
    public GameObject endingScene;
    /// <summary>
    /// Set in OnEnable so Update starts the coroutine once, then cleared.
    /// </summary>
    private bool wait;

    private void OnEnable()
    {
        bool ending = false;

        // 모든 그랜드류 클리어한 경우
        CrownInfo tInfo = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._2x2);
        CrownInfo tInfo2 = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._3x3);
        // Each pair is summed before comparing, so a pair passes on its combined counts; ending
        // stays true only if all three pairs pass.
        int current = tInfo.current + tInfo2.current;
        int max = tInfo.max + tInfo2.max;
        ending = current >= max;
        tInfo = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._3x4);
        tInfo2 = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._4x4);
        current = tInfo.current + tInfo2.current;
        max = tInfo.max + tInfo2.max;
        ending &= current >= max;
        tInfo = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._4x5);
        tInfo2 = ISingleton<GameManager>.Instance.GetCrownInfo(GameType._5x5);
        current = tInfo.current + tInfo2.current;
        max = tInfo.max + tInfo2.max;
        ending &= current >= max;

        if (ending)
        {
            // This direct call clears wait and deactivates this object, so no coroutine starts.
            OnDisable();
            endingScene.SetActive(true);
        }
        else
        {
            wait = true;
            gameTypeSelect.unlockGameType = (int)ISingleton<GameManager>.Instance.GetCurrentGameType();
        }
    }

    private void OnDisable()
    {
        wait = false;
        gameObject.SetActive(false);
    }

    private void Update()
    {
        if (wait)
        {
            StartCoroutine(ChangeGameTypeSelectScene());
            wait = false;
        }
    }

    private IEnumerator ChangeGameTypeSelectScene()
    {
        // Deactivating this object during the wait stops the coroutine, and then the popup's
        // animating flag is not cleared here.
        float waitTime = ISingleton<GameManager>.Instance.property.popupEndWaitTime;
        yield return new WaitForSeconds(waitTime);

        ISingleton<GameManager>.Instance.gamePopup.animating = false;
        gameTypeSelect.FadeIn(ISingleton<GameManager>.Instance.ChangeGameTypeSelectScene);
    }
}
