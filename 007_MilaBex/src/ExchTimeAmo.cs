/*
 * A plain data holder with three mutable string properties: an exchange value plus before-market
 * and after-market values.
 */
namespace MilaBex;

public sealed class ExchTimeAmo
{
    /// <summary>
    /// Each field starts as an empty string, so a property read before any set returns empty;
    /// setters store values unchanged.
    /// </summary>
    string exch = string.Empty;
    string beforeMkt = string.Empty;
    string afterMkt = string.Empty;
    public ExchTimeAmo()
    {

    }
    public string Exch
    {
        get { return exch; }
        set { exch = value; }
    }
    public string BeforeMkt
    {
        get { return beforeMkt; }
        set { beforeMkt = value; }
    }
    public string AfterMkt
    {
        get { return afterMkt; }
        set { afterMkt = value; }
    }
}
