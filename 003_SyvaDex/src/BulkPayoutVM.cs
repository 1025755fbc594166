/*
 * Drives a two-phase bulk payout screen in which one button first loads CSV rows of account and
 * amount into BulkPayoutList, then sends one payout request per row. isUploadMode selects the
 * phase, and BtnName and ClrBtnVis are set alongside it so the button label and the clear button
 * follow the state. Loading runs SetBatchFile then LoadCsvFile. Sending goes through
 * ReqBroker.SendBulkPayoutReq with PayoutRespPro as the callback, which moves onto the UI
 * dispatcher. A terminal response, or the clear command, returns the screen to upload mode and
 * empties the list, while payoutPending blocks a second send until then.
 */
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using NorenRTD;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Markup;

namespace SyvaDex
{
    public sealed class BulkPayoutVM : BaseWinViewModel
    {
        /// <summary>
        /// Transaction type stamped on every request built from the list.
        /// </summary>
        private const int BulkPayoutCashTranType = 87;

        private BulkPayoutWin payoutWin;
        /// <summary>
        /// True while the main button opens the file picker. It becomes false once at least one
        /// valid row has been loaded, and the button then sends payouts.
        /// </summary>
        private bool isUploadMode = true;
        /// <summary>
        /// Set when sending starts and cleared only by a terminal response or ClearPayoutList, so
        /// clicks in between send nothing.
        /// </summary>
        private bool payoutPending = false;
        private int totalCount = 0;
        private int successCount = 0;
        private int errorCount = 0;
        private string acctId=string.Empty;
        private double amt = 0.0;
        private string btnName = "Upload";
        private RelayCommand cmdBtn = null;
        private RelayCommand cmdClear = null;
        private Visibility clrBtnVis = Visibility.Collapsed;
        private ObservableCollection<BulkPayoutItem> bulkPayoutList = null;

        /// <summary>
        /// Both buttons route through RelayCommand to private handlers. The list starts empty
        /// rather than null, so LoadCsvFile can add to it straight away.
        /// </summary>
        public BulkPayoutVM()
        {
            cmdBtnClick = new RelayCommand(btncmMethodA);
            cmdClearClick = new RelayCommand(btnClrMethodA);
            BulkPayoutList = new ObservableCollection<BulkPayoutItem>();
        }

        public int total
        {
            get { return this.totalCount; }
            set
            {
                if (this.totalCount == value)
                    return;
                this.totalCount = value;
                this.OnPropertyChanged(nameof(total));
            }
        }

        public int Sucount
        {
            get { return this.successCount; }
            set
            {
                if (this.successCount == value)
                    return;
                this.successCount = value;
                this.OnPropertyChanged(nameof(Sucount));
            }
        }

        public int Ercount
        {
            get { return this.errorCount; }
            set
            {
                if (this.errorCount == value)
                    return;
                this.errorCount = value;
                this.OnPropertyChanged(nameof(Ercount));
            }
        }

        public string AcctId
        {
            get { return this.acctId; }
            set
            {
                if (string.Equals(this.acctId, value, StringComparison.Ordinal))
                    return;
                this.acctId = value;
                this.OnPropertyChanged(nameof(AcctId));
            }
        }

        public double Amt
        {
            get { return this.amt; }
            set
            {
                if (this.amt == value)
                    return;
                this.amt = value;
                this.OnPropertyChanged(nameof(Amt));
            }
        }

        public RelayCommand cmdBtnClick
        {
            get { return this.cmdBtn; }
            set
            {
                if (object.Equals(this.cmdBtn, value))
                    return;
                this.cmdBtn = value;
                this.OnPropertyChanged(nameof(cmdBtnClick));
            }
        }

        public RelayCommand cmdClearClick
        {
            get { return this.cmdClear; }
            set
            {
                if (object.Equals(this.cmdClear, value))
                    return;
                this.cmdClear = value;
                this.OnPropertyChanged(nameof(cmdClearClick));
            }
        }

        public string BtnName
        {
            get { return this.btnName; }
            set
            {
                if (string.Equals(this.btnName, value, StringComparison.Ordinal))
                    return;
                this.btnName = value;
                this.OnPropertyChanged(nameof(BtnName));
            }
        }

        public Visibility ClrBtnVis
        {
            get { return this.clrBtnVis; }
            set
            {
                if (this.clrBtnVis == value)
                    return;
                this.clrBtnVis = value;
                this.OnPropertyChanged(nameof(ClrBtnVis));
            }
        }

        public ObservableCollection<BulkPayoutItem> BulkPayoutList
        {
            get { return this.bulkPayoutList; }
            set
            {
                if (object.Equals(this.bulkPayoutList, value))
                    return;
                this.bulkPayoutList = value;
                this.OnPropertyChanged(nameof(BulkPayoutList));
            }
        }

