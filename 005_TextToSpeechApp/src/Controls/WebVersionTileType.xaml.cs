/*
 * A memberless class whose explicit public constructor performs no initialization.
 */
namespace TextToSpeechApp.Controls
{
	public class WebVersionType
	{
		public WebVersionType()
		{
		}
	}
}
