/*
 * Drives the scrip-group editor. It clears and refreshes the form, asks the broker for group
 * names, rules and assigned profiles, and turns the form into a ScripGroupData message to create
 * or modify a group. CreateProfile and UpdateProfile take the scrip either from the scrip
 * control's selected market-watch item or from its combos, and skip each part whose chkAll flag is
 * set. Both then share one rule loop, which copies ticked rule IDs and limit texts into the
 * message. Replies arrive through the On… handlers, which refill the collections these methods
 * clear and read.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;


namespace SyvaDex;
public sealed partial class ScripGroupViewModel : BaseWinViewModel
{
    /// <summary>
    /// Stores the window whose grid and scrip control the other methods and the chkAll setters
    /// reach into; those calls dereference it, so it has to be set before any of them runs.
    /// </summary>
    public void SetWindow(ScripGroupWin obj) { this.objScripGroupWin = obj; }

    /// <summary>
    /// The bShowAllRules setter passes null, bShowAppliedRules passes true and bShowNotAppliedRules
    /// passes false, so the bCheck column's auto filter value becomes the wanted tick state.
    /// </summary>
    private void ShowAll(bool? bApplied)
    {
        objScripGroupWin.grdScripGroup.Columns[nameof(bCheck)].AutoFilterValue = bApplied;
    }

    /// <summary>
    /// Returns the form to an empty state: rule ticks and limit texts through ResetRuleSelection,
    /// then the group list, the rule dictionary, the chkAll flags other than chkAllExch and the
    /// loaded rows. dicItem is cleared but AllScripGrpRules is not, so CheckRules finds no rule IDs
    /// until a rules reply refills the dictionary through PopulateRules.
    /// </summary>
    public void ClearProfile() // INITIATE 
    {
        ResetRuleSelection();
        // Without selectedGroup, DeleteProfileProfile and ShowGroup ask for a selection again.
        selectedGroup = null;

        // The list stays empty until a reply to SendGetScripGrpList refills it, for example after
        // RefreshNames.
        GroupNames.Clear();
        viewGroupName = null;
        viewProfileName = null;
        PosLmtVal = Static.EmptyZeroText;
        ExpoLmt = Static.EmptyZeroText;
        SellExpoLmt = Static.EmptyZeroText;
        GrossExpoLmt = Static.EmptyZeroText;
        BuyExpoLmt = Static.EmptyZeroText;

        dicItem.Clear();
        chkAllExp = false;
        chkAllStrike = false;
        chkAllOp = false;
        chkAllSym = false;
        chkAllInstr = false;
        ScripGroup.Clear();

        // Falls back to the first product, which the constructor fills with
        // Static.NotApplicableText.
        if (ProdList.Count > 0)
            SelectedProduct = ProdList[0];

        textGroupName = null;
        foreach (ScripGrpGridView item in AllScripGrpRules)
            item.bCheck = false;

        PosLmtVal = Static.EmptyZeroText;
        SellExpoLmt = Static.EmptyZeroText;
        GrossExpoLmt = Static.EmptyZeroText;
        BuyExpoLmt = Static.EmptyZeroText;

        textGroupName = null;
        viewProfileName = null;

        ScripGroup.Clear();
        AssignedProfiles.Clear();
    }

    /// <summary>
    /// Resets the form like ClearProfile, but keeps the group list, the rule dictionary and
    /// chkAllExch, so a later ShowGroup can tick rules straight away. It also tolerates a null
    /// ProdList.
    /// </summary>
    public void RefreshProfiles()
    {
        ResetRuleSelection();
        selectedGroup = null; viewGroupName = null;
        viewProfileName = null; PosLmtVal = Static.EmptyZeroText;
        ExpoLmt = Static.EmptyZeroText; SellExpoLmt = Static.EmptyZeroText; GrossExpoLmt = Static.EmptyZeroText; BuyExpoLmt = Static.EmptyZeroText;
        chkAllExp = false; chkAllStrike = false; chkAllOp = false; chkAllSym = false; chkAllInstr = false;

        if (ProdList != null && ProdList.Count > 0)
            SelectedProduct = ProdList[0];

        textGroupName = null;

        // Resets the watch scrip in the scrip control's search box, as ShowGroup also does.
        objScripGroupWin._aScripCtrl.sbScrips.ResetWatchScrip();
        foreach (ScripGrpGridView item in AllScripGrpRules) item.bCheck = false;

        textGroupName = null;
        viewProfileName = null;

        AssignedProfiles.Clear();
    }

    /// <summary>
    /// Empties the list first; OnGetScripGrpList refills it and skips blank and repeated names.
    /// </summary>
    public void RefreshNames() // GRPS
    {
        GroupNames.Clear();
        ReqBroker.SendGetScripGrpList(OnGetScripGrpList);
    }

    /// <summary>
    /// Empties the grid's rules. OnGetScripGrpRulesLst then clears dicItem too and rebuilds both
    /// from the reply, so the two stay paired.
    /// </summary>
    public void RefreshRules() // RULES
    {
        AllScripGrpRules.Clear();
        ReqBroker.SendGetScripGrpRulesLst(OnGetScripGrpRulesLst);
    }

    /// <summary>
    /// Asks for the profiles assigned to the group in view; with no group loaded the list simply
    /// stays empty.
    /// </summary>
    public void RefreshAssignedProfiles() // CONTENTS
    {
        AssignedProfiles.Clear();
        if (!string.IsNullOrEmpty(viewProfileName))
            ReqBroker.SendGetScripGrpProfLst(OnGetScripGrpProfLst, viewProfileName);
    }

    /// <summary>
    /// Deletes the group picked in the list. If that group is also the one loaded for editing, the
    /// form is cleared right away without waiting for the broker's reply. OnDeleteScripGrp then
    /// fetches the group names again.
    /// </summary>
    public void DeleteProfileProfile()
    {
        if (string.IsNullOrEmpty(selectedGroup))
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectProfileText, IconType.Error);
            return;
        }

        if (!string.IsNullOrEmpty(selectedGroup))
            ReqBroker.SendDelScripGrp(OnDeleteScripGrp, selectedGroup);

        // string.Equals compares ordinally, so names differing only in case count as different
        // groups.
        if (selectedGroup.Equals(viewProfileName))
            ClearProfile();
    }

    /// <summary>
    /// Bound to cmdUpdProfileCount. Flips the tick of the clicked ProfileNamesLst row and ignores
    /// any other argument, including null.
    /// </summary>
    public void ToggleProfileCheck(object Prf)
    {
        if (Prf is ScripGroupViewModel.ProfileNamesLst selPrf)
            selPrf.bCheck = !selPrf.bCheck;
    }

    /// <summary>
    /// Builds a new group from the form and sends it. isModify is set false first so that
    /// ShowSaveStatus later reports a creation. Validation stops at the first missing combo
    /// selection or negative limit. The name must then be non-blank and not already in GroupNames;
    /// the comparison is ordinal, so "Grp1" and "GRP1" are different names.
    /// </summary>
    public void CreateProfile()
    {
        isModify = false;
        try
        {
            if (IsBasicRuleValidated())
            {
                if (string.IsNullOrEmpty(textGroupName) || string.IsNullOrWhiteSpace(textGroupName))
                {
                    UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InputGroupNameText, IconType.Error);
                    return;
                }

                if (this.GroupNames != null && this.GroupNames.Contains(textGroupName))
                {
                    UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.ProfileAlreadyExistsText, IconType.Error);
                    return;
                }

                var scripGrpPb = new ScripGroupData();
                if (string.IsNullOrEmpty(textGroupName))
                {
                    UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InputGroupNameText, IconType.Error);
                    return;
                }
                else if (!String.IsNullOrEmpty(textGroupName)) { scripGrpPb.ScripGroupName = textGroupName; }

                // A selected market-watch item takes precedence over the combos. Each of its
                // fields is copied unless the matching chkAll flag says the group covers every
                // value of it.
                var objMarketWatchItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
                if (objMarketWatchItem != null)
                {
                    if (!(chkAllExch)) scripGrpPb.ExchSeg = objMarketWatchItem.Exchange;
                    if (!(chkAllSym)) scripGrpPb.SymbolName = objMarketWatchItem.ScripInfo.SymbolName;
                    if (!(chkAllInstr) && !string.IsNullOrEmpty(objMarketWatchItem.ScripInfo.InstrumentName)) scripGrpPb.InstrumentName = objMarketWatchItem.ScripInfo.InstrumentName;
                    // Option type, strike and expiry are read only for scrips that carry an option
                    // type, and a zero strike is left out.
                    if (!String.IsNullOrEmpty(objMarketWatchItem.ScripInfo.OptionType))
                    {
                        if (!chkAllOp) scripGrpPb.OptionType = objMarketWatchItem.ScripInfo.OptionType;
                        // The item's strike goes through PriceConvertor.ConvertRupeesToPaisa,
                        // unlike the combo path below, which sends the parsed text unconverted.
                        if (objMarketWatchItem.ScripInfo.StrikePrice != 0 && !chkAllStrike) scripGrpPb.StrikePrice = PriceConvertor.ConvertRupeesToPaisa(objMarketWatchItem.ScripInfo.StrikePrice, objMarketWatchItem.ScripInfo);
                        if (!String.IsNullOrEmpty(objMarketWatchItem.ScripInfo.ExpiryDate) && !chkAllExp) scripGrpPb.ExpiryDate = objMarketWatchItem.ScripInfo.ExpiryDate;
                    }

                    // With no chkAll flag set the group targets this one scrip. The descriptive
                    // fields are cleared, and only the exchange and trading symbol identify it.
                    if (!chkAllExch && !chkAllInstr && !chkAllSym && !chkAllOp && !chkAllStrike && !chkAllExp)
                    {
                        scripGrpPb.ResetInstrumentName();
                        scripGrpPb.ResetSymbolName();
                        scripGrpPb.ResetOptionType();
                        scripGrpPb.ResetStrikePrice();
                        scripGrpPb.ResetExpiryDate();
                        scripGrpPb.TradingSymbol = objMarketWatchItem.Trading_Symbol;
                    }
                }
                else
                {
                    //Bind Selected Market Pulse data to Pb
                    if (!(chkAllExch) && objScripGroupWin._aScripCtrl.cbExch.IsEnabled && objScripGroupWin._aScripCtrl.cbExch.SelectedItem != null) { scripGrpPb.ExchSeg = objScripGroupWin._aScripCtrl.cbExch.SelectedItem.ToString(); }

                    if (!(chkAllSym) && objScripGroupWin._aScripCtrl.GetSelectedScrip() != null)
                    {
                        MarketWatchItem objMwItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
                        if (objMwItem == null)
                        {
                            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidTrdSymText, IconType.Error);
                            return;
                        }
                        else
                            scripGrpPb.TradingSymbol = objMwItem?.ScripInfo.TradingSymbol;
                    }
                    else
                    {
                        // A combo counts only when its chkAll flag is clear, it is enabled and
                        // something is selected; disabled combos are left out of the message.
                        if (!(chkAllInstr) && objScripGroupWin._aScripCtrl.cbInstr.IsEnabled && objScripGroupWin._aScripCtrl.cbInstr.SelectedItem != null) { scripGrpPb.InstrumentName = objScripGroupWin._aScripCtrl.cbInstr.SelectedItem.ToString(); }

                        // The strike text is parsed to a double and the cast truncates it, so
                        // "2450.75" becomes 2450.
                        if (!(chkAllStrike) && objScripGroupWin._aScripCtrl.cbStrikePrice.IsEnabled && objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem != null) { scripGrpPb.StrikePrice = (long)UFT_Convertor.GetDoubleValue(objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem.ToString()); }

                        if (!(chkAllOp) && objScripGroupWin._aScripCtrl.cbOptType.IsEnabled && objScripGroupWin._aScripCtrl.cbOptType.SelectedItem != null) { scripGrpPb.OptionType = objScripGroupWin._aScripCtrl.cbOptType.SelectedItem.ToString(); }

                        if (!(chkAllExp) && objScripGroupWin._aScripCtrl.cbExpiryDate.IsEnabled && objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem != null) { scripGrpPb.ExpiryDate = objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem.ToString(); }

                        if (!(chkAllSym) && objScripGroupWin._aScripCtrl.GetSelectedScrip() != null)
                        {
                            MarketWatchItem objMwItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
                            if (objMwItem == null)
                            {
                                UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidTrdSymText, IconType.Error);
                                return;
                            }
                            else
                            {
                                scripGrpPb.SymbolName = objMwItem?.ScripInfo.SymbolName;
                                scripGrpPb.TradingSymbol = objMwItem?.ScripInfo.TradingSymbol;
                            }
                        }
                    }
                }

                // qtyCount counts how many of GrossExp and SellExp are ticked, so that when both
                // are ticked one can be dropped below.
                var rulesArr = new List<uint>(); int qtyCount = 0;
                foreach (var rule in AllScripGrpRules)
                {
                    if (rule.bCheck)
                    {
                        rulesArr.Add(rule.RuleId);
                        // The position limit is sent as the plain parsed number. Exposure limits
                        // are multiplied by 100, so a gross limit of "2500" goes out as 250000 and
                        // BindRuleValues divides it back.
                        if (rule.RuleId == (int)ScripGroupRules.PositionLmt) { if (!String.IsNullOrEmpty(PosLmtVal)) { scripGrpPb.PositionLimit = UFT_Convertor.GetDoubleValue(PosLmtVal); } }
                        else if (rule.RuleId == (int)ScripGroupRules.GrossExp || rule.RuleId == (int)ScripGroupRules.SellExp)
                        {
                            // GrossExp and SellExp both take their value from GrossExpoLmt.
                            if (!String.IsNullOrEmpty(GrossExpoLmt)) { scripGrpPb.ExposureLimit = UFT_Convertor.GetDoubleValue(GrossExpoLmt) * 100; }
                            qtyCount += 1;
                        }
                        else if (rule.RuleId == (int)ScripGroupRules.BuyExp)
                        {
                            // BuyExp also writes ExposureLimit from GrossExpoLmt, so whichever
                            // exposure rule is ticked, ExposureLimit carries the same value.
                            if (!String.IsNullOrEmpty(GrossExpoLmt)) { scripGrpPb.ExposureLimit = UFT_Convertor.GetDoubleValue(GrossExpoLmt) * 100; }
                            if (!String.IsNullOrEmpty(BuyExpoLmt)) { scripGrpPb.ExposureBuyLimit = UFT_Convertor.GetDoubleValue(BuyExpoLmt) * 100; }
                        }
                    }
                }

                // With both GrossExp and SellExp ticked, the product decides which ID survives.
                // For All or Not applicable, SellExp is removed and GrossExp is kept; for any
                // other product, GrossExp is removed and SellExp is kept.
                if (qtyCount == 2)
                {
                    if (SelectedProduct.Equals(Static.AllText) || SelectedProduct.Equals(Static.NotApplicableText))
                        rulesArr.Remove((uint)ScripGroupRules.SellExp);
                    else
                        rulesArr.Remove((uint)ScripGroupRules.GrossExp);
                }

                // Not applicable leaves the product field out entirely; other texts go through
                // ExchProd_Data.ConvertProduct for the server.
                if (!SelectedProduct.Equals(Static.NotApplicableText)) { scripGrpPb.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, UFTDataForm.Server); }

                scripGrpPb.RuleIds = rulesArr.ToArray();
                // The logged-in user and broker are stamped as the source of the request.
                scripGrpPb.SrcUserId = NorenStores.userData.LoggedInUser;
                scripGrpPb.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

                // The reply arrives in OnCreateScripGrp, which fetches the group names again and
                // shows the status message.
                ReqBroker.SendCreateScripGrp(OnCreateScripGrp, scripGrpPb);
            }
        } catch (Exception) { }
    }

    /// <summary>
    /// Completes a modify request that UpdateProfile has filled with the scrip and product. It
    /// names the group in view, adds ticked rules and limits by the same rules as CreateProfile,
    /// asks for OK/Cancel confirmation and sends through the create request. Without a loaded group
    /// it only shows an error.
    /// </summary>
    public void SendModifyProfile(ScripGroupData pb)
    {
        try
        {
            var rulesArr = new List<uint>(); int qtyCount = 0;
            if (String.IsNullOrEmpty(viewProfileName))
            {
                UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectProfileText, IconType.Error);
                return;
            }
            else if (!String.IsNullOrEmpty(viewProfileName)) { pb.ScripGroupName = viewProfileName; } else return;

            // Same rule handling as CreateProfile, including the times-100 exposure scaling; the
            // two loops must be kept in step.
            foreach (var rule in AllScripGrpRules)
            {
                if (rule.bCheck)
                {
                    rulesArr.Add(rule.RuleId);
                    if (rule.RuleId == (int)ScripGroupRules.PositionLmt) { if (!String.IsNullOrEmpty(PosLmtVal)) { pb.PositionLimit = UFT_Convertor.GetDoubleValue(PosLmtVal); } }
                    else if (rule.RuleId == (int)ScripGroupRules.GrossExp || rule.RuleId == (int)ScripGroupRules.SellExp)
                    {
                        if (!String.IsNullOrEmpty(GrossExpoLmt)) { pb.ExposureLimit = UFT_Convertor.GetDoubleValue(GrossExpoLmt) * 100; }
                        qtyCount += 1;
                    }
                    else if (rule.RuleId == (int)ScripGroupRules.BuyExp)
                    {
                        if (!String.IsNullOrEmpty(GrossExpoLmt)) { pb.ExposureLimit = UFT_Convertor.GetDoubleValue(GrossExpoLmt) * 100; }
                        if (!String.IsNullOrEmpty(BuyExpoLmt)) { pb.ExposureBuyLimit = UFT_Convertor.GetDoubleValue(BuyExpoLmt) * 100; }
                    }
                }
            }

            // Same GrossExp/SellExp choice as in CreateProfile.
            if (qtyCount == 2)
            {
                if (SelectedProduct.Equals(Static.AllText) || SelectedProduct.Equals(Static.NotApplicableText))
                    rulesArr.Remove((uint)ScripGroupRules.SellExp);
                else
                    rulesArr.Remove((uint)ScripGroupRules.GrossExp);
            }

            if (!SelectedProduct.Equals(Static.NotApplicableText)) { pb.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, UFTDataForm.Server); }

            pb.RuleIds = rulesArr.ToArray();
            pb.SrcUserId = NorenStores.userData.LoggedInUser;
            pb.SrcBrokerId = NorenStores.userData.get_LoggedInBroker();

            string msg = "Do you want to Modify '" + viewProfileName + "'";
            // Only a response id of 1 continues to the send; any other value returns without a
            // request.
            int gRespId = UFT_Helper.ShowMessageBox(null, Static.UpdateProfileText, msg, MsgBoxButtons.OKCancel, IconType.Warning, false);
            if (gRespId != 1) return;

            // Modify reuses the create request under the existing group name. isModify, set by
            // UpdateProfile, makes ShowSaveStatus report an update.
            ReqBroker.SendCreateScripGrp(OnCreateScripGrp, pb);
        }
        catch (Exception) { }
    }

    /// <summary>
    /// Rebuilds the scrip part of a loaded group and hands it to SendModifyProfile. When every
    /// required selection is present, a loaded row must exist and the scrip comes from the selected
    /// item or the combos, as in CreateProfile. Otherwise, if exactly one row is loaded, that row's
    /// values are reused. If neither holds, only the product is filled in before the send.
    /// </summary>
    public void UpdateProfile() // UPDATE PROFILE
    {
        // Negative limits stop here with a message, before isModify changes.
        if (!IsGrossSellPosLmtBuyValid()) return;
        isModify = true;
        ScripGroupData scripGrpPb = new ScripGroupData();
        // Runs the same checks as IsBasicRuleValidated without message boxes, so a failed check
        // silently falls through to the loaded-row path.
        if (IsBasicDataGrpValid())
        {
            if (ScripGroup == null || ScripGroup.Count < 1)
            {
                UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.EmptyProfileText, IconType.Error);
                return;
            }

            MarketWatchItem objMarketWatchItem = null;
            // The market-watch item is used only when chkAllSym is clear and the search box has a
            // selection.
            if (!chkAllSym && objScripGroupWin._aScripCtrl.sbScrips.GetSelectedItem() != null) objMarketWatchItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
            if (objMarketWatchItem != null)
            {
                if (!(chkAllExch)) scripGrpPb.ExchSeg = objMarketWatchItem.Exchange;
                if (!(chkAllSym)) scripGrpPb.SymbolName = objMarketWatchItem.ScripInfo.SymbolName;
                if (!(chkAllInstr) && !string.IsNullOrEmpty(objMarketWatchItem.ScripInfo.InstrumentName)) scripGrpPb.InstrumentName = objMarketWatchItem.ScripInfo.InstrumentName;
                if (!String.IsNullOrEmpty(objMarketWatchItem.ScripInfo.OptionType))
                {
                    if (!chkAllOp) scripGrpPb.OptionType = objMarketWatchItem.ScripInfo.OptionType;
                    if (objMarketWatchItem.ScripInfo.StrikePrice != 0 && !chkAllStrike) scripGrpPb.StrikePrice = PriceConvertor.ConvertRupeesToPaisa(objMarketWatchItem.ScripInfo.StrikePrice, objMarketWatchItem.ScripInfo);
                    if (!String.IsNullOrEmpty(objMarketWatchItem.ScripInfo.ExpiryDate) && !chkAllExp) scripGrpPb.ExpiryDate = objMarketWatchItem.ScripInfo.ExpiryDate;
                }

                if (!chkAllExch && !chkAllInstr && !chkAllSym && !chkAllOp && !chkAllStrike && !chkAllExp)
                {
                    scripGrpPb.ResetInstrumentName();
                    scripGrpPb.ResetSymbolName();
                    scripGrpPb.ResetOptionType();
                    scripGrpPb.ResetStrikePrice();
                    scripGrpPb.ResetExpiryDate();
                    scripGrpPb.TradingSymbol = objMarketWatchItem.Trading_Symbol;
                }
            }
            else
            {
                //Bind Selected Group data to Pb
                if (!(chkAllExch) && objScripGroupWin._aScripCtrl.cbExch.SelectedItem != null) scripGrpPb.ExchSeg = objScripGroupWin._aScripCtrl.cbExch.SelectedItem.ToString();

                if (!(chkAllSym) && objScripGroupWin._aScripCtrl.sbScrips.GetSelectedItem() != null)
                {
                    MarketWatchItem objMwItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
                    if (objMwItem == null)
                    {
                        UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidTrdSymText, IconType.Error);
                        return;
                    }
                    else
                        scripGrpPb.TradingSymbol = objMwItem?.ScripInfo.TradingSymbol;
                }
                else
                {
                    if (!(chkAllInstr) && objScripGroupWin._aScripCtrl.cbInstr.IsEnabled && objScripGroupWin._aScripCtrl.cbInstr.SelectedItem != null) scripGrpPb.InstrumentName = objScripGroupWin._aScripCtrl.cbInstr.SelectedItem.ToString();
                    if (!(chkAllSym) && objScripGroupWin._aScripCtrl.sbScrips.GetSelectedItem() != null)
                    {
                        MarketWatchItem objMwItem = objScripGroupWin._aScripCtrl.GetSelectedScrip();
                        if (objMwItem != null)
                        {
                            scripGrpPb.SymbolName = objMwItem?.ScripInfo.SymbolName;
                            scripGrpPb.TradingSymbol = objMwItem?.ScripInfo.TradingSymbol;
                        }
                    }
                    if (!(chkAllOp) && objScripGroupWin._aScripCtrl.cbOptType.IsEnabled && objScripGroupWin._aScripCtrl.cbOptType.SelectedItem != null) scripGrpPb.OptionType = objScripGroupWin._aScripCtrl.cbOptType.SelectedItem.ToString();
                    if (!(chkAllStrike) && objScripGroupWin._aScripCtrl.cbStrikePrice.IsEnabled && objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem != null) scripGrpPb.StrikePrice = (long)UFT_Convertor.GetDoubleValue(objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem.ToString());
                    if (!(chkAllExp) && objScripGroupWin._aScripCtrl.cbExpiryDate.IsEnabled && objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem != null) scripGrpPb.ExpiryDate = objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem.ToString();
                }
            }
        }
        else if (ScripGroup != null && ScripGroup.Count == 1)
        {
            // Row values that are empty or Static.NotApplicableText are treated as absent and left
            // out of the message.
            if (!String.IsNullOrEmpty(ScripGroup[0].Exchange) && !ScripGroup[0].Exchange.Equals(Static.NotApplicableText)) scripGrpPb.ExchSeg = ScripGroup[0].Exchange;
            // A trading symbol identifies the scrip on its own, so instrument, symbol, strike and
            // expiry are copied only when the row has none.
            if (!String.IsNullOrEmpty(ScripGroup[0].TrdSym) && !ScripGroup[0].TrdSym.Equals(Static.NotApplicableText))
                scripGrpPb.TradingSymbol = ScripGroup[0].TrdSym;
            else
            {
                if (!String.IsNullOrEmpty(ScripGroup[0].Instrument) && !ScripGroup[0].Instrument.Equals(Static.NotApplicableText)) scripGrpPb.InstrumentName = ScripGroup[0].Instrument;
                if (!String.IsNullOrEmpty(ScripGroup[0].Symbol) && !ScripGroup[0].Symbol.Equals(Static.NotApplicableText)) scripGrpPb.SymbolName = ScripGroup[0].Symbol;
                // The row holds the strike as the received number turned to text. It is parsed
                // back without the rupee conversion used for market-watch items, and a value of
                // Static.EmptyZeroText is skipped.
                if (!(ScripGroup[0].StrikePrice == Static.EmptyZeroText) && !String.IsNullOrEmpty(ScripGroup[0].StrikePrice) && !ScripGroup[0].StrikePrice.Equals(Static.EmptyZeroText)) scripGrpPb.StrikePrice = (long)UFT_Convertor.GetDoubleValue(ScripGroup[0].StrikePrice);
                if (!String.IsNullOrEmpty(ScripGroup[0].ExpiryDate) && !ScripGroup[0].ExpiryDate.Equals(Static.NotApplicableText)) scripGrpPb.ExpiryDate = ScripGroup[0].ExpiryDate;
            }
        }
        // Unlike CreateProfile, an empty product is also left out.
        if (SelectedProduct != Static.NotApplicableText && !string.IsNullOrEmpty(SelectedProduct)) { scripGrpPb.Product = ExchProd_Data.ConvertProduct(this.SelectedProduct, UFTDataForm.Server); }

        SendModifyProfile(scripGrpPb);
    }

    /// <summary>
    /// Checks exchange, instrument, symbol, option type, strike and expiry in that order, then the
    /// limits, and stops with a message at the first failure. A combo is required only when its
    /// chkAll flag is clear and it is enabled. The symbol needs a search-box selection whenever
    /// chkAllSym is clear, enabled or not.
    /// </summary>
    public bool IsBasicRuleValidated()
    {
        if (!(chkAllExch) && objScripGroupWin._aScripCtrl.cbExch.IsEnabled && objScripGroupWin._aScripCtrl.cbExch.SelectedItem == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectExchText, IconType.Error);
            return false;
        }
        if (!chkAllInstr && objScripGroupWin._aScripCtrl.cbInstr.IsEnabled && objScripGroupWin._aScripCtrl.cbInstr.SelectedItem == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectInstrText, IconType.Error);
            return false;
        }
        if (!chkAllSym && objScripGroupWin._aScripCtrl.sbScrips.GetSelectedItem() == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectSymbolText, IconType.Error);
            return false;
        }
        if (!chkAllOp && objScripGroupWin._aScripCtrl.cbOptType.IsEnabled && objScripGroupWin._aScripCtrl.cbOptType.SelectedItem == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectOpTypeText, IconType.Error);
            return false;
        }
        if (!chkAllStrike && objScripGroupWin._aScripCtrl.cbStrikePrice.IsEnabled && objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectStrikeText, IconType.Error);
            return false;
        }
        if (!chkAllExp && objScripGroupWin._aScripCtrl.cbExpiryDate.IsEnabled && objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem == null)
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectExpiryText, IconType.Error);
            return false;
        }

        if (!IsGrossSellPosLmtBuyValid())
            return false;

        return true;
    }

    /// <summary>
    /// Same selection checks as IsBasicRuleValidated, but silent and without the limit checks.
    /// UpdateProfile uses the result to choose between the form and the loaded row.
    /// </summary>
    public bool IsBasicDataGrpValid()
    {
        if (!(chkAllExch) && objScripGroupWin._aScripCtrl.cbExch.IsEnabled && objScripGroupWin._aScripCtrl.cbExch.SelectedItem == null) { return false; }
        if (!chkAllInstr && objScripGroupWin._aScripCtrl.cbInstr.IsEnabled && objScripGroupWin._aScripCtrl.cbInstr.SelectedItem == null) { return false; }
        if (!chkAllSym && objScripGroupWin._aScripCtrl.sbScrips.GetSelectedItem() == null) { return false; }
        if (!chkAllOp && objScripGroupWin._aScripCtrl.cbOptType.IsEnabled && objScripGroupWin._aScripCtrl.cbOptType.SelectedItem == null) { return false; }
        if (!chkAllStrike && objScripGroupWin._aScripCtrl.cbStrikePrice.IsEnabled && objScripGroupWin._aScripCtrl.cbStrikePrice.SelectedItem == null) { return false; }
        if (!chkAllExp && objScripGroupWin._aScripCtrl.cbExpiryDate.IsEnabled && objScripGroupWin._aScripCtrl.cbExpiryDate.SelectedItem == null) { return false; }

        return true;
    }

    /// <summary>
    /// Rejects negative position, gross and buy limits, each parsed through
    /// UFT_Convertor.GetDoubleValue first. Empty texts pass.
    /// </summary>
    public bool IsGrossSellPosLmtBuyValid()
    {
        if (!String.IsNullOrEmpty(PosLmtVal) && UFT_Convertor.GetDoubleValue(PosLmtVal) < 0) { UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidPosLmtText, IconType.Error); return false; }
        if (!String.IsNullOrEmpty(GrossExpoLmt) && UFT_Convertor.GetDoubleValue(GrossExpoLmt) < 0) { UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidGrossExpText, IconType.Error); return false; }
        if (!String.IsNullOrEmpty(BuyExpoLmt) && UFT_Convertor.GetDoubleValue(BuyExpoLmt) < 0) { UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.InvalidBuyExpText, IconType.Error); return false; }

        return true;
    }

    /// <summary>
    /// Loads the group picked in the list for editing. The name becomes viewProfileName, the group
    /// details and its assigned profiles are requested, and the scope flags, product and search box
    /// are reset. The replies land later in OnGetScripGrpInfo and OnGetScripGrpProfLst, so the form
    /// fills only after this method returns.
    /// </summary>
    public void ShowGroup() // GROUP
    {
        if (string.IsNullOrEmpty(selectedGroup))
        {
            UFT_Helper.ShowMessageBox(null, Static.AlertTitleText, Static.SelectProfileText, IconType.Error);
            return;
        }
        else { this.viewProfileName = selectedGroup; }

        ReqBroker.SendGetScripGrpInfo(OnGetScripGrpInfo, viewProfileName);
        AssignedProfiles.Clear();
        ReqBroker.SendGetScripGrpProfLst(OnGetScripGrpProfLst, viewProfileName);
        // Turning a set chkAll flag back to false shows its input again through the property
        // setter; flags already false do nothing.
        chkAllExch = false; chkAllExp = false; chkAllStrike = false; chkAllOp = false; chkAllSym = false; chkAllInstr = false;
        SelectedProduct = Static.NotApplicableText;
        objScripGroupWin._aScripCtrl.sbScrips.ResetWatchScrip();

    }

    /// <summary>
    /// Shows the position limit as received, without scaling, matching how CreateProfile writes
    /// PositionLimit.
    /// </summary>
    public void BindLimits(ScripGroupData pb)
    {
        PosLmtVal = pb.PositionLimit.ToString();
    }

    /// ///////////////// HELPERS
    public void ResetRuleSelection()
    {
        // Unticks every rule, restores the plain filter labels, zeros the limit texts and forgets
        // the name fields and loaded rows. It also clears viewProfileName, so a caller that loads
        // a group must set the name afterwards, as OnGetScripGrpInfo does.
        foreach (ScripGrpGridView item in AllScripGrpRules) item.bCheck = false;

        strApplied = Static.AppliedText;
        strNotApplied = Static.NotAppliedText;
        strAll = Static.AllText;

        PosLmtVal = Static.EmptyZeroText;
        SellExpoLmt = Static.EmptyZeroText;
        GrossExpoLmt = Static.EmptyZeroText;
        BuyExpoLmt = Static.EmptyZeroText;

        textGroupName = null;
        viewProfileName = null;

        ScripGroup.Clear();
    }

    /// <summary>
    /// Clears the rule grid and the ID dictionary together, so PopulateRules can rebuild both
    /// without its duplicate-ID check skipping rules.
    /// </summary>
    public void ClearRules()
    {
        if (AllScripGrpRules != null)
            AllScripGrpRules.Clear();

        if (dicItem != null)
            dicItem.Clear();
    }

    /// <summary>
    /// Rewrites the three filter labels with counts. With 10 rules of which 3 are ticked,
    /// strApplied shows 3, strNotApplied shows 10 - 3 = 7 and strAll shows 10, each between the
    /// Static text pieces.
    /// </summary>
    public void UpdateRuleCounts()
    {
        if (AllScripGrpRules != null)
        {
            int iAppCount = 0;
            foreach (var rule in AllScripGrpRules)
                if (rule.bCheck) iAppCount += 1;

            strApplied = Static.AppliedText + Static.TempColonText + iAppCount + Static.RightBracketText;
            strNotApplied = Static.NotAppliedText + Static.TempColonText + (AllScripGrpRules.Count - iAppCount) + Static.RightBracketText;
            strAll = Static.AllText + Static.LeftBracketText + AllScripGrpRules.Count + Static.RightBracketText;
        }
    }

    // Scrip-Grp Rules
    internal void CheckRules(uint[] arrRules, ScripGroupData pb)
    {
        // Ticks each listed rule found in dicItem and copies its limits back to the form. Unknown
        // IDs are skipped, so the rule list must be loaded first.
        foreach (var item in arrRules)
        {
            if (dicItem.ContainsKey(item))
            {
                dicItem[item].bCheck = true;
                BindRuleValues(dicItem[item], pb);
            }
        }
    }

    /// <summary>
    /// Turns the message's scaled exposure back into form text: for a GrossExp or SellExp rule, an
    /// ExposureLimit of 250000 becomes "2500" in GrossExpoLmt. BuyExpoLmt is set for every ticked
    /// rule, whatever its ID.
    /// </summary>
    internal void BindRuleValues(ScripGrpGridView item, ScripGroupData pb)
    {
        if (item.RuleId == (int)ScripGroupRules.GrossExp)
            GrossExpoLmt = (pb.ExposureLimit / 100).ToString();
        else if (item.RuleId == (int)ScripGroupRules.SellExp)
            GrossExpoLmt = (pb.ExposureLimit / 100).ToString();

        BuyExpoLmt = (pb.ExposureBuyLimit / 100).ToString();
    }

    /// <summary>
    /// Adds one grid row per rule name, reading the ID, tag, sub-tag and help lists at the same
    /// index; each of those lists needs at least as many entries as OrderRuleNames. A repeated ID
    /// keeps its first row. The grid and dicItem receive the same object, so a tick set through
    /// dicItem shows in the grid.
    /// </summary>
    public void PopulateRules(RedRuleList pb)
    {
        // A null list leaves the current rules as they are.
        if (pb == null) return;
        for (int i = 0; i < pb.OrderRuleNames.Count; i++)
        {
            ScripGrpGridView objRule = new ScripGrpGridView();
            objRule.RuleId = pb.OrderRuleIds[i];
            objRule.RuleName = pb.OrderRuleNames[i];
            objRule.RuleType = pb.OrderRuleTags[i];
            objRule.RuleSubTag = pb.OrderRuleSubTags[i] + Static.DotText;
            objRule.RuleHint = pb.OrderRuleNames[i];
            if (!string.IsNullOrEmpty(pb.OrderRuleHelps[i]) && !string.IsNullOrWhiteSpace(pb.OrderRuleHelps[i])) objRule.RuleHint += Static.NewColonText + pb.OrderRuleHelps[i];

            if (!dicItem.ContainsKey(pb.OrderRuleIds[i]))
            {
                AllScripGrpRules.Add(objRule);
                this.dicItem.Add(pb.OrderRuleIds[i], objRule);
            }
        }
    }

    /// <summary>
    /// Called from OnCreateScripGrp. isModify, set by UpdateProfile or CreateProfile, picks the
    /// update or the create text for both the message box and the log.
    /// </summary>
    public void ShowSaveStatus()
    {
        if (isModify)
        {
            UFT_Helper.ShowMessageBox(null, Static.InfoTitleText, Static.ProfileUpdatedText, IconType.Information);
            UFT_Helper.ShowLogMessage(Static.ProfileUpdatedText, Static.RecievedApiMsg);
        }
        else
        {
            UFT_Helper.ShowMessageBox(null, Static.InfoTitleText, Static.CreatedProfileText, IconType.Information);
            UFT_Helper.ShowLogMessage(Static.CreatedProfileText, Static.RecievedApiMsg);
        }
    }
}
