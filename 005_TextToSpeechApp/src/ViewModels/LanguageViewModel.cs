/*
 * Pairs a Language with its display name from Enums2Names, computed once at construction; values
 * without a case show "Undefined".
 */
using Contracts;

namespace ViewModels
{
    public class LanguageViewModel
    {
        public Language Language { get; private set; }
        public string LanguageName { get; private set; }

        public LanguageViewModel(Language language)
        {
            Language = language;
            LanguageName = Enums2Names.LanguageToName(language);
        }
    }
}
