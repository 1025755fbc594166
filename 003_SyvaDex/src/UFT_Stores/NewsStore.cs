using System.Collections.ObjectModel;
using MilaBex;
using NewsApi;
using OmsProtos;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The news list of the session. It asks the server for news through the news API
    /// ("nwsGtNews" on the request endpoint) and keeps each News the replies carry, newest first;
    /// NewsHandlerData hands the replies back on the UI thread.
    /// </summary>
    public sealed class NewsStore
    {
        public static ObservableCollection<NewsItem> NewsList { get; } = new ObservableCollection<NewsItem>();

        /// <summary>
        /// After the exchanges are chosen at login: subscribes the news of the equity exchanges.
        /// </summary>
        public void SubscribeEquityNews()
        {
            RequestForNewsSubscription(StringConstants.BSE);
            RequestForNewsSubscription(StringConstants.NSE);
        }

        /// <summary>
        /// Asks for the latest news of all exchanges.
        /// </summary>
        public bool RequestForNewsRefreshTime()
        {
            return SendNewsRequest(NorenStores.newsApiMain, new News(), NorenStores.newsHandlerData.NewsRefreshTime_HandleData);
        }

        /// <summary>
        /// Asks for the news of one exchange.
        /// </summary>
        public bool RequestForNewsSubscription(string exchange)
        {
            return SendNewsRequest(NorenStores.newsApiMain, new News { ExchSeg = exchange }, NorenStores.newsHandlerData.Setting_NewsSubscriptionList_HandleData);
        }

        /// <summary>
        /// Adds a news item from a reply to the list, newest first; an item with the same id
        /// replaces the one already listed.
        /// </summary>
        public void HandleNewsObject(News news)
        {
            if (news == null)
                return;
            NewsItem item = new NewsItem
            {
                NewsId = news.NewsId,
                NewsDate = news.NewsDate,
                Impact = news.Impact,
                Sentiment = news.Sentiment,
                Category = news.Category,
                Headline = news.Headline,
                NewsText = news.NewsText,
                CompCode = news.CompCode,
                CompName = news.CompName,
                ExchSeg = news.ExchSeg,
                Token = news.Token,
                ExchSeg2 = news.ExchSegLeg2,
                Token2 = news.TokenLeg2,
            };
            for (int i = 0; i < NewsList.Count; i++)
            {
                if (NewsList[i].NewsId == item.NewsId)
                {
                    NewsList[i] = item;
                    return;
                }
            }
            NewsList.Insert(0, item);
        }

        internal static bool SendNewsRequest(NewsApiMain newsApi, News request, SyreVex.OnResponse onReply)
        {
            if (newsApi?.m_NorenApiMain == null)
                return false;
            newsApi.OnNewsResponseInst = onReply;
            return newsApi.m_NorenApiMain.NorenApi_SendRequest(NewsApiMain.NOREN_GET_NEWS, newsApi.m_NorenApiMain._req_endpoint,
                NewsApiMain.NOREN_GET_NEWS, UFT_Convertor.ProtoSerialize(request));
        }
    }
}
