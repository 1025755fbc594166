// Stand-in for the trading servers (stubs/OmsServer): news. The news request of the news window
// (NewsApi) is answered from data/news.txt. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyNews = "nwsGtNews";

        void AddNewsHandlers()
        {
            _handlers[KeyNews] = GetNews;
        }

        /// <summary>
        /// News (exchange and token, each optional): the news of news.txt of that exchange and
        /// scrip (all when none is named), oldest first, one News each.
        /// </summary>
        void GetNews(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var ask = Read<News>(req);
                Answer(req, Catalog.News.Where(n => (string.IsNullOrEmpty(ask.ExchSeg) || n.ExchSeg == ask.ExchSeg)
                    && (string.IsNullOrEmpty(ask.Token) || n.Token == ask.Token)));
            });
        }
    }
}
