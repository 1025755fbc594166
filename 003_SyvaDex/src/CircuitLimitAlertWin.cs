using System.Windows.Controls;
using System.Windows.Data;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// The circuit limit alert window: the positions in scrips near their circuit limits and the
    /// pending orders on them, from the shared CircuitLimitAlertViewModel. The view model reads
    /// the selected orders through OrderTableView.
    /// </summary>
    public sealed class CircuitLimitAlertWin : WindowBase
    {
        public readonly UFT_DataGrid PositionsGrid;
        public readonly UFT_DataGrid OrdersGrid;
        public readonly UFT_DgTableView OrderTableView;

        public CircuitLimitAlertWin()
        {
            DataContext = NorenStores.circuitLimitAlertViewModel;
            NorenStores.circuitLimitAlertViewModel?.InitAlertWin(this);

            PositionsGrid = new UFT_DataGrid { AutoGenerateColumns = AutoGenerateColumnsMode.AddNew, View = new UFT_DgTableView() };
            PositionsGrid.SetBinding(DataControlBase.ItemsSourceProperty, new Binding(nameof(CircuitLimitAlertViewModel.PositionsList)));
            OrderTableView = new UFT_DgTableView();
            OrdersGrid = new UFT_DataGrid { AutoGenerateColumns = AutoGenerateColumnsMode.AddNew, View = OrderTableView };
            OrdersGrid.SetBinding(DataControlBase.ItemsSourceProperty, new Binding(nameof(CircuitLimitAlertViewModel.OrderList)));

            Grid layout = new Grid();
            layout.RowDefinitions.Add(new RowDefinition());
            layout.RowDefinitions.Add(new RowDefinition());
            Grid.SetRow(OrdersGrid, 1);
            layout.Children.Add(PositionsGrid);
            layout.Children.Add(OrdersGrid);
            Content = layout;
        }
    }
}
