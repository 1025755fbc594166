/*
 * Turns one SLBM trade update message (CfSlbmTradeUpdate) into a row for the report grid. The
 * constructor first looks up the market-watch item for the message's segment and trading symbol.
 * It keeps that item's ScripInfo so the fill quantity and price can be converted into display
 * units. Every other field is copied only when the message's ShouldSerialize method reports it as
 * present, so absent fields stay null or 0. Each property setter compares the new value with the
 * stored one and raises a change notification only when they differ.
 */
using System;
using System.Runtime.CompilerServices;
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex.UFT_Stores;
using static SyvaDex.NorenStores;

namespace SyvaDex;

public sealed class NSLBGridData : ObservableObject
{
    /// <summary>
    /// Taken from the looked-up market-watch item. It stays null when no item is found, and is then
    /// passed as null to the quantity and price converters.
    /// </summary>
    private ScripData? scripInfo;
    private string exchSeg;
    private string? transType;
    private string product;
    private string? acctId;
    private string? brokerId;
    private string? symbolName;
    private string expiryDate;
    private string? instrumentName;
    private string tradingSymbol;
    private string fillId;
    /// <summary>
    /// Holds the quantity after GetDisplayQty has converted it, not the raw quantity from the
    /// message.
    /// </summary>
    private long fillQty;
    /// <summary>
    /// Holds the rupee value returned by ConvertPaisaToRupees, not the paisa value carried by the
    /// message.
    /// </summary>
    private double fillPrice;
    private string setlmntType;
    private string setlmntNum;
    private string region;
    private MarketWatchItem? marketWatchItem;

