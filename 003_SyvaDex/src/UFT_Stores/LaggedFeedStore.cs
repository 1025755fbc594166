/*
 * Keeps one shared price item per exchange and token pair for position rows, and counts which rows
 * need a lagged price feed for each pair. AddPositionLaggedFeed creates or refreshes the item for
 * a position's scrip and, for options with a known underlying, a second item for that underlying.
 * Each row's hash code is registered as a subscriber while its net quantity is nonzero. The first
 * subscriber on a key opens the feed through FeedBroker and the last removal closes it. Incoming
 * messages are moved onto the UI dispatcher, matched by key, and written into LTP or IndClose,
 * whose change events reach the rows listening to them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using DevExpress.Mvvm;
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex.UFT_Stores
{
    public static class LaggedFeedStore
    {
        /// <summary>
        /// Holds one item per "exch#token" key, shared by every row on that scrip. Entries stay
        /// after their last subscriber leaves, so a later position on the same key reuses and
        /// refreshes the same item.
        /// </summary>
        private static Dictionary<string, LaggedWatchItem> lewItemDictionary = new Dictionary<string, LaggedWatchItem>();
        /// <summary>
        /// Maps each key to the hash codes of the rows wanting its feed. Whether a set is empty
        /// decides when to subscribe or unsubscribe, and empty sets stay in the map.
        /// </summary>
        private static Dictionary<string, HashSet<int>> laggedFeedSubscribers = new Dictionary<string, HashSet<int>>();

        internal static void AddPositionLaggedFeed(GetPositions posResp, ScripData kScripData, PositionsItem posItem)
        {
            // The exchange and token come from the scrip data when it is present, otherwise from
            // the response.
            if (posResp == null || posItem == null) return;

            string strExch, strToken;
            if (kScripData != null)
            {
                strExch = kScripData.Exchange;
                strToken = kScripData.Token;

                // Only option instruments with both an underlying segment and an underlying token
                // get an underlying item.
                if (kScripData.InstrumentName.Contains("OPT") && !string.IsNullOrEmpty(kScripData.UndExchSeg) && !string.IsNullOrEmpty(kScripData.UndToken))
                {
                    var undWatchItem = ScripsStore.GetByToken(kScripData.UndExchSeg, kScripData.UndToken);
                    if (undWatchItem == null)
                    {
                        // When the underlying is not found by token, the fallback item has its
                        // exchange and token overwritten so that it keys on the underlying's
                        // segment and token.
                        undWatchItem = ScripsStore.GetUnderlying(kScripData);
                        undWatchItem.ScripInfo.Exchange = kScripData.UndExchSeg;
                        undWatchItem.ScripInfo.Token = kScripData.UndToken;
                    }
                    // Built with bIsUnderlying true, so this item takes UndLtp and IndClosePrice
                    // from the same response, and the row is notified of its changes.
                    posItem.lwUndItem = AddToLewDictionary(kScripData.UndExchSeg, kScripData.UndToken, posResp, undWatchItem?.ScripInfo, posItem.GetHashCode(), true);
                    if (posItem.lwUndItem != null)
                        posItem.lwUndItem.PropertyChanged += posItem.LaggedFeed_PropertyChanged;
                }
            }
            else
            {
                strExch = posResp.ExchSeg;
                strToken = posResp.Token;
            }
            // The row's hash code is the subscriber id, so later removal must pass the same hash
            // to release this key.
            posItem.lwItem = AddToLewDictionary(strExch, strToken, posResp, kScripData, posItem.GetHashCode(), false);
        }

        /// <summary>
        /// Returns the existing item after refreshing it, or a new one. A flat position, for
        /// example 50 bought today, 0 carried, 50 sold today and 0 carried sold, nets to 0 and gets
        /// the item without a subscription.
        /// </summary>
        private static LaggedWatchItem AddToLewDictionary(string strExch, string strToken, GetPositions posResp, ScripData kScripData, int nPosItemHash, bool bIsUnderlying)
        {
            var key = strExch + "#" + strToken;
            LaggedWatchItem kLaggedItem = null;
            if (!lewItemDictionary.TryGetValue(key, out kLaggedItem))
            {
                kLaggedItem = bIsUnderlying ? new LaggedWatchItem(posResp, kScripData, strExch, strToken) : new LaggedWatchItem(posResp, kScripData);
                lewItemDictionary.Add(key, kLaggedItem);
            }
            else
            {
                kLaggedItem.UpdatePropertiesFromResp(posResp, bIsUnderlying);
            }

            if (posResp.DayBuyQty + posResp.CfBuyQty - posResp.DaySellQty - posResp.CfSellQty == 0L)
                return kLaggedItem;

            AddLaggedFeedSubscriber(strExch, strToken, nPosItemHash, true);
            return kLaggedItem;
        }

        /// <summary>
        /// Releases the row's hold on its own key first and then on the underlying key. If the main
        /// item has no key, the underlying is never released.
        /// </summary>
        internal static void RemovePositionLaggedFeed(LaggedWatchItem lewItem, LaggedWatchItem lewUndItem, int nPosItemHash)
        {
            if (lewItem == null) return;

            var strExch = lewItem.strExch;
            var strToken = lewItem.strToken;

            if (string.IsNullOrEmpty(strExch) || string.IsNullOrEmpty(strToken)) return;

            AddLaggedFeedSubscriber(strExch, strToken, nPosItemHash, false);

            if (lewUndItem == null) return;

            strExch = lewUndItem.strExch;
            strToken = lewUndItem.strToken;
            if (string.IsNullOrEmpty(strExch) || string.IsNullOrEmpty(strToken)) return;

            AddLaggedFeedSubscriber(strExch, strToken, nPosItemHash, false);
        }

        /// <summary>
        /// Checks net quantity against the row's current quantities rather than a response, so flat
        /// rows are not subscribed again.
        /// </summary>
        internal static void RecreatePositionLaggedFeed(LaggedWatchItem lewItem, LaggedWatchItem lewUndItem, PositionsItem posItem)
        {
            if (lewItem == null || posItem == null) return;

            if (posItem.DayBuyQty + posItem.CfBuyQty - posItem.DaySellQty - posItem.CfSellQty == 0L) return;

            var strExch = lewItem.strExch;
            var strToken = lewItem.strToken;
            if (string.IsNullOrEmpty(strExch) || string.IsNullOrEmpty(strToken)) return;

            AddLaggedFeedSubscriber(strExch, strToken, posItem.GetHashCode(), true);

            if (lewUndItem == null) return;

            strExch = lewUndItem.strExch;
            strToken = lewUndItem.strToken;
            if (string.IsNullOrEmpty(strExch) || string.IsNullOrEmpty(strToken)) return;

            AddLaggedFeedSubscriber(strExch, strToken, posItem.GetHashCode(), true);
        }

        /// <summary>
        /// bIsAdd chooses between add and remove. An empty exchange is ignored, but the token is
        /// not checked.
        /// </summary>
        private static void AddLaggedFeedSubscriber(string strExch, string strToken, int nPosItemHash, bool bIsAdd)
        {
            if (string.IsNullOrEmpty(strExch)) return;

            var key = strExch + "#" + strToken;
            if (bIsAdd)
            {
                HashSet<int> hashSet = null;
                if (!laggedFeedSubscribers.TryGetValue(key, out hashSet))
                {
                    hashSet = new HashSet<int>();
                    laggedFeedSubscribers.Add(key, hashSet);
                }
                // The feed opens only when the set is empty before this add. The first row on a
                // key subscribes, and a second row just joins the set.
                if (hashSet.Count == 0)
                    FeedBroker.AddLaggedFeedSubscription(strExch, strToken, new NorenApiSubscription<PosLtp>(OnLaggedFeedMessage));
                
                hashSet.Add(nPosItemHash);
            }
            else
            {
                HashSet<int> hashSet = null;
                if (!laggedFeedSubscribers.TryGetValue(key, out hashSet)) return;
                hashSet.Remove(nPosItemHash);
                // The feed closes once the last row hash is removed.
                if (hashSet.Count == 0)
                    FeedBroker.UnSubscribeFor_LaggedFeed(strExch, strToken);
            }
        }

        private static void OnLaggedFeedMessage(IExtensible arg1, string[] arg2)
        {
            // Invoke blocks until the UI thread has run the handler, so the item's property
            // changes are raised on that thread. Messages that are not PosLtp are dropped.
            Application.Current.Dispatcher.Invoke(() => {
                if (arg1 == null) return;
                var posLtp = arg1 as PosLtp;
                if (posLtp == null) return;
                OnLaggedFeedMessage(posLtp);
            });
        }

        private static void OnLaggedFeedMessage(PosLtp posLtp)
        {
            if (posLtp == null) return;

            var key = posLtp.ExchSeg + "#" + posLtp.Token;
            LaggedWatchItem kLaggedItem = null;
            // Messages for keys with no item are ignored.
            if (!lewItemDictionary.TryGetValue(key, out kLaggedItem)) return;

            // A zero Ltp is treated as no price, and the last value is kept.
            if (posLtp.Ltp != 0L)
                kLaggedItem.LTP = PriceConvertor.ConvertPaisaToRupees(posLtp.Ltp, kLaggedItem.scripData);
            // IndClose is only applied when the message carries that field. Prices arrive in paisa
            // and are converted using the item's scrip data.
            if (posLtp.ShouldSerializeIndClosePrice())
                kLaggedItem.IndClose = PriceConvertor.ConvertPaisaToRupees(posLtp.IndClosePrice, kLaggedItem.scripData);
        }
    }

    /// <summary>
    /// Observable price holder for one exchange and token pair. Each setter raises a change event
    /// only when the value actually differs.
    /// </summary>
    public sealed class LaggedWatchItem : ObservableObject
    {
        private string m_strExch;
        private string m_strToken;
        public ScripData scripData;
        private double m_nLtp;
        private double m_nPrevCl;
        private double m_nIndClose;

        /// <summary>
        /// Builds the item for a position's own scrip and loads LTP and PrevClose from the
        /// response.
        /// </summary>
        public LaggedWatchItem(GetPositions posResp, ScripData kScripData)
        {
            if (kScripData != null)
            {
                strExch = kScripData.Exchange;
                strToken = kScripData.Token;
            }
            else
            {
                strExch = posResp.ExchSeg;
                strToken = posResp.Token;
            }
            this.scripData = kScripData;
            UpdatePropertiesFromResp(posResp, false);
        }
        /// <summary>
        /// Builds the item for an underlying. The scrip data's exchange and token take precedence
        /// over the passed values, which are used only when no scrip data is given.
        /// </summary>
        public LaggedWatchItem(GetPositions posResp, ScripData kScripData, string strExch, string strToken)
        {
            if (kScripData != null)
            {
                this.strExch = kScripData.Exchange;
                this.strToken = kScripData.Token;
            }
            else
            {
                this.strExch = strExch;
                this.strToken = strToken;
            }
            this.scripData = kScripData;
            UpdatePropertiesFromResp(posResp, true);
        }

        /// <summary>
        /// For an underlying it reads UndLtp and IndClosePrice, otherwise Ltp and PrevClose. Fields
        /// absent from the response leave their previous values in place.
        /// </summary>
        internal void UpdatePropertiesFromResp(GetPositions posResp, bool bIsUnderlying)
        {
            if (posResp == null) return;
            if (bIsUnderlying)
            {
                if (posResp.ShouldSerializeUndLtp())
                     LTP = PriceConvertor.ConvertPaisaToRupees(posResp.UndLtp, scripData);
                if (posResp.ShouldSerializeIndClosePrice())
                    IndClose = PriceConvertor.ConvertPaisaToRupees(posResp.IndClosePrice, scripData);
            }
            else
            {
                if (posResp.ShouldSerializeLtp())
                    LTP = PriceConvertor.ConvertPaisaToRupees(posResp.Ltp, scripData);
                if (posResp.ShouldSerializePrevClose())
                    PrevClose = PriceConvertor.ConvertPaisaToRupees(posResp.PrevClose, scripData);
            }
        }

        public string strExch
        {
            get { return m_strExch; }
            set
            {
                if (string.Equals(m_strExch, value, StringComparison.Ordinal)) return;
                m_strExch = value;
                OnPropertyChanged(nameof(strExch));
            }
        }
        public string strToken
        {
            get { return m_strToken; }
            set
            {
                if (string.Equals(m_strToken, value, StringComparison.Ordinal)) return;
                m_strToken = value;
                OnPropertyChanged(nameof(strToken));
            }
        }

        public double LTP
        {
            get { return m_nLtp; }
            set
            {
                // Exact double comparison, so only a real change in value raises the event.
                if (m_nLtp == value) return;
                m_nLtp = value;
                OnPropertyChanged(nameof(LTP));
            }
        }
        public double PrevClose
        {
            get { return m_nPrevCl; }
            set
            {
                if (m_nPrevCl == value) return;
                m_nPrevCl = value;
                OnPropertyChanged(nameof(PrevClose));
            }
        }
        public double IndClose
        {
            get { return m_nIndClose; }
            set
            {
                if (m_nIndClose == value) return;
                m_nIndClose = value;
                OnPropertyChanged(nameof(IndClose));
            }
        }
    }

    /// <summary>
    /// Hidden attribute whose Hidden flag is computed from
    /// UFT_Helper.DisplayForReverseMargin("OPT") each time an instance of the attribute is
    /// constructed.
    /// </summary>
    internal sealed class LimitPropIsHidden : DevExpress.Mvvm.DataAnnotations.HiddenAttribute
    {
        public LimitPropIsHidden()
        {
            this.Hidden = UFT_Helper.DisplayForReverseMargin("OPT");
        }
    }
}
