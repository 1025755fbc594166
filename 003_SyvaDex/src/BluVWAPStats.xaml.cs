/*
 * Code-behind for a window that shows VWAP stats for a BLU book item or a line book item. Each
 * window builds its own view model, binds to it and registers the grid's layout.
 * BeforeInvokeWindow refuses to open, with a warning, when the passed item's scrip has option type
 * NOE. OnShowWindow resets the view model and loads the item passed as the first argument.
 */
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluVWAPStats.xaml
    /// </summary>
    public sealed partial class BluVWAPStats : WindowBase
    {
        private BLUVwapStatViewModel viewModel;

        public static string RoleKey
        {
            get
            {
                return "BLUVWAPSTATS";
            }
        }

        public BluVWAPStats()
        {
            this.InitializeComponent();
            if (this.viewModel == null)
                this.viewModel = new BLUVwapStatViewModel();
            this.DataContext = (object)this.viewModel;
            this.viewModel.SetWindow(this);
            LayoutManager.Register("uft_blu_vwap_stats", uftDataGrid1);
        }
        private void Header_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Dragging is skipped while the right button is pressed.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();

                }
                catch
                {
                    // Silently handle any exceptions that may occur due to mouse button state
                }
            }
        }

        /// <summary>
        /// Returning false stops the window from opening. Null or empty arguments and items of
        /// other types go to the base check.
        /// </summary>
        public override bool BeforeInvokeWindow(object[] args)
        {
            if (args != null && args.Length > 0)
            {
                if (args[0] is BluBookItem bluBook)
                {
                    if (bluBook?.ScripInfo?.OptionType == "NOE")
                    {
                        UFT_Helper.ShowMessageBox(null, "VWAP Ratio Book", "VWAP stats are not available for this scrip.", NorenConstants.IconType.Warning);
                        return false;
                    }
                }

                if (args[0] is LineBookItem lineBook)
                {
                    if (lineBook?.ScripInfo?.OptionType == "NOE")
                    {
                        UFT_Helper.ShowMessageBox(null, "VWAP Ratio Book", "VWAP stats are not available for this scrip.", NorenConstants.IconType.Warning);
                        return false;
                    }
                }
            }
            return base.BeforeInvokeWindow(args);
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);


            // With no arguments, the view model is neither reset nor reloaded, so earlier stats
            // stay on screen.
            if (args == null || (args != null && args.Length == 0))
                return;

           // The reset runs before any load, even when the item is neither type, so stats from an
           // earlier item are cleared.
           viewModel.ResetState();

            object item = args[0];

            if (item is SyvaDex.UFT_Stores.BluBookItem bookItem)
            {
                if (bookItem != null)
                {
                    this.viewModel.LoadBluItem(bookItem);
                }
            }
            else if (item is SyvaDex.UFT_Stores.LineBookItem lineBookItem)
            {
                if (lineBookItem != null)
                {
                    this.viewModel.LoadLineItem(lineBookItem);
                }
            }


        }
        private void OnSettingsClick(object sender, RoutedEventArgs e)
        {


        }
    }
}
