/*
 * Backs a mutual fund redemption order-entry window whose state lives in one view model kept in
 * MutualFundStores, created on first open and reused by every later instance. The constructor
 * binds that view model, hands it the window, and wires the client and scheme search boxes to
 * MutualFundStores.uftdb so that their selections go to the view model's callbacks. The amount
 * radio button switches Qtytxt between amount and quantity entry, and then asks the view model to
 * refill the field.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;

namespace MutualFundPlugin
{
	/// <summary>
	/// Interaction logic for MFRedeemOEWin.xaml
	/// </summary>
	public partial class MFRedeemOEWin : WindowBase
	{
		MFRedeemOEViewModel ViewRedeem;

		public MFRedeemOEWin()
		{
			this.InitializeComponent();

			// Because the view model is shared, reopening the window rebinds to the same instance,
			// and values entered earlier are still there.
			if (MutualFundStores._viewMFRedeementry == null)
                MutualFundStores._viewMFRedeementry = new MFRedeemOEViewModel();

            this.ViewRedeem = MutualFundStores._viewMFRedeementry;
            this.DataContext = ViewRedeem;

            // Gives the view model a reference back to this window; this is done after DataContext
            // is set.
            this.ViewRedeem.SetTargetWin(this);

            this.ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            this.ClientSearchBox.SetAccountSelectionCallBack(this.ViewRedeem.AccountSelectionCallBack);
             
            this.ScripSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            // Scheme lookups are limited to the "BSTAR" exchange code.
            this.ScripSearchBox.SetExchToLookUp("BSTAR");
            this.ScripSearchBox.HideSearchButton(false);
            // This is the same object as ViewRedeem, assigned above.
            this.ScripSearchBox.SetScripSelectionCallBack(MutualFundStores._viewMFRedeementry.OnScripSelection);
            this.ScripSearchBox.ShowHideColumns(false, false, false, false, true, false, false, false, false, true, false);
            this.ScripSearchBox.SetColumnWidth("CompanyName", 400);
            this.ScripSearchBox.SetDefaultToolTip("Scheme Code Search, Scheme Name Search");
			// The generic scrip columns are renamed so that they read as scheme code and scheme
			// name.
			this.ScripSearchBox.ChangeColumnHeader("TradingSymbol", "SchemeCode");
			this.ScripSearchBox.ChangeColumnHeader("CompanyName", "SchemeName");

        }

        private void AllUnitCheckbox_Checked(object sender, RoutedEventArgs e)
        {
        }

        private void AllUnitCheckbox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void titleBar_MouseDow(object sender, MouseButtonEventArgs e)
        {
            // A right-button press never starts a drag.
            if (e.RightButton == MouseButtonState.Pressed) return;
            try
            {
                // WPF's DragMove throws if the left button is not down, and the empty catch
                // swallows that.
                base.DragMove();
            }
            catch { }
        }

        private void RadioAmt_Checked(object sender, RoutedEventArgs e)
        {
               // When the amount option is checked, Qtytxt takes an amount instead of a quantity,
               // and the view model fills in a minimum price.
               Qtytxt.SetASPriceFeild = true;
                Qtytxt.SetAsQtyFeild = false;
                this.ViewRedeem.SetBoMinPrice();
        }

        private void RadioAmt_Unchecked(object sender, RoutedEventArgs e)
        {
            // Unchecking reverses the field mode and lets the view model restore the quantity.
            Qtytxt.SetASPriceFeild = false;
            Qtytxt.SetAsQtyFeild = true;
            this.ViewRedeem.SetQty();
        }

    }
}
