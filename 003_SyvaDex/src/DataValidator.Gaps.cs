using System.Globalization;

namespace SyvaDex
{
    public static partial class DataValidator
    {
        /// <summary>
        /// Whether the price type is a market one (market, stop-loss market): such orders have
        /// no price of their own.
        /// </summary>
        public static bool MarketOrdersValidation(string priceType)
        {
            return priceType == "MKT" || priceType == MilaBex.NorenConstants.OmsPriceTypes.SL_MKT;
        }

        /// <summary>
        /// Whether an order's original source is an algo: the algo basket logics (algo, FIX algo
        /// and its child orders).
        /// </summary>
        public static bool IsAlgo(string orgOrdSrc)
        {
            return orgOrdSrc == AllEnums.BasketLogic.Algo || orgOrdSrc == AllEnums.BasketLogic.FIXAlgo || orgOrdSrc == AllEnums.BasketLogic.FIXAlgoChild;
        }

        /// <summary>
        /// A line takes a new order while it is active and has quantity left to place; lineId is
        /// the line as the message names it.
        /// </summary>
        public static bool ValidateLineOrder(string lineId, bool isBuy, object source, UFT_Stores.LineBookItem line, System.Windows.Window owner)
        {
            if (line == null)
                return false;
            if (IsActiveStatus(line.Status) && line.UnPlacedQty > 0)
                return true;
            UFT_Helper.ShowMessageBox(owner, "Line", "Line " + lineId + " has no quantity left to place.", MilaBex.NorenConstants.IconType.Error);
            return false;
        }

        /// <summary>
        /// As above, with the order's price: a buy may not be priced above the line price and a
        /// sell not below it (a price of 0 is not checked).
        /// </summary>
        public static bool ValidateLineOrder(string lineId, bool isBuy, object source, string price, string priceType,
                                UFT_Stores.MarketWatchItem item, UFT_Stores.LineBookItem line, System.Windows.Window owner)
        {
            if (!ValidateLineOrder(lineId, isBuy, source, line, owner))
                return false;
            double orderPrice = MilaBex.UFT_Convertor.GetDoubleValue(price);
            if (orderPrice > 0 && (isBuy ? orderPrice > line.PriceTofill : orderPrice < line.PriceTofill))
            {
                UFT_Helper.ShowMessageBox(owner, "Line", "Price " + price + " is beyond the line price " + line.PriceTofill + " of line " + lineId + ".", MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// The market protection percent of an order without protection (limit and stop-limit
        /// orders), also the blank value of the order form's price fields.
        /// </summary>
        public const string DefaultMktProtPerc = "0";

        /// <summary>
        /// True for the status of a basket line (or sub-line) that orders can still be linked to:
        /// one still working (open or pending).
        /// </summary>
        public static bool validateVBasket(string status)
        {
            return status == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.OPEN)
                || status == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.PENDING);
        }

        /// <summary>
        /// True for the price types of algo orders (the VWAP/TWAP slices and the algo lines under
        /// a Blu line), which the order store keeps apart from the order book.
        /// </summary>
        public static readonly System.Func<string, bool> IsAlgoPriceType = priceType =>
            priceType == MilaBex.Constants.suPVWAP || priceType == MilaBex.Constants.suPTWAP || priceType == MilaBex.Constants.ALGO_UNDERLINE_STR;

        /// <summary>
        /// True when the text is a number (alert values other than prices, e.g. in the trigger
        /// order entry). Blank text is not a number.
        /// </summary>
        public static bool IsValidNumber(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;

            return double.TryParse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out _);
        }

        /// <summary>
        /// A segment's percentage cell of the user details (e.g. the dealer's exchange rows): a
        /// number from 0 to 100. Blank or other text is refused.
        /// </summary>
        public static bool ValidateFields(string exchSeg, string value)
        {
            if (!IsValidNumber(value))
                return false;

            double perc = double.Parse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture);
            return perc >= 0d && perc <= 100d;
        }

