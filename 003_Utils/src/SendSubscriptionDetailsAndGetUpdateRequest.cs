/*
 * Handles two subscription calls. SendSubscriptionToBackend posts a store purchase (platform,
 * product, store id and token) to SubscriptionPurchased and parses the SubscriptionResponseDto
 * reply. GetSubscriptionStatus asks IsPremiumActive and caches the answer in static state that
 * every caller in the process shares.
 */
using Dto;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class SendSubscriptionDetailsAndGetUpdateRequest {
        public static async Task<SubscriptionResponseDto> SendSubscriptionToBackend(
            string baseAddress,
            string jwtToken,
            string productId,
            string purchaseStoreId,
            string purchaseToken,
            Contracts.Platform platform) {

            SubscriptionDto request = new() {
                Platform = platform,
                ProductId = productId,
                PurchaseStoreId = purchaseStoreId,
                PurchaseToken = purchaseToken
            };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "SubscriptionPurchased", request);

            return JsonConvert.DeserializeObject<SubscriptionResponseDto>(await result.Content.ReadAsStringAsync());
        }

        /// <summary>
        /// Because the timestamp starts at MinValue, the first status call always goes to the
        /// server.
        /// </summary>
        public static DateTimeOffset LastTimeIsPremiumActiveChecked { get; set; } = DateTimeOffset.MinValue;
        public static bool IsPremiumActive { get; set; } = false;

        public static async Task<bool?> GetSubscriptionStatus(
            string baseAddress,
            string jwtToken) {

            // Example: if the last check was at 10:00:00, a call at 10:00:40 returns the cached
            // value, while a call at 10:01:05 asks the server again.
            if(DateTimeOffset.UtcNow - LastTimeIsPremiumActiveChecked < TimeSpan.FromMinutes(1d))
                return IsPremiumActive; // We dont want to request status too often

            try {
                using HttpClient client = new();

                client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

                var result = await client.GetStringAsync(baseAddress + "IsPremiumActive");

                var isActive = JsonConvert.DeserializeObject<bool>(result);

                LastTimeIsPremiumActiveChecked = DateTimeOffset.UtcNow;
                IsPremiumActive = isActive;

                return isActive;
            } catch {
                return IsPremiumActive;
            }
        }
    }
}
