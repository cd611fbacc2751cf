/*
 * Retrieves the product identifiers available to a user as a list of strings, posting the user id
 * to GetListOfProducts with the user's bearer token.
 */
using Dto;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class GetListOfProductsRequest {
        /// <summary>
        /// Unlike the other request helpers, userId comes first and baseAddress second; swapping
        /// them still compiles, because all three parameters are strings.
        /// </summary>
        public static async Task<List<string>> GetListOfProductsAsync(string userId,
                                                             string baseAddress,
                                                             string userToken) {
            using HttpClient client = new();
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + userToken);
            var result = await client.PostAsJsonAsync(baseAddress + "GetListOfProducts", new AspNetUserDto() { Id = userId });
            return JsonConvert.DeserializeObject<List<string>>(await result.Content.ReadAsStringAsync());
        }
    }
}
