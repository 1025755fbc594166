// Stand-in for the trading servers (stubs/OmsServer): the news push. A news item whose time (NewsDate) comes while
// the server runs is sent, as a request under the registration NewsNotifyFor<user> (015's NewsApiMain), to each
// logged-in user registered for it. The feed's ticker calls it. Own code.
using System.Globalization;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>The registration of a user's news; the user id follows.</summary>
        public const string RegNewsNotify = "NewsNotifyFor";

        /// <summary>Until when the news were pushed.</summary>
        DateTime _newsPushedTo = DateTime.Now;

        /// <summary>Sends the news of the catalog (dd-MM-yyyy HH:mm:ss) whose time came since the last call; the catalog's list is the lock.</summary>
        void PushNews(CozyServer server)
        {
            List<News> due;
            lock (Catalog.News)
            {
                DateTime from = _newsPushedTo, now = DateTime.Now;
                _newsPushedTo = now;
                due = Catalog.News.Where(n => DateTime.TryParseExact(n.NewsDate, "dd-MM-yyyy HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime at)
                    && at > from && at <= now).ToList();
            }
            foreach (var news in due)
                foreach (string user in _loggedIn.Keys)
                    server.SendRequest(RegNewsNotify + user, Bytes(news), null);
        }
    }
}
