/*
 * Holds the state behind the fill account-modify window: the fills on offer, their checked state,
 * source and destination pcodes, the window mode and the button enable flag. LoadFills is the
 * entry point. It checks whether all fills share one exchange, takes the list, clears counters and
 * then sends one aggregation check per distinct basket order id. Replies come back through
 * OnAggrFillChecked, which flags and unchecks every fill in an aggregated basket and re-enables
 * the button once the reply count equals the request count. CheckAll and the grid click handler
 * respect those flags.
 */
using DevExpress.Mvvm;
using MilaBex;
using NorenBluApi;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;

namespace SyvaDex
{
    public sealed class FillsModifyAccoutViewModel : BaseWinViewModel
    {
        #region Private Fields

        /// <summary>
        /// Window set through SetWindow. OnToAccountChanged reads the destination account from it,
        /// so SetWindow must be called before that callback fires.
        /// </summary>
        FillsModifyAccount fillsModifyWindow;

        private string strTitleName = nameof(Res.strFillsAccModify);
        private string strButtonContent = nameof(Res.strModifyfillAccount);

        /// <summary>
        /// Public backing field, so writing it directly skips change notification.
        /// </summary>
        public object oCurrentFill;

        /// <summary>
        /// Public backing fields. Assigning them directly bypasses the setters and their
        /// CurrentFill update.
        /// </summary>
        public UFT_Stores.FillBookItem FillsItem;
        public FillBookItem CntFillsItem;

        private ObservableCollection<UFT_Stores.FillBookItem> _FillsModifyList;
        private RelayCommand _cmdUnCheckAll;
        private RelayCommand _cmdCheckAll;
        private UFT_Stores.FillBookItem _SelectedItem;

        string _currentacctid;

        private Visibility _PCodeVisibility;
        private ObservableCollection<string> _frmAccPcode;
        private ObservableCollection<string> _ToAccPcode;
        private RelayCommand _cmdModifyfill;

        /// <summary>
        /// Count of aggregation checks sent and of positive replies received. The button is
        /// re-enabled only when the two are equal.
        /// </summary>
        int _iRequestSentCount = 0;
        int _iResponseCount = 0;

        private bool _EnableButton = true;

        private bool _IsTradeBust = false;

        /// <summary>
        /// Groups list fills by BasketOrdId, one entry per basket that had a check request sent.
        /// Reply handling looks up fills here by the id text returned in the reply.
        /// </summary>
        public Dictionary<string, ObservableCollection<UFT_Stores.FillBookItem>> BluFillsMap { get => _BluFillsMap; set => SetProperty(ref _BluFillsMap, value); }

        private Dictionary<string, ObservableCollection<UFT_Stores.FillBookItem>> _BluFillsMap;

        #endregion

        #region Constructor

        public FillsModifyAccoutViewModel()
        {
            FillsModifyList = new ObservableCollection<UFT_Stores.FillBookItem>();
            frmAccPcode = new ObservableCollection<string>();
            ToAccPcode = new ObservableCollection<string>();
            cmdCheckAll = new RelayCommand(OnCheckAll);
            cmdUnCheckAll = new RelayCommand(OnUnCheckAll);
            BluFillsMap = new Dictionary<string, ObservableCollection<UFT_Stores.FillBookItem>>();
        }

        #endregion

        #region Properties

        public object CurrentFill
        {
            get => oCurrentFill;
            set
            {
                if (object.Equals(oCurrentFill, value))
                    return;
                oCurrentFill = value;
                OnPropertyChanged(nameof(CurrentFill));
            }
        }

        public UFT_Stores.FillBookItem FillItem
        {
            get => FillsItem;
            set
            {
                if (object.Equals(FillsItem, value))
                    return;
                FillsItem = value;
                // Setting either typed fill also moves CurrentFill, so CurrentFill always points
                // at whichever typed fill was assigned last.
                CurrentFill = FillsItem;
                OnPropertyChanged(nameof(CurrentFill));
                OnPropertyChanged(nameof(FillItem));
            }
        }

        public FillBookItem CNTFill
        {
            get => CntFillsItem;
            set
            {
                if (object.Equals(CntFillsItem, value))
                    return;
                CntFillsItem = value;
                CurrentFill = CntFillsItem;
                OnPropertyChanged(nameof(CurrentFill));
                OnPropertyChanged(nameof(CNTFill));
            }
        }

        public string TitleName
        {
            get => strTitleName;
            set => SetProperty(ref strTitleName, value, nameof(TitleName));
        }

        public string ButtonContent
        {
            get => strButtonContent;
            set => SetProperty(ref strButtonContent, value, nameof(ButtonContent));
        }

        public ObservableCollection<UFT_Stores.FillBookItem> FillsModifyList
        {
            get => _FillsModifyList;
            set => SetProperty(ref _FillsModifyList, value, nameof(FillsModifyList));
        }

