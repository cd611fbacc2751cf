/*
 * Reports bonus availability, premium state, amount received and next-availability time as text.
 */
namespace Dto
{
    public class DailyBonusStatusDto
    {
        public bool IsAvailable { get; set; }

        public bool IsPremium { get; set; }

        public int AmountReceived { get; set; }

        public string StringTimeNextBonusAvailable { get; set; }
    }
}
