// Stand-in for the trading servers (stubs/OmsServer): the role manager's add/update and delete of a role, on the
// roles of data/roles.txt for this run (crRlsGtKys and crRlsGt then answer the new ones). Only an admin changes
// roles; a role a user holds is not deleted. The status trailer is the answer. Own code.
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyRoleAddUpdate = "crRlsAdUpd";
        public const string KeyRoleDelete = "crRlsDl";

        void AddRoleManagerHandlers()
        {
            // RoleData: the role's items become those sent (a new name adds the role).
            _handlers[KeyRoleAddUpdate] = req => WithUser(req, user =>
            {
                var role = Read<RoleData>(req);
                string why = !IsAdmin(user) ? user.UserId + " is not an admin"
                    : string.IsNullOrEmpty(role.RoleName) ? "a role needs its name"
                    : role.RoleItems.Count == 0 ? "role " + role.RoleName + " has no items"
                    : null;
                if (why != null)
                {
                    Refuse(req, why);
                    return;
                }
                lock (Catalog.Roles)
                    Catalog.Roles[role.RoleName] = role.RoleItems.Select(i => i.Item).Distinct().ToList();
                Write("role " + role.RoleName + " saved by " + user.UserId);
                req.End(Trailer(CodeOk, StatusOk));
            });
            // KeyFields (role name).
            _handlers[KeyRoleDelete] = req => WithUser(req, user =>
            {
                string name = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                string holder = Catalog.Users.Values.FirstOrDefault(u => u.Role.Equals(name, StringComparison.OrdinalIgnoreCase))?.UserId;
                bool removed = false;
                if (IsAdmin(user) && holder == null)
                    lock (Catalog.Roles)
                        removed = Catalog.Roles.Remove(name);
                if (!removed)
                {
                    Refuse(req, !IsAdmin(user) ? user.UserId + " is not an admin" : holder != null ? "role " + name + " is held by " + holder : "role " + name + " not found");
                    return;
                }
                Write("role " + name + " deleted by " + user.UserId);
                req.End(Trailer(CodeOk, StatusOk));
            });
        }
    }
}
