/*
 * A view model for a window that changes the price and trigger price of a group of order book
 * orders in one step. Callers reset it with ClearItems, fill it with AddOrderItem, and attach the
 * window through SetView before UpdateTotals or SetScrip run, because both read the window's
 * controls. The submit command sends one modify request per order. The request goes out at once,
 * or, when a basket placing delay is set, it waits in pendingOrders and a DispatcherTimer sends
 * one order per tick. The bound Price and TriggPrice strings are applied to every order that is
 * sent.
 */
using DevExpress.Mvvm;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Grid.Native;
using DevExpress.Xpf.LayoutControl;
using SyreVex;
using MilaBex;
using OmsProtos;
using System;
using System.Windows;
using System.Windows.Documents;
using SyvaDex;
using Application = System.Windows.Application;
using Control = System.Windows.Controls.Control;
using MessageBox = System.Windows.MessageBox;
using OrderBookItem = SyvaDex.UFT_Stores.OrderBookItem;
using MarketWatchItem = SyvaDex.UFT_Stores.MarketWatchItem;
using DevExpress.Mvvm.Native;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Threading;
using System.Media;
using NorenBluApi;
using System.Windows.Controls;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.PropertyGrid;
using System.Linq;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.Wpf;

namespace SyvaDex
{
    public sealed partial class OBModifyPriceViewModel : BaseWinViewModel
    {

        /// <summary>
        /// Assigned by SetView. UpdateTotals and SetScrip dereference it without a null check, so
        /// calling them before SetView throws.
        /// </summary>
        public OBModifyPriceWin View;
        #region Properties

        private ObservableCollection<OrderBookItem> orderItemsList;
        public ObservableCollection<OrderBookItem> OrderItemsList
        {
            get => orderItemsList;
            set
            {
                if (object.Equals(orderItemsList, value))
                    return;
                orderItemsList = value;
                RaisePropertyChanged(nameof(OrderItemsList));

            }
        }
        /// <summary>
        /// Bound to the submit action and created in the constructor to run OnSubmit.
        /// </summary>
        private RelayCommand submitCommand;
        public RelayCommand cmdSubmit
        {
            get => submitCommand;
            set
            {
                if (object.Equals(submitCommand, value))
                    return;
                submitCommand = value;
                RaisePropertyChanged(nameof(cmdSubmit));
            }
        }
        private long totQty;
        public long TotQty
        {
            get => totQty;
            set
            {
                if (totQty == value)
                    return;
                totQty = value;
                RaisePropertyChanged(nameof(TotQty));
            }
        }
        private double avgPrice;
        public double AvgPrice
        {
            get => avgPrice;
            set
            {
                if (avgPrice == value)
                    return;
                avgPrice = value;
                RaisePropertyChanged(nameof(AvgPrice));
            }
        }
        /// <summary>
        /// The price typed in rupees, shared by all orders. SendModifyOrder converts it to paisa
        /// separately for each order's scrip.
        /// </summary>
        private string price;
        public string Price
        {
            get => price;
            set
            {
                if (string.Equals(price, value, StringComparison.Ordinal))
                    return;
                price = value;
                RaisePropertyChanged(nameof(Price));
            }
        }

        /// <summary>
        /// Used only for orders whose price type is SL-LMT or SL-MKT.
        /// </summary>
        private string triggPrice;
        public string TriggPrice
        {
            get => triggPrice;
            set
            {
                if (string.Equals(triggPrice, value, StringComparison.Ordinal))
                    return;
                triggPrice = value;
                RaisePropertyChanged(nameof(TriggPrice));
            }
        }
        private bool isSLLmt;
        public bool bIsSLLmt
        {
            get => isSLLmt;
            set
            {
                if (isSLLmt == value)
                    return;
                isSLLmt = value;
                RaisePropertyChanged(nameof(bIsSLLmt));
            }
        }

        /// <summary>
        /// Passed unchanged to SendReqToModifyOrder with every request.
        /// </summary>
        private bool modifyFlag;

        private MarketWatchItem currentScrip;
        public MarketWatchItem CurrentScrip
        {
            get => currentScrip;
            set
            {
                if (object.Equals(currentScrip, value))
                    return;
                currentScrip = value;
                RaisePropertyChanged(nameof(CurrentScrip));
            }
        }

        /// <summary>
        /// First-in, first-out queue used when a placing delay applies: the timer always sends
        /// index 0 and then removes it.
        /// </summary>
        private System.Collections.Generic.List<OrderBookItem> pendingOrders;

