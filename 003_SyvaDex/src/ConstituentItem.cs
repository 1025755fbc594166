/*
 * Holds the bindable state of one constituent row: its instrument identity, weight, quantities,
 * price, product choice and direction. Every setter returns early on an equal value, so a change
 * event is raised only on a real change. Two setters also update other properties: TransType sets
 * TransTypeCode to +1 or -1, and mwScripInfo copies the linked market-watch LTP into LTP. Nothing
 * in this class updates LTP when the market-watch item's own LTP changes later; it is copied again
 * only when mwScripInfo is reassigned.
 */
using System.Collections.ObjectModel;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

public sealed class ConstituentItem : ObservableObject
{
    public ConstituentItem()
    {
    }
    private string? _exchange;
    private string? _trdSym;
    private string? _token;
    private double _weight;
    private long _weightPrec;
    private string? _MagDescrip;
    private string? _MagType;
    private string? _PriceField;
    private string? _PriceType;
    private long _qty;
    private double _price;
    private double _tavailable;
    private long _quantity;
    private string? _symbol;
    private string? _transaction;
    private string? _product;
    private ObservableCollection<ProductClass>? _ProdList;
    private ScripData? _ScripInfo;
    private double _utWeight;
    private bool _isUEdited;
    private int _prodCombo;
    private double _mktProt;
    private string? _transType;
    /// <summary>
    /// Defaults to 4 until a caller sets RoundOff.
    /// </summary>
    private int _roundOff = 4;
    /// <summary>
    /// Starts at +1, which is the buy-side code, before TransType has ever been set.
    /// </summary>
    private int _transTypeCode = 1;
    private double _ltp;
    /// <summary>
    /// A public field: writing it directly skips the mwScripInfo setter, so no change event is
    /// raised and LTP is not copied.
    /// </summary>
    public MarketWatchItem? _mwScripInfo;

