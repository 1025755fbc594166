namespace SyreVex
{
    /// <summary>
    /// Values are given explicitly and are not in speed order: Fast is 3, after Slow. Keep the
    /// numbers when reordering or adding members.
    /// </summary>
    public enum FlushMode
    {
        Normal = 0,
        Medium = 1,
        Slow = 2,
        Fast = 3,
        // The names the terminal's order (Batch) and feed (OnTimer) processors use; both pace
        // like Normal.
        Batch = Normal,
        OnTimer = Normal
    }

    /// <summary>
    /// Normal is 0, so it is also the default value of the type.
    /// </summary>
    public enum FlushSize
    {
        Normal = 0,
        High = 1
    }
}
