using System.Collections.Generic;
using DevExpress.Xpf.Core;
using OmsProtos;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The dealer's net positions: the rows of the replies to the positions request numbered
    /// RequestNumer, kept up to date by the position updates and broadcasts. One row per exchange
    /// segment, token, account and product; a position whose quantities are all zero leaves the
    /// list.
    /// </summary>
    public sealed partial class DlrNetPosViewModel : BaseWinViewModel
    {
        private readonly Dictionary<string, PositionsItem> itemsByKey = new Dictionary<string, PositionsItem>();

        private ObservableCollectionCore<PositionsItem> _PositionsList = new ObservableCollectionCore<PositionsItem>();
        public ObservableCollectionCore<PositionsItem> PositionsList
        {
            get => _PositionsList;
            set => SetProperty(ref _PositionsList, value);
        }

        /// <summary>
        /// Number of the positions request whose replies this list takes (sent as its echo).
        /// </summary>
        public long RequestNumer { get; set; }

        /// <summary>
        /// One reply row of the positions request; rows are gathered in one update until
        /// OnPositionsLoaded.
        /// </summary>
        public void AddPositions(GetPositions position, bool isUpdate, bool isFromDealer)
        {
            if (position == null)
                return;
            if (!PositionsList.IsLockUpdate)
                PositionsList.BeginUpdate();
            AddOrUpdatePosition(position, isUpdate, isFromDealer);
        }

        /// <summary>
        /// Puts a position into the list, replacing the row of the same position; a position
        /// with no day or carry-forward quantity on either side removes its row.
        /// </summary>
        public void AddOrUpdatePosition(GetPositions position, bool isUpdate, bool isFromDealer)
        {
            if (position == null)
                return;
            string key = $"{position.ExchSeg}|{position.Token}|{position.AcctId}|{position.Product}";
            if (itemsByKey.TryGetValue(key, out PositionsItem oldItem))
            {
                PositionsList.Remove(oldItem);
                oldItem.UnsubscribeItem();
                itemsByKey.Remove(key);
            }
            if (position.DayBuyQty == 0 && position.DaySellQty == 0 && position.CfBuyQty == 0 && position.CfSellQty == 0)
                return;
            PositionsItem item = new PositionsItem(position);
            itemsByKey.Add(key, item);
            PositionsList.Add(item);
        }

        /// <summary>
        /// End of the reply: shows the rows gathered.
        /// </summary>
        public void OnPositionsLoaded()
        {
            while (PositionsList.IsLockUpdate)
                PositionsList.EndUpdate();
        }
    }
}