        public RelayCommand cmdUnCheckAll
        {
            get => _cmdUnCheckAll;
            set => SetProperty(ref _cmdUnCheckAll, value, nameof(cmdUnCheckAll));
        }

        public RelayCommand cmdCheckAll
        {
            get => _cmdCheckAll;
            set => SetProperty(ref _cmdCheckAll, value, nameof(cmdCheckAll));
        }

        public UFT_Stores.FillBookItem SelectedItem
        {
            get => _SelectedItem;
            set => SetProperty(ref _SelectedItem, value, nameof(SelectedItem));
        }

        public string CurrentAcctId
        {
            get => _currentacctid;
            set => SetProperty(ref _currentacctid, value, nameof(CurrentAcctId));
        }

        public Visibility PcodeVisibility
        {
            get => _PCodeVisibility;
            set => SetProperty(ref _PCodeVisibility, value);
        }

        string selectedToPcode_ = string.Empty;
        public string selectedToPcode
        {
            get => selectedToPcode_;
            set => SetProperty(ref selectedToPcode_, value);
        }

        string _selectedfromPcode = string.Empty;

        public string selectedFrmPcode
        {
            get => _selectedfromPcode;
            set => SetProperty(ref _selectedfromPcode, value);
        }

        string _CurrExchange = string.Empty;

        public string CurrExch
        {
            get => _CurrExchange;
            set => SetProperty(ref _CurrExchange, value);
        }

        public ObservableCollection<string> frmAccPcode
        {
            get => _frmAccPcode;
            set => SetProperty(ref _frmAccPcode, value);
        }

        public ObservableCollection<string> ToAccPcode
        {
            get => _ToAccPcode;
            set => SetProperty(ref _ToAccPcode, value);
        }

        public RelayCommand cmdModifyfill
        {
            get => _cmdModifyfill;
            set => SetProperty(ref _cmdModifyfill, value);
        }

        public int iRequestSentCount
        {
            get => _iRequestSentCount;
            set => SetProperty(ref _iRequestSentCount, value);
        }

        public int iResponseCount
        {
            get => _iResponseCount;
            set => SetProperty(ref _iResponseCount, value);
        }

        public bool EnableButton
        {
            get => _EnableButton;
            set => SetProperty(ref _EnableButton, value);
        }

        public bool IsTradeBust
        {
            get => _IsTradeBust;
            set => SetProperty(ref _IsTradeBust, value, nameof(IsTradeBust));
        }

        #endregion

        #region NIS Function

        /// <summary>
        /// Set by CheckExchanges when the loaded fills span more than one exchange. While it is
        /// set, no destination pcode is looked up.
        /// </summary>
        bool IsMultipleAccount = false;

        internal void SetWindow(FillsModifyAccount _window)
        {
            this.fillsModifyWindow = _window;
        }

        /// <summary>
        /// Rebuilds the destination pcode list for the newly chosen account on the single exchange
        /// in CurrExch. With mixed exchanges the list stays empty and selectedToPcode keeps its
        /// value.
        /// </summary>
        public void OnToAccountChanged()
        {
            ToAccPcode.Clear();

            if (!IsMultipleAccount)
            {
                var toaccid = fillsModifyWindow.clientSearchBox.__getSelectedViewId();
                ToAccPcode.Add(NorenStores.entityStore.GetDealer(CurrExch, toaccid));
                if (ToAccPcode.Count > 0)
                    selectedToPcode = ToAccPcode[0];
                else
                    selectedToPcode = string.Empty;
            }
        }

        #endregion

        #region Public Functions

        /// <summary>
        /// Clears both counters and the basket map, so replies from an earlier load cannot match or
        /// complete the new one.
        /// </summary>
        public void ResetCounters()
        {
            iResponseCount = 0;
            iRequestSentCount = 0;
            BluFillsMap.Clear();
        }

        /// <summary>
        /// The order matters here. CheckExchanges reads the incoming list before it is assigned,
        /// and ResetCounters must run before CheckAggregatedFills or old basket groups and counts
        /// would mix with the new ones.
        /// </summary>
        public void LoadFills(ObservableCollection<UFT_Stores.FillBookItem> viewmodelfills, string acctID)
        {
            CurrentAcctId = acctID;
            frmAccPcode.Clear();

            IsMultipleAccount = false;

            CheckExchanges(viewmodelfills);

            FillsModifyList = viewmodelfills;
            ResetCounters();
            CheckAggregatedFills();
        }

