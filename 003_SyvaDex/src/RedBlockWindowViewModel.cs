/*
 * Backs a window where a user places, lists and removes risk blocks. The user picks who is blocked
 * (a profile, a single entity, or everyone) and filters: block type, order type, product and side,
 * plus an optional scrip whose parts can each be widened to "all". GetRiskBlockCriteria turns
 * these choices into a BlockCriteria, and ReqBroker sends it to add, view or delete blocks.
 * Replies arrive off the UI thread, are moved onto it through the dispatcher, and become rows in
 * BlockList. The expiry-date flags are recomputed from several setters and from the exchange
 * callback, so the order in which the user changes inputs affects their final state.
 */
using DevExpress.Xpf.Grid;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static System.Windows.Forms.AxHost;

namespace SyvaDex
{
    public sealed class RedBlockWindowViewModel : BaseWinViewModel
    {
        #region Contructor

        /// <summary>
        /// The view model reads and drives the window's controls directly (scrip picker, grid,
        /// remarks box, popup button), so the window must be non-null; the constructor dereferences
        /// it right away.
        /// </summary>
        private readonly RedBlockWindow _redblockwindow;
        /// <summary>
        /// Counter tagging block-list fetches. Each OnClickViewBlockList call increments it and
        /// sends its decimal text as the request id; FetchBlockList drops replies whose id no
        /// longer matches.
        /// </summary>
        int mid;
        /// <summary>
        /// Builds the commands and choice lists. Each filter list starts with "ALL", so Clear can
        /// reset by picking index 0, and GetRiskBlockCriteria treats "ALL" as leaving that field
        /// unset.
        /// </summary>
        public RedBlockWindowViewModel(RedBlockWindow redblockwindow)
        {
            _redblockwindow = redblockwindow;
            cmdClickBlock = new RelayCommand(OnClickBlock);
            cmdClickUnblock = new RelayCommand(OnClickUnblock);
            cmdClickViewBlock = new RelayCommand(OnClickViewBlock);
            cmdClickViewBlockList = new RelayCommand(OnClickViewBlockList);

            BlockTypes = new ObservableCollection<string>();
            BlockList = new ObservableCollection<BlockListGridData>();
            OrderTypes = new List<string>();
            ProdList = new List<string>();
            TransTypes = new List<string>();
            ExpiryDateList = new ObservableCollection<string>();

            // These strings match the type names OnClickViewBlockList sends. BlockTypes[0] ("ALL")
            // is the default Clear restores.
            BlockTypes.Add("ALL");
            BlockTypes.Add("SQROFF");
            BlockTypes.Add("NSQROFF");
            BlockTypes.Add("INTRSQR"); //Intra Square Off

            // GetRiskBlockCriteria sends "B" for BUY and "S" for any other value that is not
            // "ALL".
            TransTypes.Add("ALL");
            TransTypes.Add("BUY");
            TransTypes.Add("SELL");

            OrderTypes.Add("ALL");
            ProdList.Add("ALL");

            // Regular-mode order types, appended after "ALL", so "ALL" stays at index 0.
            OrderTypes.AddRange(NorenStores.userData.GetOrderTypes(UFTConstants.OrderMode.Regular, string.Empty, string.Empty));
            ProdList.AddRange(NorenStores.userData.EnabledProdTypes);

            // The backing field already starts false, so this assignment returns early and touches
            // none of the expiry flags.
            CheckScripWise = false;
            // The entity-changed callback keeps Exchange and the expiry flags in step with the
            // scrip picker. The selection callback stores the chosen entity's id and type.
            _redblockwindow.etvBlockFilter.SetEntityChangedCallBack(OnMarketWatchSelectionChanged);
            _redblockwindow.etvBlockFilter.SetSelectionCallback(SetEntityIDTypeNValue);
        }
        #endregion

        #region Fields
        /// <summary>
        /// True means the block targets a profile (SelectedProfile); false means a single entity
        /// (SelectedEntityId). Both CaptureInputData and GetRiskBlockCriteria branch on it, and
        /// neither consults it when IsAllEntityProfile is set.
        /// </summary>
        public bool CheckBlockMode
        {
            get => _blockMode;
            set
            {
                if (_blockMode == value) return;
                _blockMode = value;
                OnPropertyChanged("Block");
            }
        }

        private bool _blockMode;
        public bool _bchkAllExch;
        public bool _instrumentWise;
        public bool _chkAllSym;
        public bool _chkAllOp;
        public bool _chkAllStrike;
        public bool _chkAllExp;
        private bool _checkScripWise;

        /// <summary>
        /// When true, GetRiskBlockCriteria leaves the exchange out of the criteria, and the
        /// currency tab control is told to hide. Turning it on while the other five "all" flags are
        /// already on sets expDate2Enabled, whose setter then forces chkexpDate1Enabled to false.
        /// </summary>
        public bool chkAllExch
        {
            get => _bchkAllExch;
            set
            {
                if (_bchkAllExch == value) return;
                _bchkAllExch = value;
                OnPropertyChanged("BchkAllExch");
                _redblockwindow.AddScripControl.showCurrencyTabControl(!_bchkAllExch);

                // The same six-flag test appears in each "all" setter, so only the flag switched
                // on last can meet it. Turning a flag off never resets expDate2Enabled here.
                if (_bchkAllExch && chkAllInstr && chkAllSym && chkAllStrike && chkAllOp && chkAllExp)
                {
                    expDate2Enabled = true;
                }
            }
        }

