// Stand-in for Android (Mono.Android), namespace Android.OS: the main thread's message queue, the saved
// state bundle and the external storage folders. No device here: the "main thread" is a dedicated thread
// of this process, and external storage is a folder under the user's home.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.ExceptionServices;
using System.Threading;

namespace Android.OS
{
    /// <summary>Saved instance state; nothing is saved across launches here.</summary>
    public sealed class Bundle
    {
    }

    /// <summary>The main thread: a thread with a queue, and a SynchronizationContext that posts to it.</summary>
    public sealed class Looper
    {
        static readonly Lazy<Looper> main = new Lazy<Looper>(() => new Looper());
        readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
        readonly Thread thread;

        Looper()
        {
            thread = new Thread(Loop) { IsBackground = true, Name = "main" };
            thread.Start();
        }

        public static Looper MainLooper => main.Value;

        internal bool IsCurrentThread => Thread.CurrentThread == thread;

        internal void Post(Action action) => queue.Add(action);

        void Loop()
        {
            SynchronizationContext.SetSynchronizationContext(new LooperSynchronizationContext(this));
            foreach (Action action in queue.GetConsumingEnumerable())
            {
                try
                {
                    action();
                }
                catch (Exception e)
                {
                    // On a device this would end the app; here it is reported and the queue goes on.
                    Console.Error.WriteLine("Unhandled exception on the main thread: " + e);
                }
            }
        }

        sealed class LooperSynchronizationContext : SynchronizationContext
        {
            readonly Looper looper;

            public LooperSynchronizationContext(Looper looper) => this.looper = looper;

            public override void Post(SendOrPostCallback d, object state) => looper.Post(() => d(state));

            public override void Send(SendOrPostCallback d, object state)
            {
                if (looper.IsCurrentThread)
                {
                    d(state);
                    return;
                }
                Exception error = null;
                using (var done = new ManualResetEventSlim())
                {
                    looper.Post(() =>
                    {
                        try { d(state); }
                        catch (Exception e) { error = e; }
                        finally { done.Set(); }
                    });
                    done.Wait();
                }
                if (error != null)
                    ExceptionDispatchInfo.Capture(error).Throw();
            }

            public override SynchronizationContext CreateCopy() => this;
        }
    }

    /// <summary>Posts work to a looper's thread.</summary>
    public class Handler
    {
        readonly Looper looper;

        public Handler(Looper looper) => this.looper = looper;

        public bool Post(Action action)
        {
            looper.Post(action);
            return true;
        }
    }

    public static class Environment
    {
        public static string DirectoryDownloads => "Download";

        /// <summary>The shared ("external") storage: the folder sdcard in the user's home.</summary>
        internal static string ExternalStorageDirectory =>
            Path.Combine(global::System.Environment.GetFolderPath(global::System.Environment.SpecialFolder.UserProfile, global::System.Environment.SpecialFolderOption.DoNotVerify), "sdcard");
    }
}
