using System;
using System.Collections.Generic;
using System.ComponentModel;
using MilaBex;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Row model for one net position (account, exchange segment, product, scrip) of the position
    /// books. It is built from a GetPositions record (or an interop leg, ChildOrders) and follows
    /// the LTP of its market watch row (mwItem) while it is subscribed: quantities are the actual
    /// quantities, values and average prices in rupees, MToM/PNL recomputed on every LTP change.
    /// The product is its display name, which the position screens compare and convert back to
    /// the code they send. Every setter stores and notifies only on a real change.
    /// </summary>
    public sealed partial class PositionsItem : ObservableObject, IDisposable
    {
        /// <summary>A setting (false when it is absent) kept for the position screens.</summary>
        public static bool afvv { get; set; }

        /// <summary>
        /// The quantity mode of the position screens (0, 1 or 2, the radio buttons of the settings
        /// tab; saved as a setting): read by GetQtyCalcMode(), set by SetQtyCalcMode(mode).
        /// </summary>
        private static int _qtyCalcMode;

        public static int GetQtyCalcMode()
        {
            return _qtyCalcMode;
        }

        public static void SetQtyCalcMode(int mode)
        {
            _qtyCalcMode = mode;
        }

        /// <summary>
        /// DELTA_INCREASE when the delta is larger in size than the carried-forward delta,
        /// otherwise DELTA_DECREASE.
        /// </summary>
        public static string UFT_GetDeltaInc(double delta, double cfDelta)
        {
            return Math.Abs(delta) > Math.Abs(cfDelta) ? UFTConstants.DELTA_INCREASE : UFTConstants.DELTA_DECREASE;
        }

        public PositionsItem()
        {
        }

        public PositionsItem(GetPositions position)
            : this(position, false, false, false, false, false)
        {
        }

        /// <summary>
        /// The flags are those of the calling view (dealer/blocked/update/limit views); the row's
        /// values do not depend on them.
        /// </summary>
        public PositionsItem(GetPositions position, bool bViewFlag1, bool bViewFlag2 = false, bool bLimitview = false, bool bViewFlag4 = false, bool bViewFlag5 = false)
        {
            Init(position);
        }

        /// <summary>
        /// A row for one interop leg of the parent position: the parent's account and product with
        /// the leg's scrip and quantities. With bSubscribe the row follows its LTP.
        /// </summary>
        public PositionsItem(ChildOrders child, PositionsItem parent, bool bSubscribe)
        {
            if (child == null || parent == null)
            {
                return;
            }
            AcctId = parent.AcctId;
            Product = parent.Product;
            InteropExchSeg = parent.ExchSeg;
            ExchSeg = child.ExchSeg;
            Token = child.Token;
            TradingSymbol = child.TradingSymbol;
            SetQuantities(child.DayBuyQty, child.DaySellQty, child.CfBuyQty, child.CfSellQty,
                child.DayBuyAmt, child.DaySellAmt, child.CfBuyAmt, child.CfSellAmt);
            LinkScrip(bSubscribe);
            RefreshValues();
        }

        /// <summary>
        /// Refreshes this row in place with the values of a newer row of the same position, so the
        /// object already bound in a list shows them.
        /// </summary>
        public void InitPositionsItem(PositionsItem other, bool bViewFlag1, bool bViewFlag2) => Clone(other, bViewFlag1, bViewFlag2);

        /// <summary>
        /// Fills the row from a position record and links it to its scrip's market watch row.
        /// </summary>
        private void Init(GetPositions position)
        {
            if (position == null)
            {
                return;
            }
            UnsubscribeItem();
            AcctId = position.AcctId;
            ExchSeg = position.ExchSeg;
            Product = ExchProd_Data.ConvertProduct(position.Product, NorenConstants.UFTDataForm.Grid);
            Token = position.Token;
            TradingSymbol = position.TradingSymbol;
            ChilldItems = position.ChildOrders;
            if (position.ChildOrders != null && position.ChildOrders.Count > 0)
            {
                InteropExchSeg = position.ExchSeg;
            }
            SetQuantities(position.DayBuyQty, position.DaySellQty, position.CfBuyQty, position.CfSellQty,
                position.DayBuyAmt, position.DaySellAmt, position.CfBuyAmt, position.CfSellAmt);
            LinkScrip(true);
            if (mwItem == null || mwItem.LTP == 0)
            {
                ltpFromRecord = position.Ltp;
                undLtpFromRecord = position.UndLtp;
            }
            RefreshValues();
        }

        private long ltpFromRecord;
        private long undLtpFromRecord;

        private void SetQuantities(long dayBuyQty, long daySellQty, long cfBuyQty, long cfSellQty,
            long dayBuyAmt, long daySellAmt, long cfBuyAmt, long cfSellAmt)
        {
            DayBuyQty = dayBuyQty;
            DaySellQty = daySellQty;
            CfBuyQty = cfBuyQty;
            CfSellQty = cfSellQty;
            NetBuyQty = dayBuyQty + cfBuyQty;
            NetSellQty = daySellQty + cfSellQty;
            NetQty = NetBuyQty - NetSellQty;
            buyAmt = dayBuyAmt + cfBuyAmt;
            sellAmt = daySellAmt + cfSellAmt;
            dayBuyPaise = dayBuyAmt;
            daySellPaise = daySellAmt;
            cfBuyPaise = cfBuyAmt;
            cfSellPaise = cfSellAmt;
        }

        private long buyAmt;
        private long sellAmt;

        private void LinkScrip(bool bSubscribe)
        {
            mwItem = ScripsStore.GetByToken(ExchSeg, Token);
            ScripData scrip = mwItem?.ScripInfo;
            if (scrip != null)
            {
                SymbolName = scrip.SymbolName;
                InstrumentName = scrip.InstrumentName;
                OptionType = scrip.OptionType;
                ExpiryDate = scrip.ExpiryDate;
                StrikePrice = scrip.StrikePrice;
                UniqueKey = scrip.UniqueKey;
                LotSize = scrip.LotSize;
                if (string.IsNullOrEmpty(TradingSymbol))
                {
                    TradingSymbol = scrip.TradingSymbol;
                }
            }
            // An interop position is shown through its legs, so only a plain position whose
            // scrip is unknown counts as wrong data.
            IsWrongData = mwItem == null && (ChilldItems == null || ChilldItems.Count == 0);
            if (bSubscribe)
            {
                SubscribeLtp();
            }
        }

        private bool subscribed;

        /// <summary>Follows the LTP of the scrip (and of its underlying) from now on.</summary>
        public void SubscribeLtp()
        {
            if (subscribed || mwItem == null)
            {
                return;
            }
            mwItem.PropertyChanged += MwItem_PropertyChanged;
            if (mwItem.UndScrip != null)
            {
                mwItem.UndScrip.PropertyChanged += MwItem_PropertyChanged;
            }
            subscribed = true;
            RefreshValues();
        }

        /// <summary>Stops following the LTP.</summary>
        public void UnsubscribeItem()
        {
            if (!subscribed || mwItem == null)
            {
                subscribed = false;
                return;
            }
            mwItem.PropertyChanged -= MwItem_PropertyChanged;
            if (mwItem.UndScrip != null)
            {
                mwItem.UndScrip.PropertyChanged -= MwItem_PropertyChanged;
            }
            subscribed = false;
        }

        private void MwItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(MarketWatchItem.LTP))
            {
                RefreshValues();
            }
        }

        public void Dispose() => UnsubscribeItem();
        public void Clean_UP() => UnsubscribeItem();
        public void CloseModal() => UnsubscribeItem();
        public void ClearData() => UnsubscribeItem();
        public void PriClearPopProperties() => UnsubscribeItem();

        /// <summary>Zero LTP until the next price arrives.</summary>
        public void ClearLtp()
        {
            ltpFromRecord = 0;
            LTP = 0;
            Recalculate();
        }

        /// <summary>
        /// Takes the current LTPs (of the market watch row, else of the position record) and
        /// recomputes values, averages and MToM.
        /// </summary>
        public void RefreshValues()
        {
            ScripData scrip = mwItem?.ScripInfo;
            if (mwItem != null && mwItem.LTP != 0)
            {
                LTP = mwItem.LTP;
            }
            else if (ltpFromRecord != 0)
            {
                LTP = PriceConvertor.ConvertPaisaToRupees(ltpFromRecord, scrip);
            }
            if (mwItem?.UndScrip != null && mwItem.UndScrip.LTP != 0)
            {
                UndLTP = mwItem.UndScrip.LTP;
            }
            else if (undLtpFromRecord != 0)
            {
                UndLTP = PriceConvertor.ConvertPaisaToRupees(undLtpFromRecord, scrip);
            }
            Recalculate();
        }

        public void RefreshItem() => RefreshValues();

        private double ValueMultiplier => mwItem?.ScripInfo != null && mwItem.ScripInfo.PriceMultiplier > 0 ? mwItem.ScripInfo.PriceMultiplier : 1;

        private void Recalculate()
        {
            ScripData scrip = mwItem?.ScripInfo;
            NetBuyVal = buyAmt == 0 ? 0 : PriceConvertor.ConvertPaisaToRupees(buyAmt, scrip);
            NetSellVal = sellAmt == 0 ? 0 : PriceConvertor.ConvertPaisaToRupees(sellAmt, scrip);
            double mult = ValueMultiplier;
            BuyAvgPrice = NetBuyQty == 0 ? 0 : UFT_Convertor.GetInPreci(NetBuyVal / (NetBuyQty * mult), 2);
            SellAvgPrice = NetSellQty == 0 ? 0 : UFT_Convertor.GetInPreci(NetSellVal / (NetSellQty * mult), 2);
            int lot = LotSize > 0 ? LotSize : 1;
            NetBuyQtyLots = NetBuyQty / lot;
            NetSellQtyLots = NetSellQty / lot;
            NetQtyLots = NetQty / lot;
            NetVal = NetQty * LTP * mult;
            dNetValueLTP = NetVal;
            // Booked: the matched quantity at the difference of the average prices.
            long matched = Math.Min(NetBuyQty, NetSellQty);
            BookedPNL = UFT_Convertor.GetInPreci(matched * (SellAvgPrice - BuyAvgPrice) * mult, 2);
            MToM = UFT_Convertor.GetInPreci(NetSellVal - NetBuyVal + NetVal, 2);
            UnrealizedMtoM = UFT_Convertor.GetInPreci(MToM - BookedPNL, 2);
            PNL = MToM;
            if (IsOption)
            {
                OptMToM = MToM;
                FutMToM = 0;
            }
            else
            {
                FutMToM = MToM;
                OptMToM = 0;
            }
        }

        private bool IsOption => OptionType == "CE" || OptionType == "PE";

        /// <summary>The option price the implied volatility is solved for: the LTP.</summary>
        public double OptionPrice() => LTP;

        /// <summary>
        /// The profit or loss of the position if it settles at the given underlying price: the
        /// intrinsic value of an option (the price itself for futures and cash) on the net
        /// quantity, plus the cash already paid and received.
        /// </summary>
        public double CalculatePayOff(double undPrice)
        {
            double settle;
            if (OptionType == "CE")
            {
                settle = Math.Max(undPrice - StrikePrice, 0);
            }
            else if (OptionType == "PE")
            {
                settle = Math.Max(StrikePrice - undPrice, 0);
            }
            else
            {
                settle = undPrice;
            }
            return NetSellVal - NetBuyVal + NetQty * settle * ValueMultiplier;
        }

        public double EvaluatePNL(double undPrice) => CalculatePayOff(undPrice);

        public double getgraph(double undPrice) => CalculatePayOff(undPrice);

        /// <summary>
        /// ITM, ATM or OTM of an option against the underlying's LTP; empty for other scrips and
        /// while the underlying has no price.
        /// </summary>
        public string GetMoneyness()
        {
            if (!IsOption || UndLTP == 0)
            {
                return string.Empty;
            }
            if (UndLTP == StrikePrice)
            {
                return "ATM";
            }
            bool itm = OptionType == "CE" ? UndLTP > StrikePrice : UndLTP < StrikePrice;
            return itm ? "ITM" : "OTM";
        }

        /// <summary>
        /// The quantity that goes to physical delivery at expiry: the net quantity of futures and
        /// of in- and at-the-money options, nothing for out-of-the-money options.
        /// </summary>
        public long GetPhysicalDelQty()
        {
            if (!IsOption)
            {
                return NetQty;
            }
            string moneyness = GetMoneyness();
            return moneyness == "ITM" || moneyness == "ATM" ? NetQty : 0;
        }

        /// <summary>As GetPhysicalDelQty, without the close-to-the-money (ATM) options.</summary>
        public long GetPhysicalDelQtyExcludeCTM()
        {
            if (!IsOption)
            {
                return NetQty;
            }
            return GetMoneyness() == "ITM" ? NetQty : 0;
        }

        /// <summary>With bRecalc, the moneyness and delivery quantities are computed again.</summary>
        public void SetPhysicalDelQty(bool bRecalc)
        {
            if (!bRecalc)
            {
                return;
            }
            RefreshValues();
            Moneyness = GetMoneyness();
            PhysicalDelQty = GetPhysicalDelQty();
            PhysicalDelQtyExcludeCTM = GetPhysicalDelQtyExcludeCTM();
        }

        /// <summary>
        /// Takes the values of another row of the same position. The flags are those of the
        /// calling view; the values do not depend on them.
        /// </summary>
        public void Clone(PositionsItem other, bool bViewFlag1, bool bViewFlag2)
        {
            if (other == null || ReferenceEquals(other, this))
            {
                return;
            }
            bool wasSubscribed = subscribed;
            UnsubscribeItem();
            AcctId = other.AcctId;
            ExchSeg = other.ExchSeg;
            InteropExchSeg = other.InteropExchSeg;
            Product = other.Product;
            Token = other.Token;
            TradingSymbol = other.TradingSymbol;
            SymbolName = other.SymbolName;
            InstrumentName = other.InstrumentName;
            OptionType = other.OptionType;
            ExpiryDate = other.ExpiryDate;
            StrikePrice = other.StrikePrice;
            UniqueKey = other.UniqueKey;
            LotSize = other.LotSize;
            AlgoName = other.AlgoName;
            ChilldItems = other.ChilldItems;
            IsWrongData = other.IsWrongData;
            mwItem = other.mwItem;
            DayBuyQty = other.DayBuyQty;
            DaySellQty = other.DaySellQty;
            CfBuyQty = other.CfBuyQty;
            CfSellQty = other.CfSellQty;
            OpenBuyQty = other.OpenBuyQty;
            OpenSellQty = other.OpenSellQty;
            NetBuyQty = other.NetBuyQty;
            NetSellQty = other.NetSellQty;
            NetQty = other.NetQty;
            buyAmt = other.buyAmt;
            sellAmt = other.sellAmt;
            dayBuyPaise = other.dayBuyPaise;
            daySellPaise = other.daySellPaise;
            cfBuyPaise = other.cfBuyPaise;
            cfSellPaise = other.cfSellPaise;
            ltpFromRecord = other.ltpFromRecord;
            undLtpFromRecord = other.undLtpFromRecord;
            LTP = other.LTP;
            UndLTP = other.UndLTP;
            if (wasSubscribed)
            {
                SubscribeLtp();
            }
            Recalculate();
        }

        /// <summary>Updates this row with the values of a newer row of the same position.</summary>
        public void UpdatePosition(PositionsItem other, bool bViewFlag1, bool bViewFlag2) => Clone(other, bViewFlag1, bViewFlag2);

        /// <summary>
        /// A row newly taken into a list under its key (account, segment, product and token):
        /// keeps the key in UniqueId and starts following its LTP.
        /// </summary>
        public void UpdatePosition(string id)
        {
            UniqueId = id;
            SubscribeLtp();
        }

        // position key
        private string _AcctId;
        public string AcctId { get => _AcctId; set => SetProperty(ref _AcctId, value); }
        private string _ExchSeg;
        public string ExchSeg { get => _ExchSeg; set => SetProperty(ref _ExchSeg, value); }
        private string _InteropExchSeg;
        public string InteropExchSeg { get => _InteropExchSeg; set => SetProperty(ref _InteropExchSeg, value); }
        private string _Product;
        public string Product { get => _Product; set => SetProperty(ref _Product, value); }
        private string _Token;
        public string Token { get => _Token; set => SetProperty(ref _Token, value); }
        private string _TradingSymbol;
        public string TradingSymbol { get => _TradingSymbol; set => SetProperty(ref _TradingSymbol, value); }
        private string _SymbolName;
        public string SymbolName { get => _SymbolName; set => SetProperty(ref _SymbolName, value); }
        private string _InstrumentName;
        public string InstrumentName { get => _InstrumentName; set => SetProperty(ref _InstrumentName, value); }
        private string _OptionType;
        public string OptionType { get => _OptionType; set => SetProperty(ref _OptionType, value); }
        private string _ExpiryDate;
        public string ExpiryDate { get => _ExpiryDate; set => SetProperty(ref _ExpiryDate, value); }
        private double _StrikePrice;
        public double StrikePrice { get => _StrikePrice; set => SetProperty(ref _StrikePrice, value); }
        private string _UniqueKey;
        public string UniqueKey { get => _UniqueKey; set => SetProperty(ref _UniqueKey, value); }
        private string _UniqueId;
        public string UniqueId { get => _UniqueId; set => SetProperty(ref _UniqueId, value); }
        private int _LotSize;
        public int LotSize { get => _LotSize; set => SetProperty(ref _LotSize, value); }
        private string _AlgoName;
        public string AlgoName { get => _AlgoName; set => SetProperty(ref _AlgoName, value); }
        private MarketWatchItem _mwItem;
        public MarketWatchItem mwItem { get => _mwItem; set => SetProperty(ref _mwItem, value); }
        private List<ChildOrders> _ChilldItems;
        public List<ChildOrders> ChilldItems { get => _ChilldItems; set => SetProperty(ref _ChilldItems, value); }
        private bool _IsWrongData;
        public bool IsWrongData { get => _IsWrongData; set => SetProperty(ref _IsWrongData, value); }
        private bool _CheckState;
        public bool CheckState { get => _CheckState; set => SetProperty(ref _CheckState, value); }
        private bool _bhighlightRow;
        public bool bhighlightRow { get => _bhighlightRow; set => SetProperty(ref _bhighlightRow, value); }

        // quantities
        private long _DayBuyQty;
        public long DayBuyQty { get => _DayBuyQty; set => SetProperty(ref _DayBuyQty, value); }
        private long _DaySellQty;
        public long DaySellQty { get => _DaySellQty; set => SetProperty(ref _DaySellQty, value); }
        private long _CfBuyQty;
        public long CfBuyQty { get => _CfBuyQty; set => SetProperty(ref _CfBuyQty, value); }
        private long _CfSellQty;
        public long CfSellQty { get => _CfSellQty; set => SetProperty(ref _CfSellQty, value); }
        private long _NetBuyQty;
        public long NetBuyQty { get => _NetBuyQty; set => SetProperty(ref _NetBuyQty, value); }
        private long _NetSellQty;
        public long NetSellQty { get => _NetSellQty; set => SetProperty(ref _NetSellQty, value); }
        private long _NetQty;
        public long NetQty { get => _NetQty; set => SetProperty(ref _NetQty, value); }
        private long _NetBuyQtyLots;
        public long NetBuyQtyLots { get => _NetBuyQtyLots; set => SetProperty(ref _NetBuyQtyLots, value); }
        private long _NetSellQtyLots;
        public long NetSellQtyLots { get => _NetSellQtyLots; set => SetProperty(ref _NetSellQtyLots, value); }
        private long _NetQtyLots;
        public long NetQtyLots { get => _NetQtyLots; set => SetProperty(ref _NetQtyLots, value); }
        private long _OpenBuyQty;
        public long OpenBuyQty { get => _OpenBuyQty; set => SetProperty(ref _OpenBuyQty, value); }
        private long _OpenSellQty;
        public long OpenSellQty { get => _OpenSellQty; set => SetProperty(ref _OpenSellQty, value); }
        private long _ManualQty;
        public long ManualQty { get => _ManualQty; set => SetProperty(ref _ManualQty, value); }
        private long _AddNetQty;
        public long AddNetQty { get => _AddNetQty; set => SetProperty(ref _AddNetQty, value); }

        // values and prices (rupees)
        private double _LTP;
        public double LTP { get => _LTP; set => SetProperty(ref _LTP, value); }
        private double _UndLTP;
        public double UndLTP { get => _UndLTP; set => SetProperty(ref _UndLTP, value); }
        private double _NetBuyVal;
        public double NetBuyVal { get => _NetBuyVal; set => SetProperty(ref _NetBuyVal, value); }
        private double _NetSellVal;
        public double NetSellVal { get => _NetSellVal; set => SetProperty(ref _NetSellVal, value); }
        private double _NetVal;
        public double NetVal { get => _NetVal; set => SetProperty(ref _NetVal, value); }
        private double _BuyAvgPrice;
        public double BuyAvgPrice { get => _BuyAvgPrice; set => SetProperty(ref _BuyAvgPrice, value); }
        private double _SellAvgPrice;
        public double SellAvgPrice { get => _SellAvgPrice; set => SetProperty(ref _SellAvgPrice, value); }
        private double _MToM;
        public double MToM { get => _MToM; set => SetProperty(ref _MToM, value); }
        private double _FutMToM;
        public double FutMToM { get => _FutMToM; set => SetProperty(ref _FutMToM, value); }
        private double _OptMToM;
        public double OptMToM { get => _OptMToM; set => SetProperty(ref _OptMToM, value); }
        private double _PNL;
        public double PNL { get => _PNL; set => SetProperty(ref _PNL, value); }
        private double _BookedPNL;
        public double BookedPNL { get => _BookedPNL; set => SetProperty(ref _BookedPNL, value); }
        private double _UnrealizedMtoM;
        public double UnrealizedMtoM { get => _UnrealizedMtoM; set => SetProperty(ref _UnrealizedMtoM, value); }
        private int _RoundOff;
        public int RoundOff { get => _RoundOff; set => SetProperty(ref _RoundOff, value); }

        // greeks
        private double _IV;
        public double IV { get => _IV; set => SetProperty(ref _IV, value); }
        private double _Volatility;
        public double Volatility { get => _Volatility; set => SetProperty(ref _Volatility, value); }
        private double _dDelta;
        public double dDelta { get => _dDelta; set => SetProperty(ref _dDelta, value); }
        private double _dGamma;
        public double dGamma { get => _dGamma; set => SetProperty(ref _dGamma, value); }
        private double _dTheta;
        public double dTheta { get => _dTheta; set => SetProperty(ref _dTheta, value); }
        private double _dVega;
        public double dVega { get => _dVega; set => SetProperty(ref _dVega, value); }
        private double _dRho;
        public double dRho { get => _dRho; set => SetProperty(ref _dRho, value); }
        private double _DeltaQty;
        public double DeltaQty { get => _DeltaQty; set => SetProperty(ref _DeltaQty, value); }
        private double _dDelQtyUnltp;
        public double dDelQtyUnltp { get => _dDelQtyUnltp; set => SetProperty(ref _dDelQtyUnltp, value); }
        private double _dDeltaValue;
        public double dDeltaValue { get => _dDeltaValue; set => SetProperty(ref _dDeltaValue, value); }
        private double _dDeltaWCcall;
        public double dDeltaWCcall { get => _dDeltaWCcall; set => SetProperty(ref _dDeltaWCcall, value); }
        private double _dDeltaWCput;
        public double dDeltaWCput { get => _dDeltaWCput; set => SetProperty(ref _dDeltaWCput, value); }
        private double _dGammaQty;
        public double dGammaQty { get => _dGammaQty; set => SetProperty(ref _dGammaQty, value); }
        private double _dThetaQty;
        public double dThetaQty { get => _dThetaQty; set => SetProperty(ref _dThetaQty, value); }
        private double _dVegaQty;
        public double dVegaQty { get => _dVegaQty; set => SetProperty(ref _dVegaQty, value); }
        private double _dRhoQty;
        public double dRhoQty { get => _dRhoQty; set => SetProperty(ref _dRhoQty, value); }
        private double _dNetValueLTP;
        public double dNetValueLTP { get => _dNetValueLTP; set => SetProperty(ref _dNetValueLTP, value); }
        private double _dCallValue;
        public double dCallValue { get => _dCallValue; set => SetProperty(ref _dCallValue, value); }
        private double _dPutValue;
        public double dPutValue { get => _dPutValue; set => SetProperty(ref _dPutValue, value); }
        private double _dPremiumBuy;
        public double dPremiumBuy { get => _dPremiumBuy; set => SetProperty(ref _dPremiumBuy, value); }
        private double _dPremiumSell;
        public double dPremiumSell { get => _dPremiumSell; set => SetProperty(ref _dPremiumSell, value); }
        private double _dPremiumBuyCost;
        public double dPremiumBuyCost { get => _dPremiumBuyCost; set => SetProperty(ref _dPremiumBuyCost, value); }
        private double _dPremiumSellCost;
        public double dPremiumSellCost { get => _dPremiumSellCost; set => SetProperty(ref _dPremiumSellCost, value); }

        // delivery and obligation
        private string _Moneyness;
        public string Moneyness { get => _Moneyness; set => SetProperty(ref _Moneyness, value); }
        private string _LastMoneyNess;
        public string LastMoneyNess { get => _LastMoneyNess; set => SetProperty(ref _LastMoneyNess, value); }
        private long _PhysicalDelQty;
        public long PhysicalDelQty { get => _PhysicalDelQty; set => SetProperty(ref _PhysicalDelQty, value); }
        private long _PhysicalDelQtyExcludeCTM;
        public long PhysicalDelQtyExcludeCTM { get => _PhysicalDelQtyExcludeCTM; set => SetProperty(ref _PhysicalDelQtyExcludeCTM, value); }
        private long _PhysicalDelQtySum;
        public long PhysicalDelQtySum { get => _PhysicalDelQtySum; set => SetProperty(ref _PhysicalDelQtySum, value); }
        private long _PhysicalDelQtyExcludeCTMSum;
        public long PhysicalDelQtyExcludeCTMSum { get => _PhysicalDelQtyExcludeCTMSum; set => SetProperty(ref _PhysicalDelQtyExcludeCTMSum, value); }
        private double _FundsObligation;
        public double FundsObligation { get => _FundsObligation; set => SetProperty(ref _FundsObligation, value); }
        private double _FundsObligationSum;
        public double FundsObligationSum { get => _FundsObligationSum; set => SetProperty(ref _FundsObligationSum, value); }

    }
}
