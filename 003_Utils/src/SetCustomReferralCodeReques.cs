/*
 * Sets a user's custom referral code by posting the user id and the new UniqueId to
 * SetCustomUniqueId.
 */
using Dto;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class SetCustomReferralCodeReques {
        public static async Task<KeyValuePair<bool, string>> SetCustomReferralCode(string baseAddress, string jwtToken, string userId, string newUniqueId) {

            AspNetUserDto request = new() { Id = userId, UniqueId = newUniqueId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "SetCustomUniqueId", request);

            var content = await result.Content.ReadAsStringAsync();

            // Returns the success flag paired with the raw body, so a caller can show the server's
            // message when the code is refused.
            return new KeyValuePair<bool, string>(result.IsSuccessStatusCode, content);
        }
    }
}
