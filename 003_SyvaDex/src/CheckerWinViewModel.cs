using System.Collections.ObjectModel;
using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// View model of the checker window, where limit changes sent for approval are listed. The
    /// server pushes each limit request (REQ_LMT); the auto-approve settings are saved with the
    /// other settings.
    /// </summary>
    public sealed class CheckerWinViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Limit requests received, newest first; a request for an entity already listed
        /// replaces it.
        /// </summary>
        public ObservableCollection<UiLimits> LimitsList { get; } = new ObservableCollection<UiLimits>();

        private CheckerWin _win;

        /// <summary>The row the checker has selected (its check state is toggled from the grid).</summary>
        private UiLimits _SelectedUiLimits;
        public UiLimits SelectedUiLimits { get => _SelectedUiLimits; set => SetProperty(ref _SelectedUiLimits, value); }

        /// <summary>Keeps the checker window the requests are shown in.</summary>
        public void USCW_logger(CheckerWin win)
        {
            _win = win;
        }

        private bool _AutoAprove;
        public bool AutoAprove { get => _AutoAprove; set => SetProperty(ref _AutoAprove, value); }

        /// <summary>
        /// Margin up to which requests are approved automatically.
        /// </summary>
        private string _AutoApproveMargin = string.Empty;
        public string AutoApproveMargin { get => _AutoApproveMargin; set => SetProperty(ref _AutoApproveMargin, value); }

        public void BindLimitData(Limits limits)
        {
            if (limits == null)
                return;
            for (int i = 0; i < LimitsList.Count; i++)
            {
                if (LimitsList[i].Limits.EntityId == limits.EntityId)
                {
                    LimitsList.RemoveAt(i);
                    break;
                }
            }
            LimitsList.Insert(0, new UiLimits(limits));
        }
    }

    /// <summary>One limit request of the checker's list, with the check box of its row.</summary>
    public sealed class UiLimits : ObservableObject
    {
        public UiLimits(Limits limits)
        {
            Limits = limits;
        }

        public Limits Limits { get; }

        private bool _CheckState;
        public bool CheckState { get => _CheckState; set => SetProperty(ref _CheckState, value); }
    }
}
