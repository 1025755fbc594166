/*
 * Handles broker replies to the scrip-group requests. Each handler runs its body synchronously on
 * the WPF UI thread through Application.Current.Dispatcher.Invoke, because it changes collections
 * the window binds to. Each casts the reply to the expected message type and discards any
 * exception. When bError is set, a handler acts only if NorenUtils.CheckForErrCode accepts the
 * response bytes; otherwise it applies the reply to the view model.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using ProtoBuf;
using MilaBex;
using System;
using OmsProtos;
using SyreVex;
using System.Windows;

namespace SyvaDex
{
    public sealed partial class ScripGroupViewModel
    {
        /// <summary>
        /// Replaces GroupNames with the reply's keys, dropping blank and repeated ones, so ["A", "
        /// ", "A", "B"] gives ["A", "B"]. A reply without keys keeps the current list.
        /// </summary>
        public void OnGetScripGrpList(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    var pb = ie as KeyFields;
                    if (bError)
                    {
                        // Logs the count of names already held, since no new list is read on this
                        // path.
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg) && GroupNames != null)
                            UFT_Helper.ShowLogMessage(Static.RecievedGrpsLstText + GroupNames.Count().ToString());
                    }
                    else
                    {
                        if (pb.Keys != null)
                        {
                            GroupNames.Clear();
                            foreach (string key in pb.Keys)
                                if (!string.IsNullOrWhiteSpace(key) && !GroupNames.Contains(key))
                                    GroupNames.Add(key);
                        }
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Keeps rulesList as the distinct non-blank rule names, then rebuilds the grid rows and
        /// dicItem from the same reply through ClearRules and PopulateRules.
        /// </summary>
        public void OnGetScripGrpRulesLst(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    RedRuleList pb = ie as RedRuleList;
                    if (bError)
                    {
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg) && this.rulesList != null && this.rulesList.Count > 0)
                            UFT_Helper.ShowLogMessage(Static.ScripGrpRulesLstRecvdText);
                    }
                    else
                    {
                        if (pb.OrderRuleNames != null)
                        {
                            this.rulesList.Clear();
                            foreach (string key in pb.OrderRuleNames)
                                if (!string.IsNullOrWhiteSpace(key) && !this.rulesList.Contains(key))
                                    this.rulesList.Add(key);
                        }

                        if (pb != null)
                        {
                            ClearRules();
                            PopulateRules(pb);
                        }
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Loads a group into the form. ResetRuleSelection runs first because it clears
        /// viewProfileName and the loaded rows; only then are the reply's name, limits and row
        /// written. The row's exposure figures are divided by 100, undoing the scale applied on
        /// send.
        /// </summary>
        public void OnGetScripGrpInfo(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    var pb = ie as ScripGroupData;
                    if (bError)
                    {
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg) && !String.IsNullOrEmpty(this.viewProfileName))
                            UFT_Helper.ShowLogMessage(Static.RecievedProfileText + this.viewProfileName);
                    }
                    else
                    {
                        ResetRuleSelection();
                        this.viewProfileName = pb.ScripGroupName;

                        BindLimits(pb);
                        // The group's rules are ticked and its scrip definition becomes the one row
                        // that UpdateProfile modifies.
                        CheckRules(pb.RuleIds, pb);
                        ScripGroup.Add(new ScripGrpList
                        {
                            Exchange = pb.ExchSeg, Instrument = pb.InstrumentName, Symbol = pb.SymbolName,
                            StrikePrice = pb.StrikePrice.ToString(), OptionType = pb.OptionType, ExpiryDate = pb.ExpiryDate,
                            TrdSym = pb.TradingSymbol, Product = pb.Product, PosVal = pb.PositionLimit.ToString(),
                            Exposure = (pb.ExposureLimit / 100).ToString(), ExposureBuyLimit = (pb.ExposureBuyLimit / 100).ToString()
                        });

                        if (pb != null && !String.IsNullOrEmpty(pb.ScripGroupName))
                            UFT_Helper.ShowLogMessage(Static.RecievedProfileText + pb.ScripGroupName);
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Replaces AssignedProfiles with the reply's non-empty keys. Unlike in OnGetScripGrpList,
        /// repeated keys are kept.
        /// </summary>
        public void OnGetScripGrpProfLst(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    KeyFields pb = ie as KeyFields;
                    if (bError)
                    {
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg) && String.IsNullOrEmpty(this.ProfileName))
                            UFT_Helper.ShowLogMessage(Static.RecievedProfileText + this.ProfileName);
                    }
                    else
                    {
                        AssignedProfiles.Clear();
                        if (pb != null && pb.Keys != null)
                            foreach (string key in pb.Keys)
                                if (!String.IsNullOrEmpty(key))
                                    AssignedProfiles.Add(key);
                    }
                }
                catch { }
            });
        }

        /// <summary>
        /// Finishes a create or a modify. When bError is set and CheckForErrCode accepts the
        /// response, the group names are requested again and ShowSaveStatus reports the result;
        /// otherwise only a log line is written.
        /// </summary>
        public void OnCreateScripGrp(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    ScripGroupData pb = ie as ScripGroupData;
                    if (bError)
                    {
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg))
                        {
                            ReqBroker.SendGetScripGrpList(OnGetScripGrpList);
                            ShowSaveStatus();
                        }
                    }
                    else
                    {
                        if (pb != null) { UFT_Helper.ShowLogMessage(Static.CreatedGrpText); }
                    }
                }
                catch { }
            });
        }      

        /// <summary>
        /// After a delete whose response CheckForErrCode accepts, the group list is emptied and
        /// requested again, so the deleted name is gone once OnGetScripGrpList answers.
        /// </summary>
        public void OnDeleteScripGrp(IExtensible ie, bool bError, byte[] byRequest, byte[] byResponse)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    KeyFields pb = ie as KeyFields;
                    if (bError)
                    {
                        if (NorenUtils.CheckForErrCode(byResponse, Static.RecievedApiMsg))
                        {
                            GroupNames.Clear();
                            ReqBroker.SendGetScripGrpList(OnGetScripGrpList);
                        }
                    }
                    else
                    {
                        if (pb != null) { UFT_Helper.ShowLogMessage(Static.DeletedGrpText); }
                    }
                }
                catch { }
            });
        }
    }
}
