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
    /// <summary>Jobs 7, 8, 9 and 15: the menu popup, its daily bonus and referral code tiles, About, Telegram and the web version.</summary>
    public class MenuTests : IClassFixture<Service.TtsServiceFixture>
    {
        readonly Service.TtsServiceFixture service;

        public MenuTests(Service.TtsServiceFixture service) => this.service = service;

        static T Shown<T>() where T : Page => Screen.ShownPages.LastOrDefault() as T;

        static NavigationPage Navigation => (NavigationPage)Application.Current.MainPage;

        static Task<OpenDialog> DialogAsync() => DroidApp.WaitForAsync(() => Screen.Dialogs.SingleOrDefault());

        static Task<Button> TitleButtonAsync(int index) => DroidApp.WaitForAsync(() =>
            (NavigationPage.GetTitleView(Screen.ShownPages.OfType<TTSTabbedPage>().FirstOrDefault() ?? new Page()) as StackLayout)?.Children.OfType<Button>().ElementAt(index));

        // The menu button, first in the tabbed page's title bar; the menu has loaded once a new account's referral tile shows.
        static async Task<PopUpMenuPage> OpenMenuAsync()
        {
            var button = await TitleButtonAsync(0);
            await DroidApp.OnMainAsync(() => button.SendClicked());
            var menu = await DroidApp.WaitForAsync(() => Shown<PopUpMenuPage>());
            await TileAsync(menu, typeof(EnterReferralCodeTileType));
            return menu;
        }

        static Task<MenuTile> TileAsync(PopUpMenuPage menu, Type type) =>
            DroidApp.WaitForAsync(() => menu.FindByName<FlexLayout>("MenuItemsFlexLayout").Children.Cast<MenuTile>().FirstOrDefault(t => t.Type == type));

        static async Task<MenuTile> TapTileAsync(PopUpMenuPage menu, Type type)
        {
            var tile = await TileAsync(menu, type);
            await DroidApp.OnMainAsync(() => { foreach (var r in tile.Content.GestureRecognizers.OfType<TapGestureRecognizer>()) r.SendTapped(tile.Content); });
            return tile;
        }

        static string Balance(PopUpMenuPage menu) => menu.FindByName<Label>("BalanceLabel").FormattedText.Spans[0].Text;

        [Fact]
        public async Task MenuShowsAndRefreshesTheBalanceAndEachTileOpensItsPage()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();
            await DroidApp.WaitForAsync(() => Balance(menu) == "1000");

            // The balance changes on the service; the refresh button shows it.
            await GetDailyBonusRequest.GetDailyBonusV2(service.User, account.JwtToken, account.Id, "1.0");
            await DroidApp.OnMainAsync(() => menu.FindByName<Grid>("MenuGrid").Children.OfType<Button>().ElementAt(1).SendClicked());
            await DroidApp.WaitForAsync(() => Balance(menu) == "1100");
            await DroidApp.OnMainAsync(() => menu.FindByName<Grid>("MenuGrid").Children.OfType<Button>().First().SendClicked());

            foreach (var type in new[] { typeof(Referrals), typeof(Deposits), typeof(SettingsPage), typeof(AboutPage), typeof(TopUpPage), typeof(MyAudio) })
            {
                menu = await OpenMenuAsync();
                await TapTileAsync(menu, type);
                await DroidApp.WaitForAsync(() => Navigation.CurrentPage.GetType() == type && Navigation.Navigation.ModalStack.Count == 0);
                // With no products and no records, these two pages then tell so.
                if (type == typeof(TopUpPage))
                    (await DialogAsync()).Answer(R.Ok);
                if (type == typeof(MyAudio))
                    await DroidApp.WaitForAsync(() => Shown<DisplayAlertPopupPage>());
                await DroidApp.OnMainAsync(() => Navigation.PopToRootAsync());
            }
        }

        [Fact]
        public async Task DailyBonusIsCollectedThenTellsWhenTheNextComes()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();

            var tile = await TapTileAsync(menu, typeof(DailyBonusTileType));
            (await DialogAsync()).Answer(R.CollectDailyBonus);
            var alert = await DialogAsync();
            Assert.Equal((R.BonusDepositReason, R.YouGotYourBonus + "\n+100"), (alert.Title, alert.Message));
            Assert.Equal("1100", await DroidApp.OnMainAsync(() => Balance(menu)));
            Assert.Equal(1100, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
            alert.Answer(R.Ok);
            await DroidApp.WaitForAsync(() => !tile.ActivityIndicator.IsRunning && Screen.Dialogs.Count == 0);

            await TapTileAsync(menu, typeof(DailyBonusTileType));
            alert = await DialogAsync();
            Assert.Matches("^" + System.Text.RegularExpressions.Regex.Escape(R.NextBonusWillBeAvailable) + @" 2[34]:\d\d:\d\d \(", alert.Message);
            alert.Answer(R.Ok);
            await DroidApp.WaitForAsync(() => !tile.ActivityIndicator.IsRunning);
            Assert.Equal(1100, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
        }

        [Fact]
        public async Task ReferralCodeOfAnotherAccountCreditsBoth()
        {
            var parent = await service.SignIn();
            var account = await DroidApp.LaunchSignedInAsync(service);
            var menu = await OpenMenuAsync();

            await TapTileAsync(menu, typeof(EnterReferralCodeTileType));
            var prompt = await DialogAsync();
            Assert.True(prompt.IsPrompt);
            prompt.Answer(parent.UniqueId);
            var alert = await DialogAsync();
            Assert.Contains(parent.Name, alert.Message);
            alert.Answer(R.Ok);

            Assert.Equal(2000, await GetBalanceRequest.GetBalance(service.User, parent.JwtToken, parent.Id));
            Assert.Equal(2000, await GetBalanceRequest.GetBalance(service.User, account.JwtToken, account.Id));
            Assert.DoesNotContain(menu.FindByName<FlexLayout>("MenuItemsFlexLayout").Children, t => ((MenuTile)t).Type == typeof(EnterReferralCodeTileType));
        }

        [Fact]
        public async Task AboutLinksTelegramAndWebVersionOpenThroughTheLauncher()
        {
            var account = await DroidApp.LaunchSignedInAsync(service);
            int opened = Launcher.OpenedAddresses.Count;
            var menu = await OpenMenuAsync();

            await TapTileAsync(menu, typeof(WebVersionType));
            await DroidApp.WaitForAsync(() => Launcher.OpenedAddresses.Count == opened + 1);
            await TapTileAsync(menu, typeof(AboutPage));
            var about = await DroidApp.WaitForAsync(() => Shown<AboutPage>());
            foreach (var item in about.MenuItems)
                await DroidApp.OnMainAsync(() => about.FindByName<ListView>("MenuItemsListView").SelectedItem = item);
            await DroidApp.OnMainAsync(() => Navigation.PopAsync());

            var telegram = await TitleButtonAsync(1);
            await DroidApp.OnMainAsync(() => telegram.SendClicked());
            var popup = await DroidApp.WaitForAsync(() => Shown<TelegramPopupPage>());
            await DroidApp.OnMainAsync(() => popup.FindByName<Button>("GoToBotButton").SendClicked());
            await DroidApp.OnMainAsync(() => popup.FindByName<Button>("BackButton").SendClicked());
            await DroidApp.WaitForAsync(() => Shown<Text2Speech>());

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
            await DeleteAccountRequest.DeleteAccount(service.User, account.JwtToken, "deleted on the web");

            var button = await TitleButtonAsync(0);
            await DroidApp.OnMainAsync(() => button.SendClicked());

            await DroidApp.WaitForAsync(() => Shown<SignInPage>());
            Assert.False(Preferences.ContainsKey(App.LoggedInKey));
        }
    }
}
