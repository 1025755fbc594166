/*
 * Backs a holdings view. It requests the holdings of the first active account and receives the
 * reply one record per callback on the UI dispatcher. Records are kept in HoldingsList, and on
 * each timer tick the grid's visible rows are summed into four status-bar totals. GetHoldings
 * increments RequestNumer and sends it with the request, and OnHoldings keeps only replies tagged
 * with the current number, so records from an earlier request are dropped. The callback with
 * startReader true runs OnHoldingsLoaded, which sets the eDIS flag and pushes the rows' scrips to
 * the holdings market watch tab and the watch-group store.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed class REDViewHoldingsViewModel : BaseTimerViewModel
    {
        #region Constructor

        /// <summary>
        /// Passes 1000 and false to the timer base class. Both collections start empty rather than
        /// null, so AddHolding, clearOldHoldings and OnHoldingsLoaded can use them before any reply
        /// arrives.
        /// </summary>
        public REDViewHoldingsViewModel() : base(1000, false)
        {
            HoldingsList = [];
            SelectedHoldingsItems = [];
            // The RCommand commands are built with the label "Edit" and forward the command
            // parameter. Each handler ignores that parameter and reads SelectedHoldnItem or
            // SelectedHoldingsItems instead.
            cmdClickSellonNSE = new RCommand<object>("Edit", new Action<object>(clickSellonNSE));
            cmdClickSellonBSE = new RCommand<object>("Edit", new Action<object>(clickSellonBSE));
            cmdClickRefresh = new RelayCommand(() => clickRefresh());
            cmdClickeDIS = new RelayCommand(() => clickeDis());
            cmdClickCreateSellBasket = new RCommand<object>("Edit", new Action<object>(CreateSellBasket));
            cmdOpenMktWacth = new RelayCommand(() => OpenMktWacth());
            cmdCopyScrips = new RelayCommand(() => CopyScrips());
            cmdConvToT0 = new RCommand<object>("Edit", new Action<object>(ConvToT0));
            cmdConvToNrml = new RCommand<object>("Edit", new Action<object>(ConvToNrml));
        }

        #endregion 

        #region Declaration

        /// <summary>
        /// Backing fields for the command properties. Each setter below returns without raising
        /// OnPropertyChanged when the same instance is assigned again.
        /// </summary>
        RCommand<object> _cmdClickSellonNSE = null;
        System.Windows.Input.ICommand _cmdClickRefresh = null;
        System.Windows.Input.ICommand _cmdClickeDIS = null;
        RelayCommand _cmdOpenMktWacth = null;
        RelayCommand _cmdCopyScrips = null;
        RCommand<object> _cmdClickCreateSellBasket = null;
        RCommand<object> _cmdConvToT0 = null;
        RCommand<object> _cmdConvToNrml = null;

        RCommand<object> _cmdClickSellonBSE = null;
        public RCommand<object> cmdClickSellonNSE
        {
            get => _cmdClickSellonNSE;
            set
            {
                if (object.Equals(_cmdClickSellonNSE, value)) return;
                _cmdClickSellonNSE = value;
                OnPropertyChanged();
            }
        }

       
        public RCommand<object> cmdClickSellonBSE
        {
            get => _cmdClickSellonBSE;
            set
            {
                if (object.Equals(_cmdClickSellonBSE, value)) return;
                _cmdClickSellonBSE = value;
                OnPropertyChanged();
            }
        }
        public System.Windows.Input.ICommand cmdClickRefresh
        {
            get => _cmdClickRefresh;
            set
            {
                if (object.Equals(_cmdClickRefresh, value)) return;
                _cmdClickRefresh = value;
                OnPropertyChanged();
            }
        }

        public System.Windows.Input.ICommand cmdClickeDIS
        {
            get => _cmdClickeDIS;
            set
            {
                if (object.Equals(_cmdClickeDIS, value)) return;
                _cmdClickeDIS = value;
                OnPropertyChanged();
            }
        }
        public RelayCommand cmdOpenMktWacth
        {
            get => _cmdOpenMktWacth;
            set
            {
                if (object.Equals(_cmdOpenMktWacth, value)) return;
                _cmdOpenMktWacth = value;
                OnPropertyChanged();
            }
        }

        public RelayCommand cmdCopyScrips
        {
            get => _cmdCopyScrips;
            set
            {
                if (object.Equals(_cmdCopyScrips, value)) return;
                _cmdCopyScrips = value;
                OnPropertyChanged();
            }
        }

        public RCommand<object> cmdClickCreateSellBasket
        {
            get => _cmdClickCreateSellBasket;
            set
            {
                if (object.Equals(_cmdClickCreateSellBasket, value)) return;
                _cmdClickCreateSellBasket = value;
                OnPropertyChanged();
            }
        }

        public RCommand<object> cmdConvToT0
        {
            get => _cmdConvToT0;
            set
            {
                if (object.Equals(_cmdConvToT0, value)) return;
                _cmdConvToT0 = value;
                OnPropertyChanged();
            }
        }

        public RCommand<object> cmdConvToNrml
        {
            get => _cmdConvToNrml;
            set
            {
                if (object.Equals(_cmdConvToNrml, value)) return;
                _cmdConvToNrml = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds the rows of the latest holdings request. GetHoldings empties it through
        /// clearOldHoldings before sending, and AddHolding appends one row per accepted record.
        /// </summary>
        ObservableCollection<HoldingsItem> _HoldingsList = null;
        public ObservableCollection<HoldingsItem> HoldingsList
        {
            get => _HoldingsList;
            set
            {
                if (object.Equals(_HoldingsList, value)) return;
                _HoldingsList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The single row that the sell and conversion handlers act on. Those handlers read it with
        /// the null-forgiving operator, so they expect a row to be set.
        /// </summary>
        HoldingsItem _SelectedHoldnItem = null;
        public HoldingsItem SelectedHoldnItem
        {
            get => _SelectedHoldnItem;
            set
            {
                if (object.Equals(_SelectedHoldnItem, value)) return;
                _SelectedHoldnItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The multi-row selection read by CreateSellBasket and PrepareClipboard.
        /// </summary>
        ObservableCollection<HoldingsItem> _SelectedHoldingsItems = null;

        public ObservableCollection<HoldingsItem> SelectedHoldingsItems
        {
            get => _SelectedHoldingsItems;
            set
            {
                if (object.Equals(_SelectedHoldingsItems, value)) return;
                _SelectedHoldingsItems = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed by OnHoldingsLoaded. It is true when at least one loaded row has NonPOAQty or
        /// T1NonPOAQty above zero.
        /// </summary>
        private bool _IsEnableEDIS = false;
        public bool IsEnableEDIS
        {
            get => _IsEnableEDIS;
            set
            {
                if (_IsEnableEDIS == value)
                {
                    return;
                }
                _IsEnableEDIS = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Tags each holdings request. OnHoldings compares the request field of a reply with this
        /// value as a string, so after three refreshes only replies tagged "3" are kept.
        /// </summary>
        private long _RequestNumer = 0;
        public long RequestNumer
        {
            get => _RequestNumer;
            set
            {
                if (_RequestNumer == value)
                {
                    return;
                }
                _RequestNumer = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// Wraps one received record in a HoldingsItem and appends it. OnHoldings calls this inside
        /// its dispatcher delegate, so the bound collection changes on the UI thread.
        /// </summary>
        public void AddHolding(OmsProtos.HoldingInfoParam NewHolding)
        {
            HoldingsItem newHoldingItem = new HoldingsItem(NewHolding);
            HoldingsList.Add(newHoldingItem);
        }

        /// <summary>
        /// Calls unsubscribeData on every row before Clear, because once the list is cleared those
        /// rows can no longer be reached through it.
        /// </summary>
        public void clearOldHoldings()
        {
            foreach (HoldingsItem hldns in HoldingsList)
            {
                hldns.unsubscribeData();
            }
            HoldingsList.Clear();
        }

        /// <summary>
        /// Fetched from the entity store on every read; the result is not cached.
        /// </summary>
        public ObservableCollection<string> Accounts { get => NorenStores.entityStore.GetActiveAccounts(); }

        /// <summary>
        /// The four status-bar strings hold totals formatted by OnTimerTick with two decimals. The
        /// ordinal comparison means a tick with unchanged totals raises no notification.
        /// </summary>
        string _StatusBarTotalInv = default;

        public string StatusBarTotalInv
        {
            get => _StatusBarTotalInv;
            set
            {
                if (string.Equals(_StatusBarTotalInv, value, StringComparison.Ordinal)) return;
                _StatusBarTotalInv = value;
                OnPropertyChanged();
            }
        }

        string _StatusBarCurVal = default;

        public string StatusBarCurVal
        {
            get => _StatusBarCurVal;
            set
            {
                if (string.Equals(_StatusBarCurVal, value, StringComparison.Ordinal)) return;
                _StatusBarCurVal = value;
                OnPropertyChanged();
            }
        }

        string _StatusBarPNL = default;

        public string StatusBarPNL
        {
            get => _StatusBarPNL;
            set
            {
                if (string.Equals(_StatusBarPNL, value, StringComparison.Ordinal)) return;
                _StatusBarPNL = value;
                OnPropertyChanged();
            }
        }

        string _StatusBarDayChange = default;

        public string StatusBarDayChange
        {
            get => _StatusBarDayChange;
            set
            {
                if (string.Equals(_StatusBarDayChange, value, StringComparison.Ordinal)) return;
                _StatusBarDayChange = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Null until SetIView is called. Until then OnTimerTick leaves the status-bar totals
        /// unchanged.
        /// </summary>
        RedViewHoldings? _IView = null;
        public void SetIView(RedViewHoldings View)
        {
            _IView = View;
        }

        /// <summary>
        /// Sums only the grid's VisibleItems, so rows that are filtered out are not counted, and
        /// null entries are skipped. For example, visible rows with TotalInvstmnt 100.5 and 200
        /// give StatusBarTotalInv "300.50". The base tick runs afterwards whether or not a view is
        /// set.
        /// </summary>
        public override void OnTimerTick(object? sender, EventArgs e)
        {
            if (_IView != null)
            {
                double TotalInv = 0;
                double CurVal = 0;
                double PNL = 0;
                double DayChg = 0;
                foreach (HoldingsItem item in _IView.holdingsGrid.VisibleItems)
                {
                    if (item != null)
                    {
                        TotalInv += item.TotalInvstmnt;
                        CurVal += item.CurrentValue;
                        PNL += item.PNL;
                        DayChg += item.DayChange;
                    }
                }

                StatusBarTotalInv = $"{TotalInv:F2}";
                StatusBarCurVal = $"{CurVal:F2}";
                StatusBarPNL = $"{PNL:F2}";
                StatusBarDayChange = $"{DayChg:F2}";
            }
            base.OnTimerTick(sender, e);
        }

        /// <summary>
        /// The counter is incremented before the account check, so even a call that sends nothing
        /// makes replies to the previous request mismatch. If entityStore is null, the lifted
        /// comparison is false and no request goes out. Only the first active account is queried,
        /// with OnHoldings as the callback and the request number as a string.
        /// </summary>
        public void GetHoldings()
        {
            string actID;
            long requestNumber = ++RequestNumer;
            actID = requestNumber.ToString();
            if (NorenStores.entityStore?.GetActiveAccounts().Count > 0)
            {
                clearOldHoldings();
                MilaBex.ReqBroker.SendGetHoldingsforInvestor(OnHoldings, NorenStores.entityStore?.GetActiveAccounts()[0], actID);
            }
        }

        /// <summary>
        /// All of the work runs synchronously on the UI dispatcher. The buffer is decoded as ASCII
        /// and split on '|', so "A1|7" gives actno "A1" and reqNo "7". With no buffer, split stays
        /// a two-element array of nulls, and reqNo becomes null and matches no request.
        /// </summary>
        public void OnHoldings(ProtoBuf.IExtensible sender, bool startReader, byte[] buffer, byte[]? optionalData)
        {
            OmsProtos.HoldingInfoParam? hold = sender as OmsProtos.HoldingInfoParam;
            Application.Current.Dispatcher.Invoke(() => {
                string reqNo = string.Empty;
                string actno = string.Empty;
                string[] split = new string[2];

                if (buffer != null)
                   split = System.Text.Encoding.ASCII.GetString(buffer).Split('|');


                if (split.Length > 1)
                {
                    actno = split[0];
                    reqNo = split[1];
                }

                // With startReader true no record is added. The log line needs a matching request
                // number, at least three fields and a non-empty account. OnHoldingsLoaded runs
                // whether or not the number matches.
                if (startReader)
                {
                    if (reqNo == RequestNumer.ToString())
                    {
                        if (HoldingsList != null && split.Length > 2 && !string.IsNullOrEmpty(actno))
                        {
                            UFT_Helper.ShowLogMessage("Fetched holdings for " + actno + " - " + HoldingsList.Count.ToString(), string.Empty,
                                                     MilaBex.NorenConstants.LogMsgType.Information);
                        }
                    }
                    this.OnHoldingsLoaded();
                }
                else
                {
                    // Any other callback is taken as one holding record, and it is added only when
                    // its request number is the current one.
                    if (reqNo == RequestNumer.ToString())
                    {
                        this.AddHolding(hold!);
                    }
                }
            });

        }

        private void clickRefresh()
        {
            RefreshHoldings();
        }

        private void clickeDis()
        {
            RequestEDISHandshake();
        }

        private void OpenMktWacth()
        {
            AssignScripsToMarketWatch();
        }

        private void CopyScrips()
        {
            PrepareClipboard();
        }

        /// <summary>
        /// Both sell handlers pass the selected row, false and an exchange code to UFT_Invoker.
        /// They differ only in "NSE" versus "BSE".
        /// </summary>
        public void clickSellonNSE(object? paramObj)
        {
            UFT_Invoker.ConvertOrderToSellBSEorNSE(((HoldingsItem)SelectedHoldnItem!), false, "NSE");
        }

        public void clickSellonBSE(object? paramObj)
        {
            UFT_Invoker.ConvertOrderToSellBSEorNSE(((HoldingsItem)SelectedHoldnItem!), false, "BSE");
        }

        public void RefreshHoldings()
        {
            GetHoldings();
        }

        /// <summary>
        /// Builds the key as session ID, '|', first active account, plus "|True" when
        /// isTOTPsetForMF returns true. For example, session "S" and account "A1" give "S|A1" or
        /// "S|A1|True". The token reply goes to MainWindowViewModel.HandShakeTokenReceived. Nothing
        /// is sent without a non-blank session ID and at least one active account.
        /// </summary>
        public void RequestEDISHandshake()
        {
            if (!String.IsNullOrEmpty(NorenStores.userData.UserSessionID))
            {
                if (!string.IsNullOrWhiteSpace(NorenStores.userData.UserSessionID))
                {
                    if (NorenStores.entityStore.GetActiveAccounts()?.Count > 0)
                    {
                        string jKey = NorenStores.userData.UserSessionID + "|" +  NorenStores.entityStore.GetActiveAccounts()[0];
                        jKey += (NorenStores.userData.isTOTPsetForMF() == true) ? "|True" : String.Empty;
                        MilaBex.ReqBroker.GetHandShakeToken(MainWindowViewModel.HandShakeTokenReceived, jKey, string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Resets the flag first, so a reload with no qualifying rows turns it off. The loop stops
        /// at the first row with NonPOAQty or T1NonPOAQty above zero. After that the scrips go to
        /// an already open holdings market watch, and the rows go to the watch-group store.
        /// </summary>
        public void OnHoldingsLoaded()
        {
            IsEnableEDIS = false;
            foreach (HoldingsItem hldns in HoldingsList)
            {
                if(hldns.NonPOAQty > 0 || hldns.T1NonPOAQty > 0)
                {
                    IsEnableEDIS = true;
                    break;
                }
            }

            ScripNameCopy();
            UpdateWatchGroup();
        }

        /// <summary>
        /// With no selection it shows an information box and returns. Otherwise it passes the
        /// selection collection itself to BasketOrderWindow.RemapHoldings.
        /// </summary>
        public void CreateSellBasket(object? paramObj)
        {
            if (SelectedHoldingsItems == null || SelectedHoldingsItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Please select holdings item", ("CreateBasketErrTitle"),
                                                                       MilaBex.NorenConstants.IconType.Information);
                return;
            }

            List<HoldingsItem> items = new List<HoldingsItem>();
            if (SelectedHoldingsItems != null)
                items.AddRange(SelectedHoldingsItems);

            BasketOrderWindow.RemapHoldings(SelectedHoldingsItems);
        }

        /// <summary>
        /// Takes one market-watch entry per row, using the NSE entry when present and otherwise the
        /// BSE one. Rows with neither entry are skipped, and if no entries remain a message box is
        /// shown and no tab is opened.
        /// </summary>
        private void AssignScripsToMarketWatch()
        {
            List<UFT_Stores.MarketWatchItem> mwItems = new List<UFT_Stores.MarketWatchItem>();
            if (HoldingsList == null || HoldingsList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Please select holdings item", ("Open Master Error"),
                                                                   MilaBex.NorenConstants.IconType.Information);
                return;
            }

            foreach (HoldingsItem lst in HoldingsList)
            {
                if (lst.NSEmwItem != null)
                {
                    mwItems.Add(lst.NSEmwItem);
                    continue;
                }
                if (lst.BSEmwItem != null)
                {
                    mwItems.Add(lst.BSEmwItem);
                    continue;
                }
            }

            if (mwItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Please select holdings item", ("Open Master Error"),
                                                                   MilaBex.NorenConstants.IconType.Information);
                return;
            }
            // After InvokeMarketWatch, the tab is looked up in HashdocWindow by its upper-cased
            // name. If no window is registered, each scrip is written to MarketWatchStore one at a
            // time. If one is registered, all scrips are fed to it in one call, and a null entry
            // ends the method.
            string tabNam = UFTConstants.TabHoldings;
            UFT_Invoker.InvokeMarketWatch(tabNam, false);

            if (!NorenStores.HashdocWindow.ContainsKey((tabNam ?? string.Empty).ToUpper()))
            {
                foreach (UFT_Stores.MarketWatchItem item in mwItems)
                {
                    UFT_Stores.MarketWatchStore.UpdateMarketWatchScrip(tabNam ?? string.Empty, item.Exchange, item.Token, true);
                }
            }
            else
            {
                var marketWatchWindow = (MarketWatch?)NorenStores.HashdocWindow[(tabNam ?? string.Empty).ToUpper()];
                if (marketWatchWindow == null)
                    return;
                marketWatchWindow.AddScripWFeed(mwItems);
            }
        }

        /// <summary>
        /// Uses the same NSE-first selection as AssignScripsToMarketWatch but never opens a tab. It
        /// only feeds a holdings market watch window that is already registered, and otherwise
        /// returns without a message.
        /// </summary>
        private void ScripNameCopy()
        {
            List<UFT_Stores.MarketWatchItem> mwItems = new List<UFT_Stores.MarketWatchItem>();

            string tabNam = UFTConstants.TabHoldings;
            if (!NorenStores.HashdocWindow.ContainsKey((tabNam ?? string.Empty).ToUpper()))
            {
                return;
            }

            var marketWatchWindow = (MarketWatch?)NorenStores.HashdocWindow[(tabNam ?? string.Empty).ToUpper()];
            if (marketWatchWindow == null || HoldingsList == null)
                return;

            foreach (HoldingsItem lst in HoldingsList)
            {
                if (lst.NSEmwItem != null)
                {
                    mwItems.Add(lst.NSEmwItem);
                    continue;
                }
                if (lst.BSEmwItem != null)
                {
                    mwItems.Add(lst.BSEmwItem);
                    continue;
                }
            }

            marketWatchWindow.AddScripWFeed(mwItems);
        }

        /// <summary>
        /// Creates the shared watch-group view model on first use, then passes it the whole
        /// HoldingsList.
        /// </summary>
        private void UpdateWatchGroup()
        {
            if (NorenStores.watchGrpWinViewModel == null)
            {
                NorenStores.watchGrpWinViewModel = new UFT_Stores.WatchGrpWinViewModel();
            }
            if (NorenStores.watchGrpWinViewModel != null && HoldingsList != null)
            {
                NorenStores.watchGrpWinViewModel.ProcessHoldings(HoldingsList);
            }
        }

        /// <summary>
        /// One collection is reused for every copy. PrepareClipboard clears and refills it, and
        /// NorenStores.CopiedItems points at this same instance, so each copy replaces what an
        /// earlier copy published.
        /// </summary>
        private ObservableCollection<HoldingsItem> colNew = new();
        public void PrepareClipboard()
        {
            colNew.Clear();

            foreach (HoldingsItem hldng in SelectedHoldingsItems)
            {
                colNew.Add(hldng);
            }
            NorenStores.CopiedItems = colNew;
        }

        /// <summary>
        /// ConvToT0 and ConvToNrml differ only in the isDirect value, true or false, that is sent
        /// along with the selected row.
        /// </summary>
        public void ConvToT0(object? paramObj)
        {
            SendholdingforCDSLEDISRequest(true);
        }

        public void ConvToNrml(object? paramObj)
        {
            SendholdingforCDSLEDISRequest(false);
        }

        /// <summary>
        /// Opens the "SerlUpdt" window through uft_GCommands, with the selected row and the flag as
        /// its arguments in that order.
        /// </summary>
        private void SendholdingforCDSLEDISRequest(bool isDirect = true)
        {
            NorenStores.uft_GCommands.OpenWindow("SerlUpdt", new object[]{SelectedHoldnItem!, isDirect});
        }
        #endregion
    }
}
