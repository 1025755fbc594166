/*
 * Code-behind for a docked SIP book grid. It takes its view model from EquitySipPluginStores,
 * creating it only on first construction, so later windows reuse the same state. It binds that
 * model and passes this window to it through SetTargetWin. Two grid handlers add shortcuts:
 * Ctrl+Left expands or collapses the focused row's detail, and a header click flips the selected
 * item's check state.
 */
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using DevExpress.Utils;
using DevExpress.Xpf.Grid;

namespace EquitySipPlugin
{
    public partial class EquitySipBook : UFT_DockWindow
    {
        private EquitySipBookViewModel ViewSipBook;
        public EquitySipBook()
        {
            this.InitializeComponent();

            if (EquitySipPluginStores._viewEqtSipBook == null)
                EquitySipPluginStores._viewEqtSipBook = new EquitySipBookViewModel();

            ViewSipBook = EquitySipPluginStores._viewEqtSipBook;

            this.DataContext = ViewSipBook;

            ViewSipBook.SetTargetWin(this);
        }


        public BitmapImage GetPluginIcon()
        {
            return (BitmapImage)TryFindResource("SIPIcon");
        }

        private void BasketGrid_expandKeydown(object sender, KeyEventArgs e)
        {
            var view = sender as DevExpress.Xpf.Grid.TableView;
            // A negative handle means no ordinary data row is focused, so nothing is toggled.
            if (!view.IsFocusedView || view.FocusedRowHandle < 0) return;

            if (e.Key == Key.Left && ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control))
            {
                // Inverts the current state, so each Ctrl+Left flips expansion; setting Handled
                // keeps the grid from also processing the Left key.
                bool isExpanded = !view.Grid.IsMasterRowExpanded(view.FocusedRowHandle);
                view.Grid.SetMasterRowExpanded(view.FocusedRowHandle, isExpanded);
                e.Handled = true;
            }
        }

        public override void OnInvokeDockWindow(object[] arrParams)
        {
            base.OnInvokeDockWindow(arrParams);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
        }

        private void SIpOrderBook_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var view = (TableView)(sender as UFT_DataGrid).View;
            TableViewHitInfo hi = view.CalcHitInfo(e.OriginalSource as DependencyObject);
            // Acts only on a click over the header of the column currently shown first.
            if (hi.HitTest == TableViewHitTest.ColumnHeaderPanel && hi.Column != null && hi.Column.ActualVisibleIndex == 0)
            {
                if (ViewSipBook.SelectedItem == null)
                    return;

                // True becomes false and any other value becomes true.
                ViewSipBook.SelectedItem.CheckState = ViewSipBook.SelectedItem.CheckState == true ? false : true;
            }
        }
    }
}
