/*
 * Collects IPO detail replies into lookup tables that the IPO creation form reads.
 * OnGetIPOLisrResponse checks each reply's echo tag and, on the UI dispatcher, passes a
 * ScripupdateIpo to AddIPOListToMap. That method fills the per-symbol details, the per-exchange
 * symbol lists, the per-category details and the static symbol list in one pass. The Get methods
 * read those tables back by the same composite keys. SymbolsList is static, so all instances share
 * it, and each new instance replaces it with an empty collection.
 */
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Configuration.Provider;
using System.Text;
using System.Windows;

namespace NorenReportPlugin
{
    public class IPOCreationStore
    {
        /// <summary>
        /// Keyed by "ExchSeg-SymbolName". An entry here marks the IPO as already loaded, and
        /// AddIPOListToMap updates no table for a key that is present.
        /// </summary>
        private Dictionary<string, IPOListItem> _IPOSymbolDetailsMap;
        /// <summary>
        /// Keyed by exchange segment alone; each value holds that segment's symbol names in arrival
        /// order.
        /// </summary>
        private Dictionary<string, ObservableCollection<string>> _IPOSymbolListMap;
        /// <summary>
        /// Keyed by "SymbolName-CategoryName" with no exchange part, so the same symbol and
        /// category under two exchanges share one entry, and the first one stored is kept.
        /// </summary>
        private Dictionary<string, CategoryItem> _IPOCategoryMap;

        //Static Variable
        private static ObservableCollection<string> _SymbolsList;

        //! Variables
        private string _Exchange;
        public Dictionary<string, IPOListItem> IPOSymbolDetailsMap
        {
            get { return _IPOSymbolDetailsMap; }
            set { _IPOSymbolDetailsMap = value; }
        }
        public Dictionary<string, ObservableCollection<string>> IPOSymbolListMap
        {
            get { return _IPOSymbolListMap; }
            set { _IPOSymbolListMap = value; }
        }
        public Dictionary<string, CategoryItem> IPOCategoryMap
        {
            get { return _IPOCategoryMap; }
            set { _IPOCategoryMap = value; }
        }
        /// <summary>
        /// Shared by every instance and holds the symbols of all exchanges, so a symbol listed
        /// under two segments appears twice.
        /// </summary>
        public static ObservableCollection<string> SymbolsList
        {
            get { return _SymbolsList; }
            set { _SymbolsList = value; }
        }

        /// <summary>
        /// Holds the segment of the most recently added new IPO and is overwritten on each
        /// addition.
        /// </summary>
        public string Exchange
        {
            get { return _Exchange; }
            set { _Exchange = value; }
        }

        public IPOCreationStore()
        {
            IPOSymbolDetailsMap = new Dictionary<string, IPOListItem>();
            IPOCategoryMap = new Dictionary<string, CategoryItem>();
            IPOSymbolListMap = new Dictionary<string, ObservableCollection<string>>();
            SymbolsList = new ObservableCollection<string>();
        }
        /// <summary>
        /// Adds an IPO only when its key is new, and ignores a repeat reply for a loaded IPO
        /// entirely, so newer server values do not replace stored ones. For ExchSeg "NIPO" and
        /// SymbolName "ABC", the key is "NIPO-ABC". "ABC" joins SymbolsList and the "NIPO" list,
        /// and a category "RETAIL" is stored under "ABC-RETAIL".
        /// </summary>
        public void AddIPOListToMap(ScripupdateIpo ipodetails)
        {
            var key = $"{ipodetails.ExchSeg}-{ipodetails.SymbolName}";
            IPOListItem listItem;
            CategoryItem categoryItem;
            if (!IPOSymbolDetailsMap.ContainsKey(key))
            {
                SymbolsList.Add(ipodetails.SymbolName);
                // The application-number window lists the symbols of the chosen exchange.
                if (!IPOSymbolListMap.ContainsKey(ipodetails.ExchSeg))
                    IPOSymbolListMap.Add(ipodetails.ExchSeg, new ObservableCollection<string>());
                IPOSymbolListMap[ipodetails.ExchSeg].Add(ipodetails.SymbolName);

                Exchange = ipodetails.ExchSeg;

                listItem = new IPOListItem();
                listItem.CompanyName = ipodetails.CompanyName;
                listItem.LotSize = ipodetails.LotSize.ToString();
                listItem.MinLotSize = ipodetails.MinLotSize.ToString();
                listItem.InstrumentName = ipodetails.InstrumentName;
                listItem.ISIN = ipodetails.Isin;
                listItem.FaceValue = ipodetails.FaceValue.ToString();
                // Tick size and both circuit limits are converted with ConvertPaisaToRupees and
                // stored as strings.
                listItem.TickSize = GeneralConvertor.ConvertPaisaToRupees(ipodetails.TickSize, 100d);
                listItem.StartDate = ipodetails.StartDate;
                listItem.EndDate = ipodetails.EndDate;
                listItem.StartTime = ipodetails.StartTime;
                listItem.EndTime = ipodetails.EndTime;
                listItem.EndDate = ipodetails.EndDate;
                listItem.UpperCkt = GeneralConvertor.ConvertPaisaToRupees(ipodetails.UpperCkt, 100d);
                listItem.LowerCkt = GeneralConvertor.ConvertPaisaToRupees(ipodetails.LowerCkt, 100d);
                // Category names go into the item's own CategoryList, while each category's times,
                // cutoff and discount go into IPOCategoryMap.
                foreach (var ipocategories in ipodetails.IpoCategoryLists)
                {
                    listItem.CategoryList.Add(ipocategories.CategoryName);
                    categoryItem = new CategoryItem();
                    categoryItem.StartTime = ipocategories.StartTime;
                    categoryItem.EndTime = ipocategories.EndTime;
                    // When cutoff is allowed, the cutoff shows the IPO's converted upper circuit
                    // value; otherwise it reads "No".
                    if (!ipocategories.CutoffAllowed)
                    {
                        categoryItem.CutOff = "No";
                    }
                    else
                    {
                        categoryItem.CutOff = GeneralConvertor.ConvertPaisaToRupees(ipodetails.UpperCkt, 100d);
                    }

                    categoryItem.DiscountValue = ipocategories.DiscountValue;
                    categoryItem.DiscoundPerc = ipocategories.DiscountPercent;
                    var catKey = $"{ipodetails.SymbolName}-{ipocategories.CategoryName}";
                    // Keeps the first CategoryItem for a key. A repeated category name within one
                    // IPO is still added to CategoryList but is not stored here again.
                    if (!IPOCategoryMap.ContainsKey(catKey))
                    {
                        IPOCategoryMap.Add(catKey, categoryItem);
                    }
                }

                IPOSymbolDetailsMap.Add(key, listItem);

            }
        }

