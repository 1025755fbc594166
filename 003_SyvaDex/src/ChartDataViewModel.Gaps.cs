using System;
using System.Linq;
using System.Windows;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex;

public sealed partial class ChartDataViewModel
{
    /// <summary>
    /// The reply to the incremental history request (bars after the newest one shown): each bar
    /// not seen yet is put in front, as the newest. Runs on the UI thread like the other replies.
    /// </summary>
    public void GotResponse_OHLCUpdate(IExtensible tsInfo, bool completed, byte[] snapshot, byte[] filterBy)
    {
        if (completed || tsInfo is not TimepriceParams bar)
            return;

        Application.Current.Dispatcher.BeginInvoke(new Action(() =>
        {
            string stamp = bar.NorenTimeStamp.ToString();
            if (_tempttimestamps.Contains(stamp))
                return;
            ChartData data = new ChartData();
            data.UpdateFromSource(bar, _mwItem);
            _tempttimestamps.Add(stamp);
            UpdateChartDataAt(data);
            SetRequestCriteria();
        }));
    }

    /// <summary>
    /// The legend texts follow the newest bar (open, high, low, close and volume) after every
    /// history load and live update; nothing is shown without bars.
    /// </summary>
    private void SetRequestCriteria()
    {
        ChartData latest = ChartDataSource?.FirstOrDefault();
        if (latest == null)
            return;
        CrosshairCurrentFinancialText = "O " + latest.Open + "  H " + latest.High + "  L " + latest.Low + "  C " + latest.Close;
        CrosshairCurrentVolumeText = "V " + latest.Volume;
    }
}
