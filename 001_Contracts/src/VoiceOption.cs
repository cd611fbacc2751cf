/*
 * Keeps one process-wide catalogue of text-to-speech voice choices, where each entry pairs a
 * provider, a voice, a language, a gender and capability flags, and stores that catalogue as JSON
 * in a file in the user's Documents folder. The static constructor builds the list once. It first
 * tries to load the saved file and falls back to a built-in catalogue when the file is missing,
 * unreadable, null or empty. It then attaches a save handler to the shared VoiceListChanged
 * delegate. Nothing is written when VoiceList or an entry is edited; the file is rewritten only
 * when some caller invokes VoiceListChanged. SelectedLanguage is static, so Json.NET leaves it out
 * of the file, and each process starts with EnglishUS.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;

namespace Contracts
{
    /// <summary>
    /// Instances are plain records with public settable properties and an implicit parameterless
    /// constructor, which is what lets Json.NET rebuild them from the saved file. When
    /// deserializing, any property missing from the JSON keeps its default value (false, null or
    /// the enum's zero value). A file saved before a property existed therefore loads with that
    /// default rather than failing. The static members hold the shared catalogue and the
    /// persistence logic.
    /// </summary>
    public class VoiceOption
    {
        /// <summary>
        /// Every built-in entry starts at Emotion.Neutral, including entries whose
        /// IsEmotionSupported is false. The value is saved and restored with the rest of the entry,
        /// so a caller's change survives a restart only if VoiceListChanged is raised afterwards.
        /// </summary>
        public Emotion Emotion { get; set; } 
        /// <summary>
        /// The same Voice value appears in more than one built-in entry. Alyss, Nick and Aditi are
        /// each used twice with different Language values, so a lookup by Voice alone can match
        /// several entries. Pair it with Language or LanguageCode to pick out one.
        /// </summary>
        public Voice Voice { get; set; }
        /// <summary>
        /// Language and LanguageCode are set separately in each entry, and nothing in this class
        /// derives one from the other or checks that they agree. When an entry is edited, both must
        /// be changed together.
        /// </summary>
        public Language Language { get; set; }
        /// <summary>
        /// In the built-in list, the YaSpeechKit entries set both capability flags to true, while
        /// the Belyash and AWSPolly entries set both to false. A new entry for an existing provider
        /// should follow the same pattern unless the provider's abilities differ.
        /// </summary>
        public SpeechProvider SpeechProvider { get; set; }
        public VoiceGender VoiceGender { get; set; }
        /// <summary>
        /// Display text, independent of the Voice identifier. It may be Cyrillic or carry accents.
        /// Json.NET writes such characters as they are and File.WriteAllText writes UTF-8, so they
        /// survive a save and restore.
        /// </summary>
        public string VoiceName { get; set; }
        /// <summary>
        /// Stored only as a flag; no code in this class reads it or limits any setting by it.
        /// </summary>
        public bool IsSpeedSupported { get; set; }
        /// <summary>
        /// Like IsSpeedSupported, this is just data here; whatever consumes the entry decides what
        /// a false value means for the Emotion property.
        /// </summary>
        public bool IsEmotionSupported { get; set; }
        public string LanguageCode { get; set; }
        /// <summary>
        /// A short emoji string shown for the entry, chosen per entry rather than computed from
        /// LanguageCode. A single flag emoji takes several UTF-16 chars, so code must not assume
        /// that Length is one or slice the string by index.
        /// </summary>
        public string Flag { get; set; }
        /// <summary>
        /// Saved to the file with the rest of the entry. Among the built-in entries only the Justin
        /// entry sets it to true. Nothing here keeps it unique, so code that changes the selection
        /// must clear the other entries itself and then raise VoiceListChanged to save.
        /// </summary>
        public bool IsSelected { get; set; }       

        
        /// <summary>
        /// The readonly reference cannot be reassigned after the static constructor. Restoring and
        /// the defaults therefore fill this one list in place with AddRange, Add and Clear, and
        /// every caller shares the same instance. No lock is taken anywhere here, and List&lt;T&gt;
        /// does not support concurrent writers.
        /// </summary>
        public static readonly List<VoiceOption> VoiceList;
        
        /// <summary>
        /// Static initializers run before the static constructor body, so this is already EnglishUS
        /// when TryRestore starts. Json.NET skips static members, so the value is never written to
        /// or read from the voicelist file. The fallback paths in TryRestore assign the same value
        /// again.
        /// </summary>
        public static Language SelectedLanguage {get;set;} = Language.EnglishUS;
        /// <summary>
        /// A public static delegate field rather than an event, so any code can invoke it or
        /// replace it. Assigning with = instead of += would drop the save handler attached in the
        /// static constructor. Reading this field runs the static constructor first, so the handler
        /// is always attached before an outside caller can invoke it.
        /// </summary>
        public static Action VoiceListChanged;

        /// <summary>
        /// The CLR runs this once, before the first access to any static member or the first
        /// instance created from outside. The new VoiceOption calls in AddVoices, and the instances
        /// Json.NET creates during restore, run on the same thread while this constructor is in
        /// progress, so they do not wait on it.
        /// </summary>
        static VoiceOption()
        {
            // The list must exist before TryRestore, because both the restore path and the default
            // path add into it rather than assigning it.
            VoiceList = new List<VoiceOption>();
            // TryRestore catches its own failures. A missing or corrupt file therefore ends with
            // the default catalogue instead of a TypeInitializationException that would make the
            // whole type unusable.
            TryRestore();
            // Subscribing after the restore means loading never triggers a write. As a result, the
            // default catalogue built on a first run is not on disk until some caller raises
            // VoiceListChanged.
            VoiceListChanged += VoiceOption_VoiceListChanged;
        }

        /// <summary>
        /// Save handler run whenever VoiceListChanged is invoked. It serializes a new List built
        /// from VoiceList. That copy holds the same VoiceOption objects, so the list is copied but
        /// the entries are not. The JSON is an array of objects with each public instance property,
        /// and it replaces the whole file at the path from GetVoiceListFileName.
        /// </summary>
        private static void VoiceOption_VoiceListChanged()
        {
            // Any exception is swallowed, such as a locked file, a missing Documents folder or
            // denied access. The caller of VoiceListChanged gets no signal that the save did not
            // happen, and the in-memory list is left as it was.
            try
            {
                File.WriteAllText(GetVoiceListFileName(), JsonConvert.SerializeObject(new List<VoiceOption>(VoiceList)));
            }
            catch { }
        }

        /// <summary>
        /// Fills VoiceList from the saved file, or from AddVoices when the file gives nothing
        /// usable. Traced cases: no file throws FileNotFoundException, which reaches the catch and
        /// loads the defaults. A file holding null makes DeserializeObject return null,
        /// AddRange(null) throws ArgumentNullException, and the defaults load. A file holding []
        /// adds nothing, and the empty check loads the defaults. Broken JSON throws from Json.NET
        /// and loads the defaults. A file with two valid entries leaves exactly those two, and no
        /// built-in entry is added.
        /// </summary>
        private static void TryRestore()
        {
            try
            {
                // Deserialization finishes before AddRange runs, so either every saved entry is
                // added or none is. Because a saved non-empty file wins completely, entries later
                // added to AddVoices do not appear for a user who already has such a file.
                VoiceList.AddRange(JsonConvert.DeserializeObject<List<VoiceOption>>(File.ReadAllText(GetVoiceListFileName())));
                // VoiceList here is the list created in the static constructor, so the test that
                // matters is Any. In effect, it catches a file whose JSON array had zero entries.
                if (VoiceList == null || !VoiceList.Any())
                {
                    // An empty saved list is treated like a missing file: the defaults are added
                    // and the language is reset to EnglishUS, matching the language of the entry
                    // that AddVoices marks as selected.
                    VoiceList.Clear();
                    AddVoices();
                    SelectedLanguage = Language.EnglishUS;
                }
            }
            catch
            {
                // The exception can come from the file read, from the JSON parse or from AddRange
                // receiving null. Clearing first guarantees that the built-in catalogue is the
                // only content, whatever step failed.
                VoiceList.Clear();
                AddVoices();
                SelectedLanguage = Language.EnglishUS;
            }
        }
        /// <summary>
        /// Used both to load and to save, so the two paths always agree on one file. The file sits
        /// directly in the current user's Documents folder, and its name has no extension.
        /// </summary>
        private static string GetVoiceListFileName()
        {
            // Path.Combine joins the folder from Environment.GetFolderPath with the plain name
            // voicelist. The location therefore follows the user account the process runs under.
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "voicelist");
        }

        /// <summary>
        /// Appends the built-in catalogue in a fixed order, which becomes the list order that
        /// callers see and that is saved. It does not clear the list, so its callers in TryRestore
        /// clear first. The YaSpeechKit entries come first, then the single Belyash entry, then the
        /// AWSPolly entries, which after Russian follow the Language names alphabetically.
        /// </summary>
        private static void AddVoices()
        {
            // The YaSpeechKit entries set IsEmotionSupported and IsSpeedSupported to true, and all
            // of them start at Emotion.Neutral, like every other built-in entry.
            VoiceList.Add(
                    new VoiceOption
                    {
                        SpeechProvider = SpeechProvider.YaSpeechKit,
                        Emotion = Emotion.Neutral,
                        Voice = Voice.Oksana,
                        IsEmotionSupported = true,
                        IsSpeedSupported = true,
                        Language = Language.Russian,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Оксана",
                        LanguageCode = "ru-RU",
                        Flag = "🇷🇺",
                    }
                );
            VoiceList.Add(
                   new VoiceOption
                   {
                       SpeechProvider = SpeechProvider.YaSpeechKit,
                       Emotion = Emotion.Neutral,
                       IsEmotionSupported = true,
                       IsSpeedSupported = true,
                       Language = Language.Russian,
                       VoiceGender = VoiceGender.Female,
                       Voice = Voice.Jane,
                       VoiceName = "Жанна",
                       LanguageCode = "ru-RU",
                       Flag = "🇷🇺",
                   }
               );
            VoiceList.Add(
                     new VoiceOption
                     {
                         SpeechProvider = SpeechProvider.YaSpeechKit,                         Emotion = Emotion.Neutral,
                         IsEmotionSupported = true,
                         IsSpeedSupported = true,
                         Language = Language.Russian,
                         Voice = Voice.Omazh,
                         VoiceGender = VoiceGender.Female,
                         VoiceName = "Ольга",
                         LanguageCode = "ru-RU",
                         Flag = "🇷🇺",
                     }
                 );
            VoiceList.Add(
                    new VoiceOption
                    {
                        SpeechProvider = SpeechProvider.YaSpeechKit,
                        Emotion = Emotion.Neutral,
                        IsEmotionSupported = true,
                        IsSpeedSupported = true,
                        Language = Language.Russian,
                        Voice = Voice.Zahar,
                        VoiceGender = VoiceGender.Male,
                        VoiceName = "Богдан",
                        LanguageCode = "ru-RU",
                        Flag = "🇷🇺",
                    }
                );
            // IsSelected = false matches the property's default, so this line changes nothing. The
            // only built-in entry that starts selected is Justin.
            VoiceList.Add(
                  new VoiceOption
                  {
                      SpeechProvider = SpeechProvider.YaSpeechKit,
                      IsEmotionSupported = true,
                      IsSpeedSupported = true,
                      Emotion = Emotion.Neutral,
                      Language = Language.Russian,
                      Voice = Voice.Ermil,
                      VoiceGender = VoiceGender.Male,
                      VoiceName = "Денис",
                      LanguageCode = "ru-RU",
                      IsSelected = false,
                      Flag = "🇷🇺",

                  }
              );
            // Voice.Alyss appears here with Language.Russian and the Cyrillic VoiceName, and again
            // in the next EnglishUS entry with a Latin VoiceName. Two list entries can therefore
            // share one Voice value.
            VoiceList.Add(
                  new VoiceOption
                  {
                      SpeechProvider = SpeechProvider.YaSpeechKit,
                      Emotion = Emotion.Neutral,
                      IsEmotionSupported = true,
                      IsSpeedSupported = true,
                      Language = Language.Russian,
                      Voice = Voice.Alyss,
                      VoiceGender = VoiceGender.Female,
                      VoiceName = "Юлия",
                      LanguageCode = "ru-RU",
                      Flag = "🇷🇺",
                  }
              );
            VoiceList.Add(
                  new VoiceOption
                  {
                      SpeechProvider = SpeechProvider.YaSpeechKit,
                      IsEmotionSupported = true,
                      IsSpeedSupported = true,
                      Emotion = Emotion.Neutral,
                      Language = Language.Russian,
                      LanguageCode = "ru-RU",
                      Voice = Voice.Nick,
                      VoiceGender = VoiceGender.Male,
                      VoiceName = "Никита",
                      Flag = "🇷🇺",
                  }
              );
            // Language.EnglishUS has entries under both YaSpeechKit and AWSPolly. Filtering the
            // list by Language alone returns voices from both providers, so callers that need one
            // provider must also filter on SpeechProvider.
            VoiceList.Add(
                    new VoiceOption
                    {
                        SpeechProvider = SpeechProvider.YaSpeechKit,
                        Emotion = Emotion.Neutral,
                        IsEmotionSupported = true,
                        IsSpeedSupported = true,
                        Language = Language.EnglishUS,
                        Voice = Voice.Alyss,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Alyss",
                        LanguageCode = "en-US",
                        Flag = "🇬🇧",
                    }
                );
            // Voice.Nick repeats the Russian entry above under EnglishUS. Its VoiceName and
            // LanguageCode differ, which is how the two entries are told apart.
            VoiceList.Add(
                  new VoiceOption
                  {
                      SpeechProvider = SpeechProvider.YaSpeechKit,
                      IsEmotionSupported = true,
                      IsSpeedSupported = true,
                      Emotion = Emotion.Neutral,
                      Language = Language.EnglishUS,
                      LanguageCode = "en-US",
                      Voice = Voice.Nick,
                      VoiceGender = VoiceGender.Male,
                      VoiceName = "Nick",
                      Flag = "🇬🇧",
                  }
              );
            
            // Turkish is served by two YaSpeechKit voices here and by one AWSPolly voice, Filiz,
            // near the end of the list.
            VoiceList.Add(
                    new VoiceOption
                    {
                        SpeechProvider = SpeechProvider.YaSpeechKit,
                        IsEmotionSupported = true,
                        Emotion = Emotion.Neutral,
                        IsSpeedSupported = true,
                        Language = Language.Turkish,
                        LanguageCode = "tr-TR",
                        Voice = Voice.Silaerkan,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Silaerkan",
                        Flag = "🇹🇷",
                    }
                );
            VoiceList.Add(
                  new VoiceOption
                  {
                      IsEmotionSupported = true,
                      SpeechProvider = SpeechProvider.YaSpeechKit,
                      Emotion = Emotion.Neutral,
                      IsSpeedSupported = true,
                      Language = Language.Turkish,
                      LanguageCode = "tr-TR",
                      Voice = Voice.Erkanyavas,
                      VoiceGender = VoiceGender.Male,
                      VoiceName = "Erkanyavas",
                      Flag = "🇹🇷",
                  }
              );
            // This is the only Belyash entry. Both capability flags are false, like the AWSPolly
            // entries that follow.
            VoiceList.Add(
                    new VoiceOption
                    {
                        Emotion = Emotion.Neutral,
                        IsEmotionSupported = false,
                        SpeechProvider = SpeechProvider.Belyash,
                        IsSpeedSupported = false,
                        Language = Language.Russian,
                        LanguageCode = "ru-RU",
                        Voice = Voice.Nicolay,
                        VoiceGender = VoiceGender.Male,
                        VoiceName = "Николайка",
                        Flag = "🇷🇺",
                    }
                );
            // The AWSPolly block starts here. Every entry in it sets both capability flags to
            // false and uses Emotion.Neutral. Russian has entries from all three providers: seven
            // YaSpeechKit voices, one Belyash voice and the two AWSPolly voices here.
            VoiceList.Add(
                    new VoiceOption
                    {
                        Emotion = Emotion.Neutral,
                        SpeechProvider = SpeechProvider.AWSPolly,
                        IsEmotionSupported = false,
                        IsSpeedSupported = false,
                        Language = Language.Russian,
                        Voice = Voice.Maxim,
                        VoiceGender = VoiceGender.Male,
                        VoiceName = "Максим",
                        LanguageCode = "ru-RU",
                        Flag = "🇷🇺",
                    }
                );
            VoiceList.Add(
                    new VoiceOption
                    {
                        Emotion = Emotion.Neutral,
                        SpeechProvider = SpeechProvider.AWSPolly,
                        IsEmotionSupported = false,
                        IsSpeedSupported = false,
                        Language = Language.Russian,
                        Voice = Voice.Tatyana,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Татьяна",
                        LanguageCode = "ru-RU",
                        Flag = "🇷🇺",
                    }
                );
            // LanguageCode is a code with no region part, unlike the language-region pairs used
            // elsewhere. Any code that splits or parses LanguageCode must accept this shape.
            VoiceList.Add(
                 new VoiceOption
                 {


                     Emotion = Emotion.Neutral,
                     IsEmotionSupported = false,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsSpeedSupported = false,
                     Language = Language.Arabic,
                     LanguageCode = "arb",
                     Voice = Voice.Zeina,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Zeina",
                     Flag = "🔍",
                 }
             );
            // The code for Language.Chinese combines a three-letter language part with a region.
            // Like every LanguageCode, it is stored verbatim and never derived from the Language
            // value.
            VoiceList.Add(
                 new VoiceOption
                 {


                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Chinese,
                     LanguageCode = "cmn-CN",
                     Voice = Voice.Zhiyu,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Zhiyu",
                     Flag = "🇨🇳",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Danish,
                     LanguageCode = "da-DK",
                     Voice = Voice.Naja,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Naja",
                     Flag = "🇩🇰",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Danish,
                     LanguageCode = "da-DK",
                     Voice = Voice.Mads,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Mads",
                     Flag = "🇩🇰",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Dutch,
                     LanguageCode = "nl-NL",
                     Voice = Voice.Lotte,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Lotte",
                     Flag = "🇳🇱",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Dutch,
                     LanguageCode = "nl-NL",
                     Voice = Voice.Ruben,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Ruben",
                     Flag = "🇳🇱",
                 }
             );
            // English is split into regional Language values, EnglishAU, EnglishGB, EnglishIN,
            // EnglishUS and EnglishWLS, each with its own LanguageCode. A lookup by one of them
            // does not return the others.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishAU,
                     LanguageCode = "en-AU",
                     Voice = Voice.Nicole,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Nicole",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishAU,
                     LanguageCode = "en-AU",
                     Voice = Voice.Russell,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Russell",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishGB,
                     LanguageCode = "en-GB",
                     Voice = Voice.Amy,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Amy",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishGB,
                     LanguageCode = "en-GB",
                     Voice = Voice.Emma,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Emma",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishGB,
                     LanguageCode = "en-GB",
                     Voice = Voice.Brian,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Brian",
                     Flag = "🇬🇧",
                 }
             );
            // Voice.Aditi appears here under EnglishIN and again further down under Hindi with a
            // different LanguageCode, so the same voice serves two Language values.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishIN,
                     LanguageCode = "en-IN",
                     Voice = Voice.Raveena,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Raveena",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                    new VoiceOption
                    {
                        Emotion = Emotion.Neutral,
                        IsEmotionSupported = false,
                        SpeechProvider = SpeechProvider.AWSPolly,
                        IsSpeedSupported = false,
                        Language = Language.EnglishIN,
                        LanguageCode = "en-IN",
                        Voice = Voice.Aditi,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Aditi",
                        Flag = "🇬🇧",
                    }
                );
            // The AWSPolly EnglishUS entries start here and run through Joey. Together with the
            // two YaSpeechKit EnglishUS entries, they make up everything a filter on
            // Language.EnglishUS returns.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Salli,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Salli",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     IsEmotionSupported = false,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Joanna,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Joanna",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Ivy,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Ivy",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Kendra,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Kendra",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Kimberly,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Kimberly",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Matthew,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Matthew",
                     Flag = "🇬🇧",
                 }
             );
            // This is the only built-in entry with IsSelected = true. Its Language is EnglishUS,
            // the same value TryRestore assigns to SelectedLanguage when it falls back to the
            // defaults, so a fresh catalogue starts with a consistent language and voice.
            VoiceList.Add(
                 new VoiceOption
                 {
                     
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Justin,
                     IsSelected = true,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Justin",
                     Flag = "🇬🇧",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishUS,
                     LanguageCode = "en-US",
                     Voice = Voice.Joey,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Joey",
                     Flag = "🇬🇧",
                 }
             );
            // The three-part LanguageCode belongs to Language.EnglishWLS, which is a separate
            // value from Language.Welsh, the last entry in the list with its own code.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.EnglishWLS,
                     LanguageCode = "en-GB-WLS",
                     Voice = Voice.Geraint,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Geraint",
                     Flag = "🇬🇧",
                 }
             );
            // VoiceName keeps the accented spelling, while the Voice identifier cannot contain it.
            // Display text and identifier are kept in separate fields, so renaming one never
            // touches the other.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.French,
                     LanguageCode = "fr-FR",
                     Voice = Voice.Celine,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Céline",
                     Flag = "🇫🇷",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.French,
                     LanguageCode = "fr-FR",
                     Voice = Voice.Lea,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Léa",
                     Flag = "🇫🇷",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.French,
                     LanguageCode = "fr-FR",
                     Voice = Voice.Mathieu,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Mathieu",
                     Flag = "🇫🇷",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.FrenchCA,
                     LanguageCode = "fr-CA",
                     Voice = Voice.Chantal,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Chantal",
                     Flag = "🇫🇷",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.German,
                     LanguageCode = "de-DE",
                     Voice = Voice.Marlene,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Marlene",
                     Flag = "🇩🇪",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.German,
                     LanguageCode = "de-DE",
                     Voice = Voice.Vicki,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Vicki",
                     Flag = "🇩🇪",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.German,
                     LanguageCode = "de-DE",
                     Voice = Voice.Hans,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Hans",
                     Flag = "🇩🇪",
                 }
             );
            // This is the second use of Voice.Aditi, now under Hindi. Any map from Voice to a
            // single language would be ambiguous for it.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Hindi,
                     LanguageCode = "hi-IN",
                     Voice = Voice.Aditi,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Aditi",
                     Flag = "🇮🇳",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Icelandic,
                     LanguageCode = "is-IS",
                     Voice = Voice.Dora,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Dóra",
                     Flag = "🇮🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Icelandic,
                     LanguageCode = "is-IS",
                     Voice = Voice.Karl,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Karl",
                     Flag = "🇮🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Italian,
                     LanguageCode = "it-IT",
                     Voice = Voice.Bianca,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Bianca",
                     Flag = "🇮🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Italian,
                     LanguageCode = "it-IT",
                     Voice = Voice.Carla,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Carla",
                     Flag = "🇮🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Italian,
                     LanguageCode = "it-IT",
                     Voice = Voice.Giorgio,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Giorgio",
                     Flag = "🇮🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Japanese,
                     LanguageCode = "ja-JP",
                     Voice = Voice.Mizuki,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Mizuki",
                     Flag = "🇯🇵",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Japanese,
                     LanguageCode = "ja-JP",
                     Voice = Voice.Takumi,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Takumi",
                     Flag = "🇯🇵",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Korean,
                     LanguageCode = "ko-KR",
                     Voice = Voice.Seoyeon,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Seoyeon",
                     Flag = "🇰🇷",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Norwegian,
                     LanguageCode = "nb-NO",
                     Voice = Voice.Liv,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Liv",
                     Flag = "🇳🇴",
                 }
             );
            // Polish has four AWSPolly entries in a row. Several entries can share one Language
            // and one provider, differing only in Voice, VoiceGender and VoiceName.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Polish,
                     LanguageCode = "pl-PL",
                     Voice = Voice.Ewa,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Ewa",
                     Flag = "🇵🇱",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Polish,
                     LanguageCode = "pl-PL",
                     Voice = Voice.Maja,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Maja",
                     Flag = "🇵🇱",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Polish,
                     LanguageCode = "pl-PL",
                     Voice = Voice.Jacek,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Jacek",
                     Flag = "🇵🇱",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Polish,
                     LanguageCode = "pl-PL",
                     Voice = Voice.Jan,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Jan",
                     Flag = "🇵🇱",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Portuguese,
                     LanguageCode = "pt-PT",
                     Voice = Voice.Ines,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Inês",
                     Flag = "🇵🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Portuguese,
                     LanguageCode = "pt-PT",
                     Voice = Voice.Cristiano,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Cristiano",
                     Flag = "🇵🇹",
                 }
             );
            // Language.PortugueseBR is a separate value from Language.Portuguese, with its own
            // code, so the two sets of entries are found by different filters.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.PortugueseBR,
                     LanguageCode = "pt-BR",
                     Voice = Voice.Vitoria,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Vitória",
                     Flag = "🇵🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.PortugueseBR,
                     LanguageCode = "pt-BR",
                     Voice = Voice.Camila,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Camila",
                     Flag = "🇵🇹",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.PortugueseBR,
                     LanguageCode = "pt-BR",
                     Voice = Voice.Ricardo,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Ricardo",
                     Flag = "🇵🇹",
                 }
             );
            // Romanian has a single entry, so a filter on Language.Romanian returns exactly one
            // voice.
            VoiceList.Add(
                    new VoiceOption
                    {
                        Emotion = Emotion.Neutral,
                        SpeechProvider = SpeechProvider.AWSPolly,
                        IsEmotionSupported = false,
                        IsSpeedSupported = false,
                        Language = Language.Romanian,
                        LanguageCode = "ro-RO",
                        Voice = Voice.Carmen,
                        VoiceGender = VoiceGender.Female,
                        VoiceName = "Carmen",
                        Flag = "🇷🇴",
                    }
                );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Spanish,
                     LanguageCode = "es-ES",
                     Voice = Voice.Lucia,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Lucia",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Spanish,
                     LanguageCode = "es-ES",
                     Voice = Voice.Conchita,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Conchita",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Spanish,
                     LanguageCode = "es-ES",
                     Voice = Voice.Enriqu,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Enrique",
                     Flag = "🇪🇸",
                 }
             );
            // Spanish is split like English: Spanish, SpanishMX and SpanishUS are distinct
            // Language values, each with a matching LanguageCode in its entries.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.SpanishMX,
                     LanguageCode = "es-MX",
                     Voice = Voice.Mia,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Mia",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.SpanishUS,
                     LanguageCode = "es-US",
                     Voice = Voice.Penelope,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Penélope",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.SpanishUS,
                     LanguageCode = "es-US",
                     Voice = Voice.Lupe,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Lupe",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.SpanishUS,
                     LanguageCode = "es-US",
                     Voice = Voice.Miguel,
                     VoiceGender = VoiceGender.Male,
                     VoiceName = "Miguel",
                     Flag = "🇪🇸",
                 }
             );
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Swedish,
                     LanguageCode = "sv-SE",
                     Voice = Voice.Astrid,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Astrid",
                     Flag = "🇸🇪",
                 }
             );
            // Filiz gives Turkish a voice from a second provider, next to the two YaSpeechKit
            // Turkish entries near the top. Which one a caller gets depends on how it filters or
            // which entry it marks selected.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Turkish,
                     LanguageCode = "tr-TR",
                     Voice = Voice.Filiz,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Filiz",
                     Flag = "🇹🇷",
                 }
             );
            // This is the last entry, so it ends up last in VoiceList and in any file saved from
            // the default catalogue.
            VoiceList.Add(
                 new VoiceOption
                 {
                     Emotion = Emotion.Neutral,
                     SpeechProvider = SpeechProvider.AWSPolly,
                     IsEmotionSupported = false,
                     IsSpeedSupported = false,
                     Language = Language.Welsh,
                     LanguageCode = "cy-GB",
                     Voice = Voice.Gwyneth,
                     VoiceGender = VoiceGender.Female,
                     VoiceName = "Gwyneth",
                     Flag = "🏴\uDB40\uDC67\uDB40\uDC62\uDB40\uDC77\uDB40\uDC6C\uDB40\uDC73\uDB40\uDC7F",
                 }
             );
        } 
    }
}
