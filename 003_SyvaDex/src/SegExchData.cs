/*
 * Observable pairing of a market segment with its exchange list and the exchange chosen for it.
 * Each instance adds itself to the shared static segDataStore once Segment and Exchanges are set,
 * so every constructed item appears in that list.
 */
namespace SyvaDex;

public sealed class SegExchData : ObservableObject
{
    public SegExchData(string seg, List<string> exch)
    {
        Segment = seg;
        Exchanges = exch;

        SegExchData.segDataStore.Add(this);
    }

    string strSegment;
    string strSelExch;
    List<string> lstExchs;

    public static List<SegExchData> segDataStore = new List<SegExchData>();

    public string Segment
    {
        get => strSegment;
        set
        {
            if (string.Equals(strSegment, value, StringComparison.Ordinal))
                return;

            strSegment = value;
            OnPropertyChanged(nameof(Segment));
        }
    }

    public string SelectedExch
    {
        get => strSelExch;
        set
        {
            if (string.Equals(strSelExch, value, StringComparison.Ordinal))
                return;

            strSelExch = value;
            OnPropertyChanged(nameof(SelectedExch));
        }
    }

    public List<string> Exchanges
    {
        get => lstExchs;
        set
        {
            // object.Equals compares list references, so a different list with the same contents
            // still replaces the old one and raises a notification.
            if (object.Equals(lstExchs, value))
                return;

            lstExchs = value;
            OnPropertyChanged(nameof(Exchanges));
        }
    }
}
