/*
 * Pairs an Emotion with its localized name, which the constructor computes once and the private
 * setters keep fixed.
 */
using Contracts;

namespace ViewModels
{
    public class EmotionViewModel
    {
        public Emotion Type { get; private set; }
        public string EmotionName { get; private set; }

        public EmotionViewModel(Emotion emotion)
        {
            Type = emotion;
            EmotionName = Enums2Names.EmotionToName(emotion);
        }
    }
}
