// Stand-in for the trading servers (stubs/OmsServer): UI messages. A logged-in user publishes a
// UiMsgData (the UI-message plug-in's ReqHandler.PublishUiMessage) with its target keys; the
// server pushes it to the UI_MSG subscribers those keys name. Own code.
using System.Text;
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>UiMsgData, with the target keys as ASCII text joined by '|' in the echo bytes.</summary>
        public const string KeyPublishUiMsg = "crPubUiMsg";

        /// <summary>[topic, privilege]: the UI messages for that privilege (ReqBroker.SengUIMsgTypeSub).</summary>
        public const string TopicUiMsg = "UI_MSG";

        void AddUiMsgHandlers()
        {
            _handlers[KeyPublishUiMsg] = PublishUiMessage;
        }

        /// <summary>
        /// Target keys [UI_MSG, "0"]: every UI_MSG subscriber; [UI_MSG, "6", user]: the
        /// connections of that user; [UI_MSG, privilege]: the subscribers of that privilege. Each
        /// client gets the message once, under its own UI_MSG subscription key. Keys that do not
        /// start with UI_MSG are refused.
        /// </summary>
        void PublishUiMessage(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var message = Read<UiMsgData>(req);
                string[] target = Encoding.ASCII.GetString(req.EchoBack).Split('|');
                if (target.Length < 2 || target[0] != TopicUiMsg)
                {
                    Refuse(req, "UI message keys " + string.Join("|", target) + " name no UI_MSG subscribers");
                    return;
                }
                byte[] payload = Bytes(message);
                int sent = 0;
                foreach (var client in _server?.Clients ?? Array.Empty<CozyMQFramework.CozyServerClient>())
                {
                    var key = client.SubscriptionKeys.FirstOrDefault(k => k.Length >= 2 && k[0] == TopicUiMsg && IsUiMsgTarget(target, k, client.Tag as UserEntry));
                    if (key != null && client.Publish(key, payload))
                        sent++;
                }
                Write("UI message from " + user.UserId + " to " + string.Join("|", target) + ": " + sent + " clients");
                req.End(Trailer(CodeOk, StatusOk));
            });
        }

        static bool IsUiMsgTarget(string[] target, string[] subscription, UserEntry subscriber)
        {
            if (target[1] == "0")
                return true;
            if (target.Length > 2)
                return subscriber != null && string.Equals(subscriber.UserId, target[2], StringComparison.OrdinalIgnoreCase);
            return subscription[1] == target[1];
        }
    }
}
