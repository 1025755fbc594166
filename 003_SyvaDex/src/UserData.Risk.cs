using System.Collections.Generic;
using System.Linq;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        /// <summary>The values of a user setting that the server's config data gave as a comma-separated list (empty when unset).</summary>
        public List<string> GetConfigList(string key)
        {
            return GetUserSetting(key).Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries).ToList();
        }

        /// <summary>A custom segment: one the exchange-segment mapping names (a segment of the terminal mapped on an exchange's).</summary>
        public bool IsCustomExchSeg(string exchSeg)
        {
            return !string.IsNullOrEmpty(exchSeg) && GetExchSegMapping(exchSeg) != null;
        }

        /// <summary>Default of GetMaxExpiryDays when the config data sets none.</summary>
        public const int DefaultMaxExpiryDays = 7;

        /// <summary>
        /// How many days before expiry the expiry square-off may be asked for at most: the user
        /// setting MaxExpiryDays of the config data, else DefaultMaxExpiryDays.
        /// </summary>
        public int GetMaxExpiryDays()
        {
            return int.TryParse(GetUserSetting("MaxExpiryDays"), out int days) && days > 0 ? days : DefaultMaxExpiryDays;
        }
    }
}
