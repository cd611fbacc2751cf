/*
 * Reports an in-app top-up purchase by posting the PurchaseDto to TopUpPurchased; the result is
 * only whether the status code was a success, and the reply body is never read.
 */
using Newtonsoft.Json;
using System.Net.Http;
using System.Threading.Tasks;
using Dto;

namespace Utils
{
    public static class SendInAppPurchToServer
    {
        public static async Task<bool> TopUpPurchased(PurchaseDto purchaseDto, string baseAddress, string userToken)
        {
            using HttpClient client = new();
            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + userToken);
            var result = await client.PostAsJsonAsync(baseAddress + "TopUpPurchased", purchaseDto);
            if (result.IsSuccessStatusCode)
                return true;
            return false;
        }
    }
}
