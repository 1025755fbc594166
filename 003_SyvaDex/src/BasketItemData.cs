/*
 * Holds one basket order row as a bindable object, with each setter storing into a backing field
 * and raising a change notification only when the value differs (strings are compared ordinally).
 * Setting TransType also recomputes TransTypeCode, so the code follows the last TransType written
 * unless TransTypeCode is set afterwards. Instrument details such as Exchange, SymbolName, Token
 * and StrikePrice are read-only pass-throughs of the attached market-watch item, so assigning
 * mwScripInfo re-announces all of them. While an item is attached, its LTP changes are copied into
 * this row's LTP through the application dispatcher.
 */
using System;
using SyreVex;
using MilaBex;
using SyvaDex;

namespace SyvaDex
{
  public sealed class BasketItemData : ObservableObject
  {
    string _product;
    string _cust;
    string _acct;
    string _transtype;
    /// <summary>
    /// Starts at 1 while _transtype starts null, so a fresh row reports the buy-side code until
    /// TransType is first assigned.
    /// </summary>
    int _transtypecode = 1;
    string _pricetype;
    long _qty;
    ScripData _scrip;
    double _price;
    double _trigrprice;
    double _protpcent;
    long _discqty;
    string _ordduration;
    /// <summary>
    /// Remarks, QtyMultiplier and SeqNum default to empty strings, while the other string fields
    /// default to null.
    /// </summary>
    string _remarks = string.Empty;
    string _mulqty = string.Empty;
    string _grp;
    string _seqnum = string.Empty;
    bool _chk = true;
    /// <summary>
    /// Being a public field, a direct write here bypasses the mwScripInfo setter, so no event
    /// subscription, LTP refresh or change notification happens.
    /// </summary>
    public UFT_Stores.MarketWatchItem _mwScripInfo;
    string _trailingSLPrice = string.Empty;
    string _slPrice = string.Empty;
    string _targetPrice = string.Empty;
    long _qtylots;
    double _ltp = 0.0;
    bool _trailingsl = false;
    string _pCode;
    string _importerror;
    string _pendingerror;
    double _OrdValue = 0;
    string _applyError;
    string _ISIN;
    bool _considerprice = false;

    public BasketItemData()
    {

    }

    /// <summary>
    /// TransType is copied before TransTypeCode because the TransType setter rewrites the code;
    /// copying the code afterwards keeps the source's value even if it disagrees with the type.
    /// QtyMultiplier, IsTrailingSLTicked, pCode, the error texts, OrdValue, ISIN, bConsiderprice
    /// and ScripInfo are not copied and keep their defaults.
    /// </summary>
    public BasketItemData(BasketItemData h)
    {
      Product = h.Product;
      CustFirm = h.CustFirm;
      AccountId = h.AccountId;
      TransType = h.TransType;
      TransTypeCode = h.TransTypeCode;
      PriceType = h.PriceType;
      QtyToFill = h.QtyToFill;
      // Reads h.mwScripInfo.ScripInfo directly, so the source row must already have a market-watch
      // item attached or this line throws. QtyLots is derived from h's quantity here instead of
      // being copied.
      QtyLots = UFT_Convertor.GetQtyinLots(UFT_Convertor.GetActualQty(h.QtyToFill, h.mwScripInfo.ScripInfo), h.mwScripInfo.ScripInfo);
      PriceToFill = h.PriceToFill;
      TriggerPrice = h.TriggerPrice;
      MktProtPerc = h.MktProtPerc;
      DiscQty = h.DiscQty;
      OrdDuration = h.OrdDuration;
      Remarks = h.Remarks;
      Group = h.Group;
      SeqNum = h.SeqNum;
      CheckState = h.CheckState;
      // Assigning through the setter makes the copy subscribe to the same market-watch item as the
      // source and pulls its current LTP.
      mwScripInfo = h.mwScripInfo;
      SLPrice = h.SLPrice;
      TrailingSLPrice = h.TrailingSLPrice;
      TargetPrice = h.TargetPrice;
    }

