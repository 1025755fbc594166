/*
 * Copies the identifying fields of a MarketWatchItem into a Serializable class with plain settable
 * properties.
 */
using System;

namespace SyvaDex.UFT_Stores;

[Serializable]
public sealed class MWStoreItem
{
    /// <summary>
    /// Leaves every string null and StrikePrice at 0, for callers that fill the properties after
    /// construction.
    /// </summary>
    public MWStoreItem()
    {
    }

    /// <summary>
    /// The values are copied once, so later changes to sender are not reflected here. A null sender
    /// throws when the first property is read.
    /// </summary>
    public MWStoreItem(MarketWatchItem sender)
    {
        Exch = sender.Exchange;
        SymbolName = sender.SymbolName;
        InstrumentName = sender.InstrumentName;
        OptionType = sender.OptionType;
        StrikePrice = sender.ScripInfo.StrikePrice;
        ExpiryDate = sender.ExpiryDate;
        TrdSymbol = sender.Trading_Symbol;
        UniqKey = sender.ScripInfo.UniqueKey;
    }
    
    public string? Exch { get; set; }
    public string? SymbolName { get; set; }
    public string? InstrumentName { get; set; }
    public string? OptionType { get; set; }
    public double StrikePrice { get; set; }
    public string? ExpiryDate { get; set; }
    public string? TrdSymbol { get; set; }
    public string? UniqKey { get; set; }
}
