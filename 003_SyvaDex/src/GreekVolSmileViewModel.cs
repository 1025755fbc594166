/*
 * Builds a volatility smile for an option position. CalculateVollSmileList works out time to
 * expiry from the exchange expiry and SettleDate, and reads a rate and a volatility from settings.
 * It then picks ten target strikes from 80% to 125% of the underlying's last price and matches
 * each to the first listed strike above it. For each match, BlackScholesGreeks solves the implied
 * volatility of that strike's market price between VolatalityLow and VolatalityHigh, giving one
 * VolSmileItem. The search box comes from the bound window, so LinkView has to run first.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.UFT_Convertor;

namespace SyvaDex
{
    public sealed class GreekVolSmileViewModel : BaseViewModel
    {
        #region Private Members
        GreekVolatilitySmileWin volatilitySmileWin;

        ObservableCollection<VolSmileItem> volSmileList;
        private double currentUndLtp;
        private double strikePrice;
        private double optionPrice;
        private double spotPrice;
        /// <summary>
        /// Default lower and upper bounds for the implied-volatility search; both can be changed
        /// through the properties below.
        /// </summary>
        private double volatalityLow = 0.00000001;
        private double volatalityHigh = 7.0;
        private DateTime expiryDate;
        /// <summary>
        /// Defaults to the day the model is created. Time to expiry is measured from this date.
        /// </summary>
        private DateTime settleDate = DateTime.Today;
        #endregion Private Members

        public GreekVolSmileViewModel()
        {
            VolSmileList = new ObservableCollection<VolSmileItem>();
        }

        public ObservableCollection<VolSmileItem> VolSmileList
        {
            get { return volSmileList; }
            set
            {
                if (Equals(volSmileList, value))
                    return;
                volSmileList = value;
                OnPropertyChanged(nameof(VolSmileList));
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
        /// <summary>
        /// Holds the theoretical price from the most recent pass of the strike loop, and is
        /// overwritten for each strike.
        /// </summary>
        public double opPrice
        {
            get { return optionPrice; }
            set
            {
                if (optionPrice == value)
                    return;
                optionPrice = value;
                OnPropertyChanged(nameof(opPrice));
            }
        }
        public double SpotPrice
        {
            get { return spotPrice; }
            set
            {
                if (spotPrice == value)
                    return;
                spotPrice = value;
                OnPropertyChanged(nameof(SpotPrice));
            }
        }

        // Properties for Volatality Input
        public double VolatalityLow
        {
            get { return volatalityLow; }
            set
            {
                if (volatalityLow == value)
                    return;
                volatalityLow = value;
                OnPropertyChanged(nameof(VolatalityLow));
            }
        }
        
        public double VolatalityHigh
        {
            get { return volatalityHigh; }
            set
            {
                if (volatalityHigh == value)
                    return;
                volatalityHigh = value;
                OnPropertyChanged(nameof(VolatalityHigh));
            }
        }

        public DateTime ExpiryDate
        {
            get { return expiryDate; }
            set
            {
                // DateTime equality compares ticks, so a different time of day on the same date
                // also counts as a change.
                if (DateTime.Equals(expiryDate, value))
                    return;
                expiryDate = value;
                OnPropertyChanged(nameof(ExpiryDate));
            }
        }

        public DateTime SettleDate
        {
            get { return settleDate; }
            set
            {
                if (DateTime.Equals(settleDate, value))
                    return;
                settleDate = value;
                OnPropertyChanged(nameof(SettleDate));
            }
        }
        public void LinkView(GreekVolatilitySmileWin window)
        {
            volatilitySmileWin = window;
        }

        /// <summary>
        /// Reads positionsItem.mwItem.ScripInfo only when mwItem and ScripInfo are present; a
        /// missing one leaves the expiry as today.
        /// </summary>
        public void CalculateVollSmileList(PositionsItem positionsItem)
        {
            DateTime expirydate;
            DateTime islvalidDate = DateTime.Today;
            // ExchExpiryDate is parsed as a Unix time, converted from UTC to INDIAN_ZONE and cut
            // to its date. An empty ExchExpiryDate also leaves the expiry as today.
            if(positionsItem.mwItem != null && positionsItem.mwItem.ScripInfo != null && !String.IsNullOrEmpty(positionsItem.mwItem.ScripInfo.ExchExpiryDate))
            {
                expirydate = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(GetULongValue(positionsItem.mwItem.ScripInfo.ExchExpiryDate)), UFT_Convertor.INDIAN_ZONE);
                islvalidDate = expirydate.Date;
            }
            TimeSpan ts = islvalidDate - SettleDate;
            // When the lstglb_TransactionOnTue setting is true, one day is added to the day count.
            int onDay = (NorenStores.settingsStore.GetValue(UFTConstants.lstglb_TransactionOnTue, false) == true) ?1:0;
            // Example: an expiry 7 days after SettleDate with the flag on gives T = 8/365 ≈
            // 0.0219. With the flag off and the expiry on SettleDate, T is 0 and no items are
            // produced.
            double T = (ts.TotalDays+ onDay) / 365.00;
            // r falls back to "0" when the setting is absent, and b is passed as 0 to every
            // pricing and solving call.
            double r = GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.lstglb_RFRRate, "0"));
            double b = 0;
            // This volatility is used only for the theoretical price. The smile values come from
            // the solver, which uses volLow and volHigh instead.
            double volatility = GetDoubleValue(NorenStores.settingsStore.GetValue(UFTConstants.lstglb_UndLTP, "0"));
            double volLow = VolatalityLow;
            double volHigh = VolatalityHigh;
            BlackScholesGreeks bsGreeks = new BlackScholesGreeks();
            // The list is cleared before the eligibility check, so a position without an
            // underlying ends with an empty smile.
            if (VolSmileList.Count > 0)
            {
                VolSmileList.Clear();
            }
            if (positionsItem.mwItem != null && positionsItem.mwItem.ScripInfo != null && positionsItem.mwItem.UndScrip != null)
            {
                List<string> undScrips = NorenStores.scripsDb.GetStrikePrices(positionsItem.ExchSeg, positionsItem.mwItem.ScripInfo.SymbolName, positionsItem.mwItem.ScripInfo.ExpiryDate);
                List<double> strikeList = new List<double>();
                CurrentUndLtp = positionsItem.mwItem.UndScrip.LTP;
                StrikePrice = positionsItem.mwItem.ScripInfo.StrikePrice;
                volatilitySmileWin.searchBoxx.SetScrip(positionsItem.mwItem, false);
                // Math.Round uses banker's rounding by default. Example: with LTP 20000 the
                // targets are 16000, 17000, 18000, 19000, 20000, 21000, 22000, 23000, 24000 and
                // 25000.
                strikeList.Add(Math.Round(0.80 * CurrentUndLtp));
                strikeList.Add(Math.Round(0.85 * CurrentUndLtp));
                strikeList.Add(Math.Round(0.90 * CurrentUndLtp));
                strikeList.Add(Math.Round(0.95 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.00 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.05 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.10 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.15 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.20 * CurrentUndLtp));
                strikeList.Add(Math.Round(1.25 * CurrentUndLtp));
                foreach (double strike in strikeList)
                {
                    foreach(string scrikePrice in undScrips)
                    {
                        // Uses strict comparison in the order GetStrikePrices returns. A target of
                        // 20000 with strikes 19950, 20000 and 20050 picks 20050. double.Parse
                        // throws on text that is not a number in the current culture. When strikes
                        // are sparse, two targets can map to the same strike, giving two items for
                        // it.
                        if (strike < double.Parse(scrikePrice))
                        {
                            double strikePrice = double.Parse(scrikePrice);
                            // When T is zero or negative, pricing is skipped and no item is added
                            // for this target.
                            if (T > 0)
                            {
                                // Any OptionType other than "CE" is priced as a put; the same rule
                                // applies in the solver call below.
                                if (positionsItem.mwItem.ScripInfo.OptionType == "CE")
                                {
                                    opPrice = bsGreeks.BSValForwardRate(positionsItem.mwItem.UndScrip.LTP, strikePrice, T, r, b, volatility, 'C');
                                }
                                else
                                {
                                    opPrice = bsGreeks.BSValForwardRate(positionsItem.mwItem.UndScrip.LTP, strikePrice, T, r, b, volatility, 'P');
                                }
                                VolSmileItem vitem = new VolSmileItem();
                                vitem.StrikePrice = strikePrice;
                                // Looks up the option at the chosen strike with the same segment,
                                // instrument, symbol, type and expiry. Its LTP is the market price
                                // the solver fits.
                                MarketWatchItem smwitem = ScripsStore.GetDerivative(positionsItem.ExchSeg, positionsItem.mwItem.ScripInfo.InstrumentName, positionsItem.mwItem.ScripInfo.SymbolName, positionsItem.mwItem.ScripInfo.OptionType, strikePrice.ToString(), positionsItem.mwItem.ScripInfo.ExpiryDate, false);
                                if (positionsItem.mwItem.ScripInfo.OptionType == "CE")
                                {
                                    vitem.IV = bsGreeks.BsVolaFwdRate(positionsItem.mwItem.UndScrip.LTP, strikePrice, T, r, b, volLow, volHigh, smwitem.LTP, 'C');
                                }
                                else
                                {
                                    vitem.IV = bsGreeks.BsVolaFwdRate(positionsItem.mwItem.UndScrip.LTP, strikePrice, T, r, b, volLow, volHigh, smwitem.LTP, 'P');
                                }
                                VolSmileList.Add(vitem);
                            }
                            // Leaves the inner loop at the first strike above the target, whether
                            // or not an item was added, so each target yields at most one item.
                            break;
                        }
                    }
                }
            }

        }
    }

}
