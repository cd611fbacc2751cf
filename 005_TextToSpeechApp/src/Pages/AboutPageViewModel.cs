/*
 * Holds the display data for one about-page entry: icon, title, link and the kind of entry it is.
 */
using System;

namespace TextToSpeechApp.Pages
{
    public class AboutPageViewModel
    {
        public string IconSource { get; set; }

        public string Title { get; set; }

        public string RelatedLink { get; set; }

        public AboutType Type { get; set; }

        /// <summary>
        /// Members start at 1, so an unset Type keeps the default 0, which matches no named kind.
        /// </summary>
        public enum AboutType
        {
            PrivacyPolicy = 1,
            Rate = 2,
            Support = 3,
            AppsFromDev = 4,
            TermsOfUse = 5
        }
    }
}
