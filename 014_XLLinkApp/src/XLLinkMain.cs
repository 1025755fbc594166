/*
 * Connects a named pipe to an Excel workbook. The main thread reads length-prefixed protobuf items
 * from the pipe into two shared maps: insert items are keyed by exchange and symbol, and quote
 * updates by exchange and token. A one-second timer copies these maps into Sheet1 through the Jet
 * OLE DB provider. Each tick scans the sheet and sends any new exchange|symbol key back over the
 * pipe, then inserts missing rows, then writes rows whose LUT changed in one transaction. Sheet
 * steps run only while IsFileOpen reports the workbook locked by another process, and the timer is
 * stopped while a step works.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using SyreVex;
using ProtoBuf;
using Timer = System.Timers.Timer;

namespace XLLinkApp
{
    internal class XLLinkMain
    {
        /// <summary>
        /// Fires every second on a thread-pool thread. It is stopped while a tick works on the
        /// sheet, and restarted by InsertScripInExcel, UpdateScripInExcel or the error paths.
        /// </summary>
        public static System.Timers.Timer timerXL;
        /// <summary>
        /// One pipe carries both directions: Main reads items from it while Send, on the timer's
        /// thread, writes subscription keys into it.
        /// </summary>
        public static NamedPipeClientStream pipeClient { get; set; }
        public static string FilePath { get; set; }
        /// <summary>
        /// Reassigned by each sheet method's using blocks; CreateTable uses whatever instances are
        /// current and creates none of its own.
        /// </summary>
        public static OleDbConnection MyConnection { get; set; }
        public static OleDbCommand myCommand { get; set; }
        /// <summary>
        /// Begun when UpdateScripInExcel opens its connection, and committed at the end of that
        /// method.
        /// </summary>
        public static OleDbTransaction transaction { get; set; }
        public static bool IsTableCreated { get; set; } = false;
        public static readonly CancellationToken _cancel;
        public static readonly CancellationTokenSource _cancelSource;
        /// <summary>
        /// Keyed by "exchange|token"; filled from the pipe thread and read by the timer thread under
        /// a lock on the map.
        /// </summary>
        public static Dictionary<string, XLLinkData> XLLinkMap;
        /// <summary>
        /// Keyed by "exchange|symbol" and filled both from sheet rows during a tick and from pipe
        /// insert items, with additions made under a lock on the map. Nothing here removes entries,
        /// so every tick checks each key against the sheet again.
        /// </summary>
        public static Dictionary<string, XLLinkItem> XLLinkInsertMap;

        /// <summary>
        /// Creates the maps and the cancellation source before Main or the timer can touch them.
        /// </summary>
        static XLLinkMain()
        {
            XLLinkMap = new Dictionary<string, XLLinkData>();
            XLLinkInsertMap = new Dictionary<string, XLLinkItem>();
            _cancelSource = new CancellationTokenSource();
            _cancel = _cancelSource.Token;
        }

        /// <summary>
        /// Must run after pipeClient has connected, because the first tick may call Send on it.
        /// </summary>
        public static void InitializeTimer()
        {
            timerXL = new Timer(1000);
            timerXL.Elapsed += timer_updateXL;
            timerXL.Start();
            Logger.Debug("Timer Started");
        }

        static void Main(string[] args)
        {
            // The pipe name comes from the first argument only when two or more are given. The
            // workbook path is the second argument, and a third is appended after a space, so
            // "Quotes" and "List.xls" give "Quotes List.xls".
            string pipename = String.Empty;
            if (args.Length > 1)
            {
                pipename = args[0];
            }
            FilePath = args[1];
            if (args.Length > 2)
            {
                FilePath = FilePath + " " + args[2];
            }
            Logger.Debug("Pipename: " + pipename);
            Logger.Debug("\nFilePath: " + FilePath);
            // Without a pipe name nothing is started and Main returns.
            if (!String.IsNullOrEmpty(pipename))
            {
                pipeClient = new NamedPipeClientStream(".", pipename, PipeDirection.InOut, PipeOptions.Asynchronous);
                Console.Write("Attempting to connect to pipe...");
                // Blocks until the pipe server accepts; the timer starts only after that.
                pipeClient.Connect();
                Logger.Debug("Connected to pipe.");
                Logger.Debug($"There are currently {pipeClient.NumberOfServerInstances} pipe server instances open.");
                InitializeTimer();

                // Runs on the main thread until the stream ends; each item is preceded by its
                // length as a base-128 varint.
                while (true)
                {
                    var item = Serializer.DeserializeWithLengthPrefix<XLLinkItem>(pipeClient, PrefixStyle.Base128);
                    // protobuf-net gives null when no further message can be read, which ends the
                    // loop and the process's main thread.
                    if (item == null)
                    {
                        Logger.Debug("failed to read instruction. Exiting..");
                        break;
                    }
                    // Insert items only register a row to add; every other item becomes the
                    // pending update for its exchange|token key.
                    if (item.IsInsert)
                    {
                        UpdateInsertMap(item);
                    }
                    else
                    {
                        UpdateScripInExcel(item);
                    }
                    Logger.Debug("Token :" + item.Token);
                }
            }
        }

        /// <summary>
        /// Rebuilds Sheet1 by dropping it and recreating it with every column as VARCHAR(25). It
        /// needs MyConnection and myCommand to be set already, does nothing unless the workbook is
        /// locked by another process, and returns early while the connection is still connecting.
        /// Errors are only logged, and IsTableCreated then stays unchanged.
        /// </summary>
        public static void CreateTable()
        {
            if(!IsFileOpen(FilePath))
            {
                return;
            }
            try
            {
                if (MyConnection.State == ConnectionState.Closed)
                {
                    MyConnection.Open();
                }
                if (MyConnection.State == ConnectionState.Connecting)
                {
                    return;
                }
                myCommand.Connection = MyConnection;

                myCommand.CommandText = "DROP Table [Sheet1$]";
                myCommand.ExecuteNonQuery();

                myCommand.CommandText = "CREATE TABLE [Sheet1$] (TradingSymbol VARCHAR(25), Bid Price VARCHAR(25), Ask Price  VARCHAR(25), LTP VARCHAR(25), NetChange VARCHAR(25), %Change VARCHAR(25), Bid Qty VARCHAR(25), Ask Qty VARCHAR(25), Volume VARCHAR(25), LTQ VARCHAR(25), LUT VARCHAR(25), LTT VARCHAR(25), %ChangeOI VARCHAR(25), Token VARCHAR(25), Total BuyQty VARCHAR(25), Total SellQty VARCHAR(25), OI VARCHAR(25))";
                myCommand.ExecuteNonQuery();
                MyConnection.Close();
                IsTableCreated = true;
            }
            catch(Exception ex)
            {
                Logger.Debug("create table exception :" + ex.Message);
            }
        }

        /// <summary>
        /// The order is fixed: ReadExcelFileAndSubscribe stops the timer and, on success, leaves it
        /// stopped for InsertScripInExcel to restart. A false result skips both writes for this
        /// tick.
        /// </summary>
        private static void timer_updateXL(Object sender, ElapsedEventArgs e)
        {
            if (ReadExcelFileAndSubscribe())
            {
                InsertScripInExcel();
                UpdateScripInExcel();
            }
        }

        /// <summary>
        /// Loads every Sheet1 row through a DataSet. Each row with a non-empty Exch and
        /// TradingSymbol that differ from each other and form a new key is added to the insert map,
        /// and its key is sent over the pipe before the next row is read. Returns false when the
        /// workbook is not locked or anything throws, restarting the timer in the latter case; a
        /// true result leaves the timer stopped.
        /// </summary>
        public static bool ReadExcelFileAndSubscribe()
        {
            try
            {
                if (!IsFileOpen(FilePath))
                {
                    Logger.Debug("File not Open");
                    return false;
                }
                string fileName = FilePath;
                // Stopped before the slow OLE DB work so a new tick cannot start on top of this
                // one; it is not restarted here on success.
                timerXL.Stop();
                // Jet 4.0 with Excel 8.0 reads the binary workbook format, and the sheet's first
                // row supplies the column names used below.
                string connectionString = "provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + fileName + "';Extended Properties=Excel 8.0;";
                using (MyConnection = new OleDbConnection(connectionString))
                {

                    MyConnection.Open();
                    //Excel File Read block#//
                    using (myCommand = new OleDbCommand())
                    {
                        myCommand.Connection = MyConnection;
                        myCommand.CommandText = "SELECT * FROM [Sheet1$]";
                        var dataAdapter = new OleDbDataAdapter(myCommand);
                        var ds = new DataSet();
                        dataAdapter.Fill(ds);
                        if (ds != null && ds.Tables[0] != null)
                        {
                            foreach (DataRow row in ds.Tables[0].Rows)
                            {
                                var tradSym = row["TradingSymbol"].ToString();
                                // Reading Exch, TradingSymbol or Token throws if the sheet lacks
                                // that column, which ends the scan through the catch below.
                                var exch = row["Exch"].ToString();
                                var token = row["Token"].ToString();
                                // Uses the symbol, not the token, so this key matches
                                // UpdateInsertMap's and differs from XLLinkMap's exchange|token
                                // key.
                                string skey = exch + "|" + tradSym;
                                // The ContainsKey test is repeated under the lock below, because
                                // the pipe thread can add the same key through UpdateInsertMap
                                // between the two checks.
                                if (!String.IsNullOrEmpty(exch) && !String.IsNullOrEmpty(tradSym) && exch != tradSym && !XLLinkInsertMap.ContainsKey(skey))
                                {
                                    XLLinkItem xlItem = new XLLinkItem();
                                    xlItem.Exchange = exch;
                                    xlItem.Token = token;
                                    xlItem.Trading_Symbol = tradSym;

                                    lock (XLLinkInsertMap)
                                    {
                                        if (XLLinkInsertMap.ContainsKey(skey))
                                        {
                                            // Leaves the lock and moves to the next row without
                                            // sending anything.
                                            continue;
                                        }
                                        XLLinkInsertMap.Add(skey, xlItem);
                                    }

                                    // Wait blocks this timer thread until the send finishes, so
                                    // keys go out one at a time in row order. A non-timeout error
                                    // from Send comes back wrapped in an AggregateException and
                                    // ends the scan through the catch.
                                    Task.Run(async () =>
                                    {
                                        if (!String.IsNullOrWhiteSpace(skey))
                                        {
                                            await Send(skey, 30000);
                                        }
                                    }, _cancel).Wait();
                                }
                            }
                        }
                    }
                }
            }
            catch(Exception ex)
            {
                // Restarts only if the timer was stopped, so a failure after the stop does not
                // leave the ticks halted.
                if (!timerXL.Enabled)
                {
                    timerXL.Start();
                }
                Logger.Debug("Read Excel and subscribe Exception :" + ex.Message);
                return false;
            }

            return true;
        }

        /// <summary>
        /// Writes the key as raw UTF-8 bytes with no length prefix or delimiter, calling Connect
        /// with the given timeout first if the pipe reports it is not connected. Only
        /// TimeoutException is caught and logged; other errors, such as an IOException from a
        /// broken pipe, reach the caller.
        /// </summary>
        public static async Task Send(string content, int timeOut = 30000)
        {
            try
            {
                if (!pipeClient.IsConnected)
                {
                    pipeClient.Connect(timeOut);
                }
                if (pipeClient.IsConnected)
                {
                    var buffer = System.Text.Encoding.UTF8.GetBytes(content);
                    await pipeClient.WriteAsync(buffer, 0, buffer.Length).ConfigureAwait(false);
                    await pipeClient.FlushAsync();
                }
                Logger.Debug("Message sent Read key: " + content);
            }
            catch (TimeoutException ex)
            {
                Logger.Debug(ex);
            }
        }

        /// <summary>
        /// Called from the Main loop for insert items. It adds the item under exchange|symbol
        /// unless either part is empty or the key already exists, so the first item for a key is
        /// kept and later ones are dropped.
        /// </summary>
        public static void UpdateInsertMap(XLLinkItem item)
        {
            try
            {
                // Built before the emptiness check, so a null Exchange gives a key such as "|ABC"
                // that the check then rejects.
                string skey = item.Exchange + "|" + item.Trading_Symbol;
                lock (XLLinkInsertMap)
                {
                    if (!String.IsNullOrEmpty(item.Exchange) && !String.IsNullOrEmpty(item.Trading_Symbol) && !XLLinkInsertMap.ContainsKey(skey))
                    {
                        XLLinkInsertMap.Add(skey, item);
                        Logger.Debug("added to insert map :" + skey);
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("UpdateInsertMap exception:" + ex.Message);
            }
      
        }

        /// <summary>
        /// Adds a Sheet1 row for each insert-map entry whose symbol has no row yet, filling every
        /// column from the entry. The map is copied under its lock so the pipe thread can keep
        /// adding while rows are written. The timer is restarted on every way out: workbook not
        /// locked, aborted mid-run, finished or failed.
        /// </summary>
        public static void InsertScripInExcel()
        {
            try
            {
                if (!IsFileOpen(FilePath))
                {
                    Logger.Debug("File not Open");
                    if (!timerXL.Enabled)
                    {
                        timerXL.Start();
                    }
                    return;
                }
                string fileName = FilePath;
                timerXL.Stop();
                string connectionString = "provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + fileName + "';Extended Properties=Excel 8.0;";
                using (MyConnection = new OleDbConnection(connectionString))
                {

                    MyConnection.Open();
                    List<XLLinkItem> insertItems;
                    lock (XLLinkInsertMap)
                    {
                        insertItems = XLLinkInsertMap.Values.ToList();
                    }
                    foreach (var item in insertItems)
                    {
                        if (!String.IsNullOrEmpty(item.Trading_Symbol) && !String.IsNullOrEmpty(item.Exchange))
                        {
                            // Counts the rows that already carry this symbol, so this query runs
                            // for every entry on every tick and an entry already in the sheet is
                            // skipped.
                            using (myCommand = new OleDbCommand("SELECT count(*) from [Sheet1$] WHERE TradingSymbol = @TradSym", MyConnection))
                            {
                                myCommand.Connection = MyConnection;
                                myCommand.Parameters.AddWithValue("@TradSym", item.Trading_Symbol);
                                var insertCheck = myCommand.ExecuteScalar();
                                // A count of 0 means the symbol has no row yet, so a symbol seen
                                // on three ticks is inserted only on the first.
                                if ((int)insertCheck == 0)
                                {
                                    Logger.Debug("Inserting " + item.Trading_Symbol);
                                    using (myCommand = new OleDbCommand("INSERT INTO [Sheet1$] ([TradingSymbol],[Bid Price],[Ask Price],[LTP], [NetChange], [%Change], [Bid Qty], [Ask Qty], [Volume], [LTQ], [LUT], [LTT], [%ChangeOI], [Token], [Total BuyQty], [Total SellQty], [OI], [Exch]) VALUES(@TradSym,@bidprice,@askprice,@ltp,@netchange,@percchange, @bidqty, @askqty, @volume, @ltq, @lut, @ltt, @percchangeoi, @token,  @totbuyqty, @totsellqty, @oi, @exch)", MyConnection))
                                    {
                                        myCommand.Connection = MyConnection;
                                        // The OLE DB provider binds parameters by position, not by
                                        // name, so these calls must follow the order of the
                                        // placeholders in the SQL text.
                                        myCommand.Parameters.AddWithValue("@TradSym", item.Trading_Symbol);
                                        myCommand.Parameters.AddWithValue("@bidprice", item.BidPrice1);
                                        myCommand.Parameters.AddWithValue("@askprice", item.AskPrice1);
                                        myCommand.Parameters.AddWithValue("@ltp", item.LTP);
                                        myCommand.Parameters.AddWithValue("@netchange", item.NetChange);
                                        myCommand.Parameters.AddWithValue("@percchange", item.PercChange);
                                        myCommand.Parameters.AddWithValue("@bidqty", item.BidQty1);
                                        myCommand.Parameters.AddWithValue("@askqty", item.AskQty1);
                                        myCommand.Parameters.AddWithValue("@volume", item.Volume);
                                        myCommand.Parameters.AddWithValue("@ltq", item.LTQ);
                                        myCommand.Parameters.AddWithValue("@lut", item.LUT);
                                        myCommand.Parameters.AddWithValue("@ltt", item.LTT);
                                        myCommand.Parameters.AddWithValue("@percchangeoi", item.PercChangeOI);
                                        myCommand.Parameters.AddWithValue("@token", item.Token);
                                        myCommand.Parameters.AddWithValue("@totbuyqty", item.TBQty);
                                        myCommand.Parameters.AddWithValue("@totsellqty", item.TSQty);
                                        myCommand.Parameters.AddWithValue("@oi", item.OI);
                                        myCommand.Parameters.AddWithValue("@exch", item.Exchange);
                                        // Checked again just before writing, because the workbook
                                        // can be closed while earlier inserts run; returning here
                                        // leaves the remaining entries for the next tick.
                                        if (!IsFileOpen(FilePath))
                                        {
                                            Logger.Debug("aborting insert as file is not open.");
                                            // The timer is restarted before returning, so the
                                            // one-second updates go on.
                                            timerXL.Start();
                                            return;
                                        }
                                        myCommand.ExecuteNonQuery();
                                        Logger.Debug("Insert to excel " + item.Trading_Symbol);
                                    }
                                    
                                }
                                
                            }
                        }
                        
                    }
                    MyConnection.Close();
                    timerXL.Start();
                }
            }
            catch(Exception ex)
            {
                if (!timerXL.Enabled)
                {
                    timerXL.Start();
                }
                Logger.Debug("Insert Query Exception :" + ex.Message);
            }
           
        }

        /// <summary>
        /// Writes the newest values for each map entry whose LUT differs from the last one written,
        /// all in one transaction committed at the end. The connection and transaction open lazily
        /// on the first changed entry, so a tick with no changes opens and commits nothing. Returns
        /// at once, leaving the timer as it is, when the workbook is not locked or the map is
        /// empty.
        /// </summary>
        public static void UpdateScripInExcel()
        {
            try
            {
                if (!IsFileOpen(FilePath))
                {
                    Logger.Debug("File not Open");
                    return;
                }
                if (XLLinkMap.Count > 0)
                {
                    string fileName = FilePath;
                    timerXL.Stop();
                    string connectionString = "provider=Microsoft.Jet.OLEDB.4.0;Data Source='" + fileName + "';Extended Properties=Excel 8.0;";
                    using (MyConnection = new OleDbConnection(connectionString))
                    {
                        List<XLLinkData> quotes;
                        // Only the list is copied: the XLLinkData objects stay shared with the
                        // pipe thread, which can replace NewData while this loop reads it.
                        lock (XLLinkMap)
                        {
                            quotes = XLLinkMap.Values.ToList();
                        }
                        foreach (var data in quotes)
                        {
                            // Copying LUT into OldData marks the entry written before the update
                            // runs, so a failed or aborted write is not retried until a newer LUT
                            // arrives. For example, with OldData at LUT 1 and NewData at LUT 2,
                            // the row is written and OldData's LUT becomes 2.
                            if(data.OldData.LUT != data.NewData.LUT)
                            {
                                data.OldData.LUT = data.NewData.LUT;
                                // Opened once per call; the transaction begun here is attached to
                                // every update command below.
                                if (MyConnection.State != ConnectionState.Open)
                                {
                                    MyConnection.Open();
                                    transaction = MyConnection.BeginTransaction();
                                }

                                // Matches rows by TradingSymbol, so every row with that symbol
                                // gets the values, and a symbol with no row yet changes nothing.
                                using (myCommand = new OleDbCommand("Update [Sheet1$] set  [Bid Price] = @bidprice , [Ask Price] = @askprice, LTP = @ltp , NetChange = @netchange , [%Change] = @change , [Bid Qty] = @bidqty, [Ask Qty] = @askqty, Volume = @volume , [LTQ] = @ltq, [LUT] = @lut, [LTT] = @ltt, [%ChangeOI] = @percchangeoi, [Token]= @token, [Total BuyQty] = @totbuyqty , [Total SellQty] = @totsellqty ,[OI] = @oi, [Exch] = @exch where TradingSymbol = @TradSym", MyConnection))
                                {
                                    myCommand.Connection = MyConnection;
                                    myCommand.Transaction = transaction;
                                    // Parameters bind by position, so @TradSym is added last to
                                    // match its place in the WHERE clause.
                                    myCommand.Parameters.AddWithValue("@bidprice", data.NewData.BidPrice1);
                                    myCommand.Parameters.AddWithValue("@askprice", data.NewData.AskPrice1);
                                    myCommand.Parameters.AddWithValue("@ltp", data.NewData.LTP);
                                    myCommand.Parameters.AddWithValue("@netchange", data.NewData.NetChange);
                                    myCommand.Parameters.AddWithValue("@%change", data.NewData.PercChange);
                                    myCommand.Parameters.AddWithValue("@bidqty", data.NewData.BidQty1);
                                    myCommand.Parameters.AddWithValue("@askqty", data.NewData.AskQty1);
                                    myCommand.Parameters.AddWithValue("@volume", data.NewData.Volume);
                                    myCommand.Parameters.AddWithValue("@ltq", data.NewData.LTQ);
                                    myCommand.Parameters.AddWithValue("@lut", data.NewData.LUT);
                                    myCommand.Parameters.AddWithValue("@ltt", data.NewData.LTT);
                                    myCommand.Parameters.AddWithValue("@percchangeoi", data.NewData.PercChangeOI);
                                    myCommand.Parameters.AddWithValue("@token", data.NewData.Token);
                                    myCommand.Parameters.AddWithValue("@totbuyqty", data.NewData.TBQty);
                                    myCommand.Parameters.AddWithValue("@totsellqty", data.NewData.TSQty);
                                    myCommand.Parameters.AddWithValue("@oi", data.NewData.OI);
                                    myCommand.Parameters.AddWithValue("@exch", data.NewData.Exchange);
                                    myCommand.Parameters.AddWithValue("@TradSym", data.NewData.Trading_Symbol);
                                    if (!IsFileOpen(FilePath))
                                    {
                                        Logger.Debug("Aborting update " + data.NewData.Trading_Symbol + " as file is not open");
                                        // Returns without committing after restarting the timer, and
                                        // the using block throws away the open transaction.
                                        timerXL.Start();
                                        return;
                                    }
                                    myCommand.ExecuteNonQuery();
                                }
                            }
                        }
                        // The connection is open only if some entry changed, so Commit runs
                        // exactly when a transaction was begun.
                        if (MyConnection.State == ConnectionState.Open)
                        {
                            transaction.Commit();
                            Logger.Debug("Transaction commit");
                        }
                        timerXL.Start();
                    }
                }
            }
            catch(Exception ex)
            {
                // Restarts the timer only if an earlier step had stopped it, so one failed tick
                // does not halt later ones.
                if (!timerXL.Enabled)
                {
                    timerXL.Start();
                }
                Console.WriteLine(ex.Message);
            }
        }

        /// <summary>
        /// Called from the Main loop for non-insert items. The first item for an exchange|token key
        /// becomes both OldData and NewData, and because their LUTs are then equal, the timer does
        /// not write it until a second item arrives.
        /// </summary>
        public static void UpdateScripInExcel(XLLinkItem item)
        {
            string skey = item.Exchange + "|" + item.Token;
            XLLinkData val = null;
            try
            {
                lock (XLLinkMap)
                {
                    if (!XLLinkMap.ContainsKey(skey))
                    {
                        val = new XLLinkData();
                        val.OldData = item;
                        val.NewData = item;
                        XLLinkMap.Add(skey, val);
                        Logger.Debug("Added to Map : " + skey);
                    }
                    else
                    {
                        val = XLLinkMap[skey];
                        // The newest value becomes the old one only once the timer has written
                        // it; LUT is copied from it at write time.
                        if (val.OldData.LUT == val.NewData.LUT)
                        {
                            val.OldData = val.NewData;
                        }
                        // Later items that arrive before the next write only replace NewData, so
                        // the sheet gets the latest one. Items with LUT 1, 2 and 3 arriving before
                        // a tick leave OldData at 1 and NewData at 3.
                        val.NewData = item;
                    }
                }
            }
            catch (Exception ex)
            {
                Logger.Debug("Map Add Exception: " + ex.Message);
            }
        }

        /// <summary>
        /// Returns true only when opening the file for reading fails with a sharing violation,
        /// meaning another process holds the file. A file that opens, a missing file or any other
        /// IOException gives false. Exceptions that are not an IOException, such as one for a null
        /// or malformed path, reach the caller.
        /// </summary>
        public static bool IsFileOpen(string path)
        {
            FileStream stream = null;
            try
            {
                stream = File.Open(path, FileMode.Open, FileAccess.Read);
            }
            catch (IOException ex)
            {
                // Matches the sharing-violation error code or the English message text.
                if((System.Runtime.InteropServices.Marshal.GetHRForException(ex) & 0xFFFF) == 32 || ex.Message.Contains("being used by another process"))
                {
                    // An HRESULT of 0x80070020 keeps 0x0020 after the mask, which is 32.
                    return true;
                }
            }
            finally
            {
                // Closes the probe stream so the check itself leaves no handle on the workbook.
                if (stream != null)
                    stream.Close();
            }

            return false;
        }
    }
}
