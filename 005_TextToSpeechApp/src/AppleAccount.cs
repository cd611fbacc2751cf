namespace TextToSpeechApp
{
    /// <summary>
    /// The account Sign in with Apple returns (IAppleSignInService). Only an iOS head signs in
    /// with Apple, and this repo has none, so nothing reads it yet.
    /// </summary>
    public class AppleAccount
    {
    }
}
