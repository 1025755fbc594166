/*
 * Hosts the risk-violation list. It creates its view model, binds to it, and registers itself as
 * the host. The clear button is shown only to ADMIN and AUDIT users. On show, the order number is
 * taken from a fill-book or order-book item if one is passed. Double-clicking a row requests that
 * order's history.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Windows;
using SyvaDex.UFT_Stores;
using Button = SyreVex.UFT_Button;
using DataGrid = SyreVex.UFT_DataGrid;


namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for RMSVoilationWin.xaml
    /// </summary>
    public sealed partial class RMSVoilationWin : WindowBase
    {
        public RMSVoilationViewModel viewModel;

        public RMSVoilationWin()
        {
            InitializeComponent();

            viewModel = new RMSVoilationViewModel();
            DataContext = viewModel;
            viewModel.SetHost(this);

            // This is the only place that makes the clear button visible, so other users keep the
            // visibility set in the markup.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.ADMIN ||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.AUDIT)
                cmdClear.Visibility = Visibility.Visible;
        }

        public static string RoleKey
        {
            get
            {
                return (UFT_Stores.BCB1wB.Get(208) + UFT_Stores.BCB1wB.Get(333) + UFT_Stores.BCB1wB.Get(204));
            }
        }

        public override void OnShowWindow(object[] args)
        {

            string strOrdNum = string.Empty;
            base.OnShowWindow(args);

            // If no argument, or an unrecognised one, is passed, the order number stays empty.
            // That loads every violation for ADMIN and AUDIT users and nothing for anyone else.
            if (args != null && args.Length > 0)
            {
                if (args[0] is FillBookItem fillbooktem)
                    strOrdNum = fillbooktem.OrderNumber;

                if (args[0] is OrderBookItem item)
                    strOrdNum = item.OrderNum;
            }


            viewModel.LoadViolations(strOrdNum);
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
            // Emptying the list on close means a later show starts from a blank grid until new
            // replies arrive.
            viewModel.RiskVoilList.Clear();
        }

        /// <summary>
        /// The history view model's list is cleared before the request so old entries do not mix
        /// with the new reply.
        /// </summary>
        private void tableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            if (viewModel.selectedItem == null)
                return;

            NorenStores.orderHistoryViewModel?.ClearHistory();
            ReqBroker.SendGetOrdHistory(NorenStores.orderHistoryViewModel.OnOrderHistory, viewModel.selectedItem.strOrdNum);
        }
    }
}
