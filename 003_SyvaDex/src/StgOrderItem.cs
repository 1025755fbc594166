/*
 * Bindable state for one order item: the chosen market-watch item, transaction type, expiry,
 * strike, option type, quantity text, lot count and a CanModify flag. It also holds the four
 * string collections that feed the pickers for type, expiry, strike and option type. Every setter
 * returns early when the value is unchanged, and otherwise stores it and raises PropertyChanged
 * with the property's own name. Bindings therefore refresh only on real changes, and no property
 * here updates another.
 */
using System;
using System.Collections.ObjectModel;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class StgOrderItem : ObservableObject
    {
        /// <summary>
        /// New items start modifiable; the flag changes only through CanModify.
        /// </summary>
        private bool _canModify = true;
        private MarketWatchItem _mwItem;
        private string _selTransType;
        private string _transExpDate;
        private string _transStrike;
        private string _transOptType;
        /// <summary>
        /// The lot count starts at 1 and is independent of Qty; this class never derives one from
        /// the other.
        /// </summary>
        private int _transQLots = 1;
        /// <summary>
        /// The quantity is kept as text, so parsing and validation are left to whoever reads it.
        /// </summary>
        private string _transQty;
        /// <summary>
        /// The four source collections stay null until a caller assigns them.
        /// </summary>
        private ObservableCollection<string> _transTypeSrc;
        private ObservableCollection<string> _transExpDateSrc;
        private ObservableCollection<string> _sPriceSrc;
        private ObservableCollection<string> _optTypeSrc;

        public StgOrderItem()
        {
        }

        public MarketWatchItem mwItem
        {
            get => _mwItem;
            set
            {
                if (Equals(_mwItem, value)) return;

                _mwItem = value;
                OnPropertyChanged(nameof(mwItem));
            }
        }

        public string selTransType
        {
            get => _selTransType;
            set
            {
                // The ordinal comparison means values that differ only in case, such as "b" and
                // "B", count as changes.
                if (string.Equals(_selTransType, value, StringComparison.Ordinal)) return;

                _selTransType = value;
                OnPropertyChanged(nameof(selTransType));
            }
        }

        /// <summary>
        /// selExpDate, selStrike and selOptType are backed by the fields _transExpDate,
        /// _transStrike and _transOptType.
        /// </summary>
        public string selExpDate
        {
            get => _transExpDate;
            set
            {
                if (string.Equals(_transExpDate, value, StringComparison.Ordinal)) return;

                _transExpDate = value;
                OnPropertyChanged(nameof(selExpDate));
            }
        }

        public string selStrike
        {
            get => _transStrike;
            set
            {
                if (string.Equals(_transStrike, value, StringComparison.Ordinal)) return;

                _transStrike = value;
                OnPropertyChanged(nameof(selStrike));
            }
        }

        public string selOptType
        {
            get => _transOptType;
            set
            {
                if (string.Equals(_transOptType, value, StringComparison.Ordinal)) return;

                _transOptType = value;
                OnPropertyChanged(nameof(selOptType));
            }
        }

        public string Qty
        {
            get => _transQty;
            set
            {
                if (string.Equals(_transQty, value, StringComparison.Ordinal)) return;

                _transQty = value;
                OnPropertyChanged(nameof(Qty));
            }
        }

        public bool CanModify
        {
            get => _canModify;
            set
            {
                if (_canModify == value) return;

                _canModify = value;
                OnPropertyChanged(nameof(CanModify));
            }
        }

        public int QLots
        {
            get => _transQLots;
            set
            {
                // Any int is accepted, including 0 or a negative count; only an equal value is
                // ignored.
                if (_transQLots == value) return;

                _transQLots = value;
                OnPropertyChanged(nameof(QLots));
            }
        }

        public ObservableCollection<string> TransTypeSrc
        {
            get => _transTypeSrc;
            set
            {
                // ObservableCollection does not override Equals, so only assigning a different
                // instance raises this notification. Edits to the current collection are reported
                // by the collection itself.
                if (Equals(_transTypeSrc, value)) return;

                _transTypeSrc = value;
                OnPropertyChanged(nameof(TransTypeSrc));
            }
        }

        public ObservableCollection<string> ExpDateSrc
        {
            get => _transExpDateSrc;
            set
            {
                if (Equals(_transExpDateSrc, value)) return;

                _transExpDateSrc = value;
                OnPropertyChanged(nameof(ExpDateSrc));
            }
        }

        public ObservableCollection<string> StrikePriceSrc
        {
            get => _sPriceSrc;
            set
            {
                if (Equals(_sPriceSrc, value)) return;

                _sPriceSrc = value;
                OnPropertyChanged(nameof(StrikePriceSrc));
            }
        }

        public ObservableCollection<string> OptionTypeSrc
        {
            get => _optTypeSrc;
            set
            {
                if (Equals(_optTypeSrc, value)) return;

                _optTypeSrc = value;
                OnPropertyChanged(nameof(OptionTypeSrc));
            }
        }
    }
}
