/*
 * Builds depository transfer reports from the broker's report stream and writes them as delimited
 * files the user saves to disk. One of six public Generate methods is called; it checks the user's
 * privilege, bumps requestId, clears the shared item list, sets at most one output-mode flag and
 * asks the broker for a report, passing a response handler and the id as tag. The handler runs
 * each callback on the UI dispatcher, turns every streamed message whose tag matches into an
 * eDisItem, and on the final callback picks an exporter from the flags. Exporters lay out fixed
 * columns per item, and two save helpers show a save dialog, write the file and offer to open it.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using UserPrev = MilaBex.NorenConstants.UserPrev;
using IconType = MilaBex.NorenConstants.IconType;
using LogMsgType = MilaBex.NorenConstants.LogMsgType;
using MsgBoxButtons = MilaBex.NorenConstants.MsgBoxButtons;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// One report row built from a streamed report message by AddReportItem, or a header row built
    /// by ExportSummaryReport, whose column texts are put in its fields; the exporters read its
    /// fields to fill cells.
    /// </summary>
    public sealed class eDisItem
    {
        private int id;
        private string date;
        private string entryTime;
        /// <summary>
        /// Upload exports write this default in their second column, and AddReportItem never
        /// changes it; the file exports write the same value straight from the same key.
        /// </summary>
        private string recordType = n.cor(-184319498);
        /// <summary>
        /// Same pattern as recordType: its default lands in the third column of each upload export
        /// unless SetRecordSubType is called.
        /// </summary>
        private string recordSubType = n.cor(-184409973);
        /// <summary>
        /// Filled by AddReportItem from the message but not read by any exporter here.
        /// </summary>
        private string settlementDate;
        private string accountId;
        private string isin;
        private string dpAccountNumber;
        private string clientId;
        private string dpId;
        /// <summary>
        /// Kept as text after AddReportItem formats the number, so exporters can append a suffix by
        /// plain string concatenation.
        /// </summary>
        private string qty;
        private string transactionId;
        private string transactionResponseId;
        /// <summary>
        /// AddReportItem sets every data row to the same value that the file and upload exports
        /// write literally in column 11.
        /// </summary>
        private string status;

        public eDisItem ()
        {
        }

        public int ID
        {
            get
            {
                return this.id;
            }
            set
            {
                this.id = value;
            }
        }

        public string Date
        {
            get
            {
                return this.date;
            }
            set
            {
                this.date = value;
            }
        }

        public string GetEntryTime ()
        {
            return this.entryTime;
        }

        public void SetEntryTime (string value)
        {
            this.entryTime = value;
        }

        public string GetRecordType ()
        {
            return this.recordType;
        }

        public void SetRecordType (string value)
        {
            this.recordType = value;
        }

        public string GetRecordSubType ()
        {
            return this.recordSubType;
        }

        public void SetRecordSubType (string value)
        {
            this.recordSubType = value;
        }

        public string GetSettlementDate ()
        {
            return this.settlementDate;
        }

        public void SetSettlementDate (string value)
        {
            this.settlementDate = value;
        }

        public string GetAccountId ()
        {
            return this.accountId;
        }

        public void SetAccountId (string value)
        {
            this.accountId = value;
        }

        public string Isin
        {
            get
            {
                return this.isin;
            }
            set
            {
                this.isin = value;
            }
        }

        /// <summary>
        /// Holds the full DP account number only when it is longer than 15 characters; otherwise it
        /// stays null and the exports write that null cell.
        /// </summary>
        public string GetDpAccountNumber ()
        {
            return this.dpAccountNumber;
        }

        public void SetDpAccountNumber (string value)
        {
            this.dpAccountNumber = value;
        }

        /// <summary>
        /// Everything after the first 8 characters of the DP account number, set only in the same
        /// long-number case.
        /// </summary>
        public string GetClientId ()
        {
            return this.clientId;
        }

        public void SetClientId (string value)
        {
            this.clientId = value;
        }

        /// <summary>
        /// First 8 characters of the DP account number, set only when the number is longer than 15
        /// characters.
        /// </summary>
        public string GetDpId ()
        {
            return this.dpId;
        }

        public void SetDpId (string value)
        {
            this.dpId = value;
        }

        public string Qty
        {
            get
            {
                return this.qty;
            }
            set
            {
                this.qty = value;
            }
        }

        /// <summary>
        /// Used in columns 8 and 9 of the file exports and column 8 of the CDSL and MF uploads.
        /// </summary>
        public string GetTransactionId ()
        {
            return this.transactionId;
        }

        public void SetTransactionId (string value)
        {
            this.transactionId = value;
        }

        /// <summary>
        /// Only the NSDL upload reads this, in place of the transaction id in column 8.
        /// </summary>
        public string GetTransactionResponseId ()
        {
            return this.transactionResponseId;
        }

        public void SetTransactionResponseId (string value)
        {
            this.transactionResponseId = value;
        }

        public string GetStatus ()
        {
            return this.status;
        }

        public void SetStatus (string value)
        {
            this.status = value;
        }
    }
    
    internal static partial class eDisReportGen
    {
        /// <summary>
        /// Tag sent with each request and compared with the ASCII text of each response header;
        /// only chunks carrying the latest id are kept, so answers to earlier requests are dropped.
        /// </summary>
        private static int requestId = 0;
        /// <summary>
        /// Mode flags read by OnReportResponse when a report completes; each Generate method that
        /// uses that handler sets at most one of them to true.
        /// </summary>
        private static bool cdslUpload = false;
        private static bool edisFile = false;
        private static bool nsdlUpload = false;
        private static bool mfFile = false;
        private static bool mfUpload = false;
        /// <summary>
        /// Read only when the report completes, not when it is requested, so a change made while
        /// the request is running still reaches the file. The three upload exports write nothing if
        /// UploadReference is null or empty.
        /// </summary>
        public static string UploadReference = string.Empty;
        public static string UploadSource = string.Empty;
        
        /// <summary>
        /// Items of the current request in arrival order; every Generate method clears it, so a
        /// list never mixes two requests.
        /// </summary>
        private static List<eDisItem> reportItems = new List<eDisItem>();
        
        /// <summary>
        /// Cleared at the start of every request alongside reportItems.
        /// </summary>
        private static List<eDisItem> secondaryItems = new List<eDisItem>();

        /// <summary>
        /// Starts a report that OnReportResponse turns into a CDSL upload file when uploadFormat is
        /// non-null and into the summary report when it is null; the argument's value is never read
        /// beyond the null check.
        /// </summary>
        public static void GenerateEdisReport (object uploadFormat)
        {
            // Only Admin and Manager users get past this check; anyone else gets an error box, and
            // no request is sent and no state changes.
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            // Bumping before clearing the list means any chunk still arriving for the old id fails
            // the tag check and cannot refill the new list.
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            cdslUpload = uploadFormat != null;
            edisFile = false;
            nsdlUpload = false;
            mfFile = false;
            mfUpload = false;
            // requestId goes out as text; the handler compares it with the response header decoded
            // as ASCII, so the broker is expected to echo this tag back.
            NorenStores.reqBroker.GeteDISReport (OnReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Same flow as GenerateEdisReport, but the completed report is written by ExportEdisFile.
        /// </summary>
        public static void GenerateEdisFileReport ()
        {
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            edisFile = true;
            cdslUpload = false;
            nsdlUpload = false;
            mfFile = false;
            mfUpload = false;
            NorenStores.reqBroker.GeteDISReport (OnReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Uses the NSDL request instead of the standard one; the completed report goes to
        /// ExportNsdlUpload.
        /// </summary>
        public static void GenerateNsdlReport ()
        {
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            nsdlUpload = true;
            edisFile = false;
            cdslUpload = false;
            mfFile = false;
            mfUpload = false;
            // Shares OnReportResponse with the other report kinds; only the nsdlUpload flag
            // decides the output.
            NorenStores.reqBroker.GeteDISReportinNSDL (OnReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Requests the MF report and routes its result to ExportMfFile through the mfFile flag.
        /// </summary>
        public static void GenerateMfFileReport ()
        {
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            nsdlUpload = false;
            edisFile = false;
            cdslUpload = false;
            mfFile = true;
            mfUpload = false;
            NorenStores.reqBroker.GeteDISReportMF (OnReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Requests the MF report and routes its result to ExportMfUpload through the mfUpload
        /// flag.
        /// </summary>
        public static void GenerateMfUploadReport ()
        {
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            nsdlUpload = false;
            edisFile = false;
            cdslUpload = false;
            mfFile = false;
            mfUpload = true;
            NorenStores.reqBroker.GeteDISReportMF (OnReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Leaves the mode flags as they are, which does not matter because its handler,
        /// OnMfReportResponse, never reads them and always writes the summary report.
        /// </summary>
        public static void GenerateMfReport ()
        {
            if (NorenStores.userData.UserPrivilege != UserPrev.Admin && NorenStores.userData.UserPrivilege != UserPrev.Manager)
            {
                UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050413), IconType.Error);
                return;
            }
            UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184048955), IconType.Information);
            requestId++;
            reportItems.Clear();
            secondaryItems.Clear();
            NorenStores.reqBroker.GeteDISReportMF (OnMfReportResponse, requestId.ToString());
        }

        /// <summary>
        /// Same chunk and completion handling as OnReportResponse, except that completion always
        /// leads to ExportSummaryReport.
        /// </summary>
        private static void OnMfReportResponse (IExtensible message, bool isComplete, byte[] header, byte[] payload)
        {
            // Invoke blocks the caller until the body has run on the UI thread, so the shared list
            // and dialogs are touched in step with other dispatcher work.
            Application.Current.Dispatcher.Invoke(() =>
            {
                string tag = string.Empty;
                if (header != null)
                {
                    // A null header leaves the tag empty, and an empty tag never equals the text
                    // of requestId, so that callback is ignored.
                    tag = Encoding.ASCII.GetString(header);
                }
                if (!isComplete)
                {
                    // Chunks with no payload, or whose payload does not deserialize, are dropped
                    // without a message.
                    if (payload == null)
                    {
                        return;
                    }
                    EdisReportMsg response = MilaBex.UFT_Convertor.ProtoDeSerializer<EdisReportMsg> (payload, true);
                    if (response == null)
                    {
                        return;
                    }
                    // A chunk whose tag does not match the current requestId belongs to an earlier
                    // request and is skipped.
                    if (tag == requestId.ToString())
                    {
                        AddReportItem (response);
                        return;
                    }
                }
                else if (tag == requestId.ToString())
                {
                    // The final callback's payload is not read; only the items gathered from
                    // earlier chunks decide between the summary export and the empty-report error.
                    if (reportItems.Count > 0)
                    {
                        UFT_Helper.ShowLogMessage (n.cor(-184050326), string.Empty, LogMsgType.Info);
                        UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184050326), IconType.Information);
                        ExportSummaryReport ();
                        return;
                    }
                    UFT_Helper.ShowLogMessage (n.cor(-184050314), string.Empty, LogMsgType.Info);
                    UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050314), IconType.Error);
                    return;
                }
            });
        }

        /// <summary>
        /// Receives each streamed chunk of a report request. Chunks with isComplete false are
        /// deserialized and added; the one with isComplete true triggers export, but only if its
        /// tag matches the latest requestId.
        /// </summary>
        private static void OnReportResponse (IExtensible message, bool isComplete, byte[] header, byte[] payload)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string tag = string.Empty;
                if (header != null)
                {
                    tag = Encoding.ASCII.GetString(header);
                }
                // For example, with requestId at 3, a chunk tagged "2" from an earlier click is
                // deserialized but never added.
                if (!isComplete)
                {
                    if (payload == null)
                    {
                        return;
                    }
                    EdisReportMsg response = MilaBex.UFT_Convertor.ProtoDeSerializer<EdisReportMsg> (payload, true);
                    if (response == null)
                    {
                        return;
                    }
                    if (tag == requestId.ToString())
                    {
                        AddReportItem (response);
                        return;
                    }
                }
                else if (tag == requestId.ToString())
                {
                    // An empty result shows the error box and writes nothing, whatever mode flag
                    // is set.
                    if (reportItems.Count > 0)
                    {
                        UFT_Helper.ShowLogMessage (n.cor(-184050326), string.Empty, LogMsgType.Info);
                        UFT_Helper.ShowMessageBox (null, n.cor(-184416584), n.cor(-184050326), IconType.Information);
                        // The flags are tested in this fixed order, and the first true one picks
                        // the exporter. If none is set, as after GenerateEdisReport with a null
                        // format, the summary report is written.
                        if (cdslUpload)
                        {
                            // Reads UploadReference now, so the value at completion time is what
                            // goes into the file.
                            ExportCdslUpload (UploadReference, UploadSource);
                            return;
                        }
                        if (edisFile)
                        {
                            ExportEdisFile ();
                            return;
                        }
                        if (nsdlUpload)
                        {
                            ExportNsdlUpload (UploadReference, UploadSource);
                            return;
                        }
                        if (mfFile)
                        {
                            ExportMfFile ();
                            return;
                        }
                        if (mfUpload)
                        {
                            ExportMfUpload (UploadReference, UploadSource);
                            return;
                        }
                        ExportSummaryReport ();
                        return;
                    }
                    // Reached when the request completed with no item kept, because the stream
                    // sent none or every chunk was dropped.
                    UFT_Helper.ShowLogMessage (n.cor(-184050314), string.Empty, LogMsgType.Info);
                    UFT_Helper.ShowMessageBox (null, n.cor(-184319985), n.cor(-184050314), IconType.Error);
                    return;
                }
            });
        }

        /// <summary>
        /// Converts one report message into a data row and appends it to reportItems. Any exception
        /// while reading the message, such as a null DpAcctNum, is logged and that row is not
        /// added.
        /// </summary>
        private static void AddReportItem (EdisReportMsg message)
        {
            if (message == null)
            {
                return;
            }
            try
            {
                eDisItem item = new eDisItem();
                // IDs are 1-based in arrival order: the first kept message gets 1, the fifth gets
                // 5.
                item.ID = reportItems.Count + 1;
                // The null-conditional means a null result from GetFormattedDate leaves Date null
                // instead of throwing.
                item.Date = MilaBex.UFT_Convertor.GetFormattedDate(message.Date, n.cor(-184049000))?.ToUpper();
                item.SetSettlementDate(message.SetlDate);
                item.SetEntryTime(MilaBex.UFT_Convertor.GetDateAndTimeFromUnixTime(message.NorenTimeStamp, string.Empty));
                item.SetAccountId(message.AcctId);
                item.Isin = message.Isin;
                // The account number is split only when it has at least 16 characters. For example
                // "1234567890123456" gives DpId "12345678" and ClientId "90123456"; a 15-character
                // number leaves all three fields null.
                if (message.DpAcctNum.Length > 15)
                {
                    item.SetDpAccountNumber(message.DpAcctNum);
                    item.SetDpId(message.DpAcctNum.Substring(0, 8));
                    item.SetClientId(message.DpAcctNum.Substring(8));
                }
                // The quantity is turned into text with a fixed format, and then every match of a
                // second fixed text is removed from it.
                string qty = message.Qty.ToString(n.cor(-184303009));
                item.Qty = qty.Replace(n.cor(-184293618), string.Empty);
                item.SetTransactionId(message.EdisTranId);
                item.SetTransactionResponseId(message.EdisTranRespId);
                item.SetStatus(n.cor(-184317514));
                reportItems.Add(item);
            }
            catch (Exception ex)
            {
                // Logging here keeps one bad message from ending the whole stream; the remaining
                // chunks are still added.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Writes the eight-column summary with a header row on top, then passes it to SaveReport.
        /// Nothing is written if no items were collected.
        /// </summary>
        private static void ExportSummaryReport ()
        {
            if (reportItems.Count <= 0)
            {
                return;
            }
            // Must match the number of case labels below; any column number beyond them would
            // match no case and add nothing.
            int columnCount = 8;
            CsvExporter exporter = new CsvExporter(n.cor(-184317131));
            eDisItem header = new eDisItem();
            header.Date = n.cor(-184341642);
            header.SetAccountId(n.cor(-184048981));
            header.Isin = n.cor(-184048966);
            header.SetClientId(n.cor(-184049079));
            header.SetDpId(n.cor(-184049084));
            header.Qty = n.cor(-184328679);
            header.SetTransactionId(n.cor(-184049072));
            header.SetStatus(n.cor(-184049044));
            // The header is placed inside reportItems itself, so the list now holds one extra row.
            // Generate methods clear the list, so each new request starts without it.
            reportItems.Insert(0, header);
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(item.Date, n.cor(-184386014));
                            break;
                        case 2:
                            exporter.Append(item.GetAccountId(), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetClientId(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.GetDpId(), n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(item.Qty, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 8:
                            exporter.Append(item.GetStatus(), n.cor(-184386014));
                            break;
                    }
                }
                // The header row is recognised by its Date text, and only data rows get the extra
                // trailing value, which uses the same text that was passed to the exporter's
                // constructor.
                if (item.Date != n.cor(-184341642))
                {
                    exporter.Append(n.cor(-184317131));
                }
                // Called once per row after its last cell, header row included.
                exporter.RemoveTailSplitter();
            }
            // The summary goes through SaveReport, which proposes a fixed file name, unlike the
            // upload files, whose names carry a timestamp.
            SaveReport(exporter);
        }

        /// <summary>
        /// Writes the 18-column EDIS file, one line per item with no header, and saves it with
        /// SaveReport. Unlike the upload exports, it does not require UploadReference and writes
        /// whatever the two upload fields hold.
        /// </summary>
        private static void ExportEdisFile ()
        {
            if (reportItems.Count <= 0)
            {
                return;
            }
            int columnCount = 18;
            CsvExporter exporter = new CsvExporter(n.cor(-184293618));
            // Starts with an empty line before the first data row.
            exporter.AppendLine();
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 2:
                            // Columns 2 and 3 use the same keys as the eDisItem defaults for
                            // record type and subtype, so they match what the upload exports write
                            // for rows whose defaults were not changed.
                            exporter.Append(n.cor(-184319498), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(n.cor(-184409973), n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetDpAccountNumber(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(UploadSource, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(UploadReference, n.cor(-184386014));
                            break;
                        case 8:
                            // The transaction id fills both column 8 and column 9, and the
                            // quantity fills both column 10 and column 12.
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 9:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 10:
                            exporter.Append(item.Qty, n.cor(-184386014));
                            break;
                        case 11:
                            // Same fixed value that AddReportItem stores as every item's status.
                            exporter.Append(n.cor(-184317514), n.cor(-184386014));
                            break;
                        case 12:
                            exporter.Append(item.Qty, n.cor(-184386014));
                            break;
                        case 13:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 14:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 15:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 16:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 17:
                            // Column 1 and column 16 share one fixed value, while column 17 has
                            // its own.
                            exporter.Append(n.cor(-184440412), n.cor(-184386014));
                            break;
                        case 18:
                            exporter.Append(item.GetAccountId(), n.cor(-184386014));
                            break;
                    }
                }
                exporter.RemoveTailSplitter();
            }
            SaveReport(exporter);
        }

        /// <summary>
        /// Same 18-column layout as ExportEdisFile; the one difference is a fixed value in column
        /// 13 where the EDIS file leaves it empty.
        /// </summary>
        private static void ExportMfFile ()
        {
            if (reportItems.Count <= 0)
            {
                return;
            }
            int columnCount = 18;
            CsvExporter exporter = new CsvExporter(n.cor(-184293618));
            exporter.AppendLine();
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 2:
                            exporter.Append(n.cor(-184319498), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(n.cor(-184409973), n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetDpAccountNumber(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(UploadSource, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(UploadReference, n.cor(-184386014));
                            break;
                        case 8:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 9:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 10:
                            exporter.Append(item.Qty, n.cor(-184386014));
                            break;
                        case 11:
                            exporter.Append(n.cor(-184317514), n.cor(-184386014));
                            break;
                        case 12:
                            exporter.Append(item.Qty, n.cor(-184386014));
                            break;
                        case 13:
                            // The one column that differs from ExportEdisFile.
                            exporter.Append(n.cor(-184049026), n.cor(-184386014));
                            break;
                        case 14:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 15:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 16:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 17:
                            exporter.Append(n.cor(-184440412), n.cor(-184386014));
                            break;
                        case 18:
                            exporter.Append(item.GetAccountId(), n.cor(-184386014));
                            break;
                    }
                }
                exporter.RemoveTailSplitter();
            }
            SaveReport(exporter);
        }

        /// <summary>
        /// Writes the 16-column CDSL upload: one line per item, then a trailer line, saved through
        /// SaveUploadFile. A null or empty reference ends it silently, after the success box has
        /// already been shown, so no file is offered.
        /// </summary>
        private static void ExportCdslUpload (string reference, string source)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return;
            }
            if (reportItems.Count <= 0)
            {
                return;
            }
            int columnCount = 16;
            // All three upload exports are built with the same constructor argument, which differs
            // from the file exports and the summary.
            CsvExporter exporter = new CsvExporter(n.cor(-184476035));
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 2:
                            // Unlike the file exports, record type and subtype come from the
                            // item's getters, so a value set on an item would reach the upload.
                            exporter.Append(item.GetRecordType(), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(item.GetRecordSubType(), n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetDpAccountNumber(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(source, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(reference, n.cor(-184386014));
                            break;
                        case 8:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 9:
                            // The entry time text is parsed again and written in the same format
                            // used for the trailer's second timestamp and the upload file name.
                            exporter.Append(MilaBex.UFT_Convertor.GetFormattedDate(item.GetEntryTime(), n.cor(-184301369))?.ToUpper(), n.cor(-184386014));
                            break;
                        case 10:
                            // A fixed suffix is added to the quantity text in both quantity
                            // columns; the file exports write it bare.
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 11:
                            exporter.Append(n.cor(-184317514), n.cor(-184386014));
                            break;
                        case 12:
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 13:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 14:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 15:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 16:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                    }
                }
                exporter.RemoveTailSplitter();
            }
            // Called a second time after the loop, so it also runs once more after the last row's
            // own call.
            exporter.RemoveTailSplitter();
            // Trailer line: a fixed marker, the item count, then the current time in two formats.
            // No header is added on this path, so the count equals the number of data lines; for
            // example 12 items give 12.
            exporter.Append(n.cor(-184049149), n.cor(-184386014));
            exporter.Append(reportItems.Count.ToString(), n.cor(-184386014));
            // The two timestamps are taken by separate DateTime.Now calls, so in a rare case they
            // can fall on either side of a clock tick.
            exporter.Append(DateTime.Now.ToString(n.cor(-184539935)), n.cor(-184386014));
            exporter.Append(DateTime.Now.ToString(n.cor(-184301369)), n.cor(-184386014));
            exporter.RemoveTailSplitter();
            SaveUploadFile(exporter);
        }

        /// <summary>
        /// Same layout, guards and trailer as ExportCdslUpload, with two differences: column 8
        /// holds the transaction response id and column 14 holds the current time.
        /// </summary>
        private static void ExportNsdlUpload (string reference, string source)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return;
            }
            if (reportItems.Count <= 0)
            {
                return;
            }
            int columnCount = 16;
            CsvExporter exporter = new CsvExporter(n.cor(-184476035));
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 2:
                            exporter.Append(item.GetRecordType(), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(item.GetRecordSubType(), n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetDpAccountNumber(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(source, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(reference, n.cor(-184386014));
                            break;
                        case 8:
                            // The NSDL upload is the only output that uses the response id here.
                            exporter.Append(item.GetTransactionResponseId(), n.cor(-184386014));
                            break;
                        case 9:
                            exporter.Append(MilaBex.UFT_Convertor.GetFormattedDate(item.GetEntryTime(), n.cor(-184301369))?.ToUpper(), n.cor(-184386014));
                            break;
                        case 10:
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 11:
                            exporter.Append(n.cor(-184317514), n.cor(-184386014));
                            break;
                        case 12:
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 13:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 14:
                            // Each row takes its own DateTime.Now reading, so rows written across
                            // a tick can differ.
                            exporter.Append(DateTime.Now.ToString(n.cor(-184539935)), n.cor(-184386014));
                            break;
                        case 15:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 16:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                    }
                }
                exporter.RemoveTailSplitter();
            }
            exporter.RemoveTailSplitter();
            exporter.Append(n.cor(-184049149), n.cor(-184386014));
            exporter.Append(reportItems.Count.ToString(), n.cor(-184386014));
            exporter.Append(DateTime.Now.ToString(n.cor(-184539935)), n.cor(-184386014));
            exporter.Append(DateTime.Now.ToString(n.cor(-184301369)), n.cor(-184386014));
            exporter.RemoveTailSplitter();
            SaveUploadFile(exporter);
        }

        /// <summary>
        /// Same layout, guards and trailer as ExportCdslUpload, except that column 13 holds the
        /// same fixed value ExportMfFile writes there.
        /// </summary>
        private static void ExportMfUpload (string reference, string source)
        {
            if (string.IsNullOrEmpty(reference))
            {
                return;
            }
            if (reportItems.Count <= 0)
            {
                return;
            }
            int columnCount = 16;
            CsvExporter exporter = new CsvExporter(n.cor(-184476035));
            foreach (eDisItem item in reportItems)
            {
                for (int column = 1; column <= columnCount; column++)
                {
                    switch (column)
                    {
                        case 1:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                        case 2:
                            exporter.Append(item.GetRecordType(), n.cor(-184386014));
                            break;
                        case 3:
                            exporter.Append(item.GetRecordSubType(), n.cor(-184386014));
                            break;
                        case 4:
                            exporter.Append(item.GetDpAccountNumber(), n.cor(-184386014));
                            break;
                        case 5:
                            exporter.Append(item.Isin, n.cor(-184386014));
                            break;
                        case 6:
                            exporter.Append(source, n.cor(-184386014));
                            break;
                        case 7:
                            exporter.Append(reference, n.cor(-184386014));
                            break;
                        case 8:
                            exporter.Append(item.GetTransactionId(), n.cor(-184386014));
                            break;
                        case 9:
                            exporter.Append(MilaBex.UFT_Convertor.GetFormattedDate(item.GetEntryTime(), n.cor(-184301369))?.ToUpper(), n.cor(-184386014));
                            break;
                        case 10:
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 11:
                            exporter.Append(n.cor(-184317514), n.cor(-184386014));
                            break;
                        case 12:
                            exporter.Append(item.Qty + n.cor(-184049143), n.cor(-184386014));
                            break;
                        case 13:
                            // The one column that differs from ExportCdslUpload.
                            exporter.Append(n.cor(-184049026), n.cor(-184386014));
                            break;
                        case 14:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 15:
                            exporter.Append(string.Empty, n.cor(-184386014));
                            break;
                        case 16:
                            exporter.Append(n.cor(-184301677), n.cor(-184386014));
                            break;
                    }
                }
                exporter.RemoveTailSplitter();
            }
            exporter.RemoveTailSplitter();
            exporter.Append(n.cor(-184049149), n.cor(-184386014));
            exporter.Append(reportItems.Count.ToString(), n.cor(-184386014));
            exporter.Append(DateTime.Now.ToString(n.cor(-184539935)), n.cor(-184386014));
            exporter.Append(DateTime.Now.ToString(n.cor(-184301369)), n.cor(-184386014));
            exporter.RemoveTailSplitter();
            SaveUploadFile(exporter);
        }

        /// <summary>
        /// Lets the user pick where to save a finished report, writes it, then offers to open it.
        /// Cancelling the dialog writes nothing.
        /// </summary>
        private static void SaveReport (CsvExporter exporter)
        {
            if (exporter == null)
            {
                return;
            }
            // A WinForms dialog used from the WPF app; this code runs inside the dispatcher
            // callback, so it is on the UI thread.
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            dialog.FileName = n.cor(-184049125);
            dialog.DefaultExt = n.cor(-184296687);
            dialog.Title = n.cor(-184539833);
            dialog.Filter = n.cor(-184293484);
            // Any result other than OK, including Cancel, leaves no file and shows no message.
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            try
            {
                exporter.Export(dialog.FileName);
                // The box is shown after a successful write only; a return of 1 opens the saved
                // file with ApiUtils.Safe_StartProcess.
                if (UFT_Helper.ShowMessageBox(null, n.cor(-184319943), n.cor(-184481358), MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) == 1)
                {
                    ApiUtils.Safe_StartProcess(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                // An exception from writing or opening the file is logged with no message box, so
                // the user may see no sign that the save failed.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Same save, confirm and open flow as SaveReport, but with the dialog text and filter used
        /// for upload files.
        /// </summary>
        private static void SaveUploadFile (CsvExporter exporter)
        {
            if (exporter == null)
            {
                return;
            }
            System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog();
            // The proposed name is a fixed prefix plus the current time in the same format used
            // for the trailer's second timestamp, so two saves at different times suggest
            // different names.
            dialog.FileName = n.cor(-184049110) + DateTime.Now.ToString(n.cor(-184301369));
            dialog.DefaultExt = n.cor(-184296687);
            dialog.Title = n.cor(-184049093);
            dialog.Filter = n.cor(-184048684);
            if (dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }
            try
            {
                exporter.Export(dialog.FileName);
                if (UFT_Helper.ShowMessageBox(null, n.cor(-184319943), n.cor(-184481358), MsgBoxButtons.YesNo, IconType.Question, true, string.Empty) == 1)
                {
                    ApiUtils.Safe_StartProcess(dialog.FileName);
                }
            }
            catch (Exception ex)
            {
                // As in SaveReport, a failed write or open is only logged.
                UFT_Helper.LogException(ex);
            }
        }
    }
}
