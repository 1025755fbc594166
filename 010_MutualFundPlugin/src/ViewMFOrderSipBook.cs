using DevExpress.Xpf.Core;
using SyreVex;

namespace MutualFundPlugin
{
    /// <summary>
    /// class to implement control logic for window/visual components
    /// associated with SIP mf orders
    /// </summary>
    public class ViewMFOrderSipBook : BaseViewModel
    {
        private MFOrderSipBook targetwin;
        private MFOrderBookItem _selectedItem;
        /// <summary>
        /// constructor
        /// </summary>
        public ViewMFOrderSipBook()
        {
        }
        /// <summary>
        /// method to set targetwindow reference
        /// </summary>
        /// <param name="win">Window object</param>
        public void SetTargetWin(MFOrderSipBook win)
        {
            this.targetwin = win;
        }
        /// <summary>
        /// Datum for Sip order book
        /// </summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<MFOrderBookItem> SipOrdersList
        {
            get
            {
                // This is the shared static Sip collection, filled by the XSIP response handler.
                return OrderStore.SipOrders;
            }
        }

        /// <summary>
        /// selected item
        /// </summary>
        public MFOrderBookItem SelectedItem
        {
            get => this._selectedItem;

            set
            {
                if (object.Equals(this._selectedItem, value))
                    return;
                this._selectedItem = value;
                this.OnPropertyChanged(nameof(SelectedItem));
            }
        }


        /// <summary>
        /// relay command to pass modify order event to targetwin / ViewMFOBMain
        /// </summary>
        public RelayCommand cmdModifyOrder
        {
            // This is the same command the normal book uses; the main view model tells the books
            // apart through the active document.
            get => MutualFundStores.viewmforderbook?.cmdModifyOrder;
        }
        /// <summary>
        /// relay command to pass cancel order event to targetwin / ViewMFOBMain
        /// </summary>
        public RelayCommand cmdCancelOrder
        {
            get => MutualFundStores.viewmforderbook?.cmdCancelOrder;
        }
    }
}
