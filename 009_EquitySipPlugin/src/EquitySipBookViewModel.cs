/*
 * Shows the grid of SIP rows held in the shared SipStore and runs the user's actions on them, with
 * each command wired to a method in the constructor. Refresh empties the store and asks the server
 * for SIP details again. Each detail response is deserialized and added or updated in the store on
 * the UI dispatcher thread. Cancel collects the checked rows, asks for confirmation and sends one
 * cancel request per row, and each successful ack deletes that row from the store. Create and
 * modify both reuse the single CreateEquitySipWin and its view model kept in
 * EquitySipPluginStores.
 */
using SyreVex;
using DevExpress.Xpf.Core;
using OmsProtos;
using ProtoBuf;
using System.Text;
using System.Windows;

namespace EquitySipPlugin
{
    public class EquitySipBookViewModel : BaseViewModel
    {
        #region INIT
        private RelayCommand _cmdCancelSip;
        private RelayCommand _cmdCreateNewSip;
        private RelayCommand _cmdModifySip;
        private RelayCommand _cmdRefreshSip;
        private RelayCommand _cmdUnCheckAll;
        private RelayCommand _cmdCheckAll;
        /// <summary>
        /// Window this view model belongs to, set through SetTargetWin.
        /// </summary>
        private EquitySipBook targetWin;

        /// <summary>
        /// Each command setter returns early on an equal value, so change notifications fire only
        /// when the command is really replaced.
        /// </summary>
        public RelayCommand cmdCancelSip
        {
            get => _cmdCancelSip;
            set
            {
                if (Equals(_cmdCancelSip, value)) return;
                _cmdCancelSip = value;
                OnPropertyChanged("cmdCancelSip");
            }
        }
        public RelayCommand cmdCreateNewSip
        {
            get => _cmdCreateNewSip;
            set
            {
                if (Equals(_cmdCreateNewSip, value)) return;
                _cmdCreateNewSip = value;
                OnPropertyChanged("cmdCreateNewSip");
            }
        }
        public RelayCommand cmdModifySip
        {
            get => _cmdModifySip;
            set
            {
                if (Equals(_cmdModifySip, value)) return;
                _cmdModifySip = value;
                OnPropertyChanged("cmdModifySip");
            }
        }
        public RelayCommand cmdRefreshSip
        {
            get => _cmdRefreshSip;
            set
            {
                if (Equals(_cmdRefreshSip, value)) return;
                _cmdRefreshSip = value;
                OnPropertyChanged("cmdRefreshSip");
            }
        }
        public RelayCommand cmdUnCheckAll
        {
            get => _cmdUnCheckAll;
            set
            {
                if (Equals(_cmdUnCheckAll, value)) return;
                _cmdUnCheckAll = value;
                OnPropertyChanged("cmdUnCheckAll");
            }
        }
        public RelayCommand cmdCheckAll
        {
            get => _cmdCheckAll;
            set
            {
                if (Equals(_cmdCheckAll, value)) return;
                _cmdCheckAll = value;
                OnPropertyChanged("cmdCheckAll");
            }
        }

        /// <summary>
        /// Check-all and uncheck-all share SetBasketCheckState and differ only in the flag they
        /// pass.
        /// </summary>
        public EquitySipBookViewModel()
        {
            cmdCancelSip = new RelayCommand(() => CancelSip());
            cmdModifySip = new RelayCommand(() => ModifySip());
            cmdCreateNewSip = new RelayCommand(() => InitializeCreateSIPOrder());
            cmdRefreshSip = new RelayCommand(() => RefreshSip());
            cmdCheckAll = new RelayCommand(() => SetBasketCheckState(true));
            cmdUnCheckAll = new RelayCommand(() => SetBasketCheckState(false));
        }
        #endregion

        #region VARIABLES
        /// <summary>
        /// These public fields back the properties below, and writing them directly skips
        /// OnPropertyChanged, so bound controls are not told.
        /// </summary>
        public EquitySIPItems _selecteditem = null;
        public EquityScripItems _selectedscripitem = null;
        public bool _isequitysipitem = true;
        #endregion

