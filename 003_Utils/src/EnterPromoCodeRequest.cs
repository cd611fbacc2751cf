/*
 * Submits a promo code by sending it as the UniqueId of the user to SetParentUser, and returns the
 * raw reply body whatever the status code is, leaving its meaning to the caller.
 */
using Dto;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class EnterPromoCodeRequest {
        public static async Task<string> EnterPromoCode(string baseAddress, string jwtToken, string userId, string promoCode) {
            AspNetUserDto request = new() { Id = userId, UniqueId = promoCode };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "SetParentUser", request);

            return await result.Content.ReadAsStringAsync();
        }
    }
}