        /// <summary>
        /// When true, the instrument name is not sent and the instrument combo is hidden.
        /// </summary>
        public bool chkAllInstr
        {
            get => _instrumentWise;
            set
            {
                if (_instrumentWise == value) return;
                _instrumentWise = value;
                OnPropertyChanged("InstrumentWise");
                _redblockwindow.AddScripControl.ShowcbInstrCombo(!_instrumentWise);
                if (_instrumentWise && chkAllExch && chkAllSym && chkAllStrike && chkAllOp && chkAllExp)
                {
                    expDate2Enabled = true;
                }
            }
        }

        /// <summary>
        /// When true, the symbol name is not sent and the symbol combo is hidden.
        /// </summary>
        public bool chkAllSym
        {
            get => _chkAllSym;
            set
            {
                if (_chkAllSym == value) return;
                _chkAllSym = value;
                OnPropertyChanged("ChkAllSym");
                _redblockwindow.AddScripControl.ShowcbSymCombo(!_chkAllSym);
                if (_chkAllSym && chkAllExch && chkAllInstr && chkAllStrike && chkAllOp && chkAllExp)
                {
                    expDate2Enabled = true;
                }

            }
        }

        /// <summary>
        /// When true, the option type is not sent and the option combo is hidden.
        /// </summary>
        public bool chkAllOp
        {
            get => _chkAllOp;
            set
            {
                if (_chkAllOp == value) return;
                _chkAllOp = value;
                OnPropertyChanged("ChkAllOp");
                _redblockwindow.AddScripControl.ShowcbOptionCombo(!_chkAllOp);
                if (_chkAllOp && chkAllExch && chkAllInstr && chkAllSym && chkAllStrike && chkAllExp)
                {
                    expDate2Enabled = true;
                }
            }
        }

        /// <summary>
        /// When true, the strike price is not sent and the strike combo is hidden.
        /// </summary>
        public bool chkAllStrike
        {
            get => _chkAllStrike;
            set
            {
                if (_chkAllStrike == value) return;
                _chkAllStrike = value;
                OnPropertyChanged("chkAllStrike");
                _redblockwindow.AddScripControl.ShowcbStrikeCombo(!_chkAllStrike);
                if (_chkAllStrike && chkAllExch && chkAllInstr && chkAllSym && chkAllOp && chkAllExp)
                {
                    expDate2Enabled = true;
                }
            }
        }
        /// <summary>
        /// When true, neither expiry field is set from the scrip and the expiry combo is hidden.
        /// </summary>
        public bool chkAllExp
        {
            get => _chkAllExp;
            set
            {
                if (_chkAllExp == value) return;
                _chkAllExp = value;
                OnPropertyChanged("chkAllExp");
                _redblockwindow.AddScripControl.ShowcbExpDateCombo(!_chkAllExp);
                if (_chkAllExp && chkAllExch && chkAllInstr && chkAllSym && chkAllStrike && chkAllOp)
                {
                    expDate2Enabled = true;
                }
            }
        }
        /// <summary>
        /// Switches the criteria from a general block to one narrowed by the scrip chosen in the
        /// picker. Turning it on with SPREAD selected shows the expiry section with leg 1 chosen.
        /// Any other change hides the section and disables leg 2. Unlike the SelectedOrderType
        /// setter, this path does not look at the exchange.
        /// </summary>
        public bool CheckScripWise
        {
            get => _checkScripWise;
            set
            {
                if (_checkScripWise == value) return;

                // Only the true-to-false transition clears the picker's exchange selection, and it
                // does so before the field changes.
                if (_checkScripWise && !value)
                    _redblockwindow.AddScripControl.RemoveAllExchSelect();

                _checkScripWise = value;
                OnPropertyChanged("UseScrip");

                if (_checkScripWise == true && string.Equals(SelectedOrderType, "SPREAD"))
                {
                    isExpDateVisible = true;
                    isExpDate1 = true;
                    isExpDate2 = false;
                    expDate2Enabled = true;
                }
                else
                {
                    isExpDateVisible = false;
                    expDate2Enabled = false;
                }

            }
        }

        /// <summary>
        /// Sent as ComProfileName or ProfileName depending on IsComProfile, and only when block
        /// mode is on.
        /// </summary>
        public string SelectedProfile
        {
            get => _selectedProfile;
            set
            {
                if (string.Equals(_selectedProfile, value, StringComparison.Ordinal)) return;
                _selectedProfile = value;
                OnPropertyChanged("UserTyping");
            }
        }
        private string _selectedProfile;

        /// <summary>
        /// Read from the store on every access; Clear reads it twice (count and first item).
        /// </summary>
        public ObservableCollection<string> ProfileNames => NorenStores.redProfilesStore.Profiles();

        /// <summary>
        /// Copied unchanged into BlockCriteria.BlockType.
        /// </summary>
        public string SelectedBlockType
        {
            get => _selectedBlkType;
            set
            {
                if (string.Equals(_selectedBlkType, value, StringComparison.Ordinal)) return;
                _selectedBlkType = value;
                OnPropertyChanged("SelectedBlkType");
            }
        }
        private string _selectedBlkType;

