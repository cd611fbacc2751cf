/*
 * Records one deposit: an optional creation time, a reason enum and an integer amount.
 */
using Contracts;
using System;

namespace Dto
{
    public class DepositDto
    {
        public DateTimeOffset? DateCreated { get; set; }
        public DepositReason DepositReason { get; set; }
        public int Amount { get; set; }
    }
}
