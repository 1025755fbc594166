/*
 * Hosts the order book dock window and binds it to a view model kept in MutualFundStores that all
 * instances share. The view model holds two document panels, a normal book and a SIP book. The
 * filter check box switches the UIStatus column of both grids between an exact match on "New" and
 * a cleared Contains filter. Opening the window refreshes the orders for a mutual funds user who
 * has at least one account.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Grid;
using System.Windows;
using System.Windows.Media.Imaging;
using SyvaDex.Enums;

namespace MutualFundPlugin
{
    public partial class MFOrderBook : SyreVex.UFT_DockWindow
    {
        ViewMFOrderBookMain ViewMfBook;

        public MFOrderBook()
        {
            InitializeComponent();
            if (MutualFundStores.viewmforderbook == null)
                MutualFundStores.viewmforderbook = new ViewMFOrderBookMain();

            ViewMfBook = MutualFundStores.viewmforderbook;
            base.DataContext = ViewMfBook;
            ViewMfBook.SetTargetWin(this);
            ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            ClientSearchBox.SetAccountSelectionCallBack(ViewMfBook.AccountSelectionCallBack);
        }

        public BitmapImage GetPluginIcon() => (BitmapImage)TryFindResource("MFBookIcon");


        private void OrderFilter_Checked(object sender, RoutedEventArgs e)
        {
            // Both panels must exist; if either is missing, the toggle does nothing and the grids
            // keep their current filter.
            if (ViewMfBook.docNormalBook != null && ViewMfBook.docSipBook != null)
            {
                // The criterion is set before the value, so the grids filter with Equals and show
                // only rows whose status is exactly "New".
                ViewMfBook.docNormalBook.uiNormalOrderBookOpen.Columns["UIStatus"].AutoFilterCriteria = ClauseType.Equals;
                ViewMfBook.docSipBook.uiSIPOrderBookOpen.Columns["UIStatus"].AutoFilterCriteria = ClauseType.Equals;

                ViewMfBook.docNormalBook.uiNormalOrderBookOpen.Columns["UIStatus"].AutoFilterValue = "New";
                ViewMfBook.docSipBook.uiSIPOrderBookOpen.Columns["UIStatus"].AutoFilterValue = "New";
            }
        }
        private void OrderFilter_Unchecked(object sender, RoutedEventArgs e)
        {
            if (ViewMfBook.docNormalBook != null && ViewMfBook.docSipBook != null)
            {
                // This undoes the checked handler in reverse order: the value is cleared first,
                // then the criterion goes back to Contains.
                ViewMfBook.docNormalBook.uiNormalOrderBookOpen.Columns["UIStatus"].AutoFilterValue = string.Empty;
                ViewMfBook.docSipBook.uiSIPOrderBookOpen.Columns["UIStatus"].AutoFilterValue = string.Empty;

                ViewMfBook.docNormalBook.uiNormalOrderBookOpen.Columns["UIStatus"].AutoFilterCriteria = ClauseType.Contains;
                ViewMfBook.docSipBook.uiSIPOrderBookOpen.Columns["UIStatus"].AutoFilterCriteria = ClauseType.Contains;
            }
        }

        public override void OnInvokeDockWindow(object[] arrParams)
        {
            base.OnInvokeDockWindow(arrParams);
            // This uses the same privilege and account check as the holdings window; IsVisiblePrev
            // is set to false before the refresh.
            if (MutualFundStores.uftactions.GetUserPrivilege() == (int)UserPrivileges.MutualFundsUser && MutualFundStores.uftactions.GetAccountIds().Count > 0)
            {
                ViewMfBook.IsVisiblePrev = false;
                ViewMfBook.RefreshMFOrders();
            }
        }
    }
}
