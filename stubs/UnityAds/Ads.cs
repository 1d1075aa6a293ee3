// Stand-in for the engine's ads service (the Monetization and Advertisements APIs) with just the
// members that AdvertiseOrigin, AdvertiseBan and AdvertiseRewards call. No ad is fetched or shown:
// a shown ad is printed and ends Finished, unless the host or a test has said otherwise.
using System.Collections.Generic;

namespace UnityEngine.Monetization
{
    public enum ShowResult
    {
        Failed,
        Skipped,
        Finished
    }

    public delegate void ShowAdFinishCallback(ShowResult finishState);

    public class PlacementContent
    {
        public PlacementContent(string placementId)
        {
            this.placementId = placementId;
        }

        public string placementId { get; }
    }

    public class ShowAdPlacementContent : PlacementContent
    {
        public ShowAdPlacementContent(string placementId) : base(placementId)
        {
        }

        public void Show(ShowAdFinishCallback finishCallback)
        {
            ShowResult result = Monetization.nextResult;
            Monetization.nextResult = ShowResult.Finished;
            Debug.Log("Ad shows: " + placementId + " (" + result + ")");
            finishCallback?.Invoke(result);
        }
    }

    public static class Monetization
    {
        /// <summary>Placements that the host or a test has made not ready.</summary>
        public static readonly HashSet<string> unready = new HashSet<string>();

        /// <summary>How the next ad shown ends; the host or a test may set it.</summary>
        public static ShowResult nextResult = ShowResult.Finished;

        public static bool isSupported
        {
            get { return true; }
        }

        public static bool isInitialized { get; set; }

        public static void Initialize(string gameId, bool testMode)
        {
            isInitialized = true;
        }

        public static bool IsReady(string placementId)
        {
            return isInitialized && !unready.Contains(placementId);
        }

        public static PlacementContent GetPlacementContent(string placementId)
        {
            return IsReady(placementId) ? new ShowAdPlacementContent(placementId) : null;
        }
    }
}

namespace UnityEngine.Advertisements
{
    using UnityEngine.Monetization;

    public static class Advertisement
    {
        public static bool isSupported
        {
            get { return Monetization.isSupported; }
        }

        public static bool IsReady(string placementId)
        {
            return Monetization.IsReady(placementId);
        }

        public static class Banner
        {
            /// <summary>The placement of the banner that shows, or null.</summary>
            public static string showing { get; private set; }

            public static void Show(string placementId)
            {
                if (showing != placementId)
                {
                    showing = placementId;
                    Debug.Log("Banner shows: " + placementId);
                }
            }

            public static void Hide(bool destroy = false)
            {
                if (showing != null)
                {
                    showing = null;
                    Debug.Log(destroy ? "Banner destroyed" : "Banner hidden");
                }
            }
        }
    }
}
