/*
 * Requests a user's list of audio renders by posting the user id and the number to load to
 * GetRenders/, then parses the JSON reply as a sequence of AudioDto.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using Contracts;
using Dto;
using System.Collections.Generic;

namespace Utils {
    public static class AudioListRequest {
        public static async Task<IEnumerable<AudioDto>> RequestAudioList(string baseAddress, string jwtToken, string userId, int countToLoad) {
            AspNetUserDto request = new() { Id = userId, CountOfRenders = countToLoad };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetRenders/", request);

            // The status code is not checked, so an error body that is not a JSON array makes
            // deserialization throw.
            return JsonConvert.DeserializeObject<IEnumerable<AudioDto>>(await result.Content.ReadAsStringAsync());
        }
    }
}