        public ObservableCollection<string> BlockTypes
        {
            get => _blockTypes;
            set
            {
                if (Equals(_blockTypes, value)) return;
                _blockTypes = value;
                OnPropertyChanged("BlockTypes");
            }
        }
        private ObservableCollection<string> _blockTypes;

        /// <summary>
        /// This flag and the next three choose which block-type lists OnClickViewBlockList
        /// requests. Several can be checked at once; each sends its own request, and all replies
        /// accumulate in BlockList.
        /// </summary>
        public bool viewAllBlks
        {
            get => _viewAll;
            set
            {
                if (_viewAll == value) return;
                _viewAll = value;
                OnPropertyChanged("ViewAll");
            }
        }

        public bool viewSqroff
        {
            get => _viewSqroff;
            set
            {
                if (_viewSqroff == value) return;
                _viewSqroff = value;
                OnPropertyChanged("ViewSqroff");
            }
        }

        public bool viewNonSqrOff
        {
            get => _viewNonSqrOff;
            set
            {
                if (_viewNonSqrOff == value) return;
                _viewNonSqrOff = value;
                OnPropertyChanged("ViewNonSqroff");
            }
        }

        public bool viewIntraSqrOff
        {
            get => _viewIntraSqrOff;
            set
            {
                if (_viewIntraSqrOff == value) return;
                _viewIntraSqrOff = value;
                OnPropertyChanged("ViewIntraSqroff");
            }
        }
        private bool _viewAll;
        private bool _viewSqroff;
        private bool _viewNonSqrOff;
        private bool _viewIntraSqrOff;
        private List<string> _prodList;
        private string _selectedProd;
        private List<string> _orderTypes;
        private ObservableCollection<string> _expiryDateList;
        private string _selectedExpDate2;
        private string _selectedOrderType;
        private List<string> _transactionTypes;
        private string _selectedTransType;
        private BlockListGridData _selectedBlockItem;
        private ObservableCollection<BlockListGridData> _blockList;
        private string _remarksText;

        public List<string> ProdList
        {
            get => _prodList;
            set
            {
                if (Equals(_prodList, value)) return;
                _prodList = value;
                OnPropertyChanged("ProdList");
            }
        }

        /// <summary>
        /// Unless it is "ALL", converted with ExchProd_Data.ConvertProduct for the REST form before
        /// being sent.
        /// </summary>
        public string SelectedProduct
        {
            get => _selectedProd;
            set
            {
                if (string.Equals(_selectedProd, value, StringComparison.Ordinal)) return;
                _selectedProd = value;
                OnPropertyChanged("SelectedProd");
            }
        }

        public List<string> OrderTypes
        {
            get => _orderTypes;
            set
            {
                if (Equals(_orderTypes, value)) return;
                _orderTypes = value;
                OnPropertyChanged("OrderTypes");
            }
        }

        /// <summary>
        /// Filled by FillExpiryDate for the selected scrip; it is the source of the second-leg
        /// date.
        /// </summary>
        public ObservableCollection<string> ExpiryDateList
        {
            get => _expiryDateList;
            set
            {
                if (Equals(_expiryDateList, value)) return;
                _expiryDateList = value;
                OnPropertyChanged("ExpiryDateList");
            }
        }

        /// <summary>
        /// Second-leg expiry for spread orders. It is used only when the expiry section is visible
        /// and leg 2 is chosen.
        /// </summary>
        public string SelectedExpDate2
        {
            get => _selectedExpDate2;
            set
            {
                if (string.Equals(_selectedExpDate2, value, StringComparison.Ordinal)) return;
                _selectedExpDate2 = value;
                OnPropertyChanged("selectedExpDate2");
            }
        }
        /// <summary>
        /// A null value is ignored, so a cleared combo keeps the previous order type. The new value
        /// is stored and announced before the expiry flags are recomputed.
        /// </summary>
        public string SelectedOrderType
        {
            get => _selectedOrderType;
            set
            {
                if (string.Equals(_selectedOrderType, value, StringComparison.Ordinal)) return;
                if (value == null) return;

                try
                {
                    _selectedOrderType = value;
                    OnPropertyChanged("SelectedOrderType");

                    // Because of short-circuiting, Exchange is read only for SPREAD with
                    // scrip-wise mode on. BFO and BFO-OP keep the expiry section hidden even for
                    // spreads.
                    if (_selectedOrderType.Equals("SPREAD") && CheckScripWise && !Exchange.Equals("BFO") && !Exchange.Equals("BFO-OP"))
                    {
                        isExpDateVisible = true;
                        expDate2Enabled = true;
                        isExpDate1=true;
                        isExpDate2=false;
                    }
                    else
                    {
                        isExpDateVisible = false;
                        expDate2Enabled = false;
                    }

                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed. By then the new order type is already
                    // stored, so the selection stands even if the expiry flags were not updated.
                    UFT_Helper.LogException(ex);
                }
            }
        }

        public List<string> TransTypes
        {
            get => _transactionTypes;
            set
            {
                if (Equals(_transactionTypes, value)) return;
                _transactionTypes = value;
                OnPropertyChanged("TransactionTypes");
            }
        }

