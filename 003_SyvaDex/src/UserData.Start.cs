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

        internal void KeepUserSetting(OmsProtos.ConfigData item)
        {
            if (item == null)
                return;
            SaveUserSetting(item.Name, item.Data);
        }
    }
}
