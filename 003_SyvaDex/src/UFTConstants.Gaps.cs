namespace SyvaDex
{
    public static partial class UFTConstants
    {
        /// <summary>
        /// The device type the web chart page is told the user comes from (its accessType).
        /// </summary>
        public const string Ref_DEVICE_TYPE_KV = nameof(Ref_DEVICE_TYPE_KV);

        /// <summary>
        /// Settings keys of the order entry forms (settings store, off by default). Clearing the
        /// account after an order is the order tab's "Clear account after placing" (PrefOrdClrAcId).
        /// </summary>
        public const string RESET_ACCOUNT_ON_OE_TAG = PrefOrdClrAcId;
        public const string MW_KEYBOARD_TAG = nameof(MW_KEYBOARD_TAG);
        public const string SHOW_GTC_TAG = nameof(SHOW_GTC_TAG);
        public const string SEARCH_SCRIPS_MODE_TAG = nameof(SEARCH_SCRIPS_MODE_TAG);
        public const string COE_ADVANCED_TAG = nameof(COE_ADVANCED_TAG);

        /// <summary>The option exchanges the option calculator picks between.</summary>
        public const string EXCH_NFO = MilaBex.Constants.NFO_DerExch_GRP1;
        public const string EXCH_BFO = MilaBex.Constants.BSX_FNO;
        public const string EXCH_MCX = MilaBex.Constants.MCX_DerExch;

        /// <summary>Setting keys of the option calculator (each its own name, as the settings above).</summary>
        public static class AppSettings
        {
            public const string DefRiskFreeRate = nameof(DefRiskFreeRate);
            public const string IncludeExpiryDay = nameof(IncludeExpiryDay);
            public const string DefIvPercentage = nameof(DefIvPercentage);
            public const string DefPerIvPercent = nameof(DefPerIvPercent);
        }

        /// <summary>
        /// Link and status-bar colours beside Brush_Green and Brush_Red: idle grey, connecting yellow.
        /// </summary>
        public static readonly System.Windows.Media.Brush confgrey = System.Windows.Media.Brushes.Gray;
        public static readonly System.Windows.Media.Brush confyello = System.Windows.Media.Brushes.Yellow;

        /// <summary>
        /// The modes of the TWAP order entry (SetWindowMode): TWAP, TWAP with price band, and LS.
        /// </summary>
        public enum I1i1lii1IlIi
        {
            TWAP,
            TWAPPB,
            LS,
        }
    }
}
