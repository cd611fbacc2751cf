/*
 * Holds one store purchase record: ids, payload, token, state text, purchase time, product, cancel
 * flag and FromStore source.
 */
using Contracts;
using System;

namespace Dto
{
    /// <summary>
    /// For the purchase
    /// </summary>
    public class PurchaseDto
    {
        public string Id { get; set; }
        public string Payload { get; set; }
        public string GoogleInternalPurchaseId { get; set; }
        public string UserId { get; set; }
        public string PurchToken { get; set; }
        public string PurchasingState { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value reads as the DateTimeOffset default rather than null.
        /// </summary>
        public DateTimeOffset DatePurchased { get; set; }
        public string ProductId { get; set; }
        public bool IsCanceled { get; set; }
        public FromStore FromStore { get; set; }
    }
}
