/*
 * Code-behind for a window that edits mag baskets through one view model kept in NorenStores, so
 * every open of this window reuses the same state. The constructor creates that view model on
 * first use and attaches it to the window, and WindowClosing detaches it. Showing the window
 * filters baskets, requests mag definitions and refreshes baskets, while grid and combo events
 * pass edits on to the view model.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using MilaBex;
using NorenRTD;
using SyreVex;
using NorenBluApi;
using System.Windows.Controls.Primitives;
using SyvaDex.CustomControls;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for CreateMagBasketWin.xaml
    /// </summary>
    public sealed partial class CreateMagBasketWin : WindowBase
    {
        private CreateMagBasketViewModel _viewModel;
    

        public CreateMagBasketWin()
        {
            InitializeComponent();
            // The shared view model is created only when none exists yet, so reopening the window
            // keeps earlier basket edits.
            if (NorenStores.createMagBasketViewModel == null)
            {
                NorenStores.createMagBasketViewModel = new CreateMagBasketViewModel();
            }
            NorenStores.createMagBasketViewModel.AttachWindow(this);

            _viewModel = NorenStores.createMagBasketViewModel;
           
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            this.DataContext = _viewModel;
        }
        public static string RoleKey => "Select.Create.mag.Basket";

        private void TransfType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only this exact TransType text selects godowns as the lookup source; any other
            // value, including null, selects destinations.
            _viewModel.MagBack = (_viewModel.TransType == "Transfer Magsamples from GodownToDest") ? _viewModel.Lookup_Godowns : _viewModel.Lookup_Dest;
        }

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // Steps run in this order on each show; the definitions response arrives through the
            // OnMagDefinitionResponse callback.
            _viewModel._FilterNonModifiedBaskets();
            MilaBex.ReqBroker.GetAllMagDefinition(_viewModel.OnMagDefinitionResponse);
            _viewModel.RefreshBaskets();
        }

        private void NwGroupCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string GroupName = string.Empty;
            // A cleared selection returns early, so SelectGroup never receives a null name.
            if (NwGroupCombo.SelectedItem == null)
                return;
            GroupName = NwGroupCombo.SelectedItem?.ToString();
            NorenStores.createMagBasketViewModel.SelectGroup(GroupName);
        }

        private void tableView_CellValueChanged(object arg1, CellValueChangedEventArgs arg2)
        {
            // Columns are matched by header text, so renaming a header silently disables its
            // handling.
            if (dataGrid.CurrentColumn.Header.ToString() == "WantedClientId")
            {
                if (_viewModel.SelectedItem != null)
                {
                    _viewModel.SelectedItem.IsUitlizedEdited = true;
                }
                _viewModel.IsReblButtonVisible = true;
                _viewModel._updatePortableQtyCompletion();
            }
            else if (dataGrid.CurrentColumn.Header.ToString() == "FillPercentage")
            {
                _viewModel._updatePortableQtyCompletion();
            }
        }
        private void DataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // The equality check means Ctrl+Shift+A is not caught; marking it handled stops the
            // grid's default key handling.
            if (Keyboard.Modifiers == ModifierKeys.Control && e.Key == Key.A)
            {
                dataGrid.SelectAll();
                e.Handled = true;
            }
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
            NorenStores.createMagBasketViewModel.DetachWindow();
        }

        private void GridView_KeyDown(object sender, RoutedEventArgs e)
        {
            // The null-conditional call does nothing if the shared view model was never created.
            NorenStores.createMagBasketViewModel?._sendCursorPosition();
        }
    }
}
