using System;
using TextToSpeechApp.Dependencies;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace TextToSpeechApp
{
    /// <summary>
    /// The app's colour theme: a resource dictionary merged into the application's resources,
    /// giving the theme colours the styles and pages read. The choice is kept in Preferences.
    /// </summary>
    public static class ThemeManager
    {
        public enum Themes
        {
            Light,
            Dark,
            Blue
        }

        const string ThemeKey = "Theme";

        static ResourceDictionary _loaded;

        /// <summary>
        /// Merges the saved theme (Light when none is saved) into the current application's
        /// resources, in place of the one merged before.
        /// </summary>
        public static void LoadTheme()
        {
            if (!Enum.TryParse(Preferences.Get(ThemeKey, Themes.Light.ToString()), out Themes theme))
                theme = Themes.Light;

            var resources = Application.Current.Resources;
            if (_loaded != null)
                resources.MergedDictionaries.Remove(_loaded);

            _loaded = CreateTheme(theme);
            resources.MergedDictionaries.Add(_loaded);
        }

        /// <summary>
        /// Saves and applies the theme; the platform then restarts the screen, so the pages read
        /// the new colours.
        /// </summary>
        public static void ChangeTheme(Themes theme)
        {
            Preferences.Set(ThemeKey, theme.ToString());
            LoadTheme();
            DependencyService.Get<INativeServices>()?.OnThemeChanged(theme);
        }

        static ResourceDictionary CreateTheme(Themes theme)
        {
            switch (theme)
            {
                case Themes.Dark:
                    return Colors("#4044FC", "#121B21", "#FFFFFF", "#121B21", "#BBC5D2", "#BBC5D2", "#FFFFFF", "#3A4A55");
                case Themes.Blue:
                    return Colors("#0BBAEF", "#2625E3", "#FFFFFF", "#273944", "#E5E5E5", "#6B7B8C", "#FFFFFF", "#BBC5D2");
                default:
                    return Colors("#4044FC", "#273944", "#FFFFFF", "#000000", "#BBC5D2", "#6B7B8C", "#FFFFFF", "#C5CEDE");
            }
        }

        static ResourceDictionary Colors(string primary, string primaryDark, string primaryTint, string primaryText,
            string secondaryText, string subText, string overlayText, string separatorLine)
        {
            return new ResourceDictionary
            {
                { "PrimaryColor", Color.FromHex(primary) },
                { "PrimaryDarkColor", Color.FromHex(primaryDark) },
                { "PrimaryTintColor", Color.FromHex(primaryTint) },
                { "PrimaryTextColor", Color.FromHex(primaryText) },
                { "SecondaryTextColor", Color.FromHex(secondaryText) },
                { "SubTextColor", Color.FromHex(subText) },
                { "OverlayTextColor", Color.FromHex(overlayText) },
                { "SeparatorLineColor", Color.FromHex(separatorLine) },
            };
        }
    }
}
