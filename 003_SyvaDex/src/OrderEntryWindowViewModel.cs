/*
 * Backs the order entry window and also serves as the type of the child view model shown inside
 * it. SetCurrentViewModel installs a child, and order type selection, ChangeScrip and SetOrderType
 * are routed to that child through virtual methods that are empty here. CheckMargin sends a
 * throttled margin request, and the reply comes back through OnOrderMarginResponse on the UI
 * thread to fill the status texts. ShowNearbyShift pairs an NFO or BFO scrip with its peer on the
 * other exchange and keeps the peer subscribed, and ShiftToExchange switches between the two.
 * InitWindow must run before the depth, minimize and close commands exist.
 */
using MilaBex;
using System.Windows.Media;
using System.Windows;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;
using SyreVex;
using OmsProtos;

namespace SyvaDex;

public class OrderEntryWindowViewModel : BaseWinViewModel
{
    string _OrderEntryTitle = UFTConstants.OE_TITLE_DEFAULT;

    /// <summary>
    /// Static, so it is shared by every instance and starts as true. InitWindow clears it for users
    /// holding both NFO and BFO, and no code here sets it back.
    /// </summary>
    private static bool bDoFirmFilter = true;
    /// <summary>
    /// Public and static so the window's radio handler can read it. It is true only for the short
    /// span in which ShowNearbyShift checks rbMktOrders.
    /// </summary>
    public static bool bDoNotChangeExchg = false;

    public OrderEntryWindowViewModel()
    {
        cmdSelectMktOrd = new RelayCommand(cmdSelectMktOrd_Handler);
        cmdSelectSlOrd = new RelayCommand(cmdSelectSlOrd_Handler);
        // The two order type commands can be built here because their handlers only touch
        // CurrentViewModel. The commands that need the window are created in InitWindow.
        bShowOtpConcTypes = UFT_Helper.GetSettingValue(UFTConstants.SETKEY_SHOW_OTPTYPES);
        // Offers exactly two choices, TDAY and GTC. SetCurrentViewModel later overrides the
        // selection for each child from OrdersStore.bShowGTC.
        otpConcTypes = new List<string>() { UFTConstants.TDAY, UFTConstants.OTPTYP_GTC };
        selConcType = UFTConstants.TDAY;
    }

    public System.Windows.Media.ImageSource appIcon
    {
        get { return NorenStores.GetAppIcon(); }
    }

    #region public properties
    public virtual string OrderEntryTitle
    {
        get => _OrderEntryTitle;
        set
        {
            // Like every setter below, this returns early on an equal value, so PropertyChanged is
            // raised only for a real change. Strings compare ordinally, and reference types use
            // object.Equals.
            if (string.Equals(_OrderEntryTitle, value, StringComparison.Ordinal))
            {
                return;
            }
            _OrderEntryTitle = value;
            RaisePropertyChanged(nameof(OrderEntryTitle));
        }
    }

    OrderEntryWindowViewModel _CurrentViewModel;
    /// <summary>
    /// Holds the active child view model, which is of this same type. The window's radio handlers
    /// and SelectMktOrder and SelectSlOrder do nothing while it is null.
    /// </summary>
    public OrderEntryWindowViewModel CurrentViewModel
    {
        get => _CurrentViewModel;
        set
        {
            if (Equals(this._CurrentViewModel, value))
            {
                return;
            }
            this._CurrentViewModel = value;
            RaisePropertyChanged(nameof(CurrentViewModel));
        }
    }

    bool _IsModifyMode;
    public virtual bool IsModifyMode
    {
        get => _IsModifyMode;
        set
        {
            if (this._IsModifyMode == value)
            {
                return;
            }
            this._IsModifyMode = value;
            RaisePropertyChanged(nameof(IsModifyMode));
        }
    }

    bool _IsBluMode;
    public virtual bool IsBluMode
    {
        get => _IsBluMode;
        set
        {
            if (this._IsBluMode == value)
            {
                return;
            }
            this._IsBluMode = value;
            RaisePropertyChanged(nameof(IsBluMode));
        }
    }

    private RelayCommand _cmdSelectMktOrd;
    public RelayCommand cmdSelectMktOrd
    {
        get => this._cmdSelectMktOrd;
        set
        {
            if (Equals(this._cmdSelectMktOrd, value))
            {
                return;
            }
            this._cmdSelectMktOrd = value;
            RaisePropertyChanged(nameof(cmdSelectMktOrd));
        }
    }

