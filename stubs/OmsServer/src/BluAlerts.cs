// Stand-in for the trading servers (stubs/OmsServer): the BLU scrip alerts of the create scrip
// alert window, the BLU alert store and the BLU alert report. Alerts are kept by their OiId for
// this run: set, modify and delete are acked with an OiStatus (PLACE_SUCCESS, UPDATE_SUCCESS,
// DELETE_SUCCESS, as the terminal's reply handlers compare them), the list answers the alerts of
// the user asked for. An AlertPrice alert (its price in rupees in AlertValue1, as the window sends
// it) is triggered when the feed price of its scrip reaches that price from the side it stood on
// when the alert was set: it leaves the list and is pushed, with its text, under
// [Blu_LineAlert, alert, user] (the terminal reads every push there as triggered). Request names
// and topic as NorenBluApi.NorenBluConstants names them. Own code.
using CozyMQ.LoadBalancing.Request;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluSetAlert = "bSetAlrt";
        public const string KeyBluGetAlerts = "bGtAlrt";
        public const string KeyBluModifyAlert = "bMdfyAlrt";
        public const string KeyBluDeleteAlert = "bDelOi";
        /// <summary>[topic, "alert", user]: the triggered alerts of a user.</summary>
        public const string TopicBluAlert = "Blu_LineAlert";

        /// <summary>OI_STATUS of the replies, as the terminal's alert handlers compare them.</summary>
        public const string StatusAlertPlaced = "PLACE_SUCCESS";
        public const string StatusAlertUpdated = "UPDATE_SUCCESS";
        public const string StatusAlertDeleted = "DELETE_SUCCESS";

        /// <summary>The alert name whose AlertValue1 is a price the feed is checked against.</summary>
        public const string AlertPrice = "AlertPrice";

        /// <summary>The kept alerts by OiId, each with the side (sign of price less alert price) the feed stood on when it was set.</summary>
        readonly Dictionary<string, (BluAlert Alert, int Side)> _bluAlerts = new Dictionary<string, (BluAlert Alert, int Side)>();
        long _lastAlertId;

        void AddBluAlertHandlers()
        {
            _handlers[KeyBluSetAlert] = req => SetBluAlert(req, false);
            _handlers[KeyBluModifyAlert] = req => SetBluAlert(req, true);
            _handlers[KeyBluGetAlerts] = GetBluAlerts;
            _handlers[KeyBluDeleteAlert] = DeleteBluAlert;
            AddBluStatusHandlers();
        }

        /// <summary>
        /// A new alert gets the next OiId; a modified one (by OiId) takes what is sent. The user is
        /// the one the alert names, else the asker. A modify of an OiId not kept is refused.
        /// </summary>
        void SetBluAlert(CozyServerRequest req, bool modify)
        {
            WithUser(req, user =>
            {
                var alert = Read<BluAlert>(req);
                if (string.IsNullOrEmpty(alert.UserId))
                    alert.UserId = user.UserId;
                lock (_bluAlerts)
                {
                    if (modify && !_bluAlerts.ContainsKey(alert.OiId))
                    {
                        Refuse(req, "alert " + alert.OiId + " not found");
                        return;
                    }
                    if (!modify)
                        alert.OiId = (++_lastAlertId).ToString();
                    _bluAlerts[alert.OiId] = (alert, AlertSide(alert, AlertScrip(alert)));
                }
                Write("alert " + alert.OiId + " " + alert.AlertName + " " + alert.AlertValue1 + " on " + alert.Exchange + "|" + alert.Token + " for " + alert.UserId);
                Answer(req, new[] { new OiStatus { OI_STATUS = modify ? StatusAlertUpdated : StatusAlertPlaced, OiId = alert.OiId } });
                CheckBluAlerts(AlertScrip(alert));
            });
        }

        /// <summary>KeyFields SrcUserId (else the asker): that user's alerts, oldest first.</summary>
        void GetBluAlerts(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var fields = req.Payload.Length > 0 ? Read<KeyFields>(req) : new KeyFields();
                string owner = string.IsNullOrEmpty(fields.SrcUserId) ? user.UserId : fields.SrcUserId;
                List<BluAlert> found;
                lock (_bluAlerts)
                    found = _bluAlerts.Values.Select(a => a.Alert).Where(a => a.UserId == owner)
                        .OrderBy(a => long.Parse(a.OiId)).Select(a => ProtoBuf.Serializer.DeepClone(a)).ToList();
                Answer(req, found);
            });
        }

        /// <summary>OiDeletion OiId: the alert dropped; one not kept is refused.</summary>
        void DeleteBluAlert(CozyServerRequest req)
        {
            WithUser(req, user =>
            {
                var del = Read<OiDeletion>(req);
                bool removed;
                lock (_bluAlerts)
                    removed = _bluAlerts.Remove(del.OiId);
                if (!removed)
                {
                    Refuse(req, "alert " + del.OiId + " not found");
                    return;
                }
                Answer(req, new[] { new OiStatus { OI_STATUS = StatusAlertDeleted, OiId = del.OiId } });
            });
        }

        ScripEntry AlertScrip(BluAlert alert)
        {
            return Catalog.FindScrip(alert.Exchange, alert.Token);
        }

        /// <summary>The alert price in paise, or 0 when the alert carries none the feed is checked against.</summary>
        static long AlertPaise(BluAlert alert)
        {
            return alert.AlertName == AlertPrice && alert.AlertValue1 > 0 ? (long)Math.Round(alert.AlertValue1 * 100) : 0;
        }

        int AlertSide(BluAlert alert, ScripEntry scrip)
        {
            return scrip == null ? 0 : Math.Sign(LastPrice(scrip) - AlertPaise(alert));
        }

        /// <summary>
        /// The price alerts of the scrip whose price now stands at their price or has crossed it:
        /// dropped from the list and pushed to their user with the text of what happened.
        /// </summary>
        void CheckBluAlerts(ScripEntry scrip)
        {
            var server = _server;
            if (scrip == null || server == null)
                return;
            long ltp = LastPrice(scrip);
            List<BluAlert> triggered;
            lock (_bluAlerts)
            {
                triggered = _bluAlerts.Values
                    .Where(a => AlertPaise(a.Alert) > 0 && AlertScrip(a.Alert) == scrip && (a.Side == 0 || Math.Sign(ltp - AlertPaise(a.Alert)) != a.Side))
                    .Select(a => a.Alert).ToList();
                foreach (var alert in triggered)
                    _bluAlerts.Remove(alert.OiId);
            }
            foreach (var alert in triggered)
            {
                alert.AlertText = alert.AlertName + " alert " + alert.OiId + ": " + scrip.TradingSymbol + " at " + (ltp / 100m).ToString("0.00")
                    + " reached " + (AlertPaise(alert) / 100m).ToString("0.00");
                Write(alert.AlertText + " (" + alert.UserId + ")");
                server.Publish(new[] { TopicBluAlert, "alert", alert.UserId }, Bytes(alert));
            }
        }
    }
}
