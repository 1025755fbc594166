using DevExpress.Xpf.Core;
using MilaBex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class DlrNetPosViewModel
    {
        /// <summary>
        /// Sets the list to null and back so the bindings re-read every row (new colours), as
        /// PositionsViewModel does.
        /// </summary>
        public void RefreshPositionsList()
        {
            ObservableCollectionCore<PositionsItem> positions = PositionsList;
            PositionsList = null;
            PositionsList = positions;
        }

        /// <summary>
        /// Recomputes every row (a new quantity mode), as PositionsViewModel does.
        /// </summary>
        public void RefreshAllItems()
        {
            foreach (PositionsItem item in PositionsList)
            {
                item.RefreshItem();
            }
        }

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
