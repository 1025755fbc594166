using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;
using MilaBex;

namespace SyvaDex
{
    /// <summary>
    /// The members of UFTConstants that the callers use and no other part declares.
    /// </summary>
    public static partial class UFTConstants
    {
        // Colours of the buy and sell forms and of the status texts (colour names for the converters).
        public static readonly Brush BuyColor = Brushes.RoyalBlue;
        public static readonly Brush SellColor = Brushes.Firebrick;
        public const string ClosedStatusColor = CONST_ID_RED;
        public const string OpenStatusColor = CONST_ID_GREEN;
        public const string dnaPrimaryColor = "#FF1E88E5";

        // Images beside the executable (null when missing): the up/down marker of a price change.
        public static readonly ImageSource UpArrowIcon = UFT_Helper.GetImageSourceFormSVG("UpArrow.png");
        public static readonly ImageSource DownArrowIcon = UFT_Helper.GetImageSourceFormSVG("DownArrow.png");
        public static readonly ImageSource DefaultSpotRateIcon = UFT_Helper.GetImageSourceFormSVG("SpotRate.png");

        // Number formats: DecimalFormats by decimal places.
        public static readonly string[] DecimalFormats = { "0", "0.0", "0.00", "0.000", "0.0000", "0.00000", "0.000000" };
        public static readonly CultureInfo NumberFormatCulture = CultureInfo.InvariantCulture;
        public const string FormatString_1 = "#,##0";
        public const string FormatString_2 = "0.00";
        public const string ThousandSeparator = "#,##0";
        public const string Rs_2DecNum = "{0:N2}";
        public const string DecimalFmt = "0.00";
        public const string DigPriceFmt = "0.0000";
        public const string FMT_MARGIN_STATUS = "{0} {1} {2} {3} {4}";
        public const string Msg_SLNotAllowedFormat = nameof(Msg_SLNotAllowedFormat) + " {0}";
        public const string Msg_ConversionNotAllowedFormat = nameof(Msg_ConversionNotAllowedFormat) + " {0}";

        // Separators of keys and labels (KeySeparator and VarConnector texts are split on '|').
        public const string KeySeparator = "|";
        public const string Slash = "/";
        public const string VarConnector = "|";
        public const string NEARBY_LBL_SEP = " ";

        // Order values as the API layer sends them (side letters from NorenConstants.TransType) and the kinds the order screens switch on.
        public static readonly string CNT_BUY = MilaBex.NorenConstants.TransType.Buy.GetDescription();
        public static readonly string CNT_SELL = MilaBex.NorenConstants.TransType.Sell.GetDescription();

        /// <summary>Price types as the order screens list them ("SL-LMT", "SL-MKT", "MKT").</summary>
        public static class OrderType
        {
            public const string MKT = "MKT";
            public const string SL_LMT = "SL-LMT";
            public const string SL_MKT = "SL-MKT";
        }

        // The bracket entry's order types (BracketOrderEntryViewModel), as the server names them: a
        // priced order, its market (-tm) twin, and the two that take a trigger.
        public const string SPDG = NorenConstants.PriceTypeLimit;
        public const string SPDGtm = OrderType.MKT;
        public const string MPDG = OrderType.SL_LMT;
        public const string MPDGTM = OrderType.SL_MKT;

        // What the stop-loss entry's price and quantity boxes start with (CreateSLViewModel parses it).
        public const string SLPriceStrConstant = "0";

        /// <summary>Client or own (pro) order: the CustFirm value.</summary>
        public static class CustFirmType
        {
            public const string CLIENT = nameof(CLIENT);
            public const string PRO = nameof(PRO);
        }

        /// <summary>How a BLU basket's lines are worked (BasketLogic).</summary>
        public static class OrderLogic
        {
            public const string BASKET = nameof(BASKET);
            public const string CHAIN = nameof(CHAIN);
            public const string LINE = nameof(LINE);
        }

        /// <summary>Exchange segments the order screens tell apart, by their exchange names.</summary>
        public static class ExchangeSegment
        {
            public const string NSE = nameof(NSE);
            public const string NFO = nameof(NFO);
            public const string BFO = nameof(BFO);
            public const string MCX = nameof(MCX);
            public const string MFO = nameof(MFO);
        }

        /// <summary>The OFS segment, the one the OFS entry offers and modifies on (OFSOrdEntryViewModel).</summary>
        public const string wX4 = ExchangeSegment.NSE;