        /// <summary>
        /// Compares the exchange of each non-null fill with the first non-null one and stops at the
        /// first mismatch. For example, exchanges X, X, Y give a mixed result and hide the pcode
        /// controls. X, X, X look up the source dealer for X and show them. The single-exchange
        /// path reads element 0, so at least one fill is expected.
        /// </summary>
        public void CheckExchanges(ObservableCollection<UFT_Stores.FillBookItem> viewmodelfills)
        {
            string _exchange = string.Empty;

            foreach (UFT_Stores.FillBookItem tag in viewmodelfills)
            {
                if (tag != null)
                {
                    if (string.IsNullOrEmpty(_exchange))
                        _exchange = tag.Exchange;
                    else if (_exchange != tag.Exchange)
                    {
                        IsMultipleAccount = true;
                        break;
                    }
                }
            }

            if (!IsMultipleAccount)
            {
                var fillExch = viewmodelfills[0].Exchange;

                // One dealer entry is always added here, so the first item becomes the selected
                // source pcode.
                frmAccPcode.Add(NorenStores.entityStore.GetDealer(fillExch, CurrentAcctId));

                if (frmAccPcode.Count > 0)
                    selectedFrmPcode = frmAccPcode[0];
                else
                    selectedFrmPcode = string.Empty;

                CurrExch = viewmodelfills[0].Exchange;

                PcodeVisibility = Visibility.Visible;
            }
            else
            {
                PcodeVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Sends one aggregation check per distinct BasketOrdId and collects the fills sharing that
        /// id. For example, basket ids "7", "7" and empty give one request, a map of {"7": two
        /// fills}, a sent count of 1 and a disabled button. Fills without a basket id are ignored,
        /// and when none has one EnableButton keeps its current value.
        /// </summary>
        public void CheckAggregatedFills()
        {
            ObservableCollection<UFT_Stores.FillBookItem> currentFills = null;

            foreach (UFT_Stores.FillBookItem tag in FillsModifyList)
            {
                if (!string.IsNullOrEmpty(tag.BasketOrdId))
                {
                    EnableButton = false;

                    if (BluFillsMap.ContainsKey(tag.BasketOrdId))
                    {
                        currentFills = BluFillsMap[tag.BasketOrdId];
                        currentFills.Add(tag);
                    }
                    else
                    {
                        currentFills = new ObservableCollection<UFT_Stores.FillBookItem>();
                        currentFills.Add(tag);
                        // The basket id text is converted to an unsigned number for the request,
                        // while the map keeps the original text as its key.
                        BluReqBroker.BluCheckAggregatedFills(OnAggrFillChecked, UFT_Convertor.GetULongValue(tag.BasketOrdId));
                        BluFillsMap.Add(tag.BasketOrdId, currentFills);
                        iRequestSentCount++;
                    }
                }
            }
        }

        /// <summary>
        /// Sets or clears the checked state of every listed fill. When checking, fills flagged
        /// IsAggrBlu are skipped and a UI log message names each one's basket. Unchecking clears
        /// all of them, aggregated fills included.
        /// </summary>
        public void CheckAll(bool check)
        {
            foreach (UFT_Stores.FillBookItem tag in FillsModifyList)
            {
                if (tag.IsAggrBlu && check)
                {
                    if (IsTradeBust)
                        UFT_Helper.ShowLogMessage(null, UFTConstants.strBasketOrderNumber + tag.BasketOrdId + " is aggregated trade. Please check the trade(s) indivisually for trade bust", NorenConstants.LogMsgType.UIMessage);
                    else
                        UFT_Helper.ShowLogMessage(null, UFTConstants.strBasketOrderNumber + tag.BasketOrdId + " is aggregated trade. Please check the trade(s) indivisually", NorenConstants.LogMsgType.UIMessage);
                }
                else
                {
                    tag.CheckState = check;
                }
            }
        }

        /// <summary>
        /// Reply callback for an aggregation check, run synchronously on the UI dispatcher. Only
        /// positive replies are counted, so any non-positive reply keeps the count below the sent
        /// count and the button stays disabled.
        /// </summary>
        public void OnAggrFillChecked(IExtensible sender, bool isPosiResponse, byte[] resVal, byte[] trailerVal)
        {
            Application.Current.Dispatcher.Invoke(delegate
            {
                if (isPosiResponse)
                {
                    iResponseCount++;

                    string ssEntd = string.Empty;

                    if (resVal != null)
                    {
                        // The reply body is read as ASCII text and used as the basket key, so it
                        // must match the BasketOrdId text exactly to find its fills.
                        ssEntd = Encoding.ASCII.GetString(resVal);
                    }

                    // When the error-code check passes and the basket is known, every fill in that
                    // basket is flagged aggregated and unchecked, which blocks it from being
                    // checked later.
                    if ((NorenUtils.CheckForErrCode(trailerVal, nameof(Res.strAggrChk))) && BluFillsMap.ContainsKey(ssEntd))
                    {
                        foreach (UFT_Stores.FillBookItem tag in BluFillsMap[ssEntd])
                        {
                            tag.IsAggrBlu = true;
                            tag.CheckState = false;
                        }
                    }

                    // The button comes back only when the last outstanding reply has arrived.
                    if (iRequestSentCount == iResponseCount)
                        EnableButton = true;
                }
            });
        }

        #endregion

        #region Private Functions

        private void OnCheckAll()
        {
            CheckAll(true);
        }

        private void OnUnCheckAll()
        {
            CheckAll(false);
        }
        #endregion
    }
}
