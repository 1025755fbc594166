namespace SyvaDex
{
    public sealed partial class UFTLabels
    {
        /// <summary>
        /// The program's label: the caption of the leg order book's messages and the order source
        /// its cancels are sent with (as the CNT store's cancels send it).
        /// </summary>
        public static string SyvaDex => MilaBex.NorenConstants.OrderSources.Enum.NorenTrader;

        // Labels of the leg order book's commands (not in the code: placeholders like the others).
        public static string ModifyOrder => "#UFTLabels.ModifyOrder";
        public static string CancelOrder => "#UFTLabels.CancelOrder";
    }
}
