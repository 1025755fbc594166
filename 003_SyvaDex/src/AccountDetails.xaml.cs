/*
 * Opens account details with a fresh view model on every construction, replacing the one held in
 * NorenStores. The window binds to that model and links itself to it, then focuses the accounts
 * tab when shown.
 */
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AccountDetails.xaml
    /// </summary>
    public sealed partial class AccountDetails : WindowBase
    {
        private AccountDetailsViewModel _accountDetailsVM;
        public AccountDetails()
        {
            InitializeComponent();
            NorenStores.accountDetailsViewModel = new AccountDetailsViewModel();
            _accountDetailsVM = NorenStores.accountDetailsViewModel;
            DataContext = _accountDetailsVM;
            _accountDetailsVM.LinkWindow(this);
        }

        public override void OnShowWindow(object[] data)
        {
            __tabAccounds.Focus();
            base.OnShowWindow(data);
        }
    }
}
