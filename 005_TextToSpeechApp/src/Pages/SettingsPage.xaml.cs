/*
 * Code-behind for a settings page that reports and clears cached .ogg and .mp3 audio in the
 * documents folder, switches the colour theme and the forced UI culture, logs out, and requests
 * account deletion. The page is its own binding context, so its public properties feed the XAML
 * bindings directly. The cache label and the clear-cache handler both use GetFiles, so the size
 * shown and the files deleted come from the same folder scan. Selecting a language clears the list
 * selection afterwards, which raises the selection event again with a null item.
 */
using FFImageLoading.Forms;
using Plugin.InAppBilling;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using TextToSpeechApp.Dependencies;
using TextToSpeechApp.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingsPage : ContentPage
    {
        public XamarinUser Client { get; set; }
        public string CacheSize { get; set; }
        public Command ExitCommand { get; set; }

        public ObservableCollection<CultureAvailableViewModel> CulturesAvailable { get; set; }

        public SettingsPage(XamarinUser client)
        {
            InitializeComponent();

            ExitCommand = new Command(() =>
            {
                AppShared.LogOut(client);
            });

            Client = client;

            // Placeholder shown until SetCacheSizeLabel, which is not awaited here, replaces it
            // with the measured size.
            CacheSize = $"0mb";

            SetCacheSizeLabel();
            InitializeLanguages();

            // Set last so that CulturesAvailable, which raises no change notification of its own,
            // already exists when the bindings first read it.
            BindingContext = this;
        }

        private void InitializeLanguages()
        {
            CulturesAvailable = new ObservableCollection<CultureAvailableViewModel>();

            // IsSelected is true only when a forced culture exists and its name matches; with no
            // forced culture, neither entry starts selected.
            CulturesAvailable.Add(new CultureAvailableViewModel
            {
                Culture = Contracts.CulturesAvailable.English,
                Flag = "🇬🇧\t",
                LanguageName = "English",
                IsSelected = TranslateEx.TranslateExtension.ForcedCulture != null && TranslateEx.TranslateExtension.ForcedCulture.Name == "en-US",
                CultureName = "en-US"
            });

            CulturesAvailable.Add(new CultureAvailableViewModel
            {
                Culture = Contracts.CulturesAvailable.Russian,
                Flag = "🇷🇺\t",
                LanguageName = "Русский",
                IsSelected = TranslateEx.TranslateExtension.ForcedCulture != null && TranslateEx.TranslateExtension.ForcedCulture.Name == "ru-RU",
                CultureName = "ru-RU"
            });
        }

        /// <summary>
        /// Fire-and-forget: callers continue before the label updates, and the summing and the
        /// property notification both run on the main thread.
        /// </summary>
        async void SetCacheSizeLabel()
        {
            var files = GetFiles();

            await Device.InvokeOnMainThreadAsync(() =>
            {

                var sizeMb = 0.00d;

                foreach(var file in files)
                {
                    FileInfo fi = new FileInfo(file);

                    sizeMb += Convert.ToDouble(fi.Length) / 1000000;
                }

                CacheSize = $"{sizeMb.ToString("F2")}MB";
                // CacheSize is a plain auto-property, so the binding refreshes only because of
                // this explicit notification.
                OnPropertyChanged(nameof(CacheSize));
            });
        }

        IEnumerable<string> GetFiles()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

            // Only the top level of the documents folder is searched, and only files ending in
            // .ogg or .mp3 count as cache.
            List<string> files = new List<string>(Directory.GetFiles(path, "*.ogg"));
            files.AddRange(Directory.GetFiles(path, "*.mp3"));

            return files;
        }

        async void ClearCache_Clicked(object sender, EventArgs e)
        {
            var files = GetFiles();

            // With no cached files, the user gets an information alert and no confirmation prompt.
            if(!files.Any())
            {
                await DisplayAlert(TextToSpeechApp.Resources.Resource.ClearCache, TextToSpeechApp.Resources.Resource.NothingToClearYet, TextToSpeechApp.Resources.Resource.Ok);

                return;
            }

            StringBuilder stringBuilder = new StringBuilder();

            foreach (var file in files)
            {
                stringBuilder.AppendLine(file);
            }

            // The confirmation message starts with the number of files that will be removed.
            var clearCache = await DisplayAlert(TextToSpeechApp.Resources.Resource.ClearCache, $"{files.Count()} {TextToSpeechApp.Resources.Resource.GoingToClearCache}", TextToSpeechApp.Resources.Resource.Ok, TextToSpeechApp.Resources.Resource.Cancel);

            if (!clearCache)
            {
                return;
            }

            // Deletes exactly the files found before the prompt, then recomputes the label from a
            // fresh scan.
            foreach (var f in files)
            {
                File.Delete(f);
            }

            SetCacheSizeLabel();
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
           
        }

        async void Button_Clicked(object sender, EventArgs e)
        {
            var result = await DisplayActionSheet("Сменить тему", "Отмена", null, new string[]
            {
                "Светлая",
                "Тёмная"
            });

            // Any result that matches neither theme option, including the cancel text, leaves the
            // theme unchanged.
            if(string.IsNullOrWhiteSpace(result))
            {
                return;
            }

            if (result == "Светлая")
            {
                ThemeManager.ChangeTheme(ThemeManager.Themes.Light);
            }

            if (result == "Тёмная")
            {
                ThemeManager.ChangeTheme(ThemeManager.Themes.Dark);
            }
        }

        async void ListView_ItemSelected_1(object sender, SelectedItemChangedEventArgs e)
        {
            var culture = (CultureAvailableViewModel)e.SelectedItem;

            if (culture == null)
            {
                return;
            }

            // Picking the language that is already forced does nothing, so no restart prompt
            // appears.
            if (TranslateEx.TranslateExtension.ForcedCulture != null && TranslateEx.TranslateExtension.ForcedCulture.Name == culture.CultureName)
            {
                return;
            }

            TranslateEx.TranslateExtension.ForceCulture(culture.Culture);

            // After forcing the culture, Android calls the native service's OnThemeChanged with
            // the Blue theme, while iOS shows a restart notice instead.
            if (Device.RuntimePlatform == Device.Android)
            {
                DependencyService.Get<INativeServices>().OnThemeChanged(ThemeManager.Themes.Blue);
            }

            if (Device.RuntimePlatform == Device.iOS)
            {
                await DisplayAlert(TextToSpeechApp.Resources.Resource.Settings, TextToSpeechApp.Resources.Resource.PleaseRestart, TextToSpeechApp.Resources.Resource.Ok);
            }

            CulturesAvailableListView.SelectedItem = null;
        }

        async void DeleteAccountClicked(object sender, EventArgs e)
        {
            var action = await DisplayAlert("Account deletion",
                "You are going to delete your account. Please, confirm",
                TextToSpeechApp.Resources.Resource.Ok,
                TextToSpeechApp.Resources.Resource.Cancel);

            if (!action)
            {
                return;
            }

            // An empty, whitespace-only or cancelled reason ends the flow without calling
            // DeleteAccount.
            var reason = await DisplayPromptAsync("Account deletion",
                "If you're sure then please write a reason of your decision. JalsaRia will delete your account in a few days.",
                TextToSpeechApp.Resources.Resource.Ok,
                TextToSpeechApp.Resources.Resource.Cancel,
                "Please write a reason here");

            if (string.IsNullOrWhiteSpace(reason))
            {
                return;
            }

            var error = await Client.DeleteAccount(reason);

            // DeleteAccount returns a string. Only a non-empty value is shown to the user,
            // followed by a logout; an empty result leaves the page as it is.
            if(!string.IsNullOrWhiteSpace(error))
            {
                await DisplayAlert("Account deletion", error, TextToSpeechApp.Resources.Resource.Ok);

                AppShared.LogOut(Client);
            }
        }
    }
}
