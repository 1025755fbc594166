/*
 * Backs the manual-fill window. The constructor creates one shared view model in NorenStores the
 * first time and reuses it after that. It gives that view model the current window, binds the
 * window to it and points the scrip and client search boxes at their stores. Each time the window
 * is shown, the view model's defaults are reset. If the first argument is a blu or line book row,
 * the fields are then filled from that row.
 */
namespace SyvaDex
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Threading;
    using System.Runtime.CompilerServices;

    using SyreVex;

    using DevExpress.Utils.Extensions;
    using DevExpress.Utils.Filtering.Internal;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Editors;
    using DevExpress.Xpf.Grid;

    using MilaBex;
    using NorenBluApi;

    using SyvaDex.UFT_Stores;
    using static MilaBex.NorenConstants;
    using static SyvaDex.UFT_Helper;
    using OmsProtos;

    public sealed partial class BluManualFillWin : WindowBase
    {
        private BluManualFillViewModel? vm;

        public static string RoleKey => nameof(BluManualFillWin);

        public BluManualFillWin()
        {
            InitializeComponent();
            // The view model sits in NorenStores, so its state lasts across window instances. Each
            // new window registers itself through UpdateOrderEntryWin before binding.
            if (NorenStores.bluManualFillViewModel == null)
            {
                NorenStores.bluManualFillViewModel = new BluManualFillViewModel();
            }
            NorenStores.bluManualFillViewModel.UpdateOrderEntryWin(this);
            vm = NorenStores.bluManualFillViewModel;
            DataContext = vm;
            txtSearch.Focus();

            scripSearchBox.SetOkName(NorenStores.scripsDb);
            clientSearchBox.SetOkName(NorenStores.clientsDb);
        }

        /// <summary>
        /// Locks the exchange and segment choice (for an option or future taken from the book) or
        /// frees it again.
        /// </summary>
        public void DisableExchangeContainerWhenOptionsOrFutures(bool disable)
        {
            cmbExchange.IsEnabled = !disable;
            cmbSegment.IsEnabled = !disable;
        }

        private void TitleBar_OnMouseDown(object? sender, MouseButtonEventArgs e)
        {
            // DragMove throws when the left button is not down, for example on a middle-button
            // press. The empty catch absorbs that.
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

        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            // Defaults are reset before the arguments are checked, so a window opened with no row
            // starts from clean values.
            NorenStores.bluManualFillViewModel.SetDefaultValues();
            if (args == null || (args != null && args.Length == 0))
            {
                return;
            }

            // Only the first argument is read. Any other type leaves the defaults in place.
            object arg0 = args[0];
            if (arg0 is UFT_Stores.BluBookItem bluBookItem)
            {
                vm.SetValuesFromSelectedBluRow(bluBookItem);
            }
            else if (arg0 is UFT_Stores.LineBookItem lineBookItem)
            {
                vm.SetValuesFromSelectedLineRow(lineBookItem);
            }
            
        }
    }
}
