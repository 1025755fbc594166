/*
 * Backs a bracket order entry window. It keeps the form's bound state: exchange, symbol, prices,
 * quantity, order type, duration, side and account. It can reload that state from a market watch
 * row, a position or an order book item, and it turns the edited form into a margin check, a new
 * order or a modify request. Most methods read and write the window's text boxes directly, so
 * LoadBOEControls must hand over the control set first. Setting Exchange reloads the order types,
 * durations and transaction types and re-evaluates the trailing option. The default button runs
 * ValidateFields, then ModifyBOOrder or PlaceLogicorder, and a placed order ends in ReloadForm,
 * which closes or resets the window.
 */
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using MilaBex;
using SyreVex;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;
using PositionsItem = SyvaDex.UFT_Stores.PositionsItem;
using OrderBookItem = SyvaDex.UFT_Stores.OrderBookItem;

namespace SyvaDex
{
  /// <summary>
  /// Provides a ViewModel for BracketOrderEntry.
  /// </summary>
  public sealed class BracketOrderEntryViewModel : OrderEntryWindowViewModel
  {
    /// <summary>
    /// The window's control set, assigned only by LoadBOEControls. It stays null until then, and
    /// many methods below dereference it without a null check.
    /// </summary>
    private BracketOrderEntry mBOEControls;
    /// <summary>
    /// Remark text of the last order placed, saved by PlaceLogicorder. ResetFields copies it back
    /// into the remark box when OrdersStore.KeepLastRemarks is set.
    /// </summary>
    private string mOldRemarks;
    /// <summary>
    /// Shared order entry view model, captured when this object is built. Margin checks and the
    /// brokerage-enabled flag are read through it.
    /// </summary>
    private OrderEntryWindowViewModel mOEVM = NorenStores.orderEntryWindowViewModel;
    private MarketWatchItem mCurrentScrip;
    private OrderBookItem mCurrentObItem;
    private string mAccountId;
    private string mExchange;
    /// <summary>
    /// Backing field of IsBuy. Writing it directly skips the setter, so TransTypes is not reloaded
    /// and no change notification is raised.
    /// </summary>
    public bool mIsBuy;
    private string mprice;
    private string mTriggerPrice;
    private string mSLPrice;
    private string mTargetPrice;
    private string mTrailingSLPrice;
    private bool mIsTrailingCheck = false;
    private string mQty;
    private string mSymbol;
    private string mToken;
    private string mAskPrice;
    private string mBidPrice;
    private bool mAllowModify = true;
    private string mOrderNumber;
    private bool mRemarkEnabled = true;
    private ObservableCollection<string> mOrderTypes;
    private string mselectedOrdType;
    private List<string> mOrderDur;
    private string mselectedOrdDur;
    private List<string> mTransTypes;
    private string mselectedTransType;
    /// <summary>
    /// Callback the window invokes once it has loaded. The constructor points it at OnWindowLoaded,
    /// which copies the scrip selected in the symbol box into the form.
    /// </summary>
    public Action OnWindowLoadedAC;
    private RelayCommand mClickBOEOrderMargin;

    public BracketOrderEntryViewModel()
    {
      // Runs before any control set is loaded, so only bound properties change here: buy colour,
      // "Buy" text and title, IsBuy true, and Price copied from AskPrice, which is still null.
      this.ResetDefaultValue(UFTConstants.UT_BUY_SELL.BUY);
      // AccountId defaults to the selected client only when the entity store exists and holds at
      // least one account. Otherwise it stays null.
      if (NorenStores.entityStore != null && NorenStores.entityStore.GetAccounts().Count > 0)
        this.AccountId = NorenStores.entityStore.GetSelectedClientId();
      this.OnWindowLoadedAC = new Action(this.OnWindowLoaded);
      // Exchange is still null at this point, so the list holds only those of SPDG, SPDGtm and
      // MPDG that pass the user filter.
      this.GetOrderTypes();
      // Gives OrderDur a non-null empty list before any exchange loads durations, so later Count
      // checks can run.
      this.OrderDur = new List<string>();
      // Wires the four button commands: margin check, place or modify, amount-to-quantity, and the
      // brokerage calculator.
      this.cmdClickBOEOrderMargin = new RelayCommand(new Action(this.cmdClicBOEOrderMargindataEvent));
      this.cmdDefaultBtn = new RelayCommand(new Action(this.cmdDefaultBtndataEvent));
      this.cmdAmtToQtyCalc = new RelayCommand(new Action(this.cmdAmtToQtyCalcEvent));
      this.cmdBrokerageCalculator = new RelayCommand(new Action(this.cmdBroCalcdataEvent));
    }

    /// <summary>
    /// Builds the order type list in two stages. First it keeps those of SPDG, SPDGtm and MPDG that
    /// the user has enabled. If at least one qualifies and an exchange is set, it replaces the
    /// whole list with userData.GetOrderTypes for that exchange and selects the first entry. With
    /// no exchange the filtered list stays, and SelectedOrderType is left as it was.
    /// </summary>
    public void GetOrderTypes()
    { 
        // Clearing the existing collection, instead of replacing it, keeps the same instance for
        // bindings during the filter stage.
        if (this.OrderTypes == null)
            this.OrderTypes = new ObservableCollection<string>();
        this.OrderTypes.Clear();
        
        if (NorenStores.userData.EnabledOrdTypes.Contains(UFTConstants.SPDG))
            this.OrderTypes.Add(UFTConstants.SPDG);
        // SPDGtm needs two conditions: it must be enabled, and TrueSP must be among the user's
        // special product types.
        if (NorenStores.userData.EnabledOrdTypes.Contains(UFTConstants.SPDGtm) && NorenStores.userData.SpecialProdTypes.Contains(UFTConstants.TrueSP))
            this.OrderTypes.Add(UFTConstants.SPDGtm);
        if (NorenStores.userData.EnabledOrdTypes.Contains(UFTConstants.MPDG))
            this.OrderTypes.Add(UFTConstants.MPDG);
        if (this.OrderTypes.Count > 0 && !string.IsNullOrEmpty(this.Exchange))
        {
            // A new collection is a different reference, so the OrderTypes setter always raises a
            // change notification here.
            this.OrderTypes = new(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, this.Exchange, string.Empty));
            this.SelectedOrderType = this.OrderTypes[0];
        }
    }

