/*
 * Holds the folder paths, file names and settings-store keys that the rest of the program reads
 * through UFTConstants. The path fields are plain static fields. They are computed once, when the
 * class initialises, from APP_BASEPATH and USER_FOLDERPATH. The per-client working folders and the
 * role request tag stay empty strings until InitUFTDb and LoginHelper assign them at run time.
 * Most keys are const strings whose value is their own name through nameof, while others are
 * aliases that take another constant's value, so several names read and write one stored entry.
 * Since these are consts, their text is copied into each use at compile time.
 */
using System.IO;

namespace SyvaDex
{
    public static partial class UFTConstants
    {
        // The program's own folders and files: everything per user lives in USER_FOLDERPATH (AppData\<app>\),
        // the configuration and plug-ins beside the executable.
        // A property: USER_FOLDERPATH (in another part of the class, initialised first) reads it.
        public static string FOLDER_PATH_SEPERATER => Path.DirectorySeparatorChar.ToString();
        /// <summary>
        /// Joined once at type initialisation from APP_BASEPATH and the configuration file name.
        /// Being a field rather than a property, it keeps that value unless some code assigns this
        /// field directly.
        /// </summary>
        public static string USERINFO_FILE_PATH = Path.Combine(APP_BASEPATH, CONST_FILE_NAME_CONFIG);
        /// <summary>
        /// Both start as APP_BASEPATH but are separate writable fields, so assigning one changes
        /// neither the other nor APP_BASEPATH.
        /// </summary>
        public static string ConfigFolderPath = APP_BASEPATH;
        public static string PluginsBasePath = APP_BASEPATH;
        /// <summary>
        /// A bare file name with no folder part; opened as it stands, it would resolve against the
        /// current directory rather than the plug-ins folder.
        /// </summary>
        public const string PluginWhiteListFileName = "PluginWhiteList.dat";
        /// <summary>User settings folder (GetUserSettingsPath), workspace folder (GetWorkSpacePath) and scrip download folder;
        /// the first and last are folders of their own in USER_FOLDERPATH, which the clear-cache window clears by name.</summary>
        public static string aavg = USER_FOLDERPATH + "User" + FOLDER_PATH_SEPERATER;
        /// <summary>
        /// The same string as USER_FOLDERPATH at initialisation; a later assignment to either field
        /// does not reach the other.
        /// </summary>
        public static string aavf = USER_FOLDERPATH;
        /// <summary>
        /// The scrip folder name from CALVERIXConstants sits between USER_FOLDERPATH and a trailing
        /// separator. Thanks to that separator, plain concatenation of aavh and aawc gives the full
        /// path of the scrip list file.
        /// </summary>
        public static string aavh = USER_FOLDERPATH + CALVERIXConstants.SCRIP_FOLDER + FOLDER_PATH_SEPERATER;
        /// <summary>File names in those folders: user settings, downloaded scrip list, layout prefix, web view data, Excel link file prefix.</summary>
        public const string aawe = "UserSettings.json";
        public const string aawc = "Scrips.dat";
        /// <summary>
        /// A prefix only: the rest of the file name is appended to it, so every such file name
        /// starts with Layout_.
        /// </summary>
        public const string aawl = "Layout_";
        public const string aawo = "WebView";
        /// <summary>
        /// Also a prefix, with the same rule as aawl: the file names built from it start with
        /// ExcelLink_.
        /// </summary>
        public const string aawr = "ExcelLink_";

