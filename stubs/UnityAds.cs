// Stand-in for Unity Ads (UnityEngine.Advertisements), an ad service that can't be reached here:
// ready once initialised, unless noFill is set; a video shown prints a line and is watched to its end.
using System;

namespace UnityEngine.Advertisements
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public class ShowOptions
    {
        public Action<ShowResult> resultCallback;
    }

    public static class Advertisement
    {
        static bool initialized;

        // Set it to play a network that has no ad to give.
        public static bool noFill;

        public static void Initialize(string gameId)
        {
            initialized = true;
        }

        public static bool IsReady()
        {
            return initialized && !noFill;
        }

        public static bool IsReady(string placementId)
        {
            return IsReady();
        }

        public static void Show()
        {
            Debug.Log("Unity Ads video shown");
        }

        public static void Show(string placementId, ShowOptions showOptions)
        {
            Debug.Log("Unity Ads " + placementId + " shown");
            showOptions.resultCallback(ShowResult.Finished);
        }
    }
}
