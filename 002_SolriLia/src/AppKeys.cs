/// <summary>
/// Each settings key (StringKeyOne..Four) is produced by StringDecoder.aw from a number; the text
/// is only known at run time.
/// </summary>
internal static class AppKeys
{
    public static string StringKeyOne = StringDecoder.aw(1602505759);
    public static string StringKeyTwo = StringDecoder.aw(1602505779);
    public static string StringKeyThree = StringDecoder.aw(1602506709);
    public static string StringKeyFour = StringDecoder.aw(1602506627);
    /// <summary>
    /// The plug-in argument that carries the symbol ("EXCH|TOKEN|NAME"), as the chart reads it.
    /// </summary>
    public static string Sym = "SYMBOL";
    /// <summary>
    /// Name, role and ribbon page of the VWAP entry; the role is the chart's, the two entries being
    /// one plug-in library.
    /// </summary>
    public static string PluggerName = "VWAP";
    public static string role = "acab14";
    public static string sMenuVwap = "VWAP";
    /// <summary>
    /// The folder (under the application data path) of the VWAP grid's layout file.
    /// </summary>
    public static string sAssemblyName = typeof(AppKeys).Assembly.GetName().Name;
    /// <summary>
    /// Transaction types of a TransactionData: an ask (offer) or a bid.
    /// </summary>
    public static string TT_ADD = "ADD";
    public static string TT_ADD_BID = "ADD_BID";
}
