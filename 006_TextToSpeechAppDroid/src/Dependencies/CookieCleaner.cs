/*
 * Empties the WebView cookie store by removing all cookies and session cookies without callbacks,
 * then flushes so the removal reaches storage.
 */
using Android.Webkit;
using TextToSpeechApp.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechApp.Droid.Dependencies.CookieCleaner))]

namespace TextToSpeechApp.Droid.Dependencies
{
    public class CookieCleaner : ICookieCleaner
    {
        public void ClearCookies()
        {
            CookieManager.Instance.RemoveAllCookies(null);
            CookieManager.Instance.RemoveSessionCookies(null);
            CookieManager.Instance.Flush();
        }
    }
}
