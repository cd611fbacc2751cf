// Stand-in for Xamarin.Essentials' HapticFeedback: there is no vibration motor here, so each
// request is recorded in a public list.
using System.Collections.Generic;

namespace Xamarin.Essentials
{
    public static class HapticFeedback
    {
        public static readonly List<HapticFeedbackType> Performed = new List<HapticFeedbackType>();

        public static void Perform(HapticFeedbackType type = HapticFeedbackType.Click)
        {
            lock (Performed)
                Performed.Add(type);
        }
    }

    public enum HapticFeedbackType
    {
        Click,
        LongPress,
    }
}
