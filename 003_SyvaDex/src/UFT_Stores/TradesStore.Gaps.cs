using System.Collections.Concurrent;
using System.Collections.Generic;

namespace SyvaDex.UFT_Stores;

internal sealed partial class TradesStore
{
    /// <summary>
    /// The intraday (MIS) fills of the session by account, in the order they were converted.
    /// </summary>
    public static readonly ConcurrentDictionary<string, List<FillBookItem>> MisFills = new ConcurrentDictionary<string, List<FillBookItem>>();

    /// <summary>
    /// Keeps a converted fill of the intraday product under its account; fills of other products
    /// and a fill already kept (same order and fill id) are left out.
    /// </summary>
    public static void ProcessTradeFillsForMIS(FillBookItem fill)
    {
        if (fill == null || string.IsNullOrEmpty(fill.Account) || fill.Product != UFTConstants.TMIS)
            return;
        List<FillBookItem> fills = MisFills.GetOrAdd(fill.Account, _ => new List<FillBookItem>());
        lock (fills)
        {
            foreach (FillBookItem kept in fills)
            {
                if (kept.OrderNumber == fill.OrderNumber && kept.FillId == fill.FillId)
                    return;
            }
            fills.Add(fill);
        }
    }
}
