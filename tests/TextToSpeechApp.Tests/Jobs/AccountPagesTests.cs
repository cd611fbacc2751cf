using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
using TextToSpeechApp.Controls;
using TextToSpeechApp.Pages;
using TextToSpeechApp.Resources;
using TextToSpeechApp.Tests.Droid;
using Utils;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Xunit;

namespace TextToSpeechApp.Tests.Jobs
{
    /// <summary>Jobs 10-13: referrals, deposits, top up and premium, reached from the menu and the diamond.</summary>
    public class AccountPagesTests : IClassFixture<Service.TtsServiceFixture>
    {
        readonly Service.TtsServiceFixture service;

        public AccountPagesTests(Service.TtsServiceFixture service) => this.service = service;

        static T Shown<T>() where T : Page => Screen.ShownPages.LastOrDefault() as T;

        static Task<OpenDialog> Dialog(Func<OpenDialog, bool> which) => DroidApp.WaitForAsync(() => Screen.Dialogs.FirstOrDefault(which));

        static Task<TTSTabbedPage> Tabs() => DroidApp.WaitForAsync(() => Screen.ShownPages.OfType<TTSTabbedPage>().FirstOrDefault());

        static IEnumerable<Button> TitleButtons(TTSTabbedPage tabs) => ((StackLayout)NavigationPage.GetTitleView(tabs)).Children.OfType<Button>();

        // The menu button on the tabbed page's title, then the tile of the page.
        async Task<T> OpenFromMenu<T>() where T : Page
        {
            var tabs = await Tabs();
            await DroidApp.OnMainAsync(() => TitleButtons(tabs).First().SendClicked());
            var menu = await DroidApp.WaitForAsync(() => Shown<PopUpMenuPage>());
            await DroidApp.OnMainAsync(() =>
            {
                var tile = (View)menu.FindByName<FlexLayout>("MenuItemsFlexLayout").Children.OfType<MenuTile>().First(t => t.Type == typeof(T)).Content;
                foreach (var tap in tile.GestureRecognizers.OfType<TapGestureRecognizer>())
                    tap.SendTapped(tile);
            });
            return await DroidApp.WaitForAsync(() => Shown<T>());
        }

        [Fact]
        public async Task Referrals_list_income_refused_taken_code_and_copy()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            var child = await service.SignIn();
            var other = await service.SignIn();
            await EnterPromoCodeRequest.EnterPromoCode(service.User, child.JwtToken, child.Id, me.UniqueId);

            var page = await OpenFromMenu<Referrals>();
            var row = await DroidApp.WaitForAsync(() => page.ReferralsCollection.SingleOrDefault());
            Assert.Equal((child.Name, "1000"), (row.Name, row.Income));

            var copy = await DroidApp.OnMainAsync(() => page.FindByName<Button>("CopyReferalCode"));
            var edit = await DroidApp.OnMainAsync(() => ((StackLayout)copy.Parent).Children.OfType<Button>().First());
            string mine = "my" + Guid.NewGuid().ToString("N").Substring(0, 8);
            foreach (var code in new[] { other.UniqueId, mine })
            {
                await DroidApp.OnMainAsync(() => edit.SendClicked());
                (await Dialog(d => d.IsPrompt)).Answer(code);
                var answer = await Dialog(d => d.Title == Resource.TitleOfResultAlert);
                Assert.Equal(code == mine ? $"Your referral code is now {mine}." : $"The code {code} is already taken, please choose another one.", answer.Message);
                answer.Answer(Resource.Ok);
            }

            var header = (StackLayout)page.FindByName<ListView>("ReferralsListView").Header;
            Assert.Equal(mine, await DroidApp.OnMainAsync(() => header.Children.OfType<Label>().First().FormattedText.Spans.Last().Text));
            await DroidApp.OnMainAsync(() => copy.SendClicked());
            (await Dialog(d => d.Message == Resource.ReferralCodeHasBeenCopied)).Answer(Resource.Ok);
            Assert.Equal(mine, await Clipboard.GetTextAsync());
        }

