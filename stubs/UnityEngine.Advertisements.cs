// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be reached here.
// Supported, and ready once initialised; a shown ad plays to its end at once and reports nextResult
// (Finished, unless a test chooses another) to the options' callback.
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
        public static bool isSupported = true;
        public static ShowResult nextResult = ShowResult.Finished;
        static bool initialized;

        public static void Initialize(string gameId, bool testMode)
        {
            initialized = true;
        }
        public static bool IsReady(string placementId = null)
        {
            return initialized;
        }
        public static void Show(string placementId = null, ShowOptions options = null)
        {
            Debug.Log("Unity Ads: shown " + (placementId ?? "skippable ad") + ", " + nextResult);
            if (options != null)
            {
                options.resultCallback(nextResult);
            }
        }
    }
}
