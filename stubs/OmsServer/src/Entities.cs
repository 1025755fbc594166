// Stand-in for the trading servers (stubs/OmsServer): entity lists. crGtUsrs (ReqBroker.SendGetDealers) answers the
// dealers of the asker's broker from the user master. Own code.
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        /// <summary>No keys: one EntityList with an item per dealer (privilege 6) of the asker's broker.</summary>
        public const string KeyDealers = "crGtUsrs";

        const uint PrivilegeDealer = 6;

        void AddEntityHandlers()
        {
            _handlers[KeyDealers] = req => WithUser(req, user => Answer(req, new[] { Dealers(user) }));
        }

        EntityList Dealers(UserEntry asker)
        {
            var list = new EntityList();
            list.Entities.AddRange(Catalog.Users.Values
                .Where(u => u.Privilege == PrivilegeDealer && u.BrokerId == asker.BrokerId)
                .OrderBy(u => u.UserId)
                .Select(u => new EntityListItem { Id = u.UserId, BrokerId = u.BrokerId }));
            return list;
        }
    }
}
