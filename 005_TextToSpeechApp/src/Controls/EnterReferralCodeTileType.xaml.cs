/*
 * Declares a stateless class; its public parameterless constructor runs no code.
 */
namespace TextToSpeechApp.Controls
{
	public class EnterReferralCodeTileType
	{
		public EnterReferralCodeTileType()
		{
		}
	}
}
