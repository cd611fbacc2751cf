/*
 * Lists the visual variants a sign-in button can be drawn in.
 */
namespace TextToSpeechApp.Controls
{
    public enum AppleSignInButtonStyle
    {
        Black,
        White,
        WhiteOutline
    }
}
