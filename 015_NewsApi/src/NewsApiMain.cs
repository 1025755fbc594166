using MilaBex;
using OmsProtos;
using ProtoBuf;

namespace NewsApi
{
    /// <summary>
    /// The news part of the API, on the terminal's NorenApiMain: it registers the callbacks for
    /// the replies to news requests and for the news the server sends to this user, on the
    /// request endpoint, and passes each decoded News to the handler the caller sets.
    /// </summary>
    public class NewsApiMain
    {
        /// <summary>
        /// Request name of the news requests; their replies (News, then the end of the response)
        /// go to OnNewsResponseInst.
        /// </summary>
        public const string NOREN_GET_NEWS = "nwsGtNews";

        /// <summary>
        /// Registration under which the server sends news to one user; the user id is appended.
        /// </summary>
        public const string NOREN_NEWS_NOTIFY_REG = "NewsNotifyFor";

        public NorenApiMain m_NorenApiMain;

        public string sNewsNotifyReg = "";

        /// <summary>
        /// The handlers are looked up when a message comes, so they may be set after the
        /// constructor; a message that comes while one is null is dropped.
        /// </summary>
        public OnResponse OnNewsResponseInst = null;

        /// <summary>
        /// Takes a pushed News in the shape of the terminal's news handlers (not the end of a
        /// response, so not an error).
        /// </summary>
        public OnResponse OnNewsNotifyInst = null;

        public NewsApiMain(NorenApiMain apiMain)
        {
            m_NorenApiMain = apiMain;
            NorenNewsStore.m_NorenNewsApiMain = this;
            sNewsNotifyReg = NOREN_NEWS_NOTIFY_REG + m_NorenApiMain.srcUserId;

            m_NorenApiMain.RegisterRequest(NOREN_GET_NEWS, new NorenApiResponse<News>(OnNewsResponse), m_NorenApiMain._req_endpoint);
            m_NorenApiMain.RegisterResponse(sNewsNotifyReg, new NorenApiRegister<News>(OnNewsNotify), m_NorenApiMain._req_endpoint);
            m_NorenApiMain.NorenApi_AddRegistratin("NewsNotify", m_NorenApiMain._req_endpoint, sNewsNotifyReg, true);
        }

        void OnNewsResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            OnNewsResponseInst?.Invoke(Response, IsEndofResp, EchoBack, Payload);
        }

        void OnNewsNotify(IExtensible Request, byte[] EchoBack, object ReqContext)
        {
            OnNewsNotifyInst?.Invoke(Request, false, EchoBack, null);
        }
    }
}
