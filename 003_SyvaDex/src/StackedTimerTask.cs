/*
 * Merges bursts of calls into one callback. Each StackUpdate restarts a DispatcherTimer, so the
 * action runs once calls pause for bufferMilliseconds. A stopwatch started by the first call also
 * forces the action on the next call made after bufferMilliseconds, counted from that start. After
 * each run both timers are reset.
 */
using System;
using System.Diagnostics;
using System.Windows.Threading;

namespace SyvaDex
{
    public sealed class StackedTimerTask
    {
        private double m_windowTime;
        private Action m_onWindowFinished;
        private DispatcherTimer m_windowTimer;
        private Stopwatch stopWatch;

        public StackedTimerTask(double bufferMilliseconds, Action onWindowFin)
        {
            // With no callback or a non-positive buffer the timer stays null, so StackUpdate does
            // nothing and IsWindowActive is false.
            if (onWindowFin == null || bufferMilliseconds <= 0) return;

            m_windowTime = bufferMilliseconds;
            m_onWindowFinished = onWindowFin;
            m_windowTimer = new DispatcherTimer();
            m_windowTimer.Interval = TimeSpan.FromMilliseconds(bufferMilliseconds);
            m_windowTimer.Tick += M_tyurTimer_Elapsed;
            stopWatch = new Stopwatch();
        }

        private void RaiseWindowFinished()
        {
            m_windowTimer.Stop();
            stopWatch.Reset();
            stopWatch.Stop();
            m_onWindowFinished();
        }

        public bool IsWindowActive() => m_windowTimer?.IsEnabled == true;

        private void M_tyurTimer_Elapsed(object sender, EventArgs e)
        {
            RaiseWindowFinished();
        }

        public void StackUpdate()
        {
            if (m_windowTimer == null) return;

            if (!stopWatch.IsRunning)
            {
                stopWatch.Start();
                m_windowTimer.Start();
            }
            else if (stopWatch.ElapsedMilliseconds >= m_windowTime)
            {
                RaiseWindowFinished();
            }
            else
            {
                m_windowTimer.Stop();
                m_windowTimer.Start();
            }
        }
    }
}
