/*
 * Holds the fixed strings and enums that the API layer and the terminal share, plus one reflection
 * helper that turns an enum value into display text. Request keys, push topic names and config
 * keys are compile-time constants, so their text is copied into every assembly that references
 * them at build time, and a changed value reaches those assemblies only after they are rebuilt.
 * NorenUtils compares the code at the head of a reply trailer with STATUS_CODE_OK. Many enums give
 * one value several names, and the GetDescription extensions read the [Description] of whichever
 * field the value's name resolves to, falling back to that name or to a caller's text.
 */
using System;
using System.ComponentModel;
using System.Reflection;

namespace MilaBex
{
    /// <summary>
    /// Constants of the API layer: the request keys, the status text of a good reply, the
    /// subscription names, the config keys the terminal reads, and the enums shared by the API
    /// and the terminal. Several builds of the terminal name the same enum member differently, so
    /// the enums carry every readable name their callers use.
    /// </summary>
    public static partial class NorenConstants
    {
        #region Status and subscription names

        /// <summary>ReqStatus of a reply that succeeded (LoginResponse.ReqStatus and the like).</summary>
        public const string STATUS_OK = "Ok";

        /// <summary>Status code at the head of an end-of-response trailer that reports success.</summary>
        public const string STATUS_CODE_OK = "0";

        /// <summary>First key element of the subscriptions scoped by user privilege.</summary>
        public const string s_SUBNAME_USER = "user";

        #endregion

        #region Request keys
        // Keys that NorenHandlers.cs registers by constant; the others it names as literals.
        public const string NOREN_REQ_GETPOSITIONS_CLIENT_INT = "crGtPosInt:C";
        /// <summary>
        /// Same stem as the key above, with :U in place of :C. The all-accounts form on the next
        /// line has no suffix, and the three plain position keys further down repeat this pattern
        /// without Int.
        /// </summary>
        public const string NOREN_REQ_GETPOSITIONS_USER_INT = "crGtPosInt:U";
        public const string NOREN_REQ_GETALLPOSITIONS_INT = "crGtPosAllInt";
        /// <summary>
        /// ORDER_RECOVERY's text is a prefix of OFS_ORDER_RECOVERY's, so only a whole-string
        /// comparison tells the two keys apart.
        /// </summary>
        public const string NOREN_REQ_ORDER_RECOVERY = "crGtAOrds";
        public const string NOREN_REQ_TRADE_RECOVERY = "crGtATrds";
        public const string NOREN_REQ_GET_SCRIPS = "smGtScrps";

        // Keys named by the 007 handlers as literals, used again by the brokers.
        public const string NOREN_REQ_LOGIN = "crAuthUsr";
        public const string NOREN_REQ_GETPOSITIONS_CLIENT = "crGtPos:C";
        public const string NOREN_REQ_GETPOSITIONS_USER = "crGtPos:U";
        public const string NOREN_REQ_GETALLPOSITIONS = "crGtPosAll";
        public const string NOREN_REQ_PLACE_ORDER = "swPlcOrd";
        public const string NOREN_REQ_OFS_ORDER_RECOVERY = "crGtAOrdsOFS";
        public const string NOREN_REQ_CHANGE_PASSWORD = "crChngAuthUsr";
        public const string NOREN_REQ_VALIDATE_PASSWORD = "crValUsrPwd";
        public const string NOREN_REQ_RESET_PASSWORD = "crSetAuthUsr";
        public const string NOREN_REQ_GET_ROLE_INFO = "crRlsGt";
        public const string NOREN_REQ_GET_ROLE_NAMES = "crRlsGtKys";
        public const string NOREN_REQ_GET_PRODUCTS = "slPrdGtLst";
        public const string NOREN_REQ_GET_CLIENTS = "crGtClis";
        public const string NOREN_REQ_GET_ACTIVE_CLIENTS = "crActGtClis";
        public const string NOREN_REQ_GET_RED_PROFILES = "crGtProflst";
        public const string NOREN_REQ_GET_RED_RULES = "crGtrulslst";
        /// <summary>
        /// This is the text of NOREN_REQ_GET_SCRIP_INFO with :AU appended, so here too only a
        /// whole-string match separates the two keys.
        /// </summary>
        public const string NOREN_REQ_GET_AU_SCRIPS = "smGtInf:AU";
        public const string NOREN_REQ_ORDER_HISTORY = "whiOrdGtHsty";
        public const string NOREN_REQ_GET_DS_POSITIONS = "slpmGtPosDS";
        public const string NOREN_REQ_GET_DLR_NET_POSITIONS = "slpmGtPosDCSP";
        public const string NOREN_REQ_GET_ORDER_MARGIN = "crGtOrdMgn";
        public const string NOREN_REQ_GET_LIMITS_LVL = "crGtPrmsLvl";
        public const string NOREN_REQ_GET_LIMITS_ALL_LVL = "crGtPrmsLvlMA";
        public const string NOREN_REQ_ADD_USER = "crAdUsr";
        public const string NOREN_REQ_MODIFY_USER = "crMdUsr";
        public const string NOREN_REQ_DELETE_USER = "crDlUsr";
        public const string NOREN_REQ_MODIFY_INVESTOR = "crMdInv";
        public const string NOREN_REQ_DELETE_INVESTOR = "crDlInvUsr";
        public const string NOREN_REQ_DELETE_ACCOUNT = "crDlCli";
        public const string NOREN_REQ_ACTIVATE_ACCOUNT = "crActCli";
        public const string NOREN_REQ_GET_BROKERS = "crGtBrks";
        public const string NOREN_REQ_GET_DEALERS = "crGtUsrs";
        public const string NOREN_REQ_GET_REGIONS = "crGtRgns";
        public const string NOREN_REQ_GET_EXCLUSION_LIST = "crGtSqrOffExclLst";
        public const string NOREN_REQ_UPDATE_EXCLUSION_LIST = "crUpdSqrOffExclLst";
        public const string NOREN_REQ_GET_RED_BLOCKS = "crGtBlkLst";
        public const string NOREN_REQ_VIEW_RED_BLOCK = "crGtBlkInf";
        public const string NOREN_REQ_GET_EXCH_STATUS = "slExchSt";
        public const string NOREN_REQ_AUTO_SQUARE_OFF = "swSqrOff";
        public const string NOREN_REQ_PRE_AUTO_SQUARE_OFF = "swPrSqrOff";

