using System.Globalization;

namespace SyvaDex
{
    public static partial class DataValidator
    {
        /// <summary>
        /// The market protection percent of an order without protection (limit and stop-limit
        /// orders), also the blank value of the order form's price fields.
        /// </summary>
        public const string DefaultMktProtPerc = "0";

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
        /// message naming the segment.
        /// </summary>
        public static bool ValidateExchUserInfo(string exchSeg, string exchUserInfo)
        {
            if (!string.IsNullOrWhiteSpace(exchUserInfo) && exchUserInfo.Trim().All(char.IsLetterOrDigit))
                return true;

            UFT_Helper.ShowMessageBox(null, "Exchange User Info", "The exchange user info of " + exchSeg + " may hold letters and digits only.", MilaBex.NorenConstants.IconType.Warn);
            return false;
        }
    }
}
