/*
 * Builds one display row for a holding by merging a T0 holding message and/or a BTST (T1) holding
 * message with live quotes from the market watch store. The constructor subscribes each exchange
 * segment and token pair, copies quantities and prices, derives totals, salable quantity, value
 * and P&L, and attaches change handlers to the NSE and BSE market watch items. After construction,
 * quote changes reach UpdateNse or UpdateBse through the dispatcher, which recompute the
 * price-dependent figures from the quantities fixed at construction. Every property setter goes
 * through SetField, so the grid is notified only when a value actually changes. unsubscribeData
 * must be called when the row is discarded; it detaches both handlers and unsubscribes every
 * segment and token pair recorded in ExchSegs and Tokens.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Controls;

using Microsoft.Win32;

using MilaBex;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Single Holdings Row Item. contains all the required holding data for a given row.
    /// Encapsulates the MarketWatch store model. created for separating data strings and Numeric variable for eaiser processing. 
    /// </summary>
    public sealed class HoldingsItem : ObservableObject
    {
        
#region class Variables

		/// <summary>
		/// holdings Data value
		/// </summary>
		public Holdings HoldingData;

        private string acctId;
        private string accountName;
        private string product;
        private string exchSegs;
        private string interopExchSeg;
        private string interopKey;
        private string tokens;
        private bool isCollateral;
        private bool isT1Collateral;
        private string bseCode;
        private string nseSymbol;
        private double nseLtp;
        private double bseLtp;
        private int nseRoundOff;
        private int bseRoundOff;
        private string uniqueKey;
        private MarketWatchItem nseMwItem;
        private MarketWatchItem bseMwItem;
        private MarketWatchItem mseMwItem;
        private bool isNseLoaded;
        private bool isBseLoaded;
        private bool isMseLoaded;
        private string setlmntType;
        private string scripType;
        private double usedQty;
        private double tradedQty;
        private double tradedAmt;
        private bool isHolding;
        private long holdingQty;
        private double closePrice;
        private string collateralMode;
        private double collateralQty;
        private double hairCut;
        private double dpHoldingsQty;
        private double benHoldingsQty;
        private double unPledgedQty;
        private double nonPoaQty;
        private double brokerCollateralQty;
        private double brokerHairCut;
        private double actualPrice;
        private double price;
        private double totalInvstmnt;
        private double currentValue;
        private double realizedPnl;
        private double unRealizedPnl;
        private double pnl;
        private double percPnl;
        private double dayChange;
        private double percDayChange;
        private double wkHigh52;
        private double wkLow52;
        private double epiQty;
        private double eqtBrokerCollateralQty;
        private double derBrokerCollateralQty;
        private double fxBrokerCollateralQty;
        private double comBrokerCollateralQty;
        private bool isT1Holding;
        private double t1HoldingQty;
        private double t1NonPoaQty;
        private double t1ClosePrice;
        private string t1CollateralMode;
        private double t1CollateralQty;
        private double t1HairCut;
        private double t1ActualPrice;
        private double t1EpiQty;
        private bool isT0Holdn;
        private string isin;
        private string companyName;
        private double nsePrevClose;
        private double bsePrevClose;
        private double salableQty;
        private double totalQty;
        private double nseValue;
        private double bseValue;
        /// <summary>
        /// Starts as an empty string rather than null, so SlbmIndi shows blank unless the SLBM
        /// check in the constructor sets it.
        /// </summary>
        private string slbmIndi = string.Empty;
        private string instrument;
        private double collateralCap;
		#endregion

        #region constructor & destructor

        /// <summary>
        /// Constructor for holdings data row item.
        /// </summary>
        /// <param name="HIParam"></param>
        public HoldingsItem(HoldingInfoParam HIParam)
        {
            // With no parameter, or neither holding message, the row keeps all defaults: no
            // subscriptions, null strings and zero values.
            if (HIParam == null || (HIParam.Holdingdata == null && HIParam.Btstholdingdata == null))
                return;

            // The T0 message wins when both are present: account, product, segments, tokens and
            // subscriptions come from it. The T1 fields further down are still filled from the
            // BTST message.
            if (HIParam.Holdingdata != null)
            {
                HoldingData = HIParam.Holdingdata;
                AcctId = HIParam.Holdingdata.AcctId;
                AccountName = NorenStores.entityStore.GetClientName(AcctId);
                Product = ExchProd_Data.ConvertProduct(HIParam.Holdingdata.Product, NorenConstants.UFTDataForm.Grid);
                // Segments and tokens are stored joined by "|" in the same index order;
                // unsubscribeData splits them again and pairs them by position, so the two lists
                // must stay aligned.
                ExchSegs = string.Join("|", HIParam.Holdingdata.ExchSegs);
                Tokens = string.Join("|", HIParam.Holdingdata.Tokens);
                ISIN = HIParam.Holdingdata.Isin;
                InteropExchSeg = HIParam.Holdingdata.InteropExchSeg;
                InteropKey = HIParam.Holdingdata.InteropKey;
                string ExchSeg;
                // Each segment is paired by index with Tokens[i]. BSE goes to BSEmwItem, MSEI goes
                // to MSEmwItem, and every other segment goes to NSEmwItem. NSESymbol ends up with
                // the symbol of whichever of these segments is handled last.
                for (int i = 0; i < HIParam.Holdingdata.ExchSegs.Count; i++)
                {
                    ExchSeg = string.Empty;
                    ExchSeg = HIParam.Holdingdata.ExchSegs[i];
                    if (ExchSeg == Cus_NormalStrConst.BSE_Exchange)
                    {
                        BSECode = HIParam.Holdingdata.Tokens[i];
                        // GetHashCode() serves as the subscriber key here, and unsubscribeData
                        // passes the same value when it unsubscribes.
                        BSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Holdingdata.Tokens[i], GetHashCode(), true, false, false);
                        if (BSEmwItem != null && BSEmwItem.ScripInfo != null)
                            NSESymbol = BSEmwItem.ScripInfo.SymbolName;
                    }
                    else if (ExchSeg == Cus_NormalStrConst.MSEI_Exchange)
                    {
                        MSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Holdingdata.Tokens[i], GetHashCode(), true, false, false);
                        // IsMSELoaded is set here because the MSEI item gets no LTP read or change
                        // handler later in the constructor.
                        IsMSELoaded = (MSEmwItem != null);
                        if (MSEmwItem != null && MSEmwItem.ScripInfo != null)
                            NSESymbol = MSEmwItem?.ScripInfo?.SymbolName;
                    }
                    else
                    {
                        NSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Holdingdata.Tokens[i], GetHashCode(), true, false, false);
                        // Unlike the BSE and MSEI branches, this one assigns even when the scrip
                        // info is missing, which can set NSESymbol back to null.
                        NSESymbol = NSEmwItem?.ScripInfo?.SymbolName;
                    }
                }
            }
            else
            {
                // BTST-only row: HoldingData stays null and the message supplies no ISIN, so ISIN
                // can only come from the NSE or BSE scrip info below.
                AcctId = HIParam.Btstholdingdata.AcctId;
                AccountName = NorenStores.entityStore.GetClientName(AcctId);
                Product = ExchProd_Data.ConvertProduct(HIParam.Btstholdingdata.Product, NorenConstants.UFTDataForm.Grid);
                ExchSegs = string.Join("|", HIParam.Btstholdingdata.ExchSegs);
                Tokens = string.Join("|", HIParam.Btstholdingdata.Tokens);
                InteropExchSeg = HIParam.Btstholdingdata.InteropExchSeg;
                InteropKey = HIParam.Btstholdingdata.InteropKey;
                string ExchSeg;
                for (int i = 0; i < HIParam.Btstholdingdata.ExchSegs.Count; i++)
                {
                    ExchSeg = string.Empty;
                    ExchSeg = HIParam.Btstholdingdata.ExchSegs[i];
                    if (ExchSeg == Cus_NormalStrConst.BSE_Exchange)
                    {
                        BSECode = HIParam.Btstholdingdata.Tokens[i];
                        BSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Btstholdingdata.Tokens[i], GetHashCode(), true, false, false);
                        if (BSEmwItem != null && BSEmwItem.ScripInfo != null)
                            NSESymbol = BSEmwItem.ScripInfo.SymbolName;
                    }
                    else if (ExchSeg == Cus_NormalStrConst.MSEI_Exchange)
                    {
                        MSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Btstholdingdata.Tokens[i], GetHashCode(), true, false, false);
                        IsMSELoaded = (MSEmwItem != null);
                        if (MSEmwItem != null && MSEmwItem.ScripInfo != null)
                            NSESymbol = MSEmwItem.ScripInfo.SymbolName;
                    }
                    else
                    {
                        NSEmwItem = MarketWatchStore.SubscribeScrip(ExchSeg, HIParam.Btstholdingdata.Tokens[i], GetHashCode(), true, false, false);
                        NSESymbol = NSEmwItem?.ScripInfo?.SymbolName;
                    }
                }
            }

            // Two decimal places is the fallback precision. It is replaced only when the matching
            // market watch item has scrip info.
            NSERoundOff = BSERoundOff = 2;
            if (NSEmwItem != null)
            {
                IsNSELoaded = true;
                NSELTP = getLtpValue(NSEmwItem);
                // From here on, any property change on the NSE item runs UpdateNse on the
                // dispatcher thread. unsubscribeData removes this handler.
                NSEmwItem.PropertyChanged += NSEmwData_PropertyChanged;
                if(NSEmwItem.ScripInfo != null)
                {
                    // When both exchanges are loaded, the BSE block below overwrites UniqueKey.
                    // CompanyName, ISIN and Instrument, by contrast, keep the NSE value first.
                    UniqueKey = NSEmwItem.ScripInfo.UniqueKey;
                    NSERoundOff = NSEmwItem.ScripInfo.PreciPoints;
                    CompanyName = NSEmwItem.ScripInfo.CompanyName;
                    if (string.IsNullOrWhiteSpace(ISIN))
                        ISIN = NSEmwItem.ScripInfo.Isin;
                    // The sell trade amount is converted with the NSE scrip info. BSE scrip info
                    // is used for this only when there is no NSE item.
                    if (HIParam.ShouldSerializeSellAmtTrade())
                        TradedAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(HIParam.SellAmtTrade, NSEmwItem.ScripInfo);
                    Instrument = NSEmwItem.ScripInfo.InstrumentName;
                }
                NsePrevClose = NSEmwItem.Previous_Close;
                WkHigh52 = NSEmwItem.WkHigh52;
                WkLow52 = NSEmwItem.WkLow52;
                // ScripType and SetlmntType are taken from the first feed that has them, NSE
                // before BSE. UpdateNse and UpdateBse retry while ScripType is still null.
                if (ScripType == null && NSEmwItem.feedInfo != null)
                {
                    ScripType = NSEmwItem.feedInfo.ScripType;
                    SetlmntType = NSEmwItem.feedInfo.SetlmntType;
                }

                // The SLBM lookup runs only when the user's segments include the SLBM segment;
                // otherwise SlbmIndi stays empty.
                if (NorenStores.userData.UserExchSegs.Contains(Cus_NormalStrConst.SLBMEXCHGSEGS))
                    SlbmIndi = NorenStores.scripsDb.GetSlbmScrip(NSEmwItem.Token) != null ? "SLB Eligible" : string.Empty;
            }
            if (BSEmwItem != null)
            {
                IsBSELoaded = true;
                BSELTP = getLtpValue(BSEmwItem);
                BSEmwItem.PropertyChanged += BSEmwItem_PropertyChanged;

                if(BSEmwItem.ScripInfo != null)
                {
                    UniqueKey = BSEmwItem.ScripInfo.UniqueKey;
                    BSERoundOff = BSEmwItem.ScripInfo.PreciPoints;
                    if (string.IsNullOrEmpty(CompanyName))
                        CompanyName = BSEmwItem.ScripInfo.CompanyName;
                    if (string.IsNullOrWhiteSpace(ISIN))
                        ISIN = BSEmwItem.ScripInfo.Isin;
                    if (string.IsNullOrEmpty(Instrument))
                        Instrument = BSEmwItem.ScripInfo.InstrumentName;
                }
                if (ScripType == null && BSEmwItem.feedInfo != null)
                {
                    ScripType = BSEmwItem.feedInfo.ScripType;
                    SetlmntType = BSEmwItem.feedInfo.SetlmntType;
                }
                BsePrevClose = BSEmwItem.Previous_Close;

                // NSE is the primary quote source. The 52-week range and the traded amount come
                // from BSE only when there is no NSE item.
                if (NSEmwItem == null)
                {
                    WkHigh52 = BSEmwItem.WkHigh52;
                    WkLow52 = BSEmwItem.WkLow52;
                    if (HIParam.ShouldSerializeSellAmtTrade())
						TradedAmt = PriceConvertor.ConvertPaisaToRupeesForAmount(HIParam.SellAmtTrade, BSEmwItem.ScripInfo);
                }
            }
            // The used and traded quantities are copied only when ShouldSerialize reports them as
            // set; otherwise they stay 0, which leaves them out of the totals below.
            if (HIParam.ShouldSerializeUsedQty())
                UsedQty = HIParam.UsedQty;
            if (HIParam.ShouldSerializeUsedQtyTrade())
                TradedQty = HIParam.UsedQtyTrade;

            #region Fill T0 holding
            if (HIParam.Holdingdata != null)
            {
                IsHolding = true;
				// HoldingQty is the only quantity held as a long; the message value is converted
				// with UFT_Convertor.DblToLongValue.
				HoldingQty = UFT_Convertor.DblToLongValue(HIParam.Holdingdata.HoldingQty);
                ClosePrice = PriceConvertor.dConvertPaisaToRupees(HIParam.Holdingdata.ClosePrice, 100u);
                DPHoldingsQty = HIParam.Holdingdata.DpHoldingQty;
                BenHoldingsQty = HIParam.Holdingdata.BenfHoldingQty;
                UnPledgedQty = HIParam.Holdingdata.UnplgdHoldingQty;
                NonPOAQty = HIParam.Holdingdata.NpoaDispQty;

                BrokerCollateralQty = HIParam.Holdingdata.BrokerCollateralQty;
                BrokerHairCut = HIParam.Holdingdata.BrokerHairCut;
                ActualPrice = PriceConvertor.dConvertPaisaToRupees((double)HIParam.Holdingdata.UploadPrice, 100u);
                IsCollateral = HIParam.Holdingdata.IsCollateral;
                // The collateral mode code becomes a label: 0 is "POA", 1 is "DIS", 2 is "BCON".
                // Any other code leaves CollateralMode null. Quantity and haircut are copied only
                // for collateral holdings.
                if (HIParam.Holdingdata.IsCollateral)
                {
                    switch (HIParam.Holdingdata.CollateralMode)
                    {
                        case 0:
                            CollateralMode = "POA";
                            break;
                        case 1:
                            CollateralMode = "DIS";
                            break;
                        case 2:
                            CollateralMode = "BCON";
                            break;
                    }
                    CollateralQty = HIParam.Holdingdata.CollateralQty;
                    HairCut = HIParam.Holdingdata.HairCut;
                }
                // The optional collateral fields are copied only when ShouldSerialize reports them
                // as set, so absent fields stay 0 and are never taken from an earlier value.
                if (HIParam.Holdingdata.ShouldSerializeCollateralCap())
                    CollateralCap = PriceConvertor.dConvertPaisaToRupees(HIParam.Holdingdata.CollateralCap, 100u);
                
                if (HIParam.Holdingdata.ShouldSerializeEpiQty())
                    EPIQty = HIParam.Holdingdata.EpiQty;
                
                if (HIParam.Holdingdata.ShouldSerializeEqtBrokerCollateralQty())
                    EQTBrokerCollateralQty = HIParam.Holdingdata.EqtBrokerCollateralQty;

                if (HIParam.Holdingdata.ShouldSerializeDerBrokerCollateralQty())
                    DERBrokerCollateralQty = HIParam.Holdingdata.DerBrokerCollateralQty;

                if (HIParam.Holdingdata.ShouldSerializeFxBrokerCollateralQty())
                    FXBrokerCollateralQty = HIParam.Holdingdata.FxBrokerCollateralQty;

                if (HIParam.Holdingdata.ShouldSerializeComBrokerCollateralQty())
                    COMBrokerCollateralQty = HIParam.Holdingdata.ComBrokerCollateralQty;
            }
            #endregion

            #region Fill T1 holding
            // The T1 fields are filled whenever a BTST message exists, including when it is paired
            // with a T0 message. The mode codes map the same way as in the T0 block.
            if (HIParam.Btstholdingdata != null)
            {
                IsT1Holding = true;
                T1HoldingQty = HIParam.Btstholdingdata.HoldingQty;
                T1NonPOAQty = HIParam.Btstholdingdata.NpoaDispQty;
                T1EpiQty = HIParam.Btstholdingdata.EpiQty;
                T1ClosePrice = PriceConvertor.dConvertPaisaToRupees(HIParam.Btstholdingdata.ClosePrice, 100u);
                T1ActualPrice = PriceConvertor.dConvertPaisaToRupees(HIParam.Btstholdingdata.UploadPrice, 100u);
                IsT1Collateral = HIParam.Btstholdingdata.IsCollateral;
                if (HIParam.Btstholdingdata.IsCollateral)
                {
                    switch (HIParam.Btstholdingdata.CollateralMode)
                    {
                        case 0:
                            T1CollateralMode = "POA";
                            break;
                        case 1:
                            T1CollateralMode = "DIS";
                            break;
                        case 2:
                            T1CollateralMode = "BCON";
                            break;
                    }
                    T1CollateralQty = HIParam.Btstholdingdata.CollateralQty;
                    T1HairCut = HIParam.Btstholdingdata.HairCut;
                }
            }
            #endregion
            
            // Example: holding 100 + DP 20 + beneficiary 0 + T1 10 + unpledged 0 − used 50 gives
            // 80. If used were 200, the result would be −70, which is clamped to 0.
            TotalQty = HoldingQty + DPHoldingsQty + BenHoldingsQty + T1HoldingQty + UnPledgedQty - HIParam.UsedQty;
            if (TotalQty < 0)
                TotalQty = 0;

            // Exchange values use TotalQty, while CurrentValue below uses SalableQty; UpdateNse
            // and UpdateBse keep that same split.
            NSEValue = NSELTP * TotalQty;
            BSEValue = BSELTP * TotalQty;
            // Broker collateral quantity counts toward salable quantity only when
            // NorenStores.userData.IsBrokerCollateralExcluded() returns false.
            double BrkrCollateralQty = NorenStores.userData.IsBrokerCollateralExcluded() ? 0 : BrokerCollateralQty;
            // Example: holding 100 + max(T1 non-POA 5, T1 10) = 10, + beneficiary 0 + unpledged 0
            // + broker collateral 0 − traded 30 + max(non-POA 40, DP 20) = 40, giving 120. This
            // quantity is not clamped, so it can go negative.
            SalableQty = HoldingQty + Max(T1NonPOAQty, T1HoldingQty) + BenHoldingsQty + UnPledgedQty + BrkrCollateralQty - TradedQty + Max(NonPOAQty, DPHoldingsQty);
            // Investment cost uses the same SalableQty as CurrentValue, so UnRealizedPNL is
            // SalableQty × (LTP − Price).
            Price = GetPriceForInvestment();
            TotalInvstmnt = SalableQty * Price;

            #region Calculations
            // Current value, day change and percentage P&L come from NSE when it is loaded and
            // otherwise from BSE. With neither loaded, they stay 0.
            if (NSEmwItem != null)
            {
                CurrentValue = SalableQty * NSELTP;
                DayChange = TotalQty * NSEmwItem.NetChange;
                PercDayChange = NSEmwItem.PercChange;
                if (ActualPrice != 0)
                {
                    // Example: LTP 110 with ActualPrice 100 gives 10, passed to GetInPreci with 2.
                    // The ActualPrice check skips the division when the upload price is zero.
                    double perc_pnl = ((NSELTP - ActualPrice) / ActualPrice) * 100;
                    PercPNL = UFT_Convertor.GetInPreci(perc_pnl, 2);
                }
            }
            else if (BSEmwItem != null)
            {
                CurrentValue = SalableQty * BSELTP;
                DayChange = TotalQty * BSEmwItem.NetChange;
                PercDayChange = BSEmwItem.PercChange;
                if (ActualPrice != 0)
                {
                    double perc_pnl = ((BSELTP - ActualPrice) / ActualPrice) * 100;
                    PercPNL = UFT_Convertor.GetInPreci(perc_pnl, 2);
                }
            }

            // Realized P&L is computed only when something was traded. Example: traded amount 3300
            // − 100 × 30 = 300. Otherwise it stays 0.
            if (TradedQty != 0)
                RealizedPNL = TradedAmt - ActualPrice * TradedQty;
            // Example: salable 120 × LTP 110 = 13200, minus 120 × price 100 = 12000, gives an
            // unrealized P&L of 1200.
            UnRealizedPNL = CurrentValue - TotalInvstmnt;
            PNL = RealizedPNL + UnRealizedPNL;
            #endregion

            #region Holding Summay data update
            // Only for the DuebleHolding privilege are the shared market watch items marked as
            // holdings. Their quantity adds UsedQty back onto TotalQty; for example, 80 + 50 gives
            // 130.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.DuebleHolding)
            {
                if (NSEmwItem != null)
                {
                    NSEmwItem.IsHolding = true;
                    NSEmwItem.HoldingQty = TotalQty + UsedQty;
                }
                if (BSEmwItem != null)
                {
                    BSEmwItem.IsHolding = true;
                    BSEmwItem.HoldingQty = TotalQty + UsedQty;
                }
            }
            #endregion
        }

        ~HoldingsItem()
        {
        }
        #endregion

		#region functions
		
		/// <summary>
		/// Unsubscribes from market watch store
		/// </summary>
		public void unsubscribeData()
		{
			// The handlers are detached first, so no quote update runs on this row while its
			// subscriptions are being removed.
			if (NSEmwItem != null)
				NSEmwItem.PropertyChanged -= NSEmwData_PropertyChanged;
			if (BSEmwItem != null)
				BSEmwItem.PropertyChanged -= BSEmwItem_PropertyChanged;
			string[] exchSegs;
			string[] Tokens;
			// The "|"-joined strings written by the constructor are split back into arrays and
			// paired by index. This includes MSEI segments, which never had a handler attached.
			exchSegs = ExchSegs.Split('|');
			Tokens = this.Tokens.Split('|');
			try
			{
				int toksindx = 0;
				foreach (string exch in exchSegs)
				{
					// Any exception thrown during unsubscription, such as a token list shorter
					// than the segment list, is swallowed by the empty catch below.
					MarketWatchStore.UnSubscribeScrip(exch, Tokens[toksindx], GetHashCode(), true, false);
					toksindx++;
				}
			}
			catch {; }
		}
		
		/// <summary>
		/// Get ltp value
		/// </summary>
		/// <param name="mw"></param>
		public double getLtpValue(MarketWatchItem mw)
        {
            // A missing market watch item is treated as an LTP of 0.
            if (mw == null) return 0;

            return mw.LTP;
        }

		/// <summary>
		/// market watch data change indication from market watch store mwChanged event
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="args"></param>
		void NSEmwData_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
			// Every property change on the NSE item triggers a full recompute, invoked
			// synchronously on the UI dispatcher so that the bound properties change on that
			// thread.
			Application.Current.Dispatcher?.Invoke(UpdateNse);
		}

        /// <summary>
        /// market watch data change indication from market watch store mwChanged event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="args"></param>
		void BSEmwItem_PropertyChanged(object sender, PropertyChangedEventArgs args)
        {
            // Same pattern as the NSE handler, but it runs UpdateBse.
            Application.Current.Dispatcher?.Invoke(UpdateBse);
        }

		/// <summary>
		/// gets max of two values
		/// </summary>
		/// <param name="value1"></param>
		/// <param name="value2"></param>
		/// <returns></returns>
		public double Max(double value1,double value2)
        {
            return Math.Max(value1, value2);
        }

		/// <summary>
		/// price for investment
		/// </summary>
		/// <returns></returns>
		public double GetPriceForInvestment()
        {
            // The fallback order is upload price, then T0 close price, then T1 close price. If all
            // three are 0, the result is 0, and TotalInvstmnt becomes 0 with it.
            if (ActualPrice != 0)
                return ActualPrice;
            if (ClosePrice != 0)
                return ClosePrice;
            return T1ClosePrice;
        }

        /// <summary>
        /// Stores the value and raises change notification when it differs
        /// </summary>
        private bool SetField<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            // Uses the type's default equality, so setting the same double or an equal string
            // raises no notification and returns false.
            if (EqualityComparer<T>.Default.Equals(storage, value))
                return false;
            storage = value;
            // The property name comes from CallerMemberName, so each property setter notifies
            // under its own name without passing it.
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            return true;
        }
        #endregion

        #region public members

        public string AcctId { get => acctId; set => SetField(ref acctId, value); }

        public string AccountName { get => accountName; set => SetField(ref accountName, value); }

        public string Product { get => product; set => SetField(ref product, value); }

        public string ExchSegs { get => exchSegs; set => SetField(ref exchSegs, value); }
        public string InteropExchSeg { get => interopExchSeg; set => SetField(ref interopExchSeg, value); }
        public string InteropKey { get => interopKey; set => SetField(ref interopKey, value); }
        public string Tokens { get => tokens; set => SetField(ref tokens, value); }

		public bool IsCollateral { get => isCollateral; set => SetField(ref isCollateral, value); }

        public bool IsT1Collateral { get => isT1Collateral; set => SetField(ref isT1Collateral, value); }
        public string BSECode { get => bseCode; set => SetField(ref bseCode, value); }

        public string NSESymbol { get => nseSymbol; set => SetField(ref nseSymbol, value); }

        public double NSELTP { get => nseLtp; set => SetField(ref nseLtp, value); }

        public double BSELTP { get => bseLtp; set => SetField(ref bseLtp, value); }

        public int NSERoundOff { get => nseRoundOff; set => SetField(ref nseRoundOff, value); }

        public int BSERoundOff { get => bseRoundOff; set => SetField(ref bseRoundOff, value); }

        public string UniqueKey { get => uniqueKey; set => SetField(ref uniqueKey, value); }

        public MarketWatchItem NSEmwItem { get => nseMwItem; set => SetField(ref nseMwItem, value); }

        public MarketWatchItem BSEmwItem { get => bseMwItem; set => SetField(ref bseMwItem, value); }

        public MarketWatchItem MSEmwItem { get => mseMwItem; set => SetField(ref mseMwItem, value); }

        public bool IsNSELoaded { get => isNseLoaded; set => SetField(ref isNseLoaded, value); }

        public bool IsBSELoaded { get => isBseLoaded; set => SetField(ref isBseLoaded, value); }

        public bool IsMSELoaded { get => isMseLoaded; set => SetField(ref isMseLoaded, value); }

        public string SetlmntType { get => setlmntType; set => SetField(ref setlmntType, value); }

        public string ScripType { get => scripType; set => SetField(ref scripType, value); }


        public double UsedQty { get => usedQty; set => SetField(ref usedQty, value); }

        public double TradedQty { get => tradedQty; set => SetField(ref tradedQty, value); }

        public double TradedAmt { get => tradedAmt; set => SetField(ref tradedAmt, value); }

        public bool IsHolding { get => isHolding; set => SetField(ref isHolding, value); }
		
		/// <summary>
		/// holding qty
		/// </summary>
		public long HoldingQty { get => holdingQty; set => SetField(ref holdingQty, value); }

        public double ClosePrice { get => closePrice; set => SetField(ref closePrice, value); }

        public string CollateralMode { get => collateralMode; set => SetField(ref collateralMode, value); }

        public double CollateralQty { get => collateralQty; set => SetField(ref collateralQty, value); }

        public double HairCut { get => hairCut; set => SetField(ref hairCut, value); }

        public double DPHoldingsQty { get => dpHoldingsQty; set => SetField(ref dpHoldingsQty, value); }

        public double BenHoldingsQty { get => benHoldingsQty; set => SetField(ref benHoldingsQty, value); }

        public double UnPledgedQty { get => unPledgedQty; set => SetField(ref unPledgedQty, value); }

        public double NonPOAQty { get => nonPoaQty; set => SetField(ref nonPoaQty, value); }

        public double BrokerCollateralQty { get => brokerCollateralQty; set => SetField(ref brokerCollateralQty, value); }

        public double BrokerHairCut { get => brokerHairCut; set => SetField(ref brokerHairCut, value); }

        public double ActualPrice { get => actualPrice; set => SetField(ref actualPrice, value); }

        public double Price { get => price; set => SetField(ref price, value); }

        public double TotalInvstmnt { get => totalInvstmnt; set => SetField(ref totalInvstmnt, value); }

        public double CurrentValue { get => currentValue; set => SetField(ref currentValue, value); }

        public double RealizedPNL { get => realizedPnl; set => SetField(ref realizedPnl, value); }

        public double UnRealizedPNL { get => unRealizedPnl; set => SetField(ref unRealizedPnl, value); }

        public double PNL { get => pnl; set => SetField(ref pnl, value); }

        public double PercPNL { get => percPnl; set => SetField(ref percPnl, value); }

        public double DayChange { get => dayChange; set => SetField(ref dayChange, value); }

        public double PercDayChange { get => percDayChange; set => SetField(ref percDayChange, value); }

        public double WkHigh52 { get => wkHigh52; set => SetField(ref wkHigh52, value); }

        public double WkLow52 { get => wkLow52; set => SetField(ref wkLow52, value); }

        public double EPIQty { get => epiQty; set => SetField(ref epiQty, value); }

        public double EQTBrokerCollateralQty { get => eqtBrokerCollateralQty; set => SetField(ref eqtBrokerCollateralQty, value); }

        public double DERBrokerCollateralQty { get => derBrokerCollateralQty; set => SetField(ref derBrokerCollateralQty, value); }

        public double FXBrokerCollateralQty { get => fxBrokerCollateralQty; set => SetField(ref fxBrokerCollateralQty, value); }

        public double COMBrokerCollateralQty { get => comBrokerCollateralQty; set => SetField(ref comBrokerCollateralQty, value); }


        public bool IsT1Holding { get => isT1Holding; set => SetField(ref isT1Holding, value); }

        public double T1HoldingQty { get => t1HoldingQty; set => SetField(ref t1HoldingQty, value); }
        
        public double T1NonPOAQty { get => t1NonPoaQty; set => SetField(ref t1NonPoaQty, value); }

        public double T1ClosePrice { get => t1ClosePrice; set => SetField(ref t1ClosePrice, value); }

        public string T1CollateralMode { get => t1CollateralMode; set => SetField(ref t1CollateralMode, value); }
        
        public double T1CollateralQty { get => t1CollateralQty; set => SetField(ref t1CollateralQty, value); }

        public double T1HairCut { get => t1HairCut; set => SetField(ref t1HairCut, value); }

        public double T1ActualPrice { get => t1ActualPrice; set => SetField(ref t1ActualPrice, value); }

        public double T1EpiQty { get => t1EpiQty; set => SetField(ref t1EpiQty, value); }


        /// <summary>
        /// bIsT0Holdn has no input of its own; it is driven by the ISIN setter below.
        /// </summary>
        public bool bIsT0Holdn { get => isT0Holdn; set => SetField(ref isT0Holdn, value); }
        public string ISIN
        {
            get => isin;
            set
            {
                // The flag is recomputed only when ISIN actually changes. Since a new row starts
                // with a null ISIN, setting null again leaves the flag at its default false.
                if (!SetField(ref isin, value))
                    return;
                // A non-empty ISIN beginning with "IN" sets the flag to true; anything else,
                // including null, sets it to false.
                if (!string.IsNullOrEmpty(isin) && isin.StartsWith("IN"))
                    bIsT0Holdn = true;
                else
                    bIsT0Holdn = false;
            }
        }

        public string CompanyName { get => companyName; set => SetField(ref companyName, value); }

        public double NsePrevClose { get => nsePrevClose; set => SetField(ref nsePrevClose, value); }

        public double BsePrevClose { get => bsePrevClose; set => SetField(ref bsePrevClose, value); }

        /// <summary>
        /// Set once in the constructor. Quote updates reuse it but never recompute it.
        /// </summary>
        public double SalableQty { get => salableQty; set => SetField(ref salableQty, value); }

        /// <summary>
        /// Clamped at 0 in the constructor, and like SalableQty it is not recomputed on quote
        /// updates.
        /// </summary>
        public double TotalQty { get => totalQty; set => SetField(ref totalQty, value); }

        public double NSEValue { get => nseValue; set => SetField(ref nseValue, value); }
        
        public double BSEValue { get => bseValue; set => SetField(ref bseValue, value); }

        public string SlbmIndi { get => slbmIndi; set => SetField(ref slbmIndi, value); }

        public string Instrument { get => instrument; set => SetField(ref instrument, value); }

        // Collateral pool Cap for NPOA high value stocks
        public double CollateralCap { get => collateralCap; set => SetField(ref collateralCap, value); }
        #endregion

		#region private members

		/// <summary>
		/// LTP changes event
		/// </summary>
		private void UpdateNse()
		{
			// The quantities, TotalInvstmnt and RealizedPNL stay as the constructor set them; only
			// values that depend on the NSE quote are refreshed here.
			NSELTP = getLtpValue(NSEmwItem);

			NSEValue = NSELTP * TotalQty;
			// Day change scales the quote's net change by the whole quantity. Example: 80 × 1.5 =
			// 120.
			DayChange = TotalQty * NSEmwItem.NetChange;
			PercDayChange = NSEmwItem.PercChange;
			if (ActualPrice != 0)
			{
				double perc_pnl = ((NSELTP - ActualPrice) / ActualPrice) * 100;
				PercPNL = UFT_Convertor.GetInPreci(perc_pnl, 2);
			}
			CurrentValue = SalableQty * NSELTP;
			UnRealizedPNL = CurrentValue - TotalInvstmnt;
			PNL = RealizedPNL + UnRealizedPNL;
			// The scrip and settlement types are filled here the first time a feed provides them,
			// if the constructor did not find them.
			if (ScripType == null && NSEmwItem.feedInfo != null)
			{
				ScripType = NSEmwItem.feedInfo.ScripType;
				SetlmntType = NSEmwItem.feedInfo.SetlmntType;
			}
		}

		/// <summary>
		/// LTP changes event
		/// </summary>
		private void UpdateBse()
		{
			BSELTP = getLtpValue(BSEmwItem);
			BSEValue = BSELTP * TotalQty;
			// BSE drives day change, percentage P&L and current value only when no NSE item
			// exists; otherwise only the BSE LTP and BSE value move.
			if (NSEmwItem == null)
			{
				DayChange = TotalQty * BSEmwItem.NetChange;
				PercDayChange = BSEmwItem.PercChange;
				if (ActualPrice != 0)
				{
					double perc_pnl = ((BSELTP - ActualPrice) / ActualPrice) * 100;
					PercPNL = UFT_Convertor.GetInPreci(perc_pnl, 2);
				}
				CurrentValue = SalableQty * BSELTP;
			}
			// When NSE is loaded, CurrentValue still holds the NSE-based figure, so these two
			// lines give the same result as the last NSE update.
			UnRealizedPNL = CurrentValue - TotalInvstmnt;
			PNL = RealizedPNL + UnRealizedPNL;
			if (ScripType == null && BSEmwItem.feedInfo != null)
			{
				ScripType = BSEmwItem.feedInfo.ScripType;
				SetlmntType = BSEmwItem.feedInfo.SetlmntType;
			}
		}
		#endregion
	}

}
