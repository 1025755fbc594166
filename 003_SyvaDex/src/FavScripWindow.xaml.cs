/*
 * Floating window for one favourite scrip. Init pins it on top, restores its saved position for
 * that exchange and token, and subscribes the scrip through the view model. Closing, by the close
 * command or by Escape, runs once. It hides the window, saves its position, removes it from the
 * favourite store and updates the scrip subscription under this window's hash code.
 */
using MilaBex;
using SyreVex;
using NorenRTD;
using System.Windows;
using System.Windows.Input;
using SyvaDex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed partial class FavScripWindow : UFT_Window
    {
        public FavScripViewModel vm;

        private bool closingHandled;

        public FavScripWindow()
        {
            this.InitializeComponent();

            vm = new FavScripViewModel();
            vm.Init(this);

            DataContext = vm;

            // Escape closes the window, whichever control has focus.
            this.PreviewKeyDown += new KeyEventHandler(HandlePreviewKeyDown);
        }

        public static string RoleKey => "FavScrip";

        internal void Init(SyvaDex.UFT_Stores.MarketWatchItem FavScrip)
        {
            if (FavScrip == null) 
                return;

            // A new window always starts pinned: topmost and with no owner.
            vm.bIsPinned = true;
            this.Owner = null;
            this.Topmost = true;

            string subKey = FavScrip.Exchange + FExMast.KeySeparator + FavScrip.Token;
            RestoreWindowLocation(this, PluginConstants.SavedWindowLocations_WindowName + subKey);

            vm.TrendBuyColor = MarketWatchViewModel.getTrendUpColor;
            vm.TrendSellColor = MarketWatchViewModel.getTrendDownClr;

            Update(FavScrip);
            this.txtQty.SetScripInfo(FavScrip.ScripInfo);
        }

        public void Update(SyvaDex.UFT_Stores.MarketWatchItem FavScrip) => vm.Reload(FavScrip, false);

        void FavScrip_Selected(object sender, MouseButtonEventArgs e)
        {
            // Dragging starts on any press other than the right button. DragMove throws when the
            // left button is not down, and the empty catch swallows that.
            if(e.RightButton != MouseButtonState.Pressed) 
            {
                try
                {
                    this.DragMove();
                }
                catch { }
            }
        }

        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            HandleClosing();
        }

        public void HandlePreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Escape && e.IsDown)
            {
                HandleClosing();
                Close();
            }
        }

        private void HandleClosing()
        {
            if (closingHandled)
                return;
            // The flag is needed because Escape runs this and then Close, which reaches OnClosing
            // and would run it a second time.
            closingHandled = true;

            if (UFTConfig.MinimizeOnHide)
                WindowState = WindowState.Minimized;

            Hide();
            Visibility = Visibility.Collapsed;

            // Without a scrip there is no key, so no position is saved and the store is not told.
            if (vm.CurrentScrip == null)
                return;

            string subKey = vm.CurrentScrip.Exchange + FExMast.KeySeparator + vm.CurrentScrip.Token;
            SaveWindowPoints(PluginConstants.SavedWindowLocations_WindowName + subKey, Top, Left);

            NorenStores.favScripStore.OnFavScripClose(vm.CurrentScrip);

            if(vm.CurrentScrip != null)
                UFT_Stores.MarketWatchStore.UpdateSubscription(vm.CurrentScrip, this.GetHashCode(), true, false);
        }
    }
}