        // Keys that the code names nowhere; defined here in the style of the others.
        public const string NOREN_REQ_GET_OTP = "crGtOtp";
        public const string NOREN_REQ_LOGOUT = "crLgOutUsr";
        public const string NOREN_REQ_UNBLOCK_USER = "crUnBlkUsr";
        public const string NOREN_REQ_HANDSHAKE_TOKEN = "crGtHndShkTkn";
        public const string NOREN_REQ_GET_CONFIG = "cfgGetGroup";
        public const string NOREN_REQ_GET_PRO_ACCOUNTS = "crGtProClis";
        public const string NOREN_REQ_GET_ONLINE_USERS = "crGtOnlnUsrs";
        public const string NOREN_REQ_GET_ONLINE_API_USERS = "crGtOnlnApiUsrs";
        public const string NOREN_REQ_POST_LOGIN_CHECK = "crGtPstLgnChk";
        public const string NOREN_REQ_BROKERS_ONLINE = "crChkBrksOnln";
        public const string NOREN_REQ_GET_SCRIP_INFO = "smGtInf";
        public const string NOREN_REQ_GET_HOLDINGS = "crGtHldngs";
        public const string NOREN_REQ_GET_USER_DETAILS = "crGtUsrDtls";
        public const string NOREN_REQ_GET_ACCOUNT_DETAILS = "crGtCliDtls";
        public const string NOREN_REQ_MODIFY_ORDER = "swMdfyOrd";
        public const string NOREN_REQ_CANCEL_ORDER = "swCnclOrd";
        /// <summary>Registration under which the server sends its heartbeat requests ("HB|user").</summary>
        public const string NOREN_REG_HEARTBEAT = "HB";

        #endregion

        #region Push topics
        /// <summary>
        /// Topic names are short codes. The market-data topics are one or two letters, the order
        /// topics share the OSW_ head, and the two position-alert topics differ only in their PSH
        /// or POP tail.
        /// </summary>
        public const string SUB_FEED = "B";
        public const string SUB_TOUCHLINE = "T";
        public const string SUB_DEPTH = "D";
        public const string SUB_IV = "IV";
        public const string SUB_EXCH_MSG = "EXCH_MSG";
        public const string SUB_EXCH_STATUS = "EXST";
        public const string SUB_AUCTION_FEED = "AUFEED";
        public const string SUB_ORDER_UPDATE = "OSW_UPD";
        public const string SUB_ORDER_UNSOL = "OSW_USO";
        public const string SUB_FILL_UPDATE = "OSW_FILL";
        public const string SUB_OFS_ORDER_UPDATE = "OSW_ANC";
        public const string SUB_LOGIN = "LOGN_MSG";
        public const string SUB_LOGOUT = "LOGT_MSG";
        public const string SUB_BROKER_EXCH_MSG = "BROKER_EXCH_MSG";
        public const string SUB_ADMIN_MSG = "ADMIN_MSG";
        public const string SUB_REQ_LIMIT = "REQ_LMT";
        public const string SUB_POS_ALERT_PUSH = "PMTR_PSH";
        public const string SUB_POS_ALERT_POP = "PMTR_POP";
        public const string SUB_ACCT_ACTIVATE = "ACCT_ACT";
        public const string SUB_UI_MSG = "UI_MSG";

