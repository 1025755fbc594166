/*
 * Represents one spot index row. When it is built, it subscribes to the market watch store for the
 * given exchange and token, using the object's own hash code as the subscriber id, and then
 * listens to the market watch item it gets back. Price changes on that item are marshalled to the
 * UI thread, where UpdateValues refreshes the display fields. Each bindable property raises a
 * change notification only when its value really differs, so repeated ticks at the same price
 * cause no extra UI updates. FormatPrice and FormatChange turn a market watch item's last price
 * and previous close into display text.
 */
using SyreVex;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class SpotRateItem : ObservableObject
    {
        /// <summary>
        /// Subscriber id passed to SubscribeScrip and later to UnSubscribeScrip. Both calls must
        /// use the same value for the subscription to be released.
        /// </summary>
        private int _HashCode;
        private string _IndexName;
        private string _Exchange;
        private string _Token;
        private double _PrevClose;

        // Live / formatted values
        private string _LTP = "0.00";

        private string _PercDiff = "0.00";
        private string _Perc = "0.00";
        private System.Windows.Media.ImageSource _SpotRateIcon = UFTConstants.DefaultSpotRateIcon;

        private int _PercDiff_Color = -1;
        private double _LastTradePrice;
        public SyvaDex.UFT_Stores.MarketWatchItem watchItem;

        private SyvaDex.UFT_Stores.MarketWatchItem _mwItem;
        private string _IndClosePrice;

        public SpotRateItem(string code, string exchange)
        {
            Exchange = exchange;
            Token = code;
            // The hash code is taken once and stored, so subscribing and unsubscribing both see
            // the same number.
            HashCode = GetHashCode();
            // The store may return null. In that case no handler is attached and the display
            // fields keep their initial "0.00" text.
            mwItem = SyvaDex.UFT_Stores.MarketWatchStore.SubscribeScrip(exchange, code, HashCode, true, false, false);
            if (mwItem != null)
            {
                mwItem.PropertyChanged += MwItem_PropertyChanged;
                // Calling the handler with null arguments skips the property-name filter, so the
                // display fills at once instead of waiting for the first tick.
                MwItem_PropertyChanged(null, null);
            }
        }

        /// <summary>
        /// Besides returning the text, this writes Perc and LTP, so calling it raises change
        /// notifications. Example: LTP 110 and previous close 100 give Perc "10.00" and return
        /// "110.00 (10.00%)".
        /// </summary>
        public string FormatPrice(SyvaDex.UFT_Stores.MarketWatchItem mwi)
        {
            if (mwi == null)
                return "0.00";

            Perc = ((mwi.LTP - mwi.Previous_Close) / mwi.Previous_Close * 100).ToString("0.00");
            LTP = mwi.LTP.ToString("0.00") + " (" + Perc + "%)";

            return LTP;
        }

        /// <summary>
        /// Sets no property and only returns the absolute change: LTP 110 against a previous close
        /// of 100 returns "10.00", and 95 returns "-5.00".
        /// </summary>
        public string FormatChange(SyvaDex.UFT_Stores.MarketWatchItem mwi)
        {
            if (mwi == null)
                return "0.00";

            return (mwi.LTP - mwi.Previous_Close).ToString("0.00");
        }

        public void MwItem_PropertyChanged(object? sender, PropertyChangedEventArgs? e)
        {
            // Events for any other property name are ignored. A null e, as the constructor passes,
            // always gets through.
            if (e != null &&
                e.PropertyName != "LTP" &&
                e.PropertyName != "Previous_Close" &&
                e.PropertyName != "CH"
                )
                return;

            // Invoke runs the update synchronously on the UI thread, so the raising thread waits
            // until the bound properties are set. When Dispatcher is null, nothing runs.
            System.Windows.Application.Current.Dispatcher?.Invoke(new System.Action(
                () => {
                    // this will execute within the UI thread
                    UpdateValues();
                }));

        }

        public int HashCode
        {
            get => _HashCode;
            set
            {
                // As in every setter here, returning early on an equal value avoids a change
                // notification that would make bindings refresh for nothing.
                if (_HashCode == value) return;
                _HashCode = value;
                OnPropertyChanged();
            }
        }

        public string IndexName
        {
            get => _IndexName;
            set
            {
                // The comparison is ordinal, so values that differ only in case count as different
                // and do raise a notification.
                if (string.Equals(_IndexName, value, StringComparison.Ordinal)) return;
                _IndexName = value;
                OnPropertyChanged();
            }
        }

        public string Exchange
        {
            get => _Exchange;
            set
            {
                if (string.Equals(_Exchange, value, StringComparison.Ordinal)) return;
                _Exchange = value;
                OnPropertyChanged();
            }
        }

        public string Token
        {
            get => _Token;
            set
            {
                if (string.Equals(_Token, value, StringComparison.Ordinal)) return;
                _Token = value;
                OnPropertyChanged();
            }
        }

        public double PrevClose
        {
            get => _PrevClose;
            set
            {
                if (_PrevClose == value) return;
                _PrevClose = value;
                OnPropertyChanged();
            }
        }

        // Price and change (formatted strings)
        public string LTP
        {
            get => _LTP;
            set
            {
                if (string.Equals(_LTP, value, StringComparison.Ordinal)) return;
                _LTP = value;
                OnPropertyChanged();
            }
        }

        public string PercDiff
        {
            get => _PercDiff;
            set
            {
                if (string.Equals(_PercDiff, value, StringComparison.Ordinal)) return;
                _PercDiff = value;
                OnPropertyChanged();
            }
        }

        public string Perc
        {
            get => _Perc;
            set
            {
                if (string.Equals(_Perc, value, StringComparison.Ordinal)) return;
                _Perc = value;
                OnPropertyChanged();
            }
        }

        public System.Windows.Media.ImageSource SpotRateIcon
        {
            get => _SpotRateIcon;
            set
            {
                if (Equals(_SpotRateIcon, value)) return;
                _SpotRateIcon = value;
                OnPropertyChanged();
            }
        }

        public int PercDiff_Color
        {
            get => _PercDiff_Color;
            set
            {
                if (_PercDiff_Color == value) return;
                _PercDiff_Color = value;
                OnPropertyChanged();
            }
        }

        public double LastTradePrice
        {
            get => _LastTradePrice;
            set
            {
                if (_LastTradePrice == value) return;
                _LastTradePrice = value;
                OnPropertyChanged();
            }
        }

        public SyvaDex.UFT_Stores.MarketWatchItem mwItem
        {
            get => _mwItem;
            set
            {
                if (Equals(_mwItem, value)) return;
                _mwItem = value;
                OnPropertyChanged();
            }
        }

        public string IndClosePrice
        {
            get => _IndClosePrice;
            set
            {
                if (string.Equals(_IndClosePrice, value, StringComparison.Ordinal)) return;
                _IndClosePrice = value;
                OnPropertyChanged();
            }
        }
    }
}
