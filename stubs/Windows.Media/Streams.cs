// Stand-in for Windows.Storage.Streams (WinRT) for the desktop program: the stream type that
// MediaSource.CreateFromStream takes.
namespace Windows.Storage.Streams
{
    public interface IRandomAccessStream
    {
    }
}
