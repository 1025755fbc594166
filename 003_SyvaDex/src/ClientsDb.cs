/*
 * Keeps a local SQLite store of accounts and lookup values, and answers the prefix searches used
 * to find accounts. The constructor creates the tables and prepares one reusable insert command
 * per table. The Add_ methods bind values to those commands and run them. Searches build SELECT
 * text, run it, and turn each row into a client object from NorenStores.entityStore. Fire_Actions
 * calls the handlers registered through Add_Actions; for the instrument type it first rebuilds two
 * static letter lists, which Get_NextToPrevious later reads to widen a search to neighbouring
 * letters.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using System.Data.SQLite;

namespace SyvaDex
{
    public sealed partial class ClientsDb : SqlLiteDb
    {
        /// <summary>
        /// Callback signature for Fire_Actions; each handler receives the entity type that was
        /// triggered.
        /// </summary>
        public delegate void EntityHandler(NorenConstants.EntityType entityType);

        private string _firmCode { get; set; }
        /// <summary>
        /// Fire_Actions calls these handlers in list order. Add_Actions appends without checking
        /// for duplicates, so a handler added twice runs twice.
        /// </summary>
        protected List<EntityHandler> actions { get; set; }
        /// <summary>
        /// Sorted, upper-cased distinct values from AccountInfo, shared by every instance because
        /// the field is static. It is null until Fire_Actions runs for the instrument type, and
        /// Get_NextToPrevious reads it for every nfc other than 1.
        /// </summary>
        private static List<string> accountInsCols;
        /// <summary>
        /// Same as accountInsCols but built from the ExCol column; Get_NextToPrevious reads it when
        /// nfc is 1.
        /// </summary>
        private static List<string> accountExchCols;
        /// <summary>
        /// Prepared insert commands, one per table, created by DefineCommands and reused for every
        /// row so only the parameter values change per call.
        /// </summary>
        private SQLiteCommand actAccCommand;
        private SQLiteCommand exchnaCommand;
        private SQLiteCommand instruCommand;
        private SQLiteCommand insnameCommand;
        private SQLiteCommand excColCommand;
        private SQLiteCommand excnCommand;

        public ClientsDb(string firmCode = "")
        {
            this.actions = new List<EntityHandler>();
            // Tables and prepared commands are created only when the connection opens; otherwise
            // the command fields stay null and the Add_ methods cannot run on this instance.
            if (InitDbConnection(firmCode))
            {
                var command = NorenDbConstants.AccountInfo_Table;
                // The table-creation statements run before DefineCommands because SQLite cannot
                // prepare an INSERT into a table that does not exist yet.
                ExecuteNonQuery(command);
                command = NorenDbConstants.Exch_Table;
                ExecuteNonQuery(command);
                command = NorenDbConstants.Instruments_Table;
                ExecuteNonQuery(command);
                command = NorenDbConstants.InsName_Table;
                ExecuteNonQuery(command);
                command = NorenDbConstants.ExColName_Table;
                ExecuteNonQuery(command);
                command = NorenDbConstants.Exc_Table;
                ExecuteNonQuery(command);
                DefineCommands();
            }
        }
        protected string FirmCode()
        {
            return this._firmCode;
        }
        protected void FirmCode(string value)
        {
            this._firmCode = (value);
        }
        public void DefineCommands()
        {
            // OR IGNORE makes SQLite skip a row that would break a uniqueness constraint instead
            // of failing, so re-adding a known value raises no error.
            this.actAccCommand = new SQLiteCommand("INSERT or IGNORE INTO AccountInfo (AcId, FnCId, AcName, FnCName, AcIdAcName, FnCIdFnCName) VALUES (@AccountId,@FirmCode,@AccountName,@FirmName,@AccountIdAccountName,@FirmCodeFirmName)", sqlite_conn);
            // Parameters are added in this order so that Add_Account_Info can set them by index: 0
            // is the account id, 1 the account name, 2 the combined id and name.
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@AccountId"));
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@AccountName"));
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@AccountIdAccountName"));
            // The firm columns stay empty: every parameter of the INSERT must be supplied.
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@FirmCode"));
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@FirmName"));
            this.actAccCommand.Parameters.Add(new SQLiteParameter("@FirmCodeFirmName"));
            this.actAccCommand.Prepare();
            this.exchnaCommand = new SQLiteCommand("INSERT or IGNORE INTO Exch (EName) VALUES (@EName)", sqlite_conn);
            // A single unnamed parameter, which the matching Add_ method sets through index 0.
            this.exchnaCommand.Parameters.Add(new SQLiteParameter());
            this.exchnaCommand.Prepare();
            this.instruCommand = new SQLiteCommand("INSERT or IGNORE INTO Instruments (Ins) VALUES (@Ins)", sqlite_conn);
            this.instruCommand.Parameters.Add(new SQLiteParameter());
            this.instruCommand.Prepare();
            this.insnameCommand = new SQLiteCommand("INSERT or IGNORE INTO InsName (InsName) VALUES (@InsName)", sqlite_conn);
            this.insnameCommand.Parameters.Add(new SQLiteParameter());
            this.insnameCommand.Prepare();
            this.excColCommand = new SQLiteCommand("INSERT or IGNORE INTO ExColName (ExCol) VALUES (@ExCol)", sqlite_conn);
            this.excColCommand.Parameters.Add(new SQLiteParameter());
            this.excColCommand.Prepare();
            this.excnCommand = new SQLiteCommand("INSERT or IGNORE INTO Exc (ExID) VALUES (@ExID)", sqlite_conn);
            this.excnCommand.Parameters.Add(new SQLiteParameter());
            this.excnCommand.Prepare();
            CreateConnection(actAccCommand);
            CreateConnection(exchnaCommand);
            CreateConnection(instruCommand);
            CreateConnection(insnameCommand);
            CreateConnection(excColCommand);
            CreateConnection(excnCommand);
        }

        public void Add_Account_Info(AccountInfo ai)
        {
            // A null account is ignored rather than inserted.
            if (ai == null)
            {
                return;
            } 
            this.actAccCommand.Parameters[0].Value = ai.AcId;
            this.actAccCommand.Parameters[1].Value = ai.AcName;
            this.actAccCommand.Parameters[2].Value = ai.AcIdAcName;
            // Each call overwrites the values left by the previous call on the shared prepared
            // command, so calls on one instance must not overlap.
            this.actAccCommand.ExecuteNonQuery();
        }
        public void Add_Exchange(string exchTkn)
        {
            if (string.IsNullOrEmpty(exchTkn))
            {
                return;
            }
            this.exchnaCommand.Parameters[0].Value = exchTkn;
            this.exchnaCommand.ExecuteNonQuery();
        }
        /// <summary>
        /// A null or empty list and any empty entries are skipped; each remaining entry is inserted
        /// with its own execution of instruCommand.
        /// </summary>
        public void Add_Exchange(List<string> exchTkns)
        {
            if (exchTkns == null || exchTkns.Count == 0)
            {
                return;
            }
            foreach (var exchTkn in exchTkns)
            {
                if (!string.IsNullOrEmpty(exchTkn))
                {
                    this.instruCommand.Parameters[0].Value = exchTkn;
                    this.instruCommand.ExecuteNonQuery();
                }
            } 
        }
        public void Add_InstrumentCol(string insNameTkn)
        {
            if (string.IsNullOrEmpty(insNameTkn))
            {
                return;
            }
            this.insnameCommand.Parameters[0].Value = insNameTkn;
            this.insnameCommand.ExecuteNonQuery(); 
        }
        public void Add_ExchangeCol(string instColTkn)
        {
            if (string.IsNullOrEmpty(instColTkn))
            {
                return;
            }
            this.excColCommand.Parameters[0].Value = instColTkn;
            var result = this.excColCommand.ExecuteNonQuery();
        }
        public void Add_Exc(string exch)
        {
            if (string.IsNullOrEmpty(exch))
            {
                return;
            }
            this.excnCommand.Parameters[0].Value = exch;
            int i = this.excnCommand.ExecuteNonQuery();
        }
        /// <summary>
        /// Maps the entity type to a table and column, runs a distinct query on it and returns the
        /// non-empty values. An entity type with no case leaves the command empty and yields an
        /// empty collection, as does a missing reader or a result with no rows.
        /// </summary>
        public ObservableCollection<string> Get_Collection_Distinct(NorenConstants.EntityType nfnID, string dataEntity)
        {
            var theCommand = string.Empty;
            var dataWord = string.Empty;
            var accounts = new ObservableCollection<string>();
            switch (nfnID)
            {
                case NorenConstants.EntityType.account:
                    dataWord = NorenDbConstants.Account;
                    theCommand = Get_Distinct("Account", dataWord, dataEntity);
                    break;
                case NorenConstants.EntityType.bargainerId:
                    dataWord = NorenDbConstants.Exch;
                    theCommand = Get_Distinct("ExCol", dataWord, dataEntity);
                    break;
                case NorenConstants.EntityType.client:
                    dataWord = NorenDbConstants.Ins;
                    theCommand = Get_Distinct("Instruments", dataWord, dataEntity);
                    break;
                case NorenConstants.EntityType.clientBampid:
                    dataWord = NorenDbConstants.ClientBampid;
                    theCommand = Get_Distinct("ClientBampid", dataWord, dataEntity);
                    break;
                case NorenConstants.EntityType.instrument:
                    dataWord = NorenDbConstants.InsName;
                    theCommand = Get_Distinct("InsName", dataWord, dataEntity);
                    break;
                case NorenConstants.EntityType.instrumentGrp:
                    dataWord = NorenDbConstants.ExID;
                    theCommand = Get_Distinct("Exc", dataWord, dataEntity);
                    break;
            }
            if (!string.IsNullOrEmpty(theCommand))
            {
                var reader = ExecuteReader(theCommand);
                if (reader == null || !reader.HasRows)
                {
                    return accounts;
                }
                else
                {
                    // The column position is looked up once, by the same name that Get_Distinct
                    // selected.
                    var ofst = reader.GetOrdinal(dataWord);
                    while (reader.Read())
                    {
                        var ddata = reader.GetString(ofst);
                        if (!string.IsNullOrEmpty(ddata))
                        {
                            accounts.Add(ddata);
                        }
                    }
                }
            }
            return accounts;
        }
        /// <summary>
        /// Builds a distinct-values query whose length check excludes both empty strings and NULLs,
        /// since length(NULL) is NULL. A filter adds a prefix match: filter "ab" gives LIKE "ab%".
        /// </summary>
        private string Get_Distinct(string table, string col, string filter)
        {
            if (string.IsNullOrEmpty(filter))
            {
                return $"SELECT DISTINCT {col} FROM {table} WHERE length({col}) > 0";
            }
            else
            {
                return $"SELECT DISTINCT {col} FROM {table} WHERE {col} LIKE \"{Escape_Value(filter)}%\" AND length({col}) > 0";
            }
        }
        /// <summary>
        /// Doubles each double quote so the value stays inside the double-quoted pattern that the
        /// queries build; a null value returns null.
        /// </summary>
        private static string Escape_Value(string value)
        {
            return value?.Replace("\"", "\"\"");
        }
        /// <summary>
        /// In admin mode, unless logging out, returns only the broadcast client account as a
        /// one-item list instead of querying the table, or null when there is no such account.
        /// </summary>
        public List<object> Get_AccountInfoWith_NFC(bool logout)
        {
            if (NorenStores.entityStore.ShowAdmin && logout == false)
            {
                if (NorenStores.entityStore.BroadcastClientAccount != null)
                    return new List<object> { NorenStores.entityStore.BroadcastClientAccount };
                else
                    return null;
            }
            return Get_List_Objects(ExecuteReader(NorenDbConstants.AccInfo_All));
        }

        /// <summary>
        /// Prefix search on AccountInfo. nfc 2 matches either the account id or the account name.
        /// Any other nfc picks one column through Get_Instrument: 0 and 1 select their own columns,
        /// and everything else selects the combined id-name column.
        /// </summary>
        public List<object> Get_AccountsWith_NFC(string filter, int nfc, bool logout)
        {
            if (NorenStores.entityStore.ShowAdmin && logout == false)
            {
                if (NorenStores.entityStore.BroadcastClientAccount != null)
                    return new List<object> { NorenStores.entityStore.BroadcastClientAccount };
                else
                    return null;
            }
            string theCommand;
            if (nfc == 2)
            {
                theCommand = $"SELECT * FROM AccountInfo WHERE UPPER(AcId) LIKE \"{Escape_Value(filter)}%\" OR UPPER(AcName) LIKE \"{Escape_Value(filter)}%\" COLLATE NOCASE";
            }  
            else
            {
                theCommand = $"SELECT * FROM AccountInfo WHERE {Get_Instrument(nfc)} LIKE \"{Escape_Value(filter)}%\" COLLATE NOCASE";
            }
            return Get_List_Objects(ExecuteReader(theCommand));
        }
        /// <summary>
        /// Searches by the first character of filter only. With firstChar, all three patterns use
        /// that same letter; otherwise Get_NextToPrevious widens the search to its neighbours in
        /// the sorted letter list. Example: filter "M12" gives "M", and with the list [K, M, P] the
        /// query matches rows starting with K, M or P. A null or empty filter returns null, not an
        /// empty list.
        /// </summary>
        public List<object> Get_AccountsWith_NFC(string filter, int nfc, bool firstChar, bool logout)
        {
            if (NorenStores.entityStore.ShowAdmin && logout == false)
            {
                if (NorenStores.entityStore.BroadcastClientAccount != null)
                    return new List<object> { NorenStores.entityStore.BroadcastClientAccount };
                else
                    return null;
            }
            string value, between1;
            string previous = string.Empty, next = string.Empty;
            if (string.IsNullOrEmpty(filter)) return null;
            value = filter; if (value.Length == 0) return null;

            value = value.Substring(0, 1);
            between1 = Get_Instrument(nfc);
            if (firstChar)
            {
                previous = next = value;
            }
            else
            {
                Get_NextToPrevious(nfc, value, ref previous, ref next);
            }
            var theCommand = $"SELECT * FROM AccountInfo WHERE {between1} LIKE \"{Escape_Value(value)}%\" OR {between1} LIKE \"{Escape_Value(previous)}%\" OR {between1} LIKE \"{Escape_Value(next)}%\"";
            theCommand += " COLLATE NOCASE";
            return Get_List_Objects(ExecuteReader(theCommand));
        }
        /// <summary>
        /// Finds the account beside ai in a letter-neighbourhood search. fnId 1 takes the first
        /// letter of the account name, any other value the first letter of the account id. The rows
        /// come from the same three-pattern query that Get_AccountsWith_NFC builds.
        /// </summary>
        internal AccountInfo Get_AccountNext_Previous(AccountInfo ai, bool next, int fnId)
        {
            List<object> accountInfos = new();
            string value, between1;
            AccountInfo accountInfo;
            int index;
            string previous = string.Empty, after = string.Empty;
            accountInfos = new List<object>();
            if (ai == null)
                return null;
            if (string.IsNullOrWhiteSpace(ai.AcIdAcName))
                return null;
            value = ai.AcId;
            if (fnId == 1)
                value = ai.AcName;
            if (value.Length == 0)
                return null;
            value = value.Substring(0, 1);
            between1 = Get_Instrument(fnId);
            Get_NextToPrevious(fnId, value, ref previous, ref after);
            var theCommand = $"SELECT * FROM AccountInfo WHERE {between1} LIKE \"{Escape_Value(value)}%\" OR {between1} LIKE \"{Escape_Value(previous)}%\" OR {between1} LIKE \"{Escape_Value(after)}%\"";
            theCommand += " COLLATE NOCASE";
            accountInfos = Get_List_Objects(ExecuteReader(theCommand));
            if (accountInfos == null || accountInfos.Count == 0)
                return null;
            try
            {
                // IndexOf relies on AccountInfo's Equals to find ai among the objects returned by
                // GetClientInfo; when ai is not found the method returns null.
                index = accountInfos.IndexOf(ai);
                if (index < 0)
                {
                    return null;
                }

                // next moves one place toward the start of the list, otherwise the index moves
                // toward the end. Example: with three results and ai at index 0, next gives -1 and
                // the method returns null.
                if (next)
                {
                    index = index - 1;
                }
                else
                {
                    index = index + 1;
                }
                if (index < 0)
                {
                    return null;
                }
                if (index > accountInfos.Count - 1)
                {
                    return null;
                }
                accountInfo = (AccountInfo)accountInfos[index];
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                accountInfo = null;
            }
            return accountInfo;
        }

        /// <summary>
        /// Runs the given query text as is and collects column col of each row as a string. A null
        /// or empty command, a missing reader or a result with no rows gives an empty list.
        /// </summary>
        public List<object> Get_List_Bargainers(string command, string col)
        {
            var bargainers = new List<object>();
            if (string.IsNullOrEmpty(command))
            {
                return bargainers;
            }
            var reader = ExecuteReader(command);
            if (reader == null)
            {
                return bargainers;
            }
            else
            {
                if (!reader.HasRows)
                {
                    return bargainers;
                }
                while (reader.Read())
                {
                    var bargainer = (string)reader[col];
                    if (bargainer != null)
                    {
                        bargainers.Add(bargainer);
                    }
                }
            }
            return bargainers;
        }
        /// <summary>
        /// Turns each row into the client object that NorenStores.entityStore returns for the value
        /// in the column named by NorenDbConstants.InsName, and drops rows the store returns null
        /// for. The list is empty when the reader is null or has no rows.
        /// </summary>
        public List<object> Get_List_Objects(SQLiteDataReader reader)
        {
            var accountInfos = new List<object>();
            if (reader == null || !reader.HasRows)
            {
                return accountInfos;
            }
            var value = reader.GetOrdinal(NorenDbConstants.InsName);
            while (reader.Read())
            {
                var accountInfo = NorenStores.entityStore
                 .GetClientInfo(reader.GetString(value));
                if (accountInfo != null)
                {
                    accountInfos.Add(accountInfo);
                }
            }
            return accountInfos;
        }

        /// <summary>
        /// Each Invoke_ method fires the handlers for one entity type; only the instrument type
        /// also refreshes the static letter lists.
        /// </summary>
        internal void Invoke_Account_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.account);
        }

        internal void Invoke_Bargainer_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.bargainerId);
        }
        internal void Invoke_Client_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.client);
        }

        internal void Invoke_Client_Bampid_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.clientBampid);
        }

        internal void Invoke_Instrument_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.instrument);
        }

        internal void Invoke_InstrumentGrp_Clicked()
        {
            Fire_Actions(NorenConstants.EntityType.instrumentGrp);
        }
        public void Add_Actions(EntityHandler action)
        {
            actions.Add(action);
        }

        /// <summary>
        /// The letter lists are rebuilt before the handlers run, so any search a handler starts
        /// sees the current data. Null entries in the handler list are skipped.
        /// </summary>
        public void Fire_Actions(NorenConstants.EntityType nfnId)
        {
            if (nfnId == NorenConstants.EntityType.instrument)
            {
                accountInsCols = Get_List_Distinct(NorenDbConstants.InsName);
                accountExchCols = Get_List_Distinct(NorenDbConstants.ExCol);
            }
            if (actions.Count == 0)
            { return; }
            foreach (EntityHandler action in actions)
            {
                if (action != null)
                {
                    action(nfnId);
                }
            }
        }

        /// <summary>
        /// Column used for single-column searches: 0 and 1 map to their own constants, and any
        /// other value maps to the combined id-name column.
        /// </summary>
        private string Get_Instrument(int nfc)
        {
            if (nfc == 0)
            {
                return NorenDbConstants.InsName;
            }

            if (nfc == 1)
            {
                return NorenDbConstants.ExCol;
            }

            return NorenDbConstants.AcIdAcName;
        }

        /// <summary>
        /// Both outputs start as letter and stay that way when letter is empty, the list has not
        /// been built, or the upper-cased letter is absent. Otherwise previous takes the entry
        /// after letter in the sorted list, and after takes the entry before it. Callers OR all
        /// three patterns together, so only which letters are included matters. Example: list [K,
        /// M, P] and letter m gives previous P and after K.
        /// </summary>
        private void Get_NextToPrevious(int nfc, string letter, ref string previous, ref string after)
        {
            try
            {
                previous = letter;
                after = letter;
                if (string.IsNullOrEmpty(letter))
                {
                    return;
                }
                // nfc 1 uses the ExCol list; every other value uses the InsName list.
                var cols = nfc == 1 ? accountExchCols : accountInsCols;
                if (cols == null)
                {
                    return;
                }
                var index = cols.IndexOf(letter.ToUpper());
                if (index < 0)
                {
                    return;
                }
                if (index + 1 <= cols.Count - 1)
                {
                    previous = cols[index + 1];
                }

                if (index - 1 >= 0 && index - 1 <= cols.Count - 1)
                {
                    after = cols[index - 1];
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }

        /// <summary>
        /// Returns the distinct values of the selected expression over AccountInfo, upper-cased,
        /// deduplicated ignoring case and sorted with the default string comparer. A result with no
        /// rows, or any exception, yields an empty list, and the exception is logged.
        /// </summary>
        public List<string> Get_List_Distinct(string col)
        {
            SQLiteDataReader reader;
            HashSet<string> hashset;
            List<string> obj;
            try
            {
                var command = NorenDbConstants.Select_Distinnct_From + col + ", 1, 1) AS " + NorenDbConstants.Column_0 + " FROM AccountInfo";
                reader = ExecuteReader(command);
                if (reader == null || !reader.HasRows)
                {
                    obj = new List<string>();
                    return obj;
                }
                var value = reader.GetOrdinal(NorenDbConstants.Column_0);
                hashset = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                while (reader.Read())
                {
                    var theStr = reader.GetString(value);
                    if (!string.IsNullOrEmpty(theStr))
                    {
                        hashset.Add(theStr.ToUpper());
                    }
                }
                obj = hashset.OrderBy(x => x).ToList();
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return new List<string>();
            }
            return obj;
        }
    }
}
