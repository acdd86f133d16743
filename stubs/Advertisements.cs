// Stand-in for the rewarded video ad service (UnityEngine.Advertisements): no ad network is
// reached; every ad plays at once, in the log, and is watched to the end.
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
        static string gameId;

        public static void Initialize(string gameId)
        {
            Advertisement.gameId = gameId;
        }

        public static bool IsReady(string placementId)
        {
            return gameId != null;
        }

        public static void Show(string placementId, ShowOptions options)
        {
            Debug.Log("[ad stand-in] " + placementId + " played to the end");
            options.resultCallback?.Invoke(ShowResult.Finished);
        }
    }
}
