using OmsProtos;

namespace SyvaDex
{
    /// <summary>
    /// One exchange row of a dealer's details: the exchange segment, the dealer's user id and
    /// info on it, the expiry (unix seconds), whether it is enabled and whether the risk check
    /// applies. Converts from and to the UserExchDetails message.
    /// </summary>
    public sealed class UIUserExchDetails : SyreVex.ObservableObject
    {
        public UIUserExchDetails()
        {
        }

        public UIUserExchDetails(UserExchDetails details)
        {
            ExchSeg = details.ExchSeg;
            ExchUserId = details.ExchUserId;
            ExchUserInfo = details.ExchUserInfo;
            ulong.TryParse(details.ExchExpiryDate, out ulong expiry);
            ExchExpiryDate = expiry;
            ExchEnabled = details.Enable;
            bool.TryParse(details.RedCheck, out bool redCheck);
            RedCheck = redCheck;
        }

        private string _ExchSeg;
        public string ExchSeg { get => _ExchSeg; set => SetProperty(ref _ExchSeg, value); }

        private string _ExchUserId;
        public string ExchUserId { get => _ExchUserId; set => SetProperty(ref _ExchUserId, value); }

        private string _ExchUserInfo;
        public string ExchUserInfo { get => _ExchUserInfo; set => SetProperty(ref _ExchUserInfo, value); }

        private ulong _ExchExpiryDate;
        public ulong ExchExpiryDate { get => _ExchExpiryDate; set => SetProperty(ref _ExchExpiryDate, value); }

        private string _ExchEnabled;
        public string ExchEnabled { get => _ExchEnabled; set => SetProperty(ref _ExchEnabled, value); }

        private bool _RedCheck;
        public bool RedCheck { get => _RedCheck; set => SetProperty(ref _RedCheck, value); }

        /// <summary>
        /// Takes the values of another row of the same segment.
        /// </summary>
        public void UpdateFrom(UIUserExchDetails other)
        {
            if (other == null)
                return;
            ExchUserId = other.ExchUserId;
            ExchUserInfo = other.ExchUserInfo;
            ExchExpiryDate = other.ExchExpiryDate;
            ExchEnabled = other.ExchEnabled;
            RedCheck = other.RedCheck;
        }

        /// <summary>
        /// The message for a row, as sent with the dealer's details.
        /// </summary>
        public UserExchDetails GetUserExchDetails(UIUserExchDetails row)
        {
            return new UserExchDetails
            {
                ExchSeg = row.ExchSeg,
                ExchUserId = row.ExchUserId,
                ExchUserInfo = row.ExchUserInfo,
                ExchExpiryDate = row.ExchExpiryDate.ToString(),
                Enable = row.ExchEnabled,
                RedCheck = row.RedCheck.ToString(),
            };
        }
    }
}
