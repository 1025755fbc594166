using System.Collections.Generic;
using System.Linq;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    internal sealed partial class UserData
    {
        /// <summary>
        /// The terminal is set up for account overview (configuration bIsAcOViewEnabled): then only
        /// overview users (privilege 4 with the overview flag) may log in, otherwise they may not
        /// (ValidateAccountOverview).
        /// </summary>
        public bool bIsAcOViewEnabled
        {
            get
            {
                string value = UFTConfig.GetConfigValue(nameof(bIsAcOViewEnabled));
                return !string.IsNullOrWhiteSpace(value) && SyreVex.GeneralConvertor.GetBoolValue(value.Trim());
            }
        }

        /// <summary>
        /// Asks for the open positions again (after the request endpoint reconnected), so the
        /// positions book matches the server; nothing is asked while no positions book exists.
        /// </summary>
        public void LoadOpenPosition()
        {
            NorenStores.positionsViewModel?.RefreshAll();
        }

        /// <summary>
        /// The products reply of the start-up requests ended: the per-segment product lists built
        /// from the previous product info are dropped, so BuildExchProducts builds them anew.
        /// </summary>
        public void ClearProducts()
        {
            _ExchProducts.Clear();
            _ExchSpecialProds.Clear();
            SpecialProdTypes.Clear();
        }

        /// <summary>
        /// As ClearProducts, for the per-segment instrument lists (LoadExchInstruments fills them).
        /// </summary>
        public void ClearExchanges()
        {
            ExchInstruments.Clear();
        }

        /// <summary>
        /// The user's stored configuration items (NorenUFTHandler.OnUpdateSettings, one reader per
        /// settings name): each reply's data is kept under its item name in the user's settings,
        /// where GetUserSetting reads it.
        /// </summary>
        public void OrderGridSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void IndividualColorSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void PlaceOrderSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void GeneralSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void SpecialFilterSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void UiDefaultThemeSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void LoadGeneralSettingsShutAlerts(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void UserThemeSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void WindowSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void HideToolBarWindows(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void DefaultWatchListTabsPageCategoryHandle(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void AccessTypeSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void StategySettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void GoogleSheetsApiDetails(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void ApiSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void TOTPSettingsKeys(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void LoadFilterSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void LoadFeedIVSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void LoadColumnsHideSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);
        public void LoadColumnsHideAlertsSettings(OmsProtos.ConfigData item) => KeepUserSetting(item);

        /// <summary>
        /// The actions an API admin may take (comma separated in the user's settings); a Super user
        /// subscribes to all logins and logouts when "LoginLogout" is among them.
        /// </summary>
        public List<string> ApiAdminAllowedActions => GetUserSetting(nameof(ApiAdminAllowedActions)).Split(',', System.StringSplitOptions.RemoveEmptyEntries | System.StringSplitOptions.TrimEntries).ToList();

        /// <summary>
        /// A group was added to, removed from or updated (NorenUFTHandler.OnAddToGroup and its
        /// neighbours): the reply carries the group keys as they now stand, which replace the
        /// user groups or the client group names.
        /// </summary>
        public void UpdateUserGroupKeys(List<string> keys)
        {
            if (keys == null)
                return;
            set_UserGroupList(new List<string>(keys));
        }

        public void UpdateClientGroupKeys(List<string> keys)
        {
            if (keys == null)
                return;
            get_ClientGroupNames().Clear();
            foreach (string key in keys)
                get_ClientGroupNames().Add(key);
        }

        /// <summary>
        /// Logins of other users seen in this session (NewUserLogin), oldest first.
        /// </summary>
        public List<OmsProtos.LoginResponse> LoginHistory { get; } = new List<OmsProtos.LoginResponse>();

        public void AddHistory(OmsProtos.LoginResponse response)
        {
            if (response != null)
                LoginHistory.Add(response);
        }

        /// <summary>
        /// Right after login, once the session's log id is set (LoginWindow.OnlineDataLoaded): the
        /// user's stored settings (the ids and keys GetUserSetting reads) are read from the settings
        /// store of this user.
        /// </summary>
        public void LoadSecIDs()
        {
            string value = NorenStores.settingsStore.GetValue(UFTConstants.UserSettingsKey, string.Empty);
            if (string.IsNullOrEmpty(value))
                return;
            UFT_Helper.TryDeserailizeString(value, ref _UserSettings);
            if (_UserSettings == null)
                _UserSettings = new Dictionary<string, string>();
        }

        internal void KeepUserSetting(OmsProtos.ConfigData item)
        {
            if (item == null)
                return;
            SaveUserSetting(item.Name, item.Data);
        }
    }
}
