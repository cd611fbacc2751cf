using System;
using TextToSpeechApp.Dependencies;
using Xamarin.Forms;

namespace TextToSpeechApp
{
    /// <summary>
    /// Plays one audio file through the platform's IAudio. Times are TimeSpans; while playing it
    /// reports the position (in seconds) four times a second.
    /// </summary>
    public class Player
    {
        readonly IAudio _audio = DependencyService.Get<IAudio>();

        bool _ticking;
        bool _closed;
        bool _finished;

        public event Action FinishedPlaying;
        public event Action<double> PositionChanged;

        public Player()
        {
            _audio.FinishedPlaying += Audio_FinishedPlaying;
        }

        public void InitializeAudio(string pathWithFileName) => _audio.InitializeAudio(pathWithFileName);

        public TimeSpan GetDuration() => TimeSpan.FromSeconds(_audio.GetDuration());

        public TimeSpan GetPosition() => TimeSpan.FromSeconds(_audio.GetPosition());

        public bool IsPlaying() => _audio.IsPlaying();

        public void Play()
        {
            _finished = false;
            _audio.PlayAudioFile();
            StartReportingPosition();
        }

        public void Pause() => _audio.PauseAudioFile();

        public void PlayFromTime(double seconds) => _audio.PlayFromTime(seconds);

        /// <summary>
        /// Stops and releases the file; the player raises nothing afterwards.
        /// </summary>
        public void Close()
        {
            _closed = true;
            _audio.FinishedPlaying -= Audio_FinishedPlaying;
            _audio.StopAudioFile();
        }

        void StartReportingPosition()
        {
            if (_ticking)
                return;
            _ticking = true;

            Device.StartTimer(TimeSpan.FromMilliseconds(250), () =>
            {
                // After the end FinishedPlaying shows the end state; a report of the rewound
                // position would overwrite it.
                if (_closed || _finished)
                {
                    _ticking = false;
                    return false;
                }

                PositionChanged?.Invoke(_audio.GetPosition());

                // One last report after a pause, then the timer ends until Play.
                _ticking = _audio.IsPlaying();
                return _ticking;
            });
        }

        void Audio_FinishedPlaying()
        {
            _finished = true;
            Device.BeginInvokeOnMainThread(() =>
            {
                if (!_closed)
                    FinishedPlaying?.Invoke();
            });
        }
    }
}