        /// <summary>The per-client working folder and its JSON, transaction and output folders (set by NorenStores.InitUFTDb).</summary>
        public static string uftWrkDir = string.Empty;
        public static string uftJsonDir = string.Empty;
        public static string uftTranDir = string.Empty;
        public static string uftOutDir = string.Empty;
        /// <summary>Prefixes of those subfolders' names (none).</summary>
        public const string dirMap = "";
        public const string dirOrd = "";
        public const string dirOut = "";
        /// <summary>Short client name used when the configuration gives none (none).</summary>
        public const string CONFIG_CONST_UPDATED_FILE_CLIENTS_SHORTNAME = "";
        /// <summary>The message logger's file beside the executable.</summary>
        public const string CONST_MESSAGE_LOGGER_NAME = "MessageLogger.log";
        /// <summary>Brush ids for UFT_Helper.GetBrushFromID and image files for UFT_Helper.GetImageSourceFormSVG.</summary>
        public const string CONST_ID_RED = "Red";
        public const string CONST_ID_GREEN = "Green";
        public const string CONST_SVG_APPLICATION_01 = "Application.svg";
        public const string CONST_SVG_MESSAGE_WINDOW_01 = "MessageWindow.svg";
        /// <summary>Name of the main market watch group.</summary>
        public const string abfd = "Default";
        /// <summary>Request tag of the role's configuration request (set by LoginHelper after login).</summary>
        public static string abfp = string.Empty;
        /// <summary>The order state of a working order, as the API layer names it.</summary>
        public static readonly string UFT_ORDERSTATUSTYPE_OPEN = MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.OPEN);
        /// <summary>Labels of the delta direction column (position delta against the carried-forward delta).</summary>
        public const string DELTA_INCREASE = "Increase";
        public const string DELTA_DECREASE = "Decrease";
        /// <summary>Request tags of the program's own requests: limits view/reset, feed settings, silent order placement.</summary>
        public const string LIMITS_VIEW = nameof(LIMITS_VIEW);
        public const string LIMITS_RESET = nameof(LIMITS_RESET);
        public const string FEEDSETTINGS = nameof(FEEDSETTINGS);
        public const string PLACE_ORDER_SILENT = nameof(PLACE_ORDER_SILENT);

