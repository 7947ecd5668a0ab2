/*
 * Wraps Unity Ads. It shows an ad behind a loading overlay after reachability and readiness
 * checks, and pauses music. On the result it resumes music, removes the overlay and, only when the
 * ad finished, runs the stored completion callback.
 */
using UnityEngine;
using System;

using UnityEngine.Advertisements;

public class UnityAdsManager : MonoBehaviour
{
    private Action FuncShowAdsComplete;
    void Awake()
    {
        Advertisement.Initialize(GameID, false);
        // Field initializers run before Awake, so _ShowOpt already exists here.
        _ShowOpt.resultCallback = this.OnFinishAdsShowCallBack;

        // This is the default callback. SetCompleteFunc replaces it, and a null set by
        // AdsChecker.ShowAds stays until it is replaced again.
        Init(ShowAdsComplete);
    }

    #region Ads For Unity
    string GameID = "YOUR_UNITY_ADS_GAME_ID";
    private ShowOptions _ShowOpt = new ShowOptions();

    //Call Back function Setting
    public void Init(Action FuncShowAdsCompleteCallback)
    {
        this.FuncShowAdsComplete = FuncShowAdsCompleteCallback;
    }

    void OnFinishAdsShowCallBack(ShowResult result)
    { 
        // Skipped or failed ads run no callback, but music and the overlay are still restored.
        if (result == ShowResult.Finished)
        {
            Debug.Log(" Ads End ");

            if(this.FuncShowAdsComplete != null)
            {
                this.FuncShowAdsComplete();
            }
        }

        ISingleton<SoundManager>.Instance.PlayBGM();

        var loading = GameObject.Find("UILoading");
        if(loading != null)
        {
            Destroy(loading);
        }
    }

    void ShowAdsComplete()
    {
        Debug.Log("Added life count(10)");
    }


    //Function that can be accessed outside
    public void SetCompleteFunc(Action FuncShowAdsCompleteCallback)
    {
        this.FuncShowAdsComplete = FuncShowAdsCompleteCallback;
    }

    public void OnClickUnityAds(bool hint = false)
    {
        Debug.Log(Application.internetReachability);

        GameObject cstate = GameObject.Find("callstate");
        // A "callstate" object with an InternetReachabilityVerifier must exist.
        var verifier = cstate.GetComponent<InternetReachabilityVerifier>();
        if (verifier.status == InternetReachabilityVerifier.Status.NotReachable)
        {
            // Only hint requests show a network status message, and plain ads return quietly.
            if(hint == true)
            {
                var prefab = (GameObject)Resources.Load("Prefabs/UINetworkStatus");
                Instantiate(prefab);
            }
            return;
        }
        
        // Returning here creates no overlay and leaves the music playing.
        if (Advertisement.IsReady() == false)
        {
            Debug.Log(" Ads CoolTime ");
            return;
        }

        var loading = (GameObject)Resources.Load("Prefabs/UILoading");
        var newObj = Instantiate(loading);
        // Named so that OnFinishAdsShowCallBack can find and destroy it.
        newObj.name = "UILoading";

        Debug.Log(" Ads Start ");
        // Music is paused before Show is requested, so a result callback that comes at once still
        // resumes it.
        ISingleton<SoundManager>.Instance.PauseBGM();
        Advertisement.Show(null, _ShowOpt);
    }
    #endregion
}//class
