/*
 * Keeps one shared market-depth entry per exchange-token key and tracks which integer IDs use it.
 * Calc_DepthEntry records the caller's ID in _Depthwatchers. On the first request for a key it
 * also creates the DepthWatchItem in _DepthUpdateMap, requests scrip info and subscribes the depth
 * feed. ProcessDepth passes incoming depth data to that shared item. Remove_DepthEntry drops an
 * ID, and the feed and the item are released only when the key's last ID goes. RefreshDepthdata
 * re-requests scrip info for every key that still has at least one ID.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using SyvaDex.UFT_Stores;
using Constants = MilaBex.Constants;

namespace SyvaDex
{
    public static partial class DepthScripWatcher
    {
        // Map of Depth watchers for each Token
        public static Dictionary<string, List<int>> _Depthwatchers = new Dictionary<string, List<int>>();
        /// <summary>
        /// Holds one DepthWatchItem per key, shared by every ID listed for that key in
        /// _Depthwatchers; the entry is added by Compute_DepthEntry and removed by
        /// Remove_DepthEntry.
        /// </summary>
        public static Dictionary<string, DepthWatchItem> _DepthUpdateMap = new Dictionary<string, DepthWatchItem>();


        // DW uses this method to call for Depth update
        public static bool ProcessDepth(Scripdetails scp)
        {
            // A null scrip or a scrip without market feed data is rejected with false before any
            // lookup.
            if (scp == null) return false;
            if (scp.Marketfeed == null) return false;
            
            // The key is built the same way as in Compute_DepthEntry, so a feed update can only
            // find an entry that was created there.
            string exchangetoken = scp.ExchSeg + Constants.EXCHANGE_DELIMITER + scp.Token;

            DepthWatchItem mar = null;

            // Updates for keys nobody has registered are ignored and return false; only
            // ScripsStore.UpdateDepth decides the result for registered keys.
            if (_DepthUpdateMap.ContainsKey(exchangetoken))
            {
                mar = _DepthUpdateMap[exchangetoken];
                return ScripsStore.UpdateDepth(scp, ref mar);
            }
            return false;
        }

        public static DepthWatchItem Calc_DepthEntry(MarketWatchItem mar, int ID, bool isNenu)
        {
            if (mar == null) return null;
            return Compute_DepthEntry(mar, ID, isNenu);
        }
        /// <summary>
        /// Does nothing while the broker request status is false; otherwise the log line is written
        /// after the loop even when no request was sent.
        /// </summary>
        internal static void RefreshDepthdata()
        {
            if (!MilaBex.NorenUtils.GetReqBrokerStatus())
            {
                return;
            }
            try
            {
                foreach (var item in _Depthwatchers)
                {
                    // A null list gives null for Count, which does not compare as greater than 0,
                    // so such keys are skipped like empty ones.
                    if (item.Value?.Count > 0)
                    {
                        var location = item.Key.Split('|');
                        // Only keys that split on '|' into exactly two parts produce a request,
                        // with the first part as exchange and the second as token.
                        if (location != null && location.Length == 2)
                        {
                            ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, location[0], location[1], false, Constants.TERMINAL_MOD_MODULE_ID);
                        }
                    }
                }

                UFT_Helper.ShowLogMessage("Resubscribing for Missing Depth", string.Empty, NorenConstants.LogMsgType.Info);
            }
            catch (Exception ex)
            {
                // An exception stops the loop, but requests already sent for earlier keys stay
                // sent.
                UFT_Helper.LogException(ex);
                UFT_Helper.ShowLogMessage("Unable to Resubscribe for Depth", string.Empty, NorenConstants.LogMsgType.Info);
            }
        }

        #region WatcherImplementation
        /// <summary>
        /// The ID is recorded before the existing-entry check, so a repeat call for a known key
        /// adds its ID and returns the shared item without new requests. Exceptions are swallowed,
        /// so the result is null if the failure comes before the item is built, or the stored item
        /// if it comes after.
        /// </summary>
        private static DepthWatchItem Compute_DepthEntry(MarketWatchItem mar, int ID, bool isNenu)
        {
            DepthWatchItem wat = null;
            if (mar == null) return null;
            var exchangetoken = mar.Exchange + Constants.EXCHANGE_DELIMITER + mar.Token;

            try
            {
                AddorDelete_Watcher(mar.Exchange, mar.Token, location: ID, isadd: true, isNenu);

                if (_DepthUpdateMap.ContainsKey(exchangetoken))
                {
                    wat = _DepthUpdateMap[exchangetoken];
                    return wat;
                }

                wat = new DepthWatchItem
                {
                    Exchange = mar.Exchange,
                    Token = mar.Token,
                    ScripInfo = mar.ScripInfo,
                    Trading_Symbol = mar.Trading_Symbol,
                    adou = mar.aeoe,
                    Previous_Close = mar.Previous_Close
                };

                // The item is stored before the depth subscription, so updates arriving through
                // ProcessDepth after subscribing can find it.
                _DepthUpdateMap.Add(exchangetoken, wat);

                ReqBroker.Send_GetScripsInfoRequestForDepth(NorenStores.NorenUFT_Handler.OnGetScripMasterUpdate, mar.Exchange, mar.Token, isNenu, (string)null);
                FeedBroker.SubscribeFor_DEPTH_Update(mar.Exchange, mar.Token, isNenu);
            }
            catch (Exception) { }

            return wat;
        }

        /// <summary>
        /// Returns true only when a removal leaves the key's list empty, which tells
        /// Remove_DepthEntry to drop the shared item. Example: with IDs 11 and 22, removing 11
        /// leaves one ID and returns false; removing 22 empties the list, unsubscribes and returns
        /// true. The emptied list stays in the map, so a later removal sees Count 0 and does not
        /// unsubscribe again.
        /// </summary>
        private static bool AddorDelete_Watcher(string exch, string token, int location, bool isadd, bool isnenu)
        {
            var exchangetoken = exch + Constants.EXCHANGE_DELIMITER + token;

            if (isadd)
            {
                if (_Depthwatchers.ContainsKey(exchangetoken))
                {
                    // Adding the same ID twice keeps a single entry, so one removal releases it.
                    if (!_Depthwatchers[exchangetoken].Contains(location))
                    {
                        _Depthwatchers[exchangetoken].Add(location);
                    }
                }
                else
                {
                    _Depthwatchers.Add(exchangetoken, new List<int> { location });
                }
            }
            else
            {
                if (_Depthwatchers.ContainsKey(exchangetoken))
                {
                    if (_Depthwatchers[exchangetoken].Count > 0)
                    {
                        _Depthwatchers[exchangetoken].Remove(location);
                        if (_Depthwatchers[exchangetoken].Count == 0)
                        {
                            FeedBroker.UnSubscribeFor_DEPTH_Update(exch, token, isnenu);
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Returns true for any non-null item when no exception occurs, even if the ID was not
        /// registered; it returns false only for null or a caught exception.
        /// </summary>
        public static bool Remove_DepthEntry(DepthWatchItem wat, int ID, bool isNenu)
        {
            try
            {
                if (wat == null) return false;

                var exchangetoken = wat.Exchange + Constants.EXCHANGE_DELIMITER + wat.Token;

                if (AddorDelete_Watcher(wat.Exchange, wat.Token, location: ID, isadd: false, isNenu))
                {
                    //if last subscriber is unsubscribed
                    _DepthUpdateMap.Remove(exchangetoken);
                }

                return true;
            }
            catch (Exception){}
            return false;
        }
        #endregion
    }
}
