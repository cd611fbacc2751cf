/*
 * Exercises the menu popup of a signed-in app: its balance and refresh button, navigation from
 * each tile, the daily bonus, entering a referral code, the addresses it opens, and signing out
 * once the service rejects the account. Opened addresses are collected in
 * Launcher.OpenedAddresses, which keeps entries from earlier tests, so tests count entries before
 * acting and compare only what was added. The local OpenMenuAsync waits for the referral tile,
 * which a new account always has, as the sign that the menu has finished loading.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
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
    /// <summary>The menu popup, its daily bonus and referral code tiles, About, Telegram and the web version.</summary>
    public class MenuTests : IClassFixture<Service.TtsServiceFixture>
    {
        readonly Service.TtsServiceFixture service;

        public MenuTests(Service.TtsServiceFixture service) => this.service = service;

        /// <summary>
        /// The root NavigationPage; its CurrentPage and modal stack tell which page is showing
        /// after a tile is tapped.
        /// </summary>
        static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        // The menu has loaded once a new account's referral tile shows.
        static async Task<PopUpMenuPage> OpenMenuAsync()
        {
            var menu = await DroidApp.OpenMenuAsync();
            await DroidApp.TileAsync(menu, typeof(EnterReferralCodeTileType));
            return menu;
        }

        /// <summary>
        /// The first span of the balance label holds the number alone.
        /// </summary>
        static string Balance(PopUpMenuPage menu) => menu.FindByName<Label>("BalanceLabel").FormattedText.Spans[0].Text;

        [Fact]
        public async Task MenuShowsAndRefreshesTheBalanceAndEachTileOpensItsPage()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();
            // A new account shows the 1000 registration balance.
            await DroidApp.WaitForAsync(() => Balance(menu) == "1000");

            // The balance changes on the service; the refresh button shows it.
            await GetDailyBonusRequest.GetDailyBonusV2(service.User, account.JwtToken, account.Id, "1.0");
            // The second button in MenuGrid reloads the balance, so the 100 bonus taken on the
            // service moves it from 1000 to 1100.
            await DroidApp.OnMainAsync(() => menu.FindByName<Grid>("MenuGrid").Children.OfType<Button>().ElementAt(1).SendClicked());
            await DroidApp.WaitForAsync(() => Balance(menu) == "1100");
            await DroidApp.OnMainAsync(() => menu.FindByName<Grid>("MenuGrid").Children.OfType<Button>().First().SendClicked());

            foreach (var type in new[] { typeof(Referrals), typeof(Deposits), typeof(SettingsPage), typeof(AboutPage), typeof(TopUpPage), typeof(MyAudio) })
            {
                menu = await OpenMenuAsync();
                await DroidApp.TapTileAsync(menu, type);
                // The wait needs both the page type and an empty modal stack before the page is
                // popped.
                await DroidApp.WaitForAsync(() => Navigation.CurrentPage.GetType() == type && Navigation.Navigation.ModalStack.Count == 0);
                // With no products and no records, these two pages then tell so.
                if (type == typeof(TopUpPage))
                    await DroidApp.AnswerAsync(R.Ok);
                if (type == typeof(MyAudio))
                    await DroidApp.ShownAsync<DisplayAlertPopupPage>();
                // Popping to the root returns to the tabbed page, so each loop starts the menu
                // afresh.
                await DroidApp.OnMainAsync(() => Navigation.PopToRootAsync());
            }
        }

        [Fact]
        public async Task DailyBonusIsCollectedThenTellsWhenTheNextComes()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();
            int opened = Launcher.OpenedAddresses.Count;

            var tile = await DroidApp.TapTileAsync(menu, typeof(DailyBonusTileType));
            // The tile's dialog has a CollectDailyBonus button that collects the bonus.
            await DroidApp.AnswerAsync(R.CollectDailyBonus);
            var alert = await DroidApp.DialogAsync();
            Assert.Equal((R.BonusDepositReason, R.YouGotYourBonus + "\n+100"), (alert.Title, alert.Message));
            Assert.Equal("1100", await DroidApp.OnMainAsync(() => Balance(menu)));
            Assert.Equal(1100, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
            alert.Answer(R.Ok);
            // The wait lets the tile's spinner stop and every dialog close, so the second tap
            // starts from an idle tile.
            await DroidApp.WaitForAsync(() => !tile.ActivityIndicator.IsRunning && Screen.Dialogs.Count == 0);

            await DroidApp.TapTileAsync(menu, typeof(DailyBonusTileType));
            alert = await DroidApp.DialogAsync();
            // A second tap on the same day reports the wait until the next bonus: right after
            // collecting it is close to a day, so the pattern accepts 23 or 24 hours, followed by
            // a parenthesis.
            Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(R.NextBonusWillBeAvailable) + @" 2[34]:\d\d:\d\d \(", alert.Message);
            alert.Answer(R.Ok);
            await DroidApp.WaitForAsync(() => !tile.ActivityIndicator.IsRunning);
            // The balance is still 1100, so the second tap paid nothing.
            Assert.Equal(1100, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
            // Neither tap opens a browser.
            Assert.Equal(opened, Launcher.OpenedAddresses.Count);
        }

        [Fact]
        public async Task ReferralCodeOfAnotherAccountCreditsBoth()
        {
            // The parent signs in before the launch, so its unique id already exists as a code.
            var parent = await service.SignIn();
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();

            await DroidApp.TapTileAsync(menu, typeof(EnterReferralCodeTileType));
            var prompt = await DroidApp.DialogAsync();
            Assert.True(prompt.IsPrompt);
            prompt.Answer(parent.UniqueId);
            var alert = await DroidApp.DialogAsync();
            Assert.Contains(parent.Name, alert.Message);
            alert.Answer(R.Ok);

            // Each account ends at 2000: its 1000 registration plus a 1000 referral credit.
            Assert.Equal(2000, await GetBalanceRequest.GetBalance(service.User, parent.JwtToken, parent.Id));
            Assert.Equal(2000, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
            // After a code is used, the referral tile is removed from the menu.
            Assert.DoesNotContain(menu.FindByName<FlexLayout>("MenuItemsFlexLayout").Children, t => ((MenuTile)t).Type == typeof(EnterReferralCodeTileType));
        }

        [Fact]
        public async Task AboutLinksTelegramAndWebVersionOpenThroughTheLauncher()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            int opened = Launcher.OpenedAddresses.Count;
            var menu = await OpenMenuAsync();

            await DroidApp.TapTileAsync(menu, typeof(WebVersionType));
            // The web version tile opens exactly one address.
            await DroidApp.WaitForAsync(() => Launcher.OpenedAddresses.Count == opened + 1);
            await DroidApp.TapTileAsync(menu, typeof(AboutPage));
            var about = await DroidApp.ShownAsync<AboutPage>();
            // Selecting each About item in turn opens its address through the launcher.
            foreach (var item in about.MenuItems)
                await DroidApp.OnMainAsync(() => about.FindByName<ListView>("MenuItemsListView").SelectedItem = item);
            await DroidApp.OnMainAsync(() => Navigation.PopAsync());

            var telegram = await DroidApp.TitleButtonAsync(1);
            await DroidApp.OnMainAsync(() => telegram.SendClicked());
            var popup = await DroidApp.ShownAsync<TelegramPopupPage>();
            await DroidApp.OnMainAsync(() => popup.FindByName<Button>("GoToBotButton").SendClicked());
            await DroidApp.OnMainAsync(() => popup.FindByName<Button>("BackButton").SendClicked());
            await DroidApp.ShownAsync<Text2Speech>();

            // The expected order is the web version tile, the About items in list order, then the
            // bot button in the Telegram popup.
            Assert.Equal(new[]
            {
                "https://app.example/account/" + account.Id + "/manage?channel=Android",
                "https://play.google.com/store/apps/details?id=com.example.texttospeech",
                "https://JalsaRia.example/api/account/PrivacyPolicy",
                "mailto:support@JalsaRia.example?subject=" + account.Id + "_Android",
                "https://play.google.com/store/apps/developer?id=ExampleDeveloper",
                "https://t.me/JalsaRiaBot?start=Android",
            }, Launcher.OpenedAddresses.Skip(opened));
        }

        [Fact]
        public async Task MenuSignsOutAnAccountTheServiceNoLongerAccepts()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            // The account is deleted on the service while the app still holds its saved token.
            await DeleteAccountRequest.DeleteAccount(service.User, account.JwtToken, "deleted on the web");

            // Tapping the menu button makes the app call the service, which now rejects the token;
            // the app then shows the sign-in page and removes the saved account.
            var button = await DroidApp.TitleButtonAsync(0);
            await DroidApp.OnMainAsync(() => button.SendClicked());

            await DroidApp.ShownAsync<SignInPage>();
            Assert.False(Preferences.ContainsKey(App.LoggedInKey));
        }
    }
}