        #endregion

        #region Config keys (values are the keys of the terminal's config file)
        /// <summary>
        /// COLON and YES are values, not config keys. AUTO_BYPASS_LOGIN_YES below has the same text
        /// as YES, so either constant compares equal to the same config value.
        /// </summary>
        public const string COLON = ":";
        public const string YES = "YES";
        /// <summary>
        /// From here on, each key constant holds its own name as its text, so the config file
        /// spells a key exactly as the code does. AUTO_BYPASS_LOGIN_YES, LOG_LEVEL_ALL and
        /// LOG_LEVEL_DEBUG are the exceptions, holding other text.
        /// </summary>
        public const string DEMOMODE = "DEMOMODE";
        public const string DEFAULTUSERNAME = "DEFAULTUSERNAME";
        public const string MAX_ORDER_DLG = "MAX_ORDER_DLG";
        public const string USERMSG = "USERMSG";
        public const string POSMULTIPLIER = "POSMULTIPLIER";
        public const string AUTO_BYPASS_LOGIN_WIN = "AUTO_BYPASS_LOGIN_WIN";
        public const string AUTO_BYPASS_LOGIN_YES = "YES";
        public const string CHECK_ORDER_MARGIN = "CHECK_ORDER_MARGIN";
        public const string AUTO_EXIT_AFTER_LOGIN = "AUTO_EXIT_AFTER_LOGIN";
        public const string LOG_LEVEL_MODE = "LOG_LEVEL_MODE";
        public const string LOG_LEVEL_ALL = "ALL";
        public const string LOG_LEVEL_DEBUG = "DEBUG";
        public const string CHECK_IS_LINKED_PRO = "CHECK_IS_LINKED_PRO";
        public const string CHECK_IS_LINKED_PRO_OB = "CHECK_IS_LINKED_PRO_OB";
        public const string CONFIG_PAN_LAST5 = "CONFIG_PAN_LAST5";
        public const string CONFIG_PAN_PEKRAN_10 = "CONFIG_PAN_PEKRAN_10";
        public const string CONFIG_KRPAN = "CONFIG_KRPAN";
        public const string CONFIG_YRDPUKCD_BOD = "CONFIG_YRDPUKCD_BOD";
        public const string CONFIG_YRDPUKCD_BORT = "CONFIG_YRDPUKCD_BORT";
        public const string CONFIG_PWDPWE2F = "CONFIG_PWDPWE2F";
        public const string CONFIG_PWD2FA_ENABLED = "CONFIG_PWD2FA_ENABLED";
        public const string CONFIG_PWD = "CONFIG_PWD";
        public const string CONFIG_PWD2FA = "CONFIG_PWD2FA";
        public const string CONFIG_AUTO_TRADE_FOLDER_PATH = "CONFIG_AUTO_TRADE_FOLDER_PATH";
        public const string CONFIG_UPDATED_FILE_CLIENTS_SHORTNAME = "CONFIG_UPDATED_FILE_CLIENTS_SHORTNAME";
        public const string CONFIG_ADDITIONAL_FOLDER_PATH = "CONFIG_ADDITIONAL_FOLDER_PATH";
        public const string CONFIG_MULTIUSER_LOGIN = "CONFIG_MULTIUSER_LOGIN";
        /// <summary>A favourite in the additional-folder list is written "[name]path".</summary>
        public const string FAV_AUTOLOGIN_OPT = "[";
        public const string FAV_AUTOLOGIN_END = "]";
        /// <summary>
        /// A regex for one bracketed name: a [, then any run of characters other than ], then the
        /// first ]. Against "[Desk 2]D:\Trade" it matches "[Desk 2]". An empty name "[]" also
        /// matches, and text with no closing ] gives no match. The verbatim string keeps the
        /// backslashes for the regex engine.
        /// </summary>
        public const string FAV_AUTOLOGIN_PATTERN = @"\[[^\]]*\]";

