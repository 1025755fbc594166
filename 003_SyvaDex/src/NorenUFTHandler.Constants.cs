namespace SyvaDex
{
    /// <summary>
    /// Texts of the API notifier's message boxes and grid columns, and the login statuses it tells
    /// apart. The statuses are the texts the trading server puts in LoginResponse.ReqStatus (the
    /// server stand-in sends "INVALID USER ID OR PASSWORD" and "USER IS INACTIVE").
    /// </summary>
    internal static class ResourceConstants
    {
        public const string Alert = "Alert";
        public const string Error = "Error";
        public const string Success = "Success";
        public const string ClientAdd = "Add Client";
        public const string ClientEdit = "Edit Client";
        public const string ClientModify = "Modify Client";
        public const string ExchangeMessageColumn = "Exchange Message";
        public const string AlertMessageColumn = "Alert Message";
        public const string AdminMessageColumn = "Admin Message";

        public const string OmsLoginValidateUidPwdFailed = "INVALID USER ID OR PASSWORD";
        public const string OmsLoginAlreadyLoggedIn = "USER ALREADY LOGGED IN";
        public const string OmsLoginNotLoggedOutFromSecOms = "USER NOT LOGGED OUT FROM SECONDARY OMS";
        public const string OmsLoginYourUserClientIsInActive = "USER IS INACTIVE";
        public const string OmsLoginYourUserclientCodeInActive = "USER CLIENT CODE IS INACTIVE";
        public const string OmsLoginYourEntityCodeInActive = "ENTITY CODE IS INACTIVE";
        public const string OmsLoginYourUserEntityCodeInActive = "USER ENTITY CODE IS INACTIVE";
    }

    /// <summary>
    /// Names of the user's stored configuration items (GetConfigData requests); a reply carries the
    /// name back as its request tag. They are the program's own keys: each is its constant's name.
    /// </summary>
    internal static class PreferenceConstants
    {
        public const string AccessTypeSettings = nameof(AccessTypeSettings);
        public const string ApiSettings = nameof(ApiSettings);
        public const string BS_COLOR = nameof(BS_COLOR);
        public const string ColumnsHide = nameof(ColumnsHide);
        public const string ColumnsHideAlerts = nameof(ColumnsHideAlerts);
        public const string DEFAULT_SYMBOLS = nameof(DEFAULT_SYMBOLS);
        public const string DefaultWatchListTabsPageCategory = nameof(DefaultWatchListTabsPageCategory);
        public const string FeedIVSettings = nameof(FeedIVSettings);
        public const string GENERALSETTINGS = nameof(GENERALSETTINGS);
        public const string GENERAL_SETTINGS_SHUT_ALERTS = nameof(GENERAL_SETTINGS_SHUT_ALERTS);
        public const string GoogleSheetSettings = nameof(GoogleSheetSettings);
        public const string HideToolBarWindows = nameof(HideToolBarWindows);
        public const string INDIVIDUAL_COLOR = nameof(INDIVIDUAL_COLOR);
        public const string LOGIN_HISTORY_DATE_FILTERS = nameof(LOGIN_HISTORY_DATE_FILTERS);
        public const string NewScriptsSettings = nameof(NewScriptsSettings);
        public const string ORDER_GRID_SETTINGS = nameof(ORDER_GRID_SETTINGS);
        public const string PLACEORDSETTINGS = nameof(PLACEORDSETTINGS);
        public const string SenderCompIdSettings = nameof(SenderCompIdSettings);
        public const string StrategyColorSettings = nameof(StrategyColorSettings);
        public const string TotpSettingsKeys = nameof(TotpSettingsKeys);
        public const string UFTMultiSessionSpecialFilter = nameof(UFTMultiSessionSpecialFilter);
        public const string UiDefaultTheme = nameof(UiDefaultTheme);
        public const string UserTheme = nameof(UserTheme);
        public const string WindowSettings = nameof(WindowSettings);
    }
}
