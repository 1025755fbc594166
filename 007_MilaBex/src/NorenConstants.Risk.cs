namespace MilaBex
{
    /// <summary>
    /// Constants the terminal's risk screens name on NorenConstants: for the position exit helper
    /// (SyvaDex PosActUtill and PosHandler) the account markers it compares,
    /// the sides and products of an exit and the texts of its prompts (shown only: placeholders of
    /// their name, as the other texts the code does not hold); the expiry square-off's product;
    /// the position-limit monitor's instruments.
    /// </summary>
    public static partial class NorenConstants
    {
        // The account selector's "no account" entry and its combined net-positions view (compared).
        public const string NullStr = nameof(NullStr);
        public const string NetPositions = nameof(NetPositions);

        // An exit buys back a short (B) or sells a long (S); cover-order positions (product code H) are not exited here.
        public const string NetBuy = "B";
        public const string NetSell = "S";
        public const string NetCover = "H";
        // The code of the product whose expiring positions the expiry square-off closes (SyvaDex ExpirySquareOffVModel
        // offers its display name, NRML).
        public const string OptionsExchCD = "M";

        public const string SelectSingleAccountMsg = "#NorenConstants.SelectSingleAccountMsg";
        public const string NoPositionsToExitMsg = "#NorenConstants.NoPositionsToExitMsg";
        public const string NoPositionsFoundMsg = "#NorenConstants.NoPositionsFoundMsg";
        public const string InvalidPercentageMsg = "#NorenConstants.InvalidPercentageMsg";
        public const string NoQtyToExitMsg = "#NorenConstants.NoQtyToExitMsg";
        public const string NoBuyQtyToExitMsg = "#NorenConstants.NoBuyQtyToExitMsg";
        public const string NoSellQtyToExitMsg = "#NorenConstants.NoSellQtyToExitMsg";
        public const string CustQtyZeroMsg = "#NorenConstants.CustQtyZeroMsg";
        public const string PctQtyZeroMsg = "#NorenConstants.PctQtyZeroMsg";
        public const string IgnoreOpenOrdersText = "#NorenConstants.IgnoreOpenOrdersText";
        public const string ExitCountPrefix = "#NorenConstants.ExitCountPrefix";
        public const string ExitCountSuffix = "#NorenConstants.ExitCountSuffix";
        public const string ProductExitNotAllowedFmt = "#NorenConstants.ProductExitNotAllowedFmt {0}";
        public const string ExitBuyMsg = "#NorenConstants.ExitBuyMsg";
        public const string ExitSellMsg = "#NorenConstants.ExitSellMsg";
        public const string AccountSuffix = "#NorenConstants.AccountSuffix";
        public const string BuyAccountSuffix = "#NorenConstants.BuyAccountSuffix";
        public const string SellAccountSuffix = "#NorenConstants.SellAccountSuffix";

        /// <summary>
        /// The derivative instruments the position-limit monitor keeps: the start of the servers'
        /// instrument names of futures (FUTIDX, FUTSTK) and of options (OPTIDX, OPTSTK).
        /// </summary>
        public static class InstrumentName
        {
            public const string FUTURES = "FUT";
            public const string OPTIONS = "OPT";
        }

        /// <summary>Captions and pieces of the exit prompts.</summary>
        public static class ResInfo
        {
            public const string WarningText = "#NorenConstants.ResInfo.WarningText";
            public const string InfoText = "#NorenConstants.ResInfo.InfoText";
            public const string ConfirmOrdersMsg = "#NorenConstants.ResInfo.ConfirmOrdersMsg";
            public const string QtyIs = "#NorenConstants.ResInfo.QtyIs";
            public const string CloseBracket = "#NorenConstants.ResInfo.CloseBracket";
        }
    }
}