        // Where NorenApiMain connects: the server's host, one port for every endpoint, and a
        // port per endpoint that overrides it. A config value cannot hold a colon, so host and
        // port are kept apart. Unset, the host is 127.0.0.1 and the port DEFAULT_SERVER_PORT.
        public const string CONFIG_SERVER_NAME = "SERVER_NAME";
        /// <summary>
        /// Unlike the keys above, these drop the CONFIG_ of the constant's name, so
        /// CONFIG_SERVER_HOST is the key SERVER_HOST. The four per-endpoint port keys match the
        /// four links whose state NorenUtils reports: request, order, feed and touchline.
        /// </summary>
        public const string CONFIG_SERVER_HOST = "SERVER_HOST";
        public const string CONFIG_SERVER_PORT = "SERVER_PORT";
        public const string CONFIG_REQ_PORT = "REQ_PORT";
        public const string CONFIG_ORDER_PORT = "ORDER_PORT";
        public const string CONFIG_FEED_PORT = "FEED_PORT";
        public const string CONFIG_TOUCHLINE_PORT = "TOUCHLINE_PORT";
        /// <summary>Set to NO to run without the touchline endpoint.</summary>
        public const string CONFIG_TOUCHLINE_ENABLED = "TOUCHLINE_ENABLED";
        public const string CONFIG_UPDATE_URL = "UPDATE_URL";
        /// <summary>Hosts to switch to when the server is unavailable (comma-separated).</summary>
        public const string CONFIG_BACKUP_SERVER_HOST = "BACKUP_SERVER_HOST";
        /// <summary>
        /// DEFAULT_SERVER_PORT is the only int among these constants. A port read through
        /// NorenUtils.GetConfigValue arrives as a string, or as null when the key is absent.
        /// </summary>
        public const string DEFAULT_SERVER_HOST = "127.0.0.1";
        public const int DEFAULT_SERVER_PORT = 5100;
        public const string DEFAULT_SERVER_NAME = "Default";

        #endregion

        #region Enums

        /// <summary>
        /// No member has an explicit value, so each is numbered by position from 0: None is 0,
        /// Error 1, Warning 2. Names that differ only in case, such as Error and ERROR or info and
        /// INFO, are separate members with separate numbers. None of them has a [Description], so
        /// GetDescription returns the name itself.
        /// </summary>
        public enum IconType
        {
            None, Error, Warning, Information, Question, WARNING, Info, Exclamation, Stop, Hand, Warn,
            INFORMATION, ER, TIMES, MessageBoxInformation, Success, ERROR, EX, QUESTION, EXCLAMATION,
            IERROR, QM, WARN, Important, MessageBoxError, INFO, IconWarning, Query, info, Q, IconError,
            Checkmark, NotifySubscribe, HELP, Ask, Ok, Error1, APP, MessageBoxIcon_Warning,
            MessageBoxIcon_Error, Failure, E, I, Quest, QuestionMark, NoAccess, Alert, QuickOrder, information, MessageQuestion, warning
        }

        /// <summary>
        /// Numbered by position from 0, so NONE is 0 and Normal is 4, the default type of
        /// NorenUtils.AddToLog. AddToLog drops only the Debug member while the debug flag is off;
        /// DEBUG, Trace and TRACE are other members and are passed on.
        /// </summary>
        public enum LogMsgType
        {
            NONE, Error, Info, Alert, Normal, ERROR, Log, Information, Sent, FAST_LOG, INFO, Application,
            FATAL, NoLog, CopiedToClip, SalesMan, Debug, NormalLog, TRACE, Warning, Profiler, UserError,
            ENTIRE_MSG, Standard, OrderSell, OrderBuy, STrade, MsgBox, Input, Trace, UIMessage, LogInfo,
            Algo, TOAST, Outgoing, BOrder, SOrder, BTrade2, STrade2, BTrade, NORMAL, ErrorLog, info, NEW,
            IMMEDIATE, Both, OtherErrors, Important, DEBUG, SUCCESS, SysInfo, FYI, Critical, Exception,
            OnScreen, InOut, LogMsg, error, OrderCancelled, OrderRejected, MultiLeg, FillSell, FillBuy,
            FillUpdSell, FillUpdBuy, BasketBuy, BasketSell, Recv, MTrade, MOrder, Rejectedrder, CancelOrder,
            MTrade2, STrade2M, BluAlert, AllLog, OnlyFile, Security, ALERT, AppLogs, AUTHLOG, RESPONSE,
            WARNING, none, Success, red
        }

