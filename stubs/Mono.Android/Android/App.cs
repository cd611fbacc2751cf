// Stand-in for Android (Mono.Android), namespace Android.App: activities, the application context, the
// [Activity] attribute and the download manager. Activities run on the stand-in's main thread (Looper);
// downloads really fetch the file, into the Download folder of the stand-in's external storage.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.OS;
using Android.Views;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }

        public bool MainLauncher { get; set; }
    }

    public class Activity : Context
    {
        internal readonly List<View> Views = new List<View>();
        bool finished;

        public Intent Intent { get; private set; }

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        public T FindViewById<T>(int id) where T : View => Views.OfType<T>().FirstOrDefault(view => view.Id == id);

        /// <summary>Closes the activity; it is destroyed on the main thread after what is queued there now.</summary>
        public void Finish()
        {
            if (finished)
                return;
            finished = true;
            Looper.MainLooper.Post(OnDestroyed);
        }

        internal virtual void OnDestroyed()
        {
        }

        internal static void Launch(Intent intent)
        {
            // The app's own files folder, which a device always has: .NET's MyDocuments is
            // $HOME/Documents here and reads as "" while that folder is missing.
            Directory.CreateDirectory(Path.Combine(System.Environment.GetEnvironmentVariable("HOME") ?? ".", "Documents"));
            var activity = (Activity)Activator.CreateInstance(intent.ActivityType);
            activity.Intent = intent;
            // Only OnCreate runs, always with no saved state. Unlike Android, no OnStart or
            // OnResume follows.
            activity.OnCreate(null);
        }
    }

    public class Application : Context
    {
        public static Context Context { get; } = new Application();
    }

    /// <summary>
    /// Android also defines Hidden (2) and NotifyOnlyCompletion (3); this stub has only these two
    /// values.
    /// </summary>
    public enum DownloadVisibility
    {
        Visible = 0,
        VisibleNotifyCompleted = 1,
    }

    public class DownloadManager
    {
        static readonly HttpClient http = new HttpClient();
        internal static readonly DownloadManager Instance = new DownloadManager();
        long lastId;

        /// <summary>Starts the download in the background and returns its id at once.</summary>
        public long Enqueue(Request request)
        {
            long id = Interlocked.Increment(ref lastId);
            // The id is kept nowhere. Unlike Android's DownloadManager, no completion broadcast
            // follows, and the download cannot be looked up by this id.
            Task.Run(() => Download(request));
            return id;
        }

        static async Task Download(Request request)
        {
            // Progress is printed to the console instead of shown as a notification. Unlike
            // Android, VisibleNotifyCompleted prints nothing while the download runs, and Visible
            // prints nothing when it ends.
            if (request.Visibility == DownloadVisibility.Visible)
                Console.WriteLine("Downloading " + request.Title);
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(request.Destination));
                string partial = request.Destination + ".part";
                using (Stream body = await http.GetStreamAsync(request.Uri.ToString()))
                using (FileStream file = File.Create(partial))
                    await body.CopyToAsync(file);
                File.Move(partial, request.Destination, true);
                if (request.Visibility == DownloadVisibility.VisibleNotifyCompleted)
                    Console.WriteLine("Downloaded " + request.Title);
            }
            catch (Exception e)
            {
                Console.Error.WriteLine("Download failed: " + request.Uri + ": " + e.Message);
            }
        }

        public class Request
        {
            public Request(Android.Net.Uri uri)
            {
                string text = uri.ToString();
                if (!text.StartsWith("http://", StringComparison.OrdinalIgnoreCase) && !text.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                    throw new ArgumentException("Can only download HTTP/HTTPS URIs: " + text);
                Uri = uri;
            }

            internal Android.Net.Uri Uri { get; }
            internal DownloadVisibility Visibility { get; private set; }
            /// <summary>
            /// The MIME type and description are stored but not read here, whereas Android keeps
            /// them with the download.
            /// </summary>
            internal string MimeType { get; private set; }
            internal string Destination { get; private set; }
            internal string Title { get; private set; }
            internal string Description { get; private set; }

            public Request SetNotificationVisibility(DownloadVisibility visibility)
            {
                Visibility = visibility;
                return this;
            }

            public Request SetMimeType(string mimeType)
            {
                MimeType = mimeType;
                return this;
            }

            public Request SetDestinationInExternalPublicDir(string dirType, string subPath)
            {
                Destination = Path.Combine(Android.OS.Environment.ExternalStorageDirectory, dirType, subPath);
                return this;
            }

            public Request SetTitle(string title)
            {
                Title = title;
                return this;
            }

            public Request SetDescription(string description)
            {
                Description = description;
                return this;
            }
        }
    }
}
