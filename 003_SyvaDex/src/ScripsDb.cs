/*
 * Stores scrip rows in a SQLite table and answers searches over them, returning live objects from
 * ScripsStore rather than raw rows. The constructor opens the connection and prepares one reusable
 * insert command, which InsertScrip fills for each scrip along with a sort rank from GetScripRank.
 * Most lookups build a SQL string from SqlLitedbCommands fragments, with most text values passed
 * through EscapeSql, and run it through ExecuteReader. They then hand the reader to
 * GetScripResult, which reads one token-key column and resolves each key through ScripsStore.
 * GetTokenSeg, FindScrip, FilterScrips and FilterScripsInList all build their SQL in the shared
 * _finalString builder, so calls to them must not overlap.
 */
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Globalization;
using System.Linq;
using System.Text;
using SyvaDex.UFT_Stores;
using static MilaBex.UFT_Convertor;
using System.Data.SQLite;

namespace SyvaDex
{
    /// <summary>
    /// Scrips db related methods
    /// </summary>
    public sealed partial class ScripsDb : SqlLiteDb
    {
        /// <summary>
        /// Prepared insert reused by every InsertScrip call. Its 16 unnamed parameters are filled
        /// by index, so their order must match both the placeholders of ScripInsert and the indexes
        /// used in InsertScrip. It stays null when the constructor fails to open the connection.
        /// </summary>
        SQLiteCommand _sqlCmdscrip;
        /// <summary>
        /// Each method that uses this builder clears it first, so text from an earlier query never
        /// carries into the next one.
        /// </summary>
        System.Text.StringBuilder _finalString;

        /// <summary>
        /// initialise the scrips db
        /// </summary>
        /// <param name="path">path of the db file</param>
        public ScripsDb(string path = "")
        {
            _finalString = new System.Text.StringBuilder();

            // Table creation and statement preparation happen only when OpenConnection reports
            // success. Otherwise _sqlCmdscrip stays null and InsertScrip cannot run.
            if (OpenConnection(path))
            {
                // SegmentCreate runs before the insert is prepared. SQLite compiles a prepared
                // statement against the schema as it stands, so any table the insert names must
                // already exist at that point.
                ExecuteNonQuery(SqlLitedbCommands.SegmentCreate);
                PrepareScripInsertCommand(); //for single place insert
            }

        }

        //single place insert
        public void PrepareScripInsertCommand()
        {
            // The command is bound to the shared sqlite_conn. Preparing it once means each
            // InsertScrip only swaps parameter values instead of parsing the SQL again.
            _sqlCmdscrip = new SQLiteCommand(SqlLitedbCommands.ScripInsert, sqlite_conn);

            // Parameters are positional: the first one added here is n[0] in InsertScrip, and so
            // on through n[15].
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //token exchange
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //exch
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //symbolname
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //unique key
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //trading symbol
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //companyname

            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //isin
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //segment
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //option type
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //instrument type

            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //strike
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //expiry

            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //rank
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //undtoken
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //expdate
            _sqlCmdscrip.Parameters.Add(new System.Data.SQLite.SQLiteParameter()); //strike and symbol and expdate logical sym

            _sqlCmdscrip.Prepare();

            CreateConnection(_sqlCmdscrip);
        }

        /// <summary>
        /// Writes one row per call. Null items and items lacking Exchange or Token are skipped
        /// silently, because the row key at n[0] is built from both of those fields.
        /// </summary>
        public void InsertScrip(MarketWatchItem i)
        {
            if (i == null) 
                return;
            if (string.IsNullOrEmpty(i.Exchange) || string.IsNullOrEmpty(i.Token))
                return;

            // ScripInfo is used without a null check, so every item that reaches this point must
            // carry scrip data.
            ScripData r = i.ScripInfo;

            // Strike text uses the scrip's own precision and invariant culture. For example,
            // strike 24000 with PreciPoints 2 gives "24000.00", and the same string goes into
            // n[10] and into the composite at n[15].
            string str = r.StrikePrice.ToString("F" + r.PreciPoints, CultureInfo.InvariantCulture);
            // Underlying key in exchange|token form, for example UndExchSeg "NSE" and UndToken
            // "123" give "NSE|123". The value is empty when the scrip has no underlying token.
            string _undEt = string.IsNullOrEmpty(r.UndToken) ? string.Empty : r.UndExchSeg + "|" + r.UndToken;
            string _expd;
            // A CE with a second-leg expiry stores that leg's date. Every other scrip stores its
            // leg-one date, and both are formatted with ExpiryDateFormat.
            if (r.OptionType == "CE" && !string.IsNullOrEmpty(r.Leg2ExpDate))
                _expd = UFT_Convertor.GetFormattedDate(r.Leg2ExpDate, ScripDBFields.ExpiryDateFormat);
            else
                _expd = UFT_Convertor.GetFormattedDate(r.Leg1ExpDate, ScripDBFields.ExpiryDateFormat);


            var n = _sqlCmdscrip.Parameters;

            // Row key, for example Exchange "NSE" and Token "123" give "NSE|123".
            n[0].Value = i.Exchange + "|" + i.Token;  //tokenseg
            n[1].Value = i.Exchange;
            n[2].Value = r.SymbolName;
            n[3].Value = r.UniqueKey;
            n[4].Value = i.Trading_Symbol;
            n[5].Value = r.CompanyName;

            n[6].Value = r.Isin;
            n[7].Value = r.MktIndicator;
            n[8].Value = r.OptionType;
            n[9].Value = r.InstrumentName;

            n[10].Value = str;
            n[11].Value = r.ExpiryDate;

            // The rank is computed at insert time, so ranks that depend on the clock reflect the
            // moment the row was written.
            n[12].Value = GetScripRank(i);
            n[13].Value = _undEt;
            n[14].Value = _expd;

            // Composite of option type, instrument name, formatted strike and raw ExpiryDate, for
            // example "CE|X|24000.00|" followed by the expiry text.
            n[15].Value = $"{r.OptionType}|{r.InstrumentName}|{str}|{r.ExpiryDate}";

            _sqlCmdscrip.ExecuteNonQuery();
        }

        /// <summary>
        /// give rank no to scrips, so as to sort the scrips when returning results
        /// expiry must be at nearest value, so higher value at lower rank
        /// </summary>
        /// <param name="i"></param>
        /// <returns></returns>
        public long GetScripRank(MarketWatchItem i)
        {
            // A null item ranks 0.
            if (i == null) 
                return 0;

            // NSE, BSE and CDE each have one fixed tier of 1, 2 or 3. Every other scrip on those
            // exchanges gets the current Unix millisecond time plus the same tier, a value far
            // larger, so the fixed tiers come first when sorted by ascending rank.
            if (i.Exchange == "NSE")
            {
                if (i.ScripInfo.InstrumentName == "EQT" || i.ScripInfo.InstrumentName == "INDEX")
                    return 1; //must be least value
                return GetTimestampFromEpoch() + 1;
            }
            else if (i.Exchange == "BSE")
            {
                // On BSE the tier depends on the token's first character rather than the
                // instrument name. Token must be non-empty here, which InsertScrip already
                // ensures.
                if (i.Token[0] == '5')
                    return 2;
                return GetTimestampFromEpoch() + 2;
            }
            else if (i.Exchange == "CDE")
            {
                if (i.ScripInfo.InstrumentName == "EQT" || i.ScripInfo.InstrumentName == "INDEX")
                    return 3;
                return GetTimestampFromEpoch() + 3;
            }

            // Scrips on all other exchanges rank by the milliseconds left until the leg-one
            // expiry, so nearer expiries get smaller ranks. For example, an expiry two days ahead
            // gives 172,800,000.
            if (!string.IsNullOrEmpty(i.ScripInfo.Leg1ExpDate))
            {
                long expiryNum = GetEpoch(i.ScripInfo.Leg1ExpDate) - GetTimestampFromEpoch();
                // An expiry in the past gives a negative difference, which gets a fixed offset
                // added. For example, one day past gives -86,400,000 + 315,460,000 = 229,060,000.
                if (expiryNum < 0)
                    expiryNum += 315460000;

                // An instrument name that starts with 'O' adds 9,000,000, so an option sorts after
                // a future with the same expiry. For example, 172,800,000 becomes 181,800,000.
                if (i.ScripInfo.InstrumentName[0] == 'O') //F or O
                    expiryNum += 9000000;

                return expiryNum;
            }

            // A scrip outside the three named exchanges that has no leg-one expiry ranks at the
            // current time plus 999,999,999. That is above the clock-based NSE/BSE/CDE ranks taken
            // at the same moment.
            return GetTimestampFromEpoch() + 999999999; //anything else
        }

