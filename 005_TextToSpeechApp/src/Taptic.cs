using System;
using Xamarin.Essentials;

namespace TextToSpeechApp
{
    /// <summary>
    /// Haptic feedback; the number is how many pulses. A device without a vibration motor simply
    /// feels nothing.
    /// </summary>
    public static class Taptic
    {
        public static void SendHapticClick(int count = 1) => Send(HapticFeedbackType.Click, count);

        public static void SendHapticLongPress(int count = 1) => Send(HapticFeedbackType.LongPress, count);

        static void Send(HapticFeedbackType type, int count)
        {
            try
            {
                for (int i = 0; i < count; i++)
                    HapticFeedback.Perform(type);
            }
            catch (Exception)
            {
            }
        }
    }
}
