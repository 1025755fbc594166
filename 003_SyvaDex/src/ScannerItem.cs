/*
 * Observable row for a scanner list. Each property setter stores the new value and raises a change
 * notification under a key from str, returning early without notifying when the value is
 * unchanged. Strings compare ordinally and case-sensitively, numbers with ==, and the market-watch
 * item with object.Equals, so bound views only refresh on a real change.
 */
using System.Windows;

namespace SyvaDex;

public sealed class ScannerItem : ObservableObject
{
    private string trdSymValue;
    public string TrdSym
    {
        get => trdSymValue;
        set
        {
            if (string.Equals(trdSymValue, value, StringComparison.Ordinal)) return;
            trdSymValue = value;
            NotifyPropertyChanged(str.trdsym);
        }
    }

    private double ltpValue;
    public double LTP
    {
        get => ltpValue;
        set
        {
            // A NaN value never compares equal with ==, so assigning NaN again notifies on every
            // set; the same holds for the other double properties.
            if (ltpValue == value) return;
            ltpValue = value;
            NotifyPropertyChanged(str.ltp);
        }
    }


    private long volumeValue;
    public long Volume
    {
        get => volumeValue;
        set
        {
            if (volumeValue == value) return;
            volumeValue = value;
            NotifyPropertyChanged(str.volume);
        }
    }


    private double avgPriceValue;
    public double AvgPrice
    {
        get => avgPriceValue;
        set
        {
            if (avgPriceValue == value) return;
            avgPriceValue = value;
            NotifyPropertyChanged(str.avgp);
        }
    }

    private string lttValue;
    public string LTT
    {
        get => lttValue;
        set
        {
            if (string.Equals(lttValue, value, StringComparison.Ordinal)) return;
            lttValue = value;
            NotifyPropertyChanged(str.ltt);
        }
    }

    private double percChangeValue;
    public double PercChange
    {
        get => percChangeValue;
        set
        {
            if (percChangeValue == value) return;
            percChangeValue = value;
            NotifyPropertyChanged(str.chp);
        }
    }

    private UFT_Stores.MarketWatchItem mwItemValue;
    public UFT_Stores.MarketWatchItem mwItem
    {
        get => mwItemValue;
        set
        {
            // The static Equals returns true when both are null or the same reference, and
            // otherwise uses the item's own Equals.
            if (Equals(mwItemValue, value)) return;
            mwItemValue = value;
            NotifyPropertyChanged(str.mwitem);
        }
    }
}
