// Stand-in for Plugin.StoreReview: opening the app's store page is raised through
// StoreReviewImplementation.StorePageOpened, which the screen prints.
using System;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static StoreReviewImplementation Current { get; } = new StoreReviewImplementation();
    }

    public class StoreReviewImplementation
    {
        /// <summary>
        /// Raised with the store address (market://details?id=APP_ID) handed to the store app.
        /// </summary>
        public static event Action<string> StorePageOpened;

        public void OpenStoreReviewPage(string appId)
        {
            StorePageOpened?.Invoke("market://details?id=" + appId);
        }
    }
}
