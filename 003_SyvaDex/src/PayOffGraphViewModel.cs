/*
 * View model that fills LineSeries with one chart series per call, replacing whatever was there.
 * The two-argument setdata sums each position's EvaluatePNL at every strike price listed for the
 * first position's symbol and expiry. The one-argument setdata instead plots
 * BlackScholesGreeks.BsVolaFwdRate values at strikes picked near the underlying LTP. That
 * calculation uses the settle date, expiry, a risk-free rate read from settings and the
 * VolatalityLow/High bounds. LoadAxisNames only overrides the title and axis labels with non-empty
 * values, so the field defaults remain otherwise.
 */
namespace SyvaDex;

public sealed class PayOffGraphViewModel : BaseWinViewModel
{
    private ObservableCollection<LineChartSeries> _LineSeries;
    private DateTime _ExpiryDate;
    private string _Window_Title = "Payoff Graph";
    private string _X_axis_Name = "asset price / expiration";
    private string _Y_axis_Name = "option payoff";
    /// <summary>
    /// Lower and upper bounds passed to BsVolaFwdRate in the one-argument setdata.
    /// </summary>
    private double _VolatalityLow = 0.00000001;
    private double _VolatalityHigh = 7;
    /// <summary>
    /// Start date for the time-to-expiry calculation; it defaults to the date the view model is
    /// created.
    /// </summary>
    private DateTime _SettleDate = DateTime.Today;

    public PayOffGraphViewModel() { LineSeries = new ObservableCollection<LineChartSeries>(); }

    public ObservableCollection<LineChartSeries> LineSeries { get => _LineSeries; private set => SetProperty(ref _LineSeries, value); }
    public string WindowTitle { get => _Window_Title; set => SetProperty(ref _Window_Title, value); }
    public string XAxisName { get => _X_axis_Name; set => SetProperty(ref _X_axis_Name, value); }
    public string YAxisName { get => _Y_axis_Name; set => SetProperty(ref _Y_axis_Name, value); }

    /// <summary>
    /// The ltp argument is not used; the result is the strike price list for the position's
    /// exchange segment, symbol and expiry, as strings that callers parse.
    /// </summary>
    public List<string> GetPNLRange(double ltp, PositionsItem position)
    {
        var startEndPrice = NorenStores.scripsDb.GetStrikePrices(position.ExchSeg, position.mwItem.ScripInfo.SymbolName, position.mwItem.ScripInfo.ExpiryDate);
        return startEndPrice;
    }
    public void setdata(ObservableCollection<PositionsItem> positionsItems, bool isStockSelect)
    {
        // Clearing happens before the null/empty check, so passing no positions empties the chart.
        if (LineSeries.Count > 0) { LineSeries.Clear(); }

        if (positionsItems == null || positionsItems.Count == 0)
        {
            return;
        }

        // This branch adds a "NET VALUE" series only when the first position has mwItem and
        // UndScrip. The else branch always adds a series, even an empty, unnamed one.
        if (isStockSelect)
        {
            var lseries1 = new LineChartSeries();
            lseries1.Values = new();
            lseries1.LineName = "NET VALUE";

            if (positionsItems[0].mwItem != null && positionsItems[0].mwItem.UndScrip != null)
            {
                // One point per listed strike price: X is the strike and Y is the summed PNL of
                // all positions at that price. For example, three listed strikes give three
                // points.
                foreach (var go_pnl in GetPNLRange(positionsItems[0].mwItem.UndScrip.LTP, positionsItems[0]))
                {
                    double total_option_pnl = 0;
                    double range = MilaBex.UFT_Convertor.GetDoubleValue(go_pnl);

                    foreach (var po_item in positionsItems)
                    {
                        // Positions with zero NetQty or missing scrip data add nothing to the
                        // total at that price.
                        if (po_item.NetQty != 0 && po_item.mwItem != null && po_item.mwItem.ScripInfo != null && po_item.mwItem.UndScrip != null)
                        {
                            total_option_pnl = total_option_pnl + MilaBex.UFT_Convertor.GetInPreci(po_item.EvaluatePNL(range), 2);
                        }
                    }

                    var add_points = new LineChart();
                    add_points.X_axis = range;
                    add_points.Y_axis = Math.Round(total_option_pnl, 2);
                    lseries1.Values.Add(add_points);
                }

                LineSeries.Add(lseries1);
            }

        }
        else
        {
            // Only the first position decides the price range and the data checks, but the inner
            // loop still sums over every position.
            var positionitem = positionsItems[0];
            if (positionitem == null)
            {
                return;
            }

            var lseries = new LineChartSeries();
            lseries.Values = new();

            if (positionitem.mwItem != null && positionitem.mwItem.ScripInfo != null && positionitem.mwItem.UndScrip != null)
            {
                foreach (var go_pnl in GetPNLRange(positionsItems[0].mwItem.UndScrip.LTP, positionsItems[0]))
                {
                    double total_option_pnl = 0.00f;
                    double range = MilaBex.UFT_Convertor.GetDoubleValue(go_pnl);

                    foreach (var po_item in positionsItems)
                    {
                        if (po_item.NetQty != 0 && po_item.mwItem != null && po_item.mwItem.ScripInfo != null && po_item.mwItem.UndScrip != null)
                        {
                            total_option_pnl = total_option_pnl + MilaBex.UFT_Convertor.GetInPreci(po_item.EvaluatePNL(range), 2);
                        }
                    }

                    var add_points = new LineChart();
                    add_points.X_axis = range;
                    // Unlike the stock branch, the sum is not rounded again here.
                    add_points.Y_axis = total_option_pnl;
                    lseries.Values.Add(add_points);
                }

            }
            LineSeries.Add(lseries);
        }
    }

