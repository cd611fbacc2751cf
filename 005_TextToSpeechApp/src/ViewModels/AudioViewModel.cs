/*
 * Holds one audio render for display: text, voice, emotion, speed and status are stored as
 * ready-made strings beside the raw RenderStatus, and nothing here keeps those strings in step
 * with it.
 */
using Contracts;

namespace ViewModels
{
    public class AudioViewModel
    {
        public string Text { get; set; }
        public string Status { get; set; }
        public string LinkToOgg { get; set; }
        public string LinkToMp3 { get; set; }
        public string Voice { get; set; }
        public string Emotion { get; set; }
        public string ColorStatus { get; set; }
        public string PreviewText { get; set; }
        public string Speed { get; set; }
        public string FileName { get; set; }
        public string StatusAwesomeIcon { get; set; }
        public RenderStatus RenderStatus { get; set; }
    }
}
