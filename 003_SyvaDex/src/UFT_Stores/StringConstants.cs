namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Fixed names used by the stores: the equity exchanges whose news the news window lists.
    /// </summary>
    public static class StringConstants
    {
        public const string BSE = "BSE";

        public const string NSE = "NSE";
    }
}
