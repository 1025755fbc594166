using System.Collections.Generic;
using System.Linq;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        /// <summary>
        /// The user's exchange segments of a list kind: for SPX (the spread basket window) the
        /// segments that have spread contracts (two-leg scrips) among the loaded scrips.
        /// </summary>
        public List<string> GetExchangeList(UFTConstants.ListType listType)
        {
            if (UserExchSegs == null)
                return new List<string>();
            return UserExchSegs.Where(exchSeg => ScripsStore.GetInstruments(exchSeg, true).Count > 0).ToList();
        }
    }
}
