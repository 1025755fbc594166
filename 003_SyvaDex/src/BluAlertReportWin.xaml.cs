/*
 * Hosts the alert grid as a dock window and narrows it to one basket, line or sub-line when opened
 * from an order row. It reuses the view model kept in NorenStores, so alerts and settings outlive
 * a single window. Each open clears the list, requests all alerts, and then, through
 * RunOnStaThreadWhenReady, applies filters taken from the passed order item. The filter ids stay
 * in fields so the toggle switch can blank them and bring them back.
 */
using DevExpress.Mvvm.Native;
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.Properties;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using NorenBluApi;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluAlertReportWin.xaml
    /// </summary>
    public sealed partial class BluAlertReportWin : UFT_DockWindow
    {
        public BluAlertReportVM ObjViewModel;
        private string fltrBasket;
        private string fltrLine;
        private string fltrSubLine;

        /// <summary>
        /// Creates the shared view model on first use and binds to it; InvokeBluAlert gives it the
        /// window reference that its toggle and delete commands use.
        /// </summary>
        public BluAlertReportWin()
        {
            InitializeComponent();
            if (NorenStores.bluAlertReportVM == null)
                NorenStores.bluAlertReportVM = new BluAlertReportVM();
            NorenStores.bluAlertReportVM.InvokeBluAlert(this);
            ObjViewModel = NorenStores.bluAlertReportVM;
            DataContext = ObjViewModel;
            ObjViewModel.InvokeBluAlert(this);
        }

        /// <summary>
        /// fltrBasket is reset so a basket id from an earlier open is not reapplied by the toggle;
        /// this request uses its own token and does not touch the counters RefreshAllAlert checks.
        /// </summary>
        public override void OnInvokeDockWindow(object[] param)
        {             
            fltrBasket = string.Empty;
            base.OnInvokeDockWindow(param);

            if (ObjViewModel.BluAlertList.Count > 0)
                ObjViewModel.BluAlertList.Clear();
            ObjViewModel.EnableRefreshButton = true;            
            BluReqBroker.GetAllBluAlert(Resource.BluAlert_InWin, ObjViewModel.onBluAlertAllResp);
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, () => this.ShowAlertReportWindow(param));
        }

        /// <summary>
        /// Every open starts from cleared filters, and with no parameter the grid only takes focus.
        /// </summary>
        private void ShowAlertReportWindow(object[] param)
        {
            base.OnInvokeDockWindow(param);
            // autofiter basket line orders when clicked from tradeControl orders.
            ClearFilter();
            if (param == null || (param != null && param.Length == 0))
            {
                BluAlertView.Focus();
                return;
            }
            object basketItem = param[0];
            // A basket row filters on its basket id alone, with line and sub-line set to
            // ClearAllFilter_EmptyString; a line row also uses its line and sub-line ids when they
            // are present. Checking the switch then runs ToggleSwitch_Checked, which applies the
            // same stored ids again.
            if (basketItem is BluBookItem)
            {
                BluBookItem masterItem = basketItem as BluBookItem;
                if (masterItem != null)
                {
                    fltrBasket = masterItem.BasketOrdId;
                    fltrLine = Resource.ClearAllFilter_EmptyString;
                    fltrSubLine = Resource.ClearAllFilter_EmptyString;
                    InvokeFilter(fltrBasket, fltrLine, fltrSubLine);
                    ToggleSwitch.IsChecked = true;
                }
            }
            else if (basketItem is LineBookItem)
            {
                LineBookItem lineItem = basketItem as LineBookItem;
                if (lineItem != null)
                {
                    fltrBasket = lineItem.BasketOrdId;
                    fltrSubLine = !string.IsNullOrEmpty(lineItem.SubLineOrdId) ? lineItem.SubLineOrdId : Resource.ClearAllFilter_EmptyString;
                    fltrLine = !string.IsNullOrEmpty(lineItem.LineOrdId) ? lineItem.LineOrdId : Resource.ClearAllFilter_EmptyString;
                    InvokeFilter(fltrBasket, fltrLine, fltrSubLine);
                    ToggleSwitch.IsChecked = true;
                }
            }
        }
       
        public static string RoleKey { get { return Resource.RoleKey_Txt; } }        


        // filter the alerts based on orderIds.
        private void InvokeFilter(string basket, string line, string subline)
        {
            // Filters only when a basket id is stored; all three columns are then set to exact
            // matches.
            if (this == null) return;
            if (!string.IsNullOrEmpty(fltrBasket))
            {
                this.FilterColumnTableView(Resource.BasketOrdId_Txt, basket, true);
                this.FilterColumnTableView(Resource.LineOrdId_Txt, line, true);
                this.FilterColumnTableView(Resource.SubLineOrdId_Txt, subline, true);
            }
        }
        private void ClearFilter()
        {
            FilterColumnTableView(Resource.BasketOrdId_Txt, string.Empty, false);
            FilterColumnTableView(Resource.LineOrdId_Txt, string.Empty, false);
            FilterColumnTableView(Resource.SubLineOrdId_Txt, string.Empty, false);
        }

        /// <summary>
        /// activeState chooses Equals or BeginsWith, but an empty value always gets BeginsWith,
        /// e.g. (BasketOrdId_Txt, "", true) sets BeginsWith with an empty value.
        /// </summary>
        private void FilterColumnTableView(string columnName, string filterValue, bool activeState)
        {
           var clauseType = 
            activeState ? DevExpress.Data.Filtering.Helpers.ClauseType.Equals 
            : DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;
            
            if (string.IsNullOrEmpty(filterValue))
                clauseType = DevExpress.Data.Filtering.Helpers.ClauseType.BeginsWith;

            this.BluAlertGrid.Columns[columnName].
                AutoFilterCriteria = clauseType;
            
            this.BluAlertGrid.Columns[columnName].AutoFilterValue = filterValue;
        }

        /// <summary>
        /// Reapplies the stored ids only when a basket id exists, so a window opened without an
        /// order row is left unfiltered.
        /// </summary>
        private void ToggleSwitch_Checked(object sender, RoutedEventArgs e)
        {
            if (!string.IsNullOrEmpty(fltrBasket))
            {
                FilterColumnTableView(Resource.BasketOrdId_Txt, fltrBasket, true);
                FilterColumnTableView(Resource.LineOrdId_Txt, fltrLine, true);
                FilterColumnTableView(Resource.SubLineOrdId_Txt, fltrSubLine, true);
            }
        }

        /// <summary>
        /// Blanks the three column filters but keeps the stored ids, so checking the switch again
        /// restores them.
        /// </summary>
        private void ToggleSwitch_Unchecked(object sender, RoutedEventArgs e)
        {
            FilterColumnTableView(Resource.BasketOrdId_Txt, string.Empty, true);
            FilterColumnTableView(Resource.LineOrdId_Txt, string.Empty, true);
            FilterColumnTableView(Resource.SubLineOrdId_Txt, string.Empty, true);
            return;
        }
    }
}