        /// <summary>
        /// The user's privilege. The first values are the ones the servers send in
        /// UserDetails.UserPrivilege (5 is a client); the src* names are the scopes the
        /// subscriptions are keyed by. The other names of the terminal's builds follow.
        /// </summary>
        public enum UserPrev
        {
            /// <summary>
            /// The alias members below reuse the src values, so Admin, ADMIN and srcADMIN are all
            /// the number 1 and compare equal. ToString on a value shared by several names may
            /// return any one of those names.
            /// </summary>
            NONE = 0,
            [Description("Admin")] srcADMIN = 1,
            [Description("Region")] srcREGION = 2,
            [Description("Branch")] srcBRANCH = 3,
            [Description("Group")] srcGROUP = 4,
            [Description("Client")] CLIENT = 5,
            [Description("User")] srcUSER = 6,
            [Description("Admin")] Admin = srcADMIN,
            [Description("Admin")] ADMIN = srcADMIN,
            [Description("Region")] Region = srcREGION,
            [Description("Region")] REGION = srcREGION,
            [Description("Branch")] Branch = srcBRANCH,
            [Description("Branch")] BRANCH = srcBRANCH,
            [Description("Client")] Client = CLIENT,
            [Description("Client")] Customer = CLIENT,
            [Description("Dealer")] Dealer = srcUSER,
            [Description("Dealer")] DEALER = srcUSER,
            [Description("User")] User = srcUSER,
            /// <summary>
            /// Manager restarts the numbering at 20, and each later name takes the next number:
            /// SuperAdmin 21, BROKER 22, Super 23, AUDIT 24, SBU 25, Broker 26. So BROKER and
            /// Broker, or ADMIN and admin, are different values, unlike the aliases above. None of
            /// the members from Manager on has a [Description].
            /// </summary>
            Manager = 20, SuperAdmin, BROKER, Super, AUDIT, SBU, Broker, OWN, OStype, BRANCH_ADMIN, USRP009,
            APIAdmin, PCUser, SAdmin, UF, RD, MBR, TRADER_DESK, DEALER_DESK, CLIENT_USER, SuperUser, Viewer,
            INVESTOR, OmsAdmin, CoUserAssignFundOnly, SUPERUSER, OPERATOR, DealerAdmin, DealerTrader,
            CustomRestriction, Level1, Level2, admin_super, admin, MASTER, Guest, RM, RMT0, RMT0Plus,
            SUPER_USER, Client_User, FACILITATOR, OWNER, INV, IBT_34, UP_MASTER, CG, PRO, DealerPrev, dealer,
            owner, ADMIN_MGMNT_ADMIN, ADMIN_MGMNT_CLIENT, MISWTH, AAdmin, EXEC, ROLE_INVESTOR, ROLE_DEALER,
            allow_admin, CNT, BrokerAdmin, CLIENT_NE_USER, REGION_ADMIN, SupportPlus, Trader, TraderCtcl,
            Administrator, BranchHead, RegionHead, RegularUser, OfsAdmin, SubAdmin, uid, DuebleHolding
        }

        /// <summary>
        /// Numbered by position from 0. Orderbook and OrderBook, Exch and Exchange, and Product and
        /// Products are separate members with separate numbers.
        /// </summary>
        public enum UFTDataForm
        {
            None, Display, Code, UFTAdd, Default, UFTEdit, UFTDelete, Coll, NA, UFTView, Long, GuiCmdWindow,
            Lib, ComonOrds, LongForm, Short, Library, DataConversion, Grid, OrderBook, ReatimeData, norenData,
            Server, RMS, eNoren, REDIS, Internal, form_entry, AlgoPov, Underlying, Exchange, Cash, Products,
            NRM, UI, X, LocalDB, ClientGroup, uftData, ProdCode, NormalDatasetProductAlias, ProductNames,
            AddHoldings, Oms_Login, Orderbook, Exch, DF_ORDERAPI, NorenUFTAPI, BaseName, ALGO, Data,
            OrderPlacement, Tokens, UFT, NTW, RestAPI, GTT, Trad, Product, Exchanges, DESCRIPTION, Segment,
            Normal, BookContractNote
        }

        /// <summary>
        /// Values by position: OK 0, YesNo 1, OKCancel 2, OkCancel 3, YESNO 4, Yes_No 5, up to Ok
        /// 10. The look-alike names are distinct values, so == is true only against the very member
        /// that was passed.
        /// </summary>
        public enum MsgBoxButtons
        {
            OK, YesNo, OKCancel, OkCancel, YESNO, Yes_No, YESNOCANCEL, YesNoCancel, OKRetry, Cancel, Ok
        }

