/*
 * Asks the server to delete the calling account and sends the reason in the body; the request body
 * carries no user id, so the bearer token is what identifies the account.
 */
using Dto;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public class DeleteAccountRequest {
        public static async Task<string> DeleteAccount(string baseAddress, string jwtToken, string reason) {
            AccountDeletionRequestDto request = new() { Reason = reason };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "DeleteAccount/", request);

            // A failed status yields string.Empty, so a caller can't tell it apart from a
            // successful reply with an empty body.
            if (result.IsSuccessStatusCode)
                return await result.Content.ReadAsStringAsync();

            return string.Empty;
        }
    }
}
