using Contracts;

namespace TextToSpeechApp.ViewModels
{
    /// <summary>
    /// One language the app can be shown in, on the settings page.
    /// </summary>
    public class CultureAvailableViewModel
    {
        public CulturesAvailable Culture { get; set; }
        public string CultureName { get; set; }
        public string Flag { get; set; }
        public string LanguageName { get; set; }
        public bool IsSelected { get; set; }
    }
}
