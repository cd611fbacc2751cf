/*
 * Checks two service calls against the in-process service: switching the keep-files flag, and
 * reading back a paid subscription's expiry by its purchase token.
 */
using System;
using System.Threading.Tasks;
using TtsService;
using Utils;
using Xunit;

namespace TextToSpeechApp.Tests.Service {
    /// <summary>The two 003 calls that no screen of the phone app makes.</summary>
    public class ServiceTests : IClassFixture<TtsServiceFixture> {
        readonly TtsServiceFixture s;

        public ServiceTests(TtsServiceFixture s) => this.s = s;

        [Fact]
        public async Task Keep_files_switches_and_a_paid_subscription_gives_its_expiry_date() {
            var u = await s.SignIn();

            Assert.True(await SwitchKeepFilesValueRequest.SwitchKeepFiles(s.User, u.JwtToken, u.Id));
            // Each call flips the flag and returns its new value: on first for a new user, then
            // off.
            Assert.False(await SwitchKeepFilesValueRequest.SwitchKeepFiles(s.User, u.JwtToken, u.Id));

            string purchaseToken = Guid.NewGuid().ToString("N");
            var expires = DateTimeOffset.UtcNow.AddDays(30);
            // Registers the token with a 30-day expiry; GetExpDate must return that exact instant.
            Billing.RegisterPaidSubscription(purchaseToken, expires);
            Assert.Equal(expires, await SubscriptionUtils.GetExpDate(purchaseToken, s.User));
        }
    }
}
