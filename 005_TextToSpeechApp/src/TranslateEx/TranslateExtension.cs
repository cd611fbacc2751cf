/*
 * Supplies translated strings to XAML: each use creates a TranslateExtension whose Text is a
 * resource key, and ProvideValue looks that key up in the app's Resource table. A static
 * constructor sets the process-wide ForcedCulture from a settings file or from the platform
 * culture, and ForceCulture changes it and persists it. Every lookup prefers ForcedCulture over
 * the culture each instance captures.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Resources;
using Contracts;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TranslateEx
{
    [ContentProperty("Text")]
    public class TranslateExtension: IMarkupExtension
    {
        private readonly CultureInfo ci;
        private const string ResourceId = "TextToSpeechApp.Resources.Resource";
        public static CultureInfo ForcedCulture = null;

        static TranslateExtension()
        {
            var path = GetForcedCultureInfoSettingsFilePath();

            // With no settings file, the platform culture decides. Both checks run, so a name
            // containing "en" and "ru" ends up Russian. A name with neither leaves ForcedCulture
            // null and writes no file, so the check repeats on the next start.
            if (!File.Exists(path))
            {
                var cult = DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
                
                if(cult.Name.Contains("en"))
                    ForceCulture(CulturesAvailable.English);

                if(cult.Name.Contains("ru"))
                    ForceCulture(CulturesAvailable.Russian);

                return;
            }
            
            // The file must hold a CulturesAvailable member name as ForceCulture writes it, since
            // Enum.Parse throws on anything else.
            CulturesAvailable culture = (CulturesAvailable) Enum.Parse(typeof(CulturesAvailable), File.ReadAllText(path));

            // Undefined means no forced culture: ForcedCulture stays null.
            if(culture == CulturesAvailable.Undefined)
                return;
            ForceCulture(culture);    
        }
        
        public static void ForceCulture(CulturesAvailable culture)
        {
            switch (culture)
            {
                    case CulturesAvailable.Russian:
                        ForcedCulture = new CultureInfo("ru-ru");
                        break;
                        
                    case CulturesAvailable.English:
                        ForcedCulture = new CultureInfo("en-us");
                        break;

                    // Undefined and any other value land here: they set en-us but still persist
                    // their own name. For example, ForceCulture(Undefined) writes "Undefined", and
                    // the next static constructor reads it and leaves ForcedCulture null.
                    default:
                        ForcedCulture = new CultureInfo("en-us");
                        break;
            }
            
            File.WriteAllText(GetForcedCultureInfoSettingsFilePath(), culture.ToString());
        }
        
        public TranslateExtension()
        {
            try
            {
                ci = ForcedCulture ?? DependencyService.Get<ILocalize>().GetCurrentCultureInfo();
            }
            catch
            {
                ci = new CultureInfo(DependencyService.Get<ILocalize>().GetCurrentCultureInfo().TwoLetterISOLanguageName);
            }
        }

        public string Text { get; set; }
       
        public object ProvideValue(IServiceProvider serviceProvider)
        {
            if (Text == null)
                    return "";
            
            ResourceManager temp = new ResourceManager(ResourceId, typeof(TranslateExtension).GetTypeInfo().Assembly);          
            // ForcedCulture is read at lookup time, so a ForceCulture call made after construction
            // still changes the result; ci is used only while ForcedCulture is null.
            var translation = temp.GetString(Text, ForcedCulture ?? ci);
            if (translation == null)
                translation = Text; // returns the key, which GETS DISPLAYED TO THE USER
            return translation;
        }

        private static string GetForcedCultureInfoSettingsFilePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "ForcedCulture");
        }
    }
}
