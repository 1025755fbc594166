/*
 * Hosts the twenty-level depth view. Each new window creates its view model, stores it in the
 * shared NorenStores.depth20ViewModel and binds to it. Showing the window with a MarketWatchItem
 * as the first argument subscribes that scrip, and closing it releases the subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;


namespace SyvaDex
{
    public sealed partial class _20DepthWindow : SyreVex.WindowBase
    {
        public _20DepthWindow()
        {
            InitializeComponent();
            // The shared slot holds the most recent window's view model, and the show and close
            // handlers reach it through that slot rather than through DataContext.
            NorenStores.depth20ViewModel = new _20DepthViewModel();
            NorenStores.depth20ViewModel.Depth_Initilizer(this);
            this.DataContext = NorenStores.depth20ViewModel;
        }

        public override void OnShowWindow(Object[] e)
        {
            base.OnShowWindow(e);
            if (e == null || (e != null && e.Length == 0)) return;
            object eMsg = e[0];
            SyvaDex.UFT_Stores.MarketWatchItem winMsg = null;
            if (eMsg is SyvaDex.UFT_Stores.MarketWatchItem)
                winMsg = (eMsg as SyvaDex.UFT_Stores.MarketWatchItem);

            //IMPORTANT EVENT SUB
            if (winMsg != null){
                NorenStores.depth20ViewModel.Depth_ScripSubscribe(winMsg, false,false);
            }
        }

        public override void WindowClosing()
        {
            base.WindowClosing();
            NorenStores.depth20ViewModel.ClearDepthData();
             //IMPORTANT EVENT UN-SUB -20Dep...
        }

        public static string RoleKey
        {
            get { return UFTConstants.StoreRole_Dynamic_DepthView; }
        }

        private void gridTopHeader_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, so for example a middle click would
            // fail; the catch discards that.
            if (e.RightButton != MouseButtonState.Pressed)
                try
                {
                    this.DragMove();
                }
                catch { }
        }
    }
}
