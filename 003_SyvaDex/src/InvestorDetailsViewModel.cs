namespace SyvaDex
{
    /// <summary>
    /// View model of the investor details window (adding or editing an investor account).
    /// </summary>
    public sealed partial class InvestorDetailsViewModel : BaseWinViewModel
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

        /// <summary>
        /// The account ids the window's account drop-down offers.
        /// </summary>
        private System.Collections.ObjectModel.ObservableCollection<string> _AccIds = new System.Collections.ObjectModel.ObservableCollection<string>();
        public System.Collections.ObjectModel.ObservableCollection<string> AccIds { get => _AccIds; set => SetProperty(ref _AccIds, value); }

        /// <summary>
        /// Refills AccIds with the known accounts whose id starts with the filter (case ignored);
        /// an empty filter lists them all.
        /// </summary>
        public void PopulateAccIds(string filter)
        {
            AccIds.Clear();
            foreach (string accId in NorenStores.entityStore.GetAccounts())
            {
                if (string.IsNullOrEmpty(filter) || accId.StartsWith(filter, System.StringComparison.OrdinalIgnoreCase))
                {
                    AccIds.Add(accId);
                }
            }
        }

        /// <summary>
        /// The investor shown (its user details and accounts); null while a new one is added.
        /// </summary>
        private OmsProtos.InvestorDetails _Investor;
        public OmsProtos.InvestorDetails Investor { get => _Investor; set => SetProperty(ref _Investor, value); }

        /// <summary>
        /// The window only shows the investor; its fields are not edited.
        /// </summary>
        private bool _IsViewOnly;
        public bool IsViewOnly { get => _IsViewOnly; set => SetProperty(ref _IsViewOnly, value); }

        /// <summary>
        /// The user the window opens for; null opens it for a new investor with no accounts.
        /// </summary>
        public void FillData(OmsProtos.UserDetails user)
        {
            IsAddInvestor = user == null;
            if (user == null)
            {
                Investor = null;
                AccIds.Clear();
            }
        }

        /// <summary>
        /// The user's own accounts fill the account list.
        /// </summary>
        public void FillAccounts(System.Collections.Generic.IEnumerable<string> acctIds, bool isToDisplay)
        {
            AccIds.Clear();
            if (acctIds != null)
            {
                foreach (string accId in acctIds)
                {
                    AccIds.Add(accId);
                }
            }
            IsViewOnly = isToDisplay;
        }

        /// <summary>
        /// The investor to show, read-only when it is only displayed.
        /// </summary>
        public void FillData(OmsProtos.InvestorDetails investor, bool isToDisplay)
        {
            Investor = investor;
            IsViewOnly = isToDisplay;
        }
    }
}
