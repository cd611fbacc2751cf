/*
 * Shows one rendered text-to-speech audio and lets the user play it, seek in it, copy its text or
 * link, and share or save it as mp3 or ogg. LoadInfo asks the server for the audio's details and
 * keeps retrying while the render is pending or the request fails. Once the render is ready, it
 * fills the view model and starts InitializeMediaFile, which downloads the file into the documents
 * folder and opens a Player on it. AppShared.DownloadClients maps each local path to its running
 * WebClient, so that this page and other callers wait for a download in progress rather than start
 * a second one. DurationSlider first shows download progress from 0 to 100 and is then reused as
 * the playback position in seconds.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Contracts;

using Dto;

using TextToSpeechApp.Controls;
using TextToSpeechApp.Dependencies;
using TextToSpeechApp.Resources;

using Share = Xamarin.Essentials.Share;

namespace TextToSpeechApp.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectedAudio : ContentPage
    {
        /// <summary>
        /// Replaced by a new instance once the details arrive, so each change is announced with
        /// OnPropertyChanged, because this auto-property raises no notification by itself.
        /// </summary>
        public global::ViewModels.AudioViewModel AudioViewModel { get; set; }
        /// <summary>
        /// Its JwtToken and Id are sent with the details request, and it is passed on to the
        /// MyAudio page and to error popups.
        /// </summary>
        public XamarinUser Client { get; set; }

        public string FileName { get; set; }
        public string Extension { get; set; }

        Label _playPauseLabel { get; set; }

        /// <summary>
        /// Bound from the page's XAML through BindingContext; it deletes the local file and loads
        /// everything again.
        /// </summary>
        public Command RedownloadFile { get; set; }
        public Command MyAudiosCommand { get; set; }

        /// <summary>
        /// Stays null until a media file has loaded; after that it holds the link for the page's
        /// own Extension and is offered as a choice when copying.
        /// </summary>
        public string Link { get; set; }

        public Player iOSPlayer { get; set; }

        /// <summary>
        /// Loads nothing, because FileName is never set and LoadInfo is not called.
        /// </summary>
        public SelectedAudio()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
        }

        /// <summary>
        /// Entry point for a known audio; the view model made here is only a placeholder until
        /// LoadInfo replaces it with the server's data.
        /// </summary>
        public SelectedAudio(XamarinUser client, string fileName, string extension)
        {
            InitializeComponent();
            SetDurationLabelText(Resource.Downloading);

            AudioViewModel = new global::ViewModels.AudioViewModel();

            Client = client;
            FileName = fileName;
            Extension = extension;

            PlayPauseImageButton.Text = "\uf144"; //Play
            RedownloadFile = new Command(() => Redownload());

            MyAudiosCommand = new Command(
            () => Navigation.PushAsync(new MyAudio(client))
           );

            // The page binds to itself, so the XAML reads AudioViewModel, Link and the commands
            // straight from these properties.
            this.BindingContext = this;

            LoadInfo();
        }

        /// <summary>
        /// Deleting the file makes the File.Exists check in InitializeMediaFile fail, which forces
        /// a fresh download once LoadInfo finds the render ready.
        /// </summary>
        public void Redownload()
        {
            DisableShareCopyButtons();
            // The path comes from the current view model's FileName, so the file deleted is the
            // one named by the last details loaded.
            System.IO.File.Delete(GetPathWithFileName(Extension));
            LoadInfo();
        }

        /// <summary>
        /// These UI helpers queue work on the main thread without awaiting it, so they can be
        /// called from background continuations.
        /// </summary>
        void TurnOnLoadingIndicator() => Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
        {
            LoadingIndicator.IsVisible = true;
            LoadingIndicator.IsRunning = true;
        });

        void TurnOffLoadingIndicator() => Xamarin.Forms.Device.InvokeOnMainThreadAsync(() =>
        {
            LoadingIndicator.IsRunning = false;
            LoadingIndicator.IsVisible = false;

            // Resets the button to its play state after each load, because a new player starts
            // paused.
            PlayPauseImageButton.Text = "\uf144"; //Play
        });

        void SetDurationLabelText(string text) => Device.InvokeOnMainThreadAsync(() => DurationLabel.Text = text);

        /// <summary>
        /// Puts the page into its downloading state: the slider range 0 to 100 matches
        /// DownloadProgressChangedEventArgs.ProgressPercentage, and the text and voice are cleared
        /// so stale details don't show while reloading.
        /// </summary>
        public void DisableShareCopyButtons()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                DurationSlider.Maximum = 100;

                PlayPauseImageButton.Text = "\uf144"; //Play
                NotSupportedMassageLabel.IsVisible = false;

                CopyTextButton.IsEnabled = false;
                ShareFileButton.IsEnabled = false;
                PlayPauseImageButton.IsEnabled = false;
                DurationSlider.IsEnabled = false;

                AudioViewModel.Text = string.Empty;
                AudioViewModel.Voice = string.Empty;

                OnPropertyChanged(nameof(AudioViewModel));
            });
        }

        void EnableShareCopyButtons()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                CopyTextButton.IsEnabled = true;
                ShareFileButton.IsEnabled = true;
                PlayPauseImageButton.IsEnabled = true;
                DurationSlider.IsEnabled = true;
            });
        }

        /// <summary>
        /// A duration of zero leaves the earlier maximum in place.
        /// </summary>
        void SetSliderMaximum(double max) => Device.BeginInvokeOnMainThread(() =>
        {
            if (max == 0)
                return;

            DurationSlider.Maximum = max;
        });

        /// <summary>
        /// The file name comes from AudioViewModel.FileName, so this path is only meaningful after
        /// LoadInfo has stored the server's details.
        /// </summary>
        string GetPathWithFileName(string ext) => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AudioViewModel.FileName + "." + ext);

        /// <summary>
        /// Being async void, it runs unawaited from LoadInfo, and any failure is handled inside by
        /// a delayed retry of the whole load.
        /// </summary>
        async void InitializeMediaFile()
        {
            try
            {
                TurnOnLoadingIndicator();

                var path = GetPathWithFileName(Extension);

                // When another download of the same path is running, the page hooks that client's
                // events so its progress shows on the slider here too.
                if (AppShared.DownloadClients.TryGetValue(path, out WebClient value))
                {
                    value.DownloadProgressChanged += Client_DownloadProgressChanged;
                    value.DownloadFileCompleted += Client_DownloadFileCompleted;

                    SetDurationLabelText(Resource.Downloading);
                }

                // Polls every 500 ms until the other download removes its entry, then checks
                // whether that download left a file.
                while (AppShared.DownloadClients.ContainsKey(path))
                    await Task.Delay(TimeSpan.FromMilliseconds(500));

                if (!File.Exists(path))
                {
                    try
                    {
                        using (var client = new WebClient())
                        {
                            // Registers this client so other callers for the same path wait on it;
                            // the finally below frees the path even when the download throws.
                            AppShared.DownloadClients.TryAdd(path, client);

                            client.DownloadProgressChanged += Client_DownloadProgressChanged;
                            client.DownloadFileCompleted += Client_DownloadFileCompleted;

                            SetDurationLabelText(Resource.Downloading);
                            await client.DownloadFileTaskAsync(new Uri(GetProperLink(Extension)), path);
                        }
                    }
                    finally { AppShared.DownloadClients.TryRemove(path, out WebClient value2); }
                }

                // Closes any earlier player before replacing it, so only one player is open for
                // the page.
                iOSPlayer?.Close();
                iOSPlayer = new Player();
                iOSPlayer.InitializeAudio(path);

                var duration = iOSPlayer.GetDuration();

                // For example, a duration of 83.5 seconds shows as 00:01:23, and the slider
                // maximum becomes 83.5.
                SetDurationLabelText(duration.ToString(@"hh\:mm\:ss"));
                SetSliderMaximum(duration.TotalSeconds);

                iOSPlayer.FinishedPlaying += IOSPlayer_FinishedPlaying;
                iOSPlayer.PositionChanged += IOSPlayer_PositionChanged;

                EnableShareCopyButtons();
                // Set only after the player opens, so the copy menu offers a link only for audio
                // that has loaded.
                Link = GetProperLink(Extension);

                OnPropertyChanged(nameof(Link));
            }
            catch
            {
                // After the error has shown for five seconds, the possibly partial file is deleted
                // and LoadInfo starts the whole cycle again.
                SetDurationLabelText(Resource.LoadingAudioError + Resource.ErrorUnavailable);

                await Task.Delay(TimeSpan.FromSeconds(5));

                File.Delete(GetPathWithFileName(Extension));
                LoadInfo();
            }
            finally
            {
                // Runs after the catch has finished its delay and restarted LoadInfo.
                TurnOffLoadingIndicator();
            }
        }

        /// <summary>
        /// The completed event puts the slider back to zero, ready to be reused for the playback
        /// position.
        /// </summary>
        void Client_DownloadFileCompleted(object sender, AsyncCompletedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => DurationSlider.Value = 0);
        }

        void Client_DownloadProgressChanged(object sender, DownloadProgressChangedEventArgs e)
        {
            Device.BeginInvokeOnMainThread(() => DurationSlider.Value = e.ProgressPercentage);
        }

        /// <summary>
        /// Restores the full duration in the label and rewinds the slider; any exception here, such
        /// as one from a player closed by OnDisappearing, is discarded.
        /// </summary>
        void IOSPlayer_FinishedPlaying()
        {
            try
            {
                SetDurationLabelText(iOSPlayer.GetDuration().ToString(@"hh\:mm\:ss"));
                PlayPauseImageButton.Text = "\uf144"; //Play
                DurationSlider.Value = 0;
            }
            catch { }
        }

        /// <summary>
        /// The value received is used directly as the slider position, in the same seconds scale
        /// set by SetSliderMaximum.
        /// </summary>
        void IOSPlayer_PositionChanged(double obj)
        {
            try
            {
                DurationSlider.Value = obj;
                DurationLabel.Text = iOSPlayer.GetPosition().ToString(@"hh\:mm\:ss");

                if (!iOSPlayer.IsPlaying())
                {
                    // Also treats a stopped player whose position equals the duration exactly as
                    // finished.
                    if (iOSPlayer.GetDuration().TotalSeconds == iOSPlayer.GetPosition().TotalSeconds)
                        IOSPlayer_FinishedPlaying();
                }

            }
            catch { }
        }

        /// <summary>
        /// Recursion is the retry loop: a pending render is checked again after 250 ms, a failed
        /// request after 2 seconds, and a failed render ends the loop.
        /// </summary>
        public async void LoadInfo()
        {
            if (string.IsNullOrWhiteSpace(FileName))
            {
                SetDurationLabelText(Resource.WaitingForAudio);

                return;
            }

            try
            {
                // Each call replaces nothing until a ready result arrives, so the placeholder view
                // model stays in place while the render is pending.
                AudioDto result = await Utils.AudioDetailsRequest.GetAudioDetails(AppShared.BASE_AUDIO_ADDRESS, Client.JwtToken, Client.Id, FileName);

                if (result.RenderStatus == RenderStatus.Pending)
                {
                    SetDurationLabelText(Resource.FileIsNotReady);

                    await Task.Delay(TimeSpan.FromMilliseconds(250));

                    AudioViewModel.RenderStatus = RenderStatus.Pending;
                    OnPropertyChanged(nameof(AudioViewModel));

                    LoadInfo();
                    return;
                }
                else if (result.RenderStatus == RenderStatus.Failed)
                {
                    SetDurationLabelText(Resource.RenderFailed);

                    AudioViewModel.RenderStatus = RenderStatus.Failed;
                    OnPropertyChanged(nameof(AudioViewModel));

                    return;
                }

                else
                {
                    // If no voice option matches, both parts are null and the Voice text becomes a
                    // single space.
                    var voice = VoiceOption.VoiceList.FirstOrDefault(v => v.Voice == result.Voice && v.Language == result.Language);
                    AudioViewModel = new global::ViewModels.AudioViewModel()
                    {
                        Speed = result.Speed.ToString(),
                        ColorStatus = result.RenderStatus.StatusToColor(),
                        Status = result.RenderStatus.StatusToName(),
                        Emotion = result.Emotion.EmotionToName(),
                        LinkToOgg = AppShared.BASE_AUDIO_ADDRESS + result.OggLink,
                        LinkToMp3 = AppShared.BASE_AUDIO_ADDRESS + result.Mp3Link,
                        Text = result.Text,
                        FileName = result.FileName,
                        Voice = voice?.Flag + " " + voice?.VoiceName,
                        RenderStatus = result.RenderStatus
                    };

                    // Not awaited, so the view model notification below fires while the download
                    // is still running.
                    InitializeMediaFile();

                    OnPropertyChanged(nameof(AudioViewModel));
                }
            }
            catch
            {
                SetDurationLabelText(Resource.LoadingAudioError);

                await Task.Delay(TimeSpan.FromSeconds(2));

                LoadInfo();
            }
        }

        /// <summary>
        /// A null player means nothing has loaded yet or the page has since disappeared, so tapping
        /// play starts a fresh download instead.
        /// </summary>
        void PlayPauseImageButton_Clicked(object sender, EventArgs e)
        {
            if (iOSPlayer is null)
            {
                Redownload();
                return;
            }

            // The player calls are queued on the main thread, where the button text is switched
            // between its play and pause glyphs.
            Taptic.SendHapticClick(1);

            MainThread.BeginInvokeOnMainThread(() =>
            {
                if (iOSPlayer.IsPlaying())
                {
                    PlayPauseImageButton.Text = "\uf144"; //Play
                    iOSPlayer.Pause();
                    return;
                }
                else
                {
                    PlayPauseImageButton.Text = "\uf28b"; //Pause
                    iOSPlayer.Play();
                }
            });
        }

        /// <summary>
        /// Closing the player stops playback when the page leaves, and the null makes the next play
        /// tap go through Redownload.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();

            if (iOSPlayer != null)
            {
                iOSPlayer.Close();
                iOSPlayer = null;
            }
        }

        /// <summary>
        /// Seeks to the slider value in seconds; with no player loaded the exception is discarded.
        /// </summary>
        void DurationSlider_DragCompleted(object sender, EventArgs e)
        {
            try
            {
                iOSPlayer.PlayFromTime((sender as Slider).Value);
            }
            catch { }
        }

        /// <summary>
        /// Fetches the format not already local, for sharing; it waits on and reuses the same path
        /// map as InitializeMediaFile.
        /// </summary>
        async Task DownloadFileAsync(string ext)
        {
            var prevText = DurationLabel.Text;
            // Its progress events also drive DurationSlider, so sharing a file moves the playback
            // slider and resets it to zero at the end.
            var path = GetPathWithFileName(ext);

            while (AppShared.DownloadClients.ContainsKey(path))
                await Task.Delay(TimeSpan.FromMilliseconds(500));

            if (!File.Exists(path))
            {
                try
                {
                    using (var client = new WebClient())
                    {
                        AppShared.DownloadClients.TryAdd(path, client);

                        client.DownloadProgressChanged += Client_DownloadProgressChanged;
                        client.DownloadFileCompleted += Client_DownloadFileCompleted;

                        SetDurationLabelText(Resource.Downloading);
                        await client.DownloadFileTaskAsync(new Uri(GetProperLink(ext)), path);
                    }
                }
                catch
                {
                    // A failed download leaves an empty or partial file, which would be shared next.
                    File.Delete(path);
                    throw;
                }
                finally
                {
                    // This restores whatever the label showed before the "downloading" text, such
                    // as the duration, and frees the path for other callers even when the download
                    // throws.
                    SetDurationLabelText(prevText);

                    AppShared.DownloadClients.TryRemove(path, out WebClient value);
                }
            }
        }

        /// <summary>
        /// The menu differs by platform: Android offers eight options including saving to a folder,
        /// and iOS offers six with combined share-or-save entries; on any other platform the choice
        /// stays empty and no branch runs.
        /// </summary>
        async void ShareFileButton_Clicked(object sender, EventArgs e)
        {
            Taptic.SendHapticClick(1);

            string howToShare = string.Empty;

            if (Device.RuntimePlatform == Device.Android)
                howToShare = await DisplayActionSheet(Resource.ShareTitle, Resource.Cancel, null, Resource.ShareFileMp3, Resource.ShareLinkMp3, Resource.OpenFileInBrowserMp3, Resource.DownloadToFolderMp3, Resource.ShareFileOgg, Resource.ShareLinkOgg, Resource.OpenFileInBrowserOgg, Resource.DownloadToFolderOgg);
            if (Device.RuntimePlatform == Device.iOS)
                howToShare = await DisplayActionSheet(Resource.ShareTitle, Resource.Cancel, null, Resource.ShareSaveFileMp3, Resource.ShareLinkMp3, Resource.OpenFileInBrowserMp3, Resource.ShareSaveFileOgg, Resource.ShareLinkOgg, Resource.OpenFileInBrowserOgg);

            // Cancelling returns the cancel text or null, which matches none of the branches, so
            // nothing happens.
            if (howToShare == Resource.ShareLinkMp3)
            {
                await Share.RequestAsync(new ShareTextRequest()
                {
                    Text = GetProperLink("mp3"),
                    Title = "JalsaRia audio"
                });

                return;
            }
            else if (howToShare == Resource.ShareLinkOgg)
            {
                await Share.RequestAsync(new ShareTextRequest()
                {
                    Text = GetProperLink("ogg"),
                    Title = "JalsaRia audio"
                });

                return;
            }
            else if (howToShare == Resource.ShareFileMp3 || howToShare == Resource.ShareSaveFileMp3)
            {
                // A file is downloaded only if it is not already local, and a failed download
                // shows an error popup instead of sharing.
                try
                {
                    if (!File.Exists(GetPathWithFileName("mp3")))
                        await DownloadFileAsync("mp3");
                }
                catch (Exception)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client));
                    return;
                }

                await Share.RequestAsync(new ShareFileRequest()
                {
                    File = new ShareFile(GetPathWithFileName("mp3")),
                    Title = "JalsaRia audio"
                });

                return;
            }
            else if (howToShare == Resource.ShareFileOgg || howToShare == Resource.ShareSaveFileOgg)
            {
                try
                {
                    if (!File.Exists(GetPathWithFileName("ogg")))
                        await DownloadFileAsync("ogg");
                }
                catch (Exception)
                {
                    await Application.Current.MainPage.Navigation.PushModalAsync(new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client));
                    return;
                }

                // The ogg file is shared with an explicit audio/ogg content type, while the mp3
                // branch passes none.
                var shareFile = new ShareFile(GetPathWithFileName("ogg"), "audio/ogg");

                await Share.RequestAsync(new ShareFileRequest(
                    title: "JalsaRia audio",
                    file: shareFile));

                return;
            }
            else if (howToShare == Resource.OpenFileInBrowserMp3)
            {
                if (await Launcher.CanOpenAsync(GetProperLink("mp3")))
                    await Launcher.OpenAsync(GetProperLink("mp3"));
            }
            else if (howToShare == Resource.OpenFileInBrowserOgg)
            {
                if (await Launcher.CanOpenAsync(GetProperLink("ogg")))
                    await Launcher.OpenAsync(GetProperLink("ogg"));
            }
            else if (howToShare == Resource.DownloadToFolderOgg)
            {
                // Saving to a folder needs write permission for external storage; without it only
                // an alert is shown.
                if (!await PermissionsManager.CheckWriteExternalStoragePermission())
                {
                    await DisplayAlert(Resource.PermissionTitle, Resource.PermissionDeclined, Resource.Ok);
                    return;
                }

                try
                {
                    // The platform downloader gets the remote link, the audio's text and the
                    // extension; any exception it throws is turned into the error popup.
                    DependencyService.Get<INativeDownloader>().DownloadFile(GetProperLink("ogg"), AudioViewModel.Text, "ogg");
                }
                catch (Exception ex)
                {
                    var page = new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client);
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
            }
            else if (howToShare == Resource.DownloadToFolderMp3)
            {
                if (!await PermissionsManager.CheckWriteExternalStoragePermission())
                {
                    await DisplayAlert(Resource.PermissionTitle, Resource.PermissionDeclined, Resource.Ok);
                    return;
                }

                try
                {
                    DependencyService.Get<INativeDownloader>().DownloadFile(GetProperLink("mp3"), AudioViewModel.Text, "mp3");
                }
                catch (Exception ex)
                {
                    var page = new DisplayAlertPopupPage(Resource.Error, Resource.ErrorUnavailable, Client);
                    await Application.Current.MainPage.Navigation.PushModalAsync(page);
                }
            }
        }

        /// <summary>
        /// Only "ogg" and "mp3" map to links; any other extension gives an empty string, which new
        /// Uri rejects when a download is attempted.
        /// </summary>
        string GetProperLink(string ext)
        {
            if (ext == "ogg")
                return AudioViewModel.LinkToOgg;
            else if (ext == "mp3")
                return AudioViewModel.LinkToMp3;

            return string.Empty;
        }

        async void CopyTextButton_Clicked(object sender, EventArgs e)
        {
            // The second choice is the link itself, so its text is compared with Link below to
            // tell which one was picked.
            var result = await DisplayActionSheet(Resource.WhatToCopy, Resource.Cancel, null, Resource.Text, Link);

            // A dismissed sheet gives null or empty text and copies nothing.
            if (string.IsNullOrWhiteSpace(result))
                return;

            if (result == Resource.Text)
            {
                await Clipboard.SetTextAsync(AudioViewModel.Text);
                Taptic.SendHapticClick(1);
                await DisplayAlert(Resource.Clipboard, Resource.CopiedToClipboard, Resource.Ok);
            }
            else if (result == Link)
            {
                await Clipboard.SetTextAsync(Link);
                Taptic.SendHapticClick(1);
                await DisplayAlert(Resource.Clipboard, Resource.LinkCopied, Resource.Ok);
            }
        }
    }
}
