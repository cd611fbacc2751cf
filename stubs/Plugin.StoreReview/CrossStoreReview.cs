// Stand-in for the store's review prompt (Plugin.StoreReview): there is no store app here, so it
// is not supported, and Current refuses.
using System;
using System.Threading.Tasks;

namespace Plugin.StoreReview
{
    public static class CrossStoreReview
    {
        public static bool IsSupported => false;

        public static StoreReviewImplementation Current =>
            throw new NotSupportedException("The store's review prompt is not available here.");
    }

    public class StoreReviewImplementation
    {
        public Task RequestReview(bool testMode) => Task.CompletedTask;
    }
}
