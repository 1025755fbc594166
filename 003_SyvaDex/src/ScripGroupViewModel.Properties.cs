/*
 * Holds the bindable state of the scrip-group window. Every property with a setter follows one
 * pattern: return if the new value equals the old one (ordinal for strings, Equals for collections
 * and commands), store it and raise OnPropertyChanged, so setting an equal value raises nothing.
 * Some setters add side effects. The bShow… flags apply a grid filter when turned on, and the
 * chkAll… flags show or hide the matching input in the scrip control.
 */
using MilaBex;
using SyreVex;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using static MilaBex.NorenConstants;

namespace SyvaDex;

public sealed partial class ScripGroupViewModel : BaseWinViewModel
{
    /// <summary>
    /// Set by SetWindow. The chkAll setters call into its scrip control, so it must be assigned
    /// before any of them changes value; because those setters return early on an equal value,
    /// setting false on a fresh instance doesn't reach it.
    /// </summary>
    public ScripGroupWin objScripGroupWin;
    private string posLmt;
    /// <summary>
    /// Label text set by the constructor, separate from the value held in PosLmtVal.
    /// </summary>
    public string PosLmt { get { return posLmt; } set { if (string.Equals(posLmt, value, StringComparison.Ordinal)) return; posLmt = value; OnPropertyChanged(nameof(PosLmt)); } }
    private string expoLmt;
    public string ExpoLmt { get { return expoLmt; } set { if (string.Equals(expoLmt, value, StringComparison.Ordinal)) return; expoLmt = value; OnPropertyChanged(nameof(ExpoLmt)); } }
    private string posLmtVal;
    /// <summary>
    /// Position limit as typed. The create and modify loops read it for the PositionLmt rule,
    /// negative values are rejected, and Static.EmptyZeroText is the reset value.
    /// </summary>
    public string PosLmtVal { get { return posLmtVal; } set { if (string.Equals(posLmtVal, value, StringComparison.Ordinal)) return; posLmtVal = value; OnPropertyChanged(nameof(PosLmtVal)); } }
    private string sellExpoLmt;
    public string SellExpoLmt { get { return sellExpoLmt; } set { if (string.Equals(sellExpoLmt, value, StringComparison.Ordinal)) return; sellExpoLmt = value; OnPropertyChanged(nameof(SellExpoLmt)); } }
    private string grossExpoLmt;
    /// <summary>
    /// One exposure text shared by the GrossExp, SellExp and BuyExp rules. It is multiplied by 100
    /// when sent and divided by 100 when a group is loaded.
    /// </summary>
    public string GrossExpoLmt { get { return grossExpoLmt; } set { if (string.Equals(grossExpoLmt, value, StringComparison.Ordinal)) return; grossExpoLmt = value; OnPropertyChanged(nameof(GrossExpoLmt)); } }
    private string buyExpoLmt;
    /// <summary>
    /// Buy exposure text, scaled by 100 the same way into ExposureBuyLimit.
    /// </summary>
    public string BuyExpoLmt { get { return buyExpoLmt; } set { if (string.Equals(buyExpoLmt, value, StringComparison.Ordinal)) return; buyExpoLmt = value; OnPropertyChanged(nameof(BuyExpoLmt)); } }
    private string groupNameText;
    public string textGroupName { get { return groupNameText; } set { if (string.Equals(groupNameText, value, StringComparison.Ordinal)) return; groupNameText = value; OnPropertyChanged(nameof(textGroupName)); } }
    private bool modify;
    /// <summary>
    /// Chooses the update or the create message in ShowSaveStatus.
    /// </summary>
    public bool isModify { get { return modify; } set { if (modify == value) return; modify = value; OnPropertyChanged(nameof(isModify)); } }
    /// <summary>
    /// Backing field for bShowAllRules. It starts true, so setting bShowAllRules to true on a fresh
    /// instance raises nothing and applies no filter.
    /// </summary>
    public bool showAllRules = true;
    private string allText = Static.AllText;
    /// <summary>
    /// Filter labels. UpdateRuleCounts adds counts to them, and ResetRuleSelection restores the
    /// plain texts they start with.
    /// </summary>
    public string strAll { get { return allText; } set { if (string.Equals(allText, value, StringComparison.Ordinal)) return; allText = value; OnPropertyChanged(nameof(strAll)); } }
    private string appliedText = Static.AppliedText;
    public string strApplied { get { return appliedText; } set { if (string.Equals(appliedText, value, StringComparison.Ordinal)) return; appliedText = value; OnPropertyChanged(nameof(strApplied)); } }
    private string notAppliedText = Static.NotAppliedText;
    public string strNotApplied { get { return notAppliedText; } set { if (string.Equals(notAppliedText, value, StringComparison.Ordinal)) return; notAppliedText = value; OnPropertyChanged(nameof(strNotApplied)); } }
    private string profileTitle = string.Empty;
    public string ProfileTitle { get { return profileTitle; } set { if (string.Equals(profileTitle, value, StringComparison.Ordinal)) return; profileTitle = value; OnPropertyChanged(nameof(ProfileTitle)); } }
    private string selGroup;
    /// <summary>
    /// Group picked in the names list. ShowGroup copies it into viewProfileName, and
    /// DeleteProfileProfile deletes it.
    /// </summary>
    public string selectedGroup { get { return selGroup; } set { if (string.Equals(selGroup, value, StringComparison.Ordinal)) return; selGroup = value; OnPropertyChanged(nameof(selectedGroup)); } }
    private string viewGroup;
    public string viewGroupName { get { return viewGroup; } set { if (string.Equals(viewGroup, value, StringComparison.Ordinal)) return; viewGroup = value; OnPropertyChanged(nameof(viewGroupName)); } }
    private string profileName;
    public string ProfileName { get { return profileName; } set { if (string.Equals(profileName, value, StringComparison.Ordinal)) return; profileName = value; OnPropertyChanged(nameof(ProfileName)); } }
    private bool check;
    /// <summary>
    /// ShowAll uses this property's name, through nameof, as the grid column key.
    /// </summary>
    public bool bCheck { get { return check; } set { if (check == value) return; check = value; OnPropertyChanged(nameof(bCheck)); } }
    /// <summary>
    /// Each of the three filter flags applies its filter only when turned on; turning one off
    /// leaves the current filter in place.
    /// </summary>
    public bool bShowAllRules { get { return showAllRules; } set { if (showAllRules == value) return; showAllRules = value; OnPropertyChanged(nameof(bShowAllRules)); if (showAllRules) ShowAll(null); } }
    public bool showAppliedRules;
    public bool bShowAppliedRules { get { return showAppliedRules; } set { if (showAppliedRules == value) return; showAppliedRules = value; OnPropertyChanged(nameof(bShowAppliedRules)); if (showAppliedRules) ShowAll(true); } }
    public bool showNotAppliedRules;
    public bool bShowNotAppliedRules { get { return showNotAppliedRules; } set { if (showNotAppliedRules == value) return; showNotAppliedRules = value; OnPropertyChanged(nameof(bShowNotAppliedRules)); if (showNotAppliedRules) ShowAll(false); } }
    public bool allExch;
    /// <summary>
    /// True means the group covers every exchange. The scrip control receives the negated flag to
    /// show or hide its input, and the create and update paths leave ExchSeg out.
    /// </summary>
    public bool chkAllExch { get { return allExch; } set { if (allExch == value) return; allExch = value; OnPropertyChanged(nameof(chkAllExch)); objScripGroupWin._aScripCtrl.showCurrencyTabControl(!allExch); } }
    public bool allInstr;
    /// <summary>
    /// The instrument, symbol, option, strike and expiry flags below work the same way for their
    /// own combo and message field.
    /// </summary>
    public bool chkAllInstr { get { return allInstr; } set { if (allInstr == value) return; allInstr = value; OnPropertyChanged(nameof(chkAllInstr)); objScripGroupWin._aScripCtrl.ShowcbInstrCombo(!allInstr); } }
    public bool allSym;
    public bool chkAllSym { get { return allSym; } set { if (allSym == value) return; allSym = value; OnPropertyChanged(nameof(chkAllSym)); objScripGroupWin._aScripCtrl.ShowcbSymCombo(!allSym); } }
    public bool allOp;
    public bool chkAllOp { get { return allOp; } set { if (allOp == value) return; allOp = value; OnPropertyChanged(nameof(chkAllOp)); objScripGroupWin._aScripCtrl.ShowcbOptionCombo(!allOp); } }
    public bool allStrike;
    public bool chkAllStrike { get { return allStrike; } set { if (allStrike == value) return; allStrike = value; OnPropertyChanged(nameof(chkAllStrike)); objScripGroupWin._aScripCtrl.ShowcbStrikeCombo(!allStrike); } }
    public bool allExp;
    public bool chkAllExp { get { return allExp; } set { if (allExp == value) return; allExp = value; OnPropertyChanged(nameof(chkAllExp)); objScripGroupWin._aScripCtrl.ShowcbExpDateCombo(!allExp); } }
    private string selProduct;
    /// <summary>
    /// Static.NotApplicableText leaves the product out of the message. All or Not applicable also
    /// decide which of GrossExp and SellExp is kept when both are ticked.
    /// </summary>
    public string SelectedProduct { get { return selProduct; } set { if (string.Equals(selProduct, value, StringComparison.Ordinal)) return; selProduct = value; OnPropertyChanged(nameof(SelectedProduct)); } }
    private List<string> prodList;
    /// <summary>
    /// Product choices. The constructor puts Static.NotApplicableText first, and the reset methods
    /// select index 0.
    /// </summary>
    public List<string> ProdList { get { return prodList; } set { if (Equals(prodList, value)) return; prodList = value; OnPropertyChanged(nameof(ProdList)); } }
    private string viewProfile;
    /// <summary>
    /// Name of the group loaded for editing. SendModifyProfile sends under this name, and
    /// RefreshAssignedProfiles queries it.
    /// </summary>
    public string viewProfileName { get { return viewProfile; } set { if (string.Equals(viewProfile, value, StringComparison.Ordinal)) return; viewProfile = value; OnPropertyChanged(nameof(viewProfileName)); } }
    private ObservableCollection<string> rules;
    /// <summary>
    /// ProfileNames and AllRules are read-only views of GroupNames; replacing GroupNames raises a
    /// change for GroupNames only.
    /// </summary>
    public ObservableCollection<string> ProfileNames { get { return GroupNames; } }
    /// <summary>
    /// Distinct non-blank rule names from the last rules reply.
    /// </summary>
    public ObservableCollection<string> rulesList { get { return rules; } set { if (Equals(rules, value)) return; rules = value; OnPropertyChanged(nameof(rulesList)); } }
    private ProfileNamesLst selectedProfile;
    public ProfileNamesLst selProfile { get { return selectedProfile; } set { if (Equals(selectedProfile, value)) return; selectedProfile = value; OnPropertyChanged(nameof(selProfile)); } }
    /// <summary>
    /// Maps a rule ID to the same row object held in AllScripGrpRules. PopulateRules fills the two
    /// together and ClearRules clears them together.
    /// </summary>
    public Dictionary<uint, ScripGrpGridView> dicItem;
    private ObservableCollection<string> assignedProfiles;
    public ObservableCollection<string> AssignedProfiles { get { return assignedProfiles; } set { if (Equals(assignedProfiles, value)) return; assignedProfiles = value; OnPropertyChanged(nameof(AssignedProfiles)); } }
    private ObservableCollection<ScripGrpGridView> allScripGrpRules;
    public ObservableCollection<ScripGrpGridView> AllScripGrpRules { get { return allScripGrpRules; } set { if (Equals(allScripGrpRules, value)) return; allScripGrpRules = value; OnPropertyChanged(nameof(AllScripGrpRules)); } }
    private ObservableCollection<ProfileNamesLst> selectedProfiles;
    public ObservableCollection<ProfileNamesLst> SelectedProfiles { get { return selectedProfiles; } set { if (Equals(selectedProfiles, value)) return; selectedProfiles = value; OnPropertyChanged(nameof(SelectedProfiles)); } }
    private ObservableCollection<string> groupNames;
    public ObservableCollection<string> GroupNames { get { return groupNames; } set { if (Equals(groupNames, value)) return; groupNames = value; OnPropertyChanged(nameof(GroupNames)); } }
    public ObservableCollection<string> AllRules { get { return GroupNames; } }
    private ObservableCollection<ScripGrpList> scripGroup;
    /// <summary>
    /// Rows of the loaded group, added by OnGetScripGrpInfo and cleared by ResetRuleSelection.
    /// UpdateProfile reuses the first row when it holds exactly one.
    /// </summary>
    public ObservableCollection<ScripGrpList> ScripGroup { get { return scripGroup; } set { if (Equals(scripGroup, value)) return; scripGroup = value; OnPropertyChanged(nameof(ScripGroup)); } }
    private RelayCommand refreshCmd;
    /// <summary>
    /// Commands bound by the window; the constructor wires each one to its method.
    /// </summary>
    public RelayCommand cmdRefresh { get { return refreshCmd; } set { if (Equals(refreshCmd, value)) return; refreshCmd = value; OnPropertyChanged(nameof(cmdRefresh)); } }
    private RelayCommand refreshGrpsCmd;
    public RelayCommand cmdRefreshGrps { get { return refreshGrpsCmd; } set { if (Equals(refreshGrpsCmd, value)) return; refreshGrpsCmd = value; OnPropertyChanged(nameof(cmdRefreshGrps)); } }
    private RelayCommand updateProfileCmd;
    public RelayCommand cmdUpdateProfile { get { return updateProfileCmd; } set { if (Equals(updateProfileCmd, value)) return; updateProfileCmd = value; OnPropertyChanged(nameof(cmdUpdateProfile)); } }
    private RelayCommand createProfileCmd;
    public RelayCommand cmdCreateProfile { get { return createProfileCmd; } set { if (Equals(createProfileCmd, value)) return; createProfileCmd = value; OnPropertyChanged(nameof(cmdCreateProfile)); } }
    private RelayCommand deleteGrpCmd;
    public RelayCommand cmdDeleteGrp { get { return deleteGrpCmd; } set { if (Equals(deleteGrpCmd, value)) return; deleteGrpCmd = value; OnPropertyChanged(nameof(cmdDeleteGrp)); } }
    private RCommand<object> updProfileCountCmd;
    public RCommand<object> cmdUpdProfileCount { get { return updProfileCountCmd; } set { if (Equals(updProfileCountCmd, value)) return; updProfileCountCmd = value; OnPropertyChanged(nameof(cmdUpdProfileCount)); } }

}
