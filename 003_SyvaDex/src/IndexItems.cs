/*
 * Models one index row for a watch list. It subscribes to the market watch store for an exchange
 * and token, then copies price fields from the returned MarketWatchItem into its own notifying
 * properties. Updates arrive through mwItem_PropertyChanged, which filters by property name and
 * performs the copy on the UI thread. Every setter skips equal values, so bindings only hear of
 * real changes, and string properties compare ordinally.
 */
using System.ComponentModel;
using System.Windows;
using DevExpress.Mvvm;
using SyvaDex.UFT_Stores;
using SyreVex;

namespace SyvaDex
{
    public sealed class IndexItems : ObservableObject
    {
        string _indexName;
        string _indexToken;

        string _exchange;
        MarketWatchItem _mwItem;
        /// <summary>
        /// Subscriber key passed to the store, taken from the shared index watch view model.
        /// </summary>
        int _viewHash = 0;
        double _open;
        double _high;
        double _low;
        double _close;
        double _ltp;
        double _wkhigh52;
        double _wklow52;
        string _luttime;
        double _indClosePrice;

        /// <summary>
        /// NorenStores.indexWatchViewModel must already exist. The subscription is keyed by the hash of
        /// its viewhash, and that value differs from IndexWatch's own GetHashCode, which the window
        /// uses for subscribe and unsubscribe. When the store returns null, the fields stay at zero
        /// and are never updated.
        /// </summary>
        public IndexItems(string token, string exchange)
        {
            Exchange = exchange;
            IndexToken = token;
            ViewHash = NorenStores.indexWatchViewModel.GetHashCode();
            mwItem = UFT_Stores.MarketWatchStore.SubscribeScrip(exchange, token, ViewHash, true, false, false);
            if (mwItem != null)
            {
                mwItem.PropertyChanged += mwItem_PropertyChanged;
                // Calling the handler with null arguments passes its filter and copies the current
                // values at once, without waiting for the first change.
                mwItem_PropertyChanged(null, null);
            }
        }
        public string IndexName
        {
            get { return _indexName; }
            set
            {
                // With ordinal comparison, values that differ only in case still count as a change
                // and notify.
                if (string.Equals(_indexName, value, System.StringComparison.Ordinal)) return;
                _indexName = value;
                OnPropertyChanged("IndexName");
            }
        }
        public string IndexToken
        {
            get { return _indexToken; }
            set
            {
                if (string.Equals(_indexToken, value, System.StringComparison.Ordinal)) return;
                _indexToken = value;
                OnPropertyChanged("IndexToken");
            }
        }
        public string Exchange
        {
            get { return _exchange; }
            set
            {
                if (string.Equals(_exchange, value, System.StringComparison.Ordinal)) return;
                _exchange = value;
                OnPropertyChanged("Exchange");
            }
        }

        #region Contract item Properties
        public MarketWatchItem mwItem
        {
            get { return _mwItem; }
            set
            {
                if (Equals(_mwItem, value)) return;
                _mwItem = value;
                OnPropertyChanged("mwItem");
            }
        }
        public void mwItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only changes to LTP, Previous_Close, Change_pc, High, Low, Open or LUTime trigger a
            // copy. The 52-week high and low and IndClosePrice are refreshed only alongside one of
            // those, so a change to WkHigh52 alone is not shown until, for example, the next LTP
            // change. Change_pc triggers a copy but has no property here.
            if (e != null && (e.PropertyName != "LTP" && e.PropertyName != "Previous_Close" && e.PropertyName != "Change_pc" && e.PropertyName != "High" && e.PropertyName != "Low" && e.PropertyName != "Open" && e.PropertyName != "LUTime")) return;
            // Invoke runs the copy on the UI thread and blocks the caller until it ends. All
            // fields are copied each time, and the setters drop values that did not change.
            Application.Current.Dispatcher?.Invoke(new System.Action(() =>
            {
                LTP = mwItem.LTP;
                // Close holds the item's previous close, not a field named Close.
                Close = mwItem.Previous_Close;
                Open = mwItem.Open;
                High = mwItem.High;
                Low = mwItem.Low;
                WkHigh52 = mwItem.WkHigh52;
                WkLow52 = mwItem.WkLow52;
                LUT = mwItem.LUT;
                IndClosePrice = mwItem.IndClosePrice;
            }));

        }

        /// <summary>
        /// This property is private, yet it still raises a change notification.
        /// </summary>
        private int ViewHash
        {
            get { return _viewHash; }
            set
            {
                if (_viewHash == value) return;
                _viewHash = value;
                OnPropertyChanged("ViewHash");
            }
        }
        #endregion
        #region OHLC Data

        /// <summary>
        /// Open, High, Low, Close and LTP mirror mwItem and are written by the handler above.
        /// </summary>
        public double Open
        {
            get { return _open; }
            set
            {
                if (_open == value) return;
                _open = value;
                OnPropertyChanged("Open");
            }
        }
        public double High
        {
            get { return _high; }
            set
            {
                if (_high == value) return;
                _high = value;
                OnPropertyChanged("High");
            }
        }
        public double Low
        {
            get { return _low; }
            set
            {
                if (_low == value) return;
                _low = value;
                OnPropertyChanged("Low");
            }
        }
        public double Close
        {
            get { return _close; }
            set
            {
                if (_close == value) return;
                _close = value;
                OnPropertyChanged("Close");
            }
        }
        public double LTP
        {
            get { return _ltp; }
            set
            {
                if (_ltp == value) return;
                _ltp = value;
                OnPropertyChanged("LTP");
            }
        }

        public double WkHigh52
        {
            get { return _wkhigh52; }
            set
            {
                if (_wkhigh52 == value) return;
                _wkhigh52 = value;
                OnPropertyChanged("WkHigh52");
            }
        }
        public double WkLow52
        {
            get { return _wklow52; }
            set
            {
                if (_wklow52 == value) return;
                _wklow52 = value;
                OnPropertyChanged("WkLow52");
            }
        }
        /// <summary>
        /// LUT is a string, copied as is from the item's LUT.
        /// </summary>
        public string LUT
        {
            get { return _luttime; }
            set
            {
                if (string.Equals(_luttime, value, System.StringComparison.Ordinal)) return;
                _luttime = value;
                OnPropertyChanged("LUT");
            }
        }
        /// <summary>
        /// IndClosePrice is copied apart from Close; the two come from different fields of the
        /// item.
        /// </summary>
        public double IndClosePrice
        {
            get { return _indClosePrice; }
            set
            {
                if (_indClosePrice == value) return;
                _indClosePrice = value;
                OnPropertyChanged("IndClosePrice");
            }
        }
        #endregion
    }

}