        /// <summary>
        /// A segment's brokerage cell of the investor details: refused when it is the number zero;
        /// anything else is left to the other checks.
        /// </summary>
        public static bool AllowZeroValue(string exchSeg, string value)
        {
            if (!IsValidNumber(value))
                return true;

            return double.Parse(value.Trim(), NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture) != 0d;
        }

        /// <summary>
        /// The limit price that market protection puts on a market order: the reference price
        /// moved by the protection percent against the trader (a buy above it, a sell below it),
        /// then put on the scrip's tick on the safe side (GeneralConvertor.RoundOffToTickSize). The
        /// reference is the order's trigger price (paisa) when the caller flags the trigger type
        /// and a trigger is given, otherwise the last traded price. Without a reference price
        /// (no trade yet) the result is 0, which the ApplyMarketProtection overloads treat as
        /// "leave the order as it is". For example LTP 200.00, 3 % and a buy give 206.00.
        /// </summary>
        internal static double GetProtectedPrice(UFT_Stores.MarketWatchItem item, double protection, bool isBuy, bool useTrigger, long triggerPrice)
        {
            if( item == null ) return 0d;

            double reference = useTrigger && triggerPrice > 0L
                ? MilaBex.PriceConvertor.ConvertPaisaToRupees(triggerPrice, item.ScripInfo)
                : item.LTP;
            if( reference <= 0d ) return 0d;

            double price = isBuy ? reference * (100d + protection) / 100d
                                 : reference * (100d - protection) / 100d;
            return SyreVex.GeneralConvertor.RoundOffToTickSize(price, item.ScripInfo, isBuy);
        }

        /// <summary>
        /// The numeric tick check behind the CheckTickSize overloads: the price must be a whole
        /// number of ticks of the scrip (with a tick of 0.05, 101.35 passes and 101.32 fails). A
        /// scrip without a tick size has no tick rule. The message is built as the price check of
        /// ValidatePrice builds it.
        /// </summary>
        private static bool CheckTickSize(double price, SyreVex.ScripData scrip, string fieldName, System.Windows.Window owner,
                                    bool showMsg, bool writeLog)
        {
            if (scrip is null) { return false; }
            if (scrip.TickSize <= 0d) { return true; }

            double ticks = price / scrip.TickSize;
            if (System.Math.Abs(ticks - System.Math.Round(ticks)) > 1e-6)
            {
                if (showMsg | writeLog)
                {
                    string msg = fieldName + StringPool.Get(-184318696) + price.ToString()
                                + StringPool.Get(-184415770) + scrip.TickSize.ToString();
                    if (showMsg)
                        UFT_Helper.ShowMessageBox(owner, StringPool.Get(-184319985), msg, MilaBex.NorenConstants.IconType.Error);
                    if (writeLog)
                        UFT_Helper.ShowLogMessage(msg, string.Empty, MilaBex.NorenConstants.LogMsgType.Error);
                }
                return false;
            }
            return true;
        }

