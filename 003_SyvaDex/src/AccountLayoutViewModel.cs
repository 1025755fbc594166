namespace SyvaDex
{
    /// <summary>
    /// View model of the account layout control (AccountLayout), which hands itself over on load.
    /// </summary>
    public sealed class AccountLayoutViewModel : BaseWinViewModel
    {
        private AccountLayout view;

        public void InitLayout(AccountLayout layout)
        {
            view = layout;
        }
    }
}
