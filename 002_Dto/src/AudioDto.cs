using Contracts;

namespace Dto
{
    /// <summary>
    /// A rendered audio item; links point to the same render in two formats.
    /// </summary>
    public class AudioDto
    {
        /// <summary>
        /// Will be not null if only list getting
        /// </summary>
        public string UserId { get; set; }

        public string OggLink { get; set; }

        public string Mp3Link { get; set; }

        /// <summary>
        /// The title of the document from the first two sentences
        /// </summary>
        public string PreviewText { get; set; }

        public RenderStatus RenderStatus { get; set; }

        public string Text { get; set; }

        public Voice Voice { get; set; }

        /// <summary>
        /// In seconds
        /// </summary>
        public int Lenght { get; set; }

        public Emotion Emotion { get; set; }

        public string FileName { get; set; }

        /// <summary>
        /// Playback rate; a double, same as the render request speed.
        /// </summary>
        public double Speed { get; set; }

        public Language Language { get; set; }
    }
}
