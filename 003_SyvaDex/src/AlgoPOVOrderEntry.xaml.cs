/*
 * Code-behind for an order-entry window that wires a view model and a peak viewer into the XAML
 * controls, then reacts to how the window is opened and to user input. The constructor creates and
 * binds the view model, adds the peak viewer to its panel, applies defaults (buy side, a preset
 * symbol) and configures both search boxes. OnShowWindow reads its arguments to pick a scrip or an
 * existing order and to set the button title before the view model loads it. Combo handlers
 * forward selections to the view model or the search box, and a mouse handler lets the window be
 * dragged.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.Generic;
using SyreVex;
using System.Windows.Documents;
using static System.Net.Mime.MediaTypeNames;
using Application = System.Windows.Application;
using MessageBox = System.Windows.MessageBox;
using DevExpress.Xpf.Editors;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AlgoPOVOrderEntry.xaml
    /// </summary>
    public sealed partial class AlgoPOVOrderEntry : WindowBase
    {
        public AlgoPOVViewModel ViewModel;
   private ScripPeakViewer scripPeakViewer;

        public AlgoPOVOrderEntry()
        {
            InitializeComponent();
            
            // No field initializer sets ViewModel, so this check guards creation in case
            // InitializeComponent has already assigned it.
            if (ViewModel == null)
            {
                ViewModel = new AlgoPOVViewModel();
            }

            DataContext = ViewModel;

            // The viewer is stored before being added to the panel, so GetScripPeakViewer returns
            // this same instance.
            SetScripPeakViewer(new ScripPeakViewer(this));
            
         
            peakViewerPanel.Children.Add(GetScripPeakViewer());
            ViewModel.SetOEwindow(this);
            ViewModel.IsBuy = true;
            
           ViewModel.Symbol = "RELIANCE:NSE";
           quantityEditBox.Focus();

           scripSearchBox.SetOkName(NorenStores.scripsDb);
           scripSearchBox.SetExchangeFilter(ViewModel.EnabledExch);
           scripSearchBox.SearchText(true);
           scripSearchBox.Callback(ViewModel.LoadDataAction);
           
           clientSearchBox.SetOkName(NorenStores.clientsDb);
           clientSearchBox.RegisterValueChangedAction(ViewModel.OnResetCPClick);
        }

        public static string RoleKey => "AlgoPOVOrderEntry";

        public ScripPeakViewer GetScripPeakViewer()
        {
         
         return scripPeakViewer;
        }
        public void SetScripPeakViewer(ScripPeakViewer viewer)
        {
         scripPeakViewer = viewer;
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            if (args != null && args.Length > 0)
            {
                // A null first argument is replaced by the selected market-watch item, which may
                // itself be null and then falls to the null branch below.
                if (args[0] == null)
                    args[0] = UFT_Helper.GetSelMwItem(false);

                if (args[0] is UFT_Stores.MarketWatchItem item)
                {
                    // A second argument equal to the Modify name switches the button title to
                    // ModifyQty before the scrip loads.
                    if (args.Length > 1 && args[1].ToString() == nameof(UFTConstants.UFT_Operation.Modify))
                    {
                        ViewModel.SetOEBtnTitle(nameof(UFTConstants.UFT_Operation.ModifyQty), true);
                    }

                    ViewModel.OnScripSelectionchange(item, true);
                }
                // An order-book item needs at least three arguments: the title type as args[1] and
                // a bool flag as args[2]; with fewer, the order is ignored.
                if (args[0] is AlgoOrderBookItem orderItem)
                {
                    if (args.Length > 2)
                    {
                        string type = args[1].ToString();
                        bool flag = (bool)args[2];

                        ViewModel.SetOEBtnTitle(type, false);
                        ViewModel.OnEditSymbolClick(orderItem, flag);
                    }
                }
                else
                {
                    // This branch also runs after a market-watch item was handled, but only acts
                    // when args[0] is still null. Example: {null, "Modify"} with no selected item
                    // gives the ModifyQty title and a null scrip selection.
                    if (args[0] == null)
                    {
                        if (args.Length > 1 && args[1].ToString() == nameof(UFTConstants.UFT_Operation.Modify))
                        {
                            ViewModel.SetOEBtnTitle(nameof(UFTConstants.UFT_Operation.ModifyQty), true);
                        }
                        ViewModel.OnScripSelectionchange((UFT_Stores.MarketWatchItem)null, true);
                    }
                }
            }
        }

        private void OrderTypeCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            if(sell_order_type_cb.SelectedItem == null ) return;

            // Selected text "LIMIT" maps to Buy; any other value maps to Sell.
            if(sell_order_type_cb.SelectedItem.ToString() == "LIMIT")
             {
                ViewModel.OnOrderSegmentChange(UFTConstants.xf.Buy);
            }
            else
            {
                    ViewModel.OnOrderSegmentChange(UFTConstants.xf.Sell);
               }
        }

        private void ExchangeCombo_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string seg = string.Empty;
            // A cleared selection leaves the current exchange filter unchanged.
            if(exchange_combo.SelectedItem == null) return;
            seg = exchange_combo.SelectedItem.ToString();

            scripSearchBox.SetExchangeFilter(seg);
        }
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // Only a press without the right button starts the drag; any exception from
                // DragMove is discarded so that a failed drag does not break the window.
                if (e.RightButton != MouseButtonState.Pressed)
                {
                    DragMove();
                }
               
            }
            catch
            {

            }
        }
    }
}
