/*
 * A bindable price bar with open, high, low, close, price, volume, date and a volume colour, each
 * raising a change notification only when its value differs. A bar is filled by copying another
 * bar, by parsing the strings of a ChartDataItem, or by scaling the integer rates of
 * TimepriceParams. Each of these paths ends with UpdateVolumeColor. The setters do not recompute
 * the colour themselves.
 */
using DevExpress.Mvvm;
using System;
using System.Windows;
using System.Windows.Media;
namespace SolriLia
{
    public class ChartData : SyreVex.ObservableObject
    {
        /// <summary>
        /// This is the divisor for TimepriceParams rates. It is reset on every Assign from them and
        /// is not copied by Assign(ChartData).
        /// </summary>
        public double priceprecision = 100;
        private DateTime date;
        private double price;
        private double open;
        private double close;
        private double high;
        private double low;
        private long volume;
        private System.Windows.Media.Color volumeColor;
        public ChartData()
        {
        }
        public ChartData(ChartData data)
        {
            Assign(data);
        }
        /// <summary>
        /// A field that fails to parse, or is null, leaves its property at the default. For
        /// example, an unparsable intc leaves Close and Price at 0.
        /// </summary>
        public ChartData(ChartDataItem item)
        {
            double pvalue;
            if(Double.TryParse(item.into, out pvalue))
            {
                this.Open = pvalue;
            }
            if (Double.TryParse(item.inth, out pvalue))
            {
                this.High = pvalue;
            }
            if (Double.TryParse(item.intl, out pvalue))
            {
                this.Low = pvalue;
            }
            if (Double.TryParse(item.intc, out pvalue))
            {
                this.Close = pvalue;
                this.Price = pvalue;
            }
            if (Double.TryParse(item.intv, out pvalue))
            {
                // Volume is parsed as a double and truncated toward zero, so "1500.9" becomes
                // 1500.
                this.Volume = (long)pvalue;
            }
            long tsvalue;
            if(long.TryParse(item.ssboe, out tsvalue))
            {
                // ssboe is read as Unix seconds and converted by MyToDateTime into the market time
                // zone.
                this.Date = tsvalue.MyToDateTime();
            }
            UpdateVolumeColor();
        }
        /// <summary>
        /// VolumeColor is not copied. It is recomputed from the copied Open and Close.
        /// </summary>
        public void Assign(ChartData data)
        {
            this.Date = data.Date;
            this.Price = data.Price;
            this.Open = data.Open;
            this.Close = data.Close;
            this.High = data.High;
            this.Low = data.Low;
            this.Volume = data.Volume;
            UpdateVolumeColor();
        }
        /// <summary>
        /// The divisor is 100 without scrip data, otherwise PricePrecision times Multiplier. For
        /// example, with precision 100 and multiplier 1, an OpenRate of 12345 becomes 123.45. Each
        /// rate is stored in the double property first, so the division is floating-point. A zero
        /// divisor gives infinity or NaN instead of an exception.
        /// </summary>
        public void Assign(OmsProtos.TimepriceParams timepriceParams, SyreVex.ScripData? scripData)
        {
            priceprecision = scripData == null ? 100 : (scripData.PricePrecision * scripData.Multiplier);
            this.Open = timepriceParams.OpenRate;
            this.Open = this.Open / priceprecision;
            this.High = timepriceParams.HighRate;
            this.High = this.High / priceprecision;
            this.Low = timepriceParams.LowRate;
            this.Low = this.Low / priceprecision;
            this.Close = timepriceParams.CloseRate;
            this.Close = this.Close / priceprecision;
            // Price mirrors Close here, as it does when parsing a ChartDataItem.
            this.Price = this.Close;
            this.Volume = timepriceParams.DifferentialVolume;
            this.Date = ((long)timepriceParams.NorenTimeStamp).MyToDateTime();
            UpdateVolumeColor();
        }
        public DateTime Date
        {
            get { return date; }
            set
            {
                // Setting the same value again raises no notification. The same rule applies to
                // every property below.
                if (DateTime.Equals(date, value))
                {
                    return;
                }
                date = value;
                RaisePropertyChanged(nameof(Date));
            }
        }
        public double Price
        {
            get { return price; }
            set
            {
                if (price == value)
                {
                    return;
                }
                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }
        public double Open
        {
            get { return open; }
            set
            {
                if (open == value)
                {
                    return;
                }
                open = value;
                RaisePropertyChanged(nameof(Open));
            }
        }
        public double Close
        {
            get { return close; }
            set
            {
                if (close == value)
                {
                    return;
                }
                close = value;
                RaisePropertyChanged(nameof(Close));
            }
        }
        public double High
        {
            get { return high; }
            set
            {
                if (high == value)
                {
                    return;
                }
                high = value;
                RaisePropertyChanged(nameof(High));
            }
        }
        public double Low
        {
            get { return low; }
            set
            {
                if (low == value)
                {
                    return;
                }
                low = value;
                RaisePropertyChanged(nameof(Low));
            }
        }
        public long Volume
        {
            get { return volume; }
            set
            {
                if (volume == value)
                {
                    return;
                }
                volume = value;
                RaisePropertyChanged(nameof(Volume));
            }
        }

        public System.Windows.Media.Color VolumeColor
        {
            get { return volumeColor; }
            set
            {
                if (System.Windows.Media.Color.Equals(volumeColor, value))
                {
                    return;
                }
                volumeColor = value;
                RaisePropertyChanged(nameof(VolumeColor));
            }
        }
        /// <summary>
        /// When Close is at least Open, the bar is treated as rising and gets half-transparent
        /// green (alpha 127). Otherwise it gets half-transparent red. An equal open and close
        /// counts as rising. Call this after changing Open or Close directly.
        /// </summary>
        public void UpdateVolumeColor()
        {
            if (this.Close >= this.Open)
            {
                this.VolumeColor = System.Windows.Media.Color.FromArgb(127, 80, 205, 80);
            }
            else
            {
                this.VolumeColor = System.Windows.Media.Color.FromArgb(127, 255, 0, 0);
            }
        }
    }
}
