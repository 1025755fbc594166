/*
 * Purchase order entry window bound to the same order entry view model that MFOrderEntryWin uses;
 * the model is created if neither window has done so yet. Search box setup waits until the first
 * OnShowWindow and is guarded by isscriploaded, so each window wires its client and scheme boxes
 * once. The scheme box looks up the "BSTAR" exchange and shows its columns as scheme code and
 * scheme name. Picking a scheme calls the model's OnScripSelection.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using System.Windows.Controls.Primitives;
using System.Windows.Controls;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFPurchaseOE.xaml
    /// </summary>
    public partial class MFPurchaseOE : SyreVex.WindowBase
    {
        MFOrderEntryViewModel ViewOrderEntry;
        /// <summary>
        /// This becomes true once the search boxes are configured, so later shows skip the setup.
        /// </summary>
        bool isscriploaded=false;
        public MFPurchaseOE()
        {
            InitializeComponent();
            if (MutualFundStores._viewMForderentry == null)
                MutualFundStores._viewMForderentry = new MFOrderEntryViewModel();

            ViewOrderEntry = MutualFundStores._viewMForderentry;
            DataContext = ViewOrderEntry;
            ViewOrderEntry.SetTargetWin(this);
        }

        public BitmapImage GetPluginIcon() => (BitmapImage)TryFindResource("MFOEIcon");


        public void SetClientScripSearch()
        {
            if(!isscriploaded)
            {                       
                ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
                ClientSearchBox.SetAccountSelectionCallBack(ViewOrderEntry.AccountSelectionCallBack);

                ScripSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
                ScripSearchBox.SetExchToLookUp("BSTAR");
                ScripSearchBox.HideSearchButton(false);
                // The callback is read from MutualFundStores rather than the local field; both
                // point to the instance assigned in the constructor.
                ScripSearchBox.SetScripSelectionCallBack(MutualFundStores._viewMForderentry.OnScripSelection);
                ScripSearchBox.ShowHideColumns(false, false, false, false, true, false, false, false, false, true, false);
                ScripSearchBox.SetColumnWidth("CompanyName", 400);
                ScripSearchBox.SetDefaultToolTip("Scheme Code Search, Scheme Name Search");
                ScripSearchBox.ChangeColumnHeader("TradingSymbol", "SchemeCode");
                ScripSearchBox.ChangeColumnHeader("CompanyName", "SchemeName");
                isscriploaded = true;
            }
        }


        private void titleBar_MouseDow(object sender, MouseButtonEventArgs e)
        {

            // Right-button presses never start a drag. DragMove throws when the left button isn't
            // held, and that exception is swallowed so the window just stays where it is.
            if (e.RightButton != System.Windows.Input.MouseButtonState.Pressed)
                try
                {
                    this.DragMove();

                }
                catch
                {
                  
                }
        }
        public override void OnShowWindow(object[] arrParams)
        {
            base.OnShowWindow(arrParams);
            if (!isscriploaded)
                SetClientScripSearch();
        }
    }
}
