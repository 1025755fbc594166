/// <summary>
/// Plain int value types shaped like Win32 RECT, POINT and MINMAXINFO, with fields in native order;
/// structs default to sequential layout, so they can be marshalled as is.
/// </summary>
public struct NativeRect
{
    public int Left;
    public int Top;
    /// <summary>
    /// Right and Bottom are edge coordinates, not sizes: width is Right minus Left.
    /// </summary>
    public int Right;
    public int Bottom;

    public NativeRect(int left, int top, int right, int bottom)
    {
        this.Left = left;
        this.Top = top;
        this.Right = right;
        this.Bottom = bottom;
    }
}

public struct NativePoint
{
    public int X;
    public int Y;

    public NativePoint(int x, int y)
    {
        this.X = x;
        this.Y = y;
    }
}

/// <summary>
/// Field order matches MINMAXINFO, and moving any field would misplace every value read from a
/// native buffer.
/// </summary>
public struct MinMaxInfo
{
    public NativePoint ptReserved;
    public NativePoint ptMaxSize;
    public NativePoint ptMaxPosition;
    public NativePoint ptMinTrackSize;
    public NativePoint ptMaxTrackSize;
}
