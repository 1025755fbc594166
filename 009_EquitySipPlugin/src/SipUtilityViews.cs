/*
 * Provides a numeric entry box and two WPF value converters. UTFP_EditBox turns a UFT_TextBox into
 * a quantity or price field when SetAsQtyFeild or SetASPriceFeild is set. It filters typed
 * characters, steps the value with Up/Down by lot size or tick size, selects everything on focus
 * so typing replaces it, and writes "0" back when left empty. SetLotQty and SetTickSize load the
 * step sizes from a ScripData, and the Get methods parse Text back into numbers, returning 0 when
 * it does not parse.
 */
using DevExpress.Xpf.Editors;
using SyreVex;
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;

namespace EquitySipPlugin
{
    public class UTFP_EditBox : UFT_TextBox
    {
        public bool SetAsQtyFeild
        {
            get;
            set;
        }
        public bool SetASPriceFeild
        {
            get;
            set;
        }
        /// <summary>
        /// Set by SetLotQty and read by GetActualQty to decide whether Text counts lots.
        /// </summary>
        private SyreVex.ScripData curScripInfo;

        public bool AllowNegative { get; set; }
        /// <summary>
        /// Quantity step for Up/Down; SetLotQty keeps it at 1 or more.
        /// </summary>
        public int bLotQty = 1;

        /// <summary>
        /// Decimal places used to format the price after Up/Down; SetTickSize falls back to 2.
        /// </summary>
        private int iPreci = 2;

        public double dTickSize = 0.05;
        /// <summary>
        /// Ceiling checked before accepting typed characters, letter keys and the Up step.
        /// </summary>
        private const double MAX_PRICE = 999999999.00;
        /// <summary>
        /// Only quantity and price fields get the larger, bold, right-aligned style. The flags are
        /// read here, so they must be set in markup or before initialization.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {


            if (SetAsQtyFeild == true || SetASPriceFeild == true)
            {
                FontSize = 14;
                FontWeight = System.Windows.FontWeights.SemiBold;
                HorizontalContentAlignment = System.Windows.HorizontalAlignment.Right;

            }
            base.OnInitialized(e);
        }

