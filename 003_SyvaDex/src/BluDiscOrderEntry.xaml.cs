/*
 * A WPF order-entry control that binds to one shared view model held in NorenStores instead of
 * creating its own. The constructor sets buy or sell from the transaction type, links the view
 * model back to this control, makes it the DataContext and connects the scrip and client searches
 * to their stores. Two combo-box handlers pass market-protection and depth-condition choices into
 * the view model and the scrip search.
 */
using System.Windows;
using System.Windows.Controls;
using MilaBex;

namespace SyvaDex
{
    public sealed partial class BluDiscOrderEntry : UserControl
    {
        /// <summary>
        /// Read once, when the control is created, from a shared store.
        /// </summary>
        public OrderEntryWindow _parentWindow = NorenStores.NorenWindows.orderEntryWindow;

        public BluDiscOrderEntry(MilaBex.NorenConstants.TransType transType)
        {
            InitializeComponent();
            GetViewModel().IsBuy = transType == MilaBex.NorenConstants.TransType.Buy;
            GetViewModel().Symbol = "show";
            GetViewModel().SetParent(this);
            DataContext = GetViewModel();
            txtQty.Focus();
            scripSearch.SetOkName(NorenStores.scripsDb);
            scripSearch.ShowDefaultColumns();
            slcSearch.SetOkName(NorenStores.clientsDb);
        }

        /// <summary>
        /// Every call and every instance gets the same object, so values set here persist between
        /// order-entry controls.
        /// </summary>
        public BluDiscOrderViewModel GetViewModel()
        {
            return NorenStores.bluDiscOrderViewModel;
        }
        private void cboTimePeriod_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string strSelHeader = string.Empty;

            if (cboMarketProtPerc.SelectedItem == null)
                return;

            strSelHeader = cboMarketProtPerc.SelectedItem.ToString();

            // Only the "%" branch below turns percent mode back on.
            if (GetViewModel().Exchange != "MCX")
                lblMktProtPerc.IsPercentLebel = false;

            // "Custom" and "%" enable manual entry and clear the value, while "System" disables
            // entry and takes the value from DataValidator for the current scrip.
            if (strSelHeader == "Custom")
            {
                lblMktProtPerc.IsEnabled = true;
                GetViewModel().SetProductType(false);
                GetViewModel().mktProtPerc = NorenConstants._NUMBER_INVALID_STR;
            }
            else if (strSelHeader == "System")
            {
                lblMktProtPerc.IsEnabled = false;
                GetViewModel().SetProductType(false);
                GetViewModel().mktProtPerc = DataValidator.GetMarketProtection(GetViewModel().CurrentScrip,
                    "System", GetViewModel().mktProtPerc);
            }
            else if (strSelHeader == "%")
            {
                lblMktProtPerc.IsEnabled = true;
                GetViewModel().SetProductType(true);
                GetViewModel().mktProtPerc = NorenConstants._NUMBER_INVALID_STR;
                lblMktProtPerc.IsPercentLebel = true;
            }
            else
            {
                GetViewModel().SetProductType(false);
                GetViewModel().mktProtPerc = NorenConstants._NUMBER_INVALID_STR;
            }

            // The price is cleared after every non-null selection.
            GetViewModel().Price = NorenConstants._NUMBER_INVALID_STR;
        }

        private void cboDepthCondition_SelectionChanged(object sender,
            System.Windows.Controls.SelectionChangedEventArgs e)
        {
            string strSelHeader = string.Empty;

            if (cboDepthCondition.SelectedItem == null)
                return;

            strSelHeader = cboDepthCondition.SelectedItem.ToString();

            scripSearch.SetDefaultToolTip(strSelHeader);
        }
    }
}
