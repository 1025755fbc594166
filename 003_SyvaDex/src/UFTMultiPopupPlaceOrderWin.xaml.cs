/*
 * A popup window that shows a categorised message for a selected row, centred over a caller's
 * window, and puts keyboard focus on the place-order button. The constructor builds one view model
 * and binds it as the data context. Each Open call refreshes that view model, shows and activates
 * the window, and focuses the button both immediately and again through the dispatcher.
 */
using MilaBex;
using SyreVex;
using System;
using System.Windows;

namespace SyvaDex
{
    public sealed partial class UFTMultiPopupPlaceOrderWin : WindowBase
    {
        readonly MultiPopUpPlaceOrderViewModel vm;

        public UFTMultiPopupPlaceOrderWin()
        {
            InitializeComponent();

            vm = new MultiPopUpPlaceOrderViewModel(this);
            DataContext = vm;
            this.Icon = NorenStores.GetAppIcon();
        }

        /// <summary>
        /// Shows the window centred over the given parent with the specified message and selected row.
        /// </summary>
        public void Open(Window ClientActualParent, NorenConstants.MultiPopUpCategory category, string message, OmsProtos.UiMsgData selectRow, NorenConstants.IconType iconType)
        {
            try
            {
                // Messages over 600 characters are dropped, so the window is neither updated nor
                // shown.
                if (message.Length > 600) { return; }

                vm.SetMessage(category, message);
                vm.CurrentScrip = selectRow;
                this.Icon = NorenStores.GetAppIcon();

                if (ClientActualParent is not null)
                {
                    // Example: parent Left 100 and Width 800 with ActualWidth 400 give Left 100 +
                    // (800 − 400) / 2 = 300.
                    this.Left = ClientActualParent.Left + ((ClientActualParent.Width - this.ActualWidth) / 2);
                    this.Top = ClientActualParent.Top + ((ClientActualParent.Height - this.ActualHeight) / 2);
                }

                if (!(this.IsVisible))
                {
                    this.Show();
                }

                if (!(this.IsActive))
                {
                    this.Activate();
                    this.Focus();
                    // Focus is requested again at Loaded priority so it runs after pending layout
                    // work.
                    this.Dispatcher.BeginInvoke(new Action(TestFocus), System.Windows.Threading.DispatcherPriority.Loaded);
                }
            }
            catch (Exception) { }
        }

        public override void OnShowWindow(params object[] objects)
        {
            base.OnShowWindow(objects);
            this.btnPlaceOrder.Focus();
        }

        void TestFocus()
        {
            this.btnPlaceOrder.Focus();
        }
    }
}
