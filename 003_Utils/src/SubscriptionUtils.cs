/*
 * Looks up the expiry date of a purchase token through GetExpDate, turning every failure into
 * DateTimeOffset.MinValue so that callers get a date back instead of an exception.
 */
using Dto;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class SubscriptionUtils {
        public static async Task<DateTimeOffset> GetExpDate(string token, string baseAddress) {
            try {
                using HttpClient client = new();

                // This request sends no Authorization header, and its path starts with a slash,
                // unlike the other helpers.
                var result = await client.PostAsJsonAsync(baseAddress + "/GetExpDate", new PurchTokenDto() { PurchaseToken = token });

                if (!result.IsSuccessStatusCode)
                    return DateTimeOffset.MinValue;

                var response = await result.Content.ReadAsStringAsync();

                return JsonConvert.DeserializeObject<PurchTokenDto>(response).DateExpires;
            } catch {
                return DateTimeOffset.MinValue;
            }
        }
    }
}
