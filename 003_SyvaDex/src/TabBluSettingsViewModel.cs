/*
 * Backs a settings tab whose bindable properties raise a change notification from their setters
 * only when the value differs. LoadPreferences fills those properties from the settings store,
 * using a default for each key. SavePreferences writes the exchange preference dictionary, runs
 * ValidateFields, and then writes the edited values back together with the serialized
 * alert-account set. Alert accounts are kept in two collections at once, the bound AlertAccList
 * and the user data's SavedSelections, and the add and remove paths change both in step. Choosing
 * an exchange reloads its order types, selects the first one and records it in the shared
 * AlgoExchPreference dictionary. The scope flags IsAllAcc, IsCliSet, IsProPreci and IsCliPreci set
 * one another from their setters, so the order in which they are assigned changes the end state.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using DevExpress.Xpf.Editors;
using MilaBex;
using static MilaBex.UFT_Convertor;
using static MilaBex.NorenConstants;
using static SyvaDex.UFTConstants;
using FontAwesome.Sharp;
namespace SyvaDex
{
    /// <summary>
    /// Holds two references to the tab. owner comes from the constructor and is used for the client
    /// search box and the combo boxes. settingsTab is set through SetSettingsTab and is used only
    /// by ValidateFields to focus the text box that failed.
    /// </summary>
    public sealed class TabBluSettingsViewModel : BaseWinViewModel
    {
        private TabBluSettings owner;
        private string selectedExchP;
        private bool isProPreci;
        /// <summary>
        /// Starts true so the client scope is the active one before any preference is loaded;
        /// LoadPreferences sets it true again.
        /// </summary>
        private bool isCliPreci = true;
        private bool isClientSearchEnbl = true;
        private ObservableCollection<string> alertAccList;
        private RelayCommand bluCliSearchFocusCommand;
        private RelayCommand deleteCommand;
        private RelayCommand saveAlertAccPrefCommand;
        private ObservableCollection<string> proIdList;
        private string selectedProId = string.Empty;
        private string cliSet;
        private ObservableCollection<string> preciEnExch;
        private bool focusPrice = true;
        private bool ordClose = true;
        private bool suppressBluMod;
        private bool bluOEDefaultExch;
        private bool disableBluLink;
        private bool allowQtyZeroDiscOrd;
        private bool defaultVolCheck;
        private bool defaultLimitCheck;
        private bool defaultAPCheck;
        private bool defaultCICheck;
        private bool defIPChecked;
        private bool defETO;
        /// <summary>
        /// Public fields that share storage with IsAllAcc and IsCliSet. Assigning them directly
        /// skips the change notification and the cascade into the other scope flags that the
        /// properties perform.
        /// </summary>
        public bool isAllAcc;
        public bool isCliSet;
        /// <summary>
        /// Starts as the same fixed text that LoadPreferences and SavePreferences pass as the
        /// default for this key, so a fresh view model and an unset store agree.
        /// </summary>
        private string etoVal = n.cor(-184317514);
        private int defaultVol;
        private string limitXPerc;
        private string ap1;
        private string ap2;
        private string ap3;
        private string ci1;
        private string ci2;
        private string ci3;
        private string issueCapText;
        private string icxText;
        private ObservableCollection<NotifyTabClass> bluNotifyLists = new ObservableCollection<NotifyTabClass>();
        private NotifyTabClass selectedBluNotify;
        private List<string> enabledBluLogs;
        private string selectedBluLog;
        private List<string> enabledAvgPrecision;
        private List<string> minSecSource;
        /// <summary>
        /// Starts at the first entry of MinSecSource, which is also the default used when this
        /// choice is loaded and saved.
        /// </summary>
        private string selectedMinSec = n.cor(-184415557);
        private List<string> enabledExch;
        private List<string> enabledOrdTypes;
        /// <summary>
        /// Public backing field for exchSelected. Writing it directly leaves EnabledOrdTypes and
        /// the stored default order type untouched, yet UpdateExchPref still reads it as the
        /// dictionary key.
        /// </summary>
        public string selectedExch;
        private List<string> enabledEqtExch;
        private string selectedEqtExc;
        /// <summary>
        /// Public backing field for ordtypeSelected; UpdateExchPref copies its value into the
        /// preference entry of the current exchange.
        /// </summary>
        public string selectedOrdType;
        private string selectedUser;
        /// <summary>
        /// Must be assigned through SetSettingsTab before ValidateFields runs, since every
        /// validation failure calls Focus on one of its text boxes.
        /// </summary>
        public TabBluSettings settingsTab;
        private List<string> selectedAccounts;
        private string selectedAccount;
        public TabBluSettingsViewModel(TabBluSettings tabbl)
        {
            owner = tabbl;
            // The exchange choices are the user's segments followed by one fixed extra entry, so
            // the list holds at least one item once this block ends.
            EnabledExch = new List<string>();
            EnabledExch.AddRange(NorenStores.userData.UserExchSegs);
            EnabledExch.Add(n.cor(-184318552));
            SelectedAccounts = new List<string>();
            cmdDelete = new RelayCommand(OnDelete);
            cmdBluCliSearchFocus = new RelayCommand(OnCliSearchFocus);
            cmdSaveAlertAccPref = new RelayCommand(OnSaveAlertAccPref);
            // Created here because LoadPreferences and AddAlertAccount add to AlertAccList without
            // creating it.
            AlertAccList = new ObservableCollection<string>();
            // Assigning exchSelected runs its setter, which loads that exchange's order types and,
            // when any exist, creates or updates its entry in AlgoExchPreference. Constructing
            // this view model therefore already changes that shared dictionary. When the user has
            // no segments, the fixed extra entry is the one selected.
            if (EnabledExch?.Count > 0)
            {
                exchSelected = EnabledExch[0];
            }
            // Two fixed log choices. The first is preselected below, is the store default, and is
            // the value that makes SavePreferences set IsDefaultBluLog to true.
            EnabledBluLogs = new List<string>();
            EnabledBluLogs.Add(n.cor(-184311949));
            EnabledBluLogs.Add(n.cor(-184497659));

            MinSecSource = new List<string>();
            MinSecSource.Add(n.cor(-184415557));
            MinSecSource.Add(n.cor(-184497648));

            // The first precision choice is an empty string, placed ahead of the two fixed
            // entries.
            EnabledAvgPrecision = new List<string>();
            EnabledAvgPrecision.Add(string.Empty);
            EnabledAvgPrecision.Add(n.cor(-184497618));
            EnabledAvgPrecision.Add(n.cor(-184497602));

            EnabledEqtExch = new List<string>();
            // The equity exchange choices are filled only when the user has both of these
            // segments. Otherwise the list stays empty and SelectedEqtExc stays null until
            // LoadPreferences assigns the stored value.
            if (NorenStores.userData.UserExchSegs.Contains(n.cor(-184318558)) && NorenStores.userData.UserExchSegs.Contains(n.cor(-184318532)))
            {
                EnabledEqtExch.Add(string.Empty);
                EnabledEqtExch.Add(n.cor(-184318552));
                EnabledEqtExch.Add(n.cor(-184318558));
                EnabledEqtExch.Add(n.cor(-184318532));
                SelectedEqtExc = EnabledEqtExch[0];
            }
            SelectedBluLog = EnabledBluLogs[0];

            // EnabledUser is the shared login-user list from user data. The logged-in user is
            // added before the handler below is attached, so this first add does not run
            // SelectSavedUser and the selection is set directly instead.
            if (EnabledUser.Count == 0)
            {
                EnabledUser.Add(NorenStores.userData.LoggedInUser);
                SelectedUser = EnabledUser[0];
            }
            // From here on, every Add on the login-user list calls SelectSavedUser, so a saved
            // user who joins the list later becomes selected at that point.
            NorenStores.userData.get_LoginUserList().CollectionChanged += OnEnabledUserChanged;
        }

        internal void SetSettingsTab(TabBluSettings myTab)
        {
            settingsTab = myTab;
        }
        /// <summary>
        /// 
        /// Properties
        /// 
        /// </summary>
        public System.Windows.Window _targetWin
        {
            // Message boxes raised by validation and by adding accounts use this window as their
            // parent.
            get
            {
                return NorenStores.NorenWindows.uiSettings;
            }
        }
        public string SelectedExchP
        {
            get
            {
                return selectedExchP;
            }
            set
            {
                // A null input is ignored, so this setter cannot clear the exchange.
                // string.Compare is used without options, which makes the comparison
                // culture-sensitive.
                if (selectedExchP != null)
                    if (string.Compare(selectedExchP, value) == 0)
                        return;
                if (value == null)
                    return;
                // LoadProIds runs after the new value is stored and announced. Any exception it
                // throws is logged and not rethrown, so the new exchange stays selected even if
                // the dealer list was not refreshed.
                try
                {
                    selectedExchP = value;
                    OnPropertyChanged(n.cor(-184497201));
                    LoadProIds();
                }
                catch (Exception ex)
                {
                    UFT_Helper.LogException(ex);
                }

            }
        }

        public bool IsProPreci
        {
            get { return isProPreci; }
            // Turning this on turns IsCliPreci off, and turning it off turns IsCliPreci on, so the
            // two act as a pair of radio choices. This setter does not call LoadProIds; the dealer
            // list is refreshed only when SelectedExchP changes while this flag is true.
            set
            {
                if (isProPreci == value)
                    return;

                isProPreci = value;
                OnPropertyChanged(n.cor(-184497197));
                this.IsCliPreci = !isProPreci;
            }
        }
        public bool IsAllAcc
        {
            get { return isAllAcc; }
            // Turning all accounts on disables client search, clears IsCliSet, forces IsCliPreci
            // on and resets the search box to an empty account. Turning it off only re-enables the
            // search box and leaves the other flags as they were.
            set
            {
                if (isAllAcc == value)
                    return;

                isAllAcc = value;
                OnPropertyChanged(n.cor(-184497182));
                if (IsAllAcc)
                {
                    this.IsClientSearchEnbl = false;
                    this.IsCliSet = false;
                    this.IsCliPreci = true;
                    owner.clientSearchBox.SetAccount(string.Empty, true, string.Empty);
                }
                else
                    this.IsClientSearchEnbl = true;
            }
        }
        public bool IsCliSet
        {
            get { return isCliSet; }
            // Turning this on sets IsProPreci to false. When IsProPreci was true, its own setter
            // then sets IsCliPreci to true. Turning this flag off changes nothing else.
            set
            {
                if (isCliSet == value)
                    return;

                isCliSet = value;
                OnPropertyChanged(n.cor(-184296349));
                if (isCliSet)
                    this.IsProPreci = false;
            }
        }
        public string SelectedAccount
        {
            get { return selectedAccount; }
            set
            {
                if (selectedAccount == value)
                    return;

                selectedAccount = value;
                OnPropertyChanged(n.cor(-184497165));
            }
        }
        public List<string> SelectedAccounts
        {
            get { return selectedAccounts; }
            // Equals on two lists compares references. Only assigning a different list raises the
            // notification; adding to or removing from the current list does not.
            set
            {
                if (Equals(selectedAccounts, value))
                    return;

                selectedAccounts = value;
                OnPropertyChanged(n.cor(-184301548));
            }
        }
        public bool IsCliPreci
        {
            get { return isCliPreci; }
            set
            {
                if (isCliPreci == value)
                    return;

                isCliPreci = value;
                OnPropertyChanged(n.cor(-184497255));
            }
        }
        public bool IsClientSearchEnbl
        {
            get { return isClientSearchEnbl; }
            set
            {
                if (isClientSearchEnbl == value)
                    return;

                isClientSearchEnbl = value;
                OnPropertyChanged(n.cor(-184497240));
            }
        }
        public ObservableCollection<string> AlertAccList
        {
            get { return alertAccList; }
            set
            {
                if (Equals(alertAccList, value))
                    return;

                alertAccList = value;
                OnPropertyChanged(n.cor(-184497229));
            }
        }
        /// <summary>
        /// All three commands are created once in the constructor, and their setters notify only
        /// when a different command instance is assigned. This one runs OnCliSearchFocus, which
        /// clears the client search box.
        /// </summary>
        public RelayCommand cmdBluCliSearchFocus
        {
            get
            {
                return bluCliSearchFocusCommand;
            }

            set
            {
                if (Equals(bluCliSearchFocusCommand, value))
                    return;

                bluCliSearchFocusCommand = value;
                OnPropertyChanged(n.cor(-184497340));
            }
        }
        /// <summary>
        /// Runs OnDelete, which removes every account in SelectedAccounts from both alert-account
        /// collections.
        /// </summary>
        public RelayCommand cmdDelete
        {
            get
            {
                return deleteCommand;
            }

            set
            {
                if (Equals(deleteCommand, value))
                    return;

                deleteCommand = value;
                OnPropertyChanged(n.cor(-184343358));
            }
        }
        /// <summary>
        /// Runs OnSaveAlertAccPref, which adds accounts according to the current scope flags.
        /// </summary>
        public RelayCommand cmdSaveAlertAccPref
        {
            get
            {
                return saveAlertAccPrefCommand;
            }

            set
            {
                if (Equals(saveAlertAccPrefCommand, value))
                    return;

                saveAlertAccPrefCommand = value;
                OnPropertyChanged(n.cor(-184497311));
            }
        }
        /// <summary>
        /// LoadProIds replaces this collection with the dealers of the chosen exchange rather than
        /// editing it in place.
        /// </summary>
        public ObservableCollection<string> ProIDList
        {
            get { return proIdList; }
            set
            {
                if (Equals(proIdList, value))
                    return;

                proIdList = value;
                OnPropertyChanged(n.cor(-184497397));
            }
        }
        public string SelectedProId
        {
            get { return selectedProId; }
            set
            {
                if (selectedProId == value)
                    return;

                selectedProId = value;
                OnPropertyChanged(n.cor(-184497381));
            }
        }
        public ObservableCollection<string> cliGrpNames
        {
            // Read live from user data on every access; this view model raises no notification of
            // its own when the group names change.
            get
            {
                return NorenStores.userData.get_ClientGroupNames();
            }
        }
        public string selectedCliSet
        {
            get
            {
                return cliSet;
            }
            // string.Compare treats two nulls as equal and ranks null below any string, so
            // assigning null after a name counts as a change. The value is later used as the key
            // into ClientGroups when a client group is added.
            set
            {
                if (string.Compare(cliSet, value) == 0) return;
                cliSet = value;
                OnPropertyChanged(n.cor(-184296336));
            }
        }
        
        public ObservableCollection<string> PreciEnExch
        {
            get { return preciEnExch; }
            // LoadPreferences builds this from the user's segments and inserts the fixed extra
            // exchange at index 0, so that entry is the first choice.
            set
            {
                if (Equals(preciEnExch, value))
                    return;

                preciEnExch = value;
                OnPropertyChanged(n.cor(-184497361));
            }
        }
        /// <summary>
        /// This and the checkbox flags that follow are read by LoadPreferences and written by
        /// SavePreferences, each under its own settings key with a fixed default.
        /// </summary>
        public bool bFocusPrice
        {
            get
            {
                return focusPrice;
            }

            set
            {
                if (focusPrice == value)
                    return;

                focusPrice = value;
                OnPropertyChanged(n.cor(-184497359));
            }
        }
        public bool chkOrdClose
        {
            get
            {
                return ordClose;
            }

            set
            {
                if (ordClose == value)
                    return;

                ordClose = value;
                OnPropertyChanged(n.cor(-184497981));
            }
        }
        public bool chkSuppressBluMod
        {
            get
            {
                return suppressBluMod;
            }

            set
            {
                if (suppressBluMod == value)
                    return;

                suppressBluMod = value;
                OnPropertyChanged(n.cor(-184497963));
            }
        }
        public bool chkBluOEDefaultExch
        {
            get
            {
                return bluOEDefaultExch;
            }

            set
            {
                if (bluOEDefaultExch == value)
                    return;

                bluOEDefaultExch = value;
                OnPropertyChanged(n.cor(-184497923));
            }
        }
        public bool chkDisableBluLink
        {
            get
            {
                return disableBluLink;
            }

            set
            {
                if (disableBluLink == value) return;

                disableBluLink = value;
                OnPropertyChanged(n.cor(-184498041));
            }
        }
        public bool chkAllowQtyZeroDiscOrd
        {
            get
            {
                return allowQtyZeroDiscOrd;
            }

            set
            {
                if (allowQtyZeroDiscOrd == value)
                    return;

                allowQtyZeroDiscOrd = value;
                OnPropertyChanged(n.cor(-184498001));
            }
        }
        /// <summary>
        /// When this is on, ValidateFields rejects a Defaultvol of zero and focuses the first
        /// option box.
        /// </summary>
        public bool bDefaultvolcheck
        {
            get { return defaultVolCheck; }
            set
            {
                if (defaultVolCheck == value)
                    return;

                defaultVolCheck = value;
                OnPropertyChanged(n.cor(-184498102));
            }
        }
        /// <summary>
        /// When this is on, limitxperc must parse to a value from 0 to 100 with both ends allowed;
        /// 0 and 100 pass, and 100.5 fails.
        /// </summary>
        public bool bDefaultlimitcheck
        {
            get { return defaultLimitCheck; }
            set
            {
                if (defaultLimitCheck == value)
                    return;

                defaultLimitCheck = value;
                OnPropertyChanged(n.cor(-184498093));
            }
        }
        /// <summary>
        /// When this is on, apx1, apx2 and apx3 must each be above 0 and at most 100, and they must
        /// rise strictly. For example, 10, 20, 30 passes, while 10, 10, 30 fails on the first pair.
        /// </summary>
        public bool bDefaultAPcheck
        {
            get { return defaultAPCheck; }
            set
            {
                if (defaultAPCheck == value)
                    return;

                defaultAPCheck = value;
                OnPropertyChanged(n.cor(-184498054));
            }
        }
        /// <summary>
        /// The same rules as the AP check apply to cix1, cix2 and cix3, and failures focus their
        /// own boxes.
        /// </summary>
        public bool bDefaultCIcheck
        {
            get { return defaultCICheck; }
            set
            {
                if (defaultCICheck == value)
                    return;

                defaultCICheck = value;
                OnPropertyChanged(n.cor(-184498176));
            }
        }
        /// <summary>
        /// When this is on, icx must be from 0.0001 to 100 inclusive, so 0 is rejected and 0.0001
        /// passes.
        /// </summary>
        public bool bDefIPchecked
        {
            get { return defIPChecked; }
            set
            {
                if (defIPChecked == value)
                    return;

                defIPChecked = value;
                OnPropertyChanged(n.cor(-184498154));
            }
        }
        /// <summary>
        /// When this is on, ETOVal must match a fixed regular expression, or saving stops with an
        /// error on its box.
        /// </summary>
        public bool bDefETO
        {
            get { return defETO; }
            set
            {
                if (defETO == value)
                    return;

                defETO = value;
                OnPropertyChanged(n.cor(-184498118));
            }
        }
        public string ETOVal
        {
            get { return etoVal; }
            set
            {
                if (string.Equals(etoVal, value))
                    return;

                etoVal = value;
                OnPropertyChanged(n.cor(-184497720));
            }
        }
        /// <summary>
        /// Kept as an int with a store default of 0; zero is the value the volume check treats as
        /// missing.
        /// </summary>
        public int Defaultvol
        {
            get { return defaultVol; }
            set
            {
                if (defaultVol == value) return;

                defaultVol = value;
                OnPropertyChanged(n.cor(-184497721));
            }
        }
        /// <summary>
        /// Kept as text and parsed through GetDoubleValue only when the limit check is on.
        /// </summary>
        public string limitxperc
        {
            get
            {
                return limitXPerc;
            }

            set
            {
                if (limitXPerc == value) return;

                limitXPerc = value;
                OnPropertyChanged(n.cor(-184497706));
            }
        }
        /// <summary>
        /// apx1 to apx3 and cix1 to cix3 are text thresholds that are compared as numbers after
        /// GetDoubleValue. LoadPreferences reads each of them with the same fixed text default.
        /// </summary>
        public string apx1
        {
            get
            {
                return ap1;
            }

            set
            {
                if (ap1 == value) return;

                ap1 = value;
                OnPropertyChanged(n.cor(-184497671));
            }
        }
        public string apx2
        {
            get
            {
                return ap2;
            }

            set
            {
                if (ap2 == value) return;

                ap2 = value;
                OnPropertyChanged(n.cor(-184497678));
            }
        }
        public string apx3
        {
            get
            {
                return ap3;
            }

            set
            {
                if (ap3 == value)
                    return;

                ap3 = value;
                OnPropertyChanged(n.cor(-184497777));
            }
        }
        public string cix1
        {
            get
            {
                return ci1;
            }

            set
            {
                if (ci1 == value) return;

                ci1 = value;
                OnPropertyChanged(n.cor(-184497768));
            }
        }
        public string cix2
        {
            get
            {
                return ci2;
            }

            set
            {
                if (ci2 == value) return;

                ci2 = value;
                OnPropertyChanged(n.cor(-184497771));
            }
        }
        public string cix3
        {
            get
            {
                return ci3;
            }

            set
            {
                if (ci3 == value) return;

                ci3 = value;
                OnPropertyChanged(n.cor(-184497746));
            }
        }

        public string issueCap
        {
            get
            {
                return issueCapText;
            }

            set
            {
                if (issueCapText == value)
                    return;

                issueCapText = value;
                OnPropertyChanged(n.cor(-184497733));
            }
        }
        /// <summary>
        /// Text for the IP check value, validated against a minimum of 0.0001.
        /// </summary>
        public string icx
        {
            get
            {
                return icxText;
            }

            set
            {
                if (icxText == value)
                    return;

                icxText = value;
                OnPropertyChanged(n.cor(-184497848));
            }
        }
        public NotifyTabClass SelectedBluNotify
        {
            get
            {
                return selectedBluNotify;
            }

            set
            {
                if (Equals(selectedBluNotify, value))
                    return;

                selectedBluNotify = value;
                OnPropertyChanged(n.cor(-184498803));
            }
        }
        public ObservableCollection<NotifyTabClass> BluNotifyLists
        {
            get
            {
                return bluNotifyLists;
            }

            set
            {
                if (Equals(bluNotifyLists, value))
                    return;

                bluNotifyLists = value;
                OnPropertyChanged(n.cor(-184498795));
            }
        }
        public List<string> EnabledBluLogs
        {
            get
            {
                return enabledBluLogs;
            }

            set
            {
                if (Equals(enabledBluLogs, value))
                    return;

                enabledBluLogs = value;
                OnPropertyChanged(n.cor(-184497854));
            }
        }

        /// <summary>
        /// SavePreferences sets IsDefaultBluLog according to whether this equals the first fixed
        /// log entry.
        /// </summary>
        public string SelectedBluLog
        {
            get
            {
                return selectedBluLog;
            }

            set
            {
                if (selectedBluLog == value)
                    return;

                selectedBluLog = value;
                OnPropertyChanged(n.cor(-184497815));
            }
        }
        public List<string> EnabledAvgPrecision
        {
            get
            {
                return enabledAvgPrecision;
            }

            set
            {
                if (Equals(enabledAvgPrecision, value))
                    return;

                enabledAvgPrecision = value;
                OnPropertyChanged(n.cor(-184497796));
            }
        }
        public List<string> MinSecSource
        {
            get
            {
                return minSecSource;
            }

            set
            {
                if (Equals(minSecSource, value))
                    return;

                minSecSource = value;
                OnPropertyChanged(n.cor(-184497914));
            }
        }

        public string SelectedMinSec
        {
            get
            {
                return selectedMinSec;
            }

            set
            {
                if (selectedMinSec == value)
                    return;

                selectedMinSec = value;
                OnPropertyChanged(n.cor(-184497877));
            }
        }
        public List<string> EnabledExch
        {
            get
            {
                return enabledExch;
            }

            set
            {
                if (Equals(enabledExch, value))
                    return;

                enabledExch = value;
                OnPropertyChanged(n.cor(-184310832));
            }
        }
        public List<string> EnabledOrdTypes
        {
            get
            {
                return enabledOrdTypes;
            }

            set
            {
                if (Equals(enabledOrdTypes, value))
                    return;

                enabledOrdTypes = value;
                OnPropertyChanged(n.cor(-184497858));
            }
        }

        public string exchSelected
        {
            get
            {
                return selectedExch;
            }

            // A null value is still stored and announced, but the setter stops before the
            // order-type reload, so EnabledOrdTypes keeps the list of the previous exchange.
            set
            {
                if (selectedExch == value)
                    return;

                selectedExch = value;
                OnPropertyChanged(n.cor(-184496444));

                if (value == null)
                    return;
                // Order types come from user data for the Blu order mode and this exchange. When
                // the result is null or empty, ordtypeSelected keeps its old value and no
                // preference entry is written for the new exchange.
                EnabledOrdTypes = NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Blu, selectedExch, string.Empty);

                if (EnabledOrdTypes?.Count > 0)
                {
                    ordtypeSelected = EnabledOrdTypes[0];
                    // ordtypeSelected updates the preference only when its value changes, and its
                    // setter returns early when the new exchange's first order type equals the old
                    // selection. This call covers that case: switching from exchange A to B, where
                    // both lists start with the same type, still creates B's entry with that type.
                    UpdateExchPref(UFTConstants.PrefType.OrderType);// update default to UFTPrefernec->ExchPref->defaultOrdtype

                }
            }
        }
        public List<string> EnabledEqtExch
        {
            get
            {
                return enabledEqtExch;
            }

            set
            {
                if (Equals(enabledEqtExch, value))
                    return;

                enabledEqtExch = value;
                OnPropertyChanged(n.cor(-184496407));
            }
        }
        public string SelectedEqtExc
        {
            get
            {
                return selectedEqtExc;
            }

            set
            {
                // SavePreferences stores this with an empty-string default.
                if (selectedEqtExc == value)
                    return;

                selectedEqtExc = value;

                OnPropertyChanged(n.cor(-184496388));
            }
        }

        public string ordtypeSelected
        {
            get
            {
                return selectedOrdType;
            }

            set
            {
                // A non-null value is written as defOrderType of the entry for the current
                // selectedExch, so the exchange must already be set for the value to land under
                // the right key.
                if (selectedOrdType == value)
                    return;

                selectedOrdType = value;
                OnPropertyChanged(n.cor(-184496509));
                if(value is not null)
                    UpdateExchPref(UFTConstants.PrefType.OrderType);// update default to UFTPrefernec->ExchPref->defaultOrdtype
            }
        }
        public ObservableCollection<string> EnabledUser
        {
            // Returns the shared login-user list from user data, not a copy; the constructor
            // subscribes to its CollectionChanged.
            get
            {
                return NorenStores.userData.get_LoginUserList();
            }
        }
        public string SelectedUser
        {
            get
            {
                return selectedUser;
            }

            // SavePreferences stores this with the logged-in user as the default. SelectSavedUser
            // restores it only when that user is present in EnabledUser.
            set
            {
                if (selectedUser == value)
                    return;

                selectedUser = value;
                OnPropertyChanged(n.cor(-184318832));
            }
        }

        // removes the selected accounts from AlertAccList and from the stored set
        public void RemoveSelectedAlertAccounts()
        {
            if (SelectedAccounts == null)
                return;
            if (AlertAccList == null)
                return;

            // The loop runs over a copy of SelectedAccounts, so it is unaffected if that list
            // changes while items leave AlertAccList. Removal from SavedSelections becomes
            // persistent only when SavePreferences serializes the set.
            if (SelectedAccounts != null)
                foreach (string id in SelectedAccounts.ToList())
                {
                    AlertAccList.Remove(id);
                    NorenStores.userData?.SavedSelections.Remove(id);
                }

        }
        private void AddAlertAccounts()
        {
            // The scope is chosen in this order. A client group is used when IsCliSet is on and
            // IsAllAcc is off. Otherwise a dealer is used when IsProPreci is on, else the client
            // picked in the search box. A single fixed entry is used only when IsAllAcc is on.
            // Each missing choice shows an error and focuses the control that needs filling.
            if (!IsAllAcc && IsCliSet)
            {
                if (string.IsNullOrWhiteSpace(selectedCliSet))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184319985), n.cor(-184496471), IconType.Error);
                    owner.cmbLayout3.Focus();
                    return;
                }
                // Each group member is text whose part before the first '|' is the account id. For
                // example, "C1|Name" adds "C1", and an entry with no '|' is added whole.
                List<string> cliGrp = NorenStores.userData.ClientGroups[selectedCliSet];
                if (cliGrp == null) return;

                foreach (string item in cliGrp)
                {
                    string clID = item.Split('|')[0];
                    AddAlertAccount(clID);
                }
            }
            else if (!IsAllAcc)
            {
                if (IsProPreci)
                {
                    if (SelectedProId == null)
                    {
                        UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184319985), n.cor(-184496458), IconType.Error);
                        owner.cmbLayout2.Focus();
                        return;
                    }
                    // The dealer is added as it stands in SelectedProId, which LoadProIds sets to
                    // the first dealer of the chosen exchange.
                    AddAlertAccount(SelectedProId);
                }
                else
                {
                    // The search box checks its own selection, using the message window as parent,
                    // before its selected id is added.
                    if (!owner.clientSearchBox.ValidateSelection(_targetWin))
                    {
                        UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184319985), n.cor(-184496557), IconType.Error);
                        owner.clientSearchBox.Focus();
                        return;
                    }
                    AddAlertAccount(owner.clientSearchBox.__getSelectedViewId());
                }

            }
            else if (IsAllAcc)
                AddAlertAccount(n.cor(-184311949));
        }
        public void AddAlertAccount(string pr)
        {
            // Duplicates are detected against SavedSelections, not AlertAccList. A repeat is only
            // logged as information, and neither collection changes.
            if (!NorenStores.userData.SavedSelections.Contains(pr))
            {
                AlertAccList.Add(pr);
                NorenStores.userData.SavedSelections.Add(pr);
            }
            else
                UFT_Helper.ShowLogMessage(pr + n.cor(-184496528), string.Empty, LogMsgType.Information);
        }
        // this is used to clear client field in BLU Settings
        private void ClearClientField()
        {
            owner.clientSearchBox.aiiq();
            owner.clientSearchBox.aiip();
        }
        public void LoadProIds()
        {
            // Does nothing unless IsProPreci is on. The fixed extra exchange that heads
            // PreciEnExch is not passed to GetDealers; choosing it loads the dealers of another
            // fixed segment, and any other exchange loads its own dealers.
            if (IsProPreci)
            {
                if (selectedExchP == n.cor(-184318552))
                    ProIDList = NorenStores.entityStore.GetDealers(n.cor(-184318558));
                else
                    ProIDList = NorenStores.entityStore.GetDealers(selectedExchP);

                // The first dealer becomes selected when any exist. An empty list leaves the
                // previous SelectedProId in place.
                if (ProIDList.Count > 0) SelectedProId = ProIDList[0];
            }
        }
        private void UpdateExchPref(UFTConstants.PrefType toUpdateMe)
        {
            // Gets or creates the entry for selectedExch in the shared AlgoExchPreference
            // dictionary, and a new entry carries the exchange name. Only PrefType.OrderType
            // copies a value, so any other type only ensures the entry exists. Changes reach
            // storage when SaveExchPrefs runs.
            ExchPrefValues targetValues = null;

            if (NorenStores.userData.AlgoExchPreference.ContainsKey(selectedExch))
                targetValues = NorenStores.userData.AlgoExchPreference[selectedExch];
            else
            {
                // create new
                targetValues = new ExchPrefValues();
                targetValues.Exchange = selectedExch;
                NorenStores.userData.AlgoExchPreference.Add(selectedExch, targetValues);
            }

            if (toUpdateMe == UFTConstants.PrefType.OrderType)
                targetValues.defOrderType = ordtypeSelected;
        }

        /// <summary>
        /// UTILS
        /// </summary>
        public bool ValidateFields()
        {
            // Checks run in a fixed order and stop at the first failure, which shows a message and
            // focuses the box on settingsTab. True means every enabled check passed. A field whose
            // check is off is not parsed, so its text is saved as entered.
            if (this.bDefaultvolcheck && this.Defaultvol == 0)
            {
                UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496606), IconType.Error);
                settingsTab.txtOption1.Focus();
                return false;
            }
            if (this.bDefaultlimitcheck && !ValidateRange(this.limitxperc, n.cor(-184398929), settingsTab.txtOption2, true, 0, 100))
                return false;
            if (this.bDefaultAPcheck)
            {
                if (!ValidateRange(this.apx1, n.cor(-184399030), settingsTab.txtOption3a, false, 0, 100))
                    return false;
                if (!ValidateRange(this.apx2, n.cor(-184496161), settingsTab.txtOption3b, false, 0, 100))
                    return false;
                if (!ValidateRange(this.apx3, n.cor(-184496151), settingsTab.txtOption3c, false, 0, 100))
                    return false;
                // Once each value is in range, the three thresholds must rise strictly. The first
                // failing pair focuses its lower box; for example, 30, 20, 40 focuses the first
                // box.
                if (GetDoubleValue(apx1) >= GetDoubleValue(apx2))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496157), IconType.Error);
                    settingsTab.txtOption3a.Focus();
                    return false;
                }
                if (GetDoubleValue(apx2) >= GetDoubleValue(apx3))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496251), IconType.Error);
                    settingsTab.txtOption3b.Focus();
                    return false;
                }
            }
            if (this.bDefaultCIcheck)
            {
                if (!ValidateRange(this.cix1, n.cor(-184399030), settingsTab.txtOption4a, false, 0, 100))
                    return false;
                if (!ValidateRange(this.cix2, n.cor(-184496161), settingsTab.txtOption4b, false, 0, 100))
                    return false;
                if (!ValidateRange(this.cix3, n.cor(-184496151), settingsTab.txtOption4c, false, 0, 100))
                    return false;
                if (GetDoubleValue(cix1) >= GetDoubleValue(cix2))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496157), IconType.Error);
                    settingsTab.txtOption4a.Focus();
                    return false;
                }
                if (GetDoubleValue(cix2) >= GetDoubleValue(cix3))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496251), IconType.Error);
                    settingsTab.txtOption4b.Focus();
                    return false;
                }
            }
            if (this.bDefIPchecked && !ValidateRange(this.icx, n.cor(-184398929), settingsTab.txtOption5, true, 0.0001, 100))
                return false;
            // Regex.IsMatch succeeds when the pattern matches anywhere in ETOVal, unless the
            // pattern itself is anchored.
            if (this.bDefETO)
                if (!Regex.IsMatch(this.ETOVal, n.cor(-184496217)))
                {
                    UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), n.cor(-184496309), IconType.Error);
                    settingsTab.txtOption6.Focus();
                    return false;
                }
            return true;
        }
        private bool ValidateRange(string culprit, string culpritSensor, Control toClearMe, bool includeEnds, double min, double max)
        {
            double dValue = GetDoubleValue(culprit);
            // With includeEnds the accepted range is min to max inclusive; without it min is
            // excluded and max is still allowed. For min 0 and max 100, inclusive accepts 0 and
            // 100, exclusive rejects 0 but accepts 100, and both reject 100.01.
            if ((includeEnds && (dValue < min || dValue > max)) || (!includeEnds && (dValue <= min || dValue > max)))
            {
                // The message joins the field label, a fixed phrase that differs by mode, min, a
                // separator and max. The numbers are formatted by the default double-to-string
                // conversion, which follows the current culture.
                string message = includeEnds ? culpritSensor + n.cor(-184496383) + min + n.cor(-184383844) + max : culpritSensor + n.cor(-184496299) + min + n.cor(-184383844) + max;
                UFT_Helper.ShowMessageBox(_targetWin, n.cor(-184496610), message, IconType.Error);
                toClearMe.Focus();
                return false;
            }
            return true;
        }

        private void OnEnabledUserChanged(object sender, NotifyCollectionChangedEventArgs ev)
        {
            // Only additions to the login-user list trigger a reselection; removals and resets are
            // ignored.
            if (ev.Action == NotifyCollectionChangedAction.Add)
            {
                SelectSavedUser();
            }
        }
        public void SelectSavedUser()
        {
            // The stored user is read with the logged-in user as default and selected only if
            // present. For example, a saved user who is not in the list yet is skipped now and
            // picked up when the Add event fires later.
            if (EnabledUser.Contains(NorenStores.settingsStore.GetValue(UFTConstants.abdo, NorenStores.userData.LoggedInUser)))
                this.SelectedUser = NorenStores.settingsStore.GetValue(UFTConstants.abdo, NorenStores.userData.LoggedInUser);
        }
        /// <summary>
        /// Saves all tab preferences. The exchange preferences are written first, then the fields
        /// are validated; only when they pass is each value stored with its default, and the
        /// alert-account set is saved last.
        /// </summary>
        public void SavePreferences()
        {
            SaveExchPrefs();

            if (!ValidateFields())
                return;

            NorenStores.settingsStore.SetValue(UFTConstants.abct, bFocusPrice, true);
            NorenStores.settingsStore.SetValue(UFTConstants.abcs, chkOrdClose, true);
            NorenStores.settingsStore.SetValue(UFTConstants.abcv, chkSuppressBluMod, false);
            NorenStores.settingsStore.SetValue(UFTConstants.abbw, chkBluOEDefaultExch, true);

            NorenStores.settingsStore.SetValue(UFTConstants.abbx, chkDisableBluLink, true);
            NorenStores.settingsStore.SetValue(UFTConstants.abby, chkAllowQtyZeroDiscOrd, false);

            // IsDefaultBluLog on bluStore becomes true only when the selected log equals the first
            // fixed log entry.
            NorenStores.settingsStore.SetValue(UFTConstants.abax, SelectedBluLog, n.cor(-184311949));
            if (SelectedBluLog != n.cor(-184311949))
                NorenStores.bluStore.IsDefaultBluLog = false;
            else
                NorenStores.bluStore.IsDefaultBluLog = true;

            NorenStores.settingsStore.SetValue(UFTConstants.abcw, bDefaultvolcheck, false);
            NorenStores.settingsStore.SetValue(UFTConstants.abcx, bDefaultlimitcheck, false);
            NorenStores.settingsStore.SetValue(UFTConstants.abcy, bDefaultAPcheck, false);
            NorenStores.settingsStore.SetValue(UFTConstants.abcz, bDefaultCIcheck, false);

            NorenStores.settingsStore.SetValue(UFTConstants.abda, bDefIPchecked, false);
            NorenStores.settingsStore.SetValue(UFTConstants.abdc, Defaultvol, 0);
            NorenStores.settingsStore.SetValue(UFTConstants.abdd, limitxperc, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abde, apx1, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdf, apx2, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdg, apx3, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdh, cix1, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdi, cix2, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdj, cix3, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdk, icx, 0d);
            NorenStores.settingsStore.SetValue(UFTConstants.abdl, SelectedMinSec, n.cor(-184415557));
            NorenStores.settingsStore.SetValue(UFTConstants.abdm, ETOVal, n.cor(-184317514));
            NorenStores.settingsStore.SetValue(UFTConstants.abdb, bDefETO, false);

            NorenStores.settingsStore.SetValue(UFTConstants.abdn, SelectedEqtExc, string.Empty);
            NorenStores.settingsStore.SetValue(UFTConstants.abdo, SelectedUser, NorenStores.userData.LoggedInUser);// persist user selected

            // Runs only when bluAlertStore exists, after the new values are already in the
            // settings store.
            NorenStores.bluAlertStore?.GetUltraSettings();

            // SavedSelections is serialized into bucket, which starts empty and is passed by
            // reference, and then saved under its own key. This is where alert-account adds and
            // removals become persistent.
            string bucket = string.Empty;
            UFT_Helper.TrySerializeString<HashSet<string>>(NorenStores.userData.SavedSelections, ref bucket);
            NorenStores.settingsStore.SetValue(UFTConstants.abdp, bucket, string.Empty);
        }

        private void SaveExchPrefs()
        {
            // The whole AlgoExchPreference dictionary is serialized in one piece. That includes
            // entries created by exchange and order-type selection since the view model was built.
            string bucket = string.Empty;
            bucket = string.Empty;
            UFT_Helper.TrySerializeString<Dictionary<string, ExchPrefValues>>(NorenStores.userData.AlgoExchPreference, ref bucket);
            NorenStores.settingsStore.SetValue(UFTConstants.abcu, bucket, string.Empty);
        }

        public void LoadPreferences()
        {


            // PreciEnExch is rebuilt on each call with the fixed extra exchange at index 0, and
            // IsCliPreci is forced on before the stored values are applied.
            this.PreciEnExch = new ObservableCollection<string>(NorenStores.userData.UserExchSegs);
            this.PreciEnExch.Insert(0, n.cor(-184318552));
            this.IsCliPreci = true;
            // The search box receives the client database before any selection is made in it.
            owner.clientSearchBox.SetOkName(NorenStores.clientsDb);

            // Every assignment below goes through its property setter, so each value that differs
            // raises its notification. ETOVal and SelectedMinSec fall back to the same texts their
            // fields start with.
            this.bFocusPrice = NorenStores.settingsStore.GetValue(UFTConstants.abct, true);
            this.chkOrdClose = NorenStores.settingsStore.GetValue(UFTConstants.abcs, true);
            this.chkSuppressBluMod = NorenStores.settingsStore.GetValue(UFTConstants.abcv, false);
            this.chkBluOEDefaultExch = NorenStores.settingsStore.GetValue(UFTConstants.abbw, true);

            this.chkDisableBluLink = NorenStores.settingsStore.GetValue(UFTConstants.abbx, false);
            this.chkAllowQtyZeroDiscOrd = NorenStores.settingsStore.GetValue(UFTConstants.abby, false);

            this.SelectedBluLog = NorenStores.settingsStore.GetValue(UFTConstants.abax, n.cor(-184311949));

            this.bDefaultvolcheck = NorenStores.settingsStore.GetValue(UFTConstants.abcw, false);
            this.bDefaultlimitcheck = NorenStores.settingsStore.GetValue(UFTConstants.abcx, false);
            this.bDefaultAPcheck = NorenStores.settingsStore.GetValue(UFTConstants.abcy, false);
            this.bDefaultCIcheck = NorenStores.settingsStore.GetValue(UFTConstants.abcz, false);

            this.bDefIPchecked = NorenStores.settingsStore.GetValue(UFTConstants.abda, false);
            this.Defaultvol = NorenStores.settingsStore.GetValue(UFTConstants.abdc, 0);
            // The numeric text fields all share one fixed text default when their key is missing.
            this.limitxperc = NorenStores.settingsStore.GetValue(UFTConstants.abdd, n.cor(-184496338));
            this.apx1 = NorenStores.settingsStore.GetValue(UFTConstants.abde, n.cor(-184496338));
            this.apx2 = NorenStores.settingsStore.GetValue(UFTConstants.abdf, n.cor(-184496338));
            this.apx3 = NorenStores.settingsStore.GetValue(UFTConstants.abdg, n.cor(-184496338));
            this.cix1 = NorenStores.settingsStore.GetValue(UFTConstants.abdh, n.cor(-184496338));
            this.cix2 = NorenStores.settingsStore.GetValue(UFTConstants.abdi, n.cor(-184496338));
            this.cix3 = NorenStores.settingsStore.GetValue(UFTConstants.abdj, n.cor(-184496338));
            this.icx = NorenStores.settingsStore.GetValue(UFTConstants.abdk, n.cor(-184496338));
            this.SelectedMinSec = NorenStores.settingsStore.GetValue(UFTConstants.abdl, n.cor(-184415557));

            this.ETOVal = NorenStores.settingsStore.GetValue(UFTConstants.abdm, n.cor(-184317514));
            this.bDefETO = NorenStores.settingsStore.GetValue(UFTConstants.abdb, false);

            // The stored equity exchange is applied even when EnabledEqtExch is empty.
            this.SelectedEqtExc = NorenStores.settingsStore.GetValue(UFTConstants.abdn, string.Empty);
            // The stored user is applied here even when that user is not yet in EnabledUser;
            // SelectSavedUser runs only on later additions.
            this.SelectedUser = NorenStores.settingsStore.GetValue(UFTConstants.abdo, NorenStores.userData.LoggedInUser);

            // Saved alert accounts are appended to AlertAccList without clearing it first.
            foreach (string item in NorenStores.userData.SavedSelections)
                this.AlertAccList.Add(item);

        }

        /// <summary>
        /// 
        /// Commands
        /// 
        /// </summary>
        private void OnDelete()
        {
            // Removes from both collections in memory; storage changes on the next
            // SavePreferences.
            RemoveSelectedAlertAccounts();
        }
        private void OnCliSearchFocus()
        {
            ClearClientField();
        }
        private void OnSaveAlertAccPref()
        {
            // Adds accounts according to the scope flags; the new entries reach storage only on
            // the next SavePreferences.
            AddAlertAccounts();
        }
    }
}
