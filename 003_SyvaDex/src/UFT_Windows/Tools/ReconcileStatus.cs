/*
 * Shows reconcile progress text with a timestamp in a small window that closes itself once the
 * text is cleared. The window creates the view model as its DataContext, and the view model keeps
 * a reference back to the window so it can close it. Calling Update_Reconcile_Status with text
 * refreshes the display and starts a 1.5 second timer, and each tick rebuilds the text. The
 * parameterless overload does one last refresh and then clears PreText, so the next tick stops the
 * timer and closes the window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using FontAwesome.Sharp;
using SyreVex;

namespace SyvaDex.UFT_Windows.Tools
{
    public sealed class ReconcileStatusViewModel : BaseViewModel
    {
        public string PreText;
        public DispatcherTimer RecStatTimer;
        private ReconcileStatusWin ReconcileWin;
        private string reconStatus;
        
        public ReconcileStatusViewModel(ReconcileStatusWin h)
        {
            ReconcileWin = h;
            PreText = string.Empty;
            RecStatTimer = new DispatcherTimer();
            RecStatTimer.Interval = TimeSpan.FromSeconds(1.5);
            RecStatTimer.Tick += RecStatTimer_Tick;
        }
        
        public string ReconStatus
        {
            get
            {
                return reconStatus;
            }
            set
            {
                ReconcileStatusViewModel viewModel = this;
                // An ordinal comparison skips the change notification when the text is identical,
                // so bound controls are not refreshed needlessly.
                if (string.Equals(reconStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                reconStatus = value;
                viewModel.RaisePropertyChanged(n.cor(-184048639));
            }
        }
        
        /// <summary>
        /// An empty PreText is the signal to stop: the timer is stopped before Close so that no
        /// further tick runs against the closed window.
        /// </summary>
        private void RecStatTimer_Tick(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(PreText))
            {
                RecStatTimer.Stop();
                ReconcileWin.Close();
                return;
            }
            UpdateRecStatus();
        }
        
        /// <summary>
        /// The display is refreshed at once rather than after the first tick, and the timer is
        /// started only when it is idle, so repeated calls do not restart its interval.
        /// </summary>
        public void Update_Reconcile_Status(string pText)
        {
            PreText = pText;
            UpdateRecStatus();
            if (!string.IsNullOrEmpty(pText) && !RecStatTimer.IsEnabled)
            {
                RecStatTimer.Start();
            }
        }
        
        /// <summary>
        /// The final refresh happens before clearing, which leaves the last message visible until
        /// the next tick closes the window.
        /// </summary>
        public void Update_Reconcile_Status()
        {
            UpdateRecStatus();
            PreText = string.Empty;
        }
        
        /// <summary>
        /// With empty PreText, ReconStatus keeps its previous value rather than being blanked.
        /// </summary>
        private void UpdateRecStatus()
        {
            if (string.IsNullOrEmpty(PreText))
            {
                return;
            }
            ReconStatus = $"{n.cor(-184048621)}{PreText}{n.cor(-184302345)}{NorenStores.reconHelper.recocnileTimeStamp.ToString(n.cor(-184303009))}{n.cor(-184305098)}";
        }
    }
    
    public sealed partial class ReconcileStatusWin : WindowBase
    {
        public ReconcileStatusViewModel StatusViewModel;
        private bool hasBeenShown;
        
        public ReconcileStatusWin()
        {
            InitializeComponent();
            StatusViewModel = new ReconcileStatusViewModel(this);
            DataContext = StatusViewModel;
        }
        
        /// <summary>
        /// Aligns this window's bottom-right corner with the main window's; for example, a main
        /// window with Left 100 and Width 800 gives aa 900, and a 300-wide window gets Left 600.
        /// ActualWidth is used only after a first show, presumably because it is zero before
        /// layout.
        /// </summary>
        public void OpenReconcileStatus()
        {
            double aa = NorenStores.NorenWindows.mainWindow.Left + NorenStores.NorenWindows.mainWindow.Width;
            double ab = NorenStores.NorenWindows.mainWindow.Top + NorenStores.NorenWindows.mainWindow.Height;
            base.Left = (hasBeenShown ? (aa - base.ActualWidth) : (aa - base.Width));
            base.Top = (hasBeenShown ? (ab - base.ActualHeight) : (ab - base.Height));
            base.Owner = NorenStores.NorenWindows.mainWindow;
            UFT_Invoker.InvokeWindow(this, true, null);
            base.ShowInTaskbar = false;
            hasBeenShown = true;
        }
        
        /// <summary>
        /// Clearing PreText and stopping the timer keeps a pending tick from calling Close again
        /// during shutdown.
        /// </summary>
        public override void WindowClosing()
        {
            StatusViewModel.PreText = string.Empty;
            StatusViewModel.RecStatTimer.Stop();
            base.WindowClosing();
        }
    }
}
