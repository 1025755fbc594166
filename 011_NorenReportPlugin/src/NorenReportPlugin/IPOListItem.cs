/*
 * Bindable model for one IPO, used in two shapes. IPOCreationStore fills one item per exchange and
 * symbol, with company, lot, price-band and date data plus its category names. IPOWatchViewModel
 * fills one item per exchange, symbol and category, with the application-number range and board
 * type. Each setter stores the value and raises change notification with a prebuilt
 * PropertyChangeArgs instance, and raises nothing when the value is unchanged. The constructor
 * makes CategoryList non-null from the start.
 */
using ProtoBuf;
using System;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;

namespace NorenReportPlugin
{
    public class IPOListItem : ObservableObject
    {
        /// <summary>
        /// Only IPOCreationStore adds names to this; watch rows leave it empty.
        /// </summary>
        private ObservableCollection<string> _CategoryList;
        private string _CompanyName;
        private string _LotSize;
        private string _InstrumentName;
        private string _MinLotSize;
        private string _FaceValue;
        private string _UpperCkt;
        private string _LowerCkt;
        private string _TickSize;
        private string _StartDate;
        private string _EndDate;
        private string _StartTime;
        private string _EndTime;
        private string _ISIN;
        private string _Exchange;
        private string _Symbol;
        private string _CategoryName;
        private string _StartAppNumber;
        private string _EndAppNumber;
        private string _CurrentAppNumber;
        private string _BoardType;

        /// <summary>
        /// Equals here compares the collection reference, so assigning the same collection raises
        /// nothing. Edits inside the collection are announced by the collection itself, not by this
        /// property.
        /// </summary>
        public ObservableCollection<string> CategoryList
        {
            get { return _CategoryList; }
            set
            {
                if (Equals(_CategoryList, value))
                {
                    return;
                }

                _CategoryList = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs6);
            }
        }
        /// <summary>
        /// Set only by IPOCreationStore; watch rows leave it null.
        /// </summary>
        public string CompanyName
        {
            get
            {
                return _CompanyName;
            }
            set
            {
                // An ordinal comparison counts null as equal to null, so assigning null to an
                // unset property raises no notification, while a change of letter case does count
                // as a change.
                if (string.Equals(_CompanyName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CompanyName = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs8);
            }
        }

        /// <summary>
        /// Holds the integer lot size as text from ToString, so comparisons are textual: "100" is
        /// ordinally less than "25".
        /// </summary>
        public string LotSize
        {
            get { return _LotSize; }
            set
            {
                if (string.Equals(_LotSize, value, StringComparison.Ordinal))
                {
                    return;
                }

                _LotSize = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs35);
            }
        }
        /// <summary>
        /// Filled only by IPOCreationStore.
        /// </summary>
        public string InstrumentName
        {
            get
            {
                return _InstrumentName;
            }
            set
            {
                if (string.Equals(_InstrumentName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _InstrumentName = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs28);
            }
        }
        public string MinLotSize
        {
            get { return _MinLotSize; }
            set
            {
                if (string.Equals(_MinLotSize, value, StringComparison.Ordinal))
                {
                    return;
                }

                _MinLotSize = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs37);
            }
        }
        /// <summary>
        /// Text from the numeric face value's ToString, as with both lot sizes.
        /// </summary>
        public string FaceValue
        {
            get { return _FaceValue; }
            set
            {
                if (string.Equals(_FaceValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _FaceValue = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs22);
            }
        }
        /// <summary>
        /// Both stores fill the circuit limits from ConvertPaisaToRupees.
        /// </summary>
        public string UpperCkt
        {
            get { return _UpperCkt; }
            set
            {
                if (string.Equals(_UpperCkt, value, StringComparison.Ordinal))
                {
                    return;
                }

                _UpperCkt = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs80);
            }
        }
        public string LowerCkt
        {
            get { return _LowerCkt; }
            set
            {
                if (string.Equals(_LowerCkt, value, StringComparison.Ordinal))
                {
                    return;
                }

                _LowerCkt = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs36);
            }
        }
        /// <summary>
        /// IPOCreationStore sets this from ConvertPaisaToRupees, while IPOWatchViewModel uses the
        /// raw tick size's ToString, so values from the two sources are not directly comparable.
        /// </summary>
        public string TickSize
        {
            get { return _TickSize; }
            set
            {
                if (string.Equals(_TickSize, value, StringComparison.Ordinal))
                {
                    return;
                }

                _TickSize = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs70);
            }
        }
        /// <summary>
        /// Dates and times are copied as received, without parsing; watch rows get only the dates.
        /// </summary>
        public string StartDate
        {
            get { return _StartDate; }
            set
            {
                if (string.Equals(_StartDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _StartDate = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs66);
            }
        }
        public string EndDate
        {
            get { return _EndDate; }
            set
            {
                if (string.Equals(_EndDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _EndDate = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs15);
            }
        }
        public string StartTime
        {
            get { return _StartTime; }
            set
            {
                if (string.Equals(_StartTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                _StartTime = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs67);
            }
        }
        public string EndTime
        {
            get { return _EndTime; }
            set
            {
                if (string.Equals(_EndTime, value, StringComparison.Ordinal))
                {
                    return;
                }

                _EndTime = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs16);
            }
        }
        public string ISIN
        {
            get { return _ISIN; }
            set
            {
                if (string.Equals(_ISIN, value, StringComparison.Ordinal))
                {
                    return;
                }

                _ISIN = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs32);
            }
        }
        /// <summary>
        /// Exchange, Symbol and CategoryName identify a watch row and together form its IPOWatchMap
        /// key; IPOCreationStore leaves them unset and relies on its own map key.
        /// </summary>
        public string Exchange
        {
            get { return _Exchange; }
            set
            {
                if (string.Equals(_Exchange, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Exchange = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs17);
            }
        }
        public string Symbol
        {
            get { return _Symbol; }
            set
            {
                if (string.Equals(_Symbol, value, StringComparison.Ordinal))
                {
                    return;
                }

                _Symbol = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs69);
            }
        }
        public string CategoryName
        {
            get { return _CategoryName; }
            set
            {
                if (string.Equals(_CategoryName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CategoryName = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs7);
            }
        }
        /// <summary>
        /// The three application-number values are copied as received and, together with BoardType,
        /// are the only fields refreshed when a watch row is matched again.
        /// </summary>
        public string StartAppNumber
        {
            get { return _StartAppNumber; }
            set
            {
                if (string.Equals(_StartAppNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _StartAppNumber = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs65);
            }
        }
        public string EndAppNumber
        {
            get { return _EndAppNumber; }
            set
            {
                if (string.Equals(_EndAppNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _EndAppNumber = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs14);
            }
        }
        public string CurrentAppNumber
        {
            get { return _CurrentAppNumber; }
            set
            {
                if (string.Equals(_CurrentAppNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _CurrentAppNumber = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs10);
            }
        }
        /// <summary>
        /// Holds ORD_OPEN when the reply's board type equals EXCH_NIPO, and an empty string
        /// otherwise.
        /// </summary>
        public string BoardType
        {
            get { return _BoardType; }
            set
            {
                if (string.Equals(_BoardType, value, StringComparison.Ordinal))
                {
                    return;
                }

                _BoardType = value;
                NotifyPropertyChanged(PropertyChangeArgs.ChangedArgs3);
            }
        }
        /// <summary>
        /// Goes through the setter, so construction raises one change notification.
        /// </summary>
        public IPOListItem()
        {
            CategoryList = new ObservableCollection<string>();
        }
    }

}
