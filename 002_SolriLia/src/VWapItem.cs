/*
 * Holds one time-price row for display. The constructor copies a TimepriceParams reply, divides
 * its raw rates by a scale taken from the scrip data, and splits the converted timestamp into Date
 * and Time strings. Every setter returns early on an unchanged value and otherwise calls
 * OnPropertyChanged from the SyreVex base, so bindings refresh. Each rate setter also announces
 * its matching Str property, whose text uses PreciPoints decimal places. Changing PreciPoints
 * re-announces the five rates.
 */
using System;
using System.Windows.Controls;
using SyreVex;
using OmsProtos;


namespace SolriLia
{
    public class VWapItem:SyreVex.ObservableObject
    {
        #region private members
        private string _IntervalMinute;
        private long _CumulativeOi;
        private long _DifferentialOi;
        private long _CumulativeVolume;
        private long _DifferentialVolume;
        private string _Date;
        private string _Time;
        private double _LowRate;
        private double _HighRate;
        private double _CloseRate;
        private double _OpenRate;
        private double _VwapValue;
        /// <summary>
        /// Decimal places for the Str texts; 2 when no scrip data is given or reading it throws.
        /// </summary>
        private int _PreciPoints;
        private string _Token;
        private string _ExchSeg;
        private ulong _NorenNsecs;
        /// <summary>
        /// Kept as a DateTime beside the Date and Time strings so the view model can sort rows and
        /// add minutes to them.
        /// </summary>
        private DateTime _Timestamp;

        #endregion
        public VWapItem(TimepriceParams timepriceParams,ScripData scripData)
        {
            try
            {
                // TimeHelpers turns the reply's NorenTimeStamp into the DateTime that feeds
                // Timestamp, Date and Time.
                var dt = TimeHelpers.UnixTimeStampToDateTime((long)timepriceParams.NorenTimeStamp);
                // ToString follows the current culture and Split breaks on whitespace, so piece 0
                // is the date and piece 1 the time. A pattern with an AM/PM designator puts it in
                // a third piece, which is dropped.
                var temp = dt.ToString().Split();
                // Raw rates are divided by this: 100 without scrip data, else PricePrecision times
                // Multiplier. With divider 100, a raw LowRate of 12345 becomes 123.45. The
                // division is in double, so a zero divider gives infinity or NaN instead of
                // throwing.
                double divider = scripData == null ? 100 : scripData.PricePrecision * scripData.Multiplier;
                Timestamp = dt;
                Date = temp[0];
                Time = temp[1];
                IntervalMinute = timepriceParams.IntervalMinute;
                CumulativeOi = timepriceParams.CumulativeOi;
                DifferentialOi = timepriceParams.DifferentialOi;
                CumulativeVolume = timepriceParams.CumulativeVolume;
                DifferentialVolume = timepriceParams.DifferentialVolume;
                LowRate = (timepriceParams.LowRate)/ divider;
                HighRate = (timepriceParams.HighRate)/ divider;
                CloseRate = (timepriceParams.CloseRate)/ divider;
                OpenRate = (timepriceParams.OpenRate)/ divider;
                VwapValue = (timepriceParams.VwapValue) / divider;
                Token = timepriceParams.Token;
                ExchSeg = timepriceParams.ExchSeg;
                NorenNsecs = timepriceParams.NorenNsecs;
                // A separate guard, so a failure reading PreciPoints still leaves the rates above
                // set and falls back to 2.
                try
                {
                    if(scripData!=null)
                    {
                        PreciPoints = scripData.PreciPoints;
                    }
                    else
                    {
                        PreciPoints = 2;
                    }
                }
                catch
                {
                    PreciPoints = 2;
                }


            }
            catch { }
        }

        #region Public Properties
        public string IntervalMinute
        {
            get { return _IntervalMinute; }
            set
            {
                // Both tests compare ordinally, so the setter returns when the text is unchanged,
                // including null to null. The other string setters follow the same rule.
                if (_IntervalMinute == value && string.Equals(_IntervalMinute, value, StringComparison.Ordinal)) return;

                _IntervalMinute = value;
                OnPropertyChanged("IntervalMinute");
            }
        }
        public long CumulativeOi
        {
            get { return _CumulativeOi; }
            set
            {
                if (_CumulativeOi == value) return;
                _CumulativeOi = value;
                OnPropertyChanged("CumulativeOi");
            }
        }
        public long DifferentialOi
        {
            get { return _DifferentialOi; }
            set
            {
                if (_DifferentialOi == value) return;
                _DifferentialOi = value;
                OnPropertyChanged("DifferentialOi");
            }
        }
        public long CumulativeVolume
        {
            get { return _CumulativeVolume; }
            set
            {
                if (_CumulativeVolume == value) return;
                _CumulativeVolume = value;
                OnPropertyChanged("CumulativeVolume");
            }
        }
        public long DifferentialVolume
        {
            get { return _DifferentialVolume; }
            set
            {
                if (_DifferentialVolume == value) return;
                _DifferentialVolume = value;
                OnPropertyChanged("DifferentialVolume");
            }
        }
        public string Date
        {
            get => _Date;
            set
            {
                if (_Date == value && string.Equals(_Date, value, StringComparison.Ordinal)) return;
                _Date = value;
                OnPropertyChanged("Date");
            }
        }

