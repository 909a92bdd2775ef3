// Stand-in for Unity Ads (UnityEngine.Advertisements): supported, ready once initialized; Show
// reports Finished through the callback at once and is not left showing.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult { Failed, Skipped, Finished }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;
        public static bool isSupported { get { return true; } }
        public static bool isShowing { get { return false; } }
        public static void Initialize(string gameId, bool testMode) { initialized = true; }
        public static bool IsReady() { return initialized; }
        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("Unity Ads: advert shown");
            if (options != null && options.resultCallback != null) options.resultCallback(ShowResult.Finished);
        }
    }
}
