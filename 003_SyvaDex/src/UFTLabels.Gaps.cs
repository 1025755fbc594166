namespace SyvaDex
{
    public sealed partial class UFTLabels
    {
        /// <summary>
        /// The program's label: the caption of the leg order book's messages and the order source
        /// its cancels are sent with (as the CNT store's cancels send it).
        /// </summary>
        public static string SyvaDex => MilaBex.NorenConstants.OrderSources.Enum.NorenTrader;

        // The rule names of the leg order book's modify and cancel commands (RCommand checks them against the
        // role's items): those the multi-leg order book's same commands check.
        public static string ModifyOrder => "Modify Order";
        public static string CancelOrder => "Cancel Order";
    }
}