        internal void SetWindow(BulkPayoutWin w)
        {
            this.payoutWin = w;
        }

        /// <summary>
        /// Upload mode shows the file picker and parses only the chosen file. Send mode builds one
        /// CashTranData per loaded row and sends them all at once.
        /// </summary>
        private void UploadOrSendPayout()
        {
            if (this.isUploadMode)
            {
                OpenFileDialog openFileDialog = new OpenFileDialog();
                openFileDialog.DefaultExt = ".csv";
                openFileDialog.Title = "Select CSV file";
                openFileDialog.Filter = "CSV (Comma delimited) (*.csv)|*.csv";
                // ShowDialog returns a nullable bool, and GetValueOrDefault treats null like
                // Cancel, so a cancelled dialog leaves every state unchanged.
                if (!openFileDialog.ShowDialog().GetValueOrDefault())
                    return;
                // bDir is false, so only this file is parsed, although its folder must still hold
                // at least one .csv file.
                this.SetBatchFile(openFileDialog.FileName, false);
            }
            else
            {
                // A send already in progress, or a null list, turns the click into a no-op.
                if (this.BulkPayoutList == null || this.payoutPending)
                    return;
                this.payoutPending = true;
                foreach (BulkPayoutItem bulkPayoutItem in this.BulkPayoutList)
                {
                    CashTranData cashTranData = new CashTranData();
                    cashTranData.AcctId = bulkPayoutItem.AcctId;
                    // Amounts are scaled by 100 before sending. For example, 12.5 read from the
                    // file goes out as 1250.
                    cashTranData.Amt = bulkPayoutItem.Amt * 100.0;
                    cashTranData.CashTranType = BulkPayoutCashTranType;
                    // Each row's request carries its account id as the last argument, and every
                    // one of these requests uses PayoutRespPro as its response callback.
                    ReqBroker.SendBulkPayoutReq(cashTranData, new OnResponse(this.PayoutRespPro), cashTranData.AcctId);
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread through Dispatcher.Invoke because it changes bound properties and
        /// the ObservableCollection. A terminal message resets the screen and logs the outcome. Any
        /// other message is checked for admin remarks on the original request.
        /// </summary>
        private void PayoutRespPro(IExtensible reqObj, bool bTermMsg, byte[] ctnt, byte[] mdt)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string content = string.Empty;

                if (bTermMsg)
                {
                    if (ctnt != null)
                        content = Encoding.ASCII.GetString(ctnt);

                    // Undoes what LoadCsvFile set, including the pending flag, so the next click
                    // opens the file picker again.
                    BtnName = "Upload";
                    isUploadMode = true;
                    payoutPending = false;
                    ClrBtnVis = Visibility.Collapsed;
                    BulkPayoutList.Clear();

                    // With a null mdt nothing is logged, but the reset above has already happened.
                    if (mdt != null)
                    {
                        string mdata = Encoding.ASCII.GetString(mdt);

                        // Only the first byte of mdt decides the outcome. If it equals 48 the
                        // request is logged as a success, any other value as a failure. The
                        // decoded mdata string plays no part.
                        if (mdt[0] == 48)
                        {
                            UFT_Helper.ShowLogMessage($"Bulk payout request succeeded : " + content);
                        }
                        else
                        {
                            UFT_Helper.ShowLogMessage($"Bulk payout request failed : " + content);
                        }
                    }
                    return;
                }

                // For a non-terminal response the request object is cast back to CashTranData. A
                // non-blank AdminRemarks is shown with the account id in a message box owned by
                // the payout window.
                CashTranData? reqTranData = reqObj as CashTranData;
                if (reqTranData != null)
                {
                    if (!string.IsNullOrWhiteSpace(reqTranData.AdminRemarks))
                    {
                        UFT_Helper.ShowMessageBox(this.payoutWin, "Bulk Payout", $"{reqTranData.AdminRemarks} : {reqTranData.AcctId}", NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Information);
                    }
                }
            });
        }

