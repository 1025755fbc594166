using System;
using System.Windows.Input;
using System.Windows.Media;

namespace SyvaDex
{
    /// <summary>
    /// The order forms' price and quantity box: a text box whose input can be limited to whole
    /// numbers or decimal numbers, made read-only, or kept free of typing, and which knows the
    /// scrip it is filled for (lot size for quantities).
    /// </summary>
    public partial class UTF_EditBox : SyreVex.UFT_TextBox
    {
        private bool isNumeric;
        private bool isFloatNumeric;
        private bool isTextEditable = true;
        private bool isRequired;
        private SyreVex.ScripData scripInfo;

        public UTF_EditBox()
        {
            AllowDrop = false;
            TextChanged += (s, e) => ShowRequired();
        }

        /// <summary>
        /// Only digits can be typed (a quantity or a whole-number value).
        /// </summary>
        public bool IsNumeric
        {
            get => isNumeric;
            set { isNumeric = value; if (value) isFloatNumeric = false; }
        }

        /// <summary>
        /// Digits and one decimal point can be typed (a price or a rate).
        /// </summary>
        public bool IsFloatNumeric
        {
            get => isFloatNumeric;
            set { isFloatNumeric = value; if (value) isNumeric = false; }
        }

        /// <summary>
        /// Only numeric characters (digits, decimal point, sign) can be typed.
        /// </summary>
        public bool mNumsOnly { get; set; }

        /// <summary>
        /// False makes the box read-only (it still shows and selects its value).
        /// </summary>
        public bool IsTextEditable
        {
            get => isTextEditable;
            set { isTextEditable = value; IsReadOnly = !value; }
        }

        /// <summary>
        /// False keeps the user from typing; the value is then set only by the form.
        /// </summary>
        public bool AllowManualEntry { get; set; } = true;

        /// <summary>
        /// A required box is outlined while it is empty.
        /// </summary>
        public bool IsRequired
        {
            get => isRequired;
            set { isRequired = value; ShowRequired(); }
        }

        public bool IsMarginPriceChange { get; set; }

        public bool IsTotpEnabled { get; set; }

        public bool IsPercentLebel { get; set; }

        public bool SuppressWarnings { get; set; }

        /// <summary>
        /// Set on price boxes by exchange (and by the market-protection order type).
        /// </summary>
        public bool IsChoiceColumnVisible { get; set; }

        /// <summary>
        /// The scrip the value is entered for; quantities typed in lots are converted with its lot
        /// size by GetQtyValue.
        /// </summary>
        public void SetScripInfo(SyreVex.ScripData scrip)
        {
            scripInfo = scrip;
        }

        /// <summary>
        /// The quantity typed, in shares: on exchanges traded in lots the typed figure is lots and
        /// is multiplied by the lot size. Text that is not a number gives 0.
        /// </summary>
        public long GetQtyValue()
        {
            long.TryParse((Text ?? string.Empty).Replace(",", string.Empty).Trim(), out long qty);
            if (scripInfo != null && SyreVex.ExchangePref.IsExchLoggedInLots(scripInfo.Exchange) && scripInfo.LotSize > 0)
                return qty * scripInfo.LotSize;
            return qty;
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (!AllowManualEntry || !IsTextEditable)
            {
                e.Handled = true;
                return;
            }
            if (!string.IsNullOrEmpty(e.Text) && !Accepts(e.Text))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewTextInput(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Space never reaches a numeric box, and a box closed to typing takes no edit keys.
            if ((e.Key == Key.Space && (IsNumeric || IsFloatNumeric || mNumsOnly))
                || (!AllowManualEntry && (e.Key == Key.Back || e.Key == Key.Delete || e.Key == Key.Space)))
            {
                e.Handled = true;
                return;
            }
            base.OnPreviewKeyDown(e);
        }

        private bool Accepts(string input)
        {
            foreach (char c in input)
            {
                if (char.IsDigit(c))
                    continue;
                if (c == '.' && (IsFloatNumeric || mNumsOnly) && !(Text ?? string.Empty).Contains('.'))
                    continue;
                if (c == '-' && mNumsOnly && CaretIndex == 0 && !(Text ?? string.Empty).Contains('-'))
                    continue;
                if (IsNumeric || IsFloatNumeric || mNumsOnly)
                    return false;
            }
            return true;
        }

        private void ShowRequired()
        {
            if (isRequired && string.IsNullOrWhiteSpace(Text))
                BorderBrush = Brushes.Red;
            else
                ClearValue(BorderBrushProperty);
        }
    }
}
