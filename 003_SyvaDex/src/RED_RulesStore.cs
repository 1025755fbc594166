/*
 * Builds one observable list of rules from three received groups: order, position and OBA rules.
 * It keeps a dictionary per group keyed by rule ID. SetRules reads each group's parallel arrays by
 * index and adds a rule to the list only when its ID is new to that group's dictionary, so a
 * repeated ID keeps the first rule seen. SetProfRuleCheck later uses the same dictionaries to mark
 * rules as checked, and the objects it changes are the ones in the list.
 */
using Microsoft.VisualBasic;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SyvaDex
{
    public sealed class RED_RulesStore
    {
        public RED_RulesStore()
        {
            // The dictionaries are separate per group, so the same ID in two groups yields two
            // rules in the list.
            Rules(new ObservableCollection<GridViewRules>());
            OrderRuleDict = new Dictionary<uint, GridViewRules>();
            PositionRuleDict = new Dictionary<uint, GridViewRules>();
            ObaRuleDict = new Dictionary<uint, GridViewRules>();
        }
        private ObservableCollection<GridViewRules> red_ruleList;
        private Dictionary<uint, GridViewRules> OrderRuleDict;
        private Dictionary<uint, GridViewRules> PositionRuleDict;
        private Dictionary<uint, GridViewRules> ObaRuleDict;
        public ObservableCollection<GridViewRules> Rules()
        { return red_ruleList; }
        public void Rules(ObservableCollection<GridViewRules> NewList)
        {
            red_ruleList = NewList;
        }

        public void SetRules(OmsProtos.RedRuleList newRecvdRules)
        {
            if (newRecvdRules == null)
            {
                return;
            }
            // Loops over the name count and reads the ID, sub-tag and help arrays at the same
            // index, so those arrays need at least as many entries as the names. A sub-tag gets a
            // trailing space, or becomes "Nothing" when blank. The hint is the name, plus a new
            // line and the help text when help is not blank. For example, name "Max Qty" with a
            // blank sub-tag and help "limit" gives sub-tag "Nothing" and a hint of "Max Qty", a
            // new line, then "limit".
            for (int i = 0; i < newRecvdRules.OrderRuleNames.Count; i++)
            {
                GridViewRules rule = new GridViewRules();
                rule.RuleId = newRecvdRules.OrderRuleIds[i];
                rule.RuleName = newRecvdRules.OrderRuleNames[i];
                rule.RuleType = "OERules";
                rule.RuleSubTag = newRecvdRules.OrderRuleSubTags[i] + " ";
                rule.RuleHint = newRecvdRules.OrderRuleNames[i];
                if(!string.IsNullOrWhiteSpace(newRecvdRules.OrderRuleHelps[i]))
                    rule.RuleHint += "\n" + newRecvdRules.OrderRuleHelps[i];
                if(string.IsNullOrWhiteSpace(newRecvdRules.OrderRuleSubTags[i]))
                    rule.RuleSubTag = "Nothing";
                if (OrderRuleDict.TryAdd(newRecvdRules.OrderRuleIds[i], rule))
                {
                    Rules().Add(rule);
                }
            }
            // Position rules follow the same steps, tagged "PMRules".
            for (int i = 0; i < newRecvdRules.PositionRuleNames.Count; i++)
            {
                GridViewRules rule = new GridViewRules();
                rule.RuleId = newRecvdRules.PositionRuleIds[i];
                rule.RuleName = newRecvdRules.PositionRuleNames[i];
                rule.RuleType = "PMRules";
                rule.RuleSubTag = newRecvdRules.PositionRuleSubTags[i] + " ";
                rule.RuleHint = newRecvdRules.PositionRuleNames[i];
                if (!string.IsNullOrWhiteSpace(newRecvdRules.PositionRuleHelps[i]))
                    rule.RuleHint += "\n" + newRecvdRules.PositionRuleHelps[i];
                if (string.IsNullOrWhiteSpace(newRecvdRules.PositionRuleSubTags[i]))
                    rule.RuleSubTag = "Nothing";
                if (PositionRuleDict.TryAdd(newRecvdRules.PositionRuleIds[i], rule))
                {
                    Rules().Add(rule);
                }
            }
            // OBA rules follow the same steps, tagged "OBA".
            for (int i = 0; i < newRecvdRules.ObaRuleNames.Count; i++)
            {
                GridViewRules rule = new GridViewRules();
                rule.RuleId = newRecvdRules.ObaRuleIds[i];
                rule.RuleName = newRecvdRules.ObaRuleNames[i];
                rule.RuleType = "OBA";
                rule.RuleSubTag = newRecvdRules.ObaRuleSubTags[i] + " ";
                rule.RuleHint = newRecvdRules.ObaRuleNames[i];
                if (!string.IsNullOrWhiteSpace(newRecvdRules.ObaRuleHelps[i]))
                    rule.RuleHint += "\n" + newRecvdRules.ObaRuleHelps[i];
                if (string.IsNullOrWhiteSpace(newRecvdRules.ObaRuleSubTags[i]))
                    rule.RuleSubTag = "Nothing";
                if (ObaRuleDict.TryAdd(newRecvdRules.ObaRuleIds[i], rule))
                {
                    Rules().Add(rule);
                }
            }

        }

        /// <summary>
        /// Sets bCheck on each listed ID found in the dictionary for the given type, and ignores
        /// unknown IDs. Nothing is ever cleared, so checks from earlier calls stay set. A rule type
        /// other than Order, Position or OBA changes nothing.
        /// </summary>
        internal void SetProfRuleCheck(uint[] ruleIds, UFTConstants.RuleType ruleType)
        {
            if (ruleType == UFTConstants.RuleType.Order)
            {
                foreach (var item in ruleIds)
                {
                    GridViewRules grid;
                    if (OrderRuleDict.TryGetValue(item, out grid))
                    {
                        grid.bCheck = true;
                    }

                }
            }
            else if (ruleType == UFTConstants.RuleType.Position)
            {
                foreach (var item in ruleIds)
                {
                    GridViewRules grid;
                    if (PositionRuleDict.TryGetValue(item, out grid))
                    {
                        grid.bCheck = true;
                    }

                }

            }
            else if (ruleType == UFTConstants.RuleType.OBA)
            {
                foreach (var item in ruleIds)
                {
                    GridViewRules grid;
                    if (ObaRuleDict.TryGetValue(item, out grid))
                    {
                        grid.bCheck = true;
                    }

                }

            }
        }

    }
}
