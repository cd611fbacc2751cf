using Contracts;
using Dto;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using System;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using TtsService;
using Utils;
using Xunit;

namespace TextToSpeechApp.Tests.Service {
    /// <summary>The web service stand-in, started in-process on a free loopback port.</summary>
    public sealed class TtsServiceFixture : IDisposable {
        readonly WebApplication app;
        public readonly string BaseAddress, Audio, User, Account;

        public TtsServiceFixture() {
            string baseAddress = BaseAddress = TtsService.Program.StartOnFreePort(out app);
            (Audio, User, Account) = (baseAddress + "api/Audio/", baseAddress + "api/UserApi/", baseAddress + "api/account/");
        }

        public async Task<AspNetUserDto> SignIn() {
            string id = Guid.NewGuid().ToString("N");
            using HttpClient client = new();
            var result = await client.PostAsJsonAsync(Account + "GoogleSignIn", new AspNetUserDto { Email = id + "@example.org", Name = "User " + id, LoginProvider = LoginProvider.Google, LoginIdentifier = id });
            return JsonConvert.DeserializeObject<AspNetUserDto>(await result.Content.ReadAsStringAsync());
        }

        public void Dispose() {
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }

    public class ServiceTests : IClassFixture<TtsServiceFixture> {
        readonly TtsServiceFixture s;

        public ServiceTests(TtsServiceFixture s) => this.s = s;

        Task<System.Collections.Generic.KeyValuePair<string, string>> Render(AspNetUserDto u, string text) =>
            RenderRequest.SendRenderRequest(s.Audio, u.JwtToken, u.Id, text, 1.0, Voice.Nick, Emotion.Neutral, Language.EnglishUS, SpeechProvider.YaSpeechKit, "1.0", Platform.Android);

        [Fact]
        public async Task Render_then_details_then_mp3_downloaded() {
            var u = await s.SignIn();
            const string text = "Hello there. This sentence is spoken by the stand-in of the web service.";
            string file = (await Render(u, text)).Value;

            AudioDto audio;
            var until = DateTime.UtcNow.AddSeconds(60);
            while ((audio = await AudioDetailsRequest.GetAudioDetails(s.Audio, u.JwtToken, u.Id, file)).RenderStatus == RenderStatus.Pending && DateTime.UtcNow < until)
                await Task.Delay(200);

            Assert.Equal(RenderStatus.Completed, audio.RenderStatus);
            Assert.InRange(audio.Lenght, 3, 8);
            using HttpClient client = new();
            Assert.True((await client.GetByteArrayAsync(s.Audio + audio.Mp3Link)).Length > 10000);
            Assert.Equal(1000 - text.Length, await GetBalanceRequest.GetBalance(s.User, u.JwtToken, u.Id));

            var refused = await Render(u, new string('a', 1000));
            Assert.Equal("NotEnoughCoins", refused.Key);
            Assert.Null(refused.Value);
        }

        [Fact]
        public async Task Render_list_newest_first_and_delete() {
            var u = await s.SignIn();
            string first = (await Render(u, "One.")).Value, second = (await Render(u, "Two.")).Value;

            Assert.Equal(new[] { second, first }, (await AudioListRequest.RequestAudioList(s.Audio, u.JwtToken, u.Id, 10)).Select(a => a.FileName));
            Assert.True(await DeleteRenderRequest.DelereRender(s.Audio, u.JwtToken, u.Id, first));
            Assert.False(await DeleteRenderRequest.DelereRender(s.Audio, u.JwtToken, u.Id, first));
            Assert.Equal(new[] { second }, (await AudioListRequest.RequestAudioList(s.Audio, u.JwtToken, u.Id, 10)).Select(a => a.FileName));
        }

        [Fact]
        public async Task Balance_and_unknown_token_refused() {
            var u = await s.SignIn();

            Assert.Equal(1000, await GetBalanceRequest.GetBalance(s.User, u.JwtToken, u.Id));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => GetBalanceRequest.GetBalance(s.User, "not-issued", u.Id));
        }

        [Fact]
        public async Task Deposits_newest_first() {
            var u = await s.SignIn();
            await Render(u, "Four");

            var deposits = (await GetDepositsRequest.GetDeposits(s.User, u.JwtToken, u.Id)).ToList();
            Assert.Equal(new[] { (DepositReason.Render, -4), (DepositReason.Registration, 1000) }, deposits.Select(d => (d.DepositReason, d.Amount)));
        }

        [Fact]
        public async Task Promo_code_entered_once_links_referral_and_credits_both() {
            var parent = await s.SignIn();
            var child = await s.SignIn();
            Assert.True(await IsEnterPromocodeAvailableRequest.IsEnterPromocodeAvailable(s.User, child.JwtToken, child.Id));

            Assert.Contains(parent.Name, await EnterPromoCodeRequest.EnterPromoCode(s.User, child.JwtToken, child.Id, parent.UniqueId));

            Assert.False(await IsEnterPromocodeAvailableRequest.IsEnterPromocodeAvailable(s.User, child.JwtToken, child.Id));
            Assert.Contains("only once", await EnterPromoCodeRequest.EnterPromoCode(s.User, child.JwtToken, child.Id, parent.UniqueId));
            var referral = Assert.Single(await GetReferralsRequest.GetReferrals(s.User, parent.JwtToken, parent.Id));
            Assert.Equal((child.Name, 1000), (referral.Name, referral.Income));
            Assert.Equal(2000, await GetBalanceRequest.GetBalance(s.User, parent.JwtToken, parent.Id));
            Assert.Equal(2000, await GetBalanceRequest.GetBalance(s.User, child.JwtToken, child.Id));
        }