    public string Product
    {
      get { return _product; }
      set
      {
        if (string.Equals(_product, value, StringComparison.Ordinal))
          return;
        _product = value;
        RaisePropertyChanged(nameof(Product));
      }
    }

    public string CustFirm
    {
      get { return _cust; }
      set
      {
        if (string.Equals(_cust, value, StringComparison.Ordinal))
          return;
        _cust = value;
        RaisePropertyChanged(nameof(CustFirm));
      }
    }

    public string AccountId
    {
      get { return _acct; }
      set
      {
        if (string.Equals(_acct, value, StringComparison.Ordinal))
          return;
        _acct = value;
        RaisePropertyChanged(nameof(AccountId));
      }
    }

    public string TransType
    {
      get { return _transtype; }
      set
      {
        if (string.Equals(_transtype, value, StringComparison.Ordinal))
          return;
        _transtype = value;
        RaisePropertyChanged(nameof(TransType));
        // Any TransType equal to the buy, B2B or B2MF resource strings gives code 1; every other
        // value, including null, gives -1. For example, switching from the buy string to any other
        // string moves the code from 1 to -1. The TransType notification fires before this update,
        // so a listener reacting to it still sees the old code.
        if (_transtype == Properties.Resources.ttBuy || _transtype == Properties.Resources.ttB2B || _transtype == Properties.Resources.ttB2MF)
        {
          TransTypeCode = 1;
        }
        else
        {
          TransTypeCode = -1;
        }
      }
    }
    public int TransTypeCode
    {
      get { return _transtypecode; }
      set
      {
        if (_transtypecode == value)
          return;
        _transtypecode = value;
        RaisePropertyChanged(nameof(TransTypeCode));
      }
    }

    public string PriceType
    {
      get { return _pricetype; }
      set
      {
        if (string.Equals(_pricetype, value, StringComparison.Ordinal))
          return;
        _pricetype = value;
        RaisePropertyChanged(nameof(PriceType));
      }
    }

    public long QtyToFill
    {
      get { return _qty; }
      set
      {
        if (_qty == value)
          return;
        _qty = value;
        RaisePropertyChanged(nameof(QtyToFill));
      }
    }

    public ScripData ScripInfo
    {
      get { return _scrip; }
      set
      {
        // Uses object.Equals, so whether a new value counts as unchanged depends on how ScripData
        // defines equality.
        if (object.Equals(_scrip, value))
          return;
        _scrip = value;
        RaisePropertyChanged(nameof(ScripInfo));
      }
    }

    public double PriceToFill
    {
      get { return _price; }
      set
      {
        if (_price == value)
          return;
        _price = value;
        RaisePropertyChanged(nameof(PriceToFill));
      }
    }
    /// <summary>
    /// Null when no market-watch item is attached, because the null-conditional stops the whole
    /// chain.
    /// </summary>
    public double? StrikePrice
    {
      get { return mwScripInfo?.ScripInfo.StrikePrice; }
    }

    public double TriggerPrice
    {
      get { return _trigrprice; }
      set
      {
        if (_trigrprice == value)
          return;
        _trigrprice = value;
        RaisePropertyChanged(nameof(TriggerPrice));
      }
    }
    public double MktProtPerc
    {
      get { return _protpcent; }
      set
      {
        if (_protpcent == value)
          return;
        _protpcent = value;
        RaisePropertyChanged(nameof(MktProtPerc));
      }
    }
    public long DiscQty
    {
      get { return _discqty; }
      set
      {
        if (_discqty == value)
          return;
        _discqty = value;
        RaisePropertyChanged(nameof(DiscQty));
      }
    }
    public string OrdDuration
    {
      get { return _ordduration; }
      set
      {
        if (string.Equals(_ordduration, value, StringComparison.Ordinal))
          return;
        _ordduration = value;
        RaisePropertyChanged(nameof(OrdDuration));
      }
    }
    public string Remarks
    {
      get { return _remarks; }
      set
      {
        if (string.Equals(_remarks, value, StringComparison.Ordinal))
          return;
        _remarks = value;
        RaisePropertyChanged(nameof(Remarks));
      }
    }

