using System.Globalization;

namespace SyvaDex
{
    public static partial class DataValidator
    {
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
    }
}