        [Fact]
        public async Task Custom_referral_code_set_then_refused_when_taken() {
            var a = await s.SignIn();
            var b = await s.SignIn();
            string code = "C" + Guid.NewGuid().ToString("N").Substring(0, 8);

            Assert.True((await SetCustomReferralCodeReques.SetCustomReferralCode(s.User, a.JwtToken, a.Id, code)).Key);
            var taken = await SetCustomReferralCodeReques.SetCustomReferralCode(s.User, b.JwtToken, b.Id, code);

            Assert.False(taken.Key);
            Assert.Contains("already taken", taken.Value);
            Assert.Contains(a.Name, await EnterPromoCodeRequest.EnterPromoCode(s.User, b.JwtToken, b.Id, code));
        }

        [Fact]
        public async Task Daily_bonus_collected_once_a_day() {
            var u = await s.SignIn();
            Assert.True((await GetDailyBonusRequest.GetDailyBonusStatus(s.User, u.JwtToken)).IsAvailable);

            Assert.Equal(100, (await GetDailyBonusRequest.GetDailyBonusV2(s.User, u.JwtToken, u.Id, "1.0")).AmountReceived);

            var status = await GetDailyBonusRequest.GetDailyBonusStatus(s.User, u.JwtToken);
            Assert.False(status.IsAvailable);
            Assert.Matches(@"^23:59:\d\d$", status.StringTimeNextBonusAvailable);
            Assert.False(await IsDailyBonusAvailableRequest.IsDailyBonusAvailable(s.User, u.JwtToken, u.Id));
            Assert.True((await GetDailyBonusRequest.GetDailyBonusV2(s.User, u.JwtToken, u.Id, "1.0")).AmountReceived < 0);
            Assert.Equal(1100, await GetBalanceRequest.GetBalance(s.User, u.JwtToken, u.Id));
        }

        [Fact]
        public async Task Keep_files_switches() {
            var u = await s.SignIn();

            Assert.True(await SwitchKeepFilesValueRequest.SwitchKeepFiles(s.User, u.JwtToken, u.Id));
            Assert.False(await SwitchKeepFilesValueRequest.SwitchKeepFiles(s.User, u.JwtToken, u.Id));
        }

        [Fact]
        public async Task Deleted_account_token_refused() {
            var u = await s.SignIn();

            Assert.NotEmpty(await DeleteAccountRequest.DeleteAccount(s.User, u.JwtToken, "no longer needed"));
            await Assert.ThrowsAsync<UnauthorizedAccessException>(() => GetBalanceRequest.GetBalance(s.User, u.JwtToken, u.Id));
        }

        [Fact]
        public async Task Subscription_refused_unless_store_receipt_registered() {
            var u = await s.SignIn();
            string purchaseToken = Guid.NewGuid().ToString("N");
            SendSubscriptionDetailsAndGetUpdateRequest.LastTimeIsPremiumActiveChecked = DateTimeOffset.MinValue;
            Assert.False(await SendSubscriptionDetailsAndGetUpdateRequest.GetSubscriptionStatus(s.User, u.JwtToken));

            var refused = await SendSubscriptionDetailsAndGetUpdateRequest.SendSubscriptionToBackend(s.User, u.JwtToken, "premium", "order", purchaseToken, Platform.Android);
            Assert.Equal(SubscriptionStatusResponse.PurchaseDoesntExist, refused.SubscriptionStatusResponse);

            var expires = DateTimeOffset.UtcNow.AddDays(30);
            Billing.RegisterPaidSubscription(purchaseToken, expires);
            var active = await SendSubscriptionDetailsAndGetUpdateRequest.SendSubscriptionToBackend(s.User, u.JwtToken, "premium", "order", purchaseToken, Platform.Android);
            Assert.Equal((SubscriptionStatusResponse.Active, expires), (active.SubscriptionStatusResponse, active.ExpirationDate));
            SendSubscriptionDetailsAndGetUpdateRequest.LastTimeIsPremiumActiveChecked = DateTimeOffset.MinValue;
            Assert.True(await SendSubscriptionDetailsAndGetUpdateRequest.GetSubscriptionStatus(s.User, u.JwtToken));
            Assert.Equal(expires, await SubscriptionUtils.GetExpDate(purchaseToken, s.User));

            SendSubscriptionDetailsAndGetUpdateRequest.LastTimeIsPremiumActiveChecked = DateTimeOffset.MinValue;
            SendSubscriptionDetailsAndGetUpdateRequest.IsPremiumActive = false;
        }

        [Fact]
        public async Task Top_up_refused_unless_store_receipt_registered_then_credited_once() {
            var u = await s.SignIn();
            var purchase = new PurchaseDto { PurchToken = Guid.NewGuid().ToString("N"), ProductId = "10000", UserId = u.Id };
            Assert.False(await SendInAppPurchToServer.TopUpPurchased(purchase, s.User, u.JwtToken));

            Billing.RegisterPaidTopUp(purchase.PurchToken, 59);

            Assert.True(await SendInAppPurchToServer.TopUpPurchased(purchase, s.User, u.JwtToken));
            Assert.False(await SendInAppPurchToServer.TopUpPurchased(purchase, s.User, u.JwtToken));
            Assert.Equal(11000, await GetBalanceRequest.GetBalance(s.User, u.JwtToken, u.Id));
        }

        [Fact]
        public async Task Product_list_is_the_price_list() {
            var u = await s.SignIn();

            Assert.Equal(new[] { "1000", "10000", "100000", "500000", "1000000" }, await GetListOfProductsRequest.GetListOfProductsAsync(u.Id, s.User, u.JwtToken));
        }
    }
}
