/*
 * Fetches a user's deposit history by posting the user id to GetDeposits and parsing the reply as
 * DepositDto items; a JSON null body yields null rather than an empty sequence.
 */
using Dto;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class GetDepositsRequest {
        public static async Task<IEnumerable<DepositDto>> GetDeposits(string baseAddress, string jwtToken, string userId) {
            AspNetUserDto request = new() { Id = userId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetDeposits", request);

            return JsonConvert.DeserializeObject<IEnumerable<DepositDto>>(await result.Content.ReadAsStringAsync());
        }
    }
}
