/*
 * Looks up basket lines, baskets and their sub-lines, raises line and basket alerts and
 * notifications, and copies broadcast fields onto sub-line items. Lines are found in
 * NotMultiLU_Line by basket, line and optional sub-line ids joined with '#', and baskets are found
 * in BluDict by a ulong id. The customizable trade book groups lines in g_AvailBluLineAccGrp under
 * a symbol, exchange and account key. Selection strings built from a group are mapped back to
 * their items by rebuilding the same string. Algo executor responses for lines that are not loaded
 * yet are parked in MultiLU_Line_AlgoStatus, and small helpers format prices and percentages.
 */
#region NameSpace

using DevExpress.Utils.Serializing.Helpers;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using NorenRTD;
using OmsProtos;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ObjectiveC;
using System.Windows;
using static DevExpress.Utils.Filtering.Internal.FilterCriteriaComparerBase;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using static SyvaDex.UFT_Windows.NotifyManager;
using static SyvaDex.UFT_Helper;
using Constants = MilaBex.Constants;

#endregion

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Represents a store for Blu (Basket Line Manager) data and operations.
    /// </summary>
    internal sealed partial class BluStore
    {
        #region Member Methods
        /// <summary>
        /// Raise Toast or Popup for Buy Side or Sell Side
        /// </summary>
        /// <param name="strMsg">string</param>
        /// <param name="bIsBuySide">bool</param>
        public void RaiseToastAndPopupForSide(string strMsg, bool bIsBuySide, bool bIsAllSide)
        {
            // The setting is chosen by side: BUY_BASKET_ORDERS when bIsBuySide is true,
            // SELL_BASKET_ORDERS otherwise. Nothing happens when the setting is missing, null or
            // has Toast off, and only the Toast flag is read here. When Toast is on, bIsAllSide
            // picks between sdh and sdg, and both are handed the same message.
            NotifyTabClass oNotifyTabClass = null;

            if (bIsBuySide)
            {
                if (UFT_SettingStore.Notifications.TryGetValue(ConfigurationObject.BUY_BASKET_ORDERS, out oNotifyTabClass))
                {
                    if (oNotifyTabClass == null)
                    {
                        return;
                    }

                    if (oNotifyTabClass.Toast)
                    {
                        if (bIsAllSide)
                        {
                            sdh(strMsg);
                        }
                        else
                        {
                            sdg(strMsg);
                        }
                    }
                }
            }
            else
            {
                if (UFT_SettingStore.Notifications.TryGetValue(ConfigurationObject.SELL_BASKET_ORDERS, out oNotifyTabClass))
                {
                    if (oNotifyTabClass == null)
                    {
                        return;
                    }

                    if (oNotifyTabClass.Toast)
                    {
                        if (bIsAllSide)
                        {
                            sdh(strMsg);
                        }
                        else
                        {
                            sdg(strMsg);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Add Line to Customizable Trade Book
        /// </summary>
        /// <param name="oLineBookItem">LineBookItem</param>
        /// <param name="strKey">string</param>
        internal void AddLineToCustomizableTradeBook(LineBookItem oLineBookItem, string strKey)
        {
            // An existing group gets the item appended only when Contains finds no equal item, so
            // repeated calls add no duplicates. The whole group is then passed to the one-argument
            // overload.
            if (g_AvailBluLineAccGrp.TryGetValue(strKey, out ObservableCollection<LineBookItem> oCollection))
            {
                if (!oCollection.Contains(oLineBookItem))
                {
                    oCollection.Add(oLineBookItem);
                }

                AddLineToCustomizableTradeBook(oCollection);
                return;
            }
            // For a new key, an empty collection is passed to the overload before
            // GetCustomTradeBook() receives the item at the front. Whatever that call returns is
            // then registered under strKey, so later calls with the same key take the branch
            // above.
            AddLineToCustomizableTradeBook(new ObservableCollection<LineBookItem>());
            GetCustomTradeBook().Insert(0, oLineBookItem);

            // TryAdd keeps any entry already stored under strKey instead of overwriting it.
            g_AvailBluLineAccGrp.TryAdd(strKey, GetCustomTradeBook());
        }

        /// <summary>
        /// Load Trade Lines based on Provided Params
        /// </summary>
        /// <param name="oResp">ObservableCollection<string></param>
        /// <param name="strAccId">string</param>
        /// <param name="strSymbol">string</param>
        /// <param name="strExch">string</param>
        /// <returns>bool</returns>
        public bool AddLineToCustomizableTradeBook(ObservableCollection<string>? oResp, string strAccId, string strSymbol, string strExch)
        {
            // A null target list returns false with nothing changed.
            if (oResp == null)
            {
                return false;
            }

            ObservableCollection<LineBookItem>? oCustBook = null;
            // The list is cleared before the id checks, so an empty exchange, account or symbol
            // leaves it empty and returns false.
            oResp.Clear();

            var tempStore = new List<string>();

            if (string.IsNullOrEmpty(strExch) || string.IsNullOrEmpty(strAccId) || string.IsNullOrEmpty(strSymbol))
            {
                return false;
            }

            // The key order is symbol, exchange, account, joined by DELIMIT_UNDSCORE. A lookup
            // only finds a group stored under a key built in the same order.
            string strKey = strSymbol + Constants.DELIMIT_UNDSCORE + strExch + Constants.DELIMIT_UNDSCORE + strAccId;

            if (g_AvailBluLineAccGrp.TryGetValue(strKey, out oCustBook))
            {
                // A group that exists but is null or empty also gives false, and the list stays
                // cleared.
                if (oCustBook == null || oCustBook.Count == 0)
                {
                    return false;
                }

                foreach (var item in oCustBook)
                {
                    // A line is offered only when it is non-null, has unallocated quantity above
                    // zero, and has bIsUnderTea, HoldOnCall, aelo and bAllowAlgoOperation all
                    // false.
                    if 
                    (
                        item != null
                        &&
                        item.UnAllocatedQty > 0
                        &&
                        item.bIsUnderTea is false
                        &&
                        item.HoldOnCall is false
                        && item.aelo is false
                        && item.bAllowAlgoOperation is false
                    )
                    {
                        if (!string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            if (IsOneOf(item.SubLineStatus, OrderStatus.FULLYALLOCATED,
                                   OrderStatus.PARTIALLYALLOCATED))
                            {
                                tempStore.Insert(0, item.UIBasketOrdId + Constants.DELIMITER_Vertical + item.LineOrdId + Constants.DELIMITER_Vertical + item.SubLineOrdId);
                            }
                        }
                        else
                        {
                            if (IsOneOf(item.LineStatus, OrderStatus.FULLYALLOCATED,
                                   OrderStatus.PARTIALLYALLOCATED))
                            {
                                tempStore.Insert(0, item.UIBasketOrdId + Constants.DELIMITER_Vertical + item.LineOrdId);
                            }
                        }
                    }
                }

                //Adding empty for default selection
                tempStore.Insert(0, string.Empty);
                // The sort decides the final order, so the Insert(0) calls above do not. An empty
                // string sorts before any non-empty one, so the blank entry stays at index 0.
                tempStore.Sort();
                foreach (string s in tempStore)
                {
                    oResp.Add(s);
                }
                // True is returned whenever the group exists and is non-empty, even when no line
                // qualified and only the blank entry was added.
                return true;
            }

            return false;
        }

        internal LineBookItem? GetAvailBluLineAccGrpLine(string strKey, string bsktline)
        {
            // Maps a selection string from the list built by AddLineToCustomizableTradeBook back
            // to its item by rebuilding each item's entry string. An empty key or selection, a
            // missing group or an empty group gives null. The loop does not stop on a match, so
            // with duplicate strings the last matching item wins. An item with a sub-line id only
            // matches its three-part form.
            LineBookItem? bli = null;
            ObservableCollection<LineBookItem>? oCustBook = null;

            if (string.IsNullOrEmpty(strKey) || string.IsNullOrEmpty(bsktline))
            {
                return bli;
            }

            if (g_AvailBluLineAccGrp.TryGetValue(strKey, out oCustBook))
            {
                if (oCustBook == null || oCustBook.Count == 0)
                {
                    return null;
                }

                foreach (var item in oCustBook)
                {
                    if (item != null)
                    {
                        if (!string.IsNullOrEmpty(item.SubLineOrdId))
                        {
                            if ((item.UIBasketOrdId + Constants.DELIMITER_Vertical + item.LineOrdId + Constants.DELIMITER_Vertical + item.SubLineOrdId) == bsktline)
                            {
                                bli = item;
                            }
                        }
                        else
                        {
                            if ((item.UIBasketOrdId + Constants.DELIMITER_Vertical + item.LineOrdId) == bsktline)
                            {
                                bli = item;
                            }
                        }
                    }
                }
            }

            return bli;
        }

        /// <summary>
        /// Uses the item's BasketOrdId, not its UIBasketOrdId, together with LineOrdId. A null
        /// entry stored under the key is treated as not found.
        /// </summary>
        public LineBookItem? GetBluBkLine(LineBookItem oLineBookItem)
        {
            // The key is basket#line only, so a sub-line entry stored with three parts is never
            // found through this overload.
            var strOrderID = oLineBookItem.BasketOrdId + "#" + oLineBookItem.LineOrdId;

            if (NotMultiLU_Line.TryGetValue(strOrderID, out LineBookItem outLineBookItem) && outLineBookItem != null)
            {
                return outLineBookItem;
            }

            return null;
        }

        /// <summary>
        /// Two-part lookup that returns null both for a missing key and for a null stored entry.
        /// </summary>
        public LineBookItem? GetBluBkLine(string strBskOrderID, string strLineOrderID)
        {
            string strSymbol = string.Empty;


            LineBookItem outLineBookItem = null;
            strSymbol = strBskOrderID + "#" + strLineOrderID;


            // Unlike the three-part overload, this one does no empty-id check.
            if (NotMultiLU_Line.TryGetValue(strSymbol, out outLineBookItem) && outLineBookItem != null)
            {
                return outLineBookItem;
            }

            return null;
        }

        /// <summary>
        /// A blank or whitespace basket or line id returns null before any lookup is made.
        /// </summary>
        public LineBookItem? GetBluBkLine(string strBskOrderID, string strLineOrderID, string? strSubLineOrderID)
        {
            string strSymbol = string.Empty;

            LineBookItem outLineBookItem = null;


            if (string.IsNullOrWhiteSpace(strBskOrderID) || string.IsNullOrWhiteSpace(strLineOrderID))
            {
                return null;
            }


            // Key shape is basket#line, or basket#line#subline when a sub-line id is present. An
            // empty sub-line id resolves to the parent line.
            if (string.IsNullOrEmpty(strSubLineOrderID))
            {
                strSymbol = strBskOrderID + "#" + strLineOrderID;
            }
            else
            {
                strSymbol = strBskOrderID + "#" + strLineOrderID + "#" + strSubLineOrderID;
            }


            if (NotMultiLU_Line.TryGetValue(strSymbol, out outLineBookItem))
            {
                return outLineBookItem;
            }

            return null;
        }

        /// <summary>
        /// Builds the key the same way as the three-argument GetBluBkLine, but without the blank-id
        /// check. Null comes back when the key is missing, the entry is null or it has no
        /// SubLineData. For example, ("B7", "3", null) looks up "B7#3" and returns that line's
        /// sub-lines.
        /// </summary>
        public ObservableCollectionCore<LineBookItem>? GetBluBkSubLineItems(string strBskOrderID, string strLineOrderID, string? strSubLineOrderID)
        {
            string strSymbol = string.Empty;

            LineBookItem outLineBookItem = null;

            if (string.IsNullOrEmpty(strSubLineOrderID))
            {
                strSymbol = strBskOrderID + "#" + strLineOrderID;
            }
            else
            {
                strSymbol = strBskOrderID + "#" + strLineOrderID + "#" + strSubLineOrderID;
            }


            if (NotMultiLU_Line.TryGetValue(strSymbol, out outLineBookItem))
            {
                if (outLineBookItem != null)
                {
                    if (outLineBookItem.SubLineData != null)
                    {
                        return outLineBookItem.SubLineData;
                    }
                }
            }


            return null;
        }

        /// <summary>
        /// The basket id text is turned into a ulong by GetULongValue before the BluDict lookup. A
        /// missing or null basket gives null.
        /// </summary>
        public BluBookItem? GetBluBkLines(string strBskOrderID)
        {
            if (BluDict.TryGetValue(GetULongValue(strBskOrderID), out var BasketOrders))
            {
                if (BasketOrders != null)
                {
                    return BasketOrders;
                }
            }

            return null;
        }

        /// <summary>
        /// Same lookup, but LineData is returned only when it has items. An empty collection gives
        /// null, just like a missing basket.
        /// </summary>
        public ObservableCollectionCore<LineBookItem>? GetBluBaketLineItems(string strBskOrderID)
        {
            if (BluDict.TryGetValue(GetULongValue(strBskOrderID), out var BasketOrders))
            {
                if (BasketOrders != null)
                {
                    if (BasketOrders.LineData != null && BasketOrders.LineData.Count > 0)
                    {
                        return BasketOrders.LineData;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Thin wrapper over ScripsStore.GetByTradingSymbol, used by SetBluValue to attach a scrip
        /// to a sub-line.
        /// </summary>
        private MarketWatchItem? GetSpecifiedScripForLines(string strScripSeg, string strScripName)
        {
            return ScripsStore.GetByTradingSymbol(strScripSeg, strScripName);
        }

        public void RaiseBluAlert(BluAlert oResp)
        {
            try
            {
                if (oResp != null)
                {
                    // A non-zero LineOrderId makes this a line-level alert. Otherwise a non-zero
                    // BasketOrderId flags the whole basket, and when both are zero nothing is
                    // changed. Exceptions are logged and not rethrown.
                    string strOrderID = string.Empty;
                    if (oResp.LineOrderId != 0)
                    {
                        // A sub-line id whose text equals Constants.DELIMITER_Hashstar counts as
                        // no sub-line. The empty id then makes the three-part GetBluBkLine resolve
                        // the parent line.
                        if (oResp.SubLineOrderId.ToString() == Constants.DELIMITER_Hashstar)
                        {
                            strOrderID = string.Empty;
                        }
                        else
                        {
                            strOrderID = oResp.SubLineOrderId.ToString();
                        }

                        LineBookItem oFromBasket = GetBluBkLine(oResp.BasketOrderId.ToString(), oResp.LineOrderId.ToString(), strOrderID);

                        if (oFromBasket != null)
                        {
                            oFromBasket.IsBluAlertTriggered = true;
                        }


                        // The basket's LineData items are flagged too. With a sub-line id, both
                        // line and sub-line ids must match. Without one, only items that have no
                        // sub-line id and the same line id match. Both view models are refreshed
                        // once for every matched item.
                        var oLineBookItem = NorenStores.bluStore.GetBluBaketLineItems(oResp.BasketOrderId.ToString());
                        if (oLineBookItem != null)
                        {
                            foreach (LineBookItem oItem in oLineBookItem)
                            {
                                if (!string.IsNullOrEmpty(strOrderID))
                                {
                                    if (oItem != null && oItem.LineOrdId == oResp.LineOrderId.ToString() && oItem.SubLineOrdId == oResp.SubLineOrderId.ToString())
                                    {
                                        oItem.IsBluAlertTriggered = true;
                                        NorenStores.bluLineUnderlineViewModel?.RefreshUnderlineLines();
                                        NorenStores.bluUnderlinesViewModel?.RefreshUnderLines();
                                    }
                                }
                                else
                                {
                                    if (string.IsNullOrEmpty(oItem.SubLineOrdId) && oItem != null && oItem.LineOrdId == oResp.LineOrderId.ToString())
                                    {
                                        oItem.IsBluAlertTriggered = true;
                                        NorenStores.bluLineUnderlineViewModel?.RefreshUnderlineLines();
                                        NorenStores.bluUnderlinesViewModel?.RefreshUnderLines();
                                    }
                                }
                            }
                        }
                    }
                    else if (oResp.BasketOrderId != 0)
                    {
                        BluBookItem oToBasket = GetBluBkLines(oResp.BasketOrderId.ToString());
                        if (oToBasket != null)
                        {
                            oToBasket.IsBluAlertTriggered = true;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Rebuilds MultiScripData: it is created when null and cleared, then the buy list's
        /// entries are appended before the sell list's. A side whose list is null is skipped.
        /// Exceptions are logged and not rethrown.
        /// </summary>
        private void PrintMultiScripSerialize(BluBookItem? baskBookItem, BluBroadcastParams oBasketParams)
        {
            try
            {
                baskBookItem.strCspBsktId = "****";

                if (oBasketParams == null || baskBookItem == null)
                {
                    return;
                }
                if (baskBookItem.MultiScripData == null)
                {
                    baskBookItem.MultiScripData = new();
                }
                baskBookItem.MultiScripData.Clear();

                if (oBasketParams.BuyBasketlist != null)
                {
                    baskBookItem.MultiScripData.AddRange(oBasketParams.BuyBasketlist.MultiScripDatas);
                }

                if (oBasketParams.SellBasketlist != null)
                {
                    baskBookItem.MultiScripData.AddRange(oBasketParams.SellBasketlist.MultiScripDatas);
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Converts the value through PriceConvertor.ConvertPaisaToRupees. Results beyond plus or
        /// minus 9,999,999 give null, so 10,000,000 gives null while 9,999,999 gives its text.
        /// </summary>
        public string? GetBluPriceValue(long lVal, ScripData? strSegScrip)
        {
            double dBaskVal = 0;

            dBaskVal = PriceConvertor.ConvertPaisaToRupees(lVal, strSegScrip);

            if (dBaskVal > 9999999d || dBaskVal < -9999999d)
            {
                return null;
            }

            return dBaskVal.ToString();
        }

        /// <summary>
        /// Same bounds as GetBluPriceValue, but out-of-range results give 0, so callers cannot tell
        /// them apart from a real zero.
        /// </summary>
        public double GetBluPriceAmount(long lVal, ScripData? strSegScrip)
        {
            double dBaskVal = 0;

            dBaskVal = PriceConvertor.ConvertPaisaToRupees(lVal, strSegScrip);

            if (dBaskVal > 9999999d || dBaskVal < -9999999d)
            {
                return 0;
            }

            return dBaskVal;
        }

        /// <summary>
        /// Returns lValue as a percentage of TotalVal, truncated to the given decimal places
        /// </summary>
        /// <param name="lValue">long</param>
        /// <param name="TotalVal">long</param>
        /// <param name="decimalPlace">int</param>
        public double GetPercentageValue(long lValue, long TotalVal, int decimalPlace)
        {
            if (TotalVal == 0)
            {
                return 0.0; // Avoid division by zero
            }

            decimal factor = (decimal)Math.Pow(10, decimalPlace);   // power is executed before casting to decimal
            // Multiplying by 100m moves the work into decimal, so the long is not overflowed and
            // fractions are kept. Math.Truncate cuts toward zero. For example, lValue 1, TotalVal
            // 3 and decimalPlace 2 give 33.333… × 100 = 3333.33, truncated to 3333 and divided
            // back to 33.33. A lValue of -1 gives -33.33, not -33.34.
            return (double)((Math.Truncate(((lValue * 100m) / TotalVal) * factor) / factor));
        }

        public void RaiseRejectionNotification(BluBookItem oBaskBookItem)
        {
            // Notifies only when g_BluNotifyReject is false, the basket owner is the logged-in
            // user, and either ExecType is REJECTION or BasketStatus is BASKET_REJECTED.
            if (!g_BluNotifyReject)
            {
                if (oBaskBookItem.BktOwnUserId == NorenStores.userData.LoggedInUser)
                {
                    if (oBaskBookItem.ExecType == NorenConstants.GetDescription(OrderStatus.REJECTION) || oBaskBookItem.BasketStatus == NorenConstants.GetDescription(OrderStatus.BASKET_REJECTED))
                    {
                        // Toast, sound and popup each follow their own flag. Without a
                        // BASKET_REJECTIONS entry none of them fire, but the log message below is
                        // still written.
                        if (UFT_SettingStore.Notifications.ContainsKey(ConfigurationObject.BASKET_REJECTIONS))
                        {
                            var setting = UFT_SettingStore.Notifications[ConfigurationObject.BASKET_REJECTIONS];
                            if (setting.Toast)
                            {
                                NotifyManager.NotifyError(_REMARKS + oBaskBookItem.RejReason, false);
                            }
                            if (setting.Sound)
                            {
                                UFT_Helper.PlaySound();
                            }
                            if (setting.Popup)
                            {
                                UFT_Helper.ShowPopUpMessage((Window)null, MultiPopUpCategory.BK_POPUP_REJECT, oBaskBookItem.RejReason, IconType.ERROR);
                            }
                        }
                        UFT_Helper.ShowLogMessage(_REMARKS + oBaskBookItem.RejReason, Constants._STATUS, LogMsgType.NormalLog);
                    }
                }
            }
        }

        internal void UpdatePendingBktParentAlgoDetails(string key, string? algoStatus, int status, AlgoExecutorStatus oResp, string? txnId)
        {
            // The key arrives with '|' separators. It is looked up in NotMultiLU_Line with '#' and
            // shown in messages with '-', so "12|34" is looked up as "12#34" and reported as
            // "12-34".
            if (string.IsNullOrEmpty(key))
            {
                return;
            }

            // A response whose own AlgoStatus equals _FAILED is dropped completely. This is
            // separate from a failed state derived from the status argument.
            if (!string.IsNullOrEmpty(oResp?.AlgoStatus) && oResp.AlgoStatus.Equals(_FAILED))
            {
                return;
            }

            string strAlgoState;
            // pid is 0 when oResp is null, so a positive pid means oResp is present when oResp.Pid
            // and Legid are read below.
            var pid = oResp?.Pid ?? 0;

            // When the line is not loaded yet and the response has a parent id, the response is
            // parked under pid#legid for later. Only the first response per key is kept.
            if (!NotMultiLU_Line.ContainsKey(key.Replace('|', '#')))
            {
                if (pid > 0)
                {
                    string key2 = oResp.Pid.ToString() + "#"
                        + oResp.Legid.ToString();

                    if (!MultiLU_Line_AlgoStatus.ContainsKey(key2))
                    {
                        MultiLU_Line_AlgoStatus.Add(key2, oResp);
                    }
                }
                else
                {
                    // Without a parent id, only a failed state is passed on to
                    // pendingAlgoExecutorParentDetails, with the caller's algoStatus. Any other
                    // state for a line that is not loaded is dropped.
                    strAlgoState = DataValidator.GetStatusText(status);
                    if (strAlgoState == _FAILED)
                    {
                        pendingAlgoExecutorParentDetails(strAlgoState, algoStatus, key, txnId);
                    }
                }

                return;
            }

            var oLineItem = NotMultiLU_Line[key.Replace('|', '#')];
            if (oLineItem == null)
            {
                return;
            }
            // An empty algoStatus keeps the line's previous value.
            if (!string.IsNullOrEmpty(algoStatus))
            {
                oLineItem.AlgoStatus = algoStatus;
            }

            // A status of -1 means no state change, so no state update, notification or log
            // happens.
            if (status != -1)
            {
                strAlgoState = DataValidator.GetStatusText(status);
                oLineItem.AlgoExeState = strAlgoState;

                if (pid > 0)
                {
                    // With a parent id, AlgoStatus is cleared even if it was just set above, so
                    // the message then carries an empty status.
                    oLineItem.AlgoStatus = string.Empty;
                }

                key = key.Replace('|', '-');
                // A pending state raises RaiseBasketRejectionNotification with false, a failed
                // state goes to pendingAlgoExecutorParentDetails, and any other state raises it
                // with true. The log line is written in all three cases. Message fields are _APP,
                // key, ExchSeg, TradSym, AccId, AlgoExeState and AlgoStatus, joined by '#'.
                if (strAlgoState == _PENDING)
                {
                    NorenStores.bluStore.RaiseBasketRejectionNotification($"{_APP}#{key}#{oLineItem.ExchSeg}#{oLineItem.TradSym}#{oLineItem.AccId}#{oLineItem.AlgoExeState}#{oLineItem.AlgoStatus}", false);
                }
                else if (strAlgoState == _FAILED)
                {
                    pendingAlgoExecutorParentDetails(strAlgoState, oLineItem.AlgoStatus, key, txnId);
                }
                else
                {
                    NorenStores.bluStore.RaiseBasketRejectionNotification($"{_APP}#{key}#{oLineItem.ExchSeg}#{oLineItem.TradSym}#{oLineItem.AccId}#{oLineItem.AlgoExeState}#{oLineItem.AlgoStatus}", true);
                }
                UFT_Helper.ShowLogMessage($"{_APP}#{key}#{oLineItem.ExchSeg}#{oLineItem.TradSym}#{oLineItem.AccId}#{oLineItem.AlgoExeState}#{oLineItem.AlgoStatus}", string.Empty, LogMsgType.NormalLog);
            }
        }

        /// <summary>
        /// Sets the Blu Value of BluSubLineItem based on the broadcast response.
        /// </summary>
        /// <param name="blssub">The BluSubLineItem to be updated.</param>
        /// <param name="oResp">The broadcast response containing the updated Blu data.</param>
        public void SetBluValue(BluSubLineItem blssub, BluBroadcastParams oResp)
        {
            // Either argument null leaves blssub untouched. Symbol, segment, transaction type and
            // price type are always overwritten, and most other fields are copied only when
            // present in the message.
            if (blssub == null || oResp == null)
            {
                return;
            }

            ScripData? strOblScrip = null;
            blssub.TradSym = oResp.TradingSymbol;
            blssub.ExchSeg = oResp.ExchSeg;
            blssub.TransType = UFT_Convertor.GetUITransType(oResp.TransType, oResp.ExchSeg);
            blssub.PriceType = oResp.PriceType;

            // NFO lookups use the NFO constant as the segment. Because of ??=, a scrip already on
            // blssub is kept and no lookup is made.
            if (blssub.ExchSeg == ConfigurationObject.NFO)
            {
                const string _EXCHSEG_NFO_Default = @ConfigurationObject.NFO;

                blssub.oScrip ??= GetSpecifiedScripForLines(_EXCHSEG_NFO_Default, blssub.TradSym);
            }
            else
            {
                blssub.oScrip ??= GetSpecifiedScripForLines(blssub.ExchSeg, blssub.TradSym);
            }

            // strOblScrip stays null when no scrip was found, and the quantity and price
            // conversions below still receive it.
            if (blssub.oScrip != null)
            {
                strOblScrip = blssub.oScrip.ScripInfo;
            }
            blssub.Qtytofill = UFT_Convertor.GetDisplayQty(oResp.QtyToFill, strOblScrip);
            blssub.UserId = oResp.UserId;
            blssub.BasketOrdId = oResp.BasketOrderId.ToString();
            // The first eight characters of the basket id are dropped, so "123456789012" becomes
            // "9012". The id text needs at least eight characters, or Remove throws
            // ArgumentOutOfRangeException.
            blssub.UIBasketOrdId = oResp.BasketOrderId.ToString().Remove(0, 8);  //added for Custom BasketIdConvention            

            blssub.AccId = oResp.AcctId;

            // Each ShouldSerialize check gates one field, so fields missing from a partial
            // broadcast keep their earlier values on blssub.
            if (oResp.ShouldSerializeSubLineStatus())
            {
                blssub.SubLineStatus = NorenConstants.GetDescription((OrderStatus)oResp.SubLineStatus);
            }
            if (oResp.ShouldSerializeLineOrderId())
            {
                blssub.LineOrdId = oResp.LineOrderId.ToString();
            }
            if (oResp.ShouldSerializeNorenTimeStamp())
            {
                // The Unix timestamp is converted from UTC to INDIAN_ZONE and stored as text.
                // Nanoseconds are kept in a separate field.
                blssub.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(oResp.NorenTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
            }
            if (oResp.ShouldSerializeNorenNsecs())
            {
                blssub.NorenNSec = oResp.NorenNsecs.ToString();
            }
            if (oResp.ShouldSerializeSubLineOrderId())
            {
                blssub.SubLineOrdId = oResp.SubLineOrderId.ToString();
            }
            if (oResp.ShouldSerializeSubLineOwnerUserId())
            {
                blssub.SubLineOwnUserId = oResp.SubLineOwnerUserId.ToString();
            }
            if (oResp.ShouldSerializeOrgQtyToFill())
            {
                blssub.OrgQtyToFill = UFT_Convertor.GetDisplayQty(oResp.OrgQtyToFill, strOblScrip);
            }
            if (oResp.ShouldSerializePriceToFill())
            {
                // Prices go through ConvertPaisaToRupees and are stored as text. Quantities go
                // through GetDisplayQty with the same scrip info.
                blssub.PriceTofill = (PriceConvertor.ConvertPaisaToRupees(oResp.PriceToFill, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeArrivalPrice())
            {
                blssub.ArrivalPrice = (PriceConvertor.ConvertPaisaToRupees(oResp.ArrivalPrice, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeOrgPriceToFill())
            {
                blssub.OrgPriceToFill = (PriceConvertor.ConvertPaisaToRupees(oResp.OrgPriceToFill, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeAllocatedQty())
            {
                blssub.AllocatedQty = UFT_Convertor.GetDisplayQty(oResp.AllocatedQty, strOblScrip);
            }
            if (oResp.ShouldSerializeUnallocatedQty())
            {
                blssub.UnAllocatedQty = UFT_Convertor.GetDisplayQty(oResp.UnallocatedQty, strOblScrip);
            }
            if (oResp.ShouldSerializePlacedQty())
            {
                blssub.PlacedQty = UFT_Convertor.GetDisplayQty(oResp.PlacedQty, strOblScrip);
            }
            if (oResp.ShouldSerializeUnplacedQty())
            {
                blssub.UnPlacedQty = UFT_Convertor.GetDisplayQty(oResp.UnplacedQty, strOblScrip);
            }
            if (oResp.ShouldSerializeFillId())
            {
                blssub.FillId = oResp.FillId;
            }
            if (oResp.ShouldSerializeFillTime())
            {
                blssub.FillTime = oResp.FillTime;
            }
            if (oResp.ShouldSerializeFillQty())
            {
                blssub.FillQty = UFT_Convertor.GetDisplayQty(oResp.FillQty, strOblScrip);
            }
            if (oResp.ShouldSerializeFillPrice())
            {
                blssub.FillPrice = (PriceConvertor.ConvertPaisaToRupees(oResp.FillPrice, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeTotalFillQty())
            {
                blssub.TotFillQty = UFT_Convertor.GetDisplayQty(oResp.TotalFillQty, strOblScrip);
            }
            if (oResp.ShouldSerializeFillAvgPrice())
            {
                blssub.FillAvgPrice = (PriceConvertor.ConvertPaisaToRupees(oResp.FillAvgPrice, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeTotalFillAmt())
            {
                blssub.TotFillAmt = oResp.TotalFillAmt;
            }
            if (oResp.ShouldSerializeRejReason())
            {
                blssub.RejReason = oResp.RejReason;

            }
            if (oResp.ShouldSerializeRejBy())
            {
                blssub.RejBy = oResp.RejBy;
            }
            if (oResp.ShouldSerializeRejQty())
            {
                blssub.RejQty = UFT_Convertor.GetDisplayQty(oResp.RejQty, strOblScrip);
            }
            if (oResp.ShouldSerializeRejPrice())
            {
                blssub.RejPrice = (PriceConvertor.ConvertPaisaToRupees(oResp.RejPrice, strOblScrip)).ToString();
            }
            if (oResp.ShouldSerializeRejPriceType())
            {
                blssub.RejPriceType = oResp.RejPriceType;
            }
            if (oResp.ShouldSerializeCancelledQty())
            {
                blssub.CanQty = UFT_Convertor.GetDisplayQty(oResp.CancelledQty, strOblScrip);
            }
            if (oResp.ShouldSerializeCancelPendingQty())
            {
                blssub.CanPendingQty = UFT_Convertor.GetDisplayQty(oResp.CancelPendingQty, strOblScrip);
            }
            if (oResp.ShouldSerializeNorenOrgTimeStamp())
            {
                blssub.OrgNorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(oResp.NorenOrgTimeStamp), UFT_Convertor.INDIAN_ZONE).ToString();
            }
            if (oResp.ShouldSerializeNorenOrgNsecs())
            {
                blssub.OrgNSec = oResp.NorenOrgNsecs.ToString();
            }

            // Both states are reset to _IN_PROGRESS on every update. BasketOrderState is derived
            // from SubLineStatus, which may still hold an earlier value if this message did not
            // carry it.
            blssub.BasketState = _IN_PROGRESS;
            blssub.BLUState = _IN_PROGRESS;
            blssub.BasketOrderState = DataValidator.GetJSBasOrdState(blssub.SubLineStatus);

            // A manual fill overrides BLUState with _MANUALLY_FILLED. When the flag is absent from
            // the message, IsManualFill keeps its previous value.
            if (oResp.ShouldSerializeMnlflsInd())
            {
                if (oResp.MnlflsInd)
                {
                    blssub.IsManualFill = true;
                    blssub.BLUState = _MANUALLY_FILLED;
                }
                else
                {
                    blssub.IsManualFill = false;
                }
            }
        }
        #endregion
    }
}
