/*
 * Holds observable view objects for per-exchange order defaults, preset amounts and market status,
 * plus a static registry of exchange aliases with their product and segment lists.
 * PopulateProdInfo fills the registry from ProductInfo messages. The lookup delegates
 * GetExchProdFromMapping, GetProductsByExchange, GetExchangeList and ValidateExchProdCombination
 * then read from it. Market status messages pass through ResetMarketStatusTradable, which keeps a
 * keyed dictionary and a bound observable collection in step, and ReseterMarketStatusTradable
 * empties both. Every observable setter raises a change notification only when the new value
 * differs from the stored one.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    sealed public partial class ExchPrefValues : ObservableObject
    {
        /// <summary>
        /// Backing fields for the default product, order type, duration and disclosed quantity used
        /// for one exchange; all start null until set.
        /// </summary>
        string exchange;
        string defaultProd;
        string defaultOrdType;
        string defaultOrdDur;
        string defaultDisclosedQty;
        /// <summary>
        /// Starts true, so a new instance reports bIsAllLvl as true before any setter runs.
        /// </summary>
        bool isAllLvl = true;

        public ExchPrefValues()
        { }
        
        public ExchPrefValues(string exch)
        {
            // Assigns through the property so bindings are notified; a null exch leaves the null
            // field unchanged and raises nothing.
            Exchange = exch;
        }        

        public string Exchange
        {
            set
            {
                // The comparison is ordinal and case-sensitive, so "abc" replacing "ABC" counts as
                // a change and raises PropertyChanged.
                if (!string.Equals(exchange, value, StringComparison.Ordinal))
                {
                    exchange = value;                   
                    RaisePropertyChanged(nameof(Exchange));
                }
            }
            get { return exchange; }
        }
      
        public string defProduct
        {
            set
            {
                if (!string.Equals(defaultProd, value, StringComparison.Ordinal))
                {
                    defaultProd = value;
                    RaisePropertyChanged(nameof(defProduct));
                }
            }
            get { return defaultProd; }
        }
      
        public string defOrderType
        {
            set
            {
                if (!string.Equals(defaultOrdType, value, StringComparison.Ordinal))
                {
                    defaultOrdType = value;
                    RaisePropertyChanged(nameof(defOrderType));
                }
            }
            get { return defaultOrdType; }
        }
      
        public string defOrdDuration
        {
            set
            {
                if (!string.Equals(defaultOrdDur, value, StringComparison.Ordinal))
                {
                    defaultOrdDur = value;
                    RaisePropertyChanged(nameof(defOrdDuration));
                }
            }
            get { return defaultOrdDur; }
        }
      
        public string defDiscQty
        {
            set
            {
                if (!string.Equals(defaultDisclosedQty, value, StringComparison.Ordinal))
                {
                    defaultDisclosedQty = value;
                    RaisePropertyChanged(nameof(defDiscQty));                    
                }
            }
            get { return defaultDisclosedQty; }
        }

        public bool bIsAllLvl
        {
            set
            {
                if (isAllLvl != value)
                {
                    isAllLvl = value;
                    RaisePropertyChanged(nameof(bIsAllLvl));
                }
            }
            get { return isAllLvl; }
        }

        /// <summary>
        /// Copies only the four order defaults; Exchange and bIsAllLvl keep their own values. Each
        /// copy goes through its setter, so notifications fire only for values that differ. A null
        /// argument throws NullReferenceException on the first read.
        /// </summary>
        internal void SetSameExchValues(ExchPrefValues exchPrefValues)
        {
            defProduct = exchPrefValues.defProduct;
            defOrderType = exchPrefValues.defOrderType;
            defOrdDuration = exchPrefValues.defOrdDuration;
            defDiscQty = exchPrefValues.defDiscQty;
        }
    }

    sealed public class ExchPresetValues:ObservableObject
    {  
        /// <summary>
        /// presetQty is backed by price, presetPrice by mult and presetValue by val; the three
        /// numbers start at 0.
        /// </summary>
        string presetExch;
        long price = 0;
        double mult = 0;
        long val = 0;

        public ExchPresetValues()
        {           
        }        
        
        public string presetExchange
        {
            set 
            {
                if (!string.Equals(presetExch, value, StringComparison.Ordinal))
                {
                    presetExch = value;
                    RaisePropertyChanged(nameof(presetExchange));
                }
            }
            get { return presetExch; }
        }

        public long presetQty
        {
            set
            {
                if (price != value)
                {
                    price = value;
                    RaisePropertyChanged(nameof(presetQty));
                }
            }
            get { return price; }
        }

        public double presetPrice
        {
            set
            {
                // Plain != on doubles means assigning NaN always counts as a change, because NaN
                // never equals itself.
                if (mult != value)
                {
                    mult = value;
                    RaisePropertyChanged(nameof(presetPrice));
                }
            }
            get { return mult; }
        }

        public long presetValue
        {
            set
            {
                if (val != value)
                {
                    val = value;
                    RaisePropertyChanged(nameof(presetValue));
                }
            }
            get { return val; }
        }
    }

    public static partial class ExchProd_Data
    {
        /// <summary>
        /// dProducts maps an alias to its product and dExchSegMapping maps an alias to its segment
        /// list; only PopulateProdInfo adds to them.
        /// </summary>
        static Dictionary<string, string> dProducts = new Dictionary<string, string>();
        static Dictionary<string, List<string>> dExchSegMapping = new Dictionary<string, List<string>>();

        /// <summary>
        /// exchFullMsgFlag collects aliases whose ProductInfo carried MsgFlag 1; exchList collects
        /// every alias in arrival order.
        /// </summary>
        static List<string> exchFullMsgFlag = new();
        public static List<string> exchList = new();

        /// <summary>
        /// The collection feeds bound views while dExchStatus indexes the same ExchStatusInfo
        /// objects by "segment_type" key, so status updates change the row in place.
        /// </summary>
        static ObservableCollection<ExchStatusInfo> exchStatusInfo = new();
        static Dictionary<string, ExchStatusInfo> dExchStatus = new();

        /// <summary>
        /// Form picks the lookup direction. With dProducts holding "A" -&gt; "P", Product form with
        /// "P" returns "A", and Exchanges form with "A" returns "P". Null, empty or unknown input
        /// returns an empty string.
        /// </summary>
        public static Func<string, NorenConstants.UFTDataForm, string> GetExchProdFromMapping = (input, Form) =>
        {
            string exchprod = string.Empty;
            if (string.IsNullOrEmpty(input))
            {
                return exchprod;
            }
            switch (Form)
            {
                case NorenConstants.UFTDataForm.Product:
                    // Reverse lookup scans every entry; when several aliases share one product,
                    // the first in enumeration order wins, and no match yields a null key.
                    exchprod = dProducts.FirstOrDefault(x => x.Value == input).Key;
                    break;
                case NorenConstants.UFTDataForm.Exchanges:
                    if (dProducts.ContainsKey(input))
                        exchprod = dProducts[input];
                    break;
            }
            // Turns the null key from a failed reverse lookup, or an empty mapped value, into an
            // empty string.
            if (string.IsNullOrEmpty(exchprod))
            {
                return string.Empty;
            }
            return exchprod;
        };

        public static Func<string, List<string>> GetProductsByExchange = (e) =>
        {
            // TryGetValue leaves prodList null for an unknown key, so callers receive null, not an
            // empty list; a null key throws ArgumentNullException.
            dExchSegMapping.TryGetValue(e, out List<string> prodList);
            return prodList;
        };

        public static Func<string, List<string>> GetExchangeList = (p) =>
        {
            // This local shadows the static exchList field, which the delegate never touches;
            // TryGetValue overwrites the new list with the mapped list or null.
            List<string> exchList = new();
            dExchSegMapping.TryGetValue(p, out exchList);
            if (exchList == null)
            {
                // With no mapping for the key, the result is a new copy of all the user's
                // exchanges.
                exchList = new List<string>();
                exchList.AddRange(NorenStores.userData.UserExchs); 
            }
            else if (NorenStores.userData.UserExchs != null)
                exchList = exchList.Intersect(NorenStores.userData.UserExchs).ToList();
            return exchList;
        };


        public static Func<string, string, bool> ValidateExchProdCombination = (p, e) =>
        {
            // p is the product and e the exchange alias; an alias with no segment list makes every
            // product invalid.
            List<string> prodList = GetProductsByExchange(e);
            if (prodList == null) { return false; }
            return prodList.Contains(p);
        };

        public static ObservableCollection<ExchStatusInfo> GetexchStatusInfo()
        {
            return exchStatusInfo;
        }

        public static void SetexchStatusInfo(ObservableCollection<ExchStatusInfo> ddd)
        {
            // Only the collection is swapped; dExchStatus keeps its entries, so keys already seen
            // update their existing objects and do not add rows to the new collection.
            exchStatusInfo = ddd;
        }

        /// <summary>
        /// Call once per alias. A duplicate alias makes dProducts.Add throw after the alias was
        /// already added to exchList, and to exchFullMsgFlag when flagged. The empty catch then
        /// leaves both dictionaries holding the first mapping and skips the segment list.
        /// </summary>
        public static void PopulateProdInfo(OmsProtos.ProductInfo pp)
        {
            if (pp == null)
            {
                return;
            } 
            try
            {
                if (pp.MsgFlag == 1)
                {
                    exchFullMsgFlag.Add(pp.Alias);
                }
                exchList.Add(pp.Alias);
                dProducts.Add(pp.Alias, pp.Product);
                dExchSegMapping.Add(pp.Alias, pp.ExchSegs);
            }
            catch { }
        }

        public static bool GetMarketStatusTradable(string input)
        {
            // True only for aliases registered by PopulateProdInfo with MsgFlag 1; the match is
            // exact and case-sensitive.
            if (exchFullMsgFlag.Contains(input))
            {
                return true;
            }
            return false;
        }

        public static void ResetMarketStatusTradable(OmsProtos.MarketStatusMsg ms)
        {
            ExchStatusInfo ef = null;
            if(ms == null)
            {
                return;
            }
            // Both parts must be non-empty, because together they form the dictionary key.
            if (string.IsNullOrEmpty(ms.ExchSeg) || string.IsNullOrEmpty(ms.MktTypeS))
            {
                return;
            }
            // Segment "S" with market type "T" gives the key "S_T".
            string key = ms.ExchSeg + "_" + ms.MktTypeS;
            if (dExchStatus.ContainsKey(key))
            {
                ef = dExchStatus[key];
                if(ef != null)
                {
                    // An existing entry is updated in place, so bound rows refresh through the
                    // property notification without being re-added.
                    ef.MktStatus = ms.MktStatus;
                }
            }
            else
            {
                // A first-seen key creates one object and registers it in both the dictionary and
                // whichever collection GetexchStatusInfo currently returns.
                ef = new ExchStatusInfo(ms);
                dExchStatus.Add(key, ef);
                GetexchStatusInfo().Add(ef);
            }
        }
        public static void ReseterMarketStatusTradable()
        {
            // Both stores are cleared together; clearing only the dictionary would let the next
            // message for a known key add a second row.
            GetexchStatusInfo().Clear();
            dExchStatus.Clear();
        }
    }

    sealed public class ExchStatusInfo:ObservableObject
    {
        string exchSeg;
        string mktTypeS;
        string mktStatus;

        public ExchStatusInfo(OmsProtos.MarketStatusMsg ms)
        {
            // Copies all three fields from the message through the setters; a null message throws
            // NullReferenceException.
            ExchSeg = ms.ExchSeg;
            MktTypeS = ms.MktTypeS;
            MktStatus = ms.MktStatus;
        }

        public string ExchSeg
        {
            set
            {
                if (!string.Equals(exchSeg, value, StringComparison.Ordinal))
                {
                    exchSeg = value;
                    RaisePropertyChanged(nameof(ExchSeg));
                }
            }
            get { return exchSeg; }
        }
        public string MktTypeS
        {
            set
            {
                if (!string.Equals(mktTypeS, value, StringComparison.Ordinal))
                {
                    mktTypeS = value;
                    RaisePropertyChanged(nameof(MktTypeS));
                }
            }
            get { return mktTypeS; }
        }

        public string MktStatus
        {
            set
            {
                if (!string.Equals(mktStatus, value, StringComparison.Ordinal))
                {
                    mktStatus = value;
                    RaisePropertyChanged(nameof(MktStatus));
                }
            }
            get { return mktStatus; }
        }
    }

    /// <summary>
    /// A plain segment/exchange pair with no change notification, so bound views do not see later
    /// edits.
    /// </summary>
    sealed public class ExchangeSegMapping
    {
        string _segment;
        string _exchange;

        public ExchangeSegMapping(string segment, string exchange)
        {
            Segment = segment;
            Exchange = exchange;
        }

        public string Segment
        {
            get { return _segment; }
            set
            {
                _segment = value;
            }
        }

        public string Exchange
        {
            get { return _exchange; }
            set
            {
                _exchange = value;
            }
        }
    }
}
