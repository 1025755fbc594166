/*
 * Code-behind for the IOI book dock window. It reuses one view model kept in NorenStores, creating
 * it only when the first window opens, and makes it the DataContext for bindings. The select-all
 * toggle filters the basket grid to checked rows and clears that filter again, and the refresh
 * button forwards to the view model's toolbar command.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Serialization;
using SyvaDex.UFT_Stores;
using static NorenBluApi.BluOrdBroker;
using static NorenBluApi.BluReqBroker;

namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for ctrl_IOIBook.xaml
	/// </summary>
	public sealed partial class IOIBook : UFT_DockWindow,
		IComponentConnector
	{
		#region Private attributes

		private IOIBookViewModel _ioiBookViewModel;

		#endregion Private attributes

		#region Constructors

		public IOIBook()
		{
			InitializeComponent();

			// Creating the view model only once means the admin IOI request in its constructor is
			// sent on first open, not on every reopen.
			if (NorenStores.ioiBookViewModel == null)
			{
				NorenStores.ioiBookViewModel = new IOIBookViewModel();
			}
			_ioiBookViewModel = NorenStores.ioiBookViewModel;
			DataContext = _ioiBookViewModel;
		}

		#endregion Constructors

		#region Static members

		/// <summary>
		/// Fixed key identifying this window's role.
		/// </summary>
		public static string RoleKey
		{
			get { return @"CTRL_BLUIOIBOOK"; }
		}

		#endregion Static members

		#region Private methods

		private void tog_selectAll_Checked(object sender, RoutedEventArgs e)
		{
			if (grid_basket != null)
			{
				// Filtering the CheckState column shows only checked rows; the column is looked up
				// by property name, so renaming BluBookItem.CheckState breaks this.
				grid_basket.Columns[nameof(BluBookItem.CheckState)].AutoFilterValue = @"isChecked=True";
			}
		}

		private void tog_selectAll_Unchecked(object sender, RoutedEventArgs e)
		{
			if (grid_basket != null)
			{
				// An empty filter value removes the checked-only filter so all rows show again.
				grid_basket.Columns[nameof(BluBookItem.CheckState)].AutoFilterValue = string.Empty;
			}
		}

		private void tb_refreshData_Click(object sender, RoutedEventArgs e)
		{
			// cmdShowHideToolBar is not declared in IOIBookViewModel, so it comes from
			// BaseWinViewModel; the null-conditional skips the call if no view model is set.
			_ioiBookViewModel?.cmdShowHideToolBar.Execute(null);
		}

		#endregion Private methods
	}//Class Ends
}//NameSpace Ends
