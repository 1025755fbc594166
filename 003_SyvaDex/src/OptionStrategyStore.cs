/*
 * Keeps saved option strategies and turns one of them into editable order legs for a chosen
 * underlying. The constructor reads the strategy file once into stgDict, keyed by strategy type
 * and then by strategy name. For each leg, BuildOrderItemList picks an expiry: either the market
 * watch expiry, or the last expiry of the next month through GetNearFarExpiryIndex. It then picks
 * a strike through GetStrikeFromLtp, the option type, the matching derivative and a quantity.
 * GetStrikeFromLtp keeps m_curIndex and isBullish between calls, so each leg depends on the legs
 * placed before it in the same build.
 */
using SyreVex;
using static SyreVex.ExchangePref;
using MilaBex;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    class OptionStrategyStore
    {
        /// <summary>
        /// Position, in the strike list, of the strike chosen for the previous leg; ATM and OTM
        /// legs after the first are placed relative to that strike.
        /// </summary>
        int m_curIndex;
        List<StgOrderItem> _lines;
        /// <summary>
        /// Any GetStrikeFromLtp call clears this, whatever the leg type, so an ITM first leg also
        /// makes a later ATM leg work from the previous strike.
        /// </summary>
        bool isBullish = true;
        /// <summary>
        /// Strategy settings by strategy type, then by strategy name; empty when no file exists.
        /// </summary>
        public Dictionary<string, Dictionary<string, AQStrategyData>> stgDict = new();

        /// <summary>
        /// Set as soon as the file exists and before it is decoded, so it stays true even when
        /// decoding fails.
        /// </summary>
        public bool FromFile;
        public OptionStrategyStore()
        {
            _lines = new List<StgOrderItem>();
            LoadFromFile();
        }

        /// <summary>
        /// Scrips the market watch handed to the strategy screen (its "open strategy" command).
        /// </summary>
        public List<ScripData> StrategyScrips { get; } = new List<ScripData>();

        /// <summary>
        /// Skips a null list and null entries and appends only scrips that Contains does not find,
        /// so adding the same scrips twice keeps one copy in first-added order.
        /// </summary>
        public void AddScrip2Strategy(List<ScripData> scrips)
        {
            if (scrips == null)
                return;
            foreach (ScripData scrip in scrips)
            {
                if (scrip != null && !StrategyScrips.Contains(scrip))
                    StrategyScrips.Add(scrip);
            }
        }

        void LoadFromFile()
        {
            try
            {
                // The file holds Base64 text that decodes to ASCII serialized data; a missing file
                // leaves stgDict empty and FromFile false.
                string sfilePath = Path.Combine(UFTConstants.USER_FOLDERPATH, UFTConstants.STRATEGYFILES_FILENAME);
                if (!File.Exists(sfilePath))
                {
                    return;
                }

                FromFile = true;
                var data = Convert.FromBase64String(File.ReadAllText(sfilePath));
                UFT_Helper.TryDeserailizeString(Encoding.ASCII.GetString(data),
                ref stgDict);
                if (stgDict == null)
                {
                    stgDict = new Dictionary<string, Dictionary<string, AQStrategyData>>();
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Returns the shared _lines list, which the next call clears and refills, so a caller that
        /// keeps the result sees it change. An unknown stgType gives an empty list silently, while
        /// an unknown name shows a warning first. An exception is logged, and the legs built before
        /// it are returned.
        /// </summary>
        public List<StgOrderItem> BuildOrderItemList(MarketWatchItem mwItem, string stgType, string strategyname, bool isFut)
        {

            _lines.Clear();
            // Leg building starts bullish, so the first ATM or OTM leg is placed from the LTP and
            // later legs from the previous leg's strike.
            isBullish = true;
            try
            {
                if (!stgDict.TryGetValue(stgType, out var stgTypeDict))
                {
                    return _lines;
                }

                if (!stgTypeDict.TryGetValue(strategyname, out var objstrategyData))
                {
                    _ = UFT_Helper.ShowMessageBox(null, "Unable to find strategy settings", "Strategy", NorenConstants.IconType.Warning);
                    return _lines;
                }

                // Runs NoofOrders times and indexes StgOrderList by position, so that list must
                // hold at least NoofOrders entries.
                for (int orderIndex = 0; orderIndex < objstrategyData.NoofOrders; orderIndex++)
                {
                    var astgOrder = objstrategyData.StgOrderList[orderIndex];
                    var stgoptline = new StgOrderItem();

                    stgoptline.TransTypeSrc = [BuyOrSell.Buy, BuyOrSell.Sell];
                    stgoptline.selTransType = astgOrder.transType;

                    var mwExpiries = ScripsStore.GetExpiries(mwItem.Exchange, mwItem.SymbolName);
                    if (mwExpiries?.Count > 0)
                    {
                        stgoptline.ExpDateSrc = new ObservableCollection<string>(mwExpiries.Select(o => o.ToString()));
                        if (astgOrder.expDt == ScripDepthExpiryType.Near)
                        {
                            stgoptline.selExpDate = mwItem.ExpiryDate;
                        }
                        else
                        {
                            // ExpDateSrc is built from mwExpiries in the same order, so the index
                            // found in mwExpiries picks the same expiry from ExpDateSrc. With no
                            // expiry in the next month, the whole build is dropped after a
                            // warning.
                            int index = GetNearFarExpiryIndex(mwExpiries, mwItem.ExpiryDate);
                            if (index == -1)
                            {
                                _ = UFT_Helper.ShowMessageBox(null, "Unable to find strategy settings", strategyname + " NEAR Expiry", NorenConstants.IconType.Warning);
                                _lines.Clear();
                                return _lines;
                            }
                            stgoptline.selExpDate = stgoptline.ExpDateSrc[GetNearFarExpiryIndex(mwExpiries, mwItem.ExpiryDate)];
                        }

                        var ltpOfstrikes = NorenStores.scripsDb.GetStrikePrices(mwItem.Exchange, mwItem.SymbolName, stgoptline.selExpDate);
                        if (ltpOfstrikes?.Count > 0)
                        {
                            stgoptline.StrikePriceSrc = new ObservableCollection<string>(ltpOfstrikes);
                            stgoptline.selStrike = GetStrikeFromLtp(ltpOfstrikes, mwItem.UndScrip.LTP, astgOrder.strikeDir, astgOrder.PercStrike);
                            var mwOptypes = NorenStores.scripsDb.GetOptionTypes(mwItem.Exchange, mwItem.SymbolName, mwItem.InstrumentName, stgoptline.selExpDate);
                            if (mwOptypes?.Count > 0)
                            {
                                stgoptline.OptionTypeSrc = new ObservableCollection<string>(mwOptypes);
                                stgoptline.selOptType = astgOrder.opType;
                                stgoptline.mwItem = ScripsStore.GetDerivative(mwItem.Exchange, mwItem.InstrumentName, mwItem.SymbolName, stgoptline.selOptType,
                                    stgoptline.selStrike, stgoptline.selExpDate, false);
                                if (stgoptline.mwItem != null)
                                {
                                    // Futures use the lot count as the quantity, while options
                                    // multiply it by the lot size: 2 lots with a lot size of 50
                                    // gives "100". If no derivative is found, Qty stays unset.
                                    stgoptline.Qty = (isFut ? astgOrder.NoofLots : astgOrder.NoofLots * stgoptline.mwItem.LotSize).ToString();
                                }
                            }
                        }
                    }

                    if (!isFut && stgoptline.mwItem?.ScripInfo != null)
                    {
                        // Lot size is set only when the expiry, strike and option lookups found
                        // the scrip.
                        stgoptline.QLots = stgoptline.mwItem.ScripInfo.LotSize;
                    }

                    _lines.Add(stgoptline);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return _lines;
        }
        /// <summary>
        /// Turns a strike direction and a percentage into a target price and returns the listed
        /// strike closest to it. With stgStrike 2 the factors are 1.02 and 0.98. From an LTP of
        /// 20000, ITM1 aims at 19600 and ITM2 at 20400, and a first ATM or OTM leg aims at 19600 or
        /// 20400. Later ATM and OTM legs scale the previous leg's strike instead, and an unknown
        /// direction keeps the LTP as the target.
        /// </summary>
        public string GetStrikeFromLtp(List<string> stkList, double ltp, string Strikedir, double stgStrike)
        {
            var loopvalue = stkList.Select(d => double.Parse(d)).ToList();

            var findstrike = ltp;

            double Prcvalue;
            double Minvalue;
            Prcvalue = 1 + (stgStrike / 100);
            Minvalue = 1 - (stgStrike / 100);

            switch (Strikedir)
            {
                case NorenConstants.STGStrike_Ness:
                    findstrike = ltp;
                    break;
                case NorenConstants.STGStrike_ITM1:
                    findstrike = ltp * Minvalue;
                    break;
                case NorenConstants.STGStrike_ITM2:
                    findstrike = ltp * Prcvalue;
                    break;
                case NorenConstants.STGStrike_ATM:
                    if (isBullish)
                    {
                        findstrike = ltp * Minvalue;
                    }
                    else
                    {
                        findstrike = loopvalue[m_curIndex] * Minvalue;
                    }
                    break;
                case NorenConstants.STGStrike_OTM:
                    if (isBullish)
                    {
                        findstrike = ltp * Prcvalue;
                    }
                    else
                    {
                        findstrike = loopvalue[m_curIndex] * Prcvalue;
                    }
                    break;

            }
            isBullish = false;
            // NaN strikes are skipped, and because OrderBy is stable, a tie goes to the earlier
            // strike. With strikes 19500, 19600 and 19700 and a target of 19600, index 1 is kept;
            // a following ATM leg at 2% then aims at 19208 and gets 19500. First throws on an
            // empty list, but BuildOrderItemList only calls this method when strikes exist.
            m_curIndex = loopvalue.Select((value, index) => new { Value = value, Index = index })
                                  .Where(x => !double.IsNaN(x.Value))
                                  .OrderBy(x => Math.Abs(x.Value - findstrike))
                                  .First().Index;

            return stkList[m_curIndex];
        }

        /// <summary>
        /// Finds the latest expiry in the calendar month after selectedExpiry and returns its
        /// position in expList as given, not in the sorted copy, or -1 when that month has none. A
        /// December expiry looks in January of the following year. selectedExpiry and every entry
        /// must use the dd-MMM-yyyy form, or ParseExact throws.
        /// </summary>
        public int GetNearFarExpiryIndex(List<object> expList, string selectedExpiry)
        {
            DateTime SelectedExpiry = DateTime.ParseExact(selectedExpiry, "dd-MMM-yyyy", CultureInfo.InvariantCulture);
            var da = expList.Select(d => DateTime.ParseExact(d.ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture)).ToList();
            var expirydate = da.OrderBy(d => d).Select(d => d).ToList();


            int CurrentMonth = SelectedExpiry.Month;
            int CurrentYear = SelectedExpiry.Year;

            // Calculate the next month and year
            int nextMonth = (CurrentMonth == 12) ? 1 : (CurrentMonth + 1);
            int nextYear = (CurrentMonth == 12) ? (CurrentYear + 1) : CurrentYear;

            // Collect the expiry dates of the next month
            var thursdays = expirydate
                .Where(d => d.Month == nextMonth && d.Year == nextYear)
                .ToList();

            // Check if there were any matching dates
            if (thursdays.Count == 0)
            {
                return -1; // No matching dates found
            }
            // Find the maximum date
            DateTime maxThursday = thursdays.Max();
            int LastThursDay = expList.FindIndex(d => DateTime.ParseExact(d.ToString(), "dd-MMM-yyyy", CultureInfo.InvariantCulture) == maxThursday);

            return LastThursDay;
        }

        /// <summary>
        /// Converts a quantity given in lots into units when the scrip's exchange takes lots: "3"
        /// with a lot size of 25 gives 75. Text that fails to parse counts as 0. A null scrip, or
        /// an exchange that does not take lots, returns the parsed number unchanged.
        /// </summary>
        public static long GetRoundedQty(string lotsqty, ScripData si)
        {
            try
            {
                long qty;
                long.TryParse(lotsqty, out qty);
                if (si != null)
                {
                    if (ExchangePref.IsExchLoggedInLots(si.Exchange))
                    {
                        return qty * si.LotSize;
                    }
                }
                return qty;
            }
            catch
            {
                return 0;
            }

        }
    }
}
