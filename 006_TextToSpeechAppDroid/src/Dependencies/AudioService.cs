/*
 * Wraps one Android MediaPlayer behind the app's audio interface. InitializeAudio must run first
 * to load and prepare a file; play, pause, seek and the position and duration queries then act on
 * it. The player is static, so every instance shares it. Every public call except InitializeAudio
 * returns early, zero or false when no file is loaded.
 */
using Android.Media;
using System;
using TextToSpeechApp.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechApp.Droid.Dependencies.AudioService))]

namespace TextToSpeechApp.Droid.Dependencies
{
    class AudioService : IAudio
    {
        public event Action FinishedPlaying;
        private static MediaPlayer Player;

        public double GetDuration()
        {
            if (Player == null)
                return 0;

            // MediaPlayer reports milliseconds, and dividing by 1000.0 keeps the fraction: 83500
            // ms becomes 83.5 seconds.
            return Convert.ToDouble(Player.Duration / 1000.0);
        }

        public double GetPosition()
        {
            if (Player == null)
                return 0;

            return Convert.ToDouble(Player.CurrentPosition / 1000.0);
        }

        public void InitializeAudio(string pathWithFileName)
        {
            if (Player != null)
            {
                // An earlier player is released before the new one is made, so reloading does not
                // keep the previous file's resources held.
                Player.Release();
                Player = null;
            }

            Player = new MediaPlayer();
            Player.Reset();
            Player.SetDataSource(pathWithFileName);
            // Prepare loads synchronously, so Duration and seeking are valid as soon as this
            // returns.
            Player.Prepare();
            Player.Completion += Player_Completion;
        }

        /// <summary>
        /// Because the handler rewinds to the start, a later PlayAudioFile replays the file from
        /// the beginning.
        /// </summary>
        void Player_Completion(object sender, EventArgs e)
        {
            // seek to start and raise
            // event that playing is 
            // complete
            Player.SeekTo(0);
            FinishedPlaying?.Invoke();
        }

        public bool IsPlaying()
        {
            if (Player == null)
                return false;

            return Player.IsPlaying;
        }

        public void PauseAudioFile()
        {
            if (Player == null)
                return;

            Player.Pause();
        }

        public void PlayAudioFile()
        {
            if (Player == null)
                return;

            Player.Start();
        }

        public void PlayFromTime(double time)
        {
            if (Player == null)
                return;

            // Seconds go back to the milliseconds SeekTo expects, so 12.34 becomes 12340. This
            // only moves the position and does not start playback.
            Player.SeekTo(Convert.ToInt32(time * 1000.0));
        }

        public void StopAudioFile()
        {
            if (Player == null)
                return;

            Player.Stop();
            Player.Reset();
            Player.Release();
            // After a stop the player is gone, so InitializeAudio must run again before anything
            // can play.
            Player = null;
        }
    }
}
