using System;
using OmsProtos;

namespace SyreVex
{
    /// <summary>
    /// The static data of one scrip (instrument) as the screens use it, built from the server's
    /// scrip record. Prices here are in rupees; PricePrecision × Multiplier is the divisor from
    /// the server's price units (see GeneralConvertor).
    /// </summary>
    public class ScripData
    {
        public ScripData()
        {
        }

        public ScripData(Scripupdate scripupdate, string exchSeg, string token)
        {
            UpdateScripData(scripupdate, exchSeg, token);
        }

        /// <summary>
        /// The record this data was last built from.
        /// </summary>
        public Scripupdate Scripupdate { get; set; }

        public string Exchange { get; set; }
        public string Token { get; set; }
        public string TradingSymbol { get; set; }
        public string SymbolName { get; set; }
        public string OrgSymbolName { get; set; }
        public string CompanyName { get; set; }
        public string InstrumentName { get; set; }
        public string OptionType { get; set; }
        public string ExpiryDate { get; set; }
        public string ExchExpiryDate { get; set; }
        public string MaturityDate { get; set; }
        public string Leg1ExpDate { get; set; }
        public string Leg2ExpDate { get; set; }
        public string Isin { get; set; }
        public string Segment { get; set; }
        public string UniqueKey { get; set; }
        public string InteropKey { get; set; }
        public string InteropExchSeg { get; set; }
        public string UndToken { get; set; }
        public string UndExchSeg { get; set; }
        public string SpreadTradingSymbolLeg1 { get; set; }
        public string SpreadTradingSymbolLeg2 { get; set; }
        public string OrderMessage { get; set; }
        public bool IsOrderMsg => !string.IsNullOrEmpty(OrderMessage);
        public int MktIndicator { get; set; }

        /// <summary>
        /// 10^PreciPoints: 100 for a price with two decimals.
        /// </summary>
        public int PricePrecision { get; set; } = 100;
        /// <summary>
        /// Decimals of a price.
        /// </summary>
        public int PreciPoints { get; set; } = 2;
        public int Multiplier { get; set; } = 1;
        public int PriceMultiplier { get; set; } = 1;
        public int LotSize { get; set; } = 1;
        /// <summary>
        /// The record's minimum lot as sent, in server units (for funds the minimum amount).
        /// </summary>
        public long MinLotSize { get; set; }
        public double TickSize { get; set; }
        public double StrikePrice { get; set; }
        public double IndClosePrice { get; set; }
        public double CloseRefPrice { get; set; }
        public double SipMaxAmt { get; set; }

        /// <summary>
        /// Takes every field from the record. A precision of 0 means two decimals, a multiplier or
        /// lot of 0 means 1; prices are converted to rupees with the new precision.
        /// </summary>
        public void UpdateScripData(Scripupdate scripupdate, string exchSeg, string token)
        {
            Exchange = exchSeg;
            Token = token;
            Scripupdate = scripupdate;
            if (scripupdate == null)
                return;

            TradingSymbol = scripupdate.TradingSymbol;
            SymbolName = scripupdate.SymbolName;
            CompanyName = scripupdate.CompanyName;
            InstrumentName = scripupdate.InstrumentName;
            OptionType = scripupdate.OptionType;
            ExpiryDate = scripupdate.ExpiryDate;
            MaturityDate = scripupdate.MaturityDateStr;
            Isin = scripupdate.Isin;
            OrgSymbolName = scripupdate.OrgSymbolName;
            ExchExpiryDate = scripupdate.ExchExpiryDate;
            Leg1ExpDate = scripupdate.Leg1ExpDate;
            Leg2ExpDate = scripupdate.Leg2ExpDate;
            Segment = scripupdate.Segment;
            UniqueKey = scripupdate.UniqueKey;
            InteropKey = scripupdate.InteropKey;
            InteropExchSeg = scripupdate.InteropExchSeg;
            UndToken = scripupdate.UndToken;
            UndExchSeg = scripupdate.UndExchSeg;
            SpreadTradingSymbolLeg1 = scripupdate.SpreadTradingSymbolLeg1;
            SpreadTradingSymbolLeg2 = scripupdate.SpreadTradingSymbolLeg2;
            OrderMessage = scripupdate.OrderMessage;
            MktIndicator = scripupdate.MktInd;

            int decimals = scripupdate.PricePrecision;
            PreciPoints = decimals > 0 ? decimals : 2;
            PricePrecision = (int)Math.Pow(10, PreciPoints);
            Multiplier = scripupdate.Multiplier > 0 ? scripupdate.Multiplier : 1;
            PriceMultiplier = scripupdate.PriceMultiplier > 0 ? (int)scripupdate.PriceMultiplier : 1;
            MinLotSize = scripupdate.MinLotSize;
            LotSize = scripupdate.MinLotSize > 0 ? (int)scripupdate.MinLotSize : 1;
            TickSize = GeneralConvertor.ConvertPaisaToRupees(scripupdate.TickSize, this);
            StrikePrice = GeneralConvertor.ConvertPaisaToRupees(scripupdate.StrikePrice, this);
            IndClosePrice = GeneralConvertor.ConvertPaisaToRupees(scripupdate.IndClosePrice, this);
            CloseRefPrice = GeneralConvertor.ConvertPaisaToRupees(scripupdate.CloseRefPrice, this);
            SipMaxAmt = GeneralConvertor.ConvertPaisaToRupees(scripupdate.SipMaxAmt, this);
        }
    }
}
