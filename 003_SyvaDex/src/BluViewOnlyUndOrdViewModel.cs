/*
 * Builds and totals the rows of a read-only grid that lists what sits under one line order.
 * UpdateGridData takes a LineBookItem and adds rows from two places: one LineOrdItems row for each
 * child node from NorenStores.bluStore, and one for each UFTClassParser.FormEntries entry that has
 * no PId. GetBluLineItems then totals the rows the grid currently shows into bound summary
 * properties. The window passes itself in through SetDockLayout, and most methods read
 * uft_BluLineItemWin, so that call must come first. Filter text is saved to and read from
 * NorenStores.settingsStore under UFTConstants.UFTundflword, and the window reads the same entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using static MilaBex.NorenConstants;
using NorenStores = SyvaDex.NorenStores;

namespace SyvaDex
{
    public sealed class BluViewOnlyUndOrdViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Set only by SetDockLayout. Until then it is null, so ClearData, SetBluLineItemsFilter
        /// and ClearFilterCmdClick throw, while GetBluLineItems and OpenBluLine catch the error and
        /// log it.
        /// </summary>
        public BluViewOnlyUnderlineWin uft_BluLineItemWin;
        #region Local Variable
        ObservableCollection<UFT_Stores.LineOrdItems> bluLineItemLst;
        UFT_Stores.LineOrdItems SelectedOrdItem;
        ObservableCollection<UFT_Stores.LineOrdItems> SelectedOrdLst;
        bool IsEnableRefreshButton;
        UFT_Stores.LineBookItem CurrentLineOrd;
        long ltradeqty;
        long ltotalqty;
        long lplacedqty;
        long lunplacedqty;
        long lunfilledqty;
        string avgprice;
        string tradeamt;
        double compperc;
        /// <summary>
        /// Summary background used when CurrentLineItem.TransType equals UFTTag.BluBuy; Redevnbkg
        /// is used for every other type.
        /// </summary>
        public Brush greenevenbkg = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFFFF7");
        public Brush Redevnbkg = (SolidColorBrush)new BrushConverter().ConvertFrom("#FFFFE0E0");
        Brush BluSummaryBackground;
        #endregion

        #region Constructor
        public BluViewOnlyUndOrdViewModel()
        {
            // Created here so the bound collections never start out null. UpdateGridData adds to
            // this same instance and never replaces it.
            LineOrdItemsList = new ObservableCollection<UFT_Stores.LineOrdItems>();
            SelectedItems = new ObservableCollection<UFT_Stores.LineOrdItems>();

            // Each command only forwards to a method: refresh to OpenBluLine, summary to
            // ShowBluSummary, filter to SetBluLineItemsFilter with the command parameter, and
            // clear to ClearFilterCmdClick.
            cmdRefresh = new RelayCommand(RefreshCmd);
            cmdBluSummary = new RelayCommand(BluSummaryCmd);
            cmdSetLineOrdFilter = new DelegateCommand<string>(SetBluLineItemsFilter);
            cmdClearFilter = new RelayCommand(ClearFilterCmd);
        }
        #endregion

        #region Command Declarartion
        RelayCommand refreshcmd;

        public RelayCommand cmdRefresh
        {
            get { return refreshcmd; }
            set
            {
                if (object.Equals(refreshcmd, value) == true) return;
                refreshcmd = value;
                RaisePropertiesChanged(nameof(cmdRefresh));
            }
        }

        RelayCommand bluSummaryCmd;

        public RelayCommand cmdBluSummary
        {
            get { return bluSummaryCmd; }
            set
            {
                if (object.Equals(bluSummaryCmd, value) == true) return;
                bluSummaryCmd = value;
                RaisePropertiesChanged(nameof(cmdBluSummary));
            }
        }

        DelegateCommand<string> FilterCmd;
        public DelegateCommand<string> cmdSetLineOrdFilter
        {
            get { return FilterCmd; }
            set
            {
                if (object.Equals(FilterCmd, value) == true) return;
                FilterCmd = value;
                RaisePropertiesChanged(nameof(cmdSetLineOrdFilter));
            }
        }

        RelayCommand clearfiltercmd;
        public RelayCommand cmdClearFilter
        {
            get { return clearfiltercmd; }
            set
            {
                if (object.Equals(clearfiltercmd, value) == true) return;
                clearfiltercmd = value;
                RaisePropertiesChanged(nameof(cmdClearFilter));
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Clear Line Order Grid
        /// </summary>
        public void ClearData()
        {
            // CurrentLineItem is kept. With no rows left, the GetBluLineItems call below only
            // resets the totals to zeros and cUIDefaultNA.
            if (LineOrdItemsList.Count > 0)
            {
                LineOrdItemsList.Clear();
            }
            EnableRefreshButton = true;
            uft_BluLineItemWin.uft_GrdMain.FilterString = string.Empty;
            GetBluLineItems();
        }

        public void ClearFilterCmdClick()
        {
            // Calls the table view's own clear-filters handler with a null sender and null args;
            // the null-conditional skips it when there is no table view. The four boxes are then
            // unticked to match. This method neither rewrites the saved setting nor recomputes the
            // summary.
            uft_BluLineItemWin.uft_tableview?.ClearFiltersBtnClick(null, null);

            uft_BluLineItemWin.BluChkBox.IsChecked = uft_BluLineItemWin.BluOrdChkbox.IsChecked = uft_BluLineItemWin.BluInChkbox.IsChecked = uft_BluLineItemWin.BluGttChkbox.IsChecked = false;
        }

        public void ShowBluSummary()
        {
            // Does nothing without a selection. The shared BluSummaryViewModel is created on first
            // use and kept in NorenStores, so later calls reuse it.
            if (SelectedItems == null || SelectedItems.Count <= 0)
                return;

            if (NorenStores.bluSummaryViewModel == null)
                NorenStores.bluSummaryViewModel = new BluSummaryViewModel();

            UFT_Helper.ShowLogMessage(string.Format("{0} Service call Order", SelectedItems), string.Empty);
            NorenStores.bluSummaryViewModel.HandleLineOrderItemSelection(SelectedItems);
        }
        public void SetBluLineItemsFilter(string lineitemfilterstr)
        {
            // FilterOrderBook builds a filter from the text, or from the check boxes when the text
            // is empty. The result is saved so GetLineItemOrderBookFilter can restore it on the
            // next show, and the summary is recomputed because the visible rows changed.
            uft_BluLineItemWin.uft_GrdMain.FilterString = uft_BluLineItemWin.FilterOrderBook(lineitemfilterstr);
            NorenStores.settingsStore.SetValue(UFTConstants.UFTundflword, uft_BluLineItemWin.uft_GrdMain.FilterString, string.Empty);
            GetBluLineItems();
        }
        /// <summary>
        /// Initialize Order Grid ViewModel Obj
        /// </summary>
        /// <param name="CurLine"></param>
        public void UpdateGridData(UFT_Stores.LineBookItem CurLine)
        {
            // A null line, or one without LineOrdId, is ignored and the grid keeps its rows and
            // totals. Rows are added, not replaced, so callers clear LineOrdItemsList first, as
            // ClearData and OpenBluLine do.
            if (CurLine == null || string.IsNullOrEmpty(CurLine.LineOrdId))
                return;
            CurrentLineItem = CurLine;
            UFT_Stores.LineOrdItems obj;
            var algorder = NorenStores.bluStore.GetParticularMergedPortFolioChildNodes(CurrentLineItem.BasketOrdId, CurrentLineItem.LineOrdId);
            var ordered = UFTClassParser.FormEntries(CurLine.BasketOrdId, CurLine.LineOrdId);
            if (algorder != null)
            {
                // Each child node becomes a row tagged UFTTag.BluState with lineitem set.
                // GetBluLineItems checks that reference to decide which totals the row feeds.
                foreach (var order in algorder)
                {
                    obj = new UFT_Stores.LineOrdItems();
                    obj.Exchange = order.ExchSeg;
                    obj.TransType = order.TransType;
                    obj.TrdSymbol = order.TradSym;
                    obj.BasketOrdId = order.BasketOrdId;
                    obj.LineOrdId = order.LineOrdId;
                    obj.SubLineOrdId = order.SubLineOrdId;
                    obj.PriceType = order.PriceType;
                    obj.Qtytofill = order.Qtytofill;
                    obj.PriceTofill = order.PriceTofill;
                    obj.AccId = order.AccId;
                    obj.UIBasketOrdId = order.UIBasketOrdId;
                    obj.OrdRemarks = order.OrdRemarks;
                    obj.AlgoName = order.AlgoName;
                    obj.AlgoCategory = order.AlgoCategory;
                    obj.RejBy = order.RejBy;
                    obj.RejReason = order.RejReason;
                    obj.AlgoId = order.Pid;
                    obj.OrderDur = order.OrdDur;
                    obj.FillAvgPrice = order.FillAvgPrice;
                    obj.TotFillQty = order.TotFillQty;
                    obj.BluState = UFTTag.BluState;
                    obj.Status = order.Status;
                    // Node rows take TradeAmt straight from TotFillAmt, while order rows below
                    // compute it.
                    obj.TradeAmt = order.TotFillAmt;
                    obj.PCode = order.lineProduct;
                    obj.lineitem = order;
                    obj.BluLineUnderlineIcon = UFT_Stores.LineBookItem.GetUnderlinePathIcon();
                    LineOrdItemsList.Add(obj);
                }
            }
            if (ordered != null)
            {
                foreach (var order in ordered)
                {
                    // Only entries with an empty PId become rows; all others are skipped.
                    if (string.IsNullOrEmpty(order.PId))
                    {
                        obj = new UFT_Stores.LineOrdItems();
                        obj.Exchange = order.Exchange;
                        obj.TransType = order.TransactionType;
                        obj.TrdSymbol = order.TradingSymbol;
                        obj.BasketOrdId = order.BasketOrdId;
                        obj.LineOrdId = order.LineOrdId;
                        obj.PriceType = order.PriceType;
                        obj.SubLineOrdId = order.SubLineOrdId;
                        obj.Qtytofill = order.Quantity;
                        obj.PriceTofill = order.Price;
                        obj.OrdRemarks = order.OrdRemarks;
                        obj.AccId = order.Account;
                        obj.AlgoName = order.AlgoName;
                        obj.AlgoCategory = order.AlgoCat;
                        obj.AlgoId = order.AlgoId;
                        obj.RejBy = order.RejBy;
                        obj.OrderDur = order.OrdDuration;
                        obj.RejReason = order.OrderText;
                        obj.FillAvgPrice = order.FillAvgPrice;
                        obj.TotFillQty = order.TotalFillQty;
                        // For example, FillAvgPrice 101.5 with TotalFillQty 20 gives 2030.
                        obj.TradeAmt = order.FillAvgPrice * order.TotalFillQty;
                        obj.Status = order.UIStatus;
                        obj.PCode = order.PCode;
                        // The shown id drops the first 8 characters, so a 12-character BasketOrdId
                        // shows its last 4. Ids of 8 characters or fewer leave UIBasketOrdId
                        // unset.
                        if (obj.BasketOrdId.Length > 8)
                            obj.UIBasketOrdId = obj.BasketOrdId.Remove(0, 8);
                        // These rows set orderitem and leave lineitem null, so GetBluLineItems
                        // handles them in its else-if branch.
                        obj.orderitem = order;
                        obj.BluLineUnderlineIcon = UFT_Stores.LineBookItem.GetUnderlineOrderIcon();
                        // Entries without AlgoName are tagged BluAlgo and the rest
                        // BluAlgoInstruction. These tags, together with BluState above, are the
                        // texts GetLineItemOrderBookFilter looks for when it ticks check boxes.
                        if (string.IsNullOrEmpty(obj.orderitem.AlgoName))
                            obj.BluState = UFTTag.BluAlgo;
                        else
                            obj.BluState = UFTTag.BluAlgoInstruction;
                        LineOrdItemsList.Add(obj);
                    }
                }
            }
            // Recomputes the totals over the rows the grid shows after the additions.
            GetBluLineItems();
        }

        public void SetDockLayout(BluViewOnlyUnderlineWin win)
        {
            // Keeps a single window; a later call replaces it.
            uft_BluLineItemWin = win;
        }
        #endregion  

        #region Refresh Bluline Orders
        public void OpenBluLine()
        {
            try
            {
                // Refreshes only while the window is visible; a hidden window keeps its rows.
                if (uft_BluLineItemWin.IsVisible == true)
                {
                    EnableRefreshButton = true;
                    if (LineOrdItemsList.Count > 0)
                    {
                        LineOrdItemsList.Clear();
                    }
                    // Rebuilds the rows from the remembered line. UpdateGridData already
                    // recomputes when the line is valid. The extra GetBluLineItems call covers a
                    // null or id-less line, where UpdateGridData returns early and the old totals
                    // would otherwise stay.
                    UpdateGridData(CurrentLineItem);
                    GetBluLineItems();
                }
            }
            catch (Exception e)
            {
                // Errors here, including a window that was never set, are logged rather than
                // thrown.
                UFT_Helper.ShowLogMessage(e.Message, string.Empty, LogMsgType.Error);
            }
        }
        #endregion

        #region Group Summary Calculation
        /// <summary>
        /// Linu Underline Grid Summary Update
        /// </summary>
        public void GetBluLineItems()
        {
            try
            {
                // The totals are reset first because the loop below adds onto the properties with
                // +=. Without the reset, each call would add to the previous totals.
                SetBluLineSummaryColumns();
                if (CurrentLineItem != null)
                {
                    // The background changes only when a current line exists.
                    BluSummaryBack = CurrentLineItem.TransType == UFTTag.BluBuy ? greenevenbkg : Redevnbkg;
                }

                double tqty = 0;
                // Defaults to 2 decimals with DecimalFmt.
                int round = 2;
                string Digfmt = UFTConstants.DecimalFmt;
                // Counts only rows that pass the grid filter, so hidden rows never count. With no
                // visible rows, the reset values from above remain.
                if (uft_BluLineItemWin.uft_GrdMain.VisibleItems == null || uft_BluLineItemWin.uft_GrdMain.VisibleItems.Count <= 0)
                    return; 
                long lTotQty = 0, lBluFillQty = 0;
                foreach (UFT_Stores.LineOrdItems pendorder in uft_BluLineItemWin.uft_GrdMain.VisibleItems)
                {
                    // Once any visible row is on UFTTag.BluExch, 4-place rounding and DigPriceFmt
                    // apply to the whole summary, not just to that row.
                    if (pendorder.Exchange == UFTTag.BluExch)
                    {
                        Digfmt = UFTConstants.DigPriceFmt;
                        round = 4;
                    }
                    
                    // Trade and total quantities count every row, line and order alike. Each +=
                    // raises a change notification for each row.
                    lTradeQty = lTradeQty + pendorder.TotFillQty;
                    lTotalQty = lTotalQty + pendorder.Qtytofill;
                    // Only line rows feed lTotQty and lBluFillQty, and those two drive CompPerc,
                    // so order rows never change the completion percentage. Placed, unplaced and
                    // unfilled quantities come only from the line node.
                    if (pendorder.lineitem != null)
                    {
                        lTotQty += pendorder.Qtytofill;
                        lBluFillQty += pendorder.TotFillQty;
                        lPlacedQty += pendorder.lineitem.PlacedQty;
                        lUnPlacedQty += pendorder.lineitem.UnPlacedQty;
                        lUnfilledQty += pendorder.lineitem.Unfilledqty;
                        // Only positive amounts are added, here and for order rows below.
                        if (pendorder.lineitem.TotFillAmt > 0)
                        {
                            tqty += pendorder.lineitem.TotFillAmt;
                        }
                    }
                    else if (pendorder.orderitem != null)
                    {
                        if (pendorder.orderitem.FillAvgPrice > 0)
                        {
                            tqty += pendorder.orderitem.FillAvgPrice * pendorder.orderitem.TotalFillQty;
                        }
                    }
                }

                // For example, two line rows with Qtytofill 100 and 50 and fills 40 and 35 pass 75
                // and 150 to GetPercentageValue.
                CompPerc = NorenStores.bluStore.GetPercentageValue(lBluFillQty, lTotQty, round);
                // Divides all collected amounts by every fill quantity. For example, amounts 1000
                // and 3300 over fills of 10 and 30 give 4300/40 = 107.5. With no fills it shows
                // cUIDefaultNA.
                AvgPrice = lTradeQty != 0 ? (tqty / lTradeQty).ToString(Digfmt) : UFTConstants.cUIDefaultNA;
                // Rounded to the chosen 2 or 4 places, then formatted.
                TradeAmt = Math.Round(tqty, round).ToString(Digfmt);
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
            }
        }
        /// <summary>
        /// BluLine Qty Update
        /// </summary>
        public void SetBluLineSummaryColumns()
        {
            // GetBluLineItems relies on this reset before it accumulates.
            lUnPlacedQty = lTotalQty = lPlacedQty = lTradeQty = lUnfilledQty = 0;
            CompPerc = 0;
            TradeAmt = AvgPrice = UFTConstants.cUIDefaultNA;
        }
        #endregion  

        #region Local Methods
        /// <summary>
        /// Set Group Summary Refresh ButtonClick
        /// </summary>
        private void RefreshCmd()
        {
            OpenBluLine();
        }
        /// <summary>
        /// OrderBook Group Summary ClickEvent
        /// </summary>
        private void BluSummaryCmd()
        {
            ShowBluSummary();
        }
        /// <summary>
        /// Clear Filter ClickEvent
        /// </summary>
        private void ClearFilterCmd()
        {
            ClearFilterCmdClick();
        }
        #endregion

        #region Public Property
        public ObservableCollection<UFT_Stores.LineOrdItems> LineOrdItemsList
        {
            get { return bluLineItemLst; }
            // This setter and the ones below return early on an equal value, so bindings are
            // notified only of real changes.
            set
            {
                if (object.Equals(bluLineItemLst, value) == true) return;
                bluLineItemLst = value;
                RaisePropertiesChanged(nameof(LineOrdItemsList));
            }
        }
        /// <summary>
        /// Current Selected Line in Grid
        /// </summary>
        public UFT_Stores.LineOrdItems SelectedItem
        {
            get { return SelectedOrdItem; }
            set
            {
                if (object.Equals(SelectedOrdItem, value) == true) return;
                SelectedOrdItem = value;
                RaisePropertiesChanged(nameof(SelectedItem));
            }
        }
        /// <summary>
        /// Getting Current Line Selected Items in Grid
        /// </summary>
        public ObservableCollection<UFT_Stores.LineOrdItems> SelectedItems
        {
            get { return SelectedOrdLst; }
            set
            {
                if (object.Equals(SelectedOrdLst, value) == true) return;
                SelectedOrdLst = value;
                RaisePropertiesChanged(nameof(SelectedItems));
            }
        }
        /// <summary>
        /// Set Refresh Button Enable Disable Property
        /// </summary>
        public bool EnableRefreshButton
        {
            get { return IsEnableRefreshButton; }
            set
            {
                if (IsEnableRefreshButton == value) return;
                IsEnableRefreshButton = value;
                RaisePropertiesChanged(nameof(EnableRefreshButton));
            }
        }

        /// <summary>
        /// Current Line Order in Bluline Underline Grid
        /// </summary>
        public UFT_Stores.LineBookItem CurrentLineItem
        {
            get { return CurrentLineOrd; }
            set
            {
                if (object.Equals(CurrentLineOrd, value) == true) return;
                CurrentLineOrd = value;
                RaisePropertiesChanged(nameof(CurrentLineItem));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary Tradeqty
        /// </summary>
        public long lTradeQty
        {
            // Includes fills from both line and order rows; AvgPrice divides by it.
            get { return ltradeqty; }
            set
            {
                if (ltradeqty == value) return;
                ltradeqty = value;
                RaisePropertiesChanged(nameof(lTradeQty));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary TotalQty
        /// </summary>
        public long lTotalQty
        {
            get { return ltotalqty; }
            set
            {
                if (ltotalqty == value) return;
                ltotalqty = value;
                RaisePropertiesChanged(nameof(lTotalQty));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary PlacedQty
        /// </summary>
        public long lPlacedQty
        {
            get { return lplacedqty; }
            set
            {
                if (lplacedqty == value) return;
                lplacedqty = value;
                RaisePropertiesChanged(nameof(lPlacedQty));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary UnPlacedQty
        /// </summary>
        public long lUnPlacedQty
        {
            get { return lunplacedqty; }
            set
            {
                if (lunplacedqty == value) return;
                lunplacedqty = value;
                RaisePropertiesChanged(nameof(lUnPlacedQty));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary UnfilledQty
        /// </summary>
        public long lUnfilledQty
        {
            get { return lunfilledqty; }
            set
            {
                if (lunfilledqty == value) return;
                lunfilledqty = value;
                RaisePropertiesChanged(nameof(lUnfilledQty));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary AvgPrice
        /// </summary>
        public string AvgPrice
        {
            // Holds either formatted number text or cUIDefaultNA, never a raw double.
            get { return avgprice; }
            set
            {
                if (string.Equals(avgprice, value, StringComparison.Ordinal)) return;
                avgprice = value;
                RaisePropertiesChanged(nameof(AvgPrice));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary TradeAmt
        /// </summary>
        public string TradeAmt
        {
            get { return tradeamt; }
            set
            {
                if (string.Equals(tradeamt, value, StringComparison.Ordinal)) return;
                tradeamt = value;
                RaisePropertiesChanged(nameof(TradeAmt));
            }
        }
        /// <summary>
        /// Bluline OrderBook Summary CompPerc
        /// </summary>
        public double CompPerc
        {
            get { return compperc; }
            set
            {
                // Uses exact double equality.
                if (compperc == value) return;
                compperc = value;
                RaisePropertiesChanged(nameof(CompPerc));
            }
        }
        /// <summary>
        /// Get Grd Summary Control BackGround Color
        /// </summary>
        public Brush BluSummaryBack
        {
            get { return BluSummaryBackground; }
            set
            {
                // Both summary brushes are single field instances, so choosing the same side again
                // raises no notification.
                if (object.Equals(BluSummaryBackground, value) == true) return;
                BluSummaryBackground = value;
                RaisePropertiesChanged(nameof(BluSummaryBack));
            }
        }

        #endregion
    }
}
