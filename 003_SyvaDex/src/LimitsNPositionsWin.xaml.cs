/*
 * Shows limits and positions through a LimitsNPositionsVM and links that view model to the shared
 * registry in NorenStores.obavvaStore. OnInvokeDockWindow gives each caption-named instance its
 * own layout serialization IDs and stores the row split. It then runs OnMainWinLoadedCompletePart
 * when the app status is Login. OnMainWinLoadedComplete runs the same part, but only for visible
 * windows in the Document or Float state. That part registers the view model in VMList and starts
 * its refresh timer and the shared timers. OnDockWindowClose undoes this, and once VMList is empty
 * it stops the shared timers and subscriptions.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using NorenBluApi;
using SyreVex;
using FontAwesome.Sharp;
using System.Runtime.CompilerServices;
using System.Linq;
using System.Windows.Threading;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Serialization;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for LimitsNPositionsWin.xaml
    /// </summary>
    public sealed partial class LimitsNPositionsWin : UFT_DockWindow
    {
        bool mLoadDockComplete;
        string mTabCaption;
        LimitsNPositionsVM? pViewModel;

        public LimitsNPositionsWin()
        {
            InitializeComponent();

            // Starts as "False" (bool.ToString) and is replaced by the tab caption when a caption
            // argument arrives.
            ModeInfo = false.ToString();
            // The view model keeps a reference to this window; the later null checks on pViewModel
            // guard against it being unset.
            DataContext = pViewModel = new(this);
            UFT_StsBar.SetHostComponent(this);
        }

        public static string RoleKey { get => "UFT_LimitsNPositions"; }

        public override void OnInvokeDockWindow(object[] pArgs)  //for multi window
        {
            base.OnInvokeDockWindow(pArgs);

            // Expects at least one argument with a non-null first element. Any value other than
            // "Orderwindow" is cast to string and used as the tab caption.
            if (pArgs[0].ToString() != "Orderwindow")
            {
                string pTabCaption = (string)pArgs[0];
                WinCaption = pTabCaption;
                ModeInfo = pTabCaption;
                IsMultiInstance = true;
                // With caption "NSE" the IDs become "LimitsNPositionsWin_NSE",
                // "_LimitsNPositions_NSE", "_TotalLimitsNPositions_NSE" and "_RMS_NSE", so each
                // instance saves its grid layouts separately.
                DXSerializer.SetSerializationID(this, "LimitsNPositionsWin_" + pTabCaption);
                DXSerializer.SetSerializationID(dgLimits, "_LimitsNPositions_" + pTabCaption);
                DXSerializer.SetSerializationID(ugTotal, "_TotalLimitsNPositions_" + pTabCaption);
                DXSerializer.SetSerializationID(dgRmsMasterDetails, "_RMS_" + pTabCaption);
            }

            //For event binding certain event for this particular in
            InstanceName = "LimitsNPositions";

            //load layout
            if (!mLoadDockComplete)
            {
                // Set before storing so that the three-row split setting is written only on this
                // instance's first invoke. This call passes true, while DragCompleted passes
                // false.
                mLoadDockComplete = true;

                NorenStores.settingsStore.SetValue(UFTConstants.LIMITS_N_POSITIONS_SPLIT, new List<RowDefinition> { crdStackPanelRow1, crdStackPanelRow2, crdStackPanelRow3 }, true);
            }

            // When the user is not yet logged in, the start-up work waits for
            // OnMainWinLoadedComplete.
            if (NorenStores.AppStatus == NorenConstants.AppStatus.Login)
            {
                OnMainWinLoadedCompletePart();
            }
        }

        public override void OnMainWinLoadedComplete()
        {
            base.OnMainWinLoadedComplete();

            bool PIsVisible = Visibility == Visibility.Visible;

            if (PIsVisible)
            {
                // Panels that are docked, auto-hidden or invisible skip the start-up work here.
                if (DockItemState == DevExpress.Xpf.Docking.DockItemState.Document || DockItemState == DevExpress.Xpf.Docking.DockItemState.Float)
                {
                    OnMainWinLoadedCompletePart();
                }
            }
        }

        public void OnMainWinLoadedCompletePart()
        {
            if (pViewModel is null) return;
            // This method can be reached both from OnInvokeDockWindow and from
            // OnMainWinLoadedComplete, so the Contains check keeps the view model from being
            // registered twice.
            if (!NorenStores.obavvaStore.VMList.Contains(pViewModel))
            {
                NorenStores.obavvaStore.VMList.Add(pViewModel);
            }

            pViewModel.RefreshTimer.Start();
            // The surveillance timer is started only for dealer view models, and only if it is not
            // already running.
            if (pViewModel.IsDealer)
            {
                if (!NorenStores.obavvaStore.m_TimerSurvelliance.IsEnabled)
                {
                    NorenStores.obavvaStore.m_TimerSurvelliance.Start();
                }
            }
            if (!NorenStores.obavvaStore.UserRiskUpdates.IsEnabled)
            {
                NorenStores.obavvaStore.UserRiskUpdates.Start();
            }
            // A count of 1 means this view model is the only one registered. The full limits
            // refresh therefore runs for the first window only; later windows skip it.
            if (NorenStores.obavvaStore.VMList.Count <= 1)
            {
                //for 1st window only
                pViewModel.RefreshAllLimits(true);
            }

            // The default caption sends "true" to the trader limit-message heading and an empty
            // heading.
            if (Caption.ToString() == "Limits & Positions")
            {
                pViewModel.WindowHeading("CheckTrader LimitMsg", "true");
                pViewModel.WindowHeading("");
                return;
            }
            //whenever caption changes need to get latest caption
            string pCaption = Caption.ToString().Replace("L&P: ", "");
            pViewModel.WindowHeading("CheckTrader LimitMsg", pCaption);
            pViewModel.WindowHeading(pCaption);
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();

            if (pViewModel is null) return;
            pViewModel.RefreshTimer.Stop();
            // The RMS master connection is cancelled only for non-dealer view models; the
            // positions snapshot is cancelled for all.
            if (!pViewModel.IsDealer)
            {
                pViewModel.RMSMasterConnectCancel();
            }
            pViewModel.PositionsSnapshotCancel();
            //if removing Winodws remove the statement in VMlist too. it this is the last one then stop the overall timer to save memory.
            if (NorenStores.obavvaStore.VMList.Contains(pViewModel))
            {
                NorenStores.obavvaStore.VMList.Remove(pViewModel);
            }
            //Timer Handling
            if (NorenStores.obavvaStore.VMList.Count == 0)
            {
                NorenStores.obavvaStore.UserRiskUpdates.Stop();
                NorenStores.obavvaStore.m_TimerSurvelliance.Stop();
                NorenStores.obavvaStore.StopAllSubscription();
            }
        }

        private void DataGridDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            // A double click with no selected position does nothing.
            if (pViewModel.SelectedPosItem is null) { return; }
            // The order window opens only for positions whose exchange segment passes
            // IsExchSegEnabled; other rows ignore the double click.
            if (NorenStores.userData.IsExchSegEnabled(pViewModel.SelectedPosItem.ExchSeg))
            {
                UFT_Invoker.InvokeWindow_PositionsView(pViewModel.SelectedPosItem, false, false, false);
            }
        }

        private void DragCompleted(object sender, System.Windows.Controls.Primitives.DragCompletedEventArgs e)
        {
            // Saves the current heights of the three rows after each splitter drag.
            NorenStores.settingsStore.SetValue(UFTConstants.LIMITS_N_POSITIONS_SPLIT, new List<RowDefinition> { crdStackPanelRow1, crdStackPanelRow2, crdStackPanelRow3 }, false);
        }

        private void LimitsNPositionsWin_LastChildFill(object sender, EventArgs e)
        {
            // Turns off multi-row selection on dgLimits each time this event fires.
            dgLimits.SelectionMode = MultiSelectMode.None;
        }

        private void Grid_CurrentItemChanged(object sender, SelectedItemChangedEventArgs e)
        {
            // Moving to another row cancels any pending positions snapshot.
            pViewModel.PositionsSnapshotCancel();
        }
    }
}
