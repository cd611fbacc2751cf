namespace TextToSpeechApp.ViewModels
{
    /// <summary>
    /// One row of the referrals list: who, and what they brought in.
    /// </summary>
    public class ReferralViewModel
    {
        public string Name { get; }
        public string Income { get; }

        public ReferralViewModel(string name, string income)
        {
            Name = name;
            Income = income;
        }
    }
}
