/*
 * Holds the bindable state and commands for a presets tab that edits three groups of settings: a
 * default account per exchange and transaction type, per-exchange Preci entries keyed by exchange
 * and ID, and client search and segment options. cmd_loadPref_Win_Start has to run first; it reads
 * settingsStore, then acArr_init and cmd_Init fill the exchange lists and rebuild defAcPref and
 * PreciList from NorenStores.userData. Edits change the bound collections and the UserPreference
 * and ViewPreference dictionaries shared through NorenStores. cmd_save_preference later serializes
 * those dictionaries and the scalar options back into settingsStore. Several setters cascade into
 * others, such as IsAllAcc resetting the client-selection flags.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System;
using SyvaDex.CustomControls;
using MilaBex;
using static SyvaDex.UFT_Helper;

namespace SyvaDex
{
    /// <summary>
    /// View model for the presets tab. It is created by the TabPresets it reads controls from, and
    /// it writes straight into NorenStores state.
    /// </summary>
    public sealed class TabPresetsVModel : BaseWinViewModel
    {
        /// <summary>
        /// Every command that focuses, validates or reads a search box or combo goes through this
        /// reference, so the view model cannot work apart from its owning tab.
        /// </summary>
        private TabPresets Dock_parent; // Set only at the time of instantiation of the Presets Class

        private ObservableCollection<SegExchData> _defExchData;
        private bool _IsCliSet = false;
        private string _selectedCliSet;
        private bool _showAcPref;
        private bool _AdvnPref;

        private bool _IsCli = true;
        private bool _IsCliPreci = true;
        private ObservableCollection<string> _ProIDList;

        private string _SelectedProId = string.Empty;
        private RelayCommand _cmdCliSearchFocus;

        private RelayCommand _SavePref;
        private RelayCommand _cmdShowAcPref;
        private bool _IsPro;
        private bool _IsBothSearch = true;
        private bool _IsAcId = false;
        private bool _IsAcName = false;
        /// <summary>
        /// Auto-select interval for client search. It is persisted under aayu and passed to both
        /// search box types when preferences are saved.
        /// </summary>
        long _clientAutoSelInt = 0;
        private string _selectedPcode = string.Empty;
        private ObservableCollection<string> _acDefEnabledExch;
        private ObservableCollection<string> _PreciEnExch;

        /// <summary>
        /// Public field behind acDefForExch. Writing it directly skips the setter, so
        /// acDefTransType is not rebuilt and no change notice is raised.
        /// </summary>
        public string _acDefForExch = null;
        private string _SelectedExchP;
        private bool _IsProPreci;
        private RelayCommand _SavePreciPref;
        private PreciAccItem _SelectedPreceItem = null;
        private bool _IsRoundOff = true;
        private bool _IsTruncate = false;
        private RelayCommand _cmdPreciCliSearchFocus;
        private RelayCommand _cmdPDelete;

        private bool _RoundUp = false;
        /// <summary>
        /// Starting Preci value, used for new entries until the user edits it or cmd_RowDbClick
        /// loads one from a row.
        /// </summary>
        private string _Preci = dotNetCoreUFT.LC_DX("-184317514");
        private ObservableCollection<PreciAccItem> _PreciList;
        /// <summary>
        /// Public field behind IsAllAcc. Writing it directly skips the cascade in the setter that
        /// disables client search and clears the selected account.
        /// </summary>
        public bool _IsAllAcc = false;
        private bool _IsClientSearchEnbl = true;
        private ObservableCollection<string> _acDefTransType;
        private string _acDefForTransType = null;
        private string _searchPrefix = string.Empty;

        //======================================================================================

        public TabPresetsVModel(TabPresets sender)
        {
            this.Dock_parent = sender;

            // Created here rather than in cmd_Init because the acDefForExch setter clears this
            // collection and AddPreciToList adds to PreciList, and either can run as soon as
            // bindings attach.
            this.acDefTransType = new ObservableCollection<string>();
            this.PreciList = new ObservableCollection<PreciAccItem>();

            // The command targets are all private methods, so the view can reach them only through
            // these bindable command properties.
            this.cmdSaveCliPref = new RelayCommand(SavePref_clickDef);
            this.cmdSavePreciPref = new RelayCommand(cmd_SavePreciPref);

            this.cmdShowAcPref = new RelayCommand(cmd_ShowAcPref);
            this.cmdCliSearchFocus = new RelayCommand(cmd_CliSearchFocus);
            this.cmdPreciCliSearchFocus = new RelayCommand(cmd_PreciCliSearchFocus);
            this.cmdPDelete = new RelayCommand(cmd_PDelete);
        }

        /// <summary>
        /// Owner window for every message box shown here, read from NorenWindows on each access
        /// rather than cached.
        /// </summary>
        public Window _targetWin
        {
            get => NorenStores.NorenWindows.uiSettings;
        }

        public ObservableCollection<SegExchData> defExchData
        {
            get { return _defExchData; }
            set
            {
                // Every setter in this class returns early on an equal value, so repeating a value
                // raises no change notice and skips any follow-up work the setter does.
                // Collections are compared by reference.
                if (object.Equals(this._defExchData, value)) return;
                this._defExchData = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493863"));
            }
        }

        /// <summary>
        /// Has no backing field or setter and raises no change notice. Reads and edits go through
        /// whatever collection entityStore.GetDefCliIdPrefs returns at that moment.
        /// </summary>
        public ObservableCollection<DefCliIdPref> defAcPref
        {
            get => NorenStores.entityStore.GetDefCliIdPrefs();
        }

        /// <summary>
        /// Selects the client-group source in cmd_SavePreciPref. It also forces the IsCli flag of
        /// entries built by AddPreciToList to true.
        /// </summary>
        public bool IsCliSet
        {
            get { return _IsCliSet; }
            set
            {
                if (this._IsCliSet == value) return;
                this._IsCliSet = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184296349"));
            }
        }

        public string selectedCliSet
        {
            get { return _selectedCliSet; }
            set
            {
                if (string.Equals(this._selectedCliSet, value, StringComparison.Ordinal)) return;
                this._selectedCliSet = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184296336"));
            }
        }

        /// <summary>
        /// Group names come from userData on every read. cmd_SavePreciPref looks up the chosen name
        /// in ClientGroups to expand it into members.
        /// </summary>
        public ObservableCollection<string> cliGrpNames
        {
            get => NorenStores.userData.get_ClientGroupNames();
        }

        // Customer Firm Name
        public ObservableCollection<string> srcCustFirm
        {
            get => NorenStores.entityStore.GetDealers();
        }

        // CP Code
        public string selectedPcode
        {
            get { return _selectedPcode; }

            set
            {
                if (string.Equals(this._selectedPcode, value, StringComparison.Ordinal)) return;
                this._selectedPcode = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184327890"));
            }
        }

        public bool bShowAcPref
        {
            get { return _showAcPref; }
            set
            {
                if (this._showAcPref == value) return;
                this._showAcPref = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493845"));
            }
        }

        public bool chkAdvnPref
        {
            get { return _AdvnPref; }
            set
            {
                if (this._AdvnPref == value) return;
                this._AdvnPref = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493827"));
            }
        }

        /// <summary>
        /// Dealer IDs for the current exchange, replaced whole by cmd_ProIdListUpdate whenever the
        /// dealer source is active.
        /// </summary>
        public ObservableCollection<string> ProIDList
        {
            get => _ProIDList;
            set
            {
                if (object.Equals(this._ProIDList, value)) return;
                this._ProIDList = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497397"));
            }
        }

        public string SelectedProId
        {
            get => _SelectedProId;
            set
            {
                if (string.Equals(this._SelectedProId, value, StringComparison.Ordinal)) return;
                this._SelectedProId = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497381"));
            }
        }


        public RelayCommand cmdCliSearchFocus
        {
            get { return _cmdCliSearchFocus; }
            set
            {
                if (object.Equals(this._cmdCliSearchFocus, value)) return;
                this._cmdCliSearchFocus = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493937"));
            }
        }

        /// <summary>
        /// Set to true at load unless the stored segment index is 1. No code here ever sets it back
        /// to false.
        /// </summary>
        public bool IsCli
        {
            get { return _IsCli; }
            set
            {
                if (this._IsCli == value) return;
                this._IsCli = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184336756"));
            }
        }

        public bool IsCliPreci
        {
            get { return _IsCliPreci; }
            set
            {
                if (this._IsCliPreci == value) return;
                this._IsCliPreci = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497255"));
            }
        }

        public bool IsPro
        {
            get { return _IsPro; }
            set
            {
                if (this._IsPro == value) return;
                this._IsPro = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184313401"));
            }
        }

        public bool IsBothSearch
        {
            get { return _IsBothSearch; }
            set
            {
                if (this._IsBothSearch == value) return;
                this._IsBothSearch = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493929"));
            }
        }

        public bool IsAcId
        {
            get { return _IsAcId; }
            set
            {
                if (this._IsAcId == value) return;
                this._IsAcId = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493896"));
            }
        }

        public bool IsAcName
        {
            get { return _IsAcName; }
            set
            {
                if (this._IsAcName == value) return;
                this._IsAcName = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493897"));
            }
        }

        public long clientAutoSelInt
        {
            get { return _clientAutoSelInt; }
            set
            {
                if (this._clientAutoSelInt == value) return;
                this._clientAutoSelInt = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184494012"));
            }
        }

        public ObservableCollection<string> acDefEnabledExch
        {
            get { return _acDefEnabledExch; }
            set
            {
                if (object.Equals(this._acDefEnabledExch, value)) return;
                this._acDefEnabledExch = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493971"));
            }
        }

        public ObservableCollection<string> PreciEnExch
        {
            get { return _PreciEnExch; }
            set
            {
                if (object.Equals(this._PreciEnExch, value)) return;
                this._PreciEnExch = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497361"));
            }
        }

        public string acDefForExch
        {
            // After notifying, the setter rebuilds the transaction-type choices for the new
            // exchange and puts a fixed constant at index 0. That constant is the same one
            // cmd_Init places first in both exchange lists and that marks the all-accounts entry.
            // acDefForTransType is not reset, so it can still hold a type from the previous
            // exchange.
            get { return _acDefForExch; }
            set
            {
                if (string.Equals(this._acDefForExch, value, StringComparison.Ordinal)) return;
                this._acDefForExch = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493966"));

                // GetTransTypes is called even for a null exchange, since null differs from the
                // initial value only after one has been set.
                var rr = NorenStores.userData.GetTransTypes(_acDefForExch);
                this.acDefTransType.Clear();
                foreach (var item in rr)
                {
                    acDefTransType.Add(item);
                }

                this.acDefTransType.Insert(0, dotNetCoreUFT.LC_DX("-184311949"));
            }
        }

        public string SelectedExchP
        {
            get { return _SelectedExchP; }
            // A null value is ignored, so clearing the combo keeps the last exchange. If the
            // dealer refresh throws, the exception is logged while the new exchange and its change
            // notice stay in place.
            set
            {
                if (string.Equals(this._SelectedExchP, value, StringComparison.Ordinal)) return;
                if (value == null) return;
                try
                {
                    this._SelectedExchP = value;
                    RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497201"));
                    cmd_ProIdListUpdate();
                }
                catch (Exception ex)
                { UFT_Helper.LogException(ex); }
            }
        }

        public bool IsProPreci
        {
            get { return _IsProPreci; }
            // Keeps IsCliPreci as the opposite of this flag. The dealer list is only refreshed
            // when switching to dealers, not when switching away. Setting IsCliPreci directly does
            // not change this flag back.
            set
            {
                if (this._IsProPreci == value) return;
                this._IsProPreci = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497197"));

                this.IsCliPreci = !_IsProPreci;

                if (_IsProPreci)
                    cmd_ProIdListUpdate();
            }
        }

        public RelayCommand cmdSavePreciPref
        {
            get { return _SavePreciPref; }
            set
            {
                if (object.Equals(this._SavePreciPref, value)) return;
                this._SavePreciPref = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184494073"));
            }
        }

        /// <summary>
        /// Row currently selected in the Preci grid. It is the target of cmd_PDelete and the source
        /// for cmd_RowDbClick.
        /// </summary>
        public PreciAccItem SelectedPreceItem
        {
            get { return _SelectedPreceItem; }
            set
            {
                if (object.Equals(this._SelectedPreceItem, value)) return;
                this._SelectedPreceItem = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184494036"));
            }
        }

        /// <summary>
        /// Only IsRoundOff is read when building an entry: true gives the round-off constant, and
        /// anything else gives the other one. IsTruncate is set only alongside it in
        /// cmd_RowDbClick.
        /// </summary>
        public bool IsRoundOff
        {
            get { return _IsRoundOff; }
            set
            {
                if (this._IsRoundOff == value) return;
                this._IsRoundOff = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184494028"));
            }
        }

        public bool IsTruncate
        {
            get { return _IsTruncate; }
            set
            {
                if (this._IsTruncate == value) return;
                this._IsTruncate = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493625"));
            }
        }

        public RelayCommand cmdPreciCliSearchFocus
        {
            get { return _cmdPreciCliSearchFocus; }
            set
            {
                if (object.Equals(this._cmdPreciCliSearchFocus, value)) return;
                this._cmdPreciCliSearchFocus = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493610"));
            }
        }

        public RelayCommand cmdPDelete
        {
            get { return _cmdPDelete; }
            set
            {
                if (object.Equals(this._cmdPDelete, value)) return;
                this._cmdPDelete = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184343342"));
            }
        }

        public bool RoundUp
        {
            get { return _RoundUp; }
            set
            {
                if (this._RoundUp == value) return;
                this._RoundUp = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493579"));
            }
        }

        public string Preci
        {
            get { return _Preci; }
            set
            {
                if (string.Equals(this._Preci, value, StringComparison.Ordinal)) return;
                this._Preci = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184329521"));
            }
        }

        public ObservableCollection<PreciAccItem> PreciList
        {
            get { return _PreciList; }
            set
            {
                if (object.Equals(this._PreciList, value)) return;
                this._PreciList = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493693"));
            }
        }

        /// <summary>
        /// Turning this on disables client search, drops the group source, forces the single-client
        /// flag and clears the account in preciCliSearchBox. Turning it off only re-enables search
        /// and leaves the other flags as they were.
        /// </summary>
        public bool IsAllAcc
        {
            get { return _IsAllAcc; }
            set
            {
                if (this._IsAllAcc == value) return;
                this._IsAllAcc = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497182"));

                if (IsAllAcc)
                {
                    IsClientSearchEnbl = false;
                    IsCliSet = false;
                    IsCliPreci = true;
                    Dock_parent.preciCliSearchBox.SetAccount(string.Empty, true, string.Empty);
                }
                else
                    IsClientSearchEnbl = true;
            }
        }

        public bool IsClientSearchEnbl
        {
            get { return _IsClientSearchEnbl; }
            set
            {
                if (this._IsClientSearchEnbl == value) return;
                this._IsClientSearchEnbl = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184497240"));
            }
        }

        public ObservableCollection<string> acDefTransType
        {
            get { return _acDefTransType; }
            set
            {
                if (object.Equals(this._acDefTransType, value)) return;
                this._acDefTransType = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493677"));
            }
        }

        public string acDefForTransType
        {
            get { return _acDefForTransType; }
            set
            {
                if (string.Equals(this._acDefForTransType, value, StringComparison.Ordinal)) return;
                this._acDefForTransType = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493658"));
            }
        }

        public RelayCommand cmdSaveCliPref
        {
            get { return _SavePref; }
            set
            {
                if (object.Equals(this._SavePref, value)) return;
                this._SavePref = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493746"));
            }
        }

        public RelayCommand cmdShowAcPref
        {
            get { return _cmdShowAcPref; }
            set
            {
                if (object.Equals(this._cmdShowAcPref, value)) return;
                this._cmdShowAcPref = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493739"));
            }
        }

        public string searchPrefix
        {
            get { return _searchPrefix; }
            set
            {
                if (string.Equals(this._searchPrefix, value, StringComparison.Ordinal)) return;
                this._searchPrefix = value;
                RaisePropertyChanged(dotNetCoreUFT.LC_DX("-184493703"));
            }
        }

        /// <summary>
        /// Builds one SegExchData per ExchEXchs entry, preselecting that segment's default exchange
        /// after the item is added. Save_PreferenceToFile later reads SegExchData.segDataStore, not
        /// this collection.
        /// </summary>
        private void acArr_init()
        {
            this.defExchData = new ObservableCollection<SegExchData>();

            foreach (KeyValuePair<string, List<string>> keyValuePair in NorenStores.userData.ExchEXchs)
            {
                SegExchData aa = new SegExchData(keyValuePair.Key, keyValuePair.Value);
                defExchData.Add(aa);
                aa.SelectedExch = NorenStores.userData.GetDefaultExchSeg(keyValuePair.Key);
            }
        }

        //========================================================================================
        private void cmd_ShowAcPref()
        {
            bShowAcPref = !bShowAcPref;
        }

        /// <summary>
        /// AltFocus runs first and FocusSearchLater second, so the search text gets focus after the
        /// box itself does.
        /// </summary>
        private void cmd_CliSearchFocus()
        {
            Dock_parent.cliSearchBox.AltFocus();
            Dock_parent.cliSearchBox.FocusSearchLater();
        }

        private void cmd_PreciCliSearchFocus()
        {
            Dock_parent.preciCliSearchBox.AltFocus();
            Dock_parent.preciCliSearchBox.FocusSearchLater();
        }

        /// <summary>
        /// Does nothing unless the dealer source is active. When the list is non-empty, its first
        /// dealer is selected. When the list is empty, SelectedProId keeps its previous value.
        /// </summary>
        public void cmd_ProIdListUpdate()
        {
            if (IsProPreci)
            {
                ProIDList = NorenStores.entityStore.GetDealers(_SelectedExchP);
                // When the exchange equals the constant that cmd_Init puts at index 1 of
                // PreciEnExch, dealers are looked up under a different constant. Any other
                // exchange is looked up as is.
                if (_SelectedExchP == dotNetCoreUFT.LC_DX("-184318552"))
                    ProIDList = NorenStores.entityStore.GetDealers(dotNetCoreUFT.LC_DX("-184318558"));
                else
                    ProIDList = NorenStores.entityStore.GetDealers(_SelectedExchP);

                if (ProIDList.Count > 0)
                    SelectedProId = ProIDList[0];
            }
        }

        /// <summary>
        /// Validates in a fixed order, stopping at the first failure with a message and focus on
        /// the offending control: exchange first, then the chosen source. The source is a client
        /// group when not all accounts, otherwise a dealer, a single client, or all accounts. Each
        /// resulting ID goes through AddPreciToList with the current Preci and rounding.
        /// </summary>
        private void cmd_SavePreciPref()
        {
            if (string.IsNullOrEmpty(SelectedExchP))
            {
                ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184299442"), MilaBex.NorenConstants.IconType.Error);
                Dock_parent.cmbxExch.Focus();
                return;
            }

            // The group source only applies when all accounts is off, so IsAllAcc takes precedence
            // over IsCliSet.
            if (!IsAllAcc && IsCliSet)
            {
                if (string.IsNullOrWhiteSpace(selectedCliSet))
                {
                    ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184496471"), MilaBex.NorenConstants.IconType.Error);
                    Dock_parent.cbClientFirmNameGrp.Focus();
                    return;
                }

                // Group members are stored with '|' separators, and only the part before the first
                // '|' is used as the ID. For example, members "AB12|x" and "CD34|y" add or replace
                // entries for AB12 and CD34.
                foreach (var item in NorenStores.userData.ClientGroups[selectedCliSet])
                {
                    string cfc = item.Split(new char[] { '|' })[0];
                    AddPreciToList(cfc);
                }
            }
            else
            {
                if (!IsAllAcc)
                {
                    // Proc or Client
                    if (IsProPreci)
                    {
                        // Proc
                        if (SelectedProId == null)
                        {
                            ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184496458"), MilaBex.NorenConstants.IconType.Error);
                            Dock_parent.cbProID.Focus();
                            return;
                        }

                        AddPreciToList(SelectedProId);
                    }
                    else
                    {
                        // Client
                        if (!Dock_parent.preciCliSearchBox.ValidateSelection(_targetWin))
                        {
                            ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184496557"), MilaBex.NorenConstants.IconType.Error);
                            Dock_parent.preciCliSearchBox.Focus();
                            return;
                        }

                        AddPreciToList(Dock_parent.preciCliSearchBox.__getSelectedViewId());
                    }
                }
                else
                {
                    // All Clients
                    if (IsAllAcc)
                    {
                        // All accounts are stored under the same fixed constant as the ID, which
                        // cmd_RowDbClick checks to restore IsAllAcc.
                        AddPreciToList(dotNetCoreUFT.LC_DX("-184311949"));
                    }
                }
            }
        }

        /// <summary>
        /// Builds an entry from the current editor state and upserts it by exchange plus ID. The
        /// key joins exchange and ID with one separator. The value joins exchange, ID, Preci and
        /// rounding with another, the one cmd_Init splits on. A new key is added to both
        /// ViewPreference and PreciList.
        /// </summary>
        public void AddPreciToList(string cliID)
        {
            PreciAccItem tmp = new PreciAccItem();
            tmp.strExch = this.SelectedExchP;

            // Group members are always flagged as clients, whatever the single-client flag says.
            if (IsCliSet)
                tmp.IsCli = true;
            else
                tmp.IsCli = this.IsCliPreci;

            tmp.ID = cliID;
            tmp.Preci = Preci;

            if (IsRoundOff)
                tmp.Rounding = dotNetCoreUFT.LC_DX("-184327188");
            else
                tmp.Rounding = dotNetCoreUFT.LC_DX("-184497602");

            string tmpKey = tmp.strExch + dotNetCoreUFT.LC_DX("-184318481") + tmp.ID;
            string tmpVal = tmp.strExch + dotNetCoreUFT.LC_DX("-184317131") + tmp.ID + dotNetCoreUFT.LC_DX("-184317131") + tmp.Preci + dotNetCoreUFT.LC_DX("-184317131") + tmp.Rounding;
            if (!NorenStores.userData.ViewPreference.ContainsKey(tmpKey))
            {
                NorenStores.userData.ViewPreference.Add(tmpKey, tmpVal);
                PreciList.Add(tmp);
                return;
            }

            // For an existing key, the matching row is found by rebuilding each row's key the same
            // way. If ViewPreference has the key but no row matches, nothing is changed.
            foreach (PreciAccItem pCli in this.PreciList)
            {
                if (pCli.strExch + dotNetCoreUFT.LC_DX("-184318481") + pCli.ID == tmpKey)
                {
                    PreciList.Remove(pCli);
                    // The replacement is appended, so re-saving an entry moves it to the end of
                    // the grid.
                    PreciList.Add(tmp);
                    NorenStores.userData.ViewPreference.Remove(tmpKey);
                    NorenStores.userData.ViewPreference[tmpKey] = tmpVal;
                    // Returning right after changing PreciList ends the foreach before it can step
                    // over a modified collection.
                    return;
                }
            }
        }

        /// <summary>
        /// Checks that an exchange, a transaction type and a valid client are chosen, in that
        /// order. Only the client check shows no message of its own here. It then stores the
        /// client's view ID under exchange plus separator plus transaction type, and mirrors the
        /// change into defAcPref.
        /// </summary>
        private void SavePref_clickDef()
        {
            if (string.IsNullOrEmpty(acDefForExch))
            {
                ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184299442"), MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (string.IsNullOrEmpty(acDefForTransType))
            {
                ShowMessageBox(_targetWin, dotNetCoreUFT.LC_DX("-184319985"), dotNetCoreUFT.LC_DX("-184493814"), MilaBex.NorenConstants.IconType.Error);
                return;
            }

            if (!Dock_parent.cliSearchBox.ValidateSelection(_targetWin))
            {
                return;
            }

            // Manage Exchange Pref
            string tmpKey = acDefForExch + dotNetCoreUFT.LC_DX("-184318481") + acDefForTransType;

            // Removing first lets a second save for the same exchange and transaction type replace
            // the earlier account instead of adding beside it.
            NorenStores.userData.UserPreference.Remove(tmpKey);
            NorenStores.userData.UserPreference.Add(tmpKey, Dock_parent.cliSearchBox.__getSelectedViewId());

            // Update UI Control
            DefCliIdPref exstRcrd = DefCliIdPref.GetWithKey(tmpKey);
            // The existing row found by key is dropped before the new one is added, so the grid
            // shows one row per key.
            if (exstRcrd != null)
            {
                // Remove the exist values & Add the New One
                defAcPref.Remove(exstRcrd);
            }
            defAcPref.Add(new DefCliIdPref(tmpKey, Dock_parent.cliSearchBox.__getSelectedViewId()));
        }

        /// <summary>
        /// Prepares the lists after settings are read. It hides tsGridPref for client users and
        /// builds both exchange lists from UserExchSegs with a fixed constant first. PreciEnExch
        /// also gets at index 1 the constant that cmd_ProIdListUpdate remaps. It then rebuilds
        /// defAcPref and appends stored Preci entries to PreciList.
        /// </summary>
        private void cmd_Init()
        {
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Client_User)
                Dock_parent.tsGridPref.Visibility = Visibility.Collapsed;

            acDefEnabledExch = new ObservableCollection<string>(NorenStores.userData.UserExchSegs);
            acDefEnabledExch.Insert(0, dotNetCoreUFT.LC_DX("-184311949"));

            PreciEnExch = new ObservableCollection<string>(NorenStores.userData.UserExchSegs);
            PreciEnExch.Insert(0, dotNetCoreUFT.LC_DX("-184311949"));
            PreciEnExch.Insert(1, dotNetCoreUFT.LC_DX("-184318552"));
            // Both delete callbacks are static members, so the rows' delete actions call back into
            // whichever instance ran cmd_Init last.
            DefCliIdPref.DeletePreference = deletePref;
            PreciAccItem.DeleteHandler = deletePref;


            // defAcPref is emptied and refilled from UserPreference so the grid matches the stored
            // pairs exactly.
            defAcPref.Clear();
            foreach (var item in NorenStores.userData.UserPreference)
            {
                defAcPref.Add(new DefCliIdPref(item.Key, item.Value));
            }

            foreach (var item in NorenStores.userData.ViewPreference)
            {
                // Stored values are split on the separator AddPreciToList joins them with into
                // exchange, ID, precision and rounding in that order; a value with fewer than four
                // parts throws here.
                string[] vals = item.Value.Split(dotNetCoreUFT.LC_DX("-184317131"));
                // IsCli is not part of the stored value, so rows restored here keep PreciAccItem's
                // default for it.
                PreciAccItem pt = new PreciAccItem();
                pt.strExch = vals[0];
                pt.ID = vals[1];
                pt.Preci = vals[2];
                pt.Rounding = vals[3];
                PreciList.Add(pt);
            }
        }

        /// <summary>
        /// Removes the row only from defAcPref. UserPreference is rebuilt from defAcPref in
        /// Save_PreferenceToFile, so the deletion persists only once preferences are saved. Returns
        /// false for null so the caller can tell that nothing was removed.
        /// </summary>
        private bool deletePref(DefCliIdPref param)
        {
            var p = param as DefCliIdPref;
            if (p == null)
                return false;

            defAcPref.Remove(p);

            return true;
        }

        /// <summary>
        /// Writes four serialized dictionaries to settingsStore under their own keys: default
        /// exchange per segment, ExchPreference, default accounts, and Preci entries. The first and
        /// third are rebuilt from the live UI state before serializing.
        /// </summary>
        private void Save_PreferenceToFile()
        {
            NorenStores.userData.DefaultExchSegs.Clear();

            foreach (var item in SegExchData.segDataStore)
            {
                // Only the first entry for each segment in segDataStore is kept.
                if (!NorenStores.userData.DefaultExchSegs.ContainsKey(item.Segment))
                    NorenStores.userData.DefaultExchSegs.Add(item.Segment, item.SelectedExch);
            }

            string txt = string.Empty;
            UFT_Helper.TrySerializeString(NorenStores.userData.DefaultExchSegs, ref txt);
            NorenStores.settingsStore.SetValue(UFTConstants.aaxd, txt, string.Empty);

            txt = string.Empty;
            UFT_Helper.TrySerializeString(NorenStores.userData.ExchPreference, ref txt); // Preci
            NorenStores.settingsStore.SetValue(UFTConstants.aaxe, txt, string.Empty);


            // For Default Pref
            NorenStores.userData.UserPreference.Clear();
            // UserPreference is rebuilt from the grid rows, so rows deleted through deletePref
            // drop out here. Among rows sharing a key, only the first is kept.
            foreach (DefCliIdPref item in defAcPref)
            {
                if (!NorenStores.userData.UserPreference.ContainsKey(item.strKey))
                    NorenStores.userData.UserPreference.Add(item.strKey, item.strValue);
            }

            txt = string.Empty;
            UFT_Helper.TrySerializeString(NorenStores.userData.UserPreference, ref txt);
            NorenStores.settingsStore.SetValue(UFTConstants.aaxy, txt, string.Empty);

            UFT_Helper.TrySerializeString(NorenStores.userData.ViewPreference, ref txt);
            NorenStores.settingsStore.SetValue(UFTConstants.abbi, txt, string.Empty);
        }

        /// <summary>
        /// Order matters. The search boxes get their client source first, then scalar options are
        /// read with their defaults, and acArr_init and cmd_Init run last. For aazj, 1 selects the
        /// dealer segment, 2 and 3 pick fixed codes, and anything else clears the code. For aazk, 0
        /// means by ID, 1 by name and anything else both. Each branch only sets its chosen flag
        /// true and leaves the others as they were.
        /// </summary>
        public void cmd_loadPref_Win_Start()
        {
            Dock_parent.cliSearchBox.SetOkName(NorenStores.clientsDb);
            Dock_parent.preciCliSearchBox.SetOkName(NorenStores.clientsDb);

            chkAdvnPref = NorenStores.settingsStore.GetValue(UFTConstants.abam, false);
            clientAutoSelInt = NorenStores.settingsStore.GetValue(UFTConstants.aayu, 0);
            searchPrefix = NorenStores.settingsStore.GetValue(UFTConstants.aban, string.Empty);
            int pX = NorenStores.settingsStore.GetValue(UFTConstants.aazj, 0);

            if (pX == 1)
                IsPro = true;
            else
            {
                IsCli = true;
                IsCliPreci = true;

                if (pX == 2)
                    selectedPcode = dotNetCoreUFT.LC_DX("-184309573");
                else if (pX == 3)
                    selectedPcode = dotNetCoreUFT.LC_DX("-184309670");
                else
                    selectedPcode = string.Empty;
            }

            pX = NorenStores.settingsStore.GetValue(UFTConstants.aazk, 2);
            if (pX == 0)
                IsAcId = true;
            else if (pX == 1)
                IsAcName = true;
            else
                IsBothSearch = true;

            acArr_init();
            cmd_Init();
        }

        /// <summary>
        /// Writes the scalar options back using the inverse of the mapping in
        /// cmd_loadPref_Win_Start. For example, IsPro false with selectedPcode equal to the second
        /// code stores 3, and loading 3 restores that code. The advanced flag is also copied
        /// straight into entityStore.
        /// </summary>
        public void cmd_save_preference()
        {
            Save_PreferenceToFile();

            NorenStores.settingsStore.SetValue(UFTConstants.abam, chkAdvnPref, false);
            NorenStores.entityStore.bAssignExchWithPcodes = chkAdvnPref;

            NorenStores.settingsStore.SetValue(UFTConstants.aban, searchPrefix, string.Empty);
            NorenStores.settingsStore.SetValue(UFTConstants.aayu, clientAutoSelInt, 0);

            int segmentSelectedIndex = 0;
            if (IsPro)
                segmentSelectedIndex = 1;
            else if (selectedPcode == dotNetCoreUFT.LC_DX("-184309573"))
                segmentSelectedIndex = 2;
            else if (selectedPcode == dotNetCoreUFT.LC_DX("-184309670"))
                segmentSelectedIndex = 3;
            else
                segmentSelectedIndex = 0;

            NorenStores.settingsStore.SetValue(UFTConstants.aazj, segmentSelectedIndex, 0);

            // Search mode defaults to 2 (both) unless by ID or by name is set, with by ID taking
            // precedence. The result goes to settings and is pushed to both search box types at
            // once.
            segmentSelectedIndex = 2;
            if (IsAcId)
                segmentSelectedIndex = 0;
            else if (IsAcName)
                segmentSelectedIndex = 1;

            NorenStores.settingsStore.SetValue(UFTConstants.aazk, segmentSelectedIndex, 2);
            ClientSearchBox.ApplySearchSettings(clientAutoSelInt, segmentSelectedIndex);
            NpClientSearchBox.UpdateSearchMode(clientAutoSelInt, segmentSelectedIndex);
        }

        /// <summary>
        /// Removes the selected row from the grid and from ViewPreference immediately, using the
        /// same exchange-plus-ID key AddPreciToList builds. It does nothing when no row is
        /// selected.
        /// </summary>
        private void cmd_PDelete()
        {
            if (SelectedPreceItem == null) return;
            string key = SelectedPreceItem.strExch + dotNetCoreUFT.LC_DX("-184318481") + SelectedPreceItem.ID;
            PreciList.Remove(SelectedPreceItem);
            NorenStores.userData.ViewPreference.Remove(key);
        }

        /// <summary>
        /// Row-level delete callback registered in cmd_Init. It does the same removal as
        /// cmd_PDelete for the given row and returns false only for null.
        /// </summary>
        private bool deletePref(PreciAccItem param)
        {
            var p = param as PreciAccItem;
            if (p == null)
                return false;

            PreciList.Remove(p);
            NorenStores.userData.ViewPreference.Remove(p.strExch + dotNetCoreUFT.LC_DX("-184318481") + p.ID);
            return true;
        }

        /// <summary>
        /// Loads the selected row back into the editor, reversing AddPreciToList. The exchange is
        /// set first because its setter can refresh the dealer list. The group source is cleared
        /// because group members are stored as single entries.
        /// </summary>
        internal void cmd_RowDbClick()
        {
            if (SelectedPreceItem == null) return;
            SelectedExchP = SelectedPreceItem.strExch;
            IsCliSet = false;
            if (SelectedPreceItem.ID == dotNetCoreUFT.LC_DX("-184311949"))
            {
                this.IsAllAcc = true;
            }
            else
            {
                this.IsAllAcc = false;
                if (SelectedPreceItem.IsCli)
                {
                    IsCliPreci = true;
                    IsProPreci = false;
                    Dock_parent.preciCliSearchBox.SetAccount(SelectedPreceItem.ID, true, string.Empty);
                }
                else
                {
                    // IsProPreci must be set before SelectedProId, because switching to dealers
                    // refreshes the list and selects its first dealer, which would overwrite an
                    // earlier assignment.
                    IsProPreci = true;
                    SelectedProId = SelectedPreceItem.ID;
                }
            }

            Preci = SelectedPreceItem.Preci;
            // Only the round-off constant restores round-off. Any other stored rounding value is
            // shown as truncate.
            if (SelectedPreceItem.Rounding == dotNetCoreUFT.LC_DX("-184327188"))
            {
                IsRoundOff = true;
                IsTruncate = false;
            }
            else
            {
                IsRoundOff = false;
                IsTruncate = true;
            }
        }
    }
}
