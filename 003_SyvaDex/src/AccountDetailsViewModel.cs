namespace SyvaDex
{
    /// <summary>
    /// View model of the account details window (AccountDetails), which links itself on creation.
    /// </summary>
    public sealed partial class AccountDetailsViewModel : BaseWinViewModel
    {
        private AccountDetails view;

        public void LinkWindow(AccountDetails window)
        {
            view = window;
        }

        /// <summary>
        /// The account shown; null while a new one is added.
        /// </summary>
        private OmsProtos.ClientDetails _Client;
        public OmsProtos.ClientDetails Client { get => _Client; set => SetProperty(ref _Client, value); }

        private bool _IsAddAccount;
        public bool IsAddAccount { get => _IsAddAccount; set => SetProperty(ref _IsAddAccount, value); }

        /// <summary>
        /// The window only shows the account; its fields are not edited.
        /// </summary>
        private bool _IsViewOnly;
        public bool IsViewOnly { get => _IsViewOnly; set => SetProperty(ref _IsViewOnly, value); }

        /// <summary>
        /// The account the window opens for; null opens it for a new account.
        /// </summary>
        public void PopulateValues(OmsProtos.ClientDetails client)
        {
            Client = client;
            IsAddAccount = client == null;
        }

        /// <summary>
        /// Shown only (isToDisplay) or edited.
        /// </summary>
        public void ToggleUi(OmsProtos.ClientDetails client, bool isToDisplay)
        {
            IsViewOnly = isToDisplay;
        }
    }
}
