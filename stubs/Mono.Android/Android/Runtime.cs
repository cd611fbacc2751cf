// Stand-in for Android (Mono.Android), namespace Android.Runtime: what the generated resource designer calls.
namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>
        /// On a device this copies library projects' resource ids into the app's designer class. Ids are
        /// fixed at build time here and the app has no library resources, so there is nothing to update.
        /// </summary>
        public static void UpdateIdValues()
        {
        }
    }
}
