using System;
using System.Windows.Threading;
using ProtoBuf;

namespace SyvaDex.UFT_Windows.Risk_Red.ViewModel
{
    /// <summary>The account and symbol a summary row of the monitor groups its detail rows by.</summary>
    public readonly record struct GroupKey<TAcct, TSymbol>(TAcct AcctId, TSymbol SymbolName);

    public sealed partial class PosLmtMonitorVM
    {
        private int _posMonitorMode;

        /// <summary>The refresh (seconds) the window starts the monitor with once the program is ready, as the other risk screens refresh.</summary>
        public const int DefaultRefreshSeconds = 10;

        /// <summary>
        /// How often (seconds) the monitor asks for the positions again; 0 stops it (the window
        /// sets 0 while the program initialises and while it is hidden). Starting it asks at once.
        /// </summary>
        public int posMonitorMode
        {
            get => _posMonitorMode;
            set
            {
                if (_posMonitorMode == value) return;
                _posMonitorMode = value;
                OnPropertyChanged(nameof(posMonitorMode));
                if (value <= 0)
                {
                    _timer?.Stop();
                    return;
                }
                if (_timer == null)
                {
                    _timer = new DispatcherTimer();
                    _timer.Tick += _timer_Tick;
                }
                _timer.Interval = TimeSpan.FromSeconds(value);
                _timer.Start();
                ButtonGetPositions_Ticked();
            }
        }

        /// <summary>The ticks counted since the last refresh (reset when the window closes).</summary>
        public int lastTimerDivisor;

        /// <summary>Stops the refresh (mode 0), so the next opening starts it again.</summary>
        public void Timer_InvokeStop()
        {
            posMonitorMode = 0;
            _timer?.Stop();
        }

        /// <summary>
        /// One reply of the positions request: each position goes to its detail row; at the end
        /// the dealer's rows replace the grid's and the group totals and the summary are worked
        /// out again.
        /// </summary>
        private void GotUserPosResponseInternal(IExtensible publication, bool isEnd, byte[] extraVals)
        {
            if (!isEnd)
            {
                WsDetailToWmBondDetailMappageInt(publication as OmsProtos.GetPositions);
                return;
            }
            if (!_isSuperUserType)
                ComputeDlrDetailList();
            AfterLimitChange();
        }
    }
}
