using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Xpf.RichEdit;
using DevExpress.Xpf.Ribbon;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OrderHistoryWindow.xaml
    /// </summary>
    public sealed partial class OrderHistoryWindow : WindowBase
    {
        /// <summary>
        /// Binds the grid to the shared order book store, so SelectedItem in the XAML binding reads
        /// and writes NorenStores.orderHistoryViewModel.SelectedItem.
        /// </summary>
        public OrderHistoryWindow()
        {
            InitializeComponent();
            this.DataContext = NorenStores.orderHistoryViewModel;
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            // A double-click on a header or empty area leaves no selection; only a real row is
            // copied into OrdInfo.
            if (NorenStores.orderHistoryViewModel.SelectedItem == null)
                return;
            NorenStores.orderHistoryViewModel.OrdInfo = NorenStores.orderHistoryViewModel.SelectedItem;
        }
    }
}
