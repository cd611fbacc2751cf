/*
 * Toggles a user's keep-files setting by posting the user id to SwitchKeepFiles/, and returns the
 * boolean the server replies with.
 */
using Dto;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class SwitchKeepFilesValueRequest {
        public static async Task<bool> SwitchKeepFiles(string baseAddress, string jwtToken, string userId) {
            AspNetUserDto request = new() { Id = userId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "SwitchKeepFiles/", request);

            // A failed status throws before the body is parsed, so callers only ever get a boolean
            // from a successful reply.
            if (!result.IsSuccessStatusCode) {
                throw new Exception("Can't access the service");
            }

            return JsonConvert.DeserializeObject<bool>(await result.Content.ReadAsStringAsync());
        }
    }
}
