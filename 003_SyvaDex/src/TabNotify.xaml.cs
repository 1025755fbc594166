/*
 * Code-behind for the notification settings tab: it creates the view model, makes it the data
 * context, and turns grid header clicks into flag toggles on the selected row.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex;

/// <summary>
/// Interaction logic for TabNotify.xaml
/// </summary>
public sealed partial class TabNotify : TabItem
{
	public TabNotifyVModel ViewModel;

	public TabNotify()
	{
		InitializeComponent();
		this.ViewModel = new TabNotifyVModel(this);
		base.DataContext = this.ViewModel;
	}

	/// <summary>
	/// Only column-header hits count: the header at visible index 1 flips Sound and the header at
	/// index 2 flips Toast on SelectedOrdTrdNotify. With no row selected, nothing changes.
	/// </summary>
	private void DataGrid_PreviewMouseDown(object sender, MouseButtonEventArgs e)
	{
		var hitInfo = ((TableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as DependencyObject);
		if (hitInfo.HitTest is TableViewHitTest.ColumnHeader)
		{
			if (hitInfo.Column.ActualVisibleIndex == 1)
			{
				if (ViewModel.SelectedOrdTrdNotify != null)
				{
					ViewModel.SelectedOrdTrdNotify.Sound = !ViewModel.SelectedOrdTrdNotify.Sound;
					return;
				}
			}
			else if (hitInfo.Column.ActualVisibleIndex == 2 && ViewModel.SelectedOrdTrdNotify != null)
			{
				ViewModel.SelectedOrdTrdNotify.Toast = !ViewModel.SelectedOrdTrdNotify.Toast;
			}
		}
	}
}
