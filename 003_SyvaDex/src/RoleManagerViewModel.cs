/*
 * Builds the rights tree for a role editor and turns its checked rows into role add, update and
 * delete requests. OnWindowLoaded creates window rows and their child right rows, skipping rights
 * that a non-master user's enabled set lacks. The rows go into the flat RoleManagerItems list,
 * linked by ID and ParentID, and into name maps that are frozen once loading ends.
 * UpdateRoleWindow checks the rows named in a fetched role and sets aside names that have no row,
 * so OnUpdateRole can send them back with the checked rows. The command handlers drive the
 * registered window's tree and grid, so RegisterWindow must run before any of them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Core;
using OmsProtos;
using MilaBex;
using System.Collections.Frozen;

namespace SyvaDex
{
    public sealed class RoleManagerViewModel: BaseWinViewModel
    {
        /// <summary>
        /// Last row ID handed out. Each new row takes the next value, so IDs start at 1 and a
        /// ParentID of 0 marks a row with no parent window.
        /// </summary>
        int globalrolemanageritemid_ = 0;
        /// <summary>
        /// Window whose tree list and grid the command handlers drive. It is set by RegisterWindow
        /// and stays null until then.
        /// </summary>
        RoleManagerWindow rmwindow_ = null;

        /// <summary>
        /// Read-only lookups copied from the two builder dictionaries below when loading ends. They
        /// stay Empty until then, so earlier lookups find nothing. The table map is keyed by item
        /// name and also holds window rows under their screen name; the screen map holds only the
        /// first window row for each screen name.
        /// </summary>
        FrozenDictionary<string, RoleManagerItem>  tableNameRoleManagerIitemMap_ = FrozenDictionary<string, RoleManagerItem>.Empty;
        FrozenDictionary<string, RoleManagerItem> screenNameRoleManagerIitemMap_ = FrozenDictionary<string, RoleManagerItem>.Empty;

        /// <summary>
        /// Mutable maps filled while rows are created. They are emptied once copied into the frozen
        /// maps, so they are only meaningful during OnWindowLoaded.
        /// </summary>
        Dictionary<string, RoleManagerItem> dictTableNameRoleManagerIitemMap_ = new Dictionary<string, RoleManagerItem>();
        Dictionary<string, RoleManagerItem> dictScreenNameRoleManagerIitemMap_ = new Dictionary<string, RoleManagerItem>();

        /// <summary>
        /// Item names from the loaded role that have no row in this user's tree. OnUpdateRole
        /// appends them so that saving does not drop rights this user never saw.
        /// </summary>
        HashSet<string> hsOriginalRoleItems_ = null;

        ObservableCollection<string> roleNameList_ = null;
        public ObservableCollection<string> RoleNameList
        {
            get => roleNameList_;
            set
            {
                // Assigning the same instance raises no change notification. A new collection,
                // such as the one LoadRoleView assigns, does.
                if (Equals(roleNameList_, value))
                    return;

                roleNameList_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Flat list holding every window and right row in creation order. Each row carries an ID
        /// and a ParentID for its place in the tree, and every request and check-all loop reads it.
        /// </summary>
        ObservableCollectionCore<RoleManagerItem> roleManagerItems_ = null;
        public ObservableCollectionCore<RoleManagerItem> RoleManagerItems
        {
            get => roleManagerItems_;
            set
            {
                if (Equals(roleManagerItems_, value))
                    return;

                roleManagerItems_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Role picked in the name list. It is the target of delete and of role detail requests.
        /// </summary>
        String selectedRoleName_ = null;
        public string SelectedRoleName
        {
            get => selectedRoleName_;
            set
            {
                // String.Equals here is ordinal and null-aware, so a change from null to an empty
                // string counts as a change and is notified.
                if (String.Equals(selectedRoleName_, value))
                    return;

                selectedRoleName_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Role whose rights are currently shown. OnUpdateRole saves under this name, whereas
        /// OnAddNewRole uses textRoleName.
        /// </summary>
        String viewRoleName_ = null;
        public string viewRoleName
        {
            get => viewRoleName_;
            set
            {
                if (String.Equals(viewRoleName_, value))
                    return;

                viewRoleName_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Starts with empty row lists and maps and binds each command to its handler. The rows
        /// themselves are only built by OnWindowLoaded.
        /// </summary>
        public RoleManagerViewModel()
        {
            globalrolemanageritemid_ = 0;

            RoleManagerItems = new ObservableCollectionCore<RoleManagerItem>();
            RoleNameList = new ObservableCollection<string>();

            dictTableNameRoleManagerIitemMap_ = new Dictionary<string, RoleManagerItem>();
            dictScreenNameRoleManagerIitemMap_ = new Dictionary<string, RoleManagerItem>();

            tableNameRoleManagerIitemMap_ = FrozenDictionary<string, RoleManagerItem>.Empty;
            screenNameRoleManagerIitemMap_ = FrozenDictionary<string, RoleManagerItem>.Empty;



            hsOriginalRoleItems_ = new HashSet<string>();

            // The three view commands only change the grid's Type filter: cmdViewAllRoles clears
            // it, cmdViewAllCRights shows Window rows and cmdViewAllARights shows Table rows.
            cmdViewAllRoles = new RelayCommand(CMDViewAllRoles);
            cmdViewAllCRights = new RelayCommand(CMDViewAllCRights);
            cmdViewAllARights = new RelayCommand(CMDViewAllARights);
            cmdExpandAll = new RelayCommand(CMDExpandAllItems);
            cmdCollapseAll = new RelayCommand(CMDCollapseAll);
            cmdCheckAll = new RelayCommand(CMDCheckAll);
            cmdUnCheckAll = new RelayCommand(CMDUnCheckAll);
            // Role commands are registered under their own property names through nameof.
            cmdAddNewRole = new RCommand<object>(nameof(cmdAddNewRole), OnAddNewRole);
            cmdRefreshRoles = new RCommand<object>(nameof(cmdRefreshRoles), On_CmdRefreshRoles);
            cmdUpdateRole = new RCommand<object>(nameof(cmdUpdateRole), OnUpdateRole);

            cmdDeleteRole = new RCommand<object>(nameof(cmdDeleteRole), OnDeleteRole);

        }
        RelayCommand cmdViewAllRoles_;
        public RelayCommand cmdViewAllRoles
        {
            get => cmdViewAllRoles_;
            set
            {
                if (Equals(cmdViewAllRoles_, value))
                    return;

                cmdViewAllRoles_ = value;
                OnPropertyChanged();
            }
        }

        RelayCommand cmdViewAllCRights_;
        public RelayCommand cmdViewAllCRights
        {
            get => cmdViewAllCRights_;
            set
            {
                if (Equals(cmdViewAllCRights_, value))
                    return;

                cmdViewAllCRights_ = value;
                OnPropertyChanged();
            }
        }

        RelayCommand cmdViewAllARights_;
        public RelayCommand cmdViewAllARights
        {
            get => cmdViewAllARights_;
            set
            {
                if (Equals(cmdViewAllARights_, value))
                    return;

                cmdViewAllARights_ = value;
                OnPropertyChanged();
            }
        }

        RelayCommand cmdExpandAll_;
        public RelayCommand cmdExpandAll
        {
            get => cmdExpandAll_;
            set
            {
                if (Equals(cmdExpandAll_, value))
                    return;

                cmdExpandAll_ = value;
                OnPropertyChanged();
            }
        }

        RelayCommand cmdCollapseAll_;
        public RelayCommand cmdCollapseAll
        {
            get => cmdCollapseAll_;
            set
            {
                if (Equals(cmdCollapseAll_, value))
                    return;

                cmdCollapseAll_ = value;
                OnPropertyChanged();
            }
        }

        RelayCommand cmdCheckAll_;
        public RelayCommand cmdCheckAll
        {
            get => cmdCheckAll_;
            set
            {
                if (Equals(cmdCheckAll_, value))
                    return;

                cmdCheckAll_ = value;
                OnPropertyChanged();
            }
        }
        RelayCommand cmdUnCheckAll_;
        public RelayCommand cmdUnCheckAll
        {
            get => cmdUnCheckAll_;
            set
            {
                if (Equals(cmdUnCheckAll_, value))
                    return;

                cmdUnCheckAll_ = value;
                OnPropertyChanged();
            }
        }
        RCommand<object> cmdAddNewRole_;
        public RCommand<object> cmdAddNewRole
        {
            get => cmdAddNewRole_;
            set
            {
                if (Equals(cmdAddNewRole_, value))
                    return;

                cmdAddNewRole_ = value;
                OnPropertyChanged();
            }
        }
        RCommand<object> cmdDeleteRole_;
        public RCommand<object> cmdDeleteRole
        {
            get => cmdDeleteRole_;
            set
            {
                if (Equals(cmdDeleteRole_, value))
                    return;

                cmdDeleteRole_ = value;
                OnPropertyChanged();
            }
        }
        RCommand<object> cmdRefreshRoles_;
        public RCommand<object> cmdRefreshRoles
        {
            get => cmdRefreshRoles_;
            set
            {
                if (Equals(cmdRefreshRoles_, value))
                    return;

                cmdRefreshRoles_ = value;
                OnPropertyChanged();
            }
        }
        RCommand<object> cmdUpdateRole_;
        public RCommand<object> cmdUpdateRole
        {
            get => cmdUpdateRole_;
            set
            {
                if (Equals(cmdUpdateRole_, value))
                    return;

                cmdUpdateRole_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// CMDRefreshRoles resets the title to this text. It becomes "Role Manager - " plus the
        /// role name when a role is loaded or added.
        /// </summary>
        String  winTitle_ = "Role Viewer";
        public string winTitle
        {
            get => winTitle_;
            set
            {
                if (String.Equals(winTitle_, value))
                    return;

                winTitle_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Name typed for a new role. It is cleared on every refresh and on every reload of role
        /// names.
        /// </summary>
        String  textRoleName_ = String.Empty;
        public string textRoleName
        {
            get => textRoleName_;
            set
            {
                if (String.Equals(textRoleName_, value))
                    return;

                textRoleName_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Set on load from the user's privilege. When true, both row creators create every row
        /// regardless of the enabled set.
        /// </summary>
        bool bMasterUser_ = false;
        public bool bMasterUser
        {
            get => bMasterUser_;
            set
            {
                if (bMasterUser_ == value)
                    return;

                bMasterUser_ = value;
                OnPropertyChanged();
            }
        }

        RoleManagerItem selectedItem_ = null;
        public RoleManagerItem SelectedItem
        {
            get => selectedItem_;
            set
            {
                if (Equals(selectedItem_, value))
                    return;

                selectedItem_ = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Builds the whole tree in one batch. RoleManagerItems changes are held between the
        /// BeginUpdate below and the EndUpdate in InsertRoleMenuItems, which also freezes the maps.
        /// </summary>
        public void OnWindowLoaded()
        {
            // BeginUpdate is called only when no batch is already open, so the single EndUpdate in
            // InsertRoleMenuItems closes it.
            if ( !RoleManagerItems.IsLockUpdate)
                RoleManagerItems.BeginUpdate();

            // Must be set before any row is created, because both creators read it to decide
            // whether to skip a name.
            bMasterUser = NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.MASTER;

            // A four-argument call creates a window row; with isTable true it is skipped for a
            // non-master user whose enabled set lacks the screen name. A five-argument call
            // creates a right row under the window named first, creating that window if needed.
            CreateScreenNameRightItem("Trader", "Trader", String.Empty, true);
            // For a master user, Trader gets ID 1 with ParentID 0, then MenuSRC_SecondOrderEntry
            // gets ID 2 with ParentID 1 and joins Trader's Children.
            CreateScreenNameRightItem("Trader", "Trader", "MenuSRC_SecondOrderEntry", "WinSecondOrder", "Trader.MenuSRC_SecondOrderEntry");
            CreateScreenNameRightItem("Trader", "Trader", "MenuSRC_StrategyGrid", "StrategyGridWin", "Trader.MenuSRC_StrategyGrid");
            CreateScreenNameRightItem("Trader", "Trader", "MenuSRC_PortfolioGrid", "PortfolioGridWin", "Trader.MenuSRC_PortfolioGrid");

            CreateScreenNameRightItem("WakeupConsole", "WakeupConsole", String.Empty, true);
            // WakeupConsole already exists, so this four-argument call adds a second Window row
            // whose ParentID is the first row's ID and whose About is Nav_Wake_Home. The maps keep
            // the first row for that name, and the new row is not added to any Children list.
            CreateScreenNameRightItem("WakeupConsole", "WakeupConsole", "Nav_Wake_Home", true);


            CreateScreenNameRightItem("MenuSRC_PlaceOrder", "MenuSRC_PlaceOrder", String.Empty, true);

            // These two calls likewise add Window rows beneath the existing MenuSRC_PlaceOrder
            // row, not right rows.
            CreateScreenNameRightItem("MenuSRC_PlaceOrder", "MenuSRC_PlaceOrder", "ucSec_Synthetic", true);
            CreateScreenNameRightItem("MenuSRC_PlaceOrder", "MenuSRC_PlaceOrder", "ucSynthOrderEntry_Synthetic", true);


            CreateScreenNameRightItem("ReportsConsole", "ReportsConsole", String.Empty, true);
            // The first argument only picks or creates the parent window row. Names such as
            // com.noren.trade.OrderBookResponse and com.noren.trade.OrderBook therefore each
            // become their own top-level row, with the second argument as PropName and an empty
            // About. The third argument is the item name saved in roles and tested against the
            // enabled set.
            CreateScreenNameRightItem("com.noren.trade.OrderBookResponse", "Orderbook", "MenuReportOrderBook", "MenuReportOrderBook", "ReportsConsole.MenuReportOrderBook");
            CreateScreenNameRightItem("com.noren.trade.OrderBookResponse", "Orderbook", "MenuReportOrderBook_TradesTaken", "MenuReportOrderBook_TradesTaken", "ReportsConsole.MenuReportOrderBook_TradesTaken");
            CreateScreenNameRightItem("com.noren.trade.OrderBook", "OrderBook", "MenuReportOrderBook_OpenOrders", "MenuReportOrderBook_OpenOrders", "ReportsConsole.MenuReportOrderBook_OpenOrders");
            CreateScreenNameRightItem("com.noren.trade.OrderBook", "OrderBook", "MenuReportOrderBook_ViewOrders", "MenuReportOrderBook_ViewOrders", "ReportsConsole.MenuReportOrderBook_ViewOrders");
            CreateScreenNameRightItem("com.noren.trade.DailyTrades", "DailyTrades", "MenuReportTradeBook", "MenuReportTradeBook", "ReportsConsole.MenuReportTradeBook");
            CreateScreenNameRightItem("com.noren.trade.DailyTrade", "DailyTrade", "MenuReportTradeBook_DailyTrade", "MenuReportTradeBook_DailyTrade", "ReportsConsole.MenuReportTradeBook_DailyTrade");
            CreateScreenNameRightItem("com.noren.trade.DailyPnLs", "DailyPnLs", "MenuReportPnLBook", "MenuReportPnLBook", "ReportsConsole.MenuReportPnLBook");
            CreateScreenNameRightItem("com.noren.trade.DailyPnL", "DailyPnL", "MenuReportPnLBook_DailyPnL", "MenuReportPnLBook_DailyPnL", "ReportsConsole.MenuReportPnLBook_DailyPnL");
            CreateScreenNameRightItem("com.noren.trade.NetPosition", "Portfolio", "MenuReportPosition_NetQty", "MenuReportPosition_NetQty", "ReportsConsole.MenuReportPosition_NetQty");
            CreateScreenNameRightItem("com.noren.trade.DayPosition", "IntraDayPortfolio", "MenuReportPosition_IntradayNetPosition", "MenuReportPosition_IntradayNetPosition", "ReportsConsole.MenuReportPosition_IntradayNetPosition");
            CreateScreenNameRightItem("com.noren.trade.Uploads", "Uploads", "MenuReportOtherUpdates", "MenuReportOtherUpdates", "ReportsConsole.MenuReportOtherUpdates");
            CreateScreenNameRightItem("com.noren.trade.Upload", "Upload", "MenuReportOtherUpdates_Updates", "MenuReportOtherUpdates_Updates", "ReportsConsole.MenuReportOtherUpdates_Updates");
            CreateScreenNameRightItem("com.noren.trade.Call", "Call", "MenuReportOtherUpdates_CallBack", "MenuReportOtherUpdates_CallBack", "ReportsConsole.MenuReportOtherUpdates_CallBack");
            CreateScreenNameRightItem("com.noren.trade.Margins", "Margins", "MenuReportOtherUpdates_ExchangeMarginDetail", "MenuReportOtherUpdates_ExchangeMarginDetail", "ReportsConsole.MenuReportOtherUpdates_ExchangeMarginDetail");
            CreateScreenNameRightItem("com.noren.trade.Holding", "Holding", "MenuReportOtherUpdates_Demat", "MenuReportOtherUpdates_Demat", "ReportsConsole.MenuReportOtherUpdates_Demat");
            CreateScreenNameRightItem("com.noren.trade.SecurityConstraint", "SecurityConstraint", "MenuReportOtherUpdates_Constraint", "MenuReportOtherUpdates_Constraint", "ReportsConsole.MenuReportOtherUpdates_Constraint");
            CreateScreenNameRightItem("com.noren.trade.Exchange", "Exchange", "MenuReportOtherUpdates_ExchangeMessage", "MenuReportOtherUpdates_ExchangeMessage", "ReportsConsole.MenuReportOtherUpdates_ExchangeMessage");

            CreateScreenNameRightItem("com.noren.trade.InBox", "Inbox", "MenuReportOtherUpdates_ExchangeInbox", "MenuReportOtherUpdates_ExchangeInbox", "ReportsConsole.MenuReportOtherUpdates_ExchangeInbox");

            CreateScreenNameRightItem("com.noren.trade.OrderEvents", "OrderEvents", "MenuReportOrderSummary", "MenuReportOrderSummary", "ReportsConsole.MenuReportOrderSummary");
            CreateScreenNameRightItem("com.noren.trade.OrderEvents", "OrderEvents", "MenuReportOrderSummary_OrderEvents", "MenuReportOrderSummary_OrderEvents", "ReportsConsole.MenuReportOrderSummary_OrderEvents");



            CreateScreenNameRightItem("ClientConsole", "ClientConsole", String.Empty, true);
            CreateScreenNameRightItem("com.noren.trade.ClientInformation", "ClientInformation", "Menu_ClientInformation", "Menu_ClientInformation", "ClientConsole.Menu_ClientInformation");
            CreateScreenNameRightItem("com.noren.trade.ClientFunds", "ClientWise_Available_Fund_New", "Menu_Funds", "Menu_Funds", "ClientConsole.Menu_Funds");
            CreateScreenNameRightItem("com.noren.trade.ClientFunds", "ClientWise_Available_Fund_New", "Menu_FundsDetails", "Menu_FundsDetails", "ClientConsole.Menu_FundsDetails");
            CreateScreenNameRightItem("com.noren.trade.ClientFees", "Brokerage", "Menu_ResetClientBrokerage", "Menu_ResetClientBrokerage", "ClientConsole.Menu_ResetClientBrokerage");
            CreateScreenNameRightItem("com.noren.trade.ResetPassword", "ResetPassword", "Menu_Account_ResetPassword", "Menu_Account_ResetPassword", "ClientConsole.Menu_Account_ResetPassword");

            CreateScreenNameRightItem("com.noren.trade.FancyFlash2", "FundFlash", "Menu_ClientsFund_FundFlash", "Menu_ClientsFund_FundFlash", "ClientsConsole.Menu_ClientsFund_FundFlash");
            CreateScreenNameRightItem("com.noren.trade.Clients", "Clients", "Menu_Clients", "Menu_Clients_Clients", "ClientsConsole.Menu_Clients_Clients");
            CreateScreenNameRightItem("com.noren.trade.ResendOTP", "ResendOTP", "Menu_Clients_ResendOTP", "Menu_Clients_ResendOTP", "ClientsConsole.Menu_Clients_ResendOTP");
            CreateScreenNameRightItem("com.noren.trade.Host", "Host", "Menu_Clients_HostDetails", "Menu_Clients_HostDetails", "ClientsConsole.Menu_Clients_HostDetails");
            CreateScreenNameRightItem("com.noren.trade.Archive", "Archieve", "Menu_Clients_ArchivedAccounts", "Menu_Clients_ArchivedAccounts", "ClientsConsole.Menu_Clients_ArchivedAccounts");

            CreateScreenNameRightItem("AdministrationConsole", "AdministrationConsole", String.Empty, true);
            CreateScreenNameRightItem("com.noren.trade.FirmFunds", "BankBalance", "Menu_FundsPayoutOps", "Menu_FundsPayoutOps", "AdministrationConsole.Menu_FundsPayoutOps");

            CreateScreenNameRightItem("com.noren.trade.ExchangeTickers", "ExchangeTicker", "Menu_Admin_ExchangeTickerAdmin", "Menu_Admin_ExchangeTickerAdmin", "AdministrationConsole.Menu_Admin_ExchangeTickerAdmin");
            CreateScreenNameRightItem("com.noren.trade.ExchangeTickers", "ExchangeTicker", "Menu_Admin_ExchangeInternalTickerAdmin", "Menu_Admin_ExchangeInternalTickerAdmin", "AdministrationConsole.Menu_Admin_ExchangeInternalTickerAdmin");
            CreateScreenNameRightItem("com.noren.trade.ExchangeTickers", "ExchangeTicker", "Menu_Admin_SecurityAlias", "Menu_Admin_SecurityAlias", "AdministrationConsole.Menu_Admin_SecurityAlias");
            CreateScreenNameRightItem("com.noren.trade.Subscriptions", "MarketDataSubscriptionSymbols", "Menu_Subscriptions", "Menu_Subscriptions", "AdministrationConsole.Menu_Subscriptions");

            CreateScreenNameRightItem("com.noren.trade.UFANotificationsSMS", "UFANotificationsSMS", "Menu_UFASMSPhoneBook", "Menu_UFASMSPhoneBook", "AdministrationConsole.Menu_UFASMSPhoneBook");
            CreateScreenNameRightItem("com.noren.trade.UFANotificationsEmail", "UFANotificationsEmail", "Menu_UFAEmailGroup", "Menu_UFAEmailGroup", "AdministrationConsole.Menu_UFAEmailGroup");
            CreateScreenNameRightItem("com.noren.trade.UFANotificationsSMS", "UFANotificationsSMS", "Menu_UFASMSGroup", "Menu_UFASMSGroup", "AdministrationConsole.Menu_UFASMSGroup");
            CreateScreenNameRightItem("com.noren.trade.UFANotificationsCallBack", "UFANotificationsCallBack", "Menu_UFACallBackGroup", "Menu_UFACallBackGroup", "AdministrationConsole.Menu_UFACallBackGroup");
            CreateScreenNameRightItem("com.noren.trade.UFANotifications", "UFANotifications", "Menu_UFACallBackPriority", "Menu_UFACallBackPriority", "AdministrationConsole.Menu_UFACallBackPriority");

            CreateScreenNameRightItem("AnnouncementManagerScreen", "AnnouncementManager", String.Empty, true);
            CreateScreenNameRightItem("AnnouncementViewerScreen", "AnnouncementViewer", String.Empty, true);

            CreateScreenNameRightItem("RoleMasterScreen", "RoleMaster", String.Empty, true);
            CreateScreenNameRightItem("com.noren.trade.OmsRoles", "OmsRoles", "Menu_OmsRoleManagement", "Menu_OmsRoleManagement", "AdministrationConsole.Menu_OmsRoleManagement");

            CreateScreenNameRightItem("com.noren.trade.UserRole", "UserRole", "Menu_Account_ResetUserRole", "Menu_Account_ResetUserRole", "ClientConsole.Menu_Account_ResetUserRole");

            CreateScreenNameRightItem("com.noren.trade.MarginFactors", "MarginFactors", "Menu_MarginConfiguration", "Menu_MarginConfiguration", "ClientConsole.Menu_MarginConfiguration");

            CreateScreenNameRightItem("com.noren.trade.SecurityConstraints", "SecurityConstraints", "Menu_WakeUpConsole_SecurityBanList", "Menu_WakeUpConsole_SecurityBanList", "WakeupConsole.Menu_WakeUpConsole_SecurityBanList");

            CreateScreenNameRightItem("WinFreeze", "WinFreeze", String.Empty, true);
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmConFreeze", "btnConfirmConFreeze", "WinFreeze.btnConfirmConFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmNseFreeze", "btnConfirmNseFreeze", "WinFreeze.btnConfirmNseFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmMcxFreeze", "btnConfirmMcxFreeze", "WinFreeze.btnConfirmMcxFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmIpoFreeze", "btnConfirmIpoFreeze", "WinFreeze.btnConfirmIpoFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmC2CTransferFreeze", "btnConfirmC2CTransferFreeze", "WinFreeze.btnConfirmC2CTransferFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmMFFreeze", "btnConfirmMFFreeze", "WinFreeze.btnConfirmMFFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmPledgeFreeze", "btnConfirmPledgeFreeze", "WinFreeze.btnConfirmPledgeFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConfirmFnOFreeze", "btnConfirmFnOFreeze", "WinFreeze.btnConfirmFnOFreeze");
            CreateScreenNameRightItem("WinFreeze", "WinFreeze", "btnConFrzOFS", "btnConFrzOFS", "WinFreeze.btnConFrzOFS");

            CreateScreenNameRightItem("com.noren.trade.RefMgnConfigUpdate", "RefMarginConfig", "Menu_RefMgnConfigUpdate", "Menu_RefMgnConfigUpdate", "WakeupConsole.Menu_RefMgnConfigUpdate");
            CreateScreenNameRightItem("com.noren.trade.RefMgnConfigLogs", "RefMarginConfig", "Menu_MarginConfigHistory","Menu_MarginConfigHistory", "WakeupConsole.Menu_MarginConfigHistory");
            CreateScreenNameRightItem("com.noren.trade.RefMgnConfig", "RefMarginConfig", "Menu_ReferenceMarginConfig","Menu_ReferenceMarginConfig", "WakeupConsole.Menu_ReferenceMarginConfig");

            CreateScreenNameRightItem("com.noren.trade.IPOConfig", "IPOConfig", "Menu_WakeupConsole_IPOConfig","Menu_WakeupConsole_IPOConfig", "WakeupConsole.Menu_WakeupConsole_IPOConfig");
            CreateScreenNameRightItem("com.noren.trade.IPOConfigLogs", "IPOConfigLogs", "Menu_WakeupConsole_IPOConfigLogs","Menu_WakeupConsole_IPOConfigLogs", "WakeupConsole.Menu_WakeupConsole_IPOConfigLogs");

            CreateScreenNameRightItem("com.noren.trade.ConcAlertViewerScreen", "ConcAlertViewer", "Menu_ConcAlertViewer","Menu_ConcAlertViewer", "ReportsConsole.Menu_ConcAlertViewer");

            CreateScreenNameRightItem("com.noren.trade.UserPayin", "LedgerViewer", "Menu_EquityLedgerViewer","Menu_EquityLedgerViewer", "ReportsConsole.Menu_EquityLedgerViewer");
            CreateScreenNameRightItem("com.noren.trade.CommodityLedgerViewer", "CommodityLedgerViewer", "Menu_CommodityLedgerViewer","Menu_CommodityLedgerViewer", "ReportsConsole.Menu_CommodityLedgerViewer");

            CreateScreenNameRightItem("com.noren.trade.UPIBankUpdates", "UPI_FT_Mapping", "Menu_SpecialUpdates_UPIBankUpdates","Menu_SpecialUpdates_UPIBankUpdates", "WakeupConsole.Menu_SpecialUpdates_UPIBankUpdates");
            CreateScreenNameRightItem("com.noren.trade.UPIBankUpdatesDelete", "UPI_FT_Mapping", "Menu_SpecialUpdates_UPIBankUpdatesDelete","Menu_SpecialUpdates_UPIBankUpdatesDelete", "WakeupConsole.Menu_SpecialUpdates_UPIBankUpdatesDelete");
            CreateScreenNameRightItem("com.noren.trade.UPIBankUpdatesLogs", "UPIBankUpdatesLogs", "Menu_SpecialUpdates_UPIBankUpdatesLogs","Menu_SpecialUpdates_UPIBankUpdatesLogs", "WakeupConsole.Menu_SpecialUpdates_UPIBankUpdatesLogs");

            CreateScreenNameRightItem("com.noren.trade.MarginHaircut", "MarginHaircut", "Menu_WakeupConsole_MarginHairCutUpdates","Menu_WakeupConsole_MarginHairCutUpdates", "WakeupConsole.Menu_WakeupConsole_MarginHairCutUpdates");

            CreateScreenNameRightItem("com.noren.trade.SecurityBanLogs", "SecurityBanLogs", "Menu_WakeUpConsole_SecurityBanLogs","Menu_WakeUpConsole_SecurityBanLogs", "WakeupConsole.Menu_WakeUpConsole_SecurityBanLogs");

            CreateScreenNameRightItem("com.noren.trade.FractionalLotEquivInsert", "FractionalLotEquivConfig", "Menu_FractionalLotSpecialUpdates_FractionalLotEquivInsert","Menu_FractionalLotSpecialUpdates_FractionalLotEquivInsert", "WakeupConsole.Menu_FractionalLotSpecialUpdates_FractionalLotEquivInsert");
            CreateScreenNameRightItem("com.noren.trade.FractionalLotEquivUpdate", "FractionalLotEquivConfig", "Menu_FractionalLotSpecialUpdates_FractionalLotEquivUpdate","Menu_FractionalLotSpecialUpdates_FractionalLotEquivUpdate", "WakeupConsole.Menu_FractionalLotSpecialUpdates_FractionalLotEquivUpdate");
            CreateScreenNameRightItem("com.noren.trade.FractionalLotEquivReports", "FractionalLotEquivReports", "Menu_FractionalLotSpecialUpdates_FractionalLotEquivReports","Menu_FractionalLotSpecialUpdates_FractionalLotEquivReports", "WakeupConsole.Menu_FractionalLotSpecialUpdates_FractionalLotEquivReports");

            CreateScreenNameRightItem("com.noren.trade.BoardLotConfig", "BoardLotConfig", "Menu_BoardLotSpecialUpdates_BoardLotUpdate","Menu_BoardLotSpecialUpdates_BoardLotUpdate", "WakeupConsole.Menu_BoardLotSpecialUpdates_BoardLotUpdate");
            CreateScreenNameRightItem("com.noren.trade.BoardLotDeleteUpdate", "BoardLotDeleteConfig", "Menu_BoardLotSpecialUpdates_BoardLotDeleteUpdate","Menu_BoardLotSpecialUpdates_BoardLotDeleteUpdate", "WakeupConsole.Menu_BoardLotSpecialUpdates_BoardLotDeleteUpdate");
            CreateScreenNameRightItem("com.noren.trade.BoardLotReports", "BoardLotReports", "Menu_ESOP_ReferenceMarginReport","Menu_ESOP_ReferenceMarginReport", "WakeupConsole.Menu_ESOP_ReferenceMarginReport");
            CreateScreenNameRightItem("com.noren.trade.BoardLotReports", "BoardLotReports", "Menu_BoardLotSpecialUpdates_BoardLotDetailReports","Menu_BoardLotSpecialUpdates_BoardLotDetailReports", "WakeupConsole.Menu_BoardLotSpecialUpdates_BoardLotDetailReports");

            CreateScreenNameRightItem("Console_Search_UploadedFiles", "UploadedFiles", "ConsoleButton_Search_UploadedFiles", "ConsoleButton_Search_UploadedFiles", "ReportsConsole.ConsoleButton_Search_UploadedFiles");
            CreateScreenNameRightItem("Console_Search_DatewiseAllTrades", "DatewiseAllTrades", "ConsoleButton_Search_DatewiseAllTrades", "ConsoleButton_Search_DatewiseAllTrades", "ReportsConsole.ConsoleButton_Search_DatewiseAllTrades");
            CreateScreenNameRightItem("Console_Search_IntraDayPortfolio", "IntraDayPortfolio", "ConsoleButton_Search_IntraDayPortfolio", "ConsoleButton_Search_IntraDayPortfolio", "ReportsConsole.ConsoleButton_Search_IntraDayPortfolio");
            CreateScreenNameRightItem("Console_Search_LedgerImportFiles", "LedgerImportFiles", "ConsoleButton_Search_LedgerImportFiles", "ConsoleButton_Search_LedgerImportFiles", "ReportsConsole.ConsoleButton_Search_LedgerImportFiles");
            CreateScreenNameRightItem("Console_Search_LedgerImportBalances", "LedgerImportBalances", "ConsoleButton_Search_LedgerImportBalances", "ConsoleButton_Search_LedgerImportBalances", "ReportsConsole.ConsoleButton_Search_LedgerImportBalances");
            CreateScreenNameRightItem("Console_Search_LedgerImportSettlementSummary", "LedgerImportSettlementSummary", "ConsoleButton_Search_LedgerImportSettlementSummary", "ConsoleButton_Search_LedgerImportSettlementSummary", "ReportsConsole.ConsoleButton_Search_LedgerImportSettlementSummary");
            CreateScreenNameRightItem("Console_Search_LedgerUnTaggedFilelets", "LedgerImportUntaggedFilelets", "ConsoleButton_Search_LedgerUnTaggedFilelets", "ConsoleButton_Search_LedgerUnTaggedFilelets", "ReportsConsole.ConsoleButton_Search_LedgerUnTaggedFilelets");
            CreateScreenNameRightItem("Console_Search_LedgerTaggedFilelets", "LedgerImportTaggedFilelets", "ConsoleButton_Search_LedgerTaggedFilelets", "ConsoleButton_Search_LedgerTaggedFilelets", "ReportsConsole.ConsoleButton_Search_LedgerTaggedFilelets");
            CreateScreenNameRightItem("Console_Search_LedgerTaggedFileletsExclusionList", "LedgerTaggedFileletsExclusionList", "ConsoleButton_Search_LedgerTaggedFileletsExclusionList", "ConsoleButton_Search_LedgerTaggedFileletsExclusionList", "ReportsConsole.ConsoleButton_Search_LedgerTaggedFileletsExclusionList");
            // An empty fourth argument leaves the right row's PropName empty. The row is still
            // created, checked and saved by its item name.
            CreateScreenNameRightItem("com.noren.trade.AnnouncementBoardClient", "AnnouncementClienttBoard", "AnnouncementElementType_ClientId", "", "Banner.AnnouncementElementType_ClientId");
            CreateScreenNameRightItem("com.noren.trade.AnnouncementBoardClient", "AnnouncementClienttBoard", "AnnouncementElementType_Message", "", "Banner.AnnouncementElementType_Message");
            CreateScreenNameRightItem("com.noren.trade.AnnouncementBoardClient", "AnnouncementClienttBoard", "AnnouncementElementType_UrgentMessage", "", "Banner.AnnouncementElementType_UrgentMessage");

            // Must run last: it ends the batch and swaps in the frozen maps that UpdateRoleWindow
            // and CheckForInValidCombinations look rows up in.
            InsertRoleMenuItems();
        }
        /// <summary>
        /// Copies each builder map into its frozen map only when it has entries, so an empty build
        /// leaves the earlier frozen map in place. The frozen maps hold the same row objects as
        /// RoleManagerItems, so later Checked changes show through them.
        /// </summary>
        void InsertRoleMenuItems()
        {
            // Closes the batch only if one is open, matching the guarded BeginUpdate in
            // OnWindowLoaded.
            if (RoleManagerItems.IsLockUpdate)
                RoleManagerItems.EndUpdate();


            if (dictScreenNameRoleManagerIitemMap_.Count > 0)
                screenNameRoleManagerIitemMap_ =  dictScreenNameRoleManagerIitemMap_.ToFrozenDictionary();

            if (dictTableNameRoleManagerIitemMap_.Count > 0)
                tableNameRoleManagerIitemMap_ =  dictTableNameRoleManagerIitemMap_.ToFrozenDictionary();

            // The builders are cleared after freezing; nothing reads them again until rows are
            // next created.
            dictScreenNameRoleManagerIitemMap_.Clear();
            dictTableNameRoleManagerIitemMap_.Clear();
        }

        /// <summary>
        /// Creates one right row (Type "Table") for item under the window row for screenName, adds
        /// it to the parent's Children, to the flat list and to the table map.
        /// </summary>
        void CreateScreenNameRightItem(string screenName, string rightCtrlName, string item, string type, string about)
        {
            int parentid = 0;
            RoleManagerItem riparent = null;
            RoleManagerItem ri = null;

            // Master users skip this test. Note that the test uses the item name, not the screen
            // name.
            if (!bMasterUser && !NorenStores.userData.EnabledSegSet.Contains(item))
            {
                return;
            }

            // An existing window row is reused. Otherwise one is made with isTable false, which
            // skips the enabled-set test, so a permitted right always gets a parent even when its
            // window was filtered out by an earlier isTable call.
            if (dictScreenNameRoleManagerIitemMap_.TryGetValue(screenName, out riparent))
            {
                parentid = riparent.ID;
            }
            else
            {
                parentid = CreateScreenNameRightItem(screenName, rightCtrlName, String.Empty, false);
                // The key is certain to exist here, since the creator adds a missing screen name
                // to the builder map before returning.
                riparent = dictScreenNameRoleManagerIitemMap_[screenName];
            }
                

            riparent.bHasChildren = true;

            if (riparent.Children == null)
                riparent.Children = new List<RoleManagerItem>();


            ri = new RoleManagerItem();
            // IDs follow call order through the shared counter. A parent made on demand takes the
            // ID just before its first child's; for example, parent 7 is followed by child 8.
            ri.ID = ++globalrolemanageritemid_;
            // treeListFea holds the item name. It is what OnAddNewRole and OnUpdateRole send for a
            // checked row, and what role data is matched against.
            ri.treeListFea = item;
            ri.ParentID = parentid;
            ri.treeListFeaMenu = screenName;
            ri.PropName = type;
            ri.Type = "Table";
            ri.About = about;
            ri.Checked = false;


            riparent.Children.Add(ri);

            RoleManagerItems.Add(ri);
            // TryAdd keeps the first row for a key. A repeated item name, or one equal to a screen
            // name added earlier, is therefore missing from lookups, though its row is still
            // listed and still sent when checked.
            dictTableNameRoleManagerIitemMap_.TryAdd(item, ri);
            

        }

        /// <summary>
        /// Creates a window row (Type "Window") and returns the counter, which then equals the new
        /// row's ID. When isTable is true and a non-master user's enabled set lacks screenName, no
        /// row is made and the unchanged counter is returned.
        /// </summary>
        int CreateScreenNameRightItem(string screenName, string rightCtrlName, string about, bool isTable)
        {
            int parentid = 0;
            // Only calls with isTable true are filtered. The on-demand parents that the right-row
            // creator asks for pass false and are always made.
            if (isTable && (!bMasterUser && !NorenStores.userData.EnabledSegSet.Contains(screenName)))
                return globalrolemanageritemid_;
            RoleManagerItem ri = new RoleManagerItem();
            // The first row for a screen name becomes that name's screen-map entry, with ParentID
            // 0. A later row with the same name gets the first row's ID as its ParentID and no
            // entry. The map holds the object itself, so the ID assigned below is seen through it.
            if (dictScreenNameRoleManagerIitemMap_.TryGetValue(screenName, out var pRoleManagerIitem))
            {
                parentid = pRoleManagerIitem.ID;
            }
            else
            {                
                dictScreenNameRoleManagerIitemMap_.TryAdd(screenName, ri);
            }


            ri.ID = ++globalrolemanageritemid_;
            ri.treeListFea = screenName;
            ri.ParentID = parentid;
            ri.PropName = rightCtrlName;
            ri.Type = "Window";
            ri.About = about;
            ri.Checked = false;

            RoleManagerItems.Add(ri);
            // Window rows share the table map with right rows under their screen name, so a role
            // item that names a window checks that row too.
            dictTableNameRoleManagerIitemMap_.TryAdd(screenName, ri);
            return globalrolemanageritemid_;
        }


        /// <summary>
        /// Must be called before any command handler runs, since each one reaches the tree or grid
        /// through the stored window.
        /// </summary>
        public void RegisterWindow(RoleManagerWindow win)
        {
            rmwindow_ = win;
        }

        void CMDExpandAllItems()
        {
            this.rmwindow_.RoleTreeListView.ExpandAllNodes();
        }

        void CMDCollapseAll()
        {
            this.rmwindow_.RoleTreeListView.CollapseAllNodes();
        }

        /// <summary>
        /// Checks the nodes in the view and also sets Checked on every row, because requests and
        /// the pair check read the rows' own Checked values.
        /// </summary>
        void CMDCheckAll()
        {
            this.rmwindow_.RoleTreeListView.CheckAllNodes();
            foreach(var ll in RoleManagerItems)
            {
                ll.Checked = true;
            }
        }

        /// <summary>
        /// Runs on every refresh and before a role is shown, so no check from a previous role
        /// carries over.
        /// </summary>
        void CMDUnCheckAll()
        {
            this.rmwindow_.RoleTreeListView.UncheckAllNodes();
            foreach (var ll in RoleManagerItems)
            {
                ll.Checked = false;
            }
        }

        void CMDViewAllRoles()
        {
            CMDViewAllActions();
        }
        void CMDViewAllCRights()
        {
            CMDViewAllScreenNames();
        }
        void CMDViewAllARights()
        {
            CMDViewAllCapabilities();
        }

        /// <summary>
        /// Expands every node, then filters the grid's Type column to window rows.
        /// </summary>
        void CMDViewAllScreenNames()
        {
            CMDExpandAllItems();            
            rmwindow_.RoleTreeGrid.Columns["Type"].AutoFilterValue = "Window";
        }

        /// <summary>
        /// Right rows are created with Type "Table", so this filter value keeps only right rows.
        /// </summary>
        void CMDViewAllCapabilities()
        {
            CMDExpandAllItems();
            rmwindow_.RoleTreeGrid.Columns["Type"].AutoFilterValue = "Table";
        }

        /// <summary>
        /// Looks area up in the frozen screen map, which holds only the first window row per screen
        /// name, so only that row is checked. An unknown name, or a call before loading ends,
        /// changes nothing.
        /// </summary>
        internal void CheckTable(string area)
        {
            RoleManagerItem rmi;
            if (screenNameRoleManagerIitemMap_.TryGetValue(area, out rmi))
            {
                rmi.Checked = true;
            }
        }

        /// <summary>
        /// An empty filter value shows window and right rows together. Unlike the other two views,
        /// it does not expand nodes.
        /// </summary>
        void CMDViewAllActions()
        {
            rmwindow_.RoleTreeGrid.Columns["Type"].AutoFilterValue = String.Empty;
        }

        /// <summary>
        /// Shows a fetched role by clearing all checks and set-aside names, then checking the row
        /// for each item the role holds. Example: the role holds A and B, and only A has a row
        /// here. A's row is checked and B goes into hsOriginalRoleItems_, so a later update sends B
        /// back unchanged.
        /// </summary>
        public void UpdateRoleWindow(string area, RoleData roledata)
        {
            CMDUnCheckAll();            
            hsOriginalRoleItems_.Clear();

            // An empty area returns after clearing, leaving the title and viewRoleName as they
            // were.
            if (String.IsNullOrEmpty(area))
                return;

            winTitle = "Role Manager - " + area;
            viewRoleName = area;

            // A null role, or one with no items, leaves every row unchecked but still sets the
            // title and viewRoleName.
            if (roledata == null)
                return;
            if (roledata.RoleItems == null || roledata.RoleItems.Count == 0)
                return;
            foreach( var ll in roledata.RoleItems)
            {
                if (ll == null)
                    continue;

                RoleManagerItem ri;
                if (tableNameRoleManagerIitemMap_.TryGetValue(ll.Item, out ri))
                {
                    ri.Checked = true;
                }
                else
                {
                    hsOriginalRoleItems_.Add(ll.Item);
                }
            }
        }    
        

        /// <summary>
        /// Saves a new role under textRoleName with the item name of every checked row, window and
        /// right rows alike. Checks run in this order: empty name, name already listed, no row
        /// checked, forbidden pair. Any failure warns and sends nothing.
        /// </summary>
        void OnAddNewRole(object obj)
        {
            RoleData rdata = null;
            if (String.IsNullOrEmpty(textRoleName))
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Role name cannot be empty", NorenConstants.IconType.Warning);
                return;
            }
            if (RoleNameList.Contains(textRoleName))
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Name already exists! Use Update menu to Update", NorenConstants.IconType.Warning);
                return;
            }
            rdata = new RoleData();
            rdata.RoleName = textRoleName;

            foreach (var lli in this.RoleManagerItems)
            {
                // Checked is nullable, and a null value counts as unchecked.
                if (lli.Checked.GetValueOrDefault())
                {
                    rdata.RoleItems.Add(new RoleItem() { Item = lli.treeListFea });
                }
            }
            // With no row checked, the role is refused before the pair check or any request.
            if (rdata.RoleItems?.Count == 0)
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Please select atleast one Menu Item...", NorenConstants.IconType.Warning);
                return;
            }

            if (CheckForInValidCombinations())
            {
                return;
            }

            MilaBex.ReqBroker.SendRequestAddUpdateRole(rdata);
            NotifyManager.NotifyLog("Successfully Added New Role: " + this.textRoleName, false);
            this.viewRoleName = textRoleName;
            // Set-aside names were not included in the new role, so they are dropped, and the new
            // role becomes the one being viewed.
            hsOriginalRoleItems_.Clear();
            this.winTitle = "Role Manager - " + this.viewRoleName;

            // ReloadRoleNames is passed to the helper with a value of 500. It keeps viewRoleName,
            // the title and the checks, so the new role stays shown and can be updated straight
            // away.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(500, () => ReloadRoleNames());    
        }
        /// <summary>
        /// Deletes SelectedRoleName after a Yes/No prompt. Only a return of 1 from the prompt goes
        /// on; any other return leaves the role alone.
        /// </summary>
        void OnDeleteRole(object obj)
        {
            if (String.IsNullOrEmpty(this.SelectedRoleName))
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Please select a role name to delete it", NorenConstants.IconType.Warning);
                return;
            }
            if (UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Do you want to delete Role : [" + SelectedRoleName + "] ?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1)
                return;
            MilaBex.ReqBroker.SendRequestToDeleteRole(SelectedRoleName);
            NotifyManager.NotifyLog("Successfully deleted Role: " + this.SelectedRoleName, false);
            // The name is removed locally, then CMDRefreshRoles clears the list, resets the view
            // and requests the names again.
            this.RoleNameList.Remove(this.SelectedRoleName);
            CMDRefreshRoles(null);
        }
        /// <summary>
        /// Saves the role being viewed. It needs a non-empty viewRoleName that is in RoleNameList,
        /// no forbidden pair and a Yes answer, checked in that order. The pair check comes before
        /// the prompt, so a bad combination is reported without asking.
        /// </summary>
        void OnUpdateRole(object obj)
        {
            RoleData rdata = null;
            if (String.IsNullOrEmpty(this.viewRoleName))
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Role name cannot be empty", NorenConstants.IconType.Warning);
                return;
            }
            // A name that is missing from the list gets the same message as an empty one.
            if (!this.RoleNameList.Contains(viewRoleName))
            {
                UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Role name cannot be empty", NorenConstants.IconType.Warning);
                return;
            }
            if (CheckForInValidCombinations())
            {
                return;
            }

            if (UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Do you want to Update Role : [" + viewRoleName + "] ?", NorenConstants.MsgBoxButtons.YesNo, NorenConstants.IconType.Question) != 1)
                return;
            rdata = new RoleData();
            rdata.RoleName = viewRoleName;

            // Unlike OnAddNewRole, no minimum is enforced here. With nothing checked, the role is
            // sent with only the set-aside names.
            foreach (var lli in this.RoleManagerItems)
            {
                if (lli.Checked.GetValueOrDefault())
                {
                    rdata.RoleItems.Add(new RoleItem() { Item = lli.treeListFea });
                }
            }
            // Names that the role held with no row in this tree are appended, so the saved role
            // keeps rights this user cannot see or change.
            foreach(var item in hsOriginalRoleItems_)
            {
                rdata.RoleItems.Add(new RoleItem() { Item = item});
            }

            MilaBex.ReqBroker.SendRequestAddUpdateRole(rdata);
            NotifyManager.NotifyLog("Successfully Updated Role: " + this.viewRoleName, false);
        }   
       
        /// <summary>
        /// Shows a warning and returns true at the first pair of rights that are both checked;
        /// later pairs are not reported. A pair is tested only when both of its nodes exist in this
        /// user's tree.
        /// </summary>
        // Item names of the rights that must not be granted together, in pairs.
        const string Bck_InternalSearchText = "InternalSearchText";
        const string Bck_SelectedTableEntry = "SelectedTableEntry";
        const string Bck_SearchFilterKeyboard = "SearchFilterKeyboard";
        const string Bck_PortfolioSummaryPL = "PortfolioSummaryPL";
        const string Bck_CurrentDayTransaction = "CurrentDayTransaction";
        const string Bck_ExclusiveRightA = "ExclusiveRightA";
        const string Bck_ExclusiveRightB = "ExclusiveRightB";

        /// <summary>
        /// Reads the frozen table map, which is Empty until loading ends, so before then this
        /// returns false. Checked is read with GetValueOrDefault, so null counts as unchecked.
        /// SelectedTableEntry appears in two pairs, with InternalSearchText and with
        /// SearchFilterKeyboard, and both of those pairs show the same message.
        /// </summary>
        bool CheckForInValidCombinations()
        {
            if (tableNameRoleManagerIitemMap_.ContainsKey(Bck_InternalSearchText) && tableNameRoleManagerIitemMap_.ContainsKey(Bck_SelectedTableEntry))
            {
                if(tableNameRoleManagerIitemMap_[Bck_InternalSearchText].Checked.GetValueOrDefault())
                {
                    if (tableNameRoleManagerIitemMap_[Bck_SelectedTableEntry].Checked.GetValueOrDefault())
                    {
                        UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Both Searching and Detail Panel cannot be Activated Together!", NorenConstants.IconType.Warning);
                        return true;
                    }
                }
            }

            if (tableNameRoleManagerIitemMap_.ContainsKey(Bck_SearchFilterKeyboard) && tableNameRoleManagerIitemMap_.ContainsKey(Bck_SelectedTableEntry))
            {
                if (tableNameRoleManagerIitemMap_[Bck_SearchFilterKeyboard].Checked.GetValueOrDefault())
                {
                    if (tableNameRoleManagerIitemMap_[Bck_SelectedTableEntry].Checked.GetValueOrDefault())
                    {
                        UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Both Searching and Detail Panel cannot be Activated Together!", NorenConstants.IconType.Warning);
                        return true;
                    }
                }
            }

            if (tableNameRoleManagerIitemMap_.ContainsKey(Bck_PortfolioSummaryPL) && tableNameRoleManagerIitemMap_.ContainsKey(Bck_CurrentDayTransaction))
            {
                if (tableNameRoleManagerIitemMap_[Bck_PortfolioSummaryPL].Checked.GetValueOrDefault())
                {
                    if (tableNameRoleManagerIitemMap_[Bck_CurrentDayTransaction].Checked.GetValueOrDefault())
                    {
                        UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Pls Check only Pf PNL Update or Subscribe to LTP", NorenConstants.IconType.Warning);
                        return true;
                    }
                }
            }

            if (tableNameRoleManagerIitemMap_.ContainsKey(Bck_ExclusiveRightA) && tableNameRoleManagerIitemMap_.ContainsKey(Bck_ExclusiveRightB))
            {
                if (tableNameRoleManagerIitemMap_[Bck_ExclusiveRightA].Checked.GetValueOrDefault())
                {
                    if (tableNameRoleManagerIitemMap_[Bck_ExclusiveRightB].Checked.GetValueOrDefault())
                    {
                        UFT_Helper.ShowMessageBox(this.rmwindow_, "NOREN TRADER", "Both rights cannot be Activated Together!", NorenConstants.IconType.Warning);
                        return true;
                    }
                }
            }


            return false;
        }

        /// <summary>
        /// Requests the selected role's details, passing the name twice and OnGetRoleData as the
        /// reply handler. Nothing is sent when no role is selected.
        /// </summary>
        internal void OnViewRoleDetailsNonAsyn()
        {
            if (String.IsNullOrEmpty(this.SelectedRoleName))
            {
                return;
            }
            MilaBex.ReqBroker.SendRequestToGetRoleInfo(this.SelectedRoleName, this.SelectedRoleName, NorenStores.NorenUFT_Handler.OnGetRoleData);
        }

        void On_CmdRefreshRoles(object obj)
        {
            CMDRefreshRoles(obj);
        }

        /// <summary>
        /// A null or empty list is ignored, so after a refresh has cleared RoleNameList an empty
        /// reply leaves it empty. Otherwise RoleNameList and the shared store each get their own
        /// new collection built from the list, so later changes to one do not appear in the other.
        /// </summary>
        internal void LoadRoleView(List<string> list)
        {
            if (list == null)
                return;
            if (list.Count == 0)
                return;
            RoleNameList = new ObservableCollection<string>(list);
            NorenStores.userRolesList = new ObservableCollection<string>(list);
        }

        /// <summary>
        /// Full reset: empties the name list, the typed and viewed names, the title, every check
        /// and the set-aside names, then requests role names with OnGetRoles as the reply handler.
        /// </summary>
        public void CMDRefreshRoles(object obj)
        {
            RoleNameList.Clear();
            textRoleName = String.Empty;
            viewRoleName = String.Empty; 
            winTitle = "Role Viewer";
            CMDUnCheckAll();
            MilaBex.ReqBroker.SendRequestToGetRoleNames(NorenStores.NorenUFT_Handler.OnGetRoles);

            hsOriginalRoleItems_.Clear();
        }

        /// <summary>
        /// Lighter reset used after adding a role. Only the name list and the typed name are
        /// cleared, so viewRoleName, the title, the checks and the set-aside names stay.
        /// </summary>
        void ReloadRoleNames()
        {
            RoleNameList.Clear();
            textRoleName = String.Empty;
            MilaBex.ReqBroker.SendRequestToGetRoleNames(NorenStores.NorenUFT_Handler.OnGetRoles);
        }

        
    }


}
