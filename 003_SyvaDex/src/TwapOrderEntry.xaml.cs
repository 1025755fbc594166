/*
 * Code-behind for an algo order-entry window bound to an AlgoTwapViewModel. The constructor
 * creates the view model, makes it the DataContext and hosts a ScripPeakViewer. It also wires the
 * scrip and client search boxes to view-model callbacks and resets the form to a new order.
 * OnShowWindow then reads its args and does one of three things: it loads a market-watch scrip,
 * possibly after a side reset, opens an existing algo order for modification, or starts a blank
 * entry. Combo-box handlers pass mode and exchange choices on to the view model and the scrip
 * search.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using MilaBex;
using SyreVex;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using n = SyvaDex.i;
namespace SyvaDex
{
    public sealed partial class TwapOrderEntry : WindowBase
    {
        public AlgoTwapViewModel ViewModel;
        private ScripPeakViewer peakViewer;

        public TwapOrderEntry()
        {
            InitializeComponent();
            // InitializeComponent runs first so that the named controls used below exist. The view
            // model is created only if the field is still unset.
            if (ViewModel == null)
            {
                ViewModel = new AlgoTwapViewModel();
            }
            DataContext = ViewModel;
            // The peak viewer is built with this window as its argument and stored before it is
            // added to the panel, so GetPeakViewer returns the instance that is on screen.
            SetPeakViewer(new ScripPeakViewer(this));
            peakViewerPanel.Children.Add(GetPeakViewer());
            ViewModel.SetWindow(this);
            ViewModel.IsBuy = true;
            // Symbol starts as a fixed string taken from the n.cor table.
            ViewModel.Symbol = n.cor(-184309886);
            valueBox3.Focus();
            scripSearchBox.SetOkName(NorenStores.scripsDb);
            // The scrip box is given its source and its selection callback first; the excluded
            // exchange is added after the search is enabled.
            scripSearchBox.Callback(ViewModel.TimerAction);
            scripSearchBox.SearchText(true);
            scripSearchBox.InitExcList(new List<string> { n.cor(-184312051) });
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            clientSearchBox.RegisterValueChangedAction(ViewModel.RefreshAccount);
            // The side keywords OnShowWindow resets the entry by are hidden and match nothing here, and the
            // ribbon opens it with none: it starts as a new TWAP order, whose name the algo permission check
            // looks up (IsExchProductAllowed) and whose algo type the order is sent under.
            ViewModel.ResetOrderEntry(UFTConstants.aasa, true);
        }

        public static string RoleKey
        {
            get
            {
                return n.cor(-184309865);
            }
        }

        public ScripPeakViewer GetPeakViewer()
        {
            return peakViewer;
        }

        public void SetPeakViewer(ScripPeakViewer viewer)
        {
            peakViewer = viewer;
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // With null or empty args, the entry stays as the constructor left it.
            if (args != null && args.Length != 0)
            {
                // A null first argument is replaced by the currently selected market-watch item.
                // The blank-entry branch further down therefore runs only when that lookup also
                // returns null.
                if (args[0] == null)
                {
                    args[0] = UFT_Helper.GetSelMwItem(false);
                }
                MarketWatchItem item = args[0] as MarketWatchItem;
                string side;
                if (item != null)
                {
                    // The optional second argument is a side keyword. A keyword that matches none
                    // of the three checked here leaves the entry without a side reset.
                    if (args.Length > 1)
                    {
                        side = args[1].ToString();
                        if (side == n.cor(-184525426))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305494), true);
                        }
                        else if (side == n.cor(-184525493))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305497), true);
                        }
                        else if (side == n.cor(-184525558))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305486), true);
                        }
                    }
                    if (item != null)
                    {
                        ViewModel.LoadScrip(item, true);
                        return;
                    }
                    ViewModel.UpdateViewMode(default(UFTConstants.xf));
                    return;
                }
                string emptySide;
                // If the first argument is not a market-watch item, not an algo order-book item
                // and not null, nothing further happens.
                AlgoOrderBookItem orderItem = args[0] as AlgoOrderBookItem;
                if (orderItem != null)
                {
                    // Modification needs at least three args: the side at [1] and a boxed bool at
                    // [2], and any other type at [2] throws on the cast. With fewer args the order
                    // item is ignored.
                    if (args.Length > 2)
                    {
                        string orderSide = args[1].ToString();
                        bool flag = (bool)args[2];
                        // The side reset runs with false here, unlike the new-order resets, and it
                        // comes before LoadModifyOrder. Focus then moves to valueBox6.
                        ViewModel.ResetOrderEntry(orderSide, false);
                        ViewModel.LoadModifyOrder(orderItem, flag);
                        valueBox6.Focus();
                        return;
                    }
                    return;
                }
                else if (args[0] == null)
                {
                    // This branch runs only when no item was passed and none is selected. The side
                    // is reset if one was asked for, and then the entry is given no scrip and the
                    // default view mode.
                    if (args.Length > 1)
                    {
                        emptySide = args[1].ToString();
                        if (emptySide == n.cor(-184525426))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305494), true);
                        }
                        else if (emptySide == n.cor(-184525493))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305497), true);
                        }
                        else if (emptySide == n.cor(-184525558))
                        {
                            ViewModel.ResetOrderEntry(n.cor(-184305486), true);
                        }
                    }
                    ViewModel.LoadScrip(null, true);
                    ViewModel.UpdateViewMode(default(UFTConstants.xf));
                }
            }
            return;
        }

        private void OnModeSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // A null selection is ignored.
            if (cmbMode.SelectedItem == null)
            {
                return;
            }
            // One fixed mode text selects mode 1, and every other choice selects the default mode.
            if (cmbMode.SelectedItem.ToString() == n.cor(-184309906))
            {
                ViewModel.SetBuySellMode((UFTConstants.xf)1);
                return;
            }
            ViewModel.SetBuySellMode(default(UFTConstants.xf));
        }

        private void OnExchangeSelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string exchange = string.Empty;
            if (cmbExchange.SelectedItem == null)
            {
                return;
            }
            exchange = cmbExchange.SelectedItem.ToString();
            // The chosen exchange is passed to the scrip search box as its filter.
            scripSearchBox.SetExchangeFilter(exchange);
        }

        private void OnHeaderMouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left mouse button is down, and
            // the empty catch absorbs that.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    DragMove();
                }
                catch
                {
                }
            }
        }
    }
}
