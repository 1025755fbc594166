/*
 * Hosts the mutual fund holdings dock window and binds it to one view model kept in
 * MutualFundStores, so every instance of the window shares the same list and flags. The client
 * search box is wired to the shared database and to the model's account callback. Opening the
 * window requests holdings for the user's first account when the user has the mutual funds
 * privilege, then empties the current list and enables refresh.
 */
using System.Windows;
using System.Windows.Media.Imaging;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFHoldingsWIn.xaml
    /// </summary>
    public partial class MFHoldingsWIn : SyreVex.UFT_DockWindow
    {
        MFHoldingsViewModel ViewMFHld;
        public MFHoldingsWIn()
        {
            InitializeComponent();

            // The model is created on first construction only, so later windows reuse its state.
            if (MutualFundStores.viewMfHoldings == null)
                MutualFundStores.viewMfHoldings = new MFHoldingsViewModel();

            ViewMFHld = MutualFundStores.viewMfHoldings;
            base.DataContext = ViewMFHld;
            ViewMFHld.SetTargetWin(this);
            ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            ClientSearchBox.SetAccountSelectionCallBack(ViewMFHld.AccountSelectionCallBack);
        }

        public BitmapImage GetPluginIcon() => (BitmapImage)TryFindResource("MFHolginIcon");

        public override void OnInvokeDockWindow(object[] arrParams)
        {
            base.OnInvokeDockWindow(arrParams);
            // An automatic request needs both the mutual funds privilege and at least one account;
            // the reply goes to OnGetAllMfHoldingsResponse.
            if (MutualFundStores.uftactions.GetUserPrivilege() == (int)UserPrivileges.MutualFundsUser && MutualFundStores.uftactions.GetAccountIds().Count > 0)
            {
                ViewMFHld.IsVisiblePrev = false;
                ReqHandler.SendGetAllMFHoldings(ViewMFHld.OnGetAllMfHoldingsResponse, MutualFundStores.uftactions.GetAccountIds()[0]);
            }
            if (ViewMFHld.MFHoldingsList.Count > 0)
                ViewMFHld.MFHoldingsList.Clear();

            ViewMFHld.EnableRefreshButton = true;
        }
    }
}
