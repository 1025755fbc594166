using System;
using System.Linq;
using OmsProtos;

namespace SolriLia
{
    public partial class ChartDataViewModel
    {
        /// <summary>
        /// Brings what the view shows of the newest candle (chartData, its OHLC and title, the
        /// current price and its colour) up to date with the series.
        /// </summary>
        public void RefreshChart()
        {
            ChartData newest = ChartDataSource?.FirstOrDefault();
            if (newest == null)
                return;
            if (chartData == null)
                chartData = new ChartData(newest);
            else
                Assign(newest);
            CurrentPrice = newest.Close;
            PriceIndicatorColor = newest.VolumeColor;
        }

        /// <summary>
        /// One pushed time-price candle: a candle already shown (same time stamp) takes its values,
        /// a new one is merged into the series by its date.
        /// </summary>
        private void HandleElseTpHistory(TimepriceParams timepriceParams)
        {
            if (timepriceParams == null)
                return;
            try
            {
                ChartData candle = new ChartData();
                candle.Assign(timepriceParams, m_ScripData);
                string key = timepriceParams.NorenTimeStamp.ToString();
                ChartData shown = ChartDataSource.FirstOrDefault(x => x.Date == candle.Date);
                if (shown != null)
                {
                    shown.Assign(candle);
                }
                else
                {
                    TimePriceApi.MergeNewestFirst(ChartDataSource, new[] { candle }, x => x.Date);
                    if (!_RequestedQueueIndex.Contains(key))
                        _RequestedQueueIndex.Add(key);
                }
                RefreshChart();
            }
            catch (Exception ex)
            {
                AppState.UftActions.NPlugShow_DebugMessage(ex);
            }
        }
    }
}
