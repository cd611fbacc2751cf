/*
 * Builds a .NET culture from Android's default locale by turning the Java form en_US into en-US.
 * If that name is rejected, Russian is used.
 */
using System.Globalization;
using TranslateEx;
using Xamarin.Essentials;

[assembly: Xamarin.Forms.Dependency(typeof(TextToSpeechApp.Droid.Localize))]

namespace TextToSpeechApp.Droid
{
    public class Localize : ILocalize
    {
        public CultureInfo GetCurrentCultureInfo()
        {
            try
            {
                return new CultureInfo(Java.Util.Locale.Default.ToString().Replace("_", "-"));
            }
            catch 
            { 
                return new CultureInfo("ru"); 
            }
        }
    }
}
