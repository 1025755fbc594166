/*
 * Builds a combined payoff table for a set of positions. GetPayOffColumns defines the columns:
 * UndLtp, Total, and one per non-equity position named OptionType_Strike_Expiry_Product.
 * CalculatePayOffGraph makes one row per strike in the first position's chain. Each row holds
 * every position's payoff at that underlying price under the same name, plus their sum. Column
 * names and row keys must be built the same way for cells to line up. Rows are dictionaries, so
 * the set of columns can change with the positions.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.UFT_Convertor;

namespace SyvaDex
{
    public sealed class GreekSumPayOffViewModel : BaseWinViewModel
    {
        #region Private Members
        GreekSumPayOffWin greekSumPayOffWin;

        ObservableCollection<IDictionary<string, object>> payOffGraphList;
        ObservableCollection<GridColumn> payOffColumns;

        #endregion Private Members

        public GreekSumPayOffViewModel()
        {
            PayOffColumns = new ObservableCollection<GridColumn>();
            PayOffGraphList = new ObservableCollection<IDictionary<string, object>>();
        }

        public ObservableCollection<IDictionary<string, object>> PayOffGraphList
        {
            get { return payOffGraphList; }
            set
            {
                if (Equals(payOffGraphList, value))
                    return;
                payOffGraphList = value;
                OnPropertyChanged(nameof(PayOffGraphList));
            }
        }

        public ObservableCollection<GridColumn> PayOffColumns
        {
            get { return payOffColumns; }
            set
            {
                if (Equals(payOffColumns, value))
                    return;
                payOffColumns = value;
                OnPropertyChanged(nameof(PayOffColumns));
            }
        }

        public void LinkView(GreekSumPayOffWin window)
        {
            greekSumPayOffWin = window;
        }

        /// <summary>
        /// Assumes every position has mwItem and ScripInfo set. Positions whose OptionType is "EQ"
        /// get no column.
        /// </summary>
        public void GetPayOffColumns(ObservableCollection<PositionsItem> positionsItems)
        {
            if (PayOffColumns.Count > 0)
            {
                PayOffColumns.Clear();
            }
            PayOffColumns.Add(new GridColumn("UndLtp"));
            PayOffColumns.Add(new GridColumn("Total"));
            foreach (PositionsItem pitem in positionsItems)
            {
                if (pitem.mwItem.ScripInfo.OptionType != "EQ")
                {
                    PayOffColumns.Add(new GridColumn(pitem.mwItem.ScripInfo.OptionType + "_" + pitem.mwItem.ScripInfo.StrikePrice.ToString() + "_" + pitem.mwItem.ScripInfo.ExpiryDate + "_" + pitem.Product));
                    
                }
            }
        }

        /// <summary>
        /// Returns the listed strikes for the position's segment, symbol and expiry as strings,
        /// which the caller uses as hypothetical underlying prices.
        /// </summary>
        public List<string> CreateUnderlyingLtpList(double start, PositionsItem posItem)
        {
            List<string> undScrips = NorenStores.scripsDb.GetStrikePrices(posItem.ExchSeg, posItem.mwItem.ScripInfo.SymbolName, posItem.mwItem.ScripInfo.ExpiryDate);
            return undScrips;
        }
        public void CalculatePayOffGraph(ObservableCollection<PositionsItem> positionsItems)
        {
            double totalLtp = 0;

            if (PayOffGraphList.Count > 0)
            {
                PayOffGraphList.Clear();
            }

            // Only the first position's chain decides the rows. With no positions, or no
            // underlying on the first one, the table stays empty.
            if (positionsItems.Count > 0 && positionsItems[0].mwItem != null && positionsItems[0].mwItem.UndScrip != null)
            {
                foreach (string undLtp in CreateUnderlyingLtpList(positionsItems[0].mwItem.UndScrip.LTP, positionsItems[0]))
                {
                    // Reset for each row so that Total covers only this underlying price.
                    totalLtp = 0;
                    Dictionary<string, object> dict = new Dictionary<string, object>();
                    dict.Add("UndLtp", undLtp);
                    double colvalue = 0;
                    foreach (PositionsItem pitem in positionsItems)
                    {
                        if (pitem.NetQty != 0 && pitem.mwItem != null && pitem.mwItem.ScripInfo != null && pitem.mwItem.UndScrip != null && pitem.NetQty != 0)
                        {
                            // Each cell is rounded to 2 places before it is added to the total.
                            // Example: cells of 120.5 and -80.25 give a Total of 40.25.
                            colvalue = UFT_Convertor.GetInPreci(pitem.CalculatePayOff(MilaBex.UFT_Convertor.GetDoubleValue(undLtp)), 2);
                            totalLtp = totalLtp + colvalue;
                            // Positions that fail the check above get no entry, so their cell is
                            // blank in that row. Two positions with the same type, strike, expiry
                            // and product share one key, and Dictionary.Add throws on the second.
                            dict.Add(pitem.mwItem.ScripInfo.OptionType + "_" + pitem.mwItem.ScripInfo.StrikePrice.ToString() + "_" + pitem.mwItem.ScripInfo.ExpiryDate + "_" + pitem.Product, UFT_Convertor.GetInPreci(colvalue, 2));
                        }
                    }
                    dict.Add("Total", UFT_Convertor.GetInPreci(totalLtp, 2));
                    PayOffGraphList.Add(dict);
                }
            }
        }

    }

}
