using System.Collections.Generic;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        /// <summary>
        /// Exchanges and segments of prospect (not yet listed) markets the login reply grants on
        /// top of the known ones; account ids naming them are valid.
        /// </summary>
        public List<string> lstProspectExch = new List<string>();
        public List<string> lstProspectSegm = new List<string>();

        /// <summary>
        /// The option greeks model per "exchange_greek" key, the CDS contract multiplier per long
        /// name and the extra login information by name, as the configuration delivers them.
        /// </summary>
        public Dictionary<string, string> NCADictGreeks = new Dictionary<string, string>();
        public Dictionary<string, double> dictCDSExchangeLookup = new Dictionary<string, double>();
        public Dictionary<string, string> dictLoginAdditionalInfo = new Dictionary<string, string>();

        /// <summary>
        /// The "all accounts" order mode is offered to users who trade for more than one account.
        /// </summary>
        public bool IsAllAccountsAllowed()
        {
            return NorenStores.entityStore?.GetAccounts()?.Count > 1;
        }

        /// <summary>
        /// Whether the settings are backed up (the user's setting; off unless turned on).
        /// </summary>
        public static bool IsBackupEnabled => NorenStores.settingsStore.GetValue(nameof(IsBackupEnabled), false);

        /// <summary>
        /// The script-login settings of the user's settings (the "SCRIPT LOGIN" commands launch the
        /// external script with them): token key and URL token of the first launcher (ajef/ahjt),
        /// token key, URL, secondary pattern and URL token of the second (ahjo/ahjp/ahjr/ahjs).
        /// Empty when the setting was not received.
        /// </summary>
        public string ajef() => GetUserSetting(nameof(ajef));
        public string ahjt() => GetUserSetting(nameof(ahjt));
        public string ahjo() => GetUserSetting(nameof(ahjo));
        public string ahjp() => GetUserSetting(nameof(ahjp));
        public string ahjr() => GetUserSetting(nameof(ahjr));
        public string ahjs() => GetUserSetting(nameof(ahjs));

        /// <summary>
        /// The keys of the secure link launcher (SecureUrlLancher), from the user's settings: the
        /// app titles opened through the bridge (comma separated), the one-click API key and
        /// service-provider address, the client codes on NSE, BSE and MCX and the launch address of
        /// the other apps. Empty when the setting was not received.
        /// </summary>
        public List<string> BridgeApps => GetUserSetting(nameof(BridgeApps)).Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries).ToList();
        public string GetApiKey() => GetUserSetting("ApiKey");
        public string GetSpId() => GetUserSetting("SpId");
        public string GetNseClientCode() => GetUserSetting("NseClientCode");
        public string GetBseClientCode() => GetUserSetting("BseClientCode");
        public string GetMcxClientCode() => GetUserSetting("McxClientCode");
        public string GetLaunchApi() => GetUserSetting("LaunchApi");

        /// <summary>
        /// The order OTP (OTPValidateViewModel): seconds an OTP stays valid (ahfz) and wrong tries
        /// allowed (ahfy), from the user's settings; 60 seconds and 3 tries when not received.
        /// </summary>
        public int ahfz => int.TryParse(GetUserSetting(nameof(ahfz)), out int secs) && secs > 0 ? secs : 60;
        public int ahfy => int.TryParse(GetUserSetting(nameof(ahfy)), out int tries) && tries > 0 ? tries : 3;
        /// <summary>
        /// The order sides an entry form offers for the exchange segment, as the screens show them
        /// (BUY, SELL). Every segment trades both sides.
        /// </summary>
        public List<string> GetTransTypes(string exchSeg)
        {
            return GetTransTypes(true, exchSeg);
        }

        /// <summary>
        /// The order sides for the segment with the form's own side first, so a buy form selects
        /// BUY and a sell form SELL when it takes the first entry.
        /// </summary>
        public List<string> GetTransTypes(bool isBuy, string exchSeg)
        {
            string buy = SyreVex.GeneralConvertor.GetUITransType(MilaBex.UFT_Convertor.OES_BUY);
            string sell = SyreVex.GeneralConvertor.GetUITransType(MilaBex.UFT_Convertor.OES_SELL);
            return isBuy ? new List<string> { buy, sell } : new List<string> { sell, buy };
        }

        /// <summary>
        /// The alert types the trigger order entry offers; the entry form fills the list with its
        /// alert types the first time it loads, and every form shares it for the session.
        /// </summary>
        private readonly List<string> enabledAlertTypes = new List<string>();

        public List<string> GetEnabledAlertTypes()
        {
            return enabledAlertTypes;
        }

        /// <summary>
        /// The user's exchanges of a market segment, by ExchangePref's segment of each exchange
        /// ("CM" gives NSE and BSE when both are enabled); empty for an unknown segment.
        /// </summary>
        public List<string> GetExgOfSegment(string segment)
        {
            var exchanges = new List<string>();
            if (string.IsNullOrEmpty(segment) || UserExchs == null)
                return exchanges;
            foreach (string exchange in UserExchs)
            {
                if (string.Equals(SyreVex.ExchangePref.GetSegment(exchange), segment.Trim(), System.StringComparison.OrdinalIgnoreCase))
                    exchanges.Add(exchange);
            }
            return exchanges;
        }

        /// <summary>
        /// The target sub ids kept for the account (the NorenTargetSubId lists); empty when the
        /// account has none or the lists are not loaded.
        /// </summary>
        public List<string> GetTargetSubIds(string accId)
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            if (lists == null || string.IsNullOrEmpty(accId) || !lists.TryGetValue(accId, out var subIds) || subIds == null)
                return new List<string>();
            return new List<string>(subIds);
        }

        /// <summary>
        /// The keys of the lists (e.g. UFTConstants.Nrl_Outstanding) the window being opened was
        /// invoked from; the accept/reject window keeps the invoking form in the invoke list then.
        /// </summary>
        public List<string> InvokeFromList = new List<string>();

        /// <summary>
        /// The exchanges of the user for a segment ("CM") or for the segment of an exchange
        /// ("NSE"), as the scrip search boxes of the holdings windows filter on.
        /// </summary>
        public List<string> GetExchListByPE(string exchOrSegment)
        {
            string segment = SyreVex.ExchangePref.IsValidExhName(exchOrSegment) ? SyreVex.ExchangePref.GetSegment(exchOrSegment) : exchOrSegment;
            return GetExgOfSegment(segment);
        }

        /// <summary>
        /// The exchanges the holdings window offers: the user's cash exchanges (the segment of
        /// NSE); its scrip-wise mode selects the first.
        /// </summary>
        public List<string> GetCashExchanges()
        {
            return GetExchListByPE(MilaBex.Constants.NFO_CashExch);
        }

        /// <summary>
        /// True when the user has an authenticator (TOTP) key (PrevQRValue, from SendGetPrevQR); the
        /// EDIS handshake then tells the server so.
        /// </summary>
        public bool isTOTPsetForMF()
        {
            return !string.IsNullOrEmpty(PrevQRValue);
        }

        /// <summary>
        /// Whether the EDIS handshake of the holdings window asks for the scrip symbol
        /// ("|txtsymbol="); off unless set.
        /// </summary>
        public bool EdisSymbolInHandshake;

        public bool IsEdisSymbolInHandshake()
        {
            return EdisSymbolInHandshake;
        }

        /// <summary>
        /// The access types the dealer window offers (all the access types the admin may give),
        /// rebuilt from the limited list each time a dealer is shown (RevertToPreviousAccessTypes).
        /// A field, as the window passes it by ref.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> GetBranchedAccessTypes = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>
        /// The access types of the logged-in user, the most a non-admin may give a dealer.
        /// </summary>
        public List<string> GetBranchedLimitedAccessTypes => AccessTypes ?? new List<string>();

        /// <summary>
        /// Restores the offered access types to the previous (limited) list before a dealer's own
        /// types are selected again.
        /// </summary>
        public void RevertToPreviousAccessTypes(List<string> previous, ref System.Collections.ObjectModel.ObservableCollection<string> accessTypes)
        {
            accessTypes ??= new System.Collections.ObjectModel.ObservableCollection<string>();
            accessTypes.Clear();
            foreach (string accessType in previous ?? new List<string>())
            {
                if (!string.IsNullOrWhiteSpace(accessType) && !accessTypes.Contains(accessType))
                    accessTypes.Add(accessType);
            }
        }

        /// <summary>
        /// The branch alert percentage (of the surveillance levels' base values); 100 keeps the
        /// levels at their base values.
        /// </summary>
        public double BRN_AlertPercentage = 100.0;

        public double GetBRN_AlertPercentage()
        {
            return BRN_AlertPercentage;
        }

        /// <summary>
        /// The exchange segment the positions of the surveillance window are asked for
        /// (ExchangePref.AllExchs: every exchange of the user).
        /// </summary>
        public string Postion = SyreVex.ExchangePref.AllExchs;

        /// <summary>
        /// The exchanges the positions are asked for (Postion narrowed to the user's exchanges).
        /// </summary>
        public List<string> PositionExchSegs => ExchProd_Data.GetExchangeList(Postion ?? SyreVex.ExchangePref.AllExchs);

        /// <summary>
        /// True for an exchange segment of the first derivatives group (NFO) that the user trades.
        /// </summary>
        public bool IsGroup1ProdEnabled(string exchSeg)
        {
            return exchSeg == MilaBex.Constants.NFO_DerExch_GRP1 && UserExchs != null && UserExchs.Contains(exchSeg);
        }

        /// <summary>
        /// The user's order preferences by exchange (or exchange and level), such as the
        /// disclosed quantity rules DataValidator.GetDefaultDisclosedQty applies: the preferences
        /// loaded from the settings (ExchPreferenceKey) that the order tab edits and saves.
        /// </summary>
        public Dictionary<string, ExchPrefValues> ExchPrefs => ExchPreference;

        /// <summary>
        /// The session's minimum order value (quantity times price) that
        /// DataValidator.CheckMinOrderValue enforces; 0 sets no minimum. Not yet filled from the
        /// config reply (its key is unknown).
        /// </summary>
        public long MinOrderValue;
        /// <summary>
        /// The exchange segments on which cover and bracket orders are allowed: those whose
        /// products include the CO or BO product.
        /// </summary>
        public List<string> isCOTAllowed => UserExchSegs == null ? new List<string>()
            : UserExchSegs.Where(seg => GetProductTypes(seg, false).Any(p => p == UFTConstants.proCO || p == UFTConstants.proBO)).ToList();

        /// <summary>
        /// The exchange segment an order of an interop position goes to: the default segment
        /// configured for it, else the segment itself.
        /// </summary>
        public string GetInteropExchange(string exchSeg)
        {
            if (!string.IsNullOrEmpty(exchSeg) && DefaultExchSegs != null && DefaultExchSegs.TryGetValue(exchSeg, out string seg) && !string.IsNullOrEmpty(seg))
                return seg;
            return exchSeg;
        }

        /// <summary>
        /// Most lots one straddle leg order may have; 0 or less: no limit. Not filled from the
        /// config reply (its key is not known in this build).
        /// </summary>
        public long MaxStraddleLegLots;

        /// <summary>
        /// The watch-group window reads its index-pairs instruction file only with this setting on.
        /// </summary>
        public bool IsTreeExpr => NorenStores.settingsStore.GetValue(nameof(IsTreeExpr), false);

        /// <summary>
        /// True for a derivative segment (futures and options, currency, commodity).
        /// </summary>
        public bool IsExchClassificationDer(string exchSeg)
        {
            string segment = SyreVex.ExchangePref.GetSegment(exchSeg);
            return segment == "FO" || segment == "CD" || segment == "COM";
        }

        /// <summary>
        /// True for a combined (interop) segment whose positions are made of child orders on the
        /// real segments.
        /// </summary>
        public bool IsExchClassificationAbs(string exchSeg)
        {
            return !string.IsNullOrEmpty(exchSeg) && InteropExchs != null && InteropExchs.Contains(exchSeg);
        }

        /// <summary>
        /// All product types the user has.
        /// </summary>
        public List<string> getExchProdList => EnabledProdTypes == null ? null : new List<string>(EnabledProdTypes);

        /// <summary>
        /// The user's futures-and-options and commodity segments.
        /// </summary>
        public List<string> getExchProdList_MCX_F_O => UserExchSegs == null ? new List<string>()
            : UserExchSegs.Where(seg => SyreVex.ExchangePref.GetSegment(seg) == "FO" || SyreVex.ExchangePref.GetSegment(seg) == "COM").ToList();

        /// <summary>
        /// True for one of the user's own segments, or the futures pseudo segment of the positions
        /// request.
        /// </summary>
        public bool IsvalidUProduct(string exchSeg)
        {
            return exchSeg == nameof(MilaBex.NorenConstants.ExchProd_Types.FUTURES) || (UserExchSegs != null && UserExchSegs.Contains(exchSeg));
        }

        /// <summary>
        /// The products of a product group on an exchange, a segment group or every exchange
        /// (ExchProd_Data.ALL): the first group holds the regular (non-special) products, the
        /// second the special ones, each product once.
        /// </summary>
        public List<string> GetExchangeProducts(string exchange, bool isFirstGroup)
        {
            IEnumerable<string> segs = exchange == ExchProd_Data.ALL ? (UserExchSegs ?? new List<string>())
                : (ExchProd_Data.GetSegmentGroupMembers(exchange) ?? new List<string> { exchange });
            var products = new List<string>();
            foreach (string seg in segs)
            {
                foreach (string prod in GetProductTypes(seg, !isFirstGroup))
                {
                    if (!products.Contains(prod)) products.Add(prod);
                }
            }
            return products;
        }

        /// <summary>
        /// Broker collateral is left out of a holding's salable quantity (a user setting; off by
        /// default, so the collateral counts). Not yet filled from the config reply (its key is
        /// unknown).
        /// </summary>
        public bool ExcludeBrokerCollateral;

        public bool IsBrokerCollateralExcluded()
        {
            return ExcludeBrokerCollateral;
        }

        /// <summary>
        /// True for an SBU user on one of its enabled segments (such users convert no positions
        /// from the positions tree).
        /// </summary>
        public bool IsSBOUser(string exchSeg)
        {
            return UserPrivilege == MilaBex.NorenConstants.UserPrev.SBU && IsExchSegEnabled(exchSeg);
        }

        /// <summary>
        /// The order book's optional buttons and menu entries the configuration enables
        /// (UFTConstants.BTN_* names); empty until set, which leaves them hidden. Not yet filled from
        /// the config reply (its key is unknown).
        /// </summary>
        public List<string> ObBtnConfig = new List<string>();
        public List<string> ObMenuConfig = new List<string>();

        /// <summary>
        /// The user's exchanges of an exchange group (a segment group's composite name); empty for
        /// any other text.
        /// </summary>
        public List<string> GetExchanges(string group)
        {
            var members = ExchProd_Data.GetSegmentGroupMembers(group);
            return members == null ? new List<string>() : members.Where(IsExchSegEnabled).ToList();
        }

        /// <summary>
        /// The products of the enabled member exchanges of a segment group, each product once.
        /// </summary>
        public List<string> GetSegmentGroupProducts(string group)
        {
            var products = new List<string>();
            foreach (string seg in ExchProd_Data.GetSegmentGroupMembers(group) ?? new List<string>())
            {
                if (!IsExchSegEnabled(seg)) continue;
                foreach (string prod in GetProductTypes(seg, UFTConstants.OrderMode.Regular, false, false, false, string.Empty))
                {
                    if (!products.Contains(prod)) products.Add(prod);
                }
            }
            return products;
        }
    }
}
