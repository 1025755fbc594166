/*
 * Dispatcher timer that ticks at the short interval for about delayTime milliseconds after each
 * start, then switches to the long interval.
 */
using System;
using System.Windows.Threading;

namespace SyvaDex
{
    public sealed class FSDispatchTimer : DispatcherTimer
    {
        private readonly TimeSpan sLongInterval;
        private readonly TimeSpan sShortInterval;

        private int icounter;
        private bool bDelay;

        private readonly int iDelayTicks;

        public FSDispatchTimer(int longDelay, int shortDelay, int delayTime = 5000)
        {
            sLongInterval=TimeSpan.FromMilliseconds(longDelay);
            sShortInterval=TimeSpan.FromMilliseconds(shortDelay);

            // Number of short ticks before the switch, never below one; shortDelay 500 and
            // delayTime 5000 give 10 short ticks, then the long interval.
            iDelayTicks = Math.Max(1, delayTime / shortDelay);
        }

        public void FastStart()
        {
            Stop();
            Start();
        }

        public new void Start()
        {
            icounter = 0;
            bDelay = true;

            Interval = sShortInterval;

            // Removing before adding keeps exactly one handler attached, even after repeated
            // starts.
            Tick -= DispatcherTimer_Tick;
            Tick += DispatcherTimer_Tick;

            base.Start();
        }

        public new void Stop()
        {
            base.Stop();
            Tick -= DispatcherTimer_Tick;

            bDelay = false;
        }

        private void DispatcherTimer_Tick(object sender, EventArgs e)
        {
            if (!bDelay) 
                return;

            // Counts only while the delay phase is on; once the limit is reached, later ticks
            // return at the first check.
            if (++icounter < iDelayTicks) 
                return;

            bDelay = false;
            Interval = sLongInterval;
        }
    }
}