        [Fact]
        public async Task Deposits_show_reason_names_and_amounts()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            await GetDailyBonusRequest.GetDailyBonusV2(service.User, me.JwtToken, me.Id, "1.0");

            var page = await OpenFromMenu<Deposits>();
            var rows = await DroidApp.WaitForAsync(() => page.DepositsCollection.Count == 2 ? page.DepositsCollection.ToList() : null);
            Assert.Equal(new[] { (Resource.BonusDepositReason, 100), (Resource.RegisterDepositReason, 1000) }, rows.Select(r => (r.DepositReason, r.Amount)));
        }

        [Fact]
        public async Task Top_up_says_nothing_to_buy_then_a_paid_purchase_credits_the_balance()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            try
            {
                var page = await OpenFromMenu<TopUpPage>();
                (await Dialog(d => d.Message == Resource.NoContent)).Answer(Resource.Ok);

                string token = Guid.NewGuid().ToString("N");
                CrossInAppBilling.AddProduct(ItemType.InAppPurchase, new InAppBillingProduct { ProductId = "10000", Name = "10000", Description = "10000 characters", LocalizedPrice = "$0.59", MicrosPrice = 590000 });
                CrossInAppBilling.LetPurchaseThrough("10000", token);
                TtsService.Billing.RegisterPaidTopUp(token, 59);
                var list = await DroidApp.OnMainAsync(() => page.FindByName<ListView>("IAPList"));
                await DroidApp.OnMainAsync(() => ((IListViewController)list).SendRefreshing());
                var item = await DroidApp.WaitForAsync(() => page.TopUpList.SingleOrDefault());
                await DroidApp.OnMainAsync(() => list.SelectedItem = item);

                (await Dialog(d => d.Message == Resource.YourBalanceWillBeTopedUpSoon)).Answer(Resource.Ok);
                Assert.Equal(11000, await GetBalanceRequest.GetBalance(service.User, me.JwtToken, me.Id));
                Assert.Equal(11000, ((App)Application.Current).Client.Balance);
            }
            finally
            {
                CrossInAppBilling.Reset();
            }
        }

        [Fact]
        public async Task Premium_none_available_then_restore_finds_no_subscription()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            try
            {
                var diamond = TitleButtons(await Tabs()).Last();
                await DroidApp.OnMainAsync(() => diamond.SendClicked());
                var none = await Dialog(d => d.Title == "PREMIUM");
                Assert.Equal("Premium plans are not available", none.Message);
                none.Answer(none.Buttons[0]);

                CrossInAppBilling.AddProduct(ItemType.Subscription, new InAppBillingProduct { ProductId = "1_month", Name = "Month", Description = "Premium for a month", LocalizedPrice = "$4.99" });
                await DroidApp.LaunchAsync(service.BaseAddress, () => Preferences.Set(App.LoggedInKey, Newtonsoft.Json.JsonConvert.SerializeObject(me)));
                await DroidApp.WaitForAsync(() => App.products.Any());
                diamond = TitleButtons(await Tabs()).Last();
                await DroidApp.OnMainAsync(() => diamond.SendClicked());
                var popup = await DroidApp.WaitForAsync(() => Shown<PopupGetPremiumPage>());
                Assert.Equal("1_month", popup.TopUpList.Single().ProductId);

                var list = await DroidApp.OnMainAsync(() => popup.Descendants().OfType<ListView>().Single());
                await DroidApp.OnMainAsync(() => ((StackLayout)list.Footer).Children.OfType<Button>().First(b => b.Text == Resource.RestorePurchase).SendClicked());
                var restored = await Dialog(d => d.Title == "PREMIUM");
                Assert.Equal("You have no active subscriptions", restored.Message);
                restored.Answer("Ok");
            }
            finally
            {
                CrossInAppBilling.Reset();
                App.products.Clear();
            }
        }
    }
}
