/*
 * Order entry window that binds to the order entry view model in MutualFundStores, creating it on
 * first use. It wires the client search box to the shared database and to the model's account
 * callback.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFOrderEntryWin.xaml
    /// </summary>
    public partial class MFOrderEntryWin : SyreVex.WindowBase
    {
        MFOrderEntryViewModel ViewOrderEntry;
        public MFOrderEntryWin()
        {
            InitializeComponent();
            // MFPurchaseOE uses this same model instance.
            if (MutualFundStores._viewMForderentry == null)
                MutualFundStores._viewMForderentry = new MFOrderEntryViewModel();
            ViewOrderEntry = MutualFundStores._viewMForderentry;
            base.DataContext = ViewOrderEntry;

            ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            ClientSearchBox.SetAccountSelectionCallBack(ViewOrderEntry.AccountSelectionCallBack);
        }

        public BitmapImage GetPluginIcon() => (BitmapImage)TryFindResource("MFOEIcon");
    }
}
