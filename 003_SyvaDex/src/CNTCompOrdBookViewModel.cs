/*
 * View model for an order book grid whose rows come from CNTOrdersStore.OtherOrderList, so it
 * holds no order data of its own. Two commands act on SelectedItem. Exit builds a square-off
 * request and sends it through OrderBroker, and history hands the item to the shared order book
 * view model. The refresh command and the iCompOrd value are shared with
 * NorenStores.cntOrderBookViewModel: the first is read from it, and the second is pushed into it
 * on each change. The other properties are plain bound state with change notification.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.ObjectModel;
using System.Windows.Input;

namespace SyvaDex
{
    public sealed class CNTCompOrdBookViewModel : BaseWinViewModel
    {
        private bool isLayoutSaved = false;
        private ObservableCollection<OrderBookItem> selectedItems;
        private ICommand orderHistoryCommand;
        private SyvaDex.UFT_Stores.OrderBookItem? selectedItem;
        private ICommand exitOrderCommand;
        /// <summary>
        /// Backing value for iCompOrd.
        /// </summary>
        private int compOrd;

        /// <summary>
        /// The exit and history commands call OrderSquareOff and OrderHistory, which read
        /// SelectedItem when they run.
        /// </summary>
        public CNTCompOrdBookViewModel()
        {
            this.cmdExitOrder = (ICommand)new RelayCommand(new Action(this.btnExitOrderClickMethodA));
            this.cmdOrderHistory = (ICommand)new RelayCommand(new Action(this.btnOrdHisClickMethodA));
        }

        public bool IsLayoutsaved
        {
            get
            {
                return this.isLayoutSaved;
            }
            set
            {
                if (this.isLayoutSaved == value)
                    return;
                this.isLayoutSaved = value;
                this.OnPropertyChanged(nameof(IsLayoutsaved));
            }
        }

        /// <summary>
        /// Returns the shared store collection on every read and never raises its own change
        /// notice. The grid sees updates only through that collection's notifications.
        /// </summary>
        public ObservableCollectionCore<SyvaDex.UFT_Stores.OrderBookItem> OrdersList
        {
            get
            {
                return CNTOrdersStore.OtherOrderList;
            }
        }

        /// <summary>
        /// Set from outside. Nothing in this class reads it.
        /// </summary>
        public ObservableCollection<OrderBookItem> SelectedItems
        {
            get
            {
                return this.selectedItems;
            }
            set
            {
                if (object.Equals(this.selectedItems, value))
                    return;
                this.selectedItems = value;
                this.OnPropertyChanged(nameof(SelectedItems));
            }
        }

        public ICommand cmdOrderHistory
        {
            get
            {
                return this.orderHistoryCommand;
            }
            set
            {
                if (object.Equals(this.orderHistoryCommand, value))
                    return;
                this.orderHistoryCommand = value;
                this.OnPropertyChanged(nameof(cmdOrderHistory));
            }
        }

        public SyvaDex.UFT_Stores.OrderBookItem? SelectedItem
        {
            get
            {
                return this.selectedItem;
            }
            set
            {
                if (object.Equals(this.selectedItem, value))
                    return;
                this.selectedItem = value;
                this.OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public ICommand cmdExitOrder
        {
            get
            {
                return this.exitOrderCommand;
            }
            set
            {
                if (object.Equals(this.exitOrderCommand, value))
                    return;
                this.exitOrderCommand = value;
                this.OnPropertyChanged(nameof(cmdExitOrder));
            }
        }

        /// <summary>
        /// Refresh is borrowed from NorenStores.cntOrderBookViewModel. When rcd is unset the menu item has no
        /// command.
        /// </summary>
        public ICommand cmdRefreshOrders
        {
            get
            {
                return NorenStores.cntOrderBookViewModel?.cmdRefreshOrders;
            }
        }

        public int iCompOrd
        {
            get
            {
                return this.compOrd;
            }
            set
            {
                if (this.compOrd == value)
                    return;
                this.compOrd = value;
                this.OnPropertyChanged(nameof(iCompOrd));

                // The change is mirrored to NorenStores.cntOrderBookViewModel without a null check, unlike
                // cmdRefreshOrders.
                NorenStores.cntOrderBookViewModel.iCompOrd = compOrd;
            }
        }

        /// <summary>
        /// Does nothing without a selection or when DataValidator rejects the selected item's
        /// product. The order number depends on SnoOrderType: for UFTConstants.abfb or abfc it is
        /// SnoNorenOrdNum, otherwise OrderNum. Either string goes through ulong.Parse, which throws
        /// on a non-numeric or empty value.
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

            // The log line is written before the request is sent.
            UFT_Helper.ShowLogMessage($"Send exit  req " + redSqroff.NorenOrdNum.ToString());
            OrderBroker.SendSnoCloseOrders(redSqroff);
        }

        /// <summary>
        /// Takes the same path as a row double-click in CNTCompOrdBook, so menu and grid open the
        /// same history.
        /// </summary>
        public void OrderHistory()
        {
            if (SelectedItem == null) return;
            NorenStores.orderBookViewModel?.OrderHistoryCmd(SelectedItem);

        }

        private void btnExitOrderClickMethodA()
        {
            this.OrderSquareOff();
        }

        private void btnOrdHisClickMethodA()
        {
            this.OrderHistory();
        }
    }
}
