namespace SyvaDex.UFT_Windows.Risk_Red.ViewModel
{
    public sealed partial class PLMItem
    {
        /// <summary>The position's market lot (1 when the scrip gives none): nets are counted in lots and weighted back by it.</summary>
        public double MarketLot => Position != null && Position.LotSize > 0 ? Position.LotSize : 1;

        /// <summary>
        /// The row's own figures again (PosLmtMonitorVM.AfterLimitChange then sums the rows of an
        /// account and symbol): delta, value, and the net in lots.
        /// </summary>
        public void Recompute()
        {
            if (Position == null)
                return;
            Recalculate();
            Net = Position.NetQty / MarketLot;
        }

        // Whether the summary row's figure is still within its soft limit (cleared when it rises
        // above it, PosLmtMonitorVM.ComputeSummaryList).
        private bool isGrossLongInLimit = true;
        private bool isGrossShortInLimit = true;
        private bool isNetInLimit = true;

        public bool IsGrossLongInLimit { get => isGrossLongInLimit; set => SetProperty(ref isGrossLongInLimit, value); }
        public bool IsGrossShortInLimit { get => isGrossShortInLimit; set => SetProperty(ref isGrossShortInLimit, value); }
        public bool IsNetInLimit { get => isNetInLimit; set => SetProperty(ref isNetInLimit, value); }
    }
}
