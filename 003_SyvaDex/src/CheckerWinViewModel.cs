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
        public ObservableCollection<Limits> LimitsList { get; } = new ObservableCollection<Limits>();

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
                if (LimitsList[i].EntityId == limits.EntityId)
                {
                    LimitsList.RemoveAt(i);
                    break;
                }
            }
            LimitsList.Insert(0, limits);
        }
    }
}
