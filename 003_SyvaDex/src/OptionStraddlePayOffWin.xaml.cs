/*
 * Computes expiry payoffs of options and futures and turns them into line-chart series for a
 * payoff chart bound to this view model. A per-instrument payoff is combined with a premium and a
 * signed quantity. It is summed over a set of instruments at each strike price from the scrip
 * database and plotted as one net series. Another path takes precomputed price and payoff arrays
 * and splits them into profit and loss series, with a zero line marking strikes. Both renderers
 * clear the shared LineSeries first, so each call replaces the previous chart; the title and axis
 * strings change only through setters that notify on a real change.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using SyvaDex.UFT_Stores;
using MilaBex;
using SyreVex;
using System.Windows.Media;
using System.Linq;

namespace SyvaDex
{
    public sealed class OptionStraddlePayOffViewModel : BaseWinViewModel
    {
        private ObservableCollection<LineChartSeries> _lineSeries;
        public ObservableCollection<LineChartSeries> LineSeries
        {
            get { return _lineSeries; }
            set
            {
                // Equals on two collections compares instances, so assigning the same collection
                // again raises no notification; changes to the contents are reported by the
                // ObservableCollection itself.
                if (Equals(_lineSeries, value)) return;
                _lineSeries = value;
                OnPropertyChanged(nameof(this.LineSeries));
            }
        }

        private string _xAxisTitle = "Strike Price";
        public string WindowTitle
        {
            get { return _xAxisTitle; }
            set
            {
                // The comparison is ordinal, so a value that differs only in letter case still
                // counts as a change and notifies.
                if (string.Equals(_xAxisTitle, value, StringComparison.Ordinal)) return;
                _xAxisTitle = value;
                OnPropertyChanged(nameof(this.WindowTitle));
            }
        }

        private string _xAxisName = "Underlying Price at Expiry";
        public string XAxisName
        {
            get { return _xAxisName; }
            set
            {
                if (string.Equals(_xAxisName, value, StringComparison.Ordinal)) return;
                _xAxisName = value;
                OnPropertyChanged(nameof(this.XAxisName));
            }
        }

        private string _yAxisName = "Straddle Payoff";
        public string YAxisName
        {
            get { return _yAxisName; }
            set
            {
                if (string.Equals(_yAxisName, value, StringComparison.Ordinal)) return;
                _yAxisName = value;
                OnPropertyChanged(nameof(this.YAxisName));
            }
        }

        public OptionStraddlePayOffViewModel()
        {
            // Created here so both render methods can call Clear and Add without a null check.
            LineSeries = new ObservableCollection<LineChartSeries>();
        }

        /// <summary>
        /// Gives the value at expiry for one instrument, where S is underlying_exptPrice. A call
        /// pays max(0, S − strike), a put pays max(0, strike − S), the future type pays max(0, S −
        /// LTP), and any other type yields 0. Example: a call with strike 100 at S = 120 gives 20,
        /// while the same put gives 0.
        /// </summary>
        public double GetOptionPayOff(double underlying_exptPrice, UFT_Stores.MarketWatchItem optionItem)
        {
            double payOff = 0;
            if (optionItem.ScripInfo.OptionType == UFTConstants.CE)
                payOff = Math.Max(0, underlying_exptPrice - optionItem.ScripInfo.StrikePrice);
            else if (optionItem.ScripInfo.OptionType == UFTConstants.PE)
                payOff = Math.Max(0, optionItem.ScripInfo.StrikePrice - underlying_exptPrice);
            else if (optionItem.ScripInfo.OptionType == UFTConstants.FUTURE_TYPE)
                payOff = Math.Max(0, underlying_exptPrice - optionItem.LTP);

            return payOff;
        }

        /// <summary>
        /// For a positive qty the result is (payoff − mtm) × qty, for a negative qty it is (mtm −
        /// payoff) × |qty|, and a qty of 0 returns 0. Example with payoff 20 and mtm 5: qty 50
        /// gives 750 and qty −50 gives −750.
        /// </summary>
        public double CalculateOptionStraddle(double undExptSpotPrice, double mtm, long qty, UFT_Stores.MarketWatchItem optionItem)
        {
            double grossPayoff = 0;
            if (qty > 0)
                grossPayoff = (GetOptionPayOff(undExptSpotPrice, optionItem) - mtm) * qty;
            else if (qty < 0)
                grossPayoff = (mtm - GetOptionPayOff(undExptSpotPrice, optionItem)) * qty * -1;

            return grossPayoff;
        }

        /// <summary>
        /// und_ltp and gross_payoff are parallel arrays of at least len entries, and len must be at
        /// least 2 because und_ltp[1] is read. streddlePrice needs at least numPosition entries.
        /// Each segment between neighbouring points goes to the blue profit series when both ends
        /// are ≥ 0, to the red loss series when both are &lt; 0, and is otherwise cut at its zero
        /// crossing.
        /// </summary>
        public void RenderChart22(int len, double[] und_ltp, double[] gross_payoff, int numPosition, double[] streddlePrice)
        {
            LineSeries.Clear();
            double LTP = 0;
            double Y_Axix = 0;
            LineChartSeries lineChartSeries_profit = new LineChartSeries()
            {
                LineColor = Brushes.DodgerBlue,
                Values = new ObservableCollection<LineChart>()
            };

            LineChartSeries lineChartSeries_loss = new LineChartSeries()
            {
                LineColor = Brushes.Red,
                Values = new ObservableCollection<LineChart>(),
            };


            string displayTooltip = "Strike Price: ";
            LineChartSeries lineChartSeries_ = new LineChartSeries()
            {
                Values = new ObservableCollection<LineChart>(),
                LineColor = Brushes.DarkSlateGray
            };
            double[] srikePrice1 = new double[numPosition]; 
            for (int i = 0; i < numPosition; i++)
            {
                // Strikes are rounded to two decimals before being plotted and listed in the
                // tooltip.
                srikePrice1[i] = GeneralConvertor.GetInPreci(streddlePrice[i],2);
            }

            LineChart lineChart;
            // The loop stops at len − 2 because each pass also reads the next point.
            for (int i = 0; i < len - 1; i++)
            {
                LTP = und_ltp[i];
                Y_Axix = gross_payoff[i];
                double LTP_next = und_ltp[i + 1];
                double Y_Axix_next = gross_payoff[i + 1];

                if (Y_Axix >= 0 && Y_Axix_next >= 0)
                    lineChartSeries_profit.Values.Add(new LineChart() { X_axis = LTP, Y_axis = Y_Axix });

                else if (Y_Axix < 0 && Y_Axix_next < 0)
                    lineChartSeries_loss.Values.Add(new LineChart() { X_axis = LTP, Y_axis = Y_Axix });

                else
                {
                    // The signs differ here, so Y_Axix − Y_Axix_next is never zero. This is linear
                    // interpolation: with LTP 100 at y 10 and the next point 110 at −30, the
                    // fraction is 10 / 40 = 0.25, so the crossing falls at x = 102.5.
                    double slope = Y_Axix / (Y_Axix - Y_Axix_next);
                    double Loss_pt_X_axix = LTP + (slope * (LTP_next - LTP));
                    lineChart = new LineChart() { X_axis = Loss_pt_X_axix, Y_axis = 0 };

                    // The shared zero point ends one series and starts the other, so the blue and
                    // red lines meet on the axis. A start value of exactly 0 takes this branch
                    // with fraction 0, which puts the crossing at LTP.
                    if (Y_Axix >= 0)
                    {
                        lineChartSeries_profit.Values.Add(new LineChart() { X_axis = LTP, Y_axis = Y_Axix });
                        lineChartSeries_profit.Values.Add(lineChart);
                        lineChartSeries_loss.Values.Add(lineChart);
                    }
                    else
                    {
                        lineChartSeries_loss.Values.Add(new LineChart() { X_axis = LTP, Y_axis = Y_Axix });
                        lineChartSeries_loss.Values.Add(lineChart);
                        lineChartSeries_profit.Values.Add(lineChart);
                    }
                }
            }

            // This is half the spacing of the first two prices, used to extend the grey zero line
            // past the last price; prices 100 and 110 give 5.
            double dalta = (und_ltp[1] - und_ltp[0]) / 2;
            lineChartSeries_.Values.Add(new LineChart() {  X_axis = und_ltp[0], Y_axis = 0 });
            for (int wrs = 0; wrs < numPosition; wrs++)
            {
                LineChart lineChart11 = new LineChart();
                lineChart11.X_axis = srikePrice1[wrs];
                lineChart11.Y_axis = 0;
                lineChartSeries_.Values.Add(lineChart11);
                // With strikes 100 and 110 the tooltip reads "Strike Price: , (100), (110)".
                displayTooltip += $", ({srikePrice1[wrs]})";
            }

            lineChartSeries_.Values.Add(new LineChart() { X_axis = und_ltp[len - 1] + dalta, Y_axis = 0 });
            lineChartSeries_.LineName = displayTooltip;

            LineSeries.Add(lineChartSeries_profit);
            LineSeries.Add(lineChartSeries_loss);
            LineSeries.Add(lineChartSeries_);
        }

        /// <summary>
        /// Plots one "Net Payoff" series. At each strike price listed for the first item's
        /// exchange, symbol and expiry, it sums every item's CalculateOptionStraddle result, using
        /// that item's LTP as the premium and the same netQty for all items. Items that are null or
        /// lack ScripInfo or UndScrip are skipped, and a netQty of 0 skips them all, leaving every
        /// point at 0.
        /// </summary>
        public void RenderOptionPayOff(ObservableCollection<MarketWatchItem> optionItems, long netQty)
        {
            if (LineSeries.Count > 0)
                LineSeries.Clear();

            if (optionItems == null || optionItems.Count == 0)
                return;
            
            LineChartSeries lineChartAll = new LineChartSeries();
            lineChartAll.Values = new ObservableCollection<LineChart>();
            lineChartAll.LineName = "Net Payoff";

            // A null first item, or one without UndScrip, leaves the chart empty even if later
            // items are valid.
            if (optionItems[0]!=null && optionItems[0].UndScrip != null)
            {
                foreach (string spti in GeneratePriceRange(optionItems[0].UndScrip.LTP, optionItems[0]))
                {
                    double lastTotalGrossPayoff = 0;
                    // Strike prices arrive as strings and are converted back to doubles for the x
                    // value.
                    double undSpotPrice = UFT_Convertor.GetDoubleValue(spti);
                    foreach (MarketWatchItem option in optionItems)
                    {
                        if (netQty == 0 || option == null || option.ScripInfo == null || option.UndScrip == null)
                            continue;

                        // Each item's contribution is rounded to two decimals before summing, and
                        // the sum is rounded again.
                        lastTotalGrossPayoff += UFT_Convertor.GetInPreci(CalculateOptionStraddle(undSpotPrice, option.LTP, netQty, option), 2);

                    }
                    LineChart lineChart11 = new LineChart();
                    lineChart11.X_axis = undSpotPrice;
                    lineChart11.Y_axis = Math.Round(lastTotalGrossPayoff, 2);
                    lineChartAll.Values.Add(lineChart11);
                }

                LineSeries.Add(lineChartAll);
            }
        }

        /// <summary>
        /// Returns twenty rounded prices: lastPrice minus, then plus, k × lastPrice for k in 1, 2,
        /// 5, 10, 15, 20, 25, 30, 35, 50. For lastPrice 100 these run 0, −100, −400 … and then 200,
        /// 300, 600 ….
        /// </summary>
        public List<double> numList(double lastPrice)
        {
            return new List<double> { Math.Round(lastPrice - (1 * lastPrice)), Math.Round(lastPrice - (2 * lastPrice)), Math.Round(lastPrice - (5 * lastPrice)), Math.Round(lastPrice - (10 * lastPrice)), Math.Round(lastPrice - (15 * lastPrice)), Math.Round(lastPrice - (20 * lastPrice)), Math.Round(lastPrice - (25 * lastPrice)), Math.Round(lastPrice - (30 * lastPrice)), Math.Round(lastPrice - (35 * lastPrice)), Math.Round(lastPrice - (50 * lastPrice)),  Math.Round(lastPrice + (1 * lastPrice)), Math.Round(lastPrice + (2 * lastPrice)), Math.Round(lastPrice + (5 * lastPrice)), Math.Round(lastPrice + (10 * lastPrice)), Math.Round(lastPrice + (15 * lastPrice)), Math.Round(lastPrice + (20 * lastPrice)), Math.Round(lastPrice + (25 * lastPrice)), Math.Round(lastPrice + (30 * lastPrice)), Math.Round(lastPrice + (35 * lastPrice)), Math.Round(lastPrice + (50 * lastPrice)) };
        }

        /// <summary>
        /// Null or empty arguments keep the current text, so a caller can change one label at a
        /// time.
        /// </summary>
        public void UpdateTitleSeries(string titleName, string xAxisName, string yAxxisName)
        {
            if (!string.IsNullOrEmpty(titleName))
                WindowTitle = titleName;

            if (!string.IsNullOrEmpty(xAxisName))
                XAxisName = xAxisName;

            if (!string.IsNullOrEmpty(yAxxisName))
                YAxisName = yAxxisName;
        }

        /// <summary>
        /// The x points are the scrip database's strike list for the item's exchange, symbol name
        /// and expiry date.
        /// </summary>
        public List<string> GeneratePriceRange(double lastPrice, UFT_Stores.MarketWatchItem optionItem)
        {
            return NorenStores.scripsDb.GetStrikePrices(optionItem.Exchange, optionItem.ScripInfo.SymbolName, optionItem.ScripInfo.ExpiryDate);
        }

    }
}
