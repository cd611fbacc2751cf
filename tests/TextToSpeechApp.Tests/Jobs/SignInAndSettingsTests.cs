/*
 * Covers a first sign-in with each of the two providers and the settings page end to end. Google
 * sign-in uses a device account swapped into CrossGoogleClient and put back in finally. VK sign-in
 * is completed by feeding the browser page a navigation to the redirect address that carries the
 * token. The settings test puts cached audio files and a saved account in HOME before launch, then
 * clears the cache, switches the language, logs out, signs in again and deletes the account; the
 * forced culture is static, so it is restored in finally.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Android.Content;
using Plugin.GoogleClient;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Droid;
using TextToSpeechApp.Pages;
using TextToSpeechApp.Tests.Droid;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;
using AndroidApplication = Android.App.Application;

namespace TextToSpeechApp.Tests.Jobs
{
    /// <summary>Signing in with Google and with VK; the settings page: cache, language, log out and account deletion.</summary>
    public class SignInAndSettingsTests : IClassFixture<Service.TtsServiceFixture>
    {
        readonly Service.TtsServiceFixture service;

        public SignInAndSettingsTests(Service.TtsServiceFixture service) => this.service = service;

        static App CurrentApp => (App)Application.Current;

        // Closes the app and starts it again on the same HOME, as the launcher does.
        static async Task RestartAsync()
        {
            // HOME is not reset, so the restarted app finds the same saved account; the wait
            // returns only once a new MainActivity exists.
            var before = MainActivity.Instance;
            await DroidApp.OnMainAsync(() => before.Finish());
            AndroidApplication.Context.StartActivity(new Intent(AndroidApplication.Context, typeof(MainActivity)));
            await DroidApp.WaitForAsync(() => MainActivity.Instance != before);
        }

        [Fact]
        public async Task Google_sign_in_creates_the_account_and_a_restart_keeps_it()
        {
            var device = CrossGoogleClient.DeviceAccount;
            // A fresh Id each run makes the service create a new account, so exactly one
            // registration deposit is expected.
            CrossGoogleClient.DeviceAccount = new GoogleUser { Id = Guid.NewGuid().ToString("N"), Name = "Google Tester", Email = "tester@example.org" };
            try
            {
                await DroidApp.LaunchAsync(service.BaseAddress);
                var signIn = await DroidApp.ShownAsync<SignInPage>();
                await DroidApp.TapAsync(signIn.FindByName<GoogleSignInButton>("GoogleButton"));

                await DroidApp.WaitForAsync(() => Screen.ShownPages.OfType<TTSTabbedPage>().Any());
                var client = CurrentApp.Client;
                // A new account starts with a single registration deposit of 1000.
                Assert.Equal(("Google Tester", 1000), (client.Name, client.Balance));
                var deposits = await GetDepositsRequest.GetDeposits(service.User, client.JwtToken, client.Id);
                Assert.Equal((Contracts.DepositReason.Registration, 1000), (deposits.Single().DepositReason, deposits.Single().Amount));

                await RestartAsync();
                await DroidApp.WaitForAsync(() => Screen.ShownPages.OfType<TTSTabbedPage>().Any());
                // After the restart the app must load the same client from its saved account.
                Assert.Equal(client.Id, CurrentApp.Client.Id);
            }
            finally { CrossGoogleClient.DeviceAccount = device; }
        }

        [Fact]
        public async Task Vk_sign_in_reads_the_token_from_the_browser_redirect()
        {
            await DroidApp.LaunchAsync(service.BaseAddress);
            var signIn = await DroidApp.ShownAsync<SignInPage>();
            await DroidApp.TapAsync(signIn.FindByName<VkSignInButton>("VkButton"));
            var browser = await DroidApp.ShownAsync<VkSignInBrowser>();

            // The fragment after the address carries the access token, its expiry and the user id;
            // the app names the user from that id, so the name checked below is VK 4242.
            const string redirect = "https://oauth.vk.com/blank.html#access_token=vk-token-1&expires_in=86400&user_id=4242";
            // SendNavigating raises the WebView's Navigating event as if the page had been
            // redirected, with no network load.
            await DroidApp.OnMainAsync(() => ((IWebViewController)browser.WebView).SendNavigating(
                new WebNavigatingEventArgs(WebNavigationEvent.NewPage, new UrlWebViewSource { Url = redirect }, redirect)));

            await DroidApp.WaitForAsync(() => Screen.ShownPages.OfType<TTSTabbedPage>().Any());
            Assert.Equal(("VK 4242", 1000, Contracts.LoginProvider.Vk), (CurrentApp.Client.Name, CurrentApp.Client.Balance, CurrentApp.Client.LoginProvider));
        }

        static Button SettingsButton(SettingsPage page, int index) => ((StackLayout)page.Content).Children.OfType<Button>().ElementAt(index);

        [Fact]
        public async Task Settings_cache_language_log_out_and_account_deletion()
        {
            var account = await service.SignIn();
            string home = await DroidApp.LaunchAsync(service.BaseAddress, () =>
            {
                // The documents folder under HOME is what the settings page counts as cache.
                string documents = Path.Combine(Environment.GetEnvironmentVariable("HOME"), "Documents");
                Directory.CreateDirectory(documents);
                // The files are written in prepare, before the app starts, so the first
                // measurement sees 2000000 + 500000 bytes, shown as 2.50MB.
                File.WriteAllBytes(Path.Combine(documents, "a.mp3"), new byte[2000000]);
                File.WriteAllBytes(Path.Combine(documents, "a.ogg"), new byte[500000]);
                Preferences.Set(App.LoggedInKey, Newtonsoft.Json.JsonConvert.SerializeObject(account));
            });

            // The forced culture and the resource culture are saved as a pair before the language
            // change.
            var culture = (TranslateEx.TranslateExtension.ForcedCulture, Resources.Resource.Culture);
            try
            {
                // Cache: the saved audio's size, then cleared after confirming.
                var settings = await DroidApp.OpenFromMenuAsync<SettingsPage>();
                // ToString uses the current culture, so the expected text has the same decimal
                // separator as the page's own.
                await DroidApp.WaitForAsync(() => settings.CacheSize == 2.5.ToString("F2") + "MB");
                await DroidApp.OnMainAsync(() => settings.FindByName<Button>("ClearCache").SendClicked());
                // The confirmation message begins with 2, matching the two files written.
                Assert.StartsWith("2 ", (await DroidApp.AnswerAsync()).Message);
                await DroidApp.WaitForAsync(() => settings.CacheSize == 0.0.ToString("F2") + "MB");
                Assert.Empty(Directory.GetFiles(Path.Combine(home, "Documents"), "a.*"));

                // Language: Russian; the app restarts and speaks Russian.
                var before = MainActivity.Instance;
                // Picking the second culture restarts the app, which the wait sees as a new
                // MainActivity.
                await DroidApp.OnMainAsync(() => settings.FindByName<ListView>("CulturesAvailableListView").SelectedItem = settings.CulturesAvailable[1]);
                await DroidApp.WaitForAsync(() => MainActivity.Instance != before);
                settings = await DroidApp.OpenFromMenuAsync<SettingsPage>();
                // After the restart, the clear-cache button reads in Russian and the second
                // culture stays selected.
                Assert.Equal("Очистить кэш", settings.FindByName<Button>("ClearCache").Text);
                Assert.True(settings.CulturesAvailable[1].IsSelected);

                // Log out: the toolbar's exit item ends on the sign-in page.
                await DroidApp.OnMainAsync(() => ((IMenuItemController)settings.ToolbarItems[0]).Activate());
                var signIn = await DroidApp.ShownAsync<SignInPage>();
                Assert.False(Preferences.ContainsKey(App.LoggedInKey));

                // Account deletion: confirm, give a reason, read the service's answer, back on the sign-in page.
                await DroidApp.TapAsync(signIn.FindByName<GoogleSignInButton>("GoogleButton"));
                // After signing back in with the Google button, the settings page holds the new
                // session's token, kept here for the check at the end.
                settings = await DroidApp.OpenFromMenuAsync<SettingsPage>();
                var token = settings.Client.JwtToken;
                Assert.NotNull(token);
                // The second button in the settings content starts the account deletion.
                await DroidApp.OnMainAsync(() => SettingsButton(settings, 1).SendClicked());
                // The first dialog confirms the deletion, the second takes the reason as text, and
                // the third shows the service's answer.
                await DroidApp.AnswerAsync();
                await DroidApp.AnswerAsync("Not needed any more");
                Assert.Equal("Your account has been deleted.", (await DroidApp.AnswerAsync()).Message);
                await DroidApp.ShownAsync<SignInPage>();
                // After the deletion the service rejects the old token.
                await Assert.ThrowsAsync<UnauthorizedAccessException>(() => GetBalanceRequest.GetBalance(service.User, token, null));
            }
            finally { (TranslateEx.TranslateExtension.ForcedCulture, Resources.Resource.Culture) = culture; }
        }
    }
}
