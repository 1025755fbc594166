using System;
using System.Collections.Generic;
using System.Windows.Threading;

namespace SyvaDex
{
    /// <summary>
    /// Base of the view models: the property-change notification of SyreVex's ObservableObject,
    /// plus notification of several properties at once.
    /// </summary>
    public abstract class BaseViewModel : SyreVex.ObservableObject
    {
        public void RaisePropertiesChanged(params string[] propertyNames)
        {
            if (propertyNames == null)
            {
                return;
            }
            foreach (string name in propertyNames)
            {
                OnPropertyChanged(name);
            }
        }
    }

    /// <summary>
    /// Base of the view models behind the program's windows and dock windows.
    /// </summary>
    public abstract partial class BaseWinViewModel : BaseViewModel
    {
    }

    /// <summary>
    /// Base of the book view models that refresh their totals on a timer: OnTimerTick runs every
    /// interval (milliseconds) on the UI thread, and ResetTimer restarts the count, after
    /// OnTimerReset, optionally with a new interval.
    /// </summary>
    public abstract partial class BaseTimerViewModel : BaseWinViewModel
    {
        private readonly DispatcherTimer _timer;

        protected BaseTimerViewModel(ulong interval, bool start, object owner = null)
        {
            _timer = new DispatcherTimer(DispatcherPriority.Background)
            {
                Interval = TimeSpan.FromMilliseconds(interval)
            };
            _timer.Tick += (sender, e) => OnTimerTick(sender, e);
            if (start)
            {
                _timer.Start();
            }
        }

        public virtual void OnTimerTick(object sender, EventArgs e)
        {
        }

        public virtual void OnTimerReset(object sender, EventArgs e)
        {
        }

        public void ResetTimer(ulong interval = 0)
        {
            _timer.Stop();
            if (interval > 0)
            {
                _timer.Interval = TimeSpan.FromMilliseconds(interval);
            }
            OnTimerReset(this, EventArgs.Empty);
            _timer.Start();
        }
    }
}
