using System.Windows;
using System.Windows.Controls;
using DevExpress.Mvvm.POCO;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Windows.Risk_Red.ViewModel;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for PosLimitMonitor.xaml
    /// </summary>
    public sealed partial class PosLimitMonitor : UFT_DockWindow
    {
        public PosLmtMonitorVM posLmtMonVM;

        public PosLimitMonitor()
        {
            InitializeComponent();
            // The view model is created before DataContext is set, and LoadController runs last so
            // it sees a fully bound window.
            posLmtMonVM = new PosLmtMonitorVM();
            this.DataContext = posLmtMonVM;
            posLmtMonVM.substituteRootWindow(this);
        }

        public static string RoleKey                                                    //#RoleKey#
        {
            get
            {
                return UFTConstants.xkxe; //#roleKeys#
            }
        }

        /// <summary>
        /// While the app is still initializing, monitoring is forced to mode 0; otherwise it starts.
        /// </summary>
        public override void OnInvokeDockWindow(object[] data)
        {
            base.OnInvokeDockWindow(data);
            
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Initializing)
            {
                posLmtMonVM.posMonitorMode = 0;
            }
            else
            {
                posLmtMonVM.posMonitorMode = PosLmtMonitorVM.DefaultRefreshSeconds;
            }
        }

        /// <summary>
        /// A window restored as auto-hidden or closed is not really on screen, so monitoring is
        /// switched to mode 0; one restored on screen starts it.
        /// </summary>
        public override void OnMainWinLoadedComplete()
        {
            base.OnMainWinLoadedComplete();
            if (this.Visibility == Visibility.Visible)
            {
                if (this.DockItemState == DevExpress.Xpf.Docking.DockItemState.AutoHidden ||
                    this.DockItemState == DevExpress.Xpf.Docking.DockItemState.Closed)
                {
                    posLmtMonVM.posMonitorMode = 0;
                }
                else
                {
                    posLmtMonVM.posMonitorMode = PosLmtMonitorVM.DefaultRefreshSeconds;
                }
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            if (posLmtMonVM == null)
            {
                return;
            }

            // The divisor is reset before stopping so a later reopen starts its timer count from
            // zero.
            posLmtMonVM.lastTimerDivisor = 0;
            posLmtMonVM.Timer_InvokeStop();//stop
        }
    }
}//namespace SyvaDex