        public string SelectedTransType
        {
            get => _selectedTransType;
            set
            {
                if (string.Equals(_selectedTransType, value, StringComparison.Ordinal)) return;
                _selectedTransType = value;
                OnPropertyChanged("SelectedTransType");
            }
        }

        /// <summary>
        /// OnClickUnblock only checks that this is non-null; the rows actually unblocked come from
        /// the grid's own selected items.
        /// </summary>
        public BlockListGridData SelectedBlockItem
        {
            get => _selectedBlockItem; set
            {
                if (Equals(_selectedBlockItem, value)) return;
                _selectedBlockItem = value;
                OnPropertyChanged("SelectedBlockItem");
            }
        }
        /// <summary>
        /// Cleared before every view or list request and refilled from replies, one row per reply.
        /// </summary>
        public ObservableCollection<BlockListGridData> BlockList
        {
            get => _blockList;
            set
            {
                if (Equals(_blockList, value)) return;
                _blockList = value;
                OnPropertyChanged("BlockList");
            }
        }

        /// <summary>
        /// Sent as OrdRemarks. An empty value makes OnClickBlock ask for confirmation before
        /// sending.
        /// </summary>
        public string RemarksText
        {
            get => _remarksText;
            set
            {
                if (string.Equals(_remarksText, value, StringComparison.Ordinal)) return;
                _remarksText = value;
                OnPropertyChanged("RemarksText");
            }
        }

        public RelayCommand cmdClickBlock
        {
            get => _cmdClickBlock;
            set
            {
                if (Equals(_cmdClickBlock, value)) return;
                _cmdClickBlock = value;
                OnPropertyChanged("cmdClickBlock");
            }
        }

        public RelayCommand cmdClickUnblock
        {
            get => _cmdClickUnblock;
            set
            {
                if (Equals(_cmdClickUnblock, value)) return;
                _cmdClickUnblock = value;
                OnPropertyChanged("cmdClickUnblock");
            }
        }