        #region PROPERTIES
        /// <summary>
        /// True after a SIP row was selected and false after a scrip row was selected, so the view
        /// can tell which kind of selection is current.
        /// </summary>
        public bool IsEquitySipItem
        {
            get => _isequitysipitem;
            set
            {
                if (_isequitysipitem == value) return;
                _isequitysipitem = value;
                OnPropertyChanged("IsEquitySipItem");
            }
        }
        /// <summary>
        /// Selecting a scrip row does not clear this field. For example, after selecting SIP A and
        /// then scrip B, choosing A again hits the early return and IsEquitySipItem stays false.
        /// </summary>
        public EquitySIPItems SelectedItem
        {
            get => _selecteditem;
            set
            {
                if (Equals(_selecteditem, value)) return;
                _selecteditem = value;
                IsEquitySipItem = true;
                OnPropertyChanged("SelectedItem");
                OnPropertyChanged("IsEquitySipItem");
            }
        }
        public EquityScripItems SelectedScripItem
        {
            get => _selectedscripitem;
            set
            {
                if (Equals(_selectedscripitem, value)) return;
                _selectedscripitem = value;
                IsEquitySipItem = false;
                OnPropertyChanged("SelectedScripItem");
                OnPropertyChanged("IsEquitySipItem");
            }
        }
        /// <summary>
        /// Reads SipStore.SipItemsList on every access, so the grid shows whatever the store
        /// currently holds.
        /// </summary>
        public ObservableCollectionCore<EquitySIPItems> SipBookList => SipStore.SipItemsList;
        #endregion

        #region METHODS
        /// <summary>
        /// Sets the flag on every row, and CancelSip later reads that flag to choose what to
        /// cancel.
        /// </summary>
        public void SetBasketCheckState(bool bState)
        {
            foreach (var item in SipBookList)
            {
                item.CheckState = bState;
            }
        }
        /// <summary>
        /// The store is emptied before the request, so the list is rebuilt only from what the
        /// response sends back.
        /// </summary>
        public void RefreshSip()
        {
            EquitySipPluginStores._Sipstore.CleartSipStore();
            ReqHandler.GetSipOrdersDetailsOnRecovery(OnGetSipsRecoveryDetailsResponse, EquitySipPluginStores.uftactions.GetUserPrivilege());
        }
        public void ModifySip()
        {
            // Nothing is opened without a selected SIP.
            if (SelectedItem == null) return;
            // A window built here fills EquitySipPluginStores._viewCreateSip in its constructor if
            // it is empty, and the next two lines use that view model.
            if (EquitySipPluginStores._winCreateSip == null)
            {
                EquitySipPluginStores._winCreateSip = new CreateEquitySipWin();
            }
            EquitySipPluginStores._viewCreateSip.ResetCreateSIPUI();
            EquitySipPluginStores._viewCreateSip.LoadModifyOrder(SelectedItem);
            EquitySipPluginStores.uftactions.InvokeWindow(EquitySipPluginStores._winCreateSip, false);
        }
        /// <summary>
        /// Same request as RefreshSip but without clearing, so existing rows are updated in place
        /// and new ones are added.
        /// </summary>
        public void GetSipOrders()
        {
            ReqHandler.GetSipOrdersDetailsOnRecovery(OnGetSipsRecoveryDetailsResponse, EquitySipPluginStores.uftactions.GetUserPrivilege());
        }
        /// <summary>
        /// Like ModifySip but resets the form without loading a SIP, so the window opens empty.
        /// </summary>
        public void InitializeCreateSIPOrder()
        {
            if (EquitySipPluginStores._winCreateSip == null)
            {
                EquitySipPluginStores._winCreateSip = new CreateEquitySipWin();
            }
            EquitySipPluginStores._viewCreateSip.ResetCreateSIPUI();
            EquitySipPluginStores.uftactions.InvokeWindow(EquitySipPluginStores._winCreateSip, false);
        }
        public void SetTargetWin(EquitySipBook win)
        {
            targetWin = win;
        }
        #endregion

