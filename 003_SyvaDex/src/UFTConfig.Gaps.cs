using System.Collections.Generic;

namespace SyvaDex
{
    internal static partial class UFTConfig
    {
        /// <summary>
        /// The brokers of the post-login check list (LoginChkList): "broker=value" entries separated
        /// by ';', where the value is the broker's disclaimer address, then '|'-separated flags and
        /// status. Empty when not configured.
        /// </summary>
        public static Dictionary<string, string> BrokerList
        {
            get
            {
                var dict = new Dictionary<string, string>();
                foreach (string entry in GetString(nameof(BrokerList)).Split(';', System.StringSplitOptions.RemoveEmptyEntries))
                {
                    int i = entry.IndexOf('=');
                    if (i > 0)
                    {
                        dict[entry.Substring(0, i).Trim()] = entry.Substring(i + 1).Trim();
                    }
                }
                return dict;
            }
        }
    }
}
