/*
 * Shows the signed-in user's rendered audio records as a pull-to-refresh list, fetched from the
 * audio service with the client's token and id. The page is its own binding context, so its
 * properties feed the XAML. InitializeAudios is the single reload path: the refresh command, the
 * count picker and an emptied list after a deletion all call it. Each load turns AudioDto records
 * into AudioViewModel rows and brackets the work with ListRefreshingIsStarted and
 * ListRefreshingIsEnded. Deleting a row and opening a row for playback both go by the record's
 * FileName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Utils;
using Contracts;
using Dto;
using MvvmHelpers;
using Plugin.StoreReview;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Resources;
using Xamarin.Essentials;
using Xamarin.Forms;
using ViewModels;
using Xamarin.Forms.Xaml;
using Device = Xamarin.Forms.Device;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MyAudio : ContentPage
    {
        public ObservableRangeCollection<AudioViewModel> Audios { get; set; }
        private XamarinUser Client { get; set; }
        public string PlayPauseImageSource { get; set; }
        public Command Refreshcommand { get; set; }

        public MyAudio(XamarinUser client)
        {
            InitializeComponent();
            Audios = new ObservableRangeCollection<AudioViewModel>();
            Client = client;
            // Pull-to-refresh runs the same full reload as changing the count picker.
            Refreshcommand = new Command(() => { InitializeAudios(); });
            BindingContext = this;
            FormatPicker.SelectedIndex = 1;
            CountToLoadPicker.SelectedIndex = 0;
        }

        /// <summary>
        /// On Android both ogg and mp3 are offered; on any other platform only mp3 is.
        /// </summary>
        public string[] Formats { get; set; } = Device.RuntimePlatform == "Android"
            ? new[] { "ogg", "mp3" }
            : new[] { "mp3" };
        /// <summary>
        /// The leading number of each entry is later parsed as the request size, so every entry
        /// must start with an integer followed by a space.
        /// </summary>
        public string[] CountsOfFliesToShow { get; set; } = { $"10 {Resource.Last}", $"20 {Resource.Last}", $"50 {Resource.Last}", $"100 {Resource.Last}", };

        async void InitializeAudios()
        {
            // The old rows are cleared and the count picker is locked before fetching, so a second
            // load cannot start from the picker mid-request.
            Audios.Clear(); CountToLoadPicker.IsEnabled = false;
            ListRefreshingIsStarted();
            List<AudioDto> listOfAudios = new List<AudioDto>();
            try
            {
                // The count comes from the picker text, e.g. "20 Last" split on spaces gives "20",
                // which is passed to the request as 20.
                listOfAudios.AddRange(await AudioListRequest.RequestAudioList(AppShared.BASE_AUDIO_ADDRESS, Client.JwtToken,
                        Client.Id, Convert.ToInt32(CountsOfFliesToShow[CountToLoadPicker.SelectedIndex].Split(' ').First())));
            }
            catch (Exception e)
            {
                // A failed request is reported after a pause, then processing goes on with an
                // empty list, which also leads to the no-content popup below.
                await Task.Delay(1500);
                await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client));
            }
            try
            {
                try
                {
                    List<AudioViewModel> audioViewModels = new List<AudioViewModel>();
                    foreach (AudioDto audio in listOfAudios)
                    {
                        // If no VoiceOption matches both voice and language, Flag and VoiceName
                        // are null, so the Voice text is just a single space.
                        VoiceOption voiceOption = VoiceOption.VoiceList.FirstOrDefault(v =>
                            v.Voice == audio.Voice && v.Language == audio.Language);

                        audioViewModels.Add(new AudioViewModel()
                        {
                            Emotion = Enums2Names.EmotionToName(audio.Emotion),
                            LinkToMp3 = AppShared.BASE_AUDIO_ADDRESS + audio.Mp3Link,
                            LinkToOgg = AppShared.BASE_AUDIO_ADDRESS + audio.OggLink,
                            Status = Enums2Names.StatusToName(audio.RenderStatus),
                            PreviewText = audio.PreviewText,
                            Voice = voiceOption?.Flag + " " + voiceOption?.VoiceName,
                            ColorStatus = Enums2Names.StatusToColor(audio.RenderStatus),
                            FileName = audio.FileName,

                            StatusAwesomeIcon =
                                audio.RenderStatus == RenderStatus.Completed
                                    ? "\uF058"
                                    : audio.RenderStatus == RenderStatus.Pending
                                        ? "\uF017"
                                        : audio.RenderStatus == RenderStatus.Failed
                                            ? "\uF5B4"
                                            : "\uF059"
                        });
                    }
                    // Rows are added in one range call rather than one by one.
                    Audios.AddRange(audioViewModels);
                    if (Audios.Count == 0)
                    {
                        await Task.Delay(1000);
                        await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.MyRecords, Resource.NoContent, Client));
                    }
                }
                catch (Exception e)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client));
                }
            }
            finally
            {
                // Runs whether mapping succeeds or fails, so the list never stays in its
                // refreshing state and the picker is re-enabled.
                ListRefreshingIsEnded();
            }
        }

        void ListRefreshingIsEnded()
        {
            // The list and picker changes are marshalled to the UI thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                AudioListView.IsRefreshing.ToString();
                CountToLoadPicker.IsEnabled = true;
                AudioListView.IsRefreshing = false;
                AudioListView.IsPullToRefreshEnabled = true;
            });
        }

        void ListRefreshingIsStarted()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // Pull-to-refresh is turned off while loading and turned back on only in
                // ListRefreshingIsEnded.
                AudioListView.IsPullToRefreshEnabled = false;
                AudioListView.IsRefreshing = true;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        private void CountToLoadPicker_OnSelectedIndexChanged(object sender, EventArgs e)
        {
            InitializeAudios();
        }

        private async void Button_Clicked(object? sender, EventArgs e)
        {
            if (sender is Button button)
            {
                try
                {
                    // The button's CommandParameter carries the record's file name, which is used
                    // both for the server deletion and to find the row to remove.
                    bool deletionRes = await DeleteRenderRequest.DelereRender(AppShared.BASE_AUDIO_ADDRESS, Client.JwtToken,
                        Client.Id, button.CommandParameter.ToString());
                    if (!deletionRes)
                    {
                        // If the server reports failure, the row stays and no error is shown.
                        return;
                    }
                    else
                    {
                        if (deletionRes)
                        {
                            Audios.Remove(Audios.FirstOrDefault(a => a.FileName == button.CommandParameter.ToString()));
                        }
                    }
                    // Removing the last visible row triggers a reload, which fetches more records
                    // or shows the no-content popup.
                    if (!Audios.Any()) { InitializeAudios(); }
                }
                catch
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client));
                }
            }
        }

        private async void AudioListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            AudioViewModel? selection = (AudioViewModel)e.SelectedItem;
            // Clearing SelectedItem in the finally block raises this event again with a null item,
            // which this check ignores.
            if (selection == null) { return; }
            try
            {
                // Only the "ogg" and "mp3" formats open the playback page; any other selection
                // does nothing.
                if ((string)FormatPicker.SelectedItem == "ogg")
                {
                    await Navigation.PushAsync(new SelectedAudio(Client, selection.FileName, (string)FormatPicker.SelectedItem));
                }
                else if ((string)FormatPicker.SelectedItem == "mp3")
                {
                    await Navigation.PushAsync(new SelectedAudio(Client, selection.FileName, (string)FormatPicker.SelectedItem));
                }
            }
            finally
            {
                // Clearing the selection lets the same row be tapped again later.
                AudioListView.SelectedItem = null;
            }
        }
    }
}
