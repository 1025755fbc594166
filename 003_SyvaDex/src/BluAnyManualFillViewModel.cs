/*
 * Records a manual fill on NSE, BSE or both, either for a whole basket order or for one line of
 * it, behind a bound window. InitializWin attaches the window. SetOeWinFromBluBookItem or
 * SetOeWinFromLinebookItem then copies a book row into the properties and the window controls, and
 * sets IsFromLineBook, which picks the route executeManualfill takes. On each press,
 * executeManualfill runs the shared checks, then the checks for each selected leg, then builds one
 * BasketOrderParams per leg and sends it through BluOrdBroker before closing or refreshing the
 * window. Validators and senders read both the bound properties and the window's controls
 * directly, so they see the same state.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using SyvaDex.UFT_Stores;



namespace SyvaDex
{
    public sealed partial class BluAnyManualFillViewModel : BaseWinViewModel
    {
        #region Define Fields
        /// <summary>
        /// Commands bound by the window. The check and manual-fill commands are created in the
        /// constructor, while cmd_MinimizeOE and cmd_CloseOE stay null until InitializWin runs.
        /// </summary>
        private RelayCommand cmd_CheckNSE;
        private RelayCommand cmd_CheckBSE;
        private RelayCommand cmd_CheckNSEBSE;
        private RelayCommand cmd_ManualFillOrder;

        /// <summary>
        /// The window this model drives. It is null until InitializWin, yet nearly every method
        /// below reads its controls without a null check, so InitializWin has to run before any
        /// SetOeWin, validate or send method.
        /// </summary>
        public BluAnyManualFillWin OEWin;
        private RelayCommand cmd_MinimizeOE;
        private RelayCommand cmd_CloseOE;

        /// <summary>
        /// _isCli starts true and _isPro false, so a fresh model treats the account as a client
        /// account. Each SetOeWin method sets one of the two from the row's CustFirm.
        /// </summary>
        private bool _isCli = true;
        private bool _isPro = false;
        private ObservableCollection<string> _exch_PcodeList;

        private string _exch_Pcode = string.Empty;
        private string _selectedUser;
        private MarketWatchItem _currentScrip;
        private MarketWatchItem _uniquekeyWatchItem;
        /// <summary>
        /// Quantities and prices are kept as the typed text: the NSE leg uses _qty and _price, the
        /// BSE leg _qtyBse and _priceBse. They become numbers only inside the validators and the
        /// send methods.
        /// </summary>
        private string _qty;
        private string _uniquetoken;
        /// <summary>
        /// _token holds the scrip's NSE token and _uniquetoken its BSE token. Both are filled by
        /// SetOeWinFromWatchItem and loaded into the two search boxes by SetUiProperties.
        /// </summary>
        private string _token;
        private string _price;
        private string _qtyBse;
        private string _priceBse;
        /// <summary>
        /// True selects the line route (one order line) over the basket route in executeManualfill,
        /// and decides which id SetUiProperties puts in the window title.
        /// </summary>
        private bool _isFromLineBook;
        private bool _enableCreateBasketBtn;
        private bool _isNSE;
        private bool _isBSE;
        private bool _isNSEEnabled = true;
        private bool _isBSEEnabled = true;
        private string _clOrdId;
        private string _orgClOrdId;
        private string _accountId;
        private ObservableCollection<string> _orderTypes;
        private string _selectedOrderType;
        private Brush _OE_Color = UFTConstants.BuyColor;
        private bool _IsBuy;
        private string _transType;
        /// <summary>
        /// The basket route reads _blubookItem and the line route reads _lineBookItem. Each is set
        /// by its own SetOeWin method, and ClearAllData sets both back to null.
        /// </summary>
        public BluBookItem _blubookItem;
        public LineBookItem _lineBookItem;
        /// <summary>
        /// Quantity still open on the line, set only by SetOeWinFromLinebookItem. The line
        /// validators cap the NSE quantity plus the BSE quantity at this value.
        /// </summary>
        private long _availableQty = 0;
        private long _bluQty = 0;
        private List<string> _enabledExch;
        private string _exchangeNse;
        /// <summary>
        /// Default title, which SetUiProperties replaces with the basket or line id once a row is
        /// loaded.
        /// </summary>
        string _WindowTitle = "Manualfill";
        public string _exchangeBse;
        #endregion

        #region Constructor
        /// <summary>
        /// Sets up the exchange list and the commands that need no window. The commands that act on
        /// the window itself are created later, in InitializWin.
        /// </summary>
        public BluAnyManualFillViewModel()
        {
            EnabledExch = new List<string>();
            EnabledExch.Add("NSE");
            EnabledExch.Add("BSE");

            cmdCheckNSE = new RelayCommand(excuteCheckNSE);
            cmdCheckBSE = new RelayCommand(excuteCheckBSE);
            cmdCheckNSEBSE = new RelayCommand(excuteCheckNSEBSE);
            cmdManualFill = new RelayCommand(executeManualfill);
            // Starts empty and is replaced by the dealer list whenever ExchangeNse changes.
            ExchPcodeList = new ObservableCollection<string>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Each command property raises a change notification only when a different instance is
        /// assigned, so assigning the same command again is silent.
        /// </summary>
        public RelayCommand cmdCheckNSE
        {
            get { return cmd_CheckNSE; }
            set
            {
                if (object.Equals(cmd_CheckNSE, value))
                    return;

                cmd_CheckNSE = value;
                OnPropertyChanged("cmdCheckNSE");
            }
        }

        public RelayCommand cmdCheckBSE
        {
            get { return cmd_CheckBSE; }
            set
            {
                if (object.Equals(cmd_CheckBSE, value))
                    return;

                cmd_CheckBSE = value;
                OnPropertyChanged("cmdCheckBSE");
            }
        }

        public RelayCommand cmdCheckNSEBSE
        {
            get { return cmd_CheckNSEBSE; }
            set
            {
                if (object.Equals(cmd_CheckNSEBSE, value))
                    return;

                cmd_CheckNSEBSE = value;
                OnPropertyChanged("cmdCheckNSEBSE");
            }
        }
        public RelayCommand cmdManualFill
        {
            get { return cmd_ManualFillOrder; }
            set
            {
                if (object.Equals(cmd_ManualFillOrder, value))
                    return;

                cmd_ManualFillOrder = value;
                OnPropertyChanged("cmdManualFill");
            }
        }

        public RelayCommand cmdMinimizeOE
        {
            get { return cmd_MinimizeOE; }
            set
            {
                if (object.Equals(cmd_MinimizeOE, value))
                    return;

                cmd_MinimizeOE = value;
                OnPropertyChanged("cmdMinimizeOE");
            }
        }

        public RelayCommand cmdCloseOE
        {
            get { return cmd_CloseOE; }
            set
            {
                if (object.Equals(cmd_CloseOE, value))
                    return;

                cmd_CloseOE = value;
                OnPropertyChanged("cmdCloseOE");
            }
        }

        #endregion

        #region UI Events
        /// <summary>
        /// Attaches the window and creates the two commands that act on it. The close lambda reads
        /// OEWin when it runs, so it always closes whichever window is attached at that moment.
        /// </summary>
        public void InitializWin(BluAnyManualFillWin win)
        {
            OEWin = win;

            cmdMinimizeOE = new RelayCommand(executeMinimize);
            cmdCloseOE = new RelayCommand(() => OEWin.Close());
        }

        #endregion
        #region ButtonProperties
        /// <summary>
        /// Flips the NSE leg on or off and moves focus to the NSE check box. executeManualfill
        /// reads IsNSE to decide whether the NSE leg is validated and sent.
        /// </summary>
        public void excuteCheckNSE()
        {
            IsNSE = !IsNSE;
            OEWin.SourceCheck.Focus();
        }
        /// <summary>
        /// Flips the BSE leg on or off and moves focus to the BSE check box, like the NSE toggle.
        /// </summary>
        public void excuteCheckBSE()
        {
            IsBSE = !IsBSE;
            OEWin.DestCheck.Focus();
        }

        /// <summary>
        /// Turns both legs on and never off, unlike the single toggles. It then focuses the NSE
        /// quantity box so the amounts can be typed next.
        /// </summary>
        public void excuteCheckNSEBSE()
        {
            IsBSE = true;
            IsNSE = true;
            OEWin.SourceQty.Focus();
        }
        /// <summary>
        /// Handles the manual-fill press. Shared checks run first, then the checks for the selected
        /// legs, and a leg is sent only after every check for every selected leg has passed. After
        /// a successful send the price boxes are emptied and executeClose either closes the window
        /// or readies it for another fill. Every failed check has already shown its own message, so
        /// this method shows nothing itself.
        /// </summary>
        public void executeManualfill()
        {

            // The account, user and order-type checks come before any leg check. If one fails,
            // nothing below runs.
            if (executeValidateSegExpiry())
            {
                // IsFromLineBook, set by whichever SetOeWin method loaded the row, sends control
                // to the line checks and senders here, or to the basket ones in the else branch.
                // In either branch, if neither IsNSE nor IsBSE is set, no case matches and the
                // press does nothing, with no message.
                if (IsFromLineBook)
                {
                    // With both legs selected, && stops at the first failing validator, so the BSE
                    // checks run only after the NSE checks pass, and nothing is sent unless both
                    // pass. The NSE leg is then sent before the BSE leg.
                    if (IsNSE == true && IsBSE == true)
                    {
                        if (executeValidateNSEOrdInputs() && executeValidateBSEOrdInputs())
                        {
                            ManualFillNSE();
                            ManualFillBSE();
                            OEWin.SourcePrice.Text = string.Empty;
                            OEWin.DestPrice.Text = string.Empty;
                            executeClose();

                        }

                    }
                    else if (IsNSE == true && IsBSE == false)
                    {
                        if (executeValidateNSEOrdInputs())
                        {
                            ManualFillNSE();
                            OEWin.SourcePrice.Text = string.Empty;
                            executeClose();

                        }
                    }
                    else if (IsNSE == false && IsBSE == true)
                    {
                        if (executeValidateBSEOrdInputs())
                        {
                            ManualFillBSE();
                            OEWin.DestPrice.Text = string.Empty;
                            executeClose();

                        }
                    }
                }
                else
                {
                    // Basket route. It uses the same leg logic as the line route, but with the
                    // ValidateCreate checks and the BasketManualFill senders, which take the
                    // basket from _blubookItem.
                    if (IsNSE == true && IsBSE == true)
                    {
                        if (ValidateCreateNSEBasket() && ValidateCreateBSEBasket())
                        {
                            BasketManualFillNSE();
                            BasketManualFillBSE();
                            OEWin.SourcePrice.Text = string.Empty;
                            OEWin.DestPrice.Text = string.Empty;
                            executeClose();
                        }
                    }
                    else if (IsNSE == true && IsBSE == false)
                    {

                        if (ValidateCreateNSEBasket())
                        {
                            BasketManualFillNSE();
                            OEWin.SourcePrice.Text = string.Empty;
                            executeClose();

                        }
                    }
                    else if (IsNSE == false && IsBSE == true)
                    {
                        if (ValidateCreateBSEBasket())
                        {
                            BasketManualFillBSE();
                            OEWin.DestPrice.Text = string.Empty;
                            executeClose();
                        }
                    }

                }
            }

        }

        /// <summary>
        /// Builds and sends one manual-fill request for the NSE leg of a line-book row. The scrip
        /// comes from the NSE search box, the basket and line ids from _lineBookItem, and the
        /// amounts from Qty and Price. With no selection in the search box nothing is sent, and
        /// EnableCreateBasketBtn keeps its value.
        /// </summary>
        public void ManualFillNSE()
        {

            ScripData currentScrip = null;
            MarketWatchItem scrip = OEWin.ScripSearch.GetSelectedItem();
            if (scrip != null)
            {

                currentScrip = scrip.ScripInfo;

                BasketOrderParams manualFillParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(manualFillParams);
                // Only the exact text "BUY" maps to ON_BUY. Any other TransType, including null,
                // is sent as ON_SELL.
                manualFillParams.TransType = TransType == "BUY" ? OmsConstants.ON_BUY : OmsConstants.ON_SELL;

                manualFillParams.AcctId = AccountId;
                manualFillParams.UserId = NorenStores.userData.LoggedInUser;

                // ulong.Parse throws on a null, empty, negative or non-numeric id, which ends the
                // method before the request is sent.
                manualFillParams.BasketOrderId = ulong.Parse(_lineBookItem.BasketOrdId);
                manualFillParams.LineOwnerUserId = _lineBookItem.LineOwnUserId;
                manualFillParams.LineOrderId = ulong.Parse(_lineBookItem.LineOrdId);

                manualFillParams.ExecutionMode = OmsConstants.ONB_EXEC_MANUAL_FILL;

                manualFillParams.PriceType = SelectedOrderType;
                manualFillParams.OrdSrc = OmsConstants.ON_NORMAL;
                // The create button is switched off before the send. SetUiProperties switches it
                // back on when the next row is loaded.
                EnableCreateBasketBtn = false;
                // Only client accounts get a dealer code, looked up from this leg's exchange and
                // the account. When the lookup returns null or empty, ResetCpCode is called
                // instead of keeping the empty value.
                if (IsCli)
                {
                    manualFillParams.CpCode = NorenStores.entityStore.GetDealer(ExchangeNse, manualFillParams.AcctId);
                    if (string.IsNullOrEmpty(manualFillParams.CpCode))
                        manualFillParams.ResetCpCode();
                }
                manualFillParams.TradingSymbol = scrip.Trading_Symbol;
                manualFillParams.ExchSeg = ExchangeNse;
                manualFillParams.Segment = currentScrip?.Segment;

                // The typed quantity is read as a long and then passed through GetActualQty
                // together with the scrip before it goes on the request.
                manualFillParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(Qty), currentScrip);

                // With no price text, none of the three price fields are set on the request.
                if (!string.IsNullOrEmpty(Price))
                {
                    manualFillParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, currentScrip);

                    // precision counts the characters after the first '.', and FillAvgPrice is the
                    // price scaled up by 10^precision. Taking GetDoubleValue to read the text as
                    // its number, "101.25" gives precision 2 and 101.25 × 100 = 10125. With no
                    // '.', IndexOf returns -1, the whole text is kept and precision is its full
                    // length: "101" gives precision 3 and 101000.
                    var precision = Price.Substring(Price.IndexOf('.') + 1).Length;
                    manualFillParams.FillAvgPrice = UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(Price) * Math.Pow(10, precision));
                    manualFillParams.FillAvgPricePrecision = precision;
                }
                // The line route uses the line-level broker call, with the create-line accepted
                // handler as its callback.
                BluOrdBroker.BluManualFillBasketLine(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateLine_Action_Accepted, manualFillParams);
                NorenStores.bluStore.SetQtyPriceForNextOrder("UTF_Basket_" + manualFillParams.BasketOrderId.ToString() + "-OrderLineNO-" + manualFillParams.LineOrderId.ToString(), false, false);
            }

        }

        /// <summary>
        /// Same steps as ManualFillNSE, for the BSE leg. It reads the BSE search box, ExchangeBse,
        /// QtyBse and PriceBse, and targets the same basket and line ids. With both legs selected,
        /// two separate requests go out for the one line.
        /// </summary>
        public void ManualFillBSE()
        {
            ScripData currentScrip = null;
            MarketWatchItem scrip = OEWin.DestScripSearch.GetSelectedItem();
            if (scrip != null)
            {

                currentScrip = scrip.ScripInfo;
                BasketOrderParams manualFillParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(manualFillParams);
                manualFillParams.TransType = TransType == "BUY" ? OmsConstants.ON_BUY : OmsConstants.ON_SELL;


                manualFillParams.AcctId = AccountId;
                manualFillParams.UserId = NorenStores.userData.LoggedInUser;

                manualFillParams.BasketOrderId = ulong.Parse(_lineBookItem.BasketOrdId);
                manualFillParams.LineOwnerUserId = _lineBookItem.LineOwnUserId;
                manualFillParams.LineOrderId = ulong.Parse(_lineBookItem.LineOrdId);

                manualFillParams.ExecutionMode = OmsConstants.ONB_EXEC_MANUAL_FILL;

                manualFillParams.PriceType = SelectedOrderType;
                manualFillParams.OrdSrc = OmsConstants.ON_NORMAL;
                EnableCreateBasketBtn = false;
                if (IsCli)
                {
                    // The dealer code is looked up for BSE here, so a client can get a different
                    // code on each leg.
                    manualFillParams.CpCode = NorenStores.entityStore.GetDealer(ExchangeBse, manualFillParams.AcctId);
                    if (string.IsNullOrEmpty(manualFillParams.CpCode))
                        manualFillParams.ResetCpCode();
                }
                manualFillParams.TradingSymbol = scrip.Trading_Symbol;
                manualFillParams.ExchSeg = ExchangeBse;
                manualFillParams.Segment = currentScrip?.Segment;
                manualFillParams.QtyToFill = UFT_Convertor.GetActualQty(UFT_Convertor.GetLongValue(QtyBse), currentScrip);

                if (!string.IsNullOrEmpty(PriceBse))
                {
                    manualFillParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(PriceBse, currentScrip);
                    // Same precision rule as the NSE leg: "99.5" gives precision 1 and a
                    // FillAvgPrice of 995.
                    var precision = PriceBse.Substring(PriceBse.IndexOf('.') + 1).Length;
                    manualFillParams.FillAvgPrice = UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(PriceBse) * Math.Pow(10, precision));
                    manualFillParams.FillAvgPricePrecision = precision;
                }
                BluOrdBroker.BluManualFillBasketLine(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateLine_Action_Accepted, manualFillParams);

                // Same key as the NSE leg, so both legs update the same store entry.
                NorenStores.bluStore.SetQtyPriceForNextOrder("UTF_Basket_" + manualFillParams.BasketOrderId.ToString() + "-OrderLineNO-" + manualFillParams.LineOrderId.ToString(), false, false);
            }

        }

        /// <summary>
        /// Sends a manual fill for the NSE leg of a whole basket. Unlike the line route, it also
        /// carries the basket initiator and owner, the remarks text and the client order ids from
        /// the basket row. The basket id comes from _blubookItem.
        /// </summary>
        public void BasketManualFillNSE()
        {

            ScripData currentScrip = null;
            currentScrip = OEWin.ScripSearch.GetSelectedItem().ScripInfo;
            if (currentScrip != null)
            {
                MarketWatchItem scrip = OEWin.ScripSearch.GetSelectedItem();

                BasketOrderParams bktOrderParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(bktOrderParams);
                bktOrderParams.TransType = TransType == "BUY" ? OmsConstants.ON_BUY : OmsConstants.ON_SELL;


                bktOrderParams.PriceType = SelectedOrderType.ToString();
                bktOrderParams.OrdSrc = OmsConstants.ON_NORMAL;

                bktOrderParams.BasketOrderId = ulong.Parse(_blubookItem.BasketOrdId);
                // The initiator is always the logged-in user, while the owner is the user picked
                // in the window, which SetOeWinFromBluBookItem preloads with the row's owner.
                bktOrderParams.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;


                bktOrderParams.AcctId = AccountId;
                bktOrderParams.UserId = NorenStores.userData.LoggedInUser;

                bktOrderParams.BasketOwnerUserId = SelectedUser.ToString();
                bktOrderParams.OrdRemarks = OEWin.RemarksBox.Text;

                // Both client order ids are copied from the basket row by SetOeWinFromBluBookItem
                // and sent back unchanged.
                bktOrderParams.ClOrdId = ClOrdId;
                bktOrderParams.OrgClOrdId = OrgClOrdId;
                if (IsCli)
                {
                    bktOrderParams.CpCode = NorenStores.entityStore.GetDealer(ExchangeNse, bktOrderParams.AcctId);
                    if (string.IsNullOrEmpty(bktOrderParams.CpCode))
                        bktOrderParams.ResetCpCode();
                }
                EnableCreateBasketBtn = false;

                bktOrderParams.TradingSymbol = scrip.Trading_Symbol;
                bktOrderParams.ExchSeg = ExchangeNse;
                bktOrderParams.Segment = currentScrip?.Segment;
                // The quantity comes straight from the quantity box's GetQtyValue, not from Qty,
                // and is not passed through GetActualQty as on the line route.
                bktOrderParams.QtyToFill = OEWin.SourceQty.GetQtyValue();

                if (!string.IsNullOrEmpty(Price))
                {
                    bktOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, currentScrip);
                    var precision = Price.Substring(Price.IndexOf('.') + 1).Length;
                    bktOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(Price) * Math.Pow(10, precision));
                    bktOrderParams.FillAvgPricePrecision = precision;
                }

                // The basket route uses the basket-level broker call, with the create/modify
                // handler as its callback. The store key holds only the basket id, for example
                // "UTF_Basket_12", and the first flag passed is true.
                BluOrdBroker.BluManualFillBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateModifyBlueLog_Action_Accepted, bktOrderParams);
                NorenStores.bluStore.SetQtyPriceForNextOrder("UTF_Basket_" + _blubookItem.BasketOrdId, true, false);

            }

        }

        /// <summary>
        /// Mirror of BasketManualFillNSE for the BSE leg. It reads the BSE search box, ExchangeBse,
        /// the BSE quantity box and PriceBse.
        /// </summary>
        public void BasketManualFillBSE()
        {

            ScripData currentScrip = null;
            currentScrip = OEWin.DestScripSearch.GetSelectedItem().ScripInfo;
            if (currentScrip != null)
            {
                MarketWatchItem scrip = OEWin.DestScripSearch.GetSelectedItem();


                BasketOrderParams bktOrderParams = new BasketOrderParams();
                DataValidator.SetTimeStamp(bktOrderParams);
                bktOrderParams.TransType = TransType == "BUY" ? OmsConstants.ON_BUY : OmsConstants.ON_SELL;


                bktOrderParams.PriceType = SelectedOrderType.ToString();
                bktOrderParams.OrdSrc = OmsConstants.ON_NORMAL;

                bktOrderParams.BasketOrderId = ulong.Parse(_blubookItem.BasketOrdId);
                bktOrderParams.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;


                bktOrderParams.AcctId = AccountId;
                bktOrderParams.UserId = NorenStores.userData.LoggedInUser;

                bktOrderParams.BasketOwnerUserId = SelectedUser.ToString();
                bktOrderParams.OrdRemarks = OEWin.RemarksBox.Text;

                bktOrderParams.ClOrdId = ClOrdId;
                bktOrderParams.OrgClOrdId = OrgClOrdId;
                if (IsCli)
                {
                    bktOrderParams.CpCode = NorenStores.entityStore.GetDealer(ExchangeBse, bktOrderParams.AcctId);
                    if (string.IsNullOrEmpty(bktOrderParams.CpCode))
                        bktOrderParams.ResetCpCode();
                }
                EnableCreateBasketBtn = false;

                bktOrderParams.TradingSymbol = scrip.Trading_Symbol;
                bktOrderParams.ExchSeg = ExchangeBse;
                bktOrderParams.Segment = currentScrip?.Segment;
                bktOrderParams.QtyToFill = OEWin.DestQty.GetQtyValue();

                if (!string.IsNullOrEmpty(PriceBse))
                {
                    bktOrderParams.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(PriceBse, currentScrip);
                    var precision = PriceBse.Substring(PriceBse.IndexOf('.') + 1).Length;
                    bktOrderParams.FillAvgPrice = UFT_Convertor.DblToLongValue(UFT_Convertor.GetDoubleValue(PriceBse) * Math.Pow(10, precision));
                    bktOrderParams.FillAvgPricePrecision = precision;

                }

                BluOrdBroker.BluManualFillBasket(NorenStores.NorenBlu_Handler.FHandle_Blu_CreateModifyBlueLog_Action_Accepted, bktOrderParams);
                NorenStores.bluStore.SetQtyPriceForNextOrder("UTF_Basket_" + _blubookItem.BasketOrdId, true, false);

            }

        }

        /// <summary>
        /// Checks the NSE leg of a line fill in this order: combined quantity, scrip selected,
        /// quantity, limit price present, price against the line's price, then price format. The
        /// first failure returns false after a message has been shown, and some failures also move
        /// focus or rewrite the price box. It reads _lineBookItem, so SetOeWinFromLinebookItem must
        /// have run.
        /// </summary>
        public bool executeValidateNSEOrdInputs()
        {
            bool isPriceMandatory = false;
            MarketWatchItem currentWatchItem = null;
            // The limit is on NSE plus BSE together, not on each side. Example: with 60 left, 40 +
            // 30 is rejected. With an AvailableQty of 0, any positive total is rejected.
            if ((UFT_Convertor.GetLongValue(Qty)) + (UFT_Convertor.GetLongValue(QtyBse)) > AvailableQty)
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Accumulative qty needs to be less than or equal to " + AvailableQty, NorenConstants.IconType.Information);
                return false;
            }
            if (!OEWin.ScripSearch.Validate(OEWin, "Please Select Scrip."))
                return false;
            currentWatchItem = OEWin.ScripSearch.GetSelectedItem();

            if (!DataValidator.ValidateQty(Qty.ToString(), currentWatchItem?.ScripInfo, OEWin.SourceQty, OEWin, "Please Select Quantity."))
                return false;

            // A limit order needs a price that IsValidPrice accepts for the selected scrip. Other
            // order types skip this check.
            if (SelectedOrderType == NorenConstants.ON_LIMITORDER && !DataValidator.IsValidPrice(Price, currentWatchItem.ScripInfo))
            {
                OEWin.SourcePrice.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Enter Price.", NorenConstants.IconType.Information);
                return false;
            }
            // The line's price caps the fill price unless the line is priced by LTP, LTP on the
            // opposite side, or price watch. A buy may fill at or below that price and a sell at
            // or above it. For a buy line at 100.5, a price of 101 is refused and the box is reset
            // to 100.5.
            if ((_lineBookItem.PriceType != NorenConstants.ON_LTP) && (_lineBookItem.PriceType != NorenConstants.ON_LTPonOpposit) && (_lineBookItem.PriceType != NorenConstants.ON_PriceWatch))
            {
                if (TransType == NorenConstants.ON_BUY && UFT_Convertor.GetDoubleValue(Price) > _lineBookItem.PriceTofill)
                {
                    OEWin.SourcePrice.Focus();
                    OEWin.SourcePrice.Text = _lineBookItem.PriceTofill.ToString();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be Less than or equal to " + _lineBookItem.PriceTofill, NorenConstants.IconType.Information);
                    return false;
                }
                else if (TransType == NorenConstants.ON_SELL && UFT_Convertor.GetDoubleValue(Price) < _lineBookItem.PriceTofill)
                {
                    OEWin.SourcePrice.Focus();
                    OEWin.SourcePrice.Text = _lineBookItem.PriceTofill.ToString();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be more than or equal to " + _lineBookItem.PriceTofill, NorenConstants.IconType.Information);
                    return false;
                }
            }
            // isPriceMandatory covers every order type except LTP, LTP on the opposite side and
            // market, and the next check adds market back. So ValidatePrice runs for every order
            // type except the two LTP types.
            if (SelectedOrderType != NorenConstants.ON_LTP && SelectedOrderType != NorenConstants.ON_LTPonOpposit && SelectedOrderType != NorenConstants.ON_MktOrder)
            {
                isPriceMandatory = true;
            }
            if (isPriceMandatory || SelectedOrderType == NorenConstants.ON_MktOrder)
            {
                if (!DataValidator.ValidatePrice(OEWin.SourcePrice.Text, currentWatchItem, OEWin.SourcePrice, null, "Price"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Same checks as executeValidateNSEOrdInputs, applied to the BSE controls and to QtyBse
        /// and PriceBse. The combined-quantity check is repeated here, so with both legs selected
        /// it runs twice on the same values and gives the same result both times.
        /// </summary>
        public bool executeValidateBSEOrdInputs()
        {
            bool isPriceMandatory = false;
            MarketWatchItem currentWatchItem = null;
            if ((UFT_Convertor.GetLongValue(Qty)) + (UFT_Convertor.GetLongValue(QtyBse)) > AvailableQty)
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Accumulative qty needs to be less than or equal to " + AvailableQty, NorenConstants.IconType.Information);
                return false;
            }
            if (!OEWin.DestScripSearch.Validate(OEWin, "Please Select Scrip."))
                return false;
            currentWatchItem = OEWin.DestScripSearch.GetSelectedItem();

            if (!DataValidator.ValidateQty(QtyBse.ToString(), currentWatchItem.ScripInfo, OEWin.DestQty, OEWin, "Please Select Quantity."))
                return false;

            if (SelectedOrderType == NorenConstants.ON_LIMITORDER && !DataValidator.IsValidPrice(PriceBse, currentWatchItem.ScripInfo))
            {
                OEWin.DestPrice.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Enter Price.", NorenConstants.IconType.Information);
                return false;
            }
            // The same price cap as the NSE leg applies, measured against the same line price, so
            // both legs face the same limit.
            if ((_lineBookItem.PriceType != NorenConstants.ON_LTP) && (_lineBookItem.PriceType != NorenConstants.ON_LTPonOpposit) && (_lineBookItem.PriceType != NorenConstants.ON_PriceWatch))
            {
                if (TransType == NorenConstants.ON_BUY && UFT_Convertor.GetDoubleValue(PriceBse) > _lineBookItem.PriceTofill)
                {
                    OEWin.DestPrice.Focus();
                    OEWin.DestPrice.Text = _lineBookItem.PriceTofill.ToString();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be Less than or equal to " + _lineBookItem.PriceTofill, NorenConstants.IconType.Information);
                    return false;
                }
                else if (TransType == NorenConstants.ON_SELL && UFT_Convertor.GetDoubleValue(PriceBse) < _lineBookItem.PriceTofill)
                {
                    OEWin.DestPrice.Focus();
                    OEWin.DestPrice.Text = _lineBookItem.PriceTofill.ToString();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be more than or equal to " + _lineBookItem.PriceTofill, NorenConstants.IconType.Information);
                    return false;
                }
            }
            if (SelectedOrderType != NorenConstants.ON_LTP && SelectedOrderType != NorenConstants.ON_LTPonOpposit && SelectedOrderType != NorenConstants.ON_MktOrder)
            {
                isPriceMandatory = true;
            }
            if (isPriceMandatory || SelectedOrderType == NorenConstants.ON_MktOrder)
            {
                if (!DataValidator.ValidatePrice(OEWin.DestPrice.Text, _lineBookItem.ScripInfo, OEWin.DestPrice, null, "Price"))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Checks shared by both routes and both legs. A client must be picked when IsCli is set,
        /// account text must be entered when IsPro is set, and a user and an order type must be
        /// selected. The two flags are tested independently, so when both are set, both checks
        /// apply.
        /// </summary>
        public bool executeValidateSegExpiry()
        {
            if (IsCli)
            {
                if (!OEWin.ClientSearchBox.ValidateSelection(OEWin))
                    return false;
            }
            if (IsPro)
            {
                if (string.IsNullOrEmpty(Exch_Pcode))
                {
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Enter Account Num.", NorenConstants.IconType.Information);
                    return false;
                }
            }
            if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select User Name.", NorenConstants.IconType.Information);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedOrderType))
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select Order Type.", NorenConstants.IconType.Information);
                return false;
            }
            return true;
        }


        /// <summary>
        /// Checks the NSE leg of a basket fill: scrip, exchange, quantity, limit price,
        /// market-order tick size, price against the basket row's price, and finally whether the
        /// instrument is tradable. It reads _blubookItem, so SetOeWinFromBluBookItem must have run.
        /// This route has no available-quantity cap.
        /// </summary>
        public bool ValidateCreateNSEBasket()
        {
            MarketWatchItem currentWatchItem = null;
            if (!OEWin.ScripSearch.Validate(OEWin, "Please Select Scrip."))
                return false;
            if (string.IsNullOrEmpty(ExchangeNse))
            {
                OEWin.SourceExchange.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select Exchange", NorenConstants.IconType.Information);
                return false;
            }
            currentWatchItem = OEWin.ScripSearch.GetSelectedItem();
            ScripData currentScrip = currentWatchItem?.ScripInfo;
            bool isPriceMandatory = false;
            if (SelectedOrderType != NorenConstants.ON_LTP && SelectedOrderType != NorenConstants.ON_LTPonOpposit && SelectedOrderType != NorenConstants.ON_MktOrder)
            {
                isPriceMandatory = true;
            }
            if (!DataValidator.ValidateQty(Qty.ToString(), currentScrip, OEWin.SourceQty, OEWin, "Qty"))
                return false;
            // Only a limit order must carry a valid price here. For a limit order isPriceMandatory
            // is also true, so ValidatePrice runs too.
            if (SelectedOrderType == NorenConstants.ON_LIMITORDER)
            {
                if (!DataValidator.IsValidPrice(Price, currentScrip))
                {
                    OEWin.SourcePrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Enter Price.", NorenConstants.IconType.Information);
                    return false;
                }
                if ((SelectedOrderType == NorenConstants.ON_MktOrder || isPriceMandatory) && !DataValidator.ValidatePrice(OEWin.SourcePrice.Text, CurrentScrip, OEWin.SourcePrice, null, "Price"))
                    return false;
            }
            // A market order may carry a price. When the text is anything other than ON_0, it must
            // match the tick size, and the message quotes the scrip's tick size.
            if (SelectedOrderType == NorenConstants.ON_MktOrder && OEWin.SourcePrice.Text != NorenConstants.ON_0 && !DataValidator.CheckTickSize(OEWin.SourcePrice.Text, CurrentScrip.ScripInfo, "Price", true))
            {
                var errMsg = "Price ( " + OEWin.SourcePrice.Text + " ) is not as per tick size. Tick Size: " + CurrentScrip.ScripInfo.TickSize.ToString();
                OEWin.SourcePrice.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", errMsg, NorenConstants.IconType.Information);
                return false;
            }
            // Unlike the line route, only LTP and LTP on the opposite side skip the price cap
            // here. A buy must be at or below PriceTofill and a sell at or above it. A failing
            // price is replaced with the row's price after the message is shown.
            if (_blubookItem.PriceType != NorenConstants.ON_LTP && _blubookItem.PriceType != NorenConstants.ON_LTPonOpposit)
            {
                if (TransType == NorenConstants.ON_BUY && double.Parse(Price) > _blubookItem.PriceTofill)
                {
                    OEWin.SourcePrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be Less than or equal to " + _blubookItem.PriceTofill, NorenConstants.IconType.Information);
                    OEWin.SourcePrice.Text = _blubookItem.PriceTofill.ToString();
                    return false;
                }
                else if (TransType == NorenConstants.ON_SELL && double.Parse(Price) < _blubookItem.PriceTofill)
                {
                    OEWin.SourcePrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be more than or equal to " + _blubookItem.PriceTofill, NorenConstants.IconType.Information);
                    OEWin.SourcePrice.Text = _blubookItem.PriceTofill.ToString();
                    return false;
                }
            }
            // Tradability is checked last, only after every input check has passed.
            if (!DataValidator.IsTradableInstrument(currentWatchItem?.ScripInfo, null))
                return false;
            return true;
        }

        /// <summary>
        /// Mirror of ValidateCreateNSEBasket for the BSE controls. It also repeats the user and
        /// order-type checks from executeValidateSegExpiry before reading the scrip.
        /// </summary>
        public bool ValidateCreateBSEBasket()
        {
            MarketWatchItem currentWatchItem = null;
            if (!OEWin.DestScripSearch.Validate(OEWin, "Please Select Scrip."))
                return false;
            if (string.IsNullOrEmpty(ExchangeBse))
            {
                OEWin.DestExchange.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select Exchange", NorenConstants.IconType.Information);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedUser))
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select User Name.", NorenConstants.IconType.Information);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedOrderType))
            {
                UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Select Order Type.", NorenConstants.IconType.Information);
                return false;
            }
            currentWatchItem = OEWin.DestScripSearch.GetSelectedItem();
            ScripData currentScrip = currentWatchItem?.ScripInfo;
            bool isPriceMandatory = false;
            if (SelectedOrderType != NorenConstants.ON_LTP && SelectedOrderType != NorenConstants.ON_LTPonOpposit && SelectedOrderType != NorenConstants.ON_MktOrder)
            {
                isPriceMandatory = true;
            }
            if (!DataValidator.ValidateQty(QtyBse.ToString(), currentScrip, OEWin.DestQty, OEWin, "Qty"))
                return false;
            if (SelectedOrderType == NorenConstants.ON_LIMITORDER)
            {
                if (!DataValidator.IsValidPrice(PriceBse, currentScrip))
                {
                    OEWin.DestPrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "Please Enter Price.", NorenConstants.IconType.Information);
                    return false;
                }
                if ((SelectedOrderType == NorenConstants.ON_MktOrder || isPriceMandatory) && !DataValidator.ValidatePrice(OEWin.DestPrice.Text, currentWatchItem, OEWin.DestPrice, null, "Price"))
                    return false;
            }
            if (SelectedOrderType == NorenConstants.ON_MktOrder && OEWin.DestPrice.Text != NorenConstants.ON_0 && !DataValidator.CheckTickSize(OEWin.DestPrice.Text, currentScrip, "Price", true))
            {
                var errMsg = "Price ( " + OEWin.DestPrice.Text + " ) is not as per tick size. Tick Size: " + CurrentScrip.ScripInfo.TickSize.ToString();
                OEWin.DestPrice.Focus();
                UFT_Helper.ShowMessageBox(OEWin, "Warning", errMsg, NorenConstants.IconType.Information);
                return false;
            }
            if (_blubookItem.PriceType != NorenConstants.ON_LTP && _blubookItem.PriceType != NorenConstants.ON_LTPonOpposit)
            {
                if (TransType == NorenConstants.ON_BUY && double.Parse(PriceBse) > _blubookItem.PriceTofill)
                {
                    OEWin.DestPrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be Less than or equal to " + _blubookItem.PriceTofill, NorenConstants.IconType.Information);
                    OEWin.DestPrice.Text = _blubookItem.PriceTofill.ToString();
                    return false;
                }
                else if (TransType == NorenConstants.ON_SELL && double.Parse(PriceBse) < _blubookItem.PriceTofill)
                {
                    OEWin.DestPrice.Focus();
                    UFT_Helper.ShowMessageBox(OEWin, "Warning", "The Price needs to be more than or equal to " + _blubookItem.PriceTofill, NorenConstants.IconType.Information);
                    OEWin.DestPrice.Text = _blubookItem.PriceTofill.ToString();
                    return false;
                }
            }
            if (!DataValidator.IsTradableInstrument(currentWatchItem?.ScripInfo, null))
                return false;
            return true;
        }

        /// <summary>
        /// Loads a basket row into the window for the basket route. A null row returns false and
        /// changes nothing. The order of steps matters: the exchange setters select the first order
        /// type, so the order type set afterwards wins, and SetUiProperties clears the client box,
        /// so the account is selected after it.
        /// </summary>
        public bool SetOeWinFromBluBookItem(BluBookItem objBluBookItem)
        {
            if (objBluBookItem == null)
                return false;
            _blubookItem = objBluBookItem;
            // Both exchanges are fixed before the scrip lookup, because SetOeWinFromWatchItem
            // finds each leg's token by these two values.
            ExchangeNse = NorenConstants.ON_NSE;
            ExchangeBse = NorenConstants.ON_BSE;
            SetOeWinFromWatchItem(objBluBookItem.ScripInfo);
            SelectedOrderType = objBluBookItem.PriceType;
            SelectedUser = objBluBookItem.BktOwnUserId;
            OEWin.SourceQty.IsEnabled = true;
            OEWin.DestQty.IsEnabled = true;
            AccountId = objBluBookItem.AccId;
            // All four amount fields are reset to ON_0; no quantity or price from the basket row
            // is prefilled.
            Price = NorenConstants.ON_0;
            Qty = NorenConstants.ON_0;
            PriceBse = NorenConstants.ON_0;
            QtyBse = NorenConstants.ON_0;
            // The row's order type set above is replaced here: MKT when the scrip's OptionType
            // equals ON_MktOrder, LIMIT otherwise.
            if (objBluBookItem?.ScripInfo?.ScripInfo?.OptionType == NorenConstants.ON_MktOrder)
            {
                SelectedOrderType = NorenConstants.ON_MktOrder;
            }
            else
            {
                SelectedOrderType = NorenConstants.ON_LIMITORDER;
            }
            // IsFromLineBook must be false before SetUiProperties runs, because that method reads
            // it to put the basket id from _blubookItem in the title.
            IsFromLineBook = false;
            ClOrdId = objBluBookItem.ClOrdId;
            OrgClOrdId = objBluBookItem.OrgClOrdId;
            IsBuy = (objBluBookItem.TransType == NorenConstants.ON_BUY) ? true : false;
            SetUiProperties(IsBuy ? UFTConstants.WindowThemeType.Buy : UFTConstants.WindowThemeType.Sell);

            // Client rows select the account in the client box. Any other CustFirm is treated as
            // PRO and gets the account as the account text.
            if (objBluBookItem.CustFirm == NorenConstants.ON_Client)
            {
                IsCli = true;
                OEWin.ClientSearchBox.SetAccount(objBluBookItem.AccId, true, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = objBluBookItem.AccId;
            }
            OEWin.SourceQty.Focus();
            return true;
        }


        /// <summary>
        /// The book row's scrip on both legs of the fill: the NSE leg takes the scrip's token on
        /// NSE and the BSE leg its token on BSE (the same scrip found by its unique key), which
        /// SetUiProperties then loads into the two search boxes.
        /// </summary>
        private void SetOeWinFromWatchItem(MarketWatchItem scrip)
        {
            CurrentScrip = scrip;
            string uniqueKey = scrip?.ScripInfo?.UniqueKey;
            MarketWatchItem nseScrip = scrip != null && scrip.Exchange == ExchangeNse ? scrip : ScripsStore.GetPeerOnExch(uniqueKey, ExchangeNse);
            MarketWatchItem bseScrip = scrip != null && scrip.Exchange == ExchangeBse ? scrip : ScripsStore.GetPeerOnExch(uniqueKey, ExchangeBse);
            // If no peer scrip is found on an exchange, that leg's token becomes empty rather than
            // null.
            Token = nseScrip?.Token ?? string.Empty;
            uniquetoken = bseScrip?.Token ?? string.Empty;
        }

        /// <summary>
        /// Applies buy or sell styling and resets the window for a newly loaded row. Both cases do
        /// the same work apart from the colour, IsBuy and TransType. Any other theme value changes
        /// nothing.
        /// </summary>
        public void SetUiProperties(UFTConstants.WindowThemeType buyOrSell)
        {
            switch (buyOrSell)
            {
                case UFTConstants.WindowThemeType.Buy:
                    OE_Color = UFTConstants.BuyColor;
                    IsBuy = true;
                    EnableCreateBasketBtn = true;
                    // TransType is taken from the user's allowed transaction types. If ON_BUY is
                    // not among them, Find returns null and TransType becomes null.
                    TransType = TransTypes.Find(x => x == NorenConstants.ON_BUY);
                    if (OEWin != null)
                    {
                        // The client box is cleared and both search boxes are reloaded from Token
                        // and uniquetoken. So the tokens must be set before this call, and the
                        // caller selects the account after it.
                        OEWin.ClientSearchBox.SetAccount(string.Empty, true, string.Empty);
                        OEWin.ScripSearch.ResetWatchScrip();
                        OEWin.ScripSearch.SetScrip(ExchangeNse, Token, false);
                        OEWin.DestScripSearch.SetScrip(ExchangeBse, uniquetoken, false);
                    }
                    // The title shows the line id on the line route and the basket id otherwise,
                    // so the matching row must already be stored.
                    if (IsFromLineBook)
                    {
                        WindowTitle = "ManualFill before execution, LineOrderId: " + _lineBookItem.LineOrdId;
                    }
                    else
                    {
                        WindowTitle = "ManualFill before execution, BasketOrderId: " + _blubookItem.BasketOrdId;
                    }
                    break;
                case UFTConstants.WindowThemeType.Sell:
                    OE_Color = UFTConstants.SellColor;
                    IsBuy = false;
                    EnableCreateBasketBtn = true;
                    TransType = TransTypes.Find(x => x == NorenConstants.ON_SELL);
                    if (OEWin != null)
                    {
                        OEWin.ClientSearchBox.SetAccount(string.Empty, true, string.Empty);
                        OEWin.ScripSearch.ResetWatchScrip();
                        OEWin.ScripSearch.SetScrip(ExchangeNse, Token, false);
                        OEWin.DestScripSearch.SetScrip(ExchangeBse, uniquetoken, false);
                    }
                    if (IsFromLineBook)
                    {
                        WindowTitle = "ManualFill before execution, LineOrderId: " + _lineBookItem.LineOrdId;
                    }
                    else
                    {
                        WindowTitle = "ManualFill before execution, BasketOrderId: " + _blubookItem.BasketOrdId;
                    }
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Loads a line row for the line route. A null row returns false. It sets the open quantity
        /// that caps both legs, and, like the basket version, sets the order type after the
        /// exchange setters and the account after SetUiProperties.
        /// </summary>
        public bool SetOeWinFromLinebookItem(LineBookItem objLineBookItem)
        {
            if (objLineBookItem == null)
                return false;
            _lineBookItem = objLineBookItem;
            BluQty = 0;
            ExchangeNse = NorenConstants.ON_NSE;
            ExchangeBse = NorenConstants.ON_BSE;
            SetOeWinFromWatchItem(objLineBookItem.ScripInfo);
            SelectedOrderType = objLineBookItem.PriceType;
            Price = objLineBookItem.PriceTofill.ToString();
            SelectedUser = objLineBookItem.LineOwnUserId;
            OEWin.SourceQty.IsEnabled = true;
            OEWin.DestQty.IsEnabled = true;
            // The open quantity is what the line still needs: 100 to fill with 40 already filled
            // gives 60, and both AvailableQty and BluQty take that value. An overfilled line gives
            // a negative cap, so any positive quantity is then refused.
            AvailableQty = BluQty = objLineBookItem.Qtytofill - objLineBookItem.TotFillQty;
            if (objLineBookItem.ScripInfo?.ScripInfo?.OptionType == NorenConstants.ON_MktOrder)
            {
                SelectedOrderType = NorenConstants.ON_MktOrder;
            }
            else
            {
                SelectedOrderType = NorenConstants.ON_LIMITORDER;
            }
            Price = NorenConstants.ON_0;
            Qty = NorenConstants.ON_0;
            PriceBse = NorenConstants.ON_0;
            QtyBse = NorenConstants.ON_0;
            IsBuy = (objLineBookItem.TransType == NorenConstants.ON_BUY) ? true : false;
            // IsFromLineBook is set true before SetUiProperties so that the title shows the line
            // id.
            IsFromLineBook = true;
            SetUiProperties(IsBuy ? UFTConstants.WindowThemeType.Buy : UFTConstants.WindowThemeType.Sell);
            if (objLineBookItem.CustFirm == NorenConstants.ON_Client)
            {
                IsCli = true;
                OEWin.ClientSearchBox.SetAccount(objLineBookItem.AccId, true, string.Empty);
            }
            else
            {
                IsPro = true;
                Exch_Pcode = objLineBookItem.AccId;
            }
            // AccountId is set last, after the client box has been reloaded. The send methods put
            // this value on each request.
            AccountId = objLineBookItem.AccId;
            OEWin.SourceQty.Focus();
            return true;
        }

        /// <summary>
        /// Runs after a send. It either closes the window or keeps it open for the next fill,
        /// depending on IsCloseOnOrderPlace. When the window stays open, it calls FillBlockedPROs
        /// and passes executerefresh to RunOnStaThreadWhenReady with a delay of 150, so focus is
        /// restored on the UI thread.
        /// </summary>
        public void executeClose()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                OEWin.SourcePrice.Text = string.Empty;
                OEWin.DestPrice.Text = string.Empty;
                OEWin.Close();
            }
            else
            {
                NorenStores.entityStore.FillBlockedPROs();
                UFT_Helper.RunOnStaThreadWhenReady((150), () =>
                {
                    executerefresh();
                });
            }
        }

        /// <summary>
        /// Focuses the NSE price box when FocusPriceFirstKey is on (true is passed as GetValue's
        /// second argument), otherwise the NSE quantity box. FocusManager sets the window's logical
        /// focus and Keyboard.Focus sets keyboard focus, so typing goes into that box. Both price
        /// boxes are then emptied.
        /// </summary>
        private void executerefresh()
        {
            UTF_EditBox focusBox = NorenStores.settingsStore.GetValue(UFTConstants.FocusPriceFirstKey, true) ? OEWin.SourcePrice : OEWin.SourceQty;
            FocusManager.SetFocusedElement(OEWin, focusBox);
            Keyboard.Focus(focusBox);

            OEWin.SourcePrice.Text = string.Empty;
            OEWin.DestPrice.Text = string.Empty;
        }

        private void executeMinimize()
        {
            OEWin.WindowState = WindowState.Minimized;
        }
        #endregion

        #region Methods

        /// <summary>
        /// Resets the model between uses: amounts go to ON_0, exchanges to empty, both book rows to
        /// null and both legs off, and then defaults are filled in. The legs are switched back on
        /// only for the exchange segments the user has enabled, so a user with only NSE starts with
        /// just the NSE leg on. It reads OEWin, so the window must be attached first.
        /// </summary>
        public void ClearAllData()
        {
            Price = NorenConstants.ON_0;
            Qty = NorenConstants.ON_0;
            PriceBse = NorenConstants.ON_0;
            QtyBse = NorenConstants.ON_0;
            // Setting an exchange to empty still runs its setter, since only null is ignored, so
            // the order-type and dealer lookups run with an empty exchange.
            ExchangeNse = string.Empty;
            ExchangeBse = string.Empty;
            _blubookItem = null;
            _lineBookItem = null;
            IsNSE = false;
            IsBSE = false;
            // Takes the account from the account box. If that is empty, it falls back to the
            // first PRO account, but only when there is one.
            AccountId = OEWin.ClientSearchBox.__getSelectedViewId();
            // The fallback runs only when the box gave no account, entityStore is not null, and
            // GetUnsubscribedClients has at least one entry. AccountId then takes FillBlockedPROs'
            // return value.
            if (string.IsNullOrEmpty(AccountId) && NorenStores.entityStore != null && NorenStores.entityStore.GetUnsubscribedClients().Count > 0)
            {
                AccountId = NorenStores.entityStore.FillBlockedPROs();
            }
            // When the user list is empty, the logged-in user is added and selected, so the user
            // check in executeValidateSegExpiry can pass.
            if (EnabledUser.Count == 0)
            {
                EnabledUser.Add(NorenStores.userData.LoggedInUser);
                SelectedUser = NorenStores.userData.LoggedInUser;
            }
            if (NorenStores.userData.IsExchSegEnabled("NSE"))
            {
                IsNSE = true;
            }
            if (NorenStores.userData.IsExchSegEnabled("BSE"))
            {
                IsBSE = true;
            }
        }


        #endregion

        #region Public Properties
        /// <summary>
        /// The change-notifying properties below share one pattern: the setter returns when the new
        /// value equals the old one, and otherwise stores it and raises PropertyChanged with the
        /// property's name. Writing the same value again therefore notifies nobody.
        /// </summary>
        public bool IsCli
        {
            get { return _isCli; }
            set
            {
                if (_isCli == value)
                    return;

                _isCli = value;
                OnPropertyChanged("IsCli");
            }
        }

        public bool IsPro
        {
            get { return _isPro; }
            set
            {
                if (_isPro == value)
                    return;

                _isPro = value;
                OnPropertyChanged("IsPro");
            }
        }

        /// <summary>
        /// Replaced with the dealer list each time ExchangeNse changes.
        /// </summary>
        public ObservableCollection<string> ExchPcodeList
        {
            get { return _exch_PcodeList; }
            set
            {
                if (object.Equals(_exch_PcodeList, value))
                    return;

                _exch_PcodeList = value;
                OnPropertyChanged("ExchPcodeList");
            }
        }
        /// <summary>
        /// Account text for PRO rows. executeValidateSegExpiry requires it to be non-empty when
        /// IsPro is set.
        /// </summary>
        public string Exch_Pcode
        {
            get { return _exch_Pcode; }
            set
            {
                if (string.Equals(_exch_Pcode, value))
                    return;

                _exch_Pcode = value;
                OnPropertyChanged("Exch_Pcode");
            }
        }
        /// <summary>
        /// The getter reads the user list from userData on every access; this property has no
        /// backing field.
        /// </summary>
        public ObservableCollection<String> EnabledUser
        {
            get { return NorenStores.userData.get_UserList(); }
            set
            {
                if (object.Equals(EnabledUser, value))
                    return;

                OnPropertyChanged("EnabledUser");
            }
        }

        public string SelectedUser
        {
            get { return _selectedUser; }
            set
            {
                if (string.Equals(_selectedUser, value))
                    return;

                _selectedUser = value;
                OnPropertyChanged("SelectedUser");
            }
        }

        /// <summary>
        /// Set by SetOeWinFromWatchItem to the book row's scrip. The basket validators read it for
        /// their price and tick-size checks.
        /// </summary>
        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (object.Equals(_currentScrip, value))
                    return;

                _currentScrip = value;
                OnPropertyChanged("CurrentScrip");
            }
        }
        public MarketWatchItem UniquekeyWatchItem
        {
            get { return _uniquekeyWatchItem; }
            set
            {
                if (object.Equals(_uniquekeyWatchItem, value))
                    return;

                _uniquekeyWatchItem = value;
                OnPropertyChanged("UniquekeyWatchItem");
            }
        }

        public string Qty
        {
            get { return _qty; }
            set
            {
                if (string.Equals(_qty, value))
                    return;

                _qty = value;
                OnPropertyChanged("Qty");
            }
        }
        public string uniquetoken
        {
            get { return _uniquetoken; }
            set
            {
                if (string.Equals(_uniquetoken, value))
                    return;

                _uniquetoken = value;
                OnPropertyChanged("uniquetoken");
            }
        }

        public string Token
        {
            get { return _token; }
            set
            {
                if (string.Equals(_token, value))
                    return;

                _token = value;
                OnPropertyChanged("Token");
            }
        }
        public string Price
        {
            get { return _price; }
            set
            {
                if (string.Equals(_price, value))
                    return;

                _price = value;
                OnPropertyChanged("Price");
            }
        }

        public string QtyBse
        {
            get { return _qtyBse; }
            set
            {
                if (string.Equals(_qtyBse, value))
                    return;

                _qtyBse = value;
                OnPropertyChanged("QtyBse");
            }
        }

        public string PriceBse
        {
            get { return _priceBse; }
            set
            {
                if (string.Equals(_priceBse, value))
                    return;

                _priceBse = value;
                OnPropertyChanged("PriceBse");
            }
        }


        /// <summary>
        /// Set by the two SetOeWin methods: false for a basket row, true for a line row.
        /// </summary>
        public bool IsFromLineBook
        {
            get { return _isFromLineBook; }
            set
            {
                if (_isFromLineBook == value)
                    return;
                _isFromLineBook = value;
                OnPropertyChanged("IsFromLineBook");
            }
        }
        /// <summary>
        /// Switched on by SetUiProperties when a row loads, and off by each send method before it
        /// sends.
        /// </summary>
        public bool EnableCreateBasketBtn
        {
            get { return _enableCreateBasketBtn; }
            set
            {
                if (_enableCreateBasketBtn == value)
                    return;
                _enableCreateBasketBtn = value;
                OnPropertyChanged("EnableCreateBasketBtn");
            }
        }
        /// <summary>
        /// Selects the NSE leg. Together with IsBSE, it decides which legs executeManualfill
        /// validates and sends.
        /// </summary>
        public bool IsNSE
        {
            get { return _isNSE; }
            set
            {
                if (_isNSE == value)
                    return;
                _isNSE = value;
                OnPropertyChanged("IsNSE");
            }
        }
        public bool IsBSE
        {
            get { return _isBSE; }
            set
            {
                if (_isBSE == value)
                    return;
                _isBSE = value;
                OnPropertyChanged("IsBSE");
            }
        }
        public bool IsNSEEnabled
        {
            get { return _isNSEEnabled; }
            set
            {
                if (_isNSEEnabled == value)
                    return;
                _isNSEEnabled = value;
                OnPropertyChanged("IsNSEEnabled");
            }
        }
        public bool IsBSEEnabled
        {
            get { return _isBSEEnabled; }
            set
            {
                if (_isBSEEnabled == value)
                    return;
                _isBSEEnabled = value;
                OnPropertyChanged("IsBSEEnabled");
            }
        }
        public string ClOrdId
        {
            get { return _clOrdId; }
            set
            {
                if (string.Equals(_clOrdId, value))
                    return;

                _clOrdId = value;
                OnPropertyChanged("ClOrdId");
            }
        }
        public string OrgClOrdId
        {
            get { return _orgClOrdId; }
            set
            {
                if (string.Equals(_orgClOrdId, value))
                    return;

                _orgClOrdId = value;
                OnPropertyChanged("OrgClOrdId");
            }
        }
        /// <summary>
        /// Sent on every request as AcctId. For client accounts it is also used with the leg's
        /// exchange to find the dealer code.
        /// </summary>
        public string AccountId
        {
            get { return _accountId; }
            set
            {
                if (string.Equals(_accountId, value))
                    return;

                _accountId = value;
                OnPropertyChanged("AccountId");
            }
        }
        public ObservableCollection<string> OrderTypes
        {
            get { return _orderTypes; }
            set
            {
                if (object.Equals(_orderTypes, value))
                    return;

                _orderTypes = value;
                OnPropertyChanged("OrderTypes");
            }
        }

        /// <summary>
        /// Drives most validator branches: a limit order must have a price, a market order may
        /// carry a tick-checked price, and the two LTP types skip ValidatePrice. Each exchange
        /// setter overwrites it with the first order type in the list.
        /// </summary>
        public string SelectedOrderType
        {
            get { return _selectedOrderType; }
            set
            {
                if (string.Equals(_selectedOrderType, value))
                    return;

                _selectedOrderType = value;
                OnPropertyChanged("SelectedOrderType");
            }
        }

        public Brush OE_Color
        {
            get { return _OE_Color; }
            set
            {
                if (object.Equals(_OE_Color, value))
                    return;

                _OE_Color = value;
                OnPropertyChanged("OE_Color");
            }
        }

        public bool IsBuy
        {
            get { return _IsBuy; }
            set
            {
                if (_IsBuy == value)
                    return;

                _IsBuy = value;
                OnPropertyChanged("IsBuy");
            }
        }

        /// <summary>
        /// Compared with the text "BUY" when building requests, and with ON_BUY and ON_SELL in the
        /// validators.
        /// </summary>
        public string TransType
        {
            get { return _transType; }
            set
            {
                if (string.Equals(_transType, value))
                    return;

                _transType = value;
                OnPropertyChanged("TransType");
            }
        }

        /// <summary>
        /// Read again from userData on every access. SetUiProperties searches it for the buy or
        /// sell entry.
        /// </summary>
        public List<string> TransTypes { get { return NorenStores.userData.GetTransTypes(string.Empty); } }
        public long AvailableQty
        {
            get { return _availableQty; }
            set
            {
                if (_availableQty == value)
                    return;
                _availableQty = value;
                OnPropertyChanged("AvailableQty");
            }
        }
        /// <summary>
        /// Reset to 0 and then set to the line's open quantity by SetOeWinFromLinebookItem.
        /// </summary>
        public long BluQty
        {
            get { return _bluQty; }
            set
            {
                if (_bluQty == value)
                    return;
                _bluQty = value;
                OnPropertyChanged("BluQty");
            }
        }
        /// <summary>
        /// Holds NSE and BSE, as added in the constructor.
        /// </summary>
        public List<string> EnabledExch
        {
            get { return _enabledExch; }
            set
            {
                if (object.Equals(_enabledExch, value))
                    return;

                _enabledExch = value;
                OnPropertyChanged("EnabledExch");
            }
        }
        /// <summary>
        /// Null is ignored, so the exchange can be set to empty but never to null. On a change, the
        /// setter stores and announces the value, reloads the regular order types, selects the
        /// first one, and reloads ExchPcodeList with the dealers for the new exchange. Any
        /// exception from these lookups is caught and dropped, and the new value stays stored.
        /// </summary>
        public string ExchangeNse
        {
            get { return _exchangeNse; }
            set
            {
                if (string.Equals(_exchangeNse, value)) return;
                if (value == null) return;
                try
                {
                    _exchangeNse = value;
                    OnPropertyChanged("ExchangeNse");
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, _exchangeNse, string.Empty));
                    OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, ExchangeBse, string.Empty));
                    if (OrderTypes.Count > 0 && OrderTypes.Count > 0)
                    {
                        SelectedOrderType = OrderTypes[0];
                    }
                    ExchPcodeList = NorenStores.entityStore.GetDealers(_exchangeNse);

                }
                catch
                {
                }
            }
        }
        public string WindowTitle
        {
            get { return _WindowTitle; }
            set
            {
                if (string.Equals(_WindowTitle, value))
                    return;

                _WindowTitle = value;
                OnPropertyChanged("WindowTitle");
            }
        }
        /// <summary>
        /// Null is ignored, as in ExchangeNse. Order types are loaded for BSE only when OrderTypes
        /// is empty, so a list that is already loaded is kept. Either way SelectedOrderType is
        /// reset to the first entry, so an order type chosen before this setter runs is replaced.
        /// Exceptions are dropped the same way.
        /// </summary>
        public string ExchangeBse
        {
            get { return _exchangeBse; }
            set
            {
                if (string.Equals(_exchangeBse, value)) return;
                if (value == null) return;
                try
                {

                    _exchangeBse = value;
                    OnPropertyChanged("ExchangeBse");
                    if (OrderTypes.Count == 0)
                    {
                        OrderTypes = new ObservableCollection<string>(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, _exchangeBse, string.Empty));
                    }
                    if (OrderTypes.Count > 0)
                    {
                        SelectedOrderType = OrderTypes[0];
                    }
                }
                catch
                {
                }
            }
        }
       
        #endregion
    }
}
