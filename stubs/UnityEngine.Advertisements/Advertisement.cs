// Stand-in for Unity Ads' Advertisement (UnityEngine.Advertisements), written for this project: not Unity's code.
// After Initialize an ad is always ready; Show "plays" it for a few frames, then reports Finished.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        const int PlayFrames = 3;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized;
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            string placement = placementId ?? "default";
            ShowResult result = initialized ? ShowResult.Finished : ShowResult.Failed;
            Console.WriteLine(initialized ? "Ad: showing " + placement : "Ad: " + placement + " not ready");
            Player.Play(initialized ? PlayFrames : 1, () =>
            {
                if (showOptions != null && showOptions.resultCallback != null)
                {
                    showOptions.resultCallback(result);
                }
            });
        }

        // Hidden behaviour that counts the frames of the ad and then reports its result.
        sealed class Player : MonoBehaviour
        {
            int endFrame;
            Action report;

            public static void Play(int frames, Action report)
            {
                Player player = new GameObject("UnityAdsPlayer").AddComponent<Player>();
                player.endFrame = Time.frameCount + frames;
                player.report = report;
            }

            void Update()
            {
                if (Time.frameCount < endFrame || report == null)
                {
                    return;
                }
                Action done = report;
                report = null;
                Destroy(gameObject);
                done();
            }
        }
    }
}
