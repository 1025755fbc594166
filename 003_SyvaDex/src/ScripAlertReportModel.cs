/*
 * Backs the scrip alert report screen by keeping the grid's alert list, importing alerts from CSV
 * lines, exporting the list back to CSV, and sending create, delete and list requests through
 * ReqBroker. An import goes from LoadAlertInfo to UpdateAlert(path, false) to AlertUserUpdate,
 * which passes each line to AddAlertInfo for checks and then to AddToOrderBook, which builds and
 * sends an OiCreation. A refresh clears ScripAlertList and asks for all alerts; OrderCreationResp
 * adds each returned alert through AddOrderToGrid and turns the refresh button back on when the
 * local message arrives. GetAlertType and GetCsvAlertType convert between CSV alert names with a
 * condition and request alert names, so an exported file uses the columns that import reads.
 * UpdateAlert(ScripAlertReport) must run before a delete, because the delete reads the selected
 * rows from that view's grid.
 */
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using Microsoft.Win32;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class ScripAlertReportModel:BaseWinViewModel
    {

        #region Private Variables

        /// <summary>
        /// The view whose gridAlerts supplies the selected rows for DeleteAlertUser. It is set only
        /// by UpdateAlert(ScripAlertReport).
        /// </summary>
        private ScripAlertReport _alertReport;
        private ObservableCollection<string> _bsktFilePaths;
        private bool _enableRefreshBtn = true;
        /// <summary>
        /// Cache used by GetMarketWatchItem, keyed "exchange|tradingSymbol". It keeps a null result
        /// as well, so a symbol that was not found once is returned as null later without a new
        /// ScripsStore lookup.
        /// </summary>
        public Dictionary<string, MarketWatchItem> _dicMarketWatch;   
        private ICommand _cmdReplaceOI;
        private ICommand _cmdDeleteOI;
        private ICommand _cmdRefreshAllAlert;
        RelayCommand _cmdImportAlert;
        RelayCommand _cmdExportAlert;
        RCommand<Object> _cmdInvokeScripAlert;
        private ObservableCollectionCore<ScripAlItems> _collScIds;
        private ScripAlItems selectedItem;
        RCommand<Object> _cmdSnapQuote;

        #endregion Private Variables

        /// <summary>
        /// Alert names that AddAlertInfo accepts in column 2 of an import line. Any other name
        /// rejects the line before its condition, validity or trigger is checked.
        /// </summary>
        public static string[] SupportedAlert = ["PRICEALERT","VOLUMEALERT","FUTUREOIALERT","OPTIONOIALERT","PRICETRENDALERT","VOLUMETRENDALERT","VWAPTRENDALERT","OITRENDALERT","DELIVERYPERCENTAGEALERT","BASKETALERT" ];

        #region Constructor

        /// <summary>
        /// Links each command to its handler. The two RCommand instances also take the handler's
        /// name. The list is created first so that Refresh and Export always find a collection.
        /// </summary>
        public ScripAlertReportModel()
        {
            ScripAlertList = new ObservableCollectionCore<ScripAlItems>();
            cmdReplaceOI = new RelayCommand(() =>
            {
                Replace_OI();
            }); ;

            cmdRefreshAllAlert = new RelayCommand(() =>
            {
                UpdateAlert();
            });

            cmdDeleteOI = new RelayCommand(() =>
            {
                DeleteAlertUser();
            });

            cmdImportAlert = new RelayCommand(() =>
            {
                LoadAlertInfo();
            });

            _dicMarketWatch = new Dictionary<string, MarketWatchItem>();

            cmdExportAlert = new RelayCommand(() =>
            {
                ExportAlertUser();
            });

            cmdInvokeScripAlert = new RCommand<object>(nameof(InvokeAlertUseradd), 
                new Action<object >(InvokeAlertUseradd));

            cmdSnapQuote = new RCommand<object>(nameof(SnapQuote),
                new Action<object>(SnapQuote));



        }
        #endregion Constructor

        /// <summary>
        /// Like the other properties here, the setter does nothing on an equal value, so bindings
        /// get a change notice only on a real change.
        /// </summary>
        public ObservableCollection<string> bsktFilePaths
        {
            get { return _bsktFilePaths; }
            set 
            {                
               if (Equals(_bsktFilePaths, value)) return;
                _bsktFilePaths = value;
                OnPropertyChanged(nameof(bsktFilePaths));
            }
        }

        /// <summary>
        /// Set to false by UpdateAlert() while a full reload is running, and set back to true by
        /// OrderCreationResp when the local message comes in.
        /// </summary>
        public bool EnableRefreshButton
        {
            get { return _enableRefreshBtn; }
            set
            {
                if (_enableRefreshBtn == value) return;
                _enableRefreshBtn = value;
                OnPropertyChanged(nameof(EnableRefreshButton));
            }
        }


        /// <summary>
        /// Checks the grid selection, asks once for confirmation, then sends one delete request for
        /// each selected alert. The status of each delete comes back through OrderCreationStatus,
        /// and ScripAlertList is not changed here.
        /// </summary>
        public void DeleteAlertUser()
        {

            var selRows = _alertReport.gridAlerts.GetSelectedRows();
            var strmsg = string.Empty;
            if (selRows == null || selRows.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.MainWindow, "Selection Error", "Please Select Alerts to Delete!", NorenConstants.IconType.Error);
                return;
            }

            // With one row the prompt names its OiId. With several rows it uses a general
            // question.
            if (selRows.Count == 1)
            {
                ScripAlItems scrip1 = selRows[0].Row as ScripAlItems;
                strmsg = "Are you sure, You want to Delete Scrip Alert User : " + scrip1.OiId + "?";
            }
            else
            {
                strmsg = "Are you sure, You want to Delete Selected Scrip Alert Users ?";
            }

            var res = UFT_Helper.ShowMessageBox(App.MainWindow, "Delete Alert User ?", strmsg,
                 NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question, true);
            // Any dialog result other than 1 cancels, so no delete request is sent.
            if (res != 1)
            {
                return;
            }

            foreach (var row in selRows)
            {
                // Rows that do not hold a ScripAlItems are skipped without a message.
                var scrip = row.Row as ScripAlItems;
                if (scrip != null)
                {
                    ReqBroker.SendDeleteOIReq(OrderCreationStatus, scrip.OiId);
                }
            }
        }

        /// <summary>
        /// Clears the list first so the alerts returned by OrderCreationResp are not added on top
        /// of old rows. The refresh button stays off until the reply flagged as local arrives.
        /// </summary>
        public void UpdateAlert()
        {
            if (ScripAlertList.Count > 0)
                ScripAlertList.Clear();
            EnableRefreshButton = false;
            ReqBroker.GetAllScripAlertUser("GetScripAlertUsers", OrderCreationResp);
        }

        /// <summary>
        /// Does nothing when no row is selected. Otherwise it passes the selected alert with the
        /// flag true to the snap-quote store handler.
        /// </summary>
        public void Replace_OI()
        {
            if (SelectedItem == null)
            {
                return;
            }

            NorenStores.snapQInstStore.Handle_NewScripSelected(new object[] { SelectedItem, true });
        }


        /// <summary>
        /// Stores the view for later use by DeleteAlertUser. Despite the shared name, it sends no
        /// request.
        /// </summary>
        public void UpdateAlert(ScripAlertReport alertRep)
        {
            _alertReport = alertRep;
        }

        /// <summary>
        /// When the dialog is cancelled nothing is imported. When a file is chosen, its path is
        /// passed as a file, not as a folder.
        /// </summary>
        public void LoadAlertInfo()
        {
            OpenFileDialog openFileDialog = new OpenFileDialog();
            openFileDialog.DefaultExt = ".Csv";
            openFileDialog.Title = "Load Option Bskt.";
            openFileDialog.Filter = "CSV Option Bskt|*.Csv";
            if ((bool)openFileDialog.ShowDialog())
            {
                UpdateAlert(openFileDialog.FileName, false);
            }
            else
            {
                return;
            }
        }

        /// <summary>
        /// For a file, the folder is taken from the path. For a folder, the path itself is used.
        /// That folder must exist and hold at least one .csv file before the given path is read.
        /// Any exception is logged and not passed up.
        /// </summary>
        public void UpdateAlert(string filePath, bool isfolder)
        {
            string selectedDirectory = string.Empty;
            try
            {
                if (string.IsNullOrWhiteSpace(filePath)) return;

                if (!isfolder)
                {
                    if (!File.Exists(filePath))
                    {
                        UFT_Helper.ShowLogMessage("File Doesnot Exists " + filePath + ".");
                        return;
                    }

                    selectedDirectory = Path.GetDirectoryName(filePath);
                    if (string.IsNullOrEmpty(selectedDirectory)) return;
                }
                else
                {
                    selectedDirectory = filePath;
                }

                if (!Directory.Exists(selectedDirectory)) return;

                string[] filePaths = Directory.GetFiles(selectedDirectory, @"*.csv");
                if (filePaths == null || filePaths.Length == 0)
                {
                    UFT_Helper.ShowLogMessage("No .Csv Files exists in the given folder");
                    return;
                }
                AlertUserUpdate(filePath);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Each non-empty line is imported on its own. A line that throws logs a format message and
        /// the next line is still tried. A failure to read the file shows the "Load Failed" box.
        /// </summary>
        private void AlertUserUpdate(string filePath)
        {
            try
            {
                string content = System.IO.File.ReadAllText(filePath);
                if (string.IsNullOrEmpty(content)) return;

                // CRLF line endings are turned into '\n' before the lines are split on '\n'.
                string[] Lines = content.Replace("\r\n", "\n").Split("\n");
                if (Lines.Length == 0) return;
                foreach (string line in Lines)
                {
                    if (!string.IsNullOrEmpty(line))
                    {
                        try
                        {
                            AddAlertInfo(line);
                        }
                        catch (Exception ex)
                        {
                            UFT_Helper.ShowLogMessage(" Columns/fields are not following the given format, Kindly recheck ");
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.ShowMessageBox(null, "Selection Error", "Load Failed, Look at Log Window", NorenConstants.IconType.Error);
            }
        }

        /// <summary>
        /// Checks one CSV line and sends it as a new alert. It returns true only when
        /// AddToOrderBook was called. The columns are 0 exchange, 1 trading symbol, 2 alert name, 3
        /// condition, 4 validity, 5 trigger, 6 remarks, 7 SMS, 8 email and 9 client id. Every
        /// failure logs why and returns false.
        /// </summary>
        public bool AddAlertInfo(string line)
        {

            MarketWatchItem mktItem = null;
            bool isIndexTPO = false;
            // Quote marks are removed before the comma split, so "NSE","ABC" gives NSE and ABC. A
            // field cannot hold a comma.
            line = line.Replace("\"", string.Empty);
            List<string> items = line.Split(',').ToList();
            // A line must have 5 to 10 fields, and both limits log the same message.
            if (items.Count < 5)
            {
                UFT_Helper.ShowLogMessage("All fields are not provided, Kindly recheck");
                return false;
            }
            else if(items.Count > 10)
            {
                UFT_Helper.ShowLogMessage("All fields are not provided, Kindly recheck");
                return false;
            }


            mktItem = GetMarketWatchItem(items[0], items[1]);
            if (mktItem == null)
            {
                var scripNmae = string.Format($"{items[0]}|{items[1]}");
                UFT_Helper.ShowLogMessage("Invalid Exchange|TradingSymbol : " + scripNmae + ". Provide correct scrip fields");
                return false;
            }

            // Scrips whose OptionType is "XX" are refused before the alert name is checked.
            if (mktItem?.ScripInfo?.OptionType == "XX")
            {
                UFT_Helper.ShowLogMessage("OutOfSubscription Items are not Supported for Alert");
                return false;
            }

            if (!SupportedAlert.Contains(items[2]))
            {
                var alertNmae = string.Format($"{items[2] ?? string.Empty}");
                UFT_Helper.ShowLogMessage("AlertName : " + alertNmae + ". Provide correct scrip fields");
                return false;
            }

            if ((items[4] != "DAY") && (items[4] != "GTT"))
            {
                var valid = string.Format($"{items[4] ?? string.Empty}");
                UFT_Helper.ShowLogMessage("Validity : " + valid + ". Provide correct scrip fields");
                return false;
            }

            // Volume and VWAP trend alerts skip the condition and trigger checks. They are sent at
            // once, and AddToOrderBook sends their trigger as 0.
            if (items[2] == "VOLUMETRENDALERT" || items[2] == "VWAPTRENDALERT")
            {
                AddToOrderBook(mktItem, items);
                return true;
            }

            // OITRENDALERT is the only other type that does not need CROSSABOVE or CROSSBELOW in
            // column 3.
            if (items[2] != "OITRENDALERT")
            {
                if ((items[3] != "CROSSABOVE") && (items[3] != "CROSSBELOW"))
                {
                    var cond = string.Format($"{items[3] ?? string.Empty}");
                    UFT_Helper.ShowLogMessage("Condition : " + cond + ". Provide correct scrip fields");
                    return false;
                }
            }

            if (items[2] == "FUTUREOIALERT" && !DataValidator.IsValidPrice(items[5], mktItem.ScripInfo))
            {
                UFT_Helper.ShowLogMessage("Not a Valid Trigger Value");
                return false;
            }

            // isIndexTPO is true for every type except FUTUREOIALERT. So the price and tick-size
            // checks below apply to PRICEALERT, DELIVERYPERCENTAGEALERT and BASKETALERT.
            if (items[2] != "FUTUREOIALERT")
            {
                isIndexTPO = true;
            }

            if (items[2] == "PRICEALERT" || items[2] == "DELIVERYPERCENTAGEALERT" || items[2] == "BASKETALERT")
            {
                if (isIndexTPO)
                {
                    if (!DataValidator.IsValidPrice(items[5], mktItem.ScripInfo))
                    {
                        UFT_Helper.ShowLogMessage("Not a Valid Trigger Value");
                        return false;
                    }
                    if (!DataValidator.CheckTickSize(items[5], mktItem.ScripInfo, "Value", true))
                    {
                        return false;
                    }
                }
            }
            else if (items[2] != "OITRENDALERT")
            {
                if (!DataValidator.IsValidNumber(items[5]))
                {
                    UFT_Helper.ShowLogMessage("Not a Valid Trigger Value");
                    return false;
                }
            }
            else if (!DataValidator.CheckLotSize(items[5], mktItem.ScripInfo, "Value", true))
            {
                return false;
            }

            // A client id in column 9 must be in the logged-in user list. An empty column 9 is
            // allowed, and AddToOrderBook still sends it as the ClientId.
            if (items.Count > 9 && !string.IsNullOrEmpty(items[9]))
            {
                if (!NorenStores.userData.get_UserList().Contains(items[9]))
                {
                    UFT_Helper.ShowLogMessage("Invalid User Id ! " + items[9]);
                    return false;
                }
            }
            AddToOrderBook(mktItem, items);
            return true;
        }

        /// <summary>
        /// Exporting an empty list shows an error and opens no dialog. A cancelled save writes
        /// nothing.
        /// </summary>
        public void ExportAlertUser()
        {
            if (ScripAlertList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Selection Error", "No Scrips found to Export ", NorenConstants.IconType.Error);
                return;
            }
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.FileName = "AlertUser.csv";
            dialog.DefaultExt = ".Csv";
            dialog.Title = "Save Scrip Bskt.";
            dialog.Filter = "CSV Option Bskt|*.Csv";
            if ((bool)dialog.ShowDialog())
            {
                SaveAlGrid2Csv(dialog.FileName);
            }
            else
            {
                return;
            }
        }
        /// <summary>
        /// Writes one line for each alert, split by '\n', with no header and no quoting. The
        /// columns are in the order AddAlertInfo reads, so an exported file can be imported again.
        /// </summary>
        private void SaveAlGrid2Csv(string filePath)
        {
            string[] myItems;
            string data = string.Empty;
            StringBuilder sb = new StringBuilder();
            int cnt = 0;
            data = string.Empty;
            sb = new StringBuilder();

            foreach (var item in ScripAlertList)
            {
                // The request name is changed back to the CSV name. A stored condition that
                // contains "A" (the GetCondType form for an above alert, such as "Aᵖ 250") is
                // written as CROSSABOVE, and anything else as CROSSBELOW. SMS and email are
                // written as Y or N.
                myItems = new string[] { item.Exchange, item.TradSym, GetCsvAlertType(item.AlertName),
                    item.Condition.Contains("A")?"CROSSABOVE":"CROSSBELOW",item.Validity, item.TriggerValue, item.Remarks,
                    item.IsSMS?"Y" : "N",  item.IsEmail?"Y" : "N", item.AccId };
                sb.AppendJoin(",", myItems);
                sb.Append('\n');
                cnt++;
            }
            data = data + sb.ToString();

            // Write data to CSV file
            if (!string.IsNullOrEmpty(data))
            {
                File.WriteAllText(filePath, data);
                UFT_Helper.ShowMessageBox(null, "Export Alerts !", "Successfully Exported Scrip Count : " + cnt.ToString());
            }
        }
        /// <summary>
        /// The reverse of GetAlertType. It turns a request alert name into the CSV name in
        /// SupportedAlert, for example "PRICEBREAKOUTBELOW" to "PRICEALERT" and "USERBASKETALERT"
        /// to "OITRENDALERT". The mixed-case trend names must match exactly, and an unknown name
        /// gives an empty string.
        /// </summary>
        public string GetCsvAlertType(string csvAlert)
        {
            if (csvAlert == "VOLUMEBREAKOUTABOVE" || csvAlert == "VOLUMEBREAKOUTBELOW")
                return "VOLUMEALERT";
            else if (csvAlert == "PRICEBREAKOUTABOVE" || csvAlert == "PRICEBREAKOUTBELOW")
                return "PRICEALERT";
            else if (csvAlert == "USERBASKETALERT")
                return "OITRENDALERT";
            else if (csvAlert == "FUTUREOIALERTABOVE" || csvAlert == "FUTUREOIALERTBELOW")
                return "FUTUREOIALERT";
            else if (csvAlert == "OPTIONOIALERTABOVE" || csvAlert == "OPTIONOIALERTBELOW")
                return "OPTIONOIALERT";
            else if (csvAlert == "DELIVERYPERCENTAGEALERTABOVE" || csvAlert == "DELIVERYPERCENTAGEALERTBELOW")
                return "DELIVERYPERCENTAGEALERT";
            else if (csvAlert == "PRICETRENDALERTABOVE" || csvAlert == "PRICETRENDALERTBELOW")
                return "PRICETRENDALERT";
            else if (csvAlert == "VolumeTrendAlert")
                return "VOLUMETRENDALERT";
            else if (csvAlert == "VWAPTrendAlert")
                return "VWAPTRENDALERT";
            else if (csvAlert == "BASKETALERTABOVE" || csvAlert == "BASKETALERTBELOW")
                return "BASKETALERT";
            else return string.Empty;
        }

        
        /// <summary>
        /// Builds an OiCreation from a line that AddAlertInfo has checked. It reads the exchange,
        /// token and symbol from the market watch item, the alert name from GetAlertType, and the
        /// precision and multiplier from the scrip info, then sends the request with
        /// OrderCancelResp as the callback.
        /// </summary>
        public void AddToOrderBook(MarketWatchItem mktItem, List<string> items)
        {
            OmsProtos.OiCreation req = new OiCreation();

            req.SrcUserId = NorenStores.userData.LoggedInUser;

            req.AlName = GetAlertType(items[2], items[3]);
            req.Exchange = mktItem?.Exchange;
            req.Token = mktItem?.Token;
            req.TradingSymbol = mktItem?.Trading_Symbol;
            req.Validity = items[4];

            // The request carries one variable named NSETHRESHOLDVALUE. Price-style alerts send
            // the trigger through ConvertRupeesToPaisa, trend alerts with no value send 0, and all
            // other types send the trigger parsed as a long.
            var recKey = new OiVariable();
            recKey.VariableName = "NSETHRESHOLDVALUE";
            if (items[2] == ("PRICEALERT") || items[2] == ("FUTUREOIALERT") ||
                items[2] == ("BASKETALERT") || items[2] == ("DELIVERYPERCENTAGEALERT"))
            {
                recKey.VariableValue = PriceConvertor.ConvertRupeesToPaisa(UFT_Convertor.GetDoubleValue(items[5]), mktItem?.ScripInfo);
            }
            else if (items[2] == ("VWAPTRENDALERT") || items[2] == ("VOLUMETRENDALERT"))
            {
                recKey.VariableValue = 0;
            }
            else
            {
                recKey.VariableValue = UFT_Convertor.GetLongValue(items[5]);
            }

            req.Oivariables.Add(recKey);
            // Optional columns 6–9 are read only when the line is long enough. SMS and email are
            // set when the text parses as a .NET bool ("true"/"false") or is Y or N as written by
            // export; otherwise they are left unset.
            if (items.Count > 6 && !string.IsNullOrEmpty(items[6]))
            {
                req.RemarksText = items[6];
            }
            if (items.Count > 7 && !string.IsNullOrWhiteSpace(items[7]))
            {
                if (bool.TryParse(items[7], out bool isSMS))
                {
                    req.Sms = isSMS;
                }
                else if (items[7] == "Y" || items[7] == "N")
                {
                    req.Sms = items[7] == "Y";
                }

            }

            if (items.Count > 8 && !string.IsNullOrWhiteSpace(items[8]))
            {
                if (bool.TryParse(items[8], out bool isEmail))
                {
                    req.Email = isEmail;
                }
                else if (items[8] == "Y" || items[8] == "N")
                {
                    req.Email = items[8] == "Y";
                }
            }

            // mktItem is read without a null check here. AddAlertInfo returns early when the
            // lookup gives null.
            req.PricePrecision = mktItem.ScripInfo.PreciPoints;
            req.Multiplier = mktItem.ScripInfo.Multiplier;

            req.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();
            if (items.Count > 9)
            {
                req.ClientId = items[9];
            }
            ReqBroker.SendPlaceScripAlertReq("NewBookOrder",req, OrderCancelResp);
        }


        /// <summary>
        /// Any condition other than CROSSABOVE counts as below. Example: ("PRICEALERT",
        /// "CROSSABOVE") sets cond to "A" and returns "PRICEBREAKOUTABOVE", while ("PRICEALERT",
        /// "CROSSBELOW") returns "PRICEBREAKOUTBELOW". The volume, VWAP and OI trend alerts ignore
        /// the condition, and an unknown name returns an empty string.
        /// </summary>
        public string GetAlertType(string conCsvName, string csvCond)
        {
            string cond = string.Empty;
            if (csvCond == ("CROSSABOVE"))
            {
                cond = "A";
            }
            else
            {
                cond = "CROSSBELOW";
            }

            if (conCsvName == "PRICEALERT")
            {
                if (cond == ("A"))
                    return "PRICEBREAKOUTABOVE";
                else
                    return "PRICEBREAKOUTBELOW";
            }
            else if (conCsvName == "PRICETRENDALERT")
            {
                if (cond == ("A"))
                    return "PRICETRENDALERTABOVE";
                else
                    return "PRICETRENDALERTBELOW";
            }
            else if (conCsvName == ("VOLUMETRENDALERT"))
            {
                return "VolumeTrendAlert";
            }
            else if (conCsvName == ("VWAPTRENDALERT"))
            {
                return "VWAPTrendAlert";
            }
            else if (conCsvName == ("OPTIONOIALERT"))
            {
                if (cond == ("A"))
                    return "OPTIONOIALERTABOVE";
                else
                    return "OPTIONOIALERTBELOW";
            }
            else if (conCsvName == ("FUTUREOIALERT"))
            {
                if (cond == ("A"))
                    return "FUTUREOIALERTABOVE";
                else
                    return "FUTUREOIALERTBELOW";
            }
            else if (conCsvName == ("DELIVERYPERCENTAGEALERT"))
            {
                if (cond == ("A"))
                    return "DELIVERYPERCENTAGEALERTABOVE";
                else
                    return "DELIVERYPERCENTAGEALERTBELOW";
            }
            else if (conCsvName == ("BASKETALERT"))
            {
                if (cond == ("A"))
                    return "BASKETALERTABOVE";
                else
                    return "BASKETALERTBELOW";
            }
            else if (conCsvName == ("VOLUMEALERT"))
            {
                if (cond == ("A"))
                    return "VOLUMEBREAKOUTABOVE";
                else
                    return "VOLUMEBREAKOUTBELOW";
            }
            else if (conCsvName == ("OITRENDALERT"))
            {
                return "USERBASKETALERT";
            }

            else
            {
                return string.Empty;
            }
        }
        /// <summary>
        /// Returns the cached item for "exchange|tradingSymbol" when there is one. Otherwise it
        /// asks ScripsStore and caches the answer, even a null one.
        /// </summary>
        public MarketWatchItem GetMarketWatchItem(string exchange, string tradsym)
        {
            MarketWatchItem matchItem = null;
            string key = exchange + "|" + tradsym;
            if (_dicMarketWatch.ContainsKey(key))
            {
                return _dicMarketWatch[key];
            }

            matchItem = ScripsStore.GetByTradingSymbol(exchange, tradsym);
            _dicMarketWatch.Add(key, matchItem);
            return matchItem;
        }


        /// <summary>
        /// Callback for the list request. The work runs on the UI dispatcher because it changes the
        /// bound ScripAlertList and EnableRefreshButton. A local message ends the reload by logging
        /// the count and turning refresh back on. Other messages add an OiCreation to the grid only
        /// when it has no PlaceOrderParams.
        /// </summary>
        public void OrderCreationResp(ProtoBuf.IExtensible msg, bool isFrmLocal, byte[] snd, byte[] rcv)
        {

            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                OiCreation oiCreate = msg as OiCreation;
                if (isFrmLocal)
                {
                    UFT_Helper.ShowLogMessage("Alert Users updated = " + ScripAlertList.Count.ToString(), "Creation Status", NorenConstants.LogMsgType.NormalLog);
                    EnableRefreshButton = true;
                    return;
                }
                else
                {
                    if (oiCreate != null && oiCreate.PlaceOrderParams == null)
                    {
                        AddOrderToGrid(oiCreate);
                    }
                }
            });
        }

        /// <summary>
        /// Callback for the delete requests. It logs the OI_STATUS text, adding the OiId when there
        /// is one.
        /// </summary>
        public void OrderCreationStatus(ProtoBuf.IExtensible msg, bool isFrmLocal, byte[] snd, byte[] rcv)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                OiStatus stat = msg as OiStatus;
                if (stat != null)
                {
                    var messgae = stat.OI_STATUS;
                    if (!string.IsNullOrEmpty(stat.OiId))
                    {
                        messgae = messgae + ". OiId = " + stat.OiId;
                    }
                    UFT_Helper.ShowLogMessage(messgae,"Creation Status", NorenConstants.LogMsgType.NormalLog);
                    
                }

            });
        }

        /// <summary>
        /// Callback for the create requests from AddToOrderBook. A local message passes the
        /// received bytes to CheckForErrCode. Otherwise the status is logged with a "DeleteStatus"
        /// prefix and the OiId.
        /// </summary>
        public void OrderCancelResp(ProtoBuf.IExtensible msg, bool isFrmLocal, byte[] snd, byte[] rcv)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                OiStatus stat = msg as OiStatus;
                if (isFrmLocal)
                {
                    NorenUtils.CheckForErrCode(rcv, "Creation Status");
                    return;
                }
                if (stat != null)
                {
                    var message = "DeleteStatus: " + stat.OI_STATUS;
                    if (!string.IsNullOrEmpty(stat.OiId))
                    {
                        message = message + ". OiId = " + stat.OiId;
                    }
                    UFT_Helper.ShowLogMessage(message, "Creation Status", NorenConstants.LogMsgType.NormalLog);
                    
                }

            });
        }

        /// <summary>
        /// Turns a returned alert into a grid row. A row is added only when ScripsStore finds the
        /// token, because the scrip data is needed to convert the trigger back.
        /// </summary>
        public void AddOrderToGrid(OmsProtos.OiCreation req)
        {
            ScripData scripData = null;
            ScripAlItems oiUser = new ScripAlItems();

            oiUser.OiId = req.OiId;
            oiUser.AlertName = req.AlName;
            oiUser.Exchange = req.Exchange;
            oiUser.TradSym = req.TradingSymbol;
            oiUser.Token = req.Token;
            oiUser.AccId = req.ClientId;

            var dbItem = ScripsStore.GetByToken(req.Exchange, req.Token);
            scripData = dbItem?.ScripInfo;
            if (scripData != null)
            {
                var oiVar = req.Oivariables;
                // When there are several variables, the last one sets TriggerValue. The listed OI,
                // trend and volume alerts show the raw number, and the other types are converted
                // from paisa back to rupees.
                foreach (OiVariable ist in oiVar)
                {
                    if (req.AlName == "USERBASKETALERT" || req.AlName == "OPTIONOIALERTABOVE" || req.AlName == "OPTIONOIALERTBELOW"
                        || req.AlName == "PRICETRENDALERTBELOW" || req.AlName == "PRICETRENDALERTABOVE" ||
                        req.AlName == "VOLUMEBREAKOUTABOVE" || req.AlName == "VOLUMEBREAKOUTBELOW")
                    {
                        oiUser.TriggerValue = ist.VariableValue.ToString();
                    }
                    else
                    {
                        oiUser.TriggerValue = PriceConvertor.ConvertPaisaToRupees(ist.VariableValue, scripData).ToString();
                    }

                }

                oiUser.Condition = GetCondType(req.AlName, oiUser.TriggerValue);
                oiUser.Validity = req.Validity;

                oiUser.Remarks = req.RemarksText;
                oiUser.IsSMS = req.Sms;
                oiUser.IsEmail = req.Email;
                ScripAlertList.Add(oiUser);
            }
        }

        /// <summary>
        /// Builds the text shown in the Condition column. Above alerts start with "A", below alerts
        /// with "B" and the user basket alert with "U", followed by the trigger. The
        /// VolumeTrendAlert and VWAPTrendAlert forms leave out the trigger, and an unknown name
        /// gives an empty string.
        /// </summary>
        public string GetCondType(string alName, string trigger)
        {
            switch (alName)
            {
                case "OPTIONOIALERTABOVE":
                    return ("Aᴼ " + trigger);
                case "OPTIONOIALERTBELOW":
                    return ("Bᴼ " + trigger);

                case "FUTUREOIALERTABOVE":
                    return ("Aᶠ " + trigger);
                case "FUTUREOIALERTBELOW":
                    return ("Bᶠ " + trigger);

                case "PRICEBREAKOUTABOVE":
                    return ("Aᵖ " + trigger);
                case "PRICEBREAKOUTBELOW":
                    return ("Bᵖ " + trigger);

                case "VOLUMEBREAKOUTABOVE":
                    return ("Aᵗ " + trigger);
                case "VOLUMEBREAKOUTBELOW":
                    return ("Bᵗ " + trigger);

                case "PRICETRENDALERTABOVE":
                    return ("Aᵖᶜ " + trigger);
                case "PRICETRENDALERTBELOW":
                    return ("Bᵖᶜ " + trigger);

                case "VolumeTrendAlert":
                    return ("Aᵗᶜ ");

                case "VWAPTrendAlert":
                    return ("Aᵛᶜ ");

                case "DELIVERYPERCENTAGEALERTABOVE":
                    return ("Aᴰ ᵗ" + trigger);
                case "DELIVERYPERCENTAGEALERTBELOW":
                    return ("Bᴰ ᵗ" + trigger);

                case "BASKETALERTABOVE":
                    return ("Aᵇ " + trigger);
                case "BASKETALERTBELOW":
                    return ("Bᵇ " + trigger);
                case "USERBASKETALERT":
                    return ("Uᵇ " + trigger);

                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Passes the selected alert with the flag false to the snap-quote store handler.
        /// Replace_OI passes the flag true, and unlike Replace_OI this method has no null check
        /// first.
        /// </summary>
        public void InvokeAlertUseradd(object obj)
        {
            NorenStores.snapQInstStore.Handle_NewScripSelected(new object[] { SelectedItem, false });
        }

        /// <summary>
        /// Looks up the market watch item from the selected alert's exchange and symbol and passes
        /// only that item on. If the lookup finds nothing, nothing is sent.
        /// </summary>
        public void SnapQuote(object obj)
        {
            if (SelectedItem == null)
            {
                return;
            }

            var mktItem = ScripsStore.GetByTradingSymbol(SelectedItem.Exchange, SelectedItem.TradSym);
            if (mktItem != null)
            {
                NorenStores.snapQInstStore.Handle_NewScripSelected(new object[] { mktItem });
            }
        }

        public ICommand cmdReplaceOI
        {
            get { return _cmdReplaceOI; }
            set
            {
                if (Equals(_cmdReplaceOI, value)) return;
                _cmdReplaceOI = value;
                OnPropertyChanged(nameof(cmdReplaceOI));
            }
        }

        public ICommand cmdDeleteOI
        {
            get { return _cmdDeleteOI; }
            set
            {
                if (Equals(_cmdDeleteOI, value)) return;
                _cmdDeleteOI = value;
                OnPropertyChanged(nameof(cmdDeleteOI));
            }
        }

        public ICommand cmdRefreshAllAlert
        {
            get { return _cmdRefreshAllAlert; }
            set
            {
                if (Equals(_cmdRefreshAllAlert, value)) return;
                _cmdRefreshAllAlert = value;
                OnPropertyChanged(nameof(cmdRefreshAllAlert));
            }
        }

        public RelayCommand cmdImportAlert
        {
            get { return _cmdImportAlert; }
            set
            {
                if (Equals(_cmdImportAlert, value)) return;
                _cmdImportAlert = value;
                OnPropertyChanged(nameof(cmdImportAlert));
            }
        }
        public RelayCommand cmdExportAlert
        {
            get { return _cmdExportAlert; }
            set
            {
                if (Equals(_cmdExportAlert, value)) return;
                _cmdExportAlert = value;
                OnPropertyChanged(nameof(cmdExportAlert));
            }
        }
        public RCommand<object> cmdInvokeScripAlert
        {
            get { return _cmdInvokeScripAlert; }
            set
            {
                if (Equals(_cmdInvokeScripAlert, value)) return;
                _cmdInvokeScripAlert = value;
                OnPropertyChanged(nameof(cmdInvokeScripAlert));
            }
        }

        /// <summary>
        /// The collection the grid binds to. It is cleared by UpdateAlert(), filled by
        /// AddOrderToGrid, and read by the export.
        /// </summary>
        public ObservableCollectionCore<ScripAlItems> ScripAlertList
        {
            get { return _collScIds; }
            set
            {
                if (Equals(_collScIds, value)) return;
                _collScIds = value;
                OnPropertyChanged(nameof(ScripAlertList));
            }
        }

        /// <summary>
        /// The grid's current row. Replace_OI, InvokeAlertUseradd and SnapQuote act on it.
        /// </summary>
        public ScripAlItems SelectedItem
        {
            get 
            {
                return selectedItem; 
            }
            set
            {
                if (Equals(selectedItem, value)) return;
                selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public RCommand<object> cmdSnapQuote
        {
            get { return _cmdSnapQuote; }
            set
            {
                if (Equals(_cmdSnapQuote, value)) return;
                _cmdSnapQuote = value;
                OnPropertyChanged(nameof(cmdSnapQuote));
            }
        }
    }
}
