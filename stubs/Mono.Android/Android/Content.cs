// Stand-in for Android (Mono.Android), namespace Android.Content: contexts and intents.
using System;
using Android.App;
using Android.OS;

namespace Android.Content
{
    public abstract class Context
    {
        public const string DownloadService = "download";

        /// <summary>Android's system service of that name, or null when this stand-in has none.</summary>
        public object GetSystemService(string name) => name == DownloadService ? DownloadManager.Instance : null;

        /// <summary>Starts the intent's activity anew on the main thread, as the launcher or a restart does.</summary>
        public void StartActivity(Intent intent) => Looper.MainLooper.Post(() => Activity.Launch(intent));
    }

    public class Intent
    {
        public Intent(Context packageContext, Type type) => ActivityType = type;

        internal Type ActivityType { get; }
    }
}
