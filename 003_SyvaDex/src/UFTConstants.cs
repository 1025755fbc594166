/*
 * Holds the shared values of the application: brushes and images, paths built from the running
 * assembly and the user's profile, display strings for order tags and products, data file names,
 * message formats and the column names used by scrip search rules. Everything is static and is set
 * when the type is first touched. If GetBrushFromID or GetImageSourceFormSVG throws during that
 * initialisation, any later access to the type fails with TypeInitializationException. Most
 * members are mutable public static fields rather than const, so any code in the assembly can
 * reassign them. The readonly ones are fixed once initialisation ends.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using System.Windows.Media;
using static SyvaDex.UFTConstants;

namespace SyvaDex
{
    public static partial class UFTConstants
    {
        /// <summary>
        /// These start as null, because nothing here assigns them.
        /// </summary>
        public static string TradeDates;
        // UFT
        public static string BuyCaption;
        public static string SellCaption;
        public static string ModifyCaption;

        public static readonly Brush Brush_Red = UFT_Helper.GetBrushFromID(CONST_ID_RED);
        public static readonly Brush Brush_Green = UFT_Helper.GetBrushFromID(CONST_ID_GREEN);
        public static readonly Brush Brush_Amber = Brushes.Red;
        public static readonly Brush Brush_PRIMARY = Brushes.Lime;
        public static readonly Brush Brush_SECONDARY = Brushes.Green;
        public static readonly Brush Brush_DECISION_SUCCESS = Brushes.Black;
        public static readonly Brush Brush_DECISION_FAILURE = Brushes.DarkGray;
        public static readonly Brush Brush_DECISION_POSITIVE = Brushes.LimeGreen;
        public static readonly Brush Brush_DECISION_LOWERRISK = Brushes.Orange;
        public static readonly string CONST_TEXT_AUTHBROWSER_ERROR_IMAGE_URL = "http://trader.example/app/img/logo1.png";

        /// <summary>
        /// Both images are built from SVG data during type initialisation, not on first use.
        /// </summary>
        public static ImageSource ML_IMG_APPICON = UFT_Helper.GetImageSourceFormSVG(CONST_SVG_APPLICATION_01);
        public static ImageSource ML_IMG_APPMESSAGELOGO = UFT_Helper.GetImageSourceFormSVG(CONST_SVG_MESSAGE_WINDOW_01);

        /// <summary>
        /// APP_NAME is declared before USER_FOLDERPATH, and within a file static initialisers run
        /// in textual order. This ensures APP_NAME is set before the folder path is built from it.
        /// </summary>
        public static string APP_NAME = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        public static string APP_BASEPATH = System.AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// This is plain concatenation: no separator is inserted, so the logger name is appended
        /// directly to the base directory string.
        /// </summary>
        public static string ML2DSPATH = AppDomain.CurrentDomain.BaseDirectory + CONST_MESSAGE_LOGGER_NAME;

        private static int PID = APP_BASEPATH.GetHashCode();
        /// <summary>
        /// The path is the ApplicationData folder, a separator, the assembly name and a closing
        /// separator, so a file name can be appended directly.
        /// </summary>
        public static string USER_FOLDERPATH = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData) + UFTConstants.FOLDER_PATH_SEPERATER + UFTConstants.APP_NAME + UFTConstants.FOLDER_PATH_SEPERATER;

        /// <summary>
        /// Five time-of-day strings in HH:mm:ss form.
        /// </summary>
        public static string[] BROKER_END_TIMES = new string[] { "15:30:30", "15:45:00", "15:59:30", "09:35:00", "09:25:30" };
        /// <summary>
        /// Range(0, 9) yields 0 to 8, so this holds nine entries, "+0" through "+8".
        /// </summary>
        public static readonly string[] TwoDigitsWithPlus = Enumerable.Range(0, 9).Select(i => $"+{i}").ToArray();

        /// <summary>
        /// A fixed en-US culture for formatting that must not depend on the machine's settings.
        /// </summary>
        public static readonly CultureInfo ML_CULTURE_USA = new CultureInfo("en-US");
        /// <summary>
        /// This is read once from the current culture at type initialisation, so a later culture
        /// change is not reflected.
        /// </summary>
        public static string CurrencySymbol = System.Globalization.CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;
        public static string DefaultDate = string.Empty;

        //
        // Market Timings
        //
        public static string DEFAULT_MARKET_TIMING_NSE = "09:15";
        /// <summary>
        /// Opening times in HH:mm form.
        /// </summary>
        public static string DEFAULT_MARKET_TIMING_MCX = "09:00";


        //
        // Textvalues for Placed Orders Tags and categories
        //
        public static string TTWAP = "TWAP";
        public static string PARALLELTWAP = "TWAPPB";
        public static string AVERAGING = "Averaging";
        public static string LIQUIDITYSEEKER = "Liquidity Seeker";
        public static string TLIQUIDITY_SEEKER = "LS";
        public static string TPOV = "POV";
        public static string TADVISORY = "Advisory";
        public static string THOTSHOT = "Hot Shots";
        public static string TNOTELIST = "Note List";
        public static string TBUY = "BUY";
        public static string TSELL = "SELL";
        public static string TDAY = "DAY";
        public static string TIOC = "IOC";
        public static string TLIMIT = "LIMIT";
        public static string TMARKET = "MARKET";
        public static string TSCALPING = "SCALPING";
        /// <summary>
        /// TSL begins and ends with a space and TPRICE ends with one, so both are concatenated
        /// directly between values.
        /// </summary>
        public static string TSL = " as a Stop loss Order and Condition is ";
        public static string TPRICE = "And Trigger Price is ";
        public static string TEOD = "EOD";
        public static string TCNC = "CNC";
        public static string TMIS = "MIS";
        public static string TNRML = "NRML";
        public static string TCM = "CM";
        public static string TFO = "FO";

        public static string TYES = "Yes";
        public static string TNO = "No";

        public static string VIEW_BKT_MARGINS_FILTER_INITIATEDPARENT = "Make spreads visible in Order Margin";
        public static string VIEW_BKT_MARGINS_FILTER_INITIATEDCHILD = "Show Instruments of Spreads";

        /// <summary>
        /// The members take the implicit values 0 to 5. Most descriptions equal the tag strings
        /// above, but LS describes itself as "Liquidity Seeker" rather than "LS". SCALPING's
        /// "Scalping" differs in case from TSCALPING, so an ordinal comparison between them fails.
        /// </summary>
        public enum MappingTypeToSymbolInfo
        {
            [System.ComponentModel.Description("TWAP")]
            TWAP,

            [System.ComponentModel.Description("TWAPPB")]
            TWAPPB,

            [System.ComponentModel.Description("Averaging")]
            AVGING,

            [System.ComponentModel.Description("Liquidity Seeker")]
            LS,

            [System.ComponentModel.Description("POV")]
            POV,

            [System.ComponentModel.Description("Scalping")]
            SCALPING
        }


        // String Data
        public static string CONST_SYVADEX_VERSION = "Version";
        
        //
        // Api VAR_NAMES
        //
        public static string CONST_URL_TOKEN_SYVADEX_VERSION_MESSAGE = "<URL_TOKEN_SYVADEX_VERSION>";
        /// <summary>
        /// This is the fallback text when no specific error message is available.
        /// </summary>
        public static string UNDEFINED_ERROR_MESSAGE = "Undefined error message";

        // Files and Foldes
        public static string CONST_FILE_NAME_CONFIG = "noren.config";
        public static string CONST_FILE_NAME_LOG = "log.csv";
        public static string CONST_FILE_NAME_COUNTERS = "counters.data";
        public static string CONST_FILE_NAME_SETS = "sets.data";
        public static string CONST_FILE_NAME_USERS = "users.data";
        public static string CONST_FILE_NAME_ALERTS = "alerts.data";
        public static string CONST_FIELD_DATA_SYMBOL = "</br>Symbol";

        public static string CONST_FILE_NAME_ORDERMAPPING = "ordermapping.data";
        public static string CONST_FILE_NAME_PLAN = "plan.data";
        public static string CONST_FILE_NAME_PLANSNIPTT = "plansnip.data";

        public static string CONST_FILE_NAME_FILE_BKT_MARGINS = "bkt.margins";
        public static string CONST_FILE_NAME_FILE_TWAP = "twap.data";

        // Alert Automation Data File 
        public static string CONST_FILE_NAME_ALERT_AUTOMATION = "alert_automation.json";

        public static string APP_FILE_NAME = "SyvaDex.dll";
        public static string Version_INI_FILE_NAME = "Version.ini";
        public static string CONST_STARTUP = "STARTUP";

        /// <summary>
        /// A relative segment that starts with a backslash.
        /// </summary>
        public static string CONST_FIELD_DATA_UPDATE_DOWNLOAD_LOCATION_PATH = "\\WIN_PROUI_Setup\\Installer_4";
        /// <summary>
        /// The leading space separates this option from whatever it is appended to.
        /// </summary>
        public static string CONST_FIELD_DATA_UPDATEAPP_INSTALL_OPTION = " /S";
        public static string CONST_FIELD_DATA_SETUP_REF = "syvadex_setup.exe";


        //For miscellaneous
        public static string CONST_FIELD_LB = "(";
        public static string CONST_FIELD_RB = ")";

        /// <summary>
        /// A comma-separated list of ten phrases. Several contain spaces or '/', so it must be
        /// split on commas only.
        /// </summary>
        public static string CONST_ALERT_NIGHT_WORD_LIST_STR = "GIFT NIFTY,SGX,FTSE,EURO,INR/USD,JAPAN,US FUTURES,NIKKEI,IN ASIA,NEWS";
        public static string CONST_ERROR_MESSAGE_173 = "Details for URL is not found. This Could be due to your current session inactivity. Please contact Noren Support immediately!";

        public static string TEXT_INVALID_DATETYPE = "Invalid Datetype";
        public static string TEXT_TRADE_DATE_WARNING = "Trade date is not set.";
        public static string ERROR_MESSAGE_ZMAR047 = "Instrument not found. (There is a chance that scripmaster is missing or the instrument has expired. Please re-download scripmaster and try again.)";

        // Const
        public static string CONST_EOD = "EOD";
        public static string CONST_EXCH = "EXCH";
        public static string CONST_QTY = "QTY";
        public static string CONST_RULEDESC = "RULEDESC";
        public static string CONST_TRADEDAY = "TRADEDAY";
        public static string CONST_FMLEVEL = "FMLEVEL";


        //Const for Message Type
        public static string CONST_CONTRACT = "CONTRACT";
        public static string CONST_ORDER = "ORDER";

        public static string CONST_VOL_NEWS_ALERT_USER_ACTION_COMPLETE = "Complete";
        public static string CONST_VOL_NEWS_ALERT_USER_ACTION_PPS_BLUEMIST = "PPS BlueMist";

        public static string CONST_DISCL_LIMIT = "Limit";
        public static string MSG_DETERMINE_STR_ERRORS = "Error occured while determining string";
        public static string MSG_DETERMINE_INT_ERRORS = "Error occured while determining integer";
        public static string MSG_DETERMINE_FLOAT_ERRORS = "Error occured while determining float";
        public static string MSG_DETERMINE_DATETIME_ERRORS = "Error occured while determining date and time";


        /// <summary>
        /// The placeholders run {0} to {8} here and {0} to {11} in the next format. string.Format
        /// throws FormatException when given fewer arguments than the highest index needs.
        /// </summary>
        public static string MSG_CONST_GENERATE_PLAN_MONITORCAPTION = "Entry - {0} {1} {2} {3} {4} {5} {6} {7} {8}";
        public static string MSG_CONST_GENERATE_PLAN_MONITORENTRYCAPTION = "Entry - {0} {1} {2} ({3} {4} OR {5}) {6} {7} {8} {9} {10} {11}";
        /// <summary>
        /// This format takes three arguments.
        /// </summary>
        public static string MSG_CONST_GENERATE_PLAN_MONITORSLCAPTION = "StopLoss Entry - {0} {1} {2}";



        // Strings
        public static string CONST_MSG_GENERATE_PLAN_NO_RECOMMENDED_PRICE = "N/A";


        //For All Queries
        //Parameter value for All Queries
        //For Capitalization of All Alphabets only uppercase.
        public static string CAPITALIZE_ALL_PARAM_VAL_QUERY_OPTION_YES = "Y";
        public static string CAPITALIZE_ALL_PARAM_VAL_QUERY_OPTION_NO = "N";
        public static string CAPITALIZE_ALL_PARAM_VAL_QUERY_OPTION_YES_WITH_EXCLUDE_COLUMN = "ICY";//Include,Capitalize,Yes
        public static string CAPITALIZE_ALL_PARAM_VAL_QUERY_OPTION_NO_WITH_EXCLUDE_COLUMN = "ICN";//Include,Capitalize,No


        //Search Queries

        //USER_INFO_SEARCH

        public static string SEARCH_USER_INFO_SEARCH_RULE_COLUMN_NAME = "SEARCH";

        //COMPANY_NAME_SEARCH
        public static string SEARCH_COMPANY_NAME_SEARCH_RULE_COLUMN_NAME = "DATA";
        /// <summary>
        /// Each search rule has its own field even where values repeat, such as "DATA", "EXCH" and
        /// "SEARCH". Changing one rule's column does not affect another.
        /// </summary>
        public static string SEARCH_COMPANY_NAME_SEARCH_RULE_COLUMN_NAME1 = "EXCH";

        //ISIN_SEARCH
        public static string SEARCH_ISIN_SEARCH_RULE_COLUMN_NAME = "DATA";
        public static string SEARCH_ISIN_SEARCH_RULE_COLUMN_NAME1 = "EXCH";

        //OPTION SCRIPS SEARCH
        //OPT_SCRIPS_SEARCH
        public static string SEARCH_OPT_SCRIPS_SEARCH_RULE_COLUMN_NAME = "DATA";

        //OPT_SCRIPS_SEARCH1
        public static string SEARCH_OPT_SCRIPS_SEARCH1_RULE_COLUMN_NAME = "DATA";
        public static string SEARCH_OPT_SCRIPS_SEARCH1_RULE_COLUMN_NAME1 = "EXCH";

        public static string SEARCH_OPT_SCRIPS_SEARCH1_RULE_CONDITION_COLUMN_EXP = "CONDITION_COLUMN_EXP";
        public static string SEARCH_OPT_SCRIPS_SEARCH1_RULE_CONDITION_COLUMN_STRP = "CONDITION_COLUMN_STRP";

        //OPT_SCRIPS_SEARCH2
        public static string SEARCH_OPT_SCRIPS_SEARCH2_RULE_COLUMN_NAME = "DATA";

        public static string SEARCH_OPT_SCRIPS_SEARCH2_RULE_CONDITION_COLUMN_NAME = "CONDITION_COLUMN_NAME";
        public static string SEARCH_OPT_SCRIPS_SEARCH2_RULE_CONDITION_COLUMN_EXP = "CONDITION_COLUMN_EXP";

        //OPT_SCRIPS_SEARCH3
        public static string SEARCH_OPT_SCRIPS_SEARCH3_RULE_COLUMN_NAME = "DATA";
        public static string SEARCH_OPT_SCRIPS_SEARCH3_RULE_COLUMN_NAME1 = "EXCH";
        public static string SEARCH_OPT_SCRIPS_SEARCH3_RULE_COLUMN_NAME2 = "EXPDATE";

        public static string SEARCH_OPT_SCRIPS_SEARCH3_RULE_CONDITION_COLUMN_STRP = "CONDITION_COLUMN_STRP";
        public static string SEARCH_OPT_SCRIPS_SEARCH3_RULE_CONDITION_COLUMN_OPTT = "CONDITION_COLUMN_OPTT";

        //EXPAND
        public static string SEARCH_EXPAND_RULE_COLUMN_NAME = "DATA";

        //SYMBOL_SEARCH

        public static string SYMBOL_SEARCH_RULE_COLUMN_NAME = "SEARCH";
        public static string SYMBOL_SEARCH_RULE_COLUMN_NAME1 = "EXCH";
        public static string SYMBOL_SEARCH_RULE_COLUMN_NAME2 = "INSTNAME";

        public static string SYMBOL_EXPAND_SEARCH_RULE_COLUMN_NAME = "SEARCH";

        public static string SYMBOL_SEARCH_CHART_RULE_COLUMN_NAME = "SEARCH";
        public static string SYMBOL_SEARCH_CHART_RULE_COLUMN_NAME1 = "EXCH";

        public static string SYMBOL_SEARCH_PLAN_RULE_COLUMN_NAME = "SEARCH";
        public static string SYMBOL_SEARCH_PLAN_RULE_COLUMN_NAME1 = "EXCH";

        public static string SYMBOL_SEARCH_PLAN_RULE_CONDITION_COLUMN_INSTN = "CONDITION_COLUMN_INSTN";

        public static string SYMBOL_SEARCH_PLAN_RULE_CONDITION_COLUMN_FILTERCOL = "CONDITION_COLUMN_FILTERCOL";

        public static string UNIQUE_KEY_SEARCH_RULE_COLUMN_NAME = "INDEXNAME";
        public static string UNIQUE_KEY_SEARCH_RULE_COLUMN_NAME1 = "EXCH";

        public static string UNIQUE_KEY_SEARCH_ORDER_RULE_COLUMN_NAME = "INDEXNAME";
        public static string UNIQUE_KEY_SEARCH_ORDER_RULE_COLUMN_NAME1 = "EXCH";
        public static string UNIQUE_KEY_SEARCH_ORDER_RULE_COLUMN_NAME2 = "SYMBOL_INDEX_NAME";

        public static string POSITION_SEARCH_RULE_COLUMN_NAME = "OPTT";
        public static string POSITION_SEARCH_RULE_COLUMN_NAME1 = "STRPRC";
        public static string POSITION_SEARCH_RULE_COLUMN_NAME2 = "EXCH";

        //TICK_SEARCH
        //TICKS
        public static string TICK_SEARCH_RULE_COLUMN_NAME = "TTIME";
        public static string TICK_SEARCH_RULE_COLUMN_NAME1 = "TOKEN";
        public static string TICK_SEARCH_RULE_COLUMN_NAME2 = "CONFIG_KEY";

        public static string IS_ELIGIBLE_FNO_RULE_COLUMN_NAME = "OPTT";

        /// <summary>
        /// Splitting on '|' gives twelve one-character entries. Since '|' is the delimiter, it
        /// cannot appear as an entry.
        /// </summary>
        public static string PUNCATUTION_TO_BE_ESCAPED_ARRAY_STR = ".|+|*|?|[|]|(|)|{|}|$|^";


        //FOR PLAN STRATEGY
        public static string PLAN_STRATEGY_WEEK_BOUND_STRING_DAYS = "M,T,W,Th,F";
        public static string IN_PLACE_EXIT_STRING = "In Place Exit";

        /// <summary>
        /// A single non-ASCII character, which relies on the file and any output using an encoding
        /// that can hold it.
        /// </summary>
        public static string AUTO_PLUS_MINUS_SYMBOL_STRING = "±";

        public static string TEMPORARY_PLAN_STRATEGY_UPDATE_STRING = "Temporarily changing strategy {0} for {1}";
        public static string PLAN_PERMANENT_STRATEGY_CHANGE_FULL_ENTRY_STRING = "{0} - Gave Full Entry";
        public static string PLAN_PERMANENT_STRATEGY_CHANGE_PARTIAL_ENTRY_STRING = "{0} - Entered Initial Half";
        public static string PLAN_PERMANENT_STRATEGY_CHANGE_ENDENTRY_STRING = "Max Entry - {0}";

        //Charts
        public static string SHORTCUT_OBJECT_TYPE_CHART = "CHART";
        public static string SHORTCUT_OBJECT_TYPE_CHARTLAYOUT = "CHART LAYOUT";

        public static string SHORTCUT_OBJECT_TYPE_CHARTINDICATOR = "CHART INDICATOR";
        /// <summary>
        /// Short codes that identify the order type inside a Noren tag, one per algorithm family.
        /// </summary>
        public static string TWAP_ORDER_SHORT_CODE_FOR_NOREN_TAG = "tw";
        public static string TWAPPB_ORDER_SHORT_CODE_FOR_NOREN_TAG = "pw";
        //For Averaging
        public static string AVERAGING_ORDER_SHORT_CODE_FOR_NOREN_TAG = "av";
        //For liquidity seeker
        public static string LIQUID_SEEKER_ORDER_SHORT_CODE_FOR_NOREN_TAG = "ls";


        public static string CONST_CONFIG_VERSION_FILE_SETTINGS_RECORD = "<SettingsRecord>";
    }
}
