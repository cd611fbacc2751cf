/*
 * Empty class that holds no state and has only a parameterless constructor.
 */
namespace TextToSpeechApp
{
    public class DownloadManager
    {
        public DownloadManager()
        {

        }
    }
}
