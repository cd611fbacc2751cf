using System;
using Contracts;

namespace TextToSpeechApp.ViewModels
{
    /// <summary>
    /// One row of the deposits list: why, how much, when (local time).
    /// </summary>
    public class DepositViewModel
    {
        public string DepositReason { get; }
        public int Amount { get; }
        public string DateCreated { get; }

        public DepositViewModel(DateTimeOffset? dateCreated, DepositReason reason, int amount)
        {
            DepositReason = Enums2Names.DepositReasonToName(reason);
            Amount = amount;
            DateCreated = dateCreated?.ToLocalTime().ToString("g") ?? string.Empty;
        }
    }
}
