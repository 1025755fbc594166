/*
 * Keeps the client's algo order books and the server's algo settings as static state shared by the
 * whole application. An AlgoQuicks message passed to UpdateOrderBook is dropped if its exchange
 * segment is not enabled. Otherwise it either refreshes the item already known by its AqId or
 * builds a new AlgoOrderBookItem and appends it to one of ten books chosen by algo name. A
 * DispatcherTimer started by the constructor refreshes all ten books once a second, and
 * ClearOrderBooks empties them together with the id map. The remaining helpers parse '|'-separated
 * settings text, filter product, order-type and instrument lists, and check freeze quantity,
 * scheduled times and order confirmation.
 */
using DevExpress.Xpf.Charts;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Store for service related information.
    /// </summary>
    internal sealed class AlgoQuickStore
    {
        /// <summary>
        /// Start API status.
        /// </summary>

        static string _ApiStatus;
        /// <summary>
        /// Start API last error string.
        /// </summary>
        static string _ApiLastError;
        /// <summary>
        /// Start API last write date and time
        /// </summary>
        static string _ApiLastWrite;

        /// <summary>
        /// Open order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookOPO;
        /// <summary>
        /// TSL order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookTSL;
        /// <summary>
        /// Options Algo order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookOA;
        /// <summary>
        /// TWAP order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookTWAP;
        /// <summary>
        /// VWAP order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookVWAP;
        /// <summary>
        /// POV order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookPOV;
        /// <summary>
        /// IMPLEMENTATION SHORTFALL order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookIS;
        /// <summary>
        /// MULTI ORDER WORKING order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookMO;
        /// <summary>
        /// MULTI ORDER OPEN order book.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookMOO;
        /// <summary>
        /// CALENDAR PAIR TRADE.
        /// </summary>
        static NorenCollection<AlgoOrderBookItem> _orderBookCPT;
        /// <summary>
        /// Keyed by the server's AqId. An id is added only once, when UpdateOrderBook first sees
        /// it. ClearOrderBooks empties the ten collections and this map together.
        /// </summary>
        public static Dictionary<ulong, AlgoOrderBookItem> dictAlgoOrderBookItem;

        /// <summary>
        /// The server's algo settings of the config reply (UserData.ReadAdditionalConfig), read by
        /// ReadAlgoKeyValue, ReadAlgoTimeValue and ReadAlgoExchValue; each reply replaces the
        /// previous values.
        /// </summary>
        public static Dictionary<string, string> AlgoKeyValues { get; } = new Dictionary<string, string>();
        /// <summary>
        /// Algo times are kept in the order the reply lists them, with blank and whitespace-only
        /// entries already dropped by SplitConfigEntries.
        /// </summary>
        public static List<string> AlgoTimeValues { get; } = new List<string>();
        /// <summary>
        /// Exchanges are filled the same way as AlgoTimeValues; because this is a list and not a
        /// set, duplicates are kept.
        /// </summary>
        public static List<string> AlgoExchValues { get; } = new List<string>();

        /// <summary>
        /// "key:value" entries separated by '|', as the other config items are; an entry without
        /// ':' is kept with an empty value.
        /// </summary>
        public static void ReadAlgoKeyValue(string data)
        {
            // The map is cleared first so that a key missing from the new reply does not survive
            // from an earlier one. For example, "A:B,C|D" yields A with "B,C" and D with an empty
            // string.
            AlgoKeyValues.Clear();
            // Each entry is trimmed as a whole, but key and value are not trimmed separately, so
            // "A : x" gives the key "A " (with a space) and the value " x".
            foreach (string entry in SplitConfigEntries(data))
            {
                // Only the first ':' splits, so "A:x:y" maps key A to "x:y"; the indexer lets a
                // later duplicate key overwrite an earlier one.
                int sep = entry.IndexOf(':');
                if (sep < 0)
                    AlgoKeyValues[entry] = string.Empty;
                else
                    AlgoKeyValues[entry.Substring(0, sep)] = entry.Substring(sep + 1);
            }
        }

        /// <summary>
        /// The algo times, entries separated by '|'.
        /// </summary>
        public static void ReadAlgoTimeValue(string data)
        {
            // The list is replaced wholesale: "t1| |t2|" leaves exactly t1 and t2, and null or
            // blank data leaves the list empty.
            AlgoTimeValues.Clear();
            AlgoTimeValues.AddRange(SplitConfigEntries(data));
        }

        /// <summary>
        /// The exchanges of the algo settings, entries separated by '|'.
        /// </summary>
        public static void ReadAlgoExchValue(string data)
        {
            // Uses the same clearing and splitting as ReadAlgoTimeValue, applied to the exchange
            // list.
            AlgoExchValues.Clear();
            AlgoExchValues.AddRange(SplitConfigEntries(data));
        }

        /// <summary>
        /// The products an algo type may use: those of the list that the server's algo setting of
        /// the type ("type:value,value") names, in the list's order; without a setting for the
        /// type the list is used as it is.
        /// </summary>
        public static List<string> GetProdListWithStarted(string algoType, List<string> products)
        {
            // Example: with the setting X mapped to "B, A", the list [A, B, C] for type X gives
            // [A, B]. The result is a new list in every case, so changing it does not touch the
            // input list.
            return FilterByAlgoSetting(algoType, products);
        }

        /// <summary>
        /// The order types an algo type may use, by the same setting as GetProdListWithStarted.
        /// </summary>
        public static List<string> GetOrderTypesWithStarted(string algoType, List<string> orderTypes)
        {
            // Order types share the AlgoKeyValues entry with products, so one setting value such
            // as "A,B" restricts both lists at once.
            return FilterByAlgoSetting(algoType, orderTypes);
        }

        private static List<string> FilterByAlgoSetting(string algoType, List<string> items)
        {
            // A null list gives an empty list rather than an exception.
            if (items == null)
                return new List<string>();
            // Any of these means no restriction, and a copy of the whole list is returned: no algo
            // type, no entry for the type, or an entry whose value is empty or whitespace (for
            // example "D" written without ':').
            if (string.IsNullOrEmpty(algoType) || !AlgoKeyValues.TryGetValue(algoType, out string allowed) || string.IsNullOrWhiteSpace(allowed))
                return new List<string>(items);
            // Names are trimmed after splitting on ',', so "A, B" allows both A and B. Matching is
            // exact and case-sensitive with the default string comparer, so "a" does not allow
            // "A".
            var names = new HashSet<string>(allowed.Split(',').Select(name => name.Trim()));
            // Filtering keeps the items' own order and any duplicates among them; a name in the
            // setting that is absent from the list is simply ignored.
            return items.Where(names.Contains).ToList();
        }

        /// <summary>
        /// This is the shared splitter for the three config readers. Its result is lazy and is
        /// enumerated once by the caller's foreach or AddRange, after that caller has cleared its
        /// collection.
        /// </summary>
        private static IEnumerable<string> SplitConfigEntries(string data)
        {
            // Null, empty or whitespace-only data means no entries, which is how the readers end
            // up with empty collections.
            if (string.IsNullOrWhiteSpace(data))
                return Enumerable.Empty<string>();
            // Each piece is trimmed before the length test, so empty pieces before, between or
            // after separators are dropped: "|a||b |" gives "a" and "b".
            return data.Split('|').Select(entry => entry.Trim()).Where(entry => entry.Length > 0);
        }

        /// <summary>
        /// Held per instance, unlike the static books; in this class it is read and written only
        /// through GetNextAlgoOrderId and SetNextAlgoOrderId.
        /// </summary>
        private ulong _NextAlgoOrderId;

        /// <summary>
        /// UI Timer to Refresh Order Book
        /// </summary>
        DispatcherTimer _timer;

        /// <summary>
        /// Recomputed at the start of every SetNewOrderBookData and SetOrderBookUIData call. It is
        /// true only for an OPO item whose PriceType is exactly "LMT|T", and in that case the leg 2
        /// fill figures replace the leg 1 ones.
        /// </summary>
        private bool _shouldConvertLongt2Price = false;

        /// <summary>
        /// AlgoQuickStore constructor.
        /// </summary>
        public AlgoQuickStore()
        {
            // Each construction replaces all ten static books and the id map with new, empty ones,
            // so items added earlier are no longer reachable through the getters.
            AlgoQuickStore._orderBookOPO = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookTSL = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookOA = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookTWAP = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookVWAP = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookPOV = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookIS = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookMO = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookMOO = new NorenCollection<AlgoOrderBookItem>();
            AlgoQuickStore._orderBookCPT = new NorenCollection<AlgoOrderBookItem>();
            // The map is created alongside the books, so both start empty together, as
            // ClearOrderBooks also leaves them.
            dictAlgoOrderBookItem = new Dictionary<ulong, AlgoOrderBookItem>();

            // A DispatcherTimer raises Tick on the dispatcher of the thread that creates it, so
            // the refresh runs on the UI thread only when the store is built there.
            _timer = new DispatcherTimer();
            // Ticks about every 1000 ms. Each new instance starts its own timer, so two live
            // instances would refresh the same static books twice per period.
            _timer.Interval = TimeSpan.FromMilliseconds(1000);
            _timer.Tick += UpdateTimer_Tick;
            _timer.Start();
        }

        /// <summary>
        /// Start API status.
        /// </summary>
        public static string GetApiStatus()
        {
            // GetTradeDescription uses this as the main description text and treats null, blank or
            // "N/A" as unset.
            return _ApiStatus;
        }

        /// <summary>
        /// Start API status.
        /// </summary>
        public static void SetApiStatus(string value)
        {
            // Setting this to "N/A" or blank makes the non-additional trade description empty.
            _ApiStatus = value;
        }

        public static string GetApiLastError()
        {
            // GetTradeDescription reads this for the additional description and treats "N/A" as
            // unset.
            return _ApiLastError;
        }

        public static void SetApiLastError(string value)
        {
            _ApiLastError = value;
        }

        public static string GetApiLastWrite()
        {
            // GetTradeDescription reads this together with the last error and treats "N/A" as
            // unset.
            return _ApiLastWrite;
        }

        public static void SetApiLastWrite(string value)
        {
            _ApiLastWrite = value;
        }
        /// <summary>
        /// The getters return the live static collections, so a caller that adds or clears items
        /// changes exactly what the timer refreshes and what UpdateOrderBook appends to.
        /// </summary>
        public static NorenCollection<AlgoOrderBookItem> GetOpenOrderBook()
        {
            return _orderBookOPO;
        }

        /// <summary>
        /// The setters swap the collection reference without touching dictAlgoOrderBookItem, so
        /// mapped items may sit in a collection no longer returned here. The value must not be
        /// null, because the next timer tick or ClearOrderBooks calls methods on it.
        /// </summary>
        public static void SetOpenOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookOPO = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetTslOrderBook()
        {
            return _orderBookTSL;
        }

        public static void SetTslOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookTSL = value;
        }

        public static NorenCollection<AlgoOrderBookItem> GetOptionsAlgoOrderBook()
        {
            return _orderBookOA;
        }

        public static void SetOptionsAlgoOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookOA = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetTwapOrderBook()
        {
            return _orderBookTWAP;
        }

        public static void SetTwapOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookTWAP = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetVwapOrderBook()
        {
            return _orderBookVWAP;
        }

        public static void SetVwapOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookVWAP = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetPovOrderBook()
        {
            return _orderBookPOV;
        }

        public static void SetPovOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookPOV = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetIsOrderBook()
        {
            return _orderBookIS;
        }

        public static void SetIsOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookIS = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetMultiOrderBook()
        {
            return _orderBookMO;
        }

        public static void SetMultiOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookMO = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetMultiOrderOpenBook()
        {
            return _orderBookMOO;
        }

        public static void SetMultiOrderOpenBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookMOO = value;
        }
        public static NorenCollection<AlgoOrderBookItem> GetCptOrderBook()
        {
            return _orderBookCPT;
        }

        public static void SetCptOrderBook(NorenCollection<AlgoOrderBookItem> value)
        {
            _orderBookCPT = value;
        }

        /// <summary>
        /// Service next Service order Id.
        /// </summary>
        public ulong GetNextAlgoOrderId()
        {
            return _NextAlgoOrderId;
        }

        /// <summary>
        /// Set Service next Service order Id.
        /// </summary>
        public void SetNextAlgoOrderId(ulong value)
        {
            _NextAlgoOrderId = value;
        }

        /// <summary>
        /// This method refreshes all order collection on UI timer interval
        /// </summary>
        private void UpdateTimer_Tick(object sender, EventArgs e)
        {
            // Refreshes the ten books in a fixed order on every tick, whether or not any item
            // changed. Each getter is read anew, so a book replaced by a setter is refreshed from
            // the next tick on.
            AlgoQuickStore.GetOpenOrderBook().Update(false);//Open Only
            AlgoQuickStore.GetTslOrderBook().Update(false);//TSL 
            AlgoQuickStore.GetOptionsAlgoOrderBook().Update(false);//Options Algo
            AlgoQuickStore.GetTwapOrderBook().Update(false);//TWAP
            AlgoQuickStore.GetVwapOrderBook().Update(false);//VWAP
            AlgoQuickStore.GetIsOrderBook().Update(false);//IS
            AlgoQuickStore.GetMultiOrderBook().Update(false);//MO
            AlgoQuickStore.GetPovOrderBook().Update(false);//POV
            AlgoQuickStore.GetMultiOrderOpenBook().Update(false);//MOO
            AlgoQuickStore.GetCptOrderBook().Update(false);//CPT
        }

        /// <summary>
        /// The collections and dictAlgoOrderBookItem are emptied together, so a later update for
        /// a previously known AqId is added to its book again.
        /// </summary>
        public void ClearOrderBooks()
        {
            // Clearing only the books would leave stale map entries; UpdateOrderBook would then
            // update detached items instead of appending new ones.
            dictAlgoOrderBookItem.Clear();
            AlgoQuickStore.GetOpenOrderBook().Clear();
            AlgoQuickStore.GetTslOrderBook().Clear();
            AlgoQuickStore.GetOptionsAlgoOrderBook().Clear();
            AlgoQuickStore.GetTwapOrderBook().Clear();
            AlgoQuickStore.GetVwapOrderBook().Clear();
            AlgoQuickStore.GetPovOrderBook().Clear();
            AlgoQuickStore.GetIsOrderBook().Clear();
            AlgoQuickStore.GetMultiOrderBook().Clear();
            AlgoQuickStore.GetMultiOrderOpenBook().Clear();
            AlgoQuickStore.GetCptOrderBook().Clear();
        }

        /// <summary>
        /// This method updates items in the service order book.
        /// </summary>
        /// <param name="value">Order change details.</param>
        public void UpdateOrderBook(OmsProtos.AlgoQuicks value)
        {
            AlgoOrderBookItem orderItem = null;

            // Messages for an exchange segment the user has not enabled are dropped before any
            // lookup, for new and known AqIds alike; a message without _PlaceOrder skips this
            // check.
            if (value._PlaceOrder != null && !NorenStores.userData.IsExchSegEnabled(value._PlaceOrder.ExchSeg))
            {
                return;
            }

            // A known AqId is updated in place. The item keeps the book chosen when it was first
            // added, even if a later message carries a different AlgoName.
            if (dictAlgoOrderBookItem.ContainsKey(value.AqId))
            {
                orderItem = dictAlgoOrderBookItem[value.AqId];
                // A null stored under the id makes the update do nothing; entries added by this
                // method itself are never null.
                if (orderItem == null)
                {
                    return;
                }
                SetOrderBookUIData(orderItem, value);
            }
            else
            {
                // A new item needs _PlaceOrder, which SetNewOrderBookData reads without a null
                // check.
                orderItem = new AlgoOrderBookItem();
                SetNewOrderBookData(orderItem, value);
                // The book is chosen from the AlgoName just set by SetNewOrderBookData. The
                // comparisons are exact and case-sensitive, and any unlisted name, including null,
                // falls through to the options algo book.
                if (orderItem.AlgoName == "OPO")
                {
                    GetOpenOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "TSL")
                {
                    GetTslOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "TWAP")
                {
                    GetTwapOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "VWAP")
                {
                    GetVwapOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "OPTIONSALGO")
                {
                    // OPTIONSALGO items go to the book returned by GetIsOrderBook, not to
                    // GetOptionsAlgoOrderBook.
                    GetIsOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "EXITONTARGET")
                {
                    // EXITONTARGET items go to the book returned by GetMultiOrderBook.
                    GetMultiOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "MOO")
                {
                    GetMultiOrderOpenBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "POV")
                {
                    GetPovOrderBook().AddNext(orderItem);
                }
                else if (orderItem.AlgoName == "CPT")
                {
                    GetCptOrderBook().AddNext(orderItem);
                }
                else
                {
                    // This is the catch-all book for every algo name not matched above.
                    GetOptionsAlgoOrderBook().AddNext(orderItem);
                }
                // The item is mapped only after it is filled and placed in a book, and Add cannot
                // meet a duplicate here because the ContainsKey test above sends known ids to the
                // update path.
                dictAlgoOrderBookItem.Add(value.AqId, orderItem);
            }
        }

        /// <summary>
        /// This method sets new service order book UI data.
        /// </summary>
        /// <param name="orderItem">Order item to update.</param>
        /// <param name="value">Order change value.</param>
        public void SetNewOrderBookData(AlgoOrderBookItem orderItem, OmsProtos.AlgoQuicks value)
        {
            // Stays null when no market-watch item is found; the quantity and price conversions
            // below then receive null scrip data.
            SyreVex.ScripData scripData = null;
            // Reset so that a flag left over from the previous item cannot carry into this one.
            _shouldConvertLongt2Price = false;
            {
                // Identity fields (exchange, symbol, account, user, side, product and similar) are
                // set only here; SetOrderBookUIData never rewrites them.
                orderItem.Exchange = value._PlaceOrder.ExchSeg;
                orderItem.TradingSymbol = value._PlaceOrder.TradingSymbol;
                orderItem.PriceType = value._PlaceOrder.PriceType;
                orderItem.OrdDuration = value._PlaceOrder.OrdDuration;
                orderItem.Account = value._PlaceOrder.AcctId;
                orderItem.User = value._PlaceOrder.UserId;
                // The side text depends on the exchange as well as on the raw transaction type,
                // which is why Exchange is assigned first.
                orderItem.TransactionType = UFT_Convertor.GetUITransType(value._PlaceOrder.TransType, orderItem.Exchange);
                orderItem.CustFirm = value._PlaceOrder.CustFirm;

                // The market-watch lookup runs once per item, and later updates reuse mwItem.
                if (orderItem.mwItem == null)
                {
                    orderItem.mwItem = ScripsStore.GetByTradingSymbol(orderItem.Exchange, orderItem.TradingSymbol);
                }
                if (orderItem.mwItem != null)
                {
                    scripData = orderItem.mwItem.ScripInfo;
                    // PreciPoints comes from the scrip; without a market-watch item it keeps its
                    // default.
                    orderItem.PreciPoints = orderItem.mwItem.ScripInfo.PreciPoints;
                }

                // Raw quantities and paise-valued prices are converted to display units using the
                // scrip data, so every figure below depends on the lookup above.
                orderItem.Quantity = UFT_Convertor.GetDisplayQty(value._PlaceOrder.QtyToFill, scripData);
                orderItem.Price = PriceConvertor.ConvertPaisaToRupees(value._PlaceOrder.PriceToFill, scripData);
                orderItem.PendingQty = UFT_Convertor.GetDisplayQty(value.PendingQty, scripData);
                // PendingLegs and NoOfLegs reuse the message's UpdateIbLegsTrailingPrice and
                // IbLegsTrailingPrice fields. Those same fields also feed AvgEntryDiff,
                // TrailingPrice, AvgStartPrice and Interval below.
                orderItem.PendingLegs = value.UpdateIbLegsTrailingPrice;
                orderItem.NoOfLegs = value.IbLegsTrailingPrice;
                orderItem.Product = ExchProd_Data.ConvertProduct(value._PlaceOrder.Product);
                orderItem.OrdSrc = value._PlaceOrder.OrdSrc;
                // The AqId text is also the displayed order number, linking the row to its map
                // key.
                orderItem.OrderNum = value.AqId.ToString();
                orderItem.AlgoName = value.AlgoName;
                orderItem.Token = value.Token;
                // Both strings must match exactly: "LMT" alone or "lmt|t" does not set the flag.
                if (orderItem.AlgoName == "OPO" && orderItem.PriceType == "LMT|T")
                {
                    _shouldConvertLongt2Price = true;
                }

                // From here on, a field is copied only when the message carries it; absent fields
                // keep whatever the new item already holds.
                if (value._PlaceOrder.ShouldSerializeDiscQty())
                {
                    orderItem.DiscQty = UFT_Convertor.GetDisplayQty(value._PlaceOrder.DiscQty, scripData);
                }

                if (value._PlaceOrder.ShouldSerializeOrdRemarks())
                {
                    orderItem.OrdRemarks = value._PlaceOrder.OrdRemarks;
                }

                if (value._PlaceOrder.ShouldSerializeMktProtection())
                {
                    orderItem.MktProtPerc = value._PlaceOrder.MktProtection;
                }

                // Algo-level market protection is kept apart from the order-level value above.
                if (value.ShouldSerializeMktProtection())
                {
                    orderItem.AlgoMktProtPerc = value.MktProtection;
                }

                if (value._PlaceOrder.ShouldSerializeTriggerPrice())
                {
                    orderItem.TriggerPrice =
                        PriceConvertor.ConvertPaisaToRupees(value._PlaceOrder.TriggerPrice, scripData);
                }

                if (value._PlaceOrder.ShouldSerializeParticId())
                {
                    orderItem.PCode = value._PlaceOrder.ParticId;
                }

                if (value.ShouldSerializeNorenTimeStamp())
                {
                    orderItem.lNorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(value.NorenTimeStamp, string.Empty);
                }
                if (value.ShouldSerializeBpPrice())
                {
                    orderItem.BookProfit =
                        PriceConvertor.ConvertPaisaToRupees(value.BpPrice, scripData);
                }

                if (value.ShouldSerializeOrdStatus())
                {
                    // The raw status is cast to AQUOrderStatus and stored as its description text,
                    // which the Open/Close test at the end compares against.
                    orderItem.UIStatus = NorenConstants.GetDescription(
                        (NorenConstants.AQUOrderStatus)value.OrdStatus);
                }
                if (value.ShouldSerializeIbLegsTrailingPrice())
                {
                    orderItem.TrailingPrice = PriceConvertor.ConvertPaisaToRupees(value.IbLegsTrailingPrice, scripData);
                }
                if (value.ShouldSerializeRejReason())
                {
                    orderItem.RejReason = value.RejReason;
                }

                if (value._PlaceOrder.ShouldSerializeTradingSymbolLeg2())
                {
                    orderItem.TradingSymbolLeg2 = value._PlaceOrder.TradingSymbolLeg2;
                }
                if (value.ShouldSerializeLeg1Value())
                {
                    orderItem.Leg1Mtom = PriceConvertor.ConvertPaisaToRupees(value.Leg1Value, scripData);
                }
                if (value.ShouldSerializeLeg2Value())
                {
                    orderItem.Leg2Mtom = PriceConvertor.ConvertPaisaToRupees(value.Leg2Value, scripData);
                }
                if (value.ShouldSerializeLeg1TradePrice())
                {
                    orderItem.Leg1FillValue = PriceConvertor.ConvertPaisaToRupees(value.Leg1TradePrice, scripData);
                }
                if (value.ShouldSerializeLeg1TradeQty())
                {
                    orderItem.Leg1FillQty = UFT_Convertor.GetDisplayQty(value.Leg1TradeQty, scripData);
                }
                if (value.ShouldSerializeLeg2TradePrice())
                {
                    orderItem.Leg2FillValue = PriceConvertor.ConvertPaisaToRupees(value.Leg2TradePrice, scripData);
                }
                if (value.ShouldSerializeLeg2TradeQty())
                {
                    orderItem.Leg2FillQty = UFT_Convertor.GetDisplayQty(value.Leg2TradeQty, scripData);
                }
                // Runs after both legs' fills are read, so an OPO "LMT|T" item shows leg 2's fill
                // price and quantity as leg 1's. If the leg 2 fields were absent, leg 1 takes leg
                // 2's earlier or default values.
                if (_shouldConvertLongt2Price)
                {
                    orderItem.Leg1FillValue = orderItem.Leg2FillValue;
                    orderItem.Leg1FillQty = orderItem.Leg2FillQty;
                }
                // Percentage of leg 1 fill against the order quantity, rounded to two places: 37
                // of 150 gives 24.67. A zero Quantity makes the double division yield NaN (0 of 0)
                // or infinity instead of throwing.
                orderItem.PercComplete = Math.Round(((double)orderItem.Leg1FillQty / (double)orderItem.Quantity) * 100, 2);
                // SliceQty comes from BpPrice, the same field that sets BookProfit above, here
                // converted as a quantity.
                orderItem.SliceQty = UFT_Convertor.GetDisplayQty(value.BpPrice, scripData);
                // Interval is IbLegsTrailingPrice divided by 60; for example, 300 gives 5.
                orderItem.Interval = value.IbLegsTrailingPrice / 60;
                if (value.ShouldSerializeStoplossPrice())
                    orderItem.StopLossPrice = PriceConvertor.ConvertPaisaToRupees(value.StoplossPrice, scripData);
                if (value.ShouldSerializeLowPrice())
                    orderItem.dLowPrice = PriceConvertor.ConvertPaisaToRupees(value.LowPrice, scripData);
                if (value.ShouldSerializeHighPrice())
                    orderItem.dHighPrice = PriceConvertor.ConvertPaisaToRupees(value.HighPrice, scripData);
                // Unlike the optional fields around it, AvgStartPrice is set to 0 when
                // IbLegsTrailingPrice is absent.
                orderItem.AvgStartPrice = value.ShouldSerializeIbLegsTrailingPrice() ? PriceConvertor.ConvertPaisaToRupees(value.IbLegsTrailingPrice, scripData) : 0;
                if (value.ShouldSerializeUpdateIbLegsTrailingPrice())
                    orderItem.AvgEntryDiff = PriceConvertor.ConvertPaisaToRupees(value.UpdateIbLegsTrailingPrice, scripData);
                if (value.ShouldSerializeDirection())
                    orderItem.sDirection = value.Direction ? "BUY" : "SELL";
                if (value.ShouldSerializeStopTrailTrigger())
                    orderItem.bStopTrigg = value.StopTrailTrigger;
                if (value.ShouldSerializeStartTime())
                    orderItem.StartDateTime = UFT_Convertor.GetDateAndTimeFromLong((ulong)value.StartTime, string.Empty);
                // StartTimer and EndTimer are derived even when the message has no time, from
                // whatever StartDateTime and EndDateTime already hold.
                orderItem.StartTimer = orderItem.StartDateTime.TimeOfDay;
                if (value.ShouldSerializeEndTime())
                    orderItem.EndDateTime = UFT_Convertor.GetDateAndTimeFromLong((ulong)value.EndTime, string.Empty);
                orderItem.EndTimer = orderItem.EndDateTime.TimeOfDay;                
                // MultiOrders is read without a null check, so the message must carry a list,
                // possibly an empty one.
                orderItem.MultiOrdCount = value.MultiOrders.Count;
                orderItem.AQMultiOrders = value.MultiOrders;
                //Price Band Speeds      
                SetAqPriceRangeSpeedUIValues(value.PriceBandSpeeds, orderItem, scripData);
                //OrderItem Status
                SetOpenCloseStatus(orderItem);
                // The finished states COMPLETE, REJECTED and CANCELED mark the row Close; any
                // other status text, or none yet, marks it Open.
                if (orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.COMPLETE) || orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.REJECTED) || orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.CANCELED))
                {
                    orderItem.OpenClose = "Close";
                }
                else
                {
                    orderItem.OpenClose = "Open";
                }
            }
        }
        /// <summary>
        /// This method sets the price band speed values.
        /// </summary>
        /// <param name="priceBands">Price band speeds.</param>
        /// <param name="orderItem">Order item to update.</param>
        /// <param name="scInfo">Scrip information.</param>
        private void SetAqPriceRangeSpeedUIValues(List<OmsProtos.AlgoPriceRangeSpeed> priceBands, AlgoOrderBookItem orderItem, SyreVex.ScripData scInfo)
        {
            // A message without bands leaves the earlier band prices and percentages untouched
            // rather than zeroing them.
            if (priceBands == null || priceBands.Count == 0) { return; }

            // Zeroed before filling so that a shorter list than before, for example two bands
            // after three, leaves the third slot at 0.
            orderItem.PovPrice1 = 0;
            orderItem.PovPrice2 = 0;
            orderItem.PovPrice3 = 0;

            orderItem.PovPerct1 = 0;
            orderItem.PovPerct2 = 0;
            orderItem.PovPerct3 = 0;

            // Only the first three bands have slots; a fourth or later band matches no case and is
            // ignored.
            for (int i = 0; i < priceBands.Count; i++)
            {
                switch (i)
                {
                    case 0:
                        orderItem.PovPrice1 = PriceConvertor.ConvertPaisaToRupees(priceBands[i].Value, scInfo);
                        orderItem.PovPerct1 = priceBands[i].Perc;
                        break;
                    case 1:
                        orderItem.PovPrice2 = PriceConvertor.ConvertPaisaToRupees(priceBands[i].Value, scInfo);
                        orderItem.PovPerct2 = priceBands[i].Perc;
                        break;
                    case 2:
                        orderItem.PovPrice3 = PriceConvertor.ConvertPaisaToRupees(priceBands[i].Value, scInfo);
                        orderItem.PovPerct3 = priceBands[i].Perc;
                        break;
                }
            }
        }
        /// <summary>
        /// This method sets the total MTM and the row color.
        /// </summary>
        /// <param name="orderItem">Order item to update.</param>
        public void SetOpenCloseStatus(AlgoOrderBookItem orderItem)
        {
            // Worked case: a leg 1 MTM of 120.5 and a leg 2 MTM of -150 give -29.5, so RowColor is
            // -1; a total of exactly 0 gives 0. OpenClose itself is set by the callers after this
            // method.
            orderItem.TotalMtom = orderItem.Leg1Mtom + orderItem.Leg2Mtom;
            if (orderItem.TotalMtom > 0)
                orderItem.RowColor = 1;
            else if (orderItem.TotalMtom < 0)
                orderItem.RowColor = -1;
            else orderItem.RowColor = 0;
        }

        /// <summary>
        /// This method updates existing service order book data.
        /// </summary>
        /// <param name="orderItem">Order item to update.</param>
        /// <param name="value">Order change value.</param>
        public void SetOrderBookUIData(AlgoOrderBookItem orderItem, OmsProtos.AlgoQuicks value)
        {
            // Updates reuse the scrip data found when the item was created. If that lookup failed,
            // the conversions get null scrip data for the item's whole life.
            SyreVex.ScripData scripData = null;
            _shouldConvertLongt2Price = false;
            {
                if (orderItem.mwItem != null && orderItem.mwItem.ScripInfo != null)
                {
                    scripData = orderItem.mwItem.ScripInfo;
                }

                // Quantity, price, leg counters, price type, algo name and token are overwritten
                // on every update; the identity fields set at creation are left alone.
                orderItem.Quantity = UFT_Convertor.GetDisplayQty(value._PlaceOrder.QtyToFill, scripData);
                orderItem.Price = PriceConvertor.ConvertPaisaToRupees(value._PlaceOrder.PriceToFill, scripData);
                orderItem.PendingQty = UFT_Convertor.GetDisplayQty(value.PendingQty, scripData);
                orderItem.PendingLegs = value.UpdateIbLegsTrailingPrice;
                orderItem.NoOfLegs = value.IbLegsTrailingPrice;
                orderItem.PriceType = value._PlaceOrder.PriceType;
                // AlgoName is refreshed but the item is not moved, so it stays in the book chosen
                // at creation.
                orderItem.AlgoName = value.AlgoName;
                orderItem.Token = value.Token;
                if (orderItem.AlgoName == "OPO" && orderItem.PriceType == "LMT|T")
                {
                    _shouldConvertLongt2Price = true;
                }

                // As in SetNewOrderBookData, optional fields overwrite the item only when the
                // message carries them, so a partial update keeps earlier values.
                if (value.ShouldSerializeOrdStatus())
                {
                    orderItem.UIStatus = NorenConstants.GetDescription(
                        (NorenConstants.AQUOrderStatus)value.OrdStatus);
                }

                if (value.ShouldSerializeRejReason())
                {
                    orderItem.RejReason = value.RejReason;
                }

                if (value._PlaceOrder.ShouldSerializeOrdRemarks())
                {
                    orderItem.OrdRemarks = value._PlaceOrder.OrdRemarks;
                }

                if (value._PlaceOrder.ShouldSerializeParticId())
                {
                    orderItem.PCode = value._PlaceOrder.ParticId;
                }

                if (value._PlaceOrder.ShouldSerializeMktProtection())
                {
                    orderItem.MktProtPerc = value._PlaceOrder.MktProtection;
                }

                if (value.ShouldSerializeMktProtection())
                {
                    orderItem.AlgoMktProtPerc = value.MktProtection;
                }

                if (value._PlaceOrder.ShouldSerializeTriggerPrice())
                {
                    orderItem.TriggerPrice =
                        PriceConvertor.ConvertPaisaToRupees(value._PlaceOrder.TriggerPrice, scripData);
                }

                if (value.ShouldSerializeNorenTimeStamp())
                {
                    orderItem.lNorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(value.NorenTimeStamp, string.Empty);
                }

                if (value.ShouldSerializeBpPrice())
                {
                    orderItem.BookProfit =
                        PriceConvertor.ConvertPaisaToRupees(value.BpPrice, scripData);
                }

                if (value.ShouldSerializeIbLegsTrailingPrice())
                {
                    orderItem.TrailingPrice =
                        PriceConvertor.ConvertPaisaToRupees(value.IbLegsTrailingPrice, scripData);
                }

                if (value.ShouldSerializeLeg1Value())
                {
                    orderItem.Leg1Mtom = PriceConvertor.ConvertPaisaToRupees(value.Leg1Value, scripData);
                }
                if (value.ShouldSerializeLeg2Value())
                {
                    orderItem.Leg2Mtom = PriceConvertor.ConvertPaisaToRupees(value.Leg2Value, scripData);
                }
                if (value.ShouldSerializeLeg1TradePrice())
                {
                    orderItem.Leg1FillValue = PriceConvertor.ConvertPaisaToRupees(value.Leg1TradePrice, scripData);
                }
                if (value.ShouldSerializeLeg1TradeQty())
                {
                    orderItem.Leg1FillQty = UFT_Convertor.GetDisplayQty(value.Leg1TradeQty, scripData);
                }
                if (value.ShouldSerializeLeg2TradePrice())
                {
                    orderItem.Leg2FillValue = PriceConvertor.ConvertPaisaToRupees(value.Leg2TradePrice, scripData);
                }
                if (value.ShouldSerializeLeg2TradeQty())
                {
                    orderItem.Leg2FillQty = UFT_Convertor.GetDisplayQty(value.Leg2TradeQty, scripData);
                }
                // Applies the same OPO "LMT|T" substitution as for new items, after this update's
                // leg fields are read.
                if (_shouldConvertLongt2Price)
                {
                    orderItem.Leg1FillValue = orderItem.Leg2FillValue;
                    orderItem.Leg1FillQty = orderItem.Leg2FillQty;
                }
                // Recomputed on every update from the current leg 1 fill and Quantity, with the
                // same NaN or infinity outcome when Quantity is 0.
                orderItem.PercComplete = Math.Round(((double)orderItem.Leg1FillQty / (double)orderItem.Quantity) * 100, 2);
                orderItem.SliceQty = UFT_Convertor.GetDisplayQty(value.BpPrice, scripData);
                orderItem.Interval = value.IbLegsTrailingPrice / 60;
                if (value.ShouldSerializeStoplossPrice())
                    orderItem.StopLossPrice = PriceConvertor.ConvertPaisaToRupees(value.StoplossPrice, scripData);
                if (value.ShouldSerializeLowPrice())
                    orderItem.dLowPrice = PriceConvertor.ConvertPaisaToRupees(value.LowPrice, scripData);
                if (value.ShouldSerializeHighPrice())
                    orderItem.dHighPrice = PriceConvertor.ConvertPaisaToRupees(value.HighPrice, scripData);
                orderItem.AvgStartPrice = value.ShouldSerializeIbLegsTrailingPrice() ? PriceConvertor.ConvertPaisaToRupees(value.IbLegsTrailingPrice, scripData) : 0;
                if (value.ShouldSerializeUpdateIbLegsTrailingPrice())
                    orderItem.AvgEntryDiff = PriceConvertor.ConvertPaisaToRupees(value.UpdateIbLegsTrailingPrice, scripData);
                if (value.ShouldSerializeDirection())
                    orderItem.sDirection = value.Direction ? "BUY" : "SELL";
                if (value.ShouldSerializeStopTrailTrigger())
                    orderItem.bStopTrigg = value.StopTrailTrigger;
                if (value.ShouldSerializeStartTime())
                    orderItem.StartDateTime = UFT_Convertor.GetDateAndTimeFromLong((ulong)value.StartTime, string.Empty);
                orderItem.StartTimer = orderItem.StartDateTime.TimeOfDay;
                if (value.ShouldSerializeEndTime())
                    orderItem.EndDateTime = UFT_Convertor.GetDateAndTimeFromLong((ulong)value.EndTime, string.Empty);
                orderItem.EndTimer = orderItem.EndDateTime.TimeOfDay;                
                orderItem.MultiOrdCount = value.MultiOrders.Count;
                orderItem.AQMultiOrders = value.MultiOrders;
                //Price Band Speeds     
                SetAqPriceRangeSpeedUIValues(value.PriceBandSpeeds, orderItem, scripData);
                //OrderItem Status
                SetOpenCloseStatus(orderItem);
                // UIStatus persists when a message has no status, so once a row turns Close, later
                // updates without a status keep it Close.
                if (orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.COMPLETE) || orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.REJECTED) || orderItem.UIStatus == NorenConstants.GetDescription(NorenConstants.AQUOrderStatus.CANCELED))
                {
                    orderItem.OpenClose = "Close";
                }
                else
                {
                    orderItem.OpenClose = "Open";
                }
            }
        }




        /// <summary>
        /// This method determines whether an exchange/product combination is okay to trade.
        /// </summary>
        /// <param name="exchSeg">Single character exchange code.</param>
        /// <param name="product">Three character product code.</param>
        /// <returns>Returns true if the combination may be traded, otherwise false.</returns>
        public bool IsExchProductAllowed(string exchSeg, string product)
        {
            // Returns true only when the segment has a preference group and that group contains
            // the product; an unknown segment gives false.
            if (NorenStores.userData.ScripsPrefGroups.ContainsKey(exchSeg))
            {
                if (NorenStores.userData.ScripsPrefGroups[exchSeg].Contains(product))
                    return true;
            }

            return false;
        }

        public DateTime GetProductTime(string Product, bool bCloseTime)
        {
            if (string.IsNullOrWhiteSpace(Product))
            { return DateTime.Now; }

            // A blank product, or one without scheduled times, yields the current time.
            if (NorenStores.userData.ScheduledTimes.ContainsKey(Product))
            {
                // bCloseTime selects index 0 of the product's scheduled pair; otherwise index 1 is
                // used.
                int iType = bCloseTime ? 0 : 1;
                // A scheduled time still ahead is returned; one already past falls back to now.
                // For example, a 15:30 time asked for at 16:00 gives 16:00.
                if (DateTime.Now < NorenStores.userData.ScheduledTimes[Product][iType])
                {
                    return NorenStores.userData.ScheduledTimes[Product][iType];
                }
            }

            return DateTime.Now;
        }

        public bool IsWithinFreezeQty(long qty, UFT_Stores.MarketWatchItem mwItem)
        {
            // Without a market-watch item the quantity is rejected without any message.
            if (mwItem == null)
            {
                return false;
            }

            // A FreezQty of 0 means no limit. Otherwise the quantity may equal the limit: 1800
            // against a limit of 1800 passes.
            if (mwItem.FreezQty == 0 || qty <= mwItem.FreezQty)
                return true;

            // Over the limit, a lot size larger than the freeze limit (where even one lot would
            // exceed it) only logs that the limit is not set. In every other case a message box
            // shows both quantities. Either way the result is false.
            if (mwItem.ScripInfo.LotSize > mwItem.FreezQty)
            {
                NotifyManager.NotifyFailedLog("Freeze Qty not set!!", false);
            }
            else
            {
                string caption = "Quantity Freeze";
                string message = $"Your Order Quantity is More Than your Freeze Limit !!\nTotal Order Quantity : {qty}\nFreeze Quantity : {mwItem.FreezQty}";
                UFT_Helper.ShowMessageBox(null, caption, message, IconType.ERROR);
            }

            return false;
            
        }

        /// <summary>
        /// Shows the algo order warning for the order parameters.
        /// </summary>
        /// <param name="po">Current place order parameters.</param>
        /// <param name="accId">Client account id.</param>
        /// <returns>Returns true if order is to be placed.</returns>
        public bool ConfirmAlgoOrder(OmsProtos.PlaceOrderParams po, string accId)
        {
            // A null order is let through without a dialog.
            if (po == null)
            {
                return true;
            }

            // The warning shows only when the aaxs setting is on; a missing setting reads as
            // false, so the order proceeds.
            if (!NorenStores.settingsStore.GetValue(UFTConstants.aaxs, false))
            {
                return true;
            }

            // The segment field is shown when the order carries it; otherwise the exchange segment
            // is shown.
            var exchSeg = po.ShouldSerializeSegment() ? po.Segment : po.ExchSeg;
            var product = ExchProd_Data.ConvertProduct(po.Product);
            var side = MilaBex.UFT_Convertor.GetUITransType(po.TransType, po.ExchSeg);

            // Display the dialog.
            string messageBoxText = string.Format($"It seems you are using Algo method with options {exchSeg} {po.PriceType} {product} {side} {accId}\nwith Client {po.AcctId}");
            string caption = "Multiple Orders";
            // Only a result of 1 from the OK-only warning dialog confirms the order; any other
            // result returns false.
            var result = UFT_Helper.ShowMessageBox(null, caption, messageBoxText, NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.WARNING, true, "Algo");
            return result == 1;
        }

        public static List<string> FilterInstrumentTypes(string product, List<string> instTypes)
        {
            // A blank product gives an empty list. A product absent from ValidSymsPre returns the
            // caller's own list instance, not a copy.
            var iTypes = new List<string>();

            if (string.IsNullOrWhiteSpace(product)) { return iTypes; }
            if (!NorenStores.userData.get_ValidSymsPre().ContainsKey(product)) { return instTypes; }

            // The input order is kept; instTypes must not be null when the product is known.
            foreach (string inst in instTypes)
            {
                if (NorenStores.userData.get_ValidSymsPre()[product].Contains(inst))
                {
                    iTypes.Add(inst);
                }
            }
            return iTypes;
        }


        /// <summary>
        /// Follows the same rules as FilterInstrumentTypes: empty for a blank product, the input
        /// list itself for an unknown product, and otherwise the valid types in input order.
        /// </summary>
        public static List<string> FilterAlgoInstrumentTypes(string product, List<string> instTypes)
        {
            var iTypes = new List<string>();

            if (string.IsNullOrWhiteSpace(product)) { return iTypes; }
            if (!NorenStores.userData.get_ValidSymsPre().ContainsKey(product)) { return instTypes; }

            foreach (string inst in instTypes)
            {
                if (NorenStores.userData.get_ValidSymsPre()[product].Contains(inst))
                {
                    iTypes.Add(inst);
                }
            }
            return iTypes;
        }

        public static string GetTradeDescription(bool isAdditional, string transType)
        {
            // Stays empty when the API strings needed for the chosen case are blank or "N/A".
            string result = string.Empty;

            // Anything other than exactly "BUY" is treated as the sell side, giving the opposite
            // side "BUY" and the short side "B".
            var oppositeTrans = transType== "BUY"?"SELL":"BUY";
            var stype = transType== "BUY"?"S":"B";

            if(!isAdditional)
            {
                // Example: BUY with status X gives "BUY X && SELL Additional".
                if(!String.IsNullOrWhiteSpace(GetApiStatus()) && GetApiStatus() != "N/A")
                    result= $"{transType} {GetApiStatus()} && {oppositeTrans} Additional";
            }

            if(isAdditional)
            {
                // With both error and write text, for example SELL with E and W, the result is
                // "SELL E && BUY + W BUY B Pass Phy/Market/Day". With only one of them, the
                // shorter Additional form for that one is used.
                if(!String.IsNullOrWhiteSpace(GetApiLastError()) && GetApiLastError() != "N/A" && !String.IsNullOrWhiteSpace(GetApiLastWrite()) && GetApiLastWrite() != "N/A")
                    result=  $"{transType} {GetApiLastError()} && {oppositeTrans} + {GetApiLastWrite()} {oppositeTrans} {stype} Pass Phy/Market/Day";
                else if (!String.IsNullOrEmpty(GetApiLastError()) && GetApiLastError() != "N/A")
                    result= $"{transType} {GetApiLastError()} && {oppositeTrans} Additional";
                else if(!String.IsNullOrWhiteSpace(GetApiLastWrite()) && GetApiLastWrite() != "N/A")
                    result= $"{transType} {GetApiLastWrite()} {oppositeTrans} Additional";
            }

            return result;

        }

    }
}