    /// <summary>
    /// Accepts the requested type only when it is already in the current list. An empty list or an
    /// unknown type leaves the selection unchanged, and any exception is swallowed.
    /// </summary>
    internal override void SetOrderType(string selectedOrdType)
    {
      try
      {
        if (this.OrderTypes.Count <= 0 || !this.OrderTypes.Contains(selectedOrdType))
          return;
        this.SelectedOrderType = selectedOrdType;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Must run before most other members are used. ValidateFields, UpdateSLData, the order
    /// builders and the focus calls all read mBOEControls.
    /// </summary>
    internal void LoadBOEControls(BracketOrderEntry control)
    {
      this.mBOEControls = control;
    }

    /// <summary>
    /// Turns the market protection field on for market orders and off for the other types.
    /// </summary>
    internal void SetMktProt(bool enabled)
    {
      // Before LoadBOEControls has run, this call does nothing.
      if (this.mBOEControls != null)
        this.mBOEControls.UTF_MktProt.IsEnabled = enabled;
    }

    private void OnWindowLoaded()
    {
      this.UpdScrip();
    }

    /// <summary>
    /// Copies the scrip selected in the symbol box into the form. It first clears CurrentScrip,
    /// then sets exchange and symbol, then calls UpdateSLData, which sets CurrentScrip, the token
    /// and the field scrip info. The price is prefilled only when the price box is enabled.
    /// </summary>
    private void UpdScrip()
    {
      if (this.mBOEControls == null)
        return;
      // Cleared first, so when the symbol box has no selection the form ends with no current
      // scrip.
      this.CurrentScrip = (MarketWatchItem) null;
      MarketWatchItem currentRow = this.mBOEControls.SBSymbol.GetSelectedItem();
      if (currentRow == null)
        return;
      // Exchange is set before UpdateSLData, so its cascade has already reloaded the order types.
      // The market protection value computed in UpdateSLData then uses the new SelectedOrderType.
      this.Exchange = currentRow.Exchange;
      this.Symbol = currentRow.Trading_Symbol;
      this.UpdateSLData(currentRow, true);
      if (!this.mBOEControls.UTF_Price.IsEnabled)
        return;
      // Decides the side from GetSelectedOrderType. For example, a buy on a non-BSX exchange gives
      // OES_BUY, and Price takes the ask; otherwise Price takes the bid.
      bool flag = UFT_Convertor.IsBuyTransaction(this.GetSelectedOrderType(), true);
      // Ask and bid at depth level 1 are formatted with the scrip's PreciPoints before being
      // stored as text.
      this.AskPrice = UFT_Helper.GetPriceAsDouble((object) currentRow.AskPrice1, currentRow.ScripInfo.PreciPoints).ToString();
      this.BidPrice = UFT_Helper.GetPriceAsDouble((object) currentRow.BidPrice1, currentRow.ScripInfo.PreciPoints).ToString();
      this.Price = flag ? this.AskPrice : this.BidPrice;
    }

    /// <summary>
    /// Returns a transaction side string, not an order type. On BSX it returns the selected
    /// transaction type; on any other exchange it returns OES_SELL or OES_BUY from IsBuy.
    /// </summary>
    public string GetSelectedOrderType()
    {
      if (this.Exchange == UFTConstants.BSX)
        return this.selectedTransType;
      if (!this.IsBuy)
        return UFT_Convertor.OES_SELL;
      return UFT_Convertor.OES_BUY;
    }

    public override MarketWatchItem CurrentScrip
    {
      get
      {
        return this.mCurrentScrip;
      }
      set
      {
        if (object.Equals((object) this.mCurrentScrip, (object) value))
          return;
        this.mCurrentScrip = value;
        this.RaisePropertyChanged(nameof (CurrentScrip));
      }
    }

    public OrderBookItem CurrentObItem
    {
      get
      {
        return this.mCurrentObItem;
      }
      set
      {
        if (object.Equals((object) this.mCurrentObItem, (object) value))
          return;
        this.mCurrentObItem = value;
        this.RaisePropertyChanged(nameof (CurrentObItem));
      }
    }

    public string AccountId
    {
      get
      {
        return this.mAccountId;
      }
      set
      {
        if (string.Equals(this.mAccountId, value, StringComparison.Ordinal))
          return;
        this.mAccountId = value;
        this.RaisePropertyChanged(nameof (AccountId));
      }
    }

    /// <summary>
    /// Besides storing the value, changing the exchange reloads order types, durations and
    /// transaction types (each defaulting to its first entry). It also hides the nearby shift,
    /// re-evaluates the bracket trailing option and sets isAmtEnabled.
    /// </summary>
    public string Exchange
    {
      get
      {
        return this.mExchange;
      }
      set
      {
        // A null value is ignored, so Exchange can never go back to null. Callers set string.Empty
        // first to force the cascade to run again: with "NSE" already set, assigning "NSE" again
        // would return here, but "" followed by "NSE" runs it twice.
        if (string.Equals(this.mExchange, value, StringComparison.Ordinal) || value == null)
          return;
        try
        {
          // mExchange is assigned before anything that can throw. If a later step fails, the catch
          // below keeps the new value.
          this.mExchange = value;
          this.RaisePropertyChanged(nameof (Exchange));
          // GetOrderTypes reads Exchange, so it must run after the field is assigned above.
          this.GetOrderTypes();
          this.OrderDur = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, this.mExchange, string.Empty);
          this.TransTypes = NorenStores.userData.GetTransTypes(this.IsBuy, this.mExchange);
          if (this.TransTypes.Count > 0)
            this.selectedTransType = this.TransTypes[0];
          if (this.OrderDur.Count > 0)
            this.SelectedOrderDur = this.OrderDur[0];

          // Always hidden on an exchange change. ResetDefaultValue and UpdateSLData recompute it
          // later through ShowNearbyShift.
          this.showNBShift = Visibility.Collapsed;
          // Calls ChangeBO(false), which decides IsBOTrial from the new exchange and the current
          // order type.
          this.ChangeBO(false);
          // The amount-to-quantity feature is enabled only for exchanges DataValidator reports as
          // supported.
          if (DataValidator.IsSupportedExchange(this.mExchange))
            this.isAmtEnabled = true;
          else
            this.isAmtEnabled = false;
        }
        catch
        {
        }
      }
    }

    /// <summary>
    /// Changing the side reloads the transaction types for the current exchange and selects the
    /// first one. An empty list leaves selectedTransType as it was.
    /// </summary>
    public bool IsBuy
    {
      get
      {
        return this.mIsBuy;
      }
      set
      {
        if (this.mIsBuy == value)
          return;
        this.mIsBuy = value;
        this.RaisePropertyChanged(nameof (IsBuy));
        this.TransTypes = NorenStores.userData.GetTransTypes(this.mIsBuy, this.mExchange);
        if (this.TransTypes.Count <= 0)
          return;
        this.selectedTransType = this.TransTypes[0];
      }
    }

    /// <summary>
    /// Prices are kept as display text here. The order builders convert the text in the controls to
    /// paisa with PriceConvertor only when a request is built.
    /// </summary>
    public string Price
    {
      get
      {
        return this.mprice;
      }
      set
      {
        if (string.Equals(this.mprice, value, StringComparison.Ordinal))
          return;
        this.mprice = value;
        this.RaisePropertyChanged(nameof (Price));
      }
    }

    public string TriggerPrice
    {
      get
      {
        return this.mTriggerPrice;
      }
      set
      {
        if (string.Equals(this.mTriggerPrice, value, StringComparison.Ordinal))
          return;
        this.mTriggerPrice = value;
        this.RaisePropertyChanged(nameof (TriggerPrice));
      }
    }

    public string SLPrice
    {
      get
      {
        return this.mSLPrice;
      }
      set
      {
        if (string.Equals(this.mSLPrice, value, StringComparison.Ordinal))
          return;
        this.mSLPrice = value;
        this.RaisePropertyChanged(nameof (SLPrice));
      }
    }

    public string TargetPrice
    {
      get
      {
        return this.mTargetPrice;
      }
      set
      {
        if (string.Equals(this.mTargetPrice, value, StringComparison.Ordinal))
          return;
        this.mTargetPrice = value;
        this.RaisePropertyChanged(nameof (TargetPrice));
      }
    }

    public string TrailingSLPrice
    {
      get
      {
        return this.mTrailingSLPrice;
      }
      set
      {
        if (string.Equals(this.mTrailingSLPrice, value, StringComparison.Ordinal))
          return;
        this.mTrailingSLPrice = value;
        this.RaisePropertyChanged(nameof (TrailingSLPrice));
      }
    }
    /// <summary>
    /// Bound to the trailing checkbox. The order builders send a trailing price only when the
    /// control's IsTrailingOrder box is checked and IsBOTrial is true.
    /// </summary>
    public bool IsTrailingCheck
    {
      get
      {
        return this.mIsTrailingCheck;
      }
      set
      {
        if (this.mIsTrailingCheck == value)
          return;
        this.mIsTrailingCheck = value;
        this.RaisePropertyChanged(nameof (IsTrailingCheck));
      }
    }

    public string Qty
    {
      get
      {
        return this.mQty;
      }
      set
      {
        if (string.Equals(this.mQty, value, StringComparison.Ordinal))
          return;
        this.mQty = value;
        this.RaisePropertyChanged(nameof (Qty));
      }
    }

    public string Symbol
    {
      get
      {
        return this.mSymbol;
      }
      set
      {
        if (string.Equals(this.mSymbol, value, StringComparison.Ordinal))
          return;
        this.mSymbol = value;
        this.RaisePropertyChanged(nameof (Symbol));
      }
    }

    public string Token
    {
      get
      {
        return this.mToken;
      }
      set
      {
        if (string.Equals(this.mToken, value, StringComparison.Ordinal))
          return;
        this.mToken = value;
        this.RaisePropertyChanged(nameof (Token));
      }
    }

    public string AskPrice
    {
      get
      {
        return this.mAskPrice;
      }
      set
      {
        if (string.Equals(this.mAskPrice, value, StringComparison.Ordinal))
          return;
        this.mAskPrice = value;
        this.RaisePropertyChanged(nameof (AskPrice));
      }
    }

    public string BidPrice
    {
      get
      {
        return this.mBidPrice;
      }
      set
      {
        if (string.Equals(this.mBidPrice, value, StringComparison.Ordinal))
          return;
        this.mBidPrice = value;
        this.RaisePropertyChanged(nameof (BidPrice));
      }
    }

    /// <summary>
    /// True for new orders and false in both modify modes. ResetDefaultValue sets it together with
    /// RemarkEnabled.
    /// </summary>
    public bool AllowModify
    {
      get
      {
        return this.mAllowModify;
      }
      set
      {
        if (this.mAllowModify == value)
          return;
        this.mAllowModify = value;
        this.RaisePropertyChanged(nameof (AllowModify));
      }
    }

    public string OrderNumber
    {
      get
      {
        return this.mOrderNumber;
      }
      set
      {
        if (string.Equals(this.mOrderNumber, value, StringComparison.Ordinal))
          return;
        this.mOrderNumber = value;
        this.RaisePropertyChanged(nameof (OrderNumber));
      }
    }

    public bool RemarkEnabled
    {
      get
      {
        return this.mRemarkEnabled;
      }
      set
      {
        if (this.mRemarkEnabled == value)
          return;
        this.mRemarkEnabled = value;
        this.RaisePropertyChanged(nameof (RemarkEnabled));
      }
    }

    /// <summary>
    /// Compared by reference, so replacing the list with a new collection always notifies, even
    /// when the contents are the same.
    /// </summary>
    public ObservableCollection<string> OrderTypes
    {
      get
      {
        return this.mOrderTypes;
      }
      set
      {
        if (object.Equals((object) this.mOrderTypes, (object) value))
          return;
        this.mOrderTypes = value;
        this.RaisePropertyChanged(nameof (OrderTypes));
      }
    }

    public string SelectedOrderType
    {
      get
      {
        return this.mselectedOrdType;
      }
      set
      {
        if (string.Equals(this.mselectedOrdType, value, StringComparison.Ordinal))
          return;
        this.mselectedOrdType = value;
        this.RaisePropertyChanged(nameof (SelectedOrderType));
      }
    }
    public List<string> OrderDur
    {
      get
      {
        return this.mOrderDur;
      }
      set
      {
        if (object.Equals((object) this.mOrderDur, (object) value))
          return;
        this.mOrderDur = value;
        this.RaisePropertyChanged(nameof (OrderDur));
      }
    }
    public string SelectedOrderDur
    {
      get
      {
        return this.mselectedOrdDur;
      }
      set
      {
        if (string.Equals(this.mselectedOrdDur, value, StringComparison.Ordinal))
          return;
        this.mselectedOrdDur = value;
        this.RaisePropertyChanged(nameof (SelectedOrderDur));
      }
    }

    public List<string> TransTypes
    {
      get
      {
        return this.mTransTypes;
      }
      set
      {
        if (object.Equals((object) this.mTransTypes, (object) value))
          return;
        this.mTransTypes = value;
        this.RaisePropertyChanged(nameof (TransTypes));
      }
    }

    /// <summary>
    /// Read only on the BSX paths. GetSelectedOrderType, PlaceModifyOrder and PlaceLogicorder use
    /// it as the transaction type for that exchange.
    /// </summary>
    public string selectedTransType
    {
      get
      {
        return this.mselectedTransType;
      }
      set
      {
        if (string.Equals(this.mselectedTransType, value, StringComparison.Ordinal))
          return;
        this.mselectedTransType = value;
        this.RaisePropertyChanged(nameof (selectedTransType));
      }
    }

    /// <summary>
    /// Computed again on each read from the user's Bracket-mode exchange segments. It raises no
    /// change notification.
    /// </summary>
    public List<string> EnabledExch
    {
      get
      {
        return NorenStores.userData.GetExchSegmentList(UFTConstants.OrderMode.Bracket);
      }
    }
    /// <summary>
    /// Market protection percentage as text, with "0" as the reset value. The order builders apply
    /// it only when it is above zero and the type is SPDGtm or MPDGTM. ValidateFields keeps it
    /// between 0 and 100 for the types that send no limit price.
    /// </summary>
    private string mMktProtPerc = "0";
    public string mktProtPerc
    {
      get { return mMktProtPerc; }
      set
      {
        if (string.Equals(mMktProtPerc, value, StringComparison.Ordinal))
          return;
        mMktProtPerc = value;
        RaisePropertyChanged(nameof(mktProtPerc));
      }
    }
    /// <summary>
    /// Bound to the margin button. It runs PlaceModifyOrder, which only performs a margin check.
    /// </summary>
    public RelayCommand cmdClickBOEOrderMargin
    {
      get
      {
        return this.mClickBOEOrderMargin;
      }
      set
      {
        if (object.Equals((object) this.mClickBOEOrderMargin, (object) value))
          return;
        this.mClickBOEOrderMargin = value;
        this.RaisePropertyChanged(nameof (cmdClickBOEOrderMargin));
      }
    }

    private Brush mOE_Color = UFTConstants.BuyColor;
    public Brush OE_Color
    {
      get
      {
        return this.mOE_Color;
      }
      set
      {
        if (object.Equals((object) this.mOE_Color, (object) value))
          return;
        this.mOE_Color = value;
        this.RaisePropertyChanged(nameof (OE_Color));
      }
    }

    private string mPlaceBtnText = "Buy";
    public string PlaceBtnText
    {
      get
      {
        return this.mPlaceBtnText;
      }
      set
      {
        if (string.Equals(this.mPlaceBtnText, value, StringComparison.Ordinal))
          return;
        this.mPlaceBtnText = value;
        this.RaisePropertyChanged(nameof (PlaceBtnText));
      }
    }

    private bool mIsModifyMode;
    public override bool IsModifyMode
    {
      get
      {
        return mIsModifyMode;
      }
      set
      {
        if (this.mIsModifyMode == value)
          return;
        this.mIsModifyMode = value;
        this.RaisePropertyChanged(nameof (IsModifyMode));
      }
    }

    private string mOrderEntryTitle = "Buy";
    public override string OrderEntryTitle
    {
      get
      {
        return this.mOrderEntryTitle;
      }
      set
      {
        if (string.Equals(this.mOrderEntryTitle, value, StringComparison.Ordinal))
          return;
        this.mOrderEntryTitle = value;
        this.RaisePropertyChanged(nameof (OrderEntryTitle));
      }
    }

    private string mAccountIdName;

    public string AccountIdName
    {
      get
      {
        return this.mAccountIdName;
      }
      set
      {
        if (string.Equals(this.mAccountIdName, value, StringComparison.Ordinal))
          return;
        this.mAccountIdName = value;
        this.RaisePropertyChanged(nameof (AccountIdName));
      }
    }

    private RelayCommand mDefaultBtn;
    public RelayCommand cmdDefaultBtn
    {
      get
      {
        return this.mDefaultBtn;
      }
      set
      {
        if (object.Equals((object) this.mDefaultBtn, (object) value))
          return;
        this.mDefaultBtn = value;
        this.RaisePropertyChanged(nameof (cmdDefaultBtn));
      }
    }

    private RelayCommand mAmtToQtyCalc;
    public RelayCommand cmdAmtToQtyCalc
    {
      get
      {
        return this.mAmtToQtyCalc;
      }
      set
      {
        if (object.Equals((object) this.mAmtToQtyCalc, (object) value))
          return;
        this.mAmtToQtyCalc = value;
        this.RaisePropertyChanged(nameof (cmdAmtToQtyCalc));
      }
    }

    private RelayCommand mBroCalc;
    public RelayCommand cmdBrokerageCalculator
    {
      get
      {
        return this.mBroCalc;
      }
      set
      {
        if (object.Equals((object) this.mBroCalc, (object) value))
          return;
        this.mBroCalc = value;
        this.RaisePropertyChanged(nameof (cmdBrokerageCalculator));
      }
    }

    private bool mShowDefaultBtn = true;
    /// <summary>
    /// Also serves as a re-entry guard for the default button. cmdDefaultBtndataEvent returns at
    /// once while it is false and clears it for the duration of a submit.
    /// </summary>
    public bool bShowDefaultBtn
    {
      get
      {
        return this.mShowDefaultBtn;
      }
      set
      {
        if (this.mShowDefaultBtn == value)
          return;
        this.mShowDefaultBtn = value;
        this.RaisePropertyChanged(nameof (bShowDefaultBtn));
      }
    }

    /// <summary>
    /// Set only by ChangeBO in this class. The trailing price is sent only when this flag and the
    /// trailing checkbox are both true.
    /// </summary>
    private bool mIsBO;
    public bool IsBOTrial
    {
      get
      {
        return this.mIsBO;
      }
      set
      {
        if (this.mIsBO == value)
          return;
        this.mIsBO = value;
        this.RaisePropertyChanged(nameof (IsBOTrial));
      }
    }

    private bool margEn = true;
    public bool isAmtEnabled
    {
      get
      {
        return this.margEn;
      }
      set
      {
        if (this.margEn == value)
          return;
        this.margEn = value;
        this.RaisePropertyChanged(nameof (isAmtEnabled));
      }
    }

    private string mremarks;
    public string RemarksText
    {
      get
      {
        return this.mremarks;
      }
      set
      {
        if (string.Equals(this.mremarks, value, StringComparison.Ordinal))
          return;
        this.mremarks = value;
        this.RaisePropertyChanged(nameof (RemarksText));
      }
    }

    /// <summary>
    /// Reads the shared view model on every access. No change notification is raised here when that
    /// flag changes.
    /// </summary>
    public bool IsBrokerageEnabled
    {
      get
      {
        return this.mOEVM.bEnableBrokerageCalc;
      }
    }

    /// <summary>
    /// Sets colour, button text, title and editability for one of four modes. Buy and sell make a
    /// new order: the symbol and account boxes stay editable, and Price is taken from the cached
    /// ask or bid. The two modify modes leave Price as it is, empty and lock the account box, lock
    /// the symbol box, and put OrderNumber into the title, so OrderNumber must be set before this
    /// call.
    /// </summary>
    public void ResetDefaultValue(UFTConstants.UT_BUY_SELL buySell)
    {
      switch (buySell)
      {
        case UFTConstants.UT_BUY_SELL.BUY:
          this.OE_Color = UFTConstants.BuyColor;
          this.PlaceBtnText = "Buy";
          this.IsBuy = true;
          // AskPrice may be null or stale when no scrip has been loaded yet. Price then copies
          // that value.
          this.Price = this.AskPrice;
          this.IsModifyMode = false;
          if (this.mBOEControls != null)
          {
            // Passes the current Exchange and Token to the symbol box, and the current AccountId
            // to the account box. Callers therefore set those properties before choosing a mode.
            this.mBOEControls.SBSymbol.SetScrip(this.Exchange, this.Token, true);
            this.mBOEControls.CBClient.SetAccount(this.AccountId, true, string.Empty);
          }
          this.AllowModify = true;
          this.RemarkEnabled = true;
          this.OrderEntryTitle = "Buy";
          break;
        case UFTConstants.UT_BUY_SELL.SELL:
          this.OE_Color = UFTConstants.SellColor;
          this.PlaceBtnText = "Sell";
          this.IsBuy = false;
          this.Price = this.BidPrice;
          this.IsModifyMode = false;
          if (this.mBOEControls != null)
          {
            this.mBOEControls.SBSymbol.SetScrip(this.Exchange, this.Token, true);
            this.mBOEControls.CBClient.SetAccount(this.AccountId, true, string.Empty);
          }
          this.AllowModify = true;
          this.RemarkEnabled = true;
          this.OrderEntryTitle = "Sell";
          break;
        case UFTConstants.UT_BUY_SELL.MODIFYBUY:
          this.OE_Color = UFTConstants.BuyColor;
          this.PlaceBtnText = "Modify";
          this.IsBuy = true;
          this.IsModifyMode = true;
          if (this.mBOEControls != null)
          {
            // The account box is emptied and locked here. The order book overloads then call
            // SetAccount again with the order's own account.
            this.mBOEControls.CBClient.SetAccount(string.Empty, false, string.Empty);
            this.mBOEControls.SBSymbol.SetScrip(this.Exchange, this.Token, false);
          }
          this.AllowModify = false;
          this.RemarkEnabled = false;
          this.OrderEntryTitle = "Modify Buy Order : " + this.OrderNumber;
          break;
        case UFTConstants.UT_BUY_SELL.MODIFYSELL:
          this.OE_Color = UFTConstants.SellColor;
          this.PlaceBtnText = "Modify";
          this.IsBuy = false;
          this.IsModifyMode = true;
          if (this.mBOEControls != null)
          {
            this.mBOEControls.CBClient.SetAccount(string.Empty, false, string.Empty);
            this.mBOEControls.SBSymbol.SetScrip(this.Exchange, this.Token, false);
          }
          this.AllowModify = false;
          this.RemarkEnabled = false;
          this.OrderEntryTitle = "Modify Sell Order : " + this.OrderNumber;
          break;
      }
      // Runs for every value, including any outside the four cases, and uses whatever CurrentScrip
      // is loaded at that moment.
      this.showNBShift = this.ShowNearbyShift(this.CurrentScrip);
    }

    /// <summary>
    /// Returns the form to a blank new-order state. It clears the bracket price inputs, the order
    /// book link, exchange, token and watched scrip, then reloads the order types with no exchange
    /// set. The account goes back to the selected client, unless account reset is configured and
    /// that client no longer exists. The remark box is emptied and, when configured, refilled with
    /// the last remarks.
    /// </summary>
    public void ResetFields()
    {
      this.TriggerPrice = string.Empty;
      this.SLPrice = string.Empty;
      this.TargetPrice = string.Empty;
      this.mktProtPerc = "0";
      this.TrailingSLPrice = string.Empty;
      this.IsTrailingCheck = false;
      this.bShowDefaultBtn = true;
      this.CurrentObItem = (OrderBookItem) null;
      // Setting string.Empty runs the Exchange cascade with an empty exchange whenever the
      // previous value was not already empty.
      this.Exchange = string.Empty;
      this.Token = string.Empty;
      this.mBOEControls?.SBSymbol.ResetWatchScrip();
      this.GetOrderTypes();
      // OrderDur may have been reloaded for an empty exchange by the step above. The first entry
      // is taken only when the list has one.
      if (this.OrderDur.Count > 0)
        this.SelectedOrderDur = this.OrderDur[0];
      try
      {
        if (NorenStores.entityStore != null)
        {
          string currAccount = NorenStores.entityStore.GetSelectedClientId();
          // The account is cleared only when account reset is configured and the selected client
          // ID is not known to the entity store.
          if (UFT_Helper.IsResetAccountOnOE() && !NorenStores.entityStore.ClientIdExist(currAccount))
          {
            this.AccountId = string.Empty;
            this.mBOEControls.CBClient.ResetToDefault();
          }
          else
            this.AccountId = currAccount;
        }
        // The remark box and the account box are reached inside the try. Any exception raised in
        // this block is swallowed and leaves the remaining steps undone.
        this.mBOEControls.remarkTxtBox.Text = string.Empty;
        if (UFT_Stores.OrdersStore.KeepLastRemarks)
          this.mBOEControls.remarkTxtBox.Text = this.mOldRemarks;
      }
      catch
      {
      }
    }

    /// <summary>
    /// Prefills a bracket order that offsets a position. The account comes from the position, and
    /// the prices from ResetDefaultValue with the market watch item. Quantity equals the absolute
    /// NetQty when the side opposes the position, and 1 otherwise. For example, NetQty -50 with
    /// isBuy gives "50", NetQty 50 with isBuy gives "1", and NetQty 0 gives "1". Always returns
    /// true.
    /// </summary>
    public bool FillPosData(
      PositionsItem positionsItem,
      bool isBuy,
      double priceToFill,
      double slPrice,
      double targetPrice,
      MarketWatchItem mwItem)
    {
      // AccountId is set before ResetDefaultValue, because that method's buy or sell branch pushes
      // AccountId into the account box.
      this.AccountId = positionsItem.AcctId;
      this.ResetDefaultValue(mwItem, isBuy, priceToFill, slPrice, targetPrice);
      double num = 0.0;
      // NetQty is a long. Math.Abs keeps it a long, and the assignment turns it into a double
      // before it is formatted as text.
      if (isBuy && positionsItem.NetQty < 0L)
        num = Math.Abs(positionsItem.NetQty);
      else if (!isBuy && positionsItem.NetQty > 0L)
        num = Math.Abs(positionsItem.NetQty);
      else
        num = 1.0;
      this.Qty = num.ToString();
      return true;
    }

    /// <summary>
    /// Loads a market watch item as a new buy or sell order. Prices default to the cached ask or
    /// bid, and each non-zero priceToFill, slPrice or targetPrice overrides its field, so zero
    /// means keep the default. For example, isBuy with priceToFill 0 and slPrice 95.5 gives Price
    /// equal to the ask and SLPrice "95.5".
    /// </summary>
    public bool ResetDefaultValue(
      MarketWatchItem mwItem,
      bool isBuy,
      double priceToFill,
      double slPrice,
      double targetPrice)
    {
      // Setting "" first makes the next line run the full Exchange cascade, even when the item's
      // exchange equals the current one.
      this.Exchange = string.Empty;
      this.Exchange = mwItem.Exchange;
      this.Symbol = mwItem.Trading_Symbol;
      this.AskPrice = UFT_Helper.GetPriceAsDouble((object) mwItem.AskPrice1, mwItem.ScripInfo.PreciPoints).ToString();
      this.BidPrice = UFT_Helper.GetPriceAsDouble((object) mwItem.BidPrice1, mwItem.ScripInfo.PreciPoints).ToString();
      this.Price = isBuy ? this.AskPrice : this.BidPrice;
      // Called with false, so the nearby shift is not recomputed here. The buy or sell reset below
      // recomputes it.
      this.UpdateSLData(mwItem, false);
      if (string.IsNullOrEmpty(this.Price))
        this.Price = "0";
      // The buy or sell reset assigns Price again from AskPrice or BidPrice, and pushes exchange,
      // token and account into the controls.
      if (isBuy)
        this.ResetDefaultValue(UFTConstants.UT_BUY_SELL.BUY);
      else
        this.ResetDefaultValue(UFTConstants.UT_BUY_SELL.SELL);
      if (priceToFill != 0.0)
        this.Price = priceToFill.ToString();
      if (slPrice != 0.0)
        this.SLPrice = slPrice.ToString();
      if (targetPrice != 0.0)
        this.TargetPrice = targetPrice.ToString();
      // SPDGtm and MPDGTM end with Price "0", and this runs after priceToFill, so a passed price
      // is dropped for these two types. ValidateFields writes "0" into the price box for the same
      // pair.
      if (this.SelectedOrderType == UFTConstants.SPDGtm || this.SelectedOrderType == UFTConstants.MPDGTM)
        this.Price = "0";
      // Needs the control set loaded.
      this.mBOEControls.qtyTxtBox.Focus();
      return true;
    }

    /// <summary>
    /// Loads an order book item as a fresh entry without switching to modify mode. Quantity is the
    /// full order quantity, and ask, bid and price all take the order's price. If the scrip's
    /// option type is "XX", the order type "XX" is selected.
    /// </summary>
    public bool ResetDefaultValue(OrderBookItem obItem)
    {
      this.CurrentScrip = (MarketWatchItem) null;
      // UpdateSLData sets CurrentScrip from obItem.mwItem, so the "XX" check below depends on that
      // item being present.
      this.UpdateSLData(obItem.mwItem, false);
      this.Exchange = string.Empty;
      this.Exchange = obItem.Exchange;
      this.Symbol = obItem.TradingSymbol;
      this.Qty = obItem.Quantity.ToString();
      this.Price = obItem.Price.ToString();
      this.AskPrice = this.Price;
      this.BidPrice = this.Price;
      if (this.CurrentScrip != null && this.CurrentScrip.ScripInfo.OptionType == "XX")
        this.SelectedOrderType = "XX";
      if (this.SelectedOrderType == UFTConstants.SPDGtm || this.SelectedOrderType == UFTConstants.MPDGTM)
        this.Price = "0";
      this.mBOEControls.qtyTxtBox.Focus();
      return true;
    }

    /// <summary>
    /// Loads an order book item for modification. The order link, order number, exchange, order
    /// type, transaction type, unfilled quantity, prices, account, protection and remarks all come
    /// from the order. The modify-mode reset then locks the account and symbol boxes, and the
    /// account box is set back to the order's account.
    /// </summary>
    public bool ResetDefaultValue(OrderBookItem obItem, bool isBuy)
    {
      this.CurrentScrip = (MarketWatchItem) null;
      this.Exchange = string.Empty;
      this.CurrentObItem = obItem;
      this.UpdateSLData(obItem.mwItem, false);
      this.OrderNumber = obItem.OrderNum;
      // Exchange is set before the order type, because the Exchange cascade selects the first
      // listed type. Assigning the order's type afterwards keeps that type.
      this.Exchange = obItem.Exchange;
      this.Symbol = obItem.TradingSymbol;
      this.SelectedOrderType = obItem.PriceType;
      this.selectedTransType = obItem.TransactionType;
      // For an NFO order of type SPDG, MPDG is taken out of the list, so the modify form does not
      // offer it.
      if (this.mExchange == UFTConstants.ExchangeSegment.NFO && this.SelectedOrderType == UFTConstants.SPDG)
        this.OrderTypes.Remove(UFTConstants.MPDG);
      // Shows only the unfilled size. ModifyBOOrder adds the filled quantity back: for an order of
      // 100 with 40 filled, the form shows 60, and keeping 60 sends 60 + 40 = 100, subject to
      // GetActualQty.
      this.Qty = obItem.UnfilledSize.ToString();
      this.Price = obItem.Price.ToString();
      this.AskPrice = this.Price;
      this.BidPrice = this.Price;
      this.AccountId = obItem.Account;
      this.TriggerPrice = obItem.TriggerPrice.ToString();
      this.SLPrice = obItem.StopPrice.ToString();
      this.TargetPrice = obItem.ProfitPrice.ToString();
      this.TrailingSLPrice = obItem.TrailingPrice.ToString();
      this.mktProtPerc = obItem.MktProtPerc.ToString();
      this.RemarksText = obItem.OrdRemarks;
      // The trailing checkbox starts on only when the order carries a non-zero trailing price.
      if (obItem.TrailingPrice != 0.0)
        this.IsTrailingCheck = true;  
      else
        this.IsTrailingCheck = false;
      // Needs OrderNumber, set above, for the title. This call empties the account box, so the
      // next line restores the order's account.
      this.ResetDefaultValue(isBuy ? UFTConstants.UT_BUY_SELL.MODIFYBUY : UFTConstants.UT_BUY_SELL.MODIFYSELL);
      this.mBOEControls.CBClient.SetAccount(obItem.Account, false, string.Empty);
      this.mBOEControls.qtyTxtBox.Focus();
      return true;
    }

    /// <summary>
    /// Same modify load as the OrderBookItem overload, with two differences. The scrip comes from
    /// ScripsStore by exchange and token, and the market protection value is not copied. The NFO
    /// removal of MPDG is not applied here either.
    /// </summary>
    public bool ResetDefaultValue(CNTOrderBookItem ordItem, bool isBuy)
    {
      this.Exchange = string.Empty;
      this.CurrentScrip = (MarketWatchItem) null;
      this.CurrentObItem = ordItem;
      MarketWatchItem itemByExchAndToken = ScripsStore.GetByToken(ordItem.Exchange, ordItem.Token);
      this.UpdateSLData(itemByExchAndToken, false);
      this.OrderNumber = ordItem.OrderNum;
      this.Exchange = ordItem.Exchange;
      this.Symbol = ordItem.TradingSymbol;
      this.SelectedOrderType = ordItem.PriceType;
      this.selectedTransType = ordItem.TransactionType;
      this.Qty = ordItem.UnfilledSize.ToString();
      this.Price = ordItem.Price.ToString();
      this.AskPrice = this.Price;
      this.BidPrice = this.Price;
      this.AccountId = ordItem.Account;
      this.TriggerPrice = ordItem.TriggerPrice.ToString();
      this.SLPrice = ordItem.StopPrice.ToString();
      this.TargetPrice = ordItem.ProfitPrice.ToString();
      this.TrailingSLPrice = ordItem.TrailingPrice.ToString();
      this.RemarksText = ordItem.OrdRemarks;
      if (ordItem.TrailingPrice != 0.0)
        this.IsTrailingCheck = true;
      else
        this.IsTrailingCheck = false;
      this.ResetDefaultValue(isBuy ? UFTConstants.UT_BUY_SELL.MODIFYBUY : UFTConstants.UT_BUY_SELL.MODIFYSELL);
      this.mBOEControls.CBClient.SetAccount(ordItem.Account, false, string.Empty);
      this.mBOEControls.qtyTxtBox.Focus();
      return true;
    }

    /// <summary>
    /// The exchange segments the symbol search starts with: the user's quote segments.
    /// </summary>
    public List<string> QuoteExchanges => NorenStores.userData.GetQuoteExchSegs();

    /// <summary>
    /// A changed order type needs a fresh check before submit: false drops the last margin
    /// check of the order entry.
    /// </summary>
    public void SetReadyToSubmit(bool ready)
    {
        // The same flag also decides whether PlaceLogicorder checks the stored margin status
        // before sending.
        NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked = ready;
    }

    /// <summary>
    /// Only changes the stop loss tooltip. The modify text refers to a trigger price, and the
    /// new-order text refers to a price.
    /// </summary>
    public void ChangeBOLabel(bool isModifyMode)
    {
      if (isModifyMode)
      {
        this.mBOEControls.UTF_StopLoss.ToolTip = "Bracket SL (TrigPrc)";
      }
      else
      {
        this.mBOEControls.UTF_StopLoss.ToolTip = "Bracket SL Price";
      }
    }

    /// <summary>
    /// Binds a scrip, or none, to the form. It sets CurrentScrip and updates the depth
    /// subscription. With scrip info present, it pushes ScripData into all six numeric fields,
    /// recomputes market protection and copies the item's token. Without it, it clears the fields,
    /// the token, and resets protection to "0". Both branches dereference mBOEControls.
    /// </summary>
    public void UpdateSLData(MarketWatchItem scrItem, bool chkEnableVsbl)
    {
      this.CurrentScrip = scrItem;
      // Also reached with a null item. The else branch below then clears the form.
      MarketWatchStore.UpdateOnDepthSubscription(scrItem, false);
      if (this.CurrentScrip != null && this.CurrentScrip.ScripInfo != null)
      {
        this.mBOEControls.qtyTxtBox.SetScripInfo(this.CurrentScrip.ScripInfo);
        this.mBOEControls.UTF_Price.SetScripInfo(this.CurrentScrip.ScripInfo);
        this.mBOEControls.UTF_TriPrice.SetScripInfo(this.CurrentScrip.ScripInfo);
        this.mBOEControls.UTF_StopLoss.SetScripInfo(this.CurrentScrip.ScripInfo);
        this.mBOEControls.UTF_Target.SetScripInfo(this.CurrentScrip.ScripInfo);
        this.mBOEControls.UTF_TrailingStop.SetScripInfo(this.CurrentScrip.ScripInfo);
        // Passes the scrip, the currently selected order type and the existing protection text,
        // and stores the result.
        this.mktProtPerc = DataValidator.GetMarketProtection(this.CurrentScrip, this.SelectedOrderType, this.mktProtPerc);
        this.Token = scrItem.Token;
        // Only callers that pass true recompute the nearby shift visibility here.
        if (!chkEnableVsbl)
          return;
        this.showNBShift = this.ShowNearbyShift(this.CurrentScrip);
      }
      else
      {
        this.mBOEControls.qtyTxtBox.SetScripInfo((ScripData) null);
        this.mBOEControls.UTF_Price.SetScripInfo((ScripData) null);
        this.mBOEControls.UTF_TriPrice.SetScripInfo((ScripData) null);
        this.mBOEControls.UTF_StopLoss.SetScripInfo((ScripData) null);
        this.mBOEControls.UTF_Target.SetScripInfo((ScripData) null);
        this.mBOEControls.UTF_TrailingStop.SetScripInfo((ScripData) null);
        this.Token = string.Empty;
        this.mktProtPerc = "0";
      }
    }

    /// <summary>
    /// Sends no order. It fills an OrderMargin from the form and hands it, with a summary string,
    /// to the shared view model's CheckMargin. In modify mode it also fills the original order's
    /// quantity, filled quantity, price, number and stop price. Only FormatException and
    /// OverflowException are caught and logged, and then no margin check runs.
    /// </summary>
    public void PlaceModifyOrder()
    {
      if (this.mBOEControls == null)
        return;
      // ValidateFields reads CurrentScrip.ScripInfo, so once it passes, scripData below is set.
      if (!this.ValidateFields())
        return;
      ScripData scripData = (ScripData) null;
      string toFill = this.mBOEControls.UTF_Price.Text;
      OrderMargin orderMargin = new OrderMargin();
      if (this.CurrentScrip != null)
        scripData = this.CurrentScrip.ScripInfo;
      try
      {
        if (this.IsModifyMode)
        {
          if (this.CurrentObItem != null)
          {
            orderMargin.RedOrgQty = UFT_Convertor.GetActualQty(this.CurrentObItem.Quantity, scripData);
            orderMargin.TotalFillQty = UFT_Convertor.GetActualQty(this.CurrentObItem.TotalFillQty, scripData);
            // The margin request counts the total quantity: the quantity entered plus what the
            // original order has already filled.
            orderMargin.QtyToFill = this.mBOEControls.qtyTxtBox.GetQtyValue() + UFT_Convertor.GetActualQty(this.CurrentObItem.TotalFillQty, scripData);
            orderMargin.RedOrgPrice = PriceConvertor.ConvertRupeesToPaisa(this.CurrentObItem.Price, scripData);
            // The order number text is parsed as UInt64. Non-numeric or out-of-range text throws
            // one of the two exceptions caught below.
            orderMargin.NorenOrdNum = Convert.ToUInt64(this.CurrentObItem.OrderNum);
            orderMargin.RedOrgBlPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.CurrentObItem.StopPrice, scripData);
            // The original trigger price is added only for MPDG and MPDGTM.
            if (this.SelectedOrderType == UFTConstants.MPDG || this.SelectedOrderType == UFTConstants.MPDGTM)
              orderMargin.RedOrgTriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.CurrentObItem.TriggerPrice, scripData);
          }
        }
        else
          orderMargin.QtyToFill = this.mBOEControls.qtyTxtBox.GetQtyValue();
        // The account comes from the account box's selected ID, not from AccountId.
        orderMargin.AcctId = this.mBOEControls.CBClient.__getSelectedViewId();
        orderMargin.ExchSeg = this.Exchange;
        orderMargin.Product = UFTConstants.BO_PRODUCT;
        orderMargin.PriceType = this.SelectedOrderType;
        orderMargin.Token = scripData.Token;
        orderMargin.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(toFill, scripData);
        orderMargin.BlPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_StopLoss.Text, scripData);
        // BSX maps the selected transaction type through the library. Every other exchange sends
        // CNT_BUY or CNT_SELL from IsBuy.
        if (this.Exchange == UFTConstants.BSX)
          orderMargin.TransType = UFT_Convertor.GetLibTransType(this.selectedTransType);
        else
          orderMargin.TransType = this.IsBuy ? UFTConstants.CNT_BUY : UFTConstants.CNT_SELL;
        // MPDG sends the trigger from the trigger box. MPDGTM sends the trigger as well, and also
        // forces the fill price to 0.
        if (this.SelectedOrderType == UFTConstants.MPDG)
          orderMargin.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
        else if (this.SelectedOrderType == UFTConstants.MPDGTM)
        {
          orderMargin.PriceToFill = 0L;
          orderMargin.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
        }
        // The interop key is copied only when it is not blank, and the interop segment only
        // together with a key.
        if (scripData != null && !string.IsNullOrEmpty(scripData.InteropKey) && !string.IsNullOrWhiteSpace(scripData.InteropKey))
        {
          orderMargin.InteropKey = scripData.InteropKey;
          if (!string.IsNullOrEmpty(scripData.InteropExchSeg) && !string.IsNullOrWhiteSpace(scripData.InteropExchSeg))
            orderMargin.InteropExchSeg = scripData.InteropExchSeg;
        }
        double num = UFT_Convertor.GetDoubleValue(this.mktProtPerc);
        // Protection applies only above zero and only for MPDGTM or SPDGtm. ApplyMarketProtection
        // changes orderMargin through ref, and its return value replaces toFill, so the summary
        // shows the protected price.
        if (num > 0.0 && (this.SelectedOrderType == UFTConstants.MPDGTM || this.SelectedOrderType == UFTConstants.SPDGtm))
          toFill = DataValidator.ApplyMarketProtection(ref orderMargin, this.CurrentScrip, num).ToString();
        string str = string.Format("Exchange - {0}, Order Type - {1}, Order Product - {2}, Account ID - {3}, Symbol - {4}, Qty - {5}, Price - {6}, Trigger Price - {7}",
                    this.Exchange, this.SelectedOrderType,
                    ExchProd_Data.ConvertProduct(UFTConstants.BO_PRODUCT, NorenConstants.UFTDataForm.Default), orderMargin.AcctId,
                    this.Symbol, this.mBOEControls.qtyTxtBox.GetQtyValue(),
                    toFill, this.mBOEControls.UTF_StopLoss.Text);
        // The summary string goes along with the request to the shared CheckMargin.
        this.mOEVM.CheckMargin(orderMargin, str);
      }
      catch (FormatException ae)
      {
        UFT_Helper.LogException(ae);
      }
      catch (OverflowException ae)
      {
        UFT_Helper.LogException(ae);
      }
    }

    private void cmdClicBOEOrderMargindataEvent()
    {
      this.PlaceModifyOrder();
    }

    private void cmdBroCalcdataEvent()
    {
      this.BtnGetHandtoken();
    }

    /// <summary>
    /// Opens the amount-to-quantity calculator for the quantity and price boxes. It needs a symbol
    /// that passes validation and a loaded CurrentScrip; if either is missing, it shows a message
    /// and stops.
    /// </summary>
    private void cmdAmtToQtyCalcEvent()
    {
      if (!this.mBOEControls.SBSymbol.Validate((Window) this.mBOEControls.ParentWindow, "Please Select Scrip to continue"))
        return;
      if (this.CurrentScrip == null)
      {
        // The symbol box passed validation, yet no scrip is bound, so the box is reset before the
        // message is shown.
        this.mBOEControls.SBSymbol.ResetWatchScrip();
        UFT_Helper.ShowMessageBox((Window) this.mBOEControls.ParentWindow, "Inform", "Please Select Scrip to continue", NorenConstants.IconType.IERROR);
        return;
      }
      bool isBuy = UFT_Convertor.IsBuyTransaction(this.GetSelectedOrderType(), true);
      UFT_Invoker.InvokeWindow_AmtToQtyCalc(this.mBOEControls.qtyTxtBox, this.mBOEControls.UTF_Price, isBuy, this.CurrentScrip);
    }

    /// <summary>
    /// Runs its checks in order and stops at the first failure; most failures show a message and
    /// focus the field. It has one side effect: for SPDGtm and MPDGTM it writes "0" into the price
    /// box. flag1 marks the types that send a limit price. Those get the price and bracket checks;
    /// the others get a 0 to 100 market protection range check.
    /// </summary>
    public bool ValidateFields()
    {
      bool flag1 = false;
      if (!this.mBOEControls.CBClient.ValidateSelection((Window) this.mBOEControls.ParentWindow))
        return false;
      if (!this.mBOEControls.SBSymbol.Validate((Window) this.mBOEControls.ParentWindow, "Please Select Scrip to continue"))
        return false;
      // An unselected order type only moves focus to the combo box and shows no message.
      if (this.mBOEControls.cmOrderType.SelectedItem == null)
      {
        this.mBOEControls.cmOrderType.Focus();
        return false;
      }
      string accountMsg;
      // The restriction check receives the account box's selected ID and shows its own message.
      // accountMsg is not used here.
      if (!DataValidator.CheckAccountRestriction((object) this.mBOEControls.CBClient.__getSelectedViewId(), out accountMsg, true))
        return false;
      if (string.IsNullOrWhiteSpace(this.SelectedOrderType))
      {
        this.mBOEControls.cmOrderType.Focus();
        UFT_Helper.ShowMessageBox((Window) this.mBOEControls.ParentWindow, "Inform", "Please select Order Type", NorenConstants.IconType.IERROR);
        return false;
      }
      if (this.SelectedOrderType == UFTConstants.SPDGtm || this.SelectedOrderType == UFTConstants.MPDGTM)
        this.mBOEControls.UTF_Price.Text = "0";
      // The "XX" order type is accepted only for a scrip whose option type is also "XX".
      if (this.SelectedOrderType == "XX" && this.CurrentScrip != null && this.CurrentScrip.ScripInfo.OptionType != "XX")
      {
        UFT_Helper.ShowMessageBox((Window) this.mBOEControls.ParentWindow, "Inform", "Market Protection Order is not Allowed for XX", NorenConstants.IconType.IERROR);
        return false;
      }
      if (!DataValidator.IsTradableInstrument(this.CurrentScrip.ScripInfo, this.mBOEControls.ParentWindow))
        return false;
      if (!DataValidator.ValidateQty(this.mBOEControls.qtyTxtBox.Text, this.CurrentScrip.ScripInfo,
              (UIElement) this.mBOEControls.qtyTxtBox, (Window) this.mBOEControls.ParentWindow, "Price"))
        return false;
      // Every type except SPDGtm, "XX" and MPDGTM counts as priced. For example, SPDG sets flag1
      // and MPDGTM does not.
      if (this.SelectedOrderType != UFTConstants.SPDGtm &&
          this.SelectedOrderType != "XX" &&
          this.SelectedOrderType != UFTConstants.MPDGTM)
        flag1 = true;
      if (flag1 && !DataValidator.ValidatePrice(this.mBOEControls.UTF_Price.Text,
              this.CurrentScrip.ScripInfo, (UIElement) this.mBOEControls.UTF_Price,
              (Window) this.mBOEControls.ParentWindow, "Price"))
        return false;
      // MPDG and MPDGTM reject the MTL duration and validate the trigger price. Only MPDG also
      // compares trigger and price through ValidateTriggerPrice.
      if (this.SelectedOrderType == UFTConstants.MPDG || this.SelectedOrderType == UFTConstants.MPDGTM)
      {
        if (this.SelectedOrderDur == UFTConstants.MTL)
        {
          UFT_Helper.ShowMessageBox((Window) this.mBOEControls.ParentWindow, "Information",
              $"{this.Exchange} {this.SelectedOrderType} with Order Duration - {this.SelectedOrderDur}",
              NorenConstants.IconType.IERROR);
          return false;
        }
        if (!DataValidator.ValidatePrice(this.mBOEControls.UTF_TriPrice.Text,
                this.CurrentScrip.ScripInfo, (UIElement) this.mBOEControls.UTF_TriPrice,
                (Window) this.mBOEControls.ParentWindow, "Trigger"))
          return false;
        if (this.SelectedOrderType == UFTConstants.MPDG &&
            !DataValidator.ValidateTriggerPrice(this.IsBuy,
                this.mBOEControls.UTF_TriPrice.Text, this.mBOEControls.UTF_Price.Text,
                this.CurrentScrip.ScripInfo,
                (UIElement) this.mBOEControls.UTF_TriPrice,
                (Window) this.mBOEControls.ParentWindow))
          return false;
      }
      // Stop loss and target are checked for every order type.
      if (!DataValidator.ValidatePrice(this.mBOEControls.UTF_StopLoss.Text,
              this.CurrentScrip.ScripInfo,
              (UIElement) this.mBOEControls.UTF_StopLoss,
              (Window) this.mBOEControls.ParentWindow, "Stoploss"))
        return false;
      if (!DataValidator.ValidatePrice(this.mBOEControls.UTF_Target.Text,
              this.CurrentScrip.ScripInfo,
              (UIElement) this.mBOEControls.UTF_Target,
              (Window) this.mBOEControls.ParentWindow, "Target"))
        return false;
      // The trailing value is checked only while IsTrailingCheck is on.
      if (this.IsTrailingCheck && !DataValidator.ValidatePrice(
              this.mBOEControls.UTF_TrailingStop.Text, this.CurrentScrip.ScripInfo,
              (UIElement) this.mBOEControls.UTF_TrailingStop,
              (Window) this.mBOEControls.ParentWindow, "Trailing"))
        return false;
      if (flag1)
      {
        // For priced types, ValidateBOPrice checks the price against the stop loss and the target
        // for the given side.
        if (!DataValidator.ValidateBOPrice(this.IsBuy,
                this.mBOEControls.UTF_Price.Text,
                this.mBOEControls.UTF_StopLoss.Text,
                (UIElement) this.mBOEControls.UTF_StopLoss,
                this.mBOEControls.UTF_Target.Text,
                (UIElement) this.mBOEControls.UTF_Target, this.CurrentScrip,
                (Window) this.mBOEControls.ParentWindow))
          return false;
        if (!DataValidator.ValidatePrice(this.mBOEControls.UTF_Price.Text,
                this.CurrentScrip, (UIElement) this.mBOEControls.UTF_Price,
                (Window) this.mBOEControls.ParentWindow, "Price"))
          return false;
      }
      else
      {
        // For example, "3" passes, while "150" or a negative value fails and moves focus to the
        // protection box.
        double num6 = UFT_Convertor.GetDoubleValue(this.mktProtPerc);
        if (num6 > 100.0 || num6 < 0.0)
        {
          this.mBOEControls.UTF_MktProt.Focus();
          UFT_Helper.ShowMessageBox(
              (Window) this.mBOEControls.ParentWindow, "Inform",
              "Incorrect value in market protection, eg: 3", NorenConstants.IconType.IERROR);
          return false;
        }
      }
      return true;
    }

    /// <summary>
    /// Submits the form. The guard blocks a second click while a submit is running. The button is
    /// enabled again on a validation failure, after a modify, or when PlaceLogicorder returns
    /// false. After a successful placement, ReloadForm enables it, either at once or later through
    /// OrderQtyUpdate.
    /// </summary>
    private void cmdDefaultBtndataEvent()
    {
      if (!this.bShowDefaultBtn)
        return;
      this.bShowDefaultBtn = false;
      if (!this.ValidateFields())
      {
        this.bShowDefaultBtn = true;
      }
      else
      {
        if (this.IsModifyMode)
        {
          this.ModifyBOOrder();
          this.bShowDefaultBtn = true;
        }
        else if (!this.PlaceLogicorder())
          this.bShowDefaultBtn = true;
      }
    }

    /// <summary>
    /// Builds a ModifyOrderParams from the form and CurrentObItem, and reads CurrentObItem without
    /// a null check. It confirms with the user, then sends the request in one of three ways chosen
    /// by configuration. The window is closed once confirmation passes; a failed scrip check or a
    /// declined confirmation returns with the window open.
    /// </summary>
    private void ModifyBOOrder()
    {
      ScripData scripData = (ScripData) null;
      ModifyOrderParams modifyOrderParams = new ModifyOrderParams();
      if (this.CurrentScrip != null)
        scripData = this.CurrentScrip.ScripInfo;
      modifyOrderParams.NorenOrdNum = UFT_Convertor.GetULongValue(this.OrderNumber);
      modifyOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_Price.Text, scripData);
      // Converts the quantity back to a total, as in PlaceModifyOrder. The filled part of the
      // original order is added to the quantity entered.
      modifyOrderParams.QtyToFill = this.mBOEControls.qtyTxtBox.GetQtyValue() + UFT_Convertor.GetActualQty(this.CurrentObItem.TotalFillQty, scripData);
      modifyOrderParams.OrdDuration = this.SelectedOrderDur;
      modifyOrderParams.PriceType = this.SelectedOrderType;
      modifyOrderParams.BlPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_StopLoss.Text, scripData);
      modifyOrderParams.BpPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_Target.Text, scripData);
      modifyOrderParams.SrcUserId = NorenStores.userData.LoggedInUser;
      modifyOrderParams.OrdSrc = UFTConstants.CNTWEB;
      // A trailing price is sent only when the checkbox is checked and IsBOTrial is true.
      if (this.mBOEControls.IsTrailingOrder.IsChecked.GetValueOrDefault() && this.IsBOTrial)
        modifyOrderParams.TrailingPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TrailingStop.Text, scripData);
      if (this.SelectedOrderType == UFTConstants.MPDG)
        modifyOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
      else if (this.SelectedOrderType == UFTConstants.MPDGTM)
      {
        modifyOrderParams.PriceToFill = 0L;
        modifyOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
      }
      // Market protection uses the side of the original order's transaction type, not the current
      // IsBuy.
      bool isBuy = UFT_Convertor.IsBuyTransaction(this.CurrentObItem.TransactionType, true);
      double num = UFT_Convertor.GetDoubleValue(this.mktProtPerc);
      if (num > 0.0 && (this.SelectedOrderType == UFTConstants.MPDGTM || this.SelectedOrderType == UFTConstants.SPDGtm))
        DataValidator.ApplyMarketProtection(ref modifyOrderParams, this.CurrentScrip, num, isBuy);
      if (!DataValidator.ValidateScrip(this.CurrentScrip, string.Empty))
        return;
      if (!DataValidator.ConfirmOrder(modifyOrderParams, this.CurrentObItem,
              this.mBOEControls.qtyTxtBox.Text, this.mBOEControls.UTF_Price.Text))
        return;
      // With LIBWSigma enabled and the conditional type "DT", the request goes to the object
      // overload of IsConditionalClick. With the confirm alert enabled, it goes to the typed
      // overload. Otherwise it is sent straight to the broker.
      if (UFT_Helper.ConfigBoolValue("LIBWSigma") && this.selConcType == "DT")
        OrdersStore.IsConditionalClick((object) modifyOrderParams, this.CurrentObItem);
      else if (UFT_Helper.ConfigBoolValue("PlaceOrderConfrimAlert"))
        OrdersStore.IsConditionalClick(modifyOrderParams, scripData, this.CurrentObItem);
      else
      {
        NorenStores.norenBroker.SendReqToModifyOrder(modifyOrderParams, false, string.Empty);
        UFT_Helper.ShowOrderMessage(this.CurrentObItem.TransactionType, scripData.TradingSymbol, this.mBOEControls.qtyTxtBox.Text, this.mBOEControls.UTF_Price.Text);
      }
      ((Window) this.mBOEControls.ParentWindow).Close();
    }

    /// <summary>
    /// Builds and sends a new bracket order. It returns false only when the margin, scrip,
    /// confirmation or cautionary gate fails. After a send, or after a caught FormatException or
    /// OverflowException, it saves the remarks, calls ReloadForm and returns true.
    /// </summary>
    private bool PlaceLogicorder()
    {
      ScripData scripData = (ScripData) null;
      string toFill = this.mBOEControls.UTF_Price.Text;
      PlaceOrderParams placeOrderParams = new PlaceOrderParams();
      if (this.CurrentScrip != null)
        scripData = this.CurrentScrip.ScripInfo;
      try
      {
        placeOrderParams.ExchSeg = this.Exchange;
        placeOrderParams.TradingSymbol = this.Symbol;
        placeOrderParams.CustFirm = UFTConstants.CUST_FIRM;
        // The account comes from the account box's selected ID, not from AccountId.
        placeOrderParams.AcctId = this.mBOEControls.CBClient.__getSelectedViewId();
        placeOrderParams.QtyToFill = this.mBOEControls.qtyTxtBox.GetQtyValue();
        placeOrderParams.PriceType = this.SelectedOrderType;
        placeOrderParams.OrdDuration = this.SelectedOrderDur;
        placeOrderParams.OrdRemarks = this.mBOEControls.remarkTxtBox.Text;
        placeOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(toFill, scripData);
        placeOrderParams.Product = UFTConstants.BO_PRODUCT;
        placeOrderParams.BlPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_StopLoss.Text, scripData);
        placeOrderParams.BpPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_Target.Text, scripData);
        placeOrderParams.UserId = NorenStores.userData.LoggedInUser;
        placeOrderParams.OrdSrc = UFTConstants.CNTWEB;
        if (this.Exchange == UFTConstants.BSX)
          placeOrderParams.TransType = UFT_Convertor.GetLibTransType(this.selectedTransType);
        else
          placeOrderParams.TransType = this.IsBuy ? UFTConstants.CNT_BUY : UFTConstants.CNT_SELL;
        if (this.mBOEControls.IsTrailingOrder.IsChecked.GetValueOrDefault() && this.IsBOTrial)
          placeOrderParams.TrailingPrice = (int) PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TrailingStop.Text, scripData);
        if (this.SelectedOrderType == UFTConstants.MPDG)
          placeOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
        else if (this.SelectedOrderType == UFTConstants.MPDGTM)
        {
          placeOrderParams.PriceToFill = 0L;
          placeOrderParams.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(this.mBOEControls.UTF_TriPrice.Text, scripData);
        }
        double num = UFT_Convertor.GetDoubleValue(this.mktProtPerc);
        // As in the margin path, protection is applied only above zero and for MPDGTM or SPDGtm,
        // and the returned price replaces toFill in the confirmation and the message.
        if (num > 0.0 && (this.SelectedOrderType == UFTConstants.MPDGTM || this.SelectedOrderType == UFTConstants.SPDGtm))
          toFill = DataValidator.ApplyMarketProtection(ref placeOrderParams, this.CurrentScrip, num).ToString();
        // The stored margin status is checked only once the margin check has been run, which is
        // when IsCheckMarginClicked is true.
        if (NorenStores.orderEntryWindowViewModel.IsCheckMarginClicked && !DataValidator.ValidateMargin(NorenStores.orderEntryWindowViewModel.StatusOrderMargin, NorenStores.orderEntryWindowViewModel.StatusTotalCash, NorenStores.orderEntryWindowViewModel.StatusRemarks))
          return false;
        if (!DataValidator.ValidateScrip(this.CurrentScrip, string.Empty))
          return false;
        if (!DataValidator.ConfirmOrder(placeOrderParams, this.Symbol, this.mBOEControls.qtyTxtBox.Text, toFill))
          return false;
        // The cautionary message check comes after the order confirmation, so the user can still
        // back out after confirming.
        if (!DataValidator.ConfirmCautionaryMessage(this.CurrentScrip, placeOrderParams))
          return false;
        if (UFT_Helper.ConfigBoolValue("LIBWSigma") && this.selConcType == "DT")
          OrdersStore.IsConditionalClick((object) placeOrderParams, (OrderBookItem) null);
        else if (UFT_Helper.ConfigBoolValue("PlaceOrderConfrimAlert"))
          OrdersStore.IsConditionalClick(placeOrderParams, scripData);
        else
        {
          // The instrument name of the scrip is passed along with the parameters.
          NorenStores.norenBroker.PlaceNewOrder(placeOrderParams, 0, string.Empty, scripData.InstrumentName);
          UFT_Helper.ShowOrderMessage(placeOrderParams.TransType, scripData.TradingSymbol, this.mBOEControls.qtyTxtBox.Text, toFill, false);
        }
      }
      catch (FormatException fe)
      {
        UFT_Helper.LogException(fe);
      }
      catch (OverflowException oe)
      {
        UFT_Helper.LogException(oe);
      }
      // Saved here for ResetFields, which refills the remark box when KeepLastRemarks is set.
      this.mOldRemarks = this.mBOEControls.remarkTxtBox.Text;
      this.ReloadForm();
      return true;
    }

    /// <summary>
    /// After a placement, either closes the window or keeps it open for the next order, depending
    /// on configuration. On close, it enables the button, clears the price and may reset the
    /// account. When the window stays open, the button stays disabled until OrderQtyUpdate runs,
    /// with 150 as the first argument to RunOnStaThreadWhenReady.
    /// </summary>
    public void ReloadForm()
    {
      if (UFT_Helper.IsCloseOnOrderPlace())
      {
        this.bShowDefaultBtn = true;
        this.mBOEControls.UTF_Price.Text = string.Empty;
        ((Window) this.mBOEControls.ParentWindow).Close();
        // The account is reset only when account reset on order entry is configured.
        if (!UFT_Helper.IsResetAccountOnOE())
          return;
        this.AccountId = string.Empty;
        this.mBOEControls.CBClient.ResetToDefault();
      }
      else
      {
        this.bShowDefaultBtn = false;
        string currAccount = NorenStores.entityStore.GetSelectedClientId();
        if (UFT_Helper.IsResetAccountOnOE())
        {
          // With account reset configured, the box is set to the selected client when that client
          // exists, or to its default otherwise. ResetToDefault is then called again after either
          // branch.
          if (string.IsNullOrEmpty(currAccount) || !NorenStores.entityStore.ClientIdExist(currAccount))
            this.mBOEControls.CBClient.ResetToDefault();
          else
            this.mBOEControls.CBClient.SetAccount(currAccount, true, this.Exchange);
          this.mBOEControls.CBClient.ResetToDefault();
        }
        // The quantity shows "0" until OrderQtyUpdate clears the focused box.
        this.mBOEControls.qtyTxtBox.Text = "0";
        UFT_Helper.RunOnStaThreadWhenReady(150, new Action(this.OrderQtyUpdate));
      }
    }

    /// <summary>
    /// True always turns trailing off. False enables IsBOTrial only when an exchange is set, that
    /// exchange is in isCOTAllowed, and the type is not SPDGtm. For example, an allowed exchange
    /// with SPDG gives IsBOTrial true, but with SPDGtm gives false and clears the checkbox.
    /// </summary>
    public void ChangeBO(bool isEnabled)
    {
      if (isEnabled)
      {
        this.IsTrailingCheck = false;
        IsBOTrial = false;
      }
      else if (!string.IsNullOrEmpty(this.Exchange) && NorenStores.userData.isCOTAllowed.Contains(this.Exchange) && this.SelectedOrderType != UFTConstants.SPDGtm)
      {
        IsBOTrial = true;
      }
      else
      {
        this.IsTrailingCheck = false;
        IsBOTrial = false;
      }
    }

    /// <summary>
    /// Switches the form to another scrip. A null item is ignored. The price is taken from LTP, not
    /// from the ask or bid, except for SPDGtm and MPDGTM, which get "0". The symbol box and the
    /// scrip fields are updated afterwards.
    /// </summary>
    public override void ChangeScrip(MarketWatchItem mwItem)
    {
      if (mwItem == null)
        return;
      this.Exchange = mwItem.Exchange;
      this.Symbol = mwItem.Trading_Symbol;
      this.AskPrice = UFT_Helper.GetPriceAsDouble((object) mwItem.AskPrice1, mwItem.ScripInfo.PreciPoints).ToString();
      this.BidPrice = UFT_Helper.GetPriceAsDouble((object) mwItem.BidPrice1, mwItem.ScripInfo.PreciPoints).ToString();
      if (this.SelectedOrderType == UFTConstants.SPDGtm || this.SelectedOrderType == UFTConstants.MPDGTM)
        this.Price = "0";
      else
        this.Price = UFT_Helper.GetPriceAsDouble((object) mwItem.LTP, mwItem.ScripInfo.PreciPoints).ToString();
      this.mBOEControls.SBSymbol.SetScrip(mwItem, true);
      // Passes true, so the nearby shift visibility is recomputed for the new scrip.
      UpdateSLData(mwItem, true);
    }

    /// <summary>
    /// Runs the brokerage calculator flow: validate the form, require a non-empty session ID, then
    /// request a handshake token. OnResultHandler receives the response asynchronously.
    /// </summary>
    public void BtnGetHandtoken()
    {
      if (this.mBOEControls == null || !this.ValidateFields())
        return;
      string currAccount = NorenStores.userData.UserSessionID;
      if (string.IsNullOrEmpty(currAccount))
      {
        UFT_Helper.ShowLogMessage("Password is incorrect / empty, Please login again. ", string.Empty, NorenConstants.LogMsgType.Info);
      }
      else
      {
        MilaBex.ReqBroker.GetHandShakeToken(new OnResponse(this.OnResultHandler), currAccount, string.Empty);
      }
    }   

    /// <summary>
    /// Handles the handshake response on the UI dispatcher. It stops if cnt_resp is null, if
    /// resp_flag is true, or if pro_resp does not deserialize into UserDetails. Otherwise, and only
    /// for the IBT_34 privilege, it builds an order description, base64-encodes it, places it after
    /// the response prefix and starts a process with the result.
    /// </summary>
    public void OnResultHandler(IExtensible Ext, bool resp_flag, byte[] cnt_resp, byte[] pro_resp)
    {
      Application.Current.Dispatcher.Invoke((Action) (() =>
      {
        if (cnt_resp == null)
          return;
        // The response bytes are read as ASCII. The part before the first '|' becomes the prefix,
        // or the whole text when there is no '|'.
        string text = Encoding.ASCII.GetString(cnt_resp);
        string toFill = this.Price;
        if (resp_flag)
          return;
        UserDetails userDetails = UFT_Convertor.ProtoDeSerializer<UserDetails>(pro_resp, true);
        if (userDetails == null)
          return;
        string str1 = (string) null;
        string[] strArray1 = text.Split('|');
        try
        {
          str1 = strArray1[0];
        }
        catch
        {
        }
        string str2 = this.IsBuy ? UFTConstants.CNT_BUY : UFTConstants.CNT_SELL;
        // Only the exact text "0" is replaced: LTP is used when non-zero, else the previous close.
        // Text such as "0.00" is kept.
        if (toFill == "0")
        {
          if (this.CurrentScrip.LTP != 0.0)
            toFill = this.CurrentScrip.LTP.ToString();
          else
            toFill = this.CurrentScrip.Previous_Close.ToString();
        }
        if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.IBT_34)
        {
          // Thirty pieces, joined without separators: account, exchange, symbol, quantity and
          // price, then side, lot size, symbol name, instrument, the two multipliers, token and a
          // field of the deserialized UserDetails.
          string[] strArray2 = new string[30]
          {
            "UserId | ",
            NorenStores.userData.LoggedInUser,
            " , Account - ",
            this.AccountId,
             " , Exchange - ",
            this.Exchange,
            " , Symbol - ",
            this.CurrentScrip.Trading_Symbol,
            " , Qty - ",
            this.mBOEControls.qtyTxtBox.GetQtyValue().ToString(),
            " , Price - ",
            toFill,
            "] ,_OA-[",
            this.Exchange,
            " , ",
            str2 ,
            " , Qty - ",
            this.CurrentScrip.ScripInfo.LotSize.ToString(),
            " , ",
            this.CurrentScrip.ScripInfo.SymbolName,
            " , ",
            this.CurrentScrip.ScripInfo.InstrumentName,
            " , ",
            this.CurrentScrip.ScripInfo.Multiplier.ToString(),
            " , ",
            this.CurrentScrip.ScripInfo.PriceMultiplier.ToString(),
            " , ",
            this.CurrentScrip.Token,
            ",",
            userDetails.UserSessOtp
          };
          string str3 = string.Concat(strArray2);
          string str4 = str1 + "   <<URL ||PATH>>   " + NorenUtils.GetBase64Encode(str3);
          // The log line uses Qty and Price from the form, not the quantity box value or the
          // filled-in toFill above.
          UFT_Helper.ShowLogMessage($"Account - {this.AccountId}, Exchange - {this.Exchange}, TradingSymbol - {this.CurrentScrip.Trading_Symbol}, Qty - {this.Qty}, Price - {this.Price}", string.Empty, NorenConstants.LogMsgType.Info);
          ApiUtils.Safe_StartProcess(str4);
        }
      }));
    }

    /// <summary>
    /// Runs after a placement that kept the window open. It enables the button again, focuses the
    /// price box or the quantity box (the FocusPriceFirstKey setting decides, defaulting to true)
    /// and clears that box.
    /// </summary>
    private void OrderQtyUpdate()
    {
        this.bShowDefaultBtn = true;
        UTF_EditBox utfEditBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? this.mBOEControls.UTF_Price : this.mBOEControls.qtyTxtBox;
        FocusManager.SetFocusedElement((DependencyObject) this.mBOEControls.ParentWindow, (IInputElement) utfEditBox);
        Keyboard.Focus((IInputElement) utfEditBox);
        utfEditBox.Clear();
    }
  }
}
