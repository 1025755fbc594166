/*
 * Code-behind for a window that edits BLU upload orders. Its view model is kept in NorenStores and
 * reused each time the window opens. The constructor creates that view model on first use, binds
 * the window to it, and connects the scrip and client search boxes to it. The selection handlers
 * change the scrip search box's exchange filter and ANY mode, enable or disable the trigger price
 * per order type, and refill target sub IDs for the chosen client. The last selected scrip
 * exchange is stored on the view model so that the next exchange change can look up the current
 * scrip's peer.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Collections.ObjectModel;
using SyvaDex.UTF_Helper;
using SyvaDex.UFT_Stores;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluUploadWin.xaml
    /// </summary>
    public sealed partial class BluUploadWin : WindowBase
    {
        /// <summary>
        /// Points at the shared instance held in NorenStores.bluUploadViewModel, so edits made here are
        /// kept after the window is closed and reopened.
        /// </summary>
        public BluUploadViewModel ViewModel;
        
        public static string RoleKey
        {
            get { return "BLU_UPLOAD"; }
        }
        public BluUploadWin()
        {
            InitializeComponent();

            WindowResizer untWindowResizer = new WindowResizer(this, this.LayoutRoot);

            if (NorenStores.bluUploadViewModel == null)
                NorenStores.bluUploadViewModel = new BluUploadViewModel();

            // Configure runs on every construction, so the shared view model is tied to the newest
            // window instance, not to one that was closed earlier.
            NorenStores.bluUploadViewModel.Configure(this);
            this.ViewModel = NorenStores.bluUploadViewModel;
            
            // The DataContext is set only after ViewModel is assigned, so the XAML bindings
            // resolve against the shared instance.
            this.DataContext = this.ViewModel;

            this.txtOrderType.Focus();
            
            // The scrip search box draws its entries from scripsDb and passes each selection to
            // the view model's OnScripSelected.
            this.ScripSearchBox_EqtToMcx.SetOkName(NorenStores.scripsDb);
            this.ScripSearchBox_EqtToMcx.Callback(NorenStores.bluUploadViewModel.OnScripSelected);

            this.ClientSearchBox.SetOkName(NorenStores.clientsDb);
            // A value change in the client box calls the parameterless OnClientIdLeave. The
            // overload that takes event arguments is a separate handler.
            this.ClientSearchBox.RegisterValueChangedAction(OnClientIdLeave);
            // The basket grid's layout is registered under this key.
            LayoutManager.Register("uft_blu_upload_orders", this.dgBasket);
           
        }

        /// <summary>
        /// Used as the client search box's value-changed callback; it refills the sub IDs only while
        /// CheckNOE is set, and selecting the NOE or SLM order type clears that flag.
        /// </summary>
        private void OnClientIdLeave()
        {
            string clientId = this.ClientSearchBox.__getSelectedViewId();

            if (ViewModel.CheckNOE)
            {
                // A new collection is assigned instead of being filled in place. The first sub ID
                // becomes the selection: for example, IDs [A, B] select A. An empty list leaves
                // the previous selection as it is.
                ViewModel.EnabledSubId = new ObservableCollection<string>(NorenStores.userData.GetTargetSubIds(clientId));
                if (ViewModel.EnabledSubId.Count > 0)
                {
                    ViewModel.SelectedTargetSubId = ViewModel.EnabledSubId[0];
                }
            }
        }

        /// <summary>
        /// F1 picks the "B" entry of TransTypes and F2 picks the "S" entry. Other keys leave
        /// TransType unchanged.
        /// </summary>
        private void OnDisplayVarietyKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.F1)
                ViewModel.TransType = ViewModel.TransTypes.Find(x => x == "B");
            if (e.Key == Key.F2)
                ViewModel.TransType = ViewModel.TransTypes.Find(x => x == "S");
        }

        /// <summary>
        /// Unlike the parameterless overload, this handler ignores CheckNOE and first clears the
        /// sub IDs and the combo text. A blank client therefore leaves the list empty.
        /// </summary>
        private void OnClientIdLeave(object sender, RoutedEventArgs e)
        {
            string clientId = this.ClientSearchBox.__getSelectedViewId();

            if (this.ViewModel.EnabledSubId.Count > 0)
                this.ViewModel.EnabledSubId.Clear();

            cboTargetSubId.Text = string.Empty;

            if (string.IsNullOrEmpty(clientId))
                return;

            this.ViewModel.EnabledSubId = new ObservableCollection<string>(NorenStores.userData.GetTargetSubIds(clientId));
            if (this.ViewModel.EnabledSubId.Count > 0)
            {
                this.ViewModel.SelectedTargetSubId = this.ViewModel.EnabledSubId[0];
            }

        }

        /// <summary>
        /// Before closing, the BLU book is shown, the book prices are refreshed and the baskets are
        /// asked for again, each only when its store or view model exists.
        /// </summary>
        public override void WindowClosing()
        {
            if (NorenStores.bluBookViewModel != null)
                NorenStores.bluBookViewModel.ShowPanels();
            if (NorenStores.bluStore != null)
                NorenStores.bluStore.ltp_upd();
            if (NorenStores.bluBookViewModel != null)
                NorenStores.bluBookViewModel.RefreshBaskets();

            // The base closing logic runs only after the book refreshes above.
            base.WindowClosing();
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // Data is reloaded each time the window is shown, not only on the first construction.
            ViewModel.LoadData(true);
            
            // Validation is set up after LoadData, so it applies to the freshly loaded values.
            DataValidator.ValidateQtyStep(txtTrigPrice, txtOrderType, this);

        }

        private void OnGridViewRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            NorenStores.bluUploadViewModel.OpenSelectedItem();
        }

        private void OnScripExchChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string exchange = string.Empty;
            MarketWatchItem scripsInfo = null;

            // Selection changes raised before the combo has loaded are ignored.
            if (!((ComboBox)sender).IsLoaded)
                return;

            if (cboScripExch.SelectedItem == null)
                return;

            exchange = this.cboScripExch.SelectedItem.ToString();

            // ANY turns on ANY mode for the subline view model, limits the search to NSE with ANY
            // allowed, and shows the default MCX scrip.
            if (exchange == "ANY")
            {
                NorenStores.bluCreateSublineViewModel.IsAnyMode = true;

                // When the switch comes from MCX or BSE, the current scrip is carried over. From
                // BSE it is looked up by trading symbol on its own exchange. From MCX it is looked
                // up as a peer with an empty exchange.
                if (this.ViewModel.LastSelectedExch == "MCX" || this.ViewModel.LastSelectedExch == "BSE")
                {
                    ScripSearchBox_EqtToMcx.SetExchangeFilter("NSE");
                    ScripSearchBox_EqtToMcx.EnableAny(true);
                    ScripSearchBox_EqtToMcx.ResetWatchScrip();
                    // The default MCX scrip set here is replaced by the looked-up scrip at the end
                    // of this branch.
                    ScripSearchBox_EqtToMcx.SetScrip(MarketWatchStore.GetDefaultScrip("MCX"), true);
                    if (this.ViewModel.LastSelectedExch == "BSE")
                    {
                        scripsInfo = ScripsStore.GetByTradingSymbol(ViewModel?.CurrentScrip?.Exchange, ViewModel?.CurrentScrip?.ScripInfo.TradingSymbol);
                    }
                    else
                    {
                        scripsInfo = ScripsStore.GetPeerOnExch(ViewModel?.CurrentScrip?.ScripInfo?.UniqueKey, string.Empty);
                    }
                    // Returns early and skips the default-scrip selection below, so LastSelectedExch
                    // is updated here, after the lookup has read the previous one.
                    this.ViewModel.LastSelectedExch = exchange;
                    ScripSearchBox_EqtToMcx.SetScrip(scripsInfo, true); return;


                }

                ScripSearchBox_EqtToMcx.SetExchangeFilter("NSE");
                ScripSearchBox_EqtToMcx.EnableAny(true);
                ScripSearchBox_EqtToMcx.ResetWatchScrip();
                ScripSearchBox_EqtToMcx.SetScrip(MarketWatchStore.GetDefaultScrip("MCX"), true);
            }
            else if (exchange == "MCX" || exchange == "BSE")
            {
                // MCX and BSE turn ANY mode off. The filter that remains in force is the chosen
                // exchange, since it is applied last.
                NorenStores.bluCreateSublineViewModel.IsAnyMode = false;

                ScripSearchBox_EqtToMcx.SetExchangeFilter("NFO");
                ScripSearchBox_EqtToMcx.EnableAny(false);
                ScripSearchBox_EqtToMcx.ResetWatchScrip();

                ScripSearchBox_EqtToMcx.SetExchangeFilter(exchange);

                // The current scrip's peer is looked up only when the previous exchange was BSE,
                // MCX or ANY. For example, switching from BSE to MCX shows the MCX peer, while
                // switching from any other exchange leaves just the reset watch scrip.
                if (this.ViewModel.LastSelectedExch == "BSE" || this.ViewModel.LastSelectedExch == "MCX" || this.ViewModel.LastSelectedExch == "ANY")
                {
                    MarketWatchItem scripsInfo1 = null;
                    scripsInfo1 = ScripsStore.GetPeerOnExch(ViewModel?.CurrentScrip?.ScripInfo.UniqueKey, exchange);
                    ScripSearchBox_EqtToMcx.SetScrip(scripsInfo1, true);
                    this.ViewModel.LastSelectedExch = exchange;

                }



            }
            else
            {
                // Any other exchange turns ANY mode off and filters the search to that exchange,
                // without carrying the current scrip over.
                NorenStores.bluCreateSublineViewModel.IsAnyMode = false;
                ScripSearchBox_EqtToMcx.SetExchangeFilter("NFO");
                ScripSearchBox_EqtToMcx.EnableAny(false);
                ScripSearchBox_EqtToMcx.ResetWatchScrip();
                ScripSearchBox_EqtToMcx.SetExchangeFilter(exchange);
            }
            // The exchange is recorded so the next change can use it. The early return in the ANY
            // branch skips this line.
            this.ViewModel.LastSelectedExch = exchange;
        }


        private void OnWatchScripChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {

            if (cboDefWatch.SelectedItem == null)
                return;
            // "S" sends Sell to the subline view model, and any other selection sends Buy.
            if (this.cboDefWatch.SelectedItem.ToString() == "S")
            {
                NorenStores.bluCreateSublineViewModel.OrderType_DataChanged(UFTConstants.ScreenAction.Sell);
            }
            else
                NorenStores.bluCreateSublineViewModel.OrderType_DataChanged(UFTConstants.ScreenAction.Buy);
        }

        private void OnOrderExchChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string exchange = string.Empty;


            if (cboOrderExch.SelectedItem == null) return;
            exchange = this.cboOrderExch.SelectedItem.ToString();

            // The position panel is shown before the switch, so only NOE and SLM hide it again.
            this.ShowPosition.Visibility = Visibility.Visible;

            // This tests the view model's Exchange, not the selected item. With MCX, mNumsOnly
            // keeps its previous value unless NOE sets it.
            if (ViewModel.Exchange != "MCX")
            {
                this.txtTrigPrice.mNumsOnly = false;
            }

            // The trigger price is enabled for LIMIT, L-IOC and NOE and disabled for MARKET, M-IOC
            // and SLM; other values leave it as it was. Only NOE and SLM call Configure(true).
            switch (exchange)
            {
                case "LIMIT":
                    this.txtTrigPrice.IsEnabled = true;
                    ViewModel.Configure(false);
                    break;
                case "MARKET":
                    this.txtTrigPrice.IsEnabled = false;
                    ViewModel.Configure(false);
                    break;
                case "L-IOC":
                    this.txtTrigPrice.IsEnabled = true;
                    ViewModel.Configure(false);
                    break;
                case "M-IOC":
                    this.txtTrigPrice.IsEnabled = false;
                    ViewModel.Configure(false);
                    break;
                case "NOE":
                    this.txtTrigPrice.IsEnabled = true;
                    ViewModel.Configure(true);
                    this.txtTrigPrice.mNumsOnly = true;
                    ViewModel.CheckNOE = false;
                    this.ShowPosition.Visibility = Visibility.Hidden;

                    break;
                case "SLM":
                    this.txtTrigPrice.IsEnabled = false;
                    ViewModel.Configure(true);
                    ViewModel.CheckNOE = false;
                    this.ShowPosition.Visibility = Visibility.Hidden;

                    break;
                default:
                    ViewModel.Configure(false);
                    break;
            }
            // The price is reset to "0.00" after every order type change, whichever branch ran.
            NorenStores.bluUploadViewModel.Price = "0.00";
        }

        private void OnRequestExchChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string exchange = string.Empty;

            if (cboRequestExch.SelectedItem == null)
                return;
            
            // The search is limited to NSE and its watch scrip is reset before the default scrip
            // for the chosen exchange is shown.
            ScripSearchBox_EqtToMcx.SetExchangeFilter("NSE");
            ScripSearchBox_EqtToMcx.ResetWatchScrip();

            exchange = this.cboRequestExch.SelectedItem.ToString();

            this.ScripSearchBox_EqtToMcx.SetScrip(MarketWatchStore.GetDefaultScrip(exchange), true);

        }

        private void OnBasketRowDoubleClicked(object sender, MouseButtonEventArgs e)
        {
            // Despite the name, this runs on every mouse down and toggles the checked state of the
            // clicked row when the click lands on a cell of the first visible column.
            TableViewHitInfo h = ((sender as UFT_DataGrid).View as UFT_DgTableView).CalcHitInfo(e.OriginalSource as DependencyObject) as TableViewHitInfo;
            if (h.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell && h.Column.ActualVisibleIndex == 0)
            {
                // Rows that are not BluBookItem are left untouched.
                if ((sender as UFT_DataGrid).GetRow(h.RowHandle) is BluBookItem item)
                {
                    item.CheckState = !item.CheckState;
                }
            }
        }

        private void OnTargetSubIdPreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Shift+Tab inside the editable target sub ID combo moves focus left. The move is
            // posted to the dispatcher so it runs after this key event finishes, and the event is
            // marked handled so the default traversal does not also run.
            if (e.Key == Key.Tab && Keyboard.Modifiers == ModifierKeys.Shift && cboTargetSubId.IsEditable)
            {
                TraversalRequest request = new TraversalRequest(FocusNavigationDirection.Left);
                UIElement element = cboTargetSubId;
                if (element != null)
                {
                    this.Dispatcher.BeginInvoke(new Action(() => element.MoveFocus(request)));
                }
                e.Handled = true;
            }
        }

        private void OnGridFilterChanged(object sender, RoutedEventArgs e)
        {
            // Every grid filter change re-runs the view model's blotter filter. The null check
            // makes this a no-op while ViewModel is unset.
            ViewModel?.RefilterBlotter();
        }
    }
}
