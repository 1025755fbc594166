/*
 * Hosts a dockable window bound to a new SLBMPosWindowViewModel, which also receives the window
 * through SetWindow. Opening is refused unless the role from KeyStore is enabled, and closing
 * empties the view model's position list.
 */
using DevExpress.Xpf.Docking.Base;
using DevExpress.Xpf.Grid;
using NewsApi;
using MilaBex;
using NorenBluApi;
using SyreVex;
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using SyvaDex;
using Encoding = System.Text.Encoding;

namespace SyvaDex
{ 
    public sealed partial class SLBMPosWindow : UFT_DockWindow
    {
        public static string RoleKey { get { return KeyStore.Get_OrdersPnl_RoleName(); } }
        public SLBMPosWindowViewModel viewModel;

        public SLBMPosWindow()
        {
            InitializeComponent();
            viewModel = new SLBMPosWindowViewModel();
            this.DataContext = viewModel;
            viewModel.SetWindow(this);
            ETypesViewer.OnlyCustSearch();
        }

        public override void OnInvokeDockWindow(object[] ParaList)
        {
            base.OnInvokeDockWindow(ParaList);
            ETypesViewer.SetFilterFocus(string.Empty);
        }

        public override bool BeforeInvokeDockWindow(object[] ParaList)
        {
            // When the role is disabled, a warning box is shown and false is returned, so
            // base.BeforeInvokeDockWindow is never reached.
            if (UFT_Helper.IsRoleEnabled(SLBMPosWindow.RoleKey) == false)
            {
                UFT_Helper.ShowMessageBox(null, UFT_StrCons.ADD_ROLE_ID_FIRST, StatusMessages.MSG_ADD_ROLE_TO_SUBSCRIBE_OHLCV(SLBMPosWindow.RoleKey), NorenConstants.IconType.Warning);
                return false;
            }
            return base.BeforeInvokeDockWindow(ParaList);
        }
        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Runs after the base close, so the list is emptied once the window has closed.
            viewModel.SLBMPosList.Clear();
        }

    }
}
