/*
 * Backs one market watch window. Its scrip rows live in two observable collections: one for the
 * table grid and one for the card (tree map) grid. Toolbar and menu commands become calls on
 * MarketWatchStore for subscribing, unsubscribing, adding, restoring and saving scrips. The
 * constructor takes the group name and loads the shared colour settings; LoadGrid must then tie
 * the view model to its window before any command runs, because it creates the commands and most
 * methods read thisWin. IsTreeMapMode picks which grid, selection and focus handle the delete,
 * copy and subscribe paths use. Colour settings and the recycle map are static and shared by every
 * market watch window.
 */
namespace SyvaDex.UFT_Stores
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using DevExpress.Xpf.Grid.Themes;

    /// <summary>
    /// Logic and backend store for marketwatch
    /// </summary>
    public sealed partial class MarketWatchViewModel : BaseWinViewModel
    {
        #region variables and properties
        /// <summary>
        /// Set by LoadGrid and null until then; DeleteScrip, AddSeparator and the export methods
        /// read it without a null check, so they need LoadGrid to have run.
        /// </summary>
        public MarketWatch thisWin;              // Variable to agent MarketWatch Class
        public static MemoryStream? strmLayout = null;
        /// <summary>
        /// Rows bound to the table grid, blank separator rows included; the add and remove methods
        /// keep it in step with mrktWatchCardList.
        /// </summary>
        private ObservableCollection<MarketWatchItem> mrktWatchList;
        /// <summary>
        /// Rows bound to the card grid; it never receives blank rows, because AddScripMW skips them
        /// for this list.
        /// </summary>
        private ObservableCollection<MarketWatchItem> mrktWatchCardList;
        /// <summary>
        /// Static, so scrips deleted from any market watch window share one recycle map, keyed by
        /// exchange and token joined with a bar.
        /// </summary>
        private static Dictionary<string, MarketWatchItem> MrktWatchRecycleMap = new Dictionary<string, MarketWatchItem>();
        /// <summary>
        /// Holds the last CopyScrips selection; the same list object is published to
        /// NorenStores.CopiedItems, so a later CopyScrips on this view model clears and refills
        /// what PasteScrips reads.
        /// </summary>
        private readonly List<MarketWatchItem> CopiedItems = new List<MarketWatchItem>();
        private string groupName;
        /// <summary>
        /// Starts true; LoadGrid sets it to false for special tables, for the market scanner group
        /// and, for privileged users, for the default group.
        /// </summary>
        private bool isUserMW = true;
        private bool isRefMyScrip = false;
        private bool isTreeMapMode = false;
        /// <summary>
        /// Row handle of the focused table row; AddScripMW inserts new scrips at this position
        /// whenever it is zero or more.
        /// </summary>
        private int focusRowHndl;
        private Visibility subOptionVisibility = Visibility.Collapsed;
        private ObservableCollection<MarketWatchItem> selectedItems;
        private MarketWatchItem selectedItem;
        private MarketWatchItem curSelectedItem;
        /// <summary>
        /// Public field behind ActualSelectedItem; writing it directly skips the property logic
        /// that maps blank rows to a null SelectedItem.
        /// </summary>
        public MarketWatchItem actualSelectedItem;
        private bool isTradeTickerChecked = false;
        /// <summary>
        /// Focused row handle of the card grid, used by AddScripMW in tree map mode the way
        /// focusRowHndl is used for the table.
        /// </summary>
        private int focusCardRowHndl;
        private ObservableCollection<MarketWatchItem> selectedItemsCard;
        private MarketWatchItem selectedItemCard;
        private MarketWatchItem curSelectedItemCard;
        /// <summary>
        /// Per window map from an underlying token to the tokens of its CE and PE options;
        /// SaveUndTokenToOptionsMap fills it and UpdateUndTokenToOptionsMap reads it when rows are
        /// deleted from the default group.
        /// </summary>
        private Dictionary<string, List<string>> undTokenToOptionsMap = new Dictionary<string, List<string>>();
        private RelayCommand _cmdOpenScripSearch;   // Command to show or hide the scrip search toolbar
        private RelayCommand _cmdDeleteScrip;       // Command to delete scrips from market watch
        private RelayCommand _cmdSubScrips;         // Command to subscribe scrips
        private RelayCommand _addSeparator;         // Command to addSeparator between rows in gridcontrol
        private RelayCommand _removeSeparator;      // Command to removeSeparator between rows in gridcontrol
        private RelayCommand _cmdSaveWatchGrp;      // Command to save current market watch group
        private RelayCommand _cmdRefreshScrips;     // Command to Refresh scrips
        private RelayCommand _cmdRefMyScrips;       // Command to reload scrips
        private RelayCommand _cmdRestoreScrips;     // Command to Restore Deleted scrips
        private RelayCommand _cmdEscFrmMw;          // Fires on esc key press to set focus back to gridcontrol
        private RelayCommand _cmdCutscirps;         // Cut selected scrips
        private RelayCommand _cmdlinktoExcel;       // link to excel
        private RelayCommand _cmdCardViewClick;     // cmd fires on click of cardview
        private RelayCommand _cmdPasteScrips;       // command to Paste Scrips 
        private RCommand<object> _cmdInvokeScripAlert; // command to open scrip alerts from market watch
        private RCommand<object> _cmdOpenStgPlg;       // cmd to open strategy plugin from mw row right-click
        private RCommand<object> _cmdOpenSymbolwiseNews;   // cmd to open news page wise from mw row menu
        private RCommand<object> _cmdInvokeTradeTickerBar; // command to invoke trade ticker bar
        private RelayCommand _cmdCopytoclipboard;   // Copy the current marketwatch contents to clipboard
        private RelayCommand _cmdCopyRTDtoclipboard;   // Copy the RTD formula with current marketwatch scrips to clipboard
        private RelayCommand _cmdCopyScripstoClip;  // Copy the selected Markets scrips to clipboard
        private RelayCommand _cmdRegisterAddin;     // Command to Register the Excel Addin
        private RelayCommand _cmdUnregisterAddin;   // Command to UnRegister the Excel Addin
        private RCommand<object> _cmdOpenOBFrmMW;   // Command to open option builder from mw
        private RCommand<object> _cmdOpenThresholdAlert;   //cmd to open threshold alert from mw
        private RelayCommand _cmdCopyScrips;        // Command to Copy Scrips
        /// <summary>
        /// Shared colour settings; the public wrapper properties below write every change back
        /// through SaveMWTreeMapSettings.
        /// </summary>
        private static bool isBackgroundColor = true;
        private static bool isTrndColorCheck = true;
        private static Brush trendUpColor = Brushes.Blue;
        private static Brush trendDownColor = Brushes.Red;
        private static Brush percentUpColor = Brushes.Blue;
        private static Brush percentDownColor = Brushes.Red;
        private static Brush marketwatchBackgroundColor = Brushes.Transparent;
        /// <summary>
        /// Resolved once, on first use of the type, from the DevExpress table view theme's row
        /// foreground for the current application theme; TryFindResource gives null when the key is
        /// missing, and the constructor then falls back to the main window's foreground.
        /// </summary>
        private static Brush marketwatchRowColor = Application.Current!.TryFindResource(new TableViewThemeKeyExtension { ResourceKey = TableViewThemeKeys.RowForeground, ThemeName = ApplicationThemeHelper.ApplicationThemeName }) as Brush;
        #endregion

        #region Constructor
        public MarketWatchViewModel(string groupName)
        {
            // The collections are created before anything else so bindings and methods never meet
            // a null list; LoadMWTreeMapSettings then runs again for every new view model and may
            // overwrite the shared colours from the saved setting.
            MrktWatchList = new ObservableCollection<MarketWatchItem>();
            MrktWatchCardList = new ObservableCollection<MarketWatchItem>();
            SelectedItems = new ObservableCollection<MarketWatchItem>();
            SelectedItemsCard = new ObservableCollection<MarketWatchItem>();
            this.GroupName = groupName;
            LoadMWTreeMapSettings();
            // Only when neither the theme nor the saved setting supplied a row colour is the main
            // window's foreground used; a non-null value assigned here is also saved.
            if (getMarketWatchRowColor == null)
                getMarketWatchRowColor = App.MainWindow?.Foreground;
        }
        #endregion

        #region Button Commands

        #region Commands

        /// <summary>
        /// Links the view model with its Marketwatch window and creates the commands
        /// </summary>
        /// <param name="thisWindow"></param>
        public void LoadGrid(MarketWatch thisWindow)
        {
            // Must come first: the commands and nearly every method go through thisWin, and
            // MarketWatchStore.AddMarketWatch at the end registers the window only after the flags
            // and commands below are set.
            this.thisWin = thisWindow;
            // Special tables are read-only symbol groups, so they are not user market watches; the
            // group checks further down can turn this off for further groups.
            this.IsUserMW = !thisWindow._SpecialTbl;
            // Only this privilege level gets the reload scrips option; RefMyScrips checks the same
            // value before sending its request.
            this.IsRefMyScrip = NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.USRP009;
            // DevEx Bug: Need to hide toolbar on load start for user watch group
            this.DisableToolBar = thisWindow._SpecialTbl ? true : false;           
            // Passing true makes the search button focus the search box when the toolbar is
            // already visible instead of hiding it; see ShowHideToolBar.
            this.cmdOpenScripSearch = new RelayCommand(() => this.ShowHideToolBar(true));    // Open Scrip search button
            this.cmdDeleteScrip = new RelayCommand(this.DeleteScrip);                // delete button
            this.cmdSubScrips = new RelayCommand(this.SubScrips);                    // resubscribe scripss
            this.addSeparator = new RelayCommand(AddSeparator);                      // addSeperator button
            this.cmdSaveWatchGrp = new RelayCommand(this.SaveWatchGrp);              // Save marketwatch button
            this.cmdRefreshScrips = new RelayCommand(this.RefreshScrips);            // Refresh marketwatch button
            this.cmdRefMyScrips = new RelayCommand(this.RefMyScrips);                // reload scrips
            this.cmdRestoreScrips = new RelayCommand(this.RestoreScrips);            // recover deleted scrip
            this.cmdEscFrmMw = new RelayCommand(this.EscFrmMw);                      // set focus to gridcontrol on Esc key press
            this.cmdCutscirps = new RelayCommand(this.CutScrips);                    // Cut selected scrips
            this.cmdlinktoExcel = new RelayCommand(() => this.LinktoExcel());        // link to excel
            this.cmdCardViewClick = new RelayCommand(this.SwitchCardView);           // set tree map mode
            
            // Parameterised commands are given the handler's name as their first argument, and the
            // handler receives the command parameter from the view.
            this.cmdInvokeScripAlert = new RCommand<object>(nameof(OpenAlertPage), OpenAlertPage);           // show scrip alerts for selected marketwatch scrip
            this.cmdOpenStgPlg = new RCommand<object>(nameof(OpenStgPlg), OpenStgPlg);                   // Open strategy plugin from mw row right-click
            this.cmdInvokeTradeTickerBar = new RCommand<object>(nameof(InvokeTradeTickerBar), InvokeTradeTickerBar);      // show trade ticker bar
            this.cmdOpenSymbolwiseNews = new RCommand<object>(nameof(OpenSymbolwiseNews), OpenSymbolwiseNews);   // Open symbolwise news from mw row list menu
            this.cmdCopytoclipboard = new RelayCommand(() => this.CopyToClipboard());        // copy marketwatch table to clipboard
            this.cmdCopyRTDtoclipboard = new RelayCommand(() => this.CopyRTDToClipboard());  // copy current MW scrips as RTD formula to Clipboard
            this.cmdCopyScripstoClip = new RelayCommand(() => this.CopyScripstoClip());      //copy Excel formula for selcted nse, bse and nse-bse scrips in Clipboard
            this.cmdRegisterAddin = new RelayCommand(this.RegisterExcelAddin);       // Register the excel Addin from Mw
            this.cmdUnregisterAddin = new RelayCommand(this.UnRegisterExcelAddin);   // Unregister the Excel Addin from Mw
            this.cmdOpenOBFrmMW = new RCommand<object>(nameof(OpenOptionBuilder), this.OpenOptionBuilder);      // Open OB from Mw
            this.cmdOpenThresholdAlert = new RCommand<object>(nameof(OpenThresholdAlert), this.OpenThresholdAlert);   //cmd to open threshold alert from mw
            this.cmdCopyScrips = new RelayCommand(CopyScrips);                       // Copy scrips to Clipboard for Export to Other Platform
            this.cmdPasteScrips = new RelayCommand(PasteScrips);                     // Paste Scrips Copied from Other Platform

            // Display show hide toolbar
            this.bShowHideToolBar = NorenStores.settingsStore.GetValue(CALVERIXConstants.WSK_ShowHTMW, true);
            // Display TradeTicker Button
            this.IsTradeTickerChecked = NorenStores.settingsStore.GetValue(CALVERIXConstants.WSK_ShowTradeTicker, false);
            // Market scanner market watch
            if (this.GroupName == CALVERIXConstants.MSMWDefaultGroupName)
            {
                // The market scanner group is treated as a special table: delete, paste, cut,
                // separator, rename and toolbar toggling all return early for it.
                this.IsUserMW = false;               
                // Writing the window's flag, not only IsUserMW, is what makes those early returns
                // apply to this window.
                thisWindow._SpecialTbl = true;
            }

            // Privileged users get the default group as a special table as well, so they cannot
            // edit it from this window.
            if (this.GroupName == CALVERIXConstants.MWDefaultGroupName && NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.USRP009)
            {
                this.IsUserMW = false;

                thisWindow._SpecialTbl = true;
            }

            // A maximum of zero subscriptions hides the subscribe option; SubScrips returns early
            // on the same value.
            this.showSubOption = NorenStores.userData.get_MaxContractSub() == 0 ? Visibility.Collapsed : Visibility.Visible;

            // Registers the window with the shared store only after its commands and flags are
            // ready.
            MarketWatchStore.AddMarketWatch(thisWindow);
        }
        /// <summary>
        /// Marketwatch has a property call ItemSource - in which we get Scrips added
        /// </summary>
        public ObservableCollection<MarketWatchItem> MrktWatchList
        {
            get { return this.mrktWatchList; }
            set
            {
                // The properties of this class share one pattern: an equal value returns before
                // PropertyChanged is raised, so assigning the same collection again does not make
                // bound grids rebind.
                if (object.Equals(this.mrktWatchList, value)) return;

                this.mrktWatchList = value;
                this.OnPropertyChanged(nameof(MrktWatchList));
            }
        }

        /// <summary>
        /// Source of the card grid; DeleteScrip and the reload methods remove rows from it
        /// alongside MrktWatchList.
        /// </summary>
        public ObservableCollection<MarketWatchItem> MrktWatchCardList
        {
            get { return this.mrktWatchCardList; }
            set
            {
                if (object.Equals(this.mrktWatchCardList, value)) return;

                this.mrktWatchCardList = value;
                this.OnPropertyChanged(nameof(MrktWatchCardList));
            }
        }
        /// <summary>
        /// Exposes the static recycle map; assigning it replaces the map for every window at once.
        /// </summary>
        public static Dictionary<string, MarketWatchItem> getMrktWatchRecycleMap { get { return MrktWatchRecycleMap; } set { MrktWatchRecycleMap = value; } }
        public string GroupName
        {
            get { return this.groupName; }
            set
            {
                // Ordinal comparison, so names that differ only in letter case count as a change
                // and raise a notification.
                if (string.Equals(this.groupName, value, StringComparison.Ordinal)) return;

                this.groupName = value;
                this.OnPropertyChanged(nameof(GroupName));
            }
        }
        /// <summary>
        /// Bound visibility of the subscribe option, set once in LoadGrid from the contract
        /// subscription maximum.
        /// </summary>
        public Visibility showSubOption
        {
            get { return this.subOptionVisibility; }
            set
            {
                if (this.subOptionVisibility == value) return;

                this.subOptionVisibility = value;
                this.OnPropertyChanged(nameof(showSubOption));
            }
        }
        public bool IsUserMW
        {
            get { return this.isUserMW; }
            set
            {
                if (this.isUserMW == value) return;

                this.isUserMW = value;
                this.OnPropertyChanged(nameof(IsUserMW));
            }
        }
        public bool IsRefMyScrip
        {
            get { return this.isRefMyScrip; }
            set
            {
                if (this.isRefMyScrip == value) return;

                this.isRefMyScrip = value;
                this.OnPropertyChanged(nameof(IsRefMyScrip));
            }
        }
        /// <summary>
        /// Chooses between the table grid and the card grid; SwitchCardView flips it, and the
        /// delete, copy, subscribe, insert and focus paths read it to pick which list and selection
        /// to use.
        /// </summary>
        public bool IsTreeMapMode
        {
            get { return this.isTreeMapMode; }
            set
            {
                if (this.isTreeMapMode == value) return;

                this.isTreeMapMode = value;
                this.OnPropertyChanged(nameof(this.IsTreeMapMode));
            }
        }

        /// <summary>
        /// Set from the view; AddScripMW treats any value of zero or more as the insert position
        /// for new rows.
        /// </summary>
        public int iFocusRowHndl
        {
            get { return this.focusRowHndl; }
            set
            {
                if (this.focusRowHndl == value) return;
                this.focusRowHndl = value;
                this.OnPropertyChanged(nameof(this.iFocusRowHndl));
            }
        }
        /// <summary>
        /// Multi-selection of the table grid; DeleteScrip and SubScrips loop over a copy of it
        /// because removing rows can change it.
        /// </summary>
        public ObservableCollection<MarketWatchItem> SelectedItems
        {
            get { return this.selectedItems; }
            set
            {
                if (object.Equals(this.selectedItems, value)) return;

                this.selectedItems = value;
                this.OnPropertyChanged(nameof(SelectedItems));
            }
        }
        public MarketWatchItem SelectedItem
        {
            get { return this.selectedItem; }
            set
            {
                if (object.Equals(this.selectedItem, value)) return;

                this.selectedItem = value;
                this.OnPropertyChanged(nameof(SelectedItem));
            }
        }
        /// <summary>
        /// The row last chosen by the user; DeleteScrip restores SelectedItem from it after
        /// removing rows.
        /// </summary>
        public MarketWatchItem CurSelectedItem
        {
            get { return this.curSelectedItem; }
            set
            {
                if (object.Equals(this.curSelectedItem, value)) return;

                this.curSelectedItem = value;
                this.OnPropertyChanged(nameof(CurSelectedItem));
            }
        }
        public MarketWatchItem ActualSelectedItem
        {
            get { return this.actualSelectedItem; }
            set
            {
                if (object.Equals(this.actualSelectedItem, value)) return;

                this.actualSelectedItem = value;
                this.OnPropertyChanged(nameof(ActualSelectedItem));
                // Blank separator rows are never exposed as SelectedItem, so commands that read
                // SelectedItem, such as the alert page, get null for them; a null value takes the
                // else branch and clears SelectedItem too.
                if (this.actualSelectedItem?.IsBlankRow ?? false)
                    this.SelectedItem = null;
                else
                    this.SelectedItem = this.actualSelectedItem;
            }
        }
        /// <summary>
        /// Bound to the trade ticker toggle and read by InvokeTradeTickerBar; LoadGrid sets its
        /// start value from saved settings.
        /// </summary>
        public bool IsTradeTickerChecked
        {
            get { return this.isTradeTickerChecked; }
            set
            {
                if (this.isTradeTickerChecked == value) return;
                this.isTradeTickerChecked = value;
                this.OnPropertyChanged(nameof(IsTradeTickerChecked));
            }
        }

        /// <summary>
        /// Card grid counterpart of iFocusRowHndl, used as the insert position in tree map mode.
        /// </summary>
        public int iCardFocusRowHndl
        {
            get { return this.focusCardRowHndl; }
            set
            {
                if (this.focusCardRowHndl == value) return;
                this.focusCardRowHndl = value;
                this.OnPropertyChanged(nameof(this.iCardFocusRowHndl));
            }
        }
        /// <summary>
        /// Selection of the card grid, used instead of SelectedItems while IsTreeMapMode is true.
        /// </summary>
        public ObservableCollection<MarketWatchItem> SelectedItemsCard
        {
            get { return this.selectedItemsCard; }
            set
            {
                if (object.Equals(this.selectedItemsCard, value)) return;

                this.selectedItemsCard = value;
                this.OnPropertyChanged(nameof(SelectedItemsCard));
            }
        }
        public MarketWatchItem SelectedItemCard
        {
            get { return this.selectedItemCard; }
            set
            {
                if (object.Equals(this.selectedItemCard, value)) return;

                this.selectedItemCard = value;
                this.OnPropertyChanged(nameof(SelectedItemCard));
            }
        }
        public MarketWatchItem CurSelectedItemCard
        {
            get { return this.curSelectedItemCard; }
            set
            {
                if (object.Equals(this.curSelectedItemCard, value)) return;

                this.curSelectedItemCard = value;
                this.OnPropertyChanged(nameof(this.CurSelectedItemCard));
            }
        }
        /// <summary>
        /// The command properties below follow the same pattern and are filled by LoadGrid, so
        /// bindings see null until it has run.
        /// </summary>
        public RelayCommand cmdOpenScripSearch
        {
            get { return this._cmdOpenScripSearch; }
            set
            {
                if (object.Equals(this._cmdOpenScripSearch, value)) return;

                this._cmdOpenScripSearch = value;
                this.OnPropertyChanged(nameof(cmdOpenScripSearch));
            }
        }
        public RelayCommand cmdDeleteScrip
        {
            get { return this._cmdDeleteScrip; }
            set
            {
                if (object.Equals(this._cmdDeleteScrip, value)) return;

                this._cmdDeleteScrip = value;
                this.OnPropertyChanged(nameof(cmdDeleteScrip));
            }
        }
        public RelayCommand cmdSubScrips
        {
            get { return this._cmdSubScrips; }
            set
            {
                if (object.Equals(this._cmdSubScrips, value)) return;

                this._cmdSubScrips = value;
                this.OnPropertyChanged(nameof(cmdSubScrips));
            }
        }
        public RelayCommand addSeparator
        {
            get { return this._addSeparator; }
            set
            {
                if (object.Equals(this._addSeparator, value)) return;

                this._addSeparator = value;
                this.OnPropertyChanged(nameof(addSeparator));
            }
        }
        public RelayCommand removeSeparator
        {
            get { return this._removeSeparator; }
            set
            {
                if (object.Equals(this._removeSeparator, value)) return;

                this._removeSeparator = value;
                this.OnPropertyChanged(nameof(removeSeparator));
            }
        }
        public RelayCommand cmdSaveWatchGrp
        {
            get { return this._cmdSaveWatchGrp; }
            set
            {
                if (object.Equals(this._cmdSaveWatchGrp, value)) return;

                this._cmdSaveWatchGrp = value;
                this.OnPropertyChanged(nameof(cmdSaveWatchGrp));
            }
        }
        public RelayCommand cmdRefreshScrips
        {
            get { return this._cmdRefreshScrips; }
            set
            {
                if (object.Equals(this._cmdRefreshScrips, value)) return;

                this._cmdRefreshScrips = value;
                this.OnPropertyChanged(nameof(cmdRefreshScrips));
            }
        }
        public RelayCommand cmdRefMyScrips
        {
            get { return this._cmdRefMyScrips; }
            set
            {
                if (object.Equals(this._cmdRefMyScrips, value)) return;

                this._cmdRefMyScrips = value;
                this.OnPropertyChanged(nameof(cmdRefMyScrips));
            }
        }
        public RelayCommand cmdRestoreScrips
        {
            get { return this._cmdRestoreScrips; }
            set
            {
                if (object.Equals(this._cmdRestoreScrips, value)) return;

                this._cmdRestoreScrips = value;
                this.OnPropertyChanged(nameof(cmdRestoreScrips));
            }
        }
        public RelayCommand cmdEscFrmMw
        {
            get { return this._cmdEscFrmMw; }
            set
            {
                if (object.Equals(this._cmdEscFrmMw, value)) return;

                this._cmdEscFrmMw = value;
                this.OnPropertyChanged(nameof(cmdEscFrmMw));
            }
        }
        public RelayCommand cmdCutscirps
        {
            get { return this._cmdCutscirps; }
            set
            {
                if (object.Equals(this._cmdCutscirps, value)) return;

                this._cmdCutscirps = value;
                this.OnPropertyChanged(nameof(cmdCutscirps));
            }
        }
        public RelayCommand cmdlinktoExcel
        {
            get { return this._cmdlinktoExcel; }
            set
            {
                if (object.Equals(this._cmdlinktoExcel, value)) return;
                this._cmdlinktoExcel = value;
                this.OnPropertyChanged(nameof(cmdlinktoExcel));
            }
        }
        public RelayCommand cmdCardViewClick
        {
            get { return this._cmdCardViewClick; }
            set
            {
                if (object.Equals(this._cmdCardViewClick, value)) return;

                this._cmdCardViewClick = value;
                this.OnPropertyChanged(nameof(cmdCardViewClick));
            }
        }
       
        
        /// <summary>
        /// RCommand hands the view's command parameter to handlers that take an object; several of
        /// those handlers ignore it and use SelectedItem instead.
        /// </summary>
        public RCommand<object> cmdInvokeScripAlert
        {
            get { return this._cmdInvokeScripAlert; }
            set
            {
                if (object.Equals(this._cmdInvokeScripAlert, value)) return;

                this._cmdInvokeScripAlert = value;
                this.OnPropertyChanged(nameof(cmdInvokeScripAlert));
            }
        }
        public RCommand<object> cmdOpenStgPlg
        {
            get { return this._cmdOpenStgPlg; }
            set
            {
                if (object.Equals(this._cmdOpenStgPlg, value)) return;

                this._cmdOpenStgPlg = value;
                this.OnPropertyChanged(nameof(cmdOpenStgPlg));
            }
        }
        public RCommand<object> cmdOpenSymbolwiseNews
        {
            get { return this._cmdOpenSymbolwiseNews; }
            set
            {
                if (object.Equals(this._cmdOpenSymbolwiseNews, value)) return;

                this._cmdOpenSymbolwiseNews = value;
                this.OnPropertyChanged(nameof(cmdOpenSymbolwiseNews));
            }
        }
        public RCommand<object> cmdInvokeTradeTickerBar
        {
            get { return this._cmdInvokeTradeTickerBar; }
            set
            {
                if (object.Equals(this._cmdInvokeTradeTickerBar, value)) return;

                this._cmdInvokeTradeTickerBar = value;
                this.OnPropertyChanged(nameof(cmdInvokeTradeTickerBar));
            }
        }
        public RelayCommand cmdCopytoclipboard
        {
            get { return this._cmdCopytoclipboard; }
            set
            {
                if (object.Equals(this._cmdCopytoclipboard, value)) return;

                this._cmdCopytoclipboard = value;
                this.OnPropertyChanged(nameof(cmdCopytoclipboard));
            }
        }
        public RelayCommand cmdCopyRTDtoclipboard
        {
            get { return this._cmdCopyRTDtoclipboard; }
            set
            {
                if (object.Equals(this._cmdCopyRTDtoclipboard, value)) return;

                this._cmdCopyRTDtoclipboard = value;
                this.OnPropertyChanged(nameof(cmdCopyRTDtoclipboard));
            }
        }
        public RelayCommand cmdCopyScripstoClip
        {
            get { return this._cmdCopyScripstoClip; }
            set
            {
                if (object.Equals(this._cmdCopyScripstoClip, value)) return;

                this._cmdCopyScripstoClip = value;
                this.OnPropertyChanged(nameof(cmdCopyScripstoClip));
            }
        }
        public RelayCommand cmdRegisterAddin
        {
            get { return this._cmdRegisterAddin; }
            set
            {
                if (object.Equals(this._cmdRegisterAddin, value)) return;

                this._cmdRegisterAddin = value;
                this.OnPropertyChanged(nameof(cmdRegisterAddin));
            }
        }
        public RelayCommand cmdUnregisterAddin
        {
            get { return this._cmdUnregisterAddin; }
            set
            {
                if (object.Equals(this._cmdUnregisterAddin, value)) return;

                this._cmdUnregisterAddin = value;
                this.OnPropertyChanged(nameof(cmdUnregisterAddin));
            }
        }
        public RCommand<object> cmdOpenOBFrmMW
        {
            get { return this._cmdOpenOBFrmMW; }
            set
            {
                if (object.Equals(this._cmdOpenOBFrmMW, value)) return;

                this._cmdOpenOBFrmMW = value;
                this.OnPropertyChanged(nameof(cmdOpenOBFrmMW));
            }
        }
        public RCommand<object> cmdOpenThresholdAlert
        {
            get { return this._cmdOpenThresholdAlert; }
            set
            {
                if (object.Equals(this._cmdOpenThresholdAlert, value)) return;

                this._cmdOpenThresholdAlert = value;
                this.OnPropertyChanged(nameof(cmdOpenThresholdAlert));
            }
        }
        public RelayCommand cmdCopyScrips
        {
            get { return this._cmdCopyScrips; }
            set
            {
                if (object.Equals(this._cmdCopyScrips, value)) return;

                this._cmdCopyScrips = value;
                this.OnPropertyChanged(nameof(this.cmdCopyScrips));
            }
        }
        public RelayCommand cmdPasteScrips
        {
            get { return this._cmdPasteScrips; }
            set
            {
                if (object.Equals(this._cmdPasteScrips, value)) return;

                this._cmdPasteScrips = value;
                this.OnPropertyChanged(nameof(this.cmdPasteScrips));
            }
        }
        
        #endregion

        #region Market Watch Settings
        /// <summary>
        /// Each setting pairs a private plain property with a public one whose setter also persists
        /// all settings, so every single assignment rewrites the whole saved string.
        /// </summary>
        private static bool IsBackgroundColor1 { get => isBackgroundColor; set => isBackgroundColor = value; }
        public static bool IsBackgroundColor { get => IsBackgroundColor1; set { IsBackgroundColor1 = value; SaveMWTreeMapSettings(); } }
        private static bool IsTrndColorCheck1 { get => isTrndColorCheck; set => isTrndColorCheck = value; }
        public static bool IsTrndColorCheck { get => IsTrndColorCheck1; set { IsTrndColorCheck1 = value; SaveMWTreeMapSettings(); } }
        private static Brush getTrendUpColor1 { get => trendUpColor; set => trendUpColor = value; }
        public static Brush getTrendUpColor { get => getTrendUpColor1; set { getTrendUpColor1 = value; SaveMWTreeMapSettings(); } }
        private static Brush getTrendDownClr1 { get => trendDownColor; set => trendDownColor = value; }
        public static Brush getTrendDownClr { get => getTrendDownClr1; set { getTrendDownClr1 = value; SaveMWTreeMapSettings(); } }
        private static Brush getPercentUpClr1 { get => percentUpColor; set => percentUpColor = value; }
        public static Brush getPercentUpClr { get => getPercentUpClr1; set { getPercentUpClr1 = value; SaveMWTreeMapSettings(); } }
        private static Brush getPercentDownClr1 { get => percentDownColor; set => percentDownColor = value; }
        public static Brush getPercentDownClr { get => getPercentDownClr1; set { getPercentDownClr1 = value; SaveMWTreeMapSettings(); } }
        /// <summary>
        /// Unlike the other colours, the background brush is neither written by
        /// SaveMWTreeMapSettings nor read by LoadMWTreeMapSettings.
        /// </summary>
        public static Brush getMarketWatchBackgroundColor { get => marketwatchBackgroundColor; set => marketwatchBackgroundColor = value; }
        private static Brush getMarketWatchRowColor1 { get => marketwatchRowColor; set => marketwatchRowColor = value; }
        /// <summary>
        /// A null row colour is stored but not saved, because SaveMWTreeMapSettings cannot build
        /// its string without it.
        /// </summary>
        public static Brush getMarketWatchRowColor { get => getMarketWatchRowColor1; set { getMarketWatchRowColor1 = value; if (getMarketWatchRowColor1 != null) SaveMWTreeMapSettings(); } }

        /// <summary>
        /// An overload, not an override: null gives 0 and any other item gives this view model's
        /// own hash code, so every scrip of one window is passed to the subscription calls with the
        /// same id.
        /// </summary>
        public int GetHashCode(MarketWatchItem marketWatchItem)
        {
            if (marketWatchItem == null) return 0;
            return GetHashCode();
        }

        /// <summary>
        /// Function to add Scrip to Marektwatch ObservableCollection
        /// </summary>
        /// <param name="newItem"></param>
        public bool AddScripMW(MarketWatchItem newItem, bool isAtBottom, bool showErrorMsg, int ithkRowIndex)
        {
            // A null item is refused with false and nothing changes.
            if (newItem == null) return false;
            // Blank separator rows may repeat; any other item already in the list, as judged by
            // its own Equals, is refused, with a warning only when showErrorMsg is set.
            if (!newItem.IsBlankRow && this.MrktWatchList.Contains(newItem))
            {
                if (showErrorMsg)
                    UFT_Helper.ShowMessageBox(null, "Market Watch", "This scrip is already available in this group", MilaBex.NorenConstants.IconType.WARNING);
                return false;
            }
            string keyValue = newItem.ScripInfo?.UndToken;
            // Appending puts the item at the end of both lists; blank rows go only to the table
            // list.
            if (isAtBottom)
            {
                this.MrktWatchList.Add(newItem);
                if (!newItem.IsBlankRow)
                    MrktWatchCardList.Add(newItem);
            }
            else
            {
                // Insertion mode: the position is taken from whichever grid is currently shown.
                if (this.IsTreeMapMode)
                {
                    // The card grid holds no separator rows, so a blank row cannot be inserted
                    // while it is shown.
                    if (newItem.IsBlankRow)
                        return false;
                    // An index other than -1 that is at most Count wins, and Insert at Count
                    // appends. Example: with 5 cards, ithkRowIndex 5 puts the item last, while 6
                    // falls through to the focused handle or to Add.
                    if (ithkRowIndex != -1 &&  ithkRowIndex <= this.MrktWatchCardList.Count)
                    {
                        this.MrktWatchCardList.Insert(ithkRowIndex, newItem);
                    }
                    else if (this.iCardFocusRowHndl >= 0)
                    {
                        this.MrktWatchCardList.Insert(this.iCardFocusRowHndl, newItem);
                    }
                    else
                        this.MrktWatchCardList.Add(newItem);
                    // The table list still receives the item, appended at its end, so both lists
                    // hold it.
                    this.MrktWatchList.Add(newItem);
                }
                else
                {
                    // Same rule for the table grid, using iFocusRowHndl as the fallback; non-blank
                    // items are then appended to the card list.
                    if (ithkRowIndex != -1 &&  ithkRowIndex <= this.MrktWatchList.Count)
                    {
                        this.MrktWatchList.Insert(ithkRowIndex, newItem);
                    }
                    else if (this.iFocusRowHndl >= 0)
                    {
                        this.MrktWatchList.Insert(this.iFocusRowHndl, newItem);
                    }
                    else
                        this.MrktWatchList.Add(newItem);
                    if (!newItem.IsBlankRow)
                        MrktWatchCardList.Add(newItem);
                }

            }
            // True means the item was placed in at least the table list.
            return true;
        }

        public bool AddToRecycle(MarketWatchItem newItem)
        {
            // The key joins exchange and token with a bar, so exchange E and token 42 give E|42; a
            // second item with the same key is refused and false is returned.
            string keyValue = newItem.Exchange + "|" + newItem.Token;
            if (!MrktWatchRecycleMap.ContainsKey(keyValue))
            {
                MrktWatchRecycleMap.Add(keyValue, newItem);
                return true;
            }
            return false;
        }

        public void RemoveFromRecycle(MarketWatchItem newItem)
        {
            // Uses the same key as AddToRecycle; an absent key leaves the map unchanged.
            string keyValue = newItem.Exchange + "|" + newItem.Token;
            if (MrktWatchRecycleMap.ContainsKey(keyValue))
            {
                MrktWatchRecycleMap.Remove(keyValue);
            }
        }

        /// <summary>
        /// Links the market watch scrips to Excel
        /// </summary>
        public async Task LinktoExcel()
        {
            try
            {
                // Grid columns, caption lookups and rows are read here on the calling thread; only
                // plain strings and tuples reach the background task.
                List<GridColumn> gridColumns = this.thisWin._MrktWatchTableView.VisibleColumns.ToList();
                List<string> headers = gridColumns.Select(h => h.ActualColumnChooserHeaderCaption.ToString()).ToList();
                // Each visible column caption is mapped to the field name the link uses; headers
                // and lstEx keep the same order, so index i matches in both.
                List<string> lstEx = headers.Select(h => NorenStores.norenLinkStore.GetColumnName(h)).ToList();
                // Blank separator rows produce no output line.
                List<(string, string)> symbols = MrktWatchList.Where(h => !h.IsBlankRow).Select(h => (h.Trading_Symbol, h.Exchange)).ToList();

                // The text is built off the UI thread. The first line holds each caption followed
                // by a tab. Then each scrip gets one line with one formula per column, each ending
                // in #. Example: columns mapped to A and B, symbol S on exchange E, give the link
                // prefix with S^E!A# followed by the prefix with S^E!B#.
                string dataSend = await Task.Run(() =>
                {
                    var stringBuilder = new StringBuilder();
                    foreach (string header in headers)
                    {
                        stringBuilder.Append(header).Append('\t');
                    }
                    stringBuilder.AppendLine();

                    foreach (var symbol in symbols)
                    {
                        for (int i = 0; i < lstEx.Count; i++)
                        {
                            stringBuilder.Append("=NORENLINK|").Append(symbol.Item1).Append('^').Append(symbol.Item2).Append("!").Append(lstEx[i]).Append("#");
                        }
                        stringBuilder.AppendLine();
                    }
                    return stringBuilder.ToString();
                });

                // The pipe server is started only when no client is connected and the main window
                // does not flag the server as down with the value 1.
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                    NorenStores.norenLinkStore.StartPipeServer();
                // Registration is checked after the text is built and before the export call.
                NorenStores.norenLinkStore.CheckRegistration();
                NorenStores.norenLinkStore.ExportToExcelAsync(dataSend, true);
            }
            catch (Exception es) { UFT_Helper.LogException(es); }
        }

        /// <summary>
        /// To Bring focus to the Market Watch Grid Control and Show Exchange Token along with Trading Symbol 
        /// </summary>
        /// <param name="itemToSelect"></param>
        public void SetfocustoGridcontrol(MarketWatchItem itemToSelect)
        {
            try
            {
                // Null is ignored, so callers may pass an empty selection without a check.
                if (itemToSelect == null) return;

                // Update Selected Item in View Model
                this.CurSelectedItem = itemToSelect;
                // Also updates SelectedItem, or clears it when the item is a blank row.
                this.ActualSelectedItem = itemToSelect;
                // Set Focus on Gridcontrol
                int index = this.MrktWatchList.IndexOf(itemToSelect);
                // The list index is converted to a grid row handle because sorting or filtering
                // can show the row at another position than its place in the list.
                int visibleHandle = thisWin._MrktWatchGridBx.GetRowHandleByListIndex(index);
                thisWin._MrktWatchTableView.FocusedRowHandle = visibleHandle;

                // Hightlight new Row
                if (this.SelectedItems != null)
                {
                    // Clear Selection
                    this.SelectedItems.Clear();
                    // Select new row
                    this.SelectedItems.Add(itemToSelect);
                }
            }
            catch (Exception exp)
            {
                // Failures are only logged, and the selection may be partly updated by then.
                UFT_Helper.LogException(exp);
            }
        }

        public void CopyScrips()
        {
            // The list is cleared first, so each copy replaces the previous one rather than
            // extending it.
            this.CopiedItems.Clear();
            // Copies from the card selection in tree map mode, otherwise from the table selection.
            foreach (MarketWatchItem item in this.IsTreeMapMode ? SelectedItemsCard : SelectedItems)
            {
                this.CopiedItems.Add(item);
            }
            // Stores this same list object, not a copy, as the application wide slot that
            // PasteScrips reads.
            NorenStores.CopiedItems = this.CopiedItems;
        }

        public void PasteScrips()
        {
            // Special tables cannot receive pasted scrips.
            if (this.thisWin._SpecialTbl)
                return;
            try
            {
                MarketWatchItem? focusItem = null;
                // The shared slot may hold market watch rows, holdings or positions; its runtime
                // type chooses the branch, and any other content pastes nothing.
                if (NorenStores.CopiedItems is List<MarketWatchItem>)
                {
                    var copiedScripItems = NorenStores.CopiedItems as List<MarketWatchItem>;
                    foreach (MarketWatchItem copiItem in copiedScripItems)
                    {
                        if (copiItem != null)
                        {
                            // The first non-null pasted item is the one focused afterwards.
                            if (focusItem == null)
                                focusItem = copiItem;
                            // Blank rows are pasted as the blank symbol constant so separators are
                            // kept; every other item is passed as its exchange and token joined by
                            // a bar.
                            string symbol = copiItem.IsBlankRow ? CALVERIXConstants.BlankSymbol : copiItem.Exchange + "|" + copiItem.Token;
                            // Each symbol is handed to the store together with this window's table
                            // name.
                            MarketWatchStore.UpdateMarketWatchScrip(thisWin._tblName, symbol, false, false, false, -1);
                        }
                    }
                    // Only the default group tracks options per underlying; since copiedScripItems
                    // is typed as List<MarketWatchItem>, the typed overload is the one chosen.
                    if (this.GroupName == CALVERIXConstants.MWDefaultGroupName)
                    {
                        this.SaveUndTokenToOptionsMap(copiedScripItems);
                    }
                    this.SetfocustoGridcontrol(focusItem);
                }
                else if (NorenStores.CopiedItems is ObservableCollection<HoldingsItem>)
                {
                    // A holding may carry both an NSE and a BSE market watch item; each present
                    // one is pasted, and the first found gets focus.
                    var copiedItems = NorenStores.CopiedItems as ObservableCollection<HoldingsItem>;
                    foreach (HoldingsItem copiItems in copiedItems)
                    {
                        if (copiItems != null)
                        {
                            if (copiItems.NSEmwItem != null)
                            {
                                MarketWatchStore.UpdateMarketWatchScrip(thisWin._tblName, copiItems.NSEmwItem.Exchange, copiItems.NSEmwItem.Token, false);
                                if (focusItem == null)
                                    focusItem = copiItems.NSEmwItem;
                            }
                            if (copiItems.BSEmwItem != null)
                            {
                                MarketWatchStore.UpdateMarketWatchScrip(thisWin._tblName, copiItems.BSEmwItem.Exchange, copiItems.BSEmwItem.Token, false);
                                if (focusItem == null)
                                    focusItem = copiItems.BSEmwItem;
                            }
                        }
                    }
                    this.SetfocustoGridcontrol(focusItem);
                }
                else if (NorenStores.CopiedItems is ObservableCollection<PositionsItem>)
                {
                    // Positions are pasted by segment and token, and no row is focused afterwards.
                    var copiedItems = NorenStores.CopiedItems as ObservableCollection<PositionsItem>;
                    foreach (PositionsItem copiItems in copiedItems)
                    {
                        if (copiItems != null)
                        {
                            MarketWatchStore.UpdateMarketWatchScrip(thisWin._tblName, copiItems.ExchSeg, copiItems.Token, false);
                        }
                    }
                }
            }
            catch (Exception exp)
            {
                // Errors are logged; rows pasted before the failure stay in the window.
                UFT_Helper.LogException(exp);
            }
        }

        /// <summary>
        /// Copies the current marketwatch contents to clipboard
        /// </summary>
        public async Task CopyToClipboard()
        {
            try
            {
                // The same link startup as LinktoExcel, followed by an awaited user registration
                // check before the grid is read.
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                    NorenStores.norenLinkStore.StartPipeServer();
                await NorenStores.norenLinkStore.CheckUserRegistrationAsync();
                NorenStores.norenLinkStore.CheckRegistration();

                // The await has no ConfigureAwait(false), so a call started from a UI command
                // resumes on the dispatcher thread, and the grid can still be read here.
                List<GridColumn> gridColumns = this.thisWin._MrktWatchTableView.VisibleColumns.ToList();
                List<string> headers = gridColumns.Select(h => h.ActualColumnChooserHeaderCaption.ToString()).ToList();
                List<string> lstEx = headers.Select(h => NorenStores.norenLinkStore.GetColumnName(h)).ToList();
                List<(string, string)> symbols = MrktWatchList.Where(h => !h.IsBlankRow).Select(h => (h.Trading_Symbol, h.Exchange)).ToList();

                // The text layout is the same as in LinktoExcel: tab-separated captions, then one
                // line per non-blank scrip with one #-terminated formula per visible column.
                string dataSend = await Task.Run(() =>
                {
                    var stringBuilder = new StringBuilder();
                    foreach (string header in headers)
                    {
                        stringBuilder.Append(header);
                        stringBuilder.Append('\t');
                    }
                    stringBuilder.AppendLine();

                    foreach (var symbol in symbols)
                    {
                        for (int i = 0; i < lstEx.Count; i++)
                        {
                            stringBuilder.Append("=NORENLINK|").Append(symbol.Item1).Append('^').Append(symbol.Item2);
                            stringBuilder.Append("!").Append(lstEx[i]);
                            stringBuilder.Append("#");
                        }
                        stringBuilder.AppendLine();
                    }
                    return stringBuilder.ToString();
                });

                // The text is placed on the clipboard; any failure in this method is dropped with
                // no log or message.
                System.Windows.Clipboard.SetDataObject(dataSend);
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Copies the RTD formula with current marketwatch scrips to clipboard
        /// </summary>
        public async Task CopyRTDToClipboard()
        {
            try
            {
                // The same startup and registration steps as CopyToClipboard.
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                    NorenStores.norenLinkStore.StartPipeServer();
                await NorenStores.norenLinkStore.CheckUserRegistrationAsync();
                NorenStores.norenLinkStore.CheckRegistration();

                List<GridColumn> gridColumns = this.thisWin._MrktWatchTableView.VisibleColumns.ToList();
                List<string> headers = gridColumns.Select(h => h.ActualColumnChooserHeaderCaption.ToString()).ToList();
                List<string> lstEx = headers.Select(h => NorenStores.norenLinkStore.GetColumnName(h)).ToList();
                List<(string, string)> symbols = this.MrktWatchList.Where(h => !h.IsBlankRow).Select(h => (h.Trading_Symbol, h.Exchange)).ToList();

                // The layout matches CopyToClipboard, except that each cell begins with the RTD
                // call text instead of the bare link prefix.
                string dataSend = await Task.Run(() =>
                {
                    var stringBuilder = new StringBuilder();
                    foreach (string header in headers)
                    {
                        stringBuilder.Append(header);
                        stringBuilder.Append('\t');
                    }
                    stringBuilder.AppendLine();

                    foreach (var symbol in symbols)
                    {
                        for (int i = 0; i < lstEx.Count; i++)
                        {
                            stringBuilder.Append("=RTD(\"ExcelRTD\",,\"NORENLINK|").Append(symbol.Item1).Append('^').Append(symbol.Item2);
                            stringBuilder.Append("!").Append(lstEx[i]);
                            stringBuilder.Append("#");
                        }
                        stringBuilder.AppendLine();
                    }
                    return stringBuilder.ToString();
                });

                // Failures are dropped silently, as in CopyToClipboard.
                System.Windows.Clipboard.SetDataObject(dataSend);
            }
            catch (Exception) { }

        }
        /// <summary>
        /// Copies the Excel formula of the selected scrips to clipboard
        /// </summary>
        public async Task CopyScripstoClip()
        {
            // Checked before any link work, so an empty selection only shows a warning.
            if (this.SelectedItems == null || this.SelectedItems.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Market Watch", "Please select scrips to copy", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            try
            {
                if (!NorenLinkStore.IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                    NorenStores.norenLinkStore.StartPipeServer();
                await NorenStores.norenLinkStore.CheckUserRegistrationAsync();
                NorenStores.norenLinkStore.CheckRegistration();

                List<GridColumn> gridColumns = this.thisWin._MrktWatchTableView.VisibleColumns.ToList();
                List<string> headers = gridColumns.Select(h => h.ActualColumnChooserHeaderCaption.ToString()).ToList();
                List<string> lstEx = headers.Select(h => NorenStores.norenLinkStore.GetColumnName(h)).ToList();
                // Only selected non-blank rows are exported, and the table selection is used even
                // in tree map mode.
                List<(string, string)> symbols = this.SelectedItems.Where(h => !h.IsBlankRow).Select(h => (h.Trading_Symbol, h.Exchange)).ToList();

                string dataSend = await Task.Run(() =>
                {
                    var stringBuilder = new StringBuilder();
                    foreach (string header in headers)
                    {
                        stringBuilder.Append(header);
                        stringBuilder.Append('\t');
                    }
                    stringBuilder.AppendLine();

                    foreach (var symbol in symbols)
                    {
                        for (int i = 0; i < lstEx.Count; i++)
                        {
                            stringBuilder.Append("=NORENLINK|").Append(symbol.Item1).Append('^').Append(symbol.Item2);
                            stringBuilder.Append("!").Append(lstEx[i]);
                            stringBuilder.Append("#");
                        }
                        stringBuilder.AppendLine();
                    }
                    return stringBuilder.ToString();
                });

                // Errors are dropped silently here too.
                System.Windows.Clipboard.SetDataObject(dataSend);
            }
            catch (Exception) { }
        }
        /// <summary>
        /// The tab's delete button: after the user confirms (bForce skips the question) the group
        /// and its panel are removed. Custom symbol groups and the default group stay.
        /// </summary>
        public void OnClickingHoldButton(bool bForce)
        {
            // Refused for a window not yet linked, for a special table, and for the default group.
            if (thisWin == null || thisWin._SpecialTbl || this.GroupName == CALVERIXConstants.MWDefaultGroupName)
            {
                UFT_Helper.ShowMessageBox(null, "Market Watch", "This market watch cannot be deleted", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            // bForce skips the question; otherwise the group is removed only when the box returns
            // 1.
            if (!bForce && UFT_Helper.ShowMessageBox(null, "Market Watch", "Delete market watch " + this.GroupName + "?",
                    MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.Question, true) != 1)
                return;
            // The store removes the whole group by its name.
            MarketWatchStore.RemoveGroup(this.GroupName);
        }

        /// <summary>
        /// The tab's rename button: the watch group window opens with this group in rename mode.
        /// </summary>
        public void RenameMarketWatchTable()
        {
            // The same guard as the delete button, except that the default group may be renamed.
            if (thisWin == null || thisWin._SpecialTbl)
            {
                UFT_Helper.ShowMessageBox(null, "Market Watch", "This is a custom symbol group and not allowed for modification", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }
            // The watch group view model is shared through NorenStores and is created on first
            // use.
            if (NorenStores.watchGrpWinViewModel == null)
                NorenStores.watchGrpWinViewModel = new WatchGrpWinViewModel();
            // The window is opened first, then the shared view model is given this group's name
            // and put into rename mode.
            UFT_Invoker.InvokeWindow(new WatchGrpWin(), false, null);
            NorenStores.watchGrpWinViewModel.SelectedGrpName = this.GroupName;
            NorenStores.watchGrpWinViewModel.RenameGrpFunc();
        }

        /// <summary>
        /// Deletes the selected scrips from the market watch
        /// </summary>
        public void DeleteScrip()
        {
            // Special tables only show a warning and keep all their rows.
            if (thisWin._SpecialTbl)
            {
                UFT_Helper.ShowMessageBox(null, "Market Watch", "This is a custom symbol group and not allowed for modification", MilaBex.NorenConstants.IconType.WARNING);
                return;
            }

            if (this.IsTreeMapMode)  // Treemap Mode is Active
            {
                // A null selection does nothing.
                if (this.SelectedItemsCard == null) return;

                // Loops over a copy, because removing rows from a bound grid can change the live
                // selection collection during the loop.
                ObservableCollection<MarketWatchItem> scrips2delete = new ObservableCollection<MarketWatchItem>(this.SelectedItemsCard);
                // The removals are batched between BeginDataUpdate and EndDataUpdate, so the card
                // grid refreshes once instead of once per row.
                this.thisWin._MrktWatchCardGridBx.BeginDataUpdate();

                foreach (MarketWatchItem scrip in scrips2delete)
                {
                    // In the default group, unsubscription goes through the option map, which may
                    // keep an underlying's quote alive; other groups unsubscribe each scrip at
                    // once.
                    if (this.GroupName == CALVERIXConstants.MWDefaultGroupName)
                    {
                        this.UpdateUndTokenToOptionsMap(scrip, true);
                    }
                    else
                        MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                    // The map is consulted before this removal, so the scrip is still in the lists
                    // while its options are checked.
                    this.MrktWatchList.Remove(scrip);
                    this.MrktWatchCardList.Remove(scrip);
                }
                this.thisWin._MrktWatchCardGridBx.EndDataUpdate();
            }
            else // Normal Mode is Active
            {
                // Table mode mirrors the card branch, using the table selection and grid.
                if (this.SelectedItems == null) return;

                ObservableCollection<MarketWatchItem> scrips2delete = new ObservableCollection<MarketWatchItem>(this.SelectedItems);
                this.thisWin._MrktWatchGridBx.BeginDataUpdate();

                foreach (MarketWatchItem scrip in scrips2delete)
                {
                    if (this.GroupName == CALVERIXConstants.MWDefaultGroupName)
                    {
                        this.UpdateUndTokenToOptionsMap(scrip, false);
                    }
                    else
                        MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                    this.MrktWatchList.Remove(scrip);
                    this.MrktWatchCardList.Remove(scrip);
                }
                // The table grid refreshes once, after all rows are gone.
                this.thisWin._MrktWatchGridBx.EndDataUpdate();

                // Set selected Item to For Right Click Menu
                this.SelectedItem = this.CurSelectedItem;
                // Focuses the row held in CurSelectedItem and makes it the only selected row; when
                // there is none, nothing changes.
                this.SetfocustoGridcontrol(this.SelectedItem);
            }
        }
        public void UpdateUndTokenToOptionsMap(MarketWatchItem scrip, bool isTreeMap)
        {
            bool bFound = false;
            var optionScrips = new List<string>();
            // For a CE or PE option, its token is taken out of its underlying's list, then its own
            // quote is unsubscribed.
            if (scrip.OptionType == CALVERIXConstants.OPT_CE || scrip.OptionType == CALVERIXConstants.OPT_PE)
            {
                // The option is filed under the underlying token from its scrip info.
                if (this.UndTokenToOptionsMap.ContainsKey(scrip.ScripInfo.UndToken))
                {
                    optionScrips = this.UndTokenToOptionsMap[scrip.ScripInfo.UndToken];
                    if (optionScrips != null && optionScrips.Contains(scrip.Token))
                    {
                        optionScrips.Remove(scrip.Token);
                    }
                }
                if (isTreeMap)
                {
                    if (this.MrktWatchCardList.All(h => h.Token != scrip.ScripInfo.UndToken) && !optionScrips.Any(h => this.MrktWatchCardList.Any(h1 => h1.Token == h)))
                    {
                        MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                        return;
                    }
                    MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                    return;
                }
                if (this.MrktWatchList.All(h => h.Token != scrip.ScripInfo.UndToken) && !optionScrips.Any(h => this.MrktWatchList.Any(h1 => h1.Token == h)))
                {
                    MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                    return;
                }
                MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
            }
            else
            {
                // For any other scrip that is an underlying in the map, its quote is kept while
                // any of its option tokens is still in the list for the current mode.
                if (this.UndTokenToOptionsMap.ContainsKey(scrip.Token))
                {
                    optionScrips = this.UndTokenToOptionsMap[scrip.Token];

                    if (isTreeMap)
                    {
                        // The card list is checked in tree map mode and the table list otherwise.
                        bFound = optionScrips.Any(h => this.MrktWatchCardList.Any(h1 => h1.Token == h));
                    }
                    else
                    {
                        bFound = optionScrips.Any(h => this.MrktWatchList.Any(h1 => h1.Token == h));
                    }
                    // Example: underlying U maps to options O1 and O2, and O1 is still listed; U's
                    // quote stays subscribed and its map entry stays, although the caller still
                    // removes U's row.
                    if (bFound)
                        return;
                    // With no option left, the quote is unsubscribed and the entry dropped, so
                    // later deletes treat the token as a plain scrip.
                    MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
                    this.UndTokenToOptionsMap.Remove(scrip.Token);
                }
                else
                    MarketWatchStore.UnSubscribeQuote(scrip.Exchange + "|" + scrip.Token, GetHashCode(scrip), false);
            }
        }

        /// <summary>
        /// Replacing the map raises a change notification; adding to or removing from the lists
        /// inside it does not.
        /// </summary>
        public Dictionary<string, List<string>> UndTokenToOptionsMap
        {
            get { return this.undTokenToOptionsMap; }
            set
            {
                if (object.Equals(this.undTokenToOptionsMap, value)) return;

                this.undTokenToOptionsMap = value;
                this.OnPropertyChanged(nameof(UndTokenToOptionsMap));
            }
        }

        /// <summary>
        /// Overload for untyped lists; the foreach casts every element to MarketWatchItem.
        /// </summary>
        public void SaveUndTokenToOptionsMap(List<object> lstobj)
        {
            var optionScrips = new List<string>();
            foreach (MarketWatchItem scrip in lstobj)
            {
                // Only CE and PE options are recorded, each under its underlying token; all other
                // scrips are skipped.
                if (scrip.OptionType == CALVERIXConstants.OPT_CE || scrip.OptionType == CALVERIXConstants.OPT_PE)
                {
                    if (this.UndTokenToOptionsMap.ContainsKey(scrip.ScripInfo.UndToken))
                    {
                        // An existing list gets the token appended even when it already holds it,
                        // so the same token can appear more than once.
                        this.UndTokenToOptionsMap[scrip.ScripInfo.UndToken].Add(scrip.Token);
                    }
                    else
                    {
                        // For the first option of an underlying, a new one-element list is stored.
                        optionScrips = new List<string>();
                        optionScrips.Add(scrip.Token);
                        this.UndTokenToOptionsMap.Add(scrip.ScripInfo.UndToken, optionScrips);
                    }
                }
            }
        }
        /// <summary>
        /// The same logic for typed lists; PasteScrips and ForceSubscribeAll call this one.
        /// </summary>
        public void SaveUndTokenToOptionsMap(List<MarketWatchItem> lstobj)
        {
            var optionScrips = new List<string>();
            foreach (MarketWatchItem scrip in lstobj)
            {
                if (scrip.OptionType == CALVERIXConstants.OPT_CE || scrip.OptionType == CALVERIXConstants.OPT_PE)
                {
                    if (this.UndTokenToOptionsMap.ContainsKey(scrip.ScripInfo.UndToken))
                    {
                        this.UndTokenToOptionsMap[scrip.ScripInfo.UndToken].Add(scrip.Token);
                    }
                    else
                    {
                        optionScrips = new List<string>();
                        optionScrips.Add(scrip.Token);
                        this.UndTokenToOptionsMap.Add(scrip.ScripInfo.UndToken, optionScrips);
                    }
                }
            }
        }
        /// <summary>
        /// Run the Excel Add-in installer
        /// </summary>
        public void RegisterExcelAddin()
        {
            // The installer path is built from the running assembly's directory plus its Output
            // subfolder.
            FileHelper.OpenFileOrFolder(Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName + @"\Output\CALVERIX_ExcelAddin.exe", string.Empty);
        }
        /// <summary>
        /// Open Un-register from Screen Process
        /// </summary>
        public void UnRegisterExcelAddin()
        {
            // Hands FileHelper a fixed location with an argument string, unlike
            // RegisterExcelAddin, which opens a local file.
            FileHelper.OpenFileOrFolder(@"https://screen.noren.co.in/uftaddin", @"/s CALVERIXExcelAddin.dll");
        }
        /// <summary>
        /// Refresh the market watch
        /// </summary>
        private void RefreshScrips()
        {
            // Calls the store's UpdateLTP, then posts a log notice; no result is checked.
            MarketWatchStore.UpdateLTP();
            NotifyManager.NotifyLog("Market Watch Refreshed", false);
        }
        private void SubScrips()
        {
            // A maximum of zero means subscribing is not offered; LoadGrid hides the option for
            // the same value.
            if (NorenStores.userData.get_MaxContractSub() == 0) return;

            // A counter at or above the maximum stops here with a warning; the check runs once,
            // before the loop. Example: maximum 50 with counter 50 stops, while counter 49 goes on
            // to the loop.
            if (NorenStores.userData.get_MaxContractSub() <= MarketWatchStore.iCounter)
            {
                NotifyManager.NotifyWarning("Max Subscribtion Reached", false);
                return;
            }
            if (this.IsTreeMapMode)  // Treemap Mode is Active
            {
                if (this.SelectedItemsCard == null) return;

                // Loops over a copy of the selection, as DeleteScrip does.
                var itemstoless = new ObservableCollection<MarketWatchItem>(this.SelectedItemsCard);
                foreach (MarketWatchItem scrip in itemstoless)
                {
                    // Scrips that are already subscribed are skipped.
                    if (!scrip.bIsSubbed)
                        MarketWatchStore.UpdateSubscription(scrip, GetHashCode(scrip), true, true, true);
                }
            }
            else // Normal Mode is Active
            {
                if (this.SelectedItems == null) return;

                var itemstoless = new ObservableCollection<MarketWatchItem>(this.SelectedItems);
                foreach (MarketWatchItem scrip in itemstoless)
                {
                    if (!scrip.bIsSubbed)
                        MarketWatchStore.UpdateSubscription(scrip, GetHashCode(scrip), true, true, true);
                }

            }
        }
        /// <summary>
        /// The BSE scrip master sent again (RefMyScrips): each reply updates the scrip store; at the
        /// end the indexes are rebuilt and the cache saved.
        /// </summary>
        private void OnBseScripsReloaded(ProtoBuf.IExtensible proto, bool isEndOfResp, byte[] reqID, byte[] payload)
        {
            // Replies arrive through a broker callback; Invoke runs the work on the UI dispatcher
            // and blocks the caller until it finishes, so the store is updated on that thread.
            Application.Current.Dispatcher.Invoke(() =>
            {
                // The final reply only triggers rebuilding the lookup indexes and saving the
                // cache; its proto is not passed to UpdateScrip.
                if (isEndOfResp)
                {
                    ScripsStore.BuildScripIndexes();
                    ScripsStore.SaveScripCache();
                    return;
                }
                // The as cast yields null for any other message type.
                ScripsStore.UpdateScrip(proto as OmsProtos.Scripdetails);
            });
        }

        /// <summary>
        /// Reload the BSE scrips for admin users
        /// </summary>
        private void RefMyScrips()
        {
            // Only privileged users send the request, which carries the stored update time for the
            // exchange; the notice below is posted either way.
            if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.USRP009)
            {
                MilaBex.ReqBroker.Send_GetScripsRequest(OnBseScripsReloaded, StringConstants.BSE, ScripsStore.GetExchUpdTime(StringConstants.BSE));
            }
            NotifyManager.NotifyLog("Market Watch Scrips Reloaded", false);
        }
        public void RefMyScrips(List<MarketWatchItem>? initScripList)
        {
            List<MarketWatchItem> itemstoadd = new List<MarketWatchItem>();
            // A null list changes nothing.
            if (initScripList == null) return;

            // The first pass collects rows missing from the new list; a second loop removes them,
            // because a collection cannot change while it is being enumerated.
            foreach (MarketWatchItem item in MrktWatchList)
            {
                if (!initScripList.Contains(item))
                {
                    itemstoadd.Add(item);
                }
            }
            foreach (MarketWatchItem mwscrip in itemstoadd)
            {
                // Each removed row is unsubscribed and taken out of both lists.
                MarketWatchStore.UnSubscribeQuote(mwscrip.Exchange + "|" + mwscrip.Token, GetHashCode(mwscrip), false);
                this.MrktWatchList.Remove(mwscrip);
                this.MrktWatchCardList.Remove(mwscrip);
            }
            // Rows of the new list that are not yet present are inserted at the focused row or
            // appended, with the duplicate warning on. Example: current A,B and new B,C keep B,
            // remove A and add C.
            foreach (MarketWatchItem mwscrip in initScripList)
            {
                if (!this.MrktWatchList.Contains(mwscrip))
                    this.AddScripMW(mwscrip, false, true, -1);
            }
        }
        public void RefMyScrips(List<MarketWatchItem>? initScripList, bool deleteOld)
        {
            List<MarketWatchItem> itemstoless = new List<MarketWatchItem>();

            // A null list changes nothing.
            if (initScripList == null) return;
            // With deleteOld, every row is unsubscribed and both lists are emptied before
            // reloading.
            if (deleteOld)
            {
                foreach (MarketWatchItem item in this.MrktWatchList)
                {
                    MarketWatchStore.UnSubscribeQuote(item.Exchange + "|" + item.Token, GetHashCode(item), false);
                }
                MrktWatchList.Clear();
                this.MrktWatchCardList.Clear();
            }
            else
            {
                // Without deleteOld, rows also in the new list are removed first so they can be
                // added again, and rows absent from the new list stay. Example: current A,B and
                // new B,C end with A, then B and C added again.
                foreach (MarketWatchItem item in MrktWatchList)
                {
                    if (initScripList.Contains(item))
                    {
                        itemstoless.Add(item);
                    }
                }
                foreach (MarketWatchItem mwscrip in itemstoless)
                {
                    MarketWatchStore.UnSubscribeQuote(mwscrip.Exchange + "|" + mwscrip.Token, GetHashCode(mwscrip), false);
                    this.MrktWatchList.Remove(mwscrip);
                    this.MrktWatchCardList.Remove(mwscrip);
                }
            }
            foreach (MarketWatchItem mwscrip in initScripList)
            {
                // Each new row is subscribed and then inserted, whether or not it was subscribed
                // before.
                MarketWatchStore.UpdateSubscription(mwscrip, GetHashCode(mwscrip), true, true, true);
                AddScripMW(mwscrip, false, true, -1);
            }
        }
        /// <summary>
        /// Restore market watch deleted scrips
        /// </summary>
        private void RestoreScrips()
        {
            // Runs only when the confirmation box returns 1.
            if (UFT_Helper.ShowMessageBox(null, "Market Watch", "Are you sure to restore all deleted scrips", MilaBex.NorenConstants.MsgBoxButtons.YesNo, MilaBex.NorenConstants.IconType.QUESTION, false, string.Empty) == 1)
            {
                // Sorting and filters are cleared first, so no filter hides the restored rows.
                this.thisWin._MrktWatchGridBx.ClearSorting();
                // Clear the filters
                this.thisWin._MrktWatchTableView.ClearFiltersBtnClick(null, null);
                // The store restores the deleted scrips for this group name.
                MarketWatchStore.RestoreScrip(GroupName);
            }
        }
        /// <summary>
        /// Esc key focus onto gridcontrol
        /// </summary>
        private void EscFrmMw()
        {
            // Focus returns to whichever grid is currently shown.
            if (this.IsTreeMapMode)
                this.thisWin._MrktWatchCardView.Focus();
            else
                this.thisWin._MrktWatchTableView.Focus();
        }
        /// <summary>
        /// Save the market watch group
        /// </summary>
        private void SaveWatchGrp()
        {
            // Delegates to the store without passing this group's name.
            MarketWatchStore.SaveMarketWatchGroup();
        }

        /// <summary>
        /// Open scrip alerts for the selected scrip
        /// </summary>
        /// <param name="param"></param>
        public void OpenAlertPage(object param)
        {
            // The command parameter is ignored; the alert page gets SelectedItem, which is null
            // while a blank row is selected.
            NorenStores.uft_GCommands.OpenWindow(WinViewNames.AlertView, new object[] { this.SelectedItem });
        }
        
        public void CutScrips()
        {
            // The copy happens before the special table check, so cutting in a special table still
            // copies but deletes nothing.
            CopyScrips();
            if (this.thisWin._SpecialTbl)
                return;
            // Deletion runs through the normal delete path, including unsubscription and the
            // option map.
            DeleteScrip();

        }
        /// <summary>
        /// To switch between gridcontrol and cardview
        /// </summary>
        public void SwitchCardView()
        {
            // Flipping the mode also turns on live data shaping of the card grid only while that
            // grid is shown, so it re-sorts and re-filters on value changes only then.
            if (this.IsTreeMapMode)
            {
                this.IsTreeMapMode = false;
                this.thisWin._MrktWatchCardGridBx.AllowLiveDataShaping = false;
            }
            else
            {
                this.IsTreeMapMode = true;
                this.thisWin._MrktWatchCardGridBx.AllowLiveDataShaping = true;
            }
        }
        #endregion

        internal void ForceSubscribeAll()
        {

            // Nothing is done until the application reports Ready.
            if (NorenStores.AppStatus != MilaBex.NorenConstants.AppStatus.Ready)
                return;

            // An empty or missing list leaves the subscriptions and the option map unchanged.
            if (this.MrktWatchList == null || this.MrktWatchList.Count == 0)
                return;

            // Every non-blank row is subscribed by its exchange and token joined with a bar.
            foreach (var itm in this.MrktWatchList)
            {
                if (itm.IsBlankRow)
                    continue;
                MarketWatchStore.UpdateSubscription(itm.Exchange + "|" + itm.Token, GetHashCode(itm), true, true, true);
            }

            // The default group also records its options in the map from a snapshot of all rows.
            if (GroupName == CALVERIXConstants.MWDefaultGroupName)
            {
                var itemstoless = MrktWatchList.ToList();
                SaveUndTokenToOptionsMap(itemstoless);
            }
        }

        internal void ForceSubscribe()
        {
            // The same guards as ForceSubscribeAll, but rows go through UpdateScripSubscription,
            // and the option map is left unchanged.
            if (NorenStores.AppStatus != MilaBex.NorenConstants.AppStatus.Ready)
                return;

            if (this.MrktWatchList == null || this.MrktWatchList.Count == 0)
                return;

            foreach (var itm in this.MrktWatchList)
            {
                if (itm.IsBlankRow)
                    continue;
                MarketWatchStore.UpdateScripSubscription(itm.Exchange + "|" + itm.Token, GetHashCode(itm), true, true);
            }
        }

        /// <summary>
        /// Show or hide the trade ticker bar
        /// </summary>
        /// <param name="param"></param>
        public void InvokeTradeTickerBar(object param)
        {
            // The parameter is ignored; the bound toggle state decides whether the bar is shown.
            if (this.IsTradeTickerChecked)
            {
                NorenStores.mainWindowViewModel.SetTradeTickerBarVisible(true);
            }
            else
            {
                NorenStores.mainWindowViewModel.SetTradeTickerBarVisible(false);
            }

        }

        /// <summary>
        /// Show or hide the scrip search toolbar
        /// </summary>
        /// <param name="isScripSearch"></param>
        public void ShowHideToolBar(bool isScripSearch)
        {
            // Nothing happens before LoadGrid or for special tables.
            if (this.thisWin == null) return;
            if (this.thisWin._SpecialTbl) return;

            // When the call comes from the search button, the toolbar is visible and focus is
            // outside the search control, focus moves into the search box and the toolbar stays.
            if (isScripSearch && !(this.thisWin._AddScripControl?.IsKeyboardFocusWithin ?? false) && this.bShowHideToolBar)
            {
                this.thisWin._AddScripControl?.FocusOnScripSearchBox();
                return;
            }
            // Otherwise visibility is toggled: for example, a visible toolbar with focus already
            // in the search box is hidden, and focus goes back to the table.
            this.bShowHideToolBar = !this.bShowHideToolBar;
            if (this.bShowHideToolBar)
                this.thisWin._AddScripControl?.FocusOnScripSearchBox();
            if (!this.bShowHideToolBar)
                this.thisWin._MrktWatchTableView.Focus();
            // The new state is saved, so LoadGrid restores it for the next window.
            NorenStores.settingsStore.SetValue(CALVERIXConstants.WSK_ShowHTMW, this.bShowHideToolBar, true);
        }
        #endregion

        #region MarketWatch Tree Map Mode Settings
        public static void SaveMWTreeMapSettings()
        {
            // Without a row colour nothing is saved, which is also why the row colour setter saves
            // only non-null values.
            if (getMarketWatchRowColor is null)
                return;
            // Seven fields joined by bars, in fixed order: trend check, background flag, percent
            // up, percent down, row colour, trend up and trend down. With both flags true and
            // default colours, the string starts True|True, followed by brush strings such as
            // #FF0000FF for blue.
            string settingStore = IsTrndColorCheck.ToString() + "|"
                + IsBackgroundColor.ToString() + "|"
                + getPercentUpClr.ToString() + "|"
                + getPercentDownClr.ToString() + "|"
                + getMarketWatchRowColor.ToString() + "|"
                + getTrendUpColor.ToString() + "|"
                + getTrendDownClr.ToString();

            // Everything is saved under one settings key.
            UFT_SettingStore.SaveSetting(CALVERIXConstants.MarketWatch_Settings, settingStore, string.Empty);
        }
        public static void LoadMWTreeMapSettings()
        {
            // A missing setting leaves the static defaults as they are.
            SettingsItem item = UFT_SettingStore.GetSetting(CALVERIXConstants.MarketWatch_Settings, false);
            if (item != null)
            {
                try
                {
                    // Fields are read back in the order SaveMWTreeMapSettings writes them; fewer
                    // than seven parts or a bad boolean throws and is ignored, and the fields
                    // already read stay applied.
                    var setting = item.Value.Split('|', StringSplitOptions.None);
                    // Each assignment goes through a saving setter, so loading also writes the
                    // setting back once per field.
                    IsTrndColorCheck = bool.Parse(setting[0]);
                    IsBackgroundColor = bool.Parse(setting[1]);
                    getPercentUpClr = UFT_Helper.GetBrushFromID(setting[2]);
                    getPercentDownClr = UFT_Helper.GetBrushFromID(setting[3]);
                    getMarketWatchRowColor = UFT_Helper.GetBrushFromID(setting[4]);
                    getTrendUpColor = UFT_Helper.GetBrushFromID(setting[5]);
                    getTrendDownClr = UFT_Helper.GetBrushFromID(setting[6]);

                    // The loaded percent colours are also passed to UpdateTempPen and stored in
                    // the application resources under the up and down foreground keys, for views
                    // that use those keys.
                    BaseWinViewModel.UpdateTempPen(getPercentUpClr, getPercentDownClr);
                    Application.Current.Resources[CALVERIXConstants.PnlUpForeground] = getPercentUpClr;
                    Application.Current.Resources[CALVERIXConstants.PnlDnForeground] = getPercentDownClr;
                }
                catch (Exception) { }
            }
        }

        #endregion

        #region Commands Methods

        /// <summary>
        /// Add blank row in marketwatch for easier visibility  
        /// </summary>
        private void AddSeparator()
        {
            // Special tables get no separators.
            if (this.thisWin._SpecialTbl) return;

            // Get focus row handle
            int iRowHandle = this.thisWin._MrktWatchTableView.FocusedRowHandle;
            // Negative handles, such as having no focused row, and handles past the last row are
            // ignored. Example: with 4 rows and handle 2, the blank row goes in at index 2, above
            // the focused row. The card list is not touched, since it never holds blank rows.
            if (iRowHandle < 0 || iRowHandle > MrktWatchList.Count - 1) return;
            MrktWatchList.Insert(iRowHandle, MarketWatchStore.GetBlankMarketWatchScrip());
        }
        private void OpenThresholdAlert(object param)
        {
            // A market watch item is needed as the parameter, but the window is opened with
            // SelectedItem.
            if (param is MarketWatchItem itm)
            {
                NorenStores.uft_GCommands.OpenWindow("MarketwatchScanView", new object[] { this.SelectedItem });
            }
        }
        /// <summary>
        /// Rebuilds the market watch list in the current filtered and sorted order
        /// </summary>
        public ObservableCollection<MarketWatchItem> ShowAllScrips()
        {
            // Before LoadGrid, the list is returned unchanged.
            if (this.thisWin == null) return MrktWatchList;
            try
            {
                // Updates are batched while the list is rebuilt.
                this.thisWin._MrktWatchGridBx.BeginDataUpdate();
                // Filters are cleared first, so the next call returns every row in the grid's
                // current sort order.
                this.thisWin._MrktWatchTableView.ClearFiltersBtnClick(null, null);
               
                var visibleItems = this.thisWin._MrktWatchGridBx.DataController.GetAllFilteredAndSortedRows();
                if (visibleItems == null)
                    return MrktWatchList;
                // The table list is rebuilt in that order, and the card list is left as it was.
                MrktWatchList.Clear();
                foreach (object itemWORefix in visibleItems)
                {
                    var item = itemWORefix;
                    MrktWatchList.Add(item as MarketWatchItem);
                }

                this.thisWin._MrktWatchGridBx.EndDataUpdate();
                // Sorting is cleared after the rebuild, so the former sorted order becomes the
                // list's own order.
                this.thisWin._MrktWatchGridBx.ClearSorting();
            }
            catch (Exception se)
            {
                UFT_Helper.LogException(se);
                UFT_Helper.ShowLogMessage("ShowAllScrips", string.Empty, MilaBex.NorenConstants.LogMsgType.ERROR);
                // The batch is closed on failure as well, after logging.
                this.thisWin._MrktWatchGridBx.EndDataUpdate();
            }
            // Returns the same collection instance the grid is bound to.
            return MrktWatchList;
        }

        /// <summary>
        /// Open option builder page
        /// </summary>
        /// <param name="param"></param>
        private void OpenOptionBuilder(object param)
        {
            // The raw parameter is passed to the window, unlike the alert page, which uses
            // SelectedItem.
            NorenStores.uft_GCommands.OpenWindow("Optionbuilder", new object[] { param });
        }

        /// <summary>
        /// Open symbol wise news
        /// </summary>
        /// <param name="param"></param>
        private void OpenSymbolwiseNews(object param)
        {
            // Only a market watch item parameter has any effect, and the request uses only its
            // exchange.
            if (param is MarketWatchItem itm)
            {
                NorenStores.newsStore.RequestForNewsSubscription(itm.Exchange);
            }
        }
        /// <summary>
        /// Open Strategy Plugin
        /// </summary>
        /// <param name="param"></param>
        private void OpenStgPlg(object param)
        {
            // Uses the table selection and ignores the parameter; with no selection, nothing
            // happens.
            if (SelectedItems == null || SelectedItems.Count == 0) return;

            List<SyreVex.ScripData> scrips = new List<SyreVex.ScripData>();

            foreach (MarketWatchItem scrip in SelectedItems)
            {
                // Blank rows are skipped, and the scrip info of every other selected row is
                // collected.
                if (!scrip.IsBlankRow)
                    scrips.Add(scrip.ScripInfo);
            }
            // The collected scrips are passed to the strategy store in one call, even when none
            // were collected.
            NorenStores.optionStrategyStore.AddScrip2Strategy(scrips);
        }

        #endregion

    }
}
