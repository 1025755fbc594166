using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// View model of the assign-account window (AssignAccount): the user whose accounts are
    /// assigned.
    /// </summary>
    public sealed class AssignAccountViewModel : BaseWinViewModel
    {
        private UserDetails _User;
        public UserDetails User { get => _User; set => SetProperty(ref _User, value); }

        /// <summary>
        /// The user the window is opened for.
        /// </summary>
        public void FillData(UserDetails user)
        {
            User = user;
        }
    }
}
