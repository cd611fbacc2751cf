/*
 * Shows the voices for the currently selected language and lets the user pick one, using the
 * static VoiceOption list and selection as shared state. OnAppearing refreshes the header and list
 * each time the page shows, so a language chosen on the pushed language page is reflected after
 * returning. Picking a voice moves the IsSelected flag, raises VoiceListChanged and pops back.
 */
using Contracts;
using MvvmHelpers;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using TextToSpeechApp;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VoiceSelectorPage : ContentPage
    {
        public ObservableRangeCollection<VoiceOption> VoiceOptions { get; set; }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Expects at least one voice in VoiceList with the selected language, since its Flag
            // is read from the first match.
            PickedLanguageLabel.Text = VoiceOption.VoiceList.FirstOrDefault(v => v.Language == VoiceOption.SelectedLanguage).Flag
                + "\t" + VoiceOption.SelectedLanguage.ToString();
            FillVoices();
        }

        public VoiceSelectorPage()
        {
            InitializeComponent();
            VoiceOptions = new ObservableRangeCollection<VoiceOption>();
            BindingContext = this;
        }

        private void FillVoices()
        {
            VoiceOptions.Clear();
            // Voices whose provider is Undefined are left out, the same filter the language
            // summary uses for its counts.
            VoiceOptions.AddRange(
                VoiceOption.VoiceList.Where(v => v.Language == VoiceOption.SelectedLanguage && v.SpeechProvider != SpeechProvider.Undefined),
                NotifyCollectionChangedAction.Add);
        }

        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            // Languages with more usable voices come first, e.g. one with 5 voices before one with
            // 3; ties are ordered by language, and a null LanguageCode becomes an empty string.
            var languages = VoiceOption.VoiceList
                .Where(voice => voice.SpeechProvider != SpeechProvider.Undefined)
                .GroupBy(voice => voice.Language)
                .OrderByDescending(gr => gr.Count())
                .ThenBy(gr => gr.First().Language)
                .Select(gr => new
                {
                    Flag = gr.First().Flag + "\t",
                    Lang = $"{gr.Key}\t",
                    Count = $"{gr.Count()}\t",
                    Iso = gr.First().LanguageCode ?? ""
                });

            var items = new ObservableCollection<object>();
            foreach (var language in languages)
            {
                items.Add(new { language.Lang, language.Count, language.Iso, language.Flag });
            }

            await Navigation.PushAsync(new LanguageSelectorPage(items));
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var selectedVoice = e.SelectedItem as VoiceOption;
            if (selectedVoice == null)
                return;

            // Clearing the previous flag first keeps at most one voice marked as selected.
            var previous = VoiceOption.VoiceList.FirstOrDefault(v => v.IsSelected);
            if (previous != null)
                previous.IsSelected = false;

            VoiceOption.VoiceList.First(v => v.VoiceName == selectedVoice.VoiceName && v.LanguageCode == selectedVoice.LanguageCode).IsSelected = true;
            // Clearing the selection raises ItemSelected again with null, which the null check
            // above ignores; it also lets the same row be picked again later.
            VoiceListView.SelectedItem = null;
            VoiceOption.VoiceListChanged.Invoke();
            await Navigation.PopAsync();
        }
    }
}
