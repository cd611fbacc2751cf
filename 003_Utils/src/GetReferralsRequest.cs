/*
 * Lists a user's referrals by posting the user id to GetReferrals and deserializing the reply into
 * ReferralDto items with Newtonsoft.
 */
using Dto;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public class GetReferralsRequest {
        public static async Task<IEnumerable<ReferralDto>> GetReferrals(string baseAddress, string jwtToken, string userId) {

            AspNetUserDto request = new() { Id = userId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetReferrals", request);

            // The status code is not checked, so an error body that is not an array throws during
            // deserialization.
            return JsonConvert.DeserializeObject<IEnumerable<ReferralDto>>(await result.Content.ReadAsStringAsync());
        }
    }
}
