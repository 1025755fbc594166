/*
 * Holds one order row for binding as a set of change-notifying properties. Each setter returns
 * early when the new value equals the stored one, and raises a change notification only after the
 * field is updated. Product is not stored. It is read from the attached orderitem or lineitem, so
 * setting either of them also raises a notice for Product. A new instance starts with the icon
 * from LineBookItem.GetBluUnderLineIcon and AlgoName set to "NA". All other fields start at null
 * or 0.
 */
using System;
using System.Windows.Media;

namespace SyvaDex.UFT_Stores;

/// <summary>
/// OnPropertyChanged comes from ObservableObject. Every setter below passes it the property's own
/// name. The string literals must match the property names exactly, or bound views will not
/// refresh.
/// </summary>
public sealed class LineOrdItems : ObservableObject
{
    LineBookItem? _lineitem;
    public LineBookItem? lineitem
    {
        get => _lineitem;
        set
        {
            // The static Equals treats two nulls as equal, so clearing an already empty lineitem
            // raises nothing. For non-null values it uses the item's own Equals.
            if (Equals(_lineitem, value))
                return;

            _lineitem = value;
            // Product is notified because its getter falls back to lineitem.lineProduct whenever
            // orderitem is null.
            OnPropertyChanged(nameof(Product));
            OnPropertyChanged(nameof(lineitem));
        }
    }

    OrderBookItem? _orderitem;
    public OrderBookItem? orderitem
    {
        get => _orderitem;
        set
        {
            if (Equals(_orderitem, value))
                return;

            _orderitem = value;
            // orderitem takes precedence in Product, so replacing it can change Product even while
            // lineitem stays the same.
            OnPropertyChanged(nameof(Product));
            OnPropertyChanged(nameof(orderitem));
        }
    }

    string? _Exchange;
    public string? Exchange
    {
        get => _Exchange;
        set 
        { 
            // The ordinal comparison is case-sensitive, so changing "nse" to "NSE" counts as a
            // change and raises a notice. Changing null to null does not.
            if (string.Equals(_Exchange, value, StringComparison.Ordinal)) 
                return; 
            _Exchange = value; 
            OnPropertyChanged("Exchange"); 
        }
    }
    
    string? _TrdSymbol;
    public string? TrdSymbol
    {
        get => _TrdSymbol;
        set 
        { 
            if (string.Equals(_TrdSymbol, value, StringComparison.Ordinal)) 
                return; 
            _TrdSymbol = value; 
            OnPropertyChanged("TrdSymbol"); 
        }
    }

    string? _TransType;
    public string? TransType
    {
        get => _TransType;
        set 
        { 
            if (string.Equals(_TransType, value, StringComparison.Ordinal)) 
                return; 
            _TransType = value; 
            OnPropertyChanged("TransType"); 
        } 
    }

    public string? _Product;

    /// <summary>
    /// Example: if orderitem is set and its Product is "CNC", the result is "CNC" whatever lineitem
    /// holds. If orderitem is set but its Product is null, the result is null, with no fallback to
    /// lineitem. If both items are null, the result is null.
    /// </summary>
    public string? Product => orderitem != null ? orderitem.Product : lineitem?.lineProduct;

    string? _Status;
    public string? Status 
    { 
        get => _Status; 
        set 
        {
            if (string.Equals(_Status, value, StringComparison.Ordinal))
                return;
            _Status = value; 
            OnPropertyChanged("Status"); 
        } 
    } 

    string? _BasketOrdId;
    public string? BasketOrdId
    {
        get => _BasketOrdId;
        set 
        { 
            if (string.Equals(_BasketOrdId, value, StringComparison.Ordinal)) 
                return; 
            _BasketOrdId = value; 
            OnPropertyChanged("BasketOrdId"); 
        }
    }

    string? _LineOrdId;
    public string? LineOrdId
    {
        get => _LineOrdId;
        set 
        { 
            if (string.Equals(_LineOrdId, value, StringComparison.Ordinal)) 
                return; 
            _LineOrdId = value; 
            OnPropertyChanged("LineOrdId"); 
        }
    }

    string? _SubLineOrdId;
    public string? SubLineOrdId
    {
        get => _SubLineOrdId;
        set 
        { 
            if (string.Equals(_SubLineOrdId, value, StringComparison.Ordinal)) 
                return; 
            _SubLineOrdId = value; 
            OnPropertyChanged("SubLineOrdId"); 
        }
    }

    /// <summary>
    /// The icon is fetched once per instance, when the instance is built. A setter can replace it
    /// later, and passing null clears it.
    /// </summary>
    ImageSource? _BluLineUnderlineIcon = LineBookItem.GetBluUnderLineIcon();
    public ImageSource? BluLineUnderlineIcon
    {
        get => _BluLineUnderlineIcon;
        set
        {
            if (Equals(_BluLineUnderlineIcon, value))
                return;

            _BluLineUnderlineIcon = value;
            OnPropertyChanged(nameof(BluLineUnderlineIcon));
        }
    }

    string? _PriceType;
    public string? PriceType 
    { 
        get => _PriceType; 
        set 
        { 
            if (string.Equals(_PriceType, value, StringComparison.Ordinal)) 
                return; 
            _PriceType = value; 
            OnPropertyChanged("PriceType"); 
        } 
    } 

