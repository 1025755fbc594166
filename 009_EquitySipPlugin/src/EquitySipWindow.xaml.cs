/*
 * Code-behind for the create/modify SIP window. The constructor binds the window to the shared
 * CreateEquitySipViewModel, creating it if the store has none. It then links the scrip and client
 * search boxes to the shared database and to view-model callbacks. The event handlers turn combo,
 * key and mouse input into view-model values and actions.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using OmsProtos;

namespace EquitySipPlugin
{
    public partial class CreateEquitySipWin : WindowBase
    {
        /// <summary>
        /// Holds the same instance as EquitySipPluginStores._viewCreateSip, so the book view model
        /// and this window edit one shared form state.
        /// </summary>
        CreateEquitySipViewModel ViewCreateSip;

        public CreateEquitySipWin()
        {
            InitializeComponent();
            if (EquitySipPluginStores._viewCreateSip == null)
            {
                EquitySipPluginStores._viewCreateSip = new CreateEquitySipViewModel();
            }
            ViewCreateSip = EquitySipPluginStores._viewCreateSip;
            DataContext = ViewCreateSip;
            // Gives the view model a reference to this window.
            ViewCreateSip.SetTargetWin(this);
            ScripSearchBox.SetTargetDbRef(EquitySipPluginStores.uftdb);
            ScripSearchBox.SetScripSelectionCallBack(EquitySipPluginStores._viewCreateSip.OnScripSelection);
            ClientSearchBox.SetTargetDbRef(EquitySipPluginStores.uftdb);
            ClientSearchBox.SetAccountSelectionCallBack(ViewCreateSip.AccountSelectionCallBack);
        }
        
        private void SIPBasketGrid_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Delete)
            {
                ViewCreateSip.DeleteSelectedScrip();
            }
        }
        
        /// <summary>
        /// A null selection changes nothing. Otherwise the scrip search is cleared before the new
        /// exchange is set for lookups.
        /// </summary>
        private void ComboBox_SelectedExchChanged(object sender, SelectionChangedEventArgs e)
        {
            string exchstr = "";
            if (ExchangeCombo.SelectedItem == null) return;
            ScripSearchBox.ClearSeacrh();
            exchstr = ExchangeCombo.SelectedItem.ToString();
            ScripSearchBox.SetExchToLookUp(exchstr);
        }

        /// <summary>
        /// Daily maps to 0, Weekly to 1, Fortnightly to 2 and Monthly to 3. Any other text leaves
        /// Frequency unchanged.
        /// </summary>
        private void FreqencyCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string str = string.Empty;
            if (FreqencyCombo.SelectedItem == null) return;
            str = FreqencyCombo.SelectedItem.ToString();
            switch (str)
            {
                case "Daily":
                    ViewCreateSip.Frequency = 0;
                    break;
                case "Weekly":
                    ViewCreateSip.Frequency = 1;
                    break;
                case "Fortnightly":
                    ViewCreateSip.Frequency = 2;
                    break;
                case "Monthly":
                    ViewCreateSip.Frequency = 3;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Choosing Amount zeroes Qty and clears its text box, and choosing Quantity does the same
        /// for Price. Any other value changes nothing.
        /// </summary>
        private void ComboInvestType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string investType = "";
            if (comboInvestType.SelectedItem == null) return;
            investType = comboInvestType.SelectedItem.ToString();
            if (investType == "Amount")
            {
                ViewCreateSip.IsAmount = true;
                ViewCreateSip.IsQty = false;
                QtyTxt.Text = string.Empty;
                ViewCreateSip.Qty = 0;                
            }
            else if (investType == "Quantity")
            {
                ViewCreateSip.IsAmount = false;
                ViewCreateSip.IsQty = true;
                PriceTxt.Text = string.Empty;
                ViewCreateSip.Price = 0;
            }
        }
        /// <summary>
        /// Double-clicking with no basket row selected does nothing.
        /// </summary>
        private void BasketGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (ViewCreateSip.SelectedItem != null)
            {
                ViewCreateSip.LoadModifyScripItem();
            }
        }


    }
}
