// Stand-in for Xamarin.Essentials' HapticFeedback: there is no vibration motor here, so a request
// does nothing.
namespace Xamarin.Essentials
{
    public static class HapticFeedback
    {
        public static void Perform(HapticFeedbackType type = HapticFeedbackType.Click)
        {
        }
    }

    public enum HapticFeedbackType
    {
        Click,
        LongPress,
    }
}
