using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class RedSetLimitsWindow : WindowBase
    {
        /// <summary>
        /// Public so the view model and other windows can reach the same instance that backs
        /// DataContext.
        /// </summary>
        public RedSetLimitViewModel viewModel;

        public RedSetLimitsWindow()
        {
            InitializeComponent();
            viewModel = new RedSetLimitViewModel();
            // The view model is handed this window before its limits data exists, so OnWinInit must not
            // rely on _setLimitsdata.
            viewModel.OnWinInit(this);
            viewModel._setLimitsdata = new SetLimitsData();
            // The column chooser is wired to the same SetLimitsData object the view model holds,
            // so both must be assigned before DataContext is set.
            propGrid.SetPropColumnChooser(true, viewModel._setLimitsdata);
            DataContext = viewModel;
        }

        private void OnMenuTextBlockMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.ChangedButton == MouseButton.Left)
            {
                TextBlock textBlock = sender as TextBlock;
                var contextMenu = menuTextBlock.ContextMenu;
                contextMenu.PlacementTarget = (UIElement)textBlock;
                contextMenu.IsOpen = true;
                e.Handled = true;
            }
        }

        private void OnPropGridPreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                // Focus moves to the submit button first so the cell being edited commits its
                // value before ClickUpdateBtn runs.
                submitButton.Focus();
                viewModel.ClickUpdateBtn();
                e.Handled = true;
            }
        }

        private void OnPropGridValidateCell(object sender, DevExpress.Xpf.PropertyGrid.ValidateCellEventArgs e)
        {
            if (e.IsValid)
            {
                // Only a valid cell sets bAdmin; an invalid one clears it in the exception handler.
                viewModel.bAdmin = true;
            }
        }

        private void OnPropGridInvalidCellException(object sender, DevExpress.Xpf.PropertyGrid.InvalidCellExceptionEventArgs e)
        {
            try
            {
                viewModel.bAdmin = false;
                // PropertyDescPresenter is non-public on the grid, so it is read by reflection; if
                // the lookup finds nothing, sFamName keeps its previous text.
                var prop = sender.GetType().GetProperty("PropertyDescPresenter",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Static |
                    System.Reflection.BindingFlags.NonPublic);
                if (prop != null)
                {
                    var pdl = prop.GetValue(sender, null) as DevExpress.Xpf.PropertyGrid.PropertyDescriptionPresenterControl;
                    // sFamName gets the caption of the cell that failed, or null when the presenter or
                    // its content is missing.
                    viewModel.sFamName = pdl?.Content?.ToString();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
    }
}