        #endregion
        #region Constructor

        /// <summary>
        /// Its interval is set from BasketPlaceDelay, in milliseconds, each time StartQueueTimer
        /// runs.
        /// </summary>
        private DispatcherTimer queueTimer;
        public OBModifyPriceViewModel()
        {
            OrderItemsList = new ObservableCollection<OrderBookItem>();
            cmdSubmit = new RelayCommand(() => OnSubmit());

            pendingOrders = new System.Collections.Generic.List<OrderBookItem>();
            queueTimer = new DispatcherTimer();
            queueTimer.Tick += OnQueueTimerTick;
            UFT_Helper.ChangeLangauge();
        }

        #endregion
        #region Methods

        /// <summary>
        /// BasketPlaceDelay is read for each item. Zero or a negative value sends the order
        /// immediately; a positive value only queues it, and StartQueueTimer must run afterwards or
        /// it is never sent.
        /// </summary>
        private void QueueOrderModify(OrderBookItem pItem)
        {
            if (NorenStores.userData.BasketPlaceDelay > 0)
            {
                pendingOrders.Add(pItem);
                return;
            }
            
            SendModifyOrder(pItem);
        }
        /// <summary>
        /// Orders without a market watch item are skipped silently, because the price and quantity
        /// conversions need its scrip data.
        /// </summary>
        private void SendModifyOrder(OrderBookItem pItem)
        {
            MarketWatchItem Item = pItem.mwItem;
            if (Item == null)
                return;

            ScripData scpData = Item.ScripInfo;

            OmsProtos.ModifyOrderParams ModOrdParams = new OmsProtos.ModifyOrderParams();
            ModOrdParams.NorenOrdNum = UFT_Convertor.GetULongValue(pItem.OrderNum);
            ModOrdParams.DiscQty = pItem.DiscQty;
            ModOrdParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(Price, scpData);
            ModOrdParams.PriceType = pItem.PriceType;
            ModOrdParams.SrcUserId = NorenStores.userData.LoggedInUser;
            ModOrdParams.OrdSrc = "PL";
            // The displayed quantity is converted with the scrip data before it is sent.
            ModOrdParams.QtyToFill = UFT_Convertor.GetActualQty(pItem.Quantity, scpData);

            // SL-LMT keeps the limit price and adds the trigger. SL-MKT sends price 0 with the
            // trigger only.
            if (pItem.PriceType == "SL-LMT")
            {
                ModOrdParams.TriggerPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(TriggPrice, scpData);
            }
            else if (pItem.PriceType == "SL-MKT")
            {
                ModOrdParams.PriceToFill = 0;
                ModOrdParams.TriggerPrice = MilaBex.PriceConvertor.ConvertRupeesToPaisa(TriggPrice, scpData); 
            }


            // Fallback for basket line orders: if both basket and line ids are positive, the price
            // came out as 0, afpn is positive and the type is not SL-MKT, afpn becomes the price.
            // For example, Price "0" with afpn 101.5 sends 101.5 converted to paisa. The type
            // switches to LMT only when that conversion is nonzero.
            if (UFT_Convertor.GetLongValue(pItem.BasketOrdId) > 0
                && UFT_Convertor.GetLongValue(pItem.LineOrdId) > 0 
                && ModOrdParams.PriceToFill == 0 && pItem.afpn > 0
                && ModOrdParams.PriceType != "SL-MKT")
            {
                ModOrdParams.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(pItem.afpn, scpData);
                if(ModOrdParams.PriceToFill !=0 )
                    ModOrdParams.PriceType = "LMT";
            }

            // Runs after the fallback so it sees the final price and type, and it receives the
            // parameters by ref.
            DataValidator.AdjustPriceType(ref ModOrdParams, Item);

            NorenStores.norenBroker.SendReqToModifyOrder(ModOrdParams, modifyFlag, pItem.Exchange);
            // The confirmation shows the shared Price string with this order's own quantity.
            UFT_Helper.ShowOrderMessage(pItem.TransactionType, pItem.SymName, pItem.Quantity.ToString(), Price.ToString());
        }

