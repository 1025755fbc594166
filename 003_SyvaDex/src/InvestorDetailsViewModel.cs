namespace SyvaDex
{
    /// <summary>
    /// View model of the investor details window (adding or editing an investor account).
    /// </summary>
    public sealed class InvestorDetailsViewModel : BaseWinViewModel
    {
        private InvestorDetailsWindow view;
        private AccountLayout layout;

        /// <summary>
        /// The window adds a new investor (rather than showing an existing one).
        /// </summary>
        private bool _IsAddInvestor;
        public bool IsAddInvestor { get => _IsAddInvestor; set => SetProperty(ref _IsAddInvestor, value); }

        /// <summary>
        /// The rows of the details grids hold valid values.
        /// </summary>
        private bool _IsValidGridRows;
        public bool IsValidGridRows { get => _IsValidGridRows; set => SetProperty(ref _IsValidGridRows, value); }

        public void Initialize(InvestorDetailsWindow window)
        {
            view = window;
        }

        public void Initialize(AccountLayout accountLayout)
        {
            layout = accountLayout;
        }
    }
}
