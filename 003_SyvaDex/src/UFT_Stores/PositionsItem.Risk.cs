using MilaBex;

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

        /// <summary>The previous close of the position's scrip (the position-limit monitor values positions at it).</summary>
        public double Prev_Close => mwItem?.Previous_Close ?? 0;
    }
}
