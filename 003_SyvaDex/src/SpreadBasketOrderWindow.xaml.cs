/*
 * Code-behind for the spread basket order window. The constructor creates a
 * SpreadBasketOrderViewModel, makes it the DataContext, and wires the client and scrip search
 * boxes to its handlers, so most of the work happens in the view model. Showing the window resets
 * the basket through AddInit and, when an argument is passed, hands it to ModifyBasketItem.
 * Loading the window then asks the view model to check the spread order. Key and grid events turn
 * user gestures into view-model calls or check toggles on basket items.
 */
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;
using SyvaDex.UTF_Helper;
using static SyvaDex.UFT_Helper;

namespace SyvaDex
{
    public sealed partial class SpreadBasketOrderWindow : WindowBase
    {
        public static string RoleKey => "";
        readonly SpreadBasketOrderViewModel vmdl;
        public SpreadBasketOrderWindow()
		{
			InitializeComponent();
			// The resizer is built with this window and the main layout grid and is not stored
			// here.
			new WindowResizer(this, _mainLayoutGrid);

            // The same instance is kept in vmdl so the handlers below can call the view model
            // directly instead of going through DataContext.
            DataContext = vmdl = new SpreadBasketOrderViewModel();
            vmdl.AddWindow(this);

			ClientSearch.SetOkName(NorenStores.clientsDb);
			// Every change of the selected client is pushed to the view model's ModifyPcode.
			ClientSearch.RegisterValueChangedAction(vmdl.ModifyPcode);

            ScripSearch.SetOkName(NorenStores.scripsDb);
			// Picking a scrip calls SpreadScripChanged, and the scrip box then gets focus later
			// and searches from the keys typed into it.
			ScripSearch.Callback(vmdl.SpreadScripChanged);
            ScripSearch.FocusSearchLater();
			ScripSearch.SearchByPeekingKeys();
        }

        private void _transTypeKeyDown(object sender, KeyEventArgs e)
        {
            // F1 and F2 are shortcuts for "B" and "S". If TransTypes lacks the code, Find returns
            // null and SelectedTransType receives null.
            if (e.Key == Key.F1)
            {
                vmdl.SelectedTransType = vmdl.TransTypes.Find(p => p == "B");
            }

            if (e.Key == Key.F2)
            {
                vmdl.SelectedTransType = vmdl.TransTypes.Find(p => p == "S");
            }
        }

        private void BasketDatagrid_RowDoubleClicked(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            vmdl.EditBasketItem();
        }

        /// <summary>
        /// A click on a row in the first visible column flips the check state of the clicked
        /// basket item, without needing to hit the checkbox itself.
        /// </summary>
        private void BasketDatagrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            var dep = e.OriginalSource as DependencyObject;
            var gridView = (sender as UFT_DataGrid).View as UFT_DgTableView;
            var hitInfo = gridView.CalcHitInfo(dep);

            // Only a click on a data cell of the column at visible index 0 counts; headers, empty
            // space and other columns leave the check state alone.
            if (hitInfo.HitTest == DevExpress.Xpf.Grid.TableViewHitTest.RowCell
                && hitInfo.Column != null && hitInfo.Column.ActualVisibleIndex == 0)
            {
                var item = (sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) as BasketItemData;
                if (item != null)
                {
                    item.CheckState = !item.CheckState;
                }
            }
        }

        public override void OnShowWindow(params object[] args)
		{
            base.OnShowWindow(args);

            // AddInit(true) always runs first; the optional first argument is then passed as a
            // second call.
            vmdl.AddInit(true);

			if (args != null && args.Length != 0)
			{
				vmdl.ModifyBasketItem(args[0]);
			}

			// Clearing the selection after initialisation leaves no transaction type picked, so
			// the user must choose one each time the window is shown.
			TransType.SelectedIndex = -1;
        }

        private void WindowLoaded(object sender, RoutedEventArgs e)
        {
            vmdl?.CheckAndCorrectForSpreadOrder();
        }
    }
}
