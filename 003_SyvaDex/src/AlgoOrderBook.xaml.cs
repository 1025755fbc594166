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
            if (NorenStores.algoOrderBookViewModel == null)
            {
                NorenStores.algoOrderBookViewModel = new AlgoOrderBookViewModel();
            }
            this.vM = NorenStores.algoOrderBookViewModel;
            this.DataContext = vM;
            vM.Init(this);
            sbClient.SetOkName(NorenStores.clientsDb);
            sbClient.RegisterValueChangedAction(vM.LoadClientData);
        }

        public static string RoleKey => FldNames.ALGO + "OrderBook";

        public override void OnInvokeDockWindow(object[] parameters)
        {
            base.OnInvokeDockWindow(parameters);
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.NONE && NorenStores.AppConfigManager.GetClientList().Count > 0)
            {
                this.vM.IsVisiblePrev = false;
            }
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.NONE)
            {
                ReqBroker.GetAllAlgoQuickOrders(new OnResponse(vM.OnAlgoOrderBook), vM.LastRequestSentTime);
            }
            else
            {
               string client = sbClient.__getSelectedViewId();
                if(!(string.IsNullOrEmpty(client)))
                {
                    ReqBroker.GetAllAlgoQuickOrdersUser(new OnResponse(vM.OnAlgoOrderBook), vM.LastRequestSentTime, client);
                }
            }
            if (NorenStores.AppStatus == NorenConstants.AppStatus.SOD && vM.timer.IsEnabled == false)
            {
                vM.timer.Start();
            }
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();
            if (vM.timer.IsEnabled)
            {
                vM.timer.Stop();
            }
        }

        public override void OnLayoutRestored()
        {
            base.OnLayoutRestored();
            if (IsActive && vM.timer.IsEnabled == false)
                vM.timer.Start();
        }

        protected override void OnIsActiveChangedCore()
        {
            if (vM.timer.IsEnabled == false)
                vM.timer.Start();
            base.OnIsActiveChangedCore();
        }

        private void perfGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            vM.OpenLowerChild();
        }
	}
}
