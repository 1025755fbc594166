/*
 * Merges the given buy and sell line books into one order list, then sums each side's unallocated
 * quantity to set the trade type and the quantity both sides can cover. The constructor also
 * queues the market watch item, so creating a parser has that side effect.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.LayoutControl;
using DevExpress.Utils.DragDrop;
using DevExpress.Xpf.Core;
using static System.Windows.Forms.DataFormats;
using System.Windows.Interop;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace SyvaDex
{
    public sealed class CSBParser
    {
        public List<LineBookItem> OrderItems;
        public MarketWatchItem MwItem;
        public string ClientId;
        public string TradeType;
        public long TotalAvailableQty;

        public CSBParser(List<LineBookItem> buyLineBooks, List<LineBookItem> sellLineBooks, MarketWatchItem newMwItem, string clientId)      
        {
            long totalBuyQty = 0, totalSellQty = 0;
            ClientId = clientId;
            MwItem = newMwItem;
            OrderItems = new List<LineBookItem>();
            // Buy entries come first in OrderItems, followed by sell entries.
            OrderItems.AddRange(buyLineBooks);
            OrderItems.AddRange(sellLineBooks);
            foreach (var item in buyLineBooks)
            {
                totalBuyQty += item.UnAllocatedQty;
            }

            foreach (var item in sellLineBooks)
            {
                totalSellQty += item.UnAllocatedQty;
            }

            // For example, buy 100 and sell 40 give "SELL" with 40 available. Equal totals fall
            // through to "BUY".
            TradeType = totalSellQty < totalBuyQty ? "SELL" : "BUY";
            TotalAvailableQty = (totalSellQty < totalBuyQty) ? totalSellQty : totalBuyQty;
            MarketWatchStore.AddMwItemToQueue(newMwItem, false);
        }
    }
}
