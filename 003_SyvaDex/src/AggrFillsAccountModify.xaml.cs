using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using DevExpress.Xpf.Core;
using NorenBluApi;
using System.Windows.Input;
using DevExpress.Xpf.Grid;

namespace SyvaDex;

/// <summary>
/// Modify the list provided on show window
/// Index 1 - bool - if IsTradeBust 
/// </summary>
public sealed partial class AggrFillsAccountModify : WindowBase
{
    /// <summary>
    /// This view model is shared through NorenStores.aggrFillsAccModifyViewModel. It is created once and then reused by
    /// every later window, so the list, account, title and mode persist between windows.
    /// </summary>
    private AggrFillsAccModifyViewModel m_Vm;
    public AggrFillsAccountModify()
    {
        InitializeComponent();

        if (NorenStores.aggrFillsAccModifyViewModel == null) 
        {
            NorenStores.aggrFillsAccModifyViewModel = new AggrFillsAccModifyViewModel();
        }

        m_Vm = NorenStores.aggrFillsAccModifyViewModel;
        DataContext = m_Vm;
        m_Client_SearchBox.SetOkName(NorenStores.clientsDb);

        // Repoints the shared view model at this window. Dialogs and search box checks then go to
        // the newest window.
        m_Vm.SetOwnerWindow(this);
    }

    /// <summary>
    /// An empty or null args returns before the mode is set, so the previous mode stays. With two
    /// or more entries, args[1] must be a bool or the cast throws. With exactly one entry, the
    /// window opens in modify mode.
    /// </summary>
    public override void OnShowWindow(object[] args)
    {
        base.OnShowWindow(args);
        if (args == null || (args != null && args.Length == 0)) 
        { 
            return; 
        }

        if (args != null && args.Length > 1 && (bool)args[1])
        {
            m_Vm.IsTradeBust = (bool)args[1];
            m_Vm.TitleName = "TradeBust Aggregated Fills";
            m_Vm.ButtonContent = "TradeBust";
        }
        else 
        {
            m_Vm.IsTradeBust = false;
            m_Vm.TitleName = "Modify Aggregated Fills";
            m_Vm.ButtonContent = "Modify";
        }

        m_Client_SearchBox.ShowClientList();
    }

    private void OnPreviewMouseDownGrd_MarketWatch(object sender, MouseButtonEventArgs e)
    {
        TableViewHitInfo hitInfo = ((sender as UFT_DataGrid).View as TableView).CalcHitInfo(e.OriginalSource as DependencyObject);

        if (hitInfo.HitTest == TableViewHitTest.RowCell && hitInfo.Column.ActualVisibleIndex == 0)
        {
            m_Vm.SelectedItem = (sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) as AggFillsInfoItem;
            if (m_Vm.SelectedItem != null)
            {
                m_Vm.SelectedItem.CheckState = !m_Vm.SelectedItem.CheckState;
            }
        }
    }
}
