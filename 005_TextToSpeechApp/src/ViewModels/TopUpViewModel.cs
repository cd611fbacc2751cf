namespace TextToSpeechApp.ViewModels
{
    /// <summary>
    /// One store product on the top-up page.
    /// </summary>
    public class TopUpViewModel
    {
        public string Id { get; set; }
        public string Name { get; set; }
        public string Discription { get; set; }
        public string Price { get; set; }
        public string Payload { get; set; }
        public string CountOfCoins { get; set; }
    }
}
