/*
 * Carries one render request: user, text, speed, voice, emotion, speech provider, language,
 * platform and app version.
 */
using Contracts;

namespace Dto
{
    public class UserRenderDto
    {
        public string UserId { get; set; }
        public string Text { get; set; }
        public double Speed { get; set; }
        public Voice Voice { get; set; }
        public Emotion Emotion { get; set; }
        public SpeechProvider SpeechProvider { get; set; }
        public Language Language { get; set; }
        /// <summary>
        /// Typed as object, so any value can be assigned without conversion.
        /// </summary>
        public object AppVersion { get; set; }
        public Platform Platform { get; set; }
    }
}
