namespace SyvaDex
{
    public sealed partial class SpotRateItem
    {
        /// <summary>
        /// Refreshes the row from its market watch item: price with percentage, change, the
        /// change direction (1 up, 2 down, 0 unchanged, as in MarketWatchItem.NetChange_color)
        /// and the previous close.
        /// </summary>
        private void UpdateValues()
        {
            SyvaDex.UFT_Stores.MarketWatchItem mwi = mwItem;
            if (mwi == null)
                return;
            LastTradePrice = mwi.LTP;
            PrevClose = mwi.Previous_Close;
            IndClosePrice = mwi.Previous_Close.ToString("0.00");
            FormatPrice(mwi);
            PercDiff = FormatChange(mwi);
            double change = mwi.LTP - mwi.Previous_Close;
            PercDiff_Color = change > 0 ? 1 : change < 0 ? 2 : 0;
        }
    }
}
