/*
 * Holds the bindable state of the add-scrip picker: the list each combo offers, the value chosen
 * in each, and flags for what is shown or enabled. Every property setter goes through SetProperty,
 * so bound controls are told when a list is replaced or a choice changes. The option type, strike
 * and expiry setters also copy a changed, non-empty choice into the matching Last* property. That
 * remembered value is kept when a list is refilled and its selection is reset to null or empty.
 */
using System.Linq;
using System.Windows;
using DevExpress.Xpf.Core;

namespace SyvaDex
{
    /// <summary>
    /// State of the add-scrip control (AddScripControl): the scrip type, exchange, instrument,
    /// option type, strike and expiry offered and chosen, and which combos and buttons are
    /// shown or enabled. The control fills the lists; the choices are remembered so a refilled
    /// list selects the last choice again.
    /// </summary>
    public sealed class AddScripControlViewModel : BaseWinViewModel
    {
        /// <summary>
        /// The control this state belongs to, fixed once at construction.
        /// </summary>
        private readonly AddScripControl view;

        public AddScripControlViewModel(AddScripControl control)
        {
            view = control;
        }

        /// <summary>
        /// The scrip types offered (regular and auction).
        /// </summary>
        private ObservableCollectionCore<string> _scripTypeSrc = new ObservableCollectionCore<string> { StringTable.Get(-184312030), StringTable.Get(-184312023) };
        /// <summary>
        /// Replacing the whole collection notifies the bindings; the two starting entries come from
        /// the string table.
        /// </summary>
        public ObservableCollectionCore<string> scripTypeSrc { get => _scripTypeSrc; set => SetProperty(ref _scripTypeSrc, value); }

        private string _selectedScripType;
        public string selectedScripType { get => _selectedScripType; set => SetProperty(ref _selectedScripType, value); }

        /// <summary>
        /// Exchanges the user may trade on.
        /// </summary>
        private ObservableCollectionCore<string> _EnabledExch = new ObservableCollectionCore<string>(NorenStores.userData?.UserExchs ?? Enumerable.Empty<string>());
        /// <summary>
        /// Filled from the logged-in user's exchanges when the view model is built; when no user
        /// data exists yet, the list starts empty instead of null.
        /// </summary>
        public ObservableCollectionCore<string> EnabledExch { get => _EnabledExch; set => SetProperty(ref _EnabledExch, value); }

        private string _SelectedExch;
        public string SelectedExch { get => _SelectedExch; set => SetProperty(ref _SelectedExch, value); }

        private ObservableCollectionCore<string> _InstrList = new ObservableCollectionCore<string>();
        /// <summary>
        /// The instrument, option-type, strike and expiry lists all start as empty collections, so
        /// their bindings never see null unless a list is replaced with null.
        /// </summary>
        public ObservableCollectionCore<string> InstrList { get => _InstrList; set => SetProperty(ref _InstrList, value); }

        private string _SelectedInstr;
        public string SelectedInstr { get => _SelectedInstr; set => SetProperty(ref _SelectedInstr, value); }

        private ObservableCollectionCore<string> _OptionTypeList = new ObservableCollectionCore<string>();
        public ObservableCollectionCore<string> OptionTypeList { get => _OptionTypeList; set => SetProperty(ref _OptionTypeList, value); }

        private string _SelectedOptionType;
        /// <summary>
        /// The copy into LastOptionType happens only when SetProperty reports a change and the new
        /// value is neither null nor empty. For example, picking a type sets both properties, and a
        /// later refill that sets the selection to null leaves LastOptionType at that type.
        /// </summary>
        public string SelectedOptionType { get => _SelectedOptionType; set { if (SetProperty(ref _SelectedOptionType, value) && !string.IsNullOrEmpty(value)) LastOptionType = value; } }

        private ObservableCollectionCore<string> _StrikePriceList = new ObservableCollectionCore<string>();
        public ObservableCollectionCore<string> StrikePriceList { get => _StrikePriceList; set => SetProperty(ref _StrikePriceList, value); }

        private string _SelectedStrikePrice;
        /// <summary>
        /// Same rule as the option type: a null or empty strike, as when the strike list is
        /// cleared, never overwrites LastStrikePrice.
        /// </summary>
        public string SelectedStrikePrice { get => _SelectedStrikePrice; set { if (SetProperty(ref _SelectedStrikePrice, value) && !string.IsNullOrEmpty(value)) LastStrikePrice = value; } }

