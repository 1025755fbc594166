/*
 * Turns one TimepriceParams record from OmsProtos into a bindable VWAP row. The constructor
 * converts NorenTimeStamp into one DateTime used for Timestamp, VwapDate and VwapTime, and copies
 * the interval, open-interest and volume values unchanged. It divides the five raw prices by a
 * scale from the ScripData, using 100 and two decimal places when no ScripData is given. Each
 * setter skips unchanged values and raises keys from NorenConstants; each price setter also raises
 * its matching Str key, and PreciPoints raises all of them, because the formatted strings are
 * rebuilt from price and decimal count on every read.
 */
using System;
using OmsProtos;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    public sealed class VWapItem : ObservableObject
    {
        #region Private Variables

        private string _IntervalMinute;
        private long _CumulativeOi;
        private long _DifferentialOi;
        private long _CumulativeVolume;
        private long _DifferentialVolume;
        private DateTime _VwapDate;
        private DateTime _VwapTime;
        private double _LowRate;
        private double _HighRate;
        private double _CloseRate;
        private double _OpenRate;
        private double _VwapValue;
        private int _PreciPoints;
        private string _Token;
        private string _ExchSeg;
        private ulong _NorenNsecs;
        private DateTime _Timestamp;


        #endregion

        public VWapItem(TimepriceParams OmsParam, ScripData scripdata)
        {
            // Any exception during conversion is swallowed by the outer catch, so the item is
            // still built. Properties assigned before the failure keep their values, and the rest
            // stay at defaults (null strings, zero numbers, DateTime.MinValue).
            try
            {
                var time = UFT_Convertor.GetDateAndTimeFromLong(OmsParam.NorenTimeStamp);
                // The divisor is 100 without ScripData, else PricePrecision times Multiplier. For
                // example, a raw CloseRate of 245075 gives 2450.75 with no ScripData, and also
                // with PricePrecision 100 and Multiplier 1. Because the divisor is a double, a
                // zero product yields infinity or NaN instead of throwing.
                double Multiplier = (scripdata == null) ? 100 : scripdata.PricePrecision * scripdata.Multiplier;

                Timestamp = time;
                // The chained assignment gives VwapDate and VwapTime the same full date-and-time
                // value; the two properties differ only in the change key they raise.
                VwapDate = VwapTime = time;

                // Interval, counts and identifiers are copied without any scaling.
                IntervalMinute = OmsParam.IntervalMinute;
                CumulativeOi = OmsParam.CumulativeOi;
                DifferentialOi = OmsParam.DifferentialOi;
                CumulativeVolume = OmsParam.CumulativeVolume;
                DifferentialVolume = OmsParam.DifferentialVolume;
                LowRate = OmsParam.LowRate / Multiplier;
                HighRate = OmsParam.HighRate / Multiplier;
                CloseRate = OmsParam.CloseRate / Multiplier;
                OpenRate = OmsParam.OpenRate / Multiplier;
                VwapValue = OmsParam.VwapValue / Multiplier;
                Token = OmsParam.Token;
                ExchSeg = OmsParam.ExchSeg;
                NorenNsecs = OmsParam.NorenNsecs;
                try
                {
                    // PreciPoints becomes 2 both when there is no ScripData and when reading it
                    // throws, which matches the divisor of 100 used in the no-ScripData case.
                    if (scripdata != null)
                        PreciPoints = scripdata.PreciPoints;
                    else
                        PreciPoints = 2;
                }
                catch { PreciPoints = 2; }
            }
            catch { }
        }

        #region Public Property's

        public string IntervalMinute
        {
            get { return _IntervalMinute; }
            set
            {
                var item = this;
                if (String.Equals(_IntervalMinute, value, StringComparison.Ordinal)) return;
                _IntervalMinute = value;
                item.OnPropertyChanged(NorenConstants._Interval);
            }
        }
        public long CumulativeOi
        {
            get { return _CumulativeOi; }
            set
            {
                var item = this;
                // The open-interest and volume setters compare whole numbers, so re-sending the
                // same count raises nothing.
                if (_CumulativeOi == value) return;
                _CumulativeOi = value;
                item.OnPropertyChanged(NorenConstants._coi);
            }
        }
        public long DifferentialOi
        {
            get { return _DifferentialOi; }
            set
            {
                var item = this;
                if (_DifferentialOi == value) return;
                _DifferentialOi = value;
                item.OnPropertyChanged(NorenConstants._oi);
            }
        }
        public long CumulativeVolume
        {
            get { return _CumulativeVolume; }
            set
            {
                var item = this;
                if (_CumulativeVolume == value) return;
                _CumulativeVolume = value;
                item.OnPropertyChanged(NorenConstants._cv);
            }
        }
        public long DifferentialVolume
        {
            get { return _DifferentialVolume; }
            set
            {
                var item = this;
                if (_DifferentialVolume == value) return;
                _DifferentialVolume = value;
                item.OnPropertyChanged(NorenConstants._v);
            }
        }
        public DateTime VwapDate
        {
            get { return _VwapDate; }
            set
            {
                var item = this;
                // DateTime.Equals compares ticks only, so the same instant with a different Kind
                // counts as equal and raises nothing.
                if (DateTime.Equals(_VwapDate, value)) return;
                _VwapDate = value;
                item.OnPropertyChanged(NorenConstants._VwapDate);
            }
        }
        public DateTime VwapTime
        {
            get { return _VwapTime; }
            set
            {
                var item = this;
                if (DateTime.Equals(_VwapTime, value)) return;
                _VwapTime = value;
                item.OnPropertyChanged(NorenConstants._VWapTime);
            }
        }
        public double LowRate
        {
            get { return _LowRate; }
            set
            {
                var item = this;
                // Exact double comparison; a new low also raises the _LowRateStr key because
                // LowRateStr is computed from LowRate and would otherwise keep showing the old
                // text.
                if (_LowRate == value) return;
                _LowRate = value;
                item.OnPropertyChanged(NorenConstants._LowRateStr);
                item.OnPropertyChanged(NorenConstants._l);
            }
        }
        public double HighRate
        {
            get { return _HighRate; }
            set
            {
                var item = this;
                if (_HighRate == value) return;
                _HighRate = value;
                item.OnPropertyChanged(NorenConstants._HighRateStr);
                item.OnPropertyChanged(NorenConstants._h);
            }
        }
        public double CloseRate
        {
            get { return _CloseRate; }
            set
            {
                var item = this;
                if (_CloseRate == value) return;
                _CloseRate = value;
                item.OnPropertyChanged(NorenConstants._CloseRateStr);
                item.OnPropertyChanged(NorenConstants._c);
            }
        }
        public double OpenRate
        {
            get { return _OpenRate; }
            set
            {
                var item = this;
                if (_OpenRate == value) return;
                _OpenRate = value;
                item.OnPropertyChanged(NorenConstants._OpenRateStr);
                item.OnPropertyChanged(NorenConstants._o);
            }
        }
        public double VwapValue
        {
            get { return _VwapValue; }
            set
            {
                var item = this;
                if (_VwapValue == value) return;
                _VwapValue = value;
                item.OnPropertyChanged(NorenConstants._VwapValueStr);
                item.OnPropertyChanged(NorenConstants._VwapValue);
            }
        }
        public int PreciPoints
        {
            get { return _PreciPoints; }

            set
            {
                var item = this;
                // A change in decimal count alters every formatted string, so each Str key is
                // raised even though the underlying prices are unchanged.
                if (_PreciPoints == value) return;
                _PreciPoints = value;
                item.OnPropertyChanged(NorenConstants._VwapValueStr);
                item.OnPropertyChanged(NorenConstants._OpenRateStr);
                item.OnPropertyChanged(NorenConstants._HighRateStr);
                item.OnPropertyChanged(NorenConstants._LowRateStr);
                item.OnPropertyChanged(NorenConstants._CloseRateStr);
                item.OnPropertyChanged(NorenConstants._VolumeStr);
            }
        }
        /// <summary>
        /// The format string is built on each read from two NorenConstants parts around the
        /// absolute value of PreciPoints, so -2 and 2 give the same number of decimals. The value
        /// is formatted with the current culture because no format provider is passed.
        /// </summary>
        public string VwapValueStr => string.Format(NorenConstants._NumericPoints + Math.Abs(PreciPoints) + NorenConstants._FixedPoint, VwapValue);
        public string OpenRateStr => string.Format(NorenConstants._NumericPoints + Math.Abs(PreciPoints) + NorenConstants._FixedPoint, OpenRate);
        public string HighRateStr => string.Format(NorenConstants._NumericPoints + Math.Abs(PreciPoints) + NorenConstants._FixedPoint, HighRate);
        public string LowRateStr => string.Format(NorenConstants._NumericPoints + Math.Abs(PreciPoints) + NorenConstants._FixedPoint, LowRate);
        public string CloseRateStr => string.Format(NorenConstants._NumericPoints + Math.Abs(PreciPoints) + NorenConstants._FixedPoint, CloseRate);

        public string Token
        {
            get { return _Token; }
            set
            {
                var item = this;
                // Token and ExchSeg are compared ordinally, so a change only in letter case counts
                // as new and raises the event.
                if (String.Equals(_Token, value, StringComparison.Ordinal)) return;
                _Token = value;
                item.OnPropertyChanged(NorenConstants._Token);
            }
        }
        public string ExchSeg
        {
            get { return _ExchSeg; }
            set
            {
                var item = this;
                if (String.Equals(_ExchSeg, value, StringComparison.Ordinal)) return;
                _ExchSeg = value;
                item.OnPropertyChanged(NorenConstants._ExchSeg);
            }
        }
        public ulong NorenNsecs
        {
            get { return _NorenNsecs; }
            set
            {
                var item = this;
                if (_NorenNsecs == value) return;
                _NorenNsecs = value;
                item.OnPropertyChanged(NorenConstants._NorenNsecs);
            }
        }
        public DateTime Timestamp
        {
            get { return _Timestamp; }
            set
            {
                var item = this;
                if (DateTime.Equals(_Timestamp, value)) return;
                _Timestamp = value;
                item.OnPropertyChanged(NorenConstants._Timestamp);
            }
        }
        #endregion
    }
}