        /// <summary>
        /// Checks run in this order: space, allowed character, size limit, replace-all when the
        /// whole text is selected, then the single '.' and '-' rules. Each regex is anchored only
        /// at the start, so it tests the first character of the composed text.
        /// </summary>
        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text))
            {
                base.OnPreviewTextInput(e); 
                return;                
            }
            if (SetAsQtyFeild == true || SetASPriceFeild == true)
            {
                if (e.Text == " ")
                {
                    e.Handled = true;
                    return;
                }

                Regex regex;
                if (SetAsQtyFeild == true)
                {
                    regex = new Regex("^[0-9]");
                }
                else
                {
                    regex = new Regex(@"^[0-9.-]", RegexOptions.CultureInvariant);

                }

                e.Handled = !regex.IsMatch(e.Text);
                if (SetASPriceFeild == true)
                {
                    // Parses the text before this character is added, so input is blocked only
                    // once the existing value already exceeds MAX_PRICE. A failed parse gives 0
                    // and does not block.
                    double.TryParse(Text, out double prc);
                    if (prc > MAX_PRICE)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                if (!e.Handled)
                {
                    if (!string.IsNullOrEmpty(Text))//this is for if the key pressed and any text is entered with selection length being equal to Text length
                    {
                        if (SelectionLength == Text.Length)
                        {
                            Text = e.Text;
                            CaretIndex = Text.Length;
                            e.Handled = true;
                            return;
                        }
                    }
                }

                // A second '.' or '-' is refused. A '-' that reaches here (the minus keys are
                // consumed in OnPreviewKeyDown) is not inserted at the caret but prefixed, so
                // "12.5" with the caret at the end becomes "-12.5". At caret 0 it falls through to
                // normal insertion, and AllowNegative is not consulted.
                if (SetASPriceFeild == true)
                {
                    if (e.Text == ".")
                    {
                        if (Text.Contains("."))
                        {
                            e.Handled = true;
                            return;
                        }
                    }
                    else if (e.Text == "-")
                    {
                        if (Text.Contains("-"))
                        {
                            e.Handled = true;
                            return;
                        }
                        else
                        {
                            if (CaretIndex != 0)
                            {
                                Text = "-" + Text;
                                e.Handled = true;
                                return;
                            }

                        }
                    }
                }
            }
            base.OnPreviewTextInput(e);
        }

        /// <summary>
        /// Selecting all on focus works with the replace-all branch in OnPreviewTextInput, so the
        /// first typed digit replaces the old value.
        /// </summary>
        protected override void OnPreviewGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                CaretIndex = Text.Length;
                this.SelectAll();
            }
            base.OnPreviewGotKeyboardFocus(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (!string.IsNullOrEmpty(Text))
            {
                CaretIndex = Text.Length;
            }
            base.OnGotKeyboardFocus(e);
        }

        /// <summary>
        /// Leaves a parseable value behind: empty becomes "0" and a lone "-" becomes "-0".
        /// </summary>
        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = "0";
            }
            else if (Text == "-")
            {
                Text = "-0";
            }
            base.OnLostKeyboardFocus(e);
        }



        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {

            // Up and Down are not marked handled, so after stepping they still continue to the
            // base class.
            if (e.Key == Key.Up)
            {
                if (SetAsQtyFeild == true)
                {
                    // Text that does not parse counts as 0, so an empty box with lot 25 becomes
                    // "25".
                    var res = long.TryParse(Text, out long balqty);
                    balqty += this.bLotQty;
                    string parsedQty = balqty.ToString();
                    this.Text = parsedQty;
                    CaretIndex = Text.Length;
                }
                else if (SetASPriceFeild == true)
                {
                    // Adds one tick and formats with iPreci decimals using the current culture's N
                    // format, which inserts group separators. For example, 1234.50 with tick 0.05
                    // gives "1,234.55" under en-US, and double.TryParse reads that back. A step
                    // past MAX_PRICE leaves the text unchanged.
                    double.TryParse(Text, out double price);
                    price += dTickSize;
                    if (price > MAX_PRICE)
                    {
                        return;
                    }
                    string parsedText = string.Format("{0:N" + iPreci.ToString() + "}", price);
                    this.Text = parsedText;
                    CaretIndex = Text.Length;
                }
            }
            else if (e.Key == Key.Down)
            {
                if (SetAsQtyFeild == true)
                {
                    // Clamped at 0, so "10" with lot 25 gives "0".
                    var res = long.TryParse(Text, out long balqty);
                    balqty -= this.bLotQty;
                    if (balqty < 0)
                    {
                        balqty = 0;
                    }
                    string parsedQty = balqty.ToString();
                    this.Text = parsedQty;
                    CaretIndex = Text.Length;
                }
                else if (SetASPriceFeild == true)
                {
                    double.TryParse(Text, out double price);
                    price -= dTickSize;

                    // Negative prices are kept only when AllowNegative is true; otherwise 0.03
                    // with tick 0.05 becomes "0.00".
                    if (price < 0 && AllowNegative == false)
                    {
                        price = 0;
                    }
                    string parsedText = string.Format("{0:N" + iPreci.ToString() + "}", price);
                    this.Text = parsedText;
                    CaretIndex = Text.Length;
                }
            }

            if (e.Key == Key.Space)
            {
                if (SetAsQtyFeild == true || SetASPriceFeild == true)
                {
                    e.Handled = true;
                    return;
                }
            }

            if (SetASPriceFeild == true)
            {

                // Letter keys are stopped here only when the value already exceeds MAX_PRICE;
                // otherwise the regex in OnPreviewTextInput rejects the character.
                if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    double.TryParse(this.Text, out double prc);
                    if (prc > MAX_PRICE)
                    {
                        e.Handled = true;
                        return;
                    }
                }

                // Both minus keys are fully handled here, so their '-' never reaches
                // OnPreviewTextInput. They only negate: empty becomes "-0", "12" becomes "-12",
                // and text that already contains '-' is left as it is.
                if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                {
                    if (string.IsNullOrEmpty(Text))
                    {
                        Text = "-0";
                    }
                    if (!Text.Contains("-"))
                    {
                        double.TryParse(this.Text, out double prc);
                        if (prc >= 0)
                        {
                            Text = "-" + Text;
                        }
                    }
                    e.Handled = true;
                    return;
                }
            }
            base.OnPreviewKeyDown(e);

        }

        /// <summary>
        /// The lot size becomes the step only when the exchange is not logged in lots; in lots the
        /// step stays at one. For example, LotSize 50 gives "50" when not in lots and "1" when in
        /// lots, and a LotSize of 0 falls back to 1. The method overwrites Text, and a null
        /// argument resets the step to 1 and clears curScripInfo.
        /// </summary>
        public void SetLotQty(ScripData scripInfo = null)
        {
            int lotQty = 1;
            curScripInfo = null;
            if (scripInfo != null)
            {
                curScripInfo = scripInfo;

                if (ExchangePref.IsExchLoggedInLots(scripInfo.Exchange) == false)
                {
                    lotQty = scripInfo.LotSize;
                }
            }

            if (lotQty > 0)
            {
                bLotQty = lotQty;
            }
            else
            {
                bLotQty = 1;
            }
            this.Text = bLotQty.ToString();
        }
        /// <summary>
        /// A null argument keeps the previous precision and tick but still replaces non-positive
        /// values with 2 and 0.05.
        /// </summary>
        public void SetTickSize(ScripData scripInfo = null)
        {
            if (scripInfo != null)
            {
                iPreci = scripInfo.PreciPoints;
                dTickSize = scripInfo.TickSize;
            }

            if (iPreci <= 0)
            {
                iPreci = 2;
            }
            if (dTickSize <= 0)
            {
                dTickSize = 0.05;
            }
        }

        //this function will not consider exchange lots or quantity. used when order passed
        public long GetDisplayQty()
        {
            // Returns Text as typed, so "3" gives 3; text with a decimal point such as "12.5"
            // fails long parsing and gives 0.
            try
            {
                long.TryParse(Text, out long Qty);
                return Qty;
            }
            catch
            {
                return 0;
            }
        }

        //this function will consider exchange lots or quantity. Quantty will be based on exchange logged in values
        public long GetActualQty()
        {
            try
            {
                // When the exchange is logged in lots, the typed count is converted to units, so
                // "3" with LotSize 50 gives 150. Without scrip info the typed number is returned.
                long.TryParse(Text, out long Qty);

                if (curScripInfo != null)
                {
                    bool isexchLoggedInLots = ExchangePref.IsExchLoggedInLots(curScripInfo.Exchange);
                    if (isexchLoggedInLots)
                    {
                        return Qty * curScripInfo.LotSize;
                    }
                    return Qty;
                }
                return Qty;

            }
            catch
            {
                return 0;
            }
        }

        public double GetPrice()
        {
            try
            {
                // The parse is culture-aware, so a group-separated value like "1,234.55" under
                // en-US reads as 1234.55; unparseable text gives 0.
                double.TryParse(Text, out double Prc);
                return Prc;
            }
            catch
            {
                return 0;
            }
        }
    }

    #region Converters
    /// <summary>
    /// Maps a count to a flag: any positive int gives true, and 0 or a negative gives false. The
    /// value must be a boxed int, or the cast throws.
    /// </summary>
    public class MasterDetailConverter : IValueConverter
    {
        #region IValueConverter Members
        public object Convert(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            int thisView = (int)value;
            if (thisView > 0)
            {
                return true;
            }
            return false;
        }
        public object ConvertBack(object value, System.Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
        #endregion
    }
    /// <summary>
    /// Converts a bool to Visibility; any non-null parameter inverts it, so true with a parameter
    /// gives Collapsed. The value must be a bool, and converting back is not supported.
    /// </summary>
    public class BoolToCollapseConverter : IValueConverter
    {
        public Object Convert(Object value, System.Type targetType,
                              Object parameter, CultureInfo culture)
        {
            if (parameter != null)
            {
                return (bool)value ? Visibility.Collapsed : Visibility.Visible;
            }

            return (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public Object ConvertBack(Object value, System.Type targetType,
                                  Object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    #endregion


}
