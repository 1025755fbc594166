/*
 * Read-only docked window for viewing RED limits, bound to the shared
 * NorenStores.redLimitsViewModel with update mode off. It can be invoked for a specific client id,
 * which is checked against the entity store, selected and requested directly. Otherwise,
 * activation reselects an entity and resends the request the same way as the update window.
 * Closing clears the shared model's limits, positions and margins.
 */
using System.Collections.Generic;
using System.Windows;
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
    public sealed partial class RedViewLimitWindow : UFT_DockWindow
    {
        private bool layoutRestored;

        /// <summary>
        /// Set in BeforeInvokeDockWindow and cleared after the base invoke, so any activation in
        /// between skips its own entity selection and resend.
        /// </summary>
        public bool invokedForEntity;

        public RedViewLimitWindow()
        {
            InitializeComponent();
            if (NorenStores.redLimitsViewModel == null) NorenStores.redLimitsViewModel = new RedViewLimitsViewModel();
            NorenStores.redLimitsViewModel.isUpdate = false;
            ModeInfo = false.ToString();
            DataContext = NorenStores.redLimitsViewModel;
            NorenStores.redLimitsViewModel.SetTUIReport(entityViewer);
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.CLIENT)
            {
                // Client users are limited to customer search in the entity viewer.
                entityViewer.OnlyCustSearch();
            }
        }

        public static string RoleKey
        {
            get => "RED_VIEW_LIMIT_ROLE";
        }

        public override bool BeforeInvokeDockWindow(object[] args)
        {
            // args[1] is treated as a client id; an id missing from the entity store shows an
            // error and returns false, so the invocation stops there.
            if (args != null && args.Length > 1)
            {
                if (!NorenStores.entityStore.ClientIdExist(args[1].ToString()))
                {
                    UFT_Helper.ShowMessageBox(null, "Insuffient Privilege..", "View-Limit", NorenConstants.IconType.Error);
                    return false;
                }
                // Clearing bRefreshAll lets the later resend and activation logic run for this
                // entity.
                NorenStores.redLimitsViewModel.bRefreshAll = false;
                invokedForEntity = true;
            }
            return base.BeforeInvokeDockWindow(args);
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);
            // The flag is reset only after the base invoke, which covers activation raised during
            // that call.
            invokedForEntity = false;
            if (args != null && args.Length > 1)
            {
                // The given entity is selected and its request resent immediately, instead of
                // waiting for activation.
                string id = args[1].ToString();
                entityViewer.SelectEntity(id);
                NorenStores.redLimitsViewModel.Resend_AddReq();
            }
            else
            {
                entityViewer.SetFilterFocus(string.Empty);
            }
            if (!layoutRestored)
            {
                layoutRestored = true;
                NorenStores.settingsStore.SetValue(UFTConstants.abcn, new List<RowDefinition> { limitsRow, positionsRow, marginsRow }, true);
            }
        }

        protected override void OnIsActiveChangedCore()
        {
            base.OnIsActiveChangedCore();
            if (IsActive)
            {
                // An entity-specific invocation handles its own selection and request, so
                // activation does nothing while it is in progress.
                if (invokedForEntity) return;
                if (NorenStores.redLimitsViewModel == null) return;
                if (NorenStores.redLimitsViewModel.bRefreshAll) return;
                string text = string.Empty;
                NorenConstants.EntityType type = NorenConstants.EntityType.ComapnyRedLimits;
                entityViewer.SelectedEntity(ref type, ref text);
                // With no entity selected, the first one is chosen so Resend_AddReq always has a
                // target.
                if (string.IsNullOrEmpty(text))
                    entityViewer.SelectFirstEntity();
                NorenStores.redLimitsViewModel.Resend_AddReq();
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            NorenStores.redLimitsViewModel.ClearLimits();
            NorenStores.redLimitsViewModel.ClearPositions();
            NorenStores.redLimitsViewModel.ClearUnderlyingSPANMargin();
        }

        private void OnPositionsGridRowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (NorenStores.redLimitsViewModel.SelectedPositionItem == null) return;
            if (NorenStores.userData.IsExchClassificationDer(NorenStores.redLimitsViewModel.SelectedPositionItem.ExchSeg))
            {
                UFT_Invoker.InvokeWindow_PositionsView(NorenStores.redLimitsViewModel.SelectedPositionItem, false, false, false);
            }
        }

        private void OnSplitterDragCompleted(object sender, DragCompletedEventArgs e)
        {
            // Uses the same key and rows as the one-time call in OnInvokeDockWindow, but with the
            // false flag.
            NorenStores.settingsStore.SetValue(UFTConstants.abcn, new System.Collections.Generic.List<RowDefinition> { limitsRow, positionsRow, marginsRow }, false);
        }
    }
}
