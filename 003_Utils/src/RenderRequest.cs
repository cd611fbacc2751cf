/*
 * Submits text for speech rendering: packs the text with the voice, emotion, language, speed,
 * speech provider, app version and platform into a UserRenderDto, posts it to RenderV2 and parses
 * the reply as a pair of strings.
 */
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using Contracts;
using Dto;

using Newtonsoft.Json;

namespace Utils {
    public static class RenderRequest {
        public static async Task<KeyValuePair<string, string>> SendRenderRequest(
            string baseAddress, 
            string jwtToken, 
            string userId, 
            string text, 
            double speed, 
            Voice voice, 
            Emotion emotion, 
            Language lang,
            SpeechProvider speechProvider,
            string version,
            Platform platform) {

            UserRenderDto renderDto = new() { Emotion = emotion, Language = lang, Speed = speed, Text = text, UserId = userId, Voice = voice, SpeechProvider = speechProvider, AppVersion = version, Platform = platform }; 

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "RenderV2", renderDto);
            string content = await result.Content.ReadAsStringAsync();

            // Newtonsoft reads the pair from a JSON object with Key and Value members; the status
            // is not checked, so an error body of any other shape throws here.
            return JsonConvert.DeserializeObject<KeyValuePair<string, string>>(await result.Content.ReadAsStringAsync());
        }
    }
}
