namespace SyvaDex
{
    /// <summary>
    /// Which order form a BLU line edit opens: a buy or sell line of a BLU, or a plain buy or sell line.
    /// </summary>
    public enum OEObjType
    {
        BLU_LINEBUY,
        BLU_LINESELL,
        LINEBUY,
        LINESELL
    }
}
