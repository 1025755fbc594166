/*
 * Runs a named-pipe link that streams market-watch snapshots for chosen scrips to one connected
 * client, keeps the bookkeeping for which scrips are linked, checks in the registry where the
 * Connect COM server is registered, and writes a tab-separated export into a one-sheet workbook.
 * All link state lives in static fields (LinkServer, the connection flag, the linked-scrip map and
 * the subscription count), so every instance sees the same state, and the rest of the program
 * reaches it through NorenStores.norenLinkStore. The usual order is: EnsureServerRunning confirms
 * the server is installed and starts the pipe server, then a client connects. The client's
 * messages then drive Subscribe and Unsubscribe, and OnScripDetails pushes an update for each feed
 * tick on a linked scrip while the client stays connected. A disconnect stops the server, clears
 * the map and the linked rows, and lets the next EnsureServerRunning call start a fresh server.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using System.Windows;
using MilaBex;
using SyreVex;
using NorenRTD;
using SyvaDex.NamedPipeServer;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SyvaDex;

public sealed partial class NorenLinkStore
{
    /// <summary>
    /// Windows COM lookup from ole32 that turns a ProgID string into its class id; the int result
    /// is an HRESULT, where a negative value means failure.
    /// </summary>
    [DllImport("ole32", EntryPoint = "CLSIDFromProgIDEx")]
        private static extern int CLSIDFromProgIDEx([MarshalAs(UnmanagedType.LPWStr)] string progId, out Guid clsid);

        /// <summary>
        /// oleaut32 lookup of an already running instance of a class, registered in the Running
        /// Object Table; the int result is an HRESULT as above, and activeObject is set only on
        /// success.
        /// </summary>
        [DllImport("oleaut32", EntryPoint = "GetActiveObject")]
        private static extern int GetActiveObject([MarshalAs(UnmanagedType.LPStruct)] Guid clsid, IntPtr reserved, [MarshalAs(UnmanagedType.IUnknown)] out object activeObject);

        /// <summary>
        /// The single pipe server, or null when none is running. StartPipeServer sets it and
        /// OnClientDisconnected clears it, and every send method writes through it.
        /// </summary>
        public static PipeServer LinkServer;

        /// <summary>
        /// Workbook path used by ExportToExcelAsync and copied into insert messages;
        /// UpdateExcelFilePath sets it, so it stays null until the first export or explicit set.
        /// </summary>
        private static string excelFilePath;

        public static bh LinkBridge;

        private static ComServer comServer;

        private static Connect rtdConnect;

        /// <summary>
        /// True only between OnClientConnected and OnClientDisconnected; every send method checks
        /// it first, so no message goes out while no client is attached.
        /// </summary>
        private static bool isClientConnected = false;

        /// <summary>
        /// Starts at 2, returns to 2 in ResetSubscriptions, goes up by one for each new key
        /// Subscribe adds and down by one for each key Unsubscribe removes. As long as the map is
        /// changed only through those methods, it equals 2 plus the number of linked scrips; for
        /// example, three linked scrips give 5.
        /// </summary>
        private static int subscriptionCount = 2;

        /// <summary>
        /// Linked scrips keyed by exchange, a fixed separator and token. A key's presence is what
        /// lets SendUpdate and OnScripDetails forward that scrip to the client.
        /// </summary>
        private static Dictionary<string, SyvaDex.UFT_Stores.MarketWatchItem> linkedScrips = new Dictionary<string, SyvaDex.UFT_Stores.MarketWatchItem>();

        /// <summary>
        /// Latched to true by CheckRegistration once the registry lookup succeeds, after which
        /// CheckRegistration skips the lookup and shows no more messages.
        /// </summary>
        public static bool IsRegistrationChecked = false;

        /// <summary>
        /// Set to true by TryGetComServerPath when the class is found only under its second
        /// registry path; this class never sets it back to false. CheckUserRegistrationAsync reads
        /// it.
        /// </summary>
        public static bool IsUserRegistration = false;

        public NorenLinkStore()
        {
        }

        /// <summary>
        /// Returns the running COM object for a ProgID in two steps: resolve the ProgID to a class
        /// id, then look up the active instance of that class. On a failed step it either throws
        /// the exception matching the HRESULT or returns null, depending on throwOnError. A null
        /// progId always throws, whatever throwOnError says.
        /// </summary>
        public static object GetActiveComObject(string progId, bool throwOnError)
        {
            if (progId == null)
            {
                throw new ArgumentNullException(n.cor(-184443256));
            }
            Guid clsid;
            // A negative HRESULT means failure, for example when the ProgID is not registered on
            // this machine.
            int num = CLSIDFromProgIDEx(progId, out clsid);
            if (num < 0)
            {
                if (throwOnError)
                {
                    // ThrowExceptionForHR throws for any failure code, so with throwOnError set
                    // the return below is reached only when throwOnError is false.
                    Marshal.ThrowExceptionForHR(num);
                }
                return null;
            }
            // The reserved argument must be zero. A failure here usually means the class is
            // registered but no instance of it is running.
            num = GetActiveObject(clsid, IntPtr.Zero, out var activeObject);
            if (num < 0)
            {
                if (throwOnError)
                {
                    Marshal.ThrowExceptionForHR(num);
                }
                return null;
            }
            return activeObject;
        }

        public static bool IsClientConnected()
        {
            return isClientConnected;
        }

        public static void SetClientConnected(bool connected)
        {
            isClientConnected = connected;
        }

        public static int GetSubscriptionCount()
        {
            return subscriptionCount;
        }

        public static void SetSubscriptionCount(int count)
        {
            subscriptionCount = count;
        }

        /// <summary>
        /// Returns the live map, not a copy, so Subscribe, Unsubscribe and ResetSubscriptions
        /// change the shared state through it.
        /// </summary>
        public static Dictionary<string, SyvaDex.UFT_Stores.MarketWatchItem> GetLinkedScrips()
        {
            return linkedScrips;
        }

        /// <summary>
        /// Replaces the whole map reference. Keys already subscribed in the old map are not carried
        /// over, and subscriptionCount is not recomputed.
        /// </summary>
        public static void SetLinkedScrips(Dictionary<string, SyvaDex.UFT_Stores.MarketWatchItem> scrips)
        {
            linkedScrips = scrips;
        }

        public static string GetExcelFilePath()
        {
            return excelFilePath;
        }

        public static void SetExcelFilePath(string path)
        {
            excelFilePath = path;
        }

        /// <summary>
        /// Starts the pipe server on a thread-pool task, so the caller returns at once and any
        /// failure surfaces only as a log message from the catch below.
        /// </summary>
        public void StartPipeServer()
        {
            Task.Run(delegate
            {
                try
                {
                    // Only one pipe server runs at a time; a second call returns early while one
                    // exists, and a client's disconnect drops it.
                    if (LinkServer != null)
                    {
                        return;
                    }
                    // The three handlers are attached before Start, so a client that connects
                    // right after startup still raises OnClientConnected.
                    LinkServer = new PipeServer(n.cor(-184450260), 1);
                    LinkServer.ClientConnected += OnClientConnected;
                    LinkServer.ClientDisconnected += OnClientDisconnected;
                    LinkServer.MessageReceived += OnMessageReceived;
                    LinkServer.Start();
                    // The main window view model is changed on the UI thread. The value 1 marks a
                    // server that is started and waiting; EnsureServerRunning will not start
                    // another while it is 1. OnClientConnected sets 2 and OnClientDisconnected
                    // sets 0.
                    Application.Current.Dispatcher.Invoke(delegate
                    {
                        UFT_Helper.ShowLogMessage(n.cor(-184444893), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                        NorenStores.mainWindowViewModel.bIsNorenLinkServerDown = 1;
                    });
                }
                catch (Exception ex)
                {
                    // Any failure while creating or starting the server ends up here and is logged
                    // with the full exception text. The null-conditional keeps the log line from
                    // throwing.
                    UFT_Helper.ShowLogMessage(n.cor(-184442399) + ex?.ToString(), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                }
            });
        }

        /// <summary>
        /// Raised by the pipe server when a client attaches. Setting the flag first opens the gate
        /// that every send method checks, and the value 2 marks a connected link for the main
        /// window.
        /// </summary>
        public void OnClientConnected(object sender, ClientConnectedEventArgs args)
        {
            SetClientConnected(true);
            NorenStores.mainWindowViewModel.bIsNorenLinkServerDown = 2;
            UFT_Helper.ShowLogMessage(n.cor(-184443259), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
        }

        /// <summary>
        /// Raised by the pipe server when the client goes away. The flag is cleared first, so send
        /// methods stop writing before LinkServer is stopped and set to null. Setting 0 lets
        /// EnsureServerRunning start a fresh server on its next call.
        /// </summary>
        public void OnClientDisconnected(object sender, ClientDisconnectedEventArgs args)
        {
            SetClientConnected(false);
            NorenStores.mainWindowViewModel.bIsNorenLinkServerDown = 0;
            LinkServer.Stop();
            // A stopped server serves no other client, so the next start creates a new one.
            LinkServer = null;
            // This runs on the pipe server's thread; the linked-scrip map and the linked rows are
            // changed on the UI thread, as in OnMessageReceived.
            Application.Current.Dispatcher.Invoke(delegate
            {
                ResetSubscriptions();
            });
            UFT_Helper.ShowLogMessage(n.cor(-184443213), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
        }

        /// <summary>
        /// Handles one client message, with the whole body on the UI thread so the lookups and the
        /// linked-scrip map are only touched there. A message containing the removal marker
        /// unsubscribes its scrip; any other non-empty message subscribes one. Null or empty
        /// messages and keys that match no scrip do nothing.
        /// </summary>
        public void OnMessageReceived(object sender, MessageReceivedEventArgs args)
        {
            string message = null;
            Application.Current.Dispatcher.Invoke(delegate
            {
                message = args.Message;
                if (!string.IsNullOrEmpty(message))
                {
                    if (message.Contains(n.cor(-184444464)))
                    {
                        // The id is this instance's hash code plus 100. Both branches compute it
                        // the same way, so a subscribe and a later unsubscribe from the same
                        // instance pass the same id to the market watch store.
                        int id = GetHashCode() + 100;
                        // Only the first two '|' fields are kept and joined with the key
                        // separator. For a message "X|Y|Z" the key is X, separator, Y, and Z is
                        // dropped. A message with no '|' at all has no second field to read.
                        string[] array = message.Split('|');
                        message = array[0] + n.cor(-184317131) + array[1];
                        // Looks the scrip up by exchange and trading symbol. If no scrip matches,
                        // the removal request is ignored.
                        SyvaDex.UFT_Stores.MarketWatchItem mwItem = ScripsStore.GetByExchTrdSymKey(message);
                        if (mwItem != null)
                        {
                            Unsubscribe(mwItem, id);
                        }
                    }
                    else
                    {
                        // Any message not carrying the removal marker is treated as a plain lookup
                        // key for a subscribe request: "exchange|trading symbol", as XLLinkApp
                        // sends it.
                        SyvaDex.UFT_Stores.MarketWatchItem mwItem2 = ScripsStore.GetByExchTrdSymKey(message);
                        // An unknown key gives null, and the request is dropped without a reply to
                        // the client.
                        if (mwItem2 != null)
                        {
                            int id2 = GetHashCode() + 100;
                            Subscribe(mwItem2, id2);
                        }
                    }
                }
            });
        }

        /// <summary>
        /// Returns the link to its empty state: the count goes back to its base of 2, the
        /// linked-scrip map is emptied, and the linked rows held by the market watch view model are
        /// cleared. The Count checks only skip clearing collections that are already empty.
        /// </summary>
        public void ResetSubscriptions()
        {
            SetSubscriptionCount(2);
            if (GetLinkedScrips().Count > 0)
            {
                GetLinkedScrips().Clear();
            }
            // These rows are the same collection ExportToExcelAsync clears when the workbook file
            // is missing, so both paths share one source of truth for linked rows.
            if (SyvaDex.UFT_Stores.MarketWatchViewModel.GetExcelLinkedItems().Count > 0)
            {
                SyvaDex.UFT_Stores.MarketWatchViewModel.GetExcelLinkedItems().Clear();
            }
        }

        /// <summary>
        /// Links a scrip under the key exchange, separator, token. The first time a key is seen,
        /// the market feed subscription is requested, the key is recorded and the count rises by
        /// one. A repeat request changes nothing but still sends a fresh snapshot. For example,
        /// asking for the same scrip twice from a count of 2 gives 3, then 3 again, and sends two
        /// snapshots. Always returns true.
        /// </summary>
        public bool Subscribe(SyvaDex.UFT_Stores.MarketWatchItem item, int id)
        {
            string text = item.Exchange + n.cor(-184317131) + item.Token;
            if (!GetLinkedScrips().ContainsKey(text))
            {
                SyvaDex.UFT_Stores.MarketWatchStore.SubscribeScrip(item.Exchange, item.Token, id, bSubscribe: true, bForce: false, bSnapshot: false);
                GetLinkedScrips().Add(text, item);
                SetSubscriptionCount(GetSubscriptionCount() + 1);
            }
            // The key is in the map by this point, so SendUpdate's own check passes and the client
            // gets the current values at once, provided a client is connected.
            SendUpdate(item);
            return true;
        }

        /// <summary>
        /// Undoes Subscribe for the same key: it unsubscribes from the feed, removes the key and
        /// lowers the count, for example from 3 to 2. A key that was never linked changes nothing,
        /// and the method returns true either way.
        /// </summary>
        public bool Unsubscribe(SyvaDex.UFT_Stores.MarketWatchItem item, int id)
        {
            string key = item.Exchange + n.cor(-184317131) + item.Token;
            if (GetLinkedScrips().ContainsKey(key))
            {
                SyvaDex.UFT_Stores.MarketWatchStore.UnSubscribeScrip(item.Exchange, item.Token, id, bUnsubscribe: true, bForce: false);
                GetLinkedScrips().Remove(key);
                SetSubscriptionCount(GetSubscriptionCount() - 1);
            }
            return true;
        }

        /// <summary>
        /// Feed callback for one scrip's details. It forwards only when a client is connected and
        /// the key built from ExchSeg and Token matches a linked key, so unlinked scrips are
        /// filtered out here. The message is filled from the store's current MarketWatchItem for
        /// that key, not from the details object itself.
        /// </summary>
        public void OnScripDetails(OmsProtos.Scripdetails details)
        {
            try
            {
                if (IsClientConnected())
                {
                    string key = details.ExchSeg + n.cor(-184317131) + details.Token;
                    if (GetLinkedScrips().ContainsKey(key))
                    {
                        SyvaDex.UFT_Stores.MarketWatchItem marketWatchItem = ScripsStore.GetByTokenKey(key);
                        if (marketWatchItem != null)
                        {
                            XLLinkItem objparam = new XLLinkItem();
                            FillLinkItem(objparam, marketWatchItem);
                            // The item is serialized with a length prefix and written through the
                            // pipe server without awaiting the write.
                            LinkServer.WriteAsync(UFT_Convertor.ProtoSerializeWithLengthPrefix(objparam));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Sends a scrip with IsInsert set and the current workbook path attached, so the client
        /// can tell a new row apart from a value update. Unlike SendUpdate, it does not require the
        /// scrip to be in the linked map. It does nothing when no client is connected or the item
        /// is null.
        /// </summary>
        public void SendInsert(SyvaDex.UFT_Stores.MarketWatchItem item)
        {
            try
            {
                if (!IsClientConnected() || item == null)
                {
                    return;
                }
                XLLinkItem objparam = new XLLinkItem();
                FillLinkItem(objparam, item);
                objparam.IsInsert = true;
                objparam.FilePath = GetExcelFilePath();
                LinkServer.WriteAsync(UFT_Convertor.ProtoSerializeWithLengthPrefix(objparam));
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Sends the item's current values only when a client is connected and the scrip's
        /// exchange-plus-token key is linked; any other item is skipped silently. Errors are logged
        /// and not rethrown.
        /// </summary>
        public void SendUpdate(SyvaDex.UFT_Stores.MarketWatchItem item)
        {
            try
            {
                if (IsClientConnected() && item != null)
                {
                    string key = item.Exchange + n.cor(-184317131) + item.Token;
                    if (GetLinkedScrips().ContainsKey(key))
                    {
                        XLLinkItem objparam = new XLLinkItem();
                        FillLinkItem(objparam, item);
                        LinkServer.WriteAsync(UFT_Convertor.ProtoSerializeWithLengthPrefix(objparam));
                    }
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Copies a MarketWatchItem into the link message field by field. Descriptive fields come
        /// from ScripInfo, and the IV values and the Greeks are scaled by GetInPreci with
        /// MarketWatchItem.DefaultIVDivider before they are sent.
        /// </summary>
        public void FillLinkItem(XLLinkItem target, SyvaDex.UFT_Stores.MarketWatchItem source)
        {
            target.Exchange = source.Exchange;
            target.Trading_Symbol = source.Trading_Symbol;
            target.Token = source.Token;
            target.SymbolName = source.ScripInfo?.SymbolName;
            target.CompanyName = source.ScripInfo?.CompanyName;
            target.BidPrice1 = source.BidPrice1;
            target.AskPrice1 = source.AskPrice1;
            target.LTP = source.LTP;
            target.NetChange = source.NetChange;
            target.PercChange = source.PercChange;
            target.Trading_Symbol = source.Trading_Symbol;
            target.BidQty1 = source.BidQty1;
            target.AskQty1 = source.AskQty1;
            target.Volume = source.Volume;
            target.LTQ = source.LTQ;
            target.LTT = source.LTT;
            target.LUT = source.LUT;
            target.ATP = source.ATP;
            target.PercChangeOI = source.PercChangeOI;
            target.Token = source.Token;
            target.TBQty = source.TBQty;
            target.TSQty = source.TSQty;
            target.Open = source.Open;
            target.Previous_Close = source.Previous_Close;
            target.High = source.High;
            target.Low = source.Low;
            target.LotSize = source.ScripInfo.LotSize;
            target.Upper_Circuit = source.Upper_Circuit;
            target.Lower_Circuit = source.Lower_Circuit;
            target.WkHigh = source.WkHigh52;
            target.wkLow = source.WkLow52;
            target.Instrument = source.ScripInfo?.InstrumentName;
            target.CompanyName = source.ScripInfo?.CompanyName;
            target.StrikePrice = source.ScripInfo.StrikePrice;
            target.ExpiryDate = source.ScripInfo?.ExpiryDate;
            target.PrevOI = source.PrevOI;
            if (source != null)
            {
                target.Ltp_IvFut = UFT_Convertor.GetInPreci(source.Ltp_IvFut, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
                target.Bid_IvFut = UFT_Convertor.GetInPreci(source.Bid_IvFut, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
                target.Ask_IvFut = UFT_Convertor.GetInPreci(source.Ask_IvFut, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
                target.Ltp_IvCash = UFT_Convertor.GetInPreci(source.Ltp_IvCash, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
                target.Bid_IvCash = UFT_Convertor.GetInPreci(source.Bid_IvCash, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
                target.Ask_IvCash = UFT_Convertor.GetInPreci(source.Ask_IvCash, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            }
            // For the two exchanges named here, OI carries the total open interest; for every
            // other exchange it carries the item's own OI.
            if (target.Exchange == n.cor(-184318558) || target.Exchange == n.cor(-184318532))
            {
                target.OI = source.TotalOI;
            }
            else
            {
                target.OI = source.OI;
            }
            // NetChangeOI always uses source.OI, even for the two exchanges whose OI field above
            // holds TotalOI. For example, OI 1500 and PrevOI 1200 give 300.
            target.NetChangeOI = source.OI - source.PrevOI;
            target.TotalOI = source.TotalOI;
            target.OptionType = source.ScripInfo?.OptionType;
            target.Remarks = source.Remarks;
            target.CA = source.CorpAction;
            target.IndSettle = source.IndClosePrice;
            target.Delta = UFT_Convertor.GetInPreci(source.Delta, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            target.Gamma = UFT_Convertor.GetInPreci(source.Gamma, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            target.Vega = UFT_Convertor.GetInPreci(source.Vega, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            target.Theta = UFT_Convertor.GetInPreci(source.Theta, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            target.Rho = UFT_Convertor.GetInPreci(source.Rho, SyvaDex.UFT_Stores.MarketWatchItem.DefaultIVDivider);
            target.ReportingQty = source.ReportingQty;
            target.FreezQty = source.FreezQty;
            target.ClosePrice = source.ClosePrice;
            target.FaceValue = source.FaceValue;
            target.ISIN = source.Isin;
            target.BloombergCode = source.BloombergCode;
            target.RIC = source.RicCode;
            target.Sedol = source.SedolCode;
        }

        /// <summary>
        /// Validates a column name and returns the name to use for it, or string.Empty for null or
        /// unknown input. The switch on length and then on one character only narrows the
        /// candidates; the exact string comparison decides the match. Most matches return their
        /// input unchanged, and some return a different name. Every index used is inside the length
        /// being tested, so no input can read past its end. For example, a 4-character name whose
        /// first letter is not among the listed cases falls straight through to the empty result.
        /// </summary>
        public string GetColumnName(string columnName)
        {
            if (columnName != null)
            {
                switch (columnName.Length)
                {
                    case 4:
                        switch (columnName[0])
                        {
                            case 'O':
                                if (columnName == n.cor(-184333155))
                                {
                                    return n.cor(-184333155);
                                }
                                break;
                            case 'E':
                                if (columnName == n.cor(-184339488))
                                {
                                    return n.cor(-184339488);
                                }
                                break;
                            case 'I':
                                if (columnName == n.cor(-184336893))
                                {
                                    return n.cor(-184336893);
                                }
                                break;
                            case 'V':
                                if (columnName == n.cor(-184321045))
                                {
                                    return n.cor(-184321045);
                                }
                                break;
                            case 'H':
                                if (columnName == n.cor(-184337425))
                                {
                                    return n.cor(-184337425);
                                }
                                break;
                        }
                        break;
                    case 13:
                        switch (columnName[1])
                        {
                            case 'r':
                                if (columnName == n.cor(-184323954))
                                {
                                    return n.cor(-184323954);
                                }
                                break;
                            case 'o':
                                if (columnName == n.cor(-184443312))
                                {
                                    // One of the matches that returns a different name from the
                                    // one it was given.
                                    return n.cor(-184443077);
                                }
                                break;
                            case 'l':
                                if (columnName == n.cor(-184347548))
                                {
                                    return n.cor(-184347548);
                                }
                                break;
                        }
                        break;
                    case 6:
                        switch (columnName[0])
                        {
                            case 'S':
                                if (columnName == n.cor(-184324558))
                                {
                                    return n.cor(-184324558);
                                }
                                break;
                            case 'V':
                                if (columnName == n.cor(-184321135))
                                {
                                    return n.cor(-184321135);
                                }
                                break;
                            case 'O':
                                if (columnName == n.cor(-184333038))
                                {
                                    return n.cor(-184333038);
                                }
                                break;
                        }
                        break;
                    case 9:
                        switch (columnName[1])
                        {
                            case 's':
                                if (columnName == n.cor(-184365315))
                                {
                                    // Returns a different name. GetMappedColumnName produces this
                                    // same name from two other inputs, so both methods can lead to
                                    // the same column.
                                    return n.cor(-184350564);
                                }
                                break;
                            case 'e':
                                if (columnName == n.cor(-184333450))
                                {
                                    return n.cor(-184333450);
                                }
                                break;
                            case 'i':
                                if (columnName == n.cor(-184365427))
                                {
                                    return n.cor(-184348588);
                                }
                                break;
                            case 'C':
                                if (columnName == n.cor(-184443292))
                                {
                                    return n.cor(-184330644);
                                }
                                break;
                            case 'p':
                                if (columnName == n.cor(-184365519))
                                {
                                    return n.cor(-184365519);
                                }
                                break;
                            case '2':
                                if (columnName == n.cor(-184443276))
                                {
                                    return n.cor(-184443696);
                                }
                                break;
                            case 'r':
                                if (columnName == n.cor(-184443388))
                                {
                                    return n.cor(-184339261);
                                }
                                break;
                            case 'a':
                                if (columnName == n.cor(-184338908))
                                {
                                    return n.cor(-184338908);
                                }
                                break;
                        }
                        break;
                    case 3:
                        // For three-character names the third character picks the branch; 'P' and
                        // 'T' each cover two candidates that share it, which are checked in turn.
                        switch (columnName[2])
                        {
                            case 'P':
                                if (columnName == n.cor(-184335564))
                                {
                                    return n.cor(-184335564);
                                }
                                if (columnName == n.cor(-184348725))
                                {
                                    return n.cor(-184348725);
                                }
                                break;
                            case 'Q':
                                if (columnName == n.cor(-184336241))
                                {
                                    return n.cor(-184336241);
                                }
                                break;
                            case 'T':
                                if (columnName == n.cor(-184336216))
                                {
                                    return n.cor(-184336216);
                                }
                                if (columnName == n.cor(-184336203))
                                {
                                    return n.cor(-184336203);
                                }
                                break;
                            case 'w':
                                if (columnName == n.cor(-184335456))
                                {
                                    return n.cor(-184335456);
                                }
                                break;
                            case 'C':
                                if (columnName == n.cor(-184443372))
                                {
                                    return n.cor(-184443372);
                                }
                                break;
                            case 'o':
                                if (columnName == n.cor(-184327640))
                                {
                                    return n.cor(-184327640);
                                }
                                break;
                        }
                        break;
                    case 7:
                        switch (columnName[0])
                        {
                            case '%':
                                if (columnName == n.cor(-184443346))
                                {
                                    return n.cor(-184330659);
                                }
                                break;
                            case 'B':
                                if (columnName == n.cor(-184443332))
                                {
                                    return n.cor(-184348354);
                                }
                                break;
                            case 'A':
                                if (columnName == n.cor(-184442934))
                                {
                                    return n.cor(-184350362);
                                }
                                break;
                            case 'L':
                                if (columnName == n.cor(-184335470))
                                {
                                    return n.cor(-184335470);
                                }
                                break;
                            case 'E':
                                if (columnName == n.cor(-184340021))
                                {
                                    return n.cor(-184340021);
                                }
                                break;
                            case 'R':
                                if (columnName == n.cor(-184327550))
                                {
                                    return n.cor(-184327550);
                                }
                                break;
                            case 'P':
                                if (columnName == n.cor(-184442920))
                                {
                                    return n.cor(-184330131);
                                }
                                break;
                        }
                        break;
                    case 5:
                        switch (columnName[2])
                        {
                            case 'k':
                                if (columnName == n.cor(-184323342))
                                {
                                    return n.cor(-184323342);
                                }
                                break;
                            case 'o':
                                if (columnName == n.cor(-184342719))
                                {
                                    return n.cor(-184342675);
                                }
                                break;
                            case 'l':
                                if (columnName == n.cor(-184340965))
                                {
                                    return n.cor(-184340965);
                                }
                                break;
                            case 'm':
                                if (columnName == n.cor(-184339349))
                                {
                                    return n.cor(-184339349);
                                }
                                break;
                            case 'e':
                                if (columnName == n.cor(-184324847))
                                {
                                    return n.cor(-184324847);
                                }
                                break;
                            case 'd':
                                if (columnName == n.cor(-184442922))
                                {
                                    return n.cor(-184442922);
                                }
                                break;
                        }
                        break;
                    case 12:
                        switch (columnName[0])
                        {
                            case 'R':
                                if (columnName == n.cor(-184327499))
                                {
                                    return n.cor(-184327499);
                                }
                                break;
                            case 'T':
                                if (columnName == n.cor(-184442910))
                                {
                                    return n.cor(-184443095);
                                }
                                break;
                        }
                        break;
                    case 2:
                        switch (columnName[0])
                        {
                            case 'O':
                                if (columnName == n.cor(-184332531))
                                {
                                    return n.cor(-184332531);
                                }
                                break;
                            case 'C':
                                if (columnName == n.cor(-184442889))
                                {
                                    return n.cor(-184442889);
                                }
                                break;
                        }
                        break;
                    case 10:
                        switch (columnName[3])
                        {
                            case 'C':
                                if (columnName == n.cor(-184365468))
                                {
                                    return n.cor(-184365468);
                                }
                                break;
                            case 'L':
                                if (columnName == n.cor(-184443066))
                                {
                                    return n.cor(-184443649);
                                }
                                break;
                            case 'B':
                                if (columnName == n.cor(-184443031))
                                {
                                    return n.cor(-184443764);
                                }
                                break;
                            case 'A':
                                if (columnName == n.cor(-184443016))
                                {
                                    return n.cor(-184443747);
                                }
                                break;
                            case 't':
                                if (columnName == n.cor(-184338251))
                                {
                                    return n.cor(-184338251);
                                }
                                break;
                        }
                        break;
                    case 11:
                        switch (columnName[3])
                        {
                            case 'i':
                                if (columnName == n.cor(-184325800))
                                {
                                    return n.cor(-184325800);
                                }
                                break;
                            case 'p':
                                if (columnName == n.cor(-184343167))
                                {
                                    return n.cor(-184343167);
                                }
                                break;
                            case 'C':
                                if (columnName == n.cor(-184442994))
                                {
                                    return n.cor(-184442994);
                                }
                                break;
                            case 'L':
                                if (columnName == n.cor(-184442992))
                                {
                                    return n.cor(-184443734);
                                }
                                break;
                            case 'B':
                                if (columnName == n.cor(-184442974))
                                {
                                    return n.cor(-184443718);
                                }
                                break;
                            case 'A':
                                if (columnName == n.cor(-184442956))
                                {
                                    return n.cor(-184443830);
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (columnName[0])
                        {
                            case '5':
                                if (columnName == n.cor(-184443125))
                                {
                                    return n.cor(-184443679);
                                }
                                break;
                            case 'I':
                                if (columnName == n.cor(-184443112))
                                {
                                    return n.cor(-184443814);
                                }
                                break;
                        }
                        break;
                    case 14:
                        // Only one 14-character name is accepted, so there is no character switch
                        // here.
                        if (columnName == n.cor(-184365411))
                        {
                            return n.cor(-184443700);
                        }
                        break;
                }
            }
            // Null, an unknown length, or a name failing its exact comparison all end here.
            return string.Empty;
        }

        /// <summary>
        /// Maps variant column names onto a shared name. Pairs of inputs, including names that
        /// differ only in a last character of 'C' or 'P', return the same output. Every name it
        /// returns is also one that GetColumnName can return. Null or unknown input gives
        /// string.Empty.
        /// </summary>
        public string GetMappedColumnName(string columnName)
        {
            if (columnName != null)
            {
                switch (columnName.Length)
                {
                    case 11:
                        switch (columnName[0])
                        {
                            case '%':
                                if (columnName == n.cor(-184443798))
                                {
                                    return n.cor(-184330644);
                                }
                                if (columnName == n.cor(-184443780))
                                {
                                    return n.cor(-184330644);
                                }
                                break;
                            case 'N':
                                if (columnName == n.cor(-184443890))
                                {
                                    return n.cor(-184333450);
                                }
                                if (columnName == n.cor(-184443888))
                                {
                                    return n.cor(-184333450);
                                }
                                break;
                            case 'B':
                                if (columnName == n.cor(-184443870))
                                {
                                    return n.cor(-184348588);
                                }
                                if (columnName == n.cor(-184443852))
                                {
                                    return n.cor(-184348588);
                                }
                                break;
                            case 'A':
                                if (columnName == n.cor(-184443450))
                                {
                                    return n.cor(-184350564);
                                }
                                if (columnName == n.cor(-184443416))
                                {
                                    return n.cor(-184350564);
                                }
                                break;
                            case 'S':
                                if (columnName == n.cor(-184325800))
                                {
                                    return n.cor(-184325800);
                                }
                                break;
                        }
                        break;
                    case 4:
                        switch (columnName[3])
                        {
                            case 'C':
                                if (columnName == n.cor(-184443398))
                                {
                                    return n.cor(-184332531);
                                }
                                break;
                            case 'P':
                                if (columnName == n.cor(-184443401))
                                {
                                    return n.cor(-184332531);
                                }
                                break;
                        }
                        break;
                    case 9:
                        switch (columnName[0])
                        {
                            case '%':
                                if (columnName == n.cor(-184443520))
                                {
                                    return n.cor(-184330659);
                                }
                                if (columnName == n.cor(-184443504))
                                {
                                    return n.cor(-184330659);
                                }
                                break;
                            case 'B':
                                if (columnName == n.cor(-184443488))
                                {
                                    return n.cor(-184348354);
                                }
                                if (columnName == n.cor(-184443472))
                                {
                                    return n.cor(-184348354);
                                }
                                break;
                            case 'A':
                                if (columnName == n.cor(-184443584))
                                {
                                    return n.cor(-184350362);
                                }
                                if (columnName == n.cor(-184443568))
                                {
                                    return n.cor(-184350362);
                                }
                                break;
                        }
                        break;
                    case 8:
                        switch (columnName[7])
                        {
                            case 'C':
                                if (columnName == n.cor(-184443552))
                                {
                                    return n.cor(-184321135);
                                }
                                break;
                            case 'P':
                                if (columnName == n.cor(-184443535))
                                {
                                    return n.cor(-184321135);
                                }
                                break;
                        }
                        break;
                    case 5:
                        switch (columnName[4])
                        {
                            case 'C':
                                if (columnName == n.cor(-184443634))
                                {
                                    return n.cor(-184335564);
                                }
                                break;
                            case 'P':
                                if (columnName == n.cor(-184443622))
                                {
                                    return n.cor(-184335564);
                                }
                                break;
                        }
                        break;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Runs the registry check until it first succeeds. While the server's class is not found,
        /// each call logs the problem and shows an error box; after a success,
        /// IsRegistrationChecked makes later calls do nothing. Exceptions are swallowed and never
        /// reach the caller.
        /// </summary>
        public bool CheckRegistration()
        {
            try
            {
                if (!IsRegistrationChecked)
                {
                    if (!IsRtdServerRegistered())
                    {
                        UFT_Helper.ShowLogMessage(n.cor(-184443626), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                        UFT_Helper.ShowMessageBox(null, n.cor(-184444606), n.cor(-184443626), MilaBex.NorenConstants.IconType.Error);
                    }
                    else
                    {
                        IsRegistrationChecked = true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
            return false;
        }

        /// <summary>
        /// Looks for the server path registered for T's class GUID in two places under root, both
        /// built as prefix plus GUID plus the same suffix and read from the key's default value. A
        /// value wrapped in double quotes has them trimmed from both ends, and a blank value counts
        /// as missing. A hit on the first path wins and leaves the static IsUserRegistration flag
        /// as it was; only a hit on the second path sets it.
        /// </summary>
        public static bool TryGetComServerPath<T>(Microsoft.Win32.RegistryKey root, out string? serverPath, out bool isUserRegistration)
        {
            serverPath = null;
            isUserRegistration = false;
            // typeof(T).GUID is the class id the COM registration is keyed by, so T must be the
            // COM-visible type itself.
            Guid guid = typeof(T).GUID;
            string path = n.cor(-184442141) + guid.ToString() + n.cor(-184442240);
            using (Microsoft.Win32.RegistryKey registryKey = root.OpenSubKey(path))
            {
                if (registryKey?.GetValue(null) is string text && !string.IsNullOrWhiteSpace(text))
                {
                    serverPath = text.Trim('"');
                    isUserRegistration = false;
                    return true;
                }
            }
            string path2 = n.cor(-184442218) + guid.ToString() + n.cor(-184442240);
            using (Microsoft.Win32.RegistryKey registryKey2 = root.OpenSubKey(path2))
            {
                if (registryKey2?.GetValue(null) is string text2 && !string.IsNullOrWhiteSpace(text2))
                {
                    serverPath = text2.Trim('"');
                    isUserRegistration = true;
                    IsUserRegistration = true;
                    return true;
                }
            }
            // Both out values keep their defaults, null and false, when neither key has a usable
            // value.
            return false;
        }

        /// <summary>
        /// True when TryGetComServerPath finds a path for Connect under LocalMachine, false when it
        /// finds none or anything throws. The found path itself is not used here.
        /// </summary>
        public bool IsRtdServerRegistered()
        {
            try
            {
                string text = string.Empty;
                bool flag = false;
                _ = Directory.GetParent(Assembly.GetExecutingAssembly().Location).FullName;
                if (!TryGetComServerPath<Connect>(Microsoft.Win32.Registry.LocalMachine, out text, out flag))
                {
                    return false;
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Starts fileName hidden, with no window and without the shell, unless a process with the
        /// fixed name is already running. That name is the one IsComServerInstalled passes for the
        /// 64-bit registry view, and it is checked independently of fileName.
        /// </summary>
        public bool StartProcessIfNotRunning(string fileName)
        {
            if (Process.GetProcessesByName(n.cor(-184442301)).Length == 0)
            {
                Process.Start(new ProcessStartInfo
                {
                    FileName = fileName,
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    WindowStyle = ProcessWindowStyle.Hidden
                });
                return true;
            }
            return true;
        }

        /// <summary>
        /// Acts only after a registry lookup has set IsUserRegistration, so it must run after
        /// CheckRegistration or IsRtdServerRegistered. When the registration does not point to this
        /// server, it logs, shows an error box and then awaits the add-in installer before
        /// returning.
        /// </summary>
        public async Task CheckUserRegistrationAsync()
        {
            if (IsUserRegistration && !RtdServerRegistration.Instance.IsRegisteredToThisServer())
            {
                UFT_Helper.ShowLogMessage(n.cor(-184444429), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                UFT_Helper.ShowMessageBox(null, n.cor(-184444606), n.cor(-184444429), MilaBex.NorenConstants.IconType.Error);
                await RtdServerRegistration.Instance.RunAddinInstallerAsync();
            }
        }

        /// <summary>
        /// Wraps IsComServerInstalled for Connect and logs a message when neither registry view
        /// points at this program's folder.
        /// </summary>
        public bool IsRtdServerInstalled()
        {
            if (!IsComServerInstalled<Connect>())
            {
                UFT_Helper.ShowLogMessage(n.cor(-184442262), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Checks the class registration in both the 64-bit and the 32-bit registry views, and a
        /// match in either one is enough.
        /// </summary>
        public static bool IsComServerInstalled<T>()
        {
            Guid clsid = typeof(T).GUID;
            bool x64Present = IsComServerRegisteredInView(Microsoft.Win32.RegistryView.Registry64, clsid, n.cor(-184442301));
            bool x86Present = IsComServerRegisteredInView(Microsoft.Win32.RegistryView.Registry32, clsid, n.cor(-184442329));
            return x64Present || x86Present;
        }

        /// <summary>
        /// Opens LocalMachine in the given view and reads the default value under the class key for
        /// clsid. It returns true only when that value, with quotes trimmed, equals, ignoring case,
        /// one of two fixed file names in the folder of the running executable. A registration that
        /// points to a copy in another folder counts as not installed.
        /// </summary>
        private static bool IsComServerRegisteredInView(Microsoft.Win32.RegistryView view, Guid clsid, string serverName)
        {
            string directoryName = Path.GetDirectoryName(Environment.ProcessPath);
            using Microsoft.Win32.RegistryKey registryKey = Microsoft.Win32.RegistryKey.OpenBaseKey(Microsoft.Win32.RegistryHive.LocalMachine, view);
            Microsoft.Win32.RegistryKey registryKey2 = registryKey.OpenSubKey(n.cor(-184442141) + clsid.ToString() + n.cor(-184442240));
            if (registryKey2 == null)
            {
                return false;
            }
            using (registryKey2)
            {
                string text = registryKey2.GetValue(null) as string;
                if (string.IsNullOrWhiteSpace(text))
                {
                    return false;
                }
                string b = text.Trim('"');
                // GetFullPath normalises the combined path, so a registry value that names the
                // same file with the same spelling compares equal.
                string text2 = Path.GetFullPath(Path.Combine(directoryName, n.cor(-184441918)));
                string b2 = Path.GetFullPath(Path.Combine(directoryName, n.cor(-184441972)));
                return string.Equals(b, text2, StringComparison.OrdinalIgnoreCase) || string.Equals(b, b2, StringComparison.OrdinalIgnoreCase);
            }
        }

        /// <summary>
        /// True when the default value under T's class key exists and its file name, without
        /// extension, contains the fixed server name. The Contains test is case-sensitive.
        /// </summary>
        public static bool IsComServerNameMatch<T>(Microsoft.Win32.RegistryKey root)
        {
            string path = n.cor(-184442141) + typeof(T).GUID.ToString() + n.cor(-184442240);
            using Microsoft.Win32.RegistryKey registryKey = root.OpenSubKey(path);
            if (registryKey == null)
            {
                return false;
            }
            if (!(registryKey.GetValue(null) is string text) || string.IsNullOrWhiteSpace(text))
            {
                return false;
            }
            if (Path.GetFileNameWithoutExtension(text).Contains(n.cor(-184442329)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only checks that T's class key exists under root, whatever its value holds.
        /// </summary>
        public static bool IsComServerRegistered<T>(Microsoft.Win32.RegistryKey root)
        {
            string path = n.cor(-184442141) + typeof(T).GUID.ToString() + n.cor(-184442240);
            using Microsoft.Win32.RegistryKey registryKey = root.OpenSubKey(path);
            return registryKey != null;
        }

        /// <summary>
        /// Exports content to the per-user workbook. The path is refreshed first, and when that
        /// file is missing any linked rows are dropped, because they refer to a workbook that is
        /// gone. On success the file is opened through ApiUtils.Safe_StartProcess.
        /// CreateWorkbookAsync reports its own failures and returns false, so this catch only sees
        /// errors from the other steps.
        /// </summary>
        public async Task ExportToExcelAsync(string content, bool option)
        {
            UpdateExcelFilePath();
            try
            {
                if (!File.Exists(GetExcelFilePath()) && SyvaDex.UFT_Stores.MarketWatchViewModel.GetExcelLinkedItems().Count > 0)
                {
                    SyvaDex.UFT_Stores.MarketWatchViewModel.GetExcelLinkedItems().Clear();
                }
                UFT_Helper.ShowLogMessage(n.cor(-184444667), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                if (await CreateWorkbookAsync(GetExcelFilePath(), content))
                {
                    UFT_Helper.ShowLogMessage(n.cor(-184444612), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                    ApiUtils.Safe_StartProcess(GetExcelFilePath());
                }
            }
            catch (Exception)
            {
                UFT_Helper.ShowLogMessage(n.cor(-184443159), string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
            }
        }

        /// <summary>
        /// Builds a per-user file name from UFTConstants.aawr, a separator, the logged-in user name
        /// and a fixed suffix, placed in the user folder. For a user named U1 the name is aawr,
        /// separator, U1, suffix.
        /// </summary>
        public void UpdateExcelFilePath()
        {
            SetExcelFilePath(Path.Combine(UFTConstants.USER_FOLDERPATH, UFTConstants.aawr + n.cor(-184386852) + NorenStores.userData.LoggedInUser + n.cor(-184444557)));
        }

        /// <summary>
        /// Periodic entry point. Once the server is installed, it starts the pipe server when no
        /// client is connected and the main window state is not 1 (started and waiting), then runs
        /// the registration check. States 0 and 2 both allow a start when no client is connected.
        /// All exceptions are swallowed silently.
        /// </summary>
        public void EnsureServerRunning()
        {
            try
            {
                if (NorenStores.norenLinkStore.IsRtdServerInstalled())
                {
                    if (!IsClientConnected() && NorenStores.mainWindowViewModel.bIsNorenLinkServerDown != 1)
                    {
                        NorenStores.norenLinkStore.StartPipeServer();
                    }
                    NorenStores.norenLinkStore.CheckRegistration();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Builds a one-sheet workbook on a thread-pool task and returns true on success, or false
        /// after logging. Content is split into rows on Environment.NewLine, dropping empty lines,
        /// and each row is split on tabs, keeping empty cells. For example, on Windows
        /// "A\t\tB\r\n\r\nC" gives two rows: A, an empty cell and B, then C.
        /// </summary>
        public static Task<bool> CreateWorkbookAsync(string filePath, string content)
        {
            return Task.Run<bool>(delegate
            {
                try
                {
                    using SpreadsheetDocument spreadsheetDocument = SpreadsheetDocument.Create(filePath, SpreadsheetDocumentType.Workbook);
                    WorkbookPart workbookPart = spreadsheetDocument.AddWorkbookPart();
                    workbookPart.Workbook = new Workbook();
                    WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                    SheetData sheetData = new SheetData();
                    string[] array = content.Split(new string[1] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string text in array)
                    {
                        DocumentFormat.OpenXml.Spreadsheet.Row row = new DocumentFormat.OpenXml.Spreadsheet.Row();
                        string[] array2 = text.Split('\t');
                        foreach (string text2 in array2)
                        {
                            // A cell starting with the formula marker becomes a formula without
                            // its first character. Its stored value is only a placeholder until
                            // the workbook recalculates.
                            if (text2.StartsWith(n.cor(-184444436)))
                            {
                                DocumentFormat.OpenXml.Spreadsheet.Cell cell = new DocumentFormat.OpenXml.Spreadsheet.Cell
                                {
                                    CellFormula = new CellFormula(text2.Substring(1)),
                                    CellValue = new CellValue(n.cor(-184317514))
                                };
                                row.Append(cell);
                                continue;
                            }
                            // Every other cell is written as a plain string, so numbers in the
                            // content are stored as text.
                            DocumentFormat.OpenXml.Spreadsheet.Cell cell2 = new DocumentFormat.OpenXml.Spreadsheet.Cell
                            {
                                DataType = CellValues.String,
                                CellValue = new CellValue(text2)
                            };
                            row.Append(cell2);
                        }
                        sheetData.Append(row);
                    }
                    worksheetPart.Worksheet = new Worksheet(sheetData);
                    // The workbook's sheet list is created here with one sheet whose Id is the
                    // relationship id of the worksheet part, which is how the workbook finds the
                    // sheet data.
                    Sheet sheet = workbookPart.Workbook.AppendChild(new Sheets()).AppendChild(new Sheet
                    {
                        Id = workbookPart.GetIdOfPart(worksheetPart),
                        SheetId = 1u,
                        Name = n.cor(-184444444)
                    });
                    // Forcing a full automatic recalculation on load makes the formula cells show
                    // computed values instead of the placeholder when the file is opened.
                    workbookPart.Workbook.CalculationProperties = new CalculationProperties
                    {
                        CalculationMode = CalculateModeValues.Auto,
                        FullCalculationOnLoad = true,
                        ForceFullCalculation = true
                    };
                    // Saves the workbook part, and disposing the document at the end of the using
                    // block completes the file.
                    workbookPart.Workbook.Save();
                    return true;
                }
                catch (Exception ex)
                {
                    UFT_Helper.ShowLogMessage(n.cor(-184444586) + ex.Message, string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                    return false;
                }
            });
        }

        /// <summary>
        /// Fills one row of the given sheet for a scrip: the exchange in column 1, the trading
        /// symbol in column 2, and a formula in each of columns 3 to 24, which is 22 formula cells.
        /// Every formula is the same prefix, trading symbol, separator and exchange; only the
        /// closing suffix changes from column to column. Nothing happens when sheet is null.
        /// </summary>
        public void FillRowFormulas(SyvaDex.UFT_Stores.MarketWatchItem item, int row, an sheet)
        {
            if (sheet != null)
            {
                sheet.ahzn[row, 1] = item.Exchange;
                sheet.ahzn[row, 2] = item.Trading_Symbol;
                sheet.ahzn[row, 3] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442022);
                sheet.ahzn[row, 4] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442002);
                sheet.ahzn[row, 5] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184441998);
                sheet.ahzn[row, 6] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442109);
                sheet.ahzn[row, 7] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442090);
                sheet.ahzn[row, 8] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442052);
                sheet.ahzn[row, 9] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442674);
                sheet.ahzn[row, 10] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442672);
                sheet.ahzn[row, 11] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442654);
                sheet.ahzn[row, 12] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442637);
                sheet.ahzn[row, 13] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442752);
                sheet.ahzn[row, 14] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442735);
                sheet.ahzn[row, 15] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442695);
                sheet.ahzn[row, 16] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442808);
                sheet.ahzn[row, 17] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442799);
                sheet.ahzn[row, 18] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442759);
                sheet.ahzn[row, 19] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442761);
                sheet.ahzn[row, 20] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442876);
                sheet.ahzn[row, 21] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442833);
                sheet.ahzn[row, 22] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442817);
                sheet.ahzn[row, 23] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442417);
                sheet.ahzn[row, 24] = n.cor(-184442040) + item.Trading_Symbol + n.cor(-184483589) + item.Exchange + n.cor(-184442404);
            }
        }
}
