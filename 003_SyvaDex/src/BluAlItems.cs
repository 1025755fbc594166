/*
 * Observable row describing one alert, with identifying strings, basket, line and sub-line order
 * ids, four numeric alert values, a transaction type and a linked market-watch item. Each setter
 * stores the value and raises PropertyChanged only when the value differs from the current one, so
 * bindings refresh only on real changes.
 */
using FontAwesome.Sharp;
using System;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class BluAlItems : ObservableObject
    {
        /// <summary>
        /// String fields start null, so assigning null to a new item raises no notification.
        /// </summary>
        private string _oiId;
        public string OiId { get => _oiId;
            set
            {
                // The comparison is ordinal: changing "abc" to "ABC" counts as a change and
                // notifies, while null to null does not.
                if (string.Equals(_oiId, value, StringComparison.Ordinal)) return;
                _oiId = value;
                OnPropertyChanged(string.Intern(SDG.bqb));
            }
        }
        private string _alertName;
        public string AlertName { get => _alertName;
            set
            {
                if (string.Equals(_alertName, value, StringComparison.Ordinal)) return;
                _alertName = value;
                OnPropertyChanged(string.Intern(SDG.ady));
            }
        }
        private string _exchange;
        public string Exchange { get => _exchange;
            set
            {
                if (string.Equals(_exchange, value, StringComparison.Ordinal)) return;
                _exchange = value;
                OnPropertyChanged(string.Intern(SDG.bad));
            }
        }
        private string _tradingSymbol;
        public string TradingSymbol { get => _tradingSymbol;
            set
            {
                if (string.Equals(_tradingSymbol, value, StringComparison.Ordinal)) return;
                _tradingSymbol = value;
                OnPropertyChanged(string.Intern(SDG.cjw));
            }
        }
        private string _token;
        public string Token { get => _token;
            set
            {
                if (string.Equals(_token, value, StringComparison.Ordinal)) return;
                _token = value;
                OnPropertyChanged(string.Intern(SDG.cit));
            }
        }
        private string _userId;
        public string UserId
        {
            get => _userId;
            set
            {
                if (string.Equals(_userId, value, StringComparison.Ordinal)) return;
                _userId = value;
                OnPropertyChanged(string.Intern(SDG.cmr));
            }
        }
        /// <summary>
        /// The id fields start at 0, so setting 0 on a new item raises nothing.
        /// </summary>
        private long _basketOrdId;
        public long BasketOrdId { get => _basketOrdId;
            set
            {
                if (_basketOrdId == value) return;
                _basketOrdId = value;
                OnPropertyChanged(string.Intern(SDG.ajc));
            }
        }
        private long _lineOrdId;
        public long LineOrdId { get => _lineOrdId;
            set
            {
                if (_lineOrdId == value) return;
                _lineOrdId = value;
                OnPropertyChanged(string.Intern(SDG.bin));
            }
        }
        private long _subLineOrdId;
        public long SubLineOrdId { get => _subLineOrdId;
            set
            {
                if (_subLineOrdId == value) return;
                _subLineOrdId = value;
                OnPropertyChanged(string.Intern(SDG.cgu));
            }
        }
        private double _alertValue1;
        public double AlertValue1 { get => _alertValue1;
            set
            {
                // With double ==, NaN never equals itself, so assigning NaN when the value is
                // already NaN still raises PropertyChanged. By contrast, 0.0 and -0.0 compare
                // equal, so switching between them raises nothing and keeps the old stored value.
                if (_alertValue1 == value) return;
                _alertValue1 = value;
                OnPropertyChanged(string.Intern(SDG.aeb));
            }
        }
        private double _alertValue2;
        public double AlertValue2 { get => _alertValue2;
            set
            {
                if (_alertValue2 == value) return;
                _alertValue2 = value;
                OnPropertyChanged(string.Intern(SDG.aec));
            }
        }
        private double _alertValue3;
        public double AlertValue3 { get => _alertValue3;
            set
            {
                if (_alertValue3 == value) return;
                _alertValue3 = value;
                OnPropertyChanged(string.Intern(SDG.aed));
            }
        }
        private double _alertValue4;
        public double AlertValue4 { get => _alertValue4;
            set
            {
                if (_alertValue4 == value) return;
                _alertValue4 = value;
                OnPropertyChanged(string.Intern(SDG.aee));
            }
        }
        private string _transType;
        public string TransType { get => _transType;
            set
            {
                if (string.Equals(_transType, value, StringComparison.Ordinal)) return;
                _transType = value;
                OnPropertyChanged(string.Intern(SDG.ckc));
            }
        }
        private UFT_Stores.MarketWatchItem _scripinfo;
        public UFT_Stores.MarketWatchItem scripinfo { get => _scripinfo;
            set
            {
                // object.Equals uses the item's Equals override if it has one, otherwise reference
                // identity, and two nulls count as equal.
                if (object.Equals(_scripinfo, value)) return;
                _scripinfo = value;
                OnPropertyChanged(string.Intern(SDG.cbw));
            }
        }
    }
}
