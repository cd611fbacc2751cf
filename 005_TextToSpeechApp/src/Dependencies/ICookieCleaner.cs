/*
 * Declares a platform hook that clears stored web cookies.
 */
namespace TextToSpeechApp.Dependencies
{
    public interface ICookieCleaner
    {
        void ClearCookies();
    }
}