        private ObservableCollectionCore<string> _ExpiryDateList = new ObservableCollectionCore<string>();
        public ObservableCollectionCore<string> ExpiryDateList { get => _ExpiryDateList; set => SetProperty(ref _ExpiryDateList, value); }

        private string _SelectedExpiryDate;
        /// <summary>
        /// Same rule for the expiry, so LastExpiryDate keeps the last real date picked through a
        /// refill of the date list.
        /// </summary>
        public string SelectedExpiryDate { get => _SelectedExpiryDate; set { if (SetProperty(ref _SelectedExpiryDate, value) && !string.IsNullOrEmpty(value)) LastExpiryDate = value; } }

        /// <summary>
        /// Last option type, strike and expiry the user picked: chosen again when the lists are refilled.
        /// </summary>
        private string _LastOptionType;
        /// <summary>
        /// Written by the SelectedOptionType setter, but it can also be set directly; setting it
        /// directly does not change SelectedOptionType.
        /// </summary>
        public string LastOptionType { get => _LastOptionType; set => SetProperty(ref _LastOptionType, value); }

        private string _LastStrikePrice;
        public string LastStrikePrice { get => _LastStrikePrice; set => SetProperty(ref _LastStrikePrice, value); }

        private string _LastExpiryDate;
        public string LastExpiryDate { get => _LastExpiryDate; set => SetProperty(ref _LastExpiryDate, value); }

        /// <summary>
        /// Quick (one-box) search instead of the exchange/instrument/symbol combos.
        /// </summary>
        private bool _QuickSearchMode;
        public bool QuickSearchMode { get => _QuickSearchMode; set => SetProperty(ref _QuickSearchMode, value); }

        private bool _ShowSearch;
        /// <summary>
        /// Search starts hidden but enabled: ShowSearch defaults to false and IsSearchEnabled to
        /// true.
        /// </summary>
        public bool ShowSearch { get => _ShowSearch; set => SetProperty(ref _ShowSearch, value); }

        private bool _IsSearchEnabled = true;
        public bool IsSearchEnabled { get => _IsSearchEnabled; set => SetProperty(ref _IsSearchEnabled, value); }

        private Visibility _ShowHideButton = Visibility.Visible;
        /// <summary>
        /// The hide button starts visible, and the mode switcher starts enabled.
        /// </summary>
        public Visibility ShowHideButton { get => _ShowHideButton; set => SetProperty(ref _ShowHideButton, value); }

        private bool _EnableModeSwitcher = true;
        public bool EnableModeSwitcher { get => _EnableModeSwitcher; set => SetProperty(ref _EnableModeSwitcher, value); }

        private bool _bDontShowAll;
        public bool bDontShowAll { get => _bDontShowAll; set => SetProperty(ref _bDontShowAll, value); }

        private bool _ShowScripType;
        public bool ShowScripType { get => _ShowScripType; set => SetProperty(ref _ShowScripType, value); }

        /// <summary>
        /// Each bEnbl* flag starts true, so every combo is enabled until something sets its flag to
        /// false.
        /// </summary>
        private bool _bEnblExchCombo = true;
        public bool bEnblExchCombo { get => _bEnblExchCombo; set => SetProperty(ref _bEnblExchCombo, value); }

        private bool _bEnblInstrCombo = true;
        public bool bEnblInstrCombo { get => _bEnblInstrCombo; set => SetProperty(ref _bEnblInstrCombo, value); }

        private bool _bEnblSymCombo = true;
        public bool bEnblSymCombo { get => _bEnblSymCombo; set => SetProperty(ref _bEnblSymCombo, value); }

        private bool _bEnblOptionCombo = true;
        public bool bEnblOptionCombo { get => _bEnblOptionCombo; set => SetProperty(ref _bEnblOptionCombo, value); }

        private bool _bEnblStrikeCombo = true;
        public bool bEnblStrikeCombo { get => _bEnblStrikeCombo; set => SetProperty(ref _bEnblStrikeCombo, value); }

        private bool _bEnblExpDateCombo = true;
        public bool bEnblExpDateCombo { get => _bEnblExpDateCombo; set => SetProperty(ref _bEnblExpDateCombo, value); }
    }
}
