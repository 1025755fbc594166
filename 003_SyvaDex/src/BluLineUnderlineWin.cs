namespace SyvaDex
{
    /// <summary>
    /// The line-underline window NorenWindowObjects declares a field for; nothing creates or calls it
    /// (the underlines open through BluUnderlinesWin and BluViewOnlyUnderlineWin).
    /// </summary>
    public sealed class BluLineUnderlineWin
    {
    }
}