        /// <summary>
        /// Returns a new copy of the shared list, so the caller can change the result without
        /// affecting SymbolsList.
        /// </summary>
        public ObservableCollection<string> getsymbollist()
        {
            ObservableCollection<string> symbollist = new ObservableCollection<string>();
            foreach (var sym in SymbolsList)
            {
                symbollist.Add(sym);
            }

            return symbollist;
        }

        public void ClearSymbolList()
        {
            SymbolsList.Clear();
        }

        /// <summary>
        /// Unlike getsymbollist, this returns the live collection stored for the exchange, so later
        /// additions appear in the caller's result; an unknown exchange yields a new empty
        /// collection.
        /// </summary>
        public ObservableCollection<string> GetSymbolsList(string Exch)
        {
            ObservableCollection<string> symbollist = new ObservableCollection<string>();
            if (IPOSymbolListMap.ContainsKey(Exch))
            {
                symbollist = IPOSymbolListMap[Exch];
            }
            return symbollist;
        }

        /// <summary>
        /// Builds the same "Exch-Symbol" key as AddIPOListToMap; a null or empty argument, or an
        /// unknown key, returns null.
        /// </summary>
        public IPOListItem GetIPOSymbolDetails(string Exch, string Symbol)
        {
            if (!string.IsNullOrEmpty(Exch) && !string.IsNullOrEmpty(Symbol))
            {
                var key = $"{Exch}-{Symbol}";
                if (IPOSymbolDetailsMap.ContainsKey(key))
                {
                    return IPOSymbolDetailsMap[key];
                }
            }

            return null;
        }

        /// <summary>
        /// CatName must be the full "SymbolName-CategoryName" key, not a bare category name; a miss
        /// returns null.
        /// </summary>
        public CategoryItem GetIPOCatDetails(string CatName)
        {
            if (!string.IsNullOrEmpty(CatName) && IPOCategoryMap.ContainsKey(CatName))
            {
                return IPOCategoryMap[CatName];
            }

            return null;
        }
        /// <summary>
        /// Runs synchronously on the UI dispatcher, so the caller waits and all collections change
        /// on that thread. A null echo passes. A non-null echo must start with the GET_IPO_LIST
        /// tag, or the reply is dropped. Only ScripupdateIpo bodies are added.
        /// </summary>
        public void OnGetIPOLisrResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            string errmsg = string.Empty;
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (EchoBack != null)
                {
                    if (EchoBack.Length < 0)
                    {
                        errmsg = "Invalid Echo";
                    }
                    else
                    {
                        var echoBuf = UTF8Encoding.UTF8.GetString(EchoBack, 0, EchoBack.Length);
                        if (string.IsNullOrEmpty(echoBuf) || !echoBuf.StartsWith("ylGtIPOListA:"))
                        {
                            errmsg = "Invalid Echo";
                        }
                    }
                }

                if (Response != null && string.IsNullOrEmpty(errmsg))
                {
                    var ipodetails = Response as ScripupdateIpo;
                    if (ipodetails != null)
                    {
                        AddIPOListToMap(ipodetails);
                    }
                }
            });
        }

    }
        
       

}
