using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Grid;
using System.Linq;
using MilaBex;
using NorenBluApi;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class BluActions
    {
        /// <summary>
        /// Unlinks each order from the basket line it is linked to: one unlink request per order,
        /// carrying the order's basket, line and sub-line ids (the reverse of the order link
        /// dialog's link request).
        /// </summary>
        public void UnlinkOrders(IEnumerable<OrderBookItem> orders)
        {
            if (orders == null)
            {
                return;
            }
            foreach (OrderBookItem item in orders)
            {
                BasketOrderParams bop = new BasketOrderParams();
                bop.TradingSymbol = item.TradingSymbol;
                bop.Token = item.Token;
                bop.ExchSeg = item.Exchange;
                bop.AcctId = item.Account;
                bop.UserId = item.User;
                bop.BasketOrderId = UFT_Convertor.GetULongValue(item.BasketOrdId);
                bop.LineOrderId = UFT_Convertor.GetULongValue(item.LineOrdId);
                if (!string.IsNullOrEmpty(item.SubLineOrdId))
                    bop.SubLineOrderId = UFT_Convertor.GetULongValue(item.SubLineOrdId);
                bop.NorenOrdNum = UFT_Convertor.GetULongValue(item.OrderNum);
                BluReqBroker.UnLinkOrderToBlu(bop, OnOrderUnlinkResponse, "Ordno - " + item.OrderNum + ", Blu - " + item.BasketOrdId);
            }
        }

        /// <summary>A refused unlink is logged with the server's reason.</summary>
        private void OnOrderUnlinkResponse(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            if (response is BasketOrderAck ack && ack.ReqStatus == "Rejected")
            {
                string request = echoBack != null ? System.Text.Encoding.ASCII.GetString(echoBack) : string.Empty;
                UFT_Helper.ShowLogMessage("Order Unlink Request Status = " + request + ", Status - 'Rejected', Reason - " + ack.BasketOrderId + "|" + ack.LineOrderId + ", " + ack.RejReason, string.Empty, NorenConstants.LogMsgType.Info);
            }
        }

        /// <summary>
        /// Opens the multi modify price window on the baskets, or on their lines (isLineBook).
        /// </summary>
        public void ShowWindow(IEnumerable<BluBookItem> baskets, bool isLineBook)
        {
            List<BluBookItem> selected = baskets?.Where(b => b != null).ToList();
            if (selected == null || selected.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Invalid Selection!", "No baskets selected", NorenConstants.IconType.Warning);
                return;
            }
            if (NorenStores.NorenWindows.bluMultiModifyPrice == null)
            {
                NorenStores.NorenWindows.bluMultiModifyPrice = new BluMultiModifyPrice();
            }
            object items = isLineBook
                ? selected.SelectMany(b => b.LineData ?? Enumerable.Empty<LineBookItem>()).ToList()
                : selected;
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.bluMultiModifyPrice, false, new object[] { items });
        }
    

        /// <summary>
        /// Sends a line to algo staging: the algo window opens on it (see AddOrUpdateLinesToStaging
        /// for several lines).
        /// </summary>
        public void AddOrUpdateLinesToStaging(LineBookItem line)
        {
            if (line == null) return;
            AddOrUpdateLinesToStaging(new List<LineBookItem> { line });
        }

        /// <summary>
        /// A line under TEA: with editAlgo its running algo's parameters open for editing (the
        /// one-line algo window), otherwise it goes to algo staging like any line.
        /// </summary>
        public void AddOrUpdateLinesToStaging(LineBookItem line, bool editAlgo)
        {
            if (line == null) return;
            if (editAlgo)
            {
                NorenStores.bluStore.openNormalAlgoMsgWindow(line);
                return;
            }
            AddOrUpdateLinesToStaging(line);
        }

        /// <summary>
        /// Sends lines to algo staging: the algo window opens on the lines that pass the block
        /// checks. algoIndex is the algo picked from the menu (-1: none picked, the window asks).
        /// </summary>
        public void AddOrUpdateLinesToStaging(IEnumerable<LineBookItem> lines, int algoIndex = -1)
        {
            if (lines == null) return;
            NorenStores.bluStore.openAlgoMsgWindowInRegion(lines.Where(l => l != null).ToList());
        }

        /// <summary>
        /// Sends the selected lines to algo staging.
        /// </summary>
        public void AddOrUpdateLinesToStg(IEnumerable<LineBookItem> lines)
        {
            AddOrUpdateLinesToStaging(lines);
        }

        /// <summary>
        /// A line under TAN goes to algo staging.
        /// </summary>
        public void AddOrUpdateLinesToAlgoStg(LineBookItem line)
        {
            AddOrUpdateLinesToStaging(line);
        }

        /// <summary>
        /// A line under TEA goes from its algo lane to staging: the algo window opens on its
        /// strategy variant.
        /// </summary>
        public void AddOrUpdateLineToStgFromAlgoLane(LineBookItem line)
        {
            if (line == null) return;
            NorenStores.bluStore.openTEA_StratVariantSpecificAlgoMsgWindow(line);
        }

        /// <summary>
        /// Under-lines reassigned to the algo lane: the algo window opens on them.
        /// </summary>
        public void AddOrUpdateLinesToAlgoLane(List<LineBookItem> lines)
        {
            AddOrUpdateLinesToStaging(lines);
        }

        /// <summary>
        /// Rejects (cancels) a line or sub-line once the cancel check passes; with isLock the
        /// reason for a refusal is shown.
        /// </summary>
        public void RejectLine(LineBookItem line, bool isLock = true)
        {
            if (line == null || !DataValidator.ValidatForCancel(line, isLock)) return;
            if (string.IsNullOrEmpty(line.SubLineOrdId))
                CancelLinesLineByLine(new List<LineBookItem> { line });
            else
                CancelSubLinesLineByLine(new List<LineBookItem> { line });
        }

        /// <summary>
        /// Puts a line (another user's or algo line) into pending fix (PendingBlu).
        /// </summary>
        public void ConvertAlgoLine_PendingAssignStatus(LineBookItem line)
        {
            if (line == null) return;
            NorenStores.bluStore.RequestPendBlu(new ObservableCollection<LineBookItem> { line });
        }

        /// <summary>
        /// Opens the line modify window on a line that may be modified (the reason for a refusal
        /// is shown with bDisplayErr).
        /// </summary>
        public void ModifyBlu(LineBookItem line, bool bDisplayErr)
        {
            string message = string.Empty;
            if (line == null || !DataValidator.CanModifyLine(line, ref message, bDisplayErr, false))
                return;
            NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { line, true, false });
        }

        /// <summary>
        /// Opens the line modify window on a line, or on an under-line (sub-line) that may be
        /// modified.
        /// </summary>
        public void ModifyLine(LineBookItem line, bool isUnderLine = false)
        {
            if (!isUnderLine)
            {
                ModifyBlu(line, true);
                return;
            }
            string message = string.Empty;
            if (line == null || !DataValidator.CanModifySubLine(line, ref message, true))
                return;
            NorenStores.uft_GCommands.OpenWindow(BrineLor.MODFLStr, new object[] { line, true, false });
        }

        /// <summary>
        /// Takes the selected lines over for the logged-in user; with validate only lines that
        /// pass the place-line check.
        /// </summary>
        public void ReassignLinesToSelf(IList<GridRowInfo> rows, bool validate)
        {
            if (rows == null || rows.Count == 0) return;
            List<LineBookItem> lines = new List<LineBookItem>();
            string message = string.Empty;
            foreach (GridRowInfo row in rows)
            {
                if (row.Row is LineBookItem line && (!validate || DataValidator.ValidateForAddLine(line, ref message, rows.Count == 1)))
                    lines.Add(line);
            }
            if (lines.Count > 0)
                ReassignLines(lines);
        }

        /// <summary>
        /// Opens the Blu alert window on the selected lines, as the Blu book's Blu scrip alert
        /// does on its baskets (OpenBluBookViewModel.cmdBluScripAlert_Executed). alertType names
        /// the kind of alert; fromBasket marks a call from the basket book.
        /// </summary>
        public void SendMultiAlertsFromLineBookSelected(IEnumerable<LineBookItem> lines, string alertType, bool fromBasket)
        {
            List<LineBookItem> selected = lines?.Where(l => l != null).ToList();
            if (selected == null || selected.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, BrineLor.Error, BrineLor.SelectBsktAlert, NorenConstants.IconType.Hand);
                return;
            }
            if (NorenStores.bluScripAlertVM == null)
                NorenStores.bluScripAlertVM = new BluScripAlertVM();
            NorenStores.uft_GCommands.OpenWindow(BrineLor.BluAlAct, null);
            NorenStores.bluScripAlertVM.ClearAllValuesOnBluScreen();
            NorenStores.bluScripAlertVM.WinTitle = BrineLor.Blusafs;
            foreach (LineBookItem line in selected)
                NorenStores.bluScripAlertVM.ReceiveSelectedItems(null, line);
        }

        /// <summary>
        /// Opens the multi modify price window on the selected lines.
        /// </summary>
        public void ModifyLineInBasketOrder(IEnumerable<LineBookItem> lines, bool fromBluBook)
        {
            List<LineBookItem?> items = lines?.Where(l => l != null).ToList<LineBookItem?>();
            if (items == null || items.Count == 0) return;
            ShowMultiModifyPrice(items);
        }

        /// <summary>
        /// Opens the multi modify price window on the baskets (from the line book: the baskets
        /// of the selected lines).
        /// </summary>
        public void ModifyBluPrice(IEnumerable<BluBookItem> baskets, bool fromLineBook)
        {
            List<BluBookItem> items = baskets?.Where(b => b != null).ToList();
            if (items == null || items.Count == 0) return;
            ShowMultiModifyPrice(items);
        }

        private static void ShowMultiModifyPrice(object items)
        {
            if (NorenStores.NorenWindows.bluMultiModifyPrice == null)
                NorenStores.NorenWindows.bluMultiModifyPrice = new BluMultiModifyPrice();
            UFT_Invoker.InvokeWindow(NorenStores.NorenWindows.bluMultiModifyPrice, false, new object[] { items });
        }

        /// <summary>
        /// Opens the manual fill of a line, or of its basket (isBasket), when the line may be
        /// cancelled; cash segment lines have their own command.
        /// </summary>
        public void LoadManualLine(LineBookItem line, bool isBasket)
        {
            if (line == null || !DataValidator.ValidatForCancel(line, true)) return;
            object target = isBasket ? NorenStores.bluStore.GetBluBkLines(line.BasketOrdId) : line;
            if (target == null) return;
            NorenStores.uft_GCommands.OpenWindow(line.ExchSeg == MilaBex.Constants.CASH_STR ? "BookManualFillCashSegCommand" : "BookManualFillCommand", target);
        }

        /// <summary>
        /// Asks again for the current algo execution of a line (its VWAP and fills).
        /// </summary>
        public void Refresh_Vwap(LineBookItem line)
        {
            if (line == null) return;
            NorenStores.bluStore.getCurAlgoExeInfoOrder(line.BasketOrdId, line.LineOrdId, line.SubLineOrdId);
        }
    }
}