    public void LoadAxisNames(string title, string xaxis, string yaxis)
    {
        if (!string.IsNullOrEmpty(title)) { WindowTitle = title; }
        if (!string.IsNullOrEmpty(xaxis)) { XAxisName = xaxis; }
        if (!string.IsNullOrEmpty(yaxis)) { YAxisName = yaxis; }
    }

    public double VolatalityLow { get => _VolatalityLow; set { if (_VolatalityLow == value) { return; } SetProperty(ref _VolatalityLow, value); } }
    public double VolatalityHigh { get => _VolatalityHigh; set { if (_VolatalityHigh == value) { return; } SetProperty(ref _VolatalityHigh, value); } }
    public DateTime ExpiryDate { get => _ExpiryDate; set { if (DateTime.Equals(_ExpiryDate, value)) { return; } SetProperty(ref _ExpiryDate, value); } }
    public DateTime SettleDate { get => _SettleDate; set { if (DateTime.Equals(_SettleDate, value)) { return; } SetProperty(ref _SettleDate, value); } }

    public void setdata(ObservableCollection<PositionsItem> positionsItems)
    {
        var blackScholesGreeks = new BlackScholesGreeks();
        if (LineSeries.Count > 0) { LineSeries.Clear(); }

        if (positionsItems.Count > 0)
        {
            var positionitem = positionsItems[0];
            if (positionitem == null)
            {
                return;
            }

            // Without an expiry string, maturity defaults to today. Convert.ToDateTime parses with
            // the current culture and throws on text it cannot read.
            DateTime maturityDate = DateTime.Today;
            if (!string.IsNullOrEmpty(positionitem.mwItem?.ScripInfo?.ExpiryDate))
            {
                maturityDate = Convert.ToDateTime(positionitem.mwItem.ScripInfo.ExpiryDate);
            }
            TimeSpan days_to_maturity = (maturityDate - SettleDate);
            var plus_one = (NorenStores.settingsStore.GetValue(UFTConstants.ExpiryCode, false)) ? 1 : 0;

            // Worked example: expiry 30 days after SettleDate with the ExpiryCode setting on gives
            // (30 + 1) / 365 ≈ 0.0849 years.
            var years_to_maturity = (days_to_maturity.TotalDays + plus_one) / 365;
            // The rate is taken as the parsed settings string; its default is "7.25".
            var interest_rate = MilaBex.UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.glRFRatperc, "7.25"));
            double dividend_yeild = 0;
            var volatalitylow = VolatalityLow;
            var volatalityhigh = VolatalityHigh;

