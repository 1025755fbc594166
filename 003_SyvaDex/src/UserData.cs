/*
 * Holds the logged-in user's session profile and answers the order screens' questions about what
 * that user may trade. LoadUserDetails fills it from the login reply (segments, products, order
 * types, privilege) and restores saved preferences from NorenStores.settingsStore.
 * BuildExchProducts and LoadExchInstruments then build per-segment tables from those lists, and
 * the Read*, GetRole* and ConfigValues handlers fill settings one configuration item at a time.
 * Query methods such as GetProductTypes and GetOrderTypes filter the lists by order mode and
 * segment, then move the user's saved default to the front through ApplyExchPreference. Most
 * server callbacks run their work on the UI thread through Dispatcher.Invoke before touching
 * state.
 */
using System;
using System.Collections.Frozen;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Windows;
using DevExpress.Utils.Extensions;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        private string _SelectedGroup;
        /// <summary>
        /// Per exchange, the field names of the first scanner-group reply received for it; later
        /// replies for the same exchange are ignored.
        /// </summary>
        public Dictionary<string, List<string>> UserPrevilagesList;
        private string _UserExchList;
        private string _UserOrdTypeList;
        private string _UserTypeList;
        private bool _PropOrdFlag;
        private bool _AcctOverview;
        private long _MaxContractSub;
        public bool IsPropTrader;
        private UserPrev _Privilege;
        /// <summary>
        /// One entry per distinct segment from the login reply, the first detail seen for a segment
        /// wins; replaced whenever LoadUserDetails receives details.
        /// </summary>
        public List<UserExchDetails> UserExchDetails;
        /// <summary>
        /// Every segment granted at login, including the currency ones that LoadUserDetails moves
        /// out of UserExchSegs; IsExchSegEnabled checks this set.
        /// </summary>
        public HashSet<string> UserExchs;
        /// <summary>
        /// Segments from CurrencyExch that the user holds, kept apart from UserExchSegs so the
        /// segment mappings and product tables leave them out.
        /// </summary>
        public HashSet<string> InteropExchs;
        /// <summary>
        /// The three currency segments, fixed by the constructor.
        /// </summary>
        private HashSet<string> CurrencyExch;
        /// <summary>
        /// Distinct granted segments minus the currency ones; it drives BuildExchSegMapping,
        /// BuildExchProducts, LoadExchInstruments and the default preference entries.
        /// </summary>
        public List<string> UserExchSegs;
        /// <summary>
        /// Exchange group names in the order AddExchSegMappingDetails first met them; each has a
        /// matching key in ExchEXchs.
        /// </summary>
        public List<string> AllExchs;
        /// <summary>
        /// Product codes from the login reply, converted in place by BuildExchProducts, which also
        /// drops entries that convert to empty.
        /// </summary>
        public List<string> EnabledProdTypes;
        /// <summary>
        /// Converted products that ExchProd_Data reports as special, without duplicates.
        /// </summary>
        public List<string> SpecialProdTypes;
        /// <summary>
        /// Login products as received, left unconverted.
        /// </summary>
        public List<string> UserProducts;
        public List<string> AccessTypes;
        private List<string> _EnabledOrdTypes;
        /// <summary>
        /// Segment to instrument list, holding only segments whose ScripsStore list is non-empty.
        /// </summary>
        public Dictionary<string, List<string>> ExchInstruments;
        /// <summary>
        /// Segment key to the exchange list read by GetRoleUserAuth; a later item for the same
        /// group replaces the earlier list.
        /// </summary>
        public Dictionary<string, List<string>> ExchGroupAccess;
        /// <summary>
        /// Role items allowed for this user, frozen for fast lookups; empty until GetRolePrev
        /// receives role items.
        /// </summary>
        public FrozenSet<string> EnabledSegSet;
        /// <summary>
        /// Five fixed entries added by the constructor and handed out through
        /// get_GroupSelNotRequired.
        /// </summary>
        private List<string> _GroupSelNotRequired;
        /// <summary>
        /// Two fixed price types returned for most segments by GetPriceTypeList and PriceType.
        /// </summary>
        private List<string> _PriceTypes;
        /// <summary>
        /// Four fixed price types used for one segment in place of _PriceTypes; PriceType picks two
        /// of them depending on its flag.
        /// </summary>
        private List<string> _ExchPriceTypes;
        private string _LoggedInBroker;
        /// <summary>
        /// Set once role items arrive; after that a null role reply is ignored instead of ending
        /// the session.
        /// </summary>
        private bool _IsRoleConfigFetched;
        private ObservableCollection<string> _UserList;
        private ObservableCollection<string> _LoginUserList;
        private List<string> _UFTClientName;
        public ObservableCollection<string> UserSearchlist;
        /// <summary>
        /// Segment to the converted products valid for it; filled by BuildExchProducts and read for
        /// both Regular and Amo modes.
        /// </summary>
        private Dictionary<string, List<string>> _ExchProducts;
        /// <summary>
        /// Key/value settings restored at login and written back as a whole by SaveUserSetting.
        /// </summary>
        private Dictionary<string, string> _UserSettings;
        /// <summary>
        /// Segment to its special products, a subset of the _ExchProducts entry for the same
        /// segment.
        /// </summary>
        private Dictionary<string, List<string>> _ExchSpecialProds;
        public Dictionary<string, string> ConfigStringValues;
        public Dictionary<string, double> ConfigDoubleValues;
        public Dictionary<string, string> ConfigReportSearchValues;
        /// <summary>
        /// Exchange group to its mapped segments in mapping order; GetGroupExchSegs returns these
        /// lists without copying them.
        /// </summary>
        public Dictionary<string, List<string>> ExchEXchs;
        /// <summary>
        /// Segment to its ExchangeSegMapping; the first mapping stored for a segment is kept.
        /// </summary>
        private Dictionary<string, ExchangeSegMapping> ExchSegMappingDetails;
        /// <summary>
        /// Exchange group to the segment the user saved as default; GetDefaultExchSeg and
        /// GetPreferredExchSeg consult it before their built-in order.
        /// </summary>
        public Dictionary<string, string> DefaultExchSegs;
        /// <summary>
        /// Saved per-segment defaults for product, order type and duration. A key is a segment
        /// alone, or a segment joined to an account through a separator text; LoadUserDetails
        /// ensures an entry for each granted segment.
        /// </summary>
        internal Dictionary<string, ExchPrefValues> ExchPreference;
        internal Dictionary<string, ExchPresetValues> ExchPresets;
        /// <summary>
        /// Per-segment defaults used only for order types in Basket and Quick modes, keyed by
        /// segment alone.
        /// </summary>
        internal Dictionary<string, ExchPrefValues> AlgoExchPreference;
        /// <summary>
        /// Restored in ShowPriceList, which drops entries whose value is not a known client id.
        /// </summary>
        internal Dictionary<string, string> UserPreference;
        internal Dictionary<string, string> ViewPreference;
        internal HashSet<string> SavedSelections;
        private List<string> _CurrentGroupMembers;
        /// <summary>
        /// Static, so it is shared by every UserData; each constructor call replaces it with an
        /// empty dictionary.
        /// </summary>
        public static Dictionary<string, List<string>> AccountGroupMembers;
        private ObservableCollection<string> _ReportUserList;
        private ObservableCollection<string> _ClientGroupNames;
        /// <summary>
        /// Group name to the entries LoadClientGroups kept for it; names are made unique against
        /// _ClientGroupNames before they are added.
        /// </summary>
        public Dictionary<string, List<string>> ClientGroups;
        private ObservableCollection<string> _AccPrvPowerOfAtrn;
        private List<string> _UserGroupList;
        /// <summary>
        /// Single limit from ConfigValues when the data holds no '|'; negatives are stored as 0.
        /// </summary>
        public long LimitRaisingValue;
        /// <summary>
        /// Product key to limit, from data of the form key|value,key|value; cleared each time that
        /// configuration item arrives.
        /// </summary>
        public Dictionary<string, long> LimitRaising;
        public bool IsLimitRaisingEnable;
        /// <summary>
        /// Key to value pairs read from data of the form key:value|key:value.
        /// </summary>
        public Dictionary<string, string> InvRedirectionClients;
        /// <summary>
        /// Group name to symbols, from data of the form name:a^b|name2:c.
        /// </summary>
        public Dictionary<string, List<string>> ScripsPrefGroups;
        /// <summary>
        /// Schedule key to the times read from configuration, each placed on the date the item was
        /// read.
        /// </summary>
        public Dictionary<string, List<DateTime>> ScheduledTimes;
        private string _PortalUrl;
        private long _BackOfficeExp;
        public bool IsBranch;
        /// <summary>
        /// Most rows a basket may hold; 0 (the default) means no limit.
        /// </summary>
        public int MaxRecordsInAnyGrid;
        /// <summary>
        /// Pause in milliseconds between the orders of a basket; 0 (the default) places them
        /// without pause.
        /// </summary>
        public int BasketPlaceDelay;
        /// <summary>
        /// Pause in milliseconds used instead of BasketPlaceDelay when a basket holds trigger
        /// orders; 0 (the default) means none.
        /// </summary>
        public int MinTimeForTriggerOrders;
        private int _RoleOrdThreshValue;
        private int _RoleOrdThreshSecs;
        private string _HelpUrl;
        private string _ResearchUrl;
        private string _MarginRefreshConfig;
        private bool _IsMarginRefreshTimerEnable;
        private string _SupportUrl;
        private string _BackOfficeUrl;
        private string _PaymentGatewayUrl;
        private bool _IsBasketMarginVisible;
        public List<string> UserStatus;
        /// <summary>
        /// Values split on '|' from one configuration item; replaced whole when that item arrives
        /// with data.
        /// </summary>
        public List<string> POD_Timer_Values;
        private string _UserRoleConfig;
        private bool _PODTimerEnabled;
        public List<string> RestrictedItems;
        /// <summary>
        /// Key to allowed values, from data of the form key:a,b|key2:c.
        /// </summary>
        private Dictionary<string, List<string>> _ValidSymsPre;
        /// <summary>
        /// Key to product codes passed through ExchProd_Data.ConvertProduct.
        /// </summary>
        private Dictionary<string, List<string>> _ExchProdMarginParamater;
        public long AlgoLimitValue;
        /// <summary>
        /// Per-exchange AMO windows built by ParseAmoTimings; empty until that configuration item
        /// arrives, and empty again if its JSON cannot be read.
        /// </summary>
        public IReadOnlyList<ExchAmoTick> AmoTimings;
        public long UserProdDeltaQtyLimit;
        /// <summary>
        /// Static flag set by OnUserDataStoreResponse when the matching name and data arrive;
        /// nothing in this class clears it.
        /// </summary>
        internal static bool IsUserStoreFlagSet;
        private string _LoggedInUser = string.Empty;
        private string _LoggedInUserName = string.Empty;
        private string _Region = string.Empty;
        private string _UserRoleName = string.Empty;
        public string UserSessionID = string.Empty;
        /// <summary>
        /// Stays -1 until a configuration item supplies the account id.
        /// </summary>
        public long AccountId = (-1);
        /// <summary>
        /// Defaults kept until a configuration item supplies both values, split on '|'.
        /// </summary>
        public int OrdThreshValue = 3;
        public int OrdThreshSecs = 60;
        public string RestrictedColor = string.Empty;
        /// <summary>
        /// Cleared only when the login reply carries a positive display precision.
        /// </summary>
        public bool UseDefaultPrecision = true;
        /// <summary>
        /// Decimal places for display; a value from the login reply is kept within 1 to 6, so 8
        /// becomes 6.
        /// </summary>
        private int _DisplayPrecision = 2;
        /// <summary>
        /// GetRoleHierarchyForSearch raises configured values of 0 or less to 1, so this stays at
        /// least 1 once set from configuration.
        /// </summary>
        private long _SearchControlBackOfficeExp = 1;
        /// <summary>
        /// ConfigValues raises a configured value of 0 or less to 1.
        /// </summary>
        private int _PodTimeout = 10;
        public string UserAuthKey = string.Empty;
        /// <summary>
        /// Replaced by configuration unless the value is negative, which resets it to 2.
        /// </summary>
        private double _DeltaByExposure = 2;
        /// <summary>
        /// Kept within 0 to 100 by ConfigValues; a negative input resets it to 80.
        /// </summary>
        private double _VaRMargin = 80;
        /// <summary>
        /// Replaced only by a configured value of at least 100000000; smaller values leave
        /// 250000000.
        /// </summary>
        public long ConvertLots = 250000000;

        /// <summary>
        /// Creates most collections empty so later code can add without null checks, then seeds the
        /// fixed lists. UserExchDetails stays null until LoadUserDetails sees details, and the
        /// static AccountGroupMembers is reset for every instance.
        /// </summary>
        public UserData()
        {
            UserExchSegs = new List<string>();
            InteropExchs = new HashSet<string>();
            UserExchs = new HashSet<string>();
            EnabledProdTypes = new List<string>();
            SpecialProdTypes = new List<string>();
            UserProducts = new List<string>();
            EnabledOrdTypes = new List<string>();
            AccessTypes = new List<string>();
            set_GroupSelNotRequired(new List<string>());
            set_PriceTypes(new List<string>());
            set_ExchPriceTypes(new List<string>());
            AllExchs = new List<string>();
            EnabledSegSet = FrozenSet<string>.Empty;
            set_UserGroupList(new List<string>());
            UserPrevilagesList = new Dictionary<string, List<string>>();
            _ExchProducts = new Dictionary<string, List<string>>();
            _UserSettings = new Dictionary<string, string>();
            _ExchSpecialProds = new Dictionary<string, List<string>>();
            ConfigStringValues = new Dictionary<string, string>();
            ConfigReportSearchValues = new Dictionary<string, string>();
            ConfigDoubleValues = new Dictionary<string, double>();
            ExchEXchs = new Dictionary<string, List<string>>();
            ExchInstruments = new Dictionary<string, List<string>>();
            ExchGroupAccess = new Dictionary<string, List<string>>();
            ClientGroups = new Dictionary<string, List<string>>();
            set_ClientGroupNames(new ObservableCollection<string>());
            set_UserList(new ObservableCollection<string>());
            set_LoginUserList(new ObservableCollection<string>());
            DefaultExchSegs = new Dictionary<string, string>();
            ExchPreference = new Dictionary<string, ExchPrefValues>();
            AlgoExchPreference = new Dictionary<string, ExchPrefValues>();
            UserPreference = new Dictionary<string, string>();
            ViewPreference = new Dictionary<string, string>();
            ExchSegMappingDetails = new Dictionary<string, ExchangeSegMapping>();
            set_CurrentGroupMembers(new List<string>());
            SavedSelections = new HashSet<string>();
            AccountGroupMembers = new Dictionary<string, List<string>>();
            set_UFTClientNameList(new List<string>());
            UserSearchlist = new ObservableCollection<string>();
            set_AccPrvPowerOfAtrn(new ObservableCollection<string>());
            UserStatus = new List<string>();
            POD_Timer_Values = new List<string>();
            set_ReportUserList(new ObservableCollection<string>());
            LimitRaising = new Dictionary<string, long>();
            ExchPresets = new Dictionary<string, ExchPresetValues>();
            InvRedirectionClients = new Dictionary<string, string>();
            // LoadUserDetails moves any of these the user holds from UserExchSegs into
            // InteropExchs.
            CurrencyExch = new HashSet<string>
            {
                StringPool.Text(-184356077), StringPool.Text(-184044944), StringPool.Text(-184356049)
            };
            RestrictedItems = new List<string>();
            ScripsPrefGroups = new Dictionary<string, List<string>>();
            ScheduledTimes = new Dictionary<string, List<DateTime>>();
            set_ValidSymsPre(new Dictionary<string, List<string>>());
            set_ExchProdMarginParamater(new Dictionary<string, List<string>>());
            AmoTimings = Array.Empty<ExchAmoTick>();

            // Fixed entries that callers of get_GroupSelNotRequired compare against.
            get_GroupSelNotRequired().Add(StringPool.Text(-184289132));
            get_GroupSelNotRequired().Add(StringPool.Text(-184309663));
            get_GroupSelNotRequired().Add(StringPool.Text(-184045043));
            get_GroupSelNotRequired().Add(StringPool.Text(-184413150));
            get_GroupSelNotRequired().Add(StringPool.Text(-184289992));

            get_PriceTypes().Add(StringPool.Text(-184318925));
            get_PriceTypes().Add(StringPool.Text(-184309906));

            get_ExchPriceTypes().Add(StringPool.Text(-184307490));
            get_ExchPriceTypes().Add(StringPool.Text(-184292526));
            get_ExchPriceTypes().Add(StringPool.Text(-184292497));
            get_ExchPriceTypes().Add(StringPool.Text(-184307475));
        }

        public string SelectedGroup { get => _SelectedGroup; set => _SelectedGroup = value; }
        public string LoggedInUser { get => _LoggedInUser; set => _LoggedInUser = value; }
        /// <summary>
        /// The get_/set_ pairs and properties below are plain accessors over the backing fields,
        /// with no checks and no change notification.
        /// </summary>
        public string get_LoggedInUserName() => _LoggedInUserName;
        public void set_LoggedInUserName(string value) => _LoggedInUserName = value;
        public string Region { get => _Region; set => _Region = value; }
        public string UserRoleName { get => _UserRoleName; set => _UserRoleName = value; }
        public string get_UserExchList() => _UserExchList;
        public void set_UserExchList(string value) => _UserExchList = value;
        public string get_UserOrdTypeList() => _UserOrdTypeList;
        public void set_UserOrdTypeList(string value) => _UserOrdTypeList = value;
        public string get_UserTypeList() => _UserTypeList;
        public void set_UserTypeList(string value) => _UserTypeList = value;
        public bool get_PropOrdFlag() => _PropOrdFlag;
        public void set_PropOrdFlag(bool value) => _PropOrdFlag = value;
        public bool get_AcctOverview() => _AcctOverview;
        public void set_AcctOverview(bool value) => _AcctOverview = value;
        public long get_MaxContractSub() => _MaxContractSub;
        public void set_MaxContractSub(long value) => _MaxContractSub = value;
        public UserPrev UserPrivilege { get => _Privilege; set => _Privilege = value; }
        public List<string> EnabledOrdTypes { get => _EnabledOrdTypes; set => _EnabledOrdTypes = value; }
        public List<string> get_GroupSelNotRequired() => _GroupSelNotRequired;
        public void set_GroupSelNotRequired(List<string> value) => _GroupSelNotRequired = value;
        /// <summary>
        /// Private, so only GetPriceTypeList and PriceType hand these lists out; they return the
        /// stored list itself, and a caller that edits it changes it for later calls.
        /// </summary>
        private List<string> get_PriceTypes() => _PriceTypes;
        private void set_PriceTypes(List<string> value) => _PriceTypes = value;
        private List<string> get_ExchPriceTypes() => _ExchPriceTypes;
        private void set_ExchPriceTypes(List<string> value) => _ExchPriceTypes = value;
        public string get_LoggedInBroker() => _LoggedInBroker;
        public void set_LoggedInBroker(string value) => _LoggedInBroker = value;
        public ObservableCollection<string> get_UserList() => _UserList;
        public void set_UserList(ObservableCollection<string> value) => _UserList = value;
        public ObservableCollection<string> get_LoginUserList() => _LoginUserList;
        public void set_LoginUserList(ObservableCollection<string> value) => _LoginUserList = value;
        public List<string> get_UFTClientNameList() => _UFTClientName;
        public void set_UFTClientNameList(List<string> value) => _UFTClientName = value;
        public List<string> get_CurrentGroupMembers() => _CurrentGroupMembers;
        public void set_CurrentGroupMembers(List<string> value) => _CurrentGroupMembers = value;
        public ObservableCollection<string> get_ReportUserList() => _ReportUserList;
        public void set_ReportUserList(ObservableCollection<string> value) => _ReportUserList = value;
        public ObservableCollection<string> get_ClientGroupNames() => _ClientGroupNames;
        public void set_ClientGroupNames(ObservableCollection<string> value) => _ClientGroupNames = value;
        public ObservableCollection<string> get_AccPrvPowerOfAtrn() => _AccPrvPowerOfAtrn;
        public void set_AccPrvPowerOfAtrn(ObservableCollection<string> value) => _AccPrvPowerOfAtrn = value;
        public List<string> get_UserGroupList() => _UserGroupList;
        public void set_UserGroupList(List<string> value) => _UserGroupList = value;
        public string get_PortalUrl() => _PortalUrl;
        public void set_PortalUrl(string value) => _PortalUrl = value;
        public long get_BackOfficeExp() => _BackOfficeExp;
        public void set_BackOfficeExp(long value) => _BackOfficeExp = value;
        public int get_DisplayPrecision() => _DisplayPrecision;
        public void set_DisplayPrecision(int value) => _DisplayPrecision = value;
        public int get_RoleOrdThreshValue() => _RoleOrdThreshValue;
        public void set_RoleOrdThreshValue(int value) => _RoleOrdThreshValue = value;
        public int get_RoleOrdThreshSecs() => _RoleOrdThreshSecs;
        public void set_RoleOrdThreshSecs(int value) => _RoleOrdThreshSecs = value;
        public long get_SearchControlBackOfficeExp() => _SearchControlBackOfficeExp;
        public void set_SearchControlBackOfficeExp(long value) => _SearchControlBackOfficeExp = value;
        public int get_PodTimeout() => _PodTimeout;
        public void set_PodTimeout(int value) => _PodTimeout = value;
        public string get_HelpUrl() => _HelpUrl;
        public void set_HelpUrl(string value) => _HelpUrl = value;
        public string get_ResearchUrl() => _ResearchUrl;
        public void set_ResearchUrl(string value) => _ResearchUrl = value;
        public string get_MarginRefreshConfig() => _MarginRefreshConfig;
        public void set_MarginRefreshConfig(string value) => _MarginRefreshConfig = value;
        public bool get_IsMarginRefreshTimerEnable() => _IsMarginRefreshTimerEnable;
        public void set_IsMarginRefreshTimerEnable(bool value) => _IsMarginRefreshTimerEnable = value;
        public string get_SupportUrl() => _SupportUrl;
        public void set_SupportUrl(string value) => _SupportUrl = value;
        public string get_BackOfficeUrl() => _BackOfficeUrl;
        public void set_BackOfficeUrl(string value) => _BackOfficeUrl = value;
        public string get_PaymentGatewayUrl() => _PaymentGatewayUrl;
        public void set_PaymentGatewayUrl(string value) => _PaymentGatewayUrl = value;
        public bool IsBasketMarginVisible { get => _IsBasketMarginVisible; set => _IsBasketMarginVisible = value; }
        public double get_DeltaByExposure() => _DeltaByExposure;
        public void set_DeltaByExposure(double value) => _DeltaByExposure = value;
        public double get_VaRMargin() => _VaRMargin;
        public void set_VaRMargin(double value) => _VaRMargin = value;
        public string get_UserRoleConfig() => _UserRoleConfig;
        public void set_UserRoleConfig(string value) => _UserRoleConfig = value;
        public bool get_PODTimerEnabled() => _PODTimerEnabled;
        public void set_PODTimerEnabled(bool value) => _PODTimerEnabled = value;
        public Dictionary<string, List<string>> get_ValidSymsPre() => _ValidSymsPre;
        public void set_ValidSymsPre(Dictionary<string, List<string>> value) => _ValidSymsPre = value;
        public Dictionary<string, List<string>> get_ExchProdMarginParamater() => _ExchProdMarginParamater;
        public void set_ExchProdMarginParamater(Dictionary<string, List<string>> value) => _ExchProdMarginParamater = value;

        /// <summary>
        /// Records the field names of a scanner-group reply under its exchange, once; a reply for
        /// an exchange already stored changes nothing. fields must not be null when the exchange is
        /// new.
        /// </summary>
        public void GetUserPrevilagesList(string exch, KeyFields fields)
        {
            List<string> slist = new List<string>();

            if (!UserPrevilagesList.ContainsKey(exch))
            {
                foreach (string fname in fields.Keys)
                {
                    slist.Add(fname);
                }

                UserPrevilagesList.Add(exch, slist);
            }
        }

        /// <summary>
        /// Requests scanner groups for three segments; each reply comes back to the overload below,
        /// which reads the exchange name from out1.
        /// </summary>
        public void GetScannerGroupList()
        {
            ReqBroker.SendGetScannerGroupRequest(StringPool.Text(-184318558), new OnResponse(GetScannerGroupList));
            ReqBroker.SendGetScannerGroupRequest(StringPool.Text(-184318532), new OnResponse(GetScannerGroupList));
            ReqBroker.SendGetScannerGroupRequest(StringPool.Text(-184297742), new OnResponse(GetScannerGroupList));
        }

        /// <summary>
        /// Reply handler: out1 carries the exchange name in ASCII. On the UI dispatcher, a success
        /// stores the field names, while an error is logged at debug level only when out2 starts
        /// with the byte '1'.
        /// </summary>
        public void GetScannerGroupList(IExtensible info, bool isError, byte[] out1, byte[] out2)
        {
            var fields = info as KeyFields;
            var exch = Encoding.ASCII.GetString(out1);
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (!isError)
                {
                    GetUserPrevilagesList(exch, fields);
                    return;
                }

                if (out2.Length > 0 && out2[0] == '1')
                    UFT_Helper.ShowLogMessage(string.Concat(exch, StringPool.Text(-184046196)), string.Empty, LogMsgType.Debug);
            });
        }

        /// <summary>
        /// Maps a segment to its exchange group: the first mapping per segment is kept, the group
        /// is added to AllExchs and ExchEXchs the first time it appears, and the segment is
        /// appended to the group's list on every call.
        /// </summary>
        public void AddExchSegMappingDetails(string exchSeg, string exchGroup)
        {
            ExchangeSegMapping exchSegMapping = new ExchangeSegMapping(exchGroup, exchSeg);
            if (!ExchSegMappingDetails.ContainsKey(exchSeg))
                ExchSegMappingDetails.Add(exchSeg, exchSegMapping);
            if (!AllExchs.Contains(exchGroup))
            {
                AllExchs.Add(exchGroup);
                ExchEXchs.Add(exchGroup, new List<string>());
            }

            ExchEXchs[exchGroup].Add(exchSeg);
        }

        /// <summary>
        /// Null when the segment was never mapped.
        /// </summary>
        public ExchangeSegMapping GetExchSegMapping(string segment)
        {
            ExchangeSegMapping ExchSegMapping = null;
            ExchSegMappingDetails.TryGetValue(segment, out ExchSegMapping);
            return ExchSegMapping;
        }

        /// <summary>
        /// Empty for an unmapped segment, otherwise the Segment value stored in its mapping.
        /// </summary>
        public string GetExchangeName(string segment)
        {
            ExchangeSegMapping ExchSegMapping = null;
            ExchSegMappingDetails.TryGetValue(segment, out ExchSegMapping);
            if (ExchSegMapping == null)
                return string.Empty;
            return ExchSegMapping.Segment;
        }

        /// <summary>
        /// Saved default for the group first, otherwise the first segment mapped into it, otherwise
        /// empty. Example: no saved default and group segments [X, Y] gives X.
        /// </summary>
        public string GetDefaultExchSeg(string exchGroup)
        {
            if (string.IsNullOrEmpty(exchGroup))
                return string.Empty;
            if (DefaultExchSegs.ContainsKey(exchGroup))
                return DefaultExchSegs[exchGroup];
            List<string> segments = GetGroupExchSegs(exchGroup);
            if (segments != null && segments.Count > 0)
                return segments[0];
            return string.Empty;
        }

        /// <summary>
        /// Loads the login reply and returns false when login must not go on: null details, no
        /// access group (the user also sees a message box), or a failed account-overview check.
        /// Products and order types are appended rather than replaced, so a second call on the same
        /// instance would repeat them.
        /// </summary>
        public bool LoadUserDetails(UserDetails details)
        {
            if (details == null)
                return false;

            string value;
            List<string> segmentsList = new List<string>();
            if (string.IsNullOrEmpty(details.UserAccessGrp))
            {
                UFT_Helper.ShowLogMessage(StringPool.Text(-184045049) + details.UserId, string.Empty, LogMsgType.Error);
                UFT_Helper.ShowMessageBox(null, StringPool.Text(-184319985), StringPool.Text(-184045049) + details.UserId,
                    MsgBoxButtons.OK, IconType.Information, true, string.Empty);
                return false;
            }

            if (!ValidateAccountOverview(details))
                return false;

            // Keeps the first detail per segment; segmentsList still records every occurrence, and
            // Distinct below removes the repeats.
            if (details.UserExchDetails != null)
            {
                UserExchDetails = new List<UserExchDetails>();
                foreach (var Values in details.UserExchDetails)
                {
                    if (!string.IsNullOrEmpty(Values.ExchSeg))
                    {
                        if (!segmentsList.Contains(Values.ExchSeg))
                        {
                            UserExchDetails.Add(Values);
                        }

                        segmentsList.Add(Values.ExchSeg);
                    }
                }
            }

            // UserExchs keeps the currency segments while UserExchSegs loses them. Example:
            // granted [A, C] with C in CurrencyExch gives UserExchSegs [A], InteropExchs {C} and
            // UserExchs {A, C}.
            UserExchSegs = segmentsList.Distinct().ToList();
            if (UserExchSegs != null)
            {
                UserExchs.UnionWith(UserExchSegs);
                foreach (var item in CurrencyExch)
                {
                    if (UserExchSegs.Contains(item))
                    {
                        UserExchSegs.Remove(item);
                        InteropExchs.Add(item);
                    }
                }
            }

            if (details.Products != null)
            {
                EnabledProdTypes.AddRange(details.Products);
                UserProducts.AddRange(details.Products);
            }

            // AccessTypes takes the reply's list object as it is.
            AccessTypes = details.UserAccessTypes;
            LoggedInUser = details.UserId;
            set_LoggedInUserName(details.UserName);
            Region = details.Region;
            set_LoggedInBroker(details.BrokerId);
            UserRoleName = details.UserAccessGrp;
            UserSessionID = details.UserSessId;
            set_PropOrdFlag(details.PropOrdFlag);
            set_AcctOverview(details.AcctOverview);
            set_MaxContractSub(details.MaxContractSub);

            if (details.UserOrdTypes != null)
            {
                foreach (var item in details.UserOrdTypes)
                {
                    if (string.IsNullOrWhiteSpace(item))
                        continue;
                    EnabledOrdTypes.Add(item);
                }
            }

            // A positive precision from the server replaces the default of 2 and turns off
            // UseDefaultPrecision; values above 6 are cut to 6.
            if (details.ShouldSerializeDisplayPrecision() && details.DisplayPrecision > 0)
            {
                UseDefaultPrecision = false;
                set_DisplayPrecision((int)details.DisplayPrecision);
                if (get_DisplayPrecision() < 0)
                    set_DisplayPrecision(0);
                else if (get_DisplayPrecision() > 6)
                    set_DisplayPrecision(6);
            }

            // UserPrivilege has to be set here before the GetRole* handlers run, since they accept
            // only items named after it.
            UserPrivilege = (UserPrev)details.UserPrivilege;
            MarketWatchStore.SetUserMws(details.UserMws);
            // Maps only non-currency segments, because the currency ones were already taken out of
            // UserExchSegs.
            BuildExchSegMapping();
            // Moves one pooled order type to the head of the list, so it comes first in the lists
            // GetOrderTypes builds by walking EnabledOrdTypes.
            if (EnabledOrdTypes.Contains(StringPool.Text(-184309673)))
            {
                EnabledOrdTypes.Remove(StringPool.Text(-184309673));
                EnabledOrdTypes.Insert(0, StringPool.Text(-184309673));
            }

            // Each saved preference is restored from settingsStore; if deserialization leaves the
            // field null it gets a fresh empty collection, so later lookups need no null checks. A
            // missing or empty setting keeps the constructor's empty collection.
            value = NorenStores.settingsStore.GetValue(UFTConstants.DefaultExchSegKey, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                UFT_Helper.TryDeserailizeString(value, ref DefaultExchSegs);
                if (DefaultExchSegs == null)
                    DefaultExchSegs = new Dictionary<string, string>();
            }

            value = NorenStores.settingsStore.GetValue(UFTConstants.ExchPreferenceKey, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                UFT_Helper.TryDeserailizeString(value, ref ExchPreference);
                if (ExchPreference == null)
                    ExchPreference = new Dictionary<string, ExchPrefValues>();
            }

            // Gives each granted non-currency segment a default preference entry, so
            // ApplyExchPreference finds the segment key even when nothing was saved.
            foreach (var exchSeg in UserExchSegs)
            {
                if (!ExchPreference.ContainsKey(exchSeg))
                    ExchPreference.Add(exchSeg, new ExchPrefValues(exchSeg));
            }

            value = NorenStores.settingsStore.GetValue(UFTConstants.ExchPresetKey, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                UFT_Helper.TryDeserailizeString(value, ref ExchPresets);
                if (ExchPresets == null)
                    ExchPresets = new Dictionary<string, ExchPresetValues>();
            }

            value = NorenStores.settingsStore.GetValue(UFTConstants.AlgoExchPreferenceKey, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                UFT_Helper.TryDeserailizeString(value, ref AlgoExchPreference);
                if (AlgoExchPreference == null)
                    AlgoExchPreference = new Dictionary<string, ExchPrefValues>();
            }

            var viewPref = NorenStores.settingsStore.GetValue(UFTConstants.ViewPreferenceKey, string.Empty);
            if (!string.IsNullOrWhiteSpace(viewPref))
            {
                UFT_Helper.TryDeserailizeString(viewPref, ref ViewPreference);
                if (ViewPreference == null)
                    ViewPreference = new Dictionary<string, string>();
            }

            var savedSelections = NorenStores.settingsStore.GetValue(UFTConstants.SavedSelectionsKey, string.Empty);
            if (!string.IsNullOrWhiteSpace(savedSelections))
            {
                UFT_Helper.TryDeserailizeString(savedSelections, ref SavedSelections);
                if (SavedSelections == null)
                    SavedSelections = new HashSet<string>();
            }

            value = NorenStores.settingsStore.GetValue(UFTConstants.UserSettingsKey, string.Empty);
            if (!string.IsNullOrEmpty(value))
            {
                UFT_Helper.TryDeserailizeString(value, ref _UserSettings);
                if (_UserSettings == null)
                    _UserSettings = new Dictionary<string, string>();
            }

            return true;
        }

        /// <summary>
        /// Checks the account-overview flag against privilege code 4. With the overview mode on
        /// (read from NorenStores.userData), the user needs privilege 4 and AcctOverview set; with
        /// it off, a privilege-4 user with AcctOverview is refused. A refusal is logged, shown in a
        /// message box and returns false.
        /// </summary>
        private bool ValidateAccountOverview(UserDetails details)
        {
            string message = string.Empty;
            if (NorenStores.userData.bIsAcOViewEnabled)
            {
                if (details.UserPrivilege != 4u)
                    message = StringPool.Text(-184045000);
                else if (!details.AcctOverview)
                    message = StringPool.Text(-184044657) + details.UserId + StringPool.Text(-184044620);
            }
            else if (details.AcctOverview && details.UserPrivilege == 4u)
            {
                message = StringPool.Text(-184044718);
            }

            if (string.IsNullOrEmpty(message))
                return true;

            UFT_Helper.ShowLogMessage(message, string.Empty, LogMsgType.Error);
            UFT_Helper.ShowMessageBox(null, StringPool.Text(-184319985), message, MsgBoxButtons.OK,
                IconType.Information, true, string.Empty);
            return false;
        }

        /// <summary>
        /// Applies role-based display switches: the orders store gets the price field only when a
        /// role and a pooled order type are both enabled, trades follow their own role, and the
        /// order-confirmation setting is read. It also restores UserPreference and rebuilds the
        /// power-of-attorney list, which starts with an empty entry.
        /// </summary>
        internal void ShowPriceList()
        {
            int show;
            if (!UFT_Helper.IsRoleEnabled(StringPool.Text(-184535048)) ||
                !NorenStores.userData.EnabledOrdTypes.Contains(StringPool.Text(-184307793)))
                show = 0;
            else
                show = 1;
            OrdersStore.AddPriceTField = show != 0;
            TradesStore.AddPriceTField = UFT_Helper.IsRoleEnabled(StringPool.Text(-184451570));
            UFT_Helper.ShowOrderConfirmation = NorenStores.settingsStore.GetValue(UFTConstants.OrderConfirmationKey, false);

            try
            {
                var strUserPre = NorenStores.settingsStore.GetValue(UFTConstants.UserPreferenceKey, string.Empty);
                if (!string.IsNullOrWhiteSpace(strUserPre))
                {
                    UFT_Helper.TryDeserailizeString(strUserPre, ref UserPreference);
                    if (UserPreference == null)
                        UserPreference = new Dictionary<string, string>();
                    // Keys are gathered first because a Dictionary cannot be changed while it is
                    // enumerated; entries whose value is not a known client id are then removed.
                    var removeScripName = new List<string>();
                    foreach (var keyPair in UserPreference)
                    {
                        if (!NorenStores.entityStore.ClientIdExist(keyPair.Value))
                            removeScripName.Add(keyPair.Key);
                    }

                    foreach (var scripName in removeScripName)
                    {
                        if (string.IsNullOrEmpty(scripName))
                            continue;
                        UserPreference.Remove(scripName);
                    }
                }
            }
            catch (Exception e)
            {
                // A failure in the preference cleanup is logged, and the remaining steps still
                // run.
                UFT_Helper.LogException(e);
            }

            get_AccPrvPowerOfAtrn().Clear();
            get_AccPrvPowerOfAtrn().Add(string.Empty);
            if (UFT_Helper.IsRoleEnabled(StringPool.Text(-184309609)))
                get_AccPrvPowerOfAtrn().Add(StringPool.Text(-184309573));
            if (UFT_Helper.IsRoleEnabled(StringPool.Text(-184309580)))
                get_AccPrvPowerOfAtrn().Add(StringPool.Text(-184309670));
            // This method only sets IsBranch to true; it does not clear it when the role is
            // absent.
            if (UFT_Helper.IsRoleEnabled(StringPool.Text(-184533309)))
                IsBranch = true;
        }

        /// <summary>
        /// Logs the granted segments, products and order types, and appends each item plus a
        /// separator to the UserExchList, UserTypeList and UserOrdTypeList strings, so repeated
        /// calls keep appending. The contract-limit line is written only for a positive limit.
        /// </summary>
        public void LogUserDetails()
        {
            if (get_MaxContractSub() > 0)
                UFT_Helper.ShowLogMessage(StringPool.Text(-184044778) + get_MaxContractSub().ToString(), string.Empty, LogMsgType.Error);

            string exchList, prodList, ordTypeList;
            if (UserExchSegs != null)
            {
                exchList = StringPool.Text(-184045367);
                foreach (var item in UserExchSegs)
                {
                    exchList = exchList + StringPool.Text(-184388292) + item + StringPool.Text(-184045358);
                    set_UserExchList(get_UserExchList() + item + StringPool.Text(-184458371));
                }

                UFT_Helper.ShowLogMessage(exchList, string.Empty, LogMsgType.Info);
            }

            if (EnabledProdTypes != null)
            {
                prodList = StringPool.Text(-184045332);
                foreach (var item in EnabledProdTypes)
                {
                    prodList = prodList + StringPool.Text(-184388292) + item + StringPool.Text(-184045358);
                    set_UserTypeList(get_UserTypeList() + item + StringPool.Text(-184458371));
                }

                UFT_Helper.ShowLogMessage(prodList, string.Empty, LogMsgType.Info);
            }

            if (EnabledOrdTypes != null)
            {
                ordTypeList = StringPool.Text(-184045322);
                foreach (var item in EnabledOrdTypes)
                {
                    ordTypeList = ordTypeList + StringPool.Text(-184388292) + item + StringPool.Text(-184045358);
                    set_UserOrdTypeList(get_UserOrdTypeList() + item + StringPool.Text(-184458371));
                }

                UFT_Helper.ShowLogMessage(ordTypeList, string.Empty, LogMsgType.Info);
            }

            UFT_Helper.ShowLogMessage(StringPool.Text(-184045419) + NorenConstants.GetDescription(UserPrivilege), string.Empty, LogMsgType.Info);
            UFT_Helper.ShowLogMessage(StringPool.Text(-184045379) + UserRoleName, string.Empty, LogMsgType.Info);
        }

        /// <summary>
        /// Non-currency segments first, then the currency ones; e.g. [A] and {C} give [A, C]. A new
        /// list is built on each call.
        /// </summary>
        public List<string> GetUserAccessandUserPermission()
        {
            var userAccessandUserPermission = new List<string>();

            if (UserExchSegs != null) userAccessandUserPermission.AddRange(UserExchSegs);

            if (InteropExchs != null) userAccessandUserPermission.AddRange(InteropExchs);

            return userAccessandUserPermission;
        }

        /// <summary>
        /// Auth-key reply: on the UI thread, a successful reply with a payload that decodes stores
        /// LoginPassword as UserAuthKey, passes it to an open change-password window and shows a
        /// notification. Errors, a null payload or one that does not decode are ignored.
        /// </summary>
        public void OnSetUserAuthKeyResponse(IExtensible info, bool isError, byte[] out1, byte[] out2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError || out2 == null)
                    return;
                var authKey = UFT_Convertor.ProtoDeSerializer<SetUserAuthKey>(out2, true);
                if (authKey == null)
                    return;
                UserAuthKey = authKey.LoginPassword;
                NorenStores.NorenWindows.changePasswordWin?.SetLoginPassword(authKey.LoginPassword);
                NotifyManager.NotifyLog(StringPool.Text(-184046168), true);
            });
        }

        /// <summary>
        /// The authenticator (second factor) key this user was given before, as its QR value;
        /// empty until the reply to SendGetPrevQR brings one.
        /// </summary>
        public string PrevQRValue = string.Empty;

        /// <summary>
        /// Reply of SendGetPrevQR: keeps the QR value (Keys[0]) in PrevQRValue. The closing call (no
        /// message) and a reply without keys leave it unchanged.
        /// </summary>
        public void OnGetPrevQR(IExtensible response, bool isEndOfResp, byte[] echoBack, byte[] payload)
        {
            if (response is KeyFields keys && keys.Keys.Count > 0 && !string.IsNullOrEmpty(keys.Keys[0]))
            {
                PrevQRValue = keys.Keys[0];
            }
        }

        /// <summary>
        /// Same handling as OnSetUserAuthKeyResponse, except that it writes a log line instead of a
        /// notification.
        /// </summary>
        public void OnGetUserAuthKeyResponse(IExtensible info, bool isError, byte[] out1, byte[] out2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (isError || out2 == null)
                    return;
                var authKey = UFT_Convertor.ProtoDeSerializer<SetUserAuthKey>(out2, true);
                if (authKey == null)
                    return;
                UserAuthKey = authKey.LoginPassword;
                NorenStores.NorenWindows.changePasswordWin?.SetLoginPassword(authKey.LoginPassword);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184046160), string.Empty, LogMsgType.Error);
            });
        }

        /// <summary>
        /// Assigns each non-null segment to one of four exchange groups by exact match; segments
        /// outside those lists get no mapping, and GetExchSegMapping returns null for them. The
        /// four group texts are the ones IsExchGroup accepts.
        /// </summary>
        private void BuildExchSegMapping()
        {
            foreach (var exchSeg in UserExchSegs)
            {
                if (exchSeg == null)
                    continue;

                if (exchSeg == StringPool.Text(-184318558) || exchSeg == StringPool.Text(-184318532) ||
                    exchSeg == StringPool.Text(-184297742) || exchSeg == StringPool.Text(-184308987))
                {
                    AddExchSegMappingDetails(exchSeg, StringPool.Text(-184313188));
                }
                else if (exchSeg == StringPool.Text(-184407512) || exchSeg == StringPool.Text(-184356116))
                {
                    AddExchSegMappingDetails(exchSeg, StringPool.Text(-184435696));
                }
                else if (exchSeg == StringPool.Text(-184299207) || exchSeg == StringPool.Text(-184299213) ||
                         exchSeg == StringPool.Text(-184045499))
                {
                    AddExchSegMappingDetails(exchSeg, StringPool.Text(-184435670));
                }
                else if (exchSeg == StringPool.Text(-184407521) || exchSeg == StringPool.Text(-184355991) ||
                         exchSeg == StringPool.Text(-184309208) || exchSeg == StringPool.Text(-184299148))
                {
                    AddExchSegMappingDetails(exchSeg, StringPool.Text(-184435675));
                }
            }
        }

        /// <summary>
        /// Converts EnabledProdTypes in place to the form's product codes, dropping those that
        /// convert to empty, then builds the per-segment product and special-product tables. It
        /// needs LoadUserDetails first and runs once per instance, since Dictionary.Add throws when
        /// a segment is already present.
        /// </summary>
        public void BuildExchProducts()
        {
            List<string> prodTypes = EnabledProdTypes;
            // prodTypes is the same list as EnabledProdTypes, so RemoveAt shortens the loop bound
            // and i-- re-reads the element that slid into the freed slot. Example: [P, Q, R] where
            // Q converts to empty ends as [P', R'].
            for (var i = 0; i < prodTypes.Count; i++)
            {
                string prod = prodTypes[i];
                EnabledProdTypes[i] = ExchProd_Data.ConvertProduct(prod, UFTDataForm.Code);
                if (string.IsNullOrEmpty(EnabledProdTypes[i]))
                {
                    EnabledProdTypes.RemoveAt(i);
                    i--;
                }
            }

            foreach (var exchSeg in UserExchSegs)
            {
                var exchProds = new List<string>();
                var specialProds = new List<string>();
                foreach (var prod in EnabledProdTypes)
                {
                    // SpecialProdTypes collects special products whether or not any segment
                    // accepts them; a segment's own lists get only products that
                    // ValidateExchProdCombination accepts for it.
                    bool isSpecial = ExchProd_Data.IsSpecialProduct(prod);
                    if (isSpecial && !SpecialProdTypes.Contains(prod))
                        SpecialProdTypes.Add(prod);
                    if (ExchProd_Data.ValidateExchProdCombination(exchSeg, prod))
                    {
                        exchProds.Add(prod);
                        if (isSpecial)
                            specialProds.Add(prod);
                    }
                }

                _ExchProducts.Add(exchSeg, exchProds);
                _ExchSpecialProds.Add(exchSeg, specialProds);
            }
        }

        /// <summary>
        /// Caches instruments per granted segment, skipping segments with none; like
        /// BuildExchProducts it uses Add, so a second call throws for a segment already cached.
        /// </summary>
        public void LoadExchInstruments()
        {
            if (UserExchSegs.Count == 0)
                return;
            foreach (var exchSeg in UserExchSegs)
            {
                List<string> instruments = ScripsStore.GetInstruments(exchSeg);
                if (instruments != null && instruments.Count > 0)
                    ExchInstruments.Add(exchSeg, instruments);
            }
        }

        /// <summary>
        /// Products for a segment in Regular or Amo mode, both read from the same table; other
        /// modes, an empty segment or an unknown one give an empty list. The exclude flags remove
        /// converted codes, then the account's saved default product moves to the front. Each call
        /// returns a new list.
        /// </summary>
        public List<string> GetProductTypes(string exchSeg, UFTConstants.OrderMode mode, bool excludeGroupA,
            bool excludeGroupB, bool excludeGroupC, string account)
        {
            var prodTypes = new List<string>();
            if (string.IsNullOrEmpty(exchSeg))
                return prodTypes;

            switch (mode)
            {
                case UFTConstants.OrderMode.Regular:
                    _ExchProducts.TryGetValue(exchSeg, out var regularProds);
                    if (regularProds == null || regularProds.Count == 0)
                        return prodTypes;
                    prodTypes.AddRange(regularProds);
                    break;
                case UFTConstants.OrderMode.Amo:
                    _ExchProducts.TryGetValue(exchSeg, out var amoProds);
                    if (amoProds == null || amoProds.Count == 0)
                        return prodTypes;
                    prodTypes.AddRange(amoProds);
                    break;
            }

            // Each excluded name goes through ConvertProduct first, because the table holds
            // converted codes.
            if (excludeGroupA)
            {
                var first = ExchProd_Data.ConvertProduct(StringPool.Text(-184294567), UFTDataForm.Code);
                if (!string.IsNullOrEmpty(first) && prodTypes.Contains(first))
                    prodTypes.Remove(first);
                var second = ExchProd_Data.ConvertProduct(StringPool.Text(-184309645), UFTDataForm.Code);
                if (!string.IsNullOrEmpty(second) && prodTypes.Contains(second))
                    prodTypes.Remove(second);
            }

            if (excludeGroupB)
            {
                var prod = ExchProd_Data.ConvertProduct(StringPool.Text(-184294404), UFTDataForm.Code);
                if (!string.IsNullOrEmpty(prod) && prodTypes.Contains(prod))
                    prodTypes.Remove(prod);
            }

            // Group C shares one product with group B; the Contains check skips products already
            // removed or absent.
            if (excludeGroupC)
            {
                var excluded = new List<string>();
                excluded.Add(StringPool.Text(-184294404));
                excluded.Add(StringPool.Text(-184313170));
                excluded.Add(StringPool.Text(-184313194));
                foreach (var item in excluded)
                {
                    var prod = ExchProd_Data.ConvertProduct(item, UFTDataForm.Code);
                    if (!string.IsNullOrEmpty(prod) && prodTypes.Contains(prod))
                        prodTypes.Remove(prod);
                }
            }

            return ApplyExchPreference(exchSeg, UFTConstants.PrefType.Product, prodTypes, account);
        }

        /// <summary>
        /// exchSeg is only tested for empty; the result is the union of Regular products over the
        /// segments of one fixed exchange group, without duplicates.
        /// </summary>
        public List<string> GetGroupProductTypes(string exchSeg)
        {
            var prodTypes = new HashSet<string>();
            if (string.IsNullOrEmpty(exchSeg))
                return prodTypes.ToList();
            List<string> segments = NorenStores.userData.GetGroupExchSegs(StringPool.Text(-184313188));
            if (segments == null)
                return prodTypes.ToList();
            foreach (var segment in segments)
            {
                var list = GetProductTypes(segment, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                if (list == null)
                    continue;
                foreach (var prod in list)
                    prodTypes.Add(prod);
            }

            return prodTypes.ToList();
        }

        /// <summary>
        /// Special products for a segment; Amo mode leaves out two pooled product codes. Other
        /// modes or an unknown segment give an empty list.
        /// </summary>
        public List<string> GetSpecialProdTypes(string exchSeg, UFTConstants.OrderMode mode)
        {
            var prodTypes = new List<string>();
            if (string.IsNullOrEmpty(exchSeg))
                return prodTypes;

            switch (mode)
            {
                case UFTConstants.OrderMode.Regular:
                    _ExchSpecialProds.TryGetValue(exchSeg, out var regularProds);
                    if (regularProds != null)
                        prodTypes.AddRange(regularProds);
                    break;
                case UFTConstants.OrderMode.Amo:
                    _ExchSpecialProds.TryGetValue(exchSeg, out var amoProds);
                    if (amoProds == null)
                        break;
                    for (var i = 0; i < amoProds.Count; i++)
                    {
                        var prod = amoProds[i];
                        if (!prod.Equals(StringPool.Text(-184045473)) && !prod.Equals(StringPool.Text(-184045482)))
                            prodTypes.Add(prod);
                    }

                    break;
            }

            return prodTypes;
        }

        /// <summary>
        /// For a granted segment that ExchangePref.IsValidSegName rejects, uses that segment's
        /// tables: its special products, or its Regular products minus the special ones (empty when
        /// it has no special table). Otherwise falls back to the login-wide lists:
        /// SpecialProdTypes, or EnabledProdTypes minus them.
        /// </summary>
        public List<string> GetProductTypes(string exchSeg, bool special)
        {
            var prodTypes = new List<string>();
            if (string.IsNullOrEmpty(exchSeg))
                return prodTypes;
            if (EnabledProdTypes == null || SpecialProdTypes == null)
                return prodTypes;

            if (!string.IsNullOrEmpty(exchSeg) && UserExchSegs.Contains(exchSeg) && !ExchangePref.IsValidSegName(exchSeg))
            {
                if (special)
                {
                    _ExchSpecialProds.TryGetValue(exchSeg, out var specialProds);
                    if (specialProds != null)
                        prodTypes.AddRange(specialProds);
                }
                else
                {
                    _ExchSpecialProds.TryGetValue(exchSeg, out var specialProds);
                    var allProds = GetProductTypes(exchSeg, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                    if (specialProds != null && allProds != null)
                    {
                        foreach (var prod in allProds)
                        {
                            if (!specialProds.Contains(prod))
                                prodTypes.Add(prod);
                        }
                    }
                }
            }
            else if (special)
            {
                prodTypes.AddRange(SpecialProdTypes);
            }
            else
            {
                foreach (var prod in EnabledProdTypes)
                {
                    if (!SpecialProdTypes.Contains(prod))
                        prodTypes.Add(prod);
                }
            }

            return prodTypes;
        }

        /// <summary>
        /// Durations come from ExchangePref with the saved default moved first; only Regular mode
        /// has durations, other modes get an empty list.
        /// </summary>
        public List<string> GetOrderDurations(UFTConstants.OrderMode mode, string exchSeg, string account)
        {
            if (mode == UFTConstants.OrderMode.Regular)
                return ApplyExchPreference(exchSeg, UFTConstants.PrefType.Duration, ExchangePref.GetOrderDuration(exchSeg), account);
            return new List<string>();
        }

        /// <summary>
        /// Builds the order types offered for a mode from EnabledOrdTypes, keeping its order. Types
        /// ending in a pooled suffix belong to Amo only; Regular and Modify drop them. Basket and
        /// Quick keep a fixed subset ordered by AlgoExchPreference; other handled modes use
        /// ExchPreference with the account key, and unlisted modes keep the full copy.
        /// </summary>
        public List<string> GetOrderTypes(UFTConstants.OrderMode mode, string exchSeg, string account)
        {
            List<string> order = new List<string>();
            order.AddRange(EnabledOrdTypes);
            switch (mode)
            {
                case UFTConstants.OrderMode.Regular:
                    order.Clear();
                    // This one segment gets at most two fixed types, in fixed order.
                    if (exchSeg == StringPool.Text(-184312051))
                    {
                        if (EnabledOrdTypes.Contains(StringPool.Text(-184309673)))
                            order.Add(StringPool.Text(-184309673));
                        if (EnabledOrdTypes.Contains(StringPool.Text(-184307793)))
                            order.Add(StringPool.Text(-184307793));
                    }
                    else
                    {
                        foreach (var ordType in EnabledOrdTypes)
                        {
                            if (!ordType.EndsWith(StringPool.Text(-184388316)))
                                order.Add(ordType);
                            // For interop equity and two more segments, one pooled type is
                            // removed; doing it on each pass removes it even after an earlier pass
                            // added it.
                            if (!string.IsNullOrEmpty(exchSeg))
                            {
                                if (ExchangePref.IsEqtInteropExch(exchSeg) || exchSeg == StringPool.Text(-184308987) ||
                                    exchSeg == StringPool.Text(-184355948) || exchSeg == StringPool.Text(-184355972))
                                    order.Remove(StringPool.Text(-184312585));
                            }
                        }
                    }

                    break;

                case UFTConstants.OrderMode.Modify:
                    order.Clear();
                    foreach (var ordType in EnabledOrdTypes)
                    {
                        if (!ordType.EndsWith(StringPool.Text(-184388316)))
                            order.Add(ordType);
                        order.Remove(StringPool.Text(-184312585));
                    }

                    break;

                // Bracket keeps only that one pooled type, and only when it is enabled.
                case UFTConstants.OrderMode.Bracket:
                    order.Clear();
                    foreach (var ordType in EnabledOrdTypes)
                    {
                        if (ordType.Equals(StringPool.Text(-184312585)))
                            order.Add(ordType);
                    }

                    break;

                case UFTConstants.OrderMode.Amo:
                    order.Clear();
                    foreach (var ordType in EnabledOrdTypes)
                    {
                        if (ordType.EndsWith(StringPool.Text(-184388316)))
                            order.Add(ordType);
                    }

                    break;

                case UFTConstants.OrderMode.Basket:
                    order.Clear();
                    if (EnabledOrdTypes.Contains(StringPool.Text(-184309673)))
                        order.Add(StringPool.Text(-184309673));
                    if (EnabledOrdTypes.Contains(StringPool.Text(-184307793)))
                        order.Add(StringPool.Text(-184307793));
                    return ApplyAlgoExchPreference(exchSeg, UFTConstants.PrefType.OrderType, order);

                case UFTConstants.OrderMode.Quick:
                    order.Clear();
                    if (EnabledOrdTypes.Contains(StringPool.Text(-184309673)))
                        order.Add(StringPool.Text(-184309673));
                    if (EnabledOrdTypes.Contains(StringPool.Text(-184307793)))
                        order.Add(StringPool.Text(-184307793));
                    if (EnabledOrdTypes.Contains(StringPool.Text(-184312585)))
                        order.Add(StringPool.Text(-184312585));
                    if (!string.IsNullOrEmpty(exchSeg))
                    {
                        if (ExchangePref.IsEqtInteropExch(exchSeg) || exchSeg == StringPool.Text(-184308987) ||
                            exchSeg == StringPool.Text(-184318552))
                            order.Remove(StringPool.Text(-184312585));
                    }

                    // Quick mode adds one more pooled type when the bracket-style type survived
                    // and EnabledSegSet holds a pooled role item.
                    if (order.Contains(StringPool.Text(-184312585)) &&
                        NorenStores.userData.EnabledSegSet.Contains(StringPool.Text(-184398977)))
                        order.Add(StringPool.Text(-184317747));
                    return ApplyAlgoExchPreference(exchSeg, UFTConstants.PrefType.OrderType, order);
            }

            return ApplyExchPreference(exchSeg, UFTConstants.PrefType.OrderType, order, account);
        }

        /// <summary>
        /// Returns a stored list, not a copy.
        /// </summary>
        public List<string> GetPriceTypeList(string exchSeg)
        {
            if (exchSeg == StringPool.Text(-184308987))
                return get_ExchPriceTypes();
            return get_PriceTypes();
        }

        /// <summary>
        /// For the one special segment, the flag picks two of the four exchange price types into a
        /// new list; other segments get the shared _PriceTypes list itself.
        /// </summary>
        public List<string> PriceType(bool Bool, String segment)
        {
            if (segment == StringPool.Text(-184308987))
            {
                var returntype = new List<string>();
                if (Bool)
                {
                    returntype.Add(StringPool.Text(-184307490));
                    returntype.Add(StringPool.Text(-184307475));
                }
                else
                {
                    returntype.Add(StringPool.Text(-184292526));
                    returntype.Add(StringPool.Text(-184292497));
                }

                return returntype;
            }

            return get_PriceTypes();
        }

        /// <summary>
        /// Segments usable for a mode: Bracket keeps one segment, Amo drops those
        /// ExchangePref.GetSegment maps to a pooled value, other modes keep every segment. One
        /// pooled segment is removed in each mode; the result is a new list.
        /// </summary>
        public List<string> GetExchSegmentList(UFTConstants.OrderMode mode)
        {
            List<string> list = new List<string>();
            list.AddRange(UserExchSegs);
            switch (mode)
            {
                case UFTConstants.OrderMode.Bracket:
                    list.Clear();
                    foreach (var exchSeg in UserExchSegs)
                    {
                        if (exchSeg.Equals(StringPool.Text(-184407512)))
                            list.Add(exchSeg);
                    }

                    break;
                case UFTConstants.OrderMode.Amo:
                    list.Clear();
                    foreach (var exchSeg in UserExchSegs)
                    {
                        if (ExchangePref.GetSegment(exchSeg) != StringPool.Text(-184344129))
                            list.Add(exchSeg);
                    }

                    break;
            }

            list.Remove(StringPool.Text(-184312051));
            return list;
        }

        /// <summary>
        /// A copy, so callers can change it without touching AllExchs.
        /// </summary>
        public List<string> GetAllExchs()
        {
            List<string> list = new List<string>();
            list.AddRange(AllExchs);
            return list;
        }

        /// <summary>
        /// Returns the stored list for a known group, so a caller's edits change ExchEXchs; empty
        /// or unknown names get a new empty list.
        /// </summary>
        public List<string> GetGroupExchSegs(string exchGroup)
        {
            if (string.IsNullOrEmpty(exchGroup))
                return new List<string>();
            if (ExchEXchs.ContainsKey(exchGroup))
                return ExchEXchs[exchGroup];
            return new List<string>();
        }

        /// <summary>
        /// Null for an empty segment; otherwise a non-null list, either the cached ExchInstruments
        /// entry or ScripsStore's spread instruments.
        /// </summary>
        public List<string> GetInstruments(string exchSeg, bool fromSpreadStore)
        {
            if (string.IsNullOrEmpty(exchSeg))
                return null;
            if (!fromSpreadStore)
            {
                if (ExchInstruments.TryGetValue(exchSeg, out var instruments))
                    return instruments;
                return new List<string>();
            }

            List<string> spreadInstruments = ScripsStore.GetInstruments(exchSeg, true);
            if (spreadInstruments == null)
                return new List<string>();
            return spreadInstruments;
        }

        /// <summary>
        /// Checks UserExchs, so currency segments count as enabled even though UserExchSegs leaves
        /// them out.
        /// </summary>
        public bool IsExchSegEnabled(string exchSeg)
        {
            if (string.IsNullOrEmpty(exchSeg))
                return false;
            return UserExchs.Contains(exchSeg);
        }

        public bool IsOrdTypeEnabled(string ordType)
        {
            if (string.IsNullOrEmpty(ordType))
                return false;
            return EnabledOrdTypes.Contains(ordType);
        }

        /// <summary>
        /// Looks the product up in the Regular/Amo table with no exclusions and no account key.
        /// </summary>
        public bool IsProductEnabled(string prod, string exchSeg, UFTConstants.OrderMode mode)
        {
            if (string.IsNullOrEmpty(prod))
                return false;
            return GetProductTypes(exchSeg, mode, false, false, false, string.Empty).Contains(prod);
        }

        /// <summary>
        /// Reads durations through NorenStores.userData rather than this instance.
        /// </summary>
        public bool IsDurationEnabled(string exchSeg, string duration)
        {
            if (string.IsNullOrEmpty(exchSeg) || string.IsNullOrEmpty(duration))
                return false;
            List<string> durations = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, exchSeg, string.Empty);
            if (durations == null)
                return false;
            return durations.Contains(duration);
        }

        /// <summary>
        /// True for the four group names that BuildExchSegMapping assigns.
        /// </summary>
        public bool IsExchGroup(string exchGroup)
        {
            if (string.IsNullOrEmpty(exchGroup))
                return false;
            if (exchGroup == StringPool.Text(-184313188) || exchGroup == StringPool.Text(-184435696) ||
                exchGroup == StringPool.Text(-184435670) || exchGroup == StringPool.Text(-184435675))
                return true;
            return false;
        }

        /// <summary>
        /// Picks a segment for a group: the saved default when one exists, otherwise the first of
        /// two preferred segments the user holds, checked in fixed order; empty when neither is
        /// enabled or the name is not a group.
        /// </summary>
        public string GetPreferredExchSeg(string exchGroup)
        {
            if (string.IsNullOrEmpty(exchGroup) || !IsExchGroup(exchGroup))
                return string.Empty;

            string exchSeg = string.Empty;
            if (DefaultExchSegs != null && DefaultExchSegs.ContainsKey(exchGroup))
            {
                exchSeg = NorenStores.userData.GetDefaultExchSeg(exchGroup);
            }
            else if (exchGroup == StringPool.Text(-184313188))
            {
                if (IsExchSegEnabled(StringPool.Text(-184318558)))
                    exchSeg = StringPool.Text(-184318558);
                else if (IsExchSegEnabled(StringPool.Text(-184318532)))
                    exchSeg = StringPool.Text(-184318532);
            }
            else if (exchGroup == StringPool.Text(-184435696))
            {
                if (IsExchSegEnabled(StringPool.Text(-184407512)))
                    exchSeg = StringPool.Text(-184407512);
                else if (IsExchSegEnabled(StringPool.Text(-184356116)))
                    exchSeg = StringPool.Text(-184356116);
            }
            else if (exchGroup == StringPool.Text(-184435670))
            {
                if (IsExchSegEnabled(StringPool.Text(-184299207)))
                    exchSeg = StringPool.Text(-184299207);
                else if (IsExchSegEnabled(StringPool.Text(-184299213)))
                    exchSeg = StringPool.Text(-184299213);
            }
            else if (exchGroup == StringPool.Text(-184435675))
            {
                if (IsExchSegEnabled(StringPool.Text(-184407521)))
                    exchSeg = StringPool.Text(-184407521);
                else if (IsExchSegEnabled(StringPool.Text(-184355991)))
                    exchSeg = StringPool.Text(-184355991);
            }

            return exchSeg;
        }

        /// <summary>
        /// Turns a one-character access code, compared by its character value, into its display
        /// name; any other code gets a default name. GetAccessLevelCode reverses it.
        /// </summary>
        public string GetAccessLevelName(uint code)
        {
            switch (code)
            {
                case 'A':
                    return StringPool.Text(-184320017);
                case 'D':
                    return StringPool.Text(-184320002);
                case 'H':
                    return StringPool.Text(-184320089);
                case 'E':
                    return StringPool.Text(-184320181);
                case 'h':
                    return StringPool.Text(-184320166);
                case 'e':
                    return StringPool.Text(-184320157);
                default:
                    return StringPool.Text(-184320917);
            }
        }

        /// <summary>
        /// Reverse of GetAccessLevelName; empty or unknown names give 'N', which GetAccessLevelName
        /// shows with its default name.
        /// </summary>
        public uint GetAccessLevelCode(string name)
        {
            if (string.IsNullOrEmpty(name))
                return 'N';
            if (name == StringPool.Text(-184320017))
                return 'A';
            if (name == StringPool.Text(-184320002))
                return 'D';
            if (name == StringPool.Text(-184320089))
                return 'H';
            if (name == StringPool.Text(-184320181))
                return 'E';
            if (name == StringPool.Text(-184320166))
                return 'h';
            if (name == StringPool.Text(-184320157))
                return 'e';
            return 'N';
        }

        /// <summary>
        /// Maps between three pairs of option names: forward goes from the first form to the
        /// second, backward the other way, and anything unmatched, empty input included, gives
        /// null.
        /// </summary>
        public string MapOptionName(string value, bool forward)
        {
            if (string.IsNullOrEmpty(value))
                return null;

            if (forward)
            {
                if (value == StringPool.Text(-184320126))
                    return StringPool.Text(-184319498);
                if (value == StringPool.Text(-184320097))
                    return StringPool.Text(-184319602);
                if (value == StringPool.Text(-184320087))
                    return StringPool.Text(-184321555);
                return null;
            }

            if (value == StringPool.Text(-184319498))
                return StringPool.Text(-184320126);
            if (value == StringPool.Text(-184319602))
                return StringPool.Text(-184320097);
            if (value == StringPool.Text(-184321555))
                return StringPool.Text(-184320087);
            return null;
        }

        /// <summary>
        /// Adds the ids of non-null entities; with no list only the logged-in user is added.
        /// Existing entries are kept, so repeat calls append.
        /// </summary>
        public void ReadUserList(EntityList entityList)
        {
            if (entityList == null)
            {
                get_UserList().Add(LoggedInUser);
                return;
            }

            foreach (var entity in entityList.Entities)
            {
                if (entity != null)
                    get_UserList().Add(entity.Id);
            }
        }

        /// <summary>
        /// Sorts the caller's list in place, then replaces the login list's contents with it.
        /// </summary>
        public void GetLoginBrokersInfo(List<string> userList)
        {
            userList.Sort();
            if (get_LoginUserList().Count > 0)
                get_LoginUserList().Clear();

            foreach (var item in userList)
                get_LoginUserList().Add(item);
        }

        /// <summary>
        /// Keeps the login list current from login events for one access type. A Branch user sees
        /// only logins from the same broker; a Dealer user skips privilege 1 or 2 logins and other
        /// regions. Any other event, including a login with a different access type, removes the
        /// user id if it is listed.
        /// </summary>
        public void NewUserLogin(LoginResponse response, bool loggedIn)
        {
            if (loggedIn && response.AccessType == StringPool.Text(-184317505))
            {
                if (NorenStores.userData.UserPrivilege == UserPrev.Branch)
                {
                    if (response.Userdetails.BrokerId != NorenStores.userData.get_LoggedInBroker())
                        return;
                }
                else if (NorenStores.userData.UserPrivilege == UserPrev.Dealer)
                {
                    if (response.UserPrivilege == 1u || response.UserPrivilege == 2u ||
                        response.Userdetails.Region != NorenStores.userData.Region)
                        return;
                }

                NorenStores.userData.AddHistory(response);
                if (!get_LoginUserList().Contains(response.UserId))
                {
                    get_LoginUserList().Add(response.UserId);
                    return;
                }
            }
            else if (get_LoginUserList().Contains(response.UserId))
            {
                get_LoginUserList().Remove(response.UserId);
            }
        }

        /// <summary>
        /// Handles the role reply. Role items are frozen into EnabledSegSet and mark the role as
        /// fetched. A reply without items, or a null reply before any items arrived, ends the
        /// session: progress stops, the user is told, a logout is sent and the application exits
        /// with an error.
        /// </summary>
        internal void GetRolePrev(RoleData role)
        {
            var status = false;
            if (role == null)
            {
                if (_IsRoleConfigFetched)
                    return;
                status = true;
            }
            else if (role.RoleItems != null)
            {
                _IsRoleConfigFetched = true;
                var itemList = new HashSet<string>();
                foreach (var item in role.RoleItems)
                    if (item != null)
                        itemList.Add(item.Item);
                GetEnabledSegs(itemList);
                NorenStores.loginHelper.ProgressDisplay(StringPool.Text(-184457122));
            }
            else
            {
                status = true;
            }

            if (!status)
                return;
            NorenStores.loginHelper.StopProgress();
            UFT_Helper.ShowMessageBox(null, StringPool.Text(-184319985),
                StringPool.Text(-184045471) + UserRoleName + StringPool.Text(-184366030), MsgBoxButtons.OK,
                IconType.Information, true, string.Empty);
            UFT_Helper.ShowLogMessage(StringPool.Text(-184045471) + UserRoleName + StringPool.Text(-184366030),
                string.Empty, LogMsgType.Error);
            ReqBroker.SendLogout(NorenStores.userData.LoggedInUser);
            UFT_Exit.ExitApplication(ExitType.ERROR_EXIT, string.Empty);
        }

        /// <summary>
        /// Guest users lose any RMConst.Profile items, with a log line when something was removed;
        /// ExceptWith changes the caller's set. An empty set leaves EnabledSegSet as it was.
        /// </summary>
        private void GetEnabledSegs(HashSet<string> roleItems)
        {
            if (roleItems == null || roleItems.Count == 0)
                return;
            if (UserPrivilege == UserPrev.Guest)
            {
                int previousCount = roleItems.Count;
                roleItems.ExceptWith(RMConst.Profile);
                if (previousCount != roleItems.Count)
                    UFT_Helper.ShowLogMessage(StringPool.Text(-184045450), string.Empty, LogMsgType.Error);
            }

            EnabledSegSet = roleItems.ToFrozenSet();
        }

        /// <summary>
        /// Stores a comma-separated member list per group name, first one wins. The same list
        /// object becomes CurrentGroupMembers, and when the group name is a known client its
        /// account is added to the entity store.
        /// </summary>
        public void ReadAccountGroup(ConfigData item)
        {
            if (item == null)
                return;

            if (!AccountGroupMembers.ContainsKey(item.Name))
            {
                List<string> members = item.Data.Split(',').ToList();
                set_CurrentGroupMembers(new List<string>(members));
                AccountGroupMembers.Add(item.Name, get_CurrentGroupMembers());
                AccountInfo account = NorenStores.entityStore.GetClientInfo(item.Name);
                if (account != null)
                    NorenStores.entityStore.AddClient(account.AcId);
            }
        }

        /// <summary>
        /// Only the one named item fills RestrictedItems, split on '|'; other names leave it
        /// unchanged.
        /// </summary>
        public void ReadRestrictedItems(ConfigData item)
        {
            if (item == null)
                return;

            if (!string.IsNullOrWhiteSpace(item.Data) && item.Name == StringPool.Text(-184045531))
                RestrictedItems = item.Data.Split('|').ToList();
            if (RestrictedItems == null)
                RestrictedItems = new List<string>();
        }

        /// <summary>
        /// Adds an empty entry, then each non-empty user from the comma-separated data that is not
        /// already listed.
        /// </summary>
        public void ReadReportUserList(ConfigData item)
        {
            if (item == null)
                return;

            if (!string.IsNullOrEmpty(item.Data) && !string.IsNullOrWhiteSpace(item.Data))
            {
                string[] users = item.Data.Split(',');
                get_ReportUserList().Add(string.Empty);
                foreach (var user in users)
                {
                    if (!string.IsNullOrEmpty(user) && !get_ReportUserList().Contains(user))
                        get_ReportUserList().Add(user);
                }
            }
        }

        /// <summary>
        /// Stored list for the group, or a new empty list; groupName must not be null, since a
        /// Dictionary lookup throws on a null key.
        /// </summary>
        public List<string> GetAccountGroupMembers(string groupName)
        {
            List<string> members = new List<string>();
            if (AccountGroupMembers.ContainsKey(groupName))
                members = AccountGroupMembers[groupName];
            return members;
        }

        /// <summary>
        /// Moves the saved default for prefType to the front of list, changing and returning that
        /// same list; a null list becomes a new empty one. The key is exchSeg alone when account is
        /// empty or equals a pooled text, else exchSeg, a separator text and the account. A segment
        /// entry flagged bIsAllLvl wins over the account entry. Example: [A, B, C] with default C
        /// gives [C, A, B].
        /// </summary>
        public List<string> ApplyExchPreference(string exchSeg, UFTConstants.PrefType prefType, List<string> list, string account)
        {
            if (list == null)
                list = new List<string>();
            if (string.IsNullOrEmpty(exchSeg) || list.Count <= 0)
                return list;
            // Without a segment entry nothing is reordered, even if an account-specific key
            // exists.
            if (!ExchPreference.ContainsKey(exchSeg))
                return list;

            string key = string.IsNullOrEmpty(account) || account == StringPool.Text(-184311949)
                ? exchSeg
                : exchSeg + StringPool.Text(-184317131) + account;
            ExchPrefValues pref = null;
            if (ExchPreference.ContainsKey(exchSeg) && ExchPreference[exchSeg].bIsAllLvl)
                pref = ExchPreference[exchSeg];
            else if (ExchPreference.ContainsKey(key))
                pref = ExchPreference[key];
            if (pref == null)
                return list;

            switch (prefType)
            {
                case UFTConstants.PrefType.Product:
                    if (list.Contains(pref.defProduct))
                    {
                        list.Remove(pref.defProduct);
                        list.Insert(0, pref.defProduct);
                    }

                    break;
                case UFTConstants.PrefType.OrderType:
                    if (list.Contains(pref.defOrderType))
                    {
                        list.Remove(pref.defOrderType);
                        list.Insert(0, pref.defOrderType);
                    }

                    break;
                case UFTConstants.PrefType.Duration:
                    if (list.Contains(pref.defOrdDuration))
                    {
                        list.Remove(pref.defOrdDuration);
                        list.Insert(0, pref.defOrdDuration);
                    }

                    break;
            }

            return list;
        }

        /// <summary>
        /// Same rules as the List overload, applied in place to an observable collection, so bound
        /// views see the Remove and Insert.
        /// </summary>
        public ObservableCollection<string> ApplyExchPreference(string exchSeg, UFTConstants.PrefType prefType,
            ObservableCollection<string> list, string account)
        {
            if (string.IsNullOrEmpty(exchSeg) || list?.Count <= 0)
                return list;
            if (!ExchPreference.ContainsKey(exchSeg))
                return list;

            string key = string.IsNullOrEmpty(account) || account == StringPool.Text(-184311949)
                ? exchSeg
                : exchSeg + StringPool.Text(-184317131) + account;
            ExchPrefValues pref = null;
            if (ExchPreference.ContainsKey(exchSeg) && ExchPreference[exchSeg].bIsAllLvl)
                pref = ExchPreference[exchSeg];
            else if (ExchPreference.ContainsKey(key))
                pref = ExchPreference[key];
            if (pref == null)
                return list;

            switch (prefType)
            {
                case UFTConstants.PrefType.Product:
                    if (list.Contains(pref.defProduct))
                    {
                        list.Remove(pref.defProduct);
                        list.Insert(0, pref.defProduct);
                    }

                    break;
                case UFTConstants.PrefType.OrderType:
                    if (list.Contains(pref.defOrderType))
                    {
                        list.Remove(pref.defOrderType);
                        list.Insert(0, pref.defOrderType);
                    }

                    break;
                case UFTConstants.PrefType.Duration:
                    if (list.Contains(pref.defOrdDuration))
                    {
                        list.Remove(pref.defOrdDuration);
                        list.Insert(0, pref.defOrdDuration);
                    }

                    break;
            }

            return list;
        }

        /// <summary>
        /// Asks the server for the logged-in user's current session for one access type;
        /// OnSessionDetailsResponse decides whether this session still holds.
        /// </summary>
        public void CheckSessionDetails()
        {
            KeyFields fields = new KeyFields();
            fields.Keys.Add(LoggedInUser);
            fields.Keys.Add(StringPool.Text(-184317505));
            ReqBroker.GetSessionDetails(new OnResponse(OnSessionDetailsResponse), fields);
        }

        /// <summary>
        /// Treats the session as lost when the server reports another session id for this user, a
        /// success carries no payload, or an error carries one pooled message. A payload that does
        /// not decode ends handling with no action. On loss it logs, hides the main window and,
        /// through RunOnStaThreadWhenReady with 500, shows an error and returns to login.
        /// </summary>
        public void OnSessionDetailsResponse(IExtensible info, bool isError, byte[] out1, byte[] out2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                bool isValid = true;
                if (!isError)
                {
                    if (out2 != null)
                    {
                        var response = UFT_Convertor.ProtoDeSerializer<LoginResponse>(out2, true);
                        if (response == null)
                            return;
                        if (NorenStores.userData.LoggedInUser == response.UserId &&
                            NorenStores.userData.UserSessionID != response.UserSessId)
                            isValid = false;
                    }
                    else
                    {
                        isValid = false;
                    }

                    if (isValid)
                        UFT_Helper.ShowLogMessage(StringPool.Text(-184046248), StringPool.Text(-184315367), LogMsgType.Error);
                }
                else if (out2 != null && NorenUtils.GetErrorMsg(out2, '"', '"') == StringPool.Text(-184477983))
                {
                    isValid = false;
                }

                if (isValid)
                    return;

                string message = StringPool.Text(-184046237) + NorenStores.userData.LoggedInUser + StringPool.Text(-184046222);
                UFT_Helper.ShowLogMessage(message, string.Empty, LogMsgType.Error);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184046310), string.Empty, LogMsgType.Error);
                NorenStores.NorenWindows.mainWindow.Hide();
                UFT_Helper.RunOnStaThreadWhenReady(500, () =>
                {
                    UFT_Helper.ShowMessageBox(null, StringPool.Text(-184046277), message + StringPool.Text(-184044863),
                        MsgBoxButtons.OK, IconType.Error, true, string.Empty);
                    UFT_Exit.ExitApplication(ExitType.GOTOLOGIN, string.Empty);
                });
            });
        }

        /// <summary>
        /// Replaces the user group list with the data split on '|'; empty data keeps the old list.
        /// </summary>
        internal void ReadUserGroupList(ConfigData item)
        {
            if (item == null)
                return;
            if (string.IsNullOrEmpty(item.Data))
                return;
            set_UserGroupList(item.Data.Split('|').ToList());
            if (get_UserGroupList() == null)
                set_UserGroupList(new List<string>());
        }

        /// <summary>
        /// Adds or updates the key, then saves the whole dictionary to settingsStore; empty keys
        /// and null values are ignored, while an empty string value is stored.
        /// </summary>
        internal void SaveUserSetting(string key, string value)
        {
            if (string.IsNullOrEmpty(key))
                return;
            if (value == null)
                return;
            if (_UserSettings.ContainsKey(key))
                _UserSettings[key] = value;
            else
                _UserSettings.Add(key, value);

            string serialized = string.Empty;
            UFT_Helper.TrySerializeString(_UserSettings, ref serialized);
            NorenStores.settingsStore.SetValue(UFTConstants.UserSettingsKey, serialized, string.Empty);
        }

        /// <summary>
        /// Rebuilds InvRedirectionClients from data like k1:v1|k2:v2; entries without exactly one
        /// ':' are skipped and the first value per key wins. Example: a:1|b|a:2 gives {a:1}.
        /// </summary>
        private void ReadInvRedirectionClients(string data)
        {
            InvRedirectionClients.Clear();
            if (string.IsNullOrEmpty(data))
                return;
            string[] entries = data.Split('|');
            if (entries == null || entries.Length == 0)
                return;
            foreach (var entry in entries)
            {
                if (string.IsNullOrWhiteSpace(entry))
                    continue;
                var splitValue = entry.Split(':');
                if (splitValue != null && splitValue.Length == 2 && !InvRedirectionClients.ContainsKey(splitValue[0]))
                    InvRedirectionClients.Add(splitValue[0], splitValue[1]);
            }
        }

        /// <summary>
        /// Empty string for an empty or unknown key.
        /// </summary>
        internal string GetUserSetting(string key)
        {
            if (string.IsNullOrEmpty(key))
                return string.Empty;
            if (_UserSettings.ContainsKey(key))
                return _UserSettings[key];
            return string.Empty;
        }

        /// <summary>
        /// Stores one web link chosen by the item name; unknown names change nothing. The payment
        /// and back-office flags on the main view model are only switched on here, once their URL
        /// is set.
        /// </summary>
        internal void ReadWebLinks(ConfigData item)
        {
            if (item == null)
                return;
            if (string.IsNullOrEmpty(item.Data))
                return;

            if (item.Name == StringPool.Text(-184045110))
                set_PortalUrl(item.Data);
            else if (item.Name == StringPool.Text(-184045099))
                set_HelpUrl(item.Data);
            else if (item.Name == StringPool.Text(-184045087))
                set_ResearchUrl(item.Data);
            else if (item.Name == StringPool.Text(-184045071))
                set_SupportUrl(item.Data);
            else if (item.Name == StringPool.Text(-184045181))
                set_PaymentGatewayUrl(item.Data);
            else if (item.Name == StringPool.Text(-184045142))
                set_BackOfficeUrl(item.Data);

            if (!string.IsNullOrEmpty(get_PaymentGatewayUrl()))
                NorenStores.mainWindowViewModel.ShowPaymentGateWay = true;
            if (!string.IsNullOrEmpty(get_BackOfficeUrl()))
                NorenStores.mainWindowViewModel.ShowBackOffice = true;
        }

        /// <summary>
        /// Stores the data as the margin refresh config; a name containing a pooled text also turns
        /// the refresh timer on. Exceptions are swallowed.
        /// </summary>
        internal void RetrieveUserPrefForaccount(ConfigData item)
        {
            try
            {
                if (item != null && !string.IsNullOrWhiteSpace(item.Name) && !string.IsNullOrWhiteSpace(item.Data))
                {
                    if (item.Name.Contains(StringPool.Text(-184451858)))
                        set_IsMarginRefreshTimerEnable(true);
                    set_MarginRefreshConfig(item.Data);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Adds each '|'-separated user not already in UserSearchlist; failures, such as a null
        /// item, are swallowed.
        /// </summary>
        internal void RetrieveUsersByBroker(ConfigData item)
        {
            try
            {
                if (!string.IsNullOrEmpty(item.Data) && !string.IsNullOrWhiteSpace(item.Data))
                {
                    foreach (var valueItem in item.Data.Split('|'))
                    {
                        if (!UserSearchlist.Contains(valueItem))
                            UserSearchlist.Add(valueItem);
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Appends items missing from the collection, in list order; an item repeated inside list
        /// is added once.
        /// </summary>
        public void AddItemsToList(List<string> list, ref ObservableCollection<string> collection)
        {
            foreach (var item in list)
            {
                if (!collection.Contains(item))
                    collection.Add(item);
            }
        }

        /// <summary>
        /// Adds each '|'-separated name not already in the list; item must not be null.
        /// </summary>
        internal void RetrieveUFTClientNamesForAccount(ConfigData item)
        {
            if (!string.IsNullOrEmpty(item.Data) && !string.IsNullOrWhiteSpace(item.Data))
            {
                foreach (var valueItem in item.Data.Split('|'))
                {
                    if (!get_UFTClientNameList().Contains(valueItem))
                        get_UFTClientNameList().Add(valueItem);
                }
            }
        }

        /// <summary>
        /// Reads saved client groups from a file. Names are upper-cased and made unique by
        /// appending a pooled suffix. An entry is kept only when its first '|' part is a known
        /// client id; entries lacking a separator text, or whose second part converts below 1, get
        /// a pooled suffix. Groups with no kept entries are skipped; an exception is logged and
        /// stops the load.
        /// </summary>
        internal void LoadClientGroups(string path)
        {
            try
            {
                if (string.IsNullOrEmpty(path))
                    return;
                if (!File.Exists(path))
                    return;

                var groups = new Dictionary<string, List<string>>();
                UFT_Helper.TryDeserializeFile(path, ref groups);
                if (groups == null || groups.Count == 0)
                    return;

                foreach (var group in groups)
                {
                    if (string.IsNullOrWhiteSpace(group.Key) || group.Value.Count == 0)
                        continue;

                    string groupName = group.Key.ToUpper();
                    var entries = new List<string>();
                    // Example: if GROUP is taken, the loop tries GROUP with one suffix, then with
                    // two, until the name is free.
                    while (get_ClientGroupNames().Contains(groupName))
                        groupName += StringPool.Text(-184045135);

                    foreach (var entry in group.Value)
                    {
                        string value = entry;
                        if (entries.Contains(entry))
                            continue;
                        string[] parts = entry.Split('|');
                        if (!NorenStores.entityStore.ClientIdExist(parts[0]))
                        {
                            UFT_Helper.ShowLogMessage(StringPool.Text(-184045235) + parts[0], string.Empty, LogMsgType.Error);
                            continue;
                        }

                        if (!entry.Contains(StringPool.Text(-184317131)))
                            value = entry + StringPool.Text(-184045213);
                        else if (UFT_Convertor.ConvertStringToLong(parts[1]) < 1)
                            value = parts[0] + StringPool.Text(-184045213);
                        entries.Add(value);
                    }

                    if (entries.Count != 0)
                    {
                        get_ClientGroupNames().Add(groupName);
                        ClientGroups.Add(groupName, entries);
                    }
                }
            }
            catch (Exception e)
            {
                UFT_Helper.LogException(e);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184045190), string.Empty, LogMsgType.Error);
            }
        }

        /// <summary>
        /// Accepts only the item named after the user's privilege description, so UserPrivilege
        /// must be set first; a positive back-office value is logged.
        /// </summary>
        internal void GetRoleHierarchy(ConfigData item)
        {
            if (item == null)
                return;

            if (item.Name != NorenConstants.GetDescription(UserPrivilege))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            set_BackOfficeExp(UFT_Convertor.GetLongValue(item.Data));

            if (NorenStores.userData.get_BackOfficeExp() > 0)
                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184294829)}{NorenStores.userData.get_BackOfficeExp()}",
                    string.Empty, LogMsgType.Error);
        }

        /// <summary>
        /// Same privilege filter as GetRoleHierarchy; values of 0 or less become 1 before logging.
        /// </summary>
        internal void GetRoleHierarchyForSearch(ConfigData item)
        {
            if (item == null)
                return;

            if (item.Name != NorenConstants.GetDescription(UserPrivilege))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            set_SearchControlBackOfficeExp(UFT_Convertor.GetLongValue(item.Data));

            if (get_SearchControlBackOfficeExp() <= 0)
                set_SearchControlBackOfficeExp(1);

            UFT_Helper.ShowLogMessage($"{StringPool.Text(-184045287)}{NorenStores.userData.get_SearchControlBackOfficeExp()}",
                string.Empty, LogMsgType.Error);
        }

        /// <summary>
        /// Keeps the first non-blank value per name; exceptions are swallowed.
        /// </summary>
        public void ReadConfigStringValue(ConfigData item)
        {
            try
            {
                if (item != null && !string.IsNullOrWhiteSpace(item.Name) && !string.IsNullOrWhiteSpace(item.Data) &&
                    !ConfigStringValues.ContainsKey(item.Name))
                    ConfigStringValues.Add(item.Name, item.Data);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Shows basket margins when the data equals a pooled text, setting the flag here and on
        /// NorenStores.userData, which may be another instance. This method does not turn it off.
        /// </summary>
        public void ReadBasketMarginConfig(ConfigData item)
        {
            try
            {
                if (item != null && !string.IsNullOrWhiteSpace(item.Name) && !string.IsNullOrWhiteSpace(item.Data) &&
                    item.Data == StringPool.Text(-184479424))
                {
                    IsBasketMarginVisible = true;
                    if (NorenStores.userData != null)
                        NorenStores.userData.IsBasketMarginVisible = IsBasketMarginVisible;
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Same privilege filter; the data becomes the role's order threshold count.
        /// </summary>
        internal void GetRoleDeOrderThreshold(ConfigData item)
        {
            if (item == null)
                return;

            if (item.Name != NorenConstants.GetDescription(UserPrivilege))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            set_RoleOrdThreshValue(UFT_Convertor.GetIntValue(item.Data));

            UFT_Helper.ShowLogMessage($"{StringPool.Text(-184045254)}{NorenStores.userData.get_RoleOrdThreshValue()}",
                string.Empty, LogMsgType.Error);
        }

        /// <summary>
        /// Same privilege filter; the data becomes _RoleOrdThreshSecs.
        /// </summary>
        internal void GetRoleDeOrderThrshSec(ConfigData item)
        {
            if (item == null)
                return;

            if (item.Name != NorenConstants.GetDescription(UserPrivilege))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            set_RoleOrdThreshSecs(UFT_Convertor.GetIntValue(item.Data));

            UFT_Helper.ShowLogMessage($"{StringPool.Text(-184043816)}{NorenStores.userData.get_RoleOrdThreshSecs()}",
                string.Empty, LogMsgType.Error);
        }

        /// <summary>
        /// Same privilege filter; the data split on '|' replaces UserStatus.
        /// </summary>
        internal void GetRoleUserListHeirarchy(ConfigData item)
        {
            if (item == null)
                return;

            if (item.Name != NorenConstants.GetDescription(UserPrivilege))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            UserStatus = item.Data.Split('|').ToList();
            if (UserStatus == null)
                UserStatus = new List<string>();
            UFT_Helper.ShowLogMessage(StringPool.Text(-184043780) + item.Data, string.Empty, LogMsgType.Error);
        }

        /// <summary>
        /// Routes a '|'-split exchange list to one of two segment keys in ExchGroupAccess by the
        /// item's group; other groups are ignored. Removing before adding lets a later item replace
        /// the earlier list.
        /// </summary>
        internal void GetRoleUserAuth(ConfigData item)
        {
            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            var exchList = item.Data.Split('|').ToList();
            if (exchList == null)
                return;

            if (item.Group == StringPool.Text(-184456992))
            {
                ExchGroupAccess.Remove(StringPool.Text(-184318558));
                ExchGroupAccess.Add(StringPool.Text(-184318558), exchList);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184043888) + item.Data, string.Empty, LogMsgType.Error);
                return;
            }

            if (item.Group == StringPool.Text(-184457085))
            {
                ExchGroupAccess.Remove(StringPool.Text(-184318532));
                ExchGroupAccess.Add(StringPool.Text(-184318532), exchList);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184043851) + item.Data, string.Empty, LogMsgType.Error);
            }
        }

        /// <summary>
        /// The first non-empty value per name is kept.
        /// </summary>
        public void GetRoleReportSearchAllowed(ConfigData item)
        {
            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.Name))
                return;

            if (string.IsNullOrEmpty(item.Data))
                return;

            if (ConfigReportSearchValues != null &&
                !ConfigReportSearchValues.ContainsKey(item.Name) && !string.IsNullOrEmpty(item.Data))
                ConfigReportSearchValues.Add(item.Name, item.Data);
        }

        /// <summary>
        /// Parses and stores the first value per name; later items with the same name are ignored.
        /// </summary>
        public void ReadConfigDoubleValue(ConfigData item)
        {
            if (item == null)
                return;

            if (string.IsNullOrEmpty(item.Name))
                return;
            if (string.IsNullOrEmpty(item.Data))
                return;
            if (ConfigDoubleValues != null && !ConfigDoubleValues.ContainsKey(item.Name))
            {
                if (!string.IsNullOrEmpty(item.Data))
                {
                    double value = UFT_Convertor.GetDoubleValue(item.Data);
                    ConfigDoubleValues.Add(item.Name, value);
                    return;
                }

                ConfigDoubleValues.Add(item.Name, 1);
            }
        }

        /// <summary>
        /// Dispatches one configuration item by name and checks numeric values before storing them;
        /// names not listed are ignored. Most branches log the value they applied. item must not be
        /// null.
        /// </summary>
        internal void ConfigValues(ConfigData item)
        {
            if (item.Name == StringPool.Text(-184043946))
            {
                set_PodTimeout(UFT_Convertor.GetIntValue(item.Data));

                if (get_PodTimeout() <= 0)
                    set_PodTimeout(1);

                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184043908)}{get_PodTimeout()}", string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044003))
            {
                // Negative values reset to the default 2; zero and above are kept.
                var delta = UFT_Convertor.GetDoubleValue(item.Data);

                if (delta < 0)
                    set_DeltaByExposure(2);
                else
                    set_DeltaByExposure(delta);
                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184043988)}{get_DeltaByExposure()}{StringPool.Text(-184298470)}",
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184043979))
            {
                // Example: 120 gives 100, -5 gives 80, 35.5 stays 35.5.
                double per = UFT_Convertor.GetDoubleValue(item.Data);
                if (per < 0)
                    set_VaRMargin(80);
                else if (per > 100)
                {
                    set_VaRMargin(100);
                }
                else
                {
                    set_VaRMargin(per);
                }

                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184043558)}{get_VaRMargin()}{StringPool.Text(-184298470)}",
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184043533))
            {
                // Example: 50000000 is ignored and ConvertLots keeps its value; 300000000 replaces
                // it.
                long con = UFT_Convertor.GetLongValue(item.Data);
                if (con >= 100000000)
                    ConvertLots = con;
                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184043642)}{ConvertLots}", string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184043591))
            {
                set_UserRoleConfig(item.Data);
            }
            else if (item.Name == StringPool.Text(-184043698))
            {
                set_PODTimerEnabled(UFT_Convertor.GetBoolValue(item.Data));
                if (get_PODTimerEnabled())
                    UFT_Helper.ShowLogMessage(StringPool.Text(-184043695), string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184043664))
            {
                if (string.IsNullOrEmpty(item.Data))
                    return;

                POD_Timer_Values = item.Data.Split('|').ToList();
                if (POD_Timer_Values == null)
                {
                    POD_Timer_Values = new List<string>();
                }

                UFT_Helper.ShowLogMessage(StringPool.Text(-184043771) + item.Data, string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184043719))
            {
                if (string.IsNullOrEmpty(item.Data))
                    return;
                AccountId = GeneralConvertor.GetLongValue(item.Data);
                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184044341)}{AccountId}", string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044310))
            {
                if (string.IsNullOrWhiteSpace(item.Data))
                    return;
                IsPropTrader = GeneralConvertor.GetBoolValue(item.Data);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184044304) + (IsPropTrader ? StringPool.Text(-184543328) : StringPool.Text(-184543689)),
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044394))
            {
                if (string.IsNullOrEmpty(item.Data))
                    return;
                ReadInvRedirectionClients(item.Data);
                UFT_Helper.ShowLogMessage(StringPool.Text(-184044357) + item.Data, string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044451))
            {
                if (string.IsNullOrEmpty(item.Data))
                    return;
                RestrictedColor = item.Data;
                UFT_Helper.ShowLogMessage(StringPool.Text(-184044447) + RestrictedColor, string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044517))
            {
                // Only data containing a separator text is split; the first two '|' parts become
                // OrdThreshValue and OrdThreshSecs, so 7|20 gives 7 and 20.
                if (string.IsNullOrEmpty(item.Data) || !item.Data.Contains(StringPool.Text(-184317131)))
                    return;
                var e = item.Data.Split('|');
                OrdThreshValue = GeneralConvertor.GetIntValue(e[0]);
                OrdThreshSecs = GeneralConvertor.GetIntValue(e[1]);
                UFT_Helper.ShowLogMessage($"{StringPool.Text(-184044500)}{OrdThreshValue}{StringPool.Text(-184044094)}{OrdThreshSecs}",
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044052))
            {
                if (string.IsNullOrWhiteSpace(item.Data))
                    return;
                // Sets the static OrderBroker.bEnblLocId rather than a field of this object.
                OrderBroker.bEnblLocId = GeneralConvertor.GetBoolValue(item.Data);
                UFT_Helper.ShowLogMessage(
                    StringPool.Text(-184044045) + (OrderBroker.bEnblLocId ? StringPool.Text(-184543328) : StringPool.Text(-184543689)),
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044143))
            {
                // Cleared first, so blank data leaves no per-product limits. Data with '|' is read
                // as key|value pairs separated by ',', e.g. A|10,B|20 gives {A:10, B:20} with the
                // first value per key kept; otherwise the data is one limit in LimitRaisingValue,
                // negatives raised to 0.
                LimitRaising.Clear();
                if (string.IsNullOrWhiteSpace(item.Data))
                    return;
                UFT_Helper.ShowLogMessage(StringPool.Text(-184044103) + item.Data, string.Empty, LogMsgType.Error);

                if (item.Data.Contains('|'))
                {
                    var strList = item.Data.Split(',');
                    if (strList == null)
                        return;
                    foreach (var prodValue in strList)
                    {
                        var keyValuesArr = prodValue.Split('|');
                        if (keyValuesArr != null && keyValuesArr.Length == 2)
                            LimitRaising.TryAdd(keyValuesArr[0], GeneralConvertor.GetLongValue(keyValuesArr[1]));
                    }

                    return;
                }

                var value = GeneralConvertor.GetLongValue(item.Data);
                LimitRaisingValue = value > 0 ? value : 0;
            }
            else if (item.Name == StringPool.Text(-184044198))
            {
                if (string.IsNullOrWhiteSpace(item.Data))
                    return;
                IsLimitRaisingEnable = GeneralConvertor.GetBoolValue(item.Data);
                UFT_Helper.ShowLogMessage(
                    StringPool.Text(-184044190) + (IsLimitRaisingEnable ? StringPool.Text(-184543328) : StringPool.Text(-184543689)),
                    string.Empty, LogMsgType.Error);
            }
            else if (item.Name == StringPool.Text(-184044274))
            {
                // Replaces the AMO timings; bad JSON gives an empty list, but a time in the wrong
                // format throws FormatException out of this method.
                AmoTimings = ParseAmoTimings(item.Data);
            }
        }

        /// <summary>
        /// Reads a JSON array of exchange timings with case-sensitive property names. An exchange
        /// value may carry a '|' suffix, which is cut off; IsSpecial is true when the suffix equals
        /// a pooled text, ignoring case. Both times use one exact format with the invariant
        /// culture. Null or empty JSON results give an empty list.
        /// </summary>
        private static IReadOnlyList<ExchAmoTick> ParseAmoTimings(string data)
        {
            if (string.IsNullOrWhiteSpace(data))
                return Array.Empty<ExchAmoTick>();

            List<ExchTimeAmo> timings;
            try
            {
                var options = new JsonSerializerOptions { PropertyNameCaseInsensitive = false };
                timings = JsonSerializer.Deserialize<List<ExchTimeAmo>>(data, options);
            }
            catch (JsonException)
            {
                return Array.Empty<ExchAmoTick>();
            }

            if (timings == null || timings.Count == 0)
                return Array.Empty<ExchAmoTick>();

            var result = new List<ExchAmoTick>(timings.Count);
            foreach (var timing in timings)
            {
                string exch = timing.Exch;
                bool isSpecial = false;
                int index = exch.IndexOf('|');
                if (index >= 0)
                {
                    string suffix = exch.Substring(index + 1);
                    exch = exch.Substring(0, index);
                    isSpecial = suffix.Equals(StringPool.Text(-184044270), StringComparison.OrdinalIgnoreCase);
                }

                result.Add(new ExchAmoTick(exch,
                    TimeOnly.ParseExact(timing.BeforeMkt, StringPool.Text(-184044255), CultureInfo.InvariantCulture, DateTimeStyles.None),
                    TimeOnly.ParseExact(timing.AfterMkt, StringPool.Text(-184044255), CultureInfo.InvariantCulture, DateTimeStyles.None),
                    isSpecial));
            }

            return result;
        }

        /// <summary>
        /// Moves the algo default order type to the front of list in place; only the OrderType
        /// preference applies and no account key is used.
        /// </summary>
        public List<string> ApplyAlgoExchPreference(string exchSeg, UFTConstants.PrefType prefType, List<string> list)
        {
            if (string.IsNullOrEmpty(exchSeg) || list?.Count <= 0)
                return list;
            if (!AlgoExchPreference.ContainsKey(exchSeg))
                return list;

            ExchPrefValues pref = AlgoExchPreference[exchSeg];
            if (prefType == UFTConstants.PrefType.OrderType && list.Contains(pref.defOrderType))
            {
                list.Remove(pref.defOrderType);
                list.Insert(0, pref.defOrderType);
            }

            return list;
        }

        /// <summary>
        /// Stores the limit from any named item with data; a later item overwrites it.
        /// </summary>
        public void ReadProdDeltaQtyLimit(ConfigData item)
        {
            if (item == null)
                return;
            if (string.IsNullOrEmpty(item.Name))
                return;
            if (string.IsNullOrEmpty(item.Data))
                return;
            UserProdDeltaQtyLimit = UFT_Convertor.GetLongValue(item.Data);
        }

        /// <summary>
        /// Dispatches additional configuration by name. The map-style values split entries on '|'
        /// and key from values on ':'; a malformed entry or duplicate key throws and is swallowed,
        /// leaving the earlier value. Example for the scrip groups: G1:a^b|G2:c gives {G1:[a, b],
        /// G2:[c]}.
        /// </summary>
        public void ReadAdditionalConfig(ConfigData item)
        {
            try
            {
                if (item == null)
                    return;

                if (string.IsNullOrWhiteSpace(item.Data))
                    return;

                if (item.Name == StringPool.Text(-184044227))
                {
                    ScripsPrefGroups = item.Data.Split('|')
                        .Select(entry => entry.Split(':'))
                        .ToDictionary(parts => parts[0], parts => parts[1].Split('^').ToList());
                    UFT_Helper.ShowLogMessage(StringPool.Text(-184042815) + item.Data, string.Empty, LogMsgType.Error);
                }
                else if (item.Name.Contains(StringPool.Text(-184042793)))
                {
                    string key = item.Name.Replace(StringPool.Text(-184042793), string.Empty);
                    string[] times = item.Data.Split('|');
                    var scheduled = new List<DateTime>();
                    foreach (var time in times)
                    {
                        DateTime parsed = DateTime.ParseExact(time, StringPool.Text(-184042779), CultureInfo.InvariantCulture);
                        scheduled.Add(DateTime.Today.Add(parsed.TimeOfDay));
                    }

                    ScheduledTimes[key] = scheduled;
                }
                else if (item.Name == StringPool.Text(-184042754))
                {
                    set_ValidSymsPre(item.Data.Split('|')
                        .Select(entry => entry.Split(':'))
                        .ToDictionary(parts => parts[0], parts => parts[1].Split(',').ToList()));
                    UFT_Helper.ShowLogMessage(StringPool.Text(-184042873) + item.Data, string.Empty, LogMsgType.Error);
                }
                else if (item.Name == StringPool.Text(-184042844))
                {
                    // Values get the same ConvertProduct step that BuildExchProducts applies to
                    // EnabledProdTypes.
                    set_ExchProdMarginParamater(item.Data.Split('|')
                        .Select(entry => entry.Split(':'))
                        .ToDictionary(parts => parts[0],
                            parts => parts[1].Split(',')
                                .Select(prod => ExchProd_Data.ConvertProduct(prod, UFTDataForm.Code)).ToList()));
                    UFT_Helper.ShowLogMessage(StringPool.Text(-184042931) + item.Data, string.Empty, LogMsgType.Error);
                }
                else if (item.Name == StringPool.Text(-184042904))
                {
                    // The three algo items are handed to AlgoQuickStore unparsed.
                    AlgoQuickStore.ReadAlgoKeyValue(item.Data);
                }
                else if (item.Name == StringPool.Text(-184042884))
                {
                    AlgoQuickStore.ReadAlgoTimeValue(item.Data);
                }
                else if (item.Name == StringPool.Text(-184042993))
                {
                    AlgoQuickStore.ReadAlgoExchValue(item.Data);
                }
                else if (item.Name == StringPool.Text(-184042985))
                {
                    AlgoLimitValue = UFT_Convertor.GetLongValue(item.Data);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Quote segments: the group name goes first only when at least one of its two segments is
        /// enabled, followed by up to four more enabled segments in fixed order.
        /// </summary>
        public List<string> GetQuoteExchSegs()
        {
            List<string> list = new List<string>();
            if (IsExchSegEnabled(StringPool.Text(-184318558)))
                list.Add(StringPool.Text(-184318558));
            if (IsExchSegEnabled(StringPool.Text(-184318532)))
                list.Add(StringPool.Text(-184318532));
            if (list.Count > 0)
                list.Insert(0, StringPool.Text(-184313188));
            if (IsExchSegEnabled(StringPool.Text(-184297742)))
                list.Add(StringPool.Text(-184297742));
            if (IsExchSegEnabled(StringPool.Text(-184355942)))
                list.Add(StringPool.Text(-184355942));
            if (IsExchSegEnabled(StringPool.Text(-184355948)))
                list.Add(StringPool.Text(-184355948));
            if (IsExchSegEnabled(StringPool.Text(-184355972)))
                list.Add(StringPool.Text(-184355972));
            return list;
        }

        /// <summary>
        /// Same as GetQuoteExchSegs but without one of the extra segments.
        /// </summary>
        public List<string> GetSearchExchSegs()
        {
            List<string> list = new List<string>();
            if (IsExchSegEnabled(StringPool.Text(-184318558)))
                list.Add(StringPool.Text(-184318558));
            if (IsExchSegEnabled(StringPool.Text(-184318532)))
                list.Add(StringPool.Text(-184318532));
            if (list.Count > 0)
                list.Insert(0, StringPool.Text(-184313188));
            if (IsExchSegEnabled(StringPool.Text(-184297742)))
                list.Add(StringPool.Text(-184297742));
            if (IsExchSegEnabled(StringPool.Text(-184355948)))
                list.Add(StringPool.Text(-184355948));
            if (IsExchSegEnabled(StringPool.Text(-184355972)))
                list.Add(StringPool.Text(-184355972));
            return list;
        }

        /// <summary>
        /// On the UI thread, sets the static IsUserStoreFlagSet when a UserDataStore arrives with a
        /// pooled name and data; errors and other stores are ignored, and exceptions are logged.
        /// </summary>
        internal void OnUserDataStoreResponse(IExtensible info, bool isError, byte[] out1, byte[] out2)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (isError)
                        return;
                    var store = info as UserDataStore;
                    if (store == null)
                        return;
                    if (store.Name == StringPool.Text(-184455784) && store.Data == StringPool.Text(-184301677))
                    {
                        IsUserStoreFlagSet = true;
                        UFT_Helper.ShowLogMessage(StringPool.Text(-184044832), string.Empty, LogMsgType.Error);
                    }
                }
                catch (Exception e)
                {
                    UFT_Helper.LogException(e);
                }
            });
        }

        /// <summary>
        /// Copy of UserExchSegs without the one pooled segment that GetExchSegmentList(mode) also
        /// removes.
        /// </summary>
        public List<string> GetExchSegmentList()
        {
            List<string> list = new List<string>();
            list.AddRange(UserExchSegs);
            if (list.Contains(StringPool.Text(-184312051)))
                list.Remove(StringPool.Text(-184312051));
            return list;
        }

        /// <summary>
        /// AMO window for one exchange as ParseAmoTimings builds it: the exchange without its
        /// suffix, the before- and after-market times, and whether the suffix marked it special.
        /// </summary>
        public sealed record ExchAmoTick(string Exch, TimeOnly BeforeMkt, TimeOnly AfterMkt, bool IsSpecial);
    }
}
