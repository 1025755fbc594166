/*
 * Drives a dialog that applies one new limit price, soft limit price, or both, to a batch of blu
 * book rows or line book rows, and sends one modify request per row. Callers pick the mode with
 * setIsModifyBluBook and then fill the active list through the *BluValidated methods. The submit
 * command validates every row and marks rows that break a price bound, then builds a
 * BasketOrderParams for each unmarked row and hands it to BluOrdBroker. The shared state is Price,
 * SoftLimitPrice, IsBluModify and the submit button's caption, which records whether the rows were
 * validated against the current prices. SetWIndow must run before submit, closeform,
 * setIsModifyBluBook, resetModifyPriceFields, setCurrwntScrip or either validator, since they use
 * _window without a null check.
 */
using MilaBex;
using NorenBluApi;
using SyreVex;
using System.Windows.Input;
using System.Windows;
using System.Collections.ObjectModel;
using System;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Every setter below returns early when the new value equals the old one, so OnPropertyChanged
    /// fires only on a real change.
    /// </summary>
    public sealed class BluMultiModifyPriceViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Rows shown in line book mode; submit, the reset command and the line book validator use
        /// this list only while IsBluModify is false.
        /// </summary>
        private ObservableCollection<LineBookItem> _lineItemsList;
        /// <summary>
        /// Rows shown in blu book mode, used while IsBluModify is true.
        /// </summary>
        private ObservableCollection<BluBookItem> _bluItemsList;

        private LineBookItem _selectedItem;
        private BluBookItem _selectedBluItem;
        private RelayCommand _cmdSubmit;
        private RelayCommand _cmdResetModifyPrice;
        /// <summary>
        /// The dialog itself; submit, the validators and closeform read its button and price boxes
        /// directly.
        /// </summary>
        public BluMultiModifyPrice _window;
        /// <summary>
        /// Limit price text in rupees as typed; when empty, each request sends the row's own
        /// PriceTofill back instead.
        /// </summary>
        private string _price;
        /// <summary>
        /// Soft limit text; when empty, each request carries long.MinValue as SoftPrice.
        /// </summary>
        private string _softLimitPrice;
        /// <summary>
        /// Chooses which list, validator overload and send path submit uses.
        /// </summary>
        private bool _isBluModify;
        private MarketWatchItem _currentScrip;
        /// <summary>
        /// Set by submit when any row ends its validation pass with ShowError true.
        /// </summary>
        private bool _isErrorPresent;
        private string _windowTitle = "Modify BluBook";


        /// <summary>
        /// Builds empty lists and wires the commands; _window stays null here, so only the Price
        /// and SoftLimitPrice setters are usable before SetWIndow runs.
        /// </summary>
        public BluMultiModifyPriceViewModel()
        {

            LineItemsList = new ObservableCollection<LineBookItem>();
            // cmdSubmit runs submit and cmdResetModifyPrice runs resetModifyPriceFields.
            cmdSubmit = new RelayCommand(submit);

            BluItemsList = new ObservableCollection<BluBookItem>();
            cmdResetModifyPrice = new RelayCommand(resetModifyPriceFields);
        }

        public ObservableCollection<LineBookItem> LineItemsList
        {
            get { return _lineItemsList; }
            set
            {
                if (object.Equals(_lineItemsList, value))
                    return;
                _lineItemsList = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<BluBookItem> BluItemsList
        {
            get { return _bluItemsList; }
            set
            {
                if (object.Equals(_bluItemsList, value))
                    return;
                _bluItemsList = value;
                OnPropertyChanged();
            }
        }

        public LineBookItem SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (object.Equals(_selectedItem, value))
                    return;
                _selectedItem = value;
                OnPropertyChanged();
            }
        }

        public BluBookItem SelectedBluItem
        {
            get { return _selectedBluItem; }
            set
            {
                if (object.Equals(_selectedBluItem, value))
                    return;
                _selectedBluItem = value;
                OnPropertyChanged();
            }
        }

        public RelayCommand cmdSubmit
        {
            get { return _cmdSubmit; }
            set
            {
                if (object.Equals(_cmdSubmit, value))
                    return;
                _cmdSubmit = value;
                OnPropertyChanged();
            }
        }

        public RelayCommand cmdResetModifyPrice
        {
            get { return _cmdResetModifyPrice; }
            set
            {
                if (Equals(_cmdResetModifyPrice, value))
                    return;
                _cmdResetModifyPrice = value;
                OnPropertyChanged();
            }
        }

        public string Price
        {
            get { return _price; }
            set
            {
                // Ordinal comparison, so "100" followed by "100.00" counts as a change and still
                // resets the button.
                if (String.Equals(_price, value, StringComparison.Ordinal))
                    return;
                _price = value;
                OnPropertyChanged();
                // Rows were validated against the old prices, so the next press validates again.
                if (_window != null)
                {
                    _window.btnSubmit.Content = "Validate";
                    _window.btnSubmit.ToolTip = string.Empty;
                }
            }
        }

        public string SoftLimitPrice
        {
            get { return _softLimitPrice; }
            set
            {
                if (String.Equals(_softLimitPrice, value, StringComparison.Ordinal))
                    return;
                _softLimitPrice = value;
                OnPropertyChanged();
                // Rows were validated against the old prices, so the next press validates again.
                if (_window != null)
                {
                    _window.btnSubmit.Content = "Validate";
                    _window.btnSubmit.ToolTip = string.Empty;
                }
            }
        }

        public bool IsBluModify
        {
            get { return _isBluModify; }
            set
            {
                if (_isBluModify == value)
                    return;
                _isBluModify = value;
                OnPropertyChanged();
            }
        }

        public MarketWatchItem CurrentScrip
        {
            get { return _currentScrip; }
            set
            {
                if (object.Equals(_currentScrip, value))
                    return;
                _currentScrip = value;
                OnPropertyChanged();
            }
        }

        public bool IsErrorPresent
        {
            get { return _isErrorPresent; }
            set
            {
                if (_isErrorPresent == value)
                    return;
                _isErrorPresent = value;
                OnPropertyChanged();
            }
        }

        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                if (String.Equals(_windowTitle, value, StringComparison.Ordinal))
                    return;
                _windowTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Stores the dialog; this must come before setIsModifyBluBook, setCurrwntScrip, submit or
        /// the reset command, all of which touch _window without a check.
        /// </summary>
        public void SetWIndow(BluMultiModifyPrice win)
        {
            _window = win;
        }

        /// <summary>
        /// Command handler for the submit button. A press with caption "Validate" runs
        /// isItemvalidated on each row of the active list. If no row ends up marked, every row is
        /// sent and closeform runs. If some rows are marked, the caption changes and the press ends
        /// without sending anything.
        /// </summary>
        public void submit()
        {
            // Reset on each press so that only this pass decides the outcome; the rows' own
            // ShowError flags are not cleared here.
            IsErrorPresent = false;

            // The button caption is the dialog's state. "Validate" checks every row first; any
            // other caption (set to "Modify" below, back to "Validate" when a price is edited)
            // skips checking and sends only the rows without an error mark.
            if ((string)_window.btnSubmit.Content == "Validate")
            {
                if (IsBluModify)
                {
                    // An empty list does nothing on either press: nothing is validated, sent or
                    // closed.
                    if (BluItemsList.Count > 0)
                    {
                        foreach (var item in BluItemsList)
                        {
                            // A false result means validation stopped on a message box or a failed
                            // ValidatePrice, for example because both price fields are empty. The
                            // whole press is dropped and the caption stays "Validate" so the user
                            // can correct the fields and press again.
                            if (!isItemvalidated(item))
                            {
                                _window.btnSubmit.Content = "Validate";
                                _window.btnSubmit.ToolTip = string.Empty;
                                return;
                            }

                            // A true result can still carry a mark set by the validator; the loop
                            // keeps going so every row shows its mark before anything is sent.
                            if (item.ShowError)
                                IsErrorPresent = true;
                        }

                        // Example: of three rows, one BUY row whose soft limit 101 exceeds the
                        // limit 100 gets marked. Nothing is sent yet, and a second press with
                        // unchanged prices sends the other two rows.
                        if (IsErrorPresent)
                        {
                            _window.btnSubmit.Content = "Modify";
                            _window.btnSubmit.ToolTip = "Fix errors and Modify";
                            return;
                        }

                        // At this point no row carries a mark and none is null, so every row is
                        // sent, one request per row, in list order.
                        foreach (var item in BluItemsList)
                        {
                            if (item != null && !item.ShowError)
                            {
                                modifyBluBookItem(item);
                            }
                        }

                        // closeform either closes the dialog or keeps it open with the blu book
                        // refreshed.
                        closeform();
                        return;
                    }
                }
                else
                {
                    // Same two-stage flow for line book rows, using the LineBookItem overload of
                    // isItemvalidated, which also bounds each row by its parent.
                    if (LineItemsList.Count > 0)
                    {
                        foreach (var item in LineItemsList)
                        {
                            if (!isItemvalidated(item))
                            {
                                _window.btnSubmit.Content = "Validate";
                                _window.btnSubmit.ToolTip = string.Empty;
                                return;
                            }

                            if (item.ShowError)
                                IsErrorPresent = true;
                        }

                        if (IsErrorPresent)
                        {
                            _window.btnSubmit.Content = "Modify";
                            _window.btnSubmit.ToolTip = "Fix errors and Modify";
                            return;
                        }

                        foreach (var item in LineItemsList)
                        {
                            if (item != null && !item.ShowError)
                            {
                                // modifyLineBookItem picks a line or a sub-line request depending
                                // on whether SubLineOrdId is set.
                                modifyLineBookItem(item);
                            }
                        }
                        closeform();
                        return;
                    }
                }
            }
            else
            {
                // This is the second press after errors were marked, with the prices unchanged.
                // Marked rows are skipped without being checked again.
                if (IsBluModify)
                {
                    if (BluItemsList.Count > 0)
                    {
                        foreach (var item in BluItemsList)
                        {

                            // This path never calls isItemvalidated, so null rows are filtered
                            // here instead.
                            if (item != null && !item.ShowError)
                            {
                                modifyBluBookItem(item);
                            }

                        }
                        closeform();
                        return;
                    }
                }
                else
                {
                    if (LineItemsList.Count > 0)
                    {
                        foreach (var item in LineItemsList)
                        {

                            if (item != null && !item.ShowError)
                            {
                                modifyLineBookItem(item);
                            }

                        }
                        closeform();
                    }
                }
            }
        }

        /// <summary>
        /// Finishes a send. When UFT_Helper.IsCloseOnOrderPlace returns true, both price boxes are
        /// cleared and the dialog closes. Otherwise the dialog stays open, the user blu book is
        /// refreshed through bluStore.UpdateUserBluBook, and setFocus is queued through
        /// RunOnStaThreadWhenReady with the argument 150.
        /// </summary>
        public void closeform()
        {

            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                _window.txtPrice.Text = string.Empty;
                _window.softLimitPrice.Text = string.Empty;
                _window.Close();
            }
            else
            {
                NorenStores.bluStore.UpdateUserBluBook();
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, new Action(setFocus));
            }
        }

        /// <summary>
        /// Switches the dialog between blu book and line book mode and starts it empty: both lists,
        /// both prices and the caption are reset, and the title follows the mode. Rows must be
        /// added after this call, since it clears both lists.
        /// </summary>
        public void setIsModifyBluBook(bool isBluModify)
        {
            IsBluModify = isBluModify;
            LineItemsList.Clear();
            BluItemsList.Clear();
            // The Price and SoftLimitPrice setters reset the caption only when the value changes;
            // the explicit reset below covers fields that were already empty.
            Price = string.Empty;
            SoftLimitPrice = string.Empty;
            _window.btnSubmit.Content = "Validate";
            _window.btnSubmit.ToolTip = string.Empty;

            if (isBluModify)
                WindowTitle = "Modify BluBook";
            else
                WindowTitle = "Modify LineBook";
        }

        /// <summary>
        /// Handler of the reset command. It blanks both prices, puts the caption back to
        /// "Validate", and clears the mark and message on every row of the active list so the next
        /// press checks everything again. Rows in the inactive list keep their marks.
        /// </summary>
        public void resetModifyPriceFields()
        {

            Price = string.Empty;
            SoftLimitPrice = string.Empty;
            _window.btnSubmit.Content = "Validate";
            _window.btnSubmit.ToolTip = string.Empty;

            if (IsBluModify)
            {
                foreach (var item in BluItemsList)
                {
                    item.ShowError = false;
                    item.ValidError = string.Empty;
                }
            }
            else
            {
                foreach (var item in LineItemsList)
                {
                    item.ShowError = false;
                    item.ValidError = string.Empty;
                }
            }
        }

        /// <summary>
        /// Sends one modify-basket request for a blu book row; a row without ScripInfo is skipped
        /// with no message. Most fields come from the row. The logged-in user fills both
        /// BasketInitiatorUserId and UserId, and the order source is "N".
        /// </summary>
        public void modifyBluBookItem(BluBookItem item)
        {

            if (item.ScripInfo != null)
            {
                BasketOrderParams orderParam = new BasketOrderParams();
                DataValidator.SetTimeStamp(orderParam);

                // For exchange segment "CDSFO" the symbol is the scrip's UniqueKey and Segment is
                // "F"; every other segment sends Trading_Symbol and leaves Segment unset here.
                if (item.ExchSeg == "CDSFO")
                {
                    orderParam.TradingSymbol = item.ScripInfo.ScripInfo.UniqueKey;
                    orderParam.Segment = "F";
                }
                else
                {
                    orderParam.TradingSymbol = item.ScripInfo.Trading_Symbol;
                }

                orderParam.ExchSeg = item.ExchSeg;
                // Any TransType other than "BUY", including null, is sent as "S".
                orderParam.TransType = item.TransType == "BUY" ? "B" : "S";
                orderParam.PriceType = item.PriceType.ToString();
                orderParam.OrdSrc = "N";
                // ulong.Parse throws on a null, empty or non-numeric BasketOrdId, and the
                // exception leaves submit before later rows are sent; the line book methods use
                // UFT_Convertor.GetULongValue instead.
                orderParam.BasketOrderId = ulong.Parse(item.BasketOrdId);
                orderParam.QtyToFill = UFT_Convertor.GetActualQty(item.Qtytofill, item.ScripInfo.ScripInfo);
                orderParam.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
                orderParam.AcctId = item.AccId;
                orderParam.UserId = NorenStores.userData.LoggedInUser;
                orderParam.BasketOwnerUserId = item.BktOwnUserId.ToString();
                orderParam.OrdRemarks = item.OrdRemarks;
                orderParam.ClOrdId = item.ClOrdId;
                orderParam.OrgClOrdId = item.OrgClOrdId;
                orderParam.OrdDuration = item.OrderDur.ToString();

                // A new limit price turns stop and extended market types into their limit forms:
                // SL-MKT is sent as SL-LIMIT and EXT-MKT as EXT-AFTER, while other types keep
                // their own. Without a new price, the row's current PriceTofill is converted and
                // sent back unchanged.
                if (!string.IsNullOrEmpty(Price))
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, item.ScripInfo.ScripInfo);

                    if (item.PriceType == "SL-MKT")
                    {
                        orderParam.PriceType = "SL-LIMIT";
                    }
                    else if (item.PriceType == "EXT-MKT")
                    {
                        orderParam.PriceType = "EXT-AFTER";
                    }
                }
                else
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceTofill, item.ScripInfo.ScripInfo);
                }

                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    orderParam.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(SoftLimitPrice, item.ScripInfo.ScripInfo);
                }
                else
                {
                    // No soft limit entered: SoftPrice carries long.MinValue, not the row's
                    // current soft limit.
                    orderParam.SoftPrice = long.MinValue;
                }

                // Replies go to NorenBlu_Handler.OnModifyBasketReply; the "Blu-Update" string is
                // passed through as given.
                BluOrdBroker.BluModifyBasket(new OnResponse(NorenStores.NorenBlu_Handler.OnModifyBasketReply), orderParam, "Blu-Update");
                // Records the basket under "Blu=" plus its id, for example "Blu=42" for
                // BasketOrdId "42".
                NorenStores.bluStore.SetQtyPriceForNextOrder("Blu=" + item.BasketOrdId, true, false);

            }
        }

        /// <summary>
        /// A null or empty SubLineOrdId marks the row as a line and sends it to
        /// modifyOrderLineBookItem; any other value makes it a sub-line for modifySubLineBookItem.
        /// </summary>
        public void modifyLineBookItem(LineBookItem item)
        {

            if (string.IsNullOrEmpty(item.SubLineOrdId))
            {
                modifyOrderLineBookItem(item);
            }
            else
            {
                modifySubLineBookItem(item);
            }
        }

        /// <summary>
        /// Sends a modify-line request for a line row, keyed by BasketOrderId and LineOrderId, with
        /// the line owner and ExecutionMode "S". Unlike modifyBluBookItem, it sets no TransType,
        /// ExchSeg or symbol.
        /// </summary>
        public void modifyOrderLineBookItem(LineBookItem item)
        {

            if (item.ScripInfo != null)
            {

                BasketOrderParams orderParam = new BasketOrderParams();
                DataValidator.SetTimeStamp(orderParam);

                orderParam.OrdSrc = "N";
                orderParam.PriceType = item.PriceType;
                orderParam.QtyToFill = UFT_Convertor.GetActualQty(item.Qtytofill, item.ScripInfo.ScripInfo);

                // The same SL-MKT to SL-LIMIT and EXT-MKT to EXT-AFTER switch as in
                // modifyBluBookItem applies when a new limit price is entered.
                if (!string.IsNullOrEmpty(Price))
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, item.ScripInfo.ScripInfo);

                    if (item.PriceType == "SL-MKT")
                    {
                        orderParam.PriceType = "SL-LIMIT";
                    }
                    else if (item.PriceType == "EXT-MKT")
                    {
                        orderParam.PriceType = "EXT-AFTER";
                    }
                }
                else
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceTofill, item.ScripInfo.ScripInfo);
                }

                orderParam.AcctId = item.AccId;
                orderParam.UserId = NorenStores.userData.LoggedInUser;
                orderParam.BasketOrderId = UFT_Convertor.GetULongValue(item.BasketOrdId);
                orderParam.LineOwnerUserId = item.LineOwnUserId;
                orderParam.LineOrderId = UFT_Convertor.GetULongValue(item.LineOrdId);
                orderParam.ExecutionMode = "S";

                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    orderParam.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(SoftLimitPrice, item.ScripInfo.ScripInfo);
                }
                else
                {
                    orderParam.SoftPrice = long.MinValue;
                }

                BluOrdBroker.BluModifyLine(new OnResponse(NorenStores.NorenBlu_Handler.OnModifyLineReply), orderParam);
                // The store key joins both ids: BasketOrderId 12 and LineOrderId 3 give
                // "ORD=12FNO=3".
                NorenStores.bluStore.SetQtyPriceForNextOrder("ORD=" + orderParam.BasketOrderId.ToString() + "FNO=" + orderParam.LineOrderId.ToString(), false, false);
            }
        }

        /// <summary>
        /// Sends a modify-sub-line request carrying the basket, line and sub-line ids plus the
        /// sub-line owner; replies go to OnSubLineActionReply.
        /// </summary>
        public void modifySubLineBookItem(LineBookItem item)
        {

            if (item.ScripInfo != null)
            {

                BasketOrderParams orderParam = new BasketOrderParams();
                DataValidator.SetTimeStamp(orderParam);

                orderParam.OrdSrc = "N";
                orderParam.QtyToFill = UFT_Convertor.GetActualQty(item.Qtytofill, item.ScripInfo.ScripInfo);
                orderParam.PriceType = item.PriceType;
                if (!string.IsNullOrEmpty(Price))
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, item.ScripInfo.ScripInfo);
                    if (item.PriceType == "SL-MKT")
                    {
                        orderParam.PriceType = "SL-LIMIT";
                    }
                    else if (item.PriceType == "EXT-MKT")
                    {
                        orderParam.PriceType = "EXT-AFTER";
                    }
                }
                else
                {
                    orderParam.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceTofill, item.ScripInfo.ScripInfo);
                }

                orderParam.AcctId = item.AccId;
                orderParam.UserId = NorenStores.userData.LoggedInUser;
                orderParam.BasketOrderId = UFT_Convertor.GetULongValue(item.BasketOrdId);
                orderParam.ExecutionMode = "S";
                orderParam.LineOrderId = UFT_Convertor.GetULongValue(item.LineOrdId);
                orderParam.SubLineOwnerUserId = item.SubLineOwnUserId;
                orderParam.SubLineOrderId = UFT_Convertor.GetULongValue(item.SubLineOrdId);

                if (!string.IsNullOrEmpty(SoftLimitPrice))
                {
                    orderParam.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(SoftLimitPrice, item.ScripInfo.ScripInfo);
                }
                else
                {
                    orderParam.SoftPrice = long.MinValue;
                }

                BluOrdBroker.BluModifySubLine(new OnResponse(NorenStores.NorenBlu_Handler.OnSubLineActionReply), orderParam);
                NorenStores.bluStore.SetQtyPriceForNextOrder("ORD=" + orderParam.BasketOrderId.ToString() + "FNO=" + orderParam.LineOrderId.ToString() + "FNO=" + orderParam.SubLineOrderId.ToString(), false, false);
            }
        }

        /// <summary>
        /// Validates one blu book row against the entered prices. It returns false, after a message
        /// box or a failed DataValidator.ValidatePrice, when the press must stop. It returns true
        /// when the row may continue, and a row that breaks the soft-versus-limit rule still
        /// returns true but with ShowError and ValidError set. A row that passes keeps whatever
        /// mark it already had.
        /// </summary>
        public bool isItemvalidated(BluBookItem item)
        {

            // A null row fails with no message.
            if (item == null)
                return false;
            if (item.ScripInfo == null)
            {
                UFT_Helper.ShowMessageBox(_window, "Error", "Selected Item does not have scrip", NorenConstants.IconType.Error);
                return false;
            }

            bool isFlag = false;

            if (string.IsNullOrEmpty(Price) && string.IsNullOrEmpty(SoftLimitPrice))
            {
                UFT_Helper.ShowMessageBox(_window, "Error", "Please enter either of limit or soft limit price to modify", NorenConstants.IconType.Error);
                return false;
            }

            if (!string.IsNullOrEmpty(Price))
            {
                // Price checks come in two forms: one against the scrip's inner ScripInfo with the
                // window as owner, only for SL-LIMIT rows, and one against the price box text with
                // the outer ScripInfo.
                if (item.PriceType == "SL-LIMIT")
                {
                    if (!DataValidator.ValidatePrice(Price.ToString(), item?.ScripInfo?.ScripInfo, _window.txtPrice, _window, "Price"))
                    {
                        return false;
                    }
                }

                // isFlag is true for every type except SL-MKT, EXT-AFTER and MARKET, and the next
                // test adds EXT-AFTER back. So the box check runs for every type except SL-MKT and
                // MARKET, and an SL-LIMIT row gets both checks.
                if (item.PriceType != "SL-MKT" && item.PriceType != "EXT-AFTER" && item.PriceType != "MARKET")
                {
                    isFlag = true;
                }


                if (isFlag || item.PriceType == "EXT-AFTER")
                {
                    if (!DataValidator.ValidatePrice(_window.txtPrice.Text, item?.ScripInfo, _window.txtPrice, null, "Price"))
                    {
                        return false;
                    }
                }
            }

            if (!string.IsNullOrEmpty(SoftLimitPrice))
            {
                // The first soft-limit check runs for SL-LIMIT rows, and for EXT-AFTER or EXT-MKT
                // rows unless the box reads exactly "0.00"; the second check always runs once a
                // soft limit is entered.
                if (item.PriceType == "SL-LIMIT" || (item.PriceType == "EXT-AFTER" && (_window.softLimitPrice.Text != "0.00")) ||
                    (item.PriceType == "EXT-MKT" && (_window.softLimitPrice.Text != "0.00")))
                {
                    if (!DataValidator.ValidatePrice(SoftLimitPrice, item?.ScripInfo?.ScripInfo, _window.softLimitPrice, _window, "softLimit"))
                    {
                        return false;
                    }
                }

                if (!DataValidator.ValidatePrice(_window.softLimitPrice.Text, item?.ScripInfo, _window.softLimitPrice, null, "softLimit"))
                {
                    return false;
                }
            }

            // With both prices entered, a BUY row needs the soft limit at or below the limit, and
            // a SELL row needs it at or above; equal values pass. Example: BUY with limit 100 and
            // soft 101 is marked, while SELL with the same numbers passes.
            if (!string.IsNullOrEmpty(SoftLimitPrice) && !string.IsNullOrEmpty(Price))
            {
                // Double.Parse uses the current culture and throws on text it cannot parse.
                if (item.TransType == "BUY" && (Double.Parse(SoftLimitPrice) > Double.Parse(Price)))
                {
                    string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be less than Limit Price " + Price;
                    item.ValidError = error;
                    item.ShowError = true;
                    return true;
                }
                else if (item.TransType == "SELL" && (Double.Parse(SoftLimitPrice) < Double.Parse(Price)))
                {
                    string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be greater than Limit Price " + Price;
                    item.ValidError = error;
                    item.ShowError = true;
                    return true;
                }
            }
            else if(!string.IsNullOrEmpty(SoftLimitPrice))
            {
                // With only a soft limit, the row's own PriceTofill is the bound. This applies to
                // any type except SL-MKT, EXT-MKT and MARKET, and to SL-MKT or EXT-MKT rows whose
                // PriceTofill is non-zero; MARKET rows are never compared. Example: an SL-MKT SELL
                // row with PriceTofill 0 and soft 50 passes, but with PriceTofill 60 it is marked.
                if (((item.PriceType != "SL-MKT" && item.PriceType != "EXT-MKT" && item.PriceType != "MARKET") ||
                    ((item.PriceType == "EXT-MKT" && item.PriceTofill != 0) || (item.PriceType == "SL-MKT" && item.PriceTofill != 0)) ) 
                    && (item.TransType == "BUY" && Double.Parse(SoftLimitPrice) > item.PriceTofill))
                {                    
                    string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be less than Limit Price " + Price;
                    item.ValidError = error;
                    item.ShowError = true;
                    return true;
                }
                else if (((item.PriceType != "SL-MKT" && item.PriceType != "EXT-MKT" && item.PriceType != "MARKET") ||
                    ((item.PriceType == "EXT-MKT" && item.PriceTofill != 0) || (item.PriceType == "SL-MKT" && item.PriceTofill != 0)) )
                    && (item.TransType == "SELL" && Double.Parse(SoftLimitPrice) < item.PriceTofill))
                {
                    string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be greater than than Limit Price " + Price;
                    item.ValidError = error;
                    item.ShowError = true;
                    return true;
                }
            }

            // Reached when every applicable check passed.
            return true;
        }

        /// <summary>
        /// Validates one line book row. Besides the soft-versus-limit rule, it bounds the new
        /// prices by the row's parent. For a line, the parent is the blu book row found by
        /// BasketOrdId, or the line's own BluSoftPrice and BluPrice when that lookup returns null.
        /// For a sub-line, it is the parent line found by basket and line id. Return values and
        /// marks work as in the BluBookItem overload.
        /// </summary>
        public bool isItemvalidated(LineBookItem item)
        {

            if (item == null)
                return false;
            if (item.ScripInfo == null)
            {
                UFT_Helper.ShowMessageBox(_window, "Error", "Selected Item does not have scrip", NorenConstants.IconType.Error);
                return false;
            }
            bool isFlag = false;

            // Looked up before the empty-price check, but used only on the line path below.
            BluBookItem bluitem = NorenStores.bluStore.GetBluBkLines(item.BasketOrdId);

            if (string.IsNullOrEmpty(Price) && string.IsNullOrEmpty(SoftLimitPrice))
            {
                UFT_Helper.ShowMessageBox(_window, "Error", "Please enter either of limit or soft limit price to modify", NorenConstants.IconType.Error);
                return false;
            }

            if (!string.IsNullOrEmpty(Price))
            {
                if (item.PriceType == "SL-LIMIT")
                {
                    if (!DataValidator.ValidatePrice(Price.ToString(), item?.ScripInfo?.ScripInfo, _window.txtPrice, _window, "Price"))
                    {
                        return false;
                    }
                }

                if (string.IsNullOrEmpty(item.SubLineOrdId))
                {
                    if (bluitem != null)
                    {
                        // A parent soft limit bounds both new prices: a BUY row is marked if
                        // either exceeds it, and a SELL row if either falls below it. Example:
                        // with parent soft 100, a BUY limit of 101 is marked and a limit of 100
                        // passes.
                        if (!string.IsNullOrEmpty(bluitem.SoftLimitPrice))
                        {
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > UFT_Convertor.GetDoubleValue(bluitem.SoftLimitPrice))
                            {
                                item.ValidError = "Limit Price must be atleast equal to associated Block Soft Limit Price : " + bluitem.SoftLimitPrice;
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < UFT_Convertor.GetDoubleValue(bluitem.SoftLimitPrice))
                            {
                                item.ValidError = "Limit Price must be atmost equal to associated Block Soft Limit Price : " + bluitem.SoftLimitPrice;
                                item.ShowError = true;
                                return true;
                            }

                            if (!string.IsNullOrEmpty(SoftLimitPrice))
                            {
                                if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(bluitem.SoftLimitPrice))
                                {
                                    item.ValidError = "Soft Limit Price must be atleast equal to associated Block Soft Limit Price : " + bluitem.SoftLimitPrice;
                                    item.ShowError = true;
                                    return true;
                                }
                                else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(bluitem.SoftLimitPrice))
                                {
                                    item.ValidError = "Soft Limit Price must be atmost equal to associated Block Soft Limit Price : " + bluitem.SoftLimitPrice;
                                    item.ShowError = true;
                                    return true;
                                }
                            }
                        }
                        else if ((item.PriceType != "SL-MKT" && item.PriceType != "EXT-MKT" && item.PriceType != "MARKET") && 
                            (bluitem.PriceType != "SL-MKT" && bluitem.PriceType != "MARKET" && bluitem.PriceType != "EXT-MKT"))
                        {
                            // Without a parent soft limit, the parent's PriceTofill bounds the new
                            // limit price, but only when neither the row nor the parent is SL-MKT,
                            // EXT-MKT or MARKET.
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > bluitem.PriceTofill)
                            {
                                item.ValidError = "Limit Price must be atleast equal to associated Block Price : " + bluitem.PriceTofill.ToString();
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < bluitem.PriceTofill)
                            {
                                item.ValidError = "Limit Price must be atmost equal to associated Block Price : " + bluitem.PriceTofill.ToString();
                                item.ShowError = true;
                                return true;
                            }
                        }
                    }
                    else
                    {
                        // With no parent row in the store, the bounds come from the line's own
                        // BluSoftPrice and BluPrice. Here the BluPrice check is not an alternative
                        // to the soft check: both run.
                        if (!string.IsNullOrEmpty(item.BluSoftPrice))
                        {
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                            {
                                item.ValidError = "Limit Price must be atleast equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                            {
                                item.ValidError = "Limit Price must be atmost equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                                item.ShowError = true;
                                return true;
                            }

                            if (!string.IsNullOrEmpty(SoftLimitPrice))
                            {
                                if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                                {
                                    item.ValidError = "Soft Limit Price must be atleast equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                                    item.ShowError = true;
                                    return true;
                                }
                                else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                                {
                                    item.ValidError = "Soft Limit Price must be atmost equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                                    item.ShowError = true;
                                    return true;
                                }
                            }
                        }

                        // BluPrice bounds the limit unless the row is SL-MKT, EXT-MKT or MARKET or
                        // BluPrice is 0; EXT-AFTER rows are checked even when BluPrice is 0.
                        if ((item.PriceType != "SL-MKT" && item.PriceType != "EXT-MKT" && item.PriceType != "MARKET" && item.BluPrice != 0) || item.PriceType == "EXT-AFTER")
                        {
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > item.BluPrice)
                            {
                                item.ValidError = "Limit Price must be atleast equal to associated Block Price : " + item.BluPrice.ToString();
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < item.BluPrice)
                            {
                                item.ValidError = "Limit Price must be atmost equal to associated Block Price : " + item.BluPrice.ToString();
                                item.ShowError = true;
                                return true;
                            }
                        }
                    }
                }
                else
                {
                    // A sub-line is bounded by its parent line, fetched with an empty third
                    // argument; when the lookup returns null, there is no parent bound.
                    LineBookItem lineitem = NorenStores.bluStore.GetBluBkLine(item.BasketOrdId, item.LineOrdId, string.Empty);

                    if (lineitem != null)
                    {
                        if (!string.IsNullOrEmpty(lineitem.SoftLimitPrice))
                        {
                            // The parent line's soft limit bounds only the new limit price here,
                            // not the new soft limit.
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > UFT_Convertor.GetDoubleValue(lineitem.SoftLimitPrice))
                            {
                                item.ValidError = "Limit Price must be atleast equal to Scrip Soft Limit Price : " + lineitem.SoftLimitPrice;
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < UFT_Convertor.GetDoubleValue(lineitem.SoftLimitPrice))
                            {
                                item.ValidError = "Limit Price must be atmost equal to Scrip Soft Limit Price : " + lineitem.SoftLimitPrice;
                                item.ShowError = true;
                                return true;
                            }
                        }
                        else if ((lineitem.PriceType != "SL-MKT" && lineitem.PriceType != "EXT-MKT" && lineitem.PriceType != "MARKET") || lineitem.PriceTofill != 0)
                        {
                            // Otherwise the parent line's PriceTofill is the bound, used when the
                            // parent is not SL-MKT, EXT-MKT or MARKET, or when its PriceTofill is
                            // non-zero.
                            if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(Price) > lineitem.PriceTofill)
                            {
                                item.ValidError = "Limit Price must be atleast equal to ScripPrice : " + lineitem.PriceTofill.ToString();
                                item.ShowError = true;
                                return true;
                            }
                            else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(Price) < lineitem.PriceTofill)
                            {
                                item.ValidError = "Limit Price must be atmost equal to ScripPrice : " + lineitem.PriceTofill.ToString();
                                item.ShowError = true;
                                return true;
                            }
                        }
                    }
                }

                // The box check below is skipped only when Price is exactly "0.00" and the row is
                // SL-MKT or MARKET; the comparison is on text, so "0" still triggers it.
                if (item.PriceType != "SL-MKT" && item.PriceType != "EXT-AFTER" && item.PriceType != "MARKET")
                {
                    isFlag = true;
                }

                if (isFlag || item.PriceType == "EXT-AFTER" || Price != "0.00" || item.PriceType == "EXT-MKT")
                {
                    if (!DataValidator.ValidatePrice(_window.txtPrice.Text, item?.ScripInfo, _window.txtPrice, null, "Price"))
                    {
                        return false;
                    }
                }

                // Soft against the new limit applies when a soft limit is entered and the limit is
                // non-zero, or for EXT-AFTER rows, with the same direction rule as the blu book
                // overload.
                if ((!string.IsNullOrEmpty(SoftLimitPrice) && UFT_Convertor.GetDoubleValue(Price) != 0) || (!string.IsNullOrEmpty(SoftLimitPrice) && item.PriceType == "EXT-AFTER"))
                {
                    if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(Price))
                    {
                        string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be less than Limit Price " + Price;
                        item.ValidError = error;
                        item.ShowError = true;
                        return true;
                    }
                    else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(Price))
                    {
                        string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be greater than Limit Price " + Price;
                        item.ValidError = error;
                        item.ShowError = true;
                        return true;
                    }
                }
            }
            else
            {
                // With no new limit, the soft limit is compared with the row's current PriceTofill
                // when that is non-zero or the row is EXT-AFTER, and then with BluSoftPrice when
                // the row has one.
                if ((!string.IsNullOrEmpty(SoftLimitPrice) && item.PriceTofill != 0) || (!string.IsNullOrEmpty(SoftLimitPrice) && item.PriceType == "EXT-AFTER"))
                {
                    if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > item.PriceTofill)
                    {
                        string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be less than Limit Price " + item.PriceTofill.ToString();
                        item.ValidError = error;
                        item.ShowError = true;
                        return true;
                    }
                    else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < item.PriceTofill)
                    {
                        string error = "Soft Limit Price " + _window.softLimitPrice.Text + " should always be greater than Limit Price " + item.PriceTofill.ToString();
                        item.ValidError = error;
                        item.ShowError = true;
                        return true;
                    }
                }

                if (!string.IsNullOrEmpty(item.BluSoftPrice) && !string.IsNullOrEmpty(SoftLimitPrice))
                {

                    if (item.TransType == "BUY" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) > UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                    {
                        item.ValidError = "Soft Limit Price must be atleast equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                        item.ShowError = true;
                        return true;
                    }
                    else if (item.TransType == "SELL" && UFT_Convertor.GetDoubleValue(SoftLimitPrice) < UFT_Convertor.GetDoubleValue(item.BluSoftPrice))
                    {
                        item.ValidError = "Soft Limit Price must be atmost equal to associated Block Soft Limit Price : " + item.BluSoftPrice;
                        item.ShowError = true;
                        return true;
                    }
                }

            }

            // Soft-limit format checks as in the BluBookItem overload; rows marked above have
            // already returned and skip them.
            if (!string.IsNullOrEmpty(SoftLimitPrice))
            {
                if (item.PriceType == "SL-LIMIT" || (item.PriceType == "EXT-AFTER" && (_window.softLimitPrice.Text != "0.00")) ||
                    (item.PriceType == "EXT-MKT" && (_window.softLimitPrice.Text != "0.00")))
                {
                    if (!DataValidator.ValidatePrice(SoftLimitPrice, item?.ScripInfo?.ScripInfo, _window.softLimitPrice, _window, "softLimit"))
                    {
                        return false;
                    }
                }

                if (!DataValidator.ValidatePrice(_window.softLimitPrice.Text, item?.ScripInfo, _window.softLimitPrice, null, "softLimit"))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Appends a line row with its old mark cleared; nothing stops the same row being added
        /// twice, and each copy would be sent.
        /// </summary>
        public void modifyLineBookItemBluValidated(LineBookItem item)
        {
            item.ShowError = false;
            item.ValidError = string.Empty;
            LineItemsList.Add(item);
        }

        /// <summary>
        /// Points both price boxes at the scrip's ScripInfo, or at null when there is no scrip or
        /// it has none. An Exchange other than "NFO" sets isOption false on both boxes. OptionType
        /// "XX" sets it true and wins because it is tested second. An "NFO" scrip with any other
        /// OptionType leaves isOption as it was.
        /// </summary>
        public void setCurrwntScrip(MarketWatchItem scip)
        {
            CurrentScrip = scip;
            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                _window.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                _window.softLimitPrice.SetScripInfo(CurrentScrip.ScripInfo);

                if (scip.Exchange != "NFO")
                {
                    _window.txtPrice.isOption = false;
                    _window.softLimitPrice.isOption = false;
                }

                if (scip.OptionType == "XX")
                {
                    _window.txtPrice.isOption = true;
                    _window.softLimitPrice.isOption = true;
                    return;
                }
            }
            else
            {
                _window.txtPrice.SetScripInfo(null);
                _window.softLimitPrice.SetScripInfo(null);
            }
        }

        /// <summary>
        /// Blu book counterpart of modifyLineBookItemBluValidated: it clears the mark and appends
        /// the row, with no duplicate check.
        /// </summary>
        public void modifyBluBookItemBluValidated(BluBookItem item)
        {
            item.ShowError = false;
            item.ValidError = string.Empty;
            BluItemsList.Add(item);
        }

        /// <summary>
        /// Queued by closeform when the dialog stays open; it moves logical and keyboard focus to
        /// the price box and empties its text for the next price.
        /// </summary>
        private void setFocus()
        {
            FocusManager.SetFocusedElement(_window, _window.txtPrice);
            Keyboard.Focus(_window.txtPrice);
            _window.txtPrice.Text = string.Empty;
        }
    }
}