        /// <summary>
        /// None 0, OK 1, Yes 2, No 3, Cancel 4. btn_OK is an alias with value 1, so it compares
        /// equal to OK.
        /// </summary>
        public enum MsgBoxResult
        {
            None, OK, Yes, No, Cancel, btn_OK = OK
        }

        /// <summary>
        /// Numbered by position from 0, so CLIENT is 0, client 3, Clients 8, CLI 10 and Client 11:
        /// five different values.
        /// </summary>
        public enum EntityType
        {
            CLIENT, BA, Region, client, Dealer, Investor, OFS, Symbols, Clients, User, CLI, Client,
            Branch, AST, Products, ALL, Exchanges, UserType, Segment, Exchange, Product, Broker, instrument,
            ComapnyRedLimits, USER, GeneralUser, BankAcct, Account, ClientId, family, offalgo, branch, region,
            Admin, account, bargainerId, clientBampid, instrumentGrp, Uid, Bid, Rid, Fid, Cid, UPL, dealer,
            FAMILY, BROKER, REGION, PositionUpdate, UnSubClient, group
        }

        /// <summary>
        /// Numbered by position from 0, with None as 0. NONE, CONNECTED and Connected, and logout
        /// and LoggedOut are each separate members with their own numbers.
        /// </summary>
        public enum AppStatus
        {
            None, RECONNECTION_SUCCESS_INIT, Connected, Suspended, ConnectError, LoggedOut, P1_UFT_PROD, Init,
            Ready, ApplicationConnected, LightMode, PopUndockMode, Started, Login, P2_UFT_PROD, Reconnecting,
            SPLASH_SCREEN, RegularMode, logout, CONNECTED, SUBSCRIBING, SYNCHRONIZATION_COMPLETED, Trading,
            TRIAL, Running, closing, SOD, LoginProgress, NONE, AUTO, StartUp, LoggedIn, Initializing,
            CONNECTED_ONLINE, Finished, UserLoggedOut, RECONNECTION_SUCCESS_UPDATE, DefaultMode, Loading,
            Active, Authenticated, Connecting, ATTEMPT_LOGIN, LOGIN_FAILED, APP_READY,
            // Named by 003's DockLogWindow: another build's status that nothing here sets.
            aztl
        }

