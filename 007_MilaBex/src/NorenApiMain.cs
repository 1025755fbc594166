using System;
using System.Collections.Generic;

using CozyMQFramework;
using CozyMQSpace.Core;
using CozyMQSpace.Core.Utils;
using SyreVex;

using static MilaBex.NorenConstants;

namespace MilaBex
{
    /// <summary>
    /// The connection manager of the API layer. It holds one CozyMQ device per endpoint
    /// (request, order, feed and touchline), each with its NorenDeviceCb, which registers the
    /// reply handlers when the link comes up and routes what the server pushes to the notifier.
    /// Requests go out under a request key with a protobuf payload and echo bytes; their replies
    /// reach the callback registered for that key on that endpoint.
    ///
    /// The endpoints are device names; where each connects comes from the application's config
    /// (NorenUtils._set_GetConfigData): SERVER_HOST (127.0.0.1 when unset), SERVER_PORT (one port
    /// for all, DEFAULT_SERVER_PORT when unset) and REQ_PORT / ORDER_PORT / FEED_PORT /
    /// TOUCHLINE_PORT to give an endpoint its own port. It is also the plug-ins' INorenApi.
    /// </summary>
    public class NorenApiMain : INorenApi
    {
        public string _req_endpoint = "NorenReq";
        public string _order_endpoint = "NorenOrd";
        public string _feed_endpoint = "NorenFeed";
        /// <summary>Empty when the touchline link is switched off (TOUCHLINE_ENABLED: NO).</summary>
        public string _touchline_endpoint = "NorenTL";
        /// <summary>Name of the server connected to (SERVER_NAME, or the one chosen).</summary>
        public string _config_endpoint = DEFAULT_SERVER_NAME;
        /// <summary>Address of the update service (UPDATE_URL); empty when there is none.</summary>
        public string _update_endpoint = string.Empty;

        public cozyMain m_theCozyApp;
        public NorenApiNotify m_NorenAppNotifier;
        /// <summary>Prefix of this API's log lines.</summary>
        public string ServiceName;

        public string srcUserId = string.Empty;
        public string srcBrokerId = string.Empty;
        public string srcRegion = string.Empty;
        public UserPrev srcUserPrev = UserPrev.NONE;

        /// <summary>The server asks for a second factor (a PIN) at login (config TWOFA_ENABLED).</summary>
        public bool bIs2FAEnabled;
        /// <summary>Runs under the broker's own branding (config WHITE_LABEL).</summary>
        public bool bWhiteLbln;

        public string m_AppDataPath = string.Empty;
        public string m_AppVersion = string.Empty;
        public string m_AppName = string.Empty;
        public string m_InstallId = string.Empty;
        public ulong m_InstallTime;
        public List<string> m_OrderTypes = new List<string>();
        public List<string> m_AssignedAcIds = new List<string>();
        public List<string> m_PROAcIds = new List<string>();

        /// <summary>
        /// The hosts this API can connect to: the server's host first, then the backup hosts of
        /// the config (BACKUP_SERVER_HOST, comma-separated). ConnectToBackupServer moves to the next.
        /// </summary>
        public List<string> avilListEndPts = new List<string>();
        int m_CurHostIndex;

        /// <summary>The further connections made by SetupNewConnection, by name.</summary>
        readonly Dictionary<string, NorenApiMain> m_OtherConnections = new Dictionary<string, NorenApiMain>();
        /// <summary>True for a connection made by SetupNewConnection (its links are bound to it, not to the process-wide API).</summary>
        readonly bool m_bOtherConnection;

        readonly Dictionary<string, NorenDeviceCb> m_DeviceCbs = new Dictionary<string, NorenDeviceCb>();

        /// <summary>
        /// Makes the API the process-wide one (NorenStore.m_NorenApiMain), which the reply
        /// handlers and the brokers use.
        /// </summary>
        public NorenApiMain(string serviceName, NorenApiNotify notify, string lastUser, bool bDebug)
        {
            ServiceName = string.IsNullOrEmpty(serviceName) ? string.Empty : serviceName + ": ";
            m_NorenAppNotifier = notify;
            srcUserId = lastUser ?? string.Empty;
            NorenUtils.bDebugMode = bDebug;
            NorenUtils.bIsAppClosed = false;
            if (bDebug)
                cozyMain.SetLogLevel(cozyMain.LogLevel.Debug);
            m_theCozyApp = new cozyMain();

            NorenStore.m_NorenApiMain = this;
        }

