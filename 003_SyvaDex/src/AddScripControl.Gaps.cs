/*
 * Gives callers one surface to configure the scrip search bar: setters either switch parts of the
 * control on or write to its view model, addScripControlVM. InitControl first routes the Enter key
 * to the ucMload event and then clears the exchange selection. ApplyControlSettings reads
 * showHait, bSaveSettings and bAddScripListAsFocused, so those properties need their values before
 * it runs. The group, view, account and order flags are only recorded here, through their Set
 * methods.
 */
using System;
using System.Windows;
using MilaBex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    // Members the market-watch, snap-quote and watch-group windows of other versions call on the search bar.
    public sealed partial class AddScripControl
    {
        /// <summary>
        /// Raised when the user confirms the scrips picked in the search (Enter), once InitControl has wired it.
        /// </summary>
        public event Action ucMload;

        public bool columnSortOrder { get; set; } = true;
        public bool bSaveSettings { get; set; }
        public bool bAddScripListAsFocused { get; set; }
        public bool showHait { get; set; } = true;

        /// <summary>
        /// Start as true, and change only through the Set methods below.
        /// </summary>
        public bool NewScripGroupEnabled { get; private set; } = true;
        public bool DeleteScripGroupEnabled { get; private set; } = true;
        public bool EditScripGroupEnabled { get; private set; } = true;
        public bool ViewBtnEnabled { get; private set; } = true;
        public bool AccountDetailsShown { get; private set; } = true;
        public bool OrderPlacementShown { get; private set; } = true;

        public FrameworkElement cmbBox_TsymCombo => sbScrips;
        public FrameworkElement tBox_TsymText => sbScripsQuickSearch;

        /// <summary>
        /// Mirrors the view model's ShowSearch, so it reflects the search state at the moment it is
        /// read.
        /// </summary>
        public bool IsSearchActive => addScripControlVM.ShowSearch;

        public bool IsSearchBoxFocused()
        {
            // Both search boxes count, so focus inside either one's child elements returns true.
            return sbScrips.IsKeyboardFocusWithin || sbScripsQuickSearch.IsKeyboardFocusWithin;
        }

        public void InitControl()
        {
            // The lambda reads ucMload when Enter is pressed, so handlers added after InitControl
            // are still raised; with no subscriber Enter does nothing here.
            SetOnKeyEnterFn(() => ucMload?.Invoke());
            InitControls();
        }

        public void InitControls()
        {
            // Start and InitControls have the same effect: any exchange selection is cleared.
            RemoveAllExchSelect();
        }

        public void Start()
        {
            InitControls();
        }

        /// <summary>Exchange, instrument, symbol, option, strike and expiry: the whole selection chain.</summary>
        public void SetHierarchy()
        {
            showCurrencyTabControl(true);
            ShowcbInstrCombo(true);
            ShowcbSymCombo(true);
            ShowcbOptionCombo(true);
            ShowcbStrikeCombo(true);
            ShowcbExpDateCombo(true);
        }

        public void InitSearchList()
        {
            SetFirstExchange();
        }

        public void ApplyControlSettings()
        {
            if (!showHait)
                SetShowHideButton(true);

            // The stored mode wins, and the current mode is the fallback when the settings store
            // has no value under the tag.
            if (bSaveSettings)
                addScripControlVM.QuickSearchMode = NorenStores.settingsStore.GetValue(UFTConstants.QUICK_SEARCHMODE_TAG, addScripControlVM.QuickSearchMode);

            // Focus moves only when the flag was set before this call.
            if (bAddScripListAsFocused)
                FocusScripSearch();
        }

        public void ExitReadOnlyState()
        {
            IsEnabled = true;
        }

        public void SetCompactMode(bool compact)
        {
            ShowExpDtOptPriceInOneRow(compact);
        }

        /// <summary>On, the search is cleared after each confirmed add.</summary>
        public void SetAutoClear(bool autoClear)
        {
            // This does nothing while OnKeyEnter is null, and false leaves the handler as it is;
            // when it applies, ResetCtrl runs after the handlers already attached.
            if (autoClear && OnKeyEnter != null)
                SetOnKeyEnterFn(OnKeyEnter + ResetCtrl);
        }

        public void ShowAddButton(bool show)
        {
            addScripControlVM.IsSearchEnabled = show;
        }

        public void SetQuickAdd(bool quickAdd)
        {
            addScripControlVM.QuickSearchMode = quickAdd;
        }

        /// <summary>Feed scrips or auction scrips, as ProcessGlobalScripStore picks the scrip type from an item.</summary>
        public void SetFeedMode(bool feedMode)
        {
            // One of two string-table entries becomes the scrip type, chosen by feedMode.
            addScripControlVM.selectedScripType = feedMode ? StringTable.Get(-184312030) : StringTable.Get(-184312023);
        }

        public void SetNewScripGroupEnabled(bool value) => NewScripGroupEnabled = value;
        public void SetDeleteScripGroupEnabled(bool value) => DeleteScripGroupEnabled = value;
        public void SetEditScripGroupEnabled(bool value) => EditScripGroupEnabled = value;
        public void SetViewBtnEnabled(bool value) => ViewBtnEnabled = value;
        public void SetAccountDetails(bool show) => AccountDetailsShown = show;
        public void SetOrderPlacementControl(bool show) => OrderPlacementShown = show;

        /// <summary>F&amp;O groups: expiry, option type and strike in one row.</summary>
        public void CreateFOsGroup()
        {
            ShowExpDtOptPriceInOneRow(true);
        }

        /// <summary>false keeps the "all" exchange out of the list.</summary>
        public void SetExchanges(bool showAll)
        {
            // The view model stores the inverse, so SetExchanges(true) sets bDontShowAll to false.
            addScripControlVM.bDontShowAll = !showAll;
        }

        public void SetExchangeControl() => showCurrencyTabControl(true);
        public void SetTradingSymComboControl() => ShowcbSymCombo(true);
        public void SetTradingSymTextBoxControl() => EnableQuickSearchModeWith(true, 0L);
        public void SetExpirydatePicker() => ShowcbExpDateCombo(true);
    }
}
