using System.Collections.Generic;
using System.Linq;

namespace SyvaDex
{
    public sealed partial class ScripsDb
    {
        /// <summary>
        /// The securities lending (SLBM) scrip of a token; null when the token has none (the
        /// holding is not SLB eligible).
        /// </summary>
        public SyvaDex.UFT_Stores.MarketWatchItem GetSlbmScrip(string token)
        {
            return ScripsStore.GetByToken(Cus_NormalStrConst.SLBMEXCHGSEGS, token);
        }

        /// <summary>
        /// The exchange segments the scrip master holds: it is downloaded for the user's exchange
        /// segments, each once, in the order the server gave them.
        /// </summary>
        public List<string> GetListOfUniqueExch()
        {
            return NorenStores.userData.UserExchSegs?.Distinct().ToList() ?? new List<string>();
        }

        /// <summary>
        /// The option contracts of the symbol with the expiry on the exchange whose option type is
        /// one of those given (the option chain's legs), by strike and then in the order of the
        /// types given; null when the symbol is not loaded.
        /// </summary>
        public List<object> GetOptionContracts(string exchange, string symbol, string expiry, string[] optionTypes)
        {
            List<SyvaDex.UFT_Stores.MarketWatchItem> scrips = ScripsStore.GetBySymbol(exchange, symbol);
            if (scrips == null)
                return null;
            return scrips.Where(item => item?.ScripInfo != null && item.ScripInfo.ExpiryDate == expiry && optionTypes.Contains(item.ScripInfo.OptionType))
                .OrderBy(item => item.ScripInfo.StrikePrice).ThenBy(item => System.Array.IndexOf(optionTypes, item.ScripInfo.OptionType))
                .Cast<object>().ToList();
        }
    }
}
