/*
 * Opens a window bound to one view model held in a static field on MutualFundStores, then gives
 * that view model a reference to the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using SyreVex;

namespace MutualFundPlugin
{
    public partial class AddMandateIdWindow : WindowBase
    {
        private AddMandateIdViewModel viewMandate;

        public AddMandateIdWindow()
        {
            this.InitializeComponent();
            bool flag = MutualFundStores._viewMandateId == null;
            if (flag)
            {
                // Created only on the first open, so later windows reuse this instance and its
                // state.
                MutualFundStores._viewMandateId = new AddMandateIdViewModel();
            }
            this.viewMandate = MutualFundStores._viewMandateId;
            base.DataContext = this.viewMandate;
            this.viewMandate.SetTargetWin(this);
        }
    }
}
