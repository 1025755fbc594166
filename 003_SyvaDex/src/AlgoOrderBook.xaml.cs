/*
 * Code-behind for the dockable algo order book. It shares one view model kept in NorenStores, so
 * order data and the poll timer outlive each window instance. Changing the client selector reloads
 * orders through the view model. Invoking the window requests algo orders, either for all accounts
 * or for the selected client, and starts polling during SOD. Closing stops the timer, while
 * restoring the layout or changing activation starts it again.
 */
using System.Windows.Controls;
using System.Windows;
using SyreVex;
using SyvaDex.CustomControls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using System.Linq.Expressions;
using SyvaDex.UFT_Stores;
using QRCoder;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AlgoOrderBook.xaml
    /// </summary>
    public sealed partial class AlgoOrderBook : UFT_DockWindow
    {
        private AlgoOrderBookViewModel vM;
        public AlgoOrderBook()
        {
            InitializeComponent();
            // The shared view model is created lazily the first time any instance is built.
            if (NorenStores.algoOrderBookViewModel == null)
            {
                NorenStores.algoOrderBookViewModel = new AlgoOrderBookViewModel();
            }
            this.vM = NorenStores.algoOrderBookViewModel;
            this.DataContext = vM;
            vM.SetView(this);
            sbClient.SetOkName(NorenStores.clientsDb);
            sbClient.RegisterValueChangedAction(vM.RequestAlgoOrders);
        }

        public static string RoleKey => FldNames.ALGO + "OrderBook";

        public override void OnInvokeDockWindow(object[] parameters)
        {
            base.OnInvokeDockWindow(parameters);
            // Users with no privilege who still have accounts get IsVisiblePrev turned off.
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.NONE && NorenStores.entityStore.GetAccounts().Count > 0)
            {
                this.vM.IsVisiblePrev = false;
            }
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.NONE)
            {
                ReqBroker.GetAllAlgoQuickOrders(new OnResponse(vM.OnAlgoOrdersResponse), vM.LastRequestSentTime);
            }
            else
            {
               // Privileged users request orders only for the selected client, and no request is
               // sent when none is chosen.
               string client = sbClient.__getSelectedViewId();
                if(!(string.IsNullOrEmpty(client)))
                {
                    ReqBroker.GetAllAlgoQuickOrdersUser(new OnResponse(vM.OnAlgoOrdersResponse), vM.LastRequestSentTime, client);
                }
            }
            // Polling starts on invoke only in the SOD app status. The IsEnabled check avoids
            // restarting a running timer.
            if (NorenStores.AppStatus == NorenConstants.AppStatus.SOD && vM.pollTimer.IsEnabled == false)
            {
                vM.pollTimer.Start();
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            if (vM.pollTimer.IsEnabled)
            {
                vM.pollTimer.Stop();
            }
        }

        public override void OnLayoutRestored()
        {
            base.OnLayoutRestored();
            if (IsActive && vM.pollTimer.IsEnabled == false)
                vM.pollTimer.Start();
        }

        protected override void OnIsActiveChangedCore()
        {
            // The timer is started on any activation change, in either direction, without checking
            // app status.
            if (vM.pollTimer.IsEnabled == false)
                vM.pollTimer.Start();
            base.OnIsActiveChangedCore();
        }

        private void perfGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vM.OpenMultiOrderBook();
        }
	}
}
