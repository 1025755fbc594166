namespace SyvaDex
{
    /// <summary>
    /// The kinds the order, basket and preference screens switch on (nested in UFTConstants, as
    /// their callers name them). Only the values the callers use are listed.
    /// </summary>
    public static partial class UFTConstants
    {
        public enum QuickOrderMode { New, New_Sell, Modify_Buy, Modify_Sell }

        public enum WindowThemeType { Buy, Sell }

        public enum EntryAction { Add, Modify }

        public enum ScreenAction { Buy, Sell, ModifyBuy, ModifySell }

        public enum TransactionType { Buy, Sell }

        public enum UT_BUY_SELL { BUY, SELL, MODIFYBUY, MODIFYSELL }

        public enum THM_Action { AddMag, ModMag, DeleteMag, ViewMag }

        public enum OrderSide { Buy, Sell }

        public enum EnumPopDataForm { Normal, ModifyForm }

        public enum RuleType { Order, Position, OBA }

        public enum UFTDataForm { STRATEGYORDER }

        /// <summary>
        /// Side and mode of the order screens; Buy is the default (0) and Sell is 1.
        /// </summary>
        public enum xf { Buy, Sell, Modify_Buy, Modify_Sell, BM, Future, Option, et0, et2, et3, et4, ky, kz }

        public enum GrpFormSource { }

        public enum ScripAddFormType { }

        public enum interopParam { }

        public enum WindowMode { Edit }

        /// <summary>
        /// What a product, order-type or duration list is for (one enum under two names in the code: the
        /// order screens' mode and the list filter xa). The first seven keep xa's numbering, which some
        /// callers cast from a number; Default (0) when the caller does not say.
        /// </summary>
        public enum OrderMode { Default, Order, InitOrder, Single, Basket, Blu, Cash, Regular, Amo, Bracket, Modify, Quick }

        public enum PrefType { OrderType, Product, Duration }


        /// <summary>Side an order form opens on (the bid side buys).</summary>
        public enum BidType { BID, ASK }

        /// <summary>Direction chosen in the market-activity-group definition screen.</summary>
        public enum Direction { BUY, SELL, CLIENT, PROOF }

        /// <summary>Side the sub-line form watches.</summary>
        public enum WatchMode { Buy, Sell }

        /// <summary>Order side as a number (buy 0, sell 1).</summary>
        public enum VarOrderSideType { OsBuy, OsSell }

        /// <summary>What a basket edit applies to.</summary>
        public enum BasketOption { Buy, Sell, MIS, TrailingOffset }

        /// <summary>Chart windows and their setting tabs, and the numbered watch lists, that UFT_Invoker opens.</summary>
        public enum xc { ChartsWindow, ChartsSettings, ChartsSidePanel }
        public enum xd { GeneralParameters, Indicators, Instruments, Timeframes }
        public enum xe { WatchListN1, WatchListN2, WatchListN3, WatchListN4, WatchListN5, WatchListN6, WatchListN7 }
    }
}
