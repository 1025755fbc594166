/*
 * Hosts the trigger order book as a dock window bound to the single view model kept in
 * NorenStores. Each time the window is invoked it clears and shows the book, loads GTT orders for
 * client users, and starts the view model's timer. Closing the window stops that timer.
 */
using System.Windows.Controls;

using MilaBex;
using SyreVex;
using NorenStores = SyvaDex.NorenStores;

#nullable enable
namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TriggerOrdBookWin.xaml
    /// </summary>
    public sealed partial class TriggerOrdBookWin : UFT_DockWindow
    {
        public static string RoleKey => RoleKeys.TriggerOrderBook;

        private TriggerOrderBookViewModel triggerOrderBookViewModel;

        public TriggerOrdBookWin()
        {
            InitializeComponent();
            // SetWindow is called before the field and DataContext are assigned, so the shared
            // view model is linked to this window first.
            NorenStores.triggerOrderBookViewModel.SetWindow(this);
            triggerOrderBookViewModel = NorenStores.triggerOrderBookViewModel;
            clientSearchBox.SetOkName(NorenStores.clientsDb);
            DataContext = triggerOrderBookViewModel;
        }

        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            triggerOrderBookViewModel.ClearAlertBookList();

            triggerOrderBookViewModel.ShowOrdBookView();

            // Client users with at least one account fetch pending and closed GTT orders for their
            // first account only, each request keyed by its prefix plus that account.
            // IsVisiblePrev is turned off for them.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.CLIENT)
            {
                if (NorenStores.entityStore.GetAccounts().Count > 0)
                {
                    triggerOrderBookViewModel.IsVisiblePrev = false;

                    MilaBex.ReqBroker.GetAllGTTOrderForClient($"{GttKeys.ClientPending}{NorenStores.entityStore.GetAccounts()[0]}", NorenStores.triggerOrderBookViewModel.OnGttPendingOrders,
                        NorenStores.entityStore.GetAccounts()[0]);

                    MilaBex.ReqBroker.GetAllGTTClosedOrderForClient($"{GttKeys.ClientClosed}{NorenStores.entityStore.GetAccounts()[0]}", NorenStores.triggerOrderBookViewModel.OnGttClosedOrders,
                        NorenStores.entityStore.GetAccounts()[0]);
                }
            }


            triggerOrderBookViewModel.timer.Start();
        }

        public override void OnDockWindowClose()
        {
            base.OnDockWindowClose();

            // Pairs with the Start in OnInvokeDockWindow.
            triggerOrderBookViewModel.timer.Stop();
        }
    }
}
