/*
 * Hosts a dockable window for algo positions, opened only by users with one of two admin
 * privileges. The constructor creates the view model, makes it the data context and gives it a
 * reference back to the window and its status bar. Positions load when the main window finishes
 * loading, if this window is visible and docked or floating, and again on each invocation while
 * the app is ready.
 */
using System.Windows;
using System.Windows.Controls;

using DevExpress.Xpf.Grid;
using SyreVex;
using MilaBex;
using System.Windows.Threading;
using FontAwesome.Sharp;
using DevExpress.Xpf.Core;
using System.Diagnostics.Eventing.Reader;
using DevExpress.Data;
using System.Security.Cryptography;
using Microsoft.Win32;

using static MilaBex.NorenConstants;
using System.Net.Http.Headers;
using System.Windows.Forms;
using System.ComponentModel.Design.Serialization;
using System.Windows.Interop;

using DevExpress.Mvvm;
using DevExpress.Xpf.Core.ConditionalFormatting;

namespace SyvaDex
{
	/// <summary>
	/// Interaction logic for AlgoPositionsWin.xaml
	/// </summary>
	public sealed partial class AlgoPositionsWin : UFT_DockWindow
	{
		public static string RoleKey { get { return "AlgoPositions"; } }
        public AlgoPositionsVM? viewModel;
        public AlgoPositionsWin()
		{
			this.InitializeComponent();

            // The view model is created before it becomes the DataContext so bindings resolve
            // against a non-null object.
            viewModel = new AlgoPositionsVM();
            this.DataContext = viewModel;
			
			viewModel.SetAlgoPositionsWin(this);
			// Configuration for embedded StatsBar
			stsBar.SetHostComponent(this); 
		}
		
        public override bool BeforeInvokeDockWindow(object[] h)
        {
            // Any privilege other than ADMIN_MGMNT_ADMIN or ADMIN_MGMNT_CLIENT gets an information
            // message box and false, and the base check is never reached.
            if (
                NorenStores.userData.UserPrivilege != MilaBex.NorenConstants.UserPrev.ADMIN_MGMNT_ADMIN
                && NorenStores.userData.UserPrivilege != MilaBex.NorenConstants.UserPrev.ADMIN_MGMNT_CLIENT
                )
            {
                UFT_Helper.ShowMessageBox(null, "可用于自动账户的管理和执行", "版权所有 麦克星投资软件 www.nor-johnson.com", NorenConstants.IconType.Information);
                return false;
            }

            return base.BeforeInvokeDockWindow(h);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Runs after the base close logic, so the view model clears its status bar last.
            this.viewModel.NullificationStatusBar();
        }

        public override void OnMainWinLoadedComplete()
        {
            base.OnMainWinLoadedComplete();
            if (this.Visibility == Visibility.Visible)
            {
                // Visible windows in any other dock state skip the initial load.
                if (this.DockItemState == DevExpress.Xpf.Docking.DockItemState.Docked ||
                    this.DockItemState == DevExpress.Xpf.Docking.DockItemState.Floating)
                {
                    viewModel.GetPositions();
                }
            }
        }

        public override void OnInvokeDockWindow(object[] h)
        {
            base.OnInvokeDockWindow(h);

            // This call runs only while the terminal is online, but IsVisibleSatus below is reassigned on
            // every invocation.
            if (NorenStores.AppStatus == AppStatus.Ready)
            {
                viewModel.GetPositions();
            }

            // The DATA_CLIENT setting falls back to false when no value is stored.
            viewModel.IsVisibleSatus = NorenStores.settingsStore.GetValue(UFTConstants.DATA_CLIENT, false);
        }
    }
}
