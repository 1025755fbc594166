namespace SyvaDex
{
    public partial class UTF_EditBox
    {
        /// <summary>
        /// Set with the scrip data by the Blu modify-price form: the box holds an option's price.
        /// </summary>
        public bool isOption { get; set; }

        /// <summary>
        /// Checks the price typed in the box: empty is accepted; with a scrip (the one given, else
        /// the box's own) it must be a valid price of that scrip, otherwise a number.
        /// </summary>
        public bool PriceValueCheck(SyreVex.ScripData scrip)
        {
            string text = (Text ?? string.Empty).Trim();
            if (text.Length == 0) return true;
            SyreVex.ScripData data = scrip ?? scripInfo;
            return data != null ? DataValidator.IsValidPrice(text, data) : DataValidator.IsValidNumber(text);
        }
        /// <summary>
        /// Set by the algo and basket forms: the box is on an equity segment (NSE cash) or on the
        /// logged commodity exchange (MCX).
        /// </summary>
        public bool IsEquitySegment { get; set; }
        public bool IsLoggedExch { get; set; }

        /// <summary>
        /// The value of a trigger box is a price of the symbol when the box was given the scrip
        /// (SetScripInfo); other trigger values are plain numbers.
        /// </summary>
        public bool IsSymbolTrigger => scripInfo != null;

        /// <summary>
        /// Set by the immediate slice order for the market-protection box while the protected
        /// market policy is chosen (its up/down stepping).
        /// </summary>
        public bool IsFromUpDwnBtns { get; set; }

        /// <summary>The box holds a quantity of the scrip (null: of no scrip): whole numbers, checked against it.</summary>
        public void SetQtyScrip(SyreVex.ScripData scrip)
        {
            SetScripInfo(scrip);
            IsNumeric = true;
        }

        /// <summary>The box holds a price of the scrip (null: of no scrip): decimals, checked against it.</summary>
        public void SetPriceScrip(SyreVex.ScripData scrip)
        {
            SetScripInfo(scrip);
            IsFloatNumeric = true;
        }
    }
}
