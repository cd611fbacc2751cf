/*
 * Drives the audio tab and the record list of a signed-in app, using audio rendered on the service
 * fixture. A test points the tabbed page's shared file name at a render, switches to the audio
 * tab, and waits for an enabled play button and a player before acting, because the download and
 * the player set-up finish later. Playback, seeking, copying, sharing and saving are checked
 * through the page's player, the clipboard, Share.Requests and the files written under HOME. Two
 * helpers click on the main thread and search the element tree depth first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Contracts;
using Dto;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Pages;
using TextToSpeechApp.Tests.Droid;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using R = TextToSpeechApp.Resources.Resource;

namespace TextToSpeechApp.Tests.Jobs
{
    public class AudioTests : IClassFixture<Service.TtsServiceFixture>
    {
        readonly Service.TtsServiceFixture service;

        public AudioTests(Service.TtsServiceFixture service) => this.service = service;

        static Task Click(Button button) => DroidApp.OnMainAsync(() => button.SendClicked());

        /// <summary>
        /// Returns the element itself if it is a T; otherwise it searches each logical child in
        /// order, depth first, and returns the first match, or null.
        /// </summary>
        static T Find<T>(Element element) where T : Element =>
            element as T ?? ((IElementController)element).LogicalChildren.Select(Find<T>).FirstOrDefault(found => found != null);

        // Opens the share sheet, picks the choice and returns what the page then shared.
        static async Task<object> ShareAs(Button share, string choice)
        {
            // Counting the requests before the click means only the share made by this call is
            // returned, even though Share.Requests keeps the earlier ones.
            int before = Share.Requests.Count;
            await Click(share);
            await DroidApp.AnswerAsync(choice);
            return await DroidApp.WaitForAsync(() => Share.Requests.Skip(before).FirstOrDefault());
        }

        [Fact]
        public async Task AudioTabWaitsDownloadsPlaysSeeksCopiesSharesAndSavesToDownloads()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            // LaunchAsync set HOME to a fresh temp folder, and the downloads folder checked at the
            // end lies under it.
            string home = System.Environment.GetEnvironmentVariable("HOME");
            const string text = "The audio tab waits for this sentence, then downloads it and plays it. It takes a few seconds to say.";
            string file = await service.Render(account, text);
            var tabs = (TTSTabbedPage)Screen.ShownPages[1];
            var page = (SelectedAudio)tabs.Children[1];
            Label label = page.FindByName<Label>("DurationLabel");
            Button play = page.FindByName<Button>("PlayPauseImageButton"), copy = page.FindByName<Button>("CopyTextButton"), share = page.FindByName<Button>("ShareFileButton");
            Slider slider = page.FindByName<Slider>("DurationSlider");
            var shown = new List<string>();
            await DroidApp.OnMainAsync(() =>
            {
                // The handler records every text the duration label shows, so the passing
                // FileIsNotReady text can still be checked after it has been replaced.
                label.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(Label.Text)) shown.Add(label.Text); };
                tabs.TabbedSharedFileName = file;
                tabs.CurrentPage = page;
            });

            // An enabled play button together with a player tells the download has finished.
            await DroidApp.WaitForAsync(() => play.IsEnabled && page.iOSPlayer != null);
            AudioDto audio = await AudioDetailsRequest.GetAudioDetails(service.Audio, account.JwtToken, account.Id, file);
            TimeSpan duration = page.iOSPlayer.GetDuration();
            // The label format drops fractions: a duration of 7.4 s shows as 00:00:07.
            string shownDuration = duration.ToString(@"hh\:mm\:ss");
            Assert.Contains(R.FileIsNotReady, shown);
            // The player's duration must lie within one second, either way, of the length the
            // service reports.
            Assert.InRange(duration.TotalSeconds, audio.Lenght - 1, audio.Lenght + 1);
            await DroidApp.WaitForAsync(() => label.Text == shownDuration);
            Assert.Equal(text, page.FindByName<Editor>("RenderTextEditor").Text);

            await Click(play);
            // A slider value above 0.3 shows the position is moving, and the button text has
            // switched away from its idle value.
            await DroidApp.WaitForAsync(() => page.iOSPlayer.IsPlaying() && play.Text == "\uf28b" && slider.Value > 0.3);
            await Click(play);
            // The position is read once the player reports it has stopped, then must be the same
            // after 400 ms, which shows the pause holds.
            double at = (await DroidApp.WaitForAsync(() => page.iOSPlayer.IsPlaying() ? null : (double?)page.iOSPlayer.GetPosition().TotalSeconds)).Value;
            await Task.Delay(400);
            Assert.Equal(at, page.iOSPlayer.GetPosition().TotalSeconds);
            double nearEnd = duration.TotalSeconds - 0.5;
            // Setting the value alone does not seek; the player moves only when DragCompleted is
            // sent, and it is checked at 0.5 s before the end, to one decimal place.
            await DroidApp.OnMainAsync(() => { slider.Value = nearEnd; ((ISliderController)slider).SendDragCompleted(); });
            Assert.Equal(nearEnd, page.iOSPlayer.GetPosition().TotalSeconds, 1);
            await Click(play);
            // Playing from near the end runs out within the wait; the player then stops, the
            // slider goes back to 0, the label shows the full duration again and the button gets
            // its idle text.
            await DroidApp.WaitForAsync(() => !page.iOSPlayer.IsPlaying() && play.Text == "\uf144" && slider.Value == 0 && label.Text == shownDuration);

            string mp3Link = service.Audio + audio.Mp3Link;
            await Click(copy);
            // The first dialog chooses what to copy and the second confirms it; the link choice's
            // button carries the link itself, so it is answered with the full address.
            await DroidApp.AnswerAsync(R.Text);
            await DroidApp.AnswerAsync(R.Ok);
            Assert.Equal(text, await Clipboard.GetTextAsync());
            await Click(copy);
            await DroidApp.AnswerAsync(mp3Link);
            await DroidApp.AnswerAsync(R.Ok);
            Assert.Equal(mp3Link, await Clipboard.GetTextAsync());

            // Sharing the link gives a text request with the mp3 address; sharing the ogg gives a
            // file request for a downloaded file whose path ends with the render name plus .ogg
            // and which holds more than 1000 bytes.
            Assert.Equal(mp3Link, Assert.IsType<ShareTextRequest>(await ShareAs(share, R.ShareLinkMp3)).Text);
            var shared = Assert.IsType<ShareFileRequest>(await ShareAs(share, R.ShareFileOgg));
            Assert.True(new FileInfo(shared.File.FullPath).Length > 1000);
            Assert.EndsWith(file + ".ogg", shared.File.FullPath);

            await Click(share);
            await DroidApp.AnswerAsync(R.DownloadToFolderMp3);
            // Saving to the downloads folder writes under HOME/sdcard/Download, and the wait polls
            // until an mp3 appears there.
            string downloads = Path.Combine(home, "sdcard", "Download");
            string saved = await DroidApp.WaitForAsync(() => Directory.Exists(downloads) ? Directory.GetFiles(downloads, "*.mp3").FirstOrDefault() : null);
            // The saved copy must be as large as the mp3 kept in the documents folder.
            Assert.Equal(new FileInfo(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), file + ".mp3")).Length, new FileInfo(saved).Length);
        }

        [Fact]
        public async Task AudioOfAVoiceNotInTheListLoadsRedownloadingClosesTheOldPlayerAndAFailedShareDownloadIsTold()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            // The app's voice list has no Joanna reading Russian.
            string file = await service.Render(account, "Short.", Voice.Joanna, Language.Russian);
            var tabs = (TTSTabbedPage)Screen.ShownPages[1];
            var page = (SelectedAudio)tabs.Children[1];
            Button play = page.FindByName<Button>("PlayPauseImageButton"), share = page.FindByName<Button>("ShareFileButton");
            await DroidApp.OnMainAsync(() => { tabs.TabbedSharedFileName = file; tabs.CurrentPage = page; });
            await DroidApp.WaitForAsync(() => play.IsEnabled && page.iOSPlayer != null);

            // If the old player still finished after the redownload, oldFinished would turn true
            // while the new player plays to its end.
            Player old = page.iOSPlayer;
            bool oldFinished = false, newFinished = false;
            old.FinishedPlaying += () => oldFinished = true;
            await DroidApp.OnMainAsync(() => page.RedownloadFile.Execute(null));
            // The wait also requires a player other than the old one, so it cannot pass on the
            // player that was already there.
            await DroidApp.WaitForAsync(() => play.IsEnabled && page.iOSPlayer != null && page.iOSPlayer != old);
            page.iOSPlayer.FinishedPlaying += () => newFinished = true;
            await Click(play);
            await DroidApp.WaitForAsync(() => newFinished);
            Assert.False(oldFinished);

            // The service no longer has the file: sharing it as ogg tells so and leaves no download behind.
            await DeleteRenderRequest.DelereRender(service.Audio, account.JwtToken, account.Id, file);
            // With the render deleted, the ogg download fails; the popup tells so, no download
            // client stays registered and no ogg file is left in documents.
            await Click(share);
            await DroidApp.AnswerAsync(R.ShareFileOgg);
            await DroidApp.ShownAsync<DisplayAlertPopupPage>();
            Assert.Empty(AppShared.DownloadClients);
            Assert.False(File.Exists(Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.MyDocuments), file + ".ogg")));
        }

        [Fact]
        public async Task MyRecordsNewestFirstCountPickerDeleteOneAndOpenOneAsOgg()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var files = new List<string>();
            // Inserting at index 0 keeps the list newest first; 11 renders is one more than the 10
            // of the first load.
            for (int i = 0; i < 11; i++)
                files.Insert(0, await service.Render(account, "Record " + i + "."));
            var tabs = (TTSTabbedPage)Screen.ShownPages[1];
            // The audio tab's first toolbar item opens the record list.
            await DroidApp.OnMainAsync(() => { tabs.CurrentPage = tabs.Children[1]; ((IMenuItemController)tabs.CurrentPage.ToolbarItems[0]).Activate(); });
            var page = await DroidApp.ShownAsync<MyAudio>();
            Picker count = page.FindByName<Picker>("CountToLoadPicker"), format = page.FindByName<Picker>("FormatPicker");
            ListView list = page.FindByName<ListView>("AudioListView");
            await DroidApp.WaitForAsync(() => count.IsEnabled && page.Audios.Count > 0);
            Assert.Equal(files.Take(10), page.Audios.Select(a => a.FileName));
            // Picker index 1 asks for a larger count, which brings in all 11 records.
            await DroidApp.OnMainAsync(() => count.SelectedIndex = 1);
            await DroidApp.WaitForAsync(() => count.IsEnabled && page.Audios.Count > 0);
            Assert.Equal(files, page.Audios.Select(a => a.FileName));

            // Find gives the first Button in the second row's view; clicking it removes that
            // record, the second newest, from both the page and the service.
            await Click(await DroidApp.OnMainAsync(() => Find<Button>(((ViewCell)((ITemplatedItemsView<Cell>)list).TemplatedItems[1]).View)));
            await DroidApp.WaitForAsync(() => page.Audios.Count == 10);
            files.RemoveAt(1);
            Assert.Equal(files, page.Audios.Select(a => a.FileName));
            // Asking the service for up to 20 records returns the whole list after the delete.
            Assert.Equal(files, (await AudioListRequest.RequestAudioList(service.Audio, account.JwtToken, account.Id, 20)).Select(a => a.FileName));

            // Choosing format 0 and tapping the first row opens the newest record, with its link
            // ending in .ogg.
            await DroidApp.OnMainAsync(() => { format.SelectedIndex = 0; list.NotifyRowTapped(0); });
            var opened = await DroidApp.ShownAsync<SelectedAudio>();
            // Link stays null until the page has set it, so WaitForAsync keeps polling.
            await DroidApp.WaitForAsync(() => opened.Link);
            Assert.Equal(service.Audio + "Files/" + files[0] + ".ogg", opened.Link);
            Assert.True(opened.iOSPlayer.GetDuration() > TimeSpan.Zero);
        }
    }
}
