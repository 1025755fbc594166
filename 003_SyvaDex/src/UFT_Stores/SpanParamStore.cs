/*
 * Holds three view-side types: a small holder of a quantity limit and a reference string, a
 * one-way WPF converter that maps two known order-type strings to their display strings, and a
 * property-grid model over a SpanParamItem. The grid model shows fourteen read-only numbers, seven
 * under "Order Level" and seven under "Trade Level", each read from and written to the wrapped
 * item. Replacing the wrapped item raises change notifications for all fourteen rows at once,
 * while each single setter writes through and notifies only its own row. resetParams zeroes every
 * row through those same setters.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;

namespace SyvaDex.UFT_Stores
{
    public sealed class SliceInfo
    {
        /// <summary>
        /// The parameterless constructor leaves QuantityLimit at 0 and RefNo null.
        /// </summary>
        public SliceInfo()
        {
        }

        public long QuantityLimit;

        public string RefNo;

        /// <summary>
        /// Sets only the limit; RefNo stays null until assigned.
        /// </summary>
        public SliceInfo(long nlimit)
        {
            QuantityLimit = nlimit;
        }
    }

    /// <summary>
    /// Turns an order-type string into the text shown in the UI; only the two listed constants are
    /// recognised.
    /// </summary>
    public sealed class SnoOrderTypeToStringConverter: System.Windows.Data.IValueConverter {
        public SnoOrderTypeToStringConverter()
        {
        }
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null binding value yields null, so the target shows nothing.
            if (value == null)
            {
                return null;
            }

            string SnoType;

            // The as-cast turns any non-string value into null, which matches neither constant
            // below and ends in the final return null.
            SnoType = value as string;

            // The == operator on strings compares by ordinal value, so case and spacing must match
            // the constant exactly.
            if (SnoType == MilaBex.NorenConstants.SnoSentinelName) {
                return MilaBex.NorenConstants.SnoSentinelNameUI;
            }

            if (SnoType == MilaBex.NorenConstants.SnoBracketName)
            {
                return MilaBex.NorenConstants.SnoBracketNameUI;
            }
            // Any other string, including an empty one, has no display text and gives null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }    
    }

    /// <summary>
    /// Grid model that flattens the nested SpanParamItem and its spanParam into flat numeric rows
    /// the property grid can bind to.
    /// </summary>
    public sealed class SpanCalcParams : SyreVex.UFT_PropGridModel {
        public SpanCalcParams()
        {
            // Hands this object's property descriptors to the base model's SetProperties under the
            // key "SpanCalculator", so the grid learns the attributed rows below.
            this.SetProperties(TypeDescriptor.GetProperties(this), "SpanCalculator");
        }
        /// <summary>
        /// Starts as a fresh item so the getters have something to read before any item is
        /// assigned.
        /// </summary>
        SpanParamItem _spanCalcParam = new SpanParamItem();
        /// <summary>
        /// Hidden from the grid; only the flattened values below appear as rows.
        /// </summary>
        [Browsable(false)]
        public SpanParamItem spanCalcParam
        {
            get { return _spanCalcParam; }
            set
            {
                // Assigning an item that object.Equals considers equal to the current one raises
                // no notifications.
                if (object.Equals(_spanCalcParam, value))
                    return;
                this._spanCalcParam = value;

                // Each row reads through the wrapped item, so all fourteen must be notified or
                // bound rows would keep showing the previous item's numbers.
                RaisePropertyChanged(nameof(TotalMargin));
                RaisePropertyChanged(nameof(Span));
                RaisePropertyChanged(nameof(Exposure));
                RaisePropertyChanged(nameof(Additional));
                RaisePropertyChanged(nameof(Tender));
                RaisePropertyChanged(nameof(Delivery));
                RaisePropertyChanged(nameof(Special));

                RaisePropertyChanged(nameof(TotalMarginAT));
                RaisePropertyChanged(nameof(SpanTrade));
                RaisePropertyChanged(nameof(ExposureTrade));
                RaisePropertyChanged(nameof(AdditionalTrade));
                RaisePropertyChanged(nameof(TenderTrade));
                RaisePropertyChanged(nameof(DeliveryTrade));
                RaisePropertyChanged(nameof(SpecialTrade));
            }
        }

        /// <summary>
        /// Category groups the row, Editable(false) makes it read-only in the grid, and the "n"
        /// numeric mask formats it as a number.
        /// </summary>
        [Category("Order Level"), DisplayName("Total Margin"), Description("Total Margin")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double TotalMargin
        {
            // The total sits directly on the item, while the component values below live on its
            // nested spanParam.
            get { return spanCalcParam.TotalMargin; }
            set
            {
                // Exact double comparison: writing the current value, such as 0 over 0, raises no
                // notification.
                if (TotalMargin == value) return;
                spanCalcParam.TotalMargin = value;
                RaisePropertyChanged(nameof(TotalMargin));
            }
        }

        [Category("Order Level"), DisplayName("Span"), Description("Span")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Span
        {
            // Reads through two levels, spanParam on the wrapped item and Span on that.
            get { return spanCalcParam.spanParam.Span;}
            set
            {
                if (Span == value) return;
                spanCalcParam.spanParam.Span = value;    
                RaisePropertyChanged(nameof(Span));
            }
        }


        [Category("Order Level"), DisplayName("Exposure"), Description("Exposure")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Exposure
        {
            get { return spanCalcParam.spanParam.Exposure; }
            set
            {
                if (Exposure == value) return;
                spanCalcParam.spanParam.Exposure = value;
                RaisePropertyChanged(nameof(Exposure));
            }
        }


        [Category("Order Level"), DisplayName("Additional"), Description("Addittional")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Additional
        {
            get { return spanCalcParam.spanParam.Additional; }
            set
            {
                if (Additional == value) return;
                spanCalcParam.spanParam.Additional = value;
                RaisePropertyChanged(nameof(Additional));
            }
        }

        [Category("Order Level"), DisplayName("Tender"), Description("Tender")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Tender
        {
            get { return spanCalcParam.spanParam.Tender; }
            set
            {
                if (Tender == value) return;
                spanCalcParam.spanParam.Tender = value;
                RaisePropertyChanged(nameof(Tender));
            }
        }

        [Category("Order Level"), DisplayName("Delivery"), Description("Delivery")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Delivery
        {
            get { return spanCalcParam.spanParam.Delivery; }
            set
            {
                if (Delivery == value) return;
                spanCalcParam.spanParam.Delivery = value;
                RaisePropertyChanged(nameof(Delivery));
            }
        }

        [Category("Order Level"), DisplayName("Special"), Description("Special")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double Special
        {
            get { return spanCalcParam.spanParam.Special; }
            set
            {
                if (Special == value) return;
                spanCalcParam.spanParam.Special = value;
                RaisePropertyChanged(nameof(Special));
            }
        }

        //------Trade Level-------

        [Category("Trade Level"), DisplayName("Total Margin"), Description("Total Margin")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double TotalMarginAT
        {
            // Trade-level total, kept on the item itself like TotalMargin.
            get { return spanCalcParam.TotalMarginAT; }
            set
            {
                if (TotalMarginAT == value) return;
                spanCalcParam.TotalMarginAT = value;
                RaisePropertyChanged(nameof(TotalMarginAT));
            }
        }

        [Category("Trade Level"), DisplayName("Span"), Description("Span")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double SpanTrade
        {
            // Trade-level components sit on the same nested spanParam as the order-level ones,
            // told apart by the Trade suffix.
            get { return spanCalcParam.spanParam.SpanTrade; }
            set
            {
                if (SpanTrade == value) return;
                spanCalcParam.spanParam.SpanTrade = value;
                RaisePropertyChanged(nameof(SpanTrade));
            }
        }


        [Category("Trade Level"), DisplayName("Exposure"), Description("Exposure")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double ExposureTrade
        {
            get { return spanCalcParam.spanParam.ExposureTrade; }
            set
            {
                if (ExposureTrade == value) return;
                spanCalcParam.spanParam.ExposureTrade = value;
                RaisePropertyChanged(nameof(ExposureTrade));
            }
        }


        [Category("Trade Level"), DisplayName("Additional"), Description("Addittional")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double AdditionalTrade
        {
            get { return spanCalcParam.spanParam.AdditionalTrade; }
            set
            {
                if (AdditionalTrade == value) return;
                spanCalcParam.spanParam.AdditionalTrade = value;
                RaisePropertyChanged(nameof(AdditionalTrade));
            }
        }

        [Category("Trade Level"), DisplayName("Tender"), Description("Tender")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double TenderTrade
        {
            get { return spanCalcParam.spanParam.TenderTrade; }
            set
            {
                if (TenderTrade == value) return;
                spanCalcParam.spanParam.TenderTrade = value;
                RaisePropertyChanged(nameof(TenderTrade));
            }
        }

        [Category("Trade Level"), DisplayName("Delivery"), Description("Delivery")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double DeliveryTrade
        {
            get { return spanCalcParam.spanParam.DeliveryTrade; }
            set
            {
                if (DeliveryTrade == value) return;
                spanCalcParam.spanParam.DeliveryTrade = value;
                RaisePropertyChanged(nameof(DeliveryTrade));
            }
        }

        [Category("Trade Level"), DisplayName("Special"), Description("Special")]
        [Editable(false)]
        [NumericMask(Mask = "n")]
        public double SpecialTrade
        {
            get { return spanCalcParam.spanParam.SpecialTrade; }
            set
            {
                if (SpecialTrade == value) return;
                spanCalcParam.spanParam.SpecialTrade = value;
                RaisePropertyChanged(nameof(SpecialTrade));
            }
        }

        /// <summary>
        /// Zeroes all fourteen values through their setters and keeps the same wrapped item; rows
        /// that are already 0 raise no notification, so only changed rows refresh.
        /// </summary>
        public void resetParams()
        {
            // Each setter touches one field, so the order of these assignments makes no difference
            // to the result.
            TotalMargin = 0;
            Span = 0;
            Exposure = 0;
            Additional = 0;
            Tender = 0;
            Delivery = 0;
            Special = 0;

            TotalMarginAT = 0;
            SpanTrade = 0;
            ExposureTrade = 0;
            AdditionalTrade = 0;
            TenderTrade = 0;
            DeliveryTrade = 0;
            SpecialTrade = 0;
        }
    }
}