        //get unix timestamp
        private long GetTimestampFromEpoch()
        {
            // Milliseconds since the Unix epoch. The unit matches GetEpoch, so their difference in
            // GetScripRank is also in milliseconds.
            return DateTimeOffset.Now.ToUnixTimeMilliseconds();
        }

        /// <summary>
        /// Runs ScripDeleteAll through a short-lived command on the shared connection. The prepared
        /// insert is left in place for reloading rows afterwards.
        /// </summary>
        public void DeleteAllScripsFromDb()
        {
            using SQLiteCommand cmd = new SQLiteCommand(SqlLitedbCommands.ScripDeleteAll, sqlite_conn);
            cmd.ExecuteNonQuery();
        }

        //get epoch value
        private long GetEpoch(string expDate)
        {
            // Convert.ToDateTime parses with the current culture and throws FormatException on
            // text it cannot read. Casting to DateTimeOffset treats a local or unspecified result
            // as local time, so the epoch depends on the machine's time zone.
            return ((DateTimeOffset)Convert.ToDateTime(expDate.ToString())).ToUnixTimeMilliseconds();
        }

        //doubles single quotes so that search text cannot break out of sql literals
        internal static string EscapeSql(string value)
        {
            // A null value is returned as null, and for example O'Neil becomes O''Neil. Only
            // single quotes change; every other character passes through as written.
            return value?.Replace("'", "''");
        }

        /// <summary>
        /// Turns a reader into a list. It reads the string column named by field from each row; for
        /// the AsMarketWatchItem column it resolves each key to a store object or its ScripInfo,
        /// and for any other column it keeps the raw non-empty strings.
        /// </summary>
        public List<object> GetScripResult(SQLiteDataReader rdr, string field, bool limitto3k, bool scripinfoOnly)
        {
            List<object> items = new List<object>();

            // A null reader or one with no rows gives an empty list, never null.
            if (rdr == null || !rdr.HasRows)
                return items;

            string token;
            MarketWatchItem item = null;
            // GetOrdinal throws when the query did not select the requested column.
            int ordToken = rdr.GetOrdinal(field);

            bool isWatch = field == ScripDBFields.AsMarketWatchItem;

            while (rdr.Read())
            {
                token = rdr.GetString(ordToken);

                if (isWatch) //default so check this field first
                {
                    // Keys that ScripsStore does not know are dropped, so the list can be shorter
                    // than the row count.
                    item = ScripsStore.GetByTokenKey(token);
                    if (item != null)
                    {
                        if (scripinfoOnly)
                            items.Add(item.ScripInfo);
                        else
                            items.Add(item);
                    }
                }
                else if (!string.IsNullOrEmpty(token))
                {
                    items.Add(token);
                }

                // The cap is checked after adding, so a capped call keeps up to 3001 items.
                if (limitto3k && items.Count > 3000)
                    break;
            }

            return items;
        }

        /// <summary>
        /// Builds a free-text search from one to five terms. The first term is matched either as a
        /// strike, when it reads as a positive number, or against token and symbol name. Each
        /// further term adds an instrument-name match, and an expiry prefix can narrow the result.
        /// </summary>
        public List<object> GetScrips(string searchtext, string segment, bool limitto3k, string expPrefix, bool scripinfo, bool isGBL)
        {
            string[] searchparam = null;
            string _searchAll = string.Empty;
            bool isNumeric = false;

            searchtext = EscapeSql(searchtext);

            // With isGBL the whole text is kept as a single term, so spaces inside it do not
            // create extra terms.
            if(isGBL)
            {
                searchparam = new string[1];
                searchparam[0] = searchtext;
            }
            else
            {
                // Splitting is on single spaces, so a doubled space yields an empty term that
                // still adds a clause.
                searchparam = searchtext.Split(' ');    
            }
           
            if (searchparam == null || searchparam.Length == 0) 
                return null;

            // More than five terms returns null and runs no query.
            if(searchparam.Length > 0 && searchparam.Length <=5)
            {
                if (string.IsNullOrEmpty(segment) || segment == ExchangePref.AllExchs)
                    _searchAll = SqlLitedbCommands.ScripSearchWhere;
                else
                    _searchAll = SqlLitedbCommands.ScripSearchWhere + segment + SqlLitedbCommands.AndClause;
                
                // isIntl comes from the segment when one is given. expPrefix is consulted only
                // when segment is empty.
                bool isIntl = false;
                if(!string.IsNullOrEmpty(segment))
                {
                    if (segment.Contains("NSE") || segment.Contains("BSE") || segment.Contains("CDE"))
                        isIntl = true;
                }
                else if(!string.IsNullOrEmpty(expPrefix))
                {
                    if(expPrefix.Contains("NSE") || expPrefix.Contains("BSE") || expPrefix.Contains("CDE")) 
                        isIntl= true;
                }

                // Only the first term decides between the strike search and the text search.
                double searchValue = GetDoubleValue(searchparam[0]);
                if(searchValue > 0)
                {
                    isNumeric = true;
                    if(isIntl)
                    {
                        // Here the strike term is used exactly as typed, for example "24000.50".
                        _searchAll = _searchAll + SqlLitedbCommands.StrikeSearchIntl + searchparam[0] + SqlLitedbCommands.LikeClose;
                    }
                    else
                    {
                        // Here the strike is rewritten from the parsed double with current-culture
                        // ToString. For example, "24000.00" becomes "24000".
                        string str = searchValue.ToString();
                        _searchAll = _searchAll + SqlLitedbCommands.StrikeSearch + str + SqlLitedbCommands.LikeClose;
                    }
                }
                else
                {
                    _searchAll = $"{_searchAll}{SqlLitedbCommands.TokenSearch}{searchparam[0]}{SqlLitedbCommands.OrSymbolNameLike}{searchparam[0]}{SqlLitedbCommands.LikeClose}";
                }

                // For example, "NIFTY FUT" matches NIFTY against token or symbol name and adds one
                // instrument group for FUT.
                for (int i = 1; i < searchparam.Length; i++)
                {
                    _searchAll = _searchAll + SqlLitedbCommands.OrInstrumentLike + searchparam[i] + SqlLitedbCommands.GroupClose;
                }
            }
            else
            {
                return null;
            }

            if(!string.IsNullOrEmpty(expPrefix))
            {
                // expPrefix is inserted as given, not passed through EscapeSql, so callers supply
                // it as finished SQL text.
                _searchAll = _searchAll + SqlLitedbCommands.AndClause + expPrefix + SqlLitedbCommands.ExpPrefixClose;
            }

            if(!isNumeric)
            {
                //reorder the results from shortest token length to longest
                _searchAll = _searchAll.Replace(SqlLitedbCommands.OrderWhereFrom, SqlLitedbCommands.OrderWhereTo);

                // A second copy of the query with its exchange filter replaced becomes the other
                // half of the union built next.
                string symlogic = _searchAll.Replace(SqlLitedbCommands.ExchangeFilterFrom, SqlLitedbCommands.ExchangeFilterTo);
                
                // Text searches join both queries in one union, so matches from either filter come
                // back in a single reader.
                string sql = $"{SqlLitedbCommands.UnionSearchStart}{_searchAll}{SqlLitedbCommands.UnionSearchMiddle}{symlogic}{SqlLitedbCommands.UnionSearchEnd}";

                List<object> items = GetScripResult(ExecuteReader(sql), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo); 
                if(items == null)
                    items = new List<object>();
                return items;
            }

            // Numeric searches skip the union and only get ScripSearchAll_OrderBy appended.
            _searchAll += SqlLitedbCommands.ScripSearchAll_OrderBy;

            return GetScripResult(ExecuteReader(_searchAll), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo); 
        }

