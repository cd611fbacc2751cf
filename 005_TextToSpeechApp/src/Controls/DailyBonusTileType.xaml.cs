/*
 * A class with no fields or behavior; constructing it does nothing.
 */
namespace TextToSpeechApp.Controls
{
	public class DailyBonusTileType
	{
		public DailyBonusTileType()
		{
		}
	}
}
