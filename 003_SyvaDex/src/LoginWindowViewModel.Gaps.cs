using System.Collections.ObjectModel;
using System.Text;
using MilaBex;

namespace SyvaDex
{
    public sealed partial class LoginWindowViewModel
    {
        private DisclaimerData _SelectedChkListItem;

        /// <summary>
        /// The brokers of the post-login check list (LoginChkList), one row per broker with its
        /// disclaimer address and status.
        /// </summary>
        public ObservableCollection<DisclaimerData> UrlName { get; } = new ObservableCollection<DisclaimerData>();

        public DisclaimerData SelectedChkListItem
        {
            get => _SelectedChkListItem;
            set { _SelectedChkListItem = value; OnPropertyChanged(nameof(SelectedChkListItem)); }
        }

        /// <summary>
        /// The password change started from the login page ended (NorenUFTHandler.OnRqUserAuthKey):
        /// the reset page is emptied before the login page is shown again.
        /// </summary>
        public void OnLoginChangePwdClickEvents()
        {
            NorenStores.NorenWindows.passWordResetPage?.ClearFields();
        }

        /// <summary>
        /// Opens the disclaimer page of the broker row the user clicked.
        /// </summary>
        public void ShowLink()
        {
            if (SelectedChkListItem == null || string.IsNullOrEmpty(SelectedChkListItem.URI))
                return;
            UFT_Invoker.OpenWebLnk(SelectedChkListItem.URI, true);
        }

        /// <summary>
        /// Reply of the handshake asked for the only broker's disclaimer (LoginChkList.LoadDisclaimer):
        /// the request tag starts with the disclaimer address; once the handshake is accepted the
        /// disclaimer page of that address is opened.
        /// </summary>
        public void HandShakeTokenReceived(ProtoBuf.IExtensible response, bool isResFailed, byte[] reqID, byte[] payload)
        {
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                if (isResFailed)
                {
                    NorenUtils.CheckForErrCode(payload, string.Empty);
                    return;
                }
                if (reqID == null)
                    return;
                string uri = Encoding.ASCII.GetString(reqID).Split('|')[0];
                UFT_Invoker.OpenWebLnk(uri, true);
            });
        }
    }
}
