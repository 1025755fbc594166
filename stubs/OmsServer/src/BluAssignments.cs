// Stand-in for the trading servers (stubs/OmsServer): the owner change of a basket, line or
// sub-line (the reassign window) and its acceptance (the accept/reject window). The change is
// acked SUCCESS and offered, as the BasketOrderParams it would become, to the new owner's
// terminals under their assignment notice registration; the first answer settles it: ACCEPTED
// sets the owner (for a basket the one the answer names) and pushes it to the Blu subscribers,
// REJECTED keeps it; either way the outcome goes to the old and the new owner under their
// assignment registration. Registration names as NorenBluApi.NorenBluApiMain builds them. Own code.
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyBluModifyBasketUser = "swMdfyBsktUsr";
        public const string KeyBluModifyLineUser = "swMdfyLineUsr";
        public const string KeyBluModifySubLineUser = "swMdfySubLineUsr";

        /// <summary>Registration prefixes (then the user id) of the offer to a new owner, by level: basket, line, sub-line.</summary>
        static readonly string[] BluNotifyRegs = { "BluNotifyBasketOrderAssignto", "BluNotifyLineAssignto", "BluNotifySubLineAssignto" };
        /// <summary>Registration prefixes the terminal answers under and the outcome is told under, by level.</summary>
        static readonly string[] BluAssignRegs = { "BluAssignBasketOrderFor", "BluAssignLineFor", "BluAssignSubLineFor" };

        /// <summary>ReqStatus of a terminal's answer that takes the assignment (MilaBex.NorenConstants.BasketOrderConfirmationAccepted).</summary>
        public const string StatusBluAccepted = "ACCEPTED";

        /// <summary>The owner changes offered and not yet answered, by the client and request id they were sent with.</summary>
        readonly Dictionary<(int Client, long Request), BluAssignment> _bluAssignments = new Dictionary<(int Client, long Request), BluAssignment>();

        sealed class BluAssignment
        {
            public BluBasket Basket;
            /// <summary>The basket's params, the line or the sub-line as kept.</summary>
            public BasketOrderParams Target;
            public int Level;
            public string OldOwner;
            public string NewOwner;
            public bool Settled;
        }

        void AddBluAssignHandlers()
        {
            _handlers[KeyBluModifyBasketUser] = req => ChangeBluOwner(req, 0);
            _handlers[KeyBluModifyLineUser] = req => ChangeBluOwner(req, 1);
            _handlers[KeyBluModifySubLineUser] = req => ChangeBluOwner(req, 2);
        }

        static string BluOwnerOf(BasketOrderParams o, int level)
        {
            return level == 0 ? o.BasketOwnerUserId : level == 1 ? o.LineOwnerUserId : o.SubLineOwnerUserId;
        }

        static void SetBluOwner(BasketOrderParams o, int level, string owner)
        {
            if (level == 0)
                o.BasketOwnerUserId = owner;
            else if (level == 1)
                o.LineOwnerUserId = owner;
            else
                o.SubLineOwnerUserId = owner;
        }

        /// <summary>
        /// BasketOrderParams naming the basket (line, sub-line) and the new owner at that level:
        /// offered to the new owner's registered terminals and acked SUCCESS; REJECTED when the
        /// line or sub-line is not found, no owner is named or no terminal of that user is registered.
        /// </summary>
        void ChangeBluOwner(CozyServerRequest req, int level)
        {
            var p = Read<BasketOrderParams>(req);
            WithBasket(req, p, "reassigned", basket =>
            {
                string newOwner = BluOwnerOf(p, level);
                string ids = BluIds(p, level);
                string error = null;
                var server = _server;
                lock (_baskets)
                {
                    var target = BluTarget(basket, p, level);
                    if (target == null)
                        error = ids + " not found";
                    else if (string.IsNullOrEmpty(newOwner))
                        error = "no new owner named for " + ids;
                    else
                    {
                        var offer = BluAsKept(basket, target);
                        SetBluOwner(offer, level, newOwner);
                        var assignment = new BluAssignment { Basket = basket, Target = target, Level = level, OldOwner = BluOwnerOf(target, level), NewOwner = newOwner };
                        string reg = BluNotifyRegs[level] + newOwner;
                        byte[] payload = Bytes(offer);
                        // Sent and noted under the lock, so that an answer is matched only once it is noted.
                        foreach (var client in server?.Clients.Where(c => c.IsRegistered(reg)) ?? Enumerable.Empty<CozyServerClient>())
                        {
                            long id = client.SendRequest(reg, payload, null);
                            if (id != 0)
                                _bluAssignments[(client.Id, id)] = assignment;
                        }
                        if (!_bluAssignments.ContainsValue(assignment))
                            error = "user " + newOwner + " has no terminal registered to accept " + ids;
                    }
                }
                if (error != null)
                {
                    BluAck(req, p, StatusBluRejected, error);
                    return;
                }
                Write("owner of " + ids + " offered to " + newOwner);
                BluAck(req, p, StatusBluOk, null);
            });
        }

        /// <summary>The basket's params (level 0), or the line or sub-line of it that p names; null when it has none.</summary>
        BasketOrderParams BluTarget(BluBasket basket, BasketOrderParams p, int level)
        {
            lock (_baskets)
                return level == 0 ? basket.Params : basket.Lines.FirstOrDefault(l => l.LineOrderId == p.LineOrderId
                    && (level == 1 ? l.SubLineOrderId == 0 : l.SubLineOrderId == p.SubLineOrderId && p.SubLineOrderId != 0));
        }

        static string BluIds(BasketOrderParams p, int level)
        {
            return (level == 0 ? "basket " : level == 1 ? "line " : "sub-line ") + p.BasketOrderId
                + (level > 0 ? "_" + p.LineOrderId : "") + (level > 1 ? "_" + p.SubLineOrderId : "");
        }

        /// <summary>A copy of the basket's params, line or sub-line, with the basket's owner and initiator.</summary>
        static BasketOrderParams BluAsKept(BluBasket basket, BasketOrderParams target)
        {
            var copy = ProtoBuf.Serializer.DeepClone(target);
            copy.BasketOwnerUserId = basket.Params.BasketOwnerUserId;
            copy.BasketInitiatorUserId = basket.Params.BasketInitiatorUserId;
            return copy;
        }

        /// <summary>
        /// A terminal's answer (BasketOrderAck) to an offered owner change; an answer to no offer,
        /// or to one already settled by another terminal, is only logged.
        /// </summary>
        void OnBluAnswer(CozyClientAnswer answer)
        {
            BluAssignment a;
            lock (_baskets)
            {
                if (!_bluAssignments.Remove((answer.Client.Id, answer.RequestId), out a) || a.Settled)
                    a = null;
                else
                    a.Settled = true;
                foreach (var key in _bluAssignments.Where(e => e.Value == a).Select(e => e.Key).ToList())
                    _bluAssignments.Remove(key);
            }
            if (a == null)
            {
                Write("answer " + answer.Name + " from client " + answer.Client.Id + " settles no owner change");
                return;
            }
            var ack = ProtoBuf.Serializer.Deserialize<BasketOrderAck>(new ReadOnlyMemory<byte>(answer.Payload));
            bool accepted = ack.ReqStatus == StatusBluAccepted;
            BasketOrderParams outcome;
            lock (_baskets)
            {
                if (accepted)
                {
                    SetBluOwner(a.Target, a.Level, a.Level == 0 && !string.IsNullOrEmpty(ack.BasketOwnerUserId) ? ack.BasketOwnerUserId : a.NewOwner);
                    a.Target.NorenTimeStamp = OrderStore.Now();
                }
                outcome = BluAsKept(a.Basket, a.Target);
            }
            Write("owner change to " + a.NewOwner + " of basket " + outcome.BasketOrderId + (accepted ? " accepted" : " rejected: " + ack.RejReason));
            if (accepted)
                PushBlu(a.Basket, a.Level == 0 ? null : a.Target);
            byte[] payload = Bytes(outcome);
            foreach (string user in new[] { a.OldOwner, BluOwnerOf(outcome, a.Level), a.NewOwner }.Where(u => !string.IsNullOrEmpty(u)).Distinct())
                _server?.SendRequest(BluAssignRegs[a.Level] + user, payload, null);
        }
    }
}