        #region ORDER SEND METHODS
        /// <summary>
        /// With one checked row whose SIPId is 42, the prompt reads "Do you want to cancel SIP : 42
        /// ?". With three rows it uses the general wording. Answering anything but Yes sends
        /// nothing.
        /// </summary>
        public void CancelSip()
        {
            string text = string.Empty;

            //FIND SIP ID
            var CheckedSips = new System.Collections.Generic.List<EquitySIPItems>();
            foreach (var item in SipBookList)
            {
                if (item.CheckState)
                {
                    CheckedSips.Add(item);
                }
            }
            // With no checked rows, an error box is shown and no dialog or request follows.
            if (CheckedSips.Count == 0)
            {
                EquitySipPluginStores.uftactions.ShowMessageBox(null, "Error", "Please select a SIP to cancel", ApiConstants.IconType.Error);
                return;
            }

            if (CheckedSips.Count == 1)
            {
                text = "Do you want to cancel SIP : " + CheckedSips[0].SIPId + " ?";
            }
            else
            {
                text = "Do you want to cancel Selected SIP's?";
            }

            if (EquitySipPluginStores.uftactions.ShowMessageBoxDailog(null, "Confirmation", text, ApiConstants.MsgBoxButtons.YesNo) != (uint)ApiConstants.DialogResult.Yes) return;

            // Each checked row gets its own request, with its SIPId converted to an unsigned long,
            // and every ack is handled separately by OnCancelSipResp.
            foreach (var item in CheckedSips)
            {
                if (item != null)
                {
                    ReqHandler.SendCancelSip(OnCancelSipResp, GeneralConvertor.GetULongValue(item.SIPId));
                }
            }
        }
        #endregion

        #region RESPONSE_PARSER METHODS
        /// <summary>
        /// The store backs a bound collection, so the work is run on the UI dispatcher. A row is
        /// removed only on a non-final response whose status is "OK". Only the first id in Sipids
        /// is logged and deleted, and the end-of-response call does nothing.
        /// </summary>
        public void OnCancelSipResp(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            var SipData = Response as SIPAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp && (SipData != null) && SipData.ReqStatus == "OK")
                {
                    EquitySipPluginStores.NorenApi.Noren_AddToLog("SIP: " + SipData.Sipids[0].ToString() + " Cancelled Successfully", "");

                    //REMOVE FROM LOCALLY STORED LIST OF SIP ID's.
                    EquitySipPluginStores._Sipstore.DeleteInvalidData(SipData.Sipids[0].ToString());
                }
            });
        }
        /// <summary>
        /// Every SIP id in the ack starts its own basket-details request, answered by
        /// OnGetSipBasketDetailsResponse. The final call only writes a log line.
        /// </summary>
        public void OnGetSipsRecoveryResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            var SipData = Response as SIPAck;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    if (SipData != null)
                    {
                        foreach (var item in SipData.Sipids)
                        {
                            ReqHandler.GetSipBasketDetails(OnGetSipBasketDetailsResponse, item);
                        }
                    }
                }
                else
                {
                    EquitySipPluginStores.NorenApi.Noren_AddToLog("Response received for Get SIP List", "");
                }
            });
        }
        /// <summary>
        /// Each key in the ByteFields reply holds one serialized SIPDetails. Null keys and entries
        /// that deserialize to null are skipped, and the rest are added or updated in the store.
        /// </summary>
        public void OnGetSipsRecoveryDetailsResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            var keyfields = Response as ByteFields;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!IsEndofResp)
                {
                    foreach (var item in keyfields.Keys)
                    {
                        if (item != null)
                        {
                            var SipDetails = EquityUtils.ProtoDeSerializer<SIPDetails>(item);
                            if (SipDetails != null)
                            {
                                EquitySipPluginStores._Sipstore.AddUpdateEquitySipItems(SipDetails);
                            }
                        }
                    }
                }
                else
                {
                    EquitySipPluginStores.NorenApi.Noren_AddToLog("Response received for Get SIP List", "");
                }
            });
        }
        /// <summary>
        /// EchoBack carries the SIP id as ASCII text. A non-final response with details adds or
        /// updates that SIP. A final response whose first payload byte is 2 deletes the row with
        /// the echoed id.
        /// </summary>
        public void OnGetSipBasketDetailsResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            // Filled inside the dispatcher lambda. It stays empty when EchoBack is null.
            string sipid = string.Empty;
            var SipData = Response as SIPDetails;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (EchoBack != null)
                {
                    sipid = Encoding.ASCII.GetString(EchoBack);
                }
                if (!IsEndofResp)
                {
                    if (SipData != null)
                    {
                        EquitySipPluginStores._Sipstore.AddUpdateEquitySipItems(SipData);
                        EquitySipPluginStores.NorenApi.Noren_AddToLog("Response received for Get SIP details: " + SipData._Internal.Sipid.ToString(), "");
                    }
                }
                else if (Payload[0] == 2)
                {
                    EquitySipPluginStores._Sipstore.DeleteInvalidData(sipid);
                }
            });
        }
        #endregion
    }
}
