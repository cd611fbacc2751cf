/*
 * Tests shared library code outside the UI: the voice catalogue's save and restore, price lookup,
 * VK redirect parsing, SecureJalsaRia encryption, and the random code and per-user lock helpers.
 * The catalogue test points HOME at an empty temporary folder and loads Contracts into a fresh
 * load context for each simulated launch, so no earlier voicelist or static state is seen.
 */
using Contracts;
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Utils;
using Xunit;

namespace TextToSpeechApp.Tests.Libraries
{
    public class LibraryTests
    {
        // VoiceOption restores its catalogue once per load of Contracts, so each "launch" loads it anew.
        private static IList LoadVoiceList(out Type voiceOption)
        {
            // A new collectible AssemblyLoadContext gives a separate copy of Contracts with its
            // own static fields, so VoiceOption's static setup runs again as in a new process.
            var context = new AssemblyLoadContext("launch", true);
            voiceOption = context.LoadFromAssemblyPath(typeof(VoiceOption).Assembly.Location).GetType("Contracts.VoiceOption");
            // Reached by reflection because the type comes from the new context, not the one this
            // test was compiled against.
            return (IList)voiceOption.GetField("VoiceList").GetValue(null);
        }

        [Fact]
        public void VoiceCatalogueIsBuiltInUntilSavedThenRestoredFromTheFile()
        {
            string home = Environment.GetEnvironmentVariable("HOME");
            // An empty home with a Documents folder, so the voicelist path can be resolved and no
            // file is there yet.
            var fresh = Directory.CreateTempSubdirectory();
            fresh.CreateSubdirectory("Documents");
            Environment.SetEnvironmentVariable("HOME", fresh.FullName);
            try
            {
                string file = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), "voicelist");
                var builtIn = LoadVoiceList(out Type voiceOption);
                Assert.True(builtIn.Count > 1);
                // Exactly one voice in the built-in list is selected.
                Assert.Single(builtIn.Cast<object>(), v => (bool)voiceOption.GetProperty("IsSelected").GetValue(v));
                Assert.False(File.Exists(file));

                // Removing the first voice makes the list differ from the built-in one, so after
                // VoiceListChanged saves it, a matching count and first name on reload show it
                // came from the file.
                builtIn.RemoveAt(0);
                ((Action)voiceOption.GetField("VoiceListChanged").GetValue(null))();
                Assert.True(File.Exists(file));

                var name = voiceOption.GetProperty("VoiceName");
                var restored = LoadVoiceList(out voiceOption);
                Assert.Equal(builtIn.Count, restored.Count);
                Assert.Equal(name.GetValue(builtIn[0]), voiceOption.GetProperty("VoiceName").GetValue(restored[0]));
            }
            finally
            {
                // HOME is restored for later tests; the temporary folder is left in place.
                Environment.SetEnvironmentVariable("HOME", home);
            }
        }

        [Fact]
        public void PricesGiveTheAmountOfAKnownPriceAndThrowOnAnUnknownOne()
        {
            // The price 59 maps to 10000; 60 has no entry and throws.
            Assert.Equal(10000, Prices.GetAmountToAdd(59));
            Assert.Throws<InvalidOperationException>(() => Prices.GetAmountToAdd(60));
        }

        [Fact]
        public void VkRedirectLinkIsResolved()
        {
            // The token must come back as "a1b2", without the "%26c" that follows it; expires_in
            // 86400 and user_id 42 come back as numbers.
            var dto = AuthTools.ResolveVkAuthLink("https://oauth.vk.com/blank.html#access_token=a1b2%26c&expires_in=86400&user_id=42");

            Assert.Equal("a1b2", dto.Token);
            Assert.Equal(42, dto.Id);
            Assert.Equal(86400, dto.ExpiresIn);
        }

        [Fact]
        public void EncryptedTextComesBackOnlyWithItsKey()
        {
            string cipher = SecureJalsaRia.Encrypt("Привет, world", "key-1");

            Assert.NotEqual("Привет, world", cipher);
            Assert.Equal("Привет, world", SecureJalsaRia.Decrypt(cipher, "key-1"));
            // A wrong key may throw CryptographicException or return other text; either passes,
            // and only getting the original text back fails.
            try
            {
                Assert.NotEqual("Привет, world", SecureJalsaRia.Decrypt(cipher, "key-2"));
            }
            catch (System.Security.Cryptography.CryptographicException) { }
        }

        [Fact]
        public void RandomStringIsEightLettersOrDigitsAndAUserLocksOnce()
        {
            string code = ConcurrentRandomiser.GetRandomString();
            Assert.Equal(8, code.Length);
            Assert.All(code, c => Assert.True(char.IsLetterOrDigit(c)));

            string user = Guid.NewGuid().ToString();
            // A lock succeeds once per user, fails while held and succeeds again after Unlock; the
            // last Unlock leaves it free.
            Assert.True(UserLockConcurrencyIsNotExtension.Lock(user));
            Assert.False(UserLockConcurrencyIsNotExtension.Lock(user));
            Assert.True(UserLockConcurrencyIsNotExtension.Unlock(user));
            Assert.True(UserLockConcurrencyIsNotExtension.Lock(user));
            UserLockConcurrencyIsNotExtension.Unlock(user);
        }
    }
}
