// A plain stand-in for the Unity ad service, not the service itself: it shows no advert. Show hands
// the callback a failed advert unless a test's own call set another result.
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
        // The game id that Initialize recorded, and the result that Show hands on.
        public static string gameId;
        public static ShowResult result = ShowResult.Failed;

        public static void Initialize(string gameId) { Advertisement.gameId = gameId; }

        public static bool IsReady(string placementId) => gameId != null;

        public static void Show(string placementId, ShowOptions options) { options.resultCallback(result); }
    }
}
