using System;
using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class OptionChainViewModel
    {
        /// <summary>
        /// The chain's rows from chainScrips: the call and the put of each strike (a leg the
        /// chain lacks stays a blank row), by strike. With a depth, only that many rows are kept,
        /// centred on the strike nearest the reference future's (else the underlying's) price.
        /// Null when there are no scrips.
        /// </summary>
        private List<OpChainItem> BuildChainRows()
        {
            if (chainScrips == null || chainScrips.Count == 0)
                return null;
            var rows = chainScrips.OfType<MarketWatchItem>().Where(s => s.ScripInfo != null)
                .GroupBy(s => s.ScripInfo.StrikePrice).OrderBy(g => g.Key)
                .Select(g => new OpChainItem
                {
                    callScrip = g.FirstOrDefault(s => s.ScripInfo.OptionType == "CE") ?? MarketWatchStore.GetBlankMarketWatchScrip(),
                    putScrip = g.FirstOrDefault(s => s.ScripInfo.OptionType == "PE") ?? MarketWatchStore.GetBlankMarketWatchScrip(),
                }).ToList();
            if (iDepth <= 0 || rows.Count <= iDepth)
                return rows;
            int atm = AtmIndex(rows);
            int first = Math.Max(0, Math.Min(atm - iDepth / 2, rows.Count - iDepth));
            return rows.GetRange(first, iDepth);
        }

        /// <summary>The price the chain is centred on: the reference future's, else the underlying's.</summary>
        private double ReferencePrice()
        {
            if (refFutureScrip != null && refFutureScrip != spotScrip && refFutureScrip.LTP != 0)
                return refFutureScrip.LTP;
            return undScrip?.LTP ?? 0;
        }

        /// <summary>The row whose strike is nearest the reference price (the middle row without one).</summary>
        private int AtmIndex(List<OpChainItem> rows)
        {
            double price = ReferencePrice();
            if (price == 0)
                return rows.Count / 2;
            int best = 0;
            for (int i = 1; i < rows.Count; i++)
            {
                if (Math.Abs(Strike(rows[i]) - price) < Math.Abs(Strike(rows[best]) - price))
                    best = i;
            }
            return best;
        }

        private static double Strike(OpChainItem row)
        {
            return (row.callScrip.IsBlankRow ? row.putScrip : row.callScrip).ScripInfo?.StrikePrice ?? 0;
        }

        /// <summary>
        /// Each second while a chain is shown: marks the two rows the reference price lies between
        /// (markedItem1 at or below it, markedItem2 above it) and points iRow at the row nearest it.
        /// </summary>
        private void snapTimer_Tick(object sender, EventArgs e)
        {
            var rows = opchainSrc.ToList();
            if (rows.Count == 0)
                return;
            double price = ReferencePrice();
            markedStrike = price;
            markedItem1 = rows.LastOrDefault(r => Strike(r) <= price);
            markedItem2 = rows.FirstOrDefault(r => Strike(r) > price);
            iRow = AtmIndex(rows);
        }
    }
}