        /// <summary>
        /// The state of an order row from its status text: a working order (pending, open or
        /// trigger pending) is OPEN, the state the books test for; a finished order keeps its
        /// status (COMPLETE, CANCELED, REJECTED).
        /// </summary>
        public static string ValidateOrderState(string uiStatus)
        {
            if (uiStatus == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.PENDING)
                || uiStatus == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.Trigger_Pending)
                || uiStatus == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.OPEN))
            {
                return UFTConstants.UFT_ORDERSTATUSTYPE_OPEN;
            }
            return uiStatus;
        }

        /// <summary>
        /// Market protection applies to the scrip when a protection percent is in force for a
        /// market order on it (the user's market setting or the scrip's own percent).
        /// </summary>
        public static bool IsMktProtectionAllowed(UFT_Stores.MarketWatchItem item)
        {
            if (item == null) return false;
            return MilaBex.UFT_Convertor.GetDoubleValue(GetMarketProtection(item, StringPool.Get(-184307793), DefaultMktProtPerc)) > 0d;
        }

        /// <summary>
        /// The price check for a scrip given as its watch row: the check on the row's scrip data.
        /// </summary>
        public static bool ValidatePrice(string price, UFT_Stores.MarketWatchItem item, System.Windows.UIElement field, System.Windows.Window owner, string fieldName)
        {
            return ValidatePrice(price, item?.ScripInfo, field, owner, fieldName);
        }

        /// <summary>
        /// An algo name as "name_type" split into its two tokens at the last '_' (external algos
        /// are named AlgoName + "_" + AlgoSource the same way); a name without '_' is all name.
        /// </summary>
        public static (string, string) GetTokenizedString(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return (string.Empty, string.Empty);

            int cut = text.LastIndexOf('_');
            if (cut <= 0 || cut == text.Length - 1)
                return (text, string.Empty);

            return (text.Substring(0, cut), text.Substring(cut + 1));
        }

        /// <summary>
        /// The exchange user info of a dealer's exchange row: letters and digits only (it travels
        /// as one field of the exchange's order messages). Anything else is refused with a
        /// message naming the segment; an empty one is not (the add form asks for it first).
        /// </summary>
        public static bool ValidateExchUserInfo(string exchSeg, string exchUserInfo)
        {
            if (string.IsNullOrWhiteSpace(exchUserInfo) || exchUserInfo.Trim().All(char.IsLetterOrDigit))
                return true;

            UFT_Helper.ShowMessageBox(null, "Exchange User Info", "The exchange user info of " + exchSeg + " may hold letters and digits only.", MilaBex.NorenConstants.IconType.Warn);
            return false;
        }

        /// <summary>
        /// The basket order state of a BLU status: a status that is still tradable (not
        /// rejected, active, cancelled, exited or expired) is an open order; a finished one keeps
        /// its status text.
        /// </summary>
        public static string GetJSBasOrdState(string status)
        {
            return IsActiveStatus(status) ? MilaBex.NorenConstants.OpenOrder : status;
        }

        /// <summary>
        /// The basket order state of an IOI row: a basket without a status yet counts as open,
        /// otherwise as GetJSBasOrdState.
        /// </summary>
        public static string AssignBluOrderStateIfNull(string status)
        {
            return string.IsNullOrEmpty(status) ? MilaBex.NorenConstants.OpenOrder : GetJSBasOrdState(status);
        }

        /// <summary>
        /// Whether a sub-line status counts as executed: complete or partly filled.
        /// </summary>
        public static bool IsOmpanyOrderExecuted(string status)
        {
            return status == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.COMPLETE)
                || status == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.OrderStatus.PartiallyFilled);
        }

        /// <summary>
        /// BasketLogic of a market-making basket (another build's code; its text is not in the
        /// code, so its name stands for it, as UFTConstants does).
        /// </summary>
        private const string MarketMakingLogic = nameof(MarketMakingLogic);

        /// <summary>
        /// A market-making basket is placed on its full quantity, not on what is left to allocate.
        /// </summary>
        public static bool IsMarketMakingOrder(UFT_Stores.BluBookItem basket)
        {
            return basket != null && basket.BasketLogic == MarketMakingLogic;
        }

        /// <summary>
        /// A parent basket is one that is not a kid of another basket (no kid id).
        /// </summary>
        public static bool isBaskParent(UFT_Stores.BluBookItem basket)
        {
            return basket != null && (string.IsNullOrEmpty(basket.BasketKidId) || basket.BasketKidId == "0");
        }

        /// <summary>
        /// Whether the basket may be cancelled now; the reason is shown only for a single basket.
        /// </summary>
        public static bool isBluCancelPending(UFT_Stores.BluBookItem basket, bool isSingle, bool isParent, bool bWriteLog)
        {
            if (basket == null) return false;
            bool valid = CanCancelBasket(basket, isSingle);
            if (!valid && bWriteLog)
                UFT_Helper.ShowLogMessage("Cancel not allowed for basket " + basket.BasketOrdId, string.Empty);
            return valid;
        }

        /// <summary>
        /// Whether the basket may be blocked (allocated) to the algo window; a market-making
        /// basket skips the status check.
        /// </summary>
        public static bool CanBlockBasketOrder(UFT_Stores.BluBookItem basket, bool bDisplayErr, bool isMarketMaking, bool bWriteLog)
        {
            return CanAllocateBasket(basket, bDisplayErr, isMarketMaking, false);
        }

        /// <summary>
        /// Whether the line may be blocked (allocated) to the algo window.
        /// </summary>
        public static bool CanBlockLineOrder(UFT_Stores.LineBookItem line, bool bDisplayErr, bool bWriteErr)
        {
            return CanAllocateLine(line, bDisplayErr, bWriteErr, false, false, false);
        }

        /// <summary>
        /// Whether the user may act on the basket (reassign it): the basket access check.
        /// </summary>
        public static bool GetBlockTradingDisabilitiesReassign(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            return CheckBasketAccess(basket, ref error, bDisplayErr);
        }

        public static bool GetBlockTradingDisabilitiesReassign(UFT_Stores.BluBookItem basket, bool bDisplayErr)
        {
            string error = string.Empty;
            return CheckBasketAccess(basket, ref error, bDisplayErr);
        }

        /// <summary>
        /// Whether the user may act on the line: the line access check.
        /// </summary>
        public static bool GetBlockTradingDisabilitiesLine(UFT_Stores.LineBookItem line, bool bDisplayErr)
        {
            string error = string.Empty;
            return CheckLineAccess(line, ref error, bDisplayErr);
        }

        /// <summary>
        /// Whether a line may be placed again or updated (redriven): the line access check.
        /// </summary>
        public static bool CanPlaceOrUpdateLine(UFT_Stores.LineBookItem line, bool bDisplayErr, ref string error, bool bWriteLog)
        {
            bool valid = CheckLineAccess(line, ref error, bDisplayErr);
            if (!valid && bWriteLog)
                UFT_Helper.ShowLogMessage(error, string.Empty);
            return valid;
        }

        /// <summary>
        /// Whether a line may be accepted: optionally the access check, then the allocation check.
        /// </summary>
        public static bool IsLineAcceptValid(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr, bool bCheckAccess)
        {
            if (bCheckAccess && !CheckLineAccess(line, ref error, bDisplayErr))
                return false;
            return CanAllocateLine(line, bDisplayErr, true, false, false, false);
        }

        /// <summary>
        /// Whether a line may be cancelled: optionally the access check, then the cancel check.
        /// </summary>
        public static bool IsLineCancelValid(UFT_Stores.LineBookItem line, bool bDisplayErr, ref string error, bool bCheckAccess)
        {
            if (bCheckAccess && !CheckLineAccess(line, ref error, bDisplayErr))
                return false;
            return CanCancelLine(line, bDisplayErr);
        }

        /// <summary>
        /// Whether a basket may be closed for the day: the basket's cancel-access check.
        /// </summary>
        public static bool IsDayEndValid(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            return CheckBasketAccessForCancel(basket, ref error, bDisplayErr);
        }

        /// <summary>
        /// Whether a basket may be modified (the IOI book's modify).
        /// </summary>
        public static bool ModifyBasket(UFT_Stores.BluBookItem basket, bool bDisplayErr)
        {
            string error = string.Empty;
            return CanModifyBasket(basket, ref error, bDisplayErr);
        }

        /// <summary>
        /// A basket row is valid when it is known and carries its basket id and account.
        /// </summary>
        public static bool ValidateBookItem(UFT_Stores.BluBookItem basket, bool bDisplayErr)
        {
            bool valid = basket != null && !string.IsNullOrEmpty(basket.BasketOrdId) && !string.IsNullOrEmpty(basket.AccId);
            if (!valid && bDisplayErr)
                UFT_Helper.ShowMessageBox(null, "Basket", "Invalid basket.", MilaBex.NorenConstants.IconType.Error);
            return valid;
        }

        /// <summary>
        /// A line row is valid when it is known and carries its basket and line ids and account.
        /// </summary>
        public static bool ValidateLineBookItem(UFT_Stores.LineBookItem line, bool bDisplayErr)
        {
            bool valid = line != null && !string.IsNullOrEmpty(line.BasketOrdId) && !string.IsNullOrEmpty(line.LineOrdId) && !string.IsNullOrEmpty(line.AccId);
            if (!valid && bDisplayErr)
                UFT_Helper.ShowMessageBox(null, "Line", "Invalid line.", MilaBex.NorenConstants.IconType.Error);
            return valid;
        }

        /// <summary>
        /// A manually filled quantity must be a whole positive number in lots of the scrip.
        /// </summary>
        public static bool ValidateActualQtyToFill(string qty, SyreVex.ScripData scrip)
        {
            return IsValidQty(qty) && CheckLotSize(qty, scrip, "Quantity", true);
        }

        /// <summary>
        /// Whether a pending request may be sent for the (parent) line: an empty answer allows it,
        /// otherwise the answer says why not (the line is no longer tradable).
        /// </summary>
        public static string GetInactiveLineReason(string pendingRequest, UFT_Stores.LineBookItem line)
        {
            if (line == null || IsActiveStatus(line.Status))
                return string.Empty;
            return pendingRequest + ": line " + line.BasketOrdId + "-" + line.LineOrdId + " is " + line.Status;
        }

        /// <summary>
        /// The order ids of a new basket request: the logged-in user initiates and owns it.
        /// </summary>
        public static void set_Valid_Roles_And_Privillages(OmsProtos.BasketOrderParams request)
        {
            if (request == null) return;
            string user = NorenStores.userData.LoggedInUser;
            request.UserId = user;
            request.BasketInitiatorUserId = user;
            request.BasketOwnerUserId = user;
            request.LineOwnerUserId = user;
        }

        /// <summary>
        /// Checks the IOI form's price whenever it loses focus: a price must be a number, and a
        /// price needs a symbol. Attaching again replaces the earlier check.
        /// </summary>
        public static void AddValidations(UTF_EditBox priceBox, UTF_EditBox symbolBox, System.Windows.Window owner)
        {
            if (priceBox == null) return;
            priceBox.Tag = symbolBox;
            priceBox.LostFocus -= OnIoiPriceLostFocus;
            priceBox.LostFocus += OnIoiPriceLostFocus;
        }

        private static void OnIoiPriceLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is not UTF_EditBox priceBox || string.IsNullOrWhiteSpace(priceBox.Text))
                return;
            System.Windows.Window owner = System.Windows.Window.GetWindow(priceBox);
            if (!IsValidNumber(priceBox.Text))
            {
                UFT_Helper.ShowMessageBox(owner, "Price", "Invalid price.", MilaBex.NorenConstants.IconType.Error);
            }
            else if (priceBox.Tag is UTF_EditBox symbolBox && string.IsNullOrWhiteSpace(symbolBox.Text))
            {
                UFT_Helper.ShowMessageBox(owner, "Symbol", "Select a symbol.", MilaBex.NorenConstants.IconType.Error);
            }
        }
        /// <summary>
        /// An order needs a scrip with its scrip data; the message (when given) tells the user.
        /// </summary>
        public static bool ValidateScrip(UFT_Stores.MarketWatchItem item, string message)
        {
            if (item != null && item.ScripInfo != null && !string.IsNullOrEmpty(item.Token))
                return true;
            if (!string.IsNullOrEmpty(message))
                UFT_Helper.ShowMessageBox(null, "Script", message, MilaBex.NorenConstants.IconType.Error);
            return false;
        }

        /// <summary>
        /// The result of the order margin check (order margin, available cash, remarks of the
        /// reply): a rejection remark or a margin above the cash asks the user whether to place
        /// the order anyway.
        /// </summary>
        public static bool ValidateMargin(string orderMargin, string totalCash, string remarks)
        {
            string reason = null;
            if (!string.IsNullOrWhiteSpace(remarks))
                reason = remarks;
            else if (double.TryParse(orderMargin, NumberStyles.Any, CultureInfo.InvariantCulture, out double margin)
                && double.TryParse(totalCash, NumberStyles.Any, CultureInfo.InvariantCulture, out double cash) && margin > cash)
                reason = "Order margin " + orderMargin + " exceeds available cash " + totalCash + ".";
            if (reason == null)
                return true;
            return UFT_Helper.UserConfirmation(reason + Environment.NewLine + "Place the order anyway?");
        }

        /// <summary>
        /// The limit price of the order must lie within the scrip's circuit limits (limits of 0
        /// are unknown and not checked; market orders carry no price).
        /// </summary>
        public static bool CheckIsOrderPriceInCircuitLimit(UFT_Stores.MarketWatchItem item, OmsProtos.PlaceOrderParams request)
        {
            if (item == null || item.ScripInfo == null || request == null || request.PriceToFill == 0)
                return true;
            double price = MilaBex.PriceConvertor.ConvertPaisaToRupees(request.PriceToFill, item.ScripInfo);
            if ((item.Upper_Circuit > 0 && price > item.Upper_Circuit) || (item.Lower_Circuit > 0 && price < item.Lower_Circuit))
            {
                UFT_Helper.ShowMessageBox(null, "Price", "Price " + price.ToString(CultureInfo.InvariantCulture) + " is outside the circuit limits "
                    + item.Lower_Circuit.ToString(CultureInfo.InvariantCulture) + " - " + item.Upper_Circuit.ToString(CultureInfo.InvariantCulture) + ".",
                    MilaBex.NorenConstants.IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Bracket order legs: the stop loss and the target are offsets from the price, both above
        /// zero and in the scrip's tick size.
        /// </summary>
        public static bool ValidateBOPrice(bool isBuy, string price, string stopLoss, System.Windows.UIElement stopLossField,
            string target, System.Windows.UIElement targetField, UFT_Stores.MarketWatchItem item, System.Windows.Window owner)
        {
            if (item == null || item.ScripInfo == null)
                return false;
            foreach (var (value, field, name) in new[] { (stopLoss, stopLossField, "Stop Loss"), (target, targetField, "Target") })
            {
                if (!IsValidNumber(value) || double.Parse(value, CultureInfo.InvariantCulture) <= 0)
                {
                    field?.Focus();
                    UFT_Helper.ShowMessageBox(owner, name, name + " must be above zero.", MilaBex.NorenConstants.IconType.Error);
                    return false;
                }
                if (!CheckTickSize(value, item.ScripInfo, name, owner))
                {
                    field?.Focus();
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Offers the order durations of the exchange in the validity combo, keeping the chosen
        /// one while the exchange allows it.
        /// </summary>
        public static void ValidateOrderDuration(DevExpress.Xpf.Editors.ComboBoxEdit combo, string exchange, string duration, string account)
        {
            if (combo == null || string.IsNullOrEmpty(exchange))
                return;
            var durations = NorenStores.userData.GetOrderDurations(UFTConstants.OrderMode.Regular, exchange, account);
            combo.ItemsSource = durations;
            combo.SelectedItem = durations != null && durations.Contains(duration) ? duration : durations?.FirstOrDefault();
        }

        /// <summary>
        /// The price one unit of a basket item is valued at: its price to fill, or the last
        /// traded price for a market order.
        /// </summary>
        public static double GetUnitPrice(BasketItemData item)
        {
            if (item == null)
                return 0;
            if (item.PriceToFill > 0 || item.mwScripInfo == null)
                return item.PriceToFill;
            return item.mwScripInfo.LTP;
        }

        /// <summary>
        /// Recomputes the order value of a basket item after its price changed.
        /// </summary>
        public static void UpdateOrderValue(BasketItemData item)
        {
            if (item == null)
                return;
            var scrip = item.mwScripInfo?.ScripInfo;
            long qty = scrip != null ? MilaBex.UFT_Convertor.GetActualQty(item.QtyToFill, scrip) : item.QtyToFill;
            item.OrdValue = GetUnitPrice(item) * qty * (scrip != null && scrip.Multiplier > 0 ? scrip.Multiplier : 1);
        }
    

        /// <summary>
        /// Whether a line may be cancelled (or rejected): the access check, then the cancel check.
        /// With isLock the reason is shown to the user.
        /// </summary>
        public static bool ValidatForCancel(UFT_Stores.LineBookItem line, bool isLock)
        {
            string error = string.Empty;
            return IsLineCancelValid(line, isLock, ref error, true);
        }

        /// <summary>
        /// Whether an order under a line may be cancelled; the reason lands in message. With isLock
        /// it is also shown; isChangingStatus marks orders of the temporary book.
        /// </summary>
        public static bool ValidatForCancel(UFT_Stores.OrderBookItem order, ref string message, bool isLock, bool isChangingStatus)
        {
            return CanCancelOrder(order, ref message, isLock, isChangingStatus);
        }

        /// <summary>
        /// Whether a new line may be placed from a line (its access check) or, for an under-line,
        /// from the sub-line (the sub-line access check).
        /// </summary>
        public static bool ValidateForAddLine(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr, bool isUnderLine = false)
        {
            if (isUnderLine)
                return CheckSubLineAccess(line, ref error, bDisplayErr, false);
            return CanPlaceOrUpdateLine(line, bDisplayErr, ref error, false);
        }

        /// <summary>
        /// Whether a new line may be placed in a basket: the basket access check.
        /// </summary>
        public static bool ValidateForAddLine(UFT_Stores.BluBookItem basket, ref string error, bool bDisplayErr)
        {
            return CheckBasketAccess(basket, ref error, bDisplayErr);
        }

        /// <summary>
        /// Whether a sub-line may be created under a line: the line's quantity must still be
        /// allocatable.
        /// </summary>
        public static bool ValidateForAddSubLine(UFT_Stores.LineBookItem line, bool bDisplayErr, bool bAutoSweptInsideBasket, bool bIsSweptOrder)
        {
            return CanAllocateLine(line, bDisplayErr, true, bAutoSweptInsideBasket, bIsSweptOrder, false);
        }

        /// <summary>
        /// Whether an algo sub-line may be converted to a manual one: its algo must be modifiable.
        /// </summary>
        public static bool ValidateForConvertAlogToManual(UFT_Stores.LineBookItem line, ref string error, bool bDisplayErr, bool bTempOrderBook)
        {
            if (CanModifyAlgoLine(line, bDisplayErr, bTempOrderBook))
                return true;
            error = AppResources.MsgConvertonlyManualAlgoSubLine;
            return false;
        }

        /// <summary>
        /// Whether after-market orders may be placed in the scrip's exchange.
        /// </summary>
        public static bool IsAmoAllowed(UFT_Stores.MarketWatchItem item)
        {
            return item != null && NorenStores.userData.GetExchSegmentList(UFTConstants.OrderMode.Amo).Contains(item.Exchange);
        }

        /// <summary>
        /// An order without a price (market types) in a scrip that allows market protection needs
        /// a protection between 0 and 100 that gives a protected price; otherwise the line's
        /// reason is shown (and logged with bWriteLog).
        /// </summary>
        public static bool VerifyMarketProtection(bool isBuy, string price, string mktProtPerc, string orderType, UFT_Stores.MarketWatchItem item,
                                                  UFT_Stores.LineBookItem line, System.Windows.Window owner, bool bWriteLog)
        {
            if (item == null)
                return false;
            if (SyreVex.GeneralConvertor.GetDoubleValue(price) > 0d || !IsMktProtectionAllowed(item))
                return true;
            double protection = SyreVex.GeneralConvertor.GetDoubleValue(mktProtPerc);
            string error = null;
            if (protection <= 0d || protection > 100d)
                error = orderType + " : market protection must be above 0 and at most 100.";
            else if (GetProtectedPrice(item, protection, isBuy, false) <= 0d)
                error = orderType + " : no protected price for " + item.Exchange + " " + item.Token + ".";
            if (error == null)
                return true;
            if (line != null)
                error = line.BasketOrdId + "/" + line.LineOrdId + " " + error;
            UFT_Helper.ShowMessageBox(owner, "Invalid Order", error, MilaBex.NorenConstants.IconType.Error);
            if (bWriteLog)
                UFT_Helper.ShowLogMessage(error, string.Empty);
            return false;
        }

        /// <summary>
        /// The line's price as the default order price in a scrip (rounded to its tick); empty for
        /// a line without a price. isValid tells whether it lies inside the scrip's circuit band
        /// (when the band is known).
        /// </summary>
        public static void ValidateOrdPrice(UFT_Stores.LineBookItem line, ref bool isValid, ref string price, UFT_Stores.MarketWatchItem item, bool isBuy)
        {
            isValid = false;
            if (line == null || item?.ScripInfo == null || line.PriceTofill <= 0d)
                return;
            double value = SyreVex.GeneralConvertor.RoundOffToTickSize(line.PriceTofill, item.ScripInfo, isBuy);
            price = value.ToString(MilaBex.PriceConvertor.GetPriceFormat(item.ScripInfo), CultureInfo.InvariantCulture);
            isValid = (item.Upper_Circuit == 0d && item.Lower_Circuit == 0d) || (value >= item.Lower_Circuit && value <= item.Upper_Circuit);
        }

        /// <summary>
        /// The disclosed quantity again after the quantity or validity changed (the exchange's
        /// disclosed quantity rules; the side does not change them).
        /// </summary>
        public static string ReValidateDiscQty(string qty, string exchange, string discQty, string validity, string transType)
        {
            return GetDefaultDisclosedQty(qty, exchange, discQty, validity, string.Empty);
        }

        /// <summary>
        /// Checks a trigger price box when it loses focus: a trigger must be a number. The base
        /// price box is the order price it goes with. Arming again replaces the earlier check.
        /// </summary>
        public static void ArmValidationOnBase(UTF_EditBox triggerBox, UTF_EditBox priceBox, System.Windows.Window owner)
        {
            if (triggerBox == null) return;
            triggerBox.LostFocus -= OnNumberBoxLostFocus;
            triggerBox.LostFocus += OnNumberBoxLostFocus;
        }

        /// <summary>
        /// Checks the upload form's trigger box the same way when it loses focus.
        /// </summary>
        public static void ValidateQtyStep(UTF_EditBox valueBox, UTF_EditBox orderTypeBox, System.Windows.Window owner)
        {
            ArmValidationOnBase(valueBox, orderTypeBox, owner);
        }

        private static void OnNumberBoxLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is UTF_EditBox box && !string.IsNullOrWhiteSpace(box.Text) && !IsValidNumber(box.Text))
            {
                UFT_Helper.ShowMessageBox(System.Windows.Window.GetWindow(box), "Trigger Price", "Invalid trigger price.", MilaBex.NorenConstants.IconType.Error);
            }
        }
    }
}
