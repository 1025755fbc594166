/*
 * Builds a delimited report from trade report items and lets the user save it through a file
 * dialog. Each of the three list-based exporters walks every item, emits its own fixed column set
 * in a fixed order, ends the row, and passes the filled exporter to the shared ExportToCsv
 * overload. That overload builds the suggested file name from the caller's prefixes, writes the
 * file only if the user confirms the dialog, and can then open the saved file.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Windows;

namespace SyvaDex
{
     public static class ReportGenerator
    {
        #region Export to csv
        /// <summary>
        /// Writes the full 26-column layout with every column read straight from the item as
        /// stored, including strike, option type, book type name and the open/close and
        /// cover/uncover flags.
        /// </summary>
        public static void ExportToCsv(List<ReportItem> list, string ext, string orderType, bool userProvidedTrdStatusCode, List<string> fileNamePrefixes)
        {
            // A null or empty list returns before any exporter or dialog is created, so the user
            // sees no prompt when there is nothing to export.
            if (list == null || list.Count <= 0)
                return;
            // The loop counts from 1 to this value and the switch maps each count to one column,
            // so columns come out in case order; changing the count without adding or removing a
            // case changes which columns are written.
            var totNumCols = 26;
            // The extension given to the exporter falls back to ".csv" when the caller passes null
            // or an empty string.
            if (string.IsNullOrEmpty(ext))
                ext = ".csv";
            var csv = new UFT_Stores.CsvExporter(ext);

            foreach (var item in list)
            {
                // Each pass of the inner loop appends one cell, passing the value together with
                // its header label, so one item yields one row in case order.
                for (var i = 1; i <= totNumCols; i++)
                {
                    switch (i)
                    {
                        case 1:
                            csv.AppChars(item.trdNum, "TRD ID");
                            break;
                        case 2:
                            csv.AppChars(item.trdStatus, "STATUS");
                            break;
                        case 3:
                            csv.AppChars(item.instr, "INSTR");
                            break;
                        case 4:
                            csv.AppChars(item.symbol, "SYM");
                            break;
                        case 5:
                            csv.AppChars(item.expDate, "EXPIRY DATE");
                            break;
                        case 6:
                            csv.AppChars(item.strike, "STRIKE PRC");
                            break;
                        case 7:
                            csv.AppChars(item.optionType, "OPT TYPE");
                            break;
                        case 8:
                            csv.AppChars(item.securityName, "SEC NAME");
                            break;
                        case 9:
                            csv.AppChars(item.bookType, "BKTYPE");
                            break;
                        case 10:
                            csv.AppChars(item.bookTypeName, "BOOK TYPE");
                            break;
                        case 11:
                            csv.AppChars(item.mrktType, "MKT TYPE");
                            break;
                        case 12:
                            csv.AppChars(item.exchUserId, "EXCH USER ID");
                            break;
                        case 13:
                            csv.AppChars(item.branchNum, "BRNCH ID");
                            break;
                        case 14:
                            csv.AppChars(item.buySell, "SIDE");
                            break;
                        case 15:
                            csv.AppChars(item.trdQty, "Q");
                            break;
                        case 16:
                            csv.AppChars(item.trdPrice, "PRICE");
                            break;
                        case 17:
                            csv.AppChars(item.procli, "P/C");
                            break;
                        case 18:
                            csv.AppChars(item.account, "ACCNT");
                            break;
                        case 19:
                            csv.AppChars(item.pCode, "PCODE");
                            break;
                        case 20:
                            csv.AppChars(item.oCFlag, "O/C F");
                            break;
                        case 21:
                            csv.AppChars(item.cUFlag, "C/U F");
                            break;
                        case 22:
                            csv.AppChars(item.activityTime, "TRADE DATE");
                            break;
                        case 23:
                            csv.AppChars(item.lastModTime, "LAST MODIFIED DATE");
                            break;
                        case 24:
                            csv.AppChars(item.orderNum, "ORD ID");
                            break;
                        case 25:
                            csv.AppChars(item.oppBrokerId, "OBKR ID");
                            break;
                        case 26:
                            csv.AppChars(item.ordEnterModTime, "ENTD MODD TIME");
                            break;
                    }
                }
                // Ends the current item's row so the next item starts a new one.
                csv.NewLine();
            }
            // Hands the filled exporter to the overload that asks for a path, writes the file and
            // offers to open it.
            ExportToCsv(csv, orderType, userProvidedTrdStatusCode, fileNamePrefixes);
        }
        /// <summary>
        /// Writes a 24-column layout that drops strike, option type, book type name and the flags,
        /// and adds instrument type and auction columns; symbol comes before instrument here, the
        /// reverse of the first layout.
        /// </summary>
        public static void ExportToCsv_New(List<ReportItem> list, string ext, string orderType, bool userProvidedTrdStatusCode, List<string> fileNamePrefixes)
        {
            if (list == null || list.Count <= 0)
                return;
            var totNumCols = 24;
            if (string.IsNullOrEmpty(ext))
                ext = ".csv";
            var csv = new UFT_Stores.CsvExporter(ext);

            foreach (var item in list)
            {
                for (var i = 1; i <= totNumCols; i++)
                {
                    switch (i)
                    {
                        case 1:
                            csv.AppChars(item.trdNum, "TRD_ID");
                            break;
                        case 2:
                            csv.AppChars(item.trdStatus, "STATUS");
                            break;
                        case 3:
                            csv.AppChars(item.symbol, "SYM");
                            break;
                        case 4:
                            csv.AppChars(item.instr, "INSTR");
                            break;
                        case 5:
                            csv.AppChars(item.securityName, "SEC NAME");
                            break;
                        case 6:
                            csv.AppChars(item.instType, "INST TYPE");
                            break;
                        case 7:
                            csv.AppChars(item.bookType, "BKTYPE");
                            break;
                        case 8:
                            csv.AppChars(item.mrktType, "MKT TYPE");
                            break;
                        case 9:
                            csv.AppChars(item.exchUserId, "EXCH USER ID");
                            break;
                        case 10:
                            csv.AppChars(item.branchNum, "BRNCH ID");
                            break;
                        case 11:
                            csv.AppChars(item.buySell, "SIDE");
                            break;
                        case 12:
                            csv.AppChars(item.trdQty, "Q");
                            break;
                        case 13:
                            csv.AppChars(item.trdPrice, "PRICE");
                            break;
                        case 14:
                            csv.AppChars(item.procli, "P/C");
                            break;
                        case 15:
                            csv.AppChars(item.account, "ACCNT");
                            break;
                        case 16:
                            csv.AppChars(item.pCode, "PCODE");
                            break;
                        case 17:
                            // The AUCT_TYPE column is written with an empty value for every row,
                            // so it is always blank.
                            csv.AppChars(string.Empty, "AUCT_TYPE");
                            break;
                        case 18:
                            csv.AppChars(item.auctionNum, "AUCT_NUM");
                            break;
                        case 19:
                            csv.AppChars(item.auctionMktType, "AUCT_MKTTYPE");
                            break;
                        case 20:
                            csv.AppChars(item.activityTime, "TRADE DATE");
                            break;
                        case 21:
                            csv.AppChars(item.lastModTime, "LAST MODIFIED DATE");
                            break;
                        case 22:
                            csv.AppChars(item.orderNum, "ORD ID");
                            break;
                        case 23:
                            // INT ORD ID is likewise always written empty.
                            csv.AppChars(string.Empty, "INT ORD ID");
                            break;
                        case 24:
                            csv.AppChars(item.ordEnterModTime, "ENTD MODD TIME");
                            break;
                    }
                }
                csv.NewLine();
            }
            ExportToCsv(csv, orderType, userProvidedTrdStatusCode, fileNamePrefixes);
        }
        /// <summary>
        /// Writes a layout whose expiry, strike and option type are derived from the item's scrip
        /// data rather than taken as stored, and which adds settlement and exchange user info
        /// columns.
        /// </summary>
        public static void ExportToCsv_New_FA(List<ReportItem> list, string ext, string orderType, bool userProvidedTrdStatusCode, List<string> fileNamePrefixes)
        {
            if (list == null || list.Count <= 0)
                return;
            var totNumCols = 26;
            if (string.IsNullOrEmpty(ext))
                ext = ".csv";
            var csv = new UFT_Stores.CsvExporter(ext);

            foreach (var item in list)
            {
                for (var i = 1; i <= totNumCols; i++)
                {
                    switch (i)
                    {
                        case 1:
                            csv.AppChars(item.trdNum, "TRD_ID");
                            break;
                        case 2:
                            csv.AppChars(item.trdStatus, "STATUS");
                            break;
                        case 3:
                            csv.AppChars(item.symbol, "SYM");
                            break;
                        case 4:
                            csv.AppChars(item.instr, "INSTR");
                            break;
                        case 5:
                            // The expiry string is reformatted as yyyyMMdd and upper-cased; the
                            // null-conditional keeps a null result null instead of throwing.
                            csv.AppChars(UFT_Convertor.GetFormattedDate(item.expDate, "yyyyMMdd")?.ToUpper(), "EXPIRY DATE");
                            break;
                        case 6:
                            // Reads item.scripData, so every item needs scrip data for this
                            // layout; strike 1500 formats as "1500.00" and becomes "1500", while
                            // 1500.5 stays "1500.50".
                            csv.AppChars(item.scripData.StrikePrice.ToString("0.00").Replace(".00", string.Empty), "STRIKE PRC");
                            break;
                        case 7:
                            // Option type also comes from scrip data, not from the item's own
                            // optionType property.
                            csv.AppChars(item.scripData.OptionType, "OPT TYPE");
                            break;
                        case 8:
                            csv.AppChars(item.securityName, "SEC NAME");
                            break;
                        case 9:
                            csv.AppChars(item.bookType, "BKTYPE");
                            break;
                        case 10:
                            csv.AppChars(item.mrktType, "MKT TYPE");
                            break;
                        case 11:
                            csv.AppChars(item.exchUserId, "EXCH USER ID");
                            break;
                        case 12:
                            csv.AppChars(item.branchNum, "BRNCH ID");
                            break;
                        case 13:
                            csv.AppChars(item.buySell, "SIDE");
                            break;
                        case 14:
                            csv.AppChars(item.trdQty, "Q");
                            break;
                        case 15:
                            csv.AppChars(item.trdPrice + "x0", "PRICE");
                            break;
                        case 16:
                            csv.AppChars(item.procli, "P/C");
                            break;
                        case 17:
                            csv.AppChars(item.account, "ACCNT");
                            break;
                        case 18:
                            csv.AppChars(item.pCode, "PCODE");
                            break;
                        case 19:
                            csv.AppChars(item.setlMnt, "SETL_MNT");
                            break;
                        case 20:
                            csv.AppChars(item.activityTime, "TRADE DATE");
                            break;
                        case 21:
                            csv.AppChars(item.lastModTime, "LAST MODIFIED DATE");
                            break;
                        case 22:
                            csv.AppChars(item.orderNum, "ORD ID");
                            break;
                        case 23:
                            csv.AppChars(item.oppBrokerId, "OBKR_ID");
                            break;
                        case 24:
                            csv.AppChars(item.ordEnterModTime, "ENTD MODD TIME");
                            break;
                        case 25:
                            csv.AppChars(item.exchUsrInfo, "OBKR ID");
                            break;
                    }
                }
                csv.NewLine();
            }
            ExportToCsv(csv, orderType, userProvidedTrdStatusCode, fileNamePrefixes);
        }
        /// <summary>
        /// Shared by all three exporters: suffixes the prefixes with the report type, shows a save
        /// dialog, writes the file, then asks whether to open it.
        /// </summary>
        public static void ExportToCsv(UFT_Stores.CsvExporter csv, string orderType, bool userProvidedTrdStatusCode, List<string> fileNamePrefixes)
        {
            // A null exporter returns without showing a dialog.
            if (csv == null)
                return;
            // orderType drives both the dialog's default extension and its filter; it also falls
            // back to ".csv" when empty.
            if (string.IsNullOrEmpty(orderType))
                orderType = ".csv";
            // The flag picks "_INT" or "_EXT" as the marker placed into the file name.
            var typeOfReport = userProvidedTrdStatusCode ? "_INT" : "_EXT";

            // Insert changes the caller's list in place, so the marker stays in it afterwards;
            // prefixes ["TRADES","NSE"] become ["TRADES","_INT","NSE"], joined by "_" into
            // "TRADES__INT_NSE".
            if (fileNamePrefixes != null && fileNamePrefixes.Count > 0)
                fileNamePrefixes.Insert(1, typeOfReport);
            // Any orderType other than ".csv" gives a text-document filter, for example ".txt"
            // shows "Text Document (*.txt)".
            System.Windows.Forms.SaveFileDialog sfd = new()
            {
                FileName = string.Join("_", fileNamePrefixes),
                DefaultExt = orderType,
                Title = "Save File",
                Filter = orderType == ".csv" ? "CSV Format (*.csv)|*.csv" : "Text Document (*.txt)|*.txt"
            };
            // Process save file dialog box results...
            if (sfd.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Writing, the follow-up prompt and opening the file share one try, so a failure
                // in any of them goes to the common handler instead of escaping.
                try
                {
                    csv.WriteToFile(sfd.FileName);
                    // Shown only after WriteToFile returns, so the prompt appears only for a
                    // written file.
                    var result = UFT_Helper.ShowMessageBox(null, "Export to Excel completed", "Do you want to open the csv file?",
                        NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.info, true);
                    if (result == (int)System.Windows.Forms.DialogResult.OK)
                        ApiUtils.Safe_StartProcess(sfd.FileName);
                }
                catch (Exception e)
                {
                    // Exceptions are passed to the application's handler and not rethrown, so the
                    // caller gets no sign that the export failed.
                    UFT_Helper.HandleException(e);
                }
            }
        }
        #endregion
    }
}
