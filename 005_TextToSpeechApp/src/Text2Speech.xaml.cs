/*
 * Runs the text-to-speech page: the user types text, picks a voice, emotion and speed, and sends a
 * render request. The render button works in two steps: the first press validates the input and
 * relabels the button, and the second press sends the request. A change to the text after that
 * first press resets the button to its first step. Speed, text and language are saved as JSON to a
 * settings file on text edits, voice refresh and disappearing, and are read back once at
 * construction. The current voice comes from the shared VoiceOption list, and a rewarded-video ad
 * button is shown or hidden from the ad plugin's events.
 */
using Contracts;
using Dto;
using MarcTron.Plugin;
using MarcTron.Plugin.CustomEventArgs;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Pages;
using Utils;
using ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace TextToSpeechApp
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Text2Speech : ContentPage
    {
        #region Private Properties

        /// <summary>
        /// Render-button step: NotReady means the next press validates the input, and Ready means
        /// the next press sends the request.
        /// </summary>
        private PrepareState State { get; set; } = PrepareState.NotReady;

        public ObservableCollection<VoiceViewModel> Voices { get; set; }
        public ObservableCollection<EmotionViewModel> Emotions { get; set; }
        public ObservableCollection<LanguageViewModel> Languages { get; set; }

        /// <summary>
        /// Supplies the token and id that the render request, the audio-list request and the ad
        /// report send with them.
        /// </summary>
        public XamarinUser Client { get; set; }

        private bool _isConfirmed { get; set; }

        #endregion

        #region Public Properties

        public Command InfoCommand { get; set; }
        public Command ClearTextCommand { get; set; }
        public VoiceOption SelectedVoice { get; set; }

        #endregion
        #region Constructors
        /// <summary>
        /// Builds only the XAML controls, so the collections and commands stay null.
        /// </summary>
        public Text2Speech()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the collections exist before InitializeEmotions fills Emotions. The
        /// commands are assigned before BindingContext is set, because these plain properties raise
        /// no change notification and bindings read them only once. TryRestore runs after the
        /// controls and Client are ready, because it writes into them.
        /// </summary>
        public Text2Speech(XamarinUser client)
        {
            InitializeComponent();
            Voices = new ObservableCollection<VoiceViewModel>();
            Emotions = new ObservableCollection<EmotionViewModel>();
            Languages = new ObservableCollection<LanguageViewModel>();
            InitializeEmotions();
            SetSliderDefaults();
            _isConfirmed = false;
            Client = client;
            InfoCommand = new Command(async () =>
            {
                await DisplayAlert(TextToSpeechApp.Resources.Resource.Vocalize, TextToSpeechApp.Resources.Resource.Info, TextToSpeechApp.Resources.Resource.Ok);
            });
            ClearTextCommand = new Command(() =>
            {
                TextInput.Text = string.Empty;
            });
            BindingContext = this;
            TryRestore();
            SetEvents();
        }

        #endregion
        #region Override Methods
        /// <summary>
        /// Runs each time the page returns to view, including after the voice selector page is
        /// popped, so the voice picked there is shown.
        /// </summary>
        protected override void OnAppearing()
        {
            CheckIfVideoLoadedButNotShowingButton();
            UpdateSelectedVoice();
            base.OnAppearing();
        }

        /// <summary>
        /// Reads the voice flagged IsSelected in the static VoiceOption list. When no voice is
        /// flagged, the previous label, settings and SelectedVoice stay as they are.
        /// </summary>
        private void UpdateSelectedVoice()
        {
            VoiceOption selectedVoice = VoiceOption.VoiceList
                .FirstOrDefault(v => v.IsSelected);

            if (selectedVoice == null)
                return;

            PickedVoiceLabel.Text = $"{selectedVoice.Flag} {selectedVoice.VoiceName}";
            SelectedVoice = selectedVoice;

            // Emotions leaves out Undefined, so picker index = enum value - 1: a voice with
            // (Emotion)1 selects index 0.
            EmotionPicker.SelectedIndex = (int)selectedVoice.Emotion - 1;
            // The slider, the emotion picker and the settings frame follow emotion support, while
            // the speed label follows speed support alone.
            SpeedSlider.IsVisible = selectedVoice.IsEmotionSupported;
            EmotionPicker.IsVisible = selectedVoice.IsEmotionSupported;
            SpeedLabel.IsVisible = selectedVoice.IsSpeedSupported;
            SettingsFrame.IsVisible = selectedVoice.IsEmotionSupported;
            SaveChanges();
        }

        protected override void OnDisappearing()
        {
            SaveChanges();
            base.OnDisappearing();
        }

        /// <summary>
        /// Writes the current speed, text and language as JSON and overwrites the previous settings
        /// file.
        /// </summary>
        private void SaveChanges()
        {
            // If the named lock "SaveChanges" can't be taken, this call skips the write and
            // returns.
            if (!UserLockConcurrencyIsNotExtension.Lock("SaveChanges"))
                return;
            try
            {
                // A null editor text is stored as an empty string. Write errors are swallowed, so
                // a failed save only loses these settings.
                File.WriteAllText(GetSettingsFileName(),
                JsonConvert.SerializeObject(new VoiceSettings()
                {
                    SelectedSpeed = SpeedSlider.Value,
                    Text = TextInput.Text == null ? string.Empty : TextInput.Text,
                    Language = VoiceOption.SelectedLanguage
                }));
            }
            catch
            {
            }
            finally
            {
                // Released in finally, so a failed write does not leave later saves locked out.
                UserLockConcurrencyIsNotExtension.Unlock("SaveChanges");
            }

        }

        private string GetSettingsFileName()
        {
            string myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
            // Gives "settings" with no extension inside the platform's documents folder.
            return Path.Combine(myDocumentsPath, $"settings");
        }

        /// <summary>
        /// Any failure, such as no file on the first run, is swallowed and the control defaults
        /// stay.
        /// </summary>
        private void TryRestore()
        {
            try
            {
                var text = File.ReadAllText(GetSettingsFileName());
                var settings = JsonConvert.DeserializeObject<VoiceSettings>(text);
                SpeedSlider.Value = settings.SelectedSpeed;
                TextInput.Text = settings.Text;

                UpdateSelectedVoice();
                // An Undefined stored language falls back to EnglishUS.
                VoiceOption.SelectedLanguage = settings.Language == Language.Undefined ? Language.EnglishUS : settings.Language;
            }
            catch
            {
            }
        }
        #endregion
        #region Slider Logic


        private void InitializeEmotions()
        {
            // Adds every emotion value except Undefined, in the enum's declared order, which the
            // picker-index arithmetic depends on.
            Emotion[] emotions = (Emotion[])Enum.GetValues(typeof(Emotion));
            foreach (Emotion emotion in emotions)
            {
                if (emotion == Emotion.Undefined)
                    continue;
                Emotions.Add(new EmotionViewModel(emotion));
            }
        }

        /// <summary>
        /// Calls the slider handler directly so the speed label has text before the user touches
        /// the slider.
        /// </summary>
        private void SetSliderDefaults()
        {
            SpeedSlider_ValueChanged(null, null);
        }

        /// <summary>
        /// Ignores its arguments and reads SpeedSlider.Value on the main thread.
        /// </summary>
        private void SpeedSlider_ValueChanged(object sender, ValueChangedEventArgs e)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                string descr = string.Empty;
                // Bands: below 0.5 very slow, 0.5 to 0.8 slow, above 0.8 to 1.4 normal, above 1.4
                // to 2.2 fast, above 2.2 very fast. A value of 1.0 shows "Speed 1.0" with
                // "(Normal)" on the next line.
                if (SpeedSlider.Value <= 0.8 && SpeedSlider.Value >= 0.5)
                {
                    descr = TextToSpeechApp.Resources.Resource.Slow;
                }
                else if (SpeedSlider.Value < 0.5)
                {
                    descr = TextToSpeechApp.Resources.Resource.VerySlow;
                }
                else if (SpeedSlider.Value > 0.8 && SpeedSlider.Value <= 1.4)
                {
                    descr = TextToSpeechApp.Resources.Resource.Normal;
                }
                else if (SpeedSlider.Value > 1.4 && SpeedSlider.Value <= 2.2)
                {
                    descr = TextToSpeechApp.Resources.Resource.Fast;
                }
                else if (SpeedSlider.Value > 2.2)
                {
                    descr = TextToSpeechApp.Resources.Resource.VeryFast;

                }
                SpeedLabel.Text = $"{TextToSpeechApp.Resources.Resource.Speed} {SpeedSlider.Value.ToString("0.0")}\n({descr})";
            });
        }
        #endregion

        #region Text Input Logic
        private void Editor_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Editing text that has already been confirmed sends the button back to the validate
            // step, so the changed text is checked again.
            if (State == PrepareState.Ready)
                SetConfirmStateRenderButton();
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                TextLengthLabel.Text = $"{TextToSpeechApp.Resources.Resource.NumberOfCharacters}: {TextInput.Text.Length}";
            });
            // Every keystroke triggers a settings save.
            SaveChanges();
        }

        #endregion

        #region Render Button Logic

        /// <summary>
        /// In the Ready step it sends the request, and in any other step it validates and, on
        /// success, moves to Ready.
        /// </summary>
        private async void RenderButton_Clicked(object sender, EventArgs e)
        {
            if (State == PrepareState.Ready)
            {
                await Device.InvokeOnMainThreadAsync(async () =>
                {
                    try
                    {
                        RenderButton.IsEnabled = false;
                        SendingIndicator.IsVisible = true;
                        SendingIndicator.IsRunning = true;
                        // Maps the Xamarin platform string to the contract enum, and any other
                        // platform becomes Undefined.
                        var platform = Device.RuntimePlatform == "Android" ? Contracts.Platform.Android : (Device.RuntimePlatform == "iOS" ? Contracts.Platform.iOS : Contracts.Platform.Undefined);

                        var result = await RenderRequest.SendRenderRequest(
                            AppShared.BASE_AUDIO_ADDRESS,
                            Client.JwtToken,
                            Client.Id,
                            TextInput.Text,
                            SpeedSlider.Value,
                            SelectedVoice.Voice,
                            SelectedVoice.Emotion,
                            SelectedVoice.Language,
                            SelectedVoice.SpeechProvider,
                            Xamarin.Essentials.AppInfo.VersionString,
                            platform);

                        // The result pairs a file name in Value with a code or message in Key. An
                        // empty Value means no audio was produced, and the Key then says why.
                        if (string.IsNullOrWhiteSpace(result.Value) && result.Key == "NotEnoughCoins")
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.NotEnoughCoinsTitle, TextToSpeechApp.Resources.Resource.NotEnoughCoins, Client, false, true));
                            try
                            {
                                // Only for Russian voices does it also open the account management
                                // page in the browser. Launcher failures are swallowed, and either
                                // way the method returns after the popup, with finally still
                                // resetting the button.
                                if (SelectedVoice.Language == Language.Russian)
                                {
                                    await Xamarin.Essentials.Launcher.OpenAsync($"https://voice-service.example/account/{Client.Id}/manage?channel={Xamarin.Essentials.DeviceInfo.Platform}");
                                }
                                return;
                            }
                            catch
                            {
                                return;
                            }
                        }


                        if (string.IsNullOrWhiteSpace(result.Value) && result.Key == "AppOutdated")
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.AppOutdatedTitle, TextToSpeechApp.Resources.Resource.AppOutdated, Client, true, false));
                            return;
                        }

                        // Any other empty result shows Key as the message, and null is turned into
                        // an empty string.
                        if (string.IsNullOrWhiteSpace(result.Value))
                        {
                            await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.TitleOfResultAlert, result.Key ?? "", Client, false, false));
                        }

                        // On success it refreshes the coin balance and may ask for a rating. It
                        // then hands the file name to the parent tabbed page and switches to its
                        // second tab. This relies on Parent being a TTSTabbedPage.
                        if (!string.IsNullOrWhiteSpace(result.Value))
                        {
                            await Client.UpdateBalance();
                            await CheckIfWeCanAskUserToRateUs();
                            var tabbedPage = Parent as TTSTabbedPage;
                            Taptic.SendHapticClick(1);
                            tabbedPage.TabbedSharedFileName = result.Value;
                            tabbedPage.CurrentPage = tabbedPage.Children[1];
                        }
                    }
                    catch (Exception)
                    {
                        // Any exception from the request or the result handling is reported as a
                        // generic unavailable error.
                        await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(TextToSpeechApp.Resources.Resource.Error, TextToSpeechApp.Resources.Resource.ErrorUnavailable, Client, false, false));
                    }
                    finally
                    {
                        RenderButton.IsEnabled = true;
                        SendingIndicator.IsVisible = false;
                        SendingIndicator.IsRunning = false;
                        // Whatever the outcome, the button goes back to the validate step, so each
                        // send needs a new confirmation.
                        SetConfirmStateRenderButton();
                    }
                });
            }
            else
            {
                if (!await ValidateIfAllFieldsAreFilled())
                    return;
                if (State == PrepareState.NotReady)
                {
                    SetVocalizeStateRenderButton();
                }
            }
        }

        /// <summary>
        /// Asks for a rating at most once per install, and any failure is silently ignored.
        /// </summary>
        private async Task CheckIfWeCanAskUserToRateUs()
        {
            try
            {
                var myDocumentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);
                // A marker file named AleradyPrompted records that the prompt was already shown.
                var pathWithFileName = Path.Combine(myDocumentsPath, $"AleradyPrompted");
                if (File.Exists(pathWithFileName))
                    return;
                var result = await AudioListRequest.RequestAudioList(
                AppShared.BASE_AUDIO_ADDRESS,
                Client.JwtToken,
                Client.Id,
                10);

                // The prompt happens only when the audio list returned for this user holds more
                // than one entry. The marker is written before prompting, so a dismissed prompt
                // still counts.
                if(result.Count() > 1)
                {
                    File.WriteAllText(pathWithFileName, "prompted");
                    if (Device.RuntimePlatform == Device.iOS)
                    {
                        if(Plugin.StoreReview.CrossStoreReview.IsSupported)
                            await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
                    }
                    // On Android the native review dialog is used when it is supported. Otherwise
                    // an action sheet is shown, and only the RateNow choice opens the store
                    // listing.
                    if (Device.RuntimePlatform == Device.Android)
                    {
                        if (Plugin.StoreReview.CrossStoreReview.IsSupported)
                        {
                            await Plugin.StoreReview.CrossStoreReview.Current.RequestReview(false);
                            return;
                        }
                        var actionSheetResult = await DisplayActionSheet(TextToSpeechApp.Resources.Resource.RateUsText, TextToSpeechApp.Resources.Resource.Cancel, null, TextToSpeechApp.Resources.Resource.RateNow);
                        if (string.IsNullOrWhiteSpace(actionSheetResult))
                            return;
                        if (actionSheetResult == TextToSpeechApp.Resources.Resource.RateNow)
                            if (await Xamarin.Essentials.Launcher.CanOpenAsync(new Uri("https://play.google.com/store/apps/details?id=YOUR_APP_ID")))
                                await Xamarin.Essentials.Launcher.OpenAsync(new Uri("https://play.google.com/store/apps/details?id=YOUR_APP_ID"));

                        return;
                    }
                }
            }
            catch { }
        }

        /// <summary>
        /// Moves to the send step and relabels the button Vocalize.
        /// </summary>
        private async void SetVocalizeStateRenderButton()
        {
            State = PrepareState.Ready;
            RenderButton.Text = TextToSpeechApp.Resources.Resource.Vocalize;
        }
        /// <summary>
        /// Returns to the validate step and relabels the button Confirm.
        /// </summary>
        private async void SetConfirmStateRenderButton()
        {
            State = PrepareState.NotReady;
            RenderButton.Text = TextToSpeechApp.Resources.Resource.Confirm;
        }

        /// <summary>
        /// Checks run in order and stop at the first failure. With no token it returns false with
        /// no feedback. With no voice it opens the voice selector.
        /// </summary>
        private async Task<bool> ValidateIfAllFieldsAreFilled()
        {
            if (string.IsNullOrWhiteSpace(Client.JwtToken))
                return false;
            if (SelectedVoice == null)
            {
                TapGestureRecognizer_Tapped(null, null);
                return false;
            }
            if (TextInput.Text == null || string.IsNullOrWhiteSpace(TextInput.Text))
            {
                TextInput.Focus();
                return false;
            }
            else if (TextInput.Text.Count(ch => char.IsLetterOrDigit(ch)) == 0)
            {
                TextInput.Focus();
                return false;
            }

            // The trimmed text is written back into the editor, so the request sends what the user
            // sees.
            TextInput.Text = TextInput.Text.Trim();


            if (await ContainsInapproriateChars())
            {
                TextInput.Focus();
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only to block the send. For a non-Russian voice that has Cyrillic letters,
        /// the user gets a list of them, and Cancel blocks while ContinueVocalizing lets the text
        /// through.
        /// </summary>
        private async Task<bool> ContainsInapproriateChars()
        {
            if (SelectedVoice.Language != Language.Russian)
            {
                // The array is sized to the text length, and each Cyrillic match is a single
                // character, so every match fits.
                Match[] matches = new Match[TextInput.Text.Length];
                string pattern = @"\p{IsCyrillic}";
                Regex.Matches(TextInput.Text, pattern).CopyTo(matches, 0);
                if (matches.All(m => m == null))
                    return false;
                else
                {
                    // For "Hi мир" this lists "м, и, р".
                    var result = string.Join(", ", matches.Where(s => s != null).Select(s => s.Value).ToArray());
                    if (!await DisplayAlert(TextToSpeechApp.Resources.Resource.InappropriateTitle, TextToSpeechApp.Resources.Resource.InappropriateEnglishDisc + "\n" + result, TextToSpeechApp.Resources.Resource.ContinueVocalizing, TextToSpeechApp.Resources.Resource.Cancel))
                        return true;
                }
            }
            return false;
        }

        #endregion

        #region Pickers Logic

        /// <summary>
        /// Clears the placeholder while the editor has focus and also rechecks whether the ad
        /// button should appear.
        /// </summary>
        private async void TextInput_Focused(object sender, FocusEventArgs e)
        {
            CheckIfVideoLoadedButNotShowingButton();
            await Device.InvokeOnMainThreadAsync(() =>
            {
                TextInput.Placeholder = String.Empty;
            });
        }

        private async void TextInput_Unfocused(object sender, FocusEventArgs e)
        {
            CheckIfVideoLoadedButNotShowingButton();
            await Device.InvokeOnMainThreadAsync(() =>
            {
                TextInput.Placeholder = TextToSpeechApp.Resources.Resource.YourText;
            });
        }


        /// <summary>
        /// Also called from validation with null arguments to push the voice selector when no voice
        /// is chosen.
        /// </summary>
        private async void TapGestureRecognizer_Tapped(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new VoiceSelectorPage());
        }

        /// <summary>
        /// Stores the picked emotion on the selected voice, using the value = index + 1 mapping,
        /// then announces the list change. Voices without emotion support are left unchanged, and
        /// errors are swallowed.
        /// </summary>
        private void EmotionPicker_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                VoiceOption selectedVoice = VoiceOption.VoiceList
               .FirstOrDefault(v => v.IsSelected);
                if (selectedVoice == null || !selectedVoice.IsEmotionSupported)
                    return;
                selectedVoice.Emotion = (Emotion)(EmotionPicker.SelectedIndex + 1);
                VoiceOption.VoiceListChanged();
            }
            catch
            {

            }
        }



        #endregion
        #region Voices Option Logic

        private async void LearnMoreAboutVoiceClicked(object sender, EventArgs e)
        {
            await DisplayAlert(TextToSpeechApp.Resources.Resource.Settings, TextToSpeechApp.Resources.Resource.VoiceMoreInfo, TextToSpeechApp.Resources.Resource.Ok);
        }


        private void TTSBanner_AdsLoaded(object sender, EventArgs e)
        {

        }
        #endregion

        #region Ads Logic

        /// <summary>
        /// The button appears only when a rewarded video is loaded, the button is hidden and the
        /// static user id is set.
        /// </summary>
        private void CheckIfVideoLoadedButNotShowingButton()
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                if (CrossMTAdmob.Current.IsRewardedVideoLoaded() && !CoinsForWatchingButton.Visible && !string.IsNullOrWhiteSpace(XamarinUser.IdStatic))
                {
                    CoinsForWatchingButton.Visible = true;
                }
            });
        }
        /// <summary>
        /// Subscribes this page to four rewarded-video events on the shared ad plugin instance. It
        /// is called once from the client constructor.
        /// </summary>
        public void SetEvents()
        {
            CrossMTAdmob.Current.OnRewardedVideoAdLoaded += Current_OnRewardedVideoAdLoaded;
            CrossMTAdmob.Current.OnRewardedVideoAdFailedToLoad += Current_OnRewardedVideoAdFailedToLoad;
            CrossMTAdmob.Current.OnRewardedVideoAdCompleted += Current_OnRewardedVideoAdCompleted;
            CrossMTAdmob.Current.OnRewardedVideoAdClosed += Current_OnRewardedVideoAdClosed;
        }

        private void Current_OnRewardedVideoAdClosed(object sender, EventArgs e)
        {
            CheckIfVideoLoadedButNotShowingButton();
        }

        /// <summary>
        /// Does nothing without a user id. On iOS it sends a report with the current UTC time and a
        /// fresh GUID signature through the IReportSender dependency service. It then hides the
        /// button and rechecks whether another video is ready.
        /// </summary>
        private async void Current_OnRewardedVideoAdCompleted(object sender, EventArgs e)
        {
            if (string.IsNullOrWhiteSpace(Client.Id))
                return;
            Taptic.SendHapticClick(1);
            if (Device.RuntimePlatform == Device.iOS)
            {
                ReportDto report = new ReportDto()
                {
                    DateCreated = DateTimeOffset.UtcNow,
                    Signature = Guid.NewGuid().ToString()
                };
                await DependencyService.Get<IReportSender>().SendReport(report, Client.JwtToken, AppShared.BASE_USERAPI_ADDRESS, Client.Id);
            }

            CoinsForWatchingButton.Visible = false;
            CheckIfVideoLoadedButNotShowingButton();
        }

        private void Current_OnRewardedVideoAdFailedToLoad(object sender, MTEventArgs e)
        {

        }

        /// <summary>
        /// Shows the button as soon as a video loads, without the user-id check used elsewhere.
        /// </summary>
        private void Current_OnRewardedVideoAdLoaded(object sender, EventArgs e)
        {
            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
            {
                CoinsForWatchingButton.Visible = true;
            });
        }

        /// <summary>
        /// After the user confirms, the button is hidden before the video is shown. If no video is
        /// loaded, an alert is shown and it returns. An exception from the load check is swallowed,
        /// and the video is then shown anyway.
        /// </summary>
        private async void WatchAddButton_Clicked(object sender, EventArgs e)
        {
            if (!await DisplayAlert(TextToSpeechApp.Resources.Resource.RewardedAdTitle, TextToSpeechApp.Resources.Resource.RewardedAdDisc, TextToSpeechApp.Resources.Resource.Ok, TextToSpeechApp.Resources.Resource.Cancel))
                return;
            CoinsForWatchingButton.Visible = false;
            try
            {
                if (!CrossMTAdmob.Current.IsRewardedVideoLoaded())
                {
                    await DisplayAlert(TextToSpeechApp.Resources.Resource.RewardedAdIsNotAvailableTitle, TextToSpeechApp.Resources.Resource.RewardedAdIsNotAvailableDisc, TextToSpeechApp.Resources.Resource.Ok);
                    return;
                }
            }
            catch { }
            CrossMTAdmob.Current.ShowRewardedVideo();
        }
        #endregion
    }
}
