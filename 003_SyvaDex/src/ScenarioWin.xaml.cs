/*
 * Ties a dock window's lifecycle to a ScenarioVM view model, which also serves as its data
 * context. On invoke (when the app is Ready) or after the main window loads while visible and
 * docked or floating, StartScenario sets the store's scenario flag, starts the timers and turns
 * the position subscription on. Closing reverses this, then stops every store subscription. Invoke
 * arguments can also choose the selected limit, and double-clicking a position row opens a
 * positions view.
 */
using System;
using System.Linq;
using SyreVex;
using SyvaDex.UFT_Stores.Data.Model;

namespace SyvaDex;
/// <summary>
/// Scenario Plug-In.
/// </summary>
public sealed partial class ScenarioWin : UFT_DockWindow
{
    public ScenarioVM ViewModel;
    public static string RoleKey { get => "<role-key>"; }
    //------------------------------------------------------------------------------------------------
    public ScenarioWin()
    {
        InitializeComponent();
        ViewModel = new ScenarioVM();
        DataContext = ViewModel;
        // The window is passed to the view model only after DataContext is set, so the view model
        // is fully wired by then.
        ViewModel.SelctdEntity(this);
    }
    //--------------------------------------------------------------------------------------------

    public override void OnInvokeDockWindow(
        object[] h)
    {
        base.OnInvokeDockWindow(h);
        // Outside the Ready status, invoking neither clears the selected limit nor starts the
        // scenario. Only the argument handling below still runs.
        if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.Ready)
        {
            if (ViewModel != null)
            {
                ViewModel.SelectedLimit = null;
            }
            StartScenario();
        }

        if (h is not null)
        {
            if (h.Length != 0 && (ViewModel is not null))
            {
                // Only the first argument is read. A RiskViewItems there turns the position
                // subscription off, which undoes the true passed in StartScenario, and returns
                // before the fallback below.
                RiskViewItems selectedLimit = h[0]
                    as RiskViewItems;
                if (selectedLimit is not null)
                {
                    ViewModel.bExecutePostionsSubscribtion(false);
                    ViewModel.SelectedLimit = selectedLimit;
                    return;
                }
                // When the first argument is not a RiskViewItems, the last listed limit is
                // selected. With an empty list the selection stays as it was, which is null after
                // a Ready invoke.
                if (ViewModel.ViewLimitsList.Count > 0)
                {
                    ViewModel.SelectedLimit = ViewModel?.ViewLimitsList.Last();
                }

            }
        }
    }
    //--------------------------------------------------------------------------------------------

    public override void OnMainWinLoadedComplete()
    {
        base.OnMainWinLoadedComplete();
        if (Visibility == System.Windows.Visibility.Visible)
        {
            // Any other dock state leaves the scenario stopped until the window is invoked.
            if (DockItemState == DevExpress.Xpf.Docking.DockItemState.Floating
                || DockItemState == DevExpress.Xpf.Docking.DockItemState.Docked)
            {
                StartScenario();
            }
        }
    }
    //-------------------------------------------------------------------------------------------

    void StartScenario()
    {
        NorenStores.obavvaStore.m_ScenEnabled = true;
        // dlrTimer starts only while bDlrSubscribed is false, while pnlTimer always starts.
        if (!ViewModel.bDlrSubscribed)
        {
            ViewModel.dlrTimer.Start();
        }
        ViewModel.pnlTimer.Start();
        ViewModel.bExecutePostionsSubscribtion(true);
    }
    //-------------------------------------------------------------------------------------------

    public override void OnDockWindowClose()
    {
        base.OnDockWindowClose();
        if (ViewModel == null)
        {
            return;
        }
        // Both timers stop before the cache is disposed and the flag is cleared.
        ViewModel.dlrTimer.Stop();
        ViewModel.pnlTimer.Stop();
        ViewModel.DispPosDlrCache();
        NorenStores.obavvaStore.m_ScenEnabled = false;

        NorenStores.obavvaStore.StopAllSubscription();
    }
    //-------------------------------------------------------------------------------------------
    private void LimitsGrid_Initialized(
        object h,
        EventArgs l)
    {
        // Makes the limits grid single-selection only.
        LimitsGrid.SelectionMode
            = DevExpress.Xpf.Grid.MultiSelectMode.None;
    }
    //-------------------------------------------------------------------------------------------

    private void PositionsView_RowDoubleClick(
        object h,
        DevExpress.Xpf.Grid.RowDoubleClickEventArgs l)
    {
        if (ViewModel.SelectedPosItem == null)
        {
            return;
        }

        // Positions in a segment the user has not enabled are ignored silently.
        if (NorenStores.userData.IsExchSegEnabled(
            ViewModel.SelectedPosItem.Position.ExchSeg))
        {
            UFT_Invoker.InvokeWindow_PositionsView(
                ViewModel.SelectedPosItem.Position,
                false,
                false,
                false);
        }
    }
    //-------------------------------------------------------------------------------------------
}
