using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Data.Filtering;
using DevExpress.Mvvm;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex;
public sealed partial class CheckerWin : WindowBase
{
    CheckerWinViewModel ViewModel;
    /// <summary>
    /// Initializes a new instance of the <see cref="CheckerWin" /> class.
    /// </summary>
    public CheckerWin()
    {
        this.InitializeComponent();
        // All checker windows share one view model kept in NorenStores, so the rows and selection
        // survive the window being reopened.
        if (NorenStores.checkerWinViewModel == null)
            NorenStores.checkerWinViewModel = new CheckerWinViewModel();
        ViewModel = NorenStores.checkerWinViewModel;
        this.DataContext = ViewModel;
        ViewModel.USCW_logger(this);
    }

    private void ToggleSwitch_Checked(object sender, RoutedEventArgs e)
    {
        if (dg_Limits != null)
        {
            // When the switch is on, the grid shows only rows whose unrealized profit equals
            // "0.00".
            dg_Limits.Columns["UnrealizedProfitLoss"].AutoFilterCriteria = DevExpress.Data.Filtering.Helpers.ClauseType.Equals;
            dg_Limits.Columns["UnrealizedProfitLoss"].AutoFilterValue = "0.00";
        }
    }

    private void ToggleSwitch_Unchecked(object sender, RoutedEventArgs e)
    {
        if (dg_Limits != null)
        {
            // Like with an empty value removes the profit filter.
            dg_Limits.Columns["UnrealizedProfitLoss"].AutoFilterCriteria = DevExpress.Data.Filtering.Helpers.ClauseType.Like;
            dg_Limits.Columns["UnrealizedProfitLoss"].AutoFilterValue = string.Empty;
        }
    }

    private void dg_Limits_PreviewMouseDown(object sender, MouseButtonEventArgs e)
    {

        var hitInfo = ((UFT_DgTableView)(sender as UFT_DataGrid).View).CalcHitInfo(e.OriginalSource as DependencyObject);
        // A click on a cell of the first visible column toggles the check state of the clicked
        // row. Because this runs in PreviewMouseDown, the row is taken from the hit test rather
        // than from the selection, which has not changed yet.
        if (hitInfo.HitTest == TableViewHitTest.Cell && hitInfo.Column.ActualVisibleIndex == 0)
        {
            var clickedRow = (sender as UFT_DataGrid).GetRow(hitInfo.RowHandle) as UiLimits;
            if (clickedRow != null)
                clickedRow.CheckState = !clickedRow.CheckState;

        }


    }
}
