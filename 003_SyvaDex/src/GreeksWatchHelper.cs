/*
 * Computes option Greeks for market watch rows and writes them back to the rows.
 * RegisterGridOption stores the view model, makes the IV and Greek grid columns visible, and
 * starts a 3-second timer. On each tick the rows are copied on the UI thread, and SolveGreeks then
 * runs on the thread pool. For each row it picks the IV and the underlying price according to the
 * same setting, and sends each row's results back to the UI thread. Class-wide static fields hold
 * the view model, the timer and the pricing inputs, so StoregMarketList or RegisterGridOption must
 * run before the first tick.
 */
using CozyMQ;
using DevExpress.Xpf.Charts;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using SyreVex;
using SyvaDex.UFT_Stores;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    public static partial class GreeksWatchHelper
    {
        public static System.Windows.Threading.DispatcherTimer timer = null;
        static double Underlying = 0;
        static DateTime expiryDate;
        static SyvaDex.UFT_Stores.MarketWatchViewModel MktList = null;
        #region DonotTouch
        /// <summary>
        /// Read and written only in the Tick handler, which runs on the dispatcher thread both
        /// before and after its awaits, so a plain bool is enough to stop passes from overlapping.
        /// </summary>
        static bool runLock = false;

        /// <summary>
        /// Read from the settings store once, when the type is first used; changing the setting
        /// later does not update this field.
        /// </summary>
        static double volatality = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.IVOverTwoDaysPreDefLTPKey, $"{ExchangeConstants.NSE_Name}?{nameof(UFTConstants.OCreek)}"));
        static double YearTimeToExpiration = 0.00000001;
        static double TimeIn252Days = 7;
        /// <summary>
        /// Read once at type initialization; SolveGreeks reads the same setting again into a local
        /// on every pass, so it does not use this field.
        /// </summary>
        static double riskFreeRate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.RateofIntrestKey, $"{ExchangeConstants.NSE_Name}?{nameof(UFTConstants.OCreek)}"));
        static DateTime settleDate = DateTime.Today;
        #endregion

        /// <summary>
        /// SolveGreeks overwrites this for every row, so outside a pass it holds the underlying
        /// price of the last row processed.
        /// </summary>
        public static double GreeksUnderlying { get => Underlying; set => Underlying = value; }
        public static double Volatality { get => volatality; set => volatality = value; }
        public static double GreeksTimeTo365days { get => YearTimeToExpiration; set => YearTimeToExpiration = value; }
        public static double GreeksTimeTo252days { get => TimeIn252Days; set => TimeIn252Days = value; }
        public static double RiskFreeRate { get => riskFreeRate; set => riskFreeRate = value; }
        public static DateTime ExpiryDate { get => expiryDate; set => expiryDate = value; }
        /// <summary>
        /// Starts as the date the type was first used and changes only through this setter;
        /// SolveGreeks measures time to expiry from it.
        /// </summary>
        public static DateTime SettleDate { get => settleDate; set => settleDate = value; }
        /// <summary>
        /// Returns null until StoregMarketList has been called.
        /// </summary>
        public static MarketWatchViewModel MarketWatchGreeks() => MktList;
        public static void StoregMarketList(MarketWatchViewModel _mktWatch)
        {
            MktList = _mktWatch;
        }
        /// <summary>
        /// Casts the market watch grid to a DevExpress GridControl and shows the six IV and Greek
        /// columns, also listing them in the column chooser, before starting the timer.
        /// </summary>
        public static void RegisterGridOption(MarketWatchViewModel _mktWatch, MarketWatch mktWatchUC)
        {
            StoregMarketList(_mktWatch);
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnIV"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnIV"].ShowInColumnChooser = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnDelta"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnDelta"].ShowInColumnChooser = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnVega"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnVega"].ShowInColumnChooser = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnTheta"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnTheta"].ShowInColumnChooser = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnGamma"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnGamma"].ShowInColumnChooser = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnRho"].Visible = true;
            ((DevExpress.Xpf.Grid.GridControl)mktWatchUC._MrktWatchGridBx).Columns["ColumnRho"].ShowInColumnChooser = true;

            StartPillars();
        }

        public static void StartPillars()
        {
            // A DispatcherTimer ticks on the dispatcher of the thread that creates it, so this
            // must be called from the UI thread. Each call makes a new timer.
            timer = new System.Windows.Threading.DispatcherTimer();
            timer.Interval = System.TimeSpan.FromMilliseconds(3000);
            timer.Tick += async (sender, args) =>
            {
                // A tick that arrives while the previous pass is still awaiting SolveGreeks is
                // dropped instead of queued.
                if (runLock) return;
                runLock = true;
                try
                {
                    List<MarketWatchItem> mktList = null;

                    await Application.Current.Dispatcher.InvokeAsync(() =>
                    {

                        // Copying the collection with ToList on the UI thread lets the background
                        // loop enumerate a fixed list while the grid's collection keeps changing.
                        mktList = MarketWatchGreeks().MrktWatchList.ToList();

                    });
                    await Task.Run(() =>
                    {
                        // Runs the pricing loop off the UI thread. Only the per-row writes are
                        // marshalled back, inside SolveGreeks.
                        SolveGreeks(mktList);
                    });
                }
                finally
                {
                    // Resetting in finally means an exception in one pass does not block all later
                    // ticks.
                    runLock = false;
                }
            };
            timer.Start();
        }

        public static void StopPillars()
        {
            timer.Stop();
        }

        /// <summary>
        /// For each row the IV comes from GetIvValueFromQuote as a fraction, and the time to expiry
        /// is in years. The underlying is the matching future's LTP or the row's UndScrip LTP.
        /// Greeks are set only when the underlying and the time are both positive.
        /// </summary>
        public static void SolveGreeks(List<MarketWatchItem> gQuoteDicList)
        {
            BlackScholesGreeks blackScholesGreeks = new BlackScholesGreeks();
            double RiskFreeRate = UFT_Convertor.GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.RateofIntrestKey, $"{ExchangeConstants.NSE_Name}?{nameof(UFTConstants.OCreek)}"));
            // When calendar-days-only is enabled, one extra day is added to the time to expiry: an
            // expiry 10 days after SettleDate gives (10 + 1) / 365 ≈ 0.0301 years instead of 10 /
            // 365 ≈ 0.0274.
            double schemaOffset = NorenStores.settingsStore.GetValue(UFTConstants.IsCalenderDaysOnly_IV, false) ? 1.0 : 0.0;
            // Dividend yield is fixed at zero for every row.
            double DividendYield = 0;
            foreach (var _symbol in gQuoteDicList)
            {
                if (_symbol is null) continue;
                var _ivVal = GetIvValueFromQuote(_symbol);
                // A null IV becomes 0 before scaling with DefaultIVDivider. The division by 100
                // then turns a percentage into a fraction, e.g. 18 becomes 0.18.
                var ivVal = UFT_Convertor.GetInPreci(_ivVal ?? 0, MarketWatchItem.DefaultIVDivider);
                ivVal = ivVal / 100;
                
                bool usefuture = IsUseFutureForUnderlying();

                // Without an exchange expiry, the expiry is today. With SettleDate also today, the
                // time is 0, or 1/365 when calendar-days-only is on.
                DateTime expirydate = DateTime.Today;
                if (!string.IsNullOrEmpty(_symbol.ScripInfo.ExchExpiryDate))
                {
                    // The expiry string is parsed as Unix time, converted from UTC to INDIAN_ZONE,
                    // and then cut to the date, so the time of day plays no part in the day count.
                    expirydate = System.TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(UFT_Convertor.GetULongValue(_symbol.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE);
                    expirydate = expirydate.Date;
                }
                TimeSpan timeToExpire = expirydate - SettleDate;
                double timeToExpirationInYears = (timeToExpire.TotalDays + schemaOffset) / 365; 

                // Reset for each row, so a row with no future or no underlying gets 0 and skips
                // the Greeks instead of reusing the previous row's price.
                GreeksUnderlying = 0;
                if (usefuture)
                {
                    // Finds the future with the same exchange, symbol name and expiry as the
                    // option.
                    MarketWatchItem nfoUndr = ScripsStore.GetFuture(_symbol.Exchange, _symbol.ScripInfo.SymbolName, _symbol.ExpiryDate);
                    if (nfoUndr is not null)
                    {
                        GreeksUnderlying = nfoUndr.LTP;
                    }
                }
                else
                {
                    if (_symbol.UndScrip != null)
                    {
                        GreeksUnderlying = _symbol.UndScrip.LTP;
                    }
                }

                // Invoke is synchronous, so the loop waits for each row's properties to be set on
                // the UI thread before moving on. Rows that are not "C" or "P", or that fail the
                // positive checks, keep their earlier Greeks.
                Application.Current.Dispatcher.Invoke(()=>{
                    if (_symbol.ScripInfo.OptionType == "C")
                    {
                        //Call Option  
                        if (GreeksUnderlying > 0 && timeToExpirationInYears > 0)
                        {
                            //Delta          
                            _symbol.Delta = blackScholesGreeks.BsDeltaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'C');
                            //Gamma           
                            _symbol.Gamma = blackScholesGreeks.BsGammaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal);
                            // Vega           
                            _symbol.Vega = GreeksRoundVega(blackScholesGreeks.BsVegaForwardRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal));
                            //Theta          
                            _symbol.Theta = GreeksRoundTheta(blackScholesGreeks.BsThetaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'C'));
                            //Rho           
                            _symbol.Rho = GreeksRoundVega(blackScholesGreeks.BsRhoRateFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'C'));
                        }
                    }
                    else if (_symbol.ScripInfo.OptionType == "P")
                    {
                        // Same as the call branch except that 'P' is passed to delta, theta and
                        // rho; gamma and vega take no option type.
                        if (GreeksUnderlying > 0 && timeToExpirationInYears > 0)
                        {
                            //Delta          
                            _symbol.Delta = blackScholesGreeks.BsDeltaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'P');
                            //Gamma           
                            _symbol.Gamma = blackScholesGreeks.BsGammaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal);
                            // Vega           
                            _symbol.Vega = GreeksRoundVega(blackScholesGreeks.BsVegaForwardRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal));
                            //Theta          
                            _symbol.Theta = GreeksRoundTheta(blackScholesGreeks.BsThetaFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'P'));
                            //Rho           
                            _symbol.Rho = GreeksRoundVega(blackScholesGreeks.BsRhoRateFwdRate(GreeksUnderlying, _symbol.ScripInfo.StrikePrice, timeToExpirationInYears, RiskFreeRate, DividendYield, ivVal, 'P'));
                        }
                    }
                    // Runs for every non-null row, whether or not any Greeks were recomputed on
                    // this pass.
                    MarketWatchGreeks_QuoteUpdate(_symbol);
                });
            }
        }

        /// <summary>
        /// Maps the underlying-choice setting to one of six IV fields on the row: cash or future
        /// basis, each from LTP, ask or bid. A setting value that matches none of them returns 0,
        /// not null.
        /// </summary>
        public static double? GetIvValueFromQuote(MarketWatchItem gQuoteDic)
        {
            string futforIV = NorenStores.settingsStore.GetValue(UFTConstants.UseFutureAsUnderlyingKey, nameof(UFTConstants.CashfutureastheUnderlying_LTP));
            if (futforIV == nameof(UFTConstants.CashfutureastheUnderlying_LTP))
            {
                return gQuoteDic.Ltp_IvCash;
            }
            else if (futforIV == nameof(UFTConstants.CashfutureastheUnderlying_Ask))
            {
                return gQuoteDic.Ask_IvCash;
            }
            else if (futforIV == nameof(UFTConstants.CashfutureastheUnderlying_Bid))
            {
                return gQuoteDic.Bid_IvCash;
            }
            else if (futforIV == nameof(UFTConstants.FutureastheUnderlying_LTP))
            {
                return gQuoteDic.Ltp_IvFut;
            }
            else if (futforIV == nameof(UFTConstants.FutureastheUnderlying_Ask))
            {
                return gQuoteDic.Ask_IvFut;
            }
            else if (futforIV== nameof(UFTConstants.FutureastheUnderlying_Bid))
            {
                return gQuoteDic.Bid_IvFut;
            }
            return 0;
        }

        /// <summary>
        /// Reads the same setting as GetIvValueFromQuote, so the underlying price comes from the
        /// future exactly when the IV field on the future basis was chosen.
        /// </summary>
        public static bool IsUseFutureForUnderlying()
        {
            string futforIV = NorenStores.settingsStore.GetValue(UFTConstants.UseFutureAsUnderlyingKey, nameof(UFTConstants.CashfutureastheUnderlying_LTP));
            if (futforIV == nameof(UFTConstants.FutureastheUnderlying_LTP) ||
                    futforIV == nameof(UFTConstants.FutureastheUnderlying_Ask) ||
                    futforIV == nameof(UFTConstants.FutureastheUnderlying_Bid))
            {
                return true;
            }
            return false;
        }
    }
}