    private RelayCommand _cmdSelectSlOrd;
    public RelayCommand cmdSelectSlOrd
    {
        get => this._cmdSelectSlOrd;
        set
        {
            if (Equals(this._cmdSelectSlOrd, value))
            {
                return;
            }
            this._cmdSelectSlOrd = value;
            RaisePropertyChanged(nameof(cmdSelectSlOrd));
        }
    }

    private RelayCommand _cmdShowHideDepth;
    public RelayCommand cmdShowHideDepth
    {
        get => this._cmdShowHideDepth;
        set
        {
            if (Equals(this._cmdShowHideDepth, value))
            {
                return;
            }
            this._cmdShowHideDepth = value;
            RaisePropertyChanged(nameof(cmdShowHideDepth));
        }
    }

    private RelayCommand _cmdMinimizeOE;
    public RelayCommand cmdMinimizeOE
    {
        get => this._cmdMinimizeOE;
        set
        {
            if (Equals(this._cmdMinimizeOE, value))
            {
                return;
            }
            this._cmdMinimizeOE = value;
            RaisePropertyChanged(nameof(cmdMinimizeOE));
        }
    }

    private RelayCommand _cmdCloseOE;
    public RelayCommand cmdCloseOE
    {
        get => this._cmdCloseOE;
        set
        {
            if (Equals(this._cmdCloseOE, value))
            {
                return;
            }
            this._cmdCloseOE = value;
            RaisePropertyChanged(nameof(cmdCloseOE));
        }
    }

    /// <summary>
    /// This flag is set to true only after a margin reply is handled without error. It is reset to
    /// false whenever a new child view model is installed.
    /// </summary>
    bool _isCheckMarginClicked;
    public bool IsCheckMarginClicked
    {
        get => _isCheckMarginClicked;
        set
        {
            if (this._isCheckMarginClicked == value)
            {
                return;
            }
            this._isCheckMarginClicked = value;
            RaisePropertyChanged(nameof(IsCheckMarginClicked));
        }
    }

    /// <summary>
    /// Holds the time of the last margin request sent by CheckMargin. It starts at construction
    /// time, but the first request still goes through because ReqMsg starts as null.
    /// </summary>
    DateTime _dateTime = DateTime.Now;
    public DateTime dateTime
    {
        get => _dateTime;
        set
        {
            if (DateTime.Equals(_dateTime, value))
            {
                return;
            }
            _dateTime = value;
            RaisePropertyChanged(nameof(dateTime));
        }
    }

    string _reqMsg;
    public string ReqMsg
    {
        get => _reqMsg;
        set
        {
            if (string.Equals(_reqMsg, value, StringComparison.Ordinal))
            {
                return;
            }
            _reqMsg = value;
            RaisePropertyChanged(nameof(ReqMsg));
        }
    }

    string _statusRemarks;
    public string StatusRemarks
    {
        get => _statusRemarks;
        set
        {
            if (string.Equals(_statusRemarks, value, StringComparison.Ordinal))
            {
                return;
            }
            _statusRemarks = value;
            RaisePropertyChanged(nameof(StatusRemarks));
        }
    }

    string _statusTotalCash;
    public string StatusTotalCash
    {
        get => _statusTotalCash;
        set
        {
            if (string.Equals(_statusTotalCash, value, StringComparison.Ordinal))
            {
                return;
            }
            _statusTotalCash = value;
            RaisePropertyChanged(nameof(StatusTotalCash));
        }
    }

    string _statusOrderMargin;
    public string StatusOrderMargin
    {
        get => _statusOrderMargin;
        set
        {
            if (string.Equals(_statusOrderMargin, value, StringComparison.Ordinal))
            {
                return;
            }
            _statusOrderMargin = value;
            RaisePropertyChanged(nameof(StatusOrderMargin));
        }
    }

    string _StatusTxtMarginUsed = UFTConstants.TXT_MARGIN_USED;
    public string StatusTxtMarginUsed
    {
        get => _StatusTxtMarginUsed;
        set
        {
            if (string.Equals(_StatusTxtMarginUsed, value, StringComparison.Ordinal))
            {
                return;
            }
            _StatusTxtMarginUsed = value;
            RaisePropertyChanged(nameof(StatusTxtMarginUsed));
        }
    }

    string _StatusTxtTotalCash = UFTConstants.TXT_TOTAL_CASH;
    public string StatusTxtTotalCash
    {
        get => _StatusTxtTotalCash;
        set
        {
            if (string.Equals(_StatusTxtTotalCash, value, StringComparison.Ordinal))
            {
                return;
            }
            _StatusTxtTotalCash = value;
            RaisePropertyChanged(nameof(StatusTxtTotalCash));
        }
    }

