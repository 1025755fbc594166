/*
 * Docked window for updating RED limits, bound to the view model shared through
 * NorenStores.redViewLimitsViewModel, which it creates if absent and puts in update mode.
 * Activation reselects an entity (the first one when none is selected) and resends the add request
 * unless a full refresh is flagged. A double-click on a limits row, or the update menu, opens the
 * set-limits window and then requests profiles and the entity's settable limits. Closing clears
 * the shared model's limits, positions and margins.
 */
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core;
using SyreVex;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class RedUpdateLimitsWindow : UFT_DockWindow
    {
        private bool layoutRestored;

        public RedUpdateLimitsWindow()
        {
            InitializeComponent();
            // The model lives in NorenStores, so a reopened window reuses the instance and its
            // state instead of starting fresh.
            if (NorenStores.redViewLimitsViewModel == null) NorenStores.redViewLimitsViewModel = new RedViewLimitsViewModel();
            NorenStores.redViewLimitsViewModel.isUpdate = true;
            ModeInfo = true.ToString();
            DataContext = NorenStores.redViewLimitsViewModel;
            NorenStores.redViewLimitsViewModel.SetTUIReport(entityViewer);
            // Only UF and RD privileges keep the update menu; every other privilege sees it
            // collapsed, though the row double-click stays available.
            if (NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.UF && NorenStores.userData.UserPrivilege != NorenConstants.UserPrev.RD)
            {
                updateMenuItem.Visibility = System.Windows.Visibility.Collapsed;
            }
        }

        public static string RoleKey
        {
            get => "RED_UPDATE_LIMIT_ROLE";
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            entityViewer.SetFilterFocus(string.Empty);
            // The layout call with the true flag runs once per window instance; the splitter
            // handler repeats it with false.
            if (!layoutRestored)
            {
                layoutRestored = true;
                NorenStores.settingsStore.SetValue(UFTConstants.abco, new List<RowDefinition> { limitsRow, positionsRow, marginsRow }, true);
            }
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            if (IsActive)
            {
                if (NorenStores.redViewLimitsViewModel == null) return;
                // While bRefreshAll is set, activation skips entity selection and the resend
                // entirely.
                if (NorenStores.redViewLimitsViewModel.bRefreshAll) return;
                string text = string.Empty;
                NorenConstants.EntityType type = NorenConstants.EntityType.ComapnyRedLimits;
                entityViewer.SelectedEntity(ref type, ref text);
                // An empty id after SelectedEntity means nothing is selected, so the first entity
                // is chosen before Resend_AddReq runs.
                if (string.IsNullOrEmpty(text))
                    entityViewer.SelectFirstEntity();
                NorenStores.redViewLimitsViewModel.Resend_AddReq();
            }
        }

        private void OnLimitsGridRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // Double-click is ignored unless the shared model is in update mode and a row is
            // selected.
            if (!NorenStores.redViewLimitsViewModel.isUpdate) return;
            if (NorenStores.redViewLimitsViewModel.SelectedItem == null) return;
            try
            {
                // The set-limits window opens and the profiles request goes out before the
                // EntityId check, so both happen even when no limits request follows.
                UFT_Invoker.InvokeWindow_RedSetLimits(NorenStores.redViewLimitsViewModel.SelectedItem, string.Empty);
                MilaBex.ReqBroker.SendGetREDProfiles(new OnResponse(NorenStores.NorenUFT_Handler.OnUpdateMsgReceived), -1);
                OmsProtos.Limits limits = NorenStores.redViewLimitsViewModel.SelectedItem.redParam.Limits;
                if (limits.EntityId == null) return;
                OmsProtos.RedGetParamInput redGetParamInput = new OmsProtos.RedGetParamInput();
                redGetParamInput.EntityId = limits.EntityId;
                // Segment takes precedence over ExchSeg: at most one of the two is sent, while
                // Product is added independently whenever it is set on the source limits.
                if (limits.ShouldSerializeSegment())
                    redGetParamInput.Segment = limits.Segment;
                else if (limits.ShouldSerializeExchSeg())
                    redGetParamInput.ExchSeg = limits.ExchSeg;
                if (limits.ShouldSerializeProduct())
                    redGetParamInput.Product = limits.Product;
                MilaBex.ReqBroker.ReqGetEntityLimitsToSet(new OnResponse(NorenStores.NorenUFT_Handler.OnGetRedParam), redGetParamInput, true, null);
            }
            catch { }
        }

        /// <summary>The limits grid's update menu runs the update its row double-click runs.</summary>
        private void OnUpdateMenuItemClick(object sender, System.Windows.RoutedEventArgs e)
        {
            // Passing null event args works because the double-click handler never reads them.
            OnLimitsGridRowDoubleClick(sender, null);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            // Clearing the shared model on close keeps stale rows from showing when the window is
            // opened again.
            NorenStores.redViewLimitsViewModel.ClearLimits();
            NorenStores.redViewLimitsViewModel.ClearPositions();
            NorenStores.redViewLimitsViewModel.ClearUnderlyingSPANMargin();
        }

        private void OnPositionsGridRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (NorenStores.redViewLimitsViewModel.SelectedPositionItem == null) return;
            // The positions view opens only for rows whose exchange segment
            // IsExchClassificationDer accepts; other rows do nothing.
            if (NorenStores.userData.IsExchClassificationDer(NorenStores.redViewLimitsViewModel.SelectedPositionItem.ExchSeg))
            {
                UFT_Invoker.InvokeWindow_PositionsView(NorenStores.redViewLimitsViewModel.SelectedPositionItem, false, false, false);
            }
        }

        private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {
            NorenStores.settingsStore.SetValue(UFTConstants.abco, new System.Collections.Generic.List<RowDefinition> { limitsRow, positionsRow, marginsRow }, false);
        }
    }
}
