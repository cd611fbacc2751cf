/*
 * Two ways to get the daily bonus state: GetDailyBonusV2 posts the user id and app version, while
 * GetDailyBonusStatus does a plain GET that the bearer token alone identifies. Both parse the
 * reply into a DailyBonusStatusDto.
 */
using Dto;
using Newtonsoft.Json;
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace Utils {
    public static class GetDailyBonusRequest {
        public static async Task<DailyBonusStatusDto> GetDailyBonusV2(
            string baseAddress,
            string jwtToken,
            string userId,
            string version) {

            AspNetUserDto request = new() { Id = userId, Version = version };

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            var result = await client.PostAsJsonAsync(baseAddress + "GetDailyBonusV2", request);

            // Any non-success status throws a bare Exception before the body is read.
            if (!result.IsSuccessStatusCode) {
                throw new Exception();
            }

            return JsonConvert.DeserializeObject<DailyBonusStatusDto>(await result.Content.ReadAsStringAsync());
        }

        public static async Task<DailyBonusStatusDto> GetDailyBonusStatus(
            string baseAddress,
            string jwtToken) {

            using HttpClient client = new();

            client.DefaultRequestHeaders.Add("Authorization", "Bearer " + jwtToken);

            // GetStringAsync throws HttpRequestException on a non-success status, so errors show
            // up here rather than as a failed parse.
            var result = await client.GetStringAsync(baseAddress + "GetDailyBonusStatus");

            return JsonConvert.DeserializeObject<DailyBonusStatusDto>(result);
        }
    }
}
