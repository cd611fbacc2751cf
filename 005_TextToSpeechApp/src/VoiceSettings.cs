using Contracts;

namespace TextToSpeechApp
{
    /// <summary>
    /// What the speech page keeps between starts (saved as JSON in the file "settings").
    /// </summary>
    public class VoiceSettings
    {
        public double SelectedSpeed { get; set; }
        public string Text { get; set; }
        public Language Language { get; set; }
    }
}
