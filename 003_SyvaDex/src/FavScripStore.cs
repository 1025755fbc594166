/*
 * Keeps one open favourite scrip window per exchange and token, keyed as Exchange-Token, so
 * clicking the same scrip again brings the existing window forward. A window leaves the map
 * through OnFavScripClose when it closes. Open keys and window positions are saved to settings.
 * LoadFavScrip reopens them through the same click path, so the same checks apply on reload.
 */
using MilaBex;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;

namespace SyvaDex
{
    public sealed class FavScripStore
    {
        public Dictionary<string, FavScripWindow> favScripWins;

        public FavScripStore()
        {
            favScripWins = [];
        }

        /// <summary>
        /// Checks run in order: null item, role, blank row, tradable instrument, known exchange.
        /// Only the last two tell the user why nothing opened.
        /// </summary>
        public void OnFavScripClick(MarketWatchItem? FavScripItem)
        {
            if (FavScripItem == null)
                return;

            if (!UFT_Helper.IsRoleEnabled(FavScripWindow.RoleKey)) 
                return;

            if (FavScripItem.IsBlankRow) 
                return;

            if (!SyreVex.ExchangePref.IsTradableInstrument(FavScripItem.ScripInfo?.InstrumentName))
            {
                UFT_Helper.ShowMessageBox(
                    null,
                    "Error", $"{FavScripItem.ScripInfo?.InstrumentName} Is Not Tradable Instrument", IconType.Error);
                return;
            }

            if (FavScripItem.Exchange == NorenConstants.UnknownExchCD)
            {
                UFT_Helper.ShowMessageBox(null, "Error", $"Fav Scrip exchange is disabled", IconType.Error);
                return;
            }

            // Exchange "NSE" with token "22" gives "NSE-22".
            string master_key = FavScripItem.Exchange + "-" + FavScripItem.Token;

            if (favScripWins.ContainsKey(master_key))
            {
                FavScripWindow fswin = favScripWins[master_key];

                fswin.Activate();
                fswin.Focus();

                return;
            }

            FavScripWindow fsWin = new();

            fsWin.Init(FavScripItem);

            fsWin.Activate();
            fsWin.Show();

            favScripWins.Add(master_key, fsWin);
        }

        /// <summary>
        /// Only drops the map entry; a key that is not present is ignored.
        /// </summary>
        public void OnFavScripClose(MarketWatchItem? FavScripItem)
        {
            if (FavScripItem == null)
                return;

            string master_key = FavScripItem.Exchange + "-" + FavScripItem.Token;

            if (!favScripWins.ContainsKey(master_key))
                return;

            favScripWins.Remove(master_key);
        }

        public void FavScripActive(bool bHidden)
        {
            // Hides or shows every open window together, skipping null entries.
            foreach (var favWin in favScripWins)
            {
                if (favWin.Value != null)
                {
                    if (bHidden)
                        favWin.Value.Hide();
                    else
                        favWin.Value.Show();
                }
            }
        }

        /// <summary>
        /// Static, so it reads the shared store through NorenStores.favScripStore rather than an
        /// instance. Keys are saved in Exchange-Token form. Each window's top and left are then
        /// saved under a name built with FExMast.KeySeparator, the same form FavScripWindow uses to
        /// restore them.
        /// </summary>
        public static void FavScripSaveWindowLocation()
        {
            List<string>? lstFavScrips;

            string favScrips = string.Empty;

            lstFavScrips = NorenStores.favScripStore.favScripWins.Keys.ToList();
            lstFavScrips ??= [];

            UFT_Helper.TrySerializeString(lstFavScrips, ref favScrips);
            NorenStores.settingsStore.SetValue(UFTConstants.CachedFavoriteScrips, favScrips, string.Empty);

            foreach (var fswin in NorenStores.favScripStore.favScripWins)
            {
                string subKey = fswin.Value.vm.CurrentScrip.Exchange + FExMast.KeySeparator + fswin.Value.vm.CurrentScrip.Token;
                
                SyreVex.WindowBase.SaveWindowPoints(SyreVex.PluginConstants.SavedWindowLocations_WindowName + subKey, fswin.Value.Top, fswin.Value.Left);
            }
        }

        public void LoadFavScrip()
        {
            string favScripInfo = NorenStores.settingsStore.GetValue(UFTConstants.CachedFavoriteScrips, string.Empty);

            if (string.IsNullOrEmpty(favScripInfo))
                return;

            var lstOfScrips = new List<string>();
            UFT_Helper.TryDeserailizeString(favScripInfo, ref lstOfScrips);

            if (lstOfScrips == null || lstOfScrips.Count == 0)
                return;

            foreach (var fsName in lstOfScrips)
            {
                // Saved keys use "-" while the token lookup expects "|", so "NSE-22" is looked up
                // as "NSE|22"; keys not found are skipped.
                var fsItem = ScripsStore.GetByTokenKeyOrDynamic(fsName.Replace("-", "|"));

                if (fsItem == null)
                    continue;

                OnFavScripClick(fsItem);
            }
        }
    }
}
