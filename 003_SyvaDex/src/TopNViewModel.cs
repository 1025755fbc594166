/*
 * Drives the Top-N / Bottom-N window of a trading client. GetTopNKeys asks ReqBroker for the
 * available types of each enabled exchange, and ReceivedTopNKeys feeds the replies to
 * UpdateTopNKeys, which fills _TopNExchDetails and TypesList. Picking a type through
 * DisplayTopNInfo fills CriteriaList and sets Exchange. SendTopNRequest then sends Type and
 * Criteria to the top or bottom request, chosen by bTopN. ReceivedTopNBasket builds TopItems rows
 * on the UI thread and records each instrument in TopNSubMap, which UnSubTopNItems walks later.
 * SetTopNDetails must supply the window before any warning box or grid copy.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using SyreVex;
using ProtoBuf;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using System.Windows;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    public sealed class TopNViewModel : BaseViewModel
    {
        #region Member variables

        /// <summary>
        /// Chooses between the top and bottom request in SendTopNRequest and the wording of the log
        /// line in ReceivedTopNBasket; starts as true.
        /// </summary>
        bool _bTopN = true;
        /// <summary>
        /// Set to true by AddtoTopN when the row is already listed; nothing in this class sets it
        /// back to false.
        /// </summary>
        public bool bItemExists;
        RelayCommand _cmdGetTopNDetails;
        RelayCommand _cmdSelectTopNItems;
        RelayCommand _cmdCopyMWItems;
        private ObservableCollectionCore<TopItems> _TopNBasketList;
        /// <summary>
        /// Rows to unsubscribe later, keyed by exchange, separator and token, so an instrument
        /// received again is still recorded only once.
        /// </summary>
        private Dictionary<string, TopItems> _TopNSubMap;
        private TopItems _SelectedItem;
        private ObservableCollection<TopItems> _SelectedItems;
        public ObservableCollection<string> _TypesList;
        ObservableCollection<string> _CriteriaList;
        bool _EnableGetTopNBtn = true;
        /// <summary>
        /// Reused buffer: CopyMWItems clears and refills it, then hands this same list instance to
        /// NorenStores.CopiedItems.
        /// </summary>
        private List<MarketWatchItem> SelectedList = new List<MarketWatchItem>();
        /// <summary>
        /// Window set by SetTopNDetails; it owns the warning message boxes, and its tvTopN grid is
        /// the one copied to the clipboard.
        /// </summary>
        private TopN _TopNWin;
        private TopNDetails _currentTopNDetails;

        /// <summary>
        /// Only read by the one-argument DisplayTopNInfo; this class never adds entries to it.
        /// </summary>
        public Dictionary<string, TopNDetails> _TopNKeys;
        /// <summary>
        /// Type name to details, filled by UpdateTopNKeys; each entry holds its exchange in
        /// Category and its criteria in Items.
        /// </summary>
        public Dictionary<string, TopNDetails> _TopNExchDetails;
        private string _Criteria;
        private string _Type;
        private string _Exchange;

        #endregion

        #region Constructors

        /// <summary>
        /// Creates every collection and all three commands up front, so bindings and handlers never
        /// meet a null list. Assigning an empty TypesList here does not choose a Type, because its
        /// setter only does that when the list has items.
        /// </summary>
        public TopNViewModel()
       {
            _TopNKeys = new Dictionary<string, TopNDetails>();
            TopNBasketList = new ObservableCollectionCore<TopItems>();
         
            SelectedItems = new ObservableCollection<TopItems>();
            cmdGetTopNDetails = new RelayCommand(GetTopNDetails);
            cmdSelectTopNItems = new RelayCommand(SelectTopNItems);
            cmdCopyMWItems = new RelayCommand(CmdCopyMWItems_Execute);

            _TopNExchDetails = new Dictionary<string, TopNDetails>();
            TypesList = new ObservableCollection<string>();
            CriteriaList = new ObservableCollection<string>();
            TopNSubMap = new Dictionary<string, TopItems>();
            
        }
        #endregion

        #region Commands

       

        public RelayCommand cmdGetTopNDetails
        {
            get { return _cmdGetTopNDetails; }
            set
            {
                if (Equals(_cmdGetTopNDetails, value))
                    return;

                _cmdGetTopNDetails = value;
                OnPropertyChanged(@"cmdGetTopNDetails");
            }
        }


        public RelayCommand cmdSelectTopNItems
        {
            get { return _cmdSelectTopNItems; }
            set
            {
                if (Equals(_cmdSelectTopNItems, value))
                    return;

                _cmdSelectTopNItems = value;
                OnPropertyChanged(@"cmdSelectTopNItems");
            }
        }

        public RelayCommand cmdCopyMWItems
        {
            get { return _cmdCopyMWItems; }
            set
            {
                if (Equals(_cmdCopyMWItems, value))
                    return;

                _cmdCopyMWItems = value;
                OnPropertyChanged(@"cmdCopyMWItems");
            }
        }

      


        #endregion

        #region properties
        /// <summary>
        /// true requests the top list and false the bottom list; see SendTopNRequest.
        /// </summary>
        public bool bTopN
        {
            get { return _bTopN; }
            set
            {
                if (_bTopN == value)
                    return;

                _bTopN = value;
                OnPropertyChanged(@"bTopN");
            }
        }


        public ObservableCollectionCore<TopItems> TopNBasketList
        {
            get { return _TopNBasketList; }
            set
            {
                if (object.Equals(_TopNBasketList, value))
                    return;

                _TopNBasketList = value;
                OnPropertyChanged(@"TopNBasketList");
            }
        }

        public Dictionary<string, TopItems> TopNSubMap
        {
            get { return _TopNSubMap; }
            set
            {
                if (object.Equals(_TopNSubMap, value))
                    return;

                _TopNSubMap = value;
                OnPropertyChanged(@"TopNSubMap");
            }
        }

        public TopItems SelectedItem
        {
            get { return _SelectedItem; }
            set
            {
                if (Equals(_SelectedItem, value))
                    return;

                _SelectedItem = value;
                OnPropertyChanged(@"SelectedItem");
            }
        }

        public ObservableCollection<TopItems> SelectedItems
        {
            get { return _SelectedItems; }
            set
            {
                if (Equals(_SelectedItems, value))
                    return;

                _SelectedItems = value;
                OnPropertyChanged(@"SelectedItems");
            }
        }

        /// <summary>
        /// Read from NorenStores.userData on every get; no change notification is raised for it.
        /// </summary>
        public List<string> EnabledExch
        {
            get
            {
                return NorenStores.userData.UserExchSegs;
            }
        }

        public ObservableCollection<string> TypesList
        {
            get { return _TypesList; }
            set
            {
                if (Equals(_TypesList, value))
                    return;

                _TypesList = value;
                OnPropertyChanged(@"TypesList");
                // Replacing the list selects its first entry as Type. Adding items to the existing
                // list, as UpdateTopNKeys does, does not select anything.
                if (TypesList.Count > 0)
                {
                    Type = TypesList[0];
                }
            }
        }

        public ObservableCollection<string> CriteriaList
        {
            get { return _CriteriaList; }
            set
            {
                if (Equals(_CriteriaList, value))
                    return;

                _CriteriaList = value;
                OnPropertyChanged(@"CriteriaList");
            }
        }

        public bool EnableGetTopNBtn
        {
            get { return _EnableGetTopNBtn; }
            set
            {
                if (_EnableGetTopNBtn == value)
                    return;

                _EnableGetTopNBtn = value;
                OnPropertyChanged(@"EnableGetTopNBtn");
            }
        }

        public TopNDetails currentTopNDetails
        {
            get { return _currentTopNDetails; }
            set
            {
                if (Equals(_currentTopNDetails, value))
                    return;

                _currentTopNDetails = value;
                OnPropertyChanged(@"currentTopNDetails");
            }
        }
        public string Criteria
        {
            get { return _Criteria; }
            set
            {
                if (string.Equals(_Criteria, value, StringComparison.Ordinal))
                    return;

                _Criteria = value;
                OnPropertyChanged(@"Criteria");
            }
        }

        public string Type
        {
            get { return _Type; }
            set
            {
                if (string.Equals(_Type, value, StringComparison.Ordinal))
                    return;

                _Type = value;
                OnPropertyChanged(@"Type");
            }
        }

        public string Exchange
        {
            get { return _Exchange; }
            set
            {
                if (string.Equals(_Exchange, value, StringComparison.Ordinal))
                    return;
                // A null value is dropped, so Exchange keeps its last value when a type's Category
                // is null.
                if (value == null)
                    return;
                try
                {
                    _Exchange = value;
                    OnPropertyChanged(@"Exchange");
                }
                catch
                {
                }


            }
        }
        #endregion

        #region command handlers
        /// <summary>
        /// Sends one key request per enabled exchange segment, each answered through
        /// ReceivedTopNKeys.
        /// </summary>
        public void GetTopNKeys()
        {
            foreach (var exch in NorenStores.userData.UserExchSegs)
            {
                MilaBex.ReqBroker.GetTopNKeysforEnabledExch(exch, ReceivedTopNKeys);
            }
        }

        /// <summary>
        /// Reads resutlts as pairs: an even index holds a type name and the next index a
        /// '|'-separated criteria string. For example, ["A", "p|q"] from exchange X gives a
        /// TopNDetails named A with Category X and Items [p, q]. A type already known only has its
        /// Items replaced, and its Category stays as first recorded. Each name enters TypesList
        /// once.
        /// </summary>
        public void UpdateTopNKeys(List<string> resutlts, string exch)
        {
            TopNDetails topNDetails = null;


            int i = 0;
            int j = 1;
            while (i < resutlts.Count)
            {

                List<string> Desc = resutlts[j].Split('|').ToList();

                if (_TopNExchDetails.ContainsKey(resutlts[i]))
                {
                    topNDetails = _TopNExchDetails[resutlts[i]];
                    if (!TypesList.Contains(resutlts[i]))
                    {
                        TypesList.Add(resutlts[i]);
                    }
                    topNDetails.Items = Desc;
                }
                else
                {
                    topNDetails = new TopNDetails();
                    topNDetails.Category = exch;
                    topNDetails.Name = resutlts[i];
                    topNDetails.Items = Desc;
                    _TopNExchDetails.Add(resutlts[i], topNDetails);
                    if (!TypesList.Contains(resutlts[i]))
                    {
                        TypesList.Add(resutlts[i]);
                    }
                }

                // i and j advance together by two, so j is always i + 1.
                i += 2;
                j += 2;

            }

        }


        /// <summary>
        /// Clears the rows, types and criteria, then takes currentTopNDetails from _TopNKeys. When
        /// type is absent, currentTopNDetails keeps its previous value.
        /// </summary>
        public void DisplayTopNInfo(string type)
        {
            if (TopNBasketList.Count > 0)
            {
                TopNBasketList.Clear();
            }

            if (TypesList.Count > 0)
            {
                TypesList.Clear();
            }
            if (CriteriaList.Count > 0)
            {
                CriteriaList.Clear();
            }
            
            if (_TopNKeys.ContainsKey(type))
            {
                currentTopNDetails = _TopNKeys[type];
            }


        }

        /// <summary>
        /// Shows the criteria of the chosen type. The rows are cleared, CriteriaList is rebuilt
        /// from the type's Items, and Exchange follows the type's Category. The criterion chosen
        /// before is kept when the new list still holds it; otherwise the first criterion is
        /// selected. sender is not read.
        /// </summary>
        public void DisplayTopNInfo(string type,string sender)
        {
            if (TopNBasketList.Count > 0)
            {
                TopNBasketList.Clear();
            }
            // Saved before the list is cleared so it can be restored once the list is rebuilt.
            string prevCriteria = Criteria;
            if (CriteriaList.Count > 0)
            {
                CriteriaList.Clear();
            }
            // When type is unknown, the previous currentTopNDetails is used for the rebuild.
            if (_TopNExchDetails.ContainsKey(type))
            {
                currentTopNDetails = _TopNExchDetails[type];
            }
           
            // A new collection is assigned rather than the old one refilled, so the setter raises
            // the CriteriaList notification.
            CriteriaList = new ObservableCollection<string>( currentTopNDetails.Items);
            Exchange = currentTopNDetails.Category;
            if (CriteriaList.Count > 0)
            {
                if (!CriteriaList.Contains(prevCriteria))
                {
                    Criteria = CriteriaList[0];
                }
                else
                {
                    Criteria = prevCriteria;
                }
            }


        }

        /// <summary>
        /// Must run before SendTopNRequest can show a warning or CopyTopNItems can read the grid.
        /// </summary>
        public void SetTopNDetails(TopN win)
        {

            _TopNWin = win;
        }


        /// <summary>
        /// Returns false after a warning owned by the TopN window when Type or Criteria is null or
        /// empty. Otherwise it sends Type and then Criteria as the two keys to the top or bottom
        /// request for the current Exchange and returns true. The reply arrives through
        /// ReceivedTopNBasket.
        /// </summary>
        public bool SendTopNRequest()
        {
            OmsProtos.KeyFields keyFields = new OmsProtos.KeyFields();

            if (string.IsNullOrEmpty(Type))
            {
                UFT_Helper.ShowMessageBox(_TopNWin, "Failure", "Please select a Type", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }
            if (string.IsNullOrEmpty(Criteria))
            {
                UFT_Helper.ShowMessageBox(_TopNWin, "Failure", "Please select a criteria", MilaBex.NorenConstants.IconType.Warning);
                return false;
            }

            if (bTopN)
            {
                keyFields.Keys.Add(Type);
                keyFields.Keys.Add(Criteria);
                MilaBex.ReqBroker.GetTopNItems(Exchange, keyFields, ReceivedTopNBasket);
            }
            else
            {
                keyFields.Keys.Add(Type);
                keyFields.Keys.Add(Criteria);

                MilaBex.ReqBroker.GetBottonNItems(Exchange, keyFields, ReceivedTopNBasket);
            }
            return true;
        }

        /// <summary>
        /// For every recorded row with a non-null value, calls UpdateSubscription with its
        /// market-watch item and hash. The map is then emptied, so a second call does nothing.
        /// </summary>
        public void UnSubTopNItems()
        {
            foreach (var mwitem in TopNSubMap.Keys)
            {
                var topnItem = TopNSubMap[mwitem];
                if (topnItem != null)
                    MarketWatchStore.UpdateSubscription(topnItem.mwItem, topnItem.HashCode, true, false);
            }
            TopNSubMap.Clear();
        }

        /// <summary>
        /// Does nothing when there are no rows; otherwise it selects every row of the window's grid
        /// and copies them to the clipboard, replacing the user's selection.
        /// </summary>
        private void CopyTopNItems()
        {
            if (TopNBasketList == null || TopNBasketList.Count < 1)
                return;
            _TopNWin.tvTopN.SelectAll();
            _TopNWin.tvTopN.CopyToClipboard();
        }

        /// <summary>
        /// Publishes the market-watch item of each selected row as NorenStores.CopiedItems. When
        /// SelectedItems is null, the buffer is left empty and CopiedItems is not touched.
        /// </summary>
        public void CopyMWItems()
        {
            SelectedList.Clear();
            if (SelectedItems == null)
                return;
            foreach (var item in SelectedItems)
            {
                SelectedList.Add(item.mwItem);
            }
            NorenStores.CopiedItems = SelectedList;
        }

        /// <summary>
        /// Builds a row from a market-watch item and rounds the percent change to two places, so
        /// 1.2345 becomes 1.23. The row's exchange comes from this view model's Exchange, while the
        /// hash uses item.Exchange. Null items are ignored.
        /// </summary>
        public void AddtoTopN(MarketWatchItem item)
        {
            if (item != null)
            {
                string hash = item.Exchange + NorenConstants.GlobalConstants.QuotesFromXTSSeparator + item.Token;
                TopItems topn = new TopItems(Exchange, item.Token);
                topn.TradSym = item.Trading_Symbol;
                topn.Volume = item.Volume;
                topn.LTP = item.LTP;
                topn.LTPPerc = Math.Round(item.PercChange, 2);
                topn.OI = item.OI;                              
                topn.Values = item.Value;
                topn.PrevClose = item.Previous_Close;



                // The row is added and recorded in TopNSubMap only when the list does not already
                // contain it; otherwise bItemExists is set.
                if (!TopNBasketList.Contains(topn))
                {
                    TopNBasketList.Add(topn);

                    if (!TopNSubMap.ContainsKey(hash))
                    {
                        TopNSubMap.Add(hash, topn);

                    }
                }
                else
                {
                    bItemExists = true;
                }
            }
        }

        /// <summary>
        /// Callback for GetTopNKeys, run on the UI thread through Dispatcher.Invoke because it
        /// changes bound collections. When bIsSuccess is true, it only picks the first type if none
        /// is chosen yet. When it is false, the response is read as KeyFields and passed to
        /// UpdateTopNKeys with the ASCII-decoded sender as the exchange, provided that sender is
        /// non-empty.
        /// </summary>
        public void ReceivedTopNKeys(IExtensible response, bool bIsSuccess, byte[] sender, byte[] error)
        {

            var _this = this;

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (bIsSuccess)
                {
                    if (_this.TypesList.Count > 0 && string.IsNullOrEmpty(_this.Type))
                    {
                        _this.Type = _this.TypesList[0];
                    }
                }
                else
                {
                    string strSender = string.Empty;
                    if (sender != null)
                        strSender = System.Text.Encoding.ASCII.GetString(sender);

                    OmsProtos.KeyFields rsp = response as OmsProtos.KeyFields;
                    if (rsp != null && rsp.Keys != null && !string.IsNullOrEmpty(strSender))
                    {
                        UpdateTopNKeys(rsp.Keys, strSender);
                    }
                }
            });
        }
        /// <summary>
        /// Handler of cmdGetTopNDetails; the boolean result of SendTopNRequest is dropped here.
        /// </summary>
        private void GetTopNDetails()
        {
            SendTopNRequest();

        }

        private void SelectTopNItems()
        {
            CopyTopNItems();
        }
        private void CmdCopyMWItems_Execute()
        {
            CopyMWItems();
        }
        /// <summary>
        /// Callback for SendTopNRequest, run on the UI thread. When bIsSuccess is true, it
        /// re-enables the fetch button and logs the current row count. When it is false, it clears
        /// the rows and rebuilds them from the response read as TrendData.
        /// </summary>
        public void ReceivedTopNBasket(IExtensible response, bool bIsSuccess, byte[] sender, byte[] error)
        {

            var _this = this;

            Application.Current.Dispatcher.Invoke(() =>
            {
                if (bIsSuccess)
                {
                    _this.EnableGetTopNBtn = true;
                    if (bTopN)
                    {
                        UFT_Helper.ShowLogMessage($"{Exchange} Top {TopNBasketList.Count} successfully updated", @"Information");
                    }
                    else
                    {
                        UFT_Helper.ShowLogMessage($"{Exchange} Bottom {TopNBasketList.Count} successfully updated", @"Information");
                    }
                }
                else
                {
                    _this.TopNBasketList.Clear();
                    OmsProtos.TrendData response2 = response as OmsProtos.TrendData;
                    // The TrendData arrays are read in parallel by index i, so each value array
                    // lines up with TradingSymbols. Symbols that ScripsStore cannot resolve for
                    // Exchange are skipped.
                    for (int i = 0; i < response2.TradingSymbols.Count; i++)
                    {
                        var item = ScripsStore.GetByTradingSymbol(Exchange, response2.TradingSymbols[i]);
                        if (item != null)
                        {
                            var hash = Exchange + NorenConstants.GlobalConstants.QuotesFromXTSSeparator + item.Token;
                            TopItems topn = new TopItems(Exchange, item.Token);
                            topn.TradSym = response2.TradingSymbols[i];
                            topn.Volume = response2.Volumes[i];
                            // LTP, value and previous close arrive in paise and are converted to
                            // rupees using the scrip's info.
                            topn.LTP = PriceConvertor.ConvertPaisaToRupees(response2.Ltps[i], item.ScripInfo);
                            topn.LTPPerc = Math.Round(response2.LtpChangePercs[i], 2);
                            topn.OI = response2.Ois[i];
                            topn.Values = PriceConvertor.ConvertPaisaToRupees(response2.Values[i], item.ScripInfo);
                            topn.PrevClose = PriceConvertor.ConvertPaisaToRupees(response2.PrevCloses[i], item.ScripInfo);
                            TopNBasketList.Add(topn);

                            // Only the first row for a hash is recorded. Clearing TopNBasketList
                            // above leaves this map untouched until UnSubTopNItems runs.
                            if (!_this.TopNSubMap.ContainsKey(hash))
                            {
                                _this.TopNSubMap.Add(hash, topn);
                            }
                        }
                    }
                }
            });

        }
        #endregion

    }

}
