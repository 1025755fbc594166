using DevExpress.Xpf.Editors;
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace MutualFundPlugin
{
    /// <summary>
    /// Numeric entry box that behaves as a quantity field or a price field depending on which flag
    /// is set before initialization; with neither flag it stays a plain text box.
    /// </summary>
    public class UTFP_EditBox : SyreVex.UFT_TextBox
    {
        public bool SetAsQtyFeild { get; set; }
        public bool SetASPriceFeild { get; set; }
        public bool AllowEmptyValue { get; set; }
        private const double MAX_PRICE = 999999999;
        public bool p_AllowNegative = false;
        /// <summary>
        /// In the numeric mask a trailing ";" with no negative section keeps negative values out,
        /// so this adds or strips it to match the flag.
        /// </summary>
        public bool AllowNegative
        {
            get => p_AllowNegative;
            set
            {
                p_AllowNegative = value;
                // Only an existing mask is adjusted; OnInitialized and SetTickSize build the mask
                // later from the flag.
                if(!string.IsNullOrEmpty(Mask))
                {
                    if (p_AllowNegative == false)
                    {
                        if (!Mask.Contains(";"))
                        {
                            Mask = Mask + ";";
                        }
                    }
                    else
                    {
                        Mask = Mask.Replace(";", "");
                    }
                }
            }
        }
        SyreVex.ScripData curScripInfo = null;
        public int bLotQty = 1; //lot qty for qty feild
        private int iPreci = 2;
        public double dTickSize = 0.05;

        public UTFP_EditBox()
        {
            AllowDrop = false;
            PreviewDrop += UTF_EditBox_PreviewDrop;
            PreviewDragOver += UTF_EditBox_PreviewDrop;
            Spin += UTF_EditBox_Spin;
        }

        /// <summary>
        /// Spin arrows step by lot for quantity and by tick for price, and the event is always
        /// marked handled so the base editor's own increment never runs.
        /// </summary>
        private void UTF_EditBox_Spin(object sender, SpinEventArgs e)
        {
            if (e.IsSpinUp)
            {
                if(SetAsQtyFeild)
                {
                    QtyUpDown(true);
                }
                else if(SetASPriceFeild)
                {
                    PriceUpDown(true);
                }
            }
            else
            {
                if (SetAsQtyFeild)
                {
                    QtyUpDown(false);
                }
                else if (SetASPriceFeild)
                {
                    PriceUpDown(false);
                }
            }
            e.Handled = true;
        }

        /// <summary>
        /// Wired to both PreviewDrop and PreviewDragOver so dragged text can never land in the box.
        /// </summary>
        private void UTF_EditBox_PreviewDrop(object sender, DragEventArgs e)
        {
            e.Handled = true;
            e.Effects = DragDropEffects.None;
            InvalidateVisual();
        }

        /// <summary>
        /// Flags must be set before this runs, since the mask and styling are chosen here once.
        /// </summary>
        protected override void OnInitialized(EventArgs e)
        {
            if(SetAsQtyFeild || SetASPriceFeild)
            {
                FontSize = 14;
                FontWeight = FontWeights.SemiBold;
                HorizontalContentAlignment = HorizontalAlignment.Right;
                MaskType = MaskType.Numeric;
                MaskUseAsDisplayFormat = true;
                if(SetAsQtyFeild)
                {
                    // Quantity mask has no decimals and the trailing ";" blocks negatives.
                    Mask = "##,##,##,###;";
                }
                else
                {
                    Mask = "##,##,##,##0.00";
                    if (AllowNegative == false)
                    {
                        Mask = "##,##,##,##0.00;";
                    }
                }
                AllowNullInput = true;
            }
            base.OnInitialized(e);
        }

        protected override void OnPreviewTextInput(TextCompositionEventArgs e)
        {
            if (string.IsNullOrEmpty(e.Text))
            {
                base.OnPreviewTextInput(e);
                return;
            }
            if(SetAsQtyFeild || SetASPriceFeild)
            {
                if(e.Text == " ")
                {
                    e.Handled = true;
                    return;
                }
                if(SetASPriceFeild)
                {
                    // A failed parse leaves 0, so only text that parses past MAX_PRICE blocks
                    // further typing.
                    double.TryParse(Text, out double dPrice);
                    if(dPrice > MAX_PRICE)
                    {
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnPreviewTextInput(e);
        }

        protected override void OnGotKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            // Moving the caret to the end before selecting all lets the first keystroke replace
            // the whole value.
            if (!string.IsNullOrEmpty(Text))
            {
                CaretIndex = Text.Length;
                this.SelectAll();
            }
            base.OnGotKeyboardFocus(e);
        }

        protected override void OnLostKeyboardFocus(KeyboardFocusChangedEventArgs e)
        {
            if (SetAsQtyFeild || SetASPriceFeild)
            {
                // A blank or lone "-" quantity or price becomes "0" when focus leaves, unless
                // empty values are allowed.
                if (string.IsNullOrWhiteSpace(Text) && !AllowEmptyValue)
                {
                    Text = "0";
                }
                else if(Text == "-")
                {
                    Text = "0";
                }
            }
            base.OnLostKeyboardFocus(e);
        }

        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            if (e.Key == Key.Space)
            {
                if (SetAsQtyFeild || SetASPriceFeild)
                {
                    e.Handled = true;
                    return;
                }
            }
            if (SetASPriceFeild)
            {
                if (e.Key >= Key.A && e.Key <= Key.Z)
                {
                    double.TryParse(Text, out double dPrice);
                    if (dPrice > MAX_PRICE)
                    {
                        e.Handled = true;
                        return;
                    }
                }
                // With negatives allowed, minus marks the value negative instead of being typed;
                // typing minus again keeps a single sign.
                if (AllowNegative == true)
                {
                    if (e.Key == Key.Subtract || e.Key == Key.OemMinus)
                    {
                        if (string.IsNullOrEmpty(Text))
                        {
                            // "-0" with the digit selected lets the next digit replace the zero.
                            Text = "-0";
                            Select(1, 1);
                        }
                        if (Text.Contains("-") == false)
                        {
                            double.TryParse(Text, out double dPrice);
                            if (dPrice >= 0)
                            {
                                Text = "-" + Text;
                                // Selects from after the sign so the digits can be retyped at
                                // once.
                                int iLast = Text.Length - 1 < 0 ? 0 : Text.Length - 1;
                                Select(1, iLast);
                            }
                        }
                        else
                        {
                            int iLast = Text.Length - 1 < 0 ? 0 : Text.Length - 1;
                            Select(1, iLast);
                        }
                        e.Handled = true;
                        return;
                    }
                }
            }
            base.OnPreviewKeyDown(e);
        }

        /// <summary>
        /// Up snaps to the next lot multiple and down to the previous one or zero. With lot 50: 120
        /// up gives 150, 120 down gives 100, 150 down gives 100, 30 down gives 0.
        /// </summary>
        private void QtyUpDown(bool bIsUP)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = "0";
            }
            // Unparsable text counts as 0; bLotQty is kept at 1 or more by SetLotQty, so the
            // modulo never divides by zero.
            long.TryParse(Text, out long iPrevQty);
            if (bIsUP)
            {
                if (iPrevQty < bLotQty)
                {
                    iPrevQty = bLotQty;
                }
                else if (iPrevQty % bLotQty != 0)
                {
                    iPrevQty -= iPrevQty % bLotQty;
                    iPrevQty += bLotQty;
                }
                else
                {
                    iPrevQty += bLotQty;
                }
            }
            else
            {
                if (iPrevQty < bLotQty)
                {
                    iPrevQty = 0;
                }
                else if (iPrevQty % bLotQty != 0)
                {
                    iPrevQty -= iPrevQty % bLotQty;
                }
                else
                {
                    iPrevQty -= bLotQty;
                }
                if (iPrevQty < 0)
                {
                    iPrevQty = 0;
                }
            }
            Text = iPrevQty.ToString();
            CaretIndex = Text.Length;
        }

        /// <summary>
        /// Same snapping as quantity, but the off-tick check is done in paisa integers because
        /// double modulo on rupee values is inexact. With tick 0.05: 10.03 up gives 10.05, 10.03
        /// down gives 10.00.
        /// </summary>
        private void PriceUpDown(bool bIsUP)
        {
            if (string.IsNullOrEmpty(Text))
            {
                Text = "0";
            }
            double.TryParse(Text, out double dPrice);
            long lTickSize = GeneralConvertor.ConvertRupeesToPaisa(dTickSize, curScripInfo);
            long lPrice = GeneralConvertor.ConvertRupeesToPaisa(dPrice, curScripInfo);
            if (bIsUP)
            {
                if (lPrice != 0)
                {
                    // Without negatives, any positive price below one tick goes up to exactly one
                    // tick or down to zero.
                    if(AllowNegative == false && dPrice < dTickSize)
                    {
                        dPrice = dTickSize;
                    }
                    else if (lPrice % lTickSize != 0)
                    {
                        lPrice -= lPrice % lTickSize;
                        lPrice += lTickSize;
                        dPrice = GeneralConvertor.ConvertPaisaToRupees(lPrice, curScripInfo);
                    }
                    else
                    {
                        dPrice += dTickSize;
                    }
                }
                else
                {
                    dPrice = dTickSize;
                }
                // An up-step that would pass MAX_PRICE leaves the text unchanged.
                if (dPrice > MAX_PRICE)
                {
                    return;
                }
                // Formats with the scrip's decimal count, e.g. N2 gives "1,234.50".
                Text = string.Format("{0:N" + iPreci.ToString() + "}", dPrice);
            }
            else
            {
                if (lPrice != 0)
                {
                    if (AllowNegative == false && dPrice < dTickSize)
                    {
                        dPrice = 0;
                    }
                    else if (lPrice % lTickSize != 0)
                    {
                        lPrice -= lPrice % lTickSize;
                        dPrice = GeneralConvertor.ConvertPaisaToRupees(lPrice, curScripInfo);
                    }
                    else
                    {
                        dPrice -= dTickSize;
                    }
                }
                else
                {
                    if(AllowNegative == true)
                    {
                        dPrice -= dTickSize;
                    }
                    else { dPrice = 0; }
                }
                if (dPrice < 0 && AllowNegative == false)
                {
                    dPrice = 0;
                }
                Text = string.Format("{0:N" + iPreci.ToString() + "}", dPrice);
            }
            CaretIndex = Text.Length;
        }

        /// <summary>
        /// A null scrip resets to a lot of 1. For exchanges traded in lots the box counts lots, so
        /// the step stays 1; otherwise it steps by the scrip's lot size. Also writes the lot as the
        /// starting text.
        /// </summary>
        public void SetLotQty(SyreVex.ScripData scripInfo = null)
        {
            int iQty = 1;
            curScripInfo = null;
            if (null != scripInfo)
            {
                curScripInfo = scripInfo;
                if (!SyreVex.ExchangePref.IsExchLoggedInLots(scripInfo.Exchange))
                {
                    iQty = scripInfo.LotSize;
                }
            }
            if (iQty > 0)
            {
                bLotQty = iQty;
            }
            else
            {
                bLotQty = 1;
            }
            Text = bLotQty.ToString();
        }

        public void SetTickSize(SyreVex.ScripData scripInfo = null)
        {
            curScripInfo = null;
            if (null != scripInfo)
            {
                curScripInfo = scripInfo;
                iPreci = scripInfo.PreciPoints;
                dTickSize = scripInfo.TickSize;
            }

            // Fallbacks keep the mask and tick step usable when scrip data gives zero or negative
            // values.
            if (iPreci <= 0)
            {
                iPreci = 2;
            }
            if (dTickSize <= 0)
            {
                dTickSize = 0.05;
            }
            Mask = "##,##,##,##0." + GetHashForPreci(iPreci);
            if (AllowEmptyValue == true)
            {
                AllowNullInput = true;
            }
        }

        /// <summary>
        /// Builds the decimal part of the mask, e.g. 2 gives "00;" with negatives blocked and "00"
        /// with negatives allowed.
        /// </summary>
        private string GetHashForPreci(int iPreci)
        {
            string sPreciVal = string.Empty;
            for (int i = 0; i < iPreci; i++)
            {
                sPreciVal += "0";
            }
            if (AllowNegative == false)
            {
                sPreciVal += ";";
            }
            return sPreciVal;
        }

        public long GetDisplayQty()
        {
            try
            {
                long.TryParse(Text, out long iQty);
                return iQty;
            }
            catch
            {
                return 0;
            }
        }

        /// <summary>
        /// For lot-traded exchanges the typed figure is lots, so it is multiplied by the lot size;
        /// 3 lots of 50 gives 150.
        /// </summary>
        public long GetActualQty()
        {
            try
            {
                long.TryParse(Text, out long iQty);
                if (curScripInfo != null)
                {
                    if (SyreVex.ExchangePref.IsExchLoggedInLots(curScripInfo.Exchange))
                    {
                        return iQty * curScripInfo.LotSize;
                    }
                }
                return iQty;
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
                double.TryParse(Text, out double dPrice);
                return dPrice;
            }
            catch
            {
                return 0;
            }
        }
        /// <summary>
        /// A zero tick keeps the current one; precision is not changed from the scrip here.
        /// </summary>
        public void SetSipTickSize(double TickSize)
        {
            if (TickSize != 0)
            {
                dTickSize = TickSize;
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
    }
}
