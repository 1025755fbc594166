/*
 * Holds the timing and discount values of one IPO category as plain strings. The view model looks
 * it up with a symbol-category key.
 */
namespace NorenReportPlugin;

public class CategoryItem
{
    private string _StartTime;
    public string StartTime
    {
        get { return _StartTime; }
        set { _StartTime = value; }
    }
    
    private string _EndTime;
    public string EndTime
    {
        get { return _EndTime; }
        set { _EndTime = value; }
    }
    private string _CutOff;
    public string CutOff
    {
        get { return _CutOff; }
        set { _CutOff = value; }
    }
    private string _DiscVal;
    public string DiscountValue
    {
        get { return _DiscVal; }
        set { _DiscVal = value; }
    }
    private string _DiscPerc;
    /// <summary>
    /// Backs DiscoundPerc. Values are stored as given, with no parsing and no change notification.
    /// </summary>
    public string DiscoundPerc
    {
        get { return _DiscPerc; }
        set { _DiscPerc = value; }
    }
}
