/*
 * Serves the scrip and client lookups that plug-ins call through IUFTDb. Each method forwards to
 * NorenStores.scripsDb, NorenStores.clientsDb, NorenStores.userData or ScripsStore. The text
 * searches pass their exchange through SegmentFilter, while the expiry, option-type and strike
 * lists receive the exchange unchanged. The class keeps no state, so results reflect whatever the
 * stores hold at call time.
 */
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using MilaBex;
using SyreVex;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Dynamic;
using System.Numerics;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Web.WebView2.Core;

namespace SyvaDex
{
    public sealed class UFTDb : IUFTDb
    {
        public UFTDb()
        {

        }

        /// <summary>
        /// The scrip db reads a segment as a condition: a plug-in's exchange ("NSE") becomes the one
        /// ScripSearchBox.SetExchangeFilter builds; "ALL" and empty stay as given.
        /// </summary>
        private static string SegmentFilter(string exchange)
        {
            if (string.IsNullOrEmpty(exchange) || exchange == ExchangePref.AllExchs)
                return exchange;
            // The exchange is escaped, then quoted with a trailing '&' inside the quotes.
            return "[ExchangeSearch] = '" + ScripsDb.EscapeSql(exchange) + "&'";
        }
        
        public List<object> RunScripSearchQuery(string search_text, string exchange,int scripType=-1)
        {
            // A scripType of -1 means "not given". Any other value only turns the last flag on,
            // and the number itself is not forwarded.
            return NorenStores.scripsDb.GetScrips(search_text, SegmentFilter(exchange), true, string.Empty, true, scripType != -1);
        }

        public List<object> ExecuteCompanyNameSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "")
        {
            return NorenStores.scripsDb.SearchScrips(search_text, SegmentFilter(exchange), isexpand, scriptype, true);
        }
        public List<object> ExecuteExpandSearch(string search_text)//Expand Search
        {
            return NorenStores.scripsDb.GetScripsByTokenMatch(search_text, true);
        }

        public List<object> ExecuteSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "",
                    bool incloptional =  false)
        {
            return NorenStores.scripsDb.GetScrips(search_text, SegmentFilter(exchange), isexpand, scriptype, true,
                        incloptional);
        }

        public List<object> ExecuteSymbolExpandSearch(string search_text)
        {
            return NorenStores.scripsDb.GetScripsByToken(search_text, true);
        }

        public List<object> ExecuteSymbolSearchQuery(string search_text, string exchange, bool capitalize, bool isexpand,
                    string scriptype = "", string symbolsearchtype= "GROUP")
        {
            return NorenStores.scripsDb.GetScrips(search_text, SegmentFilter(exchange), capitalize, isexpand, scriptype, true, symbolsearchtype);
        }

        public List<object> ExecuteUniqueKeySearchQuery(string search_text, string exchange, bool isexpand, string symbolindexname = "")
        {
            // This matches scrips that start with the search text, as opposed to the general
            // GetScrips search.
            return NorenStores.scripsDb.GetScripsStartWith(search_text, SegmentFilter(exchange), isexpand, symbolindexname, true);

        }

        public List<object> ExecuteIsinSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "")
        {
            return NorenStores.scripsDb.ScanScripByInstrument(search_text, SegmentFilter(exchange), isexpand, scriptype, true);

        }

        public object GetFirstItemFromExpandAction(string search_text)
        {
            // Returns a single item, not a list, for the expanded key.
            return NorenStores.scripsDb.GetOneScripItemFromKey(search_text,true);
        }

        public List<string> GetInstrumnetsForExch(string exch)
        {
            return NorenStores.userData.GetInstruments(exch, false);
        }

        public ScripData FindNearSymbol(string searchTxt,ScripData selScripData, bool isbasket)
        {
            return NorenStores.scripsDb.ScanScrip(searchTxt, selScripData, isbasket);
        }

        public ScripData GetScripInfo(string Exchange, string Token, string eora, string Exp,string strikePrice, string optionType)
        {
            // Only Exchange and Token are used to find the scrip. The result is null when no scrip
            // matches, because of the ?. operator.
            return ScripsStore.FindScrip(Exchange, null, Token)?.ScripInfo;
        }

        public List<object> GetOptionExchList()
        {
            return NorenStores.scripsDb.GetExchItems();
        }

        public List<string> Get_ExpDates_List(string exch, string instname, string symbol,string isex)
        {
            // The store takes symbol before instname, the reverse of this method's parameters, and
            // the next two methods swap them the same way.
            return NorenStores.scripsDb.GetExpiryDates(exch, symbol, instname, isex);
        }
        
        public List<string> Get_Options_List(string exch, string instname, string symbol, string expiry)
        {
            return NorenStores.scripsDb.GetOptionTypes(exch, symbol, instname, expiry);
        }

        public List<string> Get_Strikes_List(string exch, string instname, string symbol, string expiry,string opttype)
        {
            return NorenStores.scripsDb.GetStrikePrices(exch, symbol, instname, expiry, opttype);

        }

        public List<object> GetAllClients(bool isExpanded = false)
        {
            return NorenStores.clientsDb.Get_AccountInfoWith_NFC(isExpanded);
        }

        public List<object> ExecuteClientSearchQuery(string search_text, int offset, bool isExpanded = false)
        {
            // The offset is passed through unchanged for paging.
            return NorenStores.clientsDb.Get_AccountsWith_NFC(search_text, offset, isExpanded);
        }

        public List<object> RunEntitySearchQuery(string search_text,string entityType)
        {
            // The name is parsed ignoring case. An unknown name throws ArgumentException.
            return new List<object>(NorenStores.clientsDb.Get_Collection_Distinct(Enum.Parse<NorenConstants.EntityType>(entityType, true), search_text));
        }

        public System.Collections.ObjectModel.ObservableCollection<string> GetEntitySearchQuery(SyreVex.ApiConstants.EntityType entityType, string search_text)
        {
            // This maps between the two EntityType enums by member name, case-sensitively. A name
            // missing from NorenConstants.EntityType throws ArgumentException.
            return NorenStores.clientsDb.Get_Collection_Distinct(Enum.Parse<NorenConstants.EntityType>(entityType.ToString()), search_text);
        }
        
        public List<object> ExecutExpandQuery(string searchStr, int offset, bool isexpanded = false, bool useprior = false)
        {
            // This makes the same store call as ExecuteClientSearchQuery, with the useprior flag
            // added.
            return NorenStores.clientsDb.Get_AccountsWith_NFC(searchStr, offset, isexpanded, useprior);
        }

        
        public AccountInfo FindNearAccId(AccountInfo selAcc, bool isdescfirst, int offset)
        {
            return NorenStores.clientsDb.Get_AccountNext_Previous(selAcc, isdescfirst, offset);
        }
        
        public void CacheClientDetailsInLocal(AccountInfo account)
        {
            // The account is added to the client store, so later client searches can return it.
            NorenStores.clientsDb.Add_Account_Info(account);
        }
    }
}
