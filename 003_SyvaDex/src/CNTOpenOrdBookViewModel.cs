using System.Windows.Input;
using MilaBex;
using OmsProtos;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// View model of the open-orders panel of the CNT order book: the row selected in its grid.
    /// </summary>
    public sealed class CNTOpenOrdBookViewModel : BaseWinViewModel
    {
        private CNTOpenOrdBook view;

        /// <summary>The CNT store's open orders (the completed panel shows its other orders).</summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<OrderBookItem> OrdersList => CNTOrdersStore.OpenOrderList;

        private OrderBookItem _SelectedItem;
        public OrderBookItem SelectedItem { get => _SelectedItem; set => SetProperty(ref _SelectedItem, value); }

        public void SetView(CNTOpenOrdBook panel)
        {
            view = panel;
        }

        private ICommand _cmdExitOrder;
        /// <summary>Exits the selected open order (as the completed panel's exit does).</summary>
        public ICommand cmdExitOrder => _cmdExitOrder ??= new RelayCommand(OrderSquareOff);

        /// <summary>
        /// Sends the exit request of the selected order; for the SNO order types the parent Noren
        /// order number is sent instead of the order's own number.
        /// </summary>
        public void OrderSquareOff()
        {
            if (SelectedItem == null) return;
            if (!DataValidator.IsProductAllowed(SelectedItem)) return;

            RedSqroff redSqroff = new RedSqroff()
            {
                Product = ExchProd_Data.ConvertProduct(SelectedItem.Product, NorenConstants.UFTDataForm.Data),
                NorenOrdNum = SelectedItem.SnoOrderType == UFTConstants.abfb || SelectedItem.SnoOrderType == UFTConstants.abfc ? ulong.Parse(SelectedItem.SnoNorenOrdNum) : ulong.Parse(SelectedItem.OrderNum)
            };
            UFT_Helper.ShowLogMessage("Send exit req " + redSqroff.NorenOrdNum.ToString());
            OrderBroker.SendSnoCloseOrders(redSqroff);
        }
    }
}
