using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class CreateSLViewModel
    {
        /// <summary>
        /// Takes the stop-loss context the positions book hands over for a position: the scrip the
        /// exit is placed in (the underlying when the book squares off against it, else the
        /// position's own scrip), the square-off quantity (lots, or the percentage-derived
        /// quantity) and the market protection. A give-up account is never treated as PRO.
        /// </summary>
        public void InitializeStopLossViewModel(PositionsItem posItem, MarketWatchItem undScrip, long sqrPercentValue, long orderQty,
            long orderLotQty, bool isSqrPercQty, bool isGiveUpEntity, bool isTrade, string mktProtPerc, bool isDaywisePos)
        {
            if (posItem == null)
            {
                return;
            }
            bool isPro = !isGiveUpEntity && NorenStores.entityStore.GetUnsubscribedClients().Contains(posItem.AcctId);
            SetDataForSliceOrder(posItem, undScrip ?? posItem.mwItem, orderLotQty, 0, 0, false, isPro, !isPro, mktProtPerc, !isSqrPercQty);
        }

        /// <summary>
        /// Fills the stop-loss entry for the position and shows it in the order entry window.
        /// </summary>
        public void Refresh_StopLossViewModel(PositionsItem posItem)
        {
            InitiateViewModel(posItem);
            UFT_Invoker.InvokeWindow_CreateStopLossOrderWin(posItem);
        }
    }
}
