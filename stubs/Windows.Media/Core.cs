// Stand-in for Windows.Media.Core (WinRT) for the desktop program: a media source over a
// synthesized speech stream.
using Windows.Media.SpeechSynthesis;
using Windows.Storage.Streams;

namespace Windows.Media.Core
{
    public sealed class MediaSource
    {
        private MediaSource(SpeechSynthesisStream clip)
        {
            Clip = clip;
        }

        internal SpeechSynthesisStream Clip { get; }

        /// <summary>Plays only what SpeechSynthesizer renders (audio/wav).</summary>
        public static MediaSource CreateFromStream(IRandomAccessStream stream, string contentType) =>
            new MediaSource((SpeechSynthesisStream)stream);
    }
}
