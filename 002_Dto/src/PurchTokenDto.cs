/*
 * Pairs a purchase token string with a non-nullable expiry timestamp.
 */
using System;

namespace Dto
{
    public class PurchTokenDto
    {
        public string PurchaseToken { get; set; }
        public DateTimeOffset DateExpires { get; set; }
    }
}
