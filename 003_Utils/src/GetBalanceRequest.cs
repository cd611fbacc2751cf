/*
 * Reads a user's balance: posts the user id to GetBalance and returns the Balance field of the
 * AspNetUserDto that the server sends back.
 */
using Dto;
using Newtonsoft.Json;
using System;
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class GetBalanceRequest {
        public static async Task<int> GetBalance(string baseAddress, string jwtToken, string userId) {
            AspNetUserDto request = new() { Id = userId };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetBalance", request);

            // Only a 401 status becomes an exception; other failures fall through, and a body that
            // doesn't parse, or parses to null, makes the next line throw.
            if (result.StatusCode == HttpStatusCode.Unauthorized)
                throw new UnauthorizedAccessException("Unauthorized");

            return JsonConvert.DeserializeObject<AspNetUserDto>(await result.Content.ReadAsStringAsync()).Balance;
        }
    }
}
