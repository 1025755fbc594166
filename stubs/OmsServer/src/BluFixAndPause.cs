// Stand-in for the trading servers (stubs/OmsServer): two start-up queries of the BLU books. The
// FIX rejected orders list (fxGtRjcOrd, one FixRejectionParams per basket a broker rejected over
// FIX, which the book then moves to its cancelled baskets) is empty: the stand-in keeps no FIX
// session, so no basket of it is ever rejected over FIX. The global pause (bGtGlblPause, one
// AlgoExecutorStatus whose MsgFlag 1 means paused, 0 running) is MsgFlag 0: nothing in the
// stand-in pauses the BLU algos. Request names as NorenBluApi.NorenBluConstants names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluFixRejectedOrders = "fxGtRjcOrd";
        public const string KeyBluGlobalPause = "bGtGlblPause";

        void AddBluStatusHandlers()
        {
            _handlers[KeyBluFixRejectedOrders] = req => WithUser(req, user => Answer(req, Enumerable.Empty<FixRejectionParams>()));
            _handlers[KeyBluGlobalPause] = req => WithUser(req, user => Answer(req, new[] { new AlgoExecutorStatus { MsgFlag = 0 } }));
        }
    }
}
