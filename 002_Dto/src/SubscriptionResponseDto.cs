/*
 * Returns a subscription status along with an expiration date that may be null.
 */
using Contracts;
using System;

namespace Dto
{
    public class SubscriptionResponseDto
    {
        public SubscriptionStatusResponse SubscriptionStatusResponse { get; set; }

        public DateTimeOffset? ExpirationDate { get; set; }
    }
}