    public string QtyMultiplier
    {
      get { return _mulqty; }
      set
      {
        if (string.Equals(_mulqty, value, StringComparison.Ordinal))
          return;
        _mulqty = value;
        RaisePropertyChanged(nameof(QtyMultiplier));
      }
    }

    public string Group
    {
      get { return _grp; }
      set
      {
        if (string.Equals(_grp, value, StringComparison.Ordinal))
          return;
        _grp = value;
        RaisePropertyChanged(nameof(Group));
      }
    }

    public string SeqNum
    {
      get { return _seqnum; }
      set
      {
        if (string.Equals(_seqnum, value, StringComparison.Ordinal))
          return;
        _seqnum = value;
        RaisePropertyChanged(nameof(SeqNum));
      }
    }

    public bool CheckState
    {
      get { return _chk; }
      set
      {
        if (_chk == value)
          return;
        _chk = value;
        RaisePropertyChanged(nameof(CheckState));
      }
    }
    /// <summary>
    /// Backs every instrument pass-through property below, and feeds LTP through the
    /// PropertyChanged subscription it manages.
    /// </summary>
    public UFT_Stores.MarketWatchItem mwScripInfo
    {
      get { return _mwScripInfo; }
      set
      {
        // Reassigning the same item returns here, before the += below, so one item is never
        // subscribed twice.
        if (object.Equals(_mwScripInfo, value))
          return;
        // Detaches from the previous item first so its later LTP changes stop updating this row.
        if (_mwScripInfo != null)
          _mwScripInfo.PropertyChanged -= MwScripInfo_PropertyChanged;
        _mwScripInfo = value;
        // The derived properties are announced before mwScripInfo itself; they are raised even
        // when the new value is null, and bound views then read null for each.
        RaisePropertyChanged(nameof(StrikePrice));
        RaisePropertyChanged(nameof(Exchange));
        RaisePropertyChanged(nameof(SymbolName));
        RaisePropertyChanged(nameof(ExpiryDate));
        RaisePropertyChanged(nameof(PreciPoints));
        RaisePropertyChanged(nameof(OptionType));
        RaisePropertyChanged(nameof(Token));
        RaisePropertyChanged(nameof(Trading_Symbol));
        RaisePropertyChanged(nameof(InstrumentName));
        RaisePropertyChanged(nameof(mwScripInfo));
        // When the item is set to null, LTP is left at its last value rather than reset.
        if (mwScripInfo != null)
        {
          // Seeds LTP from the new item before subscribing, so the row is current without waiting
          // for the next tick.
          LTP = getltp();
          mwScripInfo.PropertyChanged += MwScripInfo_PropertyChanged;
        }
      }
    }

    /// <summary>
    /// Not linked to QtyToFill: changing the quantity does not update this value, which is only
    /// derived in the copy constructor.
    /// </summary>
    public long QtyLots
    {
      get { return _qtylots; }
      set
      {
        if (_qtylots == value)
          return;
        _qtylots = value;
        RaisePropertyChanged(nameof(QtyLots));
      }
    }
    public string Exchange
    {
      get { return mwScripInfo?.Exchange; }
    }

    public string SymbolName
    {
      get { return mwScripInfo?.ScripInfo.SymbolName; }
    }

    public string ExpiryDate
    {
      get { return mwScripInfo?.ScripInfo.ExpiryDate; }
    }
    public int? PreciPoints
    {
      get { return mwScripInfo?.ScripInfo.PreciPoints; }
    }
    public string OptionType
    {
      get { return mwScripInfo?.ScripInfo.OptionType; }
    }

