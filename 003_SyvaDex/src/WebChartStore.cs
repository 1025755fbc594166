/*
 * Builds web chart addresses for a market watch item and opens addresses in an external process.
 * Both base addresses come from UFTConfig and are read once by InitConfigURLs, on the first
 * GetMQChartURL(MarketWatchItem) call. On each call, the Chart_Switch setting then picks the
 * option base or the scrip base. The query is assembled from session and item fields,
 * Base64-encoded, and appended as the single q parameter.
 */
using DevExpress.Xpf.Grid;
using SyreVex;
using System.Windows;
using SyvaDex.UFT_Stores;


namespace SyvaDex
{
    public static class WebChartStore
    {
        private static string _scripChartURL = string.Empty;
        private static string _optionChartURL = string.Empty;

        /// <summary>
        /// Set at the start of InitConfigURLs, so the config is read at most once, even when a key
        /// is missing and its URL stays empty.
        /// </summary>
        private static bool _initFlag = false;

        /// <summary>
        /// Read once when the class is initialised, whereas the URL builders read the setting
        /// afresh on each call.
        /// </summary>
        public static bool IsExternalBrowser = NorenStores.settingsStore.GetValue(UFTConstants.Show_ChartExternal_As, false);
        public static bool IsError_Toast = false;

        private static void InitConfigURLs()
        {
            if (_initFlag)
            {
                return;
            }

            _initFlag = true;

            if (UFTConfig.GetConfigValue(UFTConstants.UIKey_Chart_Scrip) != null)
            {
                _scripChartURL = UFTConfig.GetConfigValue(UFTConstants.UIKey_Chart_Scrip);
            }

            if (UFTConfig.GetConfigValue(UFTConstants.UIKey_Chart_Option) != null)
            {
                _optionChartURL = UFTConfig.GetConfigValue(UFTConstants.UIKey_Chart_Option);
            }
        }

        public static string GetMQChartURL(MarketWatchItem mWItem)
        {
            if (!_initFlag)
            {
                InitConfigURLs();
            }

            if (mWItem == null)
            {
                return string.Empty;
            }

            // Chart_Switch true selects the option chart base; false selects the scrip chart base.
            string base_url = NorenStores.settingsStore.GetValue(UFTConstants.Chart_Switch, false) ? _optionChartURL : _scripChartURL;

            // The query holds the user id, SHA_ENCRYPT of the session id, the exchange, the
            // URL-encoded trading symbol, the token and the access type. For base B, the result is
            // B?q= followed by the Base64 of the whole string beginning with &userId=.
            string url = "&userId=" + NorenStores.userData.LoggedInUser +
                         "&sessionId=" + CozyMQFramework.AesGcm256.SHA_ENCRYPT(NorenStores.userData.UserSessionID, 2) +
                         "&exc=" + mWItem.Exchange +
                         "&symbol=" + MilaBex.NorenUtils.GetUrlEncode(mWItem.Trading_Symbol) +
                         "&symbol=" + mWItem.Token +
                         "&accessType=" + UFTConstants.Ref_DEVICE_TYPE_KV;

            // When external display is chosen, externalChart=True is added before encoding, so it
            // sits inside the Base64 payload.
            if (NorenStores.settingsStore.GetValue(UFTConstants.Show_ChartExternal_As, false))
            {
                url = url + "&externalChart=" + bool.TrueString;
            }

            return base_url + "?q=" + MilaBex.NorenUtils.GetBase64Encode(url);
        }
        /// <summary>
        /// Returns only the base chosen by Chart_Switch. It does not load config, so it returns an
        /// empty string until InitConfigURLs has run.
        /// </summary>
        public static string GetChartOnlyURL(MarketWatchItem mWItem)
        {
            if (mWItem == null)
            {
                return string.Empty;
            }

            return NorenStores.settingsStore.GetValue(UFTConstants.Chart_Switch, false) ? _optionChartURL : _scripChartURL;
        }

        /// <summary>
        /// Builds the same query on a caller-given base, without the externalChart flag. A null
        /// item or an empty base yields an empty string.
        /// </summary>
        public static string GetMQChartURL(string chartURL, MarketWatchItem mWItem)
        {
            if (mWItem == null || string.IsNullOrEmpty(chartURL))
            {
                return string.Empty;
            }

            string url = "&userId=" + NorenStores.userData.LoggedInUser +
                         "&sessionId=" + CozyMQFramework.AesGcm256.SHA_ENCRYPT(NorenStores.userData.UserSessionID, 2) +
                         "&exc=" + mWItem.Exchange +
                         "&symbol=" + MilaBex.NorenUtils.GetUrlEncode(mWItem.Trading_Symbol) +
                         "&symbol=" + mWItem.Token +
                         "&accessType=" + UFTConstants.Ref_DEVICE_TYPE_KV;

            return chartURL + "?q=" + MilaBex.NorenUtils.GetBase64Encode(url);
        }

        public static void Launch_webChart_URL(MarketWatchItem mWItem)
        {
            if (mWItem == null)
            {
                return;
            }

            try
            {
                // Failures from starting the process are logged rather than passed to the caller.
                ApiUtils.Safe_StartProcess(WebChartStore.GetMQChartURL(mWItem));
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        public static void Launch_webChart_URL(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return;
            }

            try
            {
                ApiUtils.Safe_StartProcess(url);
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
    }
}
