using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using System.Collections.Specialized;
using System.Linq;
using MilaBex;

namespace SyvaDex.UFT_Stores
{
    public sealed partial class DlrNetPosViewModel
    {
        /// <summary>The ids of the two roots of the account tree: the accounts the dealer may square off, and the others.</summary>
        public const long SqrOffRootId = 1;
        public const long OtherRootId = 2;

        private DealerNetPositionsWindow view;
        private PositionsItem _SelectedPositionItem;
        private DSAccount _SelectedAccountId;
        private bool _IsDealerPriv;
        private bool _IsPendingLmtOrdersVisible;
        private bool _IsUserHasSqrOffPrivilege;
        private bool _IsNetPosInteropSelected;
        private bool _IsTiSqrOff = true;

        /// <summary>
        /// The account tree of the window: root 1 holds the accounts with positions that are
        /// assigned to the dealer (square-off allowed), root 2 the other accounts with positions.
        /// </summary>
        public ObservableCollection<DSAccount> AccountTree { get; } = new ObservableCollection<DSAccount>();

        public PositionsItem SelectedPositionItem { get => _SelectedPositionItem; set => SetProperty(ref _SelectedPositionItem, value); }
        public ObservableCollection<object> SelectedNetPositionItems { get; } = new ObservableCollection<object>();
        public DSAccount SelectedAccountId { get => _SelectedAccountId; set => SetProperty(ref _SelectedAccountId, value); }
        public bool IsDealerPriv { get => _IsDealerPriv; set => SetProperty(ref _IsDealerPriv, value); }
        public bool IsPendingLmtOrdersVisible { get => _IsPendingLmtOrdersVisible; set => SetProperty(ref _IsPendingLmtOrdersVisible, value); }
        public bool IsUserHasSqrOffPrivilege { get => _IsUserHasSqrOffPrivilege; set => SetProperty(ref _IsUserHasSqrOffPrivilege, value); }
        public bool IsNetPosInteropSelected { get => _IsNetPosInteropSelected; set => SetProperty(ref _IsNetPosInteropSelected, value); }

        /// <summary>Whether the account (tree root) selected allows square-off (SetTiSqrOff).</summary>
        public bool IsTiSqrOff { get => _IsTiSqrOff; set => SetProperty(ref _IsTiSqrOff, value); }

        /// <summary>The position the context menu squares off (one row at most).</summary>
        public PositionsItem sqrOffPosItem;

        private RelayCommand _cmdRefresh;
        public RelayCommand cmdRefresh => _cmdRefresh ??= new RelayCommand(RefreshPositions);

        private RCommand<object> _cmdClickSquareOffNetPos;

        /// <summary>
        /// Squares off all of the context menu's position at market with the risk square-off of
        /// the position screens (UFT_Helper.SendRMSSquareOff); an interop row (IsNetPosInteropSelected,
        /// set as the menu opens) goes by its interop exchange.
        /// </summary>
        public RCommand<object> cmdClickSquareOffNetPos => _cmdClickSquareOffNetPos ??= new RCommand<object>("ClickSquareOff", p =>
        {
            if (sqrOffPosItem != null && IsTiSqrOff && IsUserHasSqrOffPrivilege)
                UFT_Helper.SendRMSSquareOff(false, false, true, false, false, IsNetPosInteropSelected, sqrOffPosItem, 0, string.Empty, sqrOffPosItem.mwItem, string.Empty);
        });

        public void AttachView(DealerNetPositionsWindow window)
        {
            view = window;
        }

        /// <summary>The tree of the window shows the account tree.</summary>
        public void InitializeView()
        {
            if (view != null)
                view.UFT_TreeDataGrid.ItemsSource = AccountTree;
            BuildAccountTree();
        }

        /// <summary>While the window is open the account tree follows the positions list.</summary>
        public void ReginsterForViewModelEvents(bool register)
        {
            PositionsList.CollectionChanged -= OnPositionsChanged;
            if (register)
                PositionsList.CollectionChanged += OnPositionsChanged;
        }

        private void OnPositionsChanged(object sender, NotifyCollectionChangedEventArgs e) => BuildAccountTree();

        private void BuildAccountTree()
        {
            var assigned = NorenStores.entityStore.GetAccounts();
            var accounts = PositionsList.Select(p => p.AcctId).Where(a => !string.IsNullOrEmpty(a)).Distinct().OrderBy(a => a).ToList();
            if (AccountTree.Count == accounts.Count + 2 && accounts.All(a => AccountTree.Any(n => n.AcctID == a)))
                return;
            AccountTree.Clear();
            AccountTree.Add(new DSAccount("Square-off", 0, SqrOffRootId));
            AccountTree.Add(new DSAccount("Others", 0, OtherRootId));
            foreach (string acct in accounts)
                AccountTree.Add(new DSAccount(acct, assigned.Contains(acct) ? SqrOffRootId : OtherRootId));
        }

        /// <summary>Square-off is allowed under the tree root (1) of the dealer's accounts, not under the other root (2).</summary>
        public void SetTiSqrOff(bool allowed)
        {
            IsTiSqrOff = allowed;
        }

        /// <summary>
        /// After the account filter changed (or the grid took focus with nothing selected): the
        /// first position of the account selected (any account under a root) is selected.
        /// </summary>
        public void RetreiveFilteredList()
        {
            DSAccount node = SelectedAccountId;
            string acct = node == null || node.ParentID == 0 ? null : node.AcctID;
            SelectedPositionItem = PositionsList.FirstOrDefault(p => acct == null || p.AcctId == acct);
        }

        /// <summary>
        /// Asks the server again for the dealer's net positions (slpmGtPosDCSP) under a new request
        /// number; the replies (NorenUFTHandler.OnGetDealerPositions) fill the list again.
        /// </summary>
        public void RefreshPositions()
        {
            itemsByKey.Clear();
            foreach (PositionsItem item in PositionsList)
                item.UnsubscribeItem();
            PositionsList.Clear();
            LoadDealerNetPos();
        }

        /// <summary>
        /// Sets the list to null and back so the bindings re-read every row (new colours), as
        /// PositionsViewModel does.
        /// </summary>
        public void RefreshPositionsList()
        {
            ObservableCollectionCore<PositionsItem> positions = PositionsList;
            PositionsList = null;
            PositionsList = positions;
        }

        /// <summary>
        /// Recomputes every row (a new quantity mode), as PositionsViewModel does.
        /// </summary>
        public void RefreshAllItems()
        {
            foreach (PositionsItem item in PositionsList)
            {
                item.RefreshItem();
            }
        }

        /// <summary>
        /// Asks for the dealer's net positions under a new request number; the request number
        /// comes back as the echo the reply handler matches.
        /// </summary>
        public void LoadDealerNetPos()
        {
            RequestNumer = RequestNumer + 1;
            ReqBroker.SendGetDealerDCSPosition(NorenStores.NorenUFT_Handler.OnGetDealerPositions, RequestNumer.ToString());
        }

        /// <summary>
        /// A basket was accepted (assigned) in bulk: its positions change with it, so the dealer's
        /// net positions are loaded again.
        /// </summary>
        public void UpdateOnBlukAssign(BasketAcceptItemData statItem)
        {
            if (statItem == null) return;
            LoadDealerNetPos();
        }
    }
}
