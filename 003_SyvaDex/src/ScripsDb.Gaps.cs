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
        public SyvaDex.UFT_Stores.MarketWatchItem aiql(string token)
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
    }
}