        /// <summary>A further connection (SetupNewConnection): it does not replace the process-wide API.</summary>
        NorenApiMain(string serviceName, NorenApiNotify notify, string userId)
        {
            ServiceName = string.IsNullOrEmpty(serviceName) ? string.Empty : serviceName + ": ";
            m_NorenAppNotifier = notify;
            srcUserId = userId ?? string.Empty;
            m_bOtherConnection = true;
            m_theCozyApp = new cozyMain();
        }

        #region Application data

        public void SetApplicationAppDataPath(string path)
        {
            m_AppDataPath = path ?? string.Empty;
        }

        public void SetAppVerionData(string version, string appName)
        {
            m_AppVersion = version ?? string.Empty;
            m_AppName = appName ?? string.Empty;
        }

        /// <summary>The install id and time the heartbeat answers carry (ReqBroker.RegisterHeartBeatPing).</summary>
        public void SetAppInstallInfo(string installId, ulong installTime)
        {
            m_InstallId = installId ?? string.Empty;
            m_InstallTime = installTime;
        }

        public void SetUserIdAndBrokerId(string userId, string brokerId, string region)
        {
            srcUserId = userId ?? string.Empty;
            srcBrokerId = brokerId ?? string.Empty;
            srcRegion = region ?? string.Empty;
        }

        public void SetUserPrivilege(UserPrev userPrev)
        {
            srcUserPrev = userPrev;
        }

        public void SetOrderTypes(List<string> orderTypes)
        {
            m_OrderTypes = orderTypes ?? new List<string>();
        }

        /// <summary>The accounts this user may trade for; the order subscriptions are made per account.</summary>
        public void SetAssignedAcIds(IEnumerable<string> accIds)
        {
            m_AssignedAcIds = accIds == null ? new List<string>() : new List<string>(accIds);
        }

        public void SetPRO_AcIds(IEnumerable<string> accIds)
        {
            m_PROAcIds = accIds == null ? new List<string>() : new List<string>(accIds);
        }

        public string GetUserId() { return srcUserId; }
        public string GetBrokerId() { return srcBrokerId; }
        public string GetRegionId() { return srcRegion; }
        public string GetRequestEndPoint() { return _req_endpoint; }
        public string GetOrderEndPoint() { return _order_endpoint; }
        public string GetFeedEndPoint() { return _feed_endpoint; }
        public string GetTouchLineEndPoint() { return _touchline_endpoint; }

        #endregion

        #region Connection

        /// <summary>Connects every endpoint to the server the config names.</summary>
        public bool CreateConnection()
        {
            string server = NorenUtils.GetConfigValue(CONFIG_SERVER_NAME);
            return Connect(string.IsNullOrWhiteSpace(server) ? DEFAULT_SERVER_NAME : server.Trim());
        }

        /// <summary>
        /// Connects every endpoint to the server chosen by name; its host is the config value
        /// of that name when there is one, else SERVER_HOST. The user given is logged with it.
        /// </summary>
        public bool ConnectToChosenServer(string user, string pwd, string serverName)
        {
            Noren_AddToLog("Connecting to " + serverName + " for " + user, string.Empty);
            return Connect(string.IsNullOrWhiteSpace(serverName) ? DEFAULT_SERVER_NAME : serverName.Trim());
        }

