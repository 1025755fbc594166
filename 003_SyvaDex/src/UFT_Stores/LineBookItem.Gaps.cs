namespace SyvaDex.UFT_Stores
{
    public sealed partial class LineBookItem
    {
        // Read by the quantity distribution of a modified basket (BluDistributionUtil, LineItemProcessor).

        /// <summary>Kind of the line: 'M' a main line, 'A' an alternate line.</summary>
        private char _Type;
        public char Type { get => _Type; set => SetProperty(ref _Type, value); }

        /// <summary>The status the line had before the modify; put back when fills pass Qtytofill.</summary>
        private string _PrevLineStatus;
        public string PrevLineStatus { get => _PrevLineStatus; set => SetProperty(ref _PrevLineStatus, value); }

        /// <summary>The unallocated quantity before the modify.</summary>
        private long _OrgUnAlocQty;
        public long OrgUnAlocQty { get => _OrgUnAlocQty; set => SetProperty(ref _OrgUnAlocQty, value); }

        /// <summary>The allocated quantity before the modify.</summary>
        private long _OrgAllocatedQty;
        public long OrgAllocatedQty { get => _OrgAllocatedQty; set => SetProperty(ref _OrgAllocatedQty, value); }

        /// <summary>Who cancelled the basket of a history row (BluHistoryViewModel).</summary>
        private string _CancelledBy;
        public string CancelledBy { get => _CancelledBy; set => SetProperty(ref _CancelledBy, value); }
    }
}
