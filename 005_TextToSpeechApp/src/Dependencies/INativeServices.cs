/*
 * Declares a platform callback that is told when the ThemeManager theme changes.
 */
namespace TextToSpeechApp.Dependencies
{
    public interface INativeServices
    {
        void OnThemeChanged(ThemeManager.Themes theme);
    }
}
