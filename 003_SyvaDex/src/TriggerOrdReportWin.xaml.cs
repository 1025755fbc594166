/*
 * Hosts the trigger order report as a dock window. It creates the shared view model in NorenStores
 * on first use and hands it this window through init. Each time the window is invoked it clears
 * the view model, requests closed and pending GTT orders, and enables the refresh button.
 */
using MilaBex;
using SyreVex;
using NorenStores = SyvaDex.NorenStores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TriggerOrdReportWin.xaml
    /// </summary>
    public sealed partial class TriggerOrdReportWin : UFT_DockWindow
    {
        public static string RoleKey => RoleKeys.TriggerOrderReport;

        private TriggerOrderReportViewModel triggerOrderReportViewModel;

        public TriggerOrdReportWin()
        {
            InitializeComponent();
            // The view model is created only if absent, so later windows reuse the same report
            // view model and its data.
            if (NorenStores.triggerOrderReportViewModel == null) NorenStores.triggerOrderReportViewModel = new TriggerOrderReportViewModel();
            NorenStores.triggerOrderReportViewModel.init(this);
            triggerOrderReportViewModel = NorenStores.triggerOrderReportViewModel;
            DataContext = triggerOrderReportViewModel;
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            triggerOrderReportViewModel.ClearCMD();

            // Dealers query by their logged-in user with dealer keys, and every other privilege
            // queries by the logged-in broker with broker keys. Both paths pass "-" as the last
            // argument and route replies to the same two callbacks.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.DEALER)
            {
                ReqBroker.GetAllGTTClosedOrderForDealer(GttKeys.DealerClosed + NorenStores.userData.LoggedInUser, NorenStores.triggerOrderReportViewModel.OnGttClosedOrders, "-");
                ReqBroker.GetAllGTTPendingOrderForDealer(GttKeys.DealerPending + NorenStores.userData.LoggedInUser, NorenStores.triggerOrderReportViewModel.OnGttPendingOrders, "-");
            }
            else
            {
                ReqBroker.GetAllGTTOrderForBroker(GttKeys.BrokerPending + NorenStores.userData.get_LoggedInBroker(), NorenStores.triggerOrderReportViewModel.OnGttPendingOrders, "-");
                ReqBroker.GetAllGTTClosedOrderForBroker(GttKeys.BrokerClosed + NorenStores.userData.get_LoggedInBroker(), NorenStores.triggerOrderReportViewModel.OnGttClosedOrders, "-");
            }
            triggerOrderReportViewModel.EnableRefreshButton = true;
        }
    }
}
