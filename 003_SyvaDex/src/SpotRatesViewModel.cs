/*
 * Holds the spot index rows shown by the view and the index list kept in the settings store. Rows
 * are keyed by display name in items; tokenic maps a token to its display name, and ictoken maps a
 * display name to its token and exchange. InitializeIndexes runs once, either restoring saved keys
 * or seeding two defaults, and adds rows through the view registered by SetView, which must be set
 * first. The delete, add-to-title and add-to-market-watch commands all act on SelectedItem and do
 * nothing when it is null.
 */
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class SpotRatesViewModel : BaseWinViewModel
    {
        public Dictionary<string, SpotRateItem> items;
        public Dictionary<string, string> tokenic;
        public Dictionary<string, string> ictoken;
        RelayCommand _cmdDeleteIndex;
        RelayCommand _cmdAddToTitle;
        RelayCommand _cmdAddToMW;
        ObservableCollection<SpotRateItem> _SpotRateIndexList;
        private SpotRateItem _SelectedItem;
        private SpotRates spr;
        private bool _bSubSuceess;
        private bool _bInitilizeSub;
        public bool bArrowModeIndex;
        /// <summary>
        /// Saved index keys in the form token|name|exchange. SaveIndexKey and DeleteSelectedIndex
        /// write the whole list back each time.
        /// </summary>
        List<string> xlist = new List<string>();

        List<string> IndList
        {
            get { return xlist; }
            set
            {
                if (object.Equals(xlist, value))
                {
                    return;
                }
                this.xlist = value;
                this.OnPropertyChanged("IndList");
            }
        }
        public SpotRatesViewModel()
        {
            items = new Dictionary<string, SpotRateItem>();
            tokenic = new Dictionary<string, string>();
            ictoken = new Dictionary<string, string>();

            SpotRateIndexList = new ObservableCollection<SpotRateItem>();

            cmdDeleteIndex = new RelayCommand(DeleteIndex);
            cmdAddToTitle = new RelayCommand(AddToTitle);
            cmdAddToMW = new RelayCommand(AddToMW);
        }

        public RelayCommand cmdDeleteIndex
        {
            get
            {
                return _cmdDeleteIndex;
            }

            set
            {
                if (object.Equals(_cmdDeleteIndex, value))
                {
                    return;
                }
                this._cmdDeleteIndex = value;
                this.OnPropertyChanged("cmdDeleteIndex");
            }
        }

        public RelayCommand cmdAddToTitle
        {
            get
            {
                return _cmdAddToTitle;
            }

            set
            {
                if (object.Equals(_cmdAddToTitle, value))
                {
                    return;
                }
                this._cmdAddToTitle = value;
                this.OnPropertyChanged("cmdAddToTitle");
            }
        }

        public RelayCommand cmdAddToMW
        {
            get
            {
                return _cmdAddToMW;
            }

            set
            {
                if (object.Equals(_cmdAddToMW, value))
                {
                    return;
                }
                this._cmdAddToMW = value;
                this.OnPropertyChanged("cmdAddToMW");
            }
        }

        public ObservableCollection<SpotRateItem> SpotRateIndexList
        {
            get
            {
                return _SpotRateIndexList;
            }

            set
            {
                if (object.Equals(_SpotRateIndexList, value))
                {
                    return;
                }
                this._SpotRateIndexList = value;
                this.OnPropertyChanged("SpotRateIndexList");
            }
        }
        public SpotRateItem SelectedItem
        {
            get
            {
                return _SelectedItem;
            }

            set
            {
                if (object.Equals(_SelectedItem, value))
                {
                    return;
                }
                this._SelectedItem = value;
                this.OnPropertyChanged("SelectedItem");
            }
        }

        public bool bSubSuceess
        {
            get
            {
                return _bSubSuceess;
            }
            set
            {
                if (_bSubSuceess == value)
                {
                    return;
                }
                this._bSubSuceess = value;
                this.OnPropertyChanged("bSubSuceess");
            }
        }

        public bool bInitilizeSub
        {
            get
            {
                return _bInitilizeSub;
            }


            set
            {
                if (_bInitilizeSub == value)
                {
                    return;
                }
                this._bInitilizeSub = value;
                this.OnPropertyChanged("bInitilizeSub");
            }
        }

        public bool iArrowModeIndex
        {
            get { return bArrowModeIndex; }
            set { if (bArrowModeIndex == value) return; bArrowModeIndex = value; OnPropertyChanged("ChartPaneTools"); }
        }


        public void SetView(SpotRates spr)
        {
            this.spr = spr;
        }


        /// <summary>
        /// A duplicate key is not appended, but the list is saved either way.
        /// </summary>
        public void SaveIndexKey(string ckey)
        {
            if (!IndList.Contains(ckey))
                IndList.Add(ckey);
            NorenStores.settingsStore.SaveSpotRateList(IndList);
        }


        public void InitializeIndexes()
        {
            // bInitilizeSub is set only after all rows are added. As a result, AddIndex stays
            // silent about duplicates during the load, and this block never runs twice.
            if (!bInitilizeSub)
            {
                IndList = LoadSavedIndexes();
                if (IndList.Count > 0)
                {
                    foreach (string _dataKey in IndList)
                    {
                        // A key such as "101|Index A|EX" splits into token 101, display name Index
                        // A and exchange EX.
                        string[] keys = _dataKey.Split('|');
                        spr.AddIndex(keys[0], keys[1], keys[2]);
                    }
                }
                else
                {
                    // When nothing is saved, the two default indexes are both stored and shown,
                    // each on the default exchange.
                    spr.SaveIndex(UFTConstants.DefaultSpotToken, UFTConstants.DefaultSpotName, UFTConstants.DefaultSpotExchange);
                    spr.AddIndex(UFTConstants.DefaultSpotToken, UFTConstants.DefaultSpotName, UFTConstants.DefaultSpotExchange);
                    spr.SaveIndex(UFTConstants.SecondSpotToken, UFTConstants.SecondSpotName, UFTConstants.DefaultSpotExchange);
                    spr.AddIndex(UFTConstants.SecondSpotToken, UFTConstants.SecondSpotName, UFTConstants.DefaultSpotExchange);
                }



                bInitilizeSub = true;
            }
        }

        public List<string> LoadSavedIndexes()
        {
            List<string> tlist = null;
            // A missing or empty value gives a new empty list. Otherwise the helper fills tlist
            // from the serialized text.
            string savedList = NorenStores.settingsStore.GetValue(UFTConstants.SpotRatesList, null);

            if (string.IsNullOrEmpty(savedList))
                return new List<string>();

            UFT_Helper.TryDeserailizeString(savedList, ref tlist);

            return tlist;
        }

        /// <summary>
        /// Rows are unique by display name, not by token: a second add with the same display name
        /// returns false even when the token differs. The message box appears only after
        /// initialization, so duplicates in the saved list are skipped silently.
        /// </summary>
        public bool AddIndex(string token, string display, string exchange)
        {
            string key = display;

            if (!items.ContainsKey(key))
            {


                var item = new SpotRateItem(token, exchange);

                item.IndexName = display;

                SpotRateIndexList.Add(item);

                items.Add(key, item);

                // DeleteSelectedIndex leaves tokenic and ictoken untouched, so this guard keeps a
                // token that was deleted and added again from being inserted a second time.
                if (!tokenic.ContainsKey(token))
                {
                    tokenic.Add(token, display);
                    ictoken.Add(display, (token + UFTConstants.KeySeparator + exchange));
                }



            }
            else
            {
                if (bInitilizeSub)
                {
                    UFT_Helper.ShowMessageBox(App.MainWindow, UFTConstants.SpotRatesTitle
, UFTConstants.IndexAlreadyAdded, NorenConstants.IconType.Information);
                }
                return false;
            }

            return true;


        }

        public void DeleteSelectedIndex()
        {
            SpotRateItem item = null;
            string ic = string.Empty;
            string _datakey = string.Empty;

            if (SelectedItem == null)
                return;
            if (items.ContainsKey(SelectedItem.IndexName))
            {
                item = items[SelectedItem.IndexName];
                ic = SelectedItem.IndexName;

                var ictoks = new[] { item.Token, item.Exchange };

                // The saved-list key is rebuilt from the row. It is removed from IndList only when
                // it equals the text SaveIndex stored for that row.
                _datakey = ictoks[0] + UFTConstants.KeySeparator + ic + UFTConstants.KeySeparator + ictoks[1];

                // Unsubscribes with the same exchange, token and HashCode the row's constructor
                // used to subscribe.
                SyvaDex.UFT_Stores.MarketWatchStore.UnSubscribeScrip(ictoks[1], ictoks[0], item.HashCode, true, false);

                // Detaching the handler stops a removed row from reacting to further ticks on its
                // market watch item.
                if (item.mwItem != null)
                    item.mwItem.PropertyChanged -= item.MwItem_PropertyChanged;


                SpotRateIndexList.Remove(item);

                items.Remove(ic);

            }

            if (IndList.Contains(_datakey))
                IndList.Remove(_datakey);

            // The list is saved even when no row matched the selection.
            NorenStores.settingsStore.SaveSpotRateList(IndList);
        }

        /// <summary>
        /// The spot indexes picked for the main window's title bar, as "token|exchange" by display
        /// name; kept in the settings store.
        /// </summary>
        public Dictionary<string, string> TitleIndexes { get; } = new Dictionary<string, string>();

        public void AddSpotIndex(string token, string display, string exchange)
        {
            // Empty names and names already in the title set are ignored. Otherwise the whole
            // dictionary is serialized and stored under the key TitleIndexes.
            if (string.IsNullOrEmpty(display) || TitleIndexes.ContainsKey(display))
                return;
            TitleIndexes.Add(display, token + UFTConstants.KeySeparator + exchange);
            string strIndexes = string.Empty;
            UFT_Helper.TrySerializeString(TitleIndexes, ref strIndexes);
            NorenStores.settingsStore.SetValue(nameof(TitleIndexes), strIndexes, string.Empty);
        }

        void AddSelectedToTitle()
        {
            if (SelectedItem == null) return;



            AddSpotIndex(SelectedItem.Token, SelectedItem.IndexName, SelectedItem.Exchange);


        }

        void AddSelectedToMarketWatch()
        {
            if (SelectedItem == null) return;

            SyvaDex.UFT_Stores.MarketWatchStore.Watch(SelectedItem);

        }

        public void RefreshIndexNames()
        {
            if (SpotRateIndexList == null) return;

            foreach (var item in SpotRateIndexList)
            {
                // Raising IndexName without changing it makes bindings read the name again.
                item.OnPropertyChanged("IndexName");
            }
        }

        void DeleteIndex()
        {
            DeleteSelectedIndex();
        }

        void AddToTitle()
        {
            AddSelectedToTitle();
        }


        void AddToMW()
        {
            AddSelectedToMarketWatch();
        }

    }
}