        bool Connect(string serverName)
        {
            CloseConnection();
            NorenUtils.bIsAppClosed = false;

            _config_endpoint = serverName;
            bIs2FAEnabled = IsYes(NorenUtils.GetConfigValue("TWOFA_ENABLED"));
            bWhiteLbln = IsYes(NorenUtils.GetConfigValue("WHITE_LABEL"));
            _update_endpoint = NorenUtils.GetConfigValue(CONFIG_UPDATE_URL) ?? string.Empty;
            if (string.Equals(NorenUtils.GetConfigValue(CONFIG_TOUCHLINE_ENABLED), "NO", StringComparison.OrdinalIgnoreCase))
                _touchline_endpoint = string.Empty;

            string host = NorenUtils.GetConfigValue(serverName);
            if (string.IsNullOrWhiteSpace(host) || serverName == DEFAULT_SERVER_NAME)
                host = NorenUtils.GetConfigValue(CONFIG_SERVER_HOST);
            if (string.IsNullOrWhiteSpace(host))
                host = DEFAULT_SERVER_HOST;
            int port = GetPort(CONFIG_SERVER_PORT, DEFAULT_SERVER_PORT);

            avilListEndPts = new List<string> { host.Trim() };
            foreach (string backup in (NorenUtils.GetConfigValue(CONFIG_BACKUP_SERVER_HOST) ?? string.Empty).Split(','))
                if (!string.IsNullOrWhiteSpace(backup) && !avilListEndPts.Contains(backup.Trim()))
                    avilListEndPts.Add(backup.Trim());
            m_CurHostIndex = 0;

            bool ok = ConnectEndPoint(_req_endpoint, host.Trim(), GetPort(CONFIG_REQ_PORT, port));
            ok &= ConnectEndPoint(_order_endpoint, host.Trim(), GetPort(CONFIG_ORDER_PORT, port));
            ok &= ConnectEndPoint(_feed_endpoint, host.Trim(), GetPort(CONFIG_FEED_PORT, port));
            if (!string.IsNullOrEmpty(_touchline_endpoint))
                ok &= ConnectEndPoint(_touchline_endpoint, host.Trim(), GetPort(CONFIG_TOUCHLINE_PORT, port));
            return ok;
        }

        /// <summary>
        /// One device for the endpoint with its NorenDeviceCb. A refused connect is logged; the
        /// device stays, so a later CreateConnection can try again.
        /// </summary>
        bool ConnectEndPoint(string endpoint, string host, int port)
        {
            NorenDeviceCb deviceCb = new NorenDeviceCb(endpoint, endpoint, m_NorenAppNotifier,
                m_bOtherConnection ? this : null);
            deviceCb.SetCozyDevice();
            lock (m_DeviceCbs)
                m_DeviceCbs[endpoint] = deviceCb;

            string address = host + ":" + port;
            CozyDevice device = m_theCozyApp.CreateDevice(endpoint, address, deviceCb);
            if (device.ConnectDevice(address) != 0)
            {
                NorenUtils.AddToLog(ServiceName + "Cannot connect to " + address, endpoint, LogMsgType.ERROR);
                return false;
            }
            return true;
        }

        /// <summary>Closes every link.</summary>
        public void CloseConnection()
        {
            m_theCozyApp.Dispose();
            lock (m_DeviceCbs)
                m_DeviceCbs.Clear();
        }

        static int GetPort(string key, int defaultPort)
        {
            string value = NorenUtils.GetConfigValue(key);
            return int.TryParse(value?.Trim(), out int port) && port > 0 && port < 65536 ? port : defaultPort;
        }

        static bool IsYes(string value)
        {
            return string.Equals(value?.Trim(), YES, StringComparison.OrdinalIgnoreCase)
                || string.Equals(value?.Trim(), "TRUE", StringComparison.OrdinalIgnoreCase);
        }

        NorenDeviceCb GetDeviceCb(string endpoint)
        {
            if (endpoint == null)
                return null;
            lock (m_DeviceCbs)
                return m_DeviceCbs.TryGetValue(endpoint, out NorenDeviceCb deviceCb) ? deviceCb : null;
        }

        /// <summary>What the application does after the endpoint's link came back, before the subscriptions are replayed.</summary>
        public void SetBrokerReconCallBack(string endpoint, Action callBack)
        {
            GetDeviceCb(endpoint)?.SetReconCallBack(callBack);
        }

        public CozyDeviceMeters GetBrokerStats(string endpoint)
        {
            return m_theCozyApp.getDevice(endpoint)?.Meters;
        }

        public CozySocketMeters GetSockMeters(string endpoint)
        {
            return m_theCozyApp.getDevice(endpoint)?.SockMeters;
        }

        /// <summary>The address ("host:port") the endpoint's device links to; empty when there is no device.</summary>
        public string GetBrokerActualEndPoint(string endpoint)
        {
            return m_theCozyApp.getDevice(endpoint)?.EndPoint ?? string.Empty;
        }