    public string? Exchange
    {
        get => _exchange;
        set
        {
            // The comparison is ordinal and case-sensitive, so changing "nse" to "NSE" counts as a
            // change and raises the event.
            if (string.Equals(_exchange, value, StringComparison.Ordinal))
                return;
            _exchange = value;
            RaisePropertyChanged();
        }
    }
    public string? TrdSym
    {
        get => _trdSym;
        set
        {
            if (string.Equals(_trdSym, value, StringComparison.Ordinal))
                return;
            _trdSym = value;
            RaisePropertyChanged();
        }
    }
    public string? Token
    {
        get => _token;
        set
        {
            if (string.Equals(_token, value, StringComparison.Ordinal))
                return;
            _token = value;
            RaisePropertyChanged();
        }
    }
    public double Weightage
    {
        get => _weight;
        set
        {
            // Numeric setters compare with exact equality. Because NaN never equals itself,
            // assigning NaN twice raises a change both times.
            if (_weight == value) return; _weight = value;
            RaisePropertyChanged();
        }
    }
    public long WeightagePrec
    {
        get => _weightPrec;
        set
        {
            if (_weightPrec == value) return; _weightPrec = value;
            RaisePropertyChanged();
        }
    }
    public string? MagDescription
    {
        get => _MagDescrip;
        set
        {
            if (string.Equals(_MagDescrip, value, StringComparison.Ordinal))
                return;
            _MagDescrip = value;
            RaisePropertyChanged();
        }
    }
    public string? MagType
    {
        get => _MagType;
        set
        {
            if (string.Equals(_MagType, value, StringComparison.Ordinal))
                return;
            _MagType = value;
            RaisePropertyChanged();
        }
    }
    public string? Pricefield
    {
        get => _PriceField;
        set
        {
            if (string.Equals(_PriceField, value, StringComparison.Ordinal))
                return;
            _PriceField = value;
            RaisePropertyChanged();
        }
    }
    public string? PriceType
    {
        get => _PriceType;
        set
        {
            if (string.Equals(_PriceType, value, StringComparison.Ordinal))
                return;
            _PriceType = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Qty and DiscQty are separate values: Qty is stored in _qty, and DiscQty in _quantity.
    /// </summary>
    public long Qty
    {
        get => _qty;
        set
        {
            if (_qty == value) return; _qty = value;
            RaisePropertyChanged();
        }
    }
    public double Price
    {
        get => _price;
        set
        {
            if (_price == value) return; _price = value;
            RaisePropertyChanged();
        }
    }
    public double ConstTotalUtilized
    {
        get => _tavailable;
        set
        {
            if (_tavailable == value) return; _tavailable = value;
            RaisePropertyChanged();
        }
    }
    public long DiscQty
    {
        get => _quantity;
        set
        {
            if (_quantity == value) return; _quantity = value;
            RaisePropertyChanged();
        }
    }
    public string? scripid
    {
        get => _symbol;
        set
        {
            if (string.Equals(_symbol, value, StringComparison.Ordinal))
                return;
            _symbol = value;
            RaisePropertyChanged();
        }
    }
    public string? direction
    {
        get => _transaction;
        set
        {
            if (string.Equals(_transaction, value, StringComparison.Ordinal))
                return;
            _transaction = value;
            RaisePropertyChanged();
        }
    }
    public string? Product
    {
        get => _product;
        set
        {
            if (string.Equals(_product, value, StringComparison.Ordinal))
                return;
            _product = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// Equals here compares collection references, so assigning a new collection with the same
    /// items still raises a change.
    /// </summary>
    public ObservableCollection<ProductClass>? ProdList
    {
        get => _ProdList;
        set
        {
            if (Equals(_ProdList, value))
                return;
            _ProdList = value;
            RaisePropertyChanged();
        }
    }
    public ScripData? ScripInfo
    {
        get => _ScripInfo;
        set
        {
            if (Equals(_ScripInfo, value))
                return;
            _ScripInfo = value;
            RaisePropertyChanged();
        }
    }
    public double UtilizedWeightage
    {
        get => _utWeight;
        set
        {
            if (_utWeight == value) return; _utWeight = value;
            RaisePropertyChanged();
        }
    }
    public bool IsUitlizedEdited
    {
        get => _isUEdited;
        set
        {
            if (_isUEdited == value) return; _isUEdited = value;
            RaisePropertyChanged();
        }
    }
    /// <summary>
    /// An int index for the product selection, kept separately from the Product string; neither
    /// setter updates the other.
    /// </summary>
    public int SelectedProduct
    {
        get => _prodCombo;
        set
        {
            if (_prodCombo == value) return; _prodCombo = value;
            RaisePropertyChanged();
        }
    }
    public double MktProtection
    {
        get => _mktProt;
        set
        {
            if (_mktProt == value) return; _mktProt = value;
            RaisePropertyChanged();
        }
    }
    public int RoundOff
    {
        get => _roundOff;
        set
        {
            if (_roundOff == value) return; _roundOff = value;
            RaisePropertyChanged();
        }
    }
    public string? TransType
    {
        get => _transType;
        set
        {
            if (string.Equals(_transType, value, StringComparison.Ordinal))
                return;
            _transType = value;
            RaisePropertyChanged();
            // The code is +1 for TBUY, BUY_CALL and BUY_PUT, and -1 for any other value, including
            // null. The TransType change event fires before this update, so a handler of that
            // event still reads the old code.
            if (_transType == UFTConstants.TBUY || _transType == UFTConstants.BUY_CALL || _transType == UFTConstants.BUY_PUT)
                TransTypeCode = +1;
            else
                TransTypeCode = -1;
        }
    }
    public double LTP
    {
        get => _ltp;
        set
        {
            if (_ltp == value) return; _ltp = value;
            RaisePropertyChanged();
        }
    }
    public MarketWatchItem? mwScripInfo
    {
        get => _mwScripInfo;
        set
        {
            if (Equals(_mwScripInfo, value))
                return;
            _mwScripInfo = value;
            RaisePropertyChanged();

            // Setting null does not reset LTP; it keeps its last copied value, and retLTP is not
            // called.
            if (mwScripInfo != null)
                LTP = retLTP();
        }
    }
    /// <summary>
    /// Returns 0.0 when no market-watch item is linked; otherwise it returns that item's current
    /// LTP.
    /// </summary>
    public double retLTP()
    {
        if (mwScripInfo == null) return 0.0;
        else return mwScripInfo.LTP;
    }
    /// <summary>
    /// Public setter: a caller can change the code directly without changing TransType, and it
    /// stays until TransType changes again.
    /// </summary>
    public int TransTypeCode 
    {
        get => _transTypeCode;
        set
        {
            if (_transTypeCode == value) return; _transTypeCode = value;
            RaisePropertyChanged();
        } 
    }
}
