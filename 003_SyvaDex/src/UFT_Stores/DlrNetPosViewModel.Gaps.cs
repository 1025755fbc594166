using MilaBex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class DlrNetPosViewModel
    {
        /// <summary>
        /// Asks the server again for the dealer's net positions under a new request number; the
        /// replies (NorenUFTHandler.OnGetDealerPositions) fill this list.
        /// </summary>
        public void LoadDealerNetPos()
        {
            RequestNumer = RequestNumer + 1;
            ReqBroker.SendGetPositionsForDealerInt(NorenStores.NorenUFT_Handler.OnGetDealerPositions, NorenStores.userData.LoggedInUser, true, "Dealer Positions", RequestNumer.ToString());
        }

        /// <summary>
        /// A basket was accepted (assigned) in bulk: its positions change with it, so the dealer's
        /// net positions are loaded again.
        /// </summary>
        public void UpdateOnBlukAssign(BasketAcceptItemData statItem)
        {
            if (statItem == null) return;
            LoadDealerNetPos();
        }
    }
}