    string _txtlbl1;
    public string txtlbl1
    {
        get => _txtlbl1;
        set
        {
            if (string.Equals(_txtlbl1, value, StringComparison.Ordinal))
            {
                return;
            }
            _txtlbl1 = value;
            RaisePropertyChanged(nameof(txtlbl1));
        }
    }

    string _txtlbl2;
    public string txtlbl2
    {
        get => _txtlbl2;
        set
        {
            if (string.Equals(_txtlbl2, value, StringComparison.Ordinal))
            {
                return;
            }
            _txtlbl2 = value;
            RaisePropertyChanged(nameof(txtlbl2));
        }
    }

    /// <summary>
    /// Holds the scrip the nearby pair was built from. The window's market radio button switches
    /// back to it.
    /// </summary>
    MarketWatchItem _mwItem1;
    public MarketWatchItem mwItem1
    {
        get => this._mwItem1;
        set
        {
            if (Equals(this._mwItem1, value))
            {
                return;
            }
            this._mwItem1 = value;
            RaisePropertyChanged(nameof(mwItem1));
        }
    }

    /// <summary>
    /// Holds the peer scrip on the other exchange, which ShowNearbyShift keeps subscribed. The
    /// window's SL radio button switches to it.
    /// </summary>
    MarketWatchItem _mwItem2;
    public MarketWatchItem mwItem2
    {
        get => this._mwItem2;
        set
        {
            if (Equals(this._mwItem2, value))
            {
                return;
            }
            this._mwItem2 = value;
            RaisePropertyChanged(nameof(mwItem2));
        }
    }

    Visibility _showNBShift = Visibility.Collapsed;
    public Visibility showNBShift
    {
        get => this._showNBShift;
        set
        {
            if (this._showNBShift == value)
            {
                return;
            }
            this._showNBShift = value;
            RaisePropertyChanged(nameof(showNBShift));
        }
    }

    bool _enableBrokerageCalc;
    public bool bEnableBrokerageCalc
    {
        get => _enableBrokerageCalc;
        set
        {
            if (this._enableBrokerageCalc == value)
            {
                return;
            }
            this._enableBrokerageCalc = value;
            RaisePropertyChanged(nameof(bEnableBrokerageCalc));
        }
    }

    Brush _StatusBar_Color;
    public Brush StatusBar_Color
    {
        get => _StatusBar_Color;
        set
        {
            if (Equals(this._StatusBar_Color, value))
            {
                return;
            }
            this._StatusBar_Color = value;
            RaisePropertyChanged(nameof(StatusBar_Color));
        }
    }


    List<string> _otpConcTypes;
    public List<string> otpConcTypes
    {
        get => _otpConcTypes;
        set
        {
            if (Equals(this._otpConcTypes, value))
            {
                return;
            }
            this._otpConcTypes = value;
            RaisePropertyChanged(nameof(otpConcTypes));
        }
    }

    string _selConcType;
    public string selConcType
    {
        get => _selConcType;
        set
        {
            if (string.Equals(_selConcType, value, StringComparison.Ordinal))
            {
                return;
            }
            _selConcType = value;
            RaisePropertyChanged(nameof(selConcType));
        }
    }

    bool _bShowOtpConcTypes;
    public bool bShowOtpConcTypes
    {
        get => _bShowOtpConcTypes;
        set
        {
            if (this._bShowOtpConcTypes == value)
            {
                return;
            }
            this._bShowOtpConcTypes = value;
            RaisePropertyChanged(nameof(bShowOtpConcTypes));
        }
    }
    #endregion

