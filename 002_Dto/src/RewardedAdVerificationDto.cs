/*
 * Holds rewarded-ad verification fields under their snake_case names; reward_amount and
 * reward_item are ints, while timestamp and signature stay strings.
 */
namespace Dto
{
    public class RewardedAdVerificationDto
    {
        public string user_id { get; set; }

        public string ad_network { get; set; }

        public string ad_unit { get; set; }

        public string custom_data { get; set; }

        public string key_id { get; set; }

        public int reward_amount { get; set; }

        public int reward_item { get; set; }

        public string signature { get; set; }

        public string timestamp { get; set; }

        public string transaction_id { get; set; }
    }
}
