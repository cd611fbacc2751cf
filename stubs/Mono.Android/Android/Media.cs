// Stand-in for Android (Mono.Android), namespace Android.Media: a media player with no sound card. It
// reads the clip's real length with sox's `soxi -D`, advances its position in real time while started,
// and raises Completion on the main thread when the end is reached.
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using Android.OS;

namespace Android.Media
{
    public class MediaPlayer
    {
        readonly object gate = new object();
        readonly Stopwatch clock = new Stopwatch();
        string path;
        int position;
        bool playing;
        int generation;
        Timer endTimer;

        public event EventHandler Completion;

        /// <summary>Length of the prepared clip in milliseconds.</summary>
        public int Duration { get; private set; }

        public int CurrentPosition
        {
            get { lock (gate) return Now(); }
        }

        public bool IsPlaying
        {
            get { lock (gate) return playing; }
        }

        public void Reset()
        {
            lock (gate)
            {
                Halt();
                path = null;
                position = 0;
                Duration = 0;
            }
        }

        public void SetDataSource(string path) => this.path = path;

        /// <summary>Reads the clip's length; a missing or unreadable file throws, as on a device.</summary>
        public void Prepare()
        {
            var info = new ProcessStartInfo("soxi") { RedirectStandardOutput = true, RedirectStandardError = true };
            info.ArgumentList.Add("-D");
            info.ArgumentList.Add(path ?? "");
            using (Process soxi = Process.Start(info))
            {
                string error = soxi.StandardError.ReadToEndAsync().Result;
                string output = soxi.StandardOutput.ReadToEnd();
                soxi.WaitForExit();
                if (soxi.ExitCode != 0 || !double.TryParse(output.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out double seconds))
                    throw new IOException("Prepare failed for " + path + ": " + error.Trim());
                Duration = (int)Math.Round(seconds * 1000);
            }
        }

        /// <summary>Plays from the current position; after the end it plays again from the start.</summary>
        public void Start()
        {
            lock (gate)
            {
                if (playing)
                    return;
                if (position >= Duration)
                    position = 0;
                playing = true;
                Schedule();
            }
        }

        public void Pause()
        {
            lock (gate)
            {
                if (playing)
                    Halt();
            }
        }

        public void SeekTo(int msec)
        {
            lock (gate)
            {
                position = Math.Clamp(msec, 0, Duration);
                if (playing)
                    Schedule();
            }
        }

        public void Stop()
        {
            lock (gate)
                Halt();
        }

        public void Release()
        {
            lock (gate)
                Halt();
        }

        int Now() => playing ? (int)Math.Min(Duration, position + clock.ElapsedMilliseconds) : position;

        // Keeps the position reached and stops the clock and the end timer.
        void Halt()
        {
            position = Now();
            playing = false;
            generation++;
            endTimer?.Dispose();
            endTimer = null;
        }

        // (Re)starts the clock at the current position and sets the end timer for what is left.
        void Schedule()
        {
            int run = ++generation;
            clock.Restart();
            endTimer?.Dispose();
            endTimer = new Timer(_ => Complete(run), null, Duration - position, Timeout.Infinite);
        }

        void Complete(int run)
        {
            lock (gate)
            {
                if (run != generation || !playing)
                    return;
                Halt();
                position = Duration;
            }
            Looper.MainLooper.Post(() => Completion?.Invoke(this, EventArgs.Empty));
        }
    }
}
