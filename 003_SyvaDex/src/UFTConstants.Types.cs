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

        public enum OrderMode { Regular, Amo, Bracket, Basket, Modify, Quick }

        public enum PrefType { OrderType, Product, Duration }

        /// <summary>
        /// What a product or order-type list is for; Default (0) when the caller does not say.
        /// </summary>
        public enum xa { Default, Order, InitOrder, Single, Basket, Blu, Cash }
    }
}
