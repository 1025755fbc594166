/*
 * View model for a dialog that either cancels the selected line orders or reduces their quantity
 * by acting on their sub-lines. SetInitialLotQty loads the selection, and it must run after
 * ShowDialog, because ShowDialog clears that list. The continue command sends control to
 * ExecuteCancelOrder or ReduceLineOrderQty, depending on bIsCancelUnd. Both methods gather
 * eligible sub-lines, ask for confirmation, fill srcModCanclDlgItem for the grid and send requests
 * through NorenStores.bluStore. Reduction also splits the quantity over the rows in
 * Setunallocatedquantity. The place-to-algo command bulk-cancels the parent lines gathered in
 * _lstUnderLineItems.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using DevExpress.Mvvm;
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using NorenRTD;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class DelegateToAlgoWinVm : BaseWinViewModel
    {
        /// <summary>
        /// Starts true, so the dialog opens in cancel mode; ContinueButtonEvent takes the reduction
        /// path only when this is false.
        /// </summary>
        private bool _bIsCancelUnd = true;

        /// <summary>
        /// Owning window, used for its txtqty and chkCancl controls and closed on every early exit
        /// of the cancel and reduce flows.
        /// </summary>
        private DelegateToAlgoWin _currentView;

        /// <summary>
        /// Read only by ShowDialog to decide whether the quantity box ends up focused; the continue
        /// path branches on bIsCancelUnd, not on this flag.
        /// </summary>
        private bool _bIsQtyReduc;

        /// <summary>
        /// Cleared once a cancel starts or a reduction has run, and set back to true by ShowDialog.
        /// </summary>
        private bool _EnblContinueBtn = true;

        /// <summary>
        /// Set after a continue to whether srcModCanclDlgItem has any rows.
        /// </summary>
        private bool _bShowLineGrid;

        /// <summary>
        /// Raw quantity text, parsed with GeneralConvertor.GetLongValue when a reduction is
        /// requested.
        /// </summary>
        private string? _txtQtyToRedu;

        private RelayCommand cmdContinue_;

        private RelayCommand cmdPlaceToAlgo_;

        /// <summary>
        /// Parent lines found while scanning; ContnCancl bulk-cancels a copy of this list, and both
        /// scan methods clear it before refilling.
        /// </summary>
        private List<LineBookItem> _lstUnderLineItems;

        /// <summary>
        /// Selection loaded by SetInitialLotQty; its first item supplies the scrip info used to
        /// validate the quantity.
        /// </summary>
        private List<LineBookItem> _lstByLineItem;

        /// <summary>
        /// Grid rows, each pairing an affected sub-line with its parent line item (which may be
        /// null in the non-trigger path).
        /// </summary>
        private ObservableCollection<CancelModDlgSrcItem> _srcModCanclDlgItem;

        /// <summary>
        /// Consctructor
        /// </summary>
        /// <param name="currentView"></param>
        public DelegateToAlgoWinVm(DelegateToAlgoWin currentView)
        {
            // Both lists and the collection are created here, so the Clear calls in ShowDialog
            // never run on null.
            this._currentView = currentView;
            this.cmdContinue = new RelayCommand(this.ContinueCommandExec);
            this.cmdPlaceToAlgo = new RelayCommand(this.PalceToAlgoCommandExec);
            this._lstUnderLineItems = new List<LineBookItem>();
            this._lstByLineItem = new List<LineBookItem>();
            this.srcModCanclDlgItem = new ObservableCollection<CancelModDlgSrcItem>();
        }


        /// <summary>
        /// Like the other properties below, the setter raises a change notification only when the
        /// value actually differs.
        /// </summary>
        public bool bIsCancelUnd
        {
            get => this._bIsCancelUnd;
            set
            {
                if (this._bIsCancelUnd != value)
                {
                    this._bIsCancelUnd = value;
                    this.RaisePropertyChanged(nameof(bIsCancelUnd));
                }
            }
        }

        public bool bIsQtyReduc
        {
            get => this._bIsQtyReduc;
            set
            {
                if (this._bIsQtyReduc != value)
                {
                    this._bIsQtyReduc = value;
                    this.RaisePropertyChanged(nameof(bIsQtyReduc));
                }
            }
        }

        public bool EnblContinueBtn
        {
            get => this._EnblContinueBtn;
            set
            {
                if (this._EnblContinueBtn != value)
                {
                    this._EnblContinueBtn = value;
                    this.RaisePropertyChanged(nameof(EnblContinueBtn));
                }
            }
        }

        public bool bShowLineGrid
        {
            get => this._bShowLineGrid;
            set
            {
                if (this._bShowLineGrid != value)
                {
                    this._bShowLineGrid = value;
                    this.RaisePropertyChanged(nameof(bShowLineGrid));
                }
            }
        }

        public string? txtQtyToRedu
        {
            get => this._txtQtyToRedu;
            set
            {
                // Ordinal comparison treats null and an empty string as different, so ShowDialog
                // setting string.Empty raises a notification after a null value.
                if (!string.Equals(this._txtQtyToRedu, value, StringComparison.Ordinal))
                {
                    this._txtQtyToRedu = value;
                    this.RaisePropertyChanged(nameof(txtQtyToRedu));
                }
            }
        }

        public RelayCommand cmdContinue
        {
            get => this.cmdContinue_;
            set
            {
                if (!object.Equals((object?)this.cmdContinue_, (object?)value))
                {
                    this.cmdContinue_ = value;
                    this.RaisePropertyChanged(nameof(cmdContinue));
                }
            }
        }

        public RelayCommand cmdPlaceToAlgo
        {
            get => this.cmdPlaceToAlgo_;
            set
            {
                if (!object.Equals((object?)this.cmdPlaceToAlgo_, (object?)value))
                {
                    this.cmdPlaceToAlgo_ = value;
                    this.RaisePropertyChanged(nameof(cmdPlaceToAlgo));
                }
            }
        }

        public ObservableCollection<CancelModDlgSrcItem> srcModCanclDlgItem
        {
            get => this._srcModCanclDlgItem;
            set
            {
                if (!object.Equals((object?)this._srcModCanclDlgItem, (object?)value))
                {
                    this._srcModCanclDlgItem = value;
                    this.RaisePropertyChanged(nameof(srcModCanclDlgItem));
                }
            }
        }

        /// <summary>
        /// SetInitialLotQty
        /// </summary>
        /// <param name="_lst"></param>
        internal void SetInitialLotQty(List<LineBookItem>? _lst)
        {
            // Null or empty input closes the window without loading anything.
            if (_lst == null || _lst.Count == 0)
            {
                _currentView.Close();
            }
            else
            {
                // The quantity box is configured with the first item's scrip info, so a mixed
                // selection is validated against that first item only.
                _currentView.txtqty.SetScripInfo(_lst[0].ScripInfo.ScripInfo);
                // Replaces any earlier selection instead of appending to it.
                this._lstByLineItem.Clear();
                this._lstByLineItem.AddRange(_lst);
            }
        }



        /// <summary>
        /// Reset the dialog state and focus the input
        /// </summary>
        public void ShowDialog()
        {
            // Resets every piece of per-run state, including the loaded selection, so
            // SetInitialLotQty has to be called afterwards.
            bShowLineGrid = false;
            EnblContinueBtn = true;
            _lstUnderLineItems.Clear();
            _lstByLineItem.Clear();
            srcModCanclDlgItem.Clear();
            txtQtyToRedu = string.Empty;
            // Focus goes to the cancel check box first; in reduction mode the second Focus call
            // moves it to the quantity box.
            _currentView.chkCancl.Focus();

            if (bIsQtyReduc)
            {
                _currentView.txtqty.Focus();
            }
        }


        /// <summary>
        /// Continue Button Event Execution
        /// </summary>
        private void ContinueButtonEvent()
        {
            if (bIsCancelUnd)
            {
                // The button is disabled before the cancel flow runs, so it stays disabled even if
                // that flow exits early after closing the window.
                EnblContinueBtn = false;
                ExecuteCancelOrder();
            }
            else
            {
                long lngQtyToRedu = GeneralConvertor.GetLongValue(txtQtyToRedu);
                // A parsed value below 1 shows an error and returns with the button still enabled
                // and the grid flag untouched.
                if (lngQtyToRedu < 1)
                {
                    _currentView.txtqty.Focus();
                    UFT_Helper.CommonMsgBoxDisplay(App.MainWindow, ResourceMessages.ErrMsgTitleCap, ResourceMessages.str_MsgInvalidQty, NorenConstants.IconType.ERROR);
                    return;
                }

                // Indexes the first loaded item, so this step needs SetInitialLotQty to have
                // loaded at least one item.
                bool boolIsValidQty = DataValidator.ValidatePlaceOrderFields(_currentView.txtqty.Text, _lstByLineItem[0].ScripInfo.ScripInfo, _currentView.txtqty, _currentView, ResourceMessages.str_ReduceLineQty);
                if (!boolIsValidQty) return;
                 
                ReduceLineOrderQty(lngQtyToRedu);
                // Disabled only after the reduction has run; failed validation above leaves the
                // button enabled.
                EnblContinueBtn = false;
            }
            // Rows exist only when the user confirmed, so a cancelled confirmation leaves the grid
            // hidden.
            bShowLineGrid = (srcModCanclDlgItem.Count > 0);
        }

        /// <summary>
        /// Continue Cancellation Button Event Execution
        /// </summary>
        private void ContnCancl()
        {
            // A copy is passed so that later clearing of _lstUnderLineItems cannot change the list
            // handed to the store; the window is then closed.
            NorenStores.bluStore.CancelLinesBulk(new List<LineBookItem>(_lstUnderLineItems), null, -1);
            _currentView.Close();
        }

        /// <summary>
        /// Place To Algo funcytionality Start here 
        /// </summary>
        private void PlaceToAlgo()
        {
            if (srcModCanclDlgItem.Count == 0)
            {
                // Nothing to send before the confirmed rows have been added.
                return;
            }

            foreach (var item in srcModCanclDlgItem)
            {
                // Each under-Tan row gets its own single-item cancel with a third argument of 1.
                // Every row from the map scan qualifies, since that scan keeps only under-Tan
                // sub-lines.
                if (item.lineItem.bIsUnderTan)
                {
                    NorenStores.bluStore.CancelLinesBulk(new List<LineBookItem> { item.lineItem }, null, 1);
                }
            }
        }

        /// <summary>
        /// Execute Cancel Order
        /// </summary>
        private void ExecuteCancelOrder()
        {
            List<LineBookItem>? _lstItems;
            List<CancelModDlgSrcItem> srcDestList;

            List<LineBookItem> ValidLineItem;
            LineBookItem? validItem;
            string msg = string.Empty;
            ValidLineItem = new List<LineBookItem>();
            srcDestList = new List<CancelModDlgSrcItem>();


            // Works on the loaded selection itself, not on a copy.
            _lstItems = _lstByLineItem;

            if (_lstItems == null || _lstItems.Count == 0)
            {
                return;
            }

            this._lstUnderLineItems.Clear();

            // Trigger mode needs IsMoreThanOneRecord to be true and no item with a sub-line id
            // above zero. For example, ids "0" and "0" select trigger mode, while "0" and "15" do
            // not.
            bool isTrigger = false;
            if (_lstItems != null && UFT_Helper.IsMoreThanOneRecord())
            {
                isTrigger = true;
                foreach (var item in _lstItems)
                {
                    if (item != null && GeneralConvertor.GetLongValue(item.SubLineOrdId) > 0)
                    {
                        isTrigger = false;
                        break;
                    }
                }
            }
            if (isTrigger)
            {

                foreach (var item in _lstItems)
                {
                    if (item != null)
                    {
                        // Sub-lines of this line are the map entries whose key begins with basket
                        // id, separator and line id but is not exactly that key; the exact match
                        // is the line's own entry.
                        string compkey = item.BasketOrdId + NorenConstants.BluKeySeparator + item.LineOrdId;
                        foreach (var bookItem in NorenStores.bluStore.NotMultiLU_Line)
                        {
                            if (bookItem.Key.Equals(compkey) || !bookItem.Key.StartsWith(compkey))
                                continue;

                            var tmpitem = bookItem.Value;

                            // Sub-lines with INVALID status or that CanModifyLine rejects are
                            // skipped; msg receives any reason but is not shown here.
                            if (tmpitem.SubLineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.INVALID) ||
                                 !DataValidator.CanModifyLine(tmpitem, ref msg, false, false)) continue;

                            // Only under-Tan sub-lines that are not branch-off are kept, each
                            // paired with the selected parent.
                            if (tmpitem.bIsUnderTan && !tmpitem.IsBranchOffInd)
                            {
                                ValidLineItem.Add(tmpitem);
                                srcDestList.Add(new CancelModDlgSrcItem(tmpitem, item));
                            }
                            continue;
                        }
                        // The parent is added after its scan even if none of its sub-lines
                        // qualified, and without a duplicate check.
                        this._lstUnderLineItems.Add(item);
                    }
                }
            }
            else
            {
                foreach (LineBookItem item in _lstItems)
                {
                    // In direct mode each selected item must itself be a sub-line: its id must be
                    // at least 1, its status not INVALID, and it must pass CanModifyLine.
                    if (item == null || GeneralConvertor.GetLongValue(item.SubLineOrdId) < 1 ||
                         item.SubLineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.INVALID) ||
                        !DataValidator.CanModifyLine(item, ref msg, false, false)
                        ) continue;

                    // Under-Tea and branch-off sub-lines are only logged and are not cancelled.
                    if (item.bIsUnderTea)
                    {
                        UFT_Helper.SaveLogFileMessage("TEAAA -- Above O lOgs .. For Continue Cancel Source - " +
                            item.BasketOrdId + "\t" + item.LineOrdId + "\t" + item.SubLineOrdId
                            );
                    }
                    else if (item.IsBranchOffInd)
                    {
                        UFT_Helper.SaveLogFileMessage("CNFLOG -- BRANCH OFF -- TEAAA -- Above O lOgs .. For Continue Cancel Source - " +
                            item.BasketOrdId + "\t" + item.LineOrdId + "\t" + item.SubLineOrdId
                            );
                    }
                    else
                    {
                        // The parent line is looked up by basket and line id and added once,
                        // guarded by the Contains check.
                        validItem = NorenStores.bluStore.GetBluBkLine(item.BasketOrdId, item.LineOrdId);

                        if (validItem != null && !this._lstUnderLineItems.Contains(validItem))
                        {
                            this._lstUnderLineItems.Add(validItem);
                        }

                        // The sub-line is kept even when no parent was found, giving a row with a
                        // null parent.
                        ValidLineItem.Add(item);
                        srcDestList.Add(new CancelModDlgSrcItem(item, validItem));
                    }
                }
            }

            // With nothing eligible, an error is shown and the window closes before any
            // confirmation.
            if (ValidLineItem.Count == 0)
            {
                UFT_Helper.CommonMsgBoxDisplay(App.MainWindow, ResourceMessages.ErrMsgTitleCap, ResourceMessages.ErrMsgOrdIdCap, NorenConstants.IconType.ERROR);
                _currentView.Close();
                return;
            }

            // Confirmation Logic
            if (UFT_Helper.CommonMsgBoxDisplay(App.MainWindow, ResourceMessages.str_Confirmtion, ResourceMessages.str_CancelConfrmMsg,
                NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.QUESTION, isRichBox: true) != 1)
            {
                // Any result other than 1 from the confirmation box closes the window without
                // sending anything.
                _currentView.Close();
                return;
            }

            // Rows are added only after confirmation, so PlaceToAlgo below sees exactly this run's
            // rows.
            foreach (var item in srcDestList)
            {
                srcModCanclDlgItem.Add(item);
            }

            // Under-Tan sub-lines get individual cancels first; the bulk call then receives every
            // collected sub-line, including those same ones.
            PlaceToAlgo();
            NorenStores.bluStore.CancelLinesBulk(ValidLineItem, null);
        }

        /// <summary>
        /// Reduce Line Order Qty
        /// </summary>
        /// <param name="reducQty"></param>
        private void ReduceLineOrderQty(long reducQty)
        {
            List<LineBookItem>? _lstItems;
            List<CancelModDlgSrcItem> srcDestList;
            LineBookItem? validItem;
            string msg = string.Empty;

            // Same scan as ExecuteCancelOrder, except that CanModifySubLine is the check, the
            // confirmation shows the quantity and an allocation step follows.
            List<LineBookItem> valdiLineItem = new List<LineBookItem>();
            srcDestList = new List<CancelModDlgSrcItem>();
            _lstItems = _lstByLineItem;

            if (_lstItems == null || _lstItems.Count == 0)
            {
                return;
            }


            this._lstUnderLineItems.Clear();
            bool isTrigger = false;
            if (_lstItems != null && UFT_Helper.IsMoreThanOneRecord())
            {
                isTrigger = true;
                foreach (var item in _lstItems)
                {
                    if (item != null && GeneralConvertor.GetLongValue(item.SubLineOrdId) > 0)
                    {
                        isTrigger = false;
                        break;
                    }
                }
            }
            if (isTrigger)
            {
                foreach (var item in _lstItems)
                {
                    if (item != null)
                    {
                        string compkey = item.BasketOrdId + NorenConstants.BluKeySeparator + item.LineOrdId;
                        foreach (var bookItem in NorenStores.bluStore.NotMultiLU_Line)
                        {
                            if (bookItem.Key.Equals(compkey) || !bookItem.Key.StartsWith(compkey))
                                continue;

                            var tmpitem = bookItem.Value;

                            if (tmpitem.SubLineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.INVALID) ||
                                 !DataValidator.CanModifySubLine(tmpitem, ref msg, false)) continue;

                            if (tmpitem.bIsUnderTan && !tmpitem.IsBranchOffInd)
                            {
                                valdiLineItem.Add(tmpitem);
                                srcDestList.Add(new CancelModDlgSrcItem(tmpitem, item));
                            }

                            continue;
                        }
                        this._lstUnderLineItems.Add(item);
                    }
                }
            }
            else
            {
                foreach (LineBookItem item in _lstItems)
                {
                    if (item == null || GeneralConvertor.GetLongValue(item.SubLineOrdId) < 1 ||
                            item.SubLineStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.INVALID) ||
                            !DataValidator.CanModifySubLine(item, ref msg, false)) continue;

                    if (item.bIsUnderTea)
                    {
                        UFT_Helper.SaveLogFileMessage("TEAAA -- Above O lOgs .. For Continue Cancel Source - " +
                            item.BasketOrdId + "\t" + item.LineOrdId + "\t" + item.SubLineOrdId
                            );
                    }
                    else if (item.IsBranchOffInd)
                    {
                        UFT_Helper.SaveLogFileMessage("CNFLOG -- BRANCH OFF -- TEAAA -- Above O lOgs .. For Continue Cancel Source - " +
                            item.BasketOrdId + "\t" + item.LineOrdId + "\t" + item.SubLineOrdId
                            );
                    }
                    else
                    {
                        validItem = NorenStores.bluStore.GetBluBkLine(item.BasketOrdId, item.LineOrdId);
                        if (validItem != null && !this._lstUnderLineItems.Contains(validItem))
                        {
                            this._lstUnderLineItems.Add(validItem);
                        }

                        valdiLineItem.Add(item);
                        srcDestList.Add(new CancelModDlgSrcItem(item, validItem));
                    }
                }
            }

            if (valdiLineItem.Count == 0)
            {
                UFT_Helper.CommonMsgBoxDisplay(App.MainWindow, ResourceMessages.ErrMsgTitleCap, ResourceMessages.ErrMsgOrdIdCap, NorenConstants.IconType.ERROR);
                _currentView.Close();
                return;
            }


            // Confirmation Logic
            if (UFT_Helper.CommonMsgBoxDisplay(App.MainWindow, ResourceMessages.str_Confirmtion, string.Format(ResourceMessages.lbl_QtyReduceMsg, reducQty),
                NorenConstants.MsgBoxButtons.OKCancel, NorenConstants.IconType.QUESTION, isRichBox: false) != 1)
            {
                // Declining the confirmation closes the window before any row is added.
                _currentView.Close();
                return;
            }

            foreach (var item in srcDestList)
            {
                srcModCanclDlgItem.Add(item);
            }

            // Under-Tan sub-lines are sent to PlaceToAlgo before the reduction is split and
            // applied.
            PlaceToAlgo();

            // Returns the part of reducQty that could not be allocated; a copy of the rows is
            // passed, but the row objects are shared, so their UnrecdAllocQty values are set in
            // place.
            double pendingQty = Setunallocatedquantity(true, new List<CancelModDlgSrcItem>(srcModCanclDlgItem), reducQty);
            // A zero or negative leftover shows no message.
            if (pendingQty > 0)
            {
                // This is the amount actually allocated. For a request of 100 with 40 left over,
                // the message shows 60; if all 100 is left over, the already-reduced message is
                // shown instead.
                long pendingqty = reducQty - (long)pendingQty;
                string txtpendingmsg;
                if (pendingqty > 0)
                {
                    txtpendingmsg = ResourceMessages.str_QtyExceed + pendingqty.ToString();
                }
                else
                {
                    txtpendingmsg = ResourceMessages.info_OrderAlreadyQtyReduced;
                }
                UFT_Helper.CommonMsgBoxDisplay(null, ResourceMessages.ErrMsgInfo, txtpendingmsg, NorenConstants.IconType.INFO);
            }

            // Each row with a positive allocation is modified down by that amount; for example,
            // Qtytofill 500 with an allocation of 150 is sent as 350.
            foreach (CancelModDlgSrcItem obj in srcModCanclDlgItem)
            {
                if (obj.UnrecdAllocQty > 0)
                {
                    NorenStores.bluStore.ModifyBranchOfflineLineOrder(obj.lineItem.Qtytofill - obj.UnrecdAllocQty, obj.lineItem, false, true);
                }
            }
        }


        /// <summary>
        /// For Qty Reduction ...
        /// </summary>
        /// <param name="isReduction"></param>
        /// <param name="lstCancModDlgSrcItem"></param>
        /// <param name="reducQty"></param>
        /// <returns></returns>
        private double Setunallocatedquantity(bool isReduction, List<CancelModDlgSrcItem>? lstCancModDlgSrcItem, double reducQty)
        {
            // With no rows, nothing can be allocated, so the whole request is returned as
            // leftover.
            if (lstCancModDlgSrcItem == null || lstCancModDlgSrcItem.Count == 0)
            {
                return reducQty;
            }

            double currentMaxValue = 0.0;
            long num2 = 0L;
            double num3 = 0.0;
            CancelModDlgSrcItem? maxRecord = null;


            // The total always uses UnPlacedQty, even when isReduction is false and the per-row
            // basis is UnAllocatedQty.
            double totalPlacedQty = 0.0;
            foreach (CancelModDlgSrcItem obj in lstCancModDlgSrcItem)
            {
                totalPlacedQty += obj.lineItem.UnPlacedQty;
            }

            foreach (CancelModDlgSrcItem obj in lstCancModDlgSrcItem)
            {
                // num5 is the row's share basis and num53 is the row's cap; both read the same
                // field.
                long num5 = isReduction ? obj.lineItem.UnPlacedQty : obj.lineItem.UnAllocatedQty;
                long num53 = isReduction ? obj.lineItem.UnPlacedQty : obj.lineItem.UnAllocatedQty;
                if (num5 != 0)
                {
                    // Each row takes a proportional share, rounded up. For unplaced 300 and 100
                    // (total 400) and a request of 100, this gives 75 and 25.
                    num2 = (long)Math.Ceiling((num5 / totalPlacedQty) * reducQty);
                    double currentValue = num2;
                    // Remembers the row with the largest raw share before lot rounding; any
                    // remaining difference is absorbed there.
                    if (currentValue > currentMaxValue)
                    {
                        currentMaxValue = currentValue;
                        maxRecord = obj;
                    }

                    // Rounded with RoundOffToLotSize for the row's scrip, then capped at the row's
                    // own quantity.
                    GeneralConvertor.RoundOffToLotSize(ref num2, obj.lineItem.ScripInfo.ScripInfo);
                    if (num2 > num53)
                    {
                        num2 = num53;
                    }
                    obj.UnrecdAllocQty = num2;
                    num3 += num2;
                }
            }

            // If the rounded sum misses the target, the difference is applied to the largest raw
            // share. For example, a sum of 110 against a target of 100 turns a share of 75 into
            // 65.
            if (num3 != reducQty && currentMaxValue != 0.0 && maxRecord != null)
            {
                if (num3 > reducQty)
                {
                    currentMaxValue -= (num3 - reducQty);
                }
                else
                {
                    currentMaxValue += reducQty - num3;
                }

                // Clamped so an adjustment cannot go below zero.
                if (currentMaxValue <= 0.0)
                {
                    currentMaxValue = 0.0;
                }
                // The adjusted value is truncated, lot-rounded, capped and then overwrites that
                // row's allocation.
                long num12 = (long)currentMaxValue;
                GeneralConvertor.RoundOffToLotSize(ref num12, maxRecord.lineItem.ScripInfo.ScripInfo);
                long num14 = isReduction ? maxRecord.lineItem.UnPlacedQty : maxRecord.lineItem.UnAllocatedQty;
                if (num12 > num14)
                {
                    num12 = num14;
                }
                maxRecord.UnrecdAllocQty = num12;
            }
            long num7 = 0;
            foreach (CancelModDlgSrcItem obj in lstCancModDlgSrcItem)
            {
                num7 += obj.UnrecdAllocQty;
            }
            // Zero leftover means the allocations add up exactly to the request.
            if (num7 == reducQty)
            {
                return 0.0;
            }
            // A shortfall is returned as the leftover.
            if (num7 < reducQty)
            {
                return reducQty - num7;
            }
            // An excess is trimmed from rows in list order; rows holding less than one lot are
            // skipped.
            long num10 = num7 - (long)reducQty;
            foreach (CancelModDlgSrcItem obj in lstCancModDlgSrcItem)
            {
                long num11 = obj.UnrecdAllocQty;
                if (num11 >= obj.lineItem.ScripInfo.ScripInfo.LotSize)
                {
                    long num8 = 0L;
                    // A row holding exactly one lot can give up all of it; larger rows give up
                    // everything above one lot.
                    if (num11 == obj.lineItem.ScripInfo.ScripInfo.LotSize)
                    {
                        num8 = obj.lineItem.ScripInfo.ScripInfo.LotSize;
                    }
                    else
                    {
                        num8 = num11 - obj.lineItem.ScripInfo.ScripInfo.LotSize;
                    }

                    // When the remaining excess fits, it is taken from this row and trimming
                    // stops. With a lot of 25, a row of 75 can give up 50, and an excess of 30
                    // leaves 45.
                    if (num10 <= num8)
                    {
                        obj.UnrecdAllocQty = num11 - num10;
                        break;
                    }

                    // Otherwise the row gives up its full amount and the excess carries over to
                    // the next row.
                    obj.UnrecdAllocQty = num11 - num8;
                    num10 -= num8;
                }
            }

            num7 = 0;
            foreach (CancelModDlgSrcItem obj in lstCancModDlgSrcItem)
            {
                num7 += obj.UnrecdAllocQty;
            }
            // The result is negative when excess was left after trimming; the caller then shows no
            // message.
            return reducQty - num7;
        }

        /// <summary>
        /// Continue Button Event Execution
        /// </summary>
        private void ContinueCommandExec()
        {
            // Handler bound to cmdContinue.
            ContinueButtonEvent();
        }

        /// <summary>
        /// Place To Algo Button Event Execution
        /// </summary>
        private void PalceToAlgoCommandExec()
        {
            // The cmdPlaceToAlgo command runs ContnCancl, not PlaceToAlgo.
            ContnCancl();
        }

    }
}
