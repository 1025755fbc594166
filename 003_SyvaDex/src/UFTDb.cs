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
    /// <summary>
    /// Adapter that forwards plugin search calls to the scrip and client stores. Overloads are
    /// picked by argument types, so changing a parameter's type or order can silently bind to a
    /// different store method.
    /// </summary>
    public sealed class UFTDb : IUFTDb
    {
        public UFTDb()
        {

        }
        
        /// <summary>
        /// scripType -1 is passed through as the store's default.
        /// </summary>
        public List<object> RunScripSearchQuery(string search_text, string exchange,int scripType=-1)
        {
            return NorenStores.scripsDb.RunQuery(search_text, exchange, scripType);
        }

        /// <summary>
        /// The trailing true is fixed for every plugin call, and the same holds for the other
        /// searches below.
        /// </summary>
        public List<object> ExecuteCompanyNameSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "")
        {
            return NorenStores.scripsDb.RunQueryEx(search_text, exchange, isexpand, scriptype, true);
        }
        public List<object> ExecuteExpandSearch(string search_text)//Expand Search
        {
            return NorenStores.scripsDb.RunQuery(search_text, true);
        }

        public List<object> ExecuteSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "",
                    bool incloptional =  false)
        {
            // incloptional defaults to false when the plugin omits it.
            return NorenStores.scripsDb.RunQuery(search_text, exchange, isexpand, scriptype, true,
                        incloptional);
        }

        public List<object> ExecuteSymbolExpandSearch(string search_text)
        {
            return NorenStores.scripsDb.RunQueryEx(search_text, true);
        }

        public List<object> ExecuteSymbolSearchQuery(string search_text, string exchange, bool capitalize, bool isexpand,
                    string scriptype = "", string symbolsearchtype= "GROUP")
        {
            // symbolsearchtype defaults to "GROUP".
            return NorenStores.scripsDb.RunQuery(search_text, exchange, capitalize, isexpand, scriptype, true, symbolsearchtype);
        }

        public List<object> ExecuteUniqueKeySearchQuery(string search_text, string exchange, bool isexpand, string symbolindexname = "")
        {
            return NorenStores.scripsDb.RunQuery(search_text, exchange, isexpand, symbolindexname, true);

        }

        public List<object> ExecuteIsinSearchQuery(string search_text, string exchange, bool isexpand, string scriptype = "")
        {
            return NorenStores.scripsDb.RunIsinQuery(search_text, exchange, isexpand, scriptype, true);

        }

        public object GetFirstItemFromExpandAction(string search_text)
        {
            return NorenStores.scripsDb.GetFirstExpandItem(search_text,true);
        }

        public List<string> GetInstrumnetsForExch(string exch)
        {
            return NorenStores.userData.GetInstruments(exch, false);
        }

        public ScripData FindNearSymbol(string searchTxt,ScripData selScripData, bool isbasket)
        {
            return NorenStores.scripsDb.RunQuery(searchTxt, selScripData, isbasket);
        }

        public ScripData GetScripInfo(string Exchange, string Token, string eora, string Exp,string strikePrice, string optionType)
        {
            // Returns null when the store finds no scrip, because of the ?. operator.
            return ScripsStore.GetScrip(Exchange, Token,eora,  Exp,strikePrice,optionType,false)?.ScripInfo;
        }

        public List<object> GetOptionExchList()
        {
            return NorenStores.scripsDb.GetOptionExchanges();
        }

        public List<string> Get_ExpDates_List(string exch, string instname, string symbol,string isex)
        {
            return NorenStores.scripsDb.RunQueryEx(exch, instname, symbol, isex);
        }
        
        public List<string> Get_Options_List(string exch, string instname, string symbol, string expiry)
        {
            return NorenStores.scripsDb.RunQuery(exch, instname, symbol, expiry);
        }

        public List<string> Get_Strikes_List(string exch, string instname, string symbol, string expiry,string opttype)
        {
            return NorenStores.scripsDb.RunQuery(exch, instname, symbol, expiry, opttype);

        }

        public List<object> GetAllClients(bool isExpanded = false)
        {
            return NorenStores.ClientDb.Query(isExpanded);
        }

        public List<object> ExecuteClientSearchQuery(string search_text, int offset, bool isExpanded = false)
        {
            return NorenStores.ClientDb.Query(search_text, offset, isExpanded);
        }

        public List<object> RunEntitySearchQuery(string search_text,string entityType)
        {
            return NorenStores.ClientDb.Query(search_text, entityType);
        }

        /// <summary>
        /// This returns the store's collection as is, typed as an ObservableCollection.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<string> GetEntitySearchQuery(SyreVex.ApiConstants.EntityType entityType, string search_text)
        {
            return NorenStores.ClientDb.Query(entityType, search_text);
        }
        
        public List<object> ExecutExpandQuery(string searchStr, int offset, bool isexpanded = false, bool useprior = false)
        {
            return NorenStores.ClientDb.Query(searchStr, offset, isexpanded, useprior);
        }

        
        public AccountInfo FindNearAccId(AccountInfo selAcc, bool isdescfirst, int offset)
        {
            return NorenStores.ClientDb.Query(selAcc, isdescfirst, offset);
        }
        
        public void CacheClientDetailsInLocal(AccountInfo account)
        {
            // Uses the Query overload that takes an Account, with no return value used.
            NorenStores.ClientDb.Query(account);
        }
    }
}
