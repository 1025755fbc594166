/*
 * Backs a SIP order-entry window that binds to one ViewMFSipOrderEntry kept in MutualFundStores,
 * created lazily and reused across window instances. The constructor gives the view model the
 * window and connects the client and scheme search boxes to MutualFundStores.uftdb with the view
 * model's selection callbacks. Title-bar mouse-down moves the window.
 */
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFSipOrderEntryWin.xaml
    /// </summary>
    public partial class MFSipOrderEntryWin : WindowBase
    {
        ViewMFSipOrderEntry Viewsipoe;

        public MFSipOrderEntryWin()
        {  
            this.InitializeComponent();

            // The view model is created only once; later windows share its state.
            if(MutualFundStores._viewSiporderentry==null)
            MutualFundStores._viewSiporderentry = new ViewMFSipOrderEntry();

            this.Viewsipoe = MutualFundStores._viewSiporderentry ;
            this.DataContext = Viewsipoe;

            Viewsipoe.SetTargetWin(this);
            ClientSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            ClientSearchBox.SetAccountSelectionCallBack( Viewsipoe.AccountSelectionCallBack);
            this.ScripSearchBox.SetTargetDbRef(MutualFundStores.uftdb);
            // The same instance as Viewsipoe, so scheme selections reach this window's view model.
            this.ScripSearchBox.SetScripSelectionCallBack(MutualFundStores._viewSiporderentry.OnScripSelection);
            this.ScripSearchBox.SetExchToLookUp("BSTAR");  
            this.ScripSearchBox.HideSearchButton(false);
            this.ScripSearchBox.ShowHideColumns(false, false, false, false, true, false, false, false,false,true,false);
            this.ScripSearchBox.SetColumnWidth("CompanyName", 400);
            this.ScripSearchBox.SetDefaultToolTip("Scheme Code Search, Scheme Name Search");
			this.ScripSearchBox.ChangeColumnHeader("TradingSymbol", "SchemeCode");
			this.ScripSearchBox.ChangeColumnHeader("CompanyName", "SchemeName");
			// An extra search filter leaves out schemes whose MktInd is '0'.
			this.ScripSearchBox.SetAdditionalSearchCond("MktInd != '0'");
        }

        private void titleBar_MouseDow(object sender, MouseButtonEventArgs e)
        {
            // A right-button press returns before DragMove, which throws when the left button is
            // not down.
            if (e.RightButton == MouseButtonState.Pressed) return;
            try
            {
                base.DragMove();
            }
            catch { }
        }
    }
}
