/*
 * Declares a platform audio player for one file path, with play, seek, pause and stop controls,
 * duration and position queries, and an event raised when playback finishes.
 */
using System;
namespace TextToSpeechApp.Dependencies
{
    public interface IAudio
    {
        void InitializeAudio(string pathWithFileName);
        void PlayAudioFile();
        void PlayFromTime(double time);
        void PauseAudioFile();
        void StopAudioFile();

        double GetDuration();
        double GetPosition();
        event Action FinishedPlaying;

        bool IsPlaying();
    }   
}
