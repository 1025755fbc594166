/*
 * Drives the window that re-prices many blu or line book rows at once. The Initialize flag picks
 * which list is in use. Rows are added, then a typed value turns into a new price per row, either
 * as a price or as a percentage of LTP. Blu rows are also checked against circuit and soft-limit
 * rules. Submit sends one modify request per error-free row and then closes or refocuses the
 * window. The submit button's caption doubles as state between a first, checking pass and a later
 * pass that sends without checking again. SetWindow must run before any method that touches
 * o_BluMultiApplyPriceWin.
 */
namespace SyvaDex
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Runtime.CompilerServices;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Threading;

    using DevExpress.Mvvm;
    using DevExpress.Xpf.Editors;

    using MilaBex;
    using NorenBluApi;
    using static MilaBex.NorenConstants;
    using OmsProtos;
    using SyvaDex.UFT_Stores;
    using static SyvaDex.UFT_Helper;

    internal sealed partial class BluMultiApplyPriceViewModel : BaseWinViewModel
    {
        private ObservableCollection<LineBookItem>? _lineItemsList;
        private ObservableCollection<BluBookItem>? _bluItemsList;
        private LineBookItem _selectItem;
        private BluBookItem _selectBluItem;
        private RelayCommand _cmdSubmit;
        private RelayCommand _cmdResetModifyPrice;
        private RelayCommand _cmdApplyPrice;

        /// <summary>
        /// Fills EnabledPriceTypes in the constructor. The "MKT" and "SL-MKT" entries make
        /// Calculate_Modify_Price return a price of 0.
        /// </summary>
        public string[] priceType = new string[] { UFTConstants.ablo, UFTConstants.ablk, "SL-LMT", "SL-MKT", "MKT" };
        public BluMultiApplyPriceWin? o_BluMultiApplyPriceWin;
        public ObservableCollection<LineBookItem> LineItemsList { get { return _lineItemsList; } set { if (object.Equals(_lineItemsList, value)) return; _lineItemsList = value; OnPropertyChanged(); } }
        /// <summary>
        /// Input mask for the value box. UpdatePriceLabel swaps it, with label, depending on
        /// whether the value is a price or a percentage.
        /// </summary>
        private string _Mask = UFTConstants.abiy;
        public string Mask
        {
            get { return _Mask; }
            set
            {
                if (string.Equals(_Mask, value, StringComparison.Ordinal)) return;
                _Mask = value;
                OnPropertyChanged();
            }
        }

        private string _label = UFTConstants.abhx;
        public string label
        {
            get { return _label; }
            set
            {
                if (string.Equals(_label, value, StringComparison.Ordinal)) return;
                _label = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<BluBookItem> BluItemsList { get { return _bluItemsList; } set { if (object.Equals(_bluItemsList, value)) return; _bluItemsList = value; OnPropertyChanged(); } }

        public LineBookItem SelectedItem { get { return _selectItem; } set { if (object.Equals(_selectItem, value)) return; _selectItem = value; OnPropertyChanged(); } }
        public BluBookItem SelectedBluItem { get { return _selectBluItem; } set { if (object.Equals(_selectBluItem, value)) return; _selectBluItem = value; OnPropertyChanged(); } }
        public RelayCommand cmdSubmit { get { return _cmdSubmit; } set { if (object.Equals(_cmdSubmit, value)) return; _cmdSubmit = value; OnPropertyChanged(); } }
        public RelayCommand cmdResetModifyPrice { get { return _cmdResetModifyPrice; } set { if (object.Equals(_cmdResetModifyPrice, value)) return; _cmdResetModifyPrice = value; OnPropertyChanged(); } }
        public RelayCommand cmdApplyPrice { get { return _cmdApplyPrice; } set { if (object.Equals(_cmdApplyPrice, value)) return; _cmdApplyPrice = value; OnPropertyChanged(); } }

        /// <summary>
        /// Chosen by Initialize. True works on BluItemsList and sends basket modifies; false works
        /// on LineItemsList and sends line or sub-line modifies.
        /// </summary>
        private bool _isBluModify = false;
        public bool IsBluModify { get { return _isBluModify; } set { if (_isBluModify == value) return; _isBluModify = value; OnPropertyChanged(); } }

        /// <summary> SelectedPriceType
        /// </summary>    
        private string _selectedPriceType;
        public string SelectedPriceType { get { return _selectedPriceType; } set { if (string.Equals(_selectedPriceType, value, StringComparison.Ordinal)) return; _selectedPriceType = value; OnPropertyChanged(); } }

        private List<string> _enabledPriceTypes;
        public List<string> EnabledPriceTypes { get { return _enabledPriceTypes; } set { if (object.Equals(_enabledPriceTypes, value)) return; _enabledPriceTypes = value; OnPropertyChanged(); } }

        private double _percentage;
        public double Percentage { get { return _percentage; } set { if (_percentage == value) return; _percentage = value; OnPropertyChanged(); } }

        /// <summary>
        /// Reset at the start of each Submit and set when any row in the active list has ShowError.
        /// </summary>
        private bool _isErrorPresent = false;
        public bool IsErrorPresent { get { return _isErrorPresent; } set { if (_isErrorPresent == value) return; _isErrorPresent = value; OnPropertyChanged(); } }

        private bool _isDPRErrorPresent = false;
        public bool IsDPRErrorPresent { get { return _isDPRErrorPresent; } set { if (_isDPRErrorPresent == value) return; _isDPRErrorPresent = value; OnPropertyChanged(); } }

        /// <summary>
        /// Turned on only after onPercentage passes through ChangeView. Initialize and
        /// ResetModifyPrice turn it off again.
        /// </summary>
        private bool _isSubmitEnabled = false;
        public bool IsSubmitEnabled { get { return _isSubmitEnabled; } set { if (_isSubmitEnabled == value) return; _isSubmitEnabled = value; OnPropertyChanged(); } }

        /// <summary>
        /// The commands call private handlers that only forward to Submit, ResetModifyPrice and
        /// ChangeView.
        /// </summary>
        public BluMultiApplyPriceViewModel()
        {
            LineItemsList = new ObservableCollection<LineBookItem>();
            cmdSubmit = new RelayCommand(Submit_Button_OnClick);
            BluItemsList = new ObservableCollection<BluBookItem>();
            cmdResetModifyPrice = new RelayCommand(Reset_Button_OnClick);
            EnabledPriceTypes = new List<string>();
            EnabledPriceTypes.AddRange(priceType);
            cmdApplyPrice = new RelayCommand(ApplyPrice_Button_OnClick);
        }

        public void SetWindow(BluMultiApplyPriceWin sOw)
        {
            o_BluMultiApplyPriceWin = sOw;
        }

        /// <summary>
        /// Clears both lists and returns the submit button to its first-pass caption. It reads
        /// o_BluMultiApplyPriceWin, so SetWindow must come first.
        /// </summary>
        public void Initialize(bool bluModify)
        {
            IsBluModify = bluModify;
            LineItemsList.Clear();
            BluItemsList.Clear();
            o_BluMultiApplyPriceWin.btnSubmit.Content = UFTConstants.abfl;
            o_BluMultiApplyPriceWin.btnSubmit.ToolTip = string.Empty;
            IsSubmitEnabled = false;
        }

        /// <summary>
        /// Builds a new BluBookItem from the book row, so repricing and error flags change only the
        /// new item's fields. ScripInfo is the same object as the book row's. The owner id and
        /// duration are stored as strings, and error state starts cleared.
        /// </summary>
        public void AddBluItem(BluBookItem bluBookItem)
        {
            BluBookItem modifyItem = new BluBookItem();
            modifyItem.ExchSeg = bluBookItem.ExchSeg;
            modifyItem.TradSym = bluBookItem.TradSym;
            modifyItem.TransType = bluBookItem.TransType;
            modifyItem.Qtytofill = bluBookItem.Qtytofill;
            modifyItem.PriceTofill = bluBookItem.PriceTofill;
            modifyItem.SoftLimitPrice = bluBookItem?.SoftLimitPrice;
            modifyItem.PriceType = bluBookItem.PriceType;
            modifyItem.AccId = bluBookItem.AccId;
            modifyItem.BasketOrdId = bluBookItem.BasketOrdId;
            modifyItem.UIBasketOrdId = bluBookItem.UIBasketOrdId;
            modifyItem.ScripInfo = bluBookItem.ScripInfo;
            modifyItem.BktOwnUserId = bluBookItem.BktOwnUserId.ToString();
            modifyItem.OrdRemarks = bluBookItem.OrdRemarks;
            modifyItem.ClOrdId = bluBookItem.ClOrdId;
            modifyItem.OrgClOrdId = bluBookItem.OrgClOrdId;
            modifyItem.OrderDur = bluBookItem.OrderDur.ToString();
            modifyItem.ShowError = false;
            modifyItem.bDprError = false;
            modifyItem.ValidError = string.Empty;
            BluItemsList.Add(modifyItem);
        }

        /// <summary>
        /// Restores the last price type and value from settings, stored as "type|value". For
        /// example, "SL-LMT|2.5" selects SL-LMT with Percentage 2.5. An empty or missing setting
        /// leaves both unchanged.
        /// </summary>
        public void PersistBookFilteringData()
        {
            string data = NorenStores.settingsStore.GetValue(UFTConstants.abem, "");
            if (!string.IsNullOrEmpty(data))
            {
                string[] splitarr = data.Split('|');
                SelectedPriceType = splitarr[0];
                Percentage = UFT_Convertor.GetDoubleValue(splitarr[1]);
            }
        }

        /// <summary>
        /// Apply-price handler. Submit is enabled only when onPercentage accepts the input and has
        /// repriced every row.
        /// </summary>
        public void ChangeView()
        {
            if (onPercentage())
            {
                IsSubmitEnabled = true;
            }
        }

        /// <summary>
        /// If the close-on-order setting is on, the value box is cleared and the window closes.
        /// Otherwise the box is cleared and refocused through RunOnStaThreadWhenReady, so the
        /// window stays ready for the next value.
        /// </summary>
        public void CompleteSubmit()
        {
            if (UFT_Helper.IsCloseOnOrderPlace())
            {
                o_BluMultiApplyPriceWin.txtPercentage.Text = string.Empty;
                o_BluMultiApplyPriceWin.Close();
            }
            else
            {
                NorenStores.entityStore.GetSelectedClientId();
                // Focus is set inside the deferred call rather than at once, after waiting with
                // the delay argument 150.
                UFT_Helper.RunOnStaThreadWhenReady(150, () =>
                {
                    FocusManager.SetFocusedElement(o_BluMultiApplyPriceWin, o_BluMultiApplyPriceWin.txtPercentage);
                    Keyboard.Focus(o_BluMultiApplyPriceWin.txtPercentage);
                    o_BluMultiApplyPriceWin.txtPercentage.Text = string.Empty;
                });
            }
        }

        /// <summary>
        /// Sends the active rows. Rows with ShowError are always skipped, and CompleteSubmit runs
        /// once after the loop. Nothing happens when the active list is empty.
        /// </summary>
        public void Submit()
        {
            IsErrorPresent = false;
            // The first-pass caption abfl means errors are checked first. Any other caption, such
            // as abfn set below, means the user has already seen the errors, so the error-free
            // rows are sent at once.
            if ((string)o_BluMultiApplyPriceWin.btnSubmit.Content == UFTConstants.abfl)
            {
                if (IsBluModify)
                {
                    if (BluItemsList.Count > 0)
                    {
                        foreach (var item in BluItemsList)
                        {
                            if (item.ShowError)
                            {
                                IsErrorPresent = true;
                            }
                        }
                        // For blu rows, a row error brings up a message box. Only a result of 1
                        // goes on to send the error-free rows; any other result returns without
                        // sending.
                        if (IsErrorPresent)
                        {
                            int msgResult = UFT_Helper.ShowMessageBox(null, UFTConstants.abgb, UFTConstants.abhs);
                            if (msgResult != 1)
                                return;
                            else
                            {
                                foreach (var item in BluItemsList)
                                {
                                    if (item != null && !item.ShowError)
                                    {
                                        Modify_Blu_Button_OnClick(item);
                                    }
                                }
                                CompleteSubmit();
                            }
                        }
                        else
                        {
                            foreach (var item in BluItemsList)
                            {
                                if (item != null && !item.ShowError)
                                {
                                    Modify_Blu_Button_OnClick(item);
                                }
                            }
                            CompleteSubmit();
                        }
                    }
                }
                else
                {
                    // Line rows are not repriced with checks. Here onMultiApplyPriceValidation is
                    // applied per row, and a false result resets the button and stops the whole
                    // submit.
                    if (LineItemsList.Count > 0)
                    {
                        foreach (var item in LineItemsList)
                        {
                            if (!onMultiApplyPriceValidation(item))
                            {
                                o_BluMultiApplyPriceWin.btnSubmit.Content = UFTConstants.abfl;
                                o_BluMultiApplyPriceWin.btnSubmit.ToolTip = string.Empty;
                                return;
                            }
                            else
                            {
                                if (item.ShowError)
                            {
                                IsErrorPresent = true;
                            }
                            }
                        }
                        // With any line-row error, nothing is sent. The button switches to abfn
                        // with tooltip abfy, so the next click takes the else branch below and
                        // sends the rows without errors.
                        if (IsErrorPresent)
                        {
                            o_BluMultiApplyPriceWin.btnSubmit.Content = UFTConstants.abfn;
                            o_BluMultiApplyPriceWin.btnSubmit.ToolTip = UFTConstants.abfy;
                        }
                        else
                        {
                            foreach (var item in LineItemsList)
                            {
                                if (item != null && !item.ShowError)
                                {
                                    Modify_Line_Button_OnClick(item);
                                }
                            }
                            CompleteSubmit();
                        }
                    }
                }
            }
            else
            {
                // Second pass: only line rows reach this after the abfn switch. Every error-free
                // row is sent without validating again.
                if (IsBluModify)
                {
                    if (BluItemsList.Count > 0)
                    {
                        foreach (var item in BluItemsList)
                        {
                            if (item != null && !item.ShowError)
                            {
                                Modify_Blu_Button_OnClick(item);
                            }
                        }
                        CompleteSubmit();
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
                                Modify_Line_Button_OnClick(item);
                            }
                        }
                        CompleteSubmit();
                    }
                }
            }
        }

        /// <summary>
        /// A row with no sub-line id is modified as a line; otherwise it is modified as a sub-line.
        /// </summary>
        public void Modify_Line_Button_OnClick(LineBookItem lineBookItem)
        {
            if (string.IsNullOrEmpty(lineBookItem.SubLineOrdId))
            {
                Modify_Line_Order_Process(lineBookItem);
            }
            else
            {
                Modify_SubLine_Order_Process(lineBookItem);
            }
        }

        /// <summary>
        /// Builds a basket modify request from the row and sends it with OnModifyBasketReply as the
        /// reply handler. A row with no ScripInfo is skipped without notice.
        /// </summary>
        public void Modify_Blu_Button_OnClick(BluBookItem bluBookItem)
        {
            if (bluBookItem.ScripInfo != null)

            {
                BasketOrderParams order = new BasketOrderParams();
                DataValidator.SetTimeStamp(order);

                // For exchange segment abkx, the symbol sent is the scrip's UniqueKey with the
                // segment-symbol marker. Other segments send the trading symbol.
                if (bluBookItem.ExchSeg == UFTConstants.abkx)
                {
                    order.TradingSymbol = bluBookItem.ScripInfo.ScripInfo.UniqueKey;
                    order.Segment = NorenConstants.OMS_MSG_SEGMENT_SYMBOL;
                }
                else
                {
                    order.TradingSymbol = bluBookItem.ScripInfo.Trading_Symbol;
                }

                order.ExchSeg = bluBookItem.ExchSeg;
                // Any TransType other than ablu is sent as a sell.
                order.TransType = bluBookItem.TransType == UFTConstants.ablu ? NorenConstants.OMS_MSG_TRANSACTION_TYPE_BUY : NorenConstants.OMS_MSG_TRANSACTION_TYPE_SELL;

                order.PriceType = bluBookItem.PriceType.ToString();
                order.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;
                // ulong.Parse throws on an empty or non-numeric basket id, which stops the rest of
                // the submit loop.
                order.BasketOrderId = ulong.Parse(bluBookItem.BasketOrdId);
                order.QtyToFill = UFT_Convertor.GetActualQty(bluBookItem.Qtytofill, bluBookItem.ScripInfo.ScripInfo);
                order.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
                order.AcctId = bluBookItem.AccId;
                order.UserId = NorenStores.userData.LoggedInUser;
                order.BasketOwnerUserId = bluBookItem.BktOwnUserId.ToString();
                order.OrdRemarks = bluBookItem.OrdRemarks;
                order.ClOrdId = bluBookItem.ClOrdId;
                order.OrgClOrdId = bluBookItem.OrgClOrdId;
                order.OrdDuration = bluBookItem.OrderDur.ToString();
                // Prices are sent in paisa, converted with the scrip's own info, and quantity goes
                // through GetActualQty.
                order.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(bluBookItem.PriceTofill, bluBookItem.ScripInfo.ScripInfo);

                // The stop price types are remapped to their OMS names only when a price is set.
                // With PriceTofill 0, the row's own PriceType string is sent.
                if (bluBookItem.PriceTofill != 0)
                {
                    if (bluBookItem.PriceType == OrderTypes.UFT_SLM)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_MKT;
                    }
                    else if (bluBookItem.PriceType == OrderTypes.UFT_STOP_LMT)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_LMT;
                    }
                }
                // Int64.MinValue is sent when the row has no soft limit price.
                if (!string.IsNullOrEmpty(bluBookItem.SoftLimitPrice))
                {
                    order.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(bluBookItem.SoftLimitPrice, bluBookItem.ScripInfo.ScripInfo);
                }
                else
                {
                    order.SoftPrice = Int64.MinValue;
                }
                BluOrdBroker.BluModifyBasket(NorenStores.NorenBlu_Handler.OnModifyBasketReply, order, "Uft.UI");

                // Records the action with bluStore, keyed by a text made of agao and the basket
                // id. The true flag sets blu rows apart from the line and sub-line paths, which
                // pass false.
                NorenStores.bluStore.SetQtyPriceForNextOrder($"{UFTConstants.agao}{bluBookItem.BasketOrdId}", true);
            }
        }

        /// <summary>
        /// Line modify: same price and stop-type handling as the blu path, but ids go through
        /// GetULongValue and the line owner and line id are added. OnModifyLineReply handles the
        /// reply.
        /// </summary>
        public void Modify_Line_Order_Process(LineBookItem lineBookItem)
        {
            if (lineBookItem.ScripInfo != null)
            {
                BasketOrderParams order = new BasketOrderParams();
                DataValidator.SetTimeStamp(order);

                order.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;
                order.PriceType = lineBookItem.PriceType;
                order.QtyToFill = UFT_Convertor.GetActualQty(lineBookItem.Qtytofill, lineBookItem.ScripInfo.ScripInfo);
                order.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(lineBookItem.PriceTofill, lineBookItem.ScripInfo.ScripInfo);
                if (lineBookItem.PriceTofill != 0)
                {
                    if (lineBookItem.PriceType == OrderTypes.UFT_SLM)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_MKT;
                    }
                    else if (lineBookItem.PriceType == OrderTypes.UFT_STOP_LMT)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_LMT;
                    }
                }
                order.AcctId = lineBookItem.AccId;
                order.UserId = NorenStores.userData.LoggedInUser;
                order.BasketOrderId = UFT_Convertor.GetULongValue(lineBookItem.BasketOrdId);
                order.LineOwnerUserId = lineBookItem.LineOwnUserId;
                order.LineOrderId = UFT_Convertor.GetULongValue(lineBookItem.LineOrdId);
                order.ExecutionMode = "P";
                if (!string.IsNullOrEmpty(lineBookItem.SoftLimitPrice))
                {
                    order.SoftPrice = PriceConvertor.ConvertRupeesToPaisa(lineBookItem.SoftLimitPrice, lineBookItem.ScripInfo.ScripInfo);
                }
                else
                {
                    order.SoftPrice = Int64.MinValue;
                }

                NorenBluApi.BluOrdBroker.BluModifyLine(NorenStores.NorenBlu_Handler.OnModifyLineReply, order);

                // Logs a key made of agei and "basket - line" ids with bluStore.
                NorenStores.bluStore.SetQtyPriceForNextOrder($"{UFTConstants.agei}{order.BasketOrderId.ToString()} - {order.LineOrderId.ToString()}", false);
            }
            o_BluMultiApplyPriceWin.Close();
        }

        /// <summary>
        /// Checks the typed value and price type, then reprices every row in the active list. It
        /// returns false after showing a message and focusing the field at fault, and on false no
        /// row is repriced.
        /// </summary>
        public bool onPercentage()
        {
            if (Percentage < 0)
            {
                UFT_Helper.ShowMessageBox(o_BluMultiApplyPriceWin, UFTConstants.abfw, UFTConstants.abfv, IconType.Information);
                o_BluMultiApplyPriceWin.txtPercentage.Focus();
                return false;
            }
            // Above 100 is allowed only for ablo, because there the value is the price itself
            // rather than a percentage.
            if (Percentage > 100 && SelectedPriceType != UFTConstants.ablo)
            {
                UFT_Helper.ShowMessageBox(o_BluMultiApplyPriceWin, UFTConstants.abfw, UFTConstants.abga, IconType.Information);
                o_BluMultiApplyPriceWin.txtPercentage.Focus();
                return false;
            }
            if (string.IsNullOrEmpty(SelectedPriceType))
            {
                UFT_Helper.ShowMessageBox(o_BluMultiApplyPriceWin, UFTConstants.abfw, UFTConstants.abgh, IconType.Information);
                o_BluMultiApplyPriceWin.cmbPriceType.Focus();
                return false;
            }
            // Blu rows are checked right after repricing, so ShowError and ValidError show the new
            // price before Submit reads them. Line rows are repriced only.
            if (IsBluModify)
            {
                foreach (var item in BluItemsList)
                {
                    Calculate_Modify_Price(SelectedPriceType, item, item.TransType == UFTConstants.ablu ? true : false);
                    onOrderValidation(item);
                }
            }
            else
            {
                foreach (var item in LineItemsList)
                {
                    Calculate_Modify_Price(SelectedPriceType, item, item.TransType == UFTConstants.ablu ? true : false);
                }
            }
            return true;
        }

        /// <summary>
        /// Sub-line modify: like the line path, but it sends the sub-line owner and id and no soft
        /// price. OnSubLineActionReply handles the reply.
        /// </summary>
        public void Modify_SubLine_Order_Process(LineBookItem lineBookItem)
        {
            if (lineBookItem.ScripInfo != null)
            {
                BasketOrderParams order = new BasketOrderParams();
                DataValidator.SetTimeStamp(order);

                order.OrdSrc = NorenConstants.UsrOrdSourceTypes.UFT_Trader;
                order.QtyToFill = UFT_Convertor.GetActualQty(lineBookItem.Qtytofill, lineBookItem.ScripInfo.ScripInfo);
                order.PriceType = lineBookItem.PriceType;
                order.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(lineBookItem.PriceTofill, lineBookItem.ScripInfo.ScripInfo);
                if (lineBookItem.PriceTofill != 0)
                {
                    if (lineBookItem.PriceType == OrderTypes.UFT_SLM)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_MKT;
                    }
                    else if (lineBookItem.PriceType == OrderTypes.UFT_STOP_LMT)
                    {
                        order.PriceType = NorenConstants.OmsPriceTypes.SL_LMT;
                    }
                }
                order.AcctId = lineBookItem.AccId;
                order.UserId = NorenStores.userData.LoggedInUser;
                order.BasketOrderId = UFT_Convertor.GetULongValue(lineBookItem.BasketOrdId);
                order.ExecutionMode = "P";
                order.LineOrderId = UFT_Convertor.GetULongValue(lineBookItem.LineOrdId);
                order.SubLineOwnerUserId = lineBookItem.SubLineOwnUserId;
                order.SubLineOrderId = UFT_Convertor.GetULongValue(lineBookItem.SubLineOrdId);

                NorenBluApi.BluOrdBroker.BluModifySubLine(NorenStores.NorenBlu_Handler.OnSubLineActionReply, order);

                NorenStores.bluStore.SetQtyPriceForNextOrder($"Modify sub line order : {order.BasketOrderId.ToString()} - {order.LineOrderId.ToString()} - {order.SubLineOrderId.ToString()}", false);
            }
            o_BluMultiApplyPriceWin.Close();
        }

        /// <summary>
        /// Sets ShowError and ValidError on the row from its current price. It returns false only
        /// for a null row or one with no ScripInfo, the second after a message box. Every other row
        /// returns true, with the outcome left in the flags.
        /// </summary>
        public bool onOrderValidation(BluBookItem bluBookItem)
        {
            if (bluBookItem == null)
            {
                return false;
            }
            if (bluBookItem.ScripInfo == null)
            {
                UFT_Helper.ShowMessageBox(o_BluMultiApplyPriceWin, UFTConstants.abih, UFTConstants.abgc, IconType.Hand);
                return false;
            }
            // The range check is skipped only when the type is UFT_MKT or UFT_SLM and the price is
            // 0. Every other row is checked against its lower and upper circuit.
            bool priceFillValidation = false;
            bluBookItem.ValidError = string.Empty;
            bluBookItem.ShowError = false;
            if (bluBookItem.PriceType != OrderTypes.UFT_MKT && bluBookItem.PriceType != NorenConstants.OmsPriceTypes.SL_LMT && bluBookItem.PriceType != OrderTypes.UFT_SLM)
            {
                priceFillValidation = true;
            }
            if (priceFillValidation || bluBookItem.PriceType == NorenConstants.OmsPriceTypes.SL_LMT || bluBookItem.PriceTofill != 0)
            {
                if (!DataValidator.ValidatePrice(bluBookItem.PriceTofill.ToString(), bluBookItem.ScripInfo, null, null, UFTConstants.abho))
                {
                    string format = PriceConvertor.GetPriceFormat(bluBookItem.ScripInfo.ScripInfo);
                    string range = $"{UFTConstants.CurrencySymbol}{bluBookItem.ScripInfo.Lower_Circuit.ToString(format)} and {UFTConstants.CurrencySymbol}{bluBookItem.ScripInfo.Upper_Circuit.ToString(format)}";
                    bluBookItem.ValidError = $"{bluBookItem.ValidError}{UFTConstants.abhn}{range}{UFTConstants.abip}";
                    bluBookItem.ShowError = true;
                }
            }
            // Soft limit is compared only for limit-style rows, or for UFT_STOP_LMT with a
            // non-zero price. double.Parse throws on a soft limit that is not a number.
            if ((bluBookItem.PriceType != OrderTypes.UFT_MKT && bluBookItem.PriceType != OrderTypes.UFT_SLM && bluBookItem.PriceType != OrderTypes.UFT_STOP_LMT) || (bluBookItem.PriceType == OrderTypes.UFT_STOP_LMT && bluBookItem.PriceTofill != 0))
            {
                if (!string.IsNullOrEmpty(bluBookItem.SoftLimitPrice))
                {
                    // Buy rows need soft limit ≤ price: price 100 with soft 101 fails. This
                    // message replaces any circuit message instead of adding to it.
                    if (bluBookItem.TransType == UFTConstants.ablu && double.Parse(bluBookItem.SoftLimitPrice) > bluBookItem.PriceTofill)
                    {
                        string validError = $"{UFTConstants.ablz}{bluBookItem.SoftLimitPrice}{UFTConstants.abge}" + bluBookItem.PriceTofill.ToString();
                        bluBookItem.ValidError = validError;
                        bluBookItem.ShowError = true;
                    }
                    // Sell rows need soft limit ≥ price: price 100 with soft 99 fails.
                    if (bluBookItem.TransType == UFTConstants.ably && double.Parse(bluBookItem.SoftLimitPrice) < bluBookItem.PriceTofill)
                    {
                        string validError = $"{UFTConstants.ablz}{bluBookItem.SoftLimitPrice}{UFTConstants.abfr}" + bluBookItem.PriceTofill.ToString();
                        bluBookItem.ValidError = validError;
                        bluBookItem.ShowError = true;
                    }
                }
            }

            return true;
        }

        public bool onMultiApplyPriceValidation(LineBookItem lineBookItem)
        {
            return true;
        }

        /// <summary>
        /// Returns the button to its first-pass caption, clears each row's error state in the
        /// active list and disables Submit until prices are applied again. bDprError exists only on
        /// blu rows.
        /// </summary>
        public void ResetModifyPrice()
        {
            o_BluMultiApplyPriceWin.btnSubmit.Content = UFTConstants.abfl;
            o_BluMultiApplyPriceWin.btnSubmit.ToolTip = string.Empty;
            if (IsBluModify)
            {
                foreach (var item in BluItemsList)
                {
                    item.ShowError = false;
                    item.bDprError = false;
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
            IsSubmitEnabled = false;
        }

        /// <summary>
        /// For ablo the box takes a price, so label and mask are switched to the price pair. Any
        /// other type uses the percentage pair.
        /// </summary>
        internal void UpdatePriceLabel()
        {
            if (SelectedPriceType == UFTConstants.ablo)
            {
                label = UFTConstants.abiu;
                Mask = UFTConstants.abgq;
            }
            else
            {
                label = UFTConstants.abhx;
                Mask = UFTConstants.abgp;
            }
        }

        /// <summary>
        /// Works out a row's new price from the value typed: for the first price type the value is
        /// the price itself; for the others it is a percentage of the last traded price, added for
        /// a buy row and taken off for a sell row. Market types carry no price.
        /// </summary>
        private void Calculate_Modify_Price(string priceType, BluBookItem item, bool isBuy)
        {
            if (item?.ScripInfo == null) return;
            item.PriceTofill = Calculate_Modify_Price(priceType, item.ScripInfo, isBuy);
        }

        /// <summary>
        /// Same as the blu overload. A row with no ScripInfo keeps its old price.
        /// </summary>
        private void Calculate_Modify_Price(string priceType, LineBookItem item, bool isBuy)
        {
            if (item?.ScripInfo == null) return;
            item.PriceTofill = Calculate_Modify_Price(priceType, item.ScripInfo, isBuy);
        }

        /// <summary>
        /// Example: LTP 200 and Percentage 5 give a change of 10. A buy becomes 210 and a sell 190,
        /// each then rounded by RoundOffToTickSize with the side passed in. A price type of "MKT"
        /// or "SL-MKT" returns 0, whatever the input.
        /// </summary>
        private double Calculate_Modify_Price(string priceType, MarketWatchItem scrip, bool isBuy)
        {
            if (priceType == "MKT" || priceType == "SL-MKT") return 0;
            if (priceType == UFTConstants.ablo) return GeneralConvertor.RoundOffToTickSize(Percentage, scrip.ScripInfo, isBuy);
            double change = scrip.LTP * Percentage / 100;
            return GeneralConvertor.RoundOffToTickSize(isBuy ? scrip.LTP + change : scrip.LTP - change, scrip.ScripInfo, isBuy);
        }

        private void Submit_Button_OnClick()
        {
            Submit();
        }

        private void Reset_Button_OnClick()
        {
            ResetModifyPrice();
        }

        private void ApplyPrice_Button_OnClick()
        {
            ChangeView();
        }
    }
}
