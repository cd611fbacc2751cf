// Stand-in for Windows.Foundation (WinRT) for the desktop program: the event handler type of
// MediaPlayer.MediaEnded.
namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);
}