        /// <summary>
        /// Uses the same one-to-five-term rules as GetScrips but has no strike or isGBL handling.
        /// The first term is matched by symbol, then by token, and ScripSearchAllWhere is used when
        /// no segment is given.
        /// </summary>
        public List<object> SearchScrips(string searchtext, string segment, bool limitto3k, string expPrefix, bool scripinfo)
        {
            string[] searchparam = null;
            string _searchAll = string.Empty;

            searchtext = EscapeSql(searchtext);
            searchparam = searchtext.Split(' ');

            if (searchparam.Length > 0 && searchparam.Length <= 5)
            {
                if (string.IsNullOrEmpty(segment) || segment == ExchangePref.AllExchs)
                    _searchAll = SqlLitedbCommands.ScripSearchAllWhere;
                else
                    _searchAll = SqlLitedbCommands.ScripSearchWhere + segment + SqlLitedbCommands.AndClause;

                // Only the first term is compared with symbol and token. Later terms go to the
                // instrument-name groups below.
                _searchAll = _searchAll + SqlLitedbCommands.SymbolSearch + searchparam[0] + SqlLitedbCommands.OrTokenLike + searchparam[0] + SqlLitedbCommands.LikeClose;

                for (int i = 1; i < searchparam.Length; i++)
                {
                    _searchAll = _searchAll + SqlLitedbCommands.OrInstrumentLike + searchparam[i] + SqlLitedbCommands.GroupClose;
                }
            }
            else
            {
                return null;
            }

            if (!string.IsNullOrEmpty(expPrefix))
            {
                _searchAll = _searchAll + SqlLitedbCommands.AndClause + expPrefix + SqlLitedbCommands.ExpPrefixClose;
            }

            _searchAll += SqlLitedbCommands.SymbolSearchOrderBy;

            return GetScripResult(ExecuteReader(_searchAll), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo);
        }

        /// <summary>
        /// Steps from startItem to its neighbour among all scrips whose symbol name equals token,
        /// in TokenSearchOrderBy order.
        /// </summary>
        internal MarketWatchItem ScanScrip(string token, MarketWatchItem startItem, bool scanForward)
        {
            List<object> items = new List<object>();
         
            if (startItem == null)
                return null;

            if (string.IsNullOrWhiteSpace(startItem.ScripInfo.SymbolName))
                return null;

            if (string.IsNullOrEmpty(token))
                return null;

            // The token argument is compared with the symbol name column.
            string str = SqlLitedbCommands.ScripSearchWhere + SqlLitedbCommands.SymbolNameIs + EscapeSql(token);
            str += SqlLitedbCommands.TokenSearchOrderBy;

            // The result is capped at 3001, so a neighbour beyond that point is never found.
            items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);

            if (items == null || items.Count == 0)
                return null;

            try
            {
                // IndexOf uses MarketWatchItem equality, so startItem has to match the object
                // GetByTokenKey returned for that row.
                int indx = items.IndexOf(startItem);
                if (indx < 0)
                    return null;


                int targetIdx;
                // Forward moves to the earlier list position. For example, startItem at index 4
                // gives index 3 forward and index 5 backward.
                if (scanForward)
                    targetIdx = indx - 1;
                else
                    targetIdx = indx + 1;


                // At either end of the list the result is null; there is no wrap-around.
                if (targetIdx < 0) 
                    return null;

                if (targetIdx > items.Count - 1) 
                    return null;

                return items[targetIdx] as MarketWatchItem;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return null;
            }
        }

        /// <summary>
        /// Same stepping as the MarketWatchItem overload. Here the list holds ScripInfo objects, so
        /// startItem is matched against those.
        /// </summary>
        internal ScripData ScanScrip(string token, ScripData startItem, bool scanForward)
        {
            List<object> items = new List<object>();

            if (startItem == null)
                return null;

            if (string.IsNullOrWhiteSpace(startItem.SymbolName))
                return null;

            if (string.IsNullOrEmpty(token))
                return null;

            string str = SqlLitedbCommands.ScripSearchWhere + SqlLitedbCommands.SymbolNameIs + EscapeSql(token);
            str += SqlLitedbCommands.TokenSearchOrderBy;

            // scripinfoOnly is true, which makes the list hold ScripData so the final cast
            // succeeds.
            items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, true);

            if (items == null || items.Count == 0) 
                return null;

