/*
 * Hosts a docking panel whose data comes from a view model shared through NorenStores, and
 * registers itself and a filter-reset callback with it. Double-clicking a row converts the
 * selected item, and a plain Tab moves focus to the panel held by NorenStores.lineBookViewModel.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using DevExpress.Xpf.Docking;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OpenLineBook.xaml
    /// </summary>
    public sealed partial class OpenLineBook : UFT_DocumentPanel
    {
        public OpenLineBookViewModel viewModel;
        public OpenLineBook()
        {
            InitializeComponent();

            // The view model is created once and kept in NorenStores.openLineBookViewModel, so every instance of
            // this panel shares the same state.
            if (NorenStores.openLineBookViewModel == null)
            {
                NorenStores.openLineBookViewModel = new OpenLineBookViewModel();

            }
            viewModel = NorenStores.openLineBookViewModel;
            this.DataContext = viewModel;

            viewModel.SetView(this);

            // Resets the view model's three filter flags through ClearDoneFilters so they match
            // the grid once its filter is cleared.
            lineTableView.SetOnClearFilterCallBack(ClearDoneFilters);

        }

        void ClearDoneFilters()
        {
            viewModel.IsLineFilterSet = false;
            viewModel.IsLineUnderlineFilterSet = false;
            viewModel.IsAlgLineUnderlinefilterSet = false;
        }


        void LineRowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // The row opens only when ShowAckButton() returns false.
            if (!viewModel.ShowAckButton())
            {
                // Converts viewModel.SelectedItem rather than the row carried in e.
                viewModel.ConvertBluBookItem(viewModel.SelectedItem);
            }
        }
        void PanelPreviewKeyDown(object sender, KeyEventArgs telegram)
        {

            if (telegram.Key == Key.Tab)
            {
                // Only a bare Tab acts; Shift+Tab and other combinations keep normal navigation,
                // and the key is never marked handled.
                if (telegram.KeyboardDevice.Modifiers == ModifierKeys.None)
                {
                    // When targetwin is null, activation is skipped but the delayed focus below
                    // still runs.
                    NorenStores.lineBookViewModel.targetwin?.DockLayoutManager.DockController.Activate(NorenStores.lineBookViewModel.OpenLineBook, true);
                    // Deferring focus by 200 lets the activation settle before the grid takes
                    // keyboard focus.
                    UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () =>
                    {

                        NorenStores.lineBookViewModel.OpenLineBook.lineTableView.Focus();

                    });
                }
            }

        }
    }
}