    /// <summary>
    /// Written by the market-watch subscription as well as by callers, so a manual value is
    /// overwritten on the next LTP change of the attached item.
    /// </summary>
    public double LTP
    {
      get { return _ltp; }
      set
      {
        if (_ltp == value)
          return;
        _ltp = value;
        RaisePropertyChanged(nameof(LTP));
      }
    }
    public string Token
    {
      get { return mwScripInfo?.Token; }
    }
    public string Trading_Symbol
    {
      get { return mwScripInfo?.Trading_Symbol; }
    }
    /// <summary>
    /// Unlike the other pass-throughs, this also tolerates a null ScripInfo on the attached item.
    /// </summary>
    public string InstrumentName
    {
      get { return mwScripInfo?.ScripInfo?.InstrumentName; }
    }
    /// <summary>
    /// TrailingSLPrice, SLPrice and TargetPrice are kept as text, defaulting to empty strings.
    /// </summary>
    public string TrailingSLPrice
    {
      get { return _trailingSLPrice; }
      set
      {
        if (string.Equals(_trailingSLPrice, value, StringComparison.Ordinal))
          return;
        _trailingSLPrice = value;
        RaisePropertyChanged(nameof(TrailingSLPrice));
      }
    }
    public string SLPrice
    {
      get { return _slPrice; }
      set
      {
        if (string.Equals(_slPrice, value, StringComparison.Ordinal))
          return;
        _slPrice = value;
        RaisePropertyChanged(nameof(SLPrice));
      }
    }
    public string TargetPrice
    {
      get { return _targetPrice; }
      set
      {
        if (string.Equals(_targetPrice, value, StringComparison.Ordinal))
          return;
        _targetPrice = value;
        RaisePropertyChanged(nameof(TargetPrice));
      }
    }
    public bool IsTrailingSLTicked
    {
      get { return _trailingsl; }
      set
      {
        if (_trailingsl == value)
          return;
        _trailingsl = value;
        RaisePropertyChanged(nameof(IsTrailingSLTicked));
      }
    }

    public string pCode
    {
      get { return _pCode; }
      set
      {
        if (string.Equals(_pCode, value, StringComparison.Ordinal))
          return;
        _pCode = value;
        RaisePropertyChanged(nameof(pCode));
      }
    }

    public string ImportError
    {
      get { return _importerror; }
      set
      {
        if (string.Equals(_importerror, value, StringComparison.Ordinal))
          return;
        _importerror = value;
        RaisePropertyChanged(nameof(ImportError));
      }
    }
    public string PendingError
    {
      get { return _pendingerror; }
      set
      {
        if (string.Equals(_pendingerror, value, StringComparison.Ordinal))
          return;
        _pendingerror = value;
        RaisePropertyChanged(nameof(PendingError));
      }
    }

    public double OrdValue
    {
      get { return _OrdValue; }
      set
      {
        if (_OrdValue == value)
          return;
        _OrdValue = value;
        RaisePropertyChanged(nameof(OrdValue));
      }
    }

    public string ApplyError
    {
      get { return _applyError; }
      set
      {
        if (string.Equals(_applyError, value, StringComparison.Ordinal))
          return;
        _applyError = value;
        RaisePropertyChanged(nameof(ApplyError));
      }
    }

    public string ISIN
    {
      get { return _ISIN; }
      set
      {
        if (string.Equals(_ISIN, value, StringComparison.Ordinal))
          return;
        _ISIN = value;
        RaisePropertyChanged(nameof(ISIN));
      }
    }
    /// <summary>
    /// Starts false, and the copy constructor leaves it false.
    /// </summary>
    public bool bConsiderprice
    {
      get { return _considerprice; }
      set
      {
        if (_considerprice == value)
          return;
        _considerprice = value;
        RaisePropertyChanged(nameof(bConsiderprice));
      }
    }

    /// <summary>
    /// Reacts only to the item's LTP notification and ignores its other property changes.
    /// </summary>
    private void MwScripInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(UFT_Stores.MarketWatchItem.LTP))
      {
        // Invoke runs the update synchronously on the dispatcher's thread, so the thread raising
        // the event waits until LTP is set; if Dispatcher is null the update is skipped.
        System.Windows.Application.Current.Dispatcher?.Invoke(() => { LTP = getltp(); });
      }
    }

    /// <summary>
    /// Returns 0 when no item is attached, otherwise the item's current LTP; both the setter and
    /// the event handler use it to refresh LTP.
    /// </summary>
    public double getltp()
    {
      if (mwScripInfo == null)
        return 0;
      return mwScripInfo.LTP;
    }
  }
}
