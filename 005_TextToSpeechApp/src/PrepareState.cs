namespace TextToSpeechApp
{
    /// <summary>
    /// The render button's two steps: confirm the text first (NotReady), then vocalize (Ready).
    /// </summary>
    public enum PrepareState
    {
        NotReady,
        Ready
    }
}