        /// <summary>
        /// Moves every endpoint to the next host of avilListEndPts (same ports). A link that is
        /// down takes the new address on its next reconnect attempt, which replays the stored
        /// subscriptions and registrations; a link that is up is connected to it now and they are
        /// replayed. False when there is no other host.
        /// </summary>
        public bool ConnectToBackupServer()
        {
            if (avilListEndPts == null || avilListEndPts.Count < 2)
                return false;
            m_CurHostIndex = (m_CurHostIndex + 1) % avilListEndPts.Count;
            string host = avilListEndPts[m_CurHostIndex];
            Noren_AddToLog(ServiceName + "Switching to server " + host, string.Empty);

            bool ok = true;
            foreach (string endpoint in new[] { _req_endpoint, _order_endpoint, _feed_endpoint, _touchline_endpoint })
            {
                CozyDevice device = string.IsNullOrEmpty(endpoint) ? null : m_theCozyApp.getDevice(endpoint);
                if (device == null)
                    continue;
                string current = device.EndPoint ?? string.Empty;
                int colon = current.LastIndexOf(':');
                string address = host + (colon >= 0 ? current.Substring(colon) : ":" + DEFAULT_SERVER_PORT);
                if (!device.isConnected())
                {
                    device.EndPoint = address;
                    continue;
                }
                if (device.ConnectDevice(address) != 0)
                {
                    NorenUtils.AddToLog(ServiceName + "Cannot connect to " + address, endpoint, LogMsgType.ERROR);
                    ok = false;
                    continue;
                }
                GetDeviceCb(endpoint)?.ReplayStores();
            }
            return ok;
        }

        /// <summary>The subscriptions kept for the endpoint's reconnects (key: the joined subscription).</summary>
        public Dictionary<string, string[]> GetSubStore(string endpoint)
        {
            return GetDeviceCb(endpoint)?.m_SubBackupStores;
        }

        /// <summary>Log level of the messaging layer.</summary>
        public void SetCMQLogLevel(cozyMain.LogLevel level)
        {
            cozyMain.SetLogLevel(level);
        }

        /// <summary>
        /// A further connection of this user, named name, to the first host of hosts that answers
        /// ("host" or "host:port"; the ports of the config otherwise). It has its own endpoints and
        /// does not replace this API; a connection of that name is closed first. Null when no host
        /// answers.
        /// </summary>
        public INorenApi SetupNewConnection(string name, List<string> hosts)
        {
            if (string.IsNullOrEmpty(name) || hosts == null)
                return null;
            lock (m_OtherConnections)
            {
                if (m_OtherConnections.TryGetValue(name, out NorenApiMain previous))
                {
                    previous.CloseConnection();
                    m_OtherConnections.Remove(name);
                }
            }

            int port = GetPort(CONFIG_SERVER_PORT, DEFAULT_SERVER_PORT);
            foreach (string entry in hosts)
            {
                if (string.IsNullOrWhiteSpace(entry))
                    continue;
                string host = entry.Trim();
                int hostPort = port;
                int colon = host.LastIndexOf(':');
                if (colon > 0 && int.TryParse(host.Substring(colon + 1), out int given))
                {
                    hostPort = given;
                    host = host.Substring(0, colon);
                }

                NorenApiMain connection = new NorenApiMain(ServiceName + name, m_NorenAppNotifier, srcUserId);
                connection._config_endpoint = name;
                connection._touchline_endpoint = _touchline_endpoint;
                connection.avilListEndPts = new List<string> { host };
                bool ok = connection.ConnectEndPoint(connection._req_endpoint, host, GetPort(CONFIG_REQ_PORT, hostPort));
                ok &= connection.ConnectEndPoint(connection._order_endpoint, host, GetPort(CONFIG_ORDER_PORT, hostPort));
                ok &= connection.ConnectEndPoint(connection._feed_endpoint, host, GetPort(CONFIG_FEED_PORT, hostPort));
                if (!string.IsNullOrEmpty(connection._touchline_endpoint))
                    ok &= connection.ConnectEndPoint(connection._touchline_endpoint, host, GetPort(CONFIG_TOUCHLINE_PORT, hostPort));
                if (!ok)
                {
                    connection.CloseConnection();
                    continue;
                }
                lock (m_OtherConnections)
                    m_OtherConnections[name] = connection;
                return connection;
            }
            return null;
        }

