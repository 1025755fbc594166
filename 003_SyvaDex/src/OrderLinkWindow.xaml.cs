/*
 * Hosts a window that shares one OrderLinkViewModel held in NorenStores, creating it on the first
 * construction and reusing it afterwards. Choosing an entity passes its text to the view model to
 * link a basket and then show error orders only. Each showing of the window resets the selected
 * entity.
 */
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for OrderLinkWindow.xaml
    /// </summary>
    public partial class OrderLinkWindow : WindowBase
    {
        public static string RoleKey { get { return "Order Link window"; } }
        public OrderLinkWindow()
        {
            InitializeComponent();

            // The view model outlives any one window, and SetOrderWin points it at whichever
            // window was constructed last.
            if(NorenStores.orderLinkViewModel == null)
            {
                NorenStores.orderLinkViewModel = new OrderLinkViewModel();
            }
            NorenStores.orderLinkViewModel.SetOrderWin(this);
            DataContext = NorenStores.orderLinkViewModel;
        }

        private void cmbEntity_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (cmbEntity.SelectedItem == null) return;

            string selectedEntity = cmbEntity.SelectedItem.ToString();
            NorenStores.orderLinkViewModel.addLinkedBasket(selectedEntity);
            NorenStores.orderLinkViewModel.show_error_ordersonly();
        }
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            NorenStores.orderLinkViewModel.ResetSelectedEntity();
        }
    }
}
