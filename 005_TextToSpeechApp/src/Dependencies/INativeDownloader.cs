/*
 * Declares a platform downloader taking a URI, a text and a file extension.
 */
namespace TextToSpeechApp.Dependencies
{
    public interface INativeDownloader
    {
        void DownloadFile(string uri,string text, string extension);
    }
}
