/*
 * Declares a platform hook that returns the current culture for localization.
 */
using System.Globalization;

namespace TranslateEx
{
    public interface ILocalize
    {
        CultureInfo GetCurrentCultureInfo();
    }
}
