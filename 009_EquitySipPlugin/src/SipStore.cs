/*
 * Holds the SIP rows shown by the book: a bindable list, a map from SIP id to the same row
 * objects, and a map of basket scrip rows. AddUpdateEquitySipItems is the entry point for incoming
 * OmsProtos.SIPDetails messages. It chooses between creating and updating a row and leaves field
 * copying to the Add/Update helpers, which copy only fields the message carries (ShouldSerialize
 * true). The list and SipItemsMap must stay in step, so each removal method updates both. Scrip
 * rows call into EquitySipPluginStores.uftactions, which GetPlugger sets.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using DevExpress.Xpf.Core;
using SyreVex;


namespace EquitySipPlugin
{
    public class SipStore
    {
        /// <summary>
        /// Static, so it is shared by all SipStore instances, and each constructor replaces it with
        /// a new empty collection. New rows are inserted at index 0, so the newest appear first.
        /// </summary>
        public static ObservableCollectionCore<EquitySIPItems> SipItemsList
        {
            get;
            set;
        }
        /// <summary>
        /// Keyed by Sipid.ToString(); the values are the same objects held in SipItemsList.
        /// </summary>
        public Dictionary<string, EquitySIPItems> SipItemsMap;

        /// <summary>
        /// The key is SipName|Sipid|exchange segment|token. For example, name "Growth", id 42,
        /// segment "NSE" and token "2885" give "Growth|42|NSE|2885". Because the name is part of
        /// the key, a message with a different SipName for the same id finds no entry and creates
        /// new scrip rows.
        /// </summary>
        public Dictionary<string, EquityScripItems> SipScripItemsMap;

        public SipStore()
        {
            SipItemsList = new ObservableCollectionCore<EquitySIPItems>();
            SipItemsMap = new Dictionary<string, EquitySIPItems>();
            SipScripItemsMap = new Dictionary<string, EquityScripItems>();
        }
        /// <summary>
        /// Empties the row's scrips and drops the row from the list and SipItemsMap; an unknown id
        /// does nothing. Its SipScripItemsMap entries remain, so a later AddUpdateEquitySipItems
        /// with the same name, id and scrip finds and reinserts those same objects.
        /// </summary>
        public void DeleteSpecificSip(string sipid)
        {
            EquitySIPItems equitySIPItems = null;
            if (SipItemsMap.ContainsKey(sipid))
            {
                equitySIPItems = SipItemsMap[sipid];
                equitySIPItems.ScripData.Clear();
                SipItemsList.Remove(equitySIPItems);
                SipItemsMap.Remove(sipid);
            }
        }

        /// <summary>
        /// Empties all three collections in place. SipItemsList keeps its instance, so anything
        /// bound to it sees the rows vanish rather than receiving a new list.
        /// </summary>
        public void CleartSipStore()
        {
            if (SipItemsList.Count > 0)
            {
                SipItemsList.Clear();
            }
            if (SipItemsMap.Count > 0)
            {
                SipItemsMap.Clear();
            }
            if (SipScripItemsMap.Count > 0)
            {
                SipScripItemsMap.Clear();
            }
        }


        /// <summary>
        /// Returns null for an unknown id.
        /// </summary>
        public EquitySIPItems GetEquitySipItems(string sipid)
        {
            if (SipItemsMap.ContainsKey(sipid))
            {
                return SipItemsMap[sipid];
            }
            return null;
        }

        /// <summary>
        /// Rebuilds each scrip key from the row's SipName and the scrip's Exchange and Token, which
        /// AddEquityScripItems copied from ExchSeg and Token. The keys therefore match those
        /// AddUpdateEquitySipItems stored, as long as the row's SipName equals the name in that
        /// message. Unlike DeleteSpecificSip, it leaves ScripData filled but removes the map
        /// entries.
        /// </summary>
        public void DeleteInvalidData(string sipid)
        {
            EquitySIPItems equitySIPItems = null;
            if (SipItemsMap.ContainsKey(sipid))
            {
                equitySIPItems = SipItemsMap[sipid];
                foreach (EquityScripItems scrip in equitySIPItems.ScripData)
                {
                    string key = equitySIPItems.SipName + "|" + sipid + "|" + scrip.Exchange + "|" + scrip.Token;
                    if (SipScripItemsMap.ContainsKey(key))
                    {
                        SipScripItemsMap.Remove(key);
                    }
                }
                SipItemsList.Remove(equitySIPItems);
                SipItemsMap.Remove(sipid);
            }
        }

        /// <summary>
        /// A known Sipid updates the existing row; an unknown one builds a new row at the top of
        /// the list and registers it in SipItemsMap after its scrips are added. In both cases each
        /// basket scrip either refreshes the row found under its key or becomes a new row inserted
        /// at index 0 of ScripData. A basket of A, B, C therefore ends up listed C, B, A.
        /// SipData._Internal must be non-null, because the id is read from it before any check.
        /// </summary>
        public void AddUpdateEquitySipItems(OmsProtos.SIPDetails SipData)
        {
            EquityScripItems scripItem = null;
            EquitySIPItems equitySIPItems = null;
            string key = string.Empty;
            if (SipItemsMap.ContainsKey(key: SipData._Internal.Sipid.ToString()))
            {
                equitySIPItems = SipItemsMap[key: SipData._Internal.Sipid.ToString()];
                UpdateEquitySipItems(equitySIPItems, SipData);
                foreach (OmsProtos.SIPBasket sipscrip in SipData.Scrips)
                {
                    key = SipData.SipName + "|" + SipData._Internal.Sipid.ToString() + "|" + sipscrip.ExchSeg + "|" + sipscrip.Token;
                    if (SipScripItemsMap.ContainsKey(key: key))
                    {
                        scripItem = SipScripItemsMap[key: key];
                        // A null stored under the key ends the whole call here, so the remaining
                        // scrips in the basket are not processed.
                        if (scripItem == null)
                        {
                            return;
                        }
                        UpdateEquityScripItems(scripItem, sipscrip);
                        // The object can be in the map yet missing from ScripData, for example
                        // after DeleteSpecificSip cleared it; it is then put back at the top.
                        if (!equitySIPItems.ScripData.Contains(scripItem))
                        {
                            equitySIPItems.ScripData.Insert(0, scripItem);
                        }
                    }
                    else
                    {
                        scripItem = new EquityScripItems();
                        AddEquityScripItems(scripItem, sipscrip);
                        equitySIPItems.ScripData.Insert(0, scripItem);
                        SipScripItemsMap.Add(key, scripItem);
                    }
                }
            }
            else
            {
                equitySIPItems = new EquitySIPItems();
                AddEquitySipItems(equitySIPItems, SipData);
                // The row is visible in the list before its scrips are added and before the
                // SipItemsMap.Add below.
                SipItemsList.Insert(0, equitySIPItems);
                foreach (OmsProtos.SIPBasket sipscrip in SipData.Scrips)
                {
                    key = SipData.SipName + "|" + SipData._Internal.Sipid.ToString() + "|" + sipscrip.ExchSeg + "|" + sipscrip.Token;
                    if (SipScripItemsMap.ContainsKey(key: key))
                    {
                        scripItem = SipScripItemsMap[key: key];
                        if (scripItem == null)
                        {
                            return;
                        }
                        if (!equitySIPItems.ScripData.Contains(scripItem))
                        {
                            equitySIPItems.ScripData.Insert(0, scripItem);
                        }
                        UpdateEquityScripItems(scripItem, sipscrip);
                    }
                    else
                    {
                        scripItem = new EquityScripItems();
                        AddEquityScripItems(scripItem, sipscrip);
                        equitySIPItems.ScripData.Insert(0, scripItem);
                        SipScripItemsMap.Add(key, scripItem);
                    }
                }
                SipItemsMap.Add(key: SipData._Internal.Sipid.ToString(), equitySIPItems);

            }
        }

        /// <summary>
        /// Fills a new row from a message, copying only fields whose ShouldSerialize check reports
        /// them present; absent fields keep the row's defaults. Dates are kept twice: the raw long
        /// in the l-prefixed property and a converted value for display.
        /// </summary>
        public void AddEquitySipItems(EquitySIPItems SipItem, OmsProtos.SIPDetails SipData)
        {
            if (SipData.ShouldSerializeAcctId())
            {
                SipItem.AccId = SipData.AcctId;
            }
            if (SipData.ShouldSerializeUserId())
            {
                SipItem.UserId = SipData.UserId;
            }
            if (SipData.ShouldSerializeBrokerId())
            {
                SipItem.BrokerId = SipData.BrokerId;
            }
            if (SipData.ShouldSerializeRegDate())
            {
                SipItem.lRegDate = SipData.RegDate;
                // RegDate goes through EquityUtils.GetTimeCurrentTimeZone, while the other dates
                // here use GeneralConvertor.GetDateAndTimeFromUnixTime.
                SipItem.RegDate = EquityUtils.GetTimeCurrentTimeZone(GeneralConvertor.GetLongValue(SipData.RegDate.ToString()));
            }
            if (SipData.ShouldSerializeStartDate())
            {
                SipItem.StartDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData.StartDate.ToString()));
            }
            if (SipData.ShouldSerializeEndPeriod())
            {
                SipItem.EndPeriod = SipData.EndPeriod;
            }
            if (SipData.ShouldSerializeFrequency())
            {
                SipItem.Frequency = GetFreqName(SipData.Frequency);
            }
            if (SipData.ShouldSerializeSipName())
            {
                SipItem.SipName = SipData.SipName;
            }
            if (SipData._Internal != null)
            {
                if (SipData._Internal.ShouldSerializeSipid())
                {
                    SipItem.SIPId = SipData._Internal?.Sipid.ToString();
                }
                if (SipData._Internal.ShouldSerializeDueDate())
                {
                    SipItem.lDueDate = SipData._Internal.DueDate;
                    SipItem.DueDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.DueDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializeExecDate())
                {
                    SipItem.lExecDate = SipData._Internal.ExecDate;
                    SipItem.ExecDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.ExecDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializePrevExecDate())
                {
                    SipItem.lPrevexecdate = SipData._Internal.PrevExecDate;
                    SipItem.Prevexecdate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.PrevExecDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializePeriod())
                {
                    // Stores the message's EndPeriod minus the internal Period: EndPeriod 12 and
                    // Period 5 give 7.
                    SipItem.Period = SipData.EndPeriod - SipData._Internal.Period;
                }
            }

        }
        /// <summary>
        /// Any code outside 0 to 3, such as 4 or -1, gives an empty label rather than an error.
        /// </summary>
        public string GetFreqName(int freq)
        {
            switch (freq)
            {
                case 0:
                    return "Daily";
                case 1:
                    return "Weekly";
                case 2:
                    return "Fortnightly";
                case 3:
                    return "Monthly";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Refreshes a known row from a later message. It leaves account, user, broker, SipName,
        /// SIPId and lRegDate as they were set when the row was made. It converts RegDate with
        /// GeneralConvertor.GetDateAndTimeFromUnixTime rather than the EquityUtils call used on
        /// creation.
        /// </summary>
        public void UpdateEquitySipItems(EquitySIPItems SipItem, OmsProtos.SIPDetails SipData)
        {

            if (SipData.ShouldSerializeRegDate())
            {
                SipItem.RegDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData.RegDate.ToString()));
            }
            if (SipData.ShouldSerializeStartDate())
            {
                SipItem.StartDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData.StartDate.ToString()));
            }
            if (SipData.ShouldSerializeEndPeriod())
            {
                SipItem.EndPeriod = SipData.EndPeriod;
            }
            if (SipData.ShouldSerializeFrequency())
            {
                SipItem.Frequency = GetFreqName(SipData.Frequency);
            }
            if (SipData._Internal != null)
            {
                if (SipData._Internal.ShouldSerializeDueDate())
                {
                    SipItem.lDueDate = SipData._Internal.DueDate;
                    SipItem.DueDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.DueDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializeExecDate())
                {
                    SipItem.lExecDate = SipData._Internal.ExecDate;
                    SipItem.ExecDate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.ExecDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializePrevExecDate())
                {
                    SipItem.lPrevexecdate = SipData._Internal.PrevExecDate;
                    SipItem.Prevexecdate = GeneralConvertor.GetDateAndTimeFromUnixTime(GeneralConvertor.GetLongValue(SipData._Internal.PrevExecDate.ToString()));
                }
                if (SipData._Internal.ShouldSerializePeriod())
                {
                    SipItem.Period = SipData.EndPeriod - SipData._Internal.Period;
                }
            }

        }
        /// <summary>
        /// Builds a basket scrip row. Exchange, symbol and token are set only here;
        /// UpdateEquityScripItems never changes them. The quantity and price blocks each set the
        /// IsQty/IsAmount pair, and the price block runs second, so a message carrying both ends as
        /// an amount row. EquitySipPluginStores.uftactions must be set, because the product alias
        /// and scrip info come from it.
        /// </summary>
        public void AddEquityScripItems(EquityScripItems ScripItem, OmsProtos.SIPBasket SipScrip)
        {
            ScripItem.Exchange = SipScrip.ExchSeg;
            ScripItem.TrdSym = SipScrip.TradingSymbol;
            ScripItem.Token = SipScrip.Token;
            if (SipScrip.ShouldSerializeQtyToFill())
            {
                ScripItem.Qty = SipScrip.QtyToFill.ToString();
                ScripItem.IsQty = true;
                ScripItem.IsAmount = false;
            }
            ScripItem.Product = EquitySipPluginStores.uftactions.GetProdUiAliasName(SipScrip.Product);
                
            if (SipScrip.ShouldSerializePriceToFill())
            {
                // PriceToFill is scaled by ConvertPaisaToRupees with divisor 100 before it is
                // shown.
                ScripItem.Price = GeneralConvertor.ConvertPaisaToRupees(SipScrip.PriceToFill,100);
                ScripItem.IsQty = false;
                ScripItem.IsAmount = true;
            }

            ScripItem.scripinfo = EquitySipPluginStores.uftactions.GetScripInfoFrmToken(SipScrip.ExchSeg, SipScrip.Token);
            
        }
        /// <summary>
        /// Updates only quantity and price, with the same rule that a present price wins over a
        /// present quantity. A message carrying neither leaves the row unchanged.
        /// </summary>
        public void UpdateEquityScripItems(EquityScripItems ScripItem, OmsProtos.SIPBasket SipScrip)
        {
            if (SipScrip.ShouldSerializeQtyToFill())
            {
                ScripItem.Qty = SipScrip.QtyToFill.ToString();
                ScripItem.IsQty = true;
                ScripItem.IsAmount = false;  
            }
            if (SipScrip.ShouldSerializePriceToFill())
            {
                ScripItem.Price = GeneralConvertor.ConvertPaisaToRupees(SipScrip.PriceToFill, 100);
                ScripItem.IsQty = false;
                ScripItem.IsAmount = true;
            }
        }


    }
}
