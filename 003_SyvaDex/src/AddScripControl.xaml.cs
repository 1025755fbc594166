/*
 * Lets the user pick one scrip either through a single quick-search box or through a cascade of
 * exchange, instrument, symbol search box and expiry, option type and strike combos. The final
 * choice is resolved with ScripsStore.GetDerivative. The combo SelectionChanged handlers are
 * attached on the first Loaded event. Each handler refills the next list from the scrip store
 * through ProcessObservableCollection, and SetSelectedIndex then picks a value, which raises the
 * next handler in turn. The shared flag bReadingData silences those handlers while a scrip is
 * loaded programmatically, and bFiringKeyEnter blocks re-entry while the host's Enter callback
 * runs. Every constructed instance is added to a static list so that one call can switch the
 * search mode of all of them.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using DevExpress.Xpf.Core;
using MilaBex;
using static MilaBex.NorenConstants;
using SyvaDex.CustomControls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AddScripControl.xaml
    /// </summary>
    public sealed partial class AddScripControl : UserControl
    {
        /// <summary>
        /// default is true. Makes no effect to the functionality, but it will hide scripssearchbox border
        /// </summary>
        public bool ShowBorder { get; set; } = true;

        /// <summary>
        /// Element that gets keyboard focus back when the search container is hidden
        /// (FocusOnParentCtrl); any BindParentWindow overload sets it.
        /// </summary>
        private UIElement parentWinOrControl = null;
        /// <summary>
        /// Host action shared by three paths: the quick-search box callback, Enter pressed in
        /// picker mode, and ShowAdditionalInputs once a full scrip resolves.
        /// </summary>
        private Action OnKeyEnter = null;
        /// <summary>
        /// Raised on every exchange change, including changes made while bReadingData is set.
        /// </summary>
        private Action OnExchangeChanged = null;
        /// <summary>
        /// Owner of the warning boxes shown by setWatchItem; only the Window overload of
        /// BindParentWindow sets it, so it stays null when a control is bound instead.
        /// </summary>
        private Window parentWindow = null;
        /// <summary>
        /// Lets EnableQuickSearchModeWith ask the host for its current scrip and reload it after a
        /// mode switch.
        /// </summary>
        private Func<MarketWatchItem?> GetSelectedScripFn;
        /// <summary>
        /// Symbol name of the scrip last chosen in sbScrips; setWatchItem compares the search text
        /// with it to tell whether the user typed something new. ResetContent empties it.
        /// </summary>
        private string searchedSymbol = string.Empty;
        private AddScripControlViewModel addScripControlVM = null;
        /// <summary>
        /// When set, a fixed entry is removed from every freshly filled option type list, and
        /// exchange changes give the quick-search box a fixed search key.
        /// </summary>
        private bool bRemoveOptCheckShown = false;
        /// <summary>
        /// Taken from the constructor's normalMode; when true the first Loaded leaves the exchange
        /// combo unselected.
        /// </summary>
        private bool isSetUserRestricted = false;
        /// <summary>
        /// Guards the Loaded body so handlers are attached only once even if Loaded is raised
        /// again, and tells Int_SetSelected whether it must defer.
        /// </summary>
        private bool bLoadedOnce = false;
        /// <summary>
        /// Instruments stripped from InstrList on every LoadInstruments call.
        /// </summary>
        List<string>? disabledInstr = new List<string>();

        /// <summary>
        /// Scrip captured when the scrip type combo changes; SetUsErEnableProp reloads the pickers
        /// from it.
        /// </summary>
        MarketWatchItem? scripFromFeed = null;
        /// <summary>
        /// Set when the ignore setting is positive. Tab or Enter in sbScrips then opens its
        /// exchange dropdown in picker mode, and ShowAdditionalInputs checks searchedSymbol instead
        /// of calling sbScrips.SetSearchSymbol.
        /// </summary>
        public bool QuickSearchRRMS = false;

        /// <summary>
        /// Every instance is added here by the constructor; EnableQuickSearchModeAllInstancesWith
        /// walks this list.
        /// </summary>
        private static List<AddScripControl> AllCtrls = new List<AddScripControl>();

        /// <summary>
        /// The three search boxes are configured here. sbScripsQuickSearch gets a default exchange
        /// filter and two column widths. sbScrips searches by peeking keys and calls
        /// GetSelectedScSymbol back. sbVolFreezeSearch searches by all keys and calls
        /// OnVolFreezeEnter back. Combo handlers are not attached here but on Loaded, so selections
        /// made during construction do not run the cascade.
        /// </summary>
        public AddScripControl(bool normalMode = false)
        {
            parentWinOrControl = null;
            parentWindow = null;
            bRemoveOptCheckShown = false;
            isSetUserRestricted = normalMode;

            addScripControlVM = new AddScripControlViewModel(this);

            disabledInstr = new List<string>();

            InitializeComponent();

            this.Loaded += AddScripControl_Loaded;

            sbScripsQuickSearch.SetOkName(NorenStores.scripsDb);
            sbScripsQuickSearch.SetExchangeFilter(StringTable.Get(-184311949));
            sbScripsQuickSearch.SetColumnWidth(StringTable.Get(-184323954), 200);
            sbScripsQuickSearch.SetColumnWidth(StringTable.Get(-184343167), 250);

            sbScrips.SetOkName(NorenStores.scripsDb);
            sbScrips.SetExchangeFilter(StringTable.Get(-184311949));
            sbScrips.mFocusSameExchColmn(false);
            sbScrips.SearchByPeekingKeys();
            sbScrips.Callback(() => GetSelectedScSymbol(null));

            // The setting defaults to 0. Any positive value turns on QuickSearchRRMS, and the raw
            // value is handed to sbScrips unchanged; for example 0 leaves the flag false.
            long temp = NorenStores.settingsStore.GetValue(UFTConstants.QUICK_ADDPROD_TAG, 0);

            if (temp > 0)
                QuickSearchRRMS = true;

            sbScrips.IgnoreSearchLeftMostColumnValue(temp);


            sbVolFreezeSearch.SetOkName(NorenStores.scripsDb);
            sbVolFreezeSearch.SetExchangeFilter(StringTable.Get(-184311949));

            sbVolFreezeSearch.mFocusSameExchColmn(true);

            sbVolFreezeSearch.SearchByAllKeys();
            sbVolFreezeSearch.Callback(OnVolFreezeEnter);

            // The data context is set only after every box is configured, so bindings see the
            // finished view model.
            this.DataContext = this.addScripControlVM;
            AllCtrls.Add(this);
        }

        /// <summary>
        /// Read through IsLoadDone and written by SetIsLoadDone and SetIsIntraDay;
        /// ShowAdditionalInputs fires OnKeyEnter only while it is true.
        /// </summary>
        private bool bInitLoaded = false;

        /// <summary>
        /// Passed to every GetDerivative call. SetUsErEnableProp inverts its argument into it: true
        /// clears the flag and false sets it.
        /// </summary>
        private bool bIsUSEquity = false;

        /// <summary>
        /// While true, the SelectionChanged handlers return before their cascade, so code that sets
        /// several combos in a row does not make each one refill the next.
        /// </summary>
        private bool bReadingData = false;

        /// <summary>
        /// True only while ShowAdditionalInputs invokes OnKeyEnter; ProcessGlobalScripStore returns
        /// at once in that window, so a host that pushes the scrip back does not restart loading.
        /// </summary>
        private bool bFiringKeyEnter = false;

        /// <summary>
        /// Set by ShowExpDtOptPriceInOneRow. It makes setWatchItem consult sbVolFreezeSearch, lets
        /// ShowAdditionalInputs run before load is done, and mirrors resolved scrips into
        /// sbVolFreezeSearch.
        /// </summary>
        private bool showExpDtOptPriceInOneRow = false;

        /// <summary>
        /// True when the selected instrument starts with a fixed string-table prefix. It picks the
        /// cascade order: option type, then expiry, then strike when true; expiry, then option
        /// type, then strike when false.
        /// </summary>
        private bool bOptionInstr = false;

        public bool IsLoadDone()
        {
            return bInitLoaded;
        }

        public void SetIsLoadDone(bool value)
        {
            bInitLoaded = value;
        }

        public bool IsUSEquity()
        {
            return bIsUSEquity;
        }

        public void IsUSEquity(bool value)
        {
            bIsUSEquity = value;
        }

        /// <summary>
        /// Sole writer of bReadingData apart from the field initializer.
        /// </summary>
        private void processGlobalFlag(bool value)
        {
            bReadingData = value;
        }

        private bool processdefInst()
        {
            return bOptionInstr;
        }

        private void processdefInst(bool value)
        {
            bOptionInstr = value;
        }

        /// <summary>
        /// WPF can raise Loaded more than once for the same control, so the body runs only the
        /// first time. The quick search mode is read from settings here. In picker mode the same
        /// fixed exchange entry used as the constructor's default filter is removed from the
        /// exchange list.
        /// </summary>
        private void AddScripControl_Loaded(object sender, RoutedEventArgs e)
        {
            if (bLoadedOnce)
                return;

            bLoadedOnce = true;

            // Handlers are attached only now, so combo changes made before loading, including
            // those from the constructor and SetFirstExchange, never ran the cascade.
            cbScripType.SelectionChanged += cbScripType_SelectionChanged;
            cbExch.SelectionChanged += cbExch_SelectionChanged;
            cbInstr.SelectionChanged += cbInstr_SelectionChanged;
            cbOptType.SelectionChanged += cbOptType_SelectionChanged;
            cbStrikePrice.SelectionChanged += cbStrikePrice_SelectionChanged;
            cbExpiryDate.SelectionChanged += cbExpiryDate_SelectionChanged;

            addScripControlVM.QuickSearchMode = NorenStores.settingsStore.GetValue(UFTConstants.QUICK_SEARCHMODE_TAG, false);

            if (!addScripControlVM.QuickSearchMode)
            {
                addScripControlVM.EnabledExch.Remove(StringTable.Get(-184311949));
            }

            if (addScripControlVM.EnabledExch.Count > 0)
            {
                // Restricted controls start with no exchange selected; the user or the host must
                // pick one.
                if (isSetUserRestricted)
                {
                    cbExch.SelectedIndex = -1;
                    return;
                }

                // The hosts pick the first exchange before the control is loaded (SetFirstExchange),
                // so it is set again through Int_SetSelected for the handler just attached to load
                // its instruments and search filter.
                Int_SetSelected(addScripControlVM.EnabledExch[0]);
            }
        }

        public void SetRemoveOptCheckShown()
        {
            bRemoveOptCheckShown = true;
        }

        /// <summary>
        /// Swaps which of the first two grid columns stretches: when shown, col1 sizes to content,
        /// col2 takes the star share and the symbol panel appears; otherwise the reverse happens
        /// and the panel collapses.
        /// </summary>
        public void ShowExpDtOptPriceInOneRow(bool bShow)
        {
            showExpDtOptPriceInOneRow = bShow;
            if (bShow)
            {
                col1.Width = new GridLength(200, GridUnitType.Auto);
                col2.Width = new GridLength(200, GridUnitType.Star);
                stSympnl.Visibility = Visibility.Visible;
            }
            else
            {
                col1.Width = new GridLength(200, GridUnitType.Star);
                col2.Width = new GridLength(200, GridUnitType.Auto);
                stSympnl.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Only this overload sets parentWindow, so message boxes from setWatchItem get an owner
        /// only when a Window is bound.
        /// </summary>
        public void BindParentWindow(Window win)
        {
            parentWindow = win;
            parentWinOrControl = win;
        }
        /// <summary>
        /// Overload resolution sends a UserControl argument here rather than to the UIElement
        /// overload; both only set the focus target.
        /// </summary>
        public void BindParentWindow(UserControl ucCtrl)
        {
            parentWinOrControl = ucCtrl;
        }
        public void BindParentWindow(UIElement ctrl)
        {
            parentWinOrControl = ctrl;
        }

        /// <summary>
        /// Turns on bDontShowAll and removes the fixed exchange entry. Alert controls are left with
        /// no exchange selected; other controls select the first remaining exchange and set the
        /// quick-search filter directly, which also covers calls made before Loaded attaches the
        /// exchange handler.
        /// </summary>
        public void AddTouchlineRestriction(bool bIsalertCtrl)
        {
            addScripControlVM.bDontShowAll = true;

            addScripControlVM.EnabledExch.Remove(StringTable.Get(-184311949));
            if (addScripControlVM.EnabledExch.Count > 0)
            {
                if (bIsalertCtrl)
                {
                    cbExch.SelectedIndex = -1;
                }
                else
                {
                    addScripControlVM.SelectedExch = addScripControlVM.EnabledExch[0];
                    sbScripsQuickSearch.SetExchangeFilter(addScripControlVM.EnabledExch[0]);
                }
            }
        }

        /// <summary>
        /// Rebuilds the exchange list from the store's unique exchanges and selects the first one.
        /// A null or empty result leaves the list empty and SelectedExch unchanged.
        /// </summary>
        public void RemoveAllFromExch()
        {
            addScripControlVM.EnabledExch.Clear();

            var exch = GetStoreType().GetListOfUniqueExch();

            if (exch?.Count > 0)
            {
                foreach (var item in exch)
                {
                    addScripControlVM.EnabledExch.Add(item.ToString());
                }

                addScripControlVM.SelectedExch = addScripControlVM.EnabledExch[0];
            }
        }
        
        /// <summary>
        /// Same as AddTouchlineRestriction, but a second fixed exchange entry is also removed when
        /// present, and bDontShowAll is not touched.
        /// </summary>
        public void ItemsCreateTouchlineRestriction(bool bIsalertCtrl)
        {
            addScripControlVM.EnabledExch.Remove(StringTable.Get(-184311949));
            if (addScripControlVM.EnabledExch.Contains(StringTable.Get(-184312051)))
            {
                addScripControlVM.EnabledExch.Remove(StringTable.Get(-184312051));
            }

            if (addScripControlVM.EnabledExch.Count > 0)
            {
                if (bIsalertCtrl)
                {
                    cbExch.SelectedIndex = -1;
                }
                else
                {
                    addScripControlVM.SelectedExch = addScripControlVM.EnabledExch[0];
                    sbScripsQuickSearch.SetExchangeFilter(addScripControlVM.EnabledExch[0]);
                }
            }
        }


        /// <summary>
        /// Only forwards to SetIsLoadDone, so the value decides whether ShowAdditionalInputs may
        /// fire OnKeyEnter.
        /// </summary>
        public void SetIsIntraDay(bool value)
        {
            SetIsLoadDone(value);
        }

        /// <summary>
        /// A Hidden toggle button, which SetShowHideButton(false) produces, disables toggling. The
        /// current ShowSearch value is passed as toHide, so a visible search gets hidden and a
        /// hidden one shown.
        /// </summary>
        public void ShowHideSearchContainer()
        {
            if (addScripControlVM.ShowHideButton == Visibility.Hidden)
                return;

            processInputToSearchContainer(addScripControlVM.ShowSearch);
        }

        /// <summary>
        /// Does nothing while the checkbox is not visible. On the nullable IsChecked, a null value
        /// stays null under the negation.
        /// </summary>
        public void ExpandCollapseUsERPanel()
        {
            if (!chkUsErEnable.IsVisible)
                return;

            chkUsErEnable.IsChecked = !chkUsErEnable.IsChecked;
        }


        /// <summary>
        /// Hiding drops the border, queues FocusOnParentCtrl, which also disables the search, and
        /// resets the active box. Showing restores the bottom border only if ShowBorder still
        /// holds, enables the search and focuses the box of the current mode.
        /// </summary>
        public void processInputToSearchContainer(bool toHide)
        {
            if (toHide)
            {
                addScripControlVM.ShowSearch = false;
                aschMainBrder.BorderThickness = new Thickness(0);

                UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, FocusOnParentCtrl);

                ResetCtrl();
                return;
            }

            if (ShowBorder)
                aschMainBrder.BorderThickness = new Thickness(0, 0, 0, 2);

            addScripControlVM.IsSearchEnabled = true;
            addScripControlVM.ShowSearch = true;
            FocusScripSearch();
        }

        /// <summary>
        /// Shows the checkbox and binds a key gesture, parsed from a string-table entry, that
        /// toggles it through HideUsERInput. Each call adds another binding. Any exception while
        /// building or adding the binding is swallowed, leaving the checkbox visible without the
        /// shortcut.
        /// </summary>
        public void ShowHideUsEr()
        {
            chkUsErEnable.Visibility = Visibility.Visible;

            try
            {
                if (this.InputBindings == null)
                    return;

                // Create a Command instance
                RelayCommand firstCommand = new RelayCommand(HideUsERInput);

                var keyBinding = new KeyBinding();
                keyBinding.Command = firstCommand;
                keyBinding.Gesture = new KeyGestureConverter().ConvertFromString(StringTable.Get(-184312058)) as KeyGesture;


                this.InputBindings.Add(keyBinding);
            }
            catch { }
        }

        private void HideUsERInput()
        {
            ExpandCollapseUsERPanel();
        }

        /// <summary>
        /// Focuses the control first, then the search box that matches the current mode.
        /// </summary>
        public void FocusScripSearch()
        {
            this.Focus();
            if (addScripControlVM.QuickSearchMode)
            {
                sbScripsQuickSearch.AltFocus();
            }
            else
            {
                sbScrips.AltFocus();
            }
        }

        /// <summary>
        /// The same action is also registered as the quick-search box callback, so Enter there
        /// reaches the host without going through UserControl_PreviewKeyDown.
        /// </summary>
        public void SetOnKeyEnterFn(Action fn)
        {
            OnKeyEnter = fn;
            sbScripsQuickSearch.Callback(fn);
        }

        public void BindOnExchangeChanged(Action fn)
        {
            OnExchangeChanged = fn;
        }

        internal void SetGetSelectedScripFn(Func<MarketWatchItem?> fn)
        {
            GetSelectedScripFn = fn;
        }

        /// <summary>
        /// Clearing ShowBorder keeps a later processInputToSearchContainer(false) from putting the
        /// border back.
        /// </summary>
        public void HideBorder()
        {
            ShowBorder = false;
            aschMainBrder.BorderThickness = new Thickness(0);
        }

        public void SetModeSwitcher(bool show)
        {
            addScripControlVM.EnableModeSwitcher = show;
        }

        /// <summary>
        /// true maps to Collapsed and false to Hidden; only Hidden makes ShowHideSearchContainer
        /// return early.
        /// </summary>
        public void SetShowHideButton(bool show)
        {
            addScripControlVM.ShowHideButton = show ? Visibility.Collapsed : Visibility.Hidden;
        }

        /// <summary>
        /// The basket form: scrips are picked with the instrument, expiry and strike pickers, where
        /// Enter adds the scrip (SetOnKeyEnterFn).
        /// </summary>
        public void SetAddToBaskVisible()
        {
            addScripControlVM.QuickSearchMode = false;
        }

        /// <summary>
        /// No "Search Script" hint in the empty search boxes.
        /// </summary>
        public void SetSelectScripText_Invisible()
        {
            sbScrips.BookMarkCaption(string.Empty);
            sbScripsQuickSearch.BookMarkCaption(string.Empty);
        }

        public void SetContextMenuVisible(bool visible)
        {
            // Enables or disables the context menu service on this control rather than changing
            // any visibility.
            ContextMenuService.SetIsEnabled(this, visible);
        }

        /// <summary>
        /// Checks that a scrip is picked; otherwise the message is shown in the window and the
        /// search gets the focus.
        /// </summary>
        public bool CheckScripSelected(Window owner, string message)
        {
            // In picker mode GetSelectedScrip runs setWatchItem, which validates each combo and
            // may show its own warning and move focus before this message appears.
            if (GetSelectedScrip() != null)
                return true;
            FocusScripSearch();
            UFT_Helper.ShowMessageBox(owner, "Script", message, MilaBex.NorenConstants.IconType.Error);
            return false;
        }

        public void ShowUSScripsOnFirstAttempt()
        {
            addScripControlVM.QuickSearchMode = false;
        }

        /// <summary>
        /// This and the five setters below only store enable flags on the view model.
        /// </summary>
        public void showCurrencyTabControl(bool option)
        {
            addScripControlVM.bEnblExchCombo = option;
        }

        public void ShowcbInstrCombo(bool option)
        {
            addScripControlVM.bEnblInstrCombo = option;
        }

        public void ShowcbSymCombo(bool option)
        {
            addScripControlVM.bEnblSymCombo = option;
        }

        public void ShowcbOptionCombo(bool option)
        {
            addScripControlVM.bEnblOptionCombo = option;
        }

        public void ShowcbStrikeCombo(bool option)
        {
            addScripControlVM.bEnblStrikeCombo = option;
        }

        public void ShowcbExpDateCombo(bool option)
        {
            addScripControlVM.bEnblExpDateCombo = option;
        }

        /// <summary>
        /// Returns early when the flag already has the target state, so repeated calls do not
        /// reload anything. Otherwise the scrip store name is applied again to all three boxes.
        /// </summary>
        public void SetUsErEnableProp(bool value)
        {
            if (value)
            {
                if (IsUSEquity() == false)
                    return;

                IsUSEquity(false);

                sbScripsQuickSearch.SetOkName(NorenStores.scripsDb);
                sbScrips.SetOkName(NorenStores.scripsDb);
                sbVolFreezeSearch.SetOkName(NorenStores.scripsDb);
            }
            else
            {
                if (IsUSEquity() == true)
                    return;

                IsUSEquity(true);

                sbScripsQuickSearch.SetOkName(NorenStores.scripsDb);
                sbScrips.SetOkName(NorenStores.scripsDb);
                sbVolFreezeSearch.SetOkName(NorenStores.scripsDb);
            }

            //for refreshing the list based on searchbox values.
            if (scripFromFeed != null)
            {
                ProcessGlobalScripStore(scripFromFeed);
                ShowAdditionalInputs();
                processGlobalFlag(true);
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(250, () => processGlobalFlag(false));
                return;
            }

            // Without a captured scrip, only the instrument list of the current exchange is
            // rebuilt.
            LoadInstruments(this.addScripControlVM.SelectedExch);
        }
        /// <summary>
        /// Removes auscrip from the dropdown. 
        /// </summary>
        public void RemoveScripType()
        {
            // Removes one fixed entry from the scrip type list and selects the other fixed entry,
            // through the lower-case view model members.
            addScripControlVM.scripTypeSrc.Remove(StringTable.Get(-184312023));
            addScripControlVM.selectedScripType = StringTable.Get(-184312030);
        }

        public void SetShowScripType(bool value)
        {
            // Without the role nothing changes, not even the search box width.
            if (!UFT_Helper.IsRoleEnabled(StringTable.Get(-184321549)))
                return;

            sbScrips.MinWidth = 190;

            addScripControlVM.ShowScripType = value;
        }

        /// <summary>
        /// All expiry, option type, strike and unique-exchange lookups in this control go through
        /// here.
        /// </summary>
        public ScripsDb GetStoreType()
        {
            if (!IsUSEquity())
                return NorenStores.scripsDb;

            return NorenStores.scripsDb;
        }

        /// <summary>
        /// Fills the pickers from a given scrip, used for scrips chosen elsewhere, the volume
        /// freeze box and the host's selection after a mode switch.
        /// </summary>
        public void ProcessGlobalScripStore(MarketWatchItem? item)
        {
            if (bFiringKeyEnter)
                return;

            // Cleared first so that the early returns below never leave the handlers muted.
            processGlobalFlag(false);

            if (item == null)
                return;

            // Scrips from exchanges missing in the enabled list are ignored and leave the pickers
            // untouched.
            if (!addScripControlVM.EnabledExch.Contains(item.Exchange))
            {
                return;
            }

            // Setting the scrip type with the flag raised keeps cbScripType_SelectionChanged from
            // switching the store in response.
            processGlobalFlag(true);

            addScripControlVM.selectedScripType = item.bIsAuScrip ? StringTable.Get(-184312023) : StringTable.Get(-184312030);

            processGlobalFlag(false);

            // Quick search needs only the exchange and the box; the cascade lists are left as they
            // are.
            if (addScripControlVM.QuickSearchMode)
            {
                addScripControlVM.SelectedExch = item.Exchange;

                sbScripsQuickSearch.SetScrip(item, true);
                sbScripsQuickSearch.AltFocus();

                return;
            }

            // Dependent lists and all watch scrips are cleared before reloading so no value from
            // the previous scrip survives.
            ResetContent();
            sbScrips.ResetWatchScrip();
            sbVolFreezeSearch.ResetWatchScrip();

            // The flag stays raised until the end of the method, so each SelectedX assignment
            // below fills its combo without triggering the next handler; the lists are filled
            // explicitly instead.
            processGlobalFlag(true);
            processdefInst(false);
            //Suspend UI
            addScripControlVM.SelectedExch = item.Exchange;
            LoadInstruments(addScripControlVM.SelectedExch);

            addScripControlVM.SelectedInstr = item.ScripInfo.InstrumentName;

            if (!string.IsNullOrEmpty(addScripControlVM.SelectedInstr))
            {
                // Decides which cascade branch below is used.
                processdefInst(addScripControlVM.SelectedInstr.StartsWith(StringTable.Get(-184312004)));
            }
            // Full search key built from fixed string-table pieces around the exchange and
            // instrument.
            string txtToCipher = $"{StringTable.Get(-184312009)}{item.Exchange}{StringTable.Get(-184312636)}{item.ScripInfo.InstrumentName}{StringTable.Get(-184312598)}";
            string patternClipped;

            // Touchline exchanges also get a clipped key without the instrument, so their search
            // is not limited to one instrument.
            if (IsDisconnectTouchline(addScripControlVM.SelectedExch))
            {
                patternClipped = StringTable.Get(-184312009) + item.Exchange + StringTable.Get(-184312598);

                sbScrips.SetSearchKey(patternClipped, txtToCipher);
                sbVolFreezeSearch.SetSearchKey(patternClipped, txtToCipher);
            }
            else
            {
                sbScrips.SetSearchKey(txtToCipher);
                sbVolFreezeSearch.SetSearchKey(txtToCipher);
            }

            sbScrips.SetScrip(item, true);

            sbVolFreezeSearch.SetScrip(item, true);

            searchedSymbol = item.ScripInfo.SymbolName;

            // Non-option order: expiries are fetched with an empty filter, then option types for
            // the chosen expiry, then strikes. Each later step runs only if the previous selection
            // is non-empty.
            if (!processdefInst())
            {
                var symList = GetStoreType().GetExpiryDates(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, string.Empty);

                ProcessObservableCollection(symList, addScripControlVM.ExpiryDateList);

                addScripControlVM.SelectedExpiryDate = item.ScripInfo.ExpiryDate;

                if (!string.IsNullOrEmpty(addScripControlVM.SelectedExpiryDate))
                {
                    symList = GetStoreType().GetOptionTypes(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, addScripControlVM.SelectedExpiryDate);
                    ProcessObservableCollection(symList, addScripControlVM.OptionTypeList);
                    if (bRemoveOptCheckShown)
                    {
                        addScripControlVM.OptionTypeList.Remove(StringTable.Get(-184312585));
                    }

                    addScripControlVM.SelectedOptionType = item.ScripInfo.OptionType;

                    if (!string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
                    {
                        symList = GetStoreType().GetStrikePrices(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, addScripControlVM.SelectedExpiryDate, item.ScripInfo.OptionType);
                        ProcessObservableCollection(symList, addScripControlVM.StrikePriceList);

                        // The strike is formatted with a string-table prefix followed by the
                        // scrip's PreciPoints and with the invariant culture, so the decimal
                        // separator does not depend on the user's locale.
                        addScripControlVM.SelectedStrikePrice = item.ScripInfo.StrikePrice.ToString($"{StringTable.Get(-184313170)}{item.ScripInfo.PreciPoints}", CultureInfo.InvariantCulture);
                    }
                }
            }
            else
            {
                // Option order: option types are fetched first with an empty fourth argument, then
                // expiries are fetched with the option type as that argument, then strikes.
                var symList = GetStoreType().GetOptionTypes(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, string.Empty);

                ProcessObservableCollection(symList, addScripControlVM.OptionTypeList);

                if (bRemoveOptCheckShown)
                {
                    addScripControlVM.OptionTypeList.Remove(StringTable.Get(-184312585));
                }

                addScripControlVM.SelectedOptionType = item.ScripInfo.OptionType;

                if (!string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
                {
                    symList = GetStoreType().GetExpiryDates(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, addScripControlVM.SelectedOptionType);
                    ProcessObservableCollection(symList, addScripControlVM.ExpiryDateList);

                    addScripControlVM.SelectedExpiryDate = item.ScripInfo.ExpiryDate;

                    if (!string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
                    {
                        symList = GetStoreType().GetStrikePrices(item.Exchange, searchedSymbol, item.ScripInfo.InstrumentName, addScripControlVM.SelectedExpiryDate, item.ScripInfo.OptionType);
                        ProcessObservableCollection(symList, addScripControlVM.StrikePriceList);
                        addScripControlVM.SelectedStrikePrice = item.ScripInfo.StrikePrice.ToString($"{StringTable.Get(-184313170)}{item.ScripInfo.PreciPoints}", CultureInfo.InvariantCulture);

                    }
                }
            }

            sbScrips.AltFocus();
            // Releases the flag raised before loading; from here the combo handlers react to user
            // changes again.
            processGlobalFlag(false);
        }



        /// <summary>
        /// Only caps the third column's width.
        /// </summary>
        public void EnableUSEquities()
        {
            col3.MaxWidth = 260;
        }

        /// <summary>
        /// QuickSearchRRMS and sbScrips' ignore value are always updated, for example 0 gives false
        /// and 5 gives true. Everything after runs only when the mode switcher is enabled.
        /// </summary>
        public void EnableQuickSearchModeWith(bool quickSrcMode, long ignoreClosingTag)
        {
            QuickSearchRRMS = ignoreClosingTag > 0 ? true : false;

            sbScrips.IgnoreSearchLeftMostColumnValue(ignoreClosingTag);
            
            if (!addScripControlVM.EnableModeSwitcher)
                return;

            ResetContent();

            addScripControlVM.QuickSearchMode = quickSrcMode;

            // Only the boxes of the mode being entered are reset, and picker mode also forgets the
            // searched symbol.
            if (!addScripControlVM.QuickSearchMode)
            {
                searchedSymbol = string.Empty;
                sbScrips.ResetWatchScrip();
                sbVolFreezeSearch.ResetWatchScrip();
            }
            else
            {
                sbScripsQuickSearch?.ResetWatchScrip();
            }

            // The host's current scrip is loaded into the new mode so the selection carries over.
            if (GetSelectedScripFn != null)
            {
                ProcessGlobalScripStore(GetSelectedScripFn.Invoke());
            }
        }

        /// <summary>
        /// Applies the same mode and ignore value to every registered instance, skipping null
        /// entries.
        /// </summary>
        public static void EnableQuickSearchModeAllInstancesWith(bool quickSrcMode, long ignoreClosingTag)
        {

            if(AllCtrls == null)
                return;

            foreach (AddScripControl ctrl in AllCtrls)
            {
                if (ctrl == null)
                    continue;

                ctrl.EnableQuickSearchModeWith(quickSrcMode, ignoreClosingTag);
            }
        }

        /// <summary>
        /// Forwards to the box of the current mode and returns that box's result.
        /// </summary>
        public bool SetSearchSymbol(Window win, string searchString)
        {
            if (addScripControlVM.QuickSearchMode)
            {
                return sbScripsQuickSearch.SetSearchSymbol(win, searchString);
            }
            else
            {
                return sbScrips.SetSearchSymbol(win, searchString);
            }

        }

        //Focus to searchbox without opening dropdown list
        public bool FocusOnScripSearchBox()
        {
            if (addScripControlVM.QuickSearchMode)
            {
                return sbScripsQuickSearch.txtSearch.Focus();
            }
            else
            {
                return sbScrips.txtSearch.Focus();
            }
        }

        /// <summary>
        /// A null argument keeps the previous list. Otherwise the caller's list is stored by
        /// reference, so later changes to it affect the next LoadInstruments.
        /// </summary>
        public void SetDisabledInstr(List<string>? value)
        {
            if (value == null)
                return;

            disabledInstr = value;
        }

        /// <summary>
        /// The selection is cleared and SelectedExch set to empty first, which makes the final
        /// assignment a real change even when the exchange is already selected;
        /// cbExch_SelectionChanged ignores the empty step. Before the first Loaded the work is
        /// queued at ContextIdle, a lower priority than Loaded, so it normally runs after the
        /// handlers are attached.
        /// </summary>
        public void Int_SetSelected(string exchange)
        {
            if (!bLoadedOnce)
            {
                this.Dispatcher.BeginInvoke(DispatcherPriority.ContextIdle, new Action(() =>
                 {
                     cbExch.SelectedIndex = -1;
                     addScripControlVM.SelectedExch = string.Empty;
                     addScripControlVM.SelectedExch = exchange;

                 }));
            }
            else
            {
                cbExch.SelectedIndex = -1;
                addScripControlVM.SelectedExch = string.Empty;
                addScripControlVM.SelectedExch = exchange;
            }
        }

        /// <summary>
        /// Interop exchanges get a different column set, two extra symbol columns and a fixed
        /// closingTag. Every other exchange shows a single column and has closingTag set to null.
        /// </summary>
        private void setTouchlineFilter(string exch)
        {
            if (SyreVex.ExchangePref.IsEqtInteropExch(exch))
            {
                sbScrips.SetColumnsVisibility(true, false, true, false, false, true, false, false, false, false, false);
                sbScrips.mAddMySynbolcol(StringTable.Get(-184323342), 60);
                sbScrips.mAddMySynbolcol(StringTable.Get(-184338251), 30);
                sbScrips.closingTag = StringTable.Get(-184312690);
                return;
            }

            sbScrips.SetColumnsVisibility(false, false, true, false, false, false, false, false, false, false, false);
            sbScrips.closingTag = null;
        }

        /// <summary>
        /// Same test as IsEqtInteropExch. For these exchanges the instrument may stay empty and
        /// sbScrips is keyed without it.
        /// </summary>
        private bool IsDisconnectTouchline(string exch)
        {
            if (SyreVex.ExchangePref.IsEqtInteropExch(exch))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Only picker mode with a host callback reacts. Enter is left to a combo while its
        /// dropdown is open, so it picks an item there instead. The callback is queued rather than
        /// called directly, so it runs after this key event has been routed.
        /// </summary>
        private void UserControl_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter && !addScripControlVM.QuickSearchMode && OnKeyEnter != null)
            {

                if (cbExch.IsDropDownOpen || cbInstr.IsDropDownOpen || cbOptType.IsDropDownOpen || cbExpiryDate.IsDropDownOpen || cbStrikePrice.IsDropDownOpen)
                    return;

                UFT_Helper.RunOnStaThreadWhenReady.Invoke(100, FireKeyEnter);
            }
        }

        /// <summary>
        /// OnKeyEnter was checked for null before this was queued.
        /// </summary>
        private void FireKeyEnter()
        {
            OnKeyEnter.Invoke();
        }

        /// <summary>
        /// Tab with the dropdown open: a non-public property read by reflection gives the
        /// highlighted item, its text becomes the selection, the dropdown closes and focus moves to
        /// the next element. If the property is missing, the selection is left unchanged. Any
        /// exception is swallowed, leaving the key unhandled.
        /// </summary>
        private void Combo_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {
                ComboBox? targetCmb = sender as ComboBox;

                if (targetCmb != null && targetCmb.IsDropDownOpen)
                {
                    try
                    {
                        // this below three lines fix the back selection and disp content issue
                        var itemsProperty = targetCmb.GetType().GetProperty(StringTable.Get(-184312654), BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static);
                        if (itemsProperty != null)
                        {
                            // Only the content's text is assigned, which matches because the view
                            // model's lists hold strings.
                            var itemsValue = itemsProperty.GetValue(sender, null) as ComboBoxItem;
                            var text = itemsValue?.Content?.ToString();

                            if (!string.IsNullOrEmpty(text))
                                targetCmb.SelectedItem = text;
                        }

                        targetCmb.IsDropDownOpen = false;

                        var request = new TraversalRequest(FocusNavigationDirection.Next);

                        // Change keyboard focus.
                        if (Keyboard.FocusedElement is UIElement elementWithFocus)
                            elementWithFocus.MoveFocus(request);

                        ((RoutedEventArgs)e).Handled = true;
                    }
                    catch
                    {

                    }
                }
            }
        }

        /// <summary>
        /// Tab leaves the box only when the box agrees, moving back with either Shift key held. In
        /// picker mode with QuickSearchRRMS, a forward Tab or an Enter opens the box's exchange
        /// dropdown.
        /// </summary>
        private void sbScrips_KeyDown(object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == Key.Tab)
            {

                if ((sender as ScripSearchBox)?.JumpOutOfScrpitSearchBox() == true)
                {
                    TraversalRequest request;
                    if (Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift))
                    {
                        request = new TraversalRequest(FocusNavigationDirection.Previous);
                    }
                    else
                    {
                        request = new TraversalRequest(FocusNavigationDirection.Next);

                        if (QuickSearchRRMS && !addScripControlVM.QuickSearchMode)
                        {
                            sbScrips.OpenExchDropdown();
                        }
                    }

                    // Change keyboard focus.
                    if (Keyboard.FocusedElement is UIElement elementWithFocus)
                        elementWithFocus.MoveFocus(request);

                    ((RoutedEventArgs)e).Handled = true;
                }
            }
            else if (e.Key == Key.Enter && QuickSearchRRMS && !addScripControlVM.QuickSearchMode)
            {
                sbScrips.OpenExchDropdown();
            }
        }

        /// <summary>
        /// Skipped on an empty type or while loading. The handler proceeds only when the selected
        /// type agrees with the current IsUSEquity flag, and SetUsErEnableProp then inverts the
        /// flag. Example: flag false and the non-fixed type picked gives bAuScripSelected false, so
        /// it proceeds and the flag becomes true.
        /// </summary>
        private void cbScripType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(addScripControlVM.selectedScripType))
                return;

            if (bReadingData) return;

            bool bAuScripSelected = (addScripControlVM.selectedScripType == StringTable.Get(-184312023)) ? true : false;

            if (bAuScripSelected && !IsUSEquity() || !bAuScripSelected && IsUSEquity()) return;

            // The current scrip is captured before the store switch and looked up again by
            // exchange, separator and token. The lookup is skipped only when the fixed type is
            // chosen for a scrip whose bIsAuScrip is false.
            scripFromFeed = GetSelectedScrip();

            if (scripFromFeed != null)
            {
                var scrp = scripFromFeed.Exchange + StringTable.Get(-184317131) + scripFromFeed.Token;

                if (!bAuScripSelected && !scripFromFeed.bIsAuScrip)
                {
                    scripFromFeed = ScripsStore.GetByTokenKey(scrp);
                }
                else if (scripFromFeed.bIsAuScrip)
                {
                    scripFromFeed = ScripsStore.GetByTokenKey(scrp);
                }
            }

            // Without a scrip to carry over, exchange and instrument are cleared and the first
            // enabled exchange is selected again.
            if (scripFromFeed == null)
            {
                cbExch.SelectedIndex = -1;
                cbInstr.SelectedIndex = -1;

                if (addScripControlVM.EnabledExch.Count > 0)
                {
                    addScripControlVM.SelectedExch = addScripControlVM.EnabledExch[0];
                }
            }

            SetUsErEnableProp(bAuScripSelected);
        }

        /// <summary>
        /// The empty value that Int_SetSelected passes through returns here.
        /// </summary>
        private void cbExch_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            bool requestFocus = false;

            if (string.IsNullOrEmpty(addScripControlVM.SelectedExch))
                return;


            // Filters, touchline columns and the host notification are updated even while
            // bReadingData is set, so programmatic loads still retarget the boxes.
            sbScripsQuickSearch.SetExchangeFilter(addScripControlVM.SelectedExch);

            sbScrips.SetExchangeFilter(addScripControlVM.SelectedExch);

            sbVolFreezeSearch.SetExchangeFilter(addScripControlVM.SelectedExch);

            setTouchlineFilter(addScripControlVM.SelectedExch);

            if (bRemoveOptCheckShown)
                sbScripsQuickSearch.SetSearchKey(StringTable.Get(-184312678));

            OnExchangeChanged?.Invoke();

            // The rest clears dependent state and reloads instruments, which must not happen
            // during a programmatic load.
            if (bReadingData) return;

            ResetContent();
            ResetPreferredSelections();

            sbScrips.ResetWatchScrip();
            sbScripsQuickSearch.ResetWatchScrip();
            sbVolFreezeSearch.ResetWatchScrip();

            LoadInstruments(addScripControlVM.SelectedExch);

            if (addScripControlVM.QuickSearchMode)
                return;

            // The exchange's default instrument is used, or the first instrument if there is none.
            string defInstr = SyreVex.ExchangePref.GetDefInstrument(addScripControlVM.SelectedExch);

            if (addScripControlVM.InstrList.Count > 0)
            {
                string showInstr = string.IsNullOrEmpty(defInstr) ? addScripControlVM.InstrList[0] : defInstr;

                // Assigning the instrument that is already selected is not a change, so its
                // handler is called directly to run the cascade anyway.
                if (!string.IsNullOrEmpty(showInstr) && showInstr == addScripControlVM.SelectedInstr)
                {
                    requestFocus = true;
                }

                addScripControlVM.SelectedInstr = showInstr;

                processdefInst(addScripControlVM.SelectedInstr.StartsWith(StringTable.Get(-184312004)));

                if (requestFocus)
                    cbInstr_SelectionChanged(null, null);

            }

            // Focus goes back to the exchange combo after a delay.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(300, focusOnExchCombo);

        }
        
       
        /// <summary>
        /// Clears every dependent list and remembered choice, then rekeys both search boxes for the
        /// new instrument.
        /// </summary>
        private void cbInstr_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReadingData)
                return;

            processdefInst(false);

            ResetContent();
            ResetPreferredSelections();

            // On touchline exchanges sbScrips keeps its scrip, because its text can still resolve
            // against the new instrument below.
            if (!IsDisconnectTouchline(addScripControlVM.SelectedExch))
                sbScrips.ResetWatchScrip();

            sbVolFreezeSearch.ResetWatchScrip();

            if (!string.IsNullOrEmpty(addScripControlVM.SelectedInstr))
            {
                processdefInst(addScripControlVM.SelectedInstr.StartsWith(StringTable.Get(-184312004)));

                string txtToCipher = $"{StringTable.Get(-184312009)}{addScripControlVM.SelectedExch}{StringTable.Get(-184312636)}{addScripControlVM.SelectedInstr}{StringTable.Get(-184312598)}";

                if (IsDisconnectTouchline(addScripControlVM.SelectedExch))
                {
                    string patternClipped = StringTable.Get(-184312009) + addScripControlVM.SelectedExch + StringTable.Get(-184312598);

                    sbScrips.SetSearchKey(patternClipped, txtToCipher);

                    // With typed text, the derivative is looked up with only exchange, instrument
                    // and text. A hit is taken as the chosen scrip and the handler proceeds to
                    // ShowAdditionalInputs; a miss sends the box's back-focus to cbInstr.
                    if (!sbScrips.HasSearchText())
                    {
                        sbScrips.SetPreviousFocusElement(cbInstr);
                    }
                    else
                    {
                        MarketWatchItem? scrip = ScripsStore.GetDerivative(addScripControlVM.SelectedExch, addScripControlVM.SelectedInstr, sbScrips.txtSearch.Text, null, null, null, IsUSEquity());

                        if (scrip == null)
                        {
                            sbScrips.SetPreviousFocusElement(cbInstr);
                        }
                        else
                        {
                            sbScrips.SetScrip(scrip, true);
                            searchedSymbol = scrip.ScripInfo.SymbolName;
                            ShowAdditionalInputs();
                        }
                    }

                    sbVolFreezeSearch.SetSearchKey(patternClipped, txtToCipher);
                    return;
                }

                sbScrips.SetSearchKey(txtToCipher);
                sbVolFreezeSearch.SetSearchKey(txtToCipher);
                sbScrips.SetPreviousFocusElement(cbInstr);
                return;
            }

            // An empty instrument gives both boxes a fixed search key.
            sbScrips.SetSearchKey(StringTable.Get(-184312671));
            sbVolFreezeSearch.SetSearchKey(StringTable.Get(-184312671));
        }

        /// <summary>
        /// Runs when sbScrips reports a chosen scrip and from setWatchItem after a typed symbol
        /// resolves. It clears dependent state and fills the first list of the cascade for the
        /// chosen symbol.
        /// </summary>
        private void GetSelectedScSymbol(object sender)
        {
            List<string> lstSymbols = null;
            ResetContent();
            ResetPreferredSelections();

            searchedSymbol = sbScrips.GetSelectedItem().ScripInfo.SymbolName;

            if (!string.IsNullOrEmpty(searchedSymbol))
            {
                // On touchline exchanges the instrument comes from the scrip itself. The flag is
                // raised so setting it does not run cbInstr_SelectionChanged and reset the box.
                if(IsDisconnectTouchline(addScripControlVM.SelectedExch))
                {
                    processGlobalFlag(true);

                    addScripControlVM.SelectedInstr = sbScrips.GetSelectedItem().ScripInfo.InstrumentName;

                    string txtToCipher = $"{StringTable.Get(-184312009)}{addScripControlVM.SelectedExch}{StringTable.Get(-184312636)}{addScripControlVM.SelectedInstr}{StringTable.Get(-184312598)}";

                    string patternClipped = StringTable.Get(-184312009) + addScripControlVM.SelectedExch + StringTable.Get(-184312598);


                    sbScrips.SetSearchKey(patternClipped, txtToCipher);
                    sbVolFreezeSearch.SetSearchKey(patternClipped, txtToCipher);

                    processGlobalFlag(false);
                }

                if (!QuickSearchRRMS)
                    sbScrips.AltFocus();

                // Non-option instruments start with expiries and SetSelectedIndex(2); option
                // instruments start with option types and SetSelectedIndex(0).
                if (!processdefInst())
                {
                    lstSymbols = GetStoreType().GetExpiryDates(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, string.Empty);
                    ProcessObservableCollection(lstSymbols, addScripControlVM.ExpiryDateList);
                    SetSelectedIndex(2);
                    return;
                }

                lstSymbols = GetStoreType().GetOptionTypes(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, string.Empty);
                ProcessObservableCollection(lstSymbols, addScripControlVM.OptionTypeList);

                if (bRemoveOptCheckShown)
                {
                    addScripControlVM.OptionTypeList.Remove(StringTable.Get(-184312585));
                }

                SetSelectedIndex(0);
            }
        }

        /// <summary>
        /// Second step of the cascade for non-option instruments, which fills option types; last
        /// step before strikes for option instruments.
        /// </summary>
        private void cbExpiryDate_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> lstSymbols = null;

            if (bReadingData)
                return;

            if (string.IsNullOrEmpty(addScripControlVM.SelectedExpiryDate))
                return;

            if (!processdefInst())
            {
                lstSymbols = GetStoreType().GetOptionTypes(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, addScripControlVM.SelectedExpiryDate);
                ProcessObservableCollection(lstSymbols, addScripControlVM.OptionTypeList);

                if (bRemoveOptCheckShown)
                {
                    addScripControlVM.OptionTypeList.Remove(StringTable.Get(-184312585));
                }

                SetSelectedIndex(0);
                return;
            }

            lstSymbols = GetStoreType().GetStrikePrices(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, addScripControlVM.SelectedExpiryDate, addScripControlVM.SelectedOptionType);
            ProcessObservableCollection(lstSymbols, addScripControlVM.StrikePriceList);
            SetSelectedIndex(1);
        }

        /// <summary>
        /// Second step for non-option instruments, which fills strikes; for option instruments it
        /// fills expiries next.
        /// </summary>
        private void cbOptType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            List<string> lstSymbols = null;

            if (bReadingData)
                return;

            if (string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
                return;

            if (!processdefInst())
            {
                lstSymbols = GetStoreType().GetStrikePrices(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, addScripControlVM.SelectedExpiryDate, addScripControlVM.SelectedOptionType);
                ProcessObservableCollection(lstSymbols, addScripControlVM.StrikePriceList);
                SetSelectedIndex(1);
                return;
            }

            lstSymbols = GetStoreType().GetExpiryDates(addScripControlVM.SelectedExch, searchedSymbol, addScripControlVM.SelectedInstr, addScripControlVM.SelectedOptionType);
            ProcessObservableCollection(lstSymbols, addScripControlVM.ExpiryDateList);
            SetSelectedIndex(2);
        }

        /// <summary>
        /// The strike is the last choice of the cascade, so a non-empty strike tries to complete
        /// the scrip.
        /// </summary>
        private void cbStrikePrice_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (bReadingData)
                return;

            if (string.IsNullOrEmpty(addScripControlVM.SelectedStrikePrice))
                return;

            ShowAdditionalInputs();
        }

        /// <summary>
        /// A scrip chosen in the volume freeze box fills the pickers, and focus returns to that box
        /// after a delay.
        /// </summary>
        private void OnVolFreezeEnter()
        {
            MarketWatchItem? item = sbVolFreezeSearch.GetSelectedItem();

            if (item == null)
                return;

            ProcessGlobalScripStore(item);

            UFT_Helper.RunOnStaThreadWhenReady.Invoke(400, () =>
            {
                sbVolFreezeSearch.Focus();
                sbVolFreezeSearch.AltFocus();
            });
        }

        /// <summary>
        /// Index 0 selects an option type, 1 a strike and 2 an expiry. The remembered value is
        /// preferred when present in the list. If it is already selected, the assignment would
        /// raise no change, so the handler is called directly. Example: expiries [A, B], remembered
        /// B, selected B, so cbExpiryDate_SelectionChanged is called.
        /// </summary>
        private void SetSelectedIndex(int index)
        {
            switch (index)
            {
                case 0:
                    if (addScripControlVM.OptionTypeList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(addScripControlVM.LastOptionType) && addScripControlVM.OptionTypeList.Contains(addScripControlVM.LastOptionType))
                        {
                            if (addScripControlVM.SelectedOptionType == addScripControlVM.LastOptionType)
                            {
                                cbOptType_SelectionChanged(null, null);
                                return;
                            }

                            addScripControlVM.SelectedOptionType = addScripControlVM.LastOptionType;
                            return;
                        }

                        // Without a remembered option type, the exchange preference's default
                        // option is used, or the first entry if there is none.
                        string defOption = SyreVex.ExchangePref.GetDefOption(addScripControlVM.SelectedInstr, addScripControlVM.OptionTypeList);
                        addScripControlVM.SelectedOptionType = string.IsNullOrEmpty(defOption) ? addScripControlVM.OptionTypeList[0] : defOption;
                    }
                    break;

                case 1:
                    if (addScripControlVM.StrikePriceList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(addScripControlVM.LastStrikePrice) && addScripControlVM.StrikePriceList.Contains(addScripControlVM.LastStrikePrice))
                        {
                            if (addScripControlVM.SelectedStrikePrice == addScripControlVM.LastStrikePrice)
                            {
                                cbStrikePrice_SelectionChanged(null, null);
                                return;
                            }

                            addScripControlVM.SelectedStrikePrice = addScripControlVM.LastStrikePrice;
                            return;
                        }

                        addScripControlVM.SelectedStrikePrice = addScripControlVM.StrikePriceList[0];
                    }
                    break;

                case 2:
                    if (addScripControlVM.ExpiryDateList.Count > 0)
                    {
                        if (!string.IsNullOrEmpty(addScripControlVM.LastExpiryDate) && addScripControlVM.ExpiryDateList.Contains(addScripControlVM.LastExpiryDate))
                        {
                            if (addScripControlVM.SelectedExpiryDate == addScripControlVM.LastExpiryDate)
                            {
                                cbExpiryDate_SelectionChanged(null, null);
                                return;
                            }

                            addScripControlVM.SelectedExpiryDate = addScripControlVM.LastExpiryDate;
                            return;
                        }

                        addScripControlVM.SelectedExpiryDate = addScripControlVM.ExpiryDateList[0];
                        return;
                    }

                    // Reached only with an empty expiry list: nothing is left to choose, so the
                    // scrip is completed directly.
                    ShowAdditionalInputs();
                    break;
            }
        }

        /// <summary>
        /// Merges source into target with few changes, batched inside BeginUpdate and EndUpdate. An
        /// empty source clears the target, and an empty target gets the source appended. Otherwise
        /// stale items are removed and missing ones are inserted at their source index. Example:
        /// target [a, b, c] and source [b, d, c] lose a, then d is inserted at index 1, giving [b,
        /// d, c]. Items already present keep their order, so [c, b] merged with [b, c] stays [c,
        /// b].
        /// </summary>
        private void ProcessObservableCollection(List<string> source, ObservableCollectionCore<string> target)
        {
            if (!target.IsLockUpdate)
                target.BeginUpdate();

            if (source.Count == 0)
            {
                target.Clear();

                if (target.IsLockUpdate)
                    target.EndUpdate();

                return;
            }

            if (target.Count == 0)
            {
                foreach (string value in source)
                {
                    target.Add(value);
                }

                if (target.IsLockUpdate)
                    target.EndUpdate();

                return;
            }

            var staleItems = new List<string>();

            foreach (string existing in target)
            {
                if (!source.Contains(existing))
                    staleItems.Add(existing);
            }

            foreach (string stale in staleItems)
            {
                target.Remove(stale);
            }

            for (int i = 0; i < source.Count; i++)
            {
                string value = source[i];

                if (target.Contains(value))
                    continue;

                if (i <= target.Count - 1)
                    target.Insert(i, value);
                else
                    target.Add(value);
            }

            if (target.IsLockUpdate)
                target.EndUpdate();
        }

        /// <summary>
        /// Instruments are always read for the view model's selected exchange. The list is cleared,
        /// refilled, and then the disabled instruments are removed, all within one update batch.
        /// </summary>
        private void LoadInstruments(string exch)
        {
            if (addScripControlVM.InstrList == null)
                addScripControlVM.InstrList = new ObservableCollectionCore<string>();

            if (!addScripControlVM.InstrList.IsLockUpdate)
                addScripControlVM.InstrList.BeginUpdate();

            addScripControlVM.InstrList.Clear();
            ObservableCollectionCoreExtensions.AddAll(addScripControlVM.InstrList, NorenStores.userData.GetInstruments(addScripControlVM.SelectedExch, false));

            if (addScripControlVM.InstrList != null && disabledInstr.Count > 0)
            {
                foreach (string instr in disabledInstr)
                {
                    addScripControlVM.InstrList.Remove(instr);
                }
            }

            if (addScripControlVM.InstrList.IsLockUpdate)
                addScripControlVM.InstrList.EndUpdate();
        }

        /// <summary>
        /// With these cleared, SetSelectedIndex falls back to defaults instead of remembered
        /// choices.
        /// </summary>
        private void ResetPreferredSelections()
        {
            addScripControlVM.LastExpiryDate = string.Empty;
            addScripControlVM.LastOptionType = string.Empty;
            addScripControlVM.LastStrikePrice = string.Empty;
        }

        private void focusOnExchCombo()
        {
            cbExch.Focus();
        }

        /// <summary>
        /// The search is disabled before focus leaves, and focus goes to the bound parent only if
        /// one exists.
        /// </summary>
        private void FocusOnParentCtrl()
        {
            addScripControlVM.IsSearchEnabled = false;

            if (parentWinOrControl != null)
                parentWinOrControl.Focus();
        }

        /// <summary>
        /// Quick mode lets the box fill the key by reference. Picker mode builds it from exchange,
        /// separator and token of the validated scrip. The result is empty when nothing resolves.
        /// </summary>
        public string GetScripKeyWithExch()
        {
            string scripKey = string.Empty;
            string sym = string.Empty;

            MarketWatchItem? currentScrip = null;

            if (addScripControlVM.QuickSearchMode)
            {
                sbScripsQuickSearch.GetInstIdAndExchange(ref scripKey, ref sym);
            }
            else
            {
                currentScrip = setWatchItem();

                if (currentScrip != null)
                {
                    scripKey = currentScrip.Exchange + StringTable.Get(-184317131) + currentScrip.Token;
                }
            }

            return scripKey;
        }

        /// <summary>
        /// In picker mode this validates the combos and may show warnings or move focus.
        /// </summary>
        public MarketWatchItem? GetSelectedScrip()
        {
            if (addScripControlVM.QuickSearchMode)
            {
                return sbScripsQuickSearch.GetSelectedItem();
            }
            else
            {
                return setWatchItem();
            }
        }

        /// <summary>
        /// Quick mode returns all search candidates of the box; picker mode returns at most one
        /// scrip. The result is null when nothing is found.
        /// </summary>
        public List<object>? GetSelectedScripsFromSearch()
        {
            List<object>? retvValue = null;

            MarketWatchItem? scrp = null;

            if (addScripControlVM.QuickSearchMode)
            {
                retvValue = sbScripsQuickSearch.GetSearchCandidates();
            }
            else
            {
                scrp = setWatchItem();

                if (scrp != null)
                {
                    retvValue = new List<object> { scrp };
                }
            }

            return retvValue;
        }

        /// <summary>
        /// Validates in order: instrument, the volume freeze box in one-row mode, the search text,
        /// option type, strike and expiry. The first failure focuses its combo and shows a warning.
        /// The scrip is then resolved from all selections.
        /// </summary>
        private MarketWatchItem? setWatchItem()
        {
            bool bTextChanged = false;
            MarketWatchItem? item = null;

            if (addScripControlVM.QuickSearchMode)
                return item;

            if (addScripControlVM.InstrList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedInstr) && !IsDisconnectTouchline(addScripControlVM.SelectedExch))
            {
                cbInstr.Focus();
                UFT_Helper.ShowMessageBox(parentWindow, StringTable.Get(-184319985), StringTable.Get(-184312739), IconType.Warning);
                return item;
            }

            if (showExpDtOptPriceInOneRow && !sbVolFreezeSearch.JumpOutOfScrpitSearchBox())
                return item;

            string symbolText = string.Empty;

            // Example: searchedSymbol "X" with text "X" uses "X" and counts as unchanged; text "Y"
            // uses "Y" and counts as changed; whitespace-only changed text is rejected with a
            // warning.
            if (sbScrips.txtSearch.Text != searchedSymbol)
            {
                bTextChanged = true;
                symbolText = sbScrips.txtSearch.Text;

                if (string.IsNullOrWhiteSpace(symbolText))
                {
                    UFT_Helper.ShowMessageBox(parentWindow, StringTable.Get(-184319985), StringTable.Get(-184312710), IconType.Warning);
                    return item;
                }
            }
            else
            {
                bTextChanged = false;
                symbolText = searchedSymbol;
            }

            if (addScripControlVM.OptionTypeList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
            {
                cbOptType.Focus();
                UFT_Helper.ShowMessageBox(parentWindow, StringTable.Get(-184319985), StringTable.Get(-184312825), IconType.Warning);
                return item;
            }

            if (addScripControlVM.StrikePriceList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedStrikePrice))
            {
                cbStrikePrice.Focus();
                UFT_Helper.ShowMessageBox(parentWindow, StringTable.Get(-184319985), StringTable.Get(-184312793), IconType.Warning);
                return item;
            }

            if (addScripControlVM.ExpiryDateList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedExpiryDate))
            {
                cbExpiryDate.Focus();
                UFT_Helper.ShowMessageBox(parentWindow, StringTable.Get(-184319985), StringTable.Get(-184312378), IconType.Warning);
                return item;
            }

            item = ScripsStore.GetDerivative(addScripControlVM.SelectedExch, addScripControlVM.SelectedInstr, symbolText, addScripControlVM.SelectedOptionType, addScripControlVM.SelectedStrikePrice, addScripControlVM.SelectedExpiryDate, IsUSEquity());

            // A miss only logs an info message, which differs by whether the text changed.
            if (item == null)
            {
                if (bTextChanged)
                    UFT_Helper.ShowLogMessage(StringTable.Get(-184312346), string.Empty, LogMsgType.Info);
                else
                    UFT_Helper.ShowLogMessage(StringTable.Get(-184312423), string.Empty, LogMsgType.Info);
            }
            else if (bTextChanged)
            {
                // A hit from new text updates the box and rebuilds the dependent lists through
                // GetSelectedScSymbol before the box's text is focused after a delay.
                sbScrips.SetScrip(item, true);
                GetSelectedScSymbol(null);
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(350, () => sbScrips.FocusSearchText(false));
            }

            return item;
        }

        /// <summary>
        /// Applies the same checks as setWatchItem but returns silently, so it can run after every
        /// selection. Once the scrip resolves it is mirrored into the volume freeze box in one-row
        /// mode, and the host's Enter callback fires only after load is done.
        /// </summary>
        private void ShowAdditionalInputs()
        {
            if (addScripControlVM.QuickSearchMode)
                return;

            if (!IsLoadDone() && !showExpDtOptPriceInOneRow)
                return;

            if (addScripControlVM.InstrList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedInstr) && !IsDisconnectTouchline(addScripControlVM.SelectedExch))
                return;

            // With QuickSearchRRMS a chosen symbol is enough; otherwise sbScrips.SetSearchSymbol
            // with no window and empty text must return true.
            if (QuickSearchRRMS)
            {
                if (string.IsNullOrEmpty(searchedSymbol))
                    return;
            }
            else if (!sbScrips.SetSearchSymbol(null, string.Empty))
            {
                return;
            }

            if (addScripControlVM.OptionTypeList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedOptionType))
                return;

            if (addScripControlVM.StrikePriceList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedStrikePrice))
                return;

            if (addScripControlVM.ExpiryDateList.Count > 0 && string.IsNullOrEmpty(addScripControlVM.SelectedExpiryDate))
                return;

            MarketWatchItem? item = ScripsStore.GetDerivative(addScripControlVM.SelectedExch, addScripControlVM.SelectedInstr, searchedSymbol, addScripControlVM.SelectedOptionType, addScripControlVM.SelectedStrikePrice, addScripControlVM.SelectedExpiryDate, IsUSEquity());

            if (item == null)
                return;

            if (showExpDtOptPriceInOneRow)
                sbVolFreezeSearch.SetScrip(item, true);

            if (!IsLoadDone())
                return;

            // The flag brackets the callback so that a host calling ProcessGlobalScripStore from
            // inside it returns immediately.
            bFiringKeyEnter = true;
            OnKeyEnter?.Invoke();
            bFiringKeyEnter = false;
        }

        public string GetSelectedExch()
        {
            return addScripControlVM.SelectedExch;
        }

        /// <summary>
        /// Clears the searched symbol and the three dependent lists; the instrument list and the
        /// selected values are left as they are.
        /// </summary>
        public void ResetContent()
        {
            searchedSymbol = string.Empty;

            addScripControlVM.OptionTypeList.Clear();
            addScripControlVM.StrikePriceList.Clear();
            addScripControlVM.ExpiryDateList.Clear();
        }

        /// <summary>
        /// Picker mode keeps all lists and only moves focus again if sbScrips already holds it.
        /// </summary>
        public void ResetCtrl()
        {
            if (addScripControlVM.QuickSearchMode)
            {
                sbScripsQuickSearch.ResetWatchScrip();
                sbScripsQuickSearch.FocusSearchText(true);
                return;
            }

            if (sbScrips.IsKeyboardFocusWithin)
                sbScrips.AltFocus();
        }

        /// <summary>
        /// Quick mode only resets its box. Picker mode also empties instruments and every
        /// selection, and the empty SelectedExch makes cbExch_SelectionChanged return early.
        /// </summary>
        public void RemoveAllExchSelect()
        {
            cbExch.SelectedIndex = -1;
            addScripControlVM.SelectedExch = string.Empty;


            if (addScripControlVM.QuickSearchMode)
            {
                sbScripsQuickSearch.ResetWatchScrip();
                sbScripsQuickSearch.FocusSearchText(true);
                return;
            }

            addScripControlVM.InstrList.Clear();
            cbInstr.SelectedIndex = -1;
            addScripControlVM.SelectedInstr = string.Empty;

            sbScrips.ResetWatchScrip();

            ResetContent();
            addScripControlVM.SelectedOptionType = string.Empty;
            addScripControlVM.SelectedStrikePrice = string.Empty;
            addScripControlVM.SelectedExpiryDate = string.Empty;
        }

        /// <summary>
        /// Selects the first enabled exchange. If an instrument list is already loaded, it also
        /// selects the default or first instrument and sets the option flag from it.
        /// </summary>
        public void SetFirstExchange()
        {
            ResetCtrl();

            if (addScripControlVM.EnabledExch.Count > 0)
            {
                addScripControlVM.SelectedExch = addScripControlVM.EnabledExch[0];


                if (addScripControlVM.InstrList.Count > 0)
                {
                    string defInstr = SyreVex.ExchangePref.GetDefInstrument(addScripControlVM.SelectedExch);

                    addScripControlVM.SelectedInstr = string.IsNullOrEmpty(defInstr) ? addScripControlVM.InstrList[0] : defInstr;

                    processdefInst(addScripControlVM.SelectedInstr.StartsWith(StringTable.Get(-184312004)));

                    sbScrips.SetPreviousFocusElement(null);
                }
            }
        }

        /// <summary>
        /// Going through -1 first makes selecting index 0 a change even when it is already
        /// selected.
        /// </summary>
        internal void SetFirstExchRestricted()
        {
            if (addScripControlVM.EnabledExch.Count == 0)
                return;

            cbExch.SelectedIndex = -1;
            cbExch.SelectedIndex = 0;
        }

        private void chkUsErEnable_Checked(object sender, RoutedEventArgs e)
        {
            FocusScripSearch();
        }

        /// <summary>
        /// Moves focus to the next element, wrapping at the end; it does nothing when no element
        /// has keyboard focus.
        /// </summary>
        private void chkUsErEnable_Unchecked(object sender, RoutedEventArgs e)
        {
            var focusElement = Keyboard.FocusedElement as UIElement;
            if (focusElement == null)
                return;

            var traversalRequest = new TraversalRequest(FocusNavigationDirection.Next);
            traversalRequest.Wrapped = true;

            // Change keyboard focus.
            focusElement.MoveFocus(traversalRequest);
        }
    }
}
