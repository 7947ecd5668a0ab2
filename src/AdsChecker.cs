/*
 * Counts checked play time so an ad comes due after 600 seconds, then shows it through the ad
 * manager to start a new game or to grant hints. StartCheck and StopCheck gate the timer, and each
 * show resets it.
 */
using UnityEngine;

public class AdsChecker : ISingleton<AdsChecker>
{
    public delegate void OnEndAds();

    private const float adsTime = 600f;
    private float currTime = 0f;
    private bool checkTime = false;

    [HideInInspector]
    public GameType gameType = GameType._2x2;
    [HideInInspector]
    public int gameTypeIndex = 0;
    [HideInInspector]
    public int gameNumber = 0;
    [HideInInspector]
    public bool hint = false;

    public void Init()
    {

    }

    public void StartCheck()
    {
        checkTime = true;
        Debug.Log("ads check started ");
    }

    public void StopCheck()
    {
        checkTime = false;
        Debug.Log("ads check stopped ");
    }

    public bool IsShowAds()
    {
        if (ISingleton<GameManager>.Instance.GetRemoveAds() == true)
        {
            return false;
        }

        // Example: at 60 fps, about 36,000 checked frames push currTime past 600, and an ad stays
        // due until a show resets the timer.
        return currTime > adsTime;
    }

    void Update()
    {
        if (checkTime == true)
        {
            // Growth stops once the timer passes 600, so the value stays bounded.
            if (currTime <= adsTime)
            {
                currTime += Time.deltaTime;
            }
        }
    }

    public void NewGame()
    {
        ISingleton<GameManager>.Instance.NewGame2(gameType, gameTypeIndex, gameNumber, hint, false);
    }

    public void ShowAds()
    {
        Singleton.GetUnityAdsManager().SetCompleteFunc(null);
        Singleton.GetUnityAdsManager().OnClickUnityAds();
        Debug.Log("Show Ads");
        currTime = 0;

        // The game starts at once with the stored fields, without waiting for the ad to end.
        NewGame();
    }

    public void ShowAdsForFreeHints(System.Action onEndAds)
    {
        Debug.Log("Show Ads for FreeHints");

        Singleton.GetUnityAdsManager().SetCompleteFunc(onEndAds);
        Singleton.GetUnityAdsManager().OnClickUnityAds(true);

        currTime = 0;
    }
}
