/*
 * Asks whether the user may still enter a promo code by posting the user id to
 * IsEnterPromocodeAvailable and returning the JSON boolean reply; nothing checks the status, so an
 * error body that is not a boolean throws on parse.
 */
using Dto;
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class IsEnterPromocodeAvailableRequest {
        public static async Task<bool> IsEnterPromocodeAvailable(string baseAddress, string jwtToken, string userId) {
            AspNetUserDto request = new() { Id = userId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "IsEnterPromocodeAvailable", request);

            return JsonConvert.DeserializeObject<bool>(await result.Content.ReadAsStringAsync());
        }
    }
}
