using System;
using System.Windows.Threading;

namespace SyvaDex;

public static partial class UFT_Helper
{
    /// <summary>Runs an action on the UI thread after a delay (THREAD_TIMER.Invoke(200, focus)).</summary>
    public static readonly DelayedInvoker THREAD_TIMER = new DelayedInvoker();

    public sealed class DelayedInvoker
    {
        public void Invoke(int milliseconds, Action action)
        {
            var timer = new DispatcherTimer { Interval = TimeSpan.FromMilliseconds(milliseconds) };
            timer.Tick += (s, e) =>
            {
                timer.Stop();
                action?.Invoke();
            };
            timer.Start();
        }
    }

    /// <summary>
    /// The exit of one position at market by the position exit helper (PosActUtill.MsMkt): an
    /// order of the side given for the quantity, on the watch scrip given (else the position's),
    /// placed through the pooled-order path; calledFrom goes as its remarks.
    /// </summary>
    public static void MsClose(UFT_Stores.PositionsItem pos, string transType, long qty, string calledFrom, string custPct,
        UFT_Stores.MarketWatchItem scrip, string acct)
    {
        CreateAndPlacePooledOrders(pos, transType, qty, calledFrom, string.Empty, scrip, string.Empty);
    }

    /// <summary>The exchanges the corporate actions window asks by their own scrip (currency and commodity), as the scrips carry them.</summary>
    public static class Exchange
    {
        public const string FX = MilaBex.Constants.CDS_DerExch;
        public const string MCX = MilaBex.Constants.MCX_DerExch;
    }
}