        /// <summary>True when the connection of that name is up (its request link), on host when one is given.</summary>
        public bool IsConnectionActive(string name, string host)
        {
            NorenApiMain connection;
            lock (m_OtherConnections)
            {
                if (name == null || !m_OtherConnections.TryGetValue(name, out connection))
                    return false;
            }
            CozyDevice device = connection.m_theCozyApp.getDevice(connection._req_endpoint);
            if (device == null || !device.isConnected())
                return false;
            return string.IsNullOrEmpty(host) || (device.EndPoint ?? string.Empty).StartsWith(host.Trim(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The links of the further connections, for the diagnostics: for each device its meters
        /// with [process id, "name endpoint", socket meters], the process id added to processIds.
        /// Returns this process's id (the first item of every entry).
        /// </summary>
        public string GetOtherConnectionInfo(ref List<string> processIds, ref Dictionary<CozyDeviceMeters, List<object>> info)
        {
            string processId = Environment.ProcessId.ToString();
            processIds ??= new List<string>();
            info ??= new Dictionary<CozyDeviceMeters, List<object>>();
            if (!processIds.Contains(processId))
                processIds.Add(processId);

            List<KeyValuePair<string, NorenApiMain>> connections;
            lock (m_OtherConnections)
                connections = new List<KeyValuePair<string, NorenApiMain>>(m_OtherConnections);
            foreach (KeyValuePair<string, NorenApiMain> connection in connections)
            {
                foreach (string endpoint in new[] { connection.Value._req_endpoint, connection.Value._order_endpoint, connection.Value._feed_endpoint, connection.Value._touchline_endpoint })
                {
                    CozyDevice device = string.IsNullOrEmpty(endpoint) ? null : connection.Value.m_theCozyApp.getDevice(endpoint);
                    if (device == null || info.ContainsKey(device.Meters))
                        continue;
                    info[device.Meters] = new List<object> { processId, connection.Key + " " + endpoint, device.SockMeters };
                }
            }
            return processId;
        }

        #endregion

        #region Requests and responses

        /// <summary>The replies to requests named reqName on the endpoint go to callback (it replaces the one before).</summary>
        public bool RegisterRequest(string reqName, CozyServiceCallback callback, string endpoint)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(reqName) || callback == null)
                return false;
            deviceCb.AddRespSCBmap(reqName, callback);
            return true;
        }

        public void NorenApi_RegisterRequest(string reqName, CozyServiceCallback callback, string endpoint)
        {
            RegisterRequest(reqName, callback, endpoint);
        }

        /// <summary>The requests the server sends under regName on the endpoint go to callback.</summary>
        public bool RegisterResponse(string regName, CozyServiceCallback callback, string endpoint)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(regName) || callback == null)
                return false;
            deviceCb.AddReqSCBmap(regName, callback);
            return true;
        }

        /// <summary>
        /// Sends request reqName to the endpoint with its payload and echo bytes; strAbout names
        /// it in the log. False when the endpoint is not connected.
        /// </summary>
        public bool NorenApi_SendRequest(string strAbout, string endpoint, string reqName, byte[] payload, byte[] echoBack = null)
        {
            CozyDevice device = m_theCozyApp.getDevice(endpoint);
            bool sent = device != null && device.SendRequest(reqName, payload ?? Array.Empty<byte>(), echoBack);
            if (!sent)
                NorenUtils.AddToLog(ServiceName + "Request not sent (no link): " + (strAbout ?? reqName), endpoint, LogMsgType.ERROR);
            else if (NorenUtils.bDebugMode)
                NorenUtils.AddToLog(ServiceName + "Request sent: " + reqName + " " + strAbout, endpoint, LogMsgType.Debug);
            return sent;
        }

        /// <summary>Answers a request the server sent under regName; lMsg is the request as the callback got it.</summary>
        public bool NorenApi_SendResponse(string strAbout, string endpoint, string regName, byte[] payload, List<Msg> lMsg)
        {
            CozyDevice device = m_theCozyApp.getDevice(endpoint);
            bool sent = device != null && device.SendResponse(regName, payload ?? Array.Empty<byte>(), lMsg);
            if (!sent)
                NorenUtils.AddToLog(ServiceName + "Response not sent (no link): " + (strAbout ?? regName), endpoint, LogMsgType.ERROR);
            return sent;
        }

        #endregion

        #region Subscriptions and registrations