        /// <summary>
        /// bDir tells whether batchFilePath is a folder or a file. The folder only has to hold at
        /// least one .csv file. For a folder every .csv file in it is parsed; otherwise the path
        /// given is what gets parsed.
        /// </summary>
        public void SetBatchFile(string batchFilePath,bool bDir)
        {
            string folderPath = string.Empty;

            try
            {
                // An empty or blank path does nothing and logs nothing.
                if (string.IsNullOrWhiteSpace( batchFilePath)) return;

                if (!bDir)
                {
                    if (!File.Exists(batchFilePath))
                    {
                        UFT_Helper.ShowLogMessage($"The directory name is invalid : " + batchFilePath);
                        return;
                    }

                    // For a file, the folder is taken from the path only to check that it holds a
                    // .csv file. For example, C:\data\pay.csv gives C:\data.
                    folderPath= Path.GetDirectoryName(batchFilePath);
                    if(string.IsNullOrEmpty(folderPath)) return;
                }
                else
                { folderPath = batchFilePath; }

                if (!Directory.Exists(folderPath))
                {
                    return ;
                }

                // The *.csv pattern is checked in both modes, so a single file is rejected when
                // its folder has no matching file.
                string[] files = Directory.GetFiles(folderPath, "*.csv");
                if ( files==null || files.Length == 0)
                {
                    UFT_Helper.ShowLogMessage($"Direcoty does not contains .csv file");
                    return;
                }

                // In folder mode each file is loaded in turn. LoadCsvFile resets the counters and
                // shows a summary for each file, while BulkPayoutList keeps rows from all files.
                if (bDir)
                {
                    foreach (string file in files)
                        LoadCsvFile(file);
                }
                else
                    LoadCsvFile(batchFilePath);
            }
            catch (Exception ex)
            {
                
                // Exceptions from the file system checks or from reading a file inside LoadCsvFile
                // end up here and are logged, not rethrown.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Reads the whole file and skips the first line as a header. Each row is validated, and
        /// valid rows are appended to the list and switch the screen to send mode. A summary box
        /// follows the rows.
        /// </summary>
        private void LoadCsvFile(string csvFilePath)
        {
            // Each row after the header: acctId, amount
            StringBuilder stme = null;

            string fileContent = File.ReadAllText(csvFilePath);
            if(string.IsNullOrWhiteSpace(fileContent)) return;

            // Splitting on both CR and LF with RemoveEmptyEntries handles either line ending. It
            // also drops blank lines, so they never count toward the total.
            string[] lines = fileContent.Split(new[] { '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries);

            // The counters are reset for each file, but the list is not cleared, so rows from
            // earlier loads stay in it.
            total = 0; Sucount = 0; Ercount = 0;

            foreach (var row in lines.Skip(1)) // skip header
            {
                try
                {
                    var parts = row.Split(',');
                    // A row with fewer than two fields is skipped without a log entry, but it
                    // still counts in total and so in Ignored.
                    if (parts.Length < 2)
                        continue;

                    string acctId = parts[0].Trim();
                    // After trimming, an account id must be 1 to 40 characters long.
                    if (acctId.Length > 40 || acctId.Length < 1)
                    {
                        UFT_Helper.ShowLogMessage("Client is Invalid : " + acctId);
                        continue;
                    }

                    string amount = parts[1].Trim();
                    // The amount must be digits with an optional fraction. '100' and '100.50'
                    // pass, while '-5', '.5', '100.' and '1e3' fail.
                    if (!Regex.IsMatch(amount, "^\\d+(\\.\\d+){0,1}$"))
                    {
                        UFT_Helper.ShowLogMessage("Client " + acctId + " amount not valid : " + amount);
                        continue;
                    }

                    double amt = MilaBex.UFT_Convertor.GetDoubleValue(amount);

                    // Sucount counts the rows added. Rejected rows are only logged, and Ercount
                    // keeps the 0 set above.
                    Sucount += 1;
                    BulkPayoutList.Add(new BulkPayoutItem(acctId, amt));
                    
                    // The switch to send mode repeats for each valid row. If no row is valid, the
                    // screen stays in upload mode.
                    BtnName = "Send Payout";
                    isUploadMode = false;
                    ClrBtnVis = Visibility.Visible;
                }
                catch (Exception ex)
                {
                    UFT_Helper.ShowLogMessage("Failed to process row: " + row, ex.Message);
                }
            }

            // total counts every non-blank line after the header, valid or not. For example, 5
            // data lines with 3 valid give Total 5, Valid 3 and Ignored 2.
            total = (lines.Skip(1)).Count();

            stme = new StringBuilder();
            stme.Append($"Total Client : {total.ToString()}");
            stme.AppendLine();
            stme.Append($"Total Valid  : {Sucount.ToString()}");
            stme.AppendLine();
            stme.Append($"Total Ignored: {(total - Sucount).ToString()}");
            UFT_Helper.ShowMessageBox(payoutWin, "Payout", stme.ToString());
        }

        /// <summary>
        /// Empties the list and returns to upload mode. It also clears payoutPending, so a new load
        /// can be sent even if no terminal response ever arrived.
        /// </summary>
        private void ClearPayoutList()
        {
            BulkPayoutList.Clear();
            BtnName = "Upload";
            isUploadMode = true;
            payoutPending = false;
            ClrBtnVis = Visibility.Collapsed;
        }

        private void btncmMethodA()
        {
            this.UploadOrSendPayout();
        }

        private void btnClrMethodA()
        {
            this.ClearPayoutList();
        }


    }
}
