// Stand-in for Windows.Media.Playback.MediaPlayer (WinRT) for the desktop program. There is no
// sound card here: it plays no sound, but keeps time by the clip's real length, keeps Position,
// raises MediaEnded on another thread at the end, and writes one line per clip to standard error.
using System;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Media.Core;

namespace Windows.Media.Playback
{
    public sealed class MediaPlayer
    {
        private readonly object gate = new object();
        private MediaSource source;
        private TimeSpan position;
        private DateTime startedAt;
        private bool playing;
        private bool announced;
        private int run;

        public event TypedEventHandler<MediaPlayer, object> MediaEnded;

        public MediaSource Source
        {
            get => source;
            set
            {
                lock (gate)
                {
                    run++;
                    playing = announced = false;
                    position = TimeSpan.Zero;
                    source = value;
                }
            }
        }

        public TimeSpan Position
        {
            get
            {
                lock (gate)
                    return Now();
            }
            set
            {
                lock (gate)
                {
                    position = value;
                    if (playing)
                        Start();
                }
            }
        }

        /// <summary>Resumes; a clip that has ended starts again.</summary>
        public void Play()
        {
            lock (gate)
            {
                if (source == null || playing)
                    return;
                if (position >= source.Clip.Duration)
                    position = TimeSpan.Zero;
                // The real player writes nothing to standard error; here the line is printed only
                // on the first Play after a Source is set, so resuming after Pause or restarting
                // an ended clip adds no second line.
                if (!announced)
                    Console.Error.WriteLine("MediaPlayer: played \"{0}\" ({1:0.00} s)", source.Clip.Text.Trim(), source.Clip.Duration.TotalSeconds);
                announced = true;
                Start();
            }
        }

        public void Pause()
        {
            lock (gate)
            {
                position = Now();
                playing = false;
                run++;
            }
        }

        private TimeSpan Now()
        {
            if (!playing)
                return position;
            TimeSpan now = position + (DateTime.UtcNow - startedAt);
            return now < source.Clip.Duration ? now : source.Clip.Duration;
        }

        private void Start()
        {
            playing = true;
            startedAt = DateTime.UtcNow;
            int mine = ++run;
            TimeSpan left = source.Clip.Duration - position;
            Task.Delay(left > TimeSpan.Zero ? left : TimeSpan.Zero).ContinueWith(_ =>
            {
                lock (gate)
                {
                    if (run != mine)
                        return;
                    position = source.Clip.Duration;
                    playing = false;
                }
                MediaEnded?.Invoke(this, null);
            });
        }
    }
}
