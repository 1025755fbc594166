namespace SyvaDex
{
    /// <summary>
    /// How a custom trade-file column converts its value (none, paisa to price, ...), as named in the column definition.
    /// </summary>
    public enum TradeValueConversion
    {
        None,
        ptop,
        ptor,
        dtol,
        atoq,
        dtou
    }
}
