/*
 * Fetches details of one audio file: posts the user id and file name as JSON to GetAudioDetails/
 * with a bearer token, then parses the reply with Newtonsoft into the same AudioDto type used for
 * the request.
 */
using Dto;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class AudioDetailsRequest {
        public static async Task<AudioDto> GetAudioDetails(string baseAddress, string jwtToken, string userId, string fileName) {
            AudioDto request = new() { UserId = userId, FileName = fileName};

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetAudioDetails/", request);

            return JsonConvert.DeserializeObject<AudioDto>(await result.Content.ReadAsStringAsync());
        }
    }
}
