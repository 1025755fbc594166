/*
 * Tracks which windows watch each exchange segment and token pair, and routes incoming exchange
 * feed messages to the watch items that hold their prices. Add registers a window against a scrip
 * and its underlying in the reference table. A key not yet in dicFeedScrips is added there, its
 * scrip master is requested and its market-watch feed is subscribed. Remove takes the window off
 * again and drops the key once no window is left, while UpdateScrips finds items by the same
 * segment-and-token key. AddPendingFeedScrips resends scrip master requests for every key still
 * referenced, and items built by UpdateMarketWatchItem live in a separate table flagged
 * bIsAuScrip.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using SyvaDex;
using SyvaDex.UFT_Stores;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Constants = MilaBex.Constants;

namespace SyvaDex
{
    public static partial class FeedScripWatcher
    {
        /// <summary>
        /// Maps each segment-and-token key to the window IDs watching it, each ID at most once; a
        /// list emptied by removal keeps its key, and AddPendingFeedScrips skips such keys.
        /// </summary>
        public static Dictionary<string, List<int>> dicTokenSubscribeRefTable = new Dictionary<string, List<int>>();
        /// <summary>
        /// Items that receive full feed updates, keyed the same way; a key enters when Add first
        /// sees it and leaves when MWFeedAdd reports its last window gone.
        /// </summary>
        public static Dictionary<string, FeedWatchItem> dicFeedScrips = new Dictionary<string, FeedWatchItem>();
        /// <summary>
        /// Underlying items that have no market-watch row, created by GetFeedWatchItem and reused
        /// on later lookups; UpdateScrips refreshes them through UpdateFeedPrices rather than
        /// UpdateFeedItem.
        /// </summary>
        public static Dictionary<string, FeedWatchItem> dicFWOnlyTokens = new Dictionary<string, FeedWatchItem>();
        /// <summary>
        /// Items built by UpdateMarketWatchItem, keyed by the caller's key and kept apart from the
        /// feed tables.
        /// </summary>
        public static Dictionary<string, MarketWatchItem> dicMarketWatchItems = new Dictionary<string, MarketWatchItem>();

        // when Exch Feed message received, this method called
        public static void UpdateScrips(Scripdetails sd)
        {
            string Key = string.Empty;

            // A message without a market feed part carries no prices and is dropped. The key is
            // built exactly as Add builds it, so a scrip in neither table is ignored, and
            // dicFeedScrips is checked first when a key is in both.
            if (sd == null || sd.Marketfeed == null)
                return;
            Key = sd.ExchSeg + Constants.AtTheRateSymPrepare + sd.Token;

            if (dicFeedScrips.TryGetValue(Key, out var feedWatchItem))
                ScripsStore.UpdateFeedItem(feedWatchItem, sd); //to update FW and if any Ref MW so dirty
            else if (dicFWOnlyTokens.TryGetValue(Key, out var item))
                ScripsStore.UpdateFeedPrices(item, sd);
        }

        /// <summary>
        /// Only the first itemCount entries are applied, so itemCount must not exceed the list's
        /// count; each entry may still be skipped inside UpdateScrips.
        /// </summary>
        internal static void UpdateFeedScrips(IReadOnlyList<Scripdetails>? scrips, int itemCount)
        {
            if (scrips == null)
                return;
            for (var i = 0; i < itemCount; i++)
                UpdateScrips(scrips[i]);
        }

        #region Methods

        /// <summary>
        /// Gives the market-watch row a feed item if it has none, then registers it for window
        /// iWinID through the private overload; returns null only for a null row. bForceSubscribe
        /// is passed on to the scrip-info request and the feed subscription.
        /// </summary>
        public static FeedWatchItem? Add(MarketWatchItem mwItem, int iWinID, bool bForceSubscribe)
        {
            if (mwItem == null)
                return null;

            if (mwItem.FeedWatch == null)
                AddFeedWatchItem(mwItem);
            

            return Add( mwItem.FeedWatch, iWinID, bForceSubscribe);
        }

        /// <summary>
        /// Creates a feed item from the row's scrip info and attaches it; a row that already has
        /// one keeps it, so repeated calls share a single item.
        /// </summary>
        private static void AddFeedWatchItem(MarketWatchItem mwItem)
        {
            if (mwItem == null)
            {
                return;
            }
            if(mwItem.FeedWatch != null)
            {
                return;
            }
            FeedWatchItem fw_mw = new(mwItem.ScripInfo);
            mwItem.FeedWatch = fw_mw;
        }

        internal static void AddPendingFeedScrips()
        {
            // Runs only when the request broker reports ready. Keys whose window list is empty are
            // skipped, the rest get a scrip master request without forced subscription, and an
            // empty status message is shown afterwards, also after a failure that is logged.
            if (!NorenUtils.GetReqBrokerStatus())
                return;
                       
            try
            {
              foreach(var item in dicTokenSubscribeRefTable)
              {
                 if(item.Value?.Count > 0)
                 {
                       // Only keys of the form "exchange@token" are resent. A key without exactly
                       // one separator is skipped.
                       var exchAndToken = item.Key.Split(new[] { Constants.AtTheRateSymPrepare }, StringSplitOptions.None);
                       if(exchAndToken != null && exchAndToken.Length == 2)
                       {
                          ReqBroker.Send_GetScripsInfoRequest(
                                    NorenStores.NorenUFT_Handler.OnGetScripMaster,
                                    exchAndToken[0],
                                    exchAndToken[1],
                                    false, Constants.MktWatch);
                       }
                  }
                }
                UFT_Helper.ShowLogMessage("status", string.Empty, default(NorenConstants.LogMsgType));

            }
            catch (Exception exc) 
            {
                UFT_Helper.LogException(exc);
                UFT_Helper.ShowLogMessage("status", string.Empty, default(NorenConstants.LogMsgType));
            }
        }

        /// <summary>
        /// The window is always registered in the reference table first. A key already in
        /// dicFeedScrips is not requested or subscribed again; otherwise it is added, its scrip
        /// master requested and its feed subscribed. In both cases a scrip with an underlying gets
        /// LinkedItem set to the underlying's item, which is registered for the same window and
        /// subscribed once in the same way. An exception ends the work and the item is returned as
        /// it stands.
        /// </summary>
        private static FeedWatchItem Add(FeedWatchItem feedWatchItem, int iWinID, bool bForceSubscribe)
        {
            if (feedWatchItem == null) 
                return null;
            
            ScripData i = feedWatchItem.Scrip; 
            string exchAndToken = i.Exchange + Constants.AtTheRateSymPrepare + i.Token;
            try
            {
                MWFeedAdd(i.Exchange, i.Token, iWinID, true, bForceSubscribe);
                if (dicFeedScrips.ContainsKey(exchAndToken))
                {
                    if (!string.IsNullOrEmpty(i.UndExchSeg) && !string.IsNullOrEmpty(i.UndToken))
                    {
                        // With an underlying segment and token present, GetFeedWatchItem keys on
                        // the underlying, so this is the underlying's item, not the scrip's own.
                        var undMwItem = GetFeedWatchItem(i);
                        feedWatchItem.LinkedItem = undMwItem;
                        if (undMwItem != null)
                        {
                            string undMWExchAndToken = i.UndExchSeg + Constants.AtTheRateSymPrepare + i.UndToken;
                            MWFeedAdd(i.UndExchSeg, i.UndToken, iWinID, true, bForceSubscribe);
                            if (!dicFeedScrips.ContainsKey(undMWExchAndToken))
                            {
                                dicFeedScrips.Add(undMWExchAndToken, undMwItem);
                                ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, i.UndExchSeg, i.UndToken, bForceSubscribe, Constants.MktWatch);
                                FeedBroker.SubscribeFor_MW_Update(i.UndExchSeg, i.UndToken, bForceSubscribe);
                            }
                        }
                    }
                    return feedWatchItem;
                }
                else
                {
                    // Once the key is stored, later calls for any window take the branch above,
                    // which skips the requests.
                    dicFeedScrips.Add(exchAndToken, feedWatchItem);
                    ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, i.Exchange, i.Token, bForceSubscribe, Constants.MktWatch);
                    FeedBroker.SubscribeFor_MW_Update(i.Exchange, i.Token, bForceSubscribe);

                    if (!string.IsNullOrEmpty(i.UndExchSeg) && !string.IsNullOrEmpty(i.UndToken))
                    {
                        var undMwItem = GetFeedWatchItem(i);
                        feedWatchItem.LinkedItem = undMwItem;
                        if (undMwItem != null)
                        {
                            string undMWExchAndToken = i.UndExchSeg + Constants.AtTheRateSymPrepare + i.UndToken;
                            MWFeedAdd(i.UndExchSeg, i.UndToken, iWinID, true, bForceSubscribe);
                            if (!dicFeedScrips.ContainsKey(undMWExchAndToken))
                            {
                                dicFeedScrips.Add(undMWExchAndToken, undMwItem);
                                ReqBroker.Send_GetScripsInfoRequest(NorenStores.NorenUFT_Handler.OnGetScripMaster, i.UndExchSeg, i.UndToken, bForceSubscribe, Constants.MktWatch);
                                FeedBroker.SubscribeFor_MW_Update(i.UndExchSeg, i.UndToken, bForceSubscribe);
                            }
                        }
                    }
                    return feedWatchItem;
                }
                
            }
            catch (Exception) { }
            return feedWatchItem;
        }

        /// <summary>
        /// Maintains the window list for a key. Adding a window already present changes nothing.
        /// Removing returns true only when it empties the list, and then unsubscribes the feed
        /// unless MarketWatchStore reports another watcher; every other case returns false.
        /// Example: windows 5 and 7 add the same key, giving [5, 7]; removing 5 leaves [7] and
        /// returns false, removing 7 leaves [] and returns true, and the empty list stays in the
        /// table.
        /// </summary>
        private static bool MWFeedAdd(string exchSeg, string token, int winID, bool isAdd, bool bForceSubscribe)
        {
            bool stopSubscribe = false;
            string exchAndToken = exchSeg + Constants.AtTheRateSymPrepare + token;
            if (isAdd)
            {
                if (dicTokenSubscribeRefTable.ContainsKey(exchAndToken))
                {
                   if(!dicTokenSubscribeRefTable[exchAndToken].Contains(winID))
                   {
                        dicTokenSubscribeRefTable[exchAndToken].Add(winID);
                    }
                   
                }
                else
                {
                    dicTokenSubscribeRefTable.Add(exchAndToken, new List<int> { winID });
                }
            }
            else
            {
                // A missing key or an already empty list returns false without unsubscribing, so a
                // second removal of the same window has no effect.
                if (dicTokenSubscribeRefTable.ContainsKey(exchAndToken) && dicTokenSubscribeRefTable[exchAndToken].Count > 0)
                {
                    dicTokenSubscribeRefTable[exchAndToken].Remove(winID);

                    if (dicTokenSubscribeRefTable[exchAndToken].Count == 0)
                    {
                        // The touchline is shared with the scrip's other watchers (market-watch rows):
                        // it ends only when none of them watches it either.
                        if (!MarketWatchStore.IsWatchedByOthers(exchSeg, token, winID))
                            FeedBroker.UnSubscribeFor_MW_Update(exchSeg, token, bForceSubscribe);
                        return true;
                    }
                }
            }
            return stopSubscribe;

        }

        /// <summary>
        /// Takes window iWinID off the scrip and off its linked underlying, and drops each from
        /// dicFeedScrips only when no window is left on it. Returns true once both steps finish,
        /// false for a null item or an exception.
        /// </summary>
        public static bool Remove(FeedWatchItem feedWatchItem, int iWinID, bool bForceUnsubscribe)
        {
            try
            {
                if (feedWatchItem == null)
                    return false;

                ScripData i = feedWatchItem.Scrip;
                string exchAndToken = i.Exchange + Constants.AtTheRateSymPrepare + i.Token;

                if (MWFeedAdd(i.Exchange, i.Token, iWinID, false, bForceUnsubscribe))
                    dicFeedScrips.Remove(exchAndToken);

                if (feedWatchItem.LinkedItem != null)
                {
                    ScripData undInfo = feedWatchItem.LinkedItem.Scrip;
                    if (MWFeedAdd(undInfo.Exchange, undInfo.Token, iWinID, false, bForceUnsubscribe))
                        dicFeedScrips.Remove(undInfo.Exchange + Constants.AtTheRateSymPrepare + undInfo.Token);
                }

                return true;
            }
            catch (Exception) { }
            return false;
        }

        /// <summary>
        /// Resolves the item that carries prices for a scrip's underlying, or for the scrip itself
        /// when it has no underlying. A market-watch row for that key supplies its own feed item,
        /// created on demand; otherwise the item cached in dicFWOnlyTokens is reused, or a new one
        /// is built and cached so later calls for the same key share it.
        /// </summary>
        private static FeedWatchItem GetFeedWatchItem(ScripData si)
        { 
            string undSymbol = string.Empty;
            if (!string.IsNullOrEmpty(si.UndExchSeg) && !string.IsNullOrEmpty(si.UndToken))
            {
                undSymbol = si.UndExchSeg + Constants.AtTheRateSymPrepare + si.UndToken;
            }
            else if (!string.IsNullOrEmpty(si.Exchange) && !string.IsNullOrEmpty(si.Token))
            {
               undSymbol = si.Exchange + Constants.AtTheRateSymPrepare + si.Token;
            }
                
            MarketWatchItem mw = ScripsStore.GetScripsInfo_MW(undSymbol);
            if (mw == null)
            {
                
                if (dicFWOnlyTokens.TryGetValue(undSymbol, out var fw))
                    return fw;

                // An underlying's item is built for its own segment and token, with the derivative's
                // price scaling, as ScripsStore.GetUnderlying builds its placeholder; a scrip with no
                // underlying keeps its own.
                fw = string.IsNullOrEmpty(si.UndExchSeg) || string.IsNullOrEmpty(si.UndToken) ? new(si) : new(new ScripData() { Exchange = si.UndExchSeg, Token = si.UndToken, PricePrecision = si.PricePrecision, Multiplier = si.Multiplier, PriceMultiplier = si.PriceMultiplier, PreciPoints = si.PreciPoints });
               
                dicFWOnlyTokens.Add(undSymbol, fw);
                return fw;
               
            }
            else
            {
                if (mw.FeedWatch == null)
                    AddFeedWatchItem(mw);
                return mw.FeedWatch;


            }
        }
        /// <summary>
        /// Returns the new item only when one is created; for a key already in the table it applies
        /// the feed, if present, to the stored item and returns null.
        /// </summary>
        internal static MarketWatchItem? UpdateMarketWatchItem(string mwKey, Scripdetails scripFeed)
        {
            MarketWatchItem? mwItem = null; 
            ScripData? si = null;

            if(string.IsNullOrEmpty(mwKey))
                return null;

            if (dicMarketWatchItems.ContainsKey(mwKey))
            {
                if(scripFeed.Marketfeed == null)
                   return null;
                mwItem = dicMarketWatchItems[mwKey];
                ScripsStore.UpdateScripsInfo_MW(scripFeed, ref mwItem);
                return null;
            }
            // A new item takes scrip info from the store's row for the key, else from the
            // message's scrip update; with neither, nothing is stored.
            MarketWatchItem? aItem = ScripsStore.GetScripsInfo_MW(mwKey);
            if (aItem != null)
            {
                si = aItem.ScripInfo;
            }
            else if (scripFeed.Scripupdate != null)
            {
                si = new ScripData(scripFeed.Scripupdate, scripFeed.ExchSeg, scripFeed.Token );
            }
            else { return null; }


            if(si == null)
               return null;
            mwItem = new MarketWatchItem(si);
            // The new item is flagged bIsAuScrip and linked to the store's row, which is null when
            // the scrip info came from the message.
            mwItem.bIsAuScrip = true;
            mwItem.LinkFeedWatch(aItem);

            dicMarketWatchItems.Add(mwKey, mwItem);

            // Prices are applied only after the item is stored, and only when the message has a
            // market feed part.
            if(scripFeed.Marketfeed != null)
                ScripsStore.UpdateScripsInfo_MW(scripFeed, ref mwItem);


            return mwItem;

        }

        /// <summary>
        /// Plain lookup in dicMarketWatchItems; returns null for an empty or unknown key.
        /// </summary>
        internal static MarketWatchItem? GetMarketWatchItem(string mwKey)
        {
            if (string.IsNullOrEmpty(mwKey))
                return null;

            if (dicMarketWatchItems.ContainsKey(mwKey))
               return dicMarketWatchItems[mwKey]; 

            return null;

        }

        #endregion
    }//class

}
