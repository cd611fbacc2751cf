/*
 * Drives the signed-in Android app through its Text2Speech page against the in-process service.
 * The tests cover picking a language and voice and checking the choice survives a restart,
 * confirming then rendering text and checking the charge and the audio tab, and the blank,
 * Cyrillic and too-long cases. Private controls are reached by reflection through F, and each
 * change to a control goes through OnMain. VoiceOption's catalogue is static, so the constructor
 * and Dispose reset it and one test's voice choice does not reach the next.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using Android.Content;
using Contracts;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Droid;
using TextToSpeechApp.Pages;
using TextToSpeechApp.Tests.Droid;
using Utils;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using R = TextToSpeechApp.Resources.Resource;

namespace TextToSpeechApp.Tests.Jobs
{
    /// <summary>Choosing a voice, and rendering the text typed.</summary>
    public class VoiceAndRenderTests : IClassFixture<Service.TtsServiceFixture>, IDisposable
    {
        /// <summary>
        /// One fixture instance, so one running service, is shared by all tests in this class.
        /// </summary>
        readonly Service.TtsServiceFixture service;

        // The voice catalogue is static: each test starts and ends on the built-in one (Justin, EnglishUS).
        public VoiceAndRenderTests(Service.TtsServiceFixture service) { this.service = service; ReloadVoices(fromDisk: false); }

        public void Dispose() => ReloadVoices(fromDisk: false);

        // What a new process does: the catalogue read from the voicelist file, or the built-in one.
        static void ReloadVoices(bool fromDisk)
        {
            // Clearing first lets the invoked method fill an empty list, so the result matches a
            // fresh process instead of adding to the old voices.
            VoiceOption.VoiceList.Clear();
            // Reset before loading so a language picked by an earlier test is not carried into the
            // reload.
            VoiceOption.SelectedLanguage = Language.EnglishUS;
            // Both methods are private static, so they are found by name with NonPublic and Static
            // and invoked with no target and no arguments.
            typeof(VoiceOption).GetMethod(fromDisk ? "TryRestore" : "AddVoices", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
        }

        /// <summary>
        /// Reads a private instance field of a page by name; if the name is wrong, GetField returns
        /// null and the call throws, so a renamed field fails the test at once.
        /// </summary>
        static T F<T>(object page, string name) => (T)page.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(page);

        /// <summary>
        /// Xamarin.Forms controls are changed on the UI thread, so each write to a control in this
        /// class runs through here.
        /// </summary>
        static Task OnMain(Action work) => DroidApp.OnMainAsync(work);

        // Types the text (if given), clicks the render button and gives its text (Confirm or Vocalize) afterwards.
        static async Task<string> Click(Text2Speech page, string text = null)
        {
            // With no text the editor keeps what it holds, so a second Click acts on the same
            // text.
            if (text != null)
                await OnMain(() => F<Editor>(page, "TextInput").Text = text);
            // SendClicked raises the button's Clicked event as a tap would, without touching the
            // screen.
            await OnMain(() => ((IButtonController)F<Button>(page, "RenderButton")).SendClicked());
            // Read on the main thread after the click has been handled, so the caller sees the
            // label the page set in response.
            return await DroidApp.OnMainAsync(() => F<Button>(page, "RenderButton").Text);
        }

        /// <summary>
        /// Asks the server for the balance through the user endpoint, apart from the client's own
        /// copy.
        /// </summary>
        async Task<int> Balance(Dto.AspNetUserDto u) => await GetBalanceRequest.GetBalance(service.User, u.JwtToken, u.Id);

        [Fact]
        public async Task VoiceRowListsVoicesOfTheLanguageLanguageRowChangesItPickedVoiceShownAndKeptAfterRestart()
        {
            await DroidApp.LaunchSignedInAsync(service);
            var t2s = await DroidApp.ShownAsync<Text2Speech>();
            Assert.Equal("🇬🇧 Justin", F<Label>(t2s, "PickedVoiceLabel").Text);

            // The label's parent is the row holding it; tapping the row opens the voice selector.
            await DroidApp.TapAsync((View)F<Label>(t2s, "PickedVoiceLabel").Parent);
            var voices = await DroidApp.ShownAsync<VoiceSelectorPage>();
            Assert.Contains(voices.VoiceOptions, v => v.VoiceName == "Justin");
            Assert.All(voices.VoiceOptions, v => Assert.Equal(Language.EnglishUS, v.Language));

            await DroidApp.TapAsync((View)F<Label>(voices, "PickedLanguageLabel").Parent);
            var languages = await DroidApp.ShownAsync<LanguageSelectorPage>();
            // Setting SelectedItem does what a tap on the row does; the entry is matched by
            // display text containing "Russian" followed by a tab.
            await OnMain(() => F<ListView>(languages, "LanguageListView").SelectedItem = languages.Languages.Single(l => l.ToString().Contains("Russian\t")));
            // Picking a language returns to the same voice selector instance, whose list is
            // refilled with Russian voices.
            Assert.Same(voices, await DroidApp.ShownAsync<VoiceSelectorPage>());
            Assert.Equal("🇷🇺\tRussian", F<Label>(voices, "PickedLanguageLabel").Text);
            Assert.All(voices.VoiceOptions, v => Assert.Equal(Language.Russian, v.Language));

            await OnMain(() => F<ListView>(voices, "VoiceListView").SelectedItem = voices.VoiceOptions.Single(v => v.VoiceName == "Оксана"));
            Assert.Same(t2s, await DroidApp.ShownAsync<Text2Speech>());
            Assert.Equal("🇷🇺 Оксана", F<Label>(t2s, "PickedVoiceLabel").Text);

            // Restart in the same home, the catalogue read back as a new process reads it.
            await OnMain(() => MainActivity.Instance.Finish());
            // Waits until every page is gone so the old activity has closed before the catalogue
            // is reloaded.
            await DroidApp.WaitForAsync(() => Screen.ShownPages.Count == 0);
            // Reading the file as a new process does means the assertions below prove the voice
            // and language were saved.
            ReloadVoices(fromDisk: true);
            Android.App.Application.Context.StartActivity(new Intent(Android.App.Application.Context, typeof(MainActivity)));
            // Waits for the newest shown page to be a Text2Speech other than the one from before
            // the restart, and returns it.
            t2s = await DroidApp.WaitForAsync(() => Screen.ShownPages.LastOrDefault() is Text2Speech p && p != t2s ? p : null);
            Assert.Equal("🇷🇺 Оксана", F<Label>(t2s, "PickedVoiceLabel").Text);
            Assert.Equal(Language.Russian, VoiceOption.SelectedLanguage);
        }

        [Fact]
        public async Task ConfirmThenVocalizeRendersChargesTheLengthAndOpensTheAudioTabOnTheNewFile()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var t2s = await DroidApp.ShownAsync<Text2Speech>();
            const string text = "Hello. This text is spoken by the service.";

            // The first click with text confirms it and turns the button to Vocalize; the second
            // click renders.
            Assert.Equal(R.Vocalize, await Click(t2s, text));
            await Click(t2s);

            var audio = await DroidApp.ShownAsync<SelectedAudio>();
            // The account is new, so the single file in its list is the render just made.
            var render = Assert.Single(await AudioListRequest.RequestAudioList(service.Audio, account.JwtToken, account.Id, 10));
            Assert.Equal(render.FileName, audio.FileName);
            Assert.Equal(text, render.Text);
            Assert.Equal(Voice.Justin, render.Voice);
            // One unit per character: the 42-character text takes the starting 1000 to 958, on the
            // server and in the client.
            Assert.Equal(1000 - text.Length, await Balance(account));
            Assert.Equal(1000 - text.Length, t2s.Client.Balance);
            // The service renders it and the audio tab loads it (waited for, so no download outlives the test).
            await DroidApp.WaitForAsync(() => audio.Link?.EndsWith(render.FileName + ".mp3"), 60);
        }

        [Fact]
        public async Task BlankTextSendsNothingCyrillicForANonRussianVoiceAsksFirstTooFewCharactersOffersTopUpAndPremium()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var t2s = await DroidApp.ShownAsync<Text2Speech>();

            // Text of spaces only is not confirmed, so the button stays Confirm.
            Assert.Equal(R.Confirm, await Click(t2s, "   "));
            Assert.Equal(R.Vocalize, await Click(t2s, "Hello"));
            Assert.Equal(R.Confirm, await Click(t2s, " ")); // text changed after confirming: confirm again
            Assert.Equal(R.Confirm, await Click(t2s));

            // Cyrillic text with the default English voice Justin opens a dialog before anything
            // is sent.
            await Click(t2s, "Привет");
            Assert.Equal(R.InappropriateTitle, (await DroidApp.DialogAsync()).Title);
            Assert.Equal(R.Confirm, await Answer(R.Cancel, t2s));
            await Click(t2s);
            // Clicking again brings the dialog back; continuing confirms the text and the button
            // turns to Vocalize.
            Assert.Equal(R.Vocalize, await Answer(R.ContinueVocalizing, t2s));

            // 1001 characters is one more than the starting balance of 1000; the render click that
            // follows opens the popup instead of charging.
            Assert.Equal(R.Vocalize, await Click(t2s, new string('a', 1001)));
            await Click(t2s);
            var popup = await DroidApp.ShownAsync<DisplayAlertPopupPage>();
            Assert.True(F<Button>(popup, "TopUpButton").IsVisible && F<Button>(popup, "GetPremiumButton").IsVisible);
            // Balance and file list are unchanged, so the request was refused before any charge.
            Assert.Equal(1000, await Balance(account));
            Assert.Empty(await AudioListRequest.RequestAudioList(service.Audio, account.JwtToken, account.Id, 10));
            await OnMain(() => ((IButtonController)F<Button>(popup, "TopUpButton")).SendClicked());
            await DroidApp.ShownAsync<TopUpPage>();
        }

        [Fact]
        public void EachVoiceNameShownInEnglishOrRussianReadsBackAsItsVoice()
        {
            // The resource culture is static and shared, so it is saved here and restored in
            // finally.
            var culture = R.Culture;
            try
            {
                foreach (string name in new[] { "en", "ru" })
                {
                    R.Culture = new System.Globalization.CultureInfo(name);
                    // In both cultures, each voice's shown name must map back to the same voice;
                    // values whose name is "Undefined" are left out of the round trip.
                    foreach (Voice voice in Enum.GetValues(typeof(Voice)))
                        if (Enums2Names.VoiceToName(voice) != "Undefined")
                            Assert.Equal(voice, Enums2Names.NameToVoice(Enums2Names.VoiceToName(voice)));
                }
            }
            finally { R.Culture = culture; }
        }

        // Answers the open dialog; gives the render button's text once the page has taken the answer.
        static async Task<string> Answer(string button, Text2Speech page)
        {
            await DroidApp.AnswerAsync(button);
            // The page takes the answer asynchronously, so a short pause lets it set the button
            // before the text is read.
            await Task.Delay(200);
            return await DroidApp.OnMainAsync(() => F<Button>(page, "RenderButton").Text);
        }
    }
}
