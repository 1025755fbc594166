/*
 * Builds a profit/loss payoff chart and a matching table for option positions that share an
 * underlying scrip and an expiry. BindPayOffGraph(PosPayOffGraph) has to run first: it stores the
 * view, sets up its scrip search and exchange combo, and fills the exchange list. Picking a scrip
 * calls back into BindPayOffExpColumn, which refills the expiry list. The command then runs
 * BindPositionsToPayOffGraph, which filters the shared positions list and rebuilds the chart
 * series, the grid columns and the grid rows from that one filtered list. The x points in both the
 * chart and the table are the strike prices for the first filtered position, and each y value is
 * the sum of every leg's getgraph at that price.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Controls;

namespace SyvaDex
{
    #region View Model 
    public sealed class PosPayOffGraphViewModel : BaseWinViewModel
    {

        #region Private Variables

        /// <summary>
        /// Default captions; UpdateTitles replaces them only with non-empty text.
        /// </summary>
        string _windwTitle = "Profit/Loss Graph";
        string _xAxisName = "Price";
        string _yAxisName = "PNL";
        private ObservableCollection<LineChartSeries> _lineSeries;
            private ObservableCollection<IDictionary<string, object>> _payOffGraphList;
            private ObservableCollection<GridColumn> _payOffColumns;
            private ObservableCollection<string> _OptionExchSrc;
            private string _selectedExch;
            private UFT_Stores.MarketWatchItem _currentmwitem;
            private RelayCommand _cmdGetPayOffGraph;
            private string _selectedExpiry;
            private ObservableCollection<string> _expDateSrc;
        /// <summary>
        /// Set by BindPayOffGraph(PosPayOffGraph). Cb_Exch_SelectionChanged and
        /// BindPayOffGraph(PositionsItem) dereference it without a null check, so they rely on that
        /// setup having run.
        /// </summary>
        public PosPayOffGraph? m_view;
        #endregion

        #region Constructor

        /// <summary>
        /// Every collection is created here so the bind methods can call Clear and Add without null
        /// checks. The command is wired to rebuild everything from the current positions.
        /// </summary>
        public PosPayOffGraphViewModel()
            {
            LineSeries = new ObservableCollection<LineChartSeries>();
            PayOffGraphList = new ObservableCollection<IDictionary<string, object>>();
            PayOffColumns = new ObservableCollection<GridColumn>();
            optionExchSrc = new ObservableCollection<string>();
            cmdGetPayOffGraph = new RelayCommand(bconExcecutePaoffGraph);
            expDateSrc = new ObservableCollection<string>();
        }

        #endregion

        #region Binding Props
        /// <summary>
        /// The setter is private because callers refill the same collection in place rather than
        /// swap it.
        /// </summary>
        public ObservableCollection<LineChartSeries> LineSeries
        {
            get => _lineSeries;
            private set
            {
                // ObservableCollection does not override Equals, so this compares references, and
                // assigning the same instance raises no change notification.
                if (Equals(_lineSeries, value))
                    return;
                _lineSeries = value;
                OnPropertyChanged(nameof(LineSeries));
            }
        }

        public string WindowTitle
        {
            get => _windwTitle;
            set
            {
                // The ordinal compare is case-sensitive, so changing "PNL" to "Pnl" still counts
                // as a change and notifies.
                if (string.Equals(_windwTitle, value, StringComparison.Ordinal))
                    return;
                _windwTitle = value;
                OnPropertyChanged(nameof(WindowTitle));
            }
        }

        public string XAxisName
        {
            get => _xAxisName;
            set
            {
                if (string.Equals(_xAxisName, value, StringComparison.Ordinal))
                    return;
                _xAxisName = value;
                OnPropertyChanged(nameof(XAxisName));
            }
        }

        public string YAxisName
        {
            get => _yAxisName;
            set
            {
                if (string.Equals(_yAxisName, value, StringComparison.Ordinal))
                    return;
                _yAxisName = value;
                OnPropertyChanged(nameof(YAxisName));
            }
        }

        public ObservableCollection<IDictionary<string, object>> PayOffGraphList
        {
            get => _payOffGraphList;
            set
            {
                if (Equals(_payOffGraphList, value))
                    return;
                _payOffGraphList = value;
                OnPropertyChanged(nameof(PayOffGraphList));
            }
        }

        public ObservableCollection<GridColumn> PayOffColumns
        {
            get => _payOffColumns;
            set
            {
                if (Equals(_payOffColumns, value))
                    return;
                _payOffColumns = value;
                OnPropertyChanged(nameof(PayOffColumns));
            }
        }

        public ObservableCollection<string> optionExchSrc
            {
                get => _OptionExchSrc;
                set
                {
                    if (Equals(_OptionExchSrc, value))
                        return;
                    _OptionExchSrc = value;
                    OnPropertyChanged(nameof(optionExchSrc));
                }
            }

            public string selectedExch
            {
                get => _selectedExch;
                set
                {
                    if (string.Equals(_selectedExch, value, StringComparison.Ordinal))
                        return;
                    _selectedExch = value;
                    OnPropertyChanged(nameof(selectedExch));
                }
            }

            public UFT_Stores.MarketWatchItem? currentmwitem
            {
                get => _currentmwitem;
                set
                {
                    if (Equals(_currentmwitem, value))
                        return;
                    _currentmwitem = value;
                    OnPropertyChanged(nameof(currentmwitem));
                }
            }

            public RelayCommand cmdGetPayOffGraph
            {
                get => _cmdGetPayOffGraph;
                set
                {
                    if (Equals(_cmdGetPayOffGraph, value))
                        return;
                    _cmdGetPayOffGraph = value;
                    OnPropertyChanged(nameof(cmdGetPayOffGraph));
                }
            }

            public string selectedExpiry
            {
                get => _selectedExpiry;
                set
                {
                    if (string.Equals(_selectedExpiry, value, StringComparison.Ordinal))
                        return;
                    _selectedExpiry = value;
                    OnPropertyChanged(nameof(selectedExpiry));
                }
            }

            public ObservableCollection<string> expDateSrc
            {
                get => _expDateSrc;
                set
                {
                    if (Equals(_expDateSrc, value))
                        return;
                    _expDateSrc = value;
                    OnPropertyChanged(nameof(expDateSrc));
                }
            }
        #endregion

            #region public methods

            /// <summary>
            /// A position is kept only if its net quantity is non-zero, its expiry equals
            /// selectedExpiry, its option type is "PE" or "CE", and its UndScrip matches the scrip
            /// selected in the search. A flat position (NetQty 0) is dropped even when everything
            /// else matches.
            /// </summary>
            public void BindPositionsToPayOffGraph()
            {
                ObservableCollection<UFT_Stores.PositionsItem> positionsfiltered = new ObservableCollection<UFT_Stores.PositionsItem>();
                m_view?.scripSearch.GetSelectedItem();
                // This is null when there is no view or no selection, and it is then compared with
                // == against each position's UndScrip.
                UFT_Stores.MarketWatchItem? undscrip = m_view?.scripSearch.GetSelectedItem()?.UndScrip;
                foreach (UFT_Stores.PositionsItem itempos in NorenStores.positionsViewModel.PositionsList)
                {
                    if (itempos.NetQty!=0 && itempos.mwItem.ScripInfo.ExpiryDate == selectedExpiry)
                    {
                        if (itempos.mwItem.OptionType == "PE" || itempos.mwItem.OptionType == "CE")
                        {
                            if (itempos.mwItem.UndScrip == undscrip)
                            {
                                positionsfiltered.Add(itempos);
                            }
                        }
                    }
                }
                // Each of the three calls clears its own collection first, so an empty filter
                // result leaves the chart, the columns and the rows all empty.
                BindPayOffGraph(positionsfiltered);
                BindPayOffColumns(positionsfiltered);
                BindPayOffGraphList(positionsfiltered);
            }

            /// <summary>
            /// Wires the view's search so that choosing a scrip calls
            /// prppn_posPayoffGraph_mwobj_event_SubscribeTouchline, subscribes to exchange changes,
            /// and appends the option exchanges, selecting the first by default.
            /// </summary>
            public void BindPayOffGraph(PosPayOffGraph Payoffgraph)
            {
                m_view = Payoffgraph;
                m_view.scripSearch.SetOkName(NorenStores.scripsDb);
                m_view.scripSearch.SetUniqueKeySearch(false);
                m_view.scripSearch.SetSymbolNameSearch();
                m_view.scripSearch.Callback(prppn_posPayoffGraph_mwobj_event_SubscribeTouchline);
                m_view.scripSearch.SetSearchKey("");
                m_view.cmbLeft.SelectionChanged += Cb_Exch_SelectionChanged;
                // The ?. keeps a null list from throwing; in that case selectedExch stays unset.
                List<object>? tempoptexch = ScripsStore.GetOptionExchanges();
                    if (tempoptexch?.Count>0)
                    {
                        foreach (object exch in tempoptexch)
                        {
                            optionExchSrc.Add(exch.ToString());
                        }

                        selectedExch = optionExchSrc[0];
                    }
            }
            /// <summary>
            /// Stores the scrip chosen in the search as currentmwitem, then rebuilds the expiry
            /// list for the selected exchange and that scrip's symbol name.
            /// </summary>
            private void BindPayOffExpColumn()
            {
                UFT_Stores.MarketWatchItem? temp_mwitem = m_view?.scripSearch.GetSelectedItem();
                UFT_Stores.MarketWatchItem? undScrip = m_view?.scripSearch.GetSelectedItem()?.UndScrip;
                List<object> tempexpdates;
                string? symname = temp_mwitem?.ScripInfo.SymbolName;
                        currentmwitem = temp_mwitem;
                        expDateSrc.Clear();
                        tempexpdates = ScripsStore.GetExpiries(selectedExch, symname);
                        // If no expiries are found the list stays empty and selectedExpiry keeps
                        // its previous value.
                        if (tempexpdates?.Count > 0)
                        {
                            foreach (object exp in tempexpdates)
                            {
                                expDateSrc.Add(exp.ToString());
                            }

                            selectedExpiry = expDateSrc[0];
                        }
            }


            /// <summary>
            /// Preselects from a single position: it sets that position's exchange, puts its scrip
            /// into the search, and appends its symbol's expiries. It then forces selectedExpiry to
            /// the position's own expiry, whether or not that expiry is in the list.
            /// </summary>
            public void BindPayOffGraph(UFT_Stores.PositionsItem itempos)
            {
                if (itempos !=null)
                {
                    selectedExch = itempos.ExchSeg;
                    m_view.scripSearch.SetScrip(itempos.ExchSeg,itempos.Token,true);
                    List<object>? tempexpdates = ScripsStore.GetExpiries(selectedExch, itempos.mwItem.ScripInfo.SymbolName);
                    if (tempexpdates?.Count > 0)
                    {
                        foreach (object exp in tempexpdates)
                        {
                            expDateSrc.Add(exp.ToString());
                        }
                    }
                    selectedExpiry = itempos.mwItem.ScripInfo.ExpiryDate;
                }
            }

        /// <summary>
        /// A new exchange switches the search to symbol-with-expiry mode and sets a key built from
        /// the exchange; for exchange "ABC" the key is "Search_mwobj_ABC_ALL". An empty selection
        /// leaves the key unchanged.
        /// </summary>
        private void Cb_Exch_SelectionChanged(object sender, SelectionChangedEventArgs e)
            {
                m_view.scripSearch.SetSymbolNameSearchWithExpiry();
                if (string.IsNullOrEmpty(selectedExch))
                    return;
                m_view.scripSearch.SetSearchKey("Search_mwobj_"+ selectedExch +"_ALL");
            }

            /// <summary>
            /// Returns the strike prices as strings for the position's exchange, symbol and expiry.
            /// These strings are the x points for both the chart and the table.
            /// </summary>
            public List<string> getSingleLegPayoffValues(double ltp, UFT_Stores.PositionsItem itempos)
            {
                return NorenStores.scripsDb.GetStrikePrices(itempos.ExchSeg,itempos.mwItem.ScripInfo.SymbolName, itempos.mwItem.ScripInfo.ExpiryDate);
            }

            /// <summary>
            /// Rebuilds the single "P&amp;L" series. For each strike x, y is the sum over the
            /// positions of getgraph(x), each passed through GetInPreci(...,2), and the total is
            /// then rounded to 2 places. For example, legs returning 150 and -40 at strike 100 give
            /// the point (100, 110).
            /// </summary>
            public void BindPayOffGraph(ObservableCollection<UFT_Stores.PositionsItem> SelectedPositions)
            {
                double y_Axis;
                double x_axis;
                LineChartSeries _lineSeries;
                if (LineSeries.Count > 0)
                    LineSeries.Clear();

                if (SelectedPositions == null || SelectedPositions.Count == 0)
                    return;
                _lineSeries = new LineChartSeries();
                _lineSeries.Values = new ObservableCollection<LineChart>();
                _lineSeries.LineName = "P&L";
                // Only the first position decides the x points. If that position lacks mwItem or
                // UndScrip, no series is added at all, even when later positions are complete.
                if (SelectedPositions[0].mwItem != null && SelectedPositions[0].mwItem.UndScrip != null)
                {
                    foreach (string? varpayoff in getSingleLegPayoffValues(SelectedPositions[0].mwItem.UndScrip.LTP,SelectedPositions[0]))
                    {
                        y_Axis = 0;
                        
                        x_axis = MilaBex.UFT_Convertor.GetDoubleValue(varpayoff);
                        foreach (UFT_Stores.PositionsItem itempos in SelectedPositions)
                        {
                            // Legs with zero quantity or missing scrip data add nothing to y at
                            // this price.
                            if (itempos.NetQty != 0 && itempos.mwItem != null && itempos.mwItem.ScripInfo != null && itempos.mwItem.UndScrip != null)
                            {
                                y_Axis += MilaBex.UFT_Convertor.GetInPreci(itempos.getgraph(x_axis),2);
                            }
                        }
                        
                        _lineSeries.Values.Add(new LineChart() { X_axis = x_axis, Y_axis = Math.Round(y_Axis, 2) });
                    }
                    LineSeries.Add(_lineSeries);
                }
            }

            public void UpdateTitles(string windowTitle, string xAxisName, string yAxisName)
            {
                if (!string.IsNullOrEmpty(windowTitle))
                    WindowTitle = windowTitle;
                if (!string.IsNullOrEmpty(xAxisName))
                    XAxisName = xAxisName;
                if (!string.IsNullOrEmpty(yAxisName))
                    YAxisName = yAxisName;
            }
            /// <summary>
            /// Columns are "Spot Price", then "Total_PNL", then one column per non-EQ position
            /// named OptionType_StrikePrice_ExpiryDate_Product. These names must stay equal to the
            /// row keys that BindPayOffGraphList builds, or the cells will not bind.
            /// </summary>
            public void BindPayOffColumns(ObservableCollection<UFT_Stores.PositionsItem> SelectedPositions)
            {
                if (PayOffColumns.Count > 0)
                    PayOffColumns.Clear();

                if (SelectedPositions == null || SelectedPositions.Count == 0)
                    return;

                PayOffColumns.Add(new GridColumn("Spot Price"));
                PayOffColumns.Add(new GridColumn("Total_PNL"));
                foreach (UFT_Stores.PositionsItem itempos in SelectedPositions)
                {
                    if (itempos.mwItem.ScripInfo.OptionType != "EQ")
                        PayOffColumns.Add(new GridColumn(itempos.mwItem.ScripInfo.OptionType + "_" + itempos.mwItem.ScripInfo.StrikePrice.ToString() + "_" + itempos.mwItem.ScripInfo.ExpiryDate + "_" + itempos.Product));
                }
            }

        

        /// <summary>
        /// Builds one row per strike. Each row holds the strike string under "Spot Price", each
        /// leg's value under its column name, and the sum under "Total_PNL".
        /// </summary>
        public void BindPayOffGraphList(ObservableCollection<UFT_Stores.PositionsItem> SelectedPositions)
            {
                IDictionary<string, object> keyValuePairs;
                double total_Value = 0;
                if (PayOffGraphList.Count > 0)
                    PayOffGraphList.Clear();

                // The row list is left empty when the first position has no UndScrip, which
                // matches how the chart handles it.
                if (SelectedPositions.Count > 0 && SelectedPositions[0].mwItem.UndScrip != null)
                {
                    foreach (string? spotprice in getSingleLegPayoffValues(SelectedPositions[0].mwItem.UndScrip.LTP, SelectedPositions[0]))
                    {
                        total_Value = 0;
                        keyValuePairs = new Dictionary<string, object>();
                        keyValuePairs.Add("Spot Price", spotprice);
                        double single_value = 0;
                        foreach (UFT_Stores.PositionsItem itempos in SelectedPositions)
                        {
                            
                            if (itempos.NetQty!=0 && itempos.mwItem != null && itempos.mwItem.ScripInfo != null && itempos.mwItem.UndScrip != null && itempos.NetQty != 0)
                            {
                                single_value = itempos.getgraph(MilaBex.UFT_Convertor.GetDoubleValue(spotprice));
                                total_Value += single_value;
                                string columnName = itempos.mwItem.ScripInfo.OptionType + "_" + itempos.mwItem.ScripInfo.StrikePrice.ToString() + "_" + itempos.mwItem.ScripInfo.ExpiryDate + "_" + itempos.Product;
                                // Two legs that produce the same column name share one key; the
                                // later leg's value overwrites the earlier one, while total_Value
                                // still includes both.
                                if (!keyValuePairs.ContainsKey(columnName))
                                {
                                    keyValuePairs.Add(columnName, MilaBex.UFT_Convertor.GetInPreci(single_value, 2));
                                                       
                                }
                                else
                                {
                                    keyValuePairs[columnName] = MilaBex.UFT_Convertor.GetInPreci(single_value, 2);
                                }
                                   
                                                  
                            }

                        }
                        // The total adds the unrounded leg values and applies precision once, so
                        // it can differ slightly from the sum of the displayed leg cells.
                        keyValuePairs.Add("Total_PNL", MilaBex.UFT_Convertor.GetInPreci(total_Value, 2));
                        PayOffGraphList.Add(keyValuePairs);
                    }
                }
            }

            #endregion

            #region Relay Commands

            /// <summary>
            /// Runs when cmdGetPayOffGraph executes.
            /// </summary>
            private void bconExcecutePaoffGraph()
            {
                 BindPositionsToPayOffGraph();
            }

        #endregion

            /// <summary>
            /// Registered as the scrip search callback in BindPayOffGraph(PosPayOffGraph). It only
            /// refreshes the expiry list and currentmwitem.
            /// </summary>
            private void prppn_posPayoffGraph_mwobj_event_SubscribeTouchline()
            {
                BindPayOffExpColumn();
            }
        }

    #endregion
}
