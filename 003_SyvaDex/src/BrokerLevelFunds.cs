/*
 * Opens a funds window that shares one BrokerLevelViewModel stored in NorenStores, creating it on
 * first use and initialising it again each time the window is shown.
 */
using System;

namespace SyvaDex
{
    public sealed partial class BrokerLevelFunds : SyreVex.WindowBase, System.Windows.Markup.IComponentConnector
    {
        public SyvaDex.BrokerLevelViewModel viewModel;

        public BrokerLevelFunds()
        {
            this.InitializeComponent();
            // Every instance of this window reuses the same stored view model.
            if (NorenStores.brokerLevelViewModel == null)
                NorenStores.brokerLevelViewModel = new BrokerLevelViewModel();
            viewModel = NorenStores.brokerLevelViewModel;
            viewModel.Init(this);
            this.DataContext = NorenStores.brokerLevelViewModel;
        }

        public static string RoleKey
        {
            get
            {
                return "Funds";
            }
        }

        public override void OnShowWindow(Object[] pParams)
        {
            // Init runs before the base show logic.
            NorenStores.brokerLevelViewModel.Init();
            base.OnShowWindow(pParams);

        }
    }
}