        /// <summary>
        /// Subscribes to what the server pushes under [topic, key...]; the pushes reach callback
        /// (by topic) and then the endpoint's own routing (NorenSubscriptions). The subscription
        /// is kept and made again after a reconnect, unless bStore is false.
        /// </summary>
        public bool NorenApi_AddSubscription(string topic, string endpoint, string[] key, CozyDeviceCallback callback, bool bStore = true)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(topic))
                return false;

            if (callback != null)
                deviceCb.AddSubtoDelegateStore(topic, callback);

            string[] subData = SubscriptionKey(topic, key);
            return AddSubscription(string.Join("|", subData), endpoint, subData, bStore);
        }

        /// <summary>Ends the subscription made under [topic, key...]; bRemoveStore forgets it for reconnects too.</summary>
        public bool NorenApi_RemoveSubscription(string topic, string endpoint, string[] key, bool bRemoveStore)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(topic))
                return false;

            string[] subData = SubscriptionKey(topic, key);
            if (bRemoveStore)
                deviceCb.FindAndRemove(string.Join("|", subData));
            return m_theCozyApp.RemoveSubscription(endpoint, subData);
        }

        /// <summary>
        /// Plug-ins give the whole key (its first element is the topic the pushes carry, e.g.
        /// ["RS"] or ["MFORD_SUB", ...]) and a name that only labels it: the key is subscribed as
        /// given and the callback is found by its first element.
        /// </summary>
        bool INorenApi.NorenApi_AddSubscription(string sName, string endpoint, string[] keys, CozyDeviceCallback callback)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || keys == null || keys.Length == 0)
                return false;

            string[] subData = Array.ConvertAll(keys, k => k ?? string.Empty);
            if (callback != null)
                deviceCb.AddSubtoDelegateStore(subData[0], callback);
            return AddSubscription(string.Join("|", subData), endpoint, subData, true);
        }

        bool INorenApi.NorenApi_RemoveSubscription(string sName, string endpoint, string[] keys, bool bRemoveStore)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || keys == null || keys.Length == 0)
                return false;

            string[] subData = Array.ConvertAll(keys, k => k ?? string.Empty);
            if (bRemoveStore)
                deviceCb.FindAndRemove(string.Join("|", subData));
            return m_theCozyApp.RemoveSubscription(endpoint, subData);
        }

        static string[] SubscriptionKey(string topic, string[] key)
        {
            List<string> subData = new List<string> { topic };
            if (key != null)
                foreach (string k in key)
                    subData.Add(k ?? string.Empty);
            return subData.ToArray();
        }

        /// <summary>Sends the subscription; bStore keeps it under strKey to be made again after a reconnect.</summary>
        public bool AddSubscription(string strKey, string endpoint, string[] subData, bool bStore)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null)
                return false;

            if (bStore)
            {
                if (deviceCb.IsAlreadySubbed(strKey))
                    return true;
                deviceCb.AddToSubStore(strKey, subData);
            }
            return m_theCozyApp.AddSubscription(endpoint, subData);
        }

        /// <summary>
        /// Asks the server for the requests made under regString on the endpoint (they reach the
        /// callback given to RegisterResponse); kept under strAbt for reconnects.
        /// </summary>
        public bool NorenApi_AddRegistratin(string strAbt, string endpoint, string regString, bool bStore)
        {
            return AddRegistration(strAbt, endpoint, regString, bStore);
        }

        public bool AddRegistration(string strAbt, string endpoint, string regString, bool bStore)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(regString))
                return false;

            if (bStore)
                deviceCb.AddToRegStore(strAbt, regString);
            return m_theCozyApp.AddRegistration(endpoint, regString, (short)CommonEnums.ctx_types.SCONTRACT);
        }

        public bool NorenApi_RemoveRegistration(string strAbt, string endpoint, string regString, bool bRemoveStore)
        {
            NorenDeviceCb deviceCb = GetDeviceCb(endpoint);
            if (deviceCb == null || string.IsNullOrEmpty(regString))
                return false;

            if (bRemoveStore)
                deviceCb.m_RegBackupStores.Remove(strAbt);
            return m_theCozyApp.RemoveRegistration(endpoint, regString);
        }

        public bool RemoveRegistration(string strAbt, string endpoint, string regString, bool bRemoveStore)
        {
            return NorenApi_RemoveRegistration(strAbt, endpoint, regString, bRemoveStore);
        }

        #endregion

        public void Noren_AddToLog(string msg, string src)
        {
            NorenUtils.AddToLog(msg, src, LogMsgType.Normal);
        }
    }
}
