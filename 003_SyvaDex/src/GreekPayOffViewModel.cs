/*
 * Builds a payoff curve for a single position. Each listed strike for the position's symbol and
 * expiry is treated as a possible underlying price. The position's profit or loss at that price,
 * rounded to two decimals, is stored in an observable list for the bound view. LinkView must run
 * before CalculatePayOffGraph, because the calculation reaches the linked window's search box.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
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
    public sealed class GreekPayOffViewModel : BaseViewModel
    {
        #region Private Members
        GreekPayOffWin greekPayOffWin;

        ObservableCollection<PayOffitem> payOffGraphList;
        private double currentUndLtp;
        private double strikePrice;

        #endregion Private Members

        public GreekPayOffViewModel()
        {
            PayOffGraphList = new ObservableCollection<PayOffitem>();
        }

        public ObservableCollection<PayOffitem> PayOffGraphList
        {
            get { return payOffGraphList; }
            set
            {
                // ObservableCollection compares by reference, so assigning the same collection
                // raises no change notification.
                if (Equals(payOffGraphList, value))
                    return;
                payOffGraphList = value;
                OnPropertyChanged(nameof(PayOffGraphList));
            }
        }

        public double CurrentUndLtp
        {
            get { return currentUndLtp; }
            set
            {
                if (currentUndLtp == value)
                    return;
                currentUndLtp = value;
                OnPropertyChanged(nameof(CurrentUndLtp));
            }
        }

        public double StrikePrice
        {
            get { return strikePrice; }
            set
            {
                if (strikePrice == value)
                    return;
                strikePrice = value;
                OnPropertyChanged(nameof(StrikePrice));
            }
        }

        public void LinkView(GreekPayOffWin window)
        {
            greekPayOffWin = window;
        }

        public void CalculatePayOffGraph(PositionsItem positionsItem)
        {
            // Old points are cleared first, so a position that fails the check below leaves an
            // empty list.
            if (PayOffGraphList.Count > 0)
            {
                PayOffGraphList.Clear();
            }
            // Needs scrip info, an underlying and a non-zero net quantity, so a flat position
            // produces no points.
            if (positionsItem.mwItem != null && positionsItem.mwItem.ScripInfo != null && positionsItem.mwItem.UndScrip != null && positionsItem.NetQty != 0)
            {
                List<string> undScrips = NorenStores.scripsDb.GetStrikePrices(positionsItem.ExchSeg, positionsItem.mwItem.ScripInfo.SymbolName, positionsItem.mwItem.ScripInfo.ExpiryDate);
                greekPayOffWin.payOffGraphSearchBox.SetScrip(positionsItem.mwItem, false);
                StrikePrice = positionsItem.mwItem.ScripInfo.StrikePrice;
                foreach (string undltp in undScrips)
                {
                    // Example: strikes "19900" and "20000" give two points, at underlying 19900
                    // and 20000. Each holds CalculatePayOff at that price, rounded to 2 places.
                    double currentUndltp = MilaBex.UFT_Convertor.GetDoubleValue(undltp);
                   
                    PayOffitem pitem = new PayOffitem();
                    pitem.UndLTP = currentUndltp;
                    pitem.PNL = UFT_Convertor.GetInPreci(positionsItem.CalculatePayOff(currentUndltp),2);

                    PayOffGraphList.Add(pitem);
                }
            }
        }
    }

}
