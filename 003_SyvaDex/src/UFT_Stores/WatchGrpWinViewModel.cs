/*
 * View model behind the watch-group window. It creates, renames, deletes, activates, imports and
 * exports market-watch groups through MarketWatchStore and UFT_Invoker, and copies grid layouts
 * between MarketWatch windows found in NorenStores.HashdocWindow. Buttons reach private workers
 * through relay commands wired in the constructor. A roll-over path requests holdings and
 * positions under an incremented request number, gathers their market-watch items on the
 * dispatcher thread and feeds them into the admin group's window. OnConfigHidden reads an
 * instruction file that fills the lists used to add matching scrips to an existing group. SetWin
 * must be called before any member that calls into the window.
 */
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using static MilaBex.NorenConstants;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// One instance holds the per-window state below, including the roll-over working collections
    /// that the response callbacks fill asynchronously.
    /// </summary>
    public sealed class WatchGrpWinViewModel : BaseWinViewModel
    {
          /// <summary>
          /// Window this view model drives. It stays null until SetWin is called; ActivateWin,
          /// RenameGrpFunc, cmdAddToExistingBtnClk and the chkAll getters call into it directly.
          /// </summary>
          private WatchGrpWin watchGrpWin;
        #region COMMANDS
        /// <summary>
        /// Every command property below follows the same pattern: the setter ignores an equal
        /// value, and otherwise stores the new one and raises a change notification so bindings
        /// pick up the new command.
        /// </summary>
        RelayCommand _cmdDefBtnClk;
        public RelayCommand cmdDefBtnClk
        {
            get { return _cmdDefBtnClk; }
            set
            {
                if (Equals(_cmdDefBtnClk, value)) return;
                _cmdDefBtnClk = value;
                OnPropertyChanged(nameof(cmdDefBtnClk));
            }
        }
        /// <summary>
        /// Created with the key "del", the same role name that DeleteBtnFunc checks before
        /// deleting.
        /// </summary>
        RCommand<object> _cmdDeleteGrp;
        public RCommand<object> cmdDeleteGrp
        {
            get { return _cmdDeleteGrp; }
            set
            {
                if (Equals(_cmdDeleteGrp, value)) return;
                _cmdDeleteGrp = value;
                OnPropertyChanged(nameof(cmdDeleteGrp));
            }
        }
        RelayCommand _cmdActivateGrp;
        public RelayCommand cmdActivateGrp
        {
            get { return _cmdActivateGrp; }
            set
            {
                if (Equals(_cmdActivateGrp, value)) return;
                _cmdActivateGrp = value;
                OnPropertyChanged(nameof(cmdActivateGrp));
            }
        }
        RelayCommand _cmdActivatePreDefGrp;
        public RelayCommand cmdActivatePreDefGrp
        {
            get { return _cmdActivatePreDefGrp; }
            set
            {
                if (Equals(_cmdActivatePreDefGrp, value)) return;
                _cmdActivatePreDefGrp = value;
                OnPropertyChanged(nameof(cmdActivatePreDefGrp));
            }
        }
        RelayCommand _cmdRenameGrp;
        public RelayCommand cmdRenameGrp
        {
            get { return _cmdRenameGrp; }
            set
            {
                if (Equals(_cmdRenameGrp, value)) return;
                _cmdRenameGrp = value;
                OnPropertyChanged(nameof(cmdRenameGrp));
            }
        }
        RelayCommand _cmdImportGrp;
        public RelayCommand cmdImportGrp
        {
            get { return _cmdImportGrp; }
            set
            {
                if (Equals(_cmdImportGrp, value)) return;
                _cmdImportGrp = value;
                OnPropertyChanged(nameof(cmdImportGrp));
            }
        }
        RelayCommand _cmdExportGrp;
        public RelayCommand cmdExportGrp
        {
            get { return _cmdExportGrp; }
            set
            {
                if (Equals(_cmdExportGrp, value)) return;
                _cmdExportGrp = value;
                OnPropertyChanged(nameof(cmdExportGrp));
            }
        }
        RelayCommand _cmdCopyView;
        public RelayCommand cmdCopyView
        {
            get { return _cmdCopyView; }
            set
            {
                if (Equals(_cmdCopyView, value)) return;
                _cmdCopyView = value;
                OnPropertyChanged(nameof(cmdCopyView));
            }
        }
        RelayCommand _cmdPasteView;
        public RelayCommand cmdPasteView
        {
            get { return _cmdPasteView; }
            set
            {
                if (Equals(_cmdPasteView, value)) return;
                _cmdPasteView = value;
                OnPropertyChanged(nameof(cmdPasteView));
            }
        }
        RelayCommand _cmdCopyViewDef;
        public RelayCommand cmdCopyViewDef
        {
            get { return _cmdCopyViewDef; }
            set
            {
                if (Equals(_cmdCopyViewDef, value)) return;
                _cmdCopyViewDef = value;
                OnPropertyChanged(nameof(cmdCopyViewDef));
            }
        }
        RelayCommand _cmdPasteViewDef;
        public RelayCommand cmdPasteViewDef
        {
            get { return _cmdPasteViewDef; }
            set
            {
                if (Equals(_cmdPasteViewDef, value)) return;
                _cmdPasteViewDef = value;
                OnPropertyChanged(nameof(cmdPasteViewDef));
            }
        }
        RelayCommand _cmdPasteViewAll;
        public RelayCommand cmdPasteViewAll
        {
            get { return _cmdPasteViewAll; }
            set
            {
                if (Equals(_cmdPasteViewAll, value)) return;
                _cmdPasteViewAll = value;
                OnPropertyChanged(nameof(cmdPasteViewAll));
            }
        }
        RelayCommand _cmdRollOver;
        public RelayCommand cmdRollOver
        {
            get { return _cmdRollOver; }
            set
            {
                if (Equals(_cmdRollOver, value)) return;
                _cmdRollOver = value;
                OnPropertyChanged(nameof(cmdRollOver));
            }
        }
        RelayCommand _cmdAddToGrpBtn;
        public RelayCommand cmdAddToGrpBtn
        {
            get { return _cmdAddToGrpBtn; }
            set
            {
                if (Equals(_cmdAddToGrpBtn, value)) return;
                _cmdAddToGrpBtn = value;
                OnPropertyChanged(nameof(cmdAddToGrpBtn));
            }
        }

        #endregion
        #region VARIABLES
        /// <summary>
        /// Group chosen in the group list. Delete, Activate, Rename and the copy and paste view
        /// commands act on it. It starts empty, and OnLoading resets it to the first group name.
        /// </summary>
        string _SelectedGrpName = string.Empty;
        public string SelectedGrpName
        {
            get { return _SelectedGrpName; }
            set
            {
                if (string.Equals(_SelectedGrpName, value, StringComparison.Ordinal)) return;
                _SelectedGrpName = value;
                OnPropertyChanged(nameof(SelectedGrpName));
            }
        }
        /// <summary>
        /// Predefined group picked by the user. ActivatePreDefGrpFunc and CopyPasteViewDef do
        /// nothing while it is null.
        /// </summary>
        PreDefGrpItem? _SelectedPreDefGrpName;
        public PreDefGrpItem? SelectedPreDefGrpName
        {
            get { return _SelectedPreDefGrpName; }
            set
            {
                if (Equals(_SelectedPreDefGrpName, value)) return;
                _SelectedPreDefGrpName = value;
                OnPropertyChanged(nameof(SelectedPreDefGrpName));
            }
        }
        /// <summary>
        /// Index chosen while the index toggle is on. Its publishName is the key into
        /// MarketWatchStore.TokenDict in cmdAddToExistingBtnClk, and a null value there stops the
        /// addition with a message.
        /// </summary>
        PreDefGrpItem? _SelIndxName;
        public PreDefGrpItem? SelIndxName
        {
            get { return _SelIndxName; }
            set
            {
                if (Equals(_SelIndxName, value)) return;
                _SelIndxName = value;
                OnPropertyChanged(nameof(SelIndxName));
            }
        }
        /// <summary>
        /// Text of the name box. It holds the name for a new group, or the new name while
        /// bRenameMode is set. The two GetMultiSelected methods also prefill it.
        /// </summary>
        string _EnteredGrpName;
        public string EnteredGrpName
        {
            get { return _EnteredGrpName; }
            set
            {
                if (string.Equals(_EnteredGrpName, value, StringComparison.Ordinal)) return;
                _EnteredGrpName = value;
                OnPropertyChanged(nameof(EnteredGrpName));
            }
        }
        /// <summary>
        /// Caption of the default button. ResetBtns switches it between the add and rename texts in
        /// step with bRenameMode.
        /// </summary>
        string _defBtnText = UFTConstants.DefBtnAddText;
        public string defBtnText
        {
            get { return _defBtnText; }
            set
            {
                if (string.Equals(_defBtnText, value, StringComparison.Ordinal)) return;
                _defBtnText = value;
                OnPropertyChanged(nameof(defBtnText));
            }
        }

        /// <summary>
        /// Chooses what the default button does in ValidateUserGrpNameButton: false creates a
        /// group, and true renames prevSelectedGroup to EnteredGrpName.
        /// </summary>
        bool _bRenameMode = false;
        public bool bRenameMode
        {
            get { return _bRenameMode; }
            set
            {
                if (this._bRenameMode == value) return;
                this._bRenameMode = value;
                OnPropertyChanged(nameof(bRenameMode));
            }
        }
        /// <summary>
        /// Counter stamped on each roll-over fetch. FetchORLGPositions increments it before
        /// sending, and both response handlers drop data whose tag carries a different number.
        /// Example: at 4, a new fetch makes it 5, and a late reply tagged 4 is discarded.
        /// </summary>
        long _RequestNumer = 0;
        public long RequestNumer
        {
            get { return _RequestNumer; }
            set
            {
                if (this._RequestNumer == value) return;
                this._RequestNumer = value;
                OnPropertyChanged(nameof(RequestNumer));
            }
        }
        /// <summary>
        /// Name of the group being renamed. RenameGrpFunc captures it and the rename branch reads
        /// it; ResetBtns sets it to empty.
        /// </summary>
        string prevSelectedGroup = null;
        /// <summary>
        /// Scrips handed over by GetMultiSelectedMwatchItemsFromMwatch. When it is set, the next
        /// group creation adds each of them to the new group and then clears this field.
        /// </summary>
        public List<MarketWatchItem>? multiSelMwatchItemList = null;
        /// <summary>
        /// Fetched from MarketWatchStore on every read, so the Add in OnLoading and every Count or
        /// index here act on whatever collection the store returns.
        /// </summary>
        public ObservableCollection<string> GrpNamesList
        {
            get
            {
                return MarketWatchStore.GetGroupNames();
            }
        }
        public ObservableCollection<PreDefGrpItem>? PreDefGroups
        {
            get
            {
                return MarketWatchStore.GetPreDefGroups();
            }
        }
        /// <summary>
        /// Switches the instruction list between the index and the normal instructions. On each
        /// real change it clears InstructionList and refills it from _bIndexOptionInstructionList
        /// when true, or from _bNormalInstructionList when false. The same flag selects the index
        /// path in cmdAddToExistingBtnClk.
        /// </summary>
        public bool bToggleChk
        {
            get
            {
                return _bToggleChk;
            }
            set
            {
                if (this._bToggleChk == value) return;
                _bToggleChk = value;
                OnPropertyChanged(nameof(bToggleChk));
                InstructionList.Clear();
                if (_bToggleChk == true)
                {
                    foreach (string strInstr in this._bIndexOptionInstructionList)
                    {
                        this.InstructionList.Add(strInstr);
                    }
                }
                else
                {
                    foreach (string strInstr1 in this._bNormalInstructionList)
                    {
                        this.InstructionList.Add(strInstr1);
                    }
                }
            }
        }
        /// <summary>
        /// Backing field of bToggleChk. Writing it directly skips the list rebuild done in the
        /// setter.
        /// </summary>
        public bool _bToggleChk = false;
        /// <summary>
        /// Set true by OnConfigHidden once the instruction file exists and has content. Nothing in
        /// this class sets it back to false.
        /// </summary>
        bool _AddnlOptEnabled = false;
        public bool AddnlOptEnabled
        {
            get
            {
                return _AddnlOptEnabled;
            }
            set
            {
                if (this._AddnlOptEnabled == value) return;
                _AddnlOptEnabled = value;
                OnPropertyChanged(nameof(AddnlOptEnabled));
            }
        }
        public bool _chkAddnalOptn = false;
        /// <summary>
        /// Checking it resizes the window to 650 by 550, and unchecking it returns the window to
        /// 450 by 450; the state is forced to Normal before each resize. Before SetWin the value is
        /// stored and only the resize is skipped.
        /// </summary>
        public bool chkAddnalOptn
        {
            get
            {
                return _chkAddnalOptn;
            }
            set
            {
                if (this._chkAddnalOptn == value) return;
                _chkAddnalOptn = value;
                OnPropertyChanged(nameof(chkAddnalOptn));
                if( watchGrpWin == null)
                {
                    return;
                }
                if (_chkAddnalOptn == true)
                {
                    watchGrpWin.WindowState = WindowState.Normal;
                    watchGrpWin.Width = 650;
                    watchGrpWin.Height = 550;
                }
                else
                {
                    watchGrpWin.WindowState = WindowState.Normal;
                    watchGrpWin.Width = 450;
                    watchGrpWin.Height = 450;
                }
            }
        }
        /// <summary>
        /// Instructions offered for selection. bToggleChk and OnConfigHidden clear and refill this
        /// same instance rather than replacing it.
        /// </summary>
        private ObservableCollection<string> _InstructionList;
        public ObservableCollection<string> InstructionList
        {
            get { return _InstructionList; }
            set
            {
                if (Equals(_InstructionList, value)) return;
                _InstructionList = value;
                OnPropertyChanged(nameof(InstructionList));
            }
        }
        /// <summary>
        /// Instruction names parsed by OnConfigHidden. Plain entries go to the normal list, and
        /// entries that carried UFTConstants.IndexInstrPrefix go, with the prefix removed, to the
        /// index list.
        /// </summary>
        List<string> _bNormalInstructionList;
        List<string> _bIndexOptionInstructionList;
        /// <summary>
        /// Key into _instructionStringDict. cmdAddToExistingBtnClk reads the symbol text stored
        /// under it.
        /// </summary>
        string _SelectedInstruction;
        public string SelectedInstruction
        {
            get { return _SelectedInstruction; }
            set
            {
                if (string.Equals(this._SelectedInstruction, value, StringComparison.Ordinal)) return;
                this._SelectedInstruction = value;
                OnPropertyChanged(nameof(SelectedInstruction));
            }
        }
        /// <summary>
        /// Target group for cmdAddToExistingBtnClk. OnConfigHidden sets it to the first group name,
        /// and the admin and reserved group names are refused as targets.
        /// </summary>
        string _SelAddnlGrpName;
        public string SelAddnlGrpName
        {
            get { return _SelAddnlGrpName; }
            set
            {
                if (string.Equals(this._SelAddnlGrpName, value, StringComparison.Ordinal)) return;
                this._SelAddnlGrpName = value;
                OnPropertyChanged(nameof(SelAddnlGrpName));
            }
        }
        /// <summary>
        /// Reading this getter also shows or hides the instrument combo, passing the negated flag,
        /// so the control is refreshed on every read by bindings or by cmdAddToExistingBtnClk. The
        /// getter calls into watchGrpWin and needs SetWin first. The next four properties work the
        /// same way for symbol, option type, strike and expiry.
        /// </summary>
        public bool chkAllInstr
        {
            get
            {
                this.watchGrpWin.addScrip_Ctrl.ShowcbInstrCombo(!_chkAllInstr);
                return _chkAllInstr;
            }
            set
            {
                if (this._chkAllInstr == value) return;
                _chkAllInstr = value;
                OnPropertyChanged(nameof(chkAllInstr));
            }
        }
        public bool chkAllSym
        {
            get
            {
                this.watchGrpWin.addScrip_Ctrl.ShowcbSymCombo(!_chkAllSym);
                return _chkAllSym;
            }
            set
            {
                if (this._chkAllSym == value) return;
                _chkAllSym = value;
                OnPropertyChanged(nameof(chkAllSym));
            }
        }
        public bool chkAllOp
        {
            get
            {
                this.watchGrpWin.addScrip_Ctrl.ShowcbOptionCombo(!_chkAllOp);
                return _chkAllOp;
            }
            set
            {
                if (this._chkAllOp == value) return;
                _chkAllOp = value;
                OnPropertyChanged(nameof(chkAllOp));
            }
        }
        public bool chkAllStrike
        {
            get
            {
                this.watchGrpWin.addScrip_Ctrl.ShowcbStrikeCombo(!_chkAllStrike);
                return _chkAllStrike;
            }
            set
            {
                if (this._chkAllStrike == value) return;
                _chkAllStrike = value;
                OnPropertyChanged(nameof(chkAllStrike));
            }
        }
        public bool chkAllExp
        {
            get
            {
                this.watchGrpWin.addScrip_Ctrl.ShowcbExpDateCombo(!_chkAllExp);
                return _chkAllExp;
            }
            set
            {
                if (this._chkAllExp == value) return;
                _chkAllExp = value;
                OnPropertyChanged(nameof(chkAllExp));
            }
        }
        /// <summary>
        /// All five "all" flags start true, so cmdAddToExistingBtnClk passes null for every
        /// criterion until the user unchecks one.
        /// </summary>
        public bool _chkAllInstr = true;
        public bool _chkAllSym = true;
        public bool _chkAllOp = true;
        public bool _chkAllStrike = true;
        public bool _chkAllExp = true;

        /// <summary>
        /// Maps each instruction name from the instruction file to the text after its first "^^^".
        /// It is also used to skip repeated names, so the first occurrence wins across both
        /// instruction lists.
        /// </summary>
        Dictionary<string, string> _instructionStringDict = new Dictionary<string, string>();
        /// <summary>
        /// Working sets for roll-over: market-watch items collected from holdings and positions,
        /// plus the holdings and positions that contributed new items. FetchORLGPositions clears
        /// all three before each fetch.
        /// </summary>
        public ObservableCollection<MarketWatchItem> marketWatchItems = new ObservableCollection<MarketWatchItem>();
        public ObservableCollection<HoldingsItem> holdings = new ObservableCollection<HoldingsItem>();
        public ObservableCollection<PositionsItem> positions = new ObservableCollection<PositionsItem>();
        #endregion
        /// <summary>
        /// The instruction lists are created before the commands are wired, because bToggleChk and
        /// OnConfigHidden clear and fill them and would throw on null.
        /// </summary>
        public WatchGrpWinViewModel()
        {
            InstructionList = new ObservableCollection<string>();
            this._bNormalInstructionList = new List<string>();
            this._bIndexOptionInstructionList = new List<string>();
            #region INITIALIZE_COMMANDS
            // Each command routes to a thin wrapper below, which calls the worker in the FUNCTIONS
            // region.
            cmdDefBtnClk = new RelayCommand(bDefBtnButtonClick);
            cmdDeleteGrp = new RCommand<object>("del", DeleteBtnFunc);
            cmdActivateGrp = new RelayCommand(ActivateGroup);
            cmdActivatePreDefGrp = new RelayCommand(ActivatePreDefGrp);
            cmdImportGrp = new RelayCommand(ImportGroup);
            cmdExportGrp = new RelayCommand(ExportGroup);
            cmdCopyView = new RelayCommand(CopyView);
            cmdPasteView = new RelayCommand(PasteView);
            cmdCopyViewDef = new RelayCommand(cmdCopyViewDefBtnClk);
            cmdPasteViewDef = new RelayCommand(cmdPasteViewDefBtnClk);
            cmdPasteViewAll = new RelayCommand(PasteAllView);
            cmdRenameGrp = new RelayCommand(RenameGrp);
            cmdRollOver = new RelayCommand(cmdRollOverBtnClk);
            cmdAddToGrpBtn = new RelayCommand(cmdAddToGrpBtnClk);
            #endregion
        }

        #region COMMANDS_FUNCTIONS
        /// <summary>
        /// Calls InvokeMarketWatch for the group named UFTConstants.abfd when
        /// MarketWatchStore.RollOverList has entries. With an empty list it shows a warning instead
        /// and invokes nothing.
        /// </summary>
        private void RollOverBtnClk()
        {
            if (MarketWatchStore.RollOverList.Count > 0)
            {
                UFT_Invoker.InvokeMarketWatch(UFTConstants.abfd, false);
                return;
            }
            UFT_Helper.ShowMessageBox(null!, Lngstr.Cannot_Delete, Lngstr.Atleast_one_tab_needed, IconType.Warning);
        }

        /// <summary>
        /// The default button either creates or renames a group, depending on bRenameMode.
        /// </summary>
        void bDefBtnButtonClick()
        {
            ValidateUserGrpNameButton();
        }
        private void ActivateGroup()
        {
            DefBtnClk();
        }

        private void ActivatePreDefGrp()
        {
            ActivatePreDefGrpFunc();
        }

        void ImportGroup()
        {
            ImportBtnClick();
        }

        void ExportGroup()
        {
            ExportBtnClick();
        }

        /// <summary>
        /// Copy and paste act on SelectedGrpName, because CopyPasteView falls back to it when the
        /// group name is empty.
        /// </summary>
        private void CopyView()
        {
            CopyPasteView(true, string.Empty);
        }

        private void PasteView()
        {
            CopyPasteView(false, string.Empty);
        }

        private void cmdCopyViewDefBtnClk()
        {
            CopyPasteViewDef(true);
        }

        private void cmdPasteViewDefBtnClk()
        {
            CopyPasteViewDef(false);
        }

        private void PasteAllView()
        {
            PasteViewAll();
        }

        private void RenameGrp()
        {
            RenameGrpFunc();
        }
        private void cmdRollOverBtnClk()
        {
            RollOverBtnClk();
        }

        private void cmdAddToGrpBtnClk()
        {
            cmdAddToExistingBtnClk();
        }


        #endregion
        #region FUNCTIONS
        /// <summary>
        /// Must be called before the window is used, because several members call into the stored
        /// window.
        /// </summary>
        public void SetWin(WatchGrpWin window)
        {
            watchGrpWin = window;
        }
        /// <summary>
        /// Clears the name box and the remembered rename source. It then puts the default button
        /// into rename mode when rename is true, or back into add mode otherwise.
        /// </summary>
        public void ResetBtns(bool rename)
        {
            EnteredGrpName = string.Empty;
            prevSelectedGroup = string.Empty;
            if (rename)
            {
                bRenameMode = true;
                defBtnText = UFTConstants.DefBtnRenameText;
                return;
            }
            bRenameMode = false;
            defBtnText = UFTConstants.DefBtnAddText;
            
        }
        /// <summary>
        /// Prepares the window for display in add mode. For admin users, the admin group name is
        /// appended to GrpNamesList if it is missing, so that group can be selected. The first name
        /// is selected when any exist, and any pending multi-selection is dropped.
        /// </summary>
        public void OnLoading()
        {
            ResetBtns(false);
            SelectedGrpName = string.Empty;
            if ((NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin) && GrpNamesList.Contains(UFTConstants.AdminGrpName) == false)
                GrpNamesList.Add(UFTConstants.AdminGrpName);
            if ((GrpNamesList != null) && (GrpNamesList.Count > 0))
            {
                SelectedGrpName = GrpNamesList[0];
            }
            multiSelMwatchItemList = null;
        }
        private void DeleteBtnFunc(object? parameter)
        {
            string DelSelectedGrpName = SelectedGrpName;
            // If nothing is selected, there is nothing to delete.
            if (string.IsNullOrEmpty(DelSelectedGrpName)) return;
            // Deletion needs the "del" role. Without it a failure message is shown and the group
            // stays.
            if (!UFT_Helper.IsRoleEnabled("del"))
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, Lngstr.Atleast_one_tab_needed, IconType.Error);
                return;
            }
            // Admin users may not delete the admin group. For other users the same name passes
            // through to RemoveGroup.
            if (DelSelectedGrpName.Equals(UFTConstants.AdminGrpName) && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, UFTConstants.CannotDeleteAdminGrpMsg, IconType.Error);
                return;
            }

            // Removes the group from the store, then brings this window back to the front.
            MarketWatchStore.RemoveGroup(DelSelectedGrpName);
            ActivateBtnFunc();
        }
        /// <summary>
        /// Handles the default button. Both modes first require a name that passes
        /// IfDuplicateExistsInGrpNames. Add mode then enforces the group limit and creates the
        /// group. Rename mode moves the old group's rows and layout under the new name and removes
        /// the old group.
        /// </summary>
        private void ValidateUserGrpNameButton()
        {
            string strUserGrpName = EnteredGrpName;
            if (!IfDuplicateExistsInGrpNames(strUserGrpName, watchGrpWin)) return;

            if (!bRenameMode)
            {
                // A MaxUserMws of -1 or lower skips the limit. Otherwise the reserved group, and
                // for admin users the admin group, are left out of the count. Example: limit 5,
                // and an admin user has the reserved group, the admin group and groups a to e. The
                // first two are removed, 5 remain, 5 >= 5, so creation is refused.
                if (MarketWatchStore.MaxUserMws > -1)
                {
                    var Lst_GNames = new List<string>(MarketWatchStore.GetGroupNames());

                    Lst_GNames.Remove(UFTConstants.ReservedGrpName);
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
                        Lst_GNames.Remove(UFTConstants.AdminGrpName);
                    if (Lst_GNames.Count >= MarketWatchStore.MaxUserMws)
                    {
                        UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{Lngstr.Not_Allowed_to_Add_More_WatchList_Than} {MarketWatchStore.MaxUserMws}", IconType.Error);
                        return;
                    }
                }
                // Calls InvokeMarketWatch for the new name and logs the creation. It then adds any
                // scrips handed over from a multi-selection before clearing the name and the
                // selection.
                UFT_Invoker.InvokeMarketWatch(strUserGrpName, false);
                NotifyManager.NotifyLog($"{Lngstr.Group} {Lngstr.Created}: {strUserGrpName}", false);
                if (multiSelMwatchItemList != null)
                {
                    foreach (MarketWatchItem mwItem in multiSelMwatchItemList)
                    {
                        MarketWatchStore.UpdateMarketWatchScrip(strUserGrpName ?? string.Empty, mwItem.Exchange, mwItem.Token, true);
                    }
                }
                ActivateBtnFunc();
                EnteredGrpName = string.Empty;
                multiSelMwatchItemList = null;
            }
            else
            {
                // Rename starts by copying the old group's grid layout into the shared
                // CopiedLayout, which replaces anything the user copied earlier. It then invokes
                // the new group.
                CopyPasteView(true, prevSelectedGroup);
                UFT_Invoker.InvokeMarketWatch(strUserGrpName, false);
                NotifyManager.NotifyLog($"{Lngstr.Group} {Lngstr.Renamed}: {strUserGrpName}", false);

                
                {
                    MarketWatch? mw;
                    string existingGrpName = prevSelectedGroup ?? string.Empty;
                    // Windows are keyed by upper-case group name. Each row of the old window is
                    // added to the new group in list order: blank rows as
                    // UFTConstants.BlankRowSpec, and all other rows as Exchange:Token.
                    if (NorenStores.HashdocWindow.ContainsKey(existingGrpName.ToUpper()))
                    {
                        mw = (MarketWatch)NorenStores.HashdocWindow[existingGrpName.ToUpper()];
                        if (mw != null)
                        {
                            foreach (var mwItem in mw._mvm.MrktWatchList)
                            {
                                string? nseMWGrp = mwItem.IsBlankRow ? UFTConstants.BlankRowSpec : $"{mwItem.Exchange}:{mwItem.Token}";
                                MarketWatchStore.AddUnsubMWSNToUFTGroup(strUserGrpName ?? string.Empty, nseMWGrp, true, false, true);
                                
                            }
                        }
                    }
                    // The layout copied above is pasted onto the new group's window. Then the old
                    // group is removed, the window returns to add mode, and the store is told a
                    // user watch is active.
                    CopyPasteView(false, strUserGrpName);
                    MarketWatchStore.RemoveGroup(new List<string>() { prevSelectedGroup });
                    ResetBtns(false);
                    MarketWatchStore.SetUMWActivated();
                }
            }
        }
        /// <summary>
        /// Returns true only when the name can be used. The name must not be blank, must not match
        /// a HashdocWindow key in its upper-case form, must not be the reserved name, and must not
        /// be the admin name for admin users. The reserved and admin names are compared exactly, so
        /// case matters there. Each refusal shows its own message on the given window and returns
        /// false.
        /// </summary>
        public static bool IfDuplicateExistsInGrpNames(string? strUserGrpName,Window window)
        {
            if (string.IsNullOrWhiteSpace(strUserGrpName))
            {
                UFT_Helper.ShowMessageBox(window, Lngstr.Failure, Lngstr.Provide_Group_Name, IconType.Error);
                return false;
            }
            if (NorenStores.HashdocWindow.ContainsKey((strUserGrpName ?? string.Empty).ToUpper()))
            {
                UFT_Helper.ShowMessageBox(window, Lngstr.Failure, $"{Lngstr.Group} {Lngstr.Exists}", IconType.Error);
                return false;
            }
            if (strUserGrpName == UFTConstants.ReservedGrpName)
            {
                UFT_Helper.ShowMessageBox(window, Lngstr.Failure, Lngstr.Group_Name_Reserved, IconType.Error);
                return false;
            }
            if((strUserGrpName == UFTConstants.AdminGrpName ) && (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin))
            {
                UFT_Helper.ShowMessageBox(window, Lngstr.Failure, Lngstr.Group_Name_Reserved, IconType.Error);
                return false;
            }
            return true;
        }
        /// <summary>
        /// Receives a multi-selection from a market watch. e must be a List&lt;MarketWatchItem&gt;,
        /// which is kept for the next group creation, and sender's text prefills the name box. Any
        /// other input leaves the state unchanged.
        /// </summary>
        internal void GetMultiSelectedMwatchItemsFromMwatch(object? sender, object? e)
        {
            if (sender == null) return;
            if (e == null) return;
            if (e is not List<MarketWatchItem>) return;
            multiSelMwatchItemList = e as List<MarketWatchItem>;
            EnteredGrpName = sender.ToString();
        }
        /// <summary>
        /// Starts a roll-over fetch and puts sender's text into the name box. A null sender does
        /// nothing.
        /// </summary>
        internal void GetMultiSelectedMwatchItemsForRoll(object? sender)
        {
            if (sender == null) return;
            FetchORLGPositions();
            EnteredGrpName = sender.ToString();
        }

        /// <summary>
        /// Feeds the collected items into the admin group's window. It returns early when that
        /// window is not registered under its upper-case name, or when a collection is null.
        /// Positions contribute their item. Holdings with an interop segment contribute both their
        /// NSE and BSE items; other holdings contribute their NSE item, or the BSE item if there is
        /// no NSE item. Each add checks Contains first, and the final list keeps only distinct
        /// non-null items for one AddScripWFeed call.
        /// </summary>
        void PerformRollOver()
        {
            string grpName = UFTConstants.AdminGrpName;
            List<MarketWatchItem> mwToSend = new List<MarketWatchItem>();
            if (NorenStores.HashdocWindow.ContainsKey((grpName ?? string.Empty).ToUpper()) == false) return;
            MarketWatch? mw = (MarketWatch)NorenStores.HashdocWindow[(grpName ?? string.Empty).ToUpper()];
            if (mw == null || holdings == null || positions == null) return;
            foreach (PositionsItem pos in positions)
            {
                if (pos.mwItem != null)
                {
                    if (this.marketWatchItems.Contains(pos.mwItem) == false)
                    {
                        this.marketWatchItems.Add(pos.mwItem);
                    }
                }
            }
            // iterate through holdings
            foreach (HoldingsItem holding in holdings)
            {
                if (string.IsNullOrEmpty(holding.InteropExchSeg) == false)
                {
                    if ((holding.NSEmwItem != null) && (this.marketWatchItems.Contains(holding.NSEmwItem) == false))
                    {
                        this.marketWatchItems.Add(holding.NSEmwItem);
                    }
                    if ((holding.BSEmwItem != null) && (this.marketWatchItems.Contains(holding.BSEmwItem) == false))
                    {
                        this.marketWatchItems.Add(holding.BSEmwItem);
                    }
                }
                else
                {
                    if ((holding.NSEmwItem != null))
                    {
                        if (this.marketWatchItems.Contains(holding.NSEmwItem) == false)
                        {
                            this.marketWatchItems.Add(holding.NSEmwItem);
                        }
                    }
                    else if ((holding.BSEmwItem != null) && (this.marketWatchItems.Contains(holding.BSEmwItem) == false))
                    {
                        this.marketWatchItems.Add(holding.BSEmwItem);
                    }
                }
            }
            foreach (MarketWatchItem? mwtem in this.marketWatchItems.Distinct())
            {
                if (mwtem != null)
                {
                    mwToSend.Add(mwtem);
                }
            }
            mw.AddScripWFeed(mwToSend);
            // Clears the name box that GetMultiSelectedMwatchItemsForRoll filled.
            EnteredGrpName = string.Empty;
        }
        /// <summary>
        /// Filters a batch of positions into this.positions, skipping any whose item is already in
        /// marketWatchItems. An interop equity position is replaced by one PositionsItem per child
        /// whose segment is enabled, and only when the user has that interop segment. Other
        /// positions need an enabled segment and must not already be in the list. ProcHoldings then
        /// merges everything.
        /// </summary>
        public void ProcessPositions(ObservableCollection<PositionsItem> Posns)
        {
            foreach (PositionsItem pos in Posns)
            {
                if (pos != null)
                {
                    if (SyreVex.ExchangePref.IsEqtInteropExch(pos.ExchSeg))
                    {
                        if (NorenStores.userData.InteropExchs.Contains(pos.ExchSeg) && pos.ChilldItems != null)
                        {
                            foreach (OmsProtos.ChildOrders child in pos.ChilldItems)
                            {
                                if (child != null)
                                {
                                    if (NorenStores.userData.IsExchSegEnabled(child.ExchSeg))
                                    {
                                        PositionsItem posInner = new PositionsItem(child, pos, true);
                                        if (posInner != null && posInner.mwItem != null)
                                        {
                                            if (this.positions.Contains(posInner) == false &&
                                                this.marketWatchItems.Contains(posInner.mwItem) == false)
                                            {
                                                this.positions.Add(posInner);
                                            }
                                        }
                                    }
                                }

                            }
                        }
                    }
                    else
                    {
                        if (NorenStores.userData.IsExchSegEnabled(pos.ExchSeg) == false) continue;
                        if (this.positions.Contains(pos)) continue;
                        if (pos.mwItem != null)
                        {
                            if (this.marketWatchItems.Contains(pos.mwItem) == false)
                            {
                                this.positions.Add(pos);
                            }
                        }
                    }
                }
            }
            ProcHoldings();
        }
        /// <summary>
        /// Runs when all position replies have arrived. It creates NorenStores.watchGrpWinViewModel
        /// if that is null, and reprocesses the collected positions through ProcessPositions. It
        /// then calls ProcHoldings again, after ProcessPositions has already called it once.
        /// </summary>
        public void ProcessORLGPositions()
        {
            if( NorenStores.watchGrpWinViewModel == null)
            {
                NorenStores.watchGrpWinViewModel = new WatchGrpWinViewModel();
            }
            if (NorenStores.watchGrpWinViewModel != null && positions != null)
            {
                ProcessPositions(positions);
            }
            ProcHoldings();
        }
        /// <summary>
        /// Handles one position reply with the same filters as ProcessPositions, then calls
        /// ProcHoldings. ProcHoldings ends in PerformRollOver, so each single reply re-sends the
        /// whole collected list to the admin window whenever that window is registered.
        /// </summary>
        public void ProcessORLGPositions(OmsProtos.GetPositions posn)
        {
            PositionsItem pos = new PositionsItem(posn);
            if (pos == null) return;
            if (SyreVex.ExchangePref.IsEqtInteropExch(pos.ExchSeg))
            {
                if (NorenStores.userData.InteropExchs.Contains(pos.ExchSeg) == false)
                {
                    return;
                }
                if (pos.ChilldItems != null)
                {
                    foreach (OmsProtos.ChildOrders child in pos.ChilldItems)
                    {
                        if (child != null)
                        {
                            if (NorenStores.userData.IsExchSegEnabled(child.ExchSeg))
                            { 
                                PositionsItem posInner = new PositionsItem(child, pos, true);
                                if (posInner.mwItem != null)
                                {
                                    if (this.positions.Contains(posInner) == false &&
                                        this.marketWatchItems.Contains(posInner.mwItem) == false)
                                    {
                                        this.positions.Add(posInner);
                                    }
                                }
                            }
                        }
                    }
                }

            }
            else
            {
                if (NorenStores.userData.IsExchSegEnabled(pos.ExchSeg) == false) return;
                if (this.positions.Contains(pos)) return;
                if (pos.mwItem != null)
                {
                    if (this.marketWatchItems.Contains(pos.mwItem) == false)
                    {
                        this.positions.Add(pos);
                    }
                }
            }

            ProcHoldings();
        }
        /// <summary>
        /// Replaces holdings with the incoming holdings whose first item (NSE, or BSE if there is
        /// none) is not yet in marketWatchItems. Holdings with neither item are dropped.
        /// </summary>
        public void ProcessHoldings(ObservableCollection<HoldingsItem> hldngs)
        {
            this.holdings.Clear();
            foreach (HoldingsItem holding in hldngs)
            {
                if (holding != null && this.holdings.Contains(holding) == false)
                {
                    MarketWatchItem? nonNullCollection = null;
                    if (holding.NSEmwItem != null)
                    {
                        nonNullCollection = holding.NSEmwItem;
                    }
                    else if (holding.BSEmwItem != null)
                    {
                        nonNullCollection = holding.BSEmwItem;
                    }
                    if (nonNullCollection != null)
                    {
                        if (this.marketWatchItems.Contains(nonNullCollection) == false)
                        {
                            this.holdings.Add(holding);
                        }
                    }
                }
            }
            ProcHoldings();
        }
        /// <summary>
        /// Merges holdings and positions into marketWatchItems. Holding items are added first, with
        /// NSE preferred, followed by position items, each only once. After logging the count it
        /// calls PerformRollOver. Any exception is swallowed, so a failed merge leaves partial
        /// results and shows no message.
        /// </summary>
        public void ProcHoldings()
        {
            try
            {
                foreach (HoldingsItem holding in holdings)
                {
                    // The first position whose item equals the holding's NSE or BSE item is
                    // removed, so the holding alone stands for that scrip.
                    PositionsItem? matchingPos = positions.FirstOrDefault(pos => pos.mwItem.Equals(holding.NSEmwItem) || pos.mwItem.Equals(holding.BSEmwItem));
                    if(matchingPos != null)
                    {
                        this.positions.Remove(matchingPos);
                    }
                    if( holding.NSEmwItem != null)
                    {
                        if (this.marketWatchItems.Contains(holding.NSEmwItem) == false)
                        {
                            this.marketWatchItems.Add(holding.NSEmwItem);
                            
                        }
                    }
                    else if (holding.BSEmwItem != null)
                    {
                        if (this.marketWatchItems.Contains(holding.BSEmwItem) == false)
                        {
                            this.marketWatchItems.Add(holding.BSEmwItem);
                        }
                    }
                }
                foreach (PositionsItem pos in positions)
                {
                    if (pos.mwItem != null)
                    {
                        if (this.marketWatchItems.Contains(pos.mwItem) == false)
                        {
                            this.marketWatchItems.Add(pos.mwItem);
                            
                        }
                    }
                }
                // Logs the item count under the Group label before sending.
                UFT_Helper.ShowLogMessage($"{Lngstr.Group}-UpdatedFromPosAndHoldings#{marketWatchItems.Count.ToString()}" , string.Empty, LogMsgType.Important);
                PerformRollOver();
            }
            catch
            {
            }
        }
        public void FetchORLGPositions()
        {
            string request_id;
            RequestNumer += 1;
            request_id = RequestNumer.ToString();
            this.marketWatchItems.Clear();
            this.holdings.Clear();
            this.positions.Clear();

            // Fetch Holdings

            if (NorenStores.entityStore?.GetAccounts().Count > 0)
            {
                // Only the first account's holdings are requested.
                MilaBex.ReqBroker.SendGetHoldingsforInvestor(handleFetchORLGHoldings, NorenStores.entityStore?.GetAccounts()[0], request_id);
            }

            // Requests the positions. Both requests pass request_id, which the handlers compare
            // with RequestNumer through the reply tag. The ProcHoldings call that follows works on
            // whatever has already arrived.
            MilaBex.ReqBroker.SendGetUserPositionsInt(handleORLGPositionsResponse, OmsExtension.Constants.tdType_Trd, OmsExtension.Constants.tdType_Trd, OmsExtension.Constants.tdType_Rmw, request_id);
            ProcHoldings();

        }
        /// <summary>
        /// Position reply handler. It runs on the UI dispatcher because it changes collections that
        /// the UI binds to. The third "|"-separated field of the tag is the request number. When
        /// the tag has fewer fields, the number reads as 0, which never matches once a fetch has
        /// run. A final reply triggers full reprocessing; every other reply adds one position.
        /// </summary>
        private void handleORLGPositionsResponse(IExtensible data_, bool allValuesReceived, byte[] tag , byte[] byteRespose)
        {
            Application.Current.Dispatcher.Invoke(() => {
                string[] tagA = null;
                if (tag != null)
                {
                    tagA = System.Text.Encoding.ASCII.GetString(tag).Split("|".ToCharArray());
                }

                long req_id = tagA.Length > 2 ? SyreVex.GeneralConvertor.GetLongValue(tagA[2]) : 0;

                // Drops replies that belong to an earlier fetch.
                if (req_id != RequestNumer) return;

                if (allValuesReceived)
                {
                    ProcessORLGPositions();
                }
                else
                {
                    ProcessORLGPositions(data_ as OmsProtos.GetPositions);
                }
            });

        }
        /// <summary>
        /// Holdings reply handler, also run on the dispatcher. The first field of the tag becomes
        /// strExtracted and the second becomes the request id. Partial replies add one HoldingsItem
        /// each. The final reply merges through ProcHoldings, but only when the id matches and the
        /// first field is not empty.
        /// </summary>
        public void handleFetchORLGHoldings(IExtensible? data_, bool allValuesReceived, byte[]? tag , byte[]? rspF)
        {
            OmsProtos.HoldingInfoParam? holdingParam = data_ as OmsProtos.HoldingInfoParam;
            Application.Current.Dispatcher.Invoke(() =>
            {
                // Two null slots by default, so a missing tag leaves requestID empty, and that
                // never matches RequestNumer.
                string[] tagA = new string[2];
                string requestID = string.Empty;
                string strExtracted = string.Empty;
                if (tag != null)
                {
                    tagA = System.Text.Encoding.ASCII.GetString(tag).Split("|".ToCharArray());
                }

                if (tagA.Length > 1)
                {
                    strExtracted = tagA[0];
                    requestID = tagA[1];
                }

                if (allValuesReceived)
                {
                    if ((requestID == RequestNumer.ToString()) && holdings != null && string.IsNullOrEmpty(strExtracted) == false && marketWatchItems != null)
                    {
                        UFT_Helper.ShowLogMessage($"{Lngstr.Group}-HoldingsFetched#{holdings.Count.ToString()}", string.Empty, LogMsgType.Important);
                        ProcHoldings();
                    }

                }
                else
                {
                    if ((requestID == RequestNumer.ToString()))
                    {
                        // Partial replies add each holding without the marketWatchItems filter
                        // that ProcessHoldings applies.
                        HoldingsItem hldngData = new HoldingsItem(holdingParam);
                        this.holdings.Add(hldngData);
                    }
                }
            });
        }
        /// <summary>
        /// Activates the selected group. For an admin user on the admin group, it first calls
        /// InvokeMarketWatch with true, starts a roll-over fetch and runs PerformRollOver on the
        /// current sets. It then calls InvokeMarketWatch for the selected group with false in every
        /// case, so the admin group is invoked twice.
        /// </summary>
        public void DefBtnClk()
        {
            if (string.IsNullOrEmpty(SelectedGrpName)) return;
            if (SelectedGrpName.Equals(UFTConstants.AdminGrpName) && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
            {
                UFT_Invoker.InvokeMarketWatch(UFTConstants.AdminGrpName, true);
                GetMultiSelectedMwatchItemsForRoll(UFTConstants.AdminGrpName);
                PerformRollOver();
            }
            UFT_Invoker.InvokeMarketWatch(SelectedGrpName, false);
            ActivateBtnFunc();
        }
        /// <summary>
        /// Hands ActivateWin to UFT_Helper.RunOnStaThreadWhenReady with the value 300 instead of
        /// calling it directly. ActivateWin then activates and focuses watchGrpWin.
        /// </summary>
        void ActivateBtnFunc()
        {
            UFT_Helper.RunOnStaThreadWhenReady(300, ActivateWin);
        }
        private void ActivateWin()
        {
            watchGrpWin.Activate();
            watchGrpWin.Focus();
        }
        /// <summary>
        /// Activates the chosen predefined group in the store and returns focus here. Without a
        /// selection it does nothing.
        /// </summary>
        public void ActivatePreDefGrpFunc()
        {
            if (SelectedPreDefGrpName == null)
                return;
            MarketWatchStore.ActivatePreDefGroup(SelectedPreDefGrpName);
            ActivateBtnFunc();
        }
        /// <summary>
        /// Exports all groups through MarketWatchStore.SaveMWToPath to a file picked in a save
        /// dialog. With no groups it shows a failure and opens no dialog. Only a successful save is
        /// reported; a cancelled dialog or a failed save stays silent.
        /// </summary>
        void ExportBtnClick()
        {
            if (GrpNamesList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{Lngstr.No} {Lngstr.WatchList} {Lngstr.Exists}", IconType.Error);
                return;
            }
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.FileName = UFTConstants.ExportFileName;
            saveFileDialog.DefaultExt = UFTConstants.WatchFileExt;
            saveFileDialog.Title = UFTConstants.ExportDlgTitle;
            saveFileDialog.Filter = UFTConstants.ExportFilter;
            if (saveFileDialog.ShowDialog() == true)
            {
                // Save document
                if (MarketWatchStore.SaveMWToPath(saveFileDialog.FileName))
                {
                    NotifyManager.NotifyLog(UFTConstants.ExportSuccessMsg, true);
                }
            }
        }

        /// <summary>
        /// Imports groups from a chosen file. A path without an extension is rejected with a
        /// warning. The WatchFileExt extension, compared ignoring case, goes to LoadMWFromPath, and
        /// any other extension goes to LoadMWFromPathOld. Success or failure is reported, and focus
        /// returns here even when the dialog is cancelled.
        /// </summary>
        void ImportBtnClick()
        {
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.DefaultExt = UFTConstants.WatchFileExt;
            openFileDialog.Title = UFTConstants.ImportDlgTitle;
            openFileDialog.Filter = UFTConstants.ImportFilter;
            if (openFileDialog.ShowDialog() == true)
            {
                string extension = System.IO.Path.GetExtension(openFileDialog.FileName);

                if (string.IsNullOrWhiteSpace(extension))
                {
                    NotifyManager.NotifyWarning(UFTConstants.InvalidFileMsg, true);
                    return;
                }   

                if (string.Equals(extension, UFTConstants.WatchFileExt, StringComparison.OrdinalIgnoreCase))
                {
                    if (!MarketWatchStore.LoadMWFromPath(openFileDialog.FileName))
                    {
                        NotifyManager.NotifyWarning(UFTConstants.ImportFailedMsg, true);
                    }
                    else
                    {
                        NotifyManager.NotifyLog(UFTConstants.ImportSuccessMsg, true);
                    }
                }
                else
                {
                    if (!MarketWatchStore.LoadMWFromPathOld(openFileDialog.FileName))
                    {
                        NotifyManager.NotifyWarning(UFTConstants.ImportFailedMsg, true);
                    }
                    else
                    {
                        NotifyManager.NotifyLog(UFTConstants.ImportSuccessMsg, true);
                    }
                }
            }
            ActivateBtnFunc();
        }

        /// <summary>
        /// Copies or pastes the grid layout of one group's window through the static
        /// MarketWatchViewModel.CopiedLayout, which every copy and paste in this class shares. A
        /// blank strGrp falls back to SelectedGrpName. If there is no name, or no window is
        /// registered under it, the call ends quietly.
        /// </summary>
        void CopyPasteView(bool copy_paste, string strGrp)
        {
            if (string.IsNullOrWhiteSpace(strGrp))
            {
                strGrp = SelectedGrpName;
            }

            if (string.IsNullOrWhiteSpace(strGrp)) return;
            MarketWatch? mw = null;

            string strKey = (strGrp ?? string.Empty);
            if (!NorenStores.HashdocWindow.ContainsKey(strKey.ToUpper())) return;
            mw = (MarketWatch)NorenStores.HashdocWindow[strKey.ToUpper()];
            if (mw == null) return;
            if (copy_paste)
            {
                // Each copy starts a new stream, so only the most recently copied layout is kept.
                MarketWatchViewModel.CopiedLayout = new System.IO.MemoryStream();
                mw._MrktWatchGridBx.SaveLayoutToStream(MarketWatchViewModel.CopiedLayout);
            }
            else
            {
                if (MarketWatchViewModel.CopiedLayout == null)
                {
                    NotifyManager.NotifyWarning(UFTConstants.NoCopiedViewMsg, true);
                    return;
                }
                else
                {
                    // Rewinds before restoring, because saving left the position at the end of the
                    // stream and restoring reads from the current position.
                    MarketWatchViewModel.CopiedLayout.Position = 0;
                    mw._MrktWatchGridBx.RestoreLayoutFromStream(MarketWatchViewModel.CopiedLayout);
                }
            }
        }

        /// <summary>
        /// Does the same copy or paste as CopyPasteView, for a predefined group whose window key is
        /// UFTConstants.PreDefGrpPrefix plus its actualName, upper-cased.
        /// </summary>
        void CopyPasteViewDef(bool copy_paste)
        {
            if (SelectedPreDefGrpName == null) return;
            MarketWatch? mw = null;
            string strKey = UFTConstants.PreDefGrpPrefix + SelectedPreDefGrpName.actualName;
            if (!NorenStores.HashdocWindow.ContainsKey(strKey.ToUpper())) return;
            mw = (MarketWatch)NorenStores.HashdocWindow[strKey.ToUpper()];
            if (mw == null) return;
            if (copy_paste)
            {
                MarketWatchViewModel.CopiedLayout = new System.IO.MemoryStream();
                mw._MrktWatchGridBx.SaveLayoutToStream(MarketWatchViewModel.CopiedLayout);
            }
            else
            {
                if (MarketWatchViewModel.CopiedLayout == null)
                {
                    NotifyManager.NotifyWarning(UFTConstants.NoCopiedViewMsg, true);
                    return;
                }
                else
                {
                    MarketWatchViewModel.CopiedLayout.Position = 0;
                    mw._MrktWatchGridBx.RestoreLayoutFromStream(MarketWatchViewModel.CopiedLayout);
                }
            }
        }

        /// <summary>
        /// Pastes the copied layout onto every MarketWatch in HashdocWindow, rewinding the stream
        /// before each one so every window reads the full layout. Entries that are not MarketWatch
        /// windows are skipped.
        /// </summary>
        private void PasteViewAll()
        {
            if (MarketWatchViewModel.CopiedLayout == null)
            {
                NotifyManager.NotifyWarning(UFTConstants.NoCopiedViewMsg, true);
                return;
            }
            foreach (var item in NorenStores.HashdocWindow)
            {
                if (item.Value is MarketWatch)
                {
                    var w = item.Value as MarketWatch;
                    MarketWatchViewModel.CopiedLayout.Position = 0;
                    w._MrktWatchGridBx.RestoreLayoutFromStream(MarketWatchViewModel.CopiedLayout);
                }
            }
        }

        /// <summary>
        /// Enters rename mode for the selected group. A blank selection is refused, and so is the
        /// admin group for admin users. The default button completes the rename later in
        /// ValidateUserGrpNameButton.
        /// </summary>
        public void RenameGrpFunc()
        {
            if (string.IsNullOrWhiteSpace(SelectedGrpName))
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, Lngstr.Select_Group_To_Rename, IconType.Error);
                return;
            }
            if(SelectedGrpName.Equals(UFTConstants.AdminGrpName) && NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Admin)
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, UFTConstants.CannotRenameAdminGrpMsg, IconType.Error);
                return;
            }

            // ResetBtns must run first, because it blanks prevSelectedGroup and EnteredGrpName,
            // which are set just below.
            ResetBtns(true);
            prevSelectedGroup = SelectedGrpName;
            EnteredGrpName = SelectedGrpName;
            watchGrpWin.txtBox_WatchGrpName.Focus();
        }

        /// <summary>
        /// Reloads the instruction data from the user's index-pairs file. All instruction state is
        /// cleared first, so the lists stay empty when IsTreeExpr is off or the file is missing or
        /// blank. Any exception, such as a first line that is not Base64 or an empty group list, is
        /// logged and leaves whatever had been parsed up to that point.
        /// </summary>
        public void OnConfigHidden()
        {
            try
            {
                _instructionStringDict.Clear();
                InstructionList.Clear();
                this._bNormalInstructionList.Clear();
                this._bIndexOptionInstructionList.Clear();
                if (!NorenStores.userData.IsTreeExpr)
                    return;
                string instructionsFilePath = System.IO.Path.Combine(UFTConstants.USER_FOLDERPATH, UFTConstants.IndexPairsFileName);
                if (!System.IO.File.Exists(instructionsFilePath)) { return; }
                String instructionFileContents = System.IO.File.ReadAllText(instructionsFilePath);
                if (string.IsNullOrWhiteSpace(instructionFileContents)) { return; }
                // Set as soon as the file has content, before parsing, so it stays true even if
                // parsing fails later.
                AddnlOptEnabled = true;
                string[]? Lines = System.IO.File.ReadAllLines(instructionsFilePath);
                if (Lines == null) return;
                // Only the first line of the file is used. It is Base64-decoded into ASCII text
                // whose own lines, split on "\n", hold the entries; backticks are then stripped
                // from each entry.
                byte[] encryptedBytes = Convert.FromBase64String(Lines[0]);
                string decryptedLines = Encoding.ASCII.GetString(encryptedBytes);
                if (string.IsNullOrWhiteSpace(decryptedLines)) return;
                Lines = decryptedLines.Split("\n", StringSplitOptions.None);
                if (Lines == null || Lines.Length == 0) return;
                for (int i = 0; i < Lines.Length; i++)
                {
                    Lines[i] = Lines[i].Replace("`", string.Empty);
                }
                foreach (string line in Lines)
                {
                    // Splits at the first "^^^" only. Example: "A^^^B^^^C" gives "A" and "B^^^C".
                    // A line without the delimiter gives itself and an empty string, which fails
                    // the blank check below.
                    string[] splitArray = SplitStringAtDelimiter(line, "^^^");

                    // Check if the split array has at least two elements
                    if (splitArray != null || splitArray.Length >= 2)
                    {
                        if (!string.IsNullOrWhiteSpace(splitArray[0]) && !string.IsNullOrWhiteSpace(splitArray[1]))
                        {
                            string instr_;
                            string symname;
                            // Names that carry UFTConstants.IndexInstrPrefix have every occurrence
                            // of the prefix removed and go to the index list only. All other names
                            // go to the normal list and straight into InstructionList. In both
                            // cases a name already in _instructionStringDict is skipped.
                            if (splitArray[0].StartsWith(UFTConstants.IndexInstrPrefix))
                            {
                                instr_ = splitArray[0].Replace(UFTConstants.IndexInstrPrefix, string.Empty);
                                symname = splitArray[1];
                                if (_instructionStringDict.ContainsKey(instr_))
                                {
                                    continue;
                                }
                                this._bIndexOptionInstructionList.Add(instr_);
                            } 
                            else
                            {
                                instr_ = splitArray[0];
                                symname = splitArray[1];
                                if (_instructionStringDict.ContainsKey(instr_))
                                {
                                    continue;
                                }
                                this._bNormalInstructionList.Add(instr_);
                                this.InstructionList.Add(instr_);
                            }
                            // Stores the text after the first delimiter. Example: "P^^^Q^^^R"
                            // stores "Q^^^R" under P, which cmdAddToExistingBtnClk later reads as
                            // symbol Q with the index flag set.
                            _instructionStringDict.Add(instr_, symname);
                        }
                    }
                }
                // Defaults the add target to the first group.
                SelAddnlGrpName = GrpNamesList[0];
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Adds scrips that match the current criteria to the group in SelAddnlGrpName. It reads
        /// the scrip picked in addScrip_Ctrl and each criterion, resolves a symbol name from the
        /// chosen instruction and validates the target. It then builds the list through
        /// ScripsStore.GetMWS, asks for confirmation showing the count, and feeds the list into the
        /// target window. Any exception ends in the instrument-missing message.
        /// </summary>
        void cmdAddToExistingBtnClk()
        {
            try
            {
                #region VALIDATIONS
                MarketWatchItem? mwItem = watchGrpWin.addScrip_Ctrl.GetSelectedScrip();
                String? exchInput = mwItem?.Exchange;
                // A checked "all" box passes null for that criterion. Reading each chkAll property
                // here also refreshes the matching combo's visibility.
                String? instrInput = chkAllInstr ? null : mwItem?.InstrumentName;
                String? symInput = chkAllSym ? null : mwItem?.SymbolName;
                String? optionInput = chkAllOp ? null : watchGrpWin.addScrip_Ctrl.cbOptType?.SelectedItem?.ToString();
                String? strikeInput = chkAllStrike ? null : watchGrpWin.addScrip_Ctrl.cbStrikePrice?.SelectedItem?.ToString();
                String? expiryInput = chkAllExp ? null : watchGrpWin.addScrip_Ctrl.cbExpiryDate?.SelectedItem?.ToString();
                String? symName = null;
                bool isIndex = false;
                // The stored text is the symbol name. If it still contains "^^^", the part before
                // the first one is the symbol and isIndex is set. An instruction missing from the
                // dictionary throws and reaches the catch below.
                if (SelectedInstruction != null)
                {
                    symName = _instructionStringDict[SelectedInstruction];
                    if (_instructionStringDict[SelectedInstruction].Contains("^^^"))
                    {
                        string[]? splitStrings = _instructionStringDict[SelectedInstruction].Split(new[] { "^^^" }, StringSplitOptions.RemoveEmptyEntries);
                        if (splitStrings == null || splitStrings.Length == 0) return;
                        symName = splitStrings[0];
                        isIndex = true;
                    }
                }
                // The name is blank when no instruction is selected or its stored text is blank.
                if (string.IsNullOrWhiteSpace(symName))
                {
                    watchGrpWin.cbx_Instruction.Focus();
                    UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{Lngstr.Instrument} {Lngstr.Doesn_t} {Lngstr.Exists}", IconType.Error);
                    return;
                }
                if (string.IsNullOrWhiteSpace(SelAddnlGrpName))
                {
                    watchGrpWin.cbx_Group.Focus();
                    UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{UFTConstants.GroupLabel} {Lngstr.Doesn_t} {Lngstr.Exists}", IconType.Error);
                    return;
                }


                //Restrict addition to the reserved groups
                if ((SelAddnlGrpName == UFTConstants.AdminGrpName) || (SelAddnlGrpName == UFTConstants.ReservedGrpName))
                {
                    UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{Lngstr.Group} {SelAddnlGrpName} {Lngstr.Doesn_t} {Lngstr.Exists}", IconType.Error);
                    return;
                }

                List<MarketWatchItem> mwToSend = null;

                // Index path: a selected index is required. Its token specifiers from
                // MarketWatchStore.TokenDict are resolved to scrips, skipping any for which
                // GetMatchingScrip returns null. An index name absent from TokenDict leaves the
                // token list empty.
                if (bToggleChk == true)
                {
                    if (SelIndxName == null)
                    {
                        watchGrpWin.cmbInstrType.Focus();
                        UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, UFTConstants.SelectIndexMsg, IconType.Error);
                        return;
                    }
                    List<MarketWatchItem> mwItemTokens = new List<MarketWatchItem>();

                    if (MarketWatchStore.TokenDict.ContainsKey(SelIndxName.publishName))
                    {
                        List<string> tokenList = MarketWatchStore.TokenDict[SelIndxName.publishName].tokenSpecifiers;
                        if (tokenList != null && tokenList != null && tokenList.Count > 0)
                        {
                            foreach (var spf in tokenList)
                            {
                                var m = ScripsStore.GetMatchingScrip(spf);
                                if (m != null)
                                    mwItemTokens.Add(m);
                            }
                        }
                    }

                    // SelectedInstruction is non-null here, because a null one leaves symName
                    // blank and returns above. indexType is true when the instruction name
                    // contains "Index" in any case.
                    bool indexType = SelectedInstruction.IndexOf("Index", StringComparison.OrdinalIgnoreCase) >= 0;
                    mwToSend = ScripsStore.GetMWS(symName, mwItemTokens, isIndex, indexType);
                }
                else
                {
                    // Normal path: passes the exchange of the picked scrip and the five criteria,
                    // with null wherever "all" is checked.
                    mwToSend = ScripsStore.GetMWS(symName, exchInput, symInput, instrInput, optionInput, strikeInput, expiryInput, isIndex);
                }
                #endregion
                // An empty result returns focus to the scrip search and shows an invalid-scrip
                // message.
                if (mwToSend == null || mwToSend.Count == 0)
                {
                    watchGrpWin.addScrip_Ctrl.FocusScripSearch();
                    UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, Lngstr.Invalid_scrip, IconType.Error);
                    return;
                }
                // A return value of 1 is taken as OK. Only then are the scrips fed to the target,
                // and only when its window is registered under the upper-case name.
                if ((UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Query_for_Addition, $"{Lngstr.Address_to} {Lngstr.WatchList} '{SelAddnlGrpName}' : {mwToSend.Count} {UFTConstants.AddQuerySuffix}", MsgBoxButtons.OKCancel, IconType.Information)) == 1)
                {
                    if (NorenStores.HashdocWindow.ContainsKey(SelAddnlGrpName.ToUpper()))
                    {
                        var mw = (MarketWatch)NorenStores.HashdocWindow[SelAddnlGrpName.ToUpper()];
                        if (mw != null) mw.AddScripWFeed(mwToSend);
                        watchGrpWin.addScrip_Ctrl.FocusScripSearch();
                    }
                }              
            }
            catch
            {
                UFT_Helper.ShowMessageBox(watchGrpWin, Lngstr.Failure, $"{Lngstr.Instrument} {Lngstr.Doesn_t} {Lngstr.Exists}", IconType.Error);
            }
        }

        /// <summary>
        /// Splits input into the text before and after the first delimiter, so the result always
        /// has two elements. Example with "^^^": "X^^^Y" gives "X" and "Y".
        /// </summary>
        string[] SplitStringAtDelimiter(string input, string delimiter)
        {
            // Find the index of the first occurrence of the delimiter
            int delimiterIndex = input.IndexOf(delimiter);
            if (delimiterIndex == -1)
            {
                // Delimiter not found, return the original string in the first element
                return new string[] { input, string.Empty };
            }

            // Split the string into two parts: before and after the delimiter
            string beforeDelimiter = input.Substring(0, delimiterIndex);
            string afterDelimiter = input.Substring(delimiterIndex + delimiter.Length);

            return new string[] { beforeDelimiter, afterDelimiter };
        }

        /// <summary>
        /// Returns true when the index-pairs file exists in the user folder and is not blank. It
        /// applies the same file checks as OnConfigHidden, without the IsTreeExpr check and without
        /// parsing.
        /// </summary>
        public bool IfIndexPairsFileExists()
        {
            string instructionsFilePath = System.IO.Path.Combine(UFTConstants.USER_FOLDERPATH, UFTConstants.IndexPairsFileName);
            if (!System.IO.File.Exists(instructionsFilePath)) { return false; }
            String instructionFileContents = System.IO.File.ReadAllText(instructionsFilePath);
            if (string.IsNullOrWhiteSpace(instructionFileContents)) { return false; }
            return true;
        }
        #endregion
    }
}
