/*
 * Backs the alert report window: it keeps a UI-bound list of alert rows, fills it from the
 * broker's streamed BluAlert replies, and runs the replace, delete, refresh and toggle commands.
 * One instance is shared through NorenStores. InvokeBluAlert must hand it the window before
 * ToggleSwitchEvent or DeleteOIEvent run, because both reach into that window's controls.
 * RefreshAllAlert empties the local list and bluAlertStore, then asks for all alerts when the
 * request and response counters agree. onBluAlertAllResp turns each reply into a row on the
 * dispatcher thread until the completion call re-enables refresh and zeroes the counters. Deleting
 * sends one request per selected row and then refreshes.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Ribbon;
using DevExpress.Xpf.Ribbon.Customization;
using MilaBex;
using NorenBluApi;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;


namespace SyvaDex
{
    public sealed class BluAlertReportVM : BaseWinViewModel
    {
        /// <summary>
        /// Window given by InvokeBluAlert; ToggleSwitchEvent and DeleteOIEvent dereference it, so
        /// it has to be set before those commands fire.
        /// </summary>
        BluAlertReportWin objwin;
        RCommand<Object> _cmdInvokeBluAlert;
        /// <summary>
        /// Bound command that opens the replace window for SelectedItem with the flag false; its
        /// parameter is not used.
        /// </summary>
        public RCommand<Object> cmdInvokeBluAlert
        {
            get { return _cmdInvokeBluAlert; }
            set
            {
                if (Object.Equals(_cmdInvokeBluAlert, value)) return;
                _cmdInvokeBluAlert = value;
                OnPropertyChanged("cmdInvokeBluAlert");
            }
        }

        ICommand _cmdReplaceOI;
        public ICommand cmdReplaceOI
        {
            get { return _cmdReplaceOI; }
            set
            {
                if (Object.Equals(_cmdReplaceOI, value)) return;
                _cmdReplaceOI = value;
                OnPropertyChanged("cmdReplaceOI");
            }
        }
        RelayCommand _cmdToggleSwitch;
        public RelayCommand cmdToggleSwitch
        {
            get { return _cmdToggleSwitch; }
            set
            {
                if (Object.Equals(_cmdToggleSwitch, value)) return;
                _cmdToggleSwitch = value;
                OnPropertyChanged("cmdToggleSwitch");
            }
        }
        ICommand _cmdDeleteOI;
        public ICommand cmdDeleteOI
        {
            get { return _cmdDeleteOI; }
            set
            {
                if (Object.Equals(_cmdDeleteOI, value)) return;
                _cmdDeleteOI = value;
                OnPropertyChanged("cmdDeleteOI");
            }
        }

        ICommand _cmdRefreshAllAlert;
        public ICommand cmdRefreshAllAlert
        {
            get { return _cmdRefreshAllAlert; }
            set
            {
                if (Object.Equals(_cmdRefreshAllAlert, value)) return;
                _cmdRefreshAllAlert = value;
                OnPropertyChanged("cmdRefreshAllAlert");
            }
        }
        /// <summary>
        /// RefreshAllAlert sets this false while a full fetch is outstanding, and the completion
        /// callback sets it true again, so a refresh button bound to it stays disabled until the
        /// list is complete.
        /// </summary>
        private bool _showRefreshButtonProperty = true;
        public bool EnableRefreshButton
        {
            get { return _showRefreshButtonProperty; }
            set
            {
                if (_showRefreshButtonProperty == value)
                    return;
                _showRefreshButtonProperty = value;
                OnPropertyChanged("EnableRefreshButton");
            }
        }

        private bool _bShowMyAlerts = false;
        public bool bShowMyAlerts
        {
            get { return _bShowMyAlerts; }
            set
            {
                if (_bShowMyAlerts == value)
                    return;
                _bShowMyAlerts = value;
                OnPropertyChanged("bShowMyAlerts");
            }
        }
        private bool _bAutoFilter = true;
        public bool bAutoFilter
        {
            get { return _bAutoFilter; }
            set
            {
                if (_bAutoFilter == value)
                    return;
                _bAutoFilter = value;
                OnPropertyChanged("bAutoFilter");
            }
        }
        
        /// <summary>
        /// The row collection and every command exist before any window binds to this view model.
        /// </summary>
        public BluAlertReportVM()
        {
            BluAlertList = new DevExpress.Xpf.Core.ObservableCollectionCore<BluAlItems>();
            cmdReplaceOI = new RelayCommand(() => ReplaceOIEvent());
            cmdRefreshAllAlert = new RelayCommand(() => RefreshAllAlert());
            cmdDeleteOI = new RelayCommand(() => DeleteOIEvent());
            // RCommand also receives Resource.Show_BluAlert next to the handler.
            cmdInvokeBluAlert = new RCommand<object>(Resource.Show_BluAlert, (o) => InvokeReplaceOI(o));
            cmdToggleSwitch = new RelayCommand(() => ToggleSwitchEvent());
            DictBlualert = new Dictionary<string, MarketWatchItem>();
        }
        /// <summary>
        /// Called from the window constructor; saved settings apply here, with show-my-alerts
        /// falling back to false and auto-filter to true when nothing is stored.
        /// </summary>
        public void InvokeBluAlert(BluAlertReportWin o)
        {
            objwin = o;
            bShowMyAlerts = NorenStores.settingsStore.GetValue(UFTConstants.isShowMyAlert, false);
            bAutoFilter = NorenStores.settingsStore.GetValue(UFTConstants.isAutoFilter, true);
        }

        ObservableCollectionCore<BluAlItems> _BluAlertList;
        public ObservableCollectionCore<BluAlItems> BluAlertList
        {
            get { return _BluAlertList; }
            set
            {
                if (Object.Equals(_BluAlertList, value)) return;
                _BluAlertList = value;
                OnPropertyChanged("BluAlertList");
            }
        }

        BluAlItems _SelectedItem = null;
        public BluAlItems SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (Object.Equals(_SelectedItem, value)) return;
                _SelectedItem = value;
                OnPropertyChanged("SelectedItem");
            }
        }

        /// <summary>
        /// Counts full-list requests sent; paired with the response count below, which
        /// RefreshAllAlert compares before sending another request.
        /// </summary>
        private int _RefreshReqCount = 0;

        public int RefreshReqCount
        {
            get { return _RefreshReqCount; }
            set
            {
                if (_RefreshReqCount == value)
                    return;
                _RefreshReqCount = value;
                OnPropertyChanged("RefreshReqCount");
            }
        }

        private int _RefresRespCount = 0;

        public int RefresResonseCount
        {
            get { return _RefresRespCount; }
            set
            {
                if (_RefresRespCount == value)
                    return;
                _RefresRespCount = value;
                OnPropertyChanged("RefresResonseCount");
            }
        }

        /// <summary>
        /// Opens the replace window for the highlighted row with the flag true; does nothing when
        /// no row is selected.
        /// </summary>
        private void ReplaceOIEvent()
        {
            if (SelectedItem == null)
                return;
            NorenStores.uft_GCommands.OpenWindow(Resource.Show_ReplaceOI, new object[]
                { SelectedItem, true });
        }

        /// <summary>
        /// Passes SelectedItem with the flag false even when it is null, and ignores o.
        /// </summary>
        private void InvokeReplaceOI(object o)
        {
            NorenStores.uft_GCommands.OpenWindow(Resource.Show_ReplaceOI, new object[]
                { SelectedItem, false });
        }

        public void RefreshAllAlert()
        {
            // Both the grid list and bluAlertStore are emptied, since PopulateBluAlertList adds
            // each reply to both.
            if (BluAlertList.Count > 0)
                BluAlertList.Clear();
            NorenStores.bluAlertStore.ClearBluAlertList();
            EnableRefreshButton = false;
            // After a request, RefreshReqCount is 1; while no alert has come back (responses 0), a
            // second call still clears and disables but sends nothing, whereas after completion
            // both are 0 and a new request goes out.
            if (RefresResonseCount == RefreshReqCount)
            {
                RefresResonseCount = 0;
                RefreshReqCount = 0;
                BluReqBroker.GetAllBluAlert(Resource.BluAlert_ReqToken, onBluAlertAllResp);
                RefreshReqCount += 1;
            }
        }
        /// <summary>
        /// Reply handler for GetAllBluAlert, used by RefreshAllAlert and by the window's open path;
        /// work runs through Dispatcher.Invoke because it changes the bound collection and
        /// properties.
        /// </summary>
        public void onBluAlertAllResp(ProtoBuf.IExtensible ext, bool is_Complete, byte[] data, byte[] usrToken)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.BluAlert bluAlert = ext as OmsProtos.BluAlert;
                // The completion call carries no alert: it logs how many rows are listed,
                // re-enables refresh and zeroes both counters.
                if (is_Complete)
                {
                    UFT_Helper.ShowLogMessage(Resource.SubscribeRequestOut + BluAlertList.Count.ToString(),
                        Resource.BluAlert, LogMsgType.Information);
                    EnableRefreshButton = true;
                    RefresResonseCount = 0;
                    RefreshReqCount = 0;
                    return;
                }
                // Replies that are not a BluAlert add nothing and are not counted.
                if (bluAlert != null)
                {
                    PopulateBluAlertList(bluAlert);
                    RefresResonseCount += 1;
                }
            });
        }
        /// <summary>
        /// Flipping the switch raises the window's Checked or Unchecked handler, which applies or
        /// blanks the order-id filters.
        /// </summary>
        public void ToggleSwitchEvent()
        {
            objwin.ToggleSwitch.IsChecked = !objwin.ToggleSwitch.IsChecked;
        }
        public Dictionary<string, MarketWatchItem> DictBlualert;
        /// <summary>
        /// Builds one grid row from an alert; a row whose scrip cannot be resolved is added neither
        /// to the list nor to bluAlertStore.
        /// </summary>
        public void PopulateBluAlertList(OmsProtos.BluAlert bluAlert)
        {
            SyreVex.ScripData scripdata = null;
            BluAlItems item = new BluAlItems();
            item.OiId = bluAlert.OiId;
            item.AlertName = bluAlert.AlertName;
            item.Exchange = bluAlert.Exchange;
            item.Token = bluAlert.Token;
            item.BasketOrdId = bluAlert.BasketOrderId;
            item.LineOrdId = bluAlert.LineOrderId;
            item.SubLineOrdId = bluAlert.SubLineOrderId;
            item.AlertValue2 = bluAlert.AlertValue2;
            item.AlertValue3 = bluAlert.AlertValue3;
            item.AlertValue4 = bluAlert.AlertValue4;
            item.TransType = UFT_Convertor.GetUITransType(bluAlert.TransType, bluAlert.Exchange);
            // NSE_INDICES alerts are looked up under NSE first, then under BSE_INDICES; other
            // alerts use their own exchange.
            if (bluAlert.Exchange == Resource.NSE_INDICES)
            {
                scripdata = ScripsStore.GetByToken(Resource.NSE, bluAlert.Token)?.ScripInfo;
                // incase of NSE_INDICES item not found invoke BSE_INDICES 
                if (scripdata is null)
                {
                    scripdata = ScripsStore.GetByToken(Resource.BSE_INDICES, bluAlert.Token)?.ScripInfo;
                }
            }
            else
            {
                scripdata = ScripsStore.GetByToken(bluAlert.Exchange, bluAlert.Token)?.ScripInfo;
            }

            // Uses the alert's own exchange, not the NSE/BSE_INDICES fallback used for scripdata.
            item.scripinfo = ScripsStore.GetByToken(bluAlert.Exchange, bluAlert.Token);   
            
            // High/low values come in paisa and need scrip data to convert to rupees; without it
            // they drop to the raw copy in the last branch.
            if ((bluAlert.AlertName == Resource.HIGH_LOW || bluAlert.AlertName == Resource.OPEN_HIGH_LOW)
                && scripdata != null)
            {
                item.AlertValue1 = PriceConvertor.ConvertPaisaToRupees(
                    UFT_Convertor.GetLongValue(bluAlert.AlertValue1.ToString()), scripdata);
            }
            else if(bluAlert.AlertName == Resource.INTERVAL)
            {
                item.AlertValue1 = bluAlert.BreachOffset;
                // BreachOffset is kept as is unless the admin interval setting (default Minutes)
                // equals Minutes, in which case it is divided by 60, e.g. 300 becomes 5.
                if(NorenStores.settingsStore.GetValue(UFTConstants.useradmin_iMaxInterval, Resource.Minutes) == Resource.Minutes)
                {
                    item.AlertValue1 = bluAlert.BreachOffset / 60;
                }
            }
            else
            {
                item.AlertValue1 = bluAlert.AlertValue1;
            }
            if (scripdata != null)
            {
                // Index rows show the scrip's SymbolName, all others its TradingSymbol.
                if (bluAlert.Exchange == Resource.NSE_INDICES)
                {
                    item.TradingSymbol = scripdata.SymbolName;
                }
                else
                {
                    item.TradingSymbol = scripdata.TradingSymbol;
                }   
                
                //To avoid double entry in UI
                if(!BluAlertList.Contains(item))            
                    BluAlertList.Add(item);
                // bluAlertStore gets the item even when the Contains check kept it out of the grid
                // list.
                NorenStores.bluAlertStore.BluAlertListAdd(item);
            }
        }

        /// <summary>
        /// Works on the rows selected in the window's grid view rather than SelectedItem, so
        /// several alerts can be deleted at once after one confirmation.
        /// </summary>
        private void DeleteOIEvent()
        {
            IList<DevExpress.Xpf.Grid.GridRowInfo> o = objwin.BluAlertView.GetSelectedRows();
            string message = string.Empty;
            // With no selection a notice is shown and nothing is sent; one row puts its OiId in
            // the prompt, several rows use a general question.
            if (o == null || o.Count == 0)
            {
                UFT_Helper.ShowMessageBox(App.Current.MainWindow, Resource.SelectOneBaskAleastMsge,
                    Resource.Error_Txt, MilaBex.NorenConstants.IconType.Information);
                return;
            }
            else if (o.Count == 1)
            {
                BluAlItems item = o[0].Row as BluAlItems;
                message = Resource.Sure_Delete + item.OiId + Resource.OI_Txt;
            }
            else
            {
                message = Resource.SureToDeleteOI_Question;
            }
            MessageBoxResult response = (MessageBoxResult)UFT_Helper.ShowMessageBox(App.Current.MainWindow, Resource.MsgBox_DeleteOI_Title, message,
                 NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question);

            if (response != MessageBoxResult.OK)
                return;
            // Each row gets its own delete request, answered through onDeleteOIResp, and is taken
            // out of bluAlertStore without waiting for that reply.
            foreach (DevExpress.Xpf.Grid.GridRowInfo selectedRow in o)
            {
                BluAlItems row = selectedRow.Row as BluAlItems;
                if (row != null)
                {
                    BluReqBroker.SendDeleteOIReq(onDeleteOIResp, row.OiId);
                    NorenStores.bluAlertStore.BluAlertListRemove(row);
                }
            }
            // Refetches the full list, which first clears the grid and the store.
            RefreshAllAlert();
        }

        /// <summary>
        /// Logs each delete reply on the UI thread as OI_STATUS, with ReplacedOIId and the returned
        /// OiId appended when an id is present; replies of other types are ignored.
        /// </summary>
        public void onDeleteOIResp(ProtoBuf.IExtensible ext, bool is_Complete, byte[] data, byte[] usrToken)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.OiStatus oldDataResp = ext as OmsProtos.OiStatus;
                if (oldDataResp != null)
                {
                    string message = oldDataResp.OI_STATUS;
                    if (!string.IsNullOrEmpty(oldDataResp.OiId))
                    {
                        message = message + Resource.ReplacedOIId + oldDataResp.OiId;
                    }
                    UFT_Helper.ShowLogMessage(message, Resource.BluAlert, LogMsgType.Information);
                }
            });
        }
    }
}
