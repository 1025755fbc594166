// Stand-in for the trading servers (stubs/OmsServer): the sessions of the logged-in users, as the online users
// and online API users windows list and end them. A session is a connection a user logged in on, with the
// session id of its login reply as its access token and its login time; it lasts while that connection is
// the user's. Every session here comes through the API layer (MilaBex), so crGtOnlnApiUsrs lists them all, of
// the asker's broker, with the access type of their login reply. An admin, or the user itself, ends the sessions
// of a user (crLgOutOnlnUsr) or one session by its token (crLgOutOnlnApiUsr); they are told to the LOGT_MSG
// subscribers as a logout is. Own code.
using System.Collections.Concurrent;
using CozyMQ.LoadBalancing.Request;
using CozyMQFramework;
using OmsProtos;

namespace OmsServer
{
    public partial class TradingServer
    {
        public const string KeyOnlineApiUsers = "crGtOnlnApiUsrs";
        public const string KeyLogoutOnlineUser = "crLgOutOnlnUsr";
        public const string KeyLogoutOnlineApiUser = "crLgOutOnlnApiUsr";

        sealed class Session
        {
            public UserEntry User;
            public CozyServerClient Client;
            public string AccessToken;
            public string AccessType;
            public long LoginTime;
        }

        // Access token -> session.
        readonly ConcurrentDictionary<string, Session> _sessions = new ConcurrentDictionary<string, Session>();

        void AddOnlineSessionHandlers()
        {
            _handlers[KeyOnlineApiUsers] = req => WithUser(req, user =>
            {
                Answer(req, LiveSessions().Where(s => s.User.BrokerId == user.BrokerId).OrderBy(s => s.User.UserId).Select(s => new Oauth2Response
                {
                    UserId = s.User.UserId,
                    AccessType = s.AccessType,
                    AccessToken = s.AccessToken,
                    AppKey = string.Empty,
                    IpAddr = string.Empty,
                    Userdetails = SessionDetails(s),
                }).ToList());
            });
            // LoginAuth (user, access type): every session of the user (of that access type, when one is named).
            _handlers[KeyLogoutOnlineUser] = req => WithUser(req, user =>
            {
                var p = Read<LoginAuth>(req);
                EndSessions(req, user, LiveSessions().Where(s => s.User.UserId.Equals(p.UserId, StringComparison.OrdinalIgnoreCase)
                    && (string.IsNullOrEmpty(p.AccessType) || s.AccessType == p.AccessType)).ToList(), "user " + p.UserId);
            });
            // KeyFields (access token): that session.
            _handlers[KeyLogoutOnlineApiUser] = req => WithUser(req, user =>
            {
                string token = Read<KeyFields>(req).Keys.FirstOrDefault() ?? string.Empty;
                EndSessions(req, user, LiveSessions().Where(s => s.AccessToken == token).ToList(), "session " + token);
            });
        }

        /// <summary>Keeps the session a login reply opens on this connection.</summary>
        void KeepSession(CozyServerClient client, UserEntry user, LoginResponse reply)
        {
            _sessions[reply.UserSessId] = new Session { User = user, Client = client, AccessToken = reply.UserSessId, AccessType = reply.AccessType, LoginTime = reply.NorenTimeStamp };
        }

        /// <summary>The sessions whose connection is still open and still the user's.</summary>
        List<Session> LiveSessions()
        {
            var open = _server?.Clients ?? new List<CozyServerClient>();
            return _sessions.Values.Where(s => open.Contains(s.Client) && s.Client.Tag == s.User).ToList();
        }

        /// <summary>The user's details with the session's id and login time.</summary>
        UserDetails SessionDetails(Session session)
        {
            var details = UserDetails(session.User);
            details.UserSessId = session.AccessToken;
            details.LastLoginTime = session.LoginTime;
            return details;
        }

        /// <summary>The user's details with those of its last live session (none: the plain details).</summary>
        UserDetails SessionDetails(UserEntry user)
        {
            var last = LiveSessions().Where(s => s.User == user).OrderBy(s => s.LoginTime).LastOrDefault();
            return last != null ? SessionDetails(last) : UserDetails(user);
        }

        /// <summary>Ends the sessions named (an admin of their broker or their own user may); none is refused.</summary>
        void EndSessions(CozyServerRequest req, UserEntry asker, List<Session> sessions, string what)
        {
            if (sessions.Count == 0)
            {
                Refuse(req, what + " is not logged in");
                return;
            }
            if (sessions.Any(s => s.User != asker && !(IsAdmin(asker) && s.User.BrokerId == asker.BrokerId)))
            {
                Refuse(req, asker.UserId + " may not log out " + what);
                return;
            }
            foreach (var session in sessions)
            {
                session.Client.Tag = null;
                _sessions.TryRemove(session.AccessToken, out _);
            }
            req.End(Trailer(CodeOk, StatusOk));
            foreach (var user in sessions.Select(s => s.User).Distinct())
            {
                if (!LiveSessions().Any(s => s.User == user))
                    _loggedIn.TryRemove(user.UserId, out _);
                Write("logged out " + user.UserId + " by " + asker.UserId);
                Notify(TopicLogout, new LoginResponse { UserId = user.UserId, ReqStatus = StatusOk, NorenTimeStamp = (long)OrderStore.Now() });
            }
        }
    }
}
