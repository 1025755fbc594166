using System.Collections.Generic;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// What the algo order window is opened with for a basket, line or sub-line: the order's
    /// ids, quantities and prices, its scrip and algo, and the mode the window opens in. BluStore
    /// builds it from a book row.
    /// </summary>
    public sealed class AlgoBasketOrderInfo
    {
        public ApiConstants.AlgoEntryMode algoWinMode { get; set; }

        public ApiConstants.BluType bluType { get; set; }

        public string CustFirm { get; set; }

        public string Exchange { get; set; }

        public string AcctId { get; set; }

        public string UserId { get; set; }

        public string OwnerId { get; set; }

        public string BasketId { get; set; }

        /// <summary>
        /// "NA" for a basket-level order.
        /// </summary>
        public string LineId { get; set; }

        public string SubLineId { get; set; }

        public long TotQty { get; set; }

        public long UnAlocQty { get; set; }

        public long UnPlacedQty { get; set; }

        /// <summary>
        /// Unallocated quantity of the parent line of a sub-line.
        /// </summary>
        public long ParentUnAlocQty { get; set; }

        public long MaxQtyToPlace { get; set; }

        public long BluQty { get; set; }

        public double BluPrice { get; set; }

        public double PriceToFill { get; set; }

        public string SoftPrice { get; set; }

        public string PriceType { get; set; }

        public string OrdDur { get; set; }

        public string TransType { get; set; }

        public ScripData scripInfo { get; set; }

        public string AlgoVariant { get; set; }

        public AlgoExecutor AlgoExeInfo { get; set; }

        /// <summary>
        /// Extra data for the window (the row and its update callbacks, or the TEA algo executor).
        /// </summary>
        public object args { get; set; }

        public string OrdSrc { get; set; }

        public string BasketLogic { get; set; }

        /// <summary>
        /// Price multiplier picked by default.
        /// </summary>
        public string defPick { get; set; }

        public string OrdRemarks { get; set; }

        public string FixRemarks { get; set; }
    }
}
