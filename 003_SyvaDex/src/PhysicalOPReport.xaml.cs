/*
 * Hosts a dockable report window that binds to one view model kept in NorenStores, so every
 * instance of the window shares it. Once the app is Ready, opening the window starts that model's
 * report timer, reloads the report and subscribes to the feed. Closing stops the timer and
 * unsubscribes. A date editor change reloads the report, and facilitators are refused before the
 * window opens.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
	/// <summary>
	///   Interaction logic for PhysicalOPReport.xaml
	/// </summary>
	public sealed partial class PhysicalOPReport : UFT_DockWindow
	{
		public static string RoleKey
		{
			get { return "physopdelreport"; }
		}

		private ObligationReportVM _vm;
		/// <summary>
		/// The shared view model is created only if none exists yet, so a new window reuses the
		/// state already loaded. LoadReport receives the window itself here, unlike the boolean
		/// calls used elsewhere.
		/// </summary>
		public PhysicalOPReport()
		{
			this.InitializeComponent();
			if (NorenStores.obligationReportVM == null)
			{
				NorenStores.obligationReportVM = new ObligationReportVM();
			}

			DataContext = NorenStores.obligationReportVM;
			NorenStores.obligationReportVM.LoadReport(this);
		}

		public override bool BeforeInvokeDockWindow(object[] obj)
		{
			// Facilitators are blocked only while AppStatus is Ready; otherwise the base check
			// alone decides.
			if (
				NorenStores.userData.UserPrivilege == UserPrev.FACILITATOR
				&& NorenStores.AppStatus == AppStatus.Ready
				)
			{
				UFT_Helper.ShowMessageBox(null, "Order Placement", "This Window is not applicable for Facilitator", IconType.Warning);
				return false;
			}

			return base.BeforeInvokeDockWindow(obj);
		}

		public override void OnInvokeDockWindow(object[] obj)
		{
			base.OnInvokeDockWindow(obj);
			if (NorenStores.AppStatus == AppStatus.Ready)
			{
				NorenStores.obligationReportVM._timerReport.Start();
				NorenStores.obligationReportVM.LoadReport(true);
				NorenStores.obligationReportVM.SubscribeFeed();
			}
		}

		public override void OnMainWinLoadedComplete()
		{
			base.OnMainWinLoadedComplete();
			if (Visibility == Visibility.Visible
				&& (DockItemState == DevExpress.Xpf.Docking.DockItemState.AutoHidden ||
				DockItemState == DevExpress.Xpf.Docking.DockItemState.Closed))
			{
				if (NorenStores.obligationReportVM == null)
					return;
				NorenStores.obligationReportVM._timerReport.Start();
				NorenStores.obligationReportVM.LoadReport(true);
			}
		}

		public override void OnDockWindowClose()
		{
			base.OnDockWindowClose();
			NorenStores.obligationReportVM._timerReport.Stop();
			NorenStores.obligationReportVM.UnsubscribeFeed();
		}

		private void dtpFromDate_EditValueChanged(object sender, EditValueChangedEventArgs e)
		{
			if (NorenStores.AppStatus == AppStatus.Ready)
			{
				NorenStores.obligationReportVM.LoadReport(false);
			}
		}
	}
}