    public string ExchSeg
    {
        get
        {
            return exchSeg;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            // The ordinal comparison needs an exact character-for-character match, including case,
            // to skip the notification. Two nulls count as equal.
            if (string.Equals(exchSeg, value, StringComparison.Ordinal))
            {
                return;
            }
            exchSeg = value;
            nsLBGridData.OnPropertyChanged(j.bak);
        }
    }
    public string? TransType
    {
        get
        {
            return transType;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(transType, value, StringComparison.Ordinal))
            {
                return;
            }
            transType = value;
            nsLBGridData.OnPropertyChanged(j.ckc);
        }
    }
    public string Product
    {
        get
        {
            return product;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(product, value, StringComparison.Ordinal))
            {
                return;
            }
            product = value;
            nsLBGridData.OnPropertyChanged(j.bxy);
        }
    }
    public string? AcctId
    {
        get
        {
            return acctId;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(acctId, value, StringComparison.Ordinal))
            {
                return;
            }
            acctId = value;
            nsLBGridData.OnPropertyChanged(j.acl);
        }
    }
    public string? BrokerId
    {
        get
        {
            return brokerId;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(brokerId, value, StringComparison.Ordinal))
            {
                return;
            }
            brokerId = value;
            nsLBGridData.OnPropertyChanged(j.arh);
        }
    }
    public string? SymbolName
    {
        get
        {
            return symbolName;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(symbolName, value, StringComparison.Ordinal))
            {
                return;
            }
            symbolName = value;
            nsLBGridData.OnPropertyChanged(j.chb);
        }
    }
    public string ExpiryDate
    {
        get
        {
            return expiryDate;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(expiryDate, value, StringComparison.Ordinal))
            {
                return;
            }
            expiryDate = value;
            nsLBGridData.OnPropertyChanged(j.bbe);
        }
    }
    public string? InstrumentName
    {
        get
        {
            return instrumentName;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(instrumentName, value, StringComparison.Ordinal))
            {
                return;
            }
            instrumentName = value;
            nsLBGridData.OnPropertyChanged(j.bfg);
        }
    }
    public string TradingSymbol
    {
        get
        {
            return tradingSymbol;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(tradingSymbol, value, StringComparison.Ordinal))
            {
                return;
            }
            tradingSymbol = value;
            nsLBGridData.OnPropertyChanged(j.cjw);
        }
    }
    public string FillId
    {
        get
        {
            return fillId;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(fillId, value, StringComparison.Ordinal))
            {
                return;
            }
            fillId = value;
            nsLBGridData.OnPropertyChanged(j.bcg);
        }
    }
    public long FillQty
    {
        get
        {
            return fillQty;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            // Both numeric setters use plain ==, so any difference in value counts as a change.
            // For FillPrice this includes a tiny floating-point difference, such as 1.0 against
            // 1.0000001.
            if (fillQty == value)
            {
                return;
            }
            fillQty = value;
            nsLBGridData.OnPropertyChanged(j.bci);
        }
    }
    public double FillPrice
    {
        get
        {
            return fillPrice;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (fillPrice == value)
            {
                return;
            }
            fillPrice = value;
            nsLBGridData.OnPropertyChanged(j.bch);
        }
    }
    public string SetlmntType
    {
        get
        {
            return setlmntType;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(setlmntType, value, StringComparison.Ordinal))
            {
                return;
            }
            setlmntType = value;
            nsLBGridData.OnPropertyChanged(j.ccv);
        }
    }
    public string SetlmntNum
    {
        get
        {
            return setlmntNum;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(setlmntNum, value, StringComparison.Ordinal))
            {
                return;
            }
            setlmntNum = value;
            nsLBGridData.OnPropertyChanged(j.ccu);
        }
    }
    public string Region
    {
        get
        {
            return region;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            if (string.Equals(region, value, StringComparison.Ordinal))
            {
                return;
            }
            region = value;
            nsLBGridData.OnPropertyChanged(j.bzx);
        }
    }
    public MarketWatchItem? mwItem
    {
        get
        {
            return marketWatchItem;
        }
        set
        {
            NSLBGridData nsLBGridData = this;
            // object.Equals treats null against null as no change. When both values are non-null,
            // it uses the item type's Equals, which is reference identity unless that type
            // overrides it.
            if (object.Equals(marketWatchItem, value))
            {
                return;
            }
            marketWatchItem = value;
            nsLBGridData.OnPropertyChanged(j.bnf);
        }
    }

    public NSLBGridData(CfSlbmTradeUpdate fSlbmTradeUpdate)
    {
        // The lookup uses the segment and trading symbol straight from the message. It runs before
        // any field is assigned because the FillQty and FillPrice conversions further down read
        // scripInfo.
        if (mwItem == null)
        {
            mwItem = ScripsStore.GetByTradingSymbol(fSlbmTradeUpdate.ExchSeg, fSlbmTradeUpdate.TradingSymbol);
        }
        // When no market-watch item matches, scripInfo remains null and the row is still built
        // from the message fields.
        if (mwItem != null)
        {
            scripInfo = mwItem.ScripInfo;
        }
        
        // ExchSeg is copied without a presence check. Every field after it is guarded by its
        // ShouldSerialize method.
        ExchSeg = fSlbmTradeUpdate.ExchSeg;

        // The raw transaction-type code is not stored. It is mapped to its UI form, and the
        // exchange segment is part of that mapping.
        if (fSlbmTradeUpdate.ShouldSerializeTransType())
            TransType = UFT_Convertor.GetUITransType(fSlbmTradeUpdate.TransType, fSlbmTradeUpdate.ExchSeg);

        // The product is converted with the BookContractNote data form, so the grid shows that
        // form of the product and not the exchange value.
        if (fSlbmTradeUpdate.ShouldSerializeProduct())
            Product = ExchProd_Data.ConvertProduct(fSlbmTradeUpdate.Product, NorenConstants.UFTDataForm.BookContractNote);

        if (fSlbmTradeUpdate.ShouldSerializeAcctId())
            AcctId = fSlbmTradeUpdate.AcctId;

        if (fSlbmTradeUpdate.ShouldSerializeBrokerId())
            BrokerId = fSlbmTradeUpdate.BrokerId;

        if (fSlbmTradeUpdate.ShouldSerializeSymbolName())
            SymbolName = fSlbmTradeUpdate.SymbolName;

        if (fSlbmTradeUpdate.ShouldSerializeExpiryDate())
            ExpiryDate = fSlbmTradeUpdate.ExpiryDate;

        if (fSlbmTradeUpdate.ShouldSerializeInstrumentName())
            InstrumentName = fSlbmTradeUpdate.InstrumentName;


        if (fSlbmTradeUpdate.ShouldSerializeTradingSymbol())
            TradingSymbol = fSlbmTradeUpdate.TradingSymbol;

        if (fSlbmTradeUpdate.ShouldSerializeFillId())
            FillId = fSlbmTradeUpdate.FillId;

        // These two conversions depend on scripInfo being resolved above. Moving the lookup below
        // them would make them always receive null.
        if (fSlbmTradeUpdate.ShouldSerializeFillQty())
            FillQty = UFT_Convertor.GetDisplayQty(fSlbmTradeUpdate.FillQty,scripInfo);

        if (fSlbmTradeUpdate.ShouldSerializeFillPrice())
            FillPrice = PriceConvertor.ConvertPaisaToRupees(fSlbmTradeUpdate.FillPrice, scripInfo);
            
        // The message names these fields SettlementType and SettlementNum. The row exposes them as
        // SetlmntType and SetlmntNum.
        if (fSlbmTradeUpdate.ShouldSerializeSettlementType())
            SetlmntType = fSlbmTradeUpdate.SettlementType;

        if (fSlbmTradeUpdate.ShouldSerializeSettlementNum())
            SetlmntNum = fSlbmTradeUpdate.SettlementNum;

        if (fSlbmTradeUpdate.ShouldSerializeRegion())
            Region = fSlbmTradeUpdate.Region;
    }

}
