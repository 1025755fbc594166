namespace SyvaDex
{
    public partial class OrderEntryViewModel
    {
        /// <summary>
        /// The form places an after-market order (PlaceOrderParams.Amo); the AMO invokers set it
        /// each time they open the form.
        /// </summary>
        private bool _IsAMO;
        public bool IsAMO { get => _IsAMO; set => SetProperty(ref _IsAMO, value); }

        /// <summary>
        /// Side and price picked on a scrip alert: the alert's scrip is filled as a market watch
        /// row is.
        /// </summary>
        public void FillOrderEntry(ScripAlItems alert, bool isBid, double price)
        {
            FillOrderEntry(alert?.mwitem2, isBid, price);
        }
    }
}
