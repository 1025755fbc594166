/*
 * Hosts the order report window with its own OtrReportViewModel. The report loads on show only
 * while the main list is empty, a row double-click starts a drill-down, and closing stops any
 * running query chain.
 */
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;
using static SyvaDex.UFTConstants;
using DevExpress.Xpf.Grid;
using SyreVex;
using MilaBex;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
	public partial class OtrReportWin : WindowBase
	{
		public static string RoleKey { get { return "OrderReport window"; } }
		public OtrReportViewModel OtrReportVm;
		public OtrReportWin()
		{
			InitializeComponent();

			OtrReportVm = new OtrReportViewModel();
			DataContext = OtrReportVm;
			OtrReportVm.SetOtrReportWin(this);
		}


		public override void OnShowWindow(object[] args)
		{
			base.OnShowWindow(args);
			// A list that already has rows is kept as it is when the window is shown again.
			if (OtrReportVm.OtrReportList.Count == 0)
				OtrReportVm.GetOtrReportData();
		}
		public override void WindowClosing()
		{
			OtrReportVm.CheckDict();
			base.WindowClosing();
		}

		private void tableViewMkt_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
		{
			OtrReportVm.GetDrillDownData();
		}
	}
}