            try
            {
                int indx = items.IndexOf(startItem);
                if (indx < 0) 
                    return null;


                int targetIdx;
                if (scanForward)
                    targetIdx = indx - 1;
                else
                    targetIdx = indx + 1;

                if (targetIdx < 0) 
                    return null;

                if (targetIdx > items.Count - 1)
                    return null;

                return items[targetIdx] as ScripData;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
                return null;
            }
        }

        public List<object> ScanScripByInstrument(string searchtext, string segment, bool limitto3k, string expPrefix, bool scripinfo)
        {
            string str = string.Empty;
            // Empty text returns null rather than an empty list.
            if (string.IsNullOrEmpty(searchtext))
                return null;

            if (string.IsNullOrEmpty(segment) || segment == ExchangePref.AllExchs)
            {
                str = SqlLitedbCommands.ScripSearchWhere;
            }
            else
            {
                str = SqlLitedbCommands.ScripSearchWhere + segment + SqlLitedbCommands.AndClause;
            }

            // Matches the escaped text against instrument name inside a LIKE fragment.
            str = str + SqlLitedbCommands.InstrumentSearch + EscapeSql(searchtext) + SqlLitedbCommands.LikeClose;

            if (!string.IsNullOrEmpty(expPrefix))
            {
                str = str + SqlLitedbCommands.AndClause + expPrefix + SqlLitedbCommands.ExpPrefixClose;
            }

            str += SqlLitedbCommands.InstrumentSearchOrderBy;
            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo);
        }

        /// <summary>
        /// Searches by token or key. With a single segment, the exchange part is taken from the
        /// segment string and prefixed, so a bare token becomes an exchange|token match.
        /// </summary>
        public List<object> GetScrips(string searchtext, string segment, bool limitto3k, bool startWith, string expPrefix, bool scripinfo, string vcsdTarget)
        {
            searchtext = EscapeSql(searchtext);

            string bufferClause = string.Empty;
            string str = searchtext;

            // Any value other than "Token" selects ScripSearchTargetOrderBy further down.
            if (string.IsNullOrEmpty(vcsdTarget))
               vcsdTarget = "Token";

            //wrap searchtext with segment token in case of nse as search exact token
            if (string.IsNullOrEmpty(segment) || segment == ExchangePref.AllExchs)
            {
                bufferClause = SqlLitedbCommands.ScripSearchNotBlank; //search every seg + token 
            }
            else
            {
                try
                {
                    // Takes the text between the first and second Delimiter in segment. For
                    // example, if that text is NSE and the search is 123, str becomes "NSE|123".
                    int seg_Index1 = segment.IndexOf(SqlLitedbCommands.Delimiter);
                    int seg_Index2 = segment.IndexOf(SqlLitedbCommands.Delimiter, seg_Index1 + 1);
                    var bufferSegment = segment.Substring(seg_Index1 + 1, seg_Index2 - (seg_Index1 + 1));

                    str = bufferSegment + "|" + searchtext;
                }
                catch (Exception ex) { UFT_Helper.LogException(ex); }


                bufferClause = SqlLitedbCommands.ScripSearchNotBlank + segment + SqlLitedbCommands.AndClause; //search within single seg
            }

            // Only the first two words are used: the first against target or symbol, the second
            // against the key.
            string[] splitstr = searchtext.Split(' ');
            if (splitstr.Length > 1)
            {
                if (startWith)
                    bufferClause += string.Format($"{SqlLitedbCommands.TargetLikeStart}{splitstr[0]}{SqlLitedbCommands.TargetLikeMiddle}{splitstr[0]}{SqlLitedbCommands.OrKeyLike}{splitstr[1]}{SqlLitedbCommands.GroupClose}"); //startwith search
                else
                    bufferClause += string.Format($"{SqlLitedbCommands.TargetLikeStart}{splitstr[0]}{SqlLitedbCommands.TargetLikeMiddle}{splitstr[0]}{SqlLitedbCommands.OrSymbolNameLike}{splitstr[0]}{SqlLitedbCommands.OrKeyLike}{splitstr[1]}{SqlLitedbCommands.GroupClose}");
            }
            else
            {
                // The single-word path compares both the raw text and the exchange-prefixed str.
                if (startWith)
                    bufferClause += string.Format($"{SqlLitedbCommands.TargetLikeStart}{searchtext}{SqlLitedbCommands.TargetLikeMiddle}{str}{SqlLitedbCommands.LikeClose}"); //startwith search
                else
                    bufferClause += string.Format($"{SqlLitedbCommands.TargetLikeStart}{searchtext}{SqlLitedbCommands.TargetLikeMiddle}{str}{SqlLitedbCommands.OrSymbolNameLike}{searchtext}{SqlLitedbCommands.LikeClose}");
            }

            if(!string.IsNullOrEmpty(expPrefix))
            {
                bufferClause = bufferClause + SqlLitedbCommands.AndClause + expPrefix + SqlLitedbCommands.ExpPrefixClose;
            }

            if(vcsdTarget == "Token")
            {
                bufferClause += SqlLitedbCommands.ScripSearchTokenOrderBy;
            }   
            else
            {
                bufferClause += SqlLitedbCommands.ScripSearchTargetOrderBy;
            }

            return GetScripResult(ExecuteReader(bufferClause), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo);
        }

        /// <summary>
        /// Same segment prefixing as the GetScrips overload above, but the match is on trading
        /// symbol and the order is TradingSymbolOrderBy.
        /// </summary>
        public List<object> GetScripsStartWith(string searchtext, string segment, bool limitto3k, string expPrefix, bool scripinfo)
        {
            searchtext = EscapeSql(searchtext);

            string bufferClause = string.Empty;
            string str = searchtext;

            if (string.IsNullOrEmpty(segment) || segment == ExchangePref.AllExchs)
            {
                bufferClause = SqlLitedbCommands.ScripSearchNotBlank;
            }
            else
            {
                try
                {
                    int seg_Index1 = segment.IndexOf(SqlLitedbCommands.Delimiter);
                    int seg_Index2 = segment.IndexOf(SqlLitedbCommands.Delimiter, seg_Index1 + 1);
                    // On failure str keeps the bare text, as in the overload above.
                    str = segment.Substring(seg_Index1 + 1, seg_Index2 - (seg_Index1 + 1)) + "|" + searchtext;
                }
                catch (Exception ex) { UFT_Helper.LogException(ex); }

                bufferClause = SqlLitedbCommands.ScripSearchNotBlank + segment + SqlLitedbCommands.AndClause;
            }

            bufferClause += string.Format($"{SqlLitedbCommands.TradingSymbolLikeStart}{searchtext}{SqlLitedbCommands.TargetLikeMiddle}{str}{SqlLitedbCommands.LikeClose}");

            if (!string.IsNullOrEmpty(expPrefix))
            {
                bufferClause = bufferClause + SqlLitedbCommands.AndClause + expPrefix + SqlLitedbCommands.ExpPrefixClose;
            }

            bufferClause += SqlLitedbCommands.TradingSymbolOrderBy;

            return GetScripResult(ExecuteReader(bufferClause), ScripDBFields.AsMarketWatchItem, limitto3k, scripinfo);
        }

        /// <summary>
        /// search through expiry value and symbol
        /// </summary>
        public List<object> ScanScripByExpiry(string searchMatch, string searchtext)
        {
            // Blank searchtext returns null, while an empty searchMatch is still allowed.
            if (string.IsNullOrWhiteSpace(searchtext))
                return null;

            string str = $"{SqlLitedbCommands.ExpirySearchStart}{EscapeSql(searchMatch)}{SqlLitedbCommands.ExpirySearchSymbol}{EscapeSql(searchtext)}{SqlLitedbCommands.ExpirySearchEnd}";

            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);           
        }

        public List<object> GetScripsByTokenMatch(string token, bool scripinfo)
        {
            if (string.IsNullOrEmpty(token))
                return new List<object>();

            // Matches on token, unlike GetScripsByToken, which matches on symbol name.
            string str = SqlLitedbCommands.ScripSearchWhere + SqlLitedbCommands.TokenSearch + EscapeSql(token) + SqlLitedbCommands.TokenMatchOrderBy;
            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, scripinfo);
        }

        public List<object> GetScripsByToken(string token, bool scripinfo)
        {
            if (string.IsNullOrEmpty(token))
                return new List<object>();

            // Despite the parameter name, the value is compared with symbol name.
            string str = SqlLitedbCommands.ScripSearchWhere + SqlLitedbCommands.SymbolNameIs + EscapeSql(token) + SqlLitedbCommands.TokenSearchOrderBy;
            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, scripinfo);
        }

        public List<object> GetScripsFromInstrumentName(string scripKey)
        {
            if (string.IsNullOrEmpty(scripKey))
                return new List<object>();

            // Compares scripKey with the token-segment column.
            string str = SqlLitedbCommands.ScripSearchWhere + SqlLitedbCommands.TokenSegEquals + EscapeSql(scripKey) + SqlLitedbCommands.KeySearchOrderBy;
            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
        }

        /// <summary>
        /// Reads one string column from any query. A limit of -1 means no cap; otherwise reading
        /// stops once the count exceeds limit, leaving up to limit + 1 values.
        /// </summary>
        public List<object> GetColumnValues(string query, string column, int limit)
        {
            List<object> items = new List<object>();

            if (string.IsNullOrWhiteSpace(query))
                return items;

            SQLiteDataReader rdr = ExecuteReader(query);
            if (rdr == null)
                return items;

            if (!rdr.HasRows)
                return items;

            while (rdr.Read())
            {
                // The cast throws for a value that is not a string.
                string value = (string)rdr[column];
                if (value != null)
                    items.Add(value);

                if (limit != -1 && items.Count > limit)
                    break;
            }

            return items;
        }

        /// <summary>
        /// Uses bound parameters, so values need no quote escaping. Any exception is logged and the
        /// dates gathered so far are returned.
        /// </summary>
        public List<string> GetExpiryDates(string exchange, string symbol, string instrument, string optionType)
        {
            List<string> expiries = new List<string>();
            try
            {
                string command = SqlLitedbCommands.ExpiriesSelect;
                // The option-type parameter is added only when its filter text is added, so the
                // two stay matched.
                if (!string.IsNullOrEmpty(optionType))
                    command += SqlLitedbCommands.OptionTypeParamFilter;
                command += SqlLitedbCommands.ExpiriesEnd;

                using SQLiteCommand cmd = new SQLiteCommand(command, sqlite_conn);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamExchange, exchange);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamSymbol, symbol);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamInstrument, instrument);
                if (!string.IsNullOrEmpty(optionType))
                    cmd.Parameters.AddWithValue(ScripDBFields.ParamOptionType, optionType);

                using SQLiteDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    // The expiry is taken from the first selected column.
                    expiries.Add(rdr.GetString(0));
                }
                return expiries;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return expiries;
        }

        /// <summary>
        /// Returns distinct strikes as text formatted to the scrip's precision, using bound
        /// parameters.
        /// </summary>
        public List<string> GetStrikePrices(string exchange, string symbol, string instrument, string expiry, string optionType)
        {
            List<string> strikes = new List<string>();
            try
            {
                using SQLiteCommand cmd = new SQLiteCommand(SqlLitedbCommands.StrikesSelect, sqlite_conn);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamExchange, exchange);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamSymbol, symbol);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamInstrument, instrument);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamExpiry, expiry);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamOptionType, optionType);

                using SQLiteDataReader rdr = cmd.ExecuteReader();
                try
                {
                    string format = null;
                    while (rdr.Read())
                    {
                        // The format is fixed from the first row and reused for every later row.
                        // For example, PreciPoints 2 gives "F2", so 24000 becomes "24000.00".
                        if (string.IsNullOrEmpty(format))
                        {
                            // Column index 1 must hold the token key. If ScripsStore does not know
                            // it, DefaultStrikeFormat is used.
                            MarketWatchItem item = ScripsStore.GetByTokenKey(rdr.GetString(1));
                            if (item == null)
                                format = ScripDBFields.DefaultStrikeFormat;
                            else
                                format = "F" + item.ScripInfo.PreciPoints;
                        }

                        // Any read or parse failure ends the loop, and the strikes gathered so far
                        // are returned.
                        double strike = GetDoubleValue(rdr[ScripDBFields.StrikePrice].ToString());
                        strikes.Add(strike.ToString(format, CultureInfo.InvariantCulture));
                    }
                }
                catch
                {
                }
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return strikes;
        }

        /// <summary>
        /// The expiry filter text and its parameter are added together or not at all. Errors are
        /// logged and the partial list is returned.
        /// </summary>
        public List<string> GetOptionTypes(string exchange, string symbol, string instrument, string expiry)
        {
            List<string> optionTypes = new List<string>();
            try
            {
                string command = SqlLitedbCommands.OptionTypesSelect;
                if (!string.IsNullOrEmpty(expiry))
                    command += SqlLitedbCommands.ExpiryParamFilter;
                command += SqlLitedbCommands.ScripFilterEnd;

                using SQLiteCommand cmd = new SQLiteCommand(command, sqlite_conn);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamExchange, exchange);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamSymbol, symbol);
                cmd.Parameters.AddWithValue(ScripDBFields.ParamInstrument, instrument);
                if (!string.IsNullOrEmpty(expiry))
                    cmd.Parameters.AddWithValue(ScripDBFields.ParamExpiry, expiry);

                using SQLiteDataReader rdr = cmd.ExecuteReader();
                while (rdr.Read())
                {
                    optionTypes.Add(rdr.GetString(0));
                }
                return optionTypes;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
            return optionTypes;
        }

        /// <summary>
        /// Empty exchange returns null. A query with no rows returns an empty list.
        /// </summary>
        public List<string> GetSymbols(string exchange)
        {
            List<string> symbols = new List<string>();
            if (string.IsNullOrEmpty(exchange))
                return null;

            string str = SqlLitedbCommands.SymbolsSelect + EscapeSql(exchange) + SqlLitedbCommands.SymbolsEnd;
            SQLiteDataReader rdr = ExecuteReader(str);
            if (rdr == null)
                return symbols;

            if (!rdr.HasRows)
                return symbols;

            while (rdr.Read())
            {
                // Empty symbol names are skipped.
                string symbol = (string)rdr[ScripDBFields.SymbolName];
                if (!string.IsNullOrEmpty(symbol))
                    symbols.Add(symbol);
            }

            return symbols;
        }

        public List<string> GetStrikePrices(string exchange, string symbol, string expiry)
        {
            List<string> strikes = new List<string>();

            string command = SqlLitedbCommands.StrikeListSelect;
            // Built by string concatenation, with exchange, symbol and expiry each passed through
            // EscapeSql.
            command += $"{SqlLitedbCommands.ExchangeEquals}{EscapeSql(exchange)}{SqlLitedbCommands.SymbolNameEquals}{EscapeSql(symbol)}{SqlLitedbCommands.ExpiryEquals}{EscapeSql(expiry)}{SqlLitedbCommands.Delimiter}";
            command += SqlLitedbCommands.StrikeListOrderBy;

            SQLiteDataReader rdr = ExecuteReader(command);
            if (rdr == null)
                return strikes;

            if (!rdr.HasRows)
                return strikes;

            try
            {
                string format = null;
                while (rdr.Read())
                {
                    if (string.IsNullOrEmpty(format))
                    {
                        // The format is taken from the first row's token key, falling back to
                        // DefaultStrikeFormat when the key is unknown.
                        MarketWatchItem item = ScripsStore.GetByTokenKey(rdr[ScripDBFields.AsMarketWatchItem] as string);
                        if (item != null)
                            format = "F" + item.ScripInfo.PreciPoints;
                        else
                            format = ScripDBFields.DefaultStrikeFormat;
                    }

                    double strike = GetDoubleValue(rdr[ScripDBFields.StrikePrice].ToString());
                    strikes.Add(strike.ToString(format, CultureInfo.InvariantCulture));
                }
            }
            catch
            {
            }

            return strikes;
        }

        /// <summary>
        /// Resolves a scrip description to its exchange|token key, which is returned only when
        /// exactly one row matches.
        /// </summary>
        public string GetTokenSeg(string exchange, string series, string symbol, string instrument, string optionType, string tradingSymbol, string strike = null, string expiry = null)
        {
            string tokenSeg = string.Empty;

            // A symbol that parses as a positive number is taken to be a token, so no query runs.
            // For example, "NSE" and "123" return "NSE|123".
            if (GetDoubleValue(symbol) > 0)
                return exchange + "|" + symbol;

            // Clears the builder shared with FindScrip and the filter methods.
            _finalString.Clear();
            _finalString.Append($"{SqlLitedbCommands.ScripSelectByExchange}{EscapeSql(exchange)}{SqlLitedbCommands.Delimiter}");

            if (!string.IsNullOrWhiteSpace(series))
            {
                _finalString.Append($"{SqlLitedbCommands.AndSeries}{EscapeSql(series)}{SqlLitedbCommands.Delimiter}");
            }

            _finalString.Append($"{SqlLitedbCommands.AndSymbolName}{EscapeSql(symbol)}{SqlLitedbCommands.Delimiter}");

            if (!string.IsNullOrEmpty(instrument))
            {
                _finalString.Append($"{SqlLitedbCommands.AndInstrument}{EscapeSql(instrument)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(optionType))
            {
                _finalString.Append($"{SqlLitedbCommands.AndOptionType}{EscapeSql(optionType)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(tradingSymbol))
            {
                _finalString.Append($"{SqlLitedbCommands.AndTradingSymbol}{EscapeSql(tradingSymbol)}{SqlLitedbCommands.Delimiter}");
            }

            // A strike is compared as a number: callers pass "24000" as well as "24000.00".
            if (!string.IsNullOrEmpty(strike))
                _finalString.Append(SqlLitedbCommands.StrikeParamFilter);

            if (!string.IsNullOrEmpty(expiry))
                _finalString.Append(SqlLitedbCommands.ExpiryParamFilter);

            using SQLiteCommand cmd = new SQLiteCommand(_finalString.ToString(), sqlite_conn);
            // Both parameters are bound on every call. They only take effect where the filter text
            // above refers to them.
            cmd.Parameters.AddWithValue(ScripDBFields.ParamStrike, GetDoubleValue(strike));
            cmd.Parameters.AddWithValue(ScripDBFields.ParamExpiry, expiry);
            using SQLiteDataReader rdr = cmd.ExecuteReader();

            if (rdr == null) 
                return tokenSeg;

            if (!rdr.HasRows) 
                return tokenSeg;

            // Zero rows return an empty string, and so does a second row, so an ambiguous
            // description never yields a key.
            int rows = 0;
            while (rdr.Read())
            {
                rows++;
                if (rows > 1)
                    return string.Empty;

                tokenSeg = (string)rdr[ScripDBFields.AsMarketWatchItem];
            }

            return tokenSeg;
        }

        /// <summary>
        /// Returns the first item whose token segment equals scripKey, or its ScripInfo when
        /// requested.
        /// </summary>
        public object GetOneScripItemFromKey(string scripKey, bool getScripInfoOnly)
        {
            List<object> items = GetScripsFromInstrumentName(scripKey); //scripKey = key
            if (items != null && items.Count > 0)
            {
                if (getScripInfoOnly)
                    return ((MarketWatchItem)items[0]).ScripInfo;
                else
                    return items[0];
            }

            return null;
        }

        /// <summary>
        /// Reads the IndexTokenSeg column rather than AsMarketWatchItem, under the 3001 cap.
        /// </summary>
        internal List<object> GetIndices()
        {
            return GetScripResult(ExecuteReader(SqlLitedbCommands.GetIndexItems), ScripDBFields.IndexTokenSeg, true, false);
        }

        internal List<object> GetExchItems()
        {
            return GetScripResult(ExecuteReader(SqlLitedbCommands.GetExchsItems), ScripDBFields.IndexTokenSeg, true, false);
        }

        internal List<object> GetRankMatchedScrips(string expPrefix, string symbol)
        {
            if (string.IsNullOrEmpty(expPrefix))
                return null;

            if (string.IsNullOrEmpty(symbol))
                return null;

            // expPrefix goes in unescaped as SQL text, while symbol is escaped.
            string command = string.Format($"{SqlLitedbCommands.ScripsearchSymbolRanked}{expPrefix}{SqlLitedbCommands.RankedSymbol}{EscapeSql(symbol)}{SqlLitedbCommands.Delimiter}");
            // Ascending rank puts the fixed tiers from GetScripRank first and returns at most 15
            // rows.
            command += " order by Rank asc limit 15";
            return GetScripResult(ExecuteReader(command), ScripDBFields.RankedTokenSeg, true, false);
        }

        public List<object> GetMatchedScrips(string exchange, string symbol, string expiry, string[] instruments)
        {
            string str = string.Empty;

            if (string.IsNullOrEmpty(exchange)) 
                return null;

            if (string.IsNullOrEmpty(symbol)) 
                return null;

            if (string.IsNullOrEmpty(expiry))
                return null;

            // Exactly two instrument names are required, one for each union branch below.
            if (instruments == null || instruments.Length != 2)
                return null;

            exchange = EscapeSql(exchange);
            symbol = EscapeSql(symbol);
            expiry = EscapeSql(expiry);

            // A union of three selects: symbol with expiry, then each of the two instruments with
            // the same expiry.
            str = string.Format($"{SqlLitedbCommands.ScripSelectByExchange}{exchange}{SqlLitedbCommands.SymbolNameEquals}{symbol}{SqlLitedbCommands.ExpiryFilter}{expiry}{SqlLitedbCommands.MatchClose}");
            str += string.Format($"{SqlLitedbCommands.UnionMatchStart}{exchange}{SqlLitedbCommands.SymbolNameEquals}{symbol}{SqlLitedbCommands.InstrumentFilter}{EscapeSql(instruments[0])}{SqlLitedbCommands.ExpiryFilter}{expiry}{SqlLitedbCommands.Delimiter}");
            str += SqlLitedbCommands.UnionAll;
            str += string.Format($"{SqlLitedbCommands.UnionMatchStart}{exchange}{SqlLitedbCommands.SymbolNameEquals}{symbol}{SqlLitedbCommands.InstrumentFilter}{EscapeSql(instruments[1])}{SqlLitedbCommands.ExpiryFilter}{expiry}{SqlLitedbCommands.Delimiter}");
            str += SqlLitedbCommands.MatchEnd;

            return GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
        }

        internal MarketWatchItem GetMarketScrip(ScripData scrip)
        {
            if (scrip == null)
                return null;

            string str = string.Empty;
            // An instrument name with InstrumentPrefix is looked up by exchange and symbol; any
            // other is looked up by its exact exchange|token key.
            if (scrip.InstrumentName.StartsWith(ScripDBFields.InstrumentPrefix))
            {
                str = string.Format(SqlLitedbCommands.ScripByExchangeSymbol, EscapeSql(scrip.Exchange), EscapeSql(scrip.SymbolName));
            }
            else
            {
                string tokenSeg = scrip.Exchange + "|" + scrip.Token;
                str = string.Format(SqlLitedbCommands.ScripByTokenSeg, EscapeSql(tokenSeg));
            }

            List<object> items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
            if (items == null || items?.Count == 0)
                return null;

            return items[0] as MarketWatchItem;
        }

        /// <summary>
        /// The address argument is compared with trading symbol.
        /// </summary>
        internal MarketWatchItem GetMarketScrip(string segment, string symbol, string address)
        {
            string str = string.Format($"{SqlLitedbCommands.ScripSelect}{SqlLitedbCommands.ExchangeEquals}{EscapeSql(segment)}{SqlLitedbCommands.Delimiter}{SqlLitedbCommands.AndSymbolName}{EscapeSql(symbol)}{SqlLitedbCommands.Delimiter}{SqlLitedbCommands.AndTradingSymbol}{EscapeSql(address)}{SqlLitedbCommands.Delimiter}{SqlLitedbCommands.MktIndicatorFilter}{SqlLitedbCommands.MarketScripLimit}");
            List<object> items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
            if (items == null || items?.Count == 0)
                return null;

            return items[0] as MarketWatchItem;
        }

        /// <summary>
        /// Gathers related scrips from four sources in order: store peers, then two SQL queries,
        /// appended without removing repeats.
        /// </summary>
        internal List<MarketWatchItem> GetScripsWithCorrespondingComparable(MarketWatchItem scrip)
        {
            if (scrip == null)
                return null;

            List<MarketWatchItem> matchedScrips = new List<MarketWatchItem>();

            string segment = scrip.Exchange;

            // For exchanges that IsEqtInteropExch accepts, peers come from ScripsStore by the
            // scrip's UniqueKey.
            if(ExchangePref.IsEqtInteropExch(scrip.Exchange))
            {
                var eqt = ScripsStore.GetPeers(scrip.ScripInfo.UniqueKey);
                if(eqt!=null)
                    matchedScrips.AddRange(eqt);
            }
            else if(scrip.Exchange == ExchAbbr.NFO || scrip.Exchange == ExchAbbr.BFO)
            {
                // For NFO and BFO, peers are those of the underlying, and nothing is added when
                // there is no underlying.
                var undscrip = scrip.UndScrip;
                if (undscrip != null)
                {
                    var futscrip = ScripsStore.GetPeers(undscrip.ScripInfo.UniqueKey);
                    if (futscrip != null)
                        matchedScrips.AddRange(futscrip);
                }
            }

            // Cash exchanges map to their derivative segment, so both SQL queries below search NFO
            // or BFO for an NSE or BSE scrip.
            if(segment == ExchAbbr.NSE)
                segment = ExchAbbr.NFO;
            else if(segment == ExchAbbr.BSE)
                segment = ExchAbbr.BFO;


            segment = EscapeSql(segment);
            string symbolName = EscapeSql(scrip.ScripInfo.SymbolName);

            string str = string.Format($"{SqlLitedbCommands.ScripSelect}{SqlLitedbCommands.ExchangeEquals}{segment}{SqlLitedbCommands.Delimiter}{SqlLitedbCommands.AndSymbolName}{symbolName}{SqlLitedbCommands.Delimiter}{SqlLitedbCommands.MktIndicatorFilter}{SqlLitedbCommands.ComparableLimit}");
            var scs = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
            if (scs != null)
            {
                foreach (var sc in scs)
                    matchedScrips.Add((MarketWatchItem)sc);
            }

            string command = string.Format($"{SqlLitedbCommands.ScripSelectByExchange}{segment}{SqlLitedbCommands.SymbolNameEquals}{symbolName}{SqlLitedbCommands.MatchClose}");
            command += string.Format($"{SqlLitedbCommands.UnionMatchStart}{segment}{SqlLitedbCommands.SymbolNameEquals}{symbolName}{SqlLitedbCommands.ComparableFutures}");
            command += SqlLitedbCommands.UnionAll;
            command += string.Format($"{SqlLitedbCommands.UnionMatchStart}{segment}{SqlLitedbCommands.SymbolNameEquals}{symbolName}{SqlLitedbCommands.ComparableOptions}");
            command += SqlLitedbCommands.ComparableEnd;

            // This union query is uncapped, unlike the capped select above it.
            var sls = GetScripResult(ExecuteReader(command), ScripDBFields.AsMarketWatchItem, false, false);
            if (sls != null)
            {
                foreach (var sc in sls)
                    matchedScrips.Add((MarketWatchItem)sc);
            }

            return matchedScrips;
        }

        /// <summary>
        /// Lists alternates for a set of watched items. With fewer than two items, or when the
        /// query finds nothing, a copy of the input is returned.
        /// </summary>
        internal List<MarketWatchItem> GetAlternateMatchedScrips(List<MarketWatchItem> items)
        {
            List<MarketWatchItem> returnScrips = new List<MarketWatchItem>();

            if (items != null && items.Count > 1)
            {
                // Loads the items' keys into the watch table before the query so the query can
                // refer to them.
                MoreTokenWasSubscribed(items);

                string str = string.Format(SqlLitedbCommands.ScripsearchOnSymbolName_InstrumentName);
                // The alternate list is limited to 200 rows.
                str += " limit 200";

                var matchIndices = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, false, false);
                if (matchIndices != null)
                {
                    foreach (var variable in matchIndices)
                    {
                        returnScrips.Add((MarketWatchItem)variable);
                    }
                }

                // The watch table is emptied after use, so its contents only last for one call.
                ClearScripsWatch();
            }

            if(returnScrips.Count == 0 && items != null)
            {
                returnScrips.AddRange(items);
            }

            return returnScrips;

        }


        /// <summary>
        /// Fills the watch table with each item's exchange|token key.
        /// </summary>
        private void MoreTokenWasSubscribed(List<MarketWatchItem> items)
        {
            // The table is created before it is cleared, so the delete has a table to act on.
            ExecuteCommand(SqlLitedbCommands.ScripsWatchCreate1);
            ClearScripsWatch();

            using SQLiteTransaction trans = sqlite_conn.BeginTransaction();

            // One command is reused for all rows, with only the parameter value changed per item.
            using (SQLiteCommand cmd = new SQLiteCommand(SqlLitedbCommands.ScripsWatchInsert, sqlite_conn))
            {
                var n = cmd.Parameters.Add(ScripDBFields.Token, DbType.String);

                foreach (var mw in items)
                {
                    // Blank rows are skipped and never reach the table.
                    if (mw.IsBlankRow) continue;
                    n.Value = mw.Exchange + "|" + mw.Token;
                    cmd.ExecuteNonQuery();
                }
            }

            // All inserts commit together in one transaction.
            trans.Commit();
        }

        private void ClearScripsWatch()
        {
            ExecuteCommand(SqlLitedbCommands.ScripsWatchDeleteAll);
        }

        /// <summary>
        /// Returns the store item for the first matching row, or null when there are no rows. The
        /// store lookup itself can also return null.
        /// </summary>
        internal MarketWatchItem FindScrip(string exchange, string symbol, string series, string instrument, string optionType)
        {
            _finalString.Clear();
            _finalString.Append($"{SqlLitedbCommands.ScripSelectByExchange}{EscapeSql(exchange)}{SqlLitedbCommands.Delimiter}");

            if (!string.IsNullOrWhiteSpace(series))
            {
                _finalString.Append($"{SqlLitedbCommands.AndSeries}{EscapeSql(series)}{SqlLitedbCommands.Delimiter}");
            }

            _finalString.Append($"{SqlLitedbCommands.AndSymbolName}{EscapeSql(symbol)}{SqlLitedbCommands.Delimiter}");
            
            if (!string.IsNullOrEmpty(instrument))
            {
                _finalString.Append($"{SqlLitedbCommands.AndInstrument}{EscapeSql(instrument)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(optionType))
            {
                _finalString.Append($"{SqlLitedbCommands.AndOptionType}{EscapeSql(optionType)}{SqlLitedbCommands.Delimiter}");
            }

            // ScripFilterEnd closes the query after the optional filters.
            _finalString.Append(SqlLitedbCommands.ScripFilterEnd);

            SQLiteDataReader rdr = ExecuteReader(_finalString.ToString());

            if (rdr == null) 
                return null;

            if (!rdr.HasRows) 
                return null;

            while (rdr.Read())
            {
                return ScripsStore.GetByTokenKey((string)rdr[ScripDBFields.AsMarketWatchItem]);
            }

            return null;
        }

        /// <summary>
        /// Returns items matching the fixed fields plus a caller-supplied SQL condition. With
        /// useUnderlying, the underlying keys are selected and resolved instead.
        /// </summary>
        internal List<MarketWatchItem> FilterScrips(string condition, string exchange, string symbol, string series, string instrument, string optionType, string tradingSymbol, bool useUnderlying)
        {
            if (string.IsNullOrEmpty(exchange) || string.IsNullOrWhiteSpace(condition))
                return null;

            string column = useUnderlying ? ScripDBFields.UndTokenSeg : ScripDBFields.AsMarketWatchItem;
            List<MarketWatchItem> items = new List<MarketWatchItem>();

            condition = condition.Trim();
            _finalString.Clear();
            _finalString.Append($"{SqlLitedbCommands.SelectColumnPrefix}{column}{SqlLitedbCommands.FromScripsWhereExchange}{EscapeSql(exchange)}{SqlLitedbCommands.Delimiter}");

            if (!string.IsNullOrEmpty(series))
            {
                _finalString.Append($"{SqlLitedbCommands.AndSeries}{EscapeSql(series)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(symbol))
            {
                _finalString.Append($"{SqlLitedbCommands.AndSymbolName}{EscapeSql(symbol)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(instrument))
            {
                _finalString.Append($"{SqlLitedbCommands.AndInstrument}{EscapeSql(instrument)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(optionType))
            {
                _finalString.Append($"{SqlLitedbCommands.AndOptionType}{EscapeSql(optionType)}{SqlLitedbCommands.Delimiter}");
            }

            if (!string.IsNullOrEmpty(tradingSymbol))
            {
                _finalString.Append($"{SqlLitedbCommands.AndTradingSymbol}{EscapeSql(tradingSymbol)}{SqlLitedbCommands.Delimiter}");
            }

            // The condition is appended as raw SQL after the fixed filters.
            _finalString.Append($"{SqlLitedbCommands.AndClause}{condition}");

            SQLiteDataReader rdr = ExecuteReader(_finalString.ToString());
            if (rdr == null)
                return null;

            // No rows return null rather than an empty list.
            if (!rdr.HasRows)
                return null;

            while (rdr.Read())
            {
                MarketWatchItem item = ScripsStore.GetByTokenKey((string)rdr[column]);
                if (item != null)
                    items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Narrows a given list by a SQL condition. Input that is empty or null, a blank condition,
        /// and NoFilter all return the input unchanged.
        /// </summary>
        internal List<MarketWatchItem> FilterScripsInList(string condition, List<MarketWatchItem> scrips, bool useUnderlying, bool bySymbol)
        {
            if (scrips == null || scrips.Count == 0 || string.IsNullOrWhiteSpace(condition))
                return scrips;

            if (condition.Equals(ScripDBFields.NoFilter))
                return scrips;

            string column = useUnderlying ? ScripDBFields.UndTokenSeg : ScripDBFields.AsMarketWatchItem;
            List<MarketWatchItem> items = new List<MarketWatchItem>();

            condition = condition.Trim();
            _finalString.Clear();
            _finalString.Append($"{SqlLitedbCommands.SelectColumnPrefix}{column}{SqlLitedbCommands.FromScripsWhere}");

            // isFirst is cleared only after a clause has been appended, so the first clause opens
            // the group and each later one is joined with OR.
            bool isFirst = true;
            foreach (MarketWatchItem mw in scrips)
            {
                // Builds a key such as "NSE|123" from ScripInfo. For example, two items give (
                // key1 OR key2, then GroupCloseAnd and the condition.
                string tokenSeg = mw.ScripInfo.Exchange + "|" + mw.ScripInfo.Token;
                if (!bySymbol)
                {
                    if (isFirst)
                        _finalString.Append('(');
                    else
                        _finalString.Append(SqlLitedbCommands.OrClause);

                    _finalString.Append($"{SqlLitedbCommands.TokenSegEquals}{EscapeSql(tokenSeg)}{SqlLitedbCommands.Delimiter}");
                }
                else
                {
                    // In bySymbol mode each key is resolved first, and unknown keys are skipped.
                    MarketWatchItem scrip = GetScripFromTokenSeg(tokenSeg);
                    if (scrip == null)
                        continue;

                    // The exchange group takes its exchange from the first resolved scrip only,
                    // and later scrips add OR symbol clauses within it.
                    if (isFirst)
                        _finalString.Append($"{SqlLitedbCommands.ExchangeGroupStart}{EscapeSql(scrip.Exchange)}{SqlLitedbCommands.SymbolGroupStart}");
                    else
                        _finalString.Append(SqlLitedbCommands.OrClause);

                    _finalString.Append($"{SqlLitedbCommands.SymbolNameIs}{EscapeSql(scrip.SymbolName)}{SqlLitedbCommands.Delimiter}");
                }
                isFirst = false;
            }

            // Closes the group and appends the trimmed condition as raw SQL.
            _finalString.Append($"{SqlLitedbCommands.GroupCloseAnd}{condition}");

            SQLiteDataReader rdr = ExecuteReader(_finalString.ToString());
            if (rdr == null)
                return null;

            if (!rdr.HasRows)
                return null;

            while (rdr.Read())
            {
                MarketWatchItem item = ScripsStore.GetByTokenKey((string)rdr[column]);
                if (item != null)
                    items.Add(item);
            }

            return items;
        }

        /// <summary>
        /// Fetches at most one row by exact exchange|token key and resolves it through the store.
        /// </summary>
        private MarketWatchItem GetScripFromTokenSeg(string tokenSeg)
        {
            if (string.IsNullOrWhiteSpace(tokenSeg))
                return null;

            string str = SqlLitedbCommands.ScripByTokenSegStart + EscapeSql(tokenSeg) + SqlLitedbCommands.ScripLimitOneEnd;
            List<object> items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
            if (items != null && items.Count > 0)
                return items[0] as MarketWatchItem;

            return null;
        }

        /// <summary>
        /// Returns the first scrip whose underlying key equals undTokenSeg, typed as object but
        /// holding a MarketWatchItem or null.
        /// </summary>
        internal object GetScripByUndToken(string undTokenSeg)
        {
            if (string.IsNullOrWhiteSpace(undTokenSeg))
                return null;

            string str = SqlLitedbCommands.ScripByUndTokenSegStart + EscapeSql(undTokenSeg) + SqlLitedbCommands.ScripLimitOneEnd;
            List<object> items = GetScripResult(ExecuteReader(str), ScripDBFields.AsMarketWatchItem, true, false);
            if (items != null && items.Count > 0)
                return items[0] as MarketWatchItem;

            return null;
        }
    }
}
