using MilaBex;
using OmsProtos;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class PositionsItem
    {
        // The day and carry-forward buy and sell amounts of the record (paise), kept apart for the
        // position conversion's grid (PositionConversionCommonConverterClass).
        private long dayBuyPaise, daySellPaise, cfBuyPaise, cfSellPaise;

        private double Rupees(long paise) => paise == 0 ? 0 : PriceConvertor.ConvertPaisaToRupees(paise, mwItem?.ScripInfo);

        private double AvgPrice(long paise, long qty) => qty == 0 ? 0 : UFT_Convertor.GetInPreci(Rupees(paise) / (qty * ValueMultiplier), 2);

        public double DayBuyAmt => Rupees(dayBuyPaise);
        public double DaySellAmt => Rupees(daySellPaise);
        public double CfBuyAmt => Rupees(cfBuyPaise);
        public double CfSellAmt => Rupees(cfSellPaise);

        public double DayBuyAvgPrice => AvgPrice(dayBuyPaise, DayBuyQty);
        public double DaySellAvgPrice => AvgPrice(daySellPaise, DaySellQty);
        public double CFBuyAvgPrice => AvgPrice(cfBuyPaise, CfBuyQty);
        public double CFSellAvgPrice => AvgPrice(cfSellPaise, CfSellQty);

        /// <summary>
        /// The deltas of the position (the ban/delta report): the contract's delta (an option's
        /// from the feed, 1 for any other contract), the carried-forward delta, and the worst
        /// cases on each side once the open orders fill (long: net plus open buys, short: net
        /// less open sells). UFT_UpdatePosition works them out again.
        /// </summary>
        public double ContractDelta { get; private set; }
        public double CfDelta { get; private set; }
        public double LongWcPosDelta { get; private set; }
        public double ShortWcPosDelta { get; private set; }

        public void UFT_UpdatePosition(GetPositionsDelta positionsDelta)
        {
            ContractDelta = IsOption ? mwItem?.Delta ?? 0 : 1;
            CfDelta = (CfBuyQty - CfSellQty) * ContractDelta;
            LongWcPosDelta = (NetQty + OpenBuyQty) * ContractDelta;
            ShortWcPosDelta = (NetQty - OpenSellQty) * ContractDelta;
        }

        /// <summary>The previous close of the position's scrip (the position-limit monitor values positions at it).</summary>
        public double Prev_Close => mwItem?.Previous_Close ?? 0;
    }
}
