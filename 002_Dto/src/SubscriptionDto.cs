/*
 * Identifies a subscription purchase by platform, store purchase id, token and product id.
 */
using Contracts;

namespace Dto
{
    public class SubscriptionDto
    {
        public Platform Platform { get; set; }

        public string PurchaseStoreId { get; set; }

        public string PurchaseToken { get; set; }

        public string ProductId { get; set; }
    }
}
