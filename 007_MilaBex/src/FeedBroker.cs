using CozyMQFramework;

using static MilaBex.NorenConstants;

namespace MilaBex
{
    /// <summary>
    /// Subscriptions of the market data: the touchline of the scrips in a market watch (the
    /// touchline endpoint, or the feed endpoint when the touchline is switched off), exchange
    /// messages and market status, the auction feed and the lagged feed. The pushes reach the
    /// endpoint's routing in NorenHandlers.cs (NorenSubscriptions) and so the notifier.
    /// Every subscription key is [topic, exchange, token] where a scrip is meant.
    /// </summary>
    public static class FeedBroker
    {
        const string LaggedFeedTopic = "LAGFEED";

        static NorenApiMain Api => NorenStore.m_NorenApiMain;

        /// <summary>Where the market watch updates come from, and under which topic.</summary>
        static bool GetWatchRoute(out string endpoint, out string topic)
        {
            NorenApiMain api = Api;
            endpoint = null;
            topic = null;
            if (api == null)
                return false;
            if (!string.IsNullOrEmpty(api._touchline_endpoint))
            {
                endpoint = api._touchline_endpoint;
                topic = SUB_TOUCHLINE;
            }
            else
            {
                endpoint = api._feed_endpoint;
                topic = SUB_FEED;
            }
            return true;
        }

        /// <summary>
        /// Subscribes the touchline of a scrip. A scrip already subscribed is left as it is,
        /// unless bForceSubscribe, which sends the subscription again (the server then sends the
        /// current quote once more).
        /// </summary>
        public static bool SubscribeFor_MW_Update(string exchange, string token, bool bForceSubscribe)
        {
            if (!GetWatchRoute(out string endpoint, out string topic) || string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return false;
            if (bForceSubscribe)
                Api.NorenApi_RemoveSubscription(topic, endpoint, new[] { exchange, token }, true);
            return Api.NorenApi_AddSubscription(topic, endpoint, new[] { exchange, token }, null);
        }

        /// <summary>Ends the touchline subscription of a scrip.</summary>
        public static bool UnSubscribeFor_MW_Update(string exchange, string token, bool bForceSubscribe)
        {
            if (!GetWatchRoute(out string endpoint, out string topic) || string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return false;
            return Api.NorenApi_RemoveSubscription(topic, endpoint, new[] { exchange, token }, true);
        }

        /// <summary>
        /// Subscribes the market depth (SUB_DEPTH) of a scrip on the endpoint the depth request
        /// uses (touchline, else feed). bForceSubscribe sends the subscription again.
        /// </summary>
        public static bool SubscribeFor_DEPTH_Update(string exchange, string token, bool bForceSubscribe)
        {
            NorenApiMain api = Api;
            if (api == null || string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return false;
            string endpoint = string.IsNullOrEmpty(api._touchline_endpoint) ? api._feed_endpoint : api._touchline_endpoint;
            if (bForceSubscribe)
                api.NorenApi_RemoveSubscription(SUB_DEPTH, endpoint, new[] { exchange, token }, true);
            return api.NorenApi_AddSubscription(SUB_DEPTH, endpoint, new[] { exchange, token }, null);
        }

        /// <summary>Ends the market depth subscription of a scrip.</summary>
        public static bool UnSubscribeFor_DEPTH_Update(string exchange, string token, bool bForceSubscribe)
        {
            NorenApiMain api = Api;
            if (api == null || string.IsNullOrEmpty(exchange) || string.IsNullOrEmpty(token))
                return false;
            string endpoint = string.IsNullOrEmpty(api._touchline_endpoint) ? api._feed_endpoint : api._touchline_endpoint;
            return api.NorenApi_RemoveSubscription(SUB_DEPTH, endpoint, new[] { exchange, token }, true);
        }

        /// <summary>The exchanges' broadcast messages (EXCH_MSG).</summary>
        public static bool AddExchMessageSubscription()
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_AddSubscription(SUB_EXCH_MSG, api._feed_endpoint, null, null);
        }

        public static bool RemoveExchMessageSubscription()
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_RemoveSubscription(SUB_EXCH_MSG, api._feed_endpoint, null, true);
        }

        /// <summary>The market status of the exchanges (EXST); bSubscribe false ends it.</summary>
        public static bool AddExchStatusSubscription(bool bSubscribe)
        {
            NorenApiMain api = Api;
            if (api == null)
                return false;
            if (!bSubscribe)
                return api.NorenApi_RemoveSubscription(SUB_EXCH_STATUS, api._feed_endpoint, null, true);
            return api.NorenApi_AddSubscription(SUB_EXCH_STATUS, api._feed_endpoint, null, null);
        }

        /// <summary>The feed of the auction scrips (AUFEED).</summary>
        public static bool AddAuctionFeedSubscription()
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_AddSubscription(SUB_AUCTION_FEED, api._feed_endpoint, null, null);
        }

        /// <summary>The lagged (delayed) feed of a scrip, to the callback given.</summary>
        public static bool AddLaggedFeedSubscription(string exchange, string token, CozyDeviceCallback callback)
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_AddSubscription(LaggedFeedTopic, api._feed_endpoint, new[] { exchange, token }, callback);
        }

        public static bool UnSubscribeFor_LaggedFeed(string exchange, string token)
        {
            NorenApiMain api = Api;
            return api != null && api.NorenApi_RemoveSubscription(LaggedFeedTopic, api._feed_endpoint, new[] { exchange, token }, true);
        }
    }
}