        public RelayCommand cmdClickViewBlockList
        {
            get => _cmdClickViewBlockList;
            set
            {
                if (Equals(_cmdClickViewBlockList, value)) return;
                _cmdClickViewBlockList = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        public RelayCommand cmdClickViewBlock
        {
            get => _cmdClickViewBlock;
            set
            {
                if (Equals(_cmdClickViewBlock, value)) return;
                _cmdClickViewBlock = value;
                OnPropertyChanged("OnOrderBook");
            }
        }
        private string _selectedEntity = string.Empty;
        /// <summary>
        /// Holds the description text of an EntityType, not the enum value. GetRiskBlockCriteria
        /// compares this text with each type's description to decide which criteria field receives
        /// the id.
        /// </summary>
        public string SelectedEntityType
        {
            get => _selectedEntity;
            set
            {
                if (string.Equals(_selectedEntity, value, StringComparison.Ordinal)) return;
                _selectedEntity = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        private string _selectedEntityId;
        public string SelectedEntityId
        {
            get => _selectedEntityId;
            set
            {
                if (string.Equals(_selectedEntityId, value, StringComparison.Ordinal)) return;
                _selectedEntityId = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// True when the spread expiry section is shown. GetRiskBlockCriteria applies the
        /// second-leg date only while this is true.
        /// </summary>
        public bool isExpDateVisible
        {
            get => _isExpDateVisible;
            set
            {
                if (_isExpDateVisible == value) return;
                _isExpDateVisible = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// Leg 1 chosen: the spread expiry comes from the scrip itself.
        /// </summary>
        public bool isExpDate1
        {
            get => _isExpDate1;
            set
            {
                if (_isExpDate1 == value) return;
                _isExpDate1 = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// Leg 2 chosen: the spread expiry comes from SelectedExpDate2.
        /// </summary>
        public bool isExpDate2
        {
            get => _isExpDate2;
            set
            {
                if (_isExpDate2 == value) return;
                _isExpDate2 = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// Public wrapper over _exp2Enabled. It also raises a change for chkexpDate1Enabled,
        /// because that property's value is derived from this one.
        /// </summary>
        public bool _expDate2Enabled
        {
            get => _exp2Enabled;
            set
            {
                if (_exp2Enabled == value) return;
                _exp2Enabled = value;
                OnPropertyChanged("OnOrderBook");
                OnPropertyChanged("chkexpDate1Enabled");
            }
        }

        /// <summary>
        /// Setting this also sets chkexpDate1Enabled to the same value, unless all six "all" flags
        /// are on; then leg 1 is forced off. Example: with all six on, setting true leaves leg 2
        /// enabled and leg 1 disabled.
        /// </summary>
        public bool expDate2Enabled
        {
            get => _expDate2Enabled;
            set
            {
                if (expDate2Enabled == value) return;
                _expDate2Enabled = value;
                chkexpDate1Enabled = value;
                if (chkAllExch && chkAllInstr && chkAllSym && chkAllOp && chkAllStrike && chkAllExp)
                {
                    chkexpDate1Enabled = false;
                }
                OnPropertyChanged("OnOrderBook");
            }
        }
        public bool _chkexpDate1Enabled
        {
            get => _chkExp1Enabled;
            set
            {
                if (_chkExp1Enabled == value) return;
                _chkExp1Enabled = value;
                OnPropertyChanged("OnOrderBook");
                OnPropertyChanged("chkexpDate1Enabled");


            }
        }
        /// <summary>
        /// The setter ignores the assigned value and copies expDate2Enabled instead, then forces
        /// false when all six "all" flags are on. Example: with leg 2 enabled and any flag off,
        /// assigning false still leaves this true.
        /// </summary>
        public bool chkexpDate1Enabled
        {
            get => _chkexpDate1Enabled;
            set
            {
                if (chkexpDate1Enabled == value) return;
                _chkexpDate1Enabled = expDate2Enabled;
                if (chkAllExch && chkAllInstr && chkAllSym && chkAllOp && chkAllStrike && chkAllExp)
                {
                    _chkexpDate1Enabled = false;
                }
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// Segment chosen in the scrip picker, set by OnMarketWatchSelectionChanged. It stays null
        /// until a segment is picked.
        /// </summary>
        public string Exchange
        {
            get => _exchange;
            set
            {
                if (string.Equals(_exchange, value, StringComparison.Ordinal)) return;
                _exchange = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        public bool IsEntityEnabled
        {
            get => _isEntityEnabled;
            set
            {
                if (_isEntityEnabled == value) return;
                _isEntityEnabled = value;
                OnPropertyChanged("OnOrderBook");
            }
        }

        /// <summary>
        /// When true, CaptureInputData skips the profile and entity checks, GetRiskBlockCriteria
        /// sets no owner field, and entity input is disabled. When false, entity input is
        /// re-enabled.
        /// </summary>
        public bool IsAllEntityProfile
        {
            get => _isAllEntityProfile;
            set
            {
                if (_isAllEntityProfile == value)
                    return;
                _isAllEntityProfile = value;
                OnPropertyChanged("OnOrderBook");

                if (IsAllEntityProfile)
                {
                    IsEntityEnabled = false;
                }
                else
                {
                    IsEntityEnabled = true;
                }
            }
        }

        public bool IsComProfile
        {
            get => _isComProfile;
            set
            {
                if (_isComProfile == value) return;
                _isComProfile = value;
                OnPropertyChanged("OnOrderBook");
            }
        }
        private RelayCommand _cmdClickBlock;
        private RelayCommand _cmdClickUnblock;
        private RelayCommand _cmdClickViewBlockList;
        private RelayCommand _cmdClickViewBlock;
        private bool _isExpDateVisible;
        private bool _exp2Enabled;
        private bool _isExpDate1;
        private bool _isExpDate2;
        private bool _chkExp1Enabled;
        private string _exchange;
        /// <summary>
        /// Starts true to match IsAllEntityProfile starting false.
        /// </summary>
        private bool _isEntityEnabled = true;
        public bool _isAllEntityProfile;
        private bool _isComProfile;

        #endregion
        #region Methods
        /// <summary>
        /// Runs when the picker's selection changes. An empty exchange returns before anything is
        /// touched. For SPREAD the expiry section is shown. BFO and BFO-OP disable leg 2; other
        /// segments enable it if the section is visible.
        /// </summary>
        public void OnMarketWatchSelectionChanged()
        {
            if (string.IsNullOrEmpty(_redblockwindow.AddScripControl.GetSelectedExch()))
                return;
            Exchange = _redblockwindow.AddScripControl.GetSelectedExch();
            if (string.IsNullOrEmpty(Exchange))
                return;
            if (!string.IsNullOrEmpty(SelectedOrderType) && SelectedOrderType.Equals("SPREAD"))
            {
                isExpDateVisible = true;
            }

            if ((Exchange.Equals("BFO") || Exchange.Equals("BFO-OP"))) //disable exp2 if the exchange is bfo
            {
                expDate2Enabled = false;
            }
            else
            {
                if (isExpDateVisible)
                    expDate2Enabled = true;
            }

            // This runs after the BFO check and can override it. Example: BFO, SPREAD and all six
            // "all" flags on leaves leg 2 enabled.
            if (chkAllExch && chkAllInstr && chkAllSym && chkAllOp && chkAllStrike && chkAllExp && isExpDateVisible)
            {
                expDate2Enabled = true;
            }
        }

        /// <summary>
        /// Clears the list first, so stale dates disappear even when no scrip is selected. It then
        /// asks the scrip database for expiries by exchange, symbol, instrument and option type,
        /// and selects the first one. A null result leaves the list empty and SelectedExpDate2
        /// unchanged.
        /// </summary>
        public void FillExpiryDate()
        {
            ExpiryDateList.Clear();
            if (_redblockwindow != null)
            {
                var item = _redblockwindow.AddScripControl.GetSelectedScrip();
                if (item != null)
                {
                    _redblockwindow.AddScripControl.ProcessGlobalScripStore(item);
                    List<string> expDateList = NorenStores.scripsDb.GetExpiryDates(
                        item.Exchange, item.ScripInfo.SymbolName, item.ScripInfo.InstrumentName, item.ScripInfo.OptionType);
                    if (expDateList == null)
                        return;
                    foreach (var item1 in expDateList)
                    {
                        // Inserting at Count appends, so the database order is kept.
                        ExpiryDateList.Insert(ExpiryDateList.Count, item1);
                    }

                    if (ExpiryDateList.Count > 0)
                    {
                        SelectedExpDate2 = ExpiryDateList[0];
                    }
                }
            }
        }

        /// <summary>
        /// Resets the form to its defaults. OrderTypes and ProdList get their index-0 "ALL"
        /// entries; BlockTypes[0] is safe to read because the constructor always adds four entries.
        /// </summary>
        public void Clear()
        {
            BlockList.Clear();
            SelectedEntityType = string.Empty;
            SelectedEntityId = null;
            if (ProfileNames.Count > 0)
            {
                SelectedProfile = ProfileNames[0];
            }
            SelectedTransType = "ALL";
            SelectedBlockType = BlockTypes[0];
            if (OrderTypes.Count > 0)
            {
                SelectedOrderType = OrderTypes[0];
            }

            if (ProdList.Count > 0)
            {
                SelectedProduct = ProdList[0];
            }

            RemarksText = string.Empty;
            _redblockwindow.AddScripControl.RemoveAllExchSelect();

            // Each reset goes through its setter, so any combo hidden by an "all" flag is shown
            // again.
            chkAllExch = false;
            chkAllInstr = false;
            chkAllSym = false;
            chkAllOp = false;
            chkAllStrike = false;
            chkAllExp = false;
            IsAllEntityProfile = false;
            // Set explicitly because, when IsAllEntityProfile was already false, its setter
            // returned early and did not re-enable entity input.
            IsEntityEnabled = true;
        }

        /// <summary>
        /// Stores the description text of the type rather than the enum value, because
        /// GetRiskBlockCriteria matches on that text.
        /// </summary>
        public void SetEntityIDTypeNValue(EntityType entityType, string entityValue)
        {
            SelectedEntityId = entityValue;
            SelectedEntityType = MilaBex.NorenConstants.GetDescription(entityType);
        }

        /// <summary>
        /// Validates the inputs, optionally confirms empty remarks, sends the add request, then
        /// refreshes the list after a 2000 ms delay by running the same handler as the list button.
        /// </summary>
        private void OnClickBlock()
        {
            MarketWatchItem item = null;

            if (!CaptureInputData(ref item))
                return;

            if (string.IsNullOrEmpty(RemarksText))
            {
                int result = UFT_Helper.ShowMessageBox(null, "Confirm", "Remarks are empty. Do you want to skip remarks?", MsgBoxButtons.YesNo, IconType.Warning, true, string.Empty);
                // Any result other than 1 puts focus on the remarks box and sends nothing.
                if (result != 1)
                {
                    _redblockwindow.RemarksText_InputControl.Focus();
                    return;
                }
            }

            MilaBex.ReqBroker.SendAddRiskBlock(GetRiskBlockCriteria(item));
            NotifyManager.NotifyLog("Blocking the input info...", false);
            // The refresh needs at least one of the four view flags checked; otherwise
            // OnClickViewBlockList opens the popup and reports a failure instead.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(2000, OnClickViewBlockList);
        }

        /// <summary>
        /// Returns false when the owner is missing (profile in block mode, entity id otherwise),
        /// with a message box. It also returns false, with no message, when scrip-wise mode has no
        /// scrip. The item is filled only in scrip-wise mode and stays null otherwise.
        /// </summary>
        private bool CaptureInputData(ref MarketWatchItem item)
        {
            if (!IsAllEntityProfile)
            {
                if (CheckBlockMode)
                {
                    if (string.IsNullOrEmpty(SelectedProfile))
                    {
                        UFT_Helper.ShowMessageBox(null, "Incomplete Input", "Select profile", IconType.Error);
                        return false;
                    }
                }
                else
                {
                    if (string.IsNullOrEmpty(SelectedEntityId))
                    {
                        UFT_Helper.ShowMessageBox(null, "Incomplete Input", "Select Entity", IconType.Error);
                        return false;
                    }
                }
            }

            if (CheckScripWise)
            {
                item = _redblockwindow.AddScripControl.GetSelectedScrip();
                if (item == null)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// With no view flag checked, it opens the button's popup after 150 ms and logs a failure.
        /// Otherwise it clears the grid, increments mid and sends one request per checked flag, all
        /// tagged with the same mid. Example: mid 4 becomes 5; ALL and SQROFF each send "5", and a
        /// late reply tagged "4" is dropped.
        /// </summary>
        private void OnClickViewBlockList()
        {
            if (!viewAllBlks && !viewSqroff && !viewNonSqrOff && !viewIntraSqrOff)
            {
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(150, () =>
                {
                    ((DevExpress.Xpf.Core.DropDownButtonBase)_redblockwindow.ClickButton).IsPopupOpen = true;
                });
                NotifyManager.NotifyFailedLog("Select one of the options", false);
                return;
            }

            BlockList.Clear();
            mid++;
            if (viewAllBlks)
            {
                MilaBex.ReqBroker.SendReq_GetRedBlockList(Recv_FetchBlockList, "ALL", mid);
            }
            if (viewSqroff)
            {
                MilaBex.ReqBroker.SendReq_GetRedBlockList(Recv_FetchBlockList, "SQROFF", mid);
            }

            if (viewNonSqrOff)
            {
                MilaBex.ReqBroker.SendReq_GetRedBlockList(Recv_FetchBlockList, "NSQROFF", mid);
            }

            if (viewIntraSqrOff)
            {
                MilaBex.ReqBroker.SendReq_GetRedBlockList(Recv_FetchBlockList, "INTRSQR", mid);
            }
        }

        /// <summary>
        /// Uses the same validation and criteria as blocking but sends a view request. Replies
        /// arrive through SetUnblockNotificationParams and the untagged FetchBlockList overload, so
        /// they are not filtered by mid.
        /// </summary>
        private void OnClickViewBlock()
        {
            BlockCriteria request = null;
            MarketWatchItem item = null;

            if (!CaptureInputData(ref item))
                return;

            request = GetRiskBlockCriteria(item);
            BlockList.Clear();
            MilaBex.ReqBroker.SendViewRiskBlock(SetUnblockNotificationParams, request);
        }

        /// <summary>
        /// Decodes the request id as ASCII and compares it with mid's decimal text. Example: with
        /// mid at 12, only replies whose id bytes read "12" are added.
        /// </summary>
        public void FetchBlockList(BlockCriteria args, byte[] reqId)
        {
            if (Encoding.ASCII.GetString(reqId) != mid.ToString())
                return;

            BlockListGridData row = new BlockListGridData(args);
            BlockList.Add(row);
        }

        /// <summary>
        /// No request-id filtering: every reply passed in becomes a row.
        /// </summary>
        public void FetchBlockList(BlockCriteria args)
        {
            BlockListGridData row = new BlockListGridData(args);
            BlockList.Add(row);
        }

        /// <summary>
        /// Requires a non-empty list and a selected item, then asks for confirmation. It unblocks
        /// every row selected in the grid, not just SelectedBlockItem.
        /// </summary>
        private void OnClickUnblock()
        {
            if (BlockList.Count == 0 || SelectedBlockItem == null)
            {
                UFT_Helper.ShowMessageBox(null, "Incomplete Input", "Please select risk block to unblock", IconType.Error);
                return;
            }

            int result = UFT_Helper.ShowMessageBox(null, "Confirm", "Do you want to unblock this input", MsgBoxButtons.YesNo, IconType.Warning, true, string.Empty);
            if (result == 1)
            {
                // The grid's selection is copied first, so the loop walks a fixed snapshot while
                // rows leave BlockList.
                List<object> rowsToRemove = new List<object>();

                for (int i = 0; i < ((DataControlBase)_redblockwindow.BlockList_GridControl).SelectedItems.Count; i++)
                {
                    rowsToRemove.Add(((DataControlBase)_redblockwindow.BlockList_GridControl).SelectedItems[i]);
                }

                // Now, remove each selected row from BlockList
                foreach (var rowToRemove in rowsToRemove)
                {
                    // Each row sends its own delete request and is removed locally at once,
                    // without waiting for a reply.
                    UnBlock((BlockListGridData)rowToRemove);
                    BlockList.Remove((BlockListGridData)rowToRemove);
                }
                NotifyManager.NotifyLog("Unblocking the input info...", false);

            }
        }


        /// <summary>
        /// Rows without stored criteria are skipped; otherwise the row's original criteria are sent
        /// unchanged as the delete request.
        /// </summary>
        public void UnBlock(BlockListGridData row)
        {
            if (row == null)
                return;

            var criteria = row.Criteria;
            if (criteria == null)
                return;

            MilaBex.ReqBroker.SendDeleteRiskBlock(criteria);
        }

        /// <summary>
        /// Builds the request from the form. The owner is a profile, a com profile or one entity
        /// field, or nothing when IsAllEntityProfile is set. "ALL" choices leave their field unset.
        /// In scrip-wise mode, each "all" flag keeps its part of the scrip out of the criteria.
        /// </summary>
        private OmsProtos.BlockCriteria GetRiskBlockCriteria(MarketWatchItem item)
        {
            var criteria = new OmsProtos.BlockCriteria();
            if (!IsAllEntityProfile)
            {
                if (CheckBlockMode)
                {
                    if (IsComProfile)
                    {
                        criteria.ComProfileName = SelectedProfile;
                    }
                    else
                    {
                        criteria.ProfileName = SelectedProfile;
                    }
                }
                else
                {
                    // An entity type matching none of the five descriptions sets no owner field.
                    if (SelectedEntityType == MilaBex.NorenConstants.GetDescription(EntityType.Uid))
                        criteria.AcctId = SelectedEntityId;
                    else if (SelectedEntityType == MilaBex.NorenConstants.GetDescription(EntityType.Bid))
                        criteria.BrokerId = SelectedEntityId;
                    else if (SelectedEntityType == MilaBex.NorenConstants.GetDescription(EntityType.Rid))
                        criteria.Region = SelectedEntityId;
                    else if (SelectedEntityType == MilaBex.NorenConstants.GetDescription(EntityType.Fid))
                        criteria.FamilyId = SelectedEntityId;
                    else if (SelectedEntityType == MilaBex.NorenConstants.GetDescription(EntityType.Cid))
                        criteria.UserId = SelectedEntityId;
                }
            }

            criteria.BlockType = SelectedBlockType;
            if (SelectedOrderType != "ALL")
            {
                criteria.PriceType = SelectedOrderType;
                if (SelectedOrderType.Equals("SPREAD"))
                {
                    // The second-leg date is sent only when the expiry section is visible and leg
                    // 2 is chosen.
                    if (isExpDateVisible) //if date is visible
                    {
                        if (isExpDate2)
                        {
                            criteria.ExpiryDateLeg2 = SelectedExpDate2;
                        }
                    }
                }
            }
            if (SelectedProduct != "ALL")
            {
                criteria.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.RestAPI);
            }
            if (SelectedTransType != "ALL")
            {
                // Example: "BUY" gives "B", "SELL" gives "S".
                criteria.TransType = (SelectedTransType == "BUY") ? ("B") : ("S");
            }

            criteria.OrdRemarks = RemarksText;
            if (CheckScripWise && item != null)
            {
                if (!chkAllExch)
                    criteria.ExchSeg = item.Exchange;

                if (!chkAllSym)
                    criteria.SymbolName = item.ScripInfo.OrgSymbolName;

                if (!chkAllInstr)
                {
                    if (!string.IsNullOrEmpty(item.ScripInfo.InstrumentName))
                        criteria.InstrumentName = item.ScripInfo.InstrumentName;
                }

                // Option type, strike and expiry are set only for scrips with a non-empty option
                // type. For any other scrip, no expiry is sent even when chkAllExp is off.
                if (!string.IsNullOrEmpty(item.ScripInfo.OptionType))
                {
                    if (!chkAllOp)
                        criteria.OptionType = item.ScripInfo.OptionType;

                    // A zero strike is never sent. The scrip's strike is converted from rupees to
                    // paisa using its scrip info.
                    if (item.ScripInfo.StrikePrice != 0 && !chkAllStrike)
                        criteria.StrikePrice = PriceConvertor.ConvertRupeesToPaisa(item.ScripInfo.StrikePrice, item.ScripInfo);

                    if (!string.IsNullOrEmpty(item.ScripInfo.ExpiryDate) && !chkAllExp)
                    {
                        // Non-spread orders send the scrip's own expiry in both RedDeleteExpired
                        // and ExpiryDate.
                        if (!SelectedOrderType.Equals("SPREAD")) //if not spread order
                        {
                            criteria.RedDeleteExpired = item.ScripInfo.ExpiryDate;
                            criteria.ExpiryDate = item.ScripInfo.ExpiryDate;
                        }
                        else
                        {
                            // Spread with leg 1 chosen: same as non-spread. Leg 2 chosen with the
                            // section visible: only RedDeleteExpired is set, from
                            // SelectedExpDate2. Neither leg chosen: RedDeleteExpired gets the
                            // scrip's expiry.
                            if (isExpDate1)
                            {
                                criteria.RedDeleteExpired = item.ScripInfo.ExpiryDate;
                                criteria.ExpiryDate = item.ScripInfo.ExpiryDate;
                            }
                            else if (isExpDateVisible)
                            {
                                if (isExpDate2)
                                {
                                    criteria.RedDeleteExpired = SelectedExpDate2;
                                }
                            }
                            if (!isExpDate1 && !isExpDate2)
                            {
                                criteria.RedDeleteExpired = item.ScripInfo.ExpiryDate;
                            }
                        }
                    }
                }

                // With no "all" flag on, the block targets one exact scrip. The separate
                // instrument, symbol, option, strike and expiry fields are cleared and replaced by
                // the trading symbol. ExchSeg and RedDeleteExpired are not reset, so they are
                // still sent.
                if (!chkAllExch && !chkAllInstr && !chkAllSym && !chkAllOp && !chkAllStrike && !chkAllExp)
                {
                    criteria.ResetInstrumentName();
                    criteria.ResetSymbolName();
                    criteria.ResetOptionType();
                    criteria.ResetStrikePrice();
                    criteria.ResetExpiryDate();
                    criteria.TradingSymbol = item.Trading_Symbol;
                }
            }

            return criteria;
        }

        public void OnClickDeleteAllBlocks()
        {
            if (BlockList.Count == 0)
            {
                UFT_Helper.ShowMessageBox(null, "Incomplete Input", "Nothing to delete!", IconType.Error);
                return;
            }

            UFT_Helper.ShowMessageBox(null, "INFO", "This feature is not yet complete", IconType.Information);
        }

        /// <summary>
        /// Called from the network side, so the work is moved onto the UI thread; good replies go
        /// through FetchBlockList's filter together with the request id, errors only show a
        /// notification.
        /// </summary>
        public void Recv_FetchBlockList(ProtoBuf.IExtensible collection, bool isError, byte[] reqId, byte[] reqData)
        {
            // Invoke is synchronous, so the network thread waits until the row is added; rows
            // therefore appear in arrival order.
            Application.Current.Dispatcher.Invoke(() =>
            {
                var item = collection as OmsProtos.BlockCriteria;
                if (!isError)
                {
                    FetchBlockList(item, reqId);
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Notification for Admin", "Error", LogMsgType.red);
                }
            });
        }

        /// <summary>
        /// Handles replies to OnClickViewBlock's request. With no request-id check, every
        /// successful reply adds a row on the UI thread; errors only show a notification.
        /// </summary>
        public void SetUnblockNotificationParams(ProtoBuf.IExtensible responseData, bool isResponseError, byte[] errorData, byte[] reqData)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                var item = responseData as OmsProtos.BlockCriteria;
                if (isResponseError == false)
                {
                    FetchBlockList(item);
                }
                else
                {
                    UFT_Helper.ShowLogMessage("Notification for Admin", "Error", LogMsgType.red);
                }
            });
        }
        #endregion

    }
}
