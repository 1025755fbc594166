/*
 * Dock window for an order book tree grid bound to CNTLegOrdBookViewModel, which receives the
 * window through SetView. Double-clicking a row clears the shared order history view model and
 * then requests the selected order's history, with that view model's OnOrderHistory as the
 * callback. On each invocation the Symbol column's auto filter is reset first. If the first
 * argument is a MarketWatchItem, the filter then narrows to an exact match on its trading symbol.
 */
using DevExpress.Data.Filtering.Helpers;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class CNTLegOrdBook : UFT_DockWindow
    {
        private CNTLegOrdBookViewModel viewModel;

        public CNTLegOrdBook()
        {
            this.InitializeComponent();
            this.viewModel = new CNTLegOrdBookViewModel();
            this.viewModel.SetView(this);
            ((FrameworkElement)this).DataContext = this.viewModel;
        }

        public static  string RoleKey
        {
            get { return "123"; }
        }

        /// <summary>
        /// Returns early when there is no selection or the selected order number is empty.
        /// </summary>
        private void TableView_RowDoubleClick(object sender, RowDoubleClickEventArgs e)
        {
            string ordernum = string.Empty;

            if (this.viewModel.SelectedItem == null) return;
            ordernum = this.viewModel.SelectedItem.OrderNum;
            if (string.IsNullOrEmpty(ordernum)) return;

            // The history window's list is emptied before the history request is sent.
            NorenStores.orderHistoryViewModel.ClearHistory();
            ReqBroker.SendGetOrdHistory(new OnResponse(NorenStores.orderHistoryViewModel.OnOrderHistory), ordernum, null);
        }

        /// <summary>
        /// The filter is reset on every invocation, so a symbol from an earlier call does not
        /// remain when no MarketWatchItem is passed.
        /// </summary>
        public override void OnInvokeDockWindow(object[] args)
        {
            base.OnInvokeDockWindow(args);

            SetFilter();
            if(args != null && args.Length > 0 )
            {
                if (args[0] is MarketWatchItem mwItem)
                {
                    SetFilter(mwItem.Trading_Symbol);
                }
            }

        }

        /// <summary>
        /// Clears the Symbol filter by applying BeginsWith with an empty value.
        /// </summary>
        internal void SetFilter()
        { SetFilter("Symbol", string.Empty, false); }

        /// <summary>
        /// A null symbol becomes empty, which the three-argument overload turns into a cleared
        /// filter even though check is true.
        /// </summary>
        internal void  SetFilter(string FieldName)
        {
            if (string.IsNullOrEmpty(FieldName)) FieldName = string.Empty;
            SetFilter("Symbol", FieldName, true);
        }

        /// <summary>
        /// check chooses Equals over BeginsWith, but an empty Filter always forces BeginsWith. For
        /// example, ('Symbol', 'ABC', true) filters on Equals ABC, while ('Symbol', '', true)
        /// filters on BeginsWith ''.
        /// </summary>
        private void SetFilter(string ColName, string Filter,bool check)
        {
            ClauseType clauseType= check ? ClauseType.Equals: ClauseType.BeginsWith;

            if (string.IsNullOrEmpty(Filter)) clauseType= ClauseType.BeginsWith;

            ((TreeListControl)this.treeGrid1).Columns[ColName].AutoFilterCriteria =  clauseType;
            ((TreeListControl)this.treeGrid1).Columns[ColName].AutoFilterValue= Filter;
        }

    }
}
