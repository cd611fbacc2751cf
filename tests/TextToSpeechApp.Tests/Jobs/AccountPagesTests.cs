/*
 * Drives a signed-in app through its referrals, deposits, top-up and premium screens against a
 * shared service fixture, checking both what the pages show and what the service then reports.
 * Each test launches a fresh app with a newly signed-in account, whose balance starts at the 1000
 * registration deposit. The two billing tests add products and purchases to the static
 * CrossInAppBilling state and undo that in finally, so later tests start with no products. Dialogs
 * are picked by title or message, so the right one is answered when more than one is open.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Plugin.InAppBilling;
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
    /// <summary>Referrals, deposits, top up and premium, reached from the menu and the diamond.</summary>
    public class AccountPagesTests : IClassFixture<Service.TtsServiceFixture>
    {
        /// <summary>
        /// xUnit creates one fixture for the whole class, so every test here signs in new accounts
        /// on the same service.
        /// </summary>
        readonly Service.TtsServiceFixture service;

        public AccountPagesTests(Service.TtsServiceFixture service) => this.service = service;

        [Fact]
        public async Task Referrals_list_income_refused_taken_code_and_copy()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            // The child enters my unique id as a promo code, which makes it my referral; the other
            // account is only there so its unique id exists as a code that is already taken.
            var child = await service.SignIn();
            var other = await service.SignIn();
            await EnterPromoCodeRequest.EnterPromoCode(service.User, child.JwtToken, child.Id, me.UniqueId);

            var page = await DroidApp.OpenFromMenuAsync<Referrals>();
            // SingleOrDefault gives null while the list is empty, so the wait keeps polling; if
            // more than one row appears, it throws and the test fails.
            var row = await DroidApp.WaitForAsync(() => page.ReferralsCollection.SingleOrDefault());
            Assert.Equal((child.Name, "1000"), (row.Name, row.Income));

            var copy = await DroidApp.OnMainAsync(() => page.FindByName<Button>("CopyReferalCode"));
            // The edit button has no name to look up, so it is taken as the first button in the
            // same StackLayout as the copy button.
            var edit = await DroidApp.OnMainAsync(() => ((StackLayout)copy.Parent).Children.OfType<Button>().First());
            // A random suffix keeps the chosen code unique among all tests and runs that share the
            // service.
            string mine = "my" + Guid.NewGuid().ToString("N").Substring(0, 8);
            // The taken code goes first and must be refused, then the fresh code must be accepted;
            // the header and the clipboard are later expected to hold the accepted one.
            foreach (var code in new[] { other.UniqueId, mine })
            {
                await DroidApp.OnMainAsync(() => edit.SendClicked());
                (await DroidApp.DialogAsync(d => d.IsPrompt)).Answer(code);
                var answer = await DroidApp.DialogAsync(d => d.Title == Resource.TitleOfResultAlert);
                Assert.Equal(code == mine ? $"Your referral code is now {mine}." : $"The code {code} is already taken, please choose another one.", answer.Message);
                answer.Answer(Resource.Ok);
            }

            var header = (StackLayout)page.FindByName<ListView>("ReferralsListView").Header;
            // The last span of the header's first label shows the account's current code.
            Assert.Equal(mine, await DroidApp.OnMainAsync(() => header.Children.OfType<Label>().First().FormattedText.Spans.Last().Text));
            await DroidApp.OnMainAsync(() => copy.SendClicked());
            (await DroidApp.DialogAsync(d => d.Message == Resource.ReferralCodeHasBeenCopied)).Answer(Resource.Ok);
            Assert.Equal(mine, await Clipboard.GetTextAsync());
        }

        [Fact]
        public async Task Deposits_show_reason_names_and_amounts()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            // Collecting the daily bonus adds a deposit of 100, so the page should list two rows:
            // the bonus of 100, then the registration deposit of 1000.
            await GetDailyBonusRequest.GetDailyBonusV2(service.User, me.JwtToken, me.Id, "1.0");

            var page = await DroidApp.OpenFromMenuAsync<Deposits>();
            // Returning null until both rows have loaded keeps WaitForAsync polling, and ToList
            // copies the rows on the main thread.
            var rows = await DroidApp.WaitForAsync(() => page.DepositsCollection.Count == 2 ? page.DepositsCollection.ToList() : null);
            Assert.Equal(new[] { (Resource.BonusDepositReason, 100), (Resource.RegisterDepositReason, 1000) }, rows.Select(r => (r.DepositReason, r.Amount)));
        }

        [Fact]
        public async Task Top_up_says_nothing_to_buy_then_a_paid_purchase_credits_the_balance()
        {
            var me = await DroidApp.LaunchSignedInAsync(service);
            try
            {
                // No products are registered yet, so opening the page brings up the NoContent
                // dialog.
                var page = await DroidApp.OpenFromMenuAsync<TopUpPage>();
                (await DroidApp.DialogAsync(d => d.Message == Resource.NoContent)).Answer(Resource.Ok);

                string token = Guid.NewGuid().ToString("N");
                // The product is added, its purchase is set to succeed with a fresh token, and the
                // service is told that this token pays for a top-up.
                CrossInAppBilling.AddProduct(ItemType.InAppPurchase, new InAppBillingProduct { ProductId = "10000", Name = "10000", Description = "10000 characters", LocalizedPrice = "$0.59", MicrosPrice = 590000 });
                CrossInAppBilling.LetPurchaseThrough("10000", token);
                TtsService.Billing.RegisterPaidTopUp(token, 59);
                var list = await DroidApp.OnMainAsync(() => page.FindByName<ListView>("IAPList"));
                // SendRefreshing starts the list's pull-to-refresh, so the page loads the product
                // it did not find when it opened.
                await DroidApp.OnMainAsync(() => ((IListViewController)list).SendRefreshing());
                var item = await DroidApp.WaitForAsync(() => page.TopUpList.SingleOrDefault());
                // Selecting the item starts the purchase.
                await DroidApp.OnMainAsync(() => list.SelectedItem = item);

                (await DroidApp.DialogAsync(d => d.Message == Resource.YourBalanceWillBeTopedUpSoon)).Answer(Resource.Ok);
                // 11000 is the starting 1000 plus the 10000 characters bought; the service and the
                // app's own client must both show it.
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
                var diamond = await DroidApp.TitleButtonAsync(2);
                await DroidApp.OnMainAsync(() => diamond.SendClicked());
                // With no subscription products, the diamond shows a PREMIUM alert instead of the
                // premium popup.
                var none = await DroidApp.DialogAsync(d => d.Title == "PREMIUM");
                Assert.Equal("Premium plans are not available", none.Message);
                none.Answer(none.Buttons[0]);

                CrossInAppBilling.AddProduct(ItemType.Subscription, new InAppBillingProduct { ProductId = "1_month", Name = "Month", Description = "Premium for a month", LocalizedPrice = "$4.99" });
                // Launching again with the same account makes the app load its products at start,
                // now that a subscription exists; the wait on App.products confirms they arrived
                // before the diamond is tapped.
                await DroidApp.LaunchAsync(service.BaseAddress, () => Preferences.Set(App.LoggedInKey, Newtonsoft.Json.JsonConvert.SerializeObject(me)));
                await DroidApp.WaitForAsync(() => App.products.Any());
                diamond = await DroidApp.TitleButtonAsync(2);
                await DroidApp.OnMainAsync(() => diamond.SendClicked());
                var popup = await DroidApp.ShownAsync<PopupGetPremiumPage>();
                Assert.Equal("1_month", popup.TopUpList.Single().ProductId);

                var list = await DroidApp.OnMainAsync(() => popup.Descendants().OfType<ListView>().Single());
                // The restore button is found in the list footer by its text.
                await DroidApp.OnMainAsync(() => ((StackLayout)list.Footer).Children.OfType<Button>().First(b => b.Text == Resource.RestorePurchase).SendClicked());
                var restored = await DroidApp.DialogAsync(d => d.Title == "PREMIUM");
                Assert.Equal("You have no active subscriptions", restored.Message);
                restored.Answer("Ok");
            }
            finally
            {
                CrossInAppBilling.Reset();
                // App.products is static and is cleared too, or later tests would see the
                // subscription.
                App.products.Clear();
            }
        }
    }
}