        /// <summary>
        /// Sends before removing, so if the send throws, the order stays at the head of the queue.
        /// The timer stops on the first tick that finds the queue empty, which is one interval
        /// after the last send.
        /// </summary>
        private void OnQueueTimerTick(object sender, EventArgs e)
        {
            if (pendingOrders.Count == 0) { queueTimer.Stop(); return; }

            OrderBookItem item = pendingOrders[0];

            SendModifyOrder(item);
            pendingOrders.RemoveAt(0);
        }

        /// <summary>
        /// Does nothing when no orders are queued, so the immediate-send path never starts the
        /// timer. The first queued order goes out only after one full interval. For example, 3
        /// orders with a delay of 500 are sent at about 500, 1000 and 1500 ms.
        /// </summary>
        private void StartQueueTimer()
        {
            int iInt = NorenStores.userData.BasketPlaceDelay;
            if (pendingOrders.Count == 0)
                return;

            // Stopping before the restart resets the interval. Orders left over from an earlier
            // submit stay queued ahead of new ones.
            if (queueTimer.IsEnabled)
                queueTimer.Stop();

            queueTimer.Interval = TimeSpan.FromMilliseconds(iInt);
            queueTimer.Start();
        }

        #endregion

        #region Implementation
        public void SetView(OBModifyPriceWin pv)
        {
            View = pv;
        }

        /// <summary>
        /// Price fields reset to the string "0", and the totals reset to zero.
        /// </summary>
        public void ClearItems()
        {
            if (OrderItemsList.Count > 0)
                OrderItemsList.Clear();

            Price = "0";
            TriggPrice = "0";
            bIsSLLmt = false;
            TotQty = 0;
            AvgPrice = 0.00;
        }

        public void AddOrderItem(OrderBookItem item)
        {

            OrderItemsList.Add(item);
        }

        /// <summary>
        /// Totals count only the grid's visible rows, so filtered-out orders are excluded. For
        /// example, 10 @ 100 and 30 @ 104 give TotQty 40, a sum of 4120 and an AvgPrice of 103.00.
        /// A zero total quantity yields 0 instead of dividing by zero.
        /// </summary>
        public void UpdateTotals()
        {

            double iSum = 0;
            TotQty = 0;
            AvgPrice = 0;
            DataControlBase dgt = View.gridOrders as DataControlBase;
            foreach (OrderBookItem o in dgt.VisibleItems)
            {
                TotQty = TotQty + o.Quantity;
                iSum = iSum + (o.Quantity * o.Price);
            }

            int iDecPla = 2;

            // The precision comes from the first order in the list, not the first visible one: 4
            // decimals for MCX, otherwise 2.
            if (OrderItemsList.FirstOrDefault()?.Exchange == "MCX")
                iDecPla = 4;

            AvgPrice = TotQty != 0 ? Math.Round((iSum / TotQty), iDecPla) : 0;

        }

        /// <summary>
        /// Pushes the scrip's info to both price editors, or clears it when there is no scrip info.
        /// </summary>
        public void SetScrip(MarketWatchItem Item)
        {
            CurrentScrip = Item;

            if (CurrentScrip != null && CurrentScrip.ScripInfo != null)
            {
                View.txtPrice.SetScripInfo(CurrentScrip.ScripInfo);
                View.txtTriggPrice.SetScripInfo(CurrentScrip.ScripInfo);

                // Non-NFO scrips hide the choice column, but the EQ check below shows it again.
                // For NFO scrips that are not EQ, the visibility is left as it was.
                if (Item.Exchange != "NFO")
                {
                    View.txtPrice.IsChoiceColumnVisible = false;
                    View.txtTriggPrice.IsChoiceColumnVisible = false;
                }

                    if (Item.OptionType == "EQ" )
                    {
                        View.txtPrice.IsChoiceColumnVisible = true;
                        View.txtTriggPrice.IsChoiceColumnVisible = true;
                        return;
                    }
            }
            else
            {
                View.txtPrice.SetScripInfo(null);
                View.txtTriggPrice.SetScripInfo(null);
            }
        }

        /// <summary>
        /// Modifies every order of the list with the shared price and trigger price: sent at once,
        /// or queued and sent one per interval when a placing delay is set.
        /// </summary>
        private void ModifyAllOrders()
        {
            // Iterates a snapshot copy of the list, so changes to OrderItemsList during the loop
            // cannot break the enumeration.
            foreach (OrderBookItem item in OrderItemsList.ToList())
                QueueOrderModify(item);
            StartQueueTimer();
        }

        private void OnSubmit()
        {
            ModifyAllOrders();
        }


        #endregion
    }
}
