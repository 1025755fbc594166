/*
 * Holds one position's what-if figures as change-notifying properties: a base price plus ten
 * copies shifted by 2, 4, 6, 8 and 10 percent up and down, and for each of these a theoretical
 * option value, a profit figure and a value times quantity, along with greeks, the chosen
 * volatility and the account family. The constructor stores the position, looks up the family and
 * then calls OnPriceChanged, and callers call OnPriceChanged again to refresh. Inside that method
 * the stock-price group is written first because the later profit and option pricing steps read
 * those stored properties back. The objGreeks calculator is the only helper object the item keeps.
 */
using System;
using System.Linq;
using SyreVex;
using NorenRTD;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class ScenPosItem : ObservableObject
    {
        /// <summary>
        /// Backing field for MtoM, the profit at the unshifted price. It is computed as (price −
        /// BuyAvgPrice) × NetQty, where price is the stock price for futures and other instruments
        /// and the theoretical price for options.
        /// </summary>
        private double mtoM;


        /// <summary>
        /// The suffixes pair a direction with a percentage: UP2 to UP10 come from scaling the base
        /// price by 1.02 to 1.10, and DWN2 to DWN10 from scaling it by 0.98 to 0.90. The rOV,
        /// theoPrice and stockPrice groups follow the same naming.
        /// </summary>
        private double mtoM_UP2;
        private double mtoM_DWN2;
        private double mtoM_UP4;
        private double mtoM_DWN4;
        private double mtoM_UP6;
        private double mtoM_DWN6;
        private double mtoM_UP8;
        private double mtoM_DWN8;
        private double mtoM_UP10;
        private double mtoM_DWN10;
        /// <summary>
        /// Backing field for ROV, which is TheoPrice × NetQty with no buy average subtracted. It is
        /// written only by the option branch when pricing succeeds, and it is set to zero by
        /// clearPrice.
        /// </summary>
        private double rOV;


        private double rOV_UP2;
        private double rOV_DWN2;
        private double rOV_UP4;
        private double rOV_DWN4;
        private double rOV_UP6;
        private double rOV_DWN6;
        private double rOV_UP8;
        private double rOV_DWN8;
        private double rOV_UP10;
        private double rOV_DWN10;
        /// <summary>
        /// Backing field for the theoretical option value at the unshifted price. Only CE and PE
        /// positions with a nonzero stock price, a positive strike and a nonzero sigma get a
        /// computed value, and clearPrice sets it back to zero.
        /// </summary>
        private double theoPrice;


        private double theoPrice_UP2;
        private double theoPrice_DWN2;
        private double theoPrice_UP4;
        private double theoPrice_DWN4;
        private double theoPrice_UP6;
        private double theoPrice_DWN6;
        private double theoPrice_UP8;
        private double theoPrice_DWN8;
        private double theoPrice_UP10;
        private double theoPrice_DWN10;
        /// <summary>
        /// Backing field for the base price of a scenario row. It is UndLTP for FUT, CE and PE
        /// positions and LTP for any other instrument, and every shifted stock price is a multiple
        /// of it.
        /// </summary>
        private double stockPrice;


        private double stockPrice_UP2;
        private double stockPrice_DWN2;
        private double stockPrice_UP4;
        private double stockPrice_DWN4;
        private double stockPrice_UP6;
        private double stockPrice_DWN6;
        private double stockPrice_UP8;
        private double stockPrice_DWN8;
        private double stockPrice_UP10;
        private double stockPrice_DWN10;
        /// <summary>
        /// The greek backing fields carry a trailing 1 so that their names differ from the public
        /// properties dDelta, dGamma, dVega and dTheta.
        /// </summary>
        private double dDelta1;
        private double dGamma1;
        private double dVega1;
        private double dTheta1;
        /// <summary>
        /// Account family taken from the client record in the constructor. It stays null when there
        /// is no position or no matching client.
        /// </summary>
        private string family;
        /// <summary>
        /// The sigma used by the last option pricing pass. It is stored even when that sigma is
        /// zero and pricing is skipped.
        /// </summary>
        private double iV;
        /// <summary>
        /// The position handed to the constructor. OnPriceChanged takes a parameter of the same
        /// name that hides this field, so calling that method does not change Position.
        /// </summary>
        private PositionsItem position;

        /// <summary>
        /// One greeks calculator per item. It is used only by OnPriceChanged.
        /// </summary>
        BlackScholesGreeks objGreeks = new BlackScholesGreeks();
        /// <summary>
        /// With a null argument the constructor returns at once, so every number stays 0 and
        /// Position and Family stay null. Otherwise it fills Position and Family first and then
        /// runs a full recompute.
        /// </summary>
        public ScenPosItem(PositionsItem ordItem = null)
        {
            if (ordItem == null)
                return;

            Position = ordItem;

            // The client record is found by the position's AcctId. When no record comes back,
            // Family keeps its null default.
            var acc = NorenStores.entityStore.GetClientInfo(ordItem.AcctId);
            if (acc != null)
                Family = acc.AcFamily;


            // The first price pass runs here, so a new item already shows figures for the prices
            // the position holds at creation time.
            OnPriceChanged(ordItem);
        }

        /// <summary>
        /// Each property setter below returns early when the new value equals the stored one, so
        /// OnPropertyChanged is called only for real changes.
        /// </summary>
        public double MtoM
        {
            get => mtoM;
            set
            {
                // Because this is a double comparison, assigning NaN again is never equal to the
                // stored NaN and raises a notification every time. Zero and negative zero compare
                // equal and raise none.
                if (mtoM == value)
                    return;
                mtoM = value;
                OnPropertyChanged(nameof(MtoM));
            }
        }
        public double MtoM_UP2
        {
            get => mtoM_UP2;
            set
            {
                if (mtoM_UP2 == value)
                    return;
                mtoM_UP2 = value;
                OnPropertyChanged(nameof(MtoM_UP2));
            }
        }
        public double MtoM_DWN2
        {
            get => mtoM_DWN2;
            set
            {
                if (mtoM_DWN2 == value)
                    return;
                mtoM_DWN2 = value;
                OnPropertyChanged(nameof(MtoM_DWN2));
            }
        }
        public double MtoM_UP4
        {
            get => mtoM_UP4;
            set
            {
                if (mtoM_UP4 == value)
                    return;
                mtoM_UP4 = value;
                OnPropertyChanged(nameof(MtoM_UP4));
            }
        }
        public double MtoM_DWN4
        {
            get => mtoM_DWN4;
            set
            {
                if (mtoM_DWN4 == value)
                    return;
                mtoM_DWN4 = value;
                OnPropertyChanged(nameof(MtoM_DWN4));
            }
        }
        public double MtoM_UP6
        {
            get => mtoM_UP6;
            set
            {
                if (mtoM_UP6 == value)
                    return;
                mtoM_UP6 = value;
                OnPropertyChanged(nameof(MtoM_UP6));
            }
        }
        public double MtoM_DWN6
        {
            get => mtoM_DWN6;
            set
            {
                if (mtoM_DWN6 == value)
                    return;
                mtoM_DWN6 = value;
                OnPropertyChanged(nameof(MtoM_DWN6));
            }
        }
        public double MtoM_UP8
        {
            get => mtoM_UP8;
            set
            {
                if (mtoM_UP8 == value)
                    return;
                mtoM_UP8 = value;
                OnPropertyChanged(nameof(MtoM_UP8));
            }
        }
        public double MtoM_DWN8
        {
            get => mtoM_DWN8;
            set
            {
                if (mtoM_DWN8 == value)
                    return;
                mtoM_DWN8 = value;
                OnPropertyChanged(nameof(MtoM_DWN8));
            }
        }
        public double MtoM_UP10
        {
            get => mtoM_UP10;
            set
            {
                if (mtoM_UP10 == value)
                    return;
                mtoM_UP10 = value;
                OnPropertyChanged(nameof(MtoM_UP10));
            }
        }
        public double MtoM_DWN10
        {
            get => mtoM_DWN10;
            set
            {
                if (mtoM_DWN10 == value)
                    return;
                mtoM_DWN10 = value;
                OnPropertyChanged(nameof(MtoM_DWN10));
            }
        }
        /// <summary>
        /// The ROV group has the same setter shape, and its values come only from the option branch
        /// of OnPriceChanged.
        /// </summary>
        public double ROV
        {
            get => rOV;
            set
            {
                if (rOV == value)
                    return;
                rOV = value;
                OnPropertyChanged(nameof(ROV));
            }
        }
        public double ROV_UP2
        {
            get => rOV_UP2;
            set
            {
                if (rOV_UP2 == value)
                    return;
                rOV_UP2 = value;
                OnPropertyChanged(nameof(ROV_UP2));
            }
        }
        public double ROV_DWN2
        {
            get => rOV_DWN2;
            set
            {
                if (rOV_DWN2 == value)
                    return;
                rOV_DWN2 = value;
                OnPropertyChanged(nameof(ROV_DWN2));
            }
        }
        public double ROV_UP4
        {
            get => rOV_UP4;
            set
            {
                if (rOV_UP4 == value)
                    return;
                rOV_UP4 = value;
                OnPropertyChanged(nameof(ROV_UP4));
            }
        }
        public double ROV_DWN4
        {
            get => rOV_DWN4;
            set
            {
                if (rOV_DWN4 == value)
                    return;
                rOV_DWN4 = value;
                OnPropertyChanged(nameof(ROV_DWN4));
            }
        }
        public double ROV_UP6
        {
            get => rOV_UP6;
            set
            {
                if (rOV_UP6 == value)
                    return;
                rOV_UP6 = value;
                OnPropertyChanged(nameof(ROV_UP6));
            }
        }
        public double ROV_DWN6
        {
            get => rOV_DWN6;
            set
            {
                if (rOV_DWN6 == value)
                    return;
                rOV_DWN6 = value;
                OnPropertyChanged(nameof(ROV_DWN6));
            }
        }
        public double ROV_UP8
        {
            get => rOV_UP8;
            set
            {
                if (rOV_UP8 == value)
                    return;
                rOV_UP8 = value;
                OnPropertyChanged(nameof(ROV_UP8));
            }
        }
        public double ROV_DWN8
        {
            get => rOV_DWN8;
            set
            {
                if (rOV_DWN8 == value)
                    return;
                rOV_DWN8 = value;
                OnPropertyChanged(nameof(ROV_DWN8));
            }
        }
        public double ROV_UP10
        {
            get => rOV_UP10;
            set
            {
                if (rOV_UP10 == value)
                    return;
                rOV_UP10 = value;
                OnPropertyChanged(nameof(ROV_UP10));
            }
        }
        public double ROV_DWN10
        {
            get => rOV_DWN10;
            set
            {
                if (rOV_DWN10 == value)
                    return;
                rOV_DWN10 = value;
                OnPropertyChanged(nameof(ROV_DWN10));
            }
        }
        /// <summary>
        /// Theoretical prices are written only by OnPriceChanged's option pricing and by
        /// clearPrice.
        /// </summary>
        public double TheoPrice
        {
            get => theoPrice;
            set
            {
                if (theoPrice == value)
                    return;
                theoPrice = value;
                OnPropertyChanged(nameof(TheoPrice));
            }
        }
        public double TheoPrice_UP2
        {
            get => theoPrice_UP2;
            set
            {
                if (theoPrice_UP2 == value)
                    return;
                theoPrice_UP2 = value;
                OnPropertyChanged(nameof(TheoPrice_UP2));
            }
        }
        public double TheoPrice_DWN2
        {
            get => theoPrice_DWN2;
            set
            {
                if (theoPrice_DWN2 == value)
                    return;
                theoPrice_DWN2 = value;
                OnPropertyChanged(nameof(TheoPrice_DWN2));
            }
        }
        public double TheoPrice_UP4
        {
            get => theoPrice_UP4;
            set
            {
                if (theoPrice_UP4 == value)
                    return;
                theoPrice_UP4 = value;
                OnPropertyChanged(nameof(TheoPrice_UP4));
            }
        }
        public double TheoPrice_DWN4
        {
            get => theoPrice_DWN4;
            set
            {
                if (theoPrice_DWN4 == value)
                    return;
                theoPrice_DWN4 = value;
                OnPropertyChanged(nameof(TheoPrice_DWN4));
            }
        }
        public double TheoPrice_UP6
        {
            get => theoPrice_UP6;
            set
            {
                if (theoPrice_UP6 == value)
                    return;
                theoPrice_UP6 = value;
                OnPropertyChanged(nameof(TheoPrice_UP6));
            }
        }
        public double TheoPrice_DWN6
        {
            get => theoPrice_DWN6;
            set
            {
                if (theoPrice_DWN6 == value)
                    return;
                theoPrice_DWN6 = value;
                OnPropertyChanged(nameof(TheoPrice_DWN6));
            }
        }
        public double TheoPrice_UP8
        {
            get => theoPrice_UP8;
            set
            {
                if (theoPrice_UP8 == value)
                    return;
                theoPrice_UP8 = value;
                OnPropertyChanged(nameof(TheoPrice_UP8));
            }
        }
        public double TheoPrice_DWN8
        {
            get => theoPrice_DWN8;
            set
            {
                if (theoPrice_DWN8 == value)
                    return;
                theoPrice_DWN8 = value;
                OnPropertyChanged(nameof(TheoPrice_DWN8));
            }
        }
        public double TheoPrice_UP10
        {
            get => theoPrice_UP10;
            set
            {
                if (theoPrice_UP10 == value)
                    return;
                theoPrice_UP10 = value;
                OnPropertyChanged(nameof(TheoPrice_UP10));
            }
        }
        public double TheoPrice_DWN10
        {
            get => theoPrice_DWN10;
            set
            {
                if (theoPrice_DWN10 == value)
                    return;
                theoPrice_DWN10 = value;
                OnPropertyChanged(nameof(TheoPrice_DWN10));
            }
        }
        /// <summary>
        /// The stock price properties are written before anything else in OnPriceChanged, and the
        /// later MtoM and theoretical price lines read them back through these getters.
        /// </summary>
        public double StockPrice
        {
            get => stockPrice;
            set
            {
                if (stockPrice == value)
                    return;
                stockPrice = value;
                OnPropertyChanged(nameof(StockPrice));
            }
        }
        public double StockPrice_UP2
        {
            get => stockPrice_UP2;
            set
            {
                if (stockPrice_UP2 == value)
                    return;
                stockPrice_UP2 = value;
                OnPropertyChanged(nameof(StockPrice_UP2));
            }
        }
        public double StockPrice_DWN2
        {
            get => stockPrice_DWN2;
            set
            {
                if (stockPrice_DWN2 == value)
                    return;
                stockPrice_DWN2 = value;
                OnPropertyChanged(nameof(StockPrice_DWN2));
            }
        }
        public double StockPrice_UP4
        {
            get => stockPrice_UP4;
            set
            {
                if (stockPrice_UP4 == value)
                    return;
                stockPrice_UP4 = value;
                OnPropertyChanged(nameof(StockPrice_UP4));
            }
        }
        public double StockPrice_DWN4
        {
            get => stockPrice_DWN4;
            set
            {
                if (stockPrice_DWN4 == value)
                    return;
                stockPrice_DWN4 = value;
                OnPropertyChanged(nameof(StockPrice_DWN4));
            }
        }
        public double StockPrice_UP6
        {
            get => stockPrice_UP6;
            set
            {
                if (stockPrice_UP6 == value)
                    return;
                stockPrice_UP6 = value;
                OnPropertyChanged(nameof(StockPrice_UP6));
            }
        }
        public double StockPrice_DWN6
        {
            get => stockPrice_DWN6;
            set
            {
                if (stockPrice_DWN6 == value)
                    return;
                stockPrice_DWN6 = value;
                OnPropertyChanged(nameof(StockPrice_DWN6));
            }
        }
        public double StockPrice_UP8
        {
            get => stockPrice_UP8;
            set
            {
                if (stockPrice_UP8 == value)
                    return;
                stockPrice_UP8 = value;
                OnPropertyChanged(nameof(StockPrice_UP8));
            }
        }
        public double StockPrice_DWN8
        {
            get => stockPrice_DWN8;
            set
            {
                if (stockPrice_DWN8 == value)
                    return;
                stockPrice_DWN8 = value;
                OnPropertyChanged(nameof(StockPrice_DWN8));
            }
        }
        public double StockPrice_UP10
        {
            get => stockPrice_UP10;
            set
            {
                if (stockPrice_UP10 == value)
                    return;
                stockPrice_UP10 = value;
                OnPropertyChanged(nameof(StockPrice_UP10));
            }
        }
        public double StockPrice_DWN10
        {
            get => stockPrice_DWN10;
            set
            {
                if (stockPrice_DWN10 == value)
                    return;
                stockPrice_DWN10 = value;
                OnPropertyChanged(nameof(StockPrice_DWN10));
            }
        }
        /// <summary>
        /// Delta is set to 1 for FUT, CE and PE positions, then replaced by the computed delta for
        /// priced options or by 0 in clearPrice. Other instruments leave it untouched.
        /// </summary>
        public double dDelta
        {
            get => dDelta1;
            set
            {
                if (dDelta1 == value)
                    return;
                dDelta1 = value;
                OnPropertyChanged(nameof(dDelta));
            }
        }
        public double dGamma
        {
            get => dGamma1;
            set
            {
                if (dGamma1 == value)
                    return;
                dGamma1 = value;
                OnPropertyChanged(nameof(dGamma));
            }
        }
        public double dVega
        {
            get => dVega1;
            set
            {
                if (dVega1 == value)
                    return;
                dVega1 = value;
                OnPropertyChanged(nameof(dVega));
            }
        }
        public double dTheta
        {
            get => dTheta1;
            set
            {
                if (dTheta1 == value)
                    return;
                dTheta1 = value;
                OnPropertyChanged(nameof(dTheta));
            }
        }
        /// <summary>
        /// Ordinal comparison means null equals null, while "abc" and "ABC" count as different and
        /// raise a notification.
        /// </summary>
        public string Family
        {
            get => family;
            set
            {
                if (string.Equals(family, value, StringComparison.Ordinal))
                    return;
                family = value;
                OnPropertyChanged(nameof(Family));
            }
        }
        /// <summary>
        /// IV receives the sigma chosen in OnPriceChanged: the nonzero settings value, or else the
        /// largest available market IV, or else 0.
        /// </summary>
        public double IV
        {
            get => iV;
            set
            {
                if (iV == value)
                    return;
                iV = value;
                OnPropertyChanged(nameof(IV));
            }
        }
        /// <summary>
        /// The static Equals compares by reference unless PositionsItem overrides Equals, so
        /// assigning a different instance with the same contents still notifies.
        /// </summary>
        public PositionsItem Position
        {
            get => position;
            set
            {
                if (Equals(position, value))
                    return;
                position = value;
                OnPropertyChanged(nameof(Position));
            }
        }

        /// <summary>
        /// Recomputes every scenario figure for one position from its latest prices. Futures and
        /// options shift the underlying price, while any other instrument shifts its own last
        /// traded price. Options are then repriced with Black-Scholes at each shifted price. Any
        /// exception is passed to UFT_Helper.LogException and not rethrown. The properties
        /// assigned before the failure keep their new values, and the rest keep their old ones.
        /// </summary>
        public void OnPriceChanged(PositionsItem position)
        {
            // A null position throws at the first member access and ends up in the catch, and
            // nothing is changed in that case.
            try
            {
                // NetQty is a long and turns into a double in each product below. A negative
                // quantity flips the sign of every MtoM and ROV figure.
                long nQty = position.NetQty;
                double buyAvgPrice = position.BuyAvgPrice;

                // The OptionType checks are ordinal and case-sensitive, so a value such as "fut"
                // or "ce" falls through to the LTP branch at the bottom.
                if (position.OptionType == "FUT" || position.OptionType == "CE" || position.OptionType == "PE")
                {
                    // Example: an UndLTP of 200 gives UP2 = 204, UP10 = 220, DWN2 = 196 and DWN10
                    // = 180.
                    StockPrice = position.UndLTP;
                    StockPrice_UP2 = position.UndLTP * 1.02;
                    StockPrice_UP4 = position.UndLTP * 1.04;
                    StockPrice_UP6 = position.UndLTP * 1.06;
                    StockPrice_UP8 = position.UndLTP * 1.08;
                    StockPrice_UP10 = position.UndLTP * 1.10;
                    StockPrice_DWN2 = position.UndLTP * 0.98;
                    StockPrice_DWN4 = position.UndLTP * 0.96;
                    StockPrice_DWN6 = position.UndLTP * 0.94;
                    StockPrice_DWN8 = position.UndLTP * 0.92;
                    StockPrice_DWN10 = position.UndLTP * 0.90;
                    // This placeholder delta stays for futures, and for options that return early
                    // when mwItem is null.
                    dDelta = 1;
                }




                // Futures profit uses the underlying price directly. Example: UndLTP 200,
                // BuyAvgPrice 195 and NetQty 50 give MtoM = (200 − 195) × 50 = 250 and MtoM_UP2 =
                // (204 − 195) × 50 = 450.
                if (position.OptionType == "FUT")
                {
                    MtoM = (StockPrice - buyAvgPrice) * nQty;
                    MtoM_UP2 = (StockPrice_UP2 - buyAvgPrice) * nQty;
                    MtoM_UP4 = (StockPrice_UP4 - buyAvgPrice) * nQty;
                    MtoM_UP6 = (StockPrice_UP6 - buyAvgPrice) * nQty;
                    MtoM_UP8 = (StockPrice_UP8 - buyAvgPrice) * nQty;
                    MtoM_UP10 = (StockPrice_UP10 - buyAvgPrice) * nQty;
                    MtoM_DWN2 = (StockPrice_DWN2 - buyAvgPrice) * nQty;
                    MtoM_DWN4 = (StockPrice_DWN4 - buyAvgPrice) * nQty;
                    MtoM_DWN6 = (StockPrice_DWN6 - buyAvgPrice) * nQty;
                    MtoM_DWN8 = (StockPrice_DWN8 - buyAvgPrice) * nQty;
                    MtoM_DWN10 = (StockPrice_DWN10 - buyAvgPrice) * nQty;
                }
                else if (position.OptionType == "CE" || position.OptionType == "PE")
                {
                    // This return leaves the stock prices and the placeholder delta of 1 updated,
                    // while theoretical prices, MtoM, ROV, IV and the other greeks keep whatever
                    // they held before.
                    if (position.mwItem == null)
                        return;

                    // With an empty ExpiryDate the expiry counts as today, which makes the time to
                    // expiry one day.
                    DateTime ExpiryDt = DateTime.Today;
                    if (!String.IsNullOrEmpty(position.ExpiryDate))
                    {
                        // ExpiryDate is parsed with Convert.ToDateTime under the current culture.
                        // Text that will not parse throws a FormatException, which the catch logs
                        // after the stock prices have already been updated.
                        ExpiryDt = Convert.ToDateTime(position.ExpiryDate);
                        ExpiryDt = ExpiryDt.Date;
                    }

                    // Both sides are dates at midnight, so TotalDays is a whole number of days,
                    // and it is negative once the expiry has passed.
                    var diff = ExpiryDt - DateTime.Today;
                    double StrikePrice = (double)position.StrikePrice;
                    // The extra day counts expiry day itself. Example: an expiry 6 days away gives
                    // (6 + 1) / 365 ≈ 0.0192, while an expiry one day in the past gives 0.
                    double timeInYears = (diff.TotalDays+1) / 365.0;
                    double divident = 0;
                    // The rate is fixed at 0.06 and the dividend at 0, and both go into every
                    // pricing and greek call below.
                    double r = 6 / 100.0;
                    // Six market IV readings are gathered, and missing ones are dropped. Example:
                    // Ltp_IvCash 14.2, Ask_IvFut 15.1 and the rest null leave the values 14.2 and
                    // 15.1.
                    var possIV = new double?[] { position?.mwItem?.Ltp_IvCash, position?.mwItem?.Bid_IvFut, position?.mwItem?.Ask_IvFut,
                        position?.mwItem?.Ltp_IvFut,  position?.mwItem?.Bid_IvCash, position?.mwItem?.Ask_IvCash  }.Where(h => h != null).Select(h => (double)h);

                    // A nonzero ScenarioIV setting overrides the market values. Otherwise the
                    // largest reading is used, or 0 when none is present, because DefaultIfEmpty
                    // keeps Max from throwing on an empty sequence. In the example above sigma is
                    // 15.1.
                    double sigma = NorenStores.settingsStore.ScenarioIV == 0 ? possIV.DefaultIfEmpty(0).Max() : NorenStores.settingsStore.ScenarioIV;
                    // IV is written before the guard, so a cleared row still shows the sigma that
                    // led to it, possibly 0.
                    IV = sigma;


                    // Any option type other than CE is passed as 'P'. Only CE and PE can reach
                    // this point.
                    char optionType = position.OptionType == "CE" ? 'C' : 'P';
                    // Pricing needs a nonzero underlying price, a positive strike and a nonzero
                    // sigma. If any of these fails, every option figure is cleared instead of
                    // being left stale.
                    if (StockPrice != 0 && StrikePrice > 0 && sigma != 0)
                    {
                        // Only the underlying price changes between these eleven calls. Strike,
                        // time, rate, dividend, sigma and option type are the same in all of them.
                        TheoPrice = objGreeks.BSValForwardRate(StockPrice, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_UP2 = objGreeks.BSValForwardRate(StockPrice_UP2, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_UP4 = objGreeks.BSValForwardRate(StockPrice_UP4, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_UP6 = objGreeks.BSValForwardRate(StockPrice_UP6, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_UP8 = objGreeks.BSValForwardRate(StockPrice_UP8, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_UP10 = objGreeks.BSValForwardRate(StockPrice_UP10, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_DWN2 = objGreeks.BSValForwardRate(StockPrice_DWN2, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_DWN4 = objGreeks.BSValForwardRate(StockPrice_DWN4, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_DWN6 = objGreeks.BSValForwardRate(StockPrice_DWN6, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_DWN8 = objGreeks.BSValForwardRate(StockPrice_DWN8, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        TheoPrice_DWN10 = objGreeks.BSValForwardRate(StockPrice_DWN10, StrikePrice, timeInYears, r, divident, sigma, optionType);

                        // Delta and gamma are evaluated at the unshifted price only. The gamma
                        // call takes no option type.
                        dDelta = objGreeks.BsDeltaFwdRate(StockPrice, StrikePrice, timeInYears, r, divident, sigma, optionType);
                        dGamma = objGreeks.BsGammaFwdRate(StockPrice, StrikePrice, timeInYears, r, divident, sigma);
                        // The raw vega from Black-Scholes is passed through GreeksRoundVega before it is
                        // stored.
                        dVega = GreeksWatchHelper.GreeksRoundVega(objGreeks.BsVegaForwardRate(StockPrice, StrikePrice, timeInYears, r, divident, sigma));
                        // The raw theta is passed through GreeksRoundTheta before it is stored.
                        dTheta = GreeksWatchHelper.GreeksRoundTheta(objGreeks.BsThetaFwdRate(StockPrice, StrikePrice, timeInYears, r, divident, sigma, optionType));

                        // ROV values the option at its theoretical price times quantity, with no
                        // cost basis subtracted. Example: TheoPrice 12 and NetQty −50 give ROV =
                        // −600.
                        ROV = TheoPrice * nQty;
                        ROV_UP2 = TheoPrice_UP2 * nQty;
                        ROV_UP4 = TheoPrice_UP4 * nQty;
                        ROV_UP6 = TheoPrice_UP6 * nQty;
                        ROV_UP8 = TheoPrice_UP8 * nQty;
                        ROV_UP10 = TheoPrice_UP10 * nQty;
                        ROV_DWN2 = TheoPrice_DWN2 * nQty;
                        ROV_DWN4 = TheoPrice_DWN4 * nQty;
                        ROV_DWN6 = TheoPrice_DWN6 * nQty;
                        ROV_DWN8 = TheoPrice_DWN8 * nQty;
                        ROV_DWN10 = TheoPrice_DWN10 * nQty;

                        // Call profit is measured against the buy average. Example: TheoPrice 12,
                        // BuyAvgPrice 10 and NetQty 50 give MtoM = (12 − 10) × 50 = 100.
                        if (position.OptionType == "CE")
                        {
                            MtoM = (TheoPrice - buyAvgPrice) * nQty; ;
                            MtoM_UP2 = (TheoPrice_UP2 - buyAvgPrice) * nQty;
                            MtoM_UP4 = (TheoPrice_UP4 - buyAvgPrice) * nQty;
                            MtoM_UP6 = (TheoPrice_UP6 - buyAvgPrice) * nQty;
                            MtoM_UP8 = (TheoPrice_UP8 - buyAvgPrice) * nQty;
                            MtoM_UP10 = (TheoPrice_UP10 - buyAvgPrice) * nQty;
                            MtoM_DWN2 = (TheoPrice_DWN2 - buyAvgPrice) * nQty;
                            MtoM_DWN4 = (TheoPrice_DWN4 - buyAvgPrice) * nQty;
                            MtoM_DWN6 = (TheoPrice_DWN6 - buyAvgPrice) * nQty;
                            MtoM_DWN8 = (TheoPrice_DWN8 - buyAvgPrice) * nQty;
                            MtoM_DWN10 = (TheoPrice_DWN10 - buyAvgPrice) * nQty;
                        }
                        else
                        {
                            // For puts, profit is measured from the buy average price, as for
                            // calls. Example: a buy average of 40, a theoretical price of 30 and
                            // nQty 50 give (30 − 40) × 50 = −500. A negative nQty reverses the sign.
                            MtoM = (TheoPrice - buyAvgPrice) * nQty; ;
                            MtoM_UP2 = (TheoPrice_UP2 - buyAvgPrice) * nQty;
                            MtoM_UP4 = (TheoPrice_UP4 - buyAvgPrice) * nQty;
                            MtoM_UP6 = (TheoPrice_UP6 - buyAvgPrice) * nQty;
                            MtoM_UP8 = (TheoPrice_UP8 - buyAvgPrice) * nQty;
                            MtoM_UP10 = (TheoPrice_UP10 - buyAvgPrice) * nQty;
                            MtoM_DWN2 = (TheoPrice_DWN2 - buyAvgPrice) * nQty;
                            MtoM_DWN4 = (TheoPrice_DWN4 - buyAvgPrice) * nQty;
                            MtoM_DWN6 = (TheoPrice_DWN6 - buyAvgPrice) * nQty;
                            MtoM_DWN8 = (TheoPrice_DWN8 - buyAvgPrice) * nQty;
                            MtoM_DWN10 = (TheoPrice_DWN10 - buyAvgPrice) * nQty;
                        }
                    }
                    else
                    {
                        // This zeroes the theoretical prices, MtoM, ROV and the greeks, while the
                        // stock prices and IV just set stay in place.
                        clearPrice();
                    }
                }
                else
                {
                    // Any other instrument is shifted from its own last traded price, not from an
                    // underlying. Example: an LTP of 500 gives UP4 = 520 and DWN6 = 470.
                    StockPrice = position.LTP;
                    StockPrice_UP2 = position.LTP * 1.02;
                    StockPrice_UP4 = position.LTP * 1.04;
                    StockPrice_UP6 = position.LTP * 1.06;
                    StockPrice_UP8 = position.LTP * 1.08;
                    StockPrice_UP10 = position.LTP * 1.10;
                    StockPrice_DWN2 = position.LTP * 0.98;
                    StockPrice_DWN4 = position.LTP * 0.96;
                    StockPrice_DWN6 = position.LTP * 0.94;
                    StockPrice_DWN8 = position.LTP * 0.92;
                    StockPrice_DWN10 = position.LTP * 0.90;


                    // Example: LTP 500, BuyAvgPrice 480 and NetQty 10 give MtoM = 200 and
                    // MtoM_DWN6 = (470 − 480) × 10 = −100. Greeks, theoretical prices, ROV and IV
                    // are not written in this branch.
                    MtoM = (StockPrice - buyAvgPrice) * nQty;
                    MtoM_UP2 = (StockPrice_UP2 - buyAvgPrice) * nQty;
                    MtoM_UP4 = (StockPrice_UP4 - buyAvgPrice) * nQty;
                    MtoM_UP6 = (StockPrice_UP6 - buyAvgPrice) * nQty;
                    MtoM_UP8 = (StockPrice_UP8 - buyAvgPrice) * nQty;
                    MtoM_UP10 = (StockPrice_UP10 - buyAvgPrice) * nQty;
                    MtoM_DWN2 = (StockPrice_DWN2 - buyAvgPrice) * nQty;
                    MtoM_DWN4 = (StockPrice_DWN4 - buyAvgPrice) * nQty;
                    MtoM_DWN6 = (StockPrice_DWN6 - buyAvgPrice) * nQty;
                    MtoM_DWN8 = (StockPrice_DWN8 - buyAvgPrice) * nQty;
                    MtoM_DWN10 = (StockPrice_DWN10 - buyAvgPrice) * nQty;
                }

            }
            catch (Exception ex)
            {
                // The exception is logged and swallowed, so a constructor call that fails here
                // still returns a usable item with partly filled figures.
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Clearing is only reached from OnPriceChanged when the option pricing guard fails. Each
        /// assignment goes through its property setter, so a notification fires only for values
        /// that were not already 0.
        /// </summary>
        private void clearPrice()
        {
            TheoPrice = 0;
            TheoPrice_UP2 = 0;
            TheoPrice_UP4 = 0;
            TheoPrice_UP6 = 0;
            TheoPrice_UP8 = 0;
            TheoPrice_UP10 = 0;
            TheoPrice_DWN2 = 0;
            TheoPrice_DWN4 = 0;
            TheoPrice_DWN6 = 0;
            TheoPrice_DWN8 = 0;
            TheoPrice_DWN10 = 0;

            // Option profit is zeroed together with the prices it is derived from, so that MtoM
            // never mixes with TheoPrice values from an earlier pass.
            MtoM = 0;
            MtoM_UP2 = 0;
            MtoM_UP4 = 0;
            MtoM_UP6 = 0;
            MtoM_UP8 = 0;
            MtoM_UP10 = 0;
            MtoM_DWN2 = 0;
            MtoM_DWN4 = 0;
            MtoM_DWN6 = 0;
            MtoM_DWN8 = 0;
            MtoM_DWN10 = 0;

            // ROV is zeroed for the same reason, since it is also derived from the cleared
            // theoretical prices.
            ROV = 0;
            ROV_UP2 = 0;
            ROV_UP4 = 0;
            ROV_UP6 = 0;
            ROV_UP8 = 0;
            ROV_UP10 = 0;
            ROV_DWN2 = 0;
            ROV_DWN4 = 0;
            ROV_DWN6 = 0;
            ROV_DWN8 = 0;
            ROV_DWN10 = 0;

            // Delta also drops from the placeholder 1 to 0 here, so a cleared option shows no
            // delta at all.
            dDelta = 0;
            dGamma = 0;
            dTheta = 0;
            dVega = 0;

        }
    }
}
