/*
 * Hosts a dockable grid of master positions backed by a MasterPosViewModel that the constructor
 * creates, binds as DataContext and also publishes in NorenStores for other code to reach. Opening
 * the window first passes a role check, then turns on LTP subscription, refreshes positions and
 * subscribes to live dealer net position updates; closing removes the master position subscription
 * and turns LTP off again. Grid events (context menu, double click, F6, focus) read the view
 * model's current selection before acting, and the filter helpers drive the auto filter on the net
 * position column.
 */
using DevExpress.Xpf.Core;
using System.Windows.Controls;
using SyreVex;
using DevExpress.Data.Filtering;
using System.Windows.Input;
using SyvaDex.UFT_Stores;
using System.Windows;
using System;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MasterPositions.xaml
    /// </summary>
    public partial class MasterPositionsWin : UFT_DockWindow
    {

        MasterPosViewModel ObjViewModelLocal;

        public MasterPositionsWin()
        {
            InitializeComponent();
            ObjViewModelLocal = new MasterPosViewModel();
            NorenStores.masterPosViewModel = ObjViewModelLocal;
            DataContext = ObjViewModelLocal;
            
            ObjViewModelLocal.InitializeParentWin(this);

            // When this callback fires, positions are refreshed with false rather than the true
            // used when the window opens.
            ObjViewModelLocal.SubscribeAllClosed(new Action(() =>
            {
                ObjViewModelLocal.RefreshPosition(false); 
            }), "MasterPositionsWin.ConncetRMSEventMasterPosWindow");

            StatusBar.SetHostComponent(this);
        }

        void dg_CopyingToClipboard(object sender, DevExpress.Xpf.Grid.CopyingToClipboardEventArgs e)
        {
            ObjViewModelLocal.copyScrips();
        }
        private void DataGrid_ContextMenuOpening(object sender, ContextMenuEventArgs e)
        {
            // Both square-off fields are cleared on every opening so a previous row's choice never
            // carries into this menu.
            ObjViewModelLocal.IsInteropSelected = false;
            ObjViewModelLocal.sqrOffPosItem = null;
           

            if (ObjViewModelLocal.cmdClickSquareOff.CanExecute(null))
            {
                // A square-off item is set only when the command can run and at most one row is
                // selected; with several rows selected the fields stay cleared.
                if (ObjViewModelLocal.SelectedPositionItems.Count <= 1)
                {
                    if (ObjViewModelLocal.SelectedPositionItem != null)
                    {
                        ObjViewModelLocal.sqrOffPosItem = ObjViewModelLocal.SelectedPositionItem;
                        // This is true only when the selected row has a non-blank UniqueKey.
                        ObjViewModelLocal.IsInteropSelected = !string.IsNullOrWhiteSpace(ObjViewModelLocal.SelectedPositionItem.UniqueKey);
                    }
                    
                }
                

            }
        }

        public static string RoleKey
        {
            get
            {
                return SyreVex.UFT_DockWindow.Constants.MasterPositionsLbl;  
            }
        }

        public override bool BeforeInvokeDockWindow(object[] ActParams)
        {
             // Returning false here stops the window from opening once the information message has
             // been shown.
             if (!UFT_Helper.IsRoleEnabled(RoleKey))
             {
                UFT_Helper.ShowMessageBox(null, MasterPosTexts.strMasterKeyMsg, LocalizeConstants.lblInformation, MilaBex.NorenConstants.IconType.Information);
                 return false;
             }


            return base.BeforeInvokeDockWindow(ActParams);
        }

        public override void OnInvokeDockWindow(object[] ActParams)
        {
            base.OnInvokeDockWindow(ActParams);
            ObjViewModelLocal.SetLtpSubscription(true);
            ObjViewModelLocal.RefreshPosition(true);
            // Live dealer net position updates arrive through StaticDataUpdate, one position each.
            MilaBex.OrderBroker.AddDlrNetPosSubscriptionForInvestor(new SyreVex.NorenApiSubscription<OmsProtos.GetPositions>(ObjViewModelLocal.StaticDataUpdate), string.Empty, true);
            // Reads the stored timer setting, falling back to 0 when none is saved.
            ObjViewModelLocal.QSNetPosTimer = NorenStores.settingsStore.GetValue(UFTConstants.settingMasterLblQSOppOneTag, 0);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Undoes the subscriptions made in OnInvokeDockWindow.
            MilaBex.OrderBroker.RemoveMasterPosSub();
            ObjViewModelLocal.SetLtpSubscription(false);
        }


        private void DataGrid_BindingGroupGotFocus(object sender, RoutedEventArgs e)
        {
            // Selects the first position when the grid gains focus while it has rows but no
            // selection.
            if (ObjViewModelLocal.PositionsList.Count > 0 && ObjViewModelLocal.SelectedPositionItem == null)
            {
                if (PositionsTableView.FocusedRowHandle == -2147483645)
                    return;

                ObjViewModelLocal.SelectFirstPosition();
            }
        }


        private void PositionsTableView_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            if (ObjViewModelLocal.SelectedPositionItem == null)
                return;

            // The positions view opens only if the row's exchange segment is enabled and basket
            // validation passes; otherwise the double click does nothing.
            if(NorenStores.userData.IsExchSegEnabled(ObjViewModelLocal.SelectedPositionItem.ExchSeg))
            {
                if (!PositionsViewModel.ValidateBasketRequest(true))
                    return;


                UFT_Invoker.InvokeWindow_PositionsView(ObjViewModelLocal.SelectedPositionItem, false, true, false);
            }
        }

        private void DataGrid_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.F6 && e.KeyboardDevice.Modifiers == ModifierKeys.None)
            {
                PositionsItem selectItem = ObjViewModelLocal.SelectedPositionItem;
                // With no selection, the first row still counts as a target, so F6 works on any
                // non-empty grid; on an empty grid the key is left unhandled.
                if (selectItem == null && ObjViewModelLocal.PositionsList.Count > 0)
                {
                    selectItem = ObjViewModelLocal.PositionsList[0];
                }

                if (selectItem == null)
                    return;

                // Marking the key handled keeps the grid from processing F6 any further.
                e.Handled = true;
                ObjViewModelLocal.ContextSquareOff(null);
            }
        }

        internal void ResetFilters()
        {
            // Passing an empty filter clears the net position column's filter, and clearing
            // FilterString removes any other grid filter.
            FilterClearRcvdOrder(LocalizeConstants.lblNetPosCol, string.Empty, false);
            PositionsDataGridCtrl.FilterString = string.Empty;
        }

        internal void FilterClearRcvdOrder(string ClmnHeader)
        {
          // The argument becomes the filter value on the net position column, not a column name,
          // matched with Equals. For example, "X" shows only rows whose net position equals "X",
          // while an empty argument falls back to BeginsWith.
          FilterClearRcvdOrder(LocalizeConstants.lblNetPosCol, ClmnHeader, true);
        }

        private void FilterClearRcvdOrder(string ClmnHeader, string strFilter, bool blnIncludeColumn)
        {
            // Include-column picks Equals and otherwise BeginsWith, but an empty filter always
            // uses BeginsWith, so ResetFilters ends with BeginsWith and an empty value.
            var ClauseType = blnIncludeColumn ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            if(string.IsNullOrEmpty(strFilter))
            {
                ClauseType = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            }
            PositionsDataGridCtrl.Columns[ClmnHeader].AutoFilterCriteria = ClauseType;
            PositionsDataGridCtrl.Columns[ClmnHeader].AutoFilterValue = strFilter;
        }
    }
}
