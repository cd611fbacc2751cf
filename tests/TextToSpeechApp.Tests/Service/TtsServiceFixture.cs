/*
 * Starts the TTS web service in this process and exposes its base address and the audio, user and
 * account endpoint URLs built from it. It also signs in new users and sends render requests, and
 * Dispose stops the host. Through IClassFixture xUnit creates one per test class, so that class's
 * tests share one service.
 */
using Contracts;
using Dto;
using Microsoft.AspNetCore.Builder;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;
using Utils;

namespace TextToSpeechApp.Tests.Service {
    /// <summary>The web service stand-in, started in-process on a free loopback port.</summary>
    public sealed class TtsServiceFixture : IDisposable {
        readonly WebApplication app;
        public readonly string BaseAddress, Audio, User, Account;

        public TtsServiceFixture() {
            // The base address is used as a prefix with no separator added, so each endpoint is
            // the address followed directly by its path.
            string baseAddress = BaseAddress = TtsService.Program.StartOnFreePort(out app);
            (Audio, User, Account) = (baseAddress + "api/Audio/", baseAddress + "api/UserApi/", baseAddress + "api/account/");
        }

        public async Task<AspNetUserDto> SignIn() {
            // A new GUID per call makes the e-mail, name and identifier unique, so each sign-in
            // creates a separate user.
            string id = Guid.NewGuid().ToString("N");
            using HttpClient client = new();
            var result = await client.PostAsJsonAsync(Account + "GoogleSignIn", new AspNetUserDto { Email = id + "@example.org", Name = "User " + id, LoginProvider = LoginProvider.Google, LoginIdentifier = id });
            return JsonConvert.DeserializeObject<AspNetUserDto>(await result.Content.ReadAsStringAsync());
        }

        /// <summary>Sends the text to be rendered in the voice given, else Nick's; returns the new file's name.</summary>
        public async Task<string> Render(AspNetUserDto account, string text, Voice voice = Voice.Nick, Language language = Language.EnglishUS) => (await RenderRequest.SendRenderRequest(Audio, account.JwtToken, account.Id,
            text, 1.0, voice, Emotion.Neutral, language, SpeechProvider.YaSpeechKit, "1.0", Platform.Android)).Value;

        public void Dispose() {
            // IDisposable is synchronous, so the async stop and dispose are waited on here,
            // stopping before disposing.
            app.StopAsync().GetAwaiter().GetResult();
            app.DisposeAsync().AsTask().GetAwaiter().GetResult();
        }
    }
}