        /// <summary>
        /// Keys of the settings store. They are the program's own: each key is the name of its constant,
        /// except where one setting is saved under one name and read under another: that name is the other's key.
        /// </summary>
        public const string AlgoExchPreferenceKey = nameof(AlgoExchPreferenceKey);
        public const string AppCfgConfirmOnScrLock = nameof(AppCfgConfirmOnScrLock);
        public const string AppCfgDefaultOrderMode = nameof(AppCfgDefaultOrderMode);
        public const string AppCfgDisplayOnScreen = nameof(AppCfgDisplayOnScreen);
        public const string AppCfgShowMainWinOnStart = nameof(AppCfgShowMainWinOnStart);
        public const string AppCfgShowNewsTicker = nameof(AppCfgShowNewsTicker);
        public const string AppCfgShowStatusBar = nameof(AppCfgShowStatusBar);
        public const string AppCfgVisMwCyberAlert = nameof(AppCfgVisMwCyberAlert);
        public const string AppCfgVisPosCyberAlert = nameof(AppCfgVisPosCyberAlert);
        public const string AutoFillQtyKey = nameof(AutoFillQtyKey);
        public const string BluAlBranErr = nameof(BluAlBranErr);
        public const string BluAlIssueRecVal = nameof(BluAlIssueRecVal);
        public const string BluAlMktRecVal = nameof(BluAlMktRecVal);
        public const string BluAlOrdCanc = nameof(BluAlOrdCanc);
        public const string BluAlOrdComp = nameof(BluAlOrdComp);
        public const string BluAlOrddRej = nameof(BluAlOrddRej);
        public const string BluAlQtyFill = nameof(BluAlQtyFill);
        public const string BluAlQtyFillMktCapPer = nameof(BluAlQtyFillMktCapPer);
        public const string BluAlStatus = nameof(BluAlStatus);
        public const string BluAlStatusIssueCapPer = nameof(BluAlStatusIssueCapPer);
        public const string BluAlStatusMktCapPer = nameof(BluAlStatusMktCapPer);
        public const string BluAlStatusOfferQtyPer = nameof(BluAlStatusOfferQtyPer);
        /// <summary>
        /// Takes its value from CALVERIXConstants.MultiLotSettings, so this key follows that
        /// constant: changing it there changes the entry read and written here too.
        /// </summary>
        public const string BlueMultiFactorConv = CALVERIXConstants.MultiLotSettings;
        public const string BorL = nameof(BorL);
        public const string CONFIG_CONST_AT_PATH = nameof(CONFIG_CONST_AT_PATH);
        /// <summary>
        /// An alias: the stored key is the text aazk, the value of the constant it points to, not
        /// the text ClientSearchType.
        /// </summary>
        public const string ClientSearchType = aazk;
        /// <summary>
        /// ConfirmCancelOrder, ConfirmCancelOrderKey, ShCanConf, aaxt and PrefCanclConfirm are five
        /// names for one entry, so switching cancel confirmation off through any one of them
        /// switches it off for all.
        /// </summary>
        public const string ConfirmCancelOrder = PrefCanclConfirm;
        public const string ConfirmCancelOrderKey = PrefCanclConfirm;
        /// <summary>
        /// ConfirmOrderKey and OrderConfirmationKey both resolve to the text PrefOrdConfirm, the
        /// order tab's own setting, so the three names are one value.
        /// </summary>
        public const string ConfirmOrderKey = PrefOrdConfirm;
        public const string ConfirmSquareOffKey = nameof(ConfirmSquareOffKey);
        public const string DATA_CLIENT = nameof(DATA_CLIENT);
        public const string DefDiscQtyKey = nameof(DefDiscQtyKey);
        public const string DefaultExchSegKey = nameof(DefaultExchSegKey);
        /// <summary>
        /// Stored under the text aazj, the value of the odd-named constant it aliases, just as
        /// GridNameFilter below is stored under aayu.
        /// </summary>
        public const string DefaultPcodeKey = aazj;
        public const string ExchPreferenceKey = nameof(ExchPreferenceKey);
        public const string ExchPresetKey = nameof(ExchPresetKey);
        public const string ExitIgnoreOpenOrdersKey = nameof(ExitIgnoreOpenOrdersKey);
        public const string FREEZENEWORDER = nameof(FREEZENEWORDER);
        public const string FilterInterface = nameof(FilterInterface);
        /// <summary>
        /// FocusPriceFirstKey and FocusPriceKey share the entry PrefFocusPrice.
        /// FocusPriceFirstModKey has an entry of its own, so changing one focus setting leaves the
        /// modify-order one as it was.
        /// </summary>
        public const string FocusPriceFirstKey = PrefFocusPrice;
        public const string FocusPriceFirstModKey = nameof(FocusPriceFirstModKey);
        public const string FocusPriceKey = PrefFocusPrice;
        public const string GridNameFilter = aayu;
        public const string IndexColorKey = nameof(IndexColorKey);
        public const string IsCalenderDaysOnly_IV = nameof(IsCalenderDaysOnly_IV);
        public const string IssueCapPer = nameof(IssueCapPer);
        public const string KEY_COLOR = nameof(KEY_COLOR);
        public const string LOG_FONT_FAMILY = nameof(LOG_FONT_FAMILY);
        // Settings of the order tab (TabOrderVModel): the order form's choices, the quantity pickup rule (one per
        // exchange: PrefQtyPref + QtyPrefDelim + exchange) and the market protection percentages.
        public const string PrefOrdConfirm = nameof(PrefOrdConfirm);
        public const string PrefCanclConfirm = nameof(PrefCanclConfirm);
        public const string PrefOrdToast = nameof(PrefOrdToast);
        public const string PrefDisblModToast = nameof(PrefDisblModToast);
        public const string PrefFocusPrice = nameof(PrefFocusPrice);
        public const string PrefOrdClose = nameof(PrefOrdClose);
        /// <summary>
        /// Also the value of RESET_ACCOUNT_ON_OE_TAG, so the order entry forms and the order tab
        /// read and write one entry for clearing the account.
        /// </summary>
        public const string PrefOrdClrAcId = nameof(PrefOrdClrAcId);
        public const string PrefRetainRemarks = nameof(PrefRetainRemarks);
        public const string PrefConsentOtp = nameof(PrefConsentOtp);
        public const string PrefOrdSkipDiscQty = nameof(PrefOrdSkipDiscQty);
        public const string PrefOrdSkipFreezeQty = nameof(PrefOrdSkipFreezeQty);
        public const string PrefClk1PlcFavScrip = nameof(PrefClk1PlcFavScrip);
        public const string PrefApplyAllWindows = nameof(PrefApplyAllWindows);
        public const string PrefExchLvlQtyPref = nameof(PrefExchLvlQtyPref);
        public const string PrefShowHoldn = nameof(PrefShowHoldn);
        /// <summary>
        /// MktProtMarketKey and MktProtStopMarketKey are aliases of these two, so either spelling
        /// reaches the same market protection percentage.
        /// </summary>
        public const string PrefMppMkt = nameof(PrefMppMkt);
        public const string PrefMppSlMkt = nameof(PrefMppSlMkt);
        public const string PrefQtyPref = nameof(PrefQtyPref);
        /// <summary>
        /// Worked example: for an exchange code E, PrefQtyPref + QtyPrefDelim + E gives the key
        /// PrefQtyPref|E, one entry per exchange.
        /// </summary>
        public const string QtyPrefDelim = "|";
        public const string QtyPrefMarketLot = "MarketLot";
        public const string QtyPrefMarketWatch = "MarketWatch";
        // An exchange's per-level order defaults are kept under exchange + TransType_Delim + level (BC, NORMAL).
        public const string TransType_Delim = "|";
        public const string TransSuffixLvlI = TransType_Delim + "BC";
        public const string TransSuffixLvlII = TransType_Delim + "NORMAL";
        // The segment whose orders take no disclosed quantity (ExchangePref: minimum percentage 0).
        public const string SegNoDiscQty = "MF";
        public const string MsgTitleWarning = nameof(MsgTitleWarning);
        public const string MsgMppRange = nameof(MsgMppRange);
        public const string MsgMinDiscQty = nameof(MsgMinDiscQty);
        public const string MsgMaxDiscQty = nameof(MsgMaxDiscQty);
        // Settings of the workspace tab (TabWorskspaceVModel): auto save, save on close, disable float, default float.
        public const string strLastWorkspaceSaved = nameof(strLastWorkspaceSaved);
        public const string strLastSaveOnClosed = nameof(strLastSaveOnClosed);
        public const string strSaveDefaultFloat = nameof(strSaveDefaultFloat);
        public const string strEnableNewFloat = nameof(strEnableNewFloat);
        public const string LOG_FONT_SIZE = nameof(LOG_FONT_SIZE);
        /// <summary>
        /// Refers to a constant declared on the next line; a const may use one declared later, so
        /// the order of these lines does not matter. Both names resolve to
        /// LastBasketSelectedFolder, so the last basket file and the last basket folder are one
        /// stored value.
        /// </summary>
        public const string LastBasketSelectedFile = LastBasketSelectedFolder;
        public const string LastBasketSelectedFolder = nameof(LastBasketSelectedFolder);
        public const string LastSelectedOption_ImmExpiryName = nameof(LastSelectedOption_ImmExpiryName);
        /// <summary>
        /// Also reachable as aayh, so both names reach the same entry.
        /// </summary>
        public const string LbMyOrd = nameof(LbMyOrd);
        public const string MarketCapPer = nameof(MarketCapPer);
        public const string MktProtMarketKey = PrefMppMkt;
        public const string MktProtStopMarketKey = PrefMppSlMkt;
        public const string OfferQtyPercent = nameof(OfferQtyPercent);
        public const string OrderConfirmationKey = PrefOrdConfirm;
        public const string PopupDuration = nameof(PopupDuration);
        public const string PopupSound = nameof(PopupSound);
        public const string PosColors = nameof(PosColors);
        public const string PositionClr = nameof(PositionClr);
        public const string PositionColorSettings = nameof(PositionColorSettings);
        public const string QtyPerExchKey = nameof(QtyPerExchKey);
        public const string SHOW_UI_MSG_POPUPS = nameof(SHOW_UI_MSG_POPUPS);
        public const string SPOT_RATES_FLOAT = nameof(SPOT_RATES_FLOAT);
        public const string SQColors = nameof(SQColors);
        // The configuration item (UserData.ConfigStringValues) naming the exchange whose leg the combined snap quote shows first.
        public const string SQDefaultExchange = nameof(SQDefaultExchange);
        public const string SQFieldList = nameof(SQFieldList);
        public const string SQROFF_CLOSE2_CHECK = nameof(SQROFF_CLOSE2_CHECK);
        public const string SQROFF_CLOSE_CHECK = nameof(SQROFF_CLOSE_CHECK);
        public const string SQShowScripSearch = nameof(SQShowScripSearch);
        public const string SSR_USER = nameof(SSR_USER);
        public const string SavedSelectionsKey = nameof(SavedSelectionsKey);
        public const string ShCanConf = PrefCanclConfirm;
        public const string SpotRatesList = nameof(SpotRatesList);
        public const string SpotRatesWindowPos = nameof(SpotRatesWindowPos);
        public const string SqrOffSplitOrder = nameof(SqrOffSplitOrder);
        public const string SquareShowPopup = nameof(SquareShowPopup);
        public const string TrendMonitorExch = nameof(TrendMonitorExch);
        public const string UFTundflword = nameof(UFTundflword);
        public const string USTG_COMMON_SNAPQ_RESTORE = nameof(USTG_COMMON_SNAPQ_RESTORE);
        public const string UserConfig_20DepthColors_Set = nameof(UserConfig_20DepthColors_Set);
        public const string UserPreferenceKey = nameof(UserPreferenceKey);
        public const string UserSettingsKey = nameof(UserSettingsKey);
        public const string ViewPreferenceKey = nameof(ViewPreferenceKey);
        public const string WOB_AutoFilter = nameof(WOB_AutoFilter);
        public const string aawz = nameof(aawz);
        public const string aaxa = nameof(aaxa);
        public const string aaxb = nameof(aaxb);
        public const string aaxc = nameof(aaxc);
        // One setting under two names each: the presets tab saves the preferences under aaxd, aaxe,
        // aaxy, abbi and UserData reads them under the readable keys; the log font (aayb, aayc) is
        // LOG_FONT_SIZE and LOG_FONT_FAMILY, which the docked and float log windows read.
        public const string aaxd = DefaultExchSegKey;
        public const string aaxe = ExchPreferenceKey;
        public const string aaxg = nameof(aaxg);
        public const string aaxq = nameof(aaxq);
        public const string aaxr = nameof(aaxr);
        public const string aaxs = nameof(aaxs);
        public const string aaxt = PrefCanclConfirm;
        public const string aaxu = nameof(aaxu);
        public const string aaxv = nameof(aaxv);
        public const string aaxy = UserPreferenceKey;
        public const string aaxz = nameof(aaxz);
        public const string aayb = LOG_FONT_SIZE;
        public const string aayc = LOG_FONT_FAMILY;
        public const string aayf = nameof(aayf);
        public const string aayg = nameof(aayg);
        /// <summary>
        /// aayh, aayi, aayq and aayr take other constants' values, so nothing is stored under their
        /// own names. aayq, for example, stores under WOB_AutoFilter.
        /// </summary>
        public const string aayh = LbMyOrd;
        public const string aayi = SHOW_USER;
        public const string aayl = nameof(aayl);
        public const string aayq = WOB_AutoFilter;
        public const string aayr = SHOW_AUTOFILTERS;
        public const string aayu = nameof(aayu);
        public const string aayv = nameof(aayv);
        /// <summary>
        /// The value comes from DataLiteral.SQ_INDSETL_FROM_UND, so this key changes along with
        /// that constant.
        /// </summary>
        public const string aazb = DataLiteral.SQ_INDSETL_FROM_UND;
        public const string aazf = nameof(aazf);
        public const string aazj = nameof(aazj);
        public const string aazk = nameof(aazk);
        public const string aazn = nameof(aazn);
        public const string aazq = nameof(aazq);
        public const string aazr = nameof(aazr);
        public const string aazs = nameof(aazs);
        public const string aazt = nameof(aazt);
        public const string aazu = nameof(aazu);
        public const string aazv = nameof(aazv);
        public const string aazx = nameof(aazx);
        public const string aazy = nameof(aazy);
        public const string aazz = nameof(aazz);
        public const string abaa = nameof(abaa);
        public const string abab = nameof(abab);
        public const string abac = nameof(abac);
        public const string abad = nameof(abad);
        public const string abag = nameof(abag);
        public const string abaj = nameof(abaj);
        public const string abak = nameof(abak);
        public const string abal = nameof(abal);
        public const string abam = nameof(abam);
        public const string aban = nameof(aban);
        public const string abao = nameof(abao);
        public const string abap = nameof(abap);
        public const string abar = nameof(abar);
        public const string abat = nameof(abat);
        public const string abaw = nameof(abaw);
        public const string abax = nameof(abax);
        public const string abbf = nameof(abbf);
        /// <summary>
        /// abbi is the presets-tab name of ViewPreferenceKey, and abbp likewise stores under the
        /// text PrefRetainRemarks instead of its own name.
        /// </summary>
        public const string abbi = ViewPreferenceKey;
        public const string abbp = PrefRetainRemarks;
        public const string abbq = nameof(abbq);
        public const string abbw = nameof(abbw);
        public const string abbx = nameof(abbx);
        public const string abby = nameof(abby);
        public const string abbz = nameof(abbz);
        public const string abca = nameof(abca);
        public const string abcc = nameof(abcc);
        public const string abce = nameof(abce);
        public const string abcf = nameof(abcf);
        public const string abcn = nameof(abcn);
        public const string abco = nameof(abco);
        public const string abcs = nameof(abcs);
        public const string abct = nameof(abct);
        /// <summary>
        /// Shares AlgoExchPreferenceKey's entry, so this setting and AlgoExchPreferenceKey are one
        /// value.
        /// </summary>
        public const string abcu = AlgoExchPreferenceKey;
        public const string abcv = nameof(abcv);
        public const string abcw = nameof(abcw);
        public const string abcx = nameof(abcx);
        public const string abcy = nameof(abcy);
        public const string abcz = nameof(abcz);
        public const string abda = nameof(abda);
        public const string abdb = nameof(abdb);
        public const string abdc = nameof(abdc);
        public const string abdd = nameof(abdd);
        public const string abde = nameof(abde);
        public const string abdf = nameof(abdf);
        public const string abdg = nameof(abdg);
        public const string abdh = nameof(abdh);
        public const string abdi = nameof(abdi);
        public const string abdj = nameof(abdj);
        public const string abdk = nameof(abdk);
        public const string abdl = nameof(abdl);
        public const string abdm = nameof(abdm);
        public const string abdn = nameof(abdn);
        /// <summary>
        /// Aliases: abdo stores under whatever OwnUserIdKey holds, and abdp under the text
        /// SavedSelectionsKey.
        /// </summary>
        public const string abdo = OwnUserIdKey;
        public const string abdp = SavedSelectionsKey;
        public const string abdq = nameof(abdq);
        public const string abdr = nameof(abdr);
        public const string abds = nameof(abds);
        public const string abdt = nameof(abdt);
        public const string abdu = nameof(abdu);
        public const string abdv = nameof(abdv);
        public const string abdw = nameof(abdw);
        public const string abdx = nameof(abdx);
        public const string abdy = nameof(abdy);
        public const string abdz = nameof(abdz);
        public const string abea = nameof(abea);
        public const string abeb = nameof(abeb);
        public const string abec = nameof(abec);
        public const string abed = nameof(abed);
        public const string abee = nameof(abee);
        public const string abef = nameof(abef);
        public const string abeg = nameof(abeg);
        public const string abeh = nameof(abeh);
        public const string abei = nameof(abei);
        public const string abej = nameof(abej);
        public const string abek = nameof(abek);
        public const string abel = nameof(abel);
        public const string abem = nameof(abem);
        public const string abeo = nameof(abeo);
        public const string abes = nameof(abes);
        public const string abet = nameof(abet);
        public const string abev = nameof(abev);
        public const string abew = nameof(abew);
        public const string abex = nameof(abex);
        public const string abey = nameof(abey);
        public const string abez = nameof(abez);
        public const string abfa = nameof(abfa);
        /// <summary>
        /// Stores under the value of isShowMyAlert, not under the text abfq.
        /// </summary>
        public const string abfq = isShowMyAlert;
        public const string kInstallId = nameof(kInstallId);
        public const string m_EsrDefMemIDs = nameof(m_EsrDefMemIDs);
        public const string m_SelectedESRExch = nameof(m_SelectedESRExch);
        /// <summary>
        /// Each of these keys is its own name; strAcceptedEula, for example, is read back from the
        /// entry strAcceptedEula. A value saved earlier is therefore found only while the constant
        /// keeps that name.
        /// </summary>
        public const string strAcceptedEula = nameof(strAcceptedEula);
        public const string strConfirmDwnLd = nameof(strConfirmDwnLd);
        public const string strLastUser = nameof(strLastUser);
        public const string strQuickLogin = nameof(strQuickLogin);
    }
}