        // Folders and file names of the program's own files.
        public const string LOG_PATH = "Logs";
        public const string SettingsBkupFolder = "SettingsBackup";
        public static string CommonAppDataDirectory => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), APP_NAME);
        public const string UserDataFolder = "UserData";
        public static string SysDrvLocalAppData => Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData) + FOLDER_PATH_SEPERATER;
        public static string pn_dirNameDATA => APP_NAME + FOLDER_PATH_SEPERATER;
        public const string WebLinkXmlName = "WebLinks.xml";
        public const string IndexPairsFileName = "IndexPairs.txt";
        public const string STRATEGYFILES_FILENAME = "OptionStrategies.json";
        public const string WatchFileExt = ".mwl";
        public const string MCXupload = ".csv";
        public const string ExportFileName = "WatchList" + WatchFileExt;
        public const string ExportFilter = "Watch list (*" + WatchFileExt + ")|*" + WatchFileExt;
        public const string ImportFilter = ExportFilter + "|All files (*.*)|*.*";

        // Keys, tags, codes and texts whose values the code does not give. The program's own keys
        // (settings, layouts, events, request tags) are the constant's name; for a text or code of the
        // server's that the code hides, the constant's name stands in for it, as the hidden-string
        // stand-in does for an id: no text is guessed.
        public static class UFT_Features
        {
            public const string DisableModifyCutSL = nameof(DisableModifyCutSL);
        }
        public const string AbbrOption_GetDescription = nameof(AbbrOption_GetDescription);
        public const string ACCEPT_PARTIAL_FILL = nameof(ACCEPT_PARTIAL_FILL);
        public const string ACCOUNTIDISNOTCURRENT = nameof(ACCOUNTIDISNOTCURRENT);
        public const string AccountProperty = "Account";
        public const string AcctAndGrpProperty = nameof(AcctAndGrpProperty);
        public const string AddQuerySuffix = nameof(AddQuerySuffix);
        public const string AdminGrpName = nameof(AdminGrpName);
        public const string AGGR_NOT_POS = nameof(AGGR_NOT_POS);
        public const string aHideShowNewToolbar = nameof(aHideShowNewToolbar);
        public const string All = nameof(All);
        public const string AllOrdPriceLimNotAllowed = nameof(AllOrdPriceLimNotAllowed);
        public const string AMO = nameof(AMO);
        public const string appliesto_1 = nameof(appliesto_1);
        public const string appliesto_2 = nameof(appliesto_2);
        public const string appliesto_3 = nameof(appliesto_3);
        public const string AUCModeMarket = nameof(AUCModeMarket);
        public const string Auto_UnitChange = nameof(Auto_UnitChange);
        public const string BasketOrderIdProperty = "BasketOrdId";
        public const string BlankRowSpec = nameof(BlankRowSpec);
        public const string BluHalt = nameof(BluHalt);
        public const string BluViewDirectEvent = nameof(BluViewDirectEvent);
        public const string BluViewDirectEvent_Put = nameof(BluViewDirectEvent_Put);
        /// <summary>The bracket order's product code (the bulk order book's "B"), which the bracket entry sends.</summary>
        public const string BO_PRODUCT = "B";
        public const string BrireniaLogStr = nameof(BrireniaLogStr);
        public const string BrokerProperty = nameof(BrokerProperty);
        public const string BSX = nameof(BSX);
        public const string BTN_CancelPendingStopLossOrder = nameof(BTN_CancelPendingStopLossOrder);
        public const string BTN_CancelPendingTradeLinkedStopLoss = nameof(BTN_CancelPendingTradeLinkedStopLoss);
        public const string BTN_RecoverOrders = nameof(BTN_RecoverOrders);
        // The buy side the iceberg entry keeps outside NSE cash: BUY, the screen text of its side list (UserData.GetTransTypes), which placing and IsBuyTransaction read as a buy.
        public const string Buy_AMO = "BUY";
        public const string BUY_CALL = nameof(BUY_CALL);
        public const string BUY_PUT = nameof(BUY_PUT);
        // The buy side of a BLU book row (its TransType, the screen text BUY), as the view-basket action compares it.
        public const string BUYOrderType_GetDescription = ablu;
        public const string CachedFavoriteScrips = nameof(CachedFavoriteScrips);
        public const string CannotDeleteAdminGrpMsg = nameof(CannotDeleteAdminGrpMsg);
        public const string CannotRenameAdminGrpMsg = nameof(CannotRenameAdminGrpMsg);
        public const string cap_warning = nameof(cap_warning);
        public const string CAPTURE_AUTO_LOG = nameof(CAPTURE_AUTO_LOG);
        public const string CashfutureastheUnderlying_Ask = nameof(CashfutureastheUnderlying_Ask);
        public const string CashfutureastheUnderlying_Bid = nameof(CashfutureastheUnderlying_Bid);
        public const string CashfutureastheUnderlying_LTP = nameof(CashfutureastheUnderlying_LTP);
        public const string CE = nameof(CE);
        public const string Chart_Switch = nameof(Chart_Switch);
        public const string ChgInLmt = nameof(ChgInLmt);
        public const string CNTWEB = nameof(CNTWEB);
        public const string ColStatus = nameof(ColStatus);
        public const string ConfigKey_20Dep_CompactMode = nameof(ConfigKey_20Dep_CompactMode);
        // The confirm-before-cancel preference, as the order settings tab (TabOrderVModel) saves it.
        public const string CONST_STR_APP_CFRM_BEFORE_CANCEL = PrefCanclConfirm;
        public const string CONST_STR_FOR_SNO = nameof(CONST_STR_FOR_SNO);
        public const string CONST_STR_FOR_SNO_RM = nameof(CONST_STR_FOR_SNO_RM);
        public const string CONST_STR_GET_ENTITY_LIMIT_FROM_ORD_BOOK = nameof(CONST_STR_GET_ENTITY_LIMIT_FROM_ORD_BOOK);
        public const string cPAM = nameof(cPAM);
        public const string CTMPERCENTAGE = nameof(CTMPERCENTAGE);
        public const string cUIDefaultNA = nameof(cUIDefaultNA);
        public const string CUST = nameof(CUST);
        public const string CUST_FIRM = nameof(CUST_FIRM);
        public const string CUSTOMER = nameof(CUSTOMER);
        public const string CUSTOMER_ERR_MSG = nameof(CUSTOMER_ERR_MSG);
        public const string DefaultCliAccForFilling = nameof(DefaultCliAccForFilling);
        public const string DefaultLimitOffsetValue = nameof(DefaultLimitOffsetValue);
        public const string DefaultQtyKey = nameof(DefaultQtyKey);
        public const string DefaultSpotExchange = nameof(DefaultSpotExchange);
        public const string DefaultSpotName = nameof(DefaultSpotName);
        public const string DefaultSpotToken = nameof(DefaultSpotToken);
        public const string DefaultValue_NN = nameof(DefaultValue_NN);
        public const string DefaultValue_P = nameof(DefaultValue_P);
        public const string DefBtnAddText = nameof(DefBtnAddText);
        public const string DefBtnRenameText = nameof(DefBtnRenameText);
        public const string DRV = nameof(DRV);
        public const string EnterTPin = nameof(EnterTPin);
        public const string err_cap = nameof(err_cap);
        public const string ERR_F8NoQty = nameof(ERR_F8NoQty);
        public const string ERR_oe_premark = nameof(ERR_oe_premark);
        public const string ERR_OrderREquottyZero = nameof(ERR_OrderREquottyZero);
        public const string ERR_ScripNotAvailable = nameof(ERR_ScripNotAvailable);
        public const string ERR_SelectScrip = nameof(ERR_SelectScrip);
        public const string EXECUTE_LINE_BY_LINE = nameof(EXECUTE_LINE_BY_LINE);
        public const string ExFirm = nameof(ExFirm);
        public const string ExpiryCode = nameof(ExpiryCode);
        public const string ExportDlgTitle = nameof(ExportDlgTitle);
        public const string ExportSuccessMsg = nameof(ExportSuccessMsg);
        public const string FEATURE_SNAPQ = nameof(FEATURE_SNAPQ);
        public const string FEATURE_SNAPQ_EXTENDED = nameof(FEATURE_SNAPQ_EXTENDED);
        public const string FEATURE_SNAPQ_POSINFO = nameof(FEATURE_SNAPQ_POSINFO);
        public const string FillTimeProperty = "TradeTime";
        public const string FourLeg = nameof(FourLeg);
        public const string FutureastheUnderlying_Ask = nameof(FutureastheUnderlying_Ask);
        public const string FutureastheUnderlying_Bid = nameof(FutureastheUnderlying_Bid);
        public const string FutureastheUnderlying_LTP = nameof(FutureastheUnderlying_LTP);
        public const string glRFRatperc = nameof(glRFRatperc);
        public const string GreekNeutralizer = nameof(GreekNeutralizer);
        public const string greeks = nameof(greeks);
        public const string GroupLabel = nameof(GroupLabel);
        public const string GTITLE = nameof(GTITLE);
        public const string HARCHY_CMD_LIMIT_CHANGE = nameof(HARCHY_CMD_LIMIT_CHANGE);
        public const string HARCHY_CMD_LIMIT_CHANGE_UPPER = nameof(HARCHY_CMD_LIMIT_CHANGE_UPPER);
        public const string HARCHY_CMD_PARENT_SET = nameof(HARCHY_CMD_PARENT_SET);
        public const string HARCHY_CMD_PARENT_SET_Upper = nameof(HARCHY_CMD_PARENT_SET_Upper);
        public const string ImportDlgTitle = nameof(ImportDlgTitle);
        public const string ImportFailedMsg = nameof(ImportFailedMsg);
        public const string ImportSuccessMsg = nameof(ImportSuccessMsg);
        public const string IndexAlreadyAdded = nameof(IndexAlreadyAdded);
        public const string IndexInstrPrefix = nameof(IndexInstrPrefix);
        public const string InvalidFileMsg = nameof(InvalidFileMsg);
        public const string isAutoFilter = nameof(isAutoFilter);
        public const string isShowMyAlert = nameof(isShowMyAlert);
        public const string IVOverTwoDaysPreDefLTPKey = nameof(IVOverTwoDaysPreDefLTPKey);
        public const string LIMIT_REJECTED_BY_HIGHER_ENTITY = nameof(LIMIT_REJECTED_BY_HIGHER_ENTITY);
        public const string LIMIT_UPDATED = nameof(LIMIT_UPDATED);
        public const string LIMITS_N_POSITIONS_SPLIT = nameof(LIMITS_N_POSITIONS_SPLIT);
        public const string LIMITS_UPDATE = nameof(LIMITS_UPDATE);
        public const string LIMITS_VALIDATE = nameof(LIMITS_VALIDATE);
        public const string LINE_BY_LINE = nameof(LINE_BY_LINE);
        public const string LineEvent_ApplyAccept = nameof(LineEvent_ApplyAccept);
        public const string LineEvent_ApplyPartialFill = nameof(LineEvent_ApplyPartialFill);
        public const string LineGridEvent_Summary = nameof(LineGridEvent_Summary);
        public const string LineOrderIdProperty = "LineOrdId";
        public const string LogsFilter = nameof(LogsFilter);
        public const string lstglb_RFRRate = nameof(lstglb_RFRRate);
        public const string lstglb_TransactionOnTue = nameof(lstglb_TransactionOnTue);
        public const string lstglb_UndLTP = nameof(lstglb_UndLTP);
        public const string MARGIN_REMARK_ALT = "Insufficient margin";
        public const string MARGIN_REMARK_OK = "Margin sufficient";
        public const string MARGIN_REMARK_OK_ALT = nameof(MARGIN_REMARK_OK_ALT);
        public const string MCX_PARTIAL_FILL = nameof(MCX_PARTIAL_FILL);
        // The buy side of an order row's leg as UFTClassParser gives it (GetUITransType: BUY), which the multi-leg modify reads its side from.
        public const string Mktby = "BUY";
        public const string MMO = nameof(MMO);
        public const string ModifyFileFooter = nameof(ModifyFileFooter);
        public const string MSG_MARGIN_FAILED = nameof(MSG_MARGIN_FAILED);
        public const string MSG_MARGIN_REQ = nameof(MSG_MARGIN_REQ);
        public const string Msg_SelectContractsForBasket = nameof(Msg_SelectContractsForBasket);
        public const string MTL = nameof(MTL);
        public const string MULTI_APPLY_PRICE_WIN_WRITE = nameof(MULTI_APPLY_PRICE_WIN_WRITE);
        public const string MyBaskWinRef = nameof(MyBaskWinRef);
        public const string Nillable = nameof(Nillable);
        public const string NoCopiedViewMsg = nameof(NoCopiedViewMsg);
        public const string NoOptionType = nameof(NoOptionType);
        public const string NOREDRIVABLEORDERS = nameof(NOREDRIVABLEORDERS);
        public const string NOREN_MOBILE = nameof(NOREN_MOBILE);
        public const string NORMAL_ORDER = nameof(NORMAL_ORDER);
        public const string Nrl_Outstanding = nameof(Nrl_Outstanding);
        public const string OCreek = nameof(OCreek);
        public const string OE_AutoFocus_OnQty = nameof(OE_AutoFocus_OnQty);
        public const string OE_TITLE_DEFAULT = nameof(OE_TITLE_DEFAULT);
        public const string OmsSegObPlOrdPktNum = nameof(OmsSegObPlOrdPktNum);
        public const string OpenReDriveRejectedOrder = nameof(OpenReDriveRejectedOrder);
        public const string OPTIDX = nameof(OPTIDX);
        public const string OptSpreadCall = nameof(OptSpreadCall);
        public const string ORDER_PRICE_LIMIT = nameof(ORDER_PRICE_LIMIT);
        public const string ORDER_SOURCE = nameof(ORDER_SOURCE);
        public const string ORDER_SOURCE_WEB = nameof(ORDER_SOURCE_WEB);
        /// <summary>The state of a working order row (DataValidator.ValidateOrderState: UFT_ORDERSTATUSTYPE_OPEN), which OrdersStore files in the open book.</summary>
        public const string OrderStateOpen = "OPEN";
        public const string orderType_BPCBuy = nameof(orderType_BPCBuy);
        public const string orderType_BStBuy = nameof(orderType_BStBuy);
        // The buy side of a BLU line (its TransType, BUY as mulPlaceLineItem compares it), as the slice preview signs its rows.
        public const string orderType_Buy = ablu;
        public const string OrdPlacedSound = nameof(OrdPlacedSound);
        public const string OTPTYP_GTC = nameof(OTPTYP_GTC);
        public const string OWN = nameof(OWN);
        public const string OwnUserIdKey = nameof(OwnUserIdKey);
        public const string PcodeValueD2C = nameof(PcodeValueD2C);
        public const string Placebtn_Sell = nameof(Placebtn_Sell);
        public const string PLCOrdPro = nameof(PLCOrdPro);
        public const string PlcOrdSuccessMsg = nameof(PlcOrdSuccessMsg);
        // The prefix of a predefined group's key in HashdocWindow (the watch groups' copy/paste view): UFT_Invoker.InvokeMarketWatch registers a predefined group's watch under its bare name.
        public const string PreDefGrpPrefix = "";
        public const string PREDEFINED_CLR = nameof(PREDEFINED_CLR);
        public const string PREF_CANCEL_CONFIRM_ORD = PrefCanclConfirm;
        public const string PREFIX_SNAP_QUOTE = nameof(PREFIX_SNAP_QUOTE);
        public const string PRIMARY_USER_LIMITS = nameof(PRIMARY_USER_LIMITS);
        public const string proBO = nameof(proBO);
        public const string proCO = nameof(proCO);
        // The cover and bracket product codes (H, B: UFT_IndTerms.sCNC/sCNCA, as the order book tells them) that the positions
        // window allows no stop-loss or conversion for; B is also the buy side of its export (beside "S").
        public const string ProductCodeA = UFT_IndTerms.sCNC;
        public const string ProductCodeB = UFT_IndTerms.sCNCA;
        public const string ProdValueMARGIN = nameof(ProdValueMARGIN);
        public const string QUICK_ADDPROD_TAG = nameof(QUICK_ADDPROD_TAG);
        public const string QUICK_SEARCHMODE_TAG = nameof(QUICK_SEARCHMODE_TAG);
        public const string CLOSE_ON_ORDER_PLACE_TAG = nameof(CLOSE_ON_ORDER_PLACE_TAG);
        public const string RateofIntrestKey = nameof(RateofIntrestKey);
        public const string REDRIVEHEADER = nameof(REDRIVEHEADER);
        public const string RememberMe = nameof(RememberMe);
        public const string ReservedGrpName = nameof(ReservedGrpName);
        public const string RMSLvl = nameof(RMSLvl);
        public const string RMSRejLvl = nameof(RMSRejLvl);
        public const string SecondSpotName = nameof(SecondSpotName);
        public const string SecondSpotToken = nameof(SecondSpotToken);
        public const string SELECTED_PRO_CODE = nameof(SELECTED_PRO_CODE);
        public const string SelectIndexMsg = nameof(SelectIndexMsg);
        public const string Sell_AMO = nameof(Sell_AMO);
        public const string SETKEY_SHOW_OTPTYPES = nameof(SETKEY_SHOW_OTPTYPES);
        public const string SetLimits = nameof(SetLimits);
        public const string settingMasterLblQSOppOneTag = nameof(settingMasterLblQSOppOneTag);
        public const string SettingsSection = nameof(SettingsSection);
        public const string SHOW_AUTOFILTERS = nameof(SHOW_AUTOFILTERS);
        public const string Show_ChartExternal_As = nameof(Show_ChartExternal_As);
        public const string SHOW_USER = nameof(SHOW_USER);
        public const string ShowOnlyOrderInStatusBar = nameof(ShowOnlyOrderInStatusBar);
        public const string SLBuyHdr = nameof(SLBuyHdr);
        public const string SLBuyStrConstant = nameof(SLBuyStrConstant);
        public const string SLCnfMsg = nameof(SLCnfMsg);
        public const string SLCnfMsgBuy = nameof(SLCnfMsgBuy);
        public const string SLErrOnlyForNetZero = nameof(SLErrOnlyForNetZero);
        public const string SliceOrderPrvGrdLayout = nameof(SliceOrderPrvGrdLayout);
        public const string SLSellHdr = nameof(SLSellHdr);
        public const string SLSellStrConstant = nameof(SLSellStrConstant);
        public const string SLTitle = nameof(SLTitle);
        public const string SNO_CLOSE = nameof(SNO_CLOSE);
        public const string SNO_REVERSE = nameof(SNO_REVERSE);
        public const string SnoOrderTypes_9PM = nameof(SnoOrderTypes_9PM);
        public const string SnoOrderTypes_ris = nameof(SnoOrderTypes_ris);
        public const string SnoTypeCancel = nameof(SnoTypeCancel);
        public const string SnoTypeModify = nameof(SnoTypeModify);
        // Message keys of the OFS completed book (texts another build keeps elsewhere).
        public const string SnoModNoOrderToEdit = nameof(SnoModNoOrderToEdit);
        public const string SnoOTextEmpty = nameof(SnoOTextEmpty);
        public const string SnoNotLvlOtext = nameof(SnoNotLvlOtext);
        public const string SOrdChild = nameof(SOrdChild);
        public const string SOrdRef = nameof(SOrdRef);
        public const string SpotRatesTitle = nameof(SpotRatesTitle);
        // The key UFT_Invoker registers the docked spot rates window under (HashdocWindow), which the spot rates control looks it up by.
        public const string SpotRatesWindowKey = UI_Languages.SPOT_RATES;
        // A spread order's price type (SPREAD), as UFTClassParser counts a row's legs by it (Price_Type.SPD).
        public const string Spread = MilaBex.NorenConstants.Spread;
        public const string SrCode_Auto_BO = nameof(SrCode_Auto_BO);
        public const string SrCode_Auto_CO = nameof(SrCode_Auto_CO);
        public const string SrCode_Normal = nameof(SrCode_Normal);
        public const string ssORDpCode = nameof(ssORDpCode);
        public const string StoreRole_Dynamic_DepthView = nameof(StoreRole_Dynamic_DepthView);
        public const string Straddle = nameof(Straddle);
        public const string strBasketOrderNumber = nameof(strBasketOrderNumber);
        public const string strDefTableName = nameof(strDefTableName);
        public const string STRING_PRICE = nameof(STRING_PRICE);
        public const string strOrderSource = nameof(strOrderSource);
        public const string strPrepTableName = nameof(strPrepTableName);
        public const string strPriceConvCurr = nameof(strPriceConvCurr);
        public const string strPriceConvVal = nameof(strPriceConvVal);
        public const string strProTableName = nameof(strProTableName);
        public const string strRepName = nameof(strRepName);
        public const string SubLineOrderIdProperty = "SubLineOrdId";
        public const string sUFT_MESSAGE_TYPE_FILTER = nameof(sUFT_MESSAGE_TYPE_FILTER);
        public const string SYVADEX_EXPOSURELIMIT = nameof(SYVADEX_EXPOSURELIMIT);
        public const string SYVADEX_EXPOSURELIMIT_BUY_FUTURES = nameof(SYVADEX_EXPOSURELIMIT_BUY_FUTURES);
        public const string SYVADEX_EXPOSURELIMIT_BUY_OPTIONS = nameof(SYVADEX_EXPOSURELIMIT_BUY_OPTIONS);
        public const string SYVADEX_EXPOSURELIMIT_CD = nameof(SYVADEX_EXPOSURELIMIT_CD);
        public const string SYVADEX_EXPOSURELIMIT_CM = nameof(SYVADEX_EXPOSURELIMIT_CM);
        public const string SYVADEX_EXPOSURELIMIT_SELL_FUTURES = nameof(SYVADEX_EXPOSURELIMIT_SELL_FUTURES);
        public const string SYVADEX_EXPOSURELIMIT_SELL_OPTIONS = nameof(SYVADEX_EXPOSURELIMIT_SELL_OPTIONS);
        public const string SYVADEX_MTMLOSSLIMIT = nameof(SYVADEX_MTMLOSSLIMIT);
        public const string SYVADEX_PENDINGORDERLIMIT = nameof(SYVADEX_PENDINGORDERLIMIT);
        public const string SYVADEX_TOLIMIT = nameof(SYVADEX_TOLIMIT);
        public const string TabHoldings = nameof(TabHoldings);
        public const string TeaConst = nameof(TeaConst);
        public const string ThreeLeg = nameof(ThreeLeg);
        public const string Title_Alert = nameof(Title_Alert);
        public const string TITLE_KEY_EXCL1 = nameof(TITLE_KEY_EXCL1);
        public const string TITLE_KEY_EXCL2 = nameof(TITLE_KEY_EXCL2);
        public const string TITLE_KEY_EXCL3 = nameof(TITLE_KEY_EXCL3);
        public const string TITLE_KEY_NEARBY = nameof(TITLE_KEY_NEARBY);
        public const string TITLE_ORDER_MARGIN = nameof(TITLE_ORDER_MARGIN);
        public const string Titleslorder = nameof(Titleslorder);
        public const string TOGGLE_TYPE = nameof(TOGGLE_TYPE);
        public const string TPinValidation = nameof(TPinValidation);
        public const string TradingSymbolProperty = "TradingSymbol";
        public const string TrueSP = nameof(TrueSP);
        public const string TXT_MARGIN_USED = nameof(TXT_MARGIN_USED);
        public const string TXT_MARGIN_USED_ALT = nameof(TXT_MARGIN_USED_ALT);
        public const string TXT_TOTAL_CASH = nameof(TXT_TOTAL_CASH);
        public const string TXT_TOTAL_CASH_ALT = nameof(TXT_TOTAL_CASH_ALT);
        public const string UFT2ST_UpdateEntityLimits = nameof(UFT2ST_UpdateEntityLimits);
        public const string UFT_ProdTypes_MTFBO = nameof(UFT_ProdTypes_MTFBO);
        public const string UFT_ProdTypes_TFBO = nameof(UFT_ProdTypes_TFBO);
        public const string UIKey_Chart_Option = nameof(UIKey_Chart_Option);
        public const string UIKey_Chart_Scrip = nameof(UIKey_Chart_Scrip);
        public const string UIMSGTYPE_ALERT = "[MsgType] <> 'UU '";
        public const string UIMSGTYPE_BUY_RECOMM_MSG = "[MsgType] <> 'BB '";
        public const string UIMSGTYPE_CLIENT_TRADES = "[MsgType] <> 'CC '";
        public const string UIMSGTYPE_EXCH_MSGS = "[MsgType] <> 'EE'";
        public const string UIMSGTYPE_EXPOSURE = "[MsgType] <> 'TT '";
        public const string UIMSGTYPE_INFO = "[MsgType] <> 'NN '";
        public const string UIMSGTYPE_MARKET_MSGS = "[MsgType] <> 'MM '";
        public const string UIMSGTYPE_SELL_RECOMM_MSG = "[MsgType] <> 'SS '";
        // The multiplier window's apply-to choice as BluMultiplierFactorViewModel reads it back.
        public const string uOptionAll = "SAME_ACCOUNT";
        public const string uOptionSelected = "SELECTED_ROW";
        public const string uOptionVisible = "MODIFY_CHOOSE_CHARTCON";
        public const string UploadPriceSettingsKey = nameof(UploadPriceSettingsKey);
        public const string UseFutureAsUnderlyingKey = nameof(UseFutureAsUnderlyingKey);
        public const string useradmin_iMaxInterval = nameof(useradmin_iMaxInterval);
        public const string USTG_COMMON_SNAPQ_PIN = nameof(USTG_COMMON_SNAPQ_PIN);
        public const string ValPositionMargin = nameof(ValPositionMargin);
        public const string varOMSServiceName = nameof(varOMSServiceName);
        public const string varPcodeIntraday = nameof(varPcodeIntraday);
        public const string varSrcU = nameof(varSrcU);
        public const string VIEWMODEL_ENTITY_TXT = nameof(VIEWMODEL_ENTITY_TXT);
        public const string VIEWMODEL_UNAUTHORIZED_TXT = nameof(VIEWMODEL_UNAUTHORIZED_TXT);
        public const string wIPosiProduct0 = nameof(wIPosiProduct0);
        public const string wIPosiProduct1 = nameof(wIPosiProduct1);
        public const string WM_USERSPEC_FONTFAM = nameof(WM_USERSPEC_FONTFAM);
        public const string WM_USERSPEC_FONTSIZE = nameof(WM_USERSPEC_FONTSIZE);
        public const string WM_USERSPEC_TICKERBARTRADES = nameof(WM_USERSPEC_TICKERBARTRADES);
        public const string wOptionChain = nameof(wOptionChain);
        public const string wOptionChain1 = nameof(wOptionChain1);
        public const string wOrderAlert = nameof(wOrderAlert);

        // The same, as the builds that name the class UFT_Constants / UFT_CONSTANTS / UFT_CConstants use them.
        /// <summary>An empty value (what a cleared price box holds).</summary>
        public const string NULL_VALUE = "";
        public const string AccessFailureMessage = nameof(AccessFailureMessage);
        public const string AgileOrderPadID = nameof(AgileOrderPadID);
        public const string HighBr = nameof(HighBr);
        public const string HighBreakout = nameof(HighBreakout);
        public const string LowBreakout = nameof(LowBreakout);
        public const string UpperHighBr = nameof(UpperHighBr);
        public const string LowerLowBr = nameof(LowerLowBr);
        public const string UpTrend = nameof(UpTrend);
        public const string INV_EXCH = nameof(INV_EXCH);
        public const string INV_PROD = nameof(INV_PROD);
        public const string INV_SCRP = nameof(INV_SCRP);
        public const string ORD_SRC = nameof(ORD_SRC);
        public const string PE = nameof(PE);
        /// <summary>A future's option type, as the scrip master gives it (the "XX" the greek neutralizer tells futures by).</summary>
        public const string FUTURE_TYPE = "XX";
        public const string TRIGGER_ORDERS = nameof(TRIGGER_ORDERS);
        public const string LOGGED_IN_TRADER = nameof(LOGGED_IN_TRADER);
        public const string LOGGED_IN_USER = nameof(LOGGED_IN_USER);
        public const string MsgBoxTitleInformation = nameof(MsgBoxTitleInformation);
        public const string MsgBoxTitleConfirmation = nameof(MsgBoxTitleConfirmation);
        public const string NO_ALERT_SELECTED_TO_DELETE = nameof(NO_ALERT_SELECTED_TO_DELETE);
        public const string ALERT_TYPE_LIM_PRIC_ABS_CHNG = nameof(ALERT_TYPE_LIM_PRIC_ABS_CHNG);
        public const string ALERT_TYPE_LIM_PRIC_TRAIL = nameof(ALERT_TYPE_LIM_PRIC_TRAIL);
        public const string ALERT_TYPE_LOSS_TRAIL = nameof(ALERT_TYPE_LOSS_TRAIL);
        public const string ALERT_TYPE_MKT_PROT_PERC_ABOV = nameof(ALERT_TYPE_MKT_PROT_PERC_ABOV);
        public const string ALERT_TYPE_MKT_PROT_PERC_ABT_CHNG = nameof(ALERT_TYPE_MKT_PROT_PERC_ABT_CHNG);
        public const string ALERT_TYPE_MKT_PROT_PERC_BLW = nameof(ALERT_TYPE_MKT_PROT_PERC_BLW);
        public const string ALERT_TYPE_PNL_EXIT = nameof(ALERT_TYPE_PNL_EXIT);
        public const string ALERT_TYPE_PRICE_ABOVE = nameof(ALERT_TYPE_PRICE_ABOVE);
        public const string ALERT_TYPE_PRICE_BELOW = nameof(ALERT_TYPE_PRICE_BELOW);
        public const string ALERT_TYPE_PRICE_PERC_ABOVE = nameof(ALERT_TYPE_PRICE_PERC_ABOVE);
        public const string ALERT_TYPE_PRICE_PERC_BELOW = nameof(ALERT_TYPE_PRICE_PERC_BELOW);
        public const string ALERT_TYPE_PROFIT = nameof(ALERT_TYPE_PROFIT);
        public const string ALERT_TYPE_PROFIT_TRAIL = nameof(ALERT_TYPE_PROFIT_TRAIL);
        public const string ALERT_TYPE_QTY_CHNG = nameof(ALERT_TYPE_QTY_CHNG);
        public const string ALERT_TYPE_STOP_LOSS = nameof(ALERT_TYPE_STOP_LOSS);
        public const string ACCOUNTSEARCH = nameof(ACCOUNTSEARCH);
        public const string FAMILY = nameof(FAMILY);
        public const string MULTILIMITSETTER = nameof(MULTILIMITSETTER);
        public const string SEARCHENTITY_ACCOUNTSEARCH = nameof(SEARCHENTITY_ACCOUNTSEARCH);
        public const string SELF = nameof(SELF);
        public const string SHOW_DETAILS = nameof(SHOW_DETAILS);

        /// <summary>Decimal places of a rounding (UFT_Convertor.GetInPreci).</summary>
        public static class PreciSession
        {
            public const int TwoDouble = 2;
        }

        // The same, under the names of the obfuscated build.
        public const string aaod = nameof(aaod);
        public const string aaog = nameof(aaog);
        public const string aaoh = nameof(aaoh);
        public const string aazo = nameof(aazo);
        public const string abfb = nameof(abfb);
        public const string abfc = nameof(abfc);
        public const string abfe = nameof(abfe);
        public const string abfh = nameof(abfh);
        public const string abfl = nameof(abfl);
        // The state of a working multi-leg order row (UFTClassParser sets it through ValidateOrderState), as OrdersStore files open orders.
        public const string abfm = OrderStateOpen;
        public const string abfn = nameof(abfn);
        public const string abfr = nameof(abfr);
        public const string abfv = nameof(abfv);
        public const string abfw = nameof(abfw);
        public const string abfy = nameof(abfy);
        public const string abga = nameof(abga);
        public const string abgb = nameof(abgb);
        public const string abgc = nameof(abgc);
        public const string abge = nameof(abge);
        public const string abgh = nameof(abgh);
        public const string abgp = nameof(abgp);
        public const string abgq = nameof(abgq);
        public const string abhn = nameof(abhn);
        public const string abho = nameof(abho);
        public const string abhs = nameof(abhs);
        public const string abhx = nameof(abhx);
        public const string abih = nameof(abih);
        public const string abijt = nameof(abijt);
        public const string abik = nameof(abik);
        public const string abio = nameof(abio);
        public const string abip = nameof(abip);
        public const string abiu = nameof(abiu);
        public const string abiw = aasd; // the TWAP order entry's algo type (UFTConstants.Twap.cs)
        public const string abiy = nameof(abiy);
        public const string abjr = nameof(abjr);
        public const string abjs = nameof(abjs);
        public const string abjt = nameof(abjt);
        public const string abju = nameof(abju);
        public const string abjv = aasc; // the TWAP order entry's algo type (UFTConstants.Twap.cs)
        // The scalping action of the algo order book: the averaging entry opens its scalping panel for "SC" (clearUIwrtSpos).
        public const string abjx = "SC";
        public const string abjy = aasa; // the TWAP order entry's algo type (UFTConstants.Twap.cs)
        public const string abko = nameof(abko);
        // The segment whose BLU rows the multi apply price sends by the scrip's unique key (its twin, the multi modify price, names it CDSFO).
        public const string abkx = "CDSFO";
        public const string ablb = nameof(ablb);
        public const string ablk = nameof(ablk);
        public const string ablo = nameof(ablo);
        // The buy and sell sides of a BLU book or line book row (its TransType, the screen text), as the multi apply price compares them.
        public const string ablu = "BUY";
        public const string ably = "SELL";
        public const string ablz = nameof(ablz);
        public const string acla = nameof(acla);
        public const string agao = nameof(agao);
        public const string agei = nameof(agei);
        public const string aggh = nameof(aggh);
        public const string aggi = nameof(aggi);
        // The buy side of a BLU book row, as the create-basket window compares it to keep a modified basket's own side.
        public const string aggk = ablu;
        public const string aggu = nameof(aggu);
        public const string aggw = nameof(aggw);
        // The price the create-basket window's price box is reset to when the order type changes.
        public const string aggz = "0";
        public const string cs9k2f8k = nameof(cs9k2f8k);
        public const string wE7 = nameof(wE7);
        public const string wE8 = nameof(wE8);
        public const string wG9 = nameof(wG9);
        public const string wI6 = nameof(wI6);
        public const string wI7 = nameof(wI7);
        public const string wI9 = nameof(wI9);
        public const string wJ0 = nameof(wJ0);
        public const string wJ1 = nameof(wJ1);
        public const string wR7 = nameof(wR7);
        public const string wT3 = nameof(wT3);
        public const string wT4 = nameof(wT4);
        public const string wW9 = nameof(wW9);
        public const string wX3 = nameof(wX3);
        public const string wc = nameof(wc);
        public const string wzijm = nameof(wzijm);
        public const string wzika = nameof(wzika);
    }
}
