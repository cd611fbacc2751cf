/*
 * Deletes one render by posting the user id and file name to DeleteRender/, and returns the
 * server's JSON boolean reply.
 */
using Dto;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class DeleteRenderRequest {
        public static async Task<bool> DelereRender(string baseAddress, string jwtToken, string userId, string fileName) {
            AudioDto request = new() { UserId = userId, FileName = fileName};

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "DeleteRender/", request);

            // The status is not checked, so an error body that is not a boolean throws during
            // deserialization.
            return JsonConvert.DeserializeObject<bool>(await result.Content.ReadAsStringAsync());
        }
    }
}
