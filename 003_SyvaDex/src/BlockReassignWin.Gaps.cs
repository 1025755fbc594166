namespace SyvaDex
{
    internal sealed partial class ReconcileHelper
    {
        /// <summary>
        /// Data packets received by the recovery replies (the API notifier counts them).
        /// </summary>
        public int ResponseCount;
    }
}