    long _Qtytofill;
    public long Qtytofill 
    { 
        get => _Qtytofill; 
        set 
        { 
            // The long values are compared exactly, so any different quantity, including 0 or a
            // negative one, is stored and notified.
            if (_Qtytofill == value)
                return; 
            _Qtytofill = value; 
            OnPropertyChanged("Qtytofill"); 
        } 
    } 

    double _PriceTofill;
    public double PriceTofill 
    { 
        get => _PriceTofill; 
        set 
        { 
            // Double == treats NaN as unequal to itself, so assigning NaN again raises a notice
            // each time. A value of 0.0 replacing -0.0 is treated as equal and ignored.
            if (_PriceTofill == value)
                return; 
            _PriceTofill = value; 
            OnPropertyChanged("PriceTofill"); 
        } 
    } 

    string? _AccId;
    public string? AccId 
    { 
        get => _AccId; 
        set 
        { 
            if (string.Equals(_AccId, value, StringComparison.Ordinal)) 
                return; 
            _AccId = value; 
            OnPropertyChanged("AccId"); 
        } 
    } 

    long _TotFillQty;
    public long TotFillQty 
    { 
        get => _TotFillQty; 
        set 
        { 
            // TotFillQty is set on its own and is not derived from Qtytofill or any other property
            // here.
            if (_TotFillQty == value)
                return; 
            _TotFillQty = value; 
            OnPropertyChanged("TotFillQty"); 
        } 
    }

    double _TradeAmt;
    public double TradeAmt 
    { 
        get => _TradeAmt; 
        set 
        { 
            // TradeAmt is stored as given and is not computed from TotFillQty or FillAvgPrice in
            // this class.
            if (_TradeAmt == value)
                return; 
            _TradeAmt = value; 
            OnPropertyChanged("TradeAmt"); 
        } 
    } 

    string? _UIBasketOrdId;
    public string? UIBasketOrdId 
    { 
        get => _UIBasketOrdId; 
        set 
        { 
            if (string.Equals(_UIBasketOrdId, value, StringComparison.Ordinal)) 
                return; 
            _UIBasketOrdId = value; 
            OnPropertyChanged("UIBasketOrdId"); 
        } 
    } 

    string? _OrdRemarks;
    public string? OrdRemarks 
    { 
        get => _OrdRemarks; 
        set 
        { 
            if (string.Equals(_OrdRemarks, value, StringComparison.Ordinal)) 
                return; 
            _OrdRemarks = value; 
            OnPropertyChanged("OrdRemarks"); 
        } 
    } 

    /// <summary>
    /// AlgoName reads "NA" until it is assigned. Setting it to null or "" replaces that default and
    /// raises a notice.
    /// </summary>
    string? _AlgoName = "NA";
    public string? AlgoName 
    { 
        get => _AlgoName; 
        set 
        { 
            if (string.Equals(_AlgoName, value, StringComparison.Ordinal)) 
                return; 
            _AlgoName = value; 
            OnPropertyChanged("AlgoName"); 
        } 
    } 

    string? _AlgoCategory;
    public string? AlgoCategory 
    { 
        get => _AlgoCategory; 
        set 
        { 
            if (string.Equals(_AlgoCategory, value, StringComparison.Ordinal)) 
                return; 
            _AlgoCategory = value; 
            OnPropertyChanged("AlgoCategory"); 
        } 
    } 

    string? _AlgoId;
    public string? AlgoId 
    { 
        get => _AlgoId; 
        set 
        { 
            if (string.Equals(_AlgoId, value, StringComparison.Ordinal)) 
                return; 
            _AlgoId = value; 
            OnPropertyChanged("AlgoId"); 
        } 
    } 

    string? _RejReason;
    public string? RejReason 
    { 
        get => _RejReason; 
        set 
        { 
            if (string.Equals(_RejReason, value, StringComparison.Ordinal)) 
                return; 
            _RejReason = value; 
            OnPropertyChanged("RejReason"); 
        } 
    } 

    string? _RejBy;
    public string? RejBy 
    { 
        get => _RejBy; 
        set 
        { 
            if (string.Equals(_RejBy, value, StringComparison.Ordinal)) 
                return; 
            _RejBy = value; 
            OnPropertyChanged("RejBy"); 
        } 
    } 

    string? _OrderDur;
    public string? OrderDur 
    { 
        get => _OrderDur; 
        set 
        { 
            if (string.Equals(_OrderDur, value, StringComparison.Ordinal)) 
                return; 
            _OrderDur = value; 
            OnPropertyChanged("OrderDur"); 
        } 
    } 

    double _FillAvgPrice;
    public double FillAvgPrice 
    { 
        get => _FillAvgPrice; 
        set 
        { 
            // FillAvgPrice is stored as supplied and is not recalculated from the fill quantity or
            // the trade amount.
            if (_FillAvgPrice == value)
                return; 
            _FillAvgPrice = value; 
            OnPropertyChanged("FillAvgPrice"); 
        } 
    } 

    string? _BluState;
    public string? BluState 
    { 
        get => _BluState; 
        set 
        { 
            if (string.Equals(_BluState, value, StringComparison.Ordinal)) 
                return; 
            _BluState = value; 
            OnPropertyChanged("BluState"); 
        } 
    } 

    string? _PCode;
    public string? PCode 
    { 
        get => _PCode; 
        set 
        { 
            if (string.Equals(_PCode, value, StringComparison.Ordinal)) 
                return; 
            _PCode = value; 
            OnPropertyChanged("PCode"); 
        } 
    } 
}