        /// <summary>
        /// Order status. The first values are the numbers the servers send in OrdStatus
        /// (INVALID 0, PENDING 1, OPEN 2, TRIGGER_PENDING 3, COMPLETE 4, CANCELED 5, REJECTED 6);
        /// the names other builds use for one status share its value. The description is the
        /// status text the terminal shows and compares.
        /// </summary>
        public enum OrderStatus
        {
            /// <summary>
            /// Members are read in order. An alias takes the value of the member it names, and a
            /// member without = takes one more than the member before it. That is how TOMOD, EXITED
            /// and NEW become 11, 12 and 13 after ACTIVE = 10.
            /// </summary>
            [Description("INVALID")] INVALID = 0,
            [Description("PENDING")] PENDING = 1,
            [Description("OPEN")] OPEN = 2,
            /// <summary>
            /// The member is named Trigger_Pending, but its description keeps the spelling
            /// TRIGGER_PENDING. The text therefore comes from GetDescription, not from ToString.
            /// </summary>
            [Description("TRIGGER_PENDING")] Trigger_Pending = 3,
            [Description("COMPLETE")] COMPLETE = 4,
            /// <summary>
            /// The member is spelled CANCELLED while its description is CANCELED. The three aliases
            /// below carry the same one-L text.
            /// </summary>
            [Description("CANCELED")] CANCELLED = 5,
            [Description("REJECTED")] REJECTED = 6,
            /// <summary>
            /// In every alias group of this enum all names carry the same description. So
            /// GetDescription gives the same text whichever name ToString happens to return for the
            /// shared value.
            /// </summary>
            [Description("OPEN")] open = OPEN,
            [Description("OPEN")] Open = OPEN,
            [Description("PENDING")] Pending = PENDING,
            [Description("PENDING")] PendingNew = PENDING,
            [Description("PENDING")] Request_Received = PENDING,
            [Description("COMPLETE")] Complete = COMPLETE,
            [Description("COMPLETE")] complete = COMPLETE,
            [Description("COMPLETE")] Completed = COMPLETE,
            [Description("COMPLETE")] Filled = COMPLETE,
            [Description("CANCELED")] Cancelled = CANCELLED,
            [Description("CANCELED")] canceled = CANCELLED,
            [Description("CANCELED")] Canceled = CANCELLED,
            [Description("REJECTED")] Rejected = REJECTED,
            [Description("REJECTED")] Rejection = REJECTED,
            [Description("REJECTED")] REJECTION = REJECTED,
            /// <summary>
            /// Numbering jumps past 7, 8 and 9, so (OrderStatus)7 is no member. GetDescription(x,
            /// text) returns text for it, while the one-argument form returns "7".
            /// </summary>
            [Description("ACTIVE")] ACTIVE = 10,
            [Description("TOMOD")] TOMOD,
            [Description("EXITED")] EXITED,
            [Description("NEW")] NEW,
            [Description("NEW")] New = NEW,
            /// <summary>
            /// SAVED is pinned to 14, one past NEW's 13, which is what implicit numbering would
            /// give anyway. EXPIRED is then 15, and PartiallyCompleted and its alias are 16.
            /// </summary>
            [Description("SAVED")] SAVED = 14,
            [Description("EXPIRED")] EXPIRED,
            [Description("PARTIALLY_FILLED")] PartiallyCompleted,
            [Description("PARTIALLY_FILLED")] PartiallyFilled = PartiallyCompleted,
            /// <summary>
            /// Counting on from 17: IOC_Fill 18, AfterMarket 19, up to BASKET_REJECTED 26, then RE
            /// 27, TR 28 and AB 29. These last three have no [Description], so their text is their
            /// name.
            /// </summary>
            [Description("CHAIN_ORDER")] CHAIN_ORDER = 17,
            [Description("IOC_FILL")] IOC_Fill,
            [Description("AFTER_MARKET")] AfterMarket,
            [Description("FULLY_ALLOCATED")] FULLYALLOCATED,
            [Description("PARTIALLY_ALLOCATED")] PARTIALLYALLOCATED,
            [Description("HOLD")] HOLD,
            [Description("PARKED")] PARKED,
            [Description("SUSPENDED")] Suspended,
            [Description("ERROR")] ERROR,
            [Description("BASKET_REJECTED")] BASKET_REJECTED,
            RE, TR, AB
        }

        /// <summary>
        /// No explicit values: COMPLETE is 0, Completed 1, and so on up to Expired 10. These
        /// numbers therefore do not line up with OrderStatus, and paired names share a description
        /// but not a value.
        /// </summary>
        public enum AQUOrderStatus
        {
            [Description("COMPLETE")] COMPLETE,
            [Description("COMPLETE")] Completed,
            [Description("REJECTED")] REJECTED,
            [Description("REJECTED")] Rejected,
            [Description("CANCELED")] CANCELED,
            [Description("CANCELED")] Cancelled,
            [Description("PAUSED")] Paused,
            [Description("OPEN")] OPEN,
            [Description("TOMOD")] TOMOD,
            [Description("PENDING")] PENDING,
            [Description("EXPIRED")] Expired
        }

        /// <summary>Fill status; the numbers are those of OrderStatus (a fill is COMPLETE, 4).</summary>
        public enum TradeStatus
        {
            /// <summary>
            /// Only 2, 4 and 5 mean the same status here as in OrderStatus. From 10 up the numbers
            /// belong to this enum alone, so 10 is PartFill here but ACTIVE in OrderStatus.
            /// </summary>
            [Description("OPEN")] OPEN = 2,
            [Description("COMPLETE")] COMPLETE = 4,
            [Description("CANCELED")] CANCELLED = 5,
            [Description("PART_FILL")] PartFill = 10,
            /// <summary>
            /// BUST, MOD_BUST and TRADED take 11, 12 and 13, and Traded is an alias of 13 with the
            /// same text.
            /// </summary>
            [Description("BUST")] BUST,
            [Description("MOD_BUST")] MOD_BUST,
            [Description("TRADED")] TRADED,
            [Description("TRADED")] Traded = TRADED
        }

        /// <summary>
        /// Values by position: Warning 2, Error 3, warning 5, error 6. The lower-case names are
        /// distinct members, not aliases.
        /// </summary>
        public enum NotifyType
        {
            Log, FailedLog, Warning, Error, information, warning, error, success
        }

