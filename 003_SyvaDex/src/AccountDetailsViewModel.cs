namespace SyvaDex
{
    /// <summary>
    /// View model of the account details window (AccountDetails), which links itself on creation.
    /// </summary>
    public sealed class AccountDetailsViewModel : BaseWinViewModel
    {
        private AccountDetails view;

        public void LinkWindow(AccountDetails window)
        {
            view = window;
        }
    }
}
