using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// The line an order is linked to: the line under lineKey ("basket#line", as the line map
        /// keys lines) when the order's key (symbol, account and side joined) names its symbol and
        /// account; null when there is no such line.
        /// </summary>
        public LineBookItem FindLine(string key, string lineKey)
        {
            if (string.IsNullOrEmpty(lineKey) || NotMultiLU_Line == null || !NotMultiLU_Line.TryGetValue(lineKey, out LineBookItem line) || line == null)
                return null;
            if (!string.IsNullOrEmpty(key) && (!key.StartsWith(line.TradSym ?? string.Empty) || !key.Contains(line.AccId ?? string.Empty)))
                return null;
            return line;
        }

        /// <summary>
        /// Lines of algo (PID) orders by "Pid-legId", so every leg of a PID can be found by its
        /// "Pid" prefix; the latest line of a key replaces the earlier one.
        /// </summary>
        private readonly Dictionary<string, LineBookItem> PidLegLines = new Dictionary<string, LineBookItem>();

        /// <summary>
        /// Keys ("basket", "basket-line" or "basket-line-subline") of the lines already reported
        /// as algo identified, so that event is raised once per line.
        /// </summary>
        private readonly HashSet<string> AlgoIdentifiedKeys = new HashSet<string>();

        /// <summary>
        /// Tokens of scrips that PRO orders were placed in.
        /// </summary>
        private readonly HashSet<string> ProOrderTokens = new HashSet<string>();

        /// <summary>
        /// Parent order id by the id of a sub-line created for a modification.
        /// </summary>
        private readonly Dictionary<string, string> CreatedSublineParents = new Dictionary<string, string>();

        /// <summary>
        /// Basket id by order id, for orders linked to a basket's lines.
        /// </summary>
        private readonly Dictionary<string, string> lineToBasketMap = new Dictionary<string, string>();

        private Dictionary<string, string> getLineToBasketMap()
        {
            return lineToBasketMap;
        }

        /// <summary>
        /// Lines by "symbol_exchange_account" group, from which the custom trade book offers the
        /// allocatable ones.
        /// </summary>
        private readonly Dictionary<string, ObservableCollection<LineBookItem>> g_AvailBluLineAccGrp = new Dictionary<string, ObservableCollection<LineBookItem>>();

        private ObservableCollection<LineBookItem> customTradeBook = new ObservableCollection<LineBookItem>();

        /// <summary>
        /// Makes the given group of lines the custom trade book.
        /// </summary>
        private void AddLineToCustomizableTradeBook(ObservableCollection<LineBookItem> book)
        {
            customTradeBook = book;
        }

        private ObservableCollection<LineBookItem> GetCustomTradeBook()
        {
            return customTradeBook;
        }

        /// <summary>
        /// The row of a sub-line's parent line in the line table ("basket#line" key); null for a
        /// line itself or while the parent has not arrived.
        /// </summary>
        private LineBookItem GetParProxyOfSubOrder(LineBookItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.SubLineOrdId) || item.SubLineOrdId == "0")
            {
                return null;
            }
            MultiLU_SubLineNodes.TryGetValue(item.BasketOrdId + "#" + item.LineOrdId, out LineBookItem parent);
            return parent;
        }

        /// <summary>
        /// The lines (and sub-lines) of the known baskets grouped by "symbol|account|side", the key
        /// under which the order book links manual orders to basket lines.
        /// </summary>
        public Dictionary<string, ObservableCollection<LineBookItem>> Basket_Map
        {
            get
            {
                var map = new Dictionary<string, ObservableCollection<LineBookItem>>();
                foreach (LineBookItem line in NotMultiLU_Line.Values)
                {
                    if (line == null) continue;
                    string key = line.TradSym + "|" + line.AccId + "|" + line.TransType;
                    if (!map.TryGetValue(key, out var lines))
                    {
                        lines = new ObservableCollection<LineBookItem>();
                        map.Add(key, lines);
                    }
                    lines.Add(line);
                }
                return map;
            }
        }

        /// <summary>True when a basket has a line under the "symbol|account|side" key.</summary>
        public bool HasBasketLine(string key)
        {
            return !string.IsNullOrEmpty(key) && Basket_Map.ContainsKey(key);
        }

        /// <summary>True when a basket line under the key still has quantity to allocate.</summary>
        public bool HasBasketLineInfo(string key)
        {
            return Basket_Map.TryGetValue(key ?? string.Empty, out var lines) && lines.Any(l => l.UnAllocatedQty > 0);
        }

        /// <summary>True when a basket line under the key can take a linked order (see HasBasketLineInfo).</summary>
        public bool HasBasket(string key)
        {
            return HasBasketLineInfo(key);
        }

        /// <summary>
        /// Whether a status text is the description of one of the given order statuses.
        /// </summary>
        private static bool IsOneOf(string status, params MilaBex.NorenConstants.OrderStatus[] statuses)
        {
            return !string.IsNullOrEmpty(status) && statuses.Any(s => MilaBex.NorenConstants.GetDescription(s) == status);
        }

        /// <summary>
        /// Announces the result of a basket or line order action (create, modify, manual fill,
        /// reassign) through the user's notification settings: basket actions as order status
        /// notifications, line actions through the dedicated line notifications, each as success
        /// or failure.
        /// </summary>
        public void SetQtyPriceForNextOrder(string text, bool isBasket, bool isError = false)
        {
            if (isBasket)
            {
                Order_Status_Notification(text, !isError);
            }
            else
            {
                Dedicated_Order_Status_Notification(text, !isError, !isError);
            }
        }

        /// <summary>
        /// The account's lines in the line book; the caller keeps those that may be reassigned
        /// and pass validation. Null while the line book is not created.
        /// </summary>
        internal List<LineBookItem> GetReassignableLines(string clientId)
        {
            return LineItems?.Where(line => line != null && line.AccId == clientId).ToList();
        }

        /// <summary>
        /// The user each accepted basket belongs to, by basket id: the accept/reject window
        /// registers a basket-only order when it is accepted and then names its owner (the user
        /// chosen in the window, else the logged-in user).
        /// </summary>
        private readonly Dictionary<string, string> basketUsers = new Dictionary<string, string>();

        public void RegisterBasketOrder(string basketOrdId)
        {
            if (!string.IsNullOrEmpty(basketOrdId))
                basketUsers.TryAdd(basketOrdId, string.Empty);
        }

        public void SetBasketUser(string basketOrdId, string userId)
        {
            if (!string.IsNullOrEmpty(basketOrdId))
                basketUsers[basketOrdId] = userId ?? string.Empty;
        }

        /// <summary>
        /// The market type of a fixed algo as the accept window shows it: the server's code,
        /// trimmed (this build keeps no table of market type names).
        /// </summary>
        public string GetMarketTypeName(string mktType)
        {
            return (mktType ?? string.Empty).Trim();
        }

        /// <summary>
        /// An algo start or end time as the books show it: epoch seconds are shown as the
        /// exchange's local "dd-MM-yy HH:mm:ss" (as the basket book shows algo times); any other
        /// text is shown as it came.
        /// </summary>
        public string FormatTime(string time)
        {
            if (string.IsNullOrWhiteSpace(time))
                return string.Empty;
            if (!long.TryParse(time.Trim(), out long epoch) || epoch <= 0)
                return time;
            DateTime localDate = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime(epoch), MilaBex.UFT_Convertor.INDIAN_ZONE);
            return localDate.ToString("dd-MM-yy HH:mm:ss");
        }

        /// <summary>
        /// The sender comp ids that have target sub ids (the keys of the NorenTargetSubId lists),
        /// as the algo plug-ins offer them.
        /// </summary>
        public List<string> GetSenderCompIds()
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return lists == null ? new List<string>() : lists.Keys.ToList();
        }

        /// <summary>
        /// The sender comp id has target sub id lists.
        /// </summary>
        public bool HasTargetSubIds(string senderCompId)
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return lists != null && !string.IsNullOrEmpty(senderCompId) && lists.ContainsKey(senderCompId);
        }

        /// <summary>
        /// The target sub id is one of the sender comp id's target sub ids.
        /// </summary>
        public bool IsTargetSubIdOf(string senderCompId, string targetSubId)
        {
            var lists = NorenStores.norenTargetSubIdViewModel?.TargetSubIdDict;
            return HasTargetSubIds(senderCompId) && lists[senderCompId] != null && lists[senderCompId].Contains(targetSubId);
        }

        // Another build's algo states (compared with the executor's AlgoStatus and set as the line
        // states, which the books compare with upper-case words such as "ACTIVE") and message
        // prefixes (shown only: their texts are not in the code, so they stay opaque placeholders).
        private const string _APP = "#BluStore._APP";
        private const string _FAILED = "FAILED";
        private const string _PENDING = "PENDING";
        private const string _IN_PROGRESS = "IN_PROGRESS";
        private const string _MANUALLY_FILLED = "MANUALLY_FILLED";
        private const string _REMARKS = "#BluStore._REMARKS";

        /// <summary>
        /// Set to suppress the basket rejection notifications; they are raised by default.
        /// </summary>
        public bool g_BluNotifyReject;

        /// <summary>
        /// Set while the BLU log choice of the settings tab is its first (default) one; the tab
        /// sets it when the settings are saved.
        /// </summary>
        public bool IsDefaultBluLog = true;

        /// <summary>
        /// Form-control lists of the algo plug-ins ("a|b|c") by key: NC_FORMCONTROLS, optionally
        /// followed by the sub-line, or the line followed by NC_SIMPLESEP.
        /// </summary>
        public Dictionary<string, string> algoPluginControl = new Dictionary<string, string>();

        /// <summary>
        /// Baskets picked for reassignment in the reassign window, by basket id.
        /// </summary>
        public static Dictionary<string, BluBookItem> ReassignBluMap = new Dictionary<string, BluBookItem>();

        /// <summary>
        /// Master settings of an account on a segment ("exchange|account"), as fields: index 2
        /// the rounding precision, index 3 the rounding mode. Unknown accounts give null.
        /// </summary>
        private readonly Dictionary<string, string[]> acctIdMasterMap = new Dictionary<string, string[]>();

        private string[] GetAcctIdMasterMap(string exchSeg, string acctId)
        {
            acctIdMasterMap.TryGetValue(exchSeg + "|" + acctId, out string[] fields);
            return fields;
        }

        /// <summary>
        /// Quantity to fill of each line (by row id) in every "symbol#account#transType" group,
        /// the volume budgeted for that symbol, account and side.
        /// </summary>
        private readonly Dictionary<string, Dictionary<string, long>> budgetVolumes = new Dictionary<string, Dictionary<string, long>>();

        private void BudgetVolumeForSymbol(LineBookItem item, string key)
        {
            if (item == null || string.IsNullOrEmpty(key)) return;
            if (!budgetVolumes.TryGetValue(key, out Dictionary<string, long> lines))
            {
                lines = new Dictionary<string, long>();
                budgetVolumes.Add(key, lines);
            }
            lines[item.ID ?? string.Empty] = item.Qtytofill;
        }

        /// <summary>
        /// Lines of each known basket by basket id.
        /// </summary>
        private Dictionary<string, List<LineBookItem>> LinesByBasket
        {
            get
            {
                Dictionary<string, List<LineBookItem>> lines = new Dictionary<string, List<LineBookItem>>();
                foreach (BluBookItem basket in BluDict.Values)
                {
                    if (basket != null && !string.IsNullOrEmpty(basket.BasketOrdId))
                        lines[basket.BasketOrdId] = basket.LineData?.ToList() ?? new List<LineBookItem>();
                }
                return lines;
            }
        }

        /// <summary>
        /// Maps a basket broadcast onto its row and tells whether the row changes lists: 0 stays,
        /// 1 leaves the open list (no longer tradable), 2 comes back to it. isUpdate leaves the
        /// fields set on the first broadcast (symbol, side, account, ids) as they are. Optional
        /// fields are copied only when present.
        /// </summary>
        private int SendChangedBLUToMap(BluBookItem item, OmsProtos.BluBroadcastParams e, bool isUpdate = false)
        {
            if (item == null || e == null) return 0;

            string oldOrderState = item.BasketOrderState;
            string oldStatus = item.BasketStatus;
            if (!isUpdate)
            {
                item.TradSym = e.TradingSymbol;
                item.ExchSeg = e.ExchSeg;
                item.TransType = MilaBex.UFT_Convertor.GetUITransType(e.TransType, e.ExchSeg);
                item.UserId = e.UserId;
                item.AccId = e.AcctId;
                item.BasketOrdId = e.BasketOrderId.ToString();
                item.BasketKidId = e.BasketKidId.ToString();
                item.BktOwnUserId = e.BasketOwnerUserId.ToString();
                if (e.ShouldSerializeBasketInitiatorUserId())
                    item.BktInitiatorUserId = e.BasketInitiatorUserId.ToString();
            }
            if (item.ScripInfo == null)
                item.ScripInfo = ScripsStore.GetByTradingSymbol(item.ExchSeg, item.TradSym);
            SyreVex.ScripData scripData = item.ScripInfo?.ScripInfo;

            item.PriceType = e.PriceType;
            item.Qtytofill = MilaBex.UFT_Convertor.GetDisplayQty(e.QtyToFill, scripData);
            item.OrdSrc = e.OrdSrc;
            item.BasketStatus = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)e.BasketStatus);
            item.BasketOrderState = DataValidator.GetJSBasOrdState(item.BasketStatus);

            if (e.ShouldSerializeBasketLogic())
                item.BasketLogic = e.BasketLogic;
            if (e.ShouldSerializeOrdRemarks())
                item.OrdRemarks = e.OrdRemarks;
            if (e.ShouldSerializeExecType())
                item.ExecType = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.OrderStatus)e.ExecType);
            if (e.ShouldSerializePriceToFill())
                item.PriceTofill = MilaBex.PriceConvertor.ConvertPaisaToRupees(e.PriceToFill, scripData);
            if (e.ShouldSerializeAllocatedQty())
                item.AllocatedQty = MilaBex.UFT_Convertor.GetDisplayQty(e.AllocatedQty, scripData);
            if (e.ShouldSerializeUnallocatedQty())
                item.UnAllocatedQty = MilaBex.UFT_Convertor.GetDisplayQty(e.UnallocatedQty, scripData);
            if (e.ShouldSerializePlacedQty())
                item.PlacedQty = MilaBex.UFT_Convertor.GetDisplayQty(e.PlacedQty, scripData);
            if (e.ShouldSerializeUnplacedQty())
                item.UnPlacedQty = MilaBex.UFT_Convertor.GetDisplayQty(e.UnplacedQty, scripData);
            if (e.ShouldSerializeTotalFillQty())
                item.TotFillQty = MilaBex.UFT_Convertor.GetDisplayQty(e.TotalFillQty, scripData);
            if (e.ShouldSerializeFillAvgPrice())
                item.FillAvgPrice = MilaBex.PriceConvertor.ConvertPaisaToRupees(e.FillAvgPrice, scripData);
            if (e.ShouldSerializeRejReason())
                item.RejReason = e.RejReason;
            if (e.ShouldSerializeCancelledQty())
                item.CanQty = MilaBex.UFT_Convertor.GetDisplayQty(e.CancelledQty, scripData);
            if (e.ShouldSerializeNorenTimeStamp())
            {
                item.uNorenTimeStamp = e.NorenTimeStamp;
                item.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime(e.NorenTimeStamp), MilaBex.UFT_Convertor.INDIAN_ZONE).ToString();
            }
            if (item.TotFillQty > 0 && item.Qtytofill > 0)
                item.PercComplete = GetPercentageValue(item.TotFillQty, item.Qtytofill, 2);

            if (!isUpdate || oldOrderState == item.BasketOrderState)
                return 0;
            if (DataValidator.IsActiveStatus(oldStatus) && !DataValidator.IsActiveStatus(item.BasketStatus))
                return 1;
            if (!DataValidator.IsActiveStatus(oldStatus) && DataValidator.IsActiveStatus(item.BasketStatus))
                return 2;
            return 0;
        }

        /// <summary>
        /// After a basket row is added or updated: its rejection is announced.
        /// </summary>
        private void BluUpdate(BluBookItem item)
        {
            if (item == null) return;
            RaiseRejectionNotification(item);
        }

        /// <summary>
        /// Recomputes the fill percentage of the basket and of its lines.
        /// </summary>
        private void UpdateOrderFillStatus(string basketOrdID)
        {
            BluBookItem basket = GetBluBkLines(basketOrdID);
            if (basket == null) return;
            if (basket.TotFillQty > 0 && basket.Qtytofill > 0)
                basket.PercComplete = GetPercentageValue(basket.TotFillQty, basket.Qtytofill, 2);
            if (basket.LineData == null) return;
            foreach (LineBookItem line in basket.LineData)
            {
                if (line != null && line.TotFillQty > 0 && line.Qtytofill > 0)
                    line.PercComplete = GetPercentageValue(line.TotFillQty, line.Qtytofill, 2);
            }
        }

        /// <summary>
        /// A basket updated locally after a request (the key may carry a marker prefix such as
        /// BrineLor.FillRemove before the basket id): its fill state is refreshed.
        /// </summary>
        public void UpdateBasket(string key, bool refreshFills, bool notify)
        {
            if (string.IsNullOrEmpty(key)) return;
            string basketOrdId = key.StartsWith(BrineLor.FillRemove) ? key.Substring(BrineLor.FillRemove.Length) : key;
            if (refreshFills)
                UpdateFillCells(basketOrdId);
            if (notify && GetBluBkLines(basketOrdId) is BluBookItem basket)
                RaiseRejectionNotification(basket);
        }

        /// <summary>
        /// Modifies the basket of a "BasketOrdId=basket_line_subline" key after its sub-line was
        /// modified: its fill state is refreshed.
        /// </summary>
        public void bluModifyBasketOrders(string basketKey, bool showMsg, bool isBulk)
        {
            if (string.IsNullOrEmpty(basketKey)) return;
            string ids = basketKey.Contains('=') ? basketKey.Substring(basketKey.IndexOf('=') + 1) : basketKey;
            UpdateBasket(ids.Split('_')[0], true, showMsg);
        }

        /// <summary>
        /// Moves the baskets to staging: they are opened in the algo window as basket orders
        /// (BASKET mode), without allocating lines.
        /// </summary>
        public void MoveToStaging(List<BluBookItem> baskets, string msgMode)
        {
            if (baskets == null || baskets.Count == 0) return;
            List<AlgoBasketOrderInfo> infos = new List<AlgoBasketOrderInfo>();
            foreach (BluBookItem basket in baskets)
            {
                AlgoBasketOrderInfo info = convertItemToAlgoOrderInfoForBluBlock(basket, msgMode);
                if (info == null) continue;
                info.algoWinMode = SyreVex.ApiConstants.AlgoEntryMode.BASKET;
                info.bluType = SyreVex.ApiConstants.BluType.BasketOrder;
                infos.Add(info);
            }
            if (infos.Count > 0)
                openAlgoMsgWindowInRegion(infos, -1);
        }

        /// <summary>
        /// A FIX rejection of a basket order: the rejected basket leaves the open list (the
        /// order id is the basket id); notify also announces it.
        /// </summary>
        public void RemoveRejectedBasket(OmsProtos.FixRejectionParams res, bool notify)
        {
            if (res == null) return;
            if (!BluDict.TryGetValue(res.OrderId, out BluBookItem basket) || basket == null) return;
            BasketItems.Remove(basket);
            if (!CancelledBasketItems.Contains(basket))
                CancelledBasketItems.Insert(0, basket);
            if (notify)
                UFT_Helper.ShowLogMessage("Fix rejected basket " + basket.BasketOrdId + " (" + res.ClOrdId + ")", string.Empty);
        }

        /// <summary>
        /// The basket-level algo order of a new basket request: its ids, quantities, prices and
        /// scrip (converted to display values with the scrip), for the algo window.
        /// </summary>
        public AlgoBasketOrderInfo GetAlgoOrderParams(OmsProtos.BasketOrderParams bluParam, SyreVex.ScripData scripData)
        {
            if (bluParam == null || scripData == null) return null;
            AlgoBasketOrderInfo info = new AlgoBasketOrderInfo();
            info.CustFirm = string.IsNullOrWhiteSpace(bluParam.CustFirm) ? Environment.MachineName : bluParam.CustFirm;
            info.Exchange = bluParam.ExchSeg;
            info.AcctId = bluParam.AcctId;
            info.UserId = bluParam.UserId;
            info.OwnerId = bluParam.BasketOwnerUserId;
            info.BasketId = bluParam.BasketOrderId.ToString();
            info.LineId = "NA";
            info.SubLineId = "NA";
            info.TotQty = MilaBex.UFT_Convertor.GetDisplayQty(bluParam.QtyToFill, scripData);
            info.UnAlocQty = info.TotQty;
            info.MaxQtyToPlace = info.TotQty;
            info.PriceToFill = MilaBex.PriceConvertor.ConvertPaisaToRupees(bluParam.PriceToFill, scripData);
            info.SoftPrice = MilaBex.PriceConvertor.ConvertPaisaToRupees(bluParam.SoftPrice, scripData).ToString();
            info.PriceType = bluParam.PriceType;
            info.OrdDur = bluParam.OrdDuration;
            info.TransType = bluParam.TransType;
            info.scripInfo = scripData;
            info.OrdSrc = bluParam.OrdSrc;
            info.BasketLogic = bluParam.BasketLogic;
            info.OrdRemarks = bluParam.OrdRemarks;
            info.args = bluParam;
            return info;
        }

        /// <summary>
        /// The algo order that cancels one basket; updatedOn goes with it to the algo window.
        /// </summary>
        private AlgoBasketOrderInfo CancelAlgoBasketSingle(BluBookItem item, string updatedOn)
        {
            AlgoBasketOrderInfo info = convertItemToAlgoOrderInfoForBluBlock(item, null);
            if (info != null)
                info.FixRemarks = string.IsNullOrEmpty(updatedOn) ? info.FixRemarks : updatedOn;
            return info;
        }

        /// <summary>
        /// The algo order that cancels one line; from (the requesting view) goes with it.
        /// </summary>
        private AlgoBasketOrderInfo CancelAlgoLineSingle(LineBookItem item, string from)
        {
            AlgoBasketOrderInfo info = convertItemToAlgoOrderInfoForBluBlock(item);
            if (info != null)
                info.FixRemarks = string.IsNullOrEmpty(from) ? info.FixRemarks : from;
            return info;
        }

        /// <summary>
        /// Links (1) or unlinks (0) the line's order to its basket line on the server; the reply
        /// goes to HandleGenericResponse.
        /// </summary>
        public void SetLineOrderLink(LineBookItem item, int link)
        {
            if (item == null) return;
            OmsProtos.BasketOrderParams reqParams = new OmsProtos.BasketOrderParams();
            reqParams.TradingSymbol = item.TradSym;
            reqParams.ExchSeg = item.ExchSeg;
            reqParams.AcctId = item.AccId;
            reqParams.UserId = item.UserId;
            reqParams.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(item.BasketOrdId);
            reqParams.LineOrderId = MilaBex.UFT_Convertor.GetULongValue(item.LineOrdId);
            string msg = (link == 1 ? "LinkLine|" : "UnlinkLine|") + item.BasketOrdId + "|" + item.LineOrdId;
            if (!string.IsNullOrEmpty(item.SubLineOrdId))
            {
                reqParams.SubLineOrderId = MilaBex.UFT_Convertor.GetULongValue(item.SubLineOrdId);
                msg = msg + "|" + item.SubLineOrdId;
            }
            DataValidator.SetTimeStamp(reqParams);
            if (link == 1)
                NorenBluApi.BluReqBroker.LinkOrderToBlu(reqParams, new SyreVex.OnResponse(HandleGenericResponse), msg);
            else
                NorenBluApi.BluReqBroker.UnLinkOrderToBlu(reqParams, new SyreVex.OnResponse(HandleGenericResponse), msg);
        }

        /// <summary>
        /// Toast for a basket order notification of both sides.
        /// </summary>
        private void sdh(string strMsg)
        {
            NotifyManager.NotifyLog(strMsg, false);
        }

        /// <summary>
        /// Toast for a basket order notification of one side.
        /// </summary>
        private void sdg(string strMsg)
        {
            NotifyManager.NotifyWarning(strMsg, false);
        }

        /// <summary>
        /// An algo executor of a basket line failed (or failed before the line arrived): the
        /// failure is announced and logged.
        /// </summary>
        private void pendingAlgoExecutorParentDetails(string strAlgoState, string algoStatus, string key, string txnId)
        {
            string text = $"{_APP}#{key}#{strAlgoState}#{algoStatus}#{txnId}";
            RaiseBasketRejectionNotification(text, false);
            UFT_Helper.ShowLogMessage(text, string.Empty);
        }

        /// <summary>
        /// An algo state change of a basket line, through the basket rejection notification
        /// setting: a success as a log toast, a failure as an error toast.
        /// </summary>
        public void RaiseBasketRejectionNotification(string text, bool success)
        {
            if (!UFT_SettingStore.Notifications.TryGetValue(ConfigurationObject.BASKET_REJECTIONS, out NotifyTabClass setting) || setting == null) return;
            if (setting.Toast)
            {
                if (success) NotifyManager.NotifyLog(text, false);
                else NotifyManager.NotifyError(text, false);
            }
            if (setting.Sound)
            {
                UFT_Helper.PlaySound();
            }
            if (setting.Popup)
            {
                UFT_Helper.ShowPopUpMessage((System.Windows.Window)null, MilaBex.NorenConstants.MultiPopUpCategory.BK_POPUP_REJECT, text, MilaBex.NorenConstants.IconType.Important);
            }
        }

        /// <summary>
        /// Line notifications through the user's line-update setting: the text is logged, and
        /// toast, sound and popup follow the setting.
        /// </summary>
        private void NotifyLineItem(string text)
        {
            UFT_Helper.ShowLogMessage(text, string.Empty);
            if (!UFT_SettingStore.Notifications.TryGetValue(NotificationStoreKeys.LineUpdate, out NotifyTabClass setting) || setting == null) return;
            if (setting.Toast)
            {
                NotifyManager.NotifyLog(text, false);
            }
            if (setting.Sound)
            {
                UFT_Helper.PlaySound();
            }
            if (setting.Popup)
            {
                UFT_Helper.ShowPopUpMessage((System.Windows.Window)null, MilaBex.NorenConstants.MultiPopUpCategory.Line, text, MilaBex.NorenConstants.IconType.Important);
            }
        }

        private static string LineText(LineBookItem h)
        {
            return $"{h.ExchSeg}-{h.TradSym}-{h.AccId} {h.TransType} {h.Qtytofill} {h.Status}";
        }

        /// <summary>A line with alerts whose algo executor is known (socket API update).</summary>
        public void RaiseAlertIdentifiedItem(string key, LineBookItem h)
        {
            if (h == null) return;
            NotifyLineItem($"Alert identified {key} {LineText(h)}");
        }

        /// <summary>An algo line seen for the first time in its pending state.</summary>
        public void RaiseAlgoIdentifiedItem(LineBookItem h)
        {
            if (h == null) return;
            NotifyLineItem($"Algo identified {h.ID} {h.AlgoName} {LineText(h)}");
        }

        /// <summary>An order book update of a line (blotter).</summary>
        public void RaiseBlotNotifyItem(string key, LineBookItem h)
        {
            if (h == null) return;
            NotifyLineItem($"{key} {LineText(h)}");
        }

        /// <summary>A limit (LUL) modification of an algo line.</summary>
        public void RaiseAlgoLulModIdentifiedItem(LineBookItem h, string key)
        {
            if (h == null) return;
            NotifyLineItem($"Algo limit modified {key} {h.AlgoName} {LineText(h)}");
        }

        /// <summary>A limit (LUL) modification of a line without algo.</summary>
        public void RaiseNormalLulModIdentifiedItem(LineBookItem h, string key)
        {
            if (h == null) return;
            NotifyLineItem($"Limit modified {key} {LineText(h)}");
        }

        /// <summary>
        /// Raised when an IOC fill completes a quick order (the quick-order tray listens).
        /// </summary>
        public event Action QuickOrderCompleted;

        public void RaiseCompleteQuickOrderTraySignal()
        {
            QuickOrderCompleted?.Invoke();
        }

        /// <summary>
        /// Sub-lines about to be cancelled one by one: each is logged before its request goes out.
        /// </summary>
        public void PrepareSubLineCancel(List<LineBookItem> subLines)
        {
            if (subLines == null) return;
            foreach (LineBookItem line in subLines)
            {
                if (line != null)
                    UFT_Helper.ShowLogMessage($"Cancel sub-line {line.BasketOrdId}-{line.LineOrdId}-{line.SubLineOrdId}", string.Empty);
            }
        }

        /// <summary>
        /// Uploaded fields of a basket row (after the id): the first sets the order remarks, the
        /// second the FIX remarks; empty fields keep the values.
        /// </summary>
        public void UpdateBluBookItemUploadFields(BluBookItem basket, List<string> values)
        {
            if (basket == null || values == null) return;
            if (values.Count > 1 && !string.IsNullOrWhiteSpace(values[1])) basket.OrdRemarks = values[1].Trim();
            if (values.Count > 2 && !string.IsNullOrWhiteSpace(values[2])) basket.FixRemarks = values[2].Trim();
        }

        /// <summary>
        /// Uploaded fields of a line row, as for a basket row.
        /// </summary>
        public void UpdateLineBookItemUploadFields(LineBookItem line, List<string> values)
        {
            if (line == null || values == null) return;
            if (values.Count > 1 && !string.IsNullOrWhiteSpace(values[1])) line.OrdRemarks = values[1].Trim();
            if (values.Count > 2 && !string.IsNullOrWhiteSpace(values[2])) line.FixRemarks = values[2].Trim();
        }

        /// <summary>
        /// Whether the fills of an order can be aggregated under its basket: a known basket has its
        /// fill state refreshed, an order of an unknown basket is logged.
        /// </summary>
        public void BluCheckIfaggridPossible(OrderBookItem order)
        {
            if (order == null) return;
            if (!string.IsNullOrEmpty(order.BasketOrdId) && GetBluBkLines(order.BasketOrdId) != null)
                UpdateFillCells(order.BasketOrdId);
            else
                UFT_Helper.ShowLogMessage("Order " + order.OrderNum + " is not part of a BLU basket; fills not aggregated", string.Empty);
        }

        /// <summary>
        /// Refreshes the fill state of the open baskets; requestUpdates also asks the server for
        /// the role-scoped basket updates again.
        /// </summary>
        public void RefreshBasketFills(bool requestUpdates = false)
        {
            if (requestUpdates)
                UpdateUserBluBook();
            foreach (BluBookItem basket in BasketItems.ToList())
            {
                if (basket != null)
                    UpdateOrderFillStatus(basket.BasketOrdId);
            }
        }

        /// <summary>
        /// The basket opened for modification is focused in the open basket book.
        /// </summary>
        public void FocusBasket(string basketOrdId)
        {
            NorenStores.openBluBookViewModel?.FocusBasket(basketOrdId);
        }
    

        /// <summary>
        /// Pauses the algo orders of the lines (one pause request per line, see
        /// suspendOrResumeAlgoOrder).
        /// </summary>
        public void PauseLines(IEnumerable<LineBookItem> lines)
        {
            if (lines == null) return;
            foreach (LineBookItem line in lines.ToList())
            {
                suspendOrResumeAlgoOrder(line, 1);
            }
        }

        /// <summary>
        /// Resumes the algo orders of the lines (one resume request per line).
        /// </summary>
        public void ResumeLines(IEnumerable<LineBookItem> lines)
        {
            if (lines == null) return;
            foreach (LineBookItem line in lines.ToList())
            {
                suspendOrResumeAlgoOrder(line, 0);
            }
        }

        /// <summary>
        /// Builds the modification that sets the branch-off sub-line's quantity to qty (its price
        /// and price type unchanged). Unless the caller sends it later together with a new
        /// sub-line (sendLater), it is sent at once. Null when the line has no scrip.
        /// </summary>
        internal OmsProtos.BasketOrderParams ModifyBranchOfflineLineOrder(long qty, LineBookItem branchOffItem, bool sendLater, bool bDisplayErr)
        {
            if (branchOffItem?.ScripInfo?.ScripInfo == null)
            {
                if (bDisplayErr)
                {
                    UFT_Helper.ShowMessageBox(null, StrMsgCaption.Error, StrMessages.UFT_BLU_NoValidLineOrders, MilaBex.NorenConstants.IconType.Error);
                }
                return null;
            }
            OmsProtos.BasketOrderParams order = new OmsProtos.BasketOrderParams();
            DataValidator.SetTimeStamp(order);
            order.OrdSrc = MilaBex.NorenConstants.UsrOrdSourceTypes.UFT_Trader;
            order.QtyToFill = MilaBex.UFT_Convertor.GetActualQty(qty, branchOffItem.ScripInfo.ScripInfo);
            order.PriceType = branchOffItem.PriceType;
            order.PriceToFill = MilaBex.PriceConvertor.ConvertRupeesToPaisa(branchOffItem.PriceTofill, branchOffItem.ScripInfo.ScripInfo);
            order.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(branchOffItem.BasketOrdId);
            order.LineOrderId = MilaBex.UFT_Convertor.GetULongValue(branchOffItem.LineOrdId);
            order.SubLineOwnerUserId = branchOffItem.SubLineOwnUserId;
            order.SubLineOrderId = MilaBex.UFT_Convertor.GetULongValue(branchOffItem.SubLineOrdId);
            if (!sendLater)
            {
                NorenBluApi.BluOrdBroker.BluModifySubLine(NorenStores.NorenBlu_Handler.OnSubLineActionReply, order);
                SetQtyPriceForNextOrder($"Modify sub line order : {order.BasketOrderId} - {order.LineOrderId} - {order.SubLineOrderId}", false);
            }
            return order;
        }

        /// <summary>
        /// Opens the algo window to trade under the lines with the given entry (user, quantity,
        /// price and soft price joined by the pipe), in the given algo window.
        /// </summary>
        public void ModifyBranchEntryOrder(List<LineBookItem> lines, string entry, int algoWindow)
        {
            if (lines == null) return;
            List<AlgoBasketOrderInfo> infos = new List<AlgoBasketOrderInfo>();
            foreach (LineBookItem line in lines)
            {
                AlgoBasketOrderInfo info = line == null ? null : convertItemToAlgoOrderInfoForBluBlock(line);
                if (info == null) continue;
                info.algoWinMode = SyreVex.ApiConstants.AlgoEntryMode.TradeLineUnder;
                info.bluType = SyreVex.ApiConstants.BluType.LineOrder;
                info.args = entry;
                infos.Add(info);
            }
            if (infos.Count > 0)
            {
                openAlgoMsgWindowInRegion(infos, algoWindow);
            }
        }

        /// <summary>
        /// A sub-line entry under a line: a modification opens the algo window in edit mode, a
        /// new entry in trade mode.
        /// </summary>
        internal void DoModifySubLineEntry(MultiLU_ItemData itemData, UFTConstants.EntryAction action)
        {
            if (action == UFTConstants.EntryAction.Modify)
            {
                bluModifyLineOrder(itemData, UFTConstants.WindowMode.Edit);
                return;
            }
            AlgoBasketOrderInfo info = itemData == null ? null : convertItemToAlgoOrderInfoForBluModifyLU(itemData);
            if (info == null) return;
            info.algoWinMode = SyreVex.ApiConstants.AlgoEntryMode.TradeLineUnder;
            info.bluType = itemData.BluType == SyreVex.ApiConstants.BluType.Mixed ? SyreVex.ApiConstants.BluType.Mixed : SyreVex.ApiConstants.BluType.LineOrder;
            info.args = itemData;
            openAlgoMsgWindowInRegion(info);
        }
    }
}