            var lseries = new LineChartSeries();
            lseries.Values = new();

            if (positionitem.mwItem != null && positionitem.mwItem.ScripInfo != null && positionitem.mwItem.UndScrip != null)
            {
                var rangeend = NorenStores.scripsDb.GetStrikePrices(positionitem.ExchSeg, positionitem.mwItem.ScripInfo.SymbolName, positionitem.mwItem.ScripInfo.ExpiryDate);
                var label = positionitem.TradingSymbol;
                double ltp = positionitem.mwItem.UndScrip.LTP;
                // Ten candidate strikes from 80% to 125% of the underlying LTP in 5% steps, each
                // rounded. For example, an LTP of 20000 gives 16000, 17000 … 24000, 25000.
                var strike = new List<double>() { 
                    Math.Round(0.80 * ltp),
                    Math.Round(0.85 * ltp),
                    Math.Round(0.90 * ltp),
                    Math.Round(0.95 * ltp),
                    Math.Round(ltp),
                    Math.Round(1.05 * ltp),
                    Math.Round(1.10 * ltp),
                    Math.Round(1.15 * ltp),
                    Math.Round(1.20 * ltp),
                    Math.Round(1.25 * ltp),
                };
                foreach (var s in strike)
                {
                    // Each candidate maps to the first listed strike strictly above it, in list
                    // order. Sparse strikes can give duplicates: with only 15000, 20000 and 25000
                    // listed, 16000 through 19000 all map to 20000.
                    foreach (var to in rangeend)
                    {
                        if (s < double.Parse(to))
                        {
                            double final_val = double.Parse(to);
                            var add_points = new LineChart();
                            add_points.X_axis = final_val;
                            var strikeScrip = ScripsStore.GetDerivative(positionitem.ExchSeg,
                                positionitem.mwItem.ScripInfo.InstrumentName,
                                positionitem.mwItem.ScripInfo.SymbolName, positionitem.mwItem.ScripInfo.OptionType,
                                final_val.ToString(), positionitem.mwItem.ScripInfo.ExpiryDate, false);
                            // If no derivative exists at that strike, the candidate is dropped
                            // without trying a later strike.
                            if (strikeScrip == null)
                            {
                                break;
                            }
                            // Only "CE" is treated as a call; every other option type is priced as
                            // 'P'.
                            if (positionitem.mwItem.ScripInfo.OptionType == "CE")
                            {
                                add_points.Y_axis = blackScholesGreeks.BsVolaFwdRate(positionitem.mwItem.UndScrip.LTP, final_val,
                                    years_to_maturity, interest_rate, dividend_yeild,
                                    volatalitylow, volatalityhigh, strikeScrip.LTP, 'C');
                            }
                            else
                            {
                                add_points.Y_axis = blackScholesGreeks.BsVolaFwdRate(positionitem.mwItem.UndScrip.LTP, final_val,
                                    years_to_maturity, interest_rate, dividend_yeild,
                                    volatalitylow, volatalityhigh, strikeScrip.LTP, 'P');
                            }

                            lseries.Values.Add(add_points);
                            // The series is named after the first position's trading symbol once
                            // at least one point is added; otherwise it keeps no name.
                            lseries.LineName = label;
                            break;
                        }
                    }
                }
            }
            // The series is added even when no point was produced.
            LineSeries.Add(lseries);
        }
    }
}
