namespace SyvaDex
{
    public sealed partial class SnapQuoteWindow
    {
        // The window's unique id (set by the constructor): the key under which the window's
        // position, status bar, compact mode and pinned scrip are saved.
        public string strUniqId;
    }
}