    #region Commands
    OrderEntryWindow _orderEntryWindow;
    /// <summary>
    /// Stores the window for the depth, minimize and close handlers, which dereference it. Those
    /// commands are therefore created here rather than in the constructor.
    /// </summary>
    internal void InitWindow(OrderEntryWindow orderEntryWindow)
    {
        _orderEntryWindow = orderEntryWindow;

        cmdShowHideDepth = new RelayCommand(showHideDepth);
        cmdMinimizeOE = new RelayCommand(minimizeOE);
        cmdCloseOE = new RelayCommand(closeOE);

        var userConfig = NorenStores.userData;
        // A user with both NFO and BFO turns off the title filter in ShowNearbyShift and
        // SetCurrentViewModel.
        if (userConfig.UserExchSegs.Contains(UFTConstants.ExchangeSegment.NFO) && userConfig.UserExchSegs.Contains(UFTConstants.ExchangeSegment.BFO))
            bDoFirmFilter = false;

        // Only the ADMIN privilege turns brokerage calculation on, and nothing here turns it off
        // again.
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.ADMIN)
            bEnableBrokerageCalc = true;
    }
    #endregion

    #region Changed Properties
    MarketWatchItem _CurrentScrip;
    public virtual MarketWatchItem CurrentScrip
    {
        get { return _CurrentScrip; }
        set
        {
            if (Equals(this._CurrentScrip, value))
            {
                return;
            }
            this._CurrentScrip = value;
            RaisePropertyChanged(nameof(CurrentScrip));
        }
    }
    #endregion


    #region public functions
    /// <summary>
    /// This is empty here. Calls through CurrentViewModel reach whatever override the child's
    /// runtime type supplies.
    /// </summary>
    public virtual void ChangeScrip(MarketWatchItem scrips)
    {
    }

    public void SetTitle(string title)
    {
        // A null or empty title is first assigned and then replaced by the default. A listener may
        // therefore see two changes.
        OrderEntryTitle = title;
        if (string.IsNullOrEmpty(title))
            OrderEntryTitle = UFTConstants.OE_TITLE_DEFAULT;
    }

    public void SetCurrentViewModel(OrderEntryWindowViewModel entryViewModel)
    {
        // Each child's validity selection is reset from the GTC setting every time it is
        // installed, so any earlier choice on that child is discarded.
        entryViewModel.selConcType = OrdersStore.bShowGTC ? UFTConstants.OTPTYP_GTC : UFTConstants.TDAY;
        IsCheckMarginClicked = false;
        CurrentViewModel = entryViewModel;
        // The host takes its title from the child, which is why ShowNearbyShift, running on the
        // host, tests OrderEntryTitle.
        SetTitle(entryViewModel.OrderEntryTitle);
        // When the firm filter is on, titles containing either excluded key force the child's
        // nearby shift panel to stay hidden.
        if (bDoFirmFilter)
        {
            if (entryViewModel.OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_EXCL1)
                || entryViewModel.OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_EXCL2))
            {
                entryViewModel.showNBShift = Visibility.Collapsed;
            }
        }
    }

    public void SelectMktOrder()
    {
        if(CurrentViewModel != null)
            CurrentViewModel.SetOrderType(UFTConstants.OrderType.MKT);
    }

    public void SelectSlOrder()
    {
        if (CurrentViewModel != null)
            CurrentViewModel.SetOrderType(UFTConstants.OrderType.SL_LMT);
    }

    /// <summary>
    /// This is empty here, like ChangeScrip, and the parameter receives an order type constant
    /// rather than a side.
    /// </summary>
    internal virtual void SetOrderType(string ordSide)
    {
    }

    public void CheckMargin(OrderMargin orderMargin, string oeMsg)
    {
        // An identical request within two seconds of the previous one is dropped. For example, a
        // request at 10:00:00 followed by the same text at 10:00:01.5 is ignored, since 10:00:02
        // is not earlier than now. The same text at 10:00:02.5 goes through, and so does a
        // different text at any time.
        var requestMsg = UFTConstants.MSG_MARGIN_REQ + oeMsg;
        if (dateTime.AddSeconds(2) >= DateTime.Now && ReqMsg == requestMsg)
        {
            return;
        }
        // The timestamp and message are recorded before sending, so repeat clicks are throttled
        // even while the reply is still pending.
        dateTime = DateTime.Now;
        ReqMsg = requestMsg;

        UFT_Helper.ShowPopUpMessage(requestMsg, UFTConstants.TITLE_ORDER_MARGIN, NorenConstants.LogMsgType.NEW);

        // Old figures are cleared before the request goes out, so stale values are not shown while
        // waiting for the reply.
        ClearMarginStatus();
        ReqBroker.SendGetOrderMargin(OnOrderMarginResponse, orderMargin, string.Empty);
    }

    public void ClearMarginStatus()
    {
        StatusRemarks = string.Empty;
        StatusTotalCash = string.Empty;
        StatusOrderMargin = string.Empty;
        StatusTxtTotalCash = UFTConstants.TXT_TOTAL_CASH;
    }

    /// <summary>
    /// The reply to CheckMargin's request: the acknowledgement goes to OnMarginResponse on the UI
    /// thread; a failed request shows the margin failure alert.
    /// </summary>
    private void OnOrderMarginResponse(ProtoBuf.IExtensible response, bool isError, byte[] header, byte[] body)
    {
        // Dispatcher.Invoke runs the block synchronously on the UI thread, which the bound
        // properties and popups are updated from. A null response or a reply of another type
        // counts as a failure, just like isError.
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (isError || response is not OmsProtos.OrderMarginAck marginAck)
            {
                UFT_Helper.ShowPopUpMessage(UFTConstants.MSG_MARGIN_FAILED, string.Empty, NorenConstants.LogMsgType.ALERT);
                return;
            }
            OnMarginResponse(marginAck);
        });
    }

    public void OnMarginResponse(OmsProtos.OrderMarginAck marginAck)
    {
        try
        {
            // These lines repeat ClearMarginStatus. StatusTxtMarginUsed and StatusBar_Color are
            // not reset here, so they keep their previous values when the reply has no remarks.
            StatusRemarks = string.Empty;
            StatusTotalCash = string.Empty;
            StatusOrderMargin = string.Empty;
            StatusTxtTotalCash = UFTConstants.TXT_TOTAL_CASH;

            // ShouldSerializeX reports whether the optional protobuf field was set, so each figure
            // is shown only when the reply carries it.
            if (marginAck.ShouldSerializeRemarks())
            {
                StatusRemarks = marginAck.Remarks;
                // The remarks fall into three cases. An OK remark gives green with the normal
                // label. The ALT remark gives red and switches both labels to their alternate
                // texts. Any other remark gives red with the normal label.
                if (StatusRemarks.Contains(UFTConstants.MARGIN_REMARK_OK) || StatusRemarks == UFTConstants.MARGIN_REMARK_OK_ALT)
                {
                    StatusBar_Color = UFTConstants.Brush_Green;
                    StatusTxtMarginUsed = UFTConstants.TXT_MARGIN_USED;
                }
                else if (StatusRemarks == UFTConstants.MARGIN_REMARK_ALT)
                {
                    StatusBar_Color = UFTConstants.Brush_Red;
                    StatusTxtTotalCash = UFTConstants.TXT_TOTAL_CASH_ALT;
                    StatusTxtMarginUsed = UFTConstants.TXT_MARGIN_USED_ALT;
                }
                else
                {
                    StatusBar_Color = UFTConstants.Brush_Red;
                    StatusTxtMarginUsed = UFTConstants.TXT_MARGIN_USED;
                }
            }
            if (marginAck.ShouldSerializeTotalCash())
            {
                // The raw amount is converted with 100u as the factor, then formatted with
                // Rs_2DecNum and prefixed with the currency symbol. StatusOrderMargin below gets
                // the same treatment.
                double totalCash = PriceConvertor.dConvertPaisaToRupees(marginAck.TotalCash, 100u);
                StatusTotalCash = UFTConstants.CurrencySymbol + string.Format(UFTConstants.Rs_2DecNum, totalCash);
            }
            if (marginAck.ShouldSerializeMarginUsed())
            {
                double marginUsed = PriceConvertor.dConvertPaisaToRupees(marginAck.MarginUsed, 100u);
                StatusOrderMargin = UFTConstants.CurrencySymbol + string.Format(UFTConstants.Rs_2DecNum, marginUsed);
            }
            // The popup is built from the status properties, so any field the reply omitted
            // appears as an empty string.
            UFT_Helper.ShowPopUpMessage(string.Format(
                UFTConstants.FMT_MARGIN_STATUS, StatusRemarks, StatusTxtTotalCash, StatusTotalCash, StatusTxtMarginUsed, StatusOrderMargin),
                UFTConstants.TITLE_ORDER_MARGIN, NorenConstants.LogMsgType.NEW);
            // This is reached only when nothing above threw. An exception shows the same failure
            // alert as a rejected reply and logs the error.
            IsCheckMarginClicked = true;
        }
        catch (Exception ex)
        {
            UFT_Helper.ShowPopUpMessage(UFTConstants.MSG_MARGIN_FAILED, string.Empty, NorenConstants.LogMsgType.ALERT);
            UFT_Helper.LogException(ex);
        }
    }

    #region Nearby functions
    /// <summary>
    /// Returns the visibility of the nearby shift panel and also stores it in showNBShift. The
    /// property is reset to Collapsed first, so every early exit leaves the panel hidden.
    /// </summary>
    public Visibility ShowNearbyShift(MarketWatchItem scrips)
    {
        showNBShift = Visibility.Collapsed;
        if (scrips == null)
        {
            return Visibility.Collapsed;
        }
        // With the firm filter on, the panel is shown only when the title contains the nearby key.
        // Titles containing any of the three excluded keys are always rejected.
        if (bDoFirmFilter && !OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_NEARBY))
        {
            return Visibility.Collapsed;
        }
        if (OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_EXCL1) || OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_EXCL2)
            || OrderEntryTitle.Contains(UFTConstants.TITLE_KEY_EXCL3))
        {
            return Visibility.Collapsed;
        }
        // Only the NFO and BFO segments have a peer exchange here.
        if (scrips.Exchange != UFTConstants.ExchangeSegment.NFO && scrips.Exchange != UFTConstants.ExchangeSegment.BFO)
        {
            return Visibility.Collapsed;
        }
        if (NorenStores.NorenWindows.orderEntryWindow != null)
        {
            // Checking rbMktOrders fires the window's handler, which would otherwise switch the
            // scrip. The flag makes that handler return, and the callback clears it once
            // RunOnStaThreadWhenReady runs it with 100.
            bDoNotChangeExchg = true;
            NorenStores.NorenWindows.orderEntryWindow.rbMktOrders.IsChecked = true;

            UFT_Helper.RunOnStaThreadWhenReady(100, () =>
            {
                bDoNotChangeExchg = false;
            });
        }
        try
        {
            // The lookup goes to the opposite exchange, NFO to BFO and BFO to NFO, keyed by the
            // scrip's unique key. A null result hides the panel and leaves mwItem1 and mwItem2
            // unchanged.
            string curExchg = scrips.Exchange == UFTConstants.ExchangeSegment.NFO ? UFTConstants.ExchangeSegment.BFO : UFTConstants.ExchangeSegment.NFO;
            var nearbyItem = ScripsStore.GetPeerOnExch(scrips.ScripInfo.UniqueKey, curExchg);
            if (nearbyItem == null)
            {
                return Visibility.Collapsed;
            }
            mwItem1 = scrips;
            txtlbl1 = mwItem1.Exchange + UFTConstants.NEARBY_LBL_SEP + UFTConstants.CurrencySymbol;
            // A previous peer that differs from the new one gets its own UpdateSubscription call,
            // keyed by this view model's hash code, before it is replaced.
            if (mwItem2 != null && mwItem2 != nearbyItem)
            {
                MarketWatchStore.UpdateSubscription(mwItem2, GetHashCode(), true, false);
            }
            mwItem2 = nearbyItem;
            txtlbl2 = mwItem2.Exchange + UFTConstants.NEARBY_LBL_SEP + UFTConstants.CurrencySymbol;
            // The new peer is subscribed under the same hash code key, so later calls for the old
            // peer can match it.
            MarketWatchStore.UpdateSubscription(mwItem2, GetHashCode(), true, false, false);

            showNBShift = Visibility.Visible;
            return Visibility.Visible;
        }
        catch { }
        return Visibility.Collapsed;
    }

    public void ShiftToExchange(string exchg)
    {
        // Only NFO or BFO is accepted, and only once ShowNearbyShift has filled both items.
        if (string.IsNullOrEmpty(exchg))
        {
            return;
        }
        if (exchg != UFTConstants.ExchangeSegment.NFO && exchg != UFTConstants.ExchangeSegment.BFO)
        {
            return;
        }
        if (mwItem1 == null || mwItem2 == null)
        {
            return;
        }
        // If exchg is not mwItem1's exchange, mwItem2 is chosen. ShowNearbyShift places mwItem2 on
        // the opposite exchange, so this covers the other accepted value.
        if (mwItem1.Exchange == exchg)
        {
            ChangeScrip(mwItem1);
            return;
        }
        ChangeScrip(mwItem2);
    }
    #endregion

    #endregion
    #region private methods
    private void cmdSelectMktOrd_Handler()
    {
        SelectMktOrder();
    }

    private void cmdSelectSlOrd_Handler()
    {
        SelectSlOrder();
    }

    private void showHideDepth()
    {
        // Relies on the ScripPeakViewer the window created in its constructor.
        _orderEntryWindow.GetMViewerCtrl().ShowHideDepth();
    }

    private void minimizeOE()
    {
        _orderEntryWindow.WindowState = WindowState.Minimized;
    }

    private void closeOE()
    {
        _orderEntryWindow.Close();
    }
    #endregion
}
