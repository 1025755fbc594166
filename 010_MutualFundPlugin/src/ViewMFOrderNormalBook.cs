using SyreVex;
using System.Windows;
namespace MutualFundPlugin
{
    /// <summary>
    /// class to invoke common/specific events to implement control logic for window/visual components
    /// associated with normal mf orders
    /// </summary>
    public class ViewMFOrderNormalBook : BaseViewModel
    {
        private MFOrderNormalBook targetwin;
        private RelayCommand _cmdRedeemOrder;
        private RelayCommand _cmdPurchaseOrder;
        private MFOrderBookItem _selectedItem;
        /// <summary>
        /// constructor to initialize bindings for commands
        /// redeem event in which redemption order entry window is invoked and loadded with selected item
        /// purchase event in which purchase order entry window is invoked and loadded with selected item
        /// </summary>
        public ViewMFOrderNormalBook()
        {
            cmdRedeemOrder = new RelayCommand(() => InvokeRedeemOrder());
            cmdPurchaseOrder = new RelayCommand(() => InvokePurchaseOrder());
        }
        /// <summary>
        /// sets targetwindow to navigate the associated components
        /// </summary>
        /// <param name="win">Window object</param>
        public void SetTargetWin(MFOrderNormalBook win)
        {
            this.targetwin = win;
        }
        /// <summary>
        /// bindable command for redemption order entry
        /// </summary>
        public RelayCommand cmdRedeemOrder
        {
            get => this._cmdRedeemOrder;

            set
            {
                if (object.Equals(this._cmdRedeemOrder, value))
                    return;
                this._cmdRedeemOrder = value;
                this.OnPropertyChanged(nameof(cmdRedeemOrder));
            }
        }
        /// <summary>
        /// bindable command for purchase order entry
        /// </summary>
        public RelayCommand cmdPurchaseOrder 
        {
            get => this._cmdPurchaseOrder;

            set
            {
                if (object.Equals(this._cmdPurchaseOrder, value))
                    return;
                this._cmdPurchaseOrder = value;
                this.OnPropertyChanged(nameof(cmdPurchaseOrder));
            }
        }
        /// <summary>
        /// Datum for Normal order book
        /// </summary>
        public DevExpress.Xpf.Core.ObservableCollectionCore<MFOrderBookItem> NormalOrdersList
        {
            get
            {
                // This returns the shared static store collection, so every normal-book view shows
                // and reacts to the same list.
                return OrderStore.OpenOrders;
            }
        }
        /// <summary>
        /// selected item of orderbook view 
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
        /// common relaycommand to inform modify order events to VMFOBMain
        /// </summary>
        public RelayCommand cmdModifyOrder
        {
            // This forwards the main view model's command; it is null if the main view model has
            // not been created yet, which leaves the bound control without a command.
            get => MutualFundStores.viewmforderbook?.cmdModifyOrder;
        }
        /// <summary>
        /// common relaycommand to inform cancel order events to VMFOBMain
        /// </summary>
        public RelayCommand cmdCancelOrder
        {
            get => MutualFundStores.viewmforderbook?.cmdCancelOrder;
        }
        /// <summary>
        /// called when cmdredeem order is triggered
        /// initializes redeem order entry window , loads with selected item info and invokes
        /// </summary>
        public void InvokeRedeemOrder()
        {

            // Redeem and purchase need a selected order to prefill from; with no selection the
            // command does nothing.
            if (this.SelectedItem == null) return;

            // The redemption window is shared with ModifyOrder in the main book; ResetUi clears
            // any earlier modify state before loading.
            if (MutualFundStores._winRedeemOE == null)
                MutualFundStores._winRedeemOE = new MFRedeemOEWin();

            MutualFundStores._viewMFRedeementry.ResetUi();
            MutualFundStores._viewMFRedeementry.LoadfromOrderBook(this.SelectedItem);
            MutualFundStores.uftactions.InvokeWindow(MutualFundStores._winRedeemOE, false);

        }
        /// <summary>
        /// called when cmdpurchase order is triggered
        /// initializes purchase order entry window , loads with selected item info and invokes        
        /// </summary>
        public void InvokePurchaseOrder()
        {

            if (this.SelectedItem == null) return;

            if (MutualFundStores.MforderEntrywin == null)
                MutualFundStores.MforderEntrywin = new MFPurchaseOE();

            MutualFundStores._viewMForderentry.ResetUi();
            MutualFundStores._viewMForderentry.LoadfromOrderBook(this.SelectedItem);
            MutualFundStores.uftactions.InvokeWindow(MutualFundStores.MforderEntrywin, false);

        }
    }
}