        public string Time
        {
            get => _Time;
            set
            {
                if (_Time == value && string.Equals(_Time, value, StringComparison.Ordinal)) return;
                _Time = value; OnPropertyChanged("Time");
            }
        }
        public double LowRate
        {
            get { return _LowRate; }
            set
            {
                // Each rate setter also announces its Str twin, because that text is computed from
                // this value and has no field of its own.
                if (_LowRate == value) return;
                _LowRate = value;
                OnPropertyChanged("LowRate");
                OnPropertyChanged("LowRateStr");
            }
        }
        public double HighRate
        {
            get { return _HighRate; }
            set
            {
                if (_HighRate == value) return;
                _HighRate = value;
                OnPropertyChanged("HighRate");
                OnPropertyChanged("HighRateStr");
            }
        }
        public double CloseRate
        {
            get { return _CloseRate; }
            set
            {
                if (_CloseRate == value) return;
                _CloseRate = value;
                OnPropertyChanged("CloseRate");
                OnPropertyChanged("CloseRateStr");
            }
        }
        public double OpenRate
        {
            get { return _OpenRate; }
            set
            {
                if (_OpenRate == value) return;
                _OpenRate = value;
                OnPropertyChanged("OpenRate");
                OnPropertyChanged("OpenRateStr");
            }
        }
        public double    VwapValue
        {
            get { return _VwapValue; }
            set
            {
                if (_VwapValue == value) return;
                _VwapValue = value;
                OnPropertyChanged("VwapValue");
                OnPropertyChanged("VwapValueStr");
            }
        }
        public int PreciPoints
        {
            get
            {
                return _PreciPoints;
            }
            set
            {
                // Only notifications change here; the rate values stay as they are. Bindings on
                // the five rates and on PreciPoints are told to read again.
                if (_PreciPoints == value) return;
                _PreciPoints = value;
                OnPropertyChanged("VwapValue");
                OnPropertyChanged("OpenRate");
                OnPropertyChanged("HighRate");
                OnPropertyChanged("LowRate");
                OnPropertyChanged("CloseRate");
                OnPropertyChanged("PreciPoints");
            }
        }
        /// <summary>
        /// Builds a format such as {0:N2} from the absolute PreciPoints. PreciPoints 2 and
        /// VwapValue 1234.5 give 1,234.50 under a culture that groups with commas, and -3 acts as
        /// 3. The other four Str properties work the same way.
        /// </summary>
        public string VwapValueStr { get => string.Format("{0:N" + Math.Abs(PreciPoints).ToString() + "}", VwapValue); }
        public string OpenRateStr { get => string.Format("{0:N" + Math.Abs(PreciPoints).ToString() + "}", OpenRate); }
        public string HighRateStr { get => string.Format("{0:N" + Math.Abs(PreciPoints).ToString() + "}", HighRate); }
        public string LowRateStr { get => string.Format("{0:N" + Math.Abs(PreciPoints).ToString() + "}", LowRate); }
        public string CloseRateStr { get => string.Format("{0:N" + Math.Abs(PreciPoints).ToString() + "}", CloseRate); }
        public string Token
        {
            get => _Token;
            set
            {
                if (_Token == value && string.Equals(_Token, value, StringComparison.Ordinal)) return;
                _Token = value; OnPropertyChanged("Token");
            }
        }
        public string ExchSeg
        {
            get => _ExchSeg;
            set
            {
                if (_ExchSeg == value && string.Equals(_ExchSeg, value, StringComparison.Ordinal)) return;
                _ExchSeg = value;
                OnPropertyChanged("ExchSeg");
            }
        }
        public ulong NorenNsecs
        {
            get => _NorenNsecs;
            set
            {
                if (_NorenNsecs == value) return;
                _NorenNsecs = value; OnPropertyChanged("NorenNsecs");
            }
        }
        public DateTime Timestamp
        {
            get => _Timestamp;
            set
            {
                // DateTime equality compares ticks only, so two values that differ just in Kind
                // count as equal and raise nothing.
                if (_Timestamp == value && DateTime.Equals(_Timestamp, value)) return;
                _Timestamp = value; OnPropertyChanged("Timestamp");
            }
        }
        #endregion
    }
}
