/*
 * Code-behind for an order-book document panel that builds its view model, shares it through
 * NorenStores, binds it and passes the panel to setup. Grid events route double-clicks to limit
 * updates or order history, Shift+Tab to the open order book, and status-message sorting to date
 * comparison.
 */
using SyreVex;

namespace SyvaDex;

/// <summary>
/// Interaction logic for CompOrdBook.xaml
/// </summary>
public sealed partial class CompOrdBook : UFT_DocumentPanel {
	public CompOrdBookViewModel viewModel;
	public CompOrdBook() {
		InitializeComponent();

		// instantiate the viewmodel
		this.viewModel = new();
		// Publishes this view model in NorenStores.compOrdBookViewModel before it becomes the DataContext.
		NorenStores.compOrdBookViewModel = this.viewModel;
		this.DataContext = this.viewModel;

		viewModel.setup(this);
	}

	// Row selection into update limit commands
	private void orderListCtrl_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e) {
		LvlInfoFormat? rowData = viewModel.GetRMSLvl(false);
		// A missing row or a disabled update command makes the double-click open order history
		// instead.
		if (rowData == null || (!viewModel.cmdUpdateLimits.CanExecute(null))) {
			viewModel.cmdOrderHistory.Execute(null);
			return;
		}
		// Update the limits
		viewModel.cmdUpdateLimits.Execute(rowData);
	}

	private void DocumentPanel_KeyDown(object sender, System.Windows.Input.KeyEventArgs e) {
		if (e.Key == System.Windows.Input.Key.Tab && e.KeyboardDevice.Modifiers == System.Windows.Input.ModifierKeys.Shift) {
			NorenStores.orderBookViewModel.objOrderBook?.DockManager.DockController.Activate(NorenStores.orderBookViewModel.objOpenOrdBook, true);
			// The focus call is handed to a helper with a delay rather than made straight after
			// activation.
			UFT_Helper.RunOnStaThreadWhenReady.Invoke(200, () => NorenStores.orderBookViewModel.objOpenOrdBook.OrderView.Focus());
		}
	}


	// Custom sort routine
	private void OrderListCtrl_CustomColumnSort(object sender, DevExpress.Xpf.Grid.CustomColumnSortEventArgs e) {
		if (e.Column.FieldName == MilaBex.CN.FieldName_StatusMessage) {
			// Status-message text is compared as parsed date-times, not alphabetically, and
			// Handled stops the grid's default comparison.
			e.Result = System.Collections.Comparer.Default.Compare(
				MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value1?.ToString()),
				MilaBex.UFT_Convertor.ConvertStringToLongDateTime(e.Value2?.ToString()));
			e.Handled = true;
		}
	}
}