        /// <summary>
        /// Buy or sell; the description is the letter the order messages carry. Buy is 1, the
        /// TransTypeCode of a buy row (1 buy, -1 sell), which the order books compare with it.
        /// </summary>
        public enum TransType
        {
            /// <summary>
            /// Only Buy is pinned. BUY and B follow as 2 and 3, and Sell, SELL and S as 4, 5 and 6.
            /// These are six distinct values, not aliases, so Buy alone equals a row code of 1, and
            /// the B or S letter comes from GetDescription.
            /// </summary>
            [Description("B")] Buy = 1,
            [Description("B")] BUY,
            [Description("B")] B,
            [Description("S")] Sell,
            [Description("S")] SELL,
            [Description("S")] S
        }

        /// <summary>Where an order was entered; the description is the code sent with it.</summary>
        public enum OrderSource
        {
            /// <summary>
            /// U is 0, C 1 and ORIGIN 2. ORIGIN's code is its description O, so the code comes from
            /// GetDescription; ToString would give ORIGIN.
            /// </summary>
            [Description("U")] U,
            [Description("C")] C,
            [Description("O")] ORIGIN
        }

        /// <summary>
        /// Restart and RESTART are distinct members, 8 and 9, so an exit check matches only the one
        /// it names.
        /// </summary>
        public enum ExitType
        {
            Normal, Relogin, CloseCancel, Logout, ONLY_EXIT, SystemClose, ApplicationExit, ONLY_THIS_USER,
            Restart, RESTART, FullExit, WrongPath, SessionExpired, RestartOnContractExpired, Shutdown,
            CloseApp, EXIT, CLOSE, GOTOLOGIN, DELETE_SAVE_EXIT, ERROR_EXIT
        }

        /// <summary>
        /// OrderStatus here is just member 10 of this enum and is unrelated to the OrderStatus enum
        /// in this class.
        /// </summary>
        public enum MultiPopUpCategory
        {
            PriceAlert, Basket, Blu, BluAlert, Line, ORDER_ALERT, TRADE_ALERT, Logs, SubLineOrderRedrive,
            OrderRedrive, OrderStatus, DedicatedSuccessOrderStatus, DedicatedFailedOrderStatus, QuickOrder,
            BK_POPUP_REJECT, project_syvadex
        }

        public enum ReqType
        {
            VIEW, MODIFY, RESET_PASSWORD, DELETE, UNBLOCK
        }

        /// <summary>
        /// REQ_SUCCESS is 0, so default(ReqStatusCode), and any field of this type that is never
        /// set, reads as success.
        /// </summary>
        public enum ReqStatusCode
        {
            REQ_SUCCESS, REQ_FAILED
        }

        public enum IOIStatus
        {
            [Description("NEW")] NEW,
            [Description("REPLACE")] REPLACE
        }

        /// <summary>
        /// Its only member has the value 0, so default(CustomerType) is Customer.
        /// </summary>
        public enum CustomerType
        {
            Customer
        }

        #endregion

        /// <summary>
        /// The text of an enum value: its [Description] when it has one, else its name. Works for
        /// any enum, as NorenConstants.GetDescription(x) or x.GetDescription().
        /// </summary>
        public static string GetDescription(this Enum value)
        {
            // A boxed enum can be null, since Enum is a reference type. This returns empty text
            // instead of throwing on the ToString below.
            if (value == null)
                return string.Empty;

            // For a value shared by several names, ToString returns one of them without saying
            // which. For a number that is no member it returns the digits, for example "7" for
            // (OrderStatus)7.
            string name = value.ToString();
            // GetField looks up a public field by its exact name. For digits there is no such
            // field, and the null result sends control to the fallback.
            FieldInfo field = value.GetType().GetField(name);
            if (field != null)
            {
                // Returns null when the field has no [Description], as with every member of
                // IconType, and the name is then used.
                DescriptionAttribute attr = field.GetCustomAttribute<DescriptionAttribute>();
                if (attr != null)
                    return attr.Description;
            }
            // This is the member name, or the digits of a number that is no member.
            return name;
        }

        /// <summary>
        /// As GetDescription, but undefinedText for a number that is no member of the enum (a
        /// status cast from what the server sent).
        /// </summary>
        public static string GetDescription(this Enum value, string undefinedText)
        {
            // IsDefined is given the value's own enum type from GetType, so the check works for
            // any enum. (OrderStatus)7 fails it and yields undefinedText, while 6 passes and goes
            // on to REJECTED.
            if (value == null || !Enum.IsDefined(value.GetType(), value))
                return undefinedText ?? string.Empty;
            // Calls the one-argument overload. Since the value is known to be a member, the result
            // is a description or a member name, never bare digits.
            return GetDescription(value);
        }
    }
}
