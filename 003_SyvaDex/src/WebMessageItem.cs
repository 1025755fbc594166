/*
 * Holds a snapshot of one market watch item's exchange, symbol, last, open, high, low and volume
 * values, copied once in the constructor into short-named properties. Each property is a plain get
 * and set over its own backing field.
 */
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class WebMessageItem
    {
        public WebMessageItem(MarketWatchItem mwitem)
        {
            exch = mwitem.Exchange;
            tsym = mwitem.Trading_Symbol;
            lp = mwitem.LTP;
            l = mwitem.Low;
            h = mwitem.High;
            o = mwitem.Open;
            v = mwitem.Volume;

            // The item's last update time is stored as a Unix timestamp in a ulong by the MilaBex
            // converter.
            lut = MilaBex.UFT_Convertor.GetUnixTimeFrmTime(mwitem.LUT);
        }
        string amp_exch;
        public string exch { get { return amp_exch; } set { amp_exch = value; } }

        string amp_tsym;
        public string tsym { get { return amp_tsym; } set { amp_tsym = value; } }

        double amp_lp;
        public double lp { get { return amp_lp; } set { amp_lp = value; } }

        double amp_o;
        public double o { get { return amp_o; } set { amp_o = value; } }

        double amp_h;
        public double h { get { return amp_h; } set { amp_h = value; } }

        double amp_l;
        public double l { get { return amp_l; } set { amp_l = value; } }

        double amp_v;
        public double v { get { return amp_v; } set { amp_v = value; } }

        ulong amp_lut;
        public ulong lut { get { return amp_lut; } set { amp_lut = value; } }

    }
}
