/*
 * Presents one margin-utilisation record as a flat list of double properties for a property grid,
 * grouped by Category attributes into equity, derivative, currency and commodity sections with
 * intraday, normal, delivery and CF parts. The record is a single OmsProtos.RedParam kept in
 * _redParam, and every getter reads through redParam.Margins. Each section has a read-only total
 * that adds its component fields again on every read. Replacing redParam is the path that
 * refreshes the whole grid: its setter stores the new record, gives it a Margins object if it has
 * none, and raises a change notification for every displayed property and then for redParam.
 * Component setters compare the incoming value with the current field and raise only their own
 * notification.
 */
using System;
using System.ComponentModel;
using DevExpress.Mvvm;
using DevExpress.Mvvm.DataAnnotations;
using System.Windows;
using System.Runtime.CompilerServices;
 
namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The Category, DisplayName, Description and NumericMask attributes decide the grouping and
    /// the labels the user sees, not the property names; RealizedEqHl, for example, appears as "EQT
    /// Realized CO". Rows are grouped by the exact Category string, so a new field must copy its
    /// section's string character for character to land in the same group. The nine totals are the
    /// only properties without a setter, and every property with a setter mirrors exactly one
    /// Margins field.
    /// </summary>
    public sealed class MarginUtilizeData : SyreVex.UFT_PropGridModel
    {
        /// <summary>
        /// Backing store for redParam and the single source of every value shown. It starts null
        /// and is filled in by the constructor.
        /// </summary>
        [Browsable(false)]
        OmsProtos.RedParam _redParam;
 
        /// <summary>
        /// Builds the grid description first and the data second, so by the time the constructor
        /// returns the record and its Margins are both in place.
        /// </summary>
        public MarginUtilizeData()
        {            
            // TypeDescriptor.GetProperties(this) returns descriptors for this instance's public
            // properties together with their attributes, so the Category and DisplayName values
            // declared below reach SetProperties along with the class name as a string. _redParam
            // is still null when this line runs.
            SetProperties(TypeDescriptor.GetProperties(this), nameof(MarginUtilizeData));
            // Assigns through the property rather than the field so that the setter runs.
            // Equals(null, new instance) is false, so the new object is stored, a RedMarginParam
            // is attached if it has no Margins, and all notifications fire. After this line every
            // getter can dereference redParam.Margins.
            redParam = new OmsProtos.RedParam();
        }
 
        /// <summary>
        /// The one property whose setter changes state. It replaces the whole record and then
        /// refreshes every dependent property, because none of the other properties keeps its own
        /// copy of a value.
        /// </summary>
        public OmsProtos.RedParam redParam
        {
            // Returns the stored reference itself. A caller that changes fields on the returned
            // object therefore alters what the getters return, and no notification is raised for
            // that change.
            get { return _redParam; }
            set
            {                
                // The static object.Equals returns true for the same reference or for two nulls,
                // false when exactly one side is null, and otherwise defers to RedParam's own
                // Equals. Assigning the instance already held therefore does nothing. If RedParam
                // compares by contents, a different object with equal contents is also ignored and
                // the old instance stays stored.
                if (Equals(_redParam, value)) return;
                // Stored before Margins is checked and before any notification, so a handler that
                // reads properties during RaisePropertyChanged already sees the new record.
                _redParam = value;
                // Runs before the notifications and mutates the incoming object, so a caller's
                // instance that arrived without Margins leaves with an empty one. A null redParam
                // is stored as is and gets no Margins. Every getter dereferences redParam.Margins,
                // so both must be non-null whenever the grid reads.
                if (_redParam != null && _redParam.Margins == null)
                {
                    // An empty margin set replaces the missing one. The getters then return the
                    // defaults that a fresh RedMarginParam carries instead of failing on a null
                    // Margins.
                    _redParam.Margins = new OmsProtos.RedMarginParam();
                }
 
                // Notifications go out section by section, each total before its components, in
                // the order the properties are declared: 82 for the displayed values and one more
                // for redParam at the end. A property added to the class must also be added to
                // this list, or no notification is raised for it when redParam is replaced.
                RaisePropertyChanged(nameof(EqtIntrMargin));
                RaisePropertyChanged(nameof(RealizedEqIntraday));
                RaisePropertyChanged(nameof(UnrealizedEqIntraday));
                RaisePropertyChanged(nameof(VarElmEqIntraday));
                RaisePropertyChanged(nameof(RealizedEqHl));
                RaisePropertyChanged(nameof(RealizedEqBo));
                RaisePropertyChanged(nameof(MarginProtectionEqHl));
                RaisePropertyChanged(nameof(MarginProtectionEqBo));
                RaisePropertyChanged(nameof(ScripBasketEqIntraday));
                RaisePropertyChanged(nameof(EqtNrmlMargin));
                RaisePropertyChanged(nameof(RealizedEqMargin));
                RaisePropertyChanged(nameof(UnrealizedEqMargin));
                RaisePropertyChanged(nameof(VarElmEqMargin));
                RaisePropertyChanged(nameof(ScripBasketEqMargin));
                RaisePropertyChanged(nameof(EqtDeliveryMargin));
                RaisePropertyChanged(nameof(RealizedEqCac));
                RaisePropertyChanged(nameof(UnrealizedEqCac));
                RaisePropertyChanged(nameof(VarElmEqCac));
                RaisePropertyChanged(nameof(ScripBasketEqCac));
                RaisePropertyChanged(nameof(T1UpfrontMargin));
                RaisePropertyChanged(nameof(DerIntrMargin));
                RaisePropertyChanged(nameof(RealizedDerIntraday));
                RaisePropertyChanged(nameof(UnrealizedDerIntraday));
                RaisePropertyChanged(nameof(SpanDerIntraday));
                RaisePropertyChanged(nameof(PremiumDerIntraday));
                RaisePropertyChanged(nameof(ExposureDerIntraday));
                RaisePropertyChanged(nameof(RealizedDerHl));
                RaisePropertyChanged(nameof(RealizedDerBo));
                RaisePropertyChanged(nameof(MarginProtectionDerHl));
                RaisePropertyChanged(nameof(MarginProtectionDerBo));
                RaisePropertyChanged(nameof(AdditionalScripBasketDerIntraday));
                RaisePropertyChanged(nameof(DerCfMargin));
                RaisePropertyChanged(nameof(RealizedDerMargin));
                RaisePropertyChanged(nameof(UnrealizedDerMargin));
                RaisePropertyChanged(nameof(SpanDerMargin));
                RaisePropertyChanged(nameof(PremiumDerMargin));
                RaisePropertyChanged(nameof(ExposureDerMargin));
                RaisePropertyChanged(nameof(AdditionalScripBasketDerMargin));
                RaisePropertyChanged(nameof(FxIntrMargin));
                RaisePropertyChanged(nameof(RealizedFxIntraday));
                RaisePropertyChanged(nameof(UnrealizedFxIntraday));
                RaisePropertyChanged(nameof(SpanFxIntraday));
                RaisePropertyChanged(nameof(PremiumFxIntraday));
                RaisePropertyChanged(nameof(ExposureFxIntraday));
                RaisePropertyChanged(nameof(RealizedFxHl));
                RaisePropertyChanged(nameof(RealizedFxBo));
                RaisePropertyChanged(nameof(MarginProtectionFxHl));
                RaisePropertyChanged(nameof(MarginProtectionFxBo));
                RaisePropertyChanged(nameof(AdditionalScripBasketFxIntraday));
                RaisePropertyChanged(nameof(FxCfMargin));
                RaisePropertyChanged(nameof(RealizedFxMargin));
                RaisePropertyChanged(nameof(UnrealizedFxMargin));
                RaisePropertyChanged(nameof(SpanFxMargin));
                RaisePropertyChanged(nameof(PremiumFxMargin));
                RaisePropertyChanged(nameof(ExposureFxMargin));
                RaisePropertyChanged(nameof(AdditionalScripBasketFxMargin));
                RaisePropertyChanged(nameof(ComIntrMargin));
                RaisePropertyChanged(nameof(RealizedComIntraday));
                RaisePropertyChanged(nameof(UnrealizedComIntraday));
                RaisePropertyChanged(nameof(SpanComIntraday));
                RaisePropertyChanged(nameof(PremiumComIntraday));
                RaisePropertyChanged(nameof(ExposureComIntraday));
                RaisePropertyChanged(nameof(RealizedComHl));
                RaisePropertyChanged(nameof(RealizedComBo));
                RaisePropertyChanged(nameof(MarginProtectionComHl));
                RaisePropertyChanged(nameof(MarginProtectionComBo));
                RaisePropertyChanged(nameof(AdditionalScripBasketComIntraday));
                RaisePropertyChanged(nameof(AdditionalMarginIntraday));
                RaisePropertyChanged(nameof(SpecialMarginIntraday));
                RaisePropertyChanged(nameof(TenderMarginIntraday));
                RaisePropertyChanged(nameof(DeliveryMarginIntraday));
                RaisePropertyChanged(nameof(ComCfMargin));
                RaisePropertyChanged(nameof(RealizedComMargin));
                RaisePropertyChanged(nameof(UnrealizedComMargin));
                RaisePropertyChanged(nameof(SpanComMargin));
                RaisePropertyChanged(nameof(PremiumComMargin));
                RaisePropertyChanged(nameof(ExposureComMargin));
                RaisePropertyChanged(nameof(AdditionalScripBasketComMargin));
                RaisePropertyChanged(nameof(AdditionalMarginMargin));
                RaisePropertyChanged(nameof(SpecialMarginMargin));
                RaisePropertyChanged(nameof(TenderMarginMargin));
                RaisePropertyChanged(nameof(DeliveryMarginMargin));
                // Raised last, so a listener on redParam runs after every dependent property has
                // already been notified.
                RaisePropertyChanged(nameof(redParam));
            }
        }
 
 
        /// <summary>
        /// Read-only, so the grid can only display it. Its value is never stored; each read adds
        /// the current components again, so it reflects Margins at the moment it is read. Only the
        /// redParam setter raises its change notification.
        /// </summary>
        [Category("Equity Intraday")]
        [DisplayName("EQT Intraday Margin")]
        [Description("Equity Intraday Margin")]
        [NumericMask(Mask = "n")]
        public double EqtIntrMargin
        {
            // Adds eight fields: realized, unrealized and VarElm intraday, realized Hl and Bo,
            // margin protection Hl and Bo, and the intraday basket. For example, 1000 + (-250) +
            // 400 + 0 + 0 + 50 + 0 + 100 = 1300. These are plain double additions, so one infinite
            // or NaN component makes the total infinite or NaN.
            get { return redParam.Margins.RealizedEqIntraday + redParam.Margins.UnrealizedEqIntraday + redParam.Margins.VarElmEqIntraday + redParam.Margins.RealizedEqHl + redParam.Margins.RealizedEqBo + redParam.Margins.MarginProtectionEqHl + redParam.Margins.MarginProtectionEqBo + redParam.Margins.ScripBasketEqIntraday; }
        }
        /// <summary>
        /// First of the eight Equity Intraday components. Each component property maps one-to-one
        /// onto the RedMarginParam field of the same name, and EqtIntrMargin is their sum.
        /// </summary>
        [Category("Equity Intraday")]
        [DisplayName("EQT Realized Intraday")]
        [Description("Equity Realized Intraday")]
        [NumericMask(Mask = "n")]
        public double RealizedEqIntraday
        {
            // Reads straight from the Margins field of the same name. There is no local copy, so
            // the value changes as soon as that field does.
            get { return redParam.Margins.RealizedEqIntraday; }
            set
            {
                // The comparison calls the getter, so the incoming value is checked against
                // redParam.Margins.RealizedEqIntraday. Equality is exact: 0.0 and -0.0 count as
                // equal and return early, while NaN equals nothing, so a NaN value always reaches
                // the notification.
                if (RealizedEqIntraday == value)
                    return;
                // Raises only this property's name. EqtIntrMargin, which includes this field, is
                // not notified here.
                RaisePropertyChanged(nameof(RealizedEqIntraday));
            }
        }
        [Category("Equity Intraday")]
        [DisplayName("EQT Unrealized Intraday")]
        [Description("Equity Unrealized Intraday")]
        [NumericMask(Mask = "n")]
        public double UnrealizedEqIntraday
        {
            // Same pattern as RealizedEqIntraday: the getter reads the matching Margins field
            // directly.
            get { return redParam.Margins.UnrealizedEqIntraday; }
            set
            {
                // An incoming value equal to the current Margins field leaves everything untouched
                // and raises nothing.
                if (UnrealizedEqIntraday == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedEqIntraday));
            }
        }
        [Category("Equity Intraday")]
        [DisplayName("EQT VAR ELM Intraday")]
        [Description("Equity VAR ELM Intraday")]
        [NumericMask(Mask = "n")]
        public double VarElmEqIntraday
        {
            // Third term of EqtIntrMargin. The grid labels it "EQT VAR ELM Intraday".
            get { return redParam.Margins.VarElmEqIntraday; }
            set
            {
                if (VarElmEqIntraday == value)
                    return;
                RaisePropertyChanged(nameof(VarElmEqIntraday));
            }
        }
        /// <summary>
        /// Fields named Hl are labelled CO in the grid, so a label seen on screen does not match
        /// the property or Margins field name. The same holds in every intraday section below.
        /// </summary>
        [Category("Equity Intraday")]
        [DisplayName("EQT Realized CO")]
        [Description("Equity Realized CO")]
        [NumericMask(Mask = "n")]
        public double RealizedEqHl
        {
            get { return redParam.Margins.RealizedEqHl; }
            set
            {
                if (RealizedEqHl == value)
                    return;
                // As with the other components, EqtIntrMargin is not notified here even though
                // this field is one of its terms.
                RaisePropertyChanged(nameof(RealizedEqHl));
            }
        }
        [Category("Equity Intraday")]
        [DisplayName("EQT Realized BO")]
        [Description("Equity Realized BO")]
        [NumericMask(Mask = "n")]
        public double RealizedEqBo
        {
            get { return redParam.Margins.RealizedEqBo; }
            set
            {
                if (RealizedEqBo == value)
                    return;
                RaisePropertyChanged(nameof(RealizedEqBo));
            }
        }
        [Category("Equity Intraday")]
        [DisplayName("EQT MarginProtection CO")]
        [Description("Equity MarginProtection CO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionEqHl
        {
            // Sixth term of EqtIntrMargin, read directly from Margins.
            get { return redParam.Margins.MarginProtectionEqHl; }
            set
            {
                if (MarginProtectionEqHl == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionEqHl));
            }
        }
        [Category("Equity Intraday")]
        [DisplayName("EQT MarginProtection BO")]
        [Description("Equity MarginProtection BO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionEqBo
        {
            get { return redParam.Margins.MarginProtectionEqBo; }
            set
            {
                if (MarginProtectionEqBo == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionEqBo));
            }
        }
        /// <summary>
        /// Shown as "EQT Basket Intraday" while the field is ScripBasketEqIntraday. It is the last
        /// of the eight terms of EqtIntrMargin.
        /// </summary>
        [Category("Equity Intraday")]
        [DisplayName("EQT Basket Intraday")]
        [Description("Equity Basket Intraday")]
        [NumericMask(Mask = "n")]
        public double ScripBasketEqIntraday
        {
            get { return redParam.Margins.ScripBasketEqIntraday; }
            set
            {
                if (ScripBasketEqIntraday == value)
                    return;
                RaisePropertyChanged(nameof(ScripBasketEqIntraday));
            }
        }
 
 
        /// <summary>
        /// Total of the Equity Normal group. Like the other totals it has no setter and no backing
        /// field.
        /// </summary>
        [Category("Equity Normal")]
        [DisplayName("EQT Normal Margin")]
        [Description("Equity Normal Margin")]
        [NumericMask(Mask = "n")]
        public double EqtNrmlMargin 
        {
            // Adds four fields: realized, unrealized, VarElm and basket normal margin. For
            // example, 500 + 120 + 300 + 80 = 1000. No intraday or delivery field enters this sum,
            // so each equity field counts toward exactly one of the three equity totals.
            get { return redParam.Margins.RealizedEqMargin + redParam.Margins.UnrealizedEqMargin + redParam.Margins.VarElmEqMargin + redParam.Margins.ScripBasketEqMargin; }
        }
        /// <summary>
        /// In this group the property names end in Margin while the labels say Normal;
        /// RealizedEqMargin is a single field, not a total.
        /// </summary>
        [Category("Equity Normal")]
        [DisplayName("EQT Realized Normal")]
        [Description("Equity Realized Normal")]
        [NumericMask(Mask = "n")]
        public double RealizedEqMargin 
        {
            get { return redParam.Margins.RealizedEqMargin; } 
            set
            {
                // The getter result is compared with the incoming value; a difference raises this
                // property's own name only, and EqtNrmlMargin is not notified.
                if (RealizedEqMargin == value)
                    return;
                RaisePropertyChanged(nameof(RealizedEqMargin));
            }
        }
        [Category("Equity Normal")]
        [DisplayName("EQT Unrealized Normal")]
        [Description("Equity Unrealized Normal")]
        [NumericMask(Mask = "n")]
        public double UnrealizedEqMargin 
        {
            get { return redParam.Margins.UnrealizedEqMargin; }
            set
            {
                if (UnrealizedEqMargin == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedEqMargin));
            }
        }
        [Category("Equity Normal")]
        [DisplayName("EQT VAR ELM Normal")]
        [Description("Equity VAR ELM Normal")]
        [NumericMask(Mask = "n")]
        public double VarElmEqMargin 
        {
            get { return redParam.Margins.VarElmEqMargin; }
            set
            {
                if (VarElmEqMargin == value)
                    return;
                RaisePropertyChanged(nameof(VarElmEqMargin));
            }
        }
        /// <summary>
        /// Last of the four EqtNrmlMargin terms, labelled "EQT Basket Normal".
        /// </summary>
        [Category("Equity Normal")]
        [DisplayName("EQT Basket Normal")]
        [Description("Equity Basket Normal")]
        [NumericMask(Mask = "n")]
        public double ScripBasketEqMargin 
        {
            get { return redParam.Margins.ScripBasketEqMargin; }
            set
            {
                if (ScripBasketEqMargin == value)
                    return;
                RaisePropertyChanged(nameof(ScripBasketEqMargin));
            }
        }
 
 
        /// <summary>
        /// Total of the Equity Delivery group. It has the only equity sum with a term outside the
        /// Eq naming pattern.
        /// </summary>
        [Category("Equity Delivery")]
        [DisplayName("EQT Delivery Margin")]
        [Description("Equity Delivery Margin")]
        [NumericMask(Mask = "n")]
        public double EqtDeliveryMargin
        {
            // Adds five fields: the four Cac fields plus T1UpfrontMargin. For example, 200 + 0 +
            // 150 + 25 + 75 = 450. Removing T1UpfrontMargin from this sum would change the
            // delivery total but not the row shown under the same Category.
            get { return redParam.Margins.RealizedEqCac + redParam.Margins.UnrealizedEqCac + redParam.Margins.VarElmEqCac + redParam.Margins.ScripBasketEqCac + redParam.Margins.T1UpfrontMargin; }
        }
        /// <summary>
        /// Fields named Cac are labelled Delivery in the grid.
        /// </summary>
        [Category("Equity Delivery")]
        [DisplayName("EQT Realized Delivery")]
        [Description("Equity Realized Delivery")]
        [NumericMask(Mask = "n")]
        public double RealizedEqCac
        {
            get { return redParam.Margins.RealizedEqCac; }
            set
            {
                if (RealizedEqCac == value)
                    return;
                RaisePropertyChanged(nameof(RealizedEqCac));
            }
        }
        [Category("Equity Delivery")]
        [DisplayName("EQT Unrealized Delivery")]
        [Description("Equity Unrealized Delivery")]
        [NumericMask(Mask = "n")]
        public double UnrealizedEqCac
        {
            get { return redParam.Margins.UnrealizedEqCac; }
            set
            {
                if (UnrealizedEqCac == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedEqCac));
            }
        }
        [Category("Equity Delivery")]
        [DisplayName("EQT VAR ELM Delivery")]
        [Description("Equity VAR ELM Delivery")]
        [NumericMask(Mask = "n")]
        public double VarElmEqCac
        {
            get { return redParam.Margins.VarElmEqCac; }
            set
            {
                if (VarElmEqCac == value)
                    return;
                RaisePropertyChanged(nameof(VarElmEqCac));
            }
        }
        [Category("Equity Delivery")]
        [DisplayName("EQT Basket Delivery")]
        [Description("Equity Basket Delivery")]
        [NumericMask(Mask = "n")]
        public double ScripBasketEqCac
        {
            get { return redParam.Margins.ScripBasketEqCac; }
            set
            {
                if (ScripBasketEqCac == value)
                    return;
                RaisePropertyChanged(nameof(ScripBasketEqCac));
            }
        }
        /// <summary>
        /// Grouped under Equity Delivery and counted in EqtDeliveryMargin. Changing its Category
        /// would move the row but would not take it out of that sum.
        /// </summary>
        [Category("Equity Delivery")]
        [DisplayName("EQT T1 Upfront Margin")]
        [Description("Equity T1 Upfront Margin")]
        [NumericMask(Mask = "n")]
        public double T1UpfrontMargin
        {
            get { return redParam.Margins.T1UpfrontMargin; }
            set
            {
                if (T1UpfrontMargin == value)
                    return;
                // Like every component setter, this raises only its own name; the delivery total
                // is refreshed only by the redParam setter.
                RaisePropertyChanged(nameof(T1UpfrontMargin));
            }
        }
 
 
        /// <summary>
        /// Total of the Derivative Intraday group. Derivative rows carry an FO prefix in their
        /// labels and Der in their property names.
        /// </summary>
        [Category("Derivative Intraday")]
        [DisplayName("FO Intraday Margin")]
        [Description("Derivative Intraday Margin")]
        [NumericMask(Mask = "n")]
        public double DerIntrMargin 
        { get 
            { 
                // Adds ten fields: realized, unrealized, Span, Premium and Exposure intraday,
                // realized Bo and Hl, margin protection Hl and Bo, and the additional basket.
                // Unlike equity there is no VarElm term. For example, 300 + 0 + 2000 + 150 + 500 +
                // 0 + 0 + 0 + 0 + 50 = 3000. Bo is added before Hl here, the reverse of the equity
                // sum; double addition order can shift the last bits of a result.
                return redParam.Margins.RealizedDerIntraday + redParam.Margins.UnrealizedDerIntraday + redParam.Margins.SpanDerIntraday + redParam.Margins.PremiumDerIntraday + redParam.Margins.ExposureDerIntraday + redParam.Margins.RealizedDerBo + redParam.Margins.RealizedDerHl 
                                + redParam.Margins.MarginProtectionDerHl + redParam.Margins.MarginProtectionDerBo + redParam.Margins.AdditionalScripBasketDerIntraday; 
            } 
        }
        /// <summary>
        /// First of the ten Derivative Intraday components, read directly from the matching Margins
        /// field.
        /// </summary>
        [Category("Derivative Intraday")]
        [DisplayName("FO Realized Intraday")]
        [Description("Derivative Realized Intraday")]
        [NumericMask(Mask = "n")]
        public double RealizedDerIntraday 
        { get { return redParam.Margins.RealizedDerIntraday; }
            set
            {
                if (RealizedDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(RealizedDerIntraday));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO Unrealized Intraday")]
        [Description("Derivative Unrealized Intraday")]
        [NumericMask(Mask = "n")]
        public double UnrealizedDerIntraday 
        { get { return redParam.Margins.UnrealizedDerIntraday; }
            set
            {
                if (UnrealizedDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedDerIntraday));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO Span Intraday")]
        [Description("Derivative Span Intraday")]
        [NumericMask(Mask = "n")]
        public double SpanDerIntraday 
        { get { return redParam.Margins.SpanDerIntraday; } 
            set
            {
                // Exact double comparison against the current SpanDerIntraday field; an equal
                // value returns without any notification.
                if (SpanDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(SpanDerIntraday));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO Premium Intraday")]
        [Description("Derivative Premium Intraday")]
        [NumericMask(Mask = "n")]
        public double PremiumDerIntraday 
        { get { return redParam.Margins.PremiumDerIntraday; } 
            set
            {
                if (PremiumDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(PremiumDerIntraday));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO Exposure Intraday")]
        [Description("Derivative Exposure Intraday")]
        [NumericMask(Mask = "n")]
        public double ExposureDerIntraday 
        { get { return redParam.Margins.ExposureDerIntraday; } 
            set
            {
                if (ExposureDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(ExposureDerIntraday));
            }
        }
        /// <summary>
        /// Labelled "FO Realized CO" although the field is RealizedDerHl.
        /// </summary>
        [Category("Derivative Intraday")]
        [DisplayName("FO Realized CO")]
        [Description("Derivative Realized CO")]
        [NumericMask(Mask = "n")]
        public double RealizedDerHl 
        { get { return redParam.Margins.RealizedDerHl; } 
            set
            {
                if (RealizedDerHl == value)
                    return;
                RaisePropertyChanged(nameof(RealizedDerHl));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO Realized BO")]
        [Description("Derivative Realized BO")]
        [NumericMask(Mask = "n")]
        public double RealizedDerBo 
        { get { return redParam.Margins.RealizedDerBo; } 
            set
            {
                if (RealizedDerBo == value)
                    return;
                RaisePropertyChanged(nameof(RealizedDerBo));
            } 
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO MarginProtection CO")]
        [Description("Derivative MarginProtection CO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionDerHl 
        { get { return redParam.Margins.MarginProtectionDerHl; } 
            set
            {
                if (MarginProtectionDerHl == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionDerHl));
            }
        }
        [Category("Derivative Intraday")]
        [DisplayName("FO MarginProtection BO")]
        [Description("Derivative MarginProtection BO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionDerBo 
        {
            get { return redParam.Margins.MarginProtectionDerBo; } 
            set
            {
                if (MarginProtectionDerBo == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionDerBo));
            }
        }
        /// <summary>
        /// Last of the ten DerIntrMargin terms, labelled "FO Additional Basket Intraday".
        /// </summary>
        [Category("Derivative Intraday")]
        [DisplayName("FO Additional Basket Intraday")]
        [Description("Derivative Additional Basket Intraday")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketDerIntraday 
        { get { return redParam.Margins.AdditionalScripBasketDerIntraday; }
            set
            {
                if (AdditionalScripBasketDerIntraday == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalScripBasketDerIntraday));
            }
        }
 
 
        /// <summary>
        /// Total of the Derivative CF group. The component properties of this group end in Margin
        /// while their labels end in CF.
        /// </summary>
        [Category("Derivative CF")]
        [DisplayName("FO CF Margin")]
        [Description("Derivative CF Margin")]
        [NumericMask(Mask = "n")]
        public double DerCfMargin 
        { 
            get 
            { 
                // Adds six fields: realized, unrealized, Span, Premium, Exposure and additional
                // basket CF margin. For example, 100 + (-40) + 1500 + 0 + 400 + 40 = 2000. No Hl,
                // Bo or margin protection field is part of the CF sums.
                return  redParam.Margins.RealizedDerMargin + redParam.Margins.UnrealizedDerMargin + redParam.Margins.SpanDerMargin + redParam.Margins.PremiumDerMargin 
                        + redParam.Margins.ExposureDerMargin + redParam.Margins.AdditionalScripBasketDerMargin; 
            } 
        }
        /// <summary>
        /// First of the six DerCfMargin terms, read directly from Margins.
        /// </summary>
        [Category("Derivative CF")]
        [DisplayName("FO Realized CF")]
        [Description("Derivative Realized CF")]
        [NumericMask(Mask = "n")]
        public double RealizedDerMargin 
        { get { return redParam.Margins.RealizedDerMargin; } 
            set
            {
                if (RealizedDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(RealizedDerMargin));
            }
        }
        [Category("Derivative CF")]
        [DisplayName("FO Unrealized CF")]
        [Description("Derivative Unrealized CF")]
        [NumericMask(Mask = "n")]
        public double UnrealizedDerMargin 
        { get { return redParam.Margins.UnrealizedDerMargin; }
            set
            {
                if (UnrealizedDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedDerMargin));
            }
        }
        [Category("Derivative CF")]
        [DisplayName("FO Span CF")]
        [Description("Derivative Span CF")]
        [NumericMask(Mask = "n")]
        public double SpanDerMargin 
        { get { return redParam.Margins.SpanDerMargin; } 
            set
            {
                if (SpanDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(SpanDerMargin));
            }
        }
        [Category("Derivative CF")]
        [DisplayName("FO Premium CF")]
        [Description("Derivative Premium CF")]
        [NumericMask(Mask = "n")]
        public double PremiumDerMargin 
        { get { return redParam.Margins.PremiumDerMargin; } 
            set
            {
                if (PremiumDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(PremiumDerMargin));
            }
        }
        [Category("Derivative CF")]
        [DisplayName("FO Exposure CF")]
        [Description("Derivative Exposure CF")]
        [NumericMask(Mask = "n")]
        public double ExposureDerMargin 
        { get { return redParam.Margins.ExposureDerMargin; } 
            set
            {
                if (ExposureDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(ExposureDerMargin));
            }
        }
        /// <summary>
        /// Last of the six DerCfMargin terms; the grid labels it "FO Additional Basket CF".
        /// </summary>
        [Category("Derivative CF")]
        [DisplayName("FO Additional Basket CF")]
        [Description("Derivative Additional Basket CF")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketDerMargin 
        { get { return redParam.Margins.AdditionalScripBasketDerMargin; }
            set
            {
                if (AdditionalScripBasketDerMargin == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalScripBasketDerMargin));
            }
        }
 
 
        /// <summary>
        /// Total of the Currency Intraday group. It mirrors the derivative intraday total field for
        /// field, with Fx in place of Der and FX in the labels.
        /// </summary>
        [Category("Currency Intraday")]
        [DisplayName("FX Intraday Margin")]
        [Description("Currency Intraday Margin")]
        [NumericMask(Mask = "n")]
        public double FxIntrMargin 
        { get 
            { 
                // Adds the same ten kinds of field as DerIntrMargin, again with Bo before Hl. For
                // example, 80 + 20 + 600 + 0 + 200 + 0 + 0 + 0 + 0 + 100 = 1000.
                return redParam.Margins.RealizedFxIntraday + redParam.Margins.UnrealizedFxIntraday + redParam.Margins.SpanFxIntraday + redParam.Margins.PremiumFxIntraday + redParam.Margins.ExposureFxIntraday + redParam.Margins.RealizedFxBo + redParam.Margins.RealizedFxHl 
                                + redParam.Margins.MarginProtectionFxHl + redParam.Margins.MarginProtectionFxBo + redParam.Margins.AdditionalScripBasketFxIntraday; 
            } 
        }
        /// <summary>
        /// First of the ten FxIntrMargin terms. Its setter, like the others, raises only its own
        /// name.
        /// </summary>
        [Category("Currency Intraday")]
        [DisplayName("FX Realized Intraday")]
        [Description("Currency Realized Intraday")]
        [NumericMask(Mask = "n")]
        public double RealizedFxIntraday 
        { get { return redParam.Margins.RealizedFxIntraday; } 
            set
            {
                if (RealizedFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(RealizedFxIntraday));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Unrealized Intraday")]
        [Description("Currency Unrealized Intraday")]
        [NumericMask(Mask = "n")]
        public double UnrealizedFxIntraday 
        { get { return redParam.Margins.UnrealizedFxIntraday; } 
            set
            {
                if (UnrealizedFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedFxIntraday));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Span Intraday")]
        [Description("Currency Span Intraday")]
        [NumericMask(Mask = "n")]
        public double SpanFxIntraday 
        { get { return redParam.Margins.SpanFxIntraday; } 
            set
            {
                if (SpanFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(SpanFxIntraday));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Premium Intraday")]
        [Description("Currency Premium Intraday")]
        [NumericMask(Mask = "n")]
        public double PremiumFxIntraday 
        { get { return redParam.Margins.PremiumFxIntraday; } 
            set
            {
                if (PremiumFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(PremiumFxIntraday));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Exposure Intraday")]
        [Description("Currency Exposure Intraday")]
        [NumericMask(Mask = "n")]
        public double ExposureFxIntraday 
        { get { return redParam.Margins.ExposureFxIntraday; } 
            set
            {
                if (ExposureFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(ExposureFxIntraday));
            }
        }
        /// <summary>
        /// Labelled "FX Realized CO"; the field is RealizedFxHl.
        /// </summary>
        [Category("Currency Intraday")]
        [DisplayName("FX Realized CO")]
        [Description("Currency Realized CO")]
        [NumericMask(Mask = "n")]
        public double RealizedFxHl 
        { get { return redParam.Margins.RealizedFxHl; } 
            set
            {
                if (RealizedFxHl == value)
                    return;
                RaisePropertyChanged(nameof(RealizedFxHl));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Realized BO")]
        [Description("Currency Realized BO")]
        [NumericMask(Mask = "n")]
        public double RealizedFxBo 
        { get { return redParam.Margins.RealizedFxBo; } 
            set
            {
                if (RealizedFxBo == value)
                    return;
                RaisePropertyChanged(nameof(RealizedFxBo));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX MarginProtection CO")]
        [Description("Currency MarginProtection CO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionFxHl 
        { get { return redParam.Margins.MarginProtectionFxHl; } 
            set
            {
                if (MarginProtectionFxHl == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionFxHl));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX MarginProtection BO")]
        [Description("Currency MarginProtection BO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionFxBo 
        { get { return redParam.Margins.MarginProtectionFxBo; } 
            set
            {
                if (MarginProtectionFxBo == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionFxBo));
            }
        }
        [Category("Currency Intraday")]
        [DisplayName("FX Additional Basket Intraday")]
        [Description("Currency Additional Basket Intraday")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketFxIntraday 
        { get { return redParam.Margins.AdditionalScripBasketFxIntraday; }
            set
            {
                if (AdditionalScripBasketFxIntraday == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalScripBasketFxIntraday));
            }
        }
 
 
        /// <summary>
        /// Total of the Currency CF group, built like DerCfMargin from six Fx fields.
        /// </summary>
        [Category("Currency CF")]
        [DisplayName("FX CF Margin")]
        [Description("Currency CF Margin")]
        [NumericMask(Mask = "n")]
        public double FxCfMargin 
        { 
            get 
            { 
                // For example, 50 + 0 + 900 + 0 + 300 + 0 = 1250. A Currency Intraday field never
                // enters this sum, and a Currency CF field never enters FxIntrMargin.
                return  redParam.Margins.RealizedFxMargin + redParam.Margins.UnrealizedFxMargin + redParam.Margins.SpanFxMargin + redParam.Margins.PremiumFxMargin 
                        + redParam.Margins.ExposureFxMargin + redParam.Margins.AdditionalScripBasketFxMargin; 
            } 
        }
        [Category("Currency CF")]
        [DisplayName("FX Realized CF")]
        [Description("Currency Realized CF")]
        [NumericMask(Mask = "n")]
        public double RealizedFxMargin 
        { get { return redParam.Margins.RealizedFxMargin; } 
            set
            {
                if (RealizedFxMargin == value)
                    return;
                RaisePropertyChanged(nameof(RealizedFxMargin));
            }
        }
        [Category("Currency CF")]
        [DisplayName("FX Unrealized CF")]
        [Description("Currency Unrealized CF")]
        [NumericMask(Mask = "n")]
        public double UnrealizedFxMargin 
        { get { return redParam.Margins.UnrealizedFxMargin; } 
            set
            {
                if (UnrealizedFxMargin == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedFxMargin));
            }
        }
        [Category("Currency CF")]
        [DisplayName("FX Span CF")]
        [Description("Currency Span CF")]
        [NumericMask(Mask = "n")]
        public double SpanFxMargin 
        { get { return redParam.Margins.SpanFxMargin; } 
            set
            {
                if (SpanFxMargin == value)
                    return;
                RaisePropertyChanged(nameof(SpanFxMargin));
            }
        }
        [Category("Currency CF")]
        [DisplayName("FX Premium CF")]
        [Description("Currency Premium CF")]
        [NumericMask(Mask = "n")]
        public double PremiumFxMargin 
        { get { return redParam.Margins.PremiumFxMargin; } 
            set
            {
                if (PremiumFxMargin == value)
                    return;
                RaisePropertyChanged(nameof(PremiumFxMargin));
            }
        }
        [Category("Currency CF")]
        [DisplayName("FX Exposure CF")]
        [Description("Currency Exposure CF")]
        [NumericMask(Mask = "n")]
        public double ExposureFxMargin 
        { get { return redParam.Margins.ExposureFxMargin; } 
            set
            {
                if (ExposureFxMargin == value)
                    return;
                RaisePropertyChanged(nameof(ExposureFxMargin));
            }
        }
        [Category("Currency CF")]
        [DisplayName("FX Additional Basket CF")]
        [Description("Currency Additional Basket CF")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketFxMargin 
        { get { return redParam.Margins.AdditionalScripBasketFxMargin; }
            set
            {
                if (AdditionalScripBasketFxMargin == value)
                    return;
                // Last of the six FxCfMargin terms; its change does not notify FxCfMargin.
                RaisePropertyChanged(nameof(AdditionalScripBasketFxMargin));
            }
        }
 
 
        /// <summary>
        /// Total of the Commodity Intraday group, the largest sum in the class.
        /// </summary>
        [Category("Commodity Intraday")]
        [DisplayName("COM Intraday Margin")]
        [Description("Commodity Intraday Margin")]
        [NumericMask(Mask = "n")]
        public double ComIntrMargin 
        { get 
            { 
                // Adds fourteen fields: the ten kinds used by the derivative intraday sum plus
                // additional, special, tender and delivery margin intraday. For example, 400 + 0 +
                // 3000 + 0 + 600 + 0 + 0 + 0 + 0 + 0 + 250 + 100 + 0 + 150 = 4500. The last four
                // terms have no Com in their names but belong only to this commodity sum.
                return  redParam.Margins.RealizedComIntraday + redParam.Margins.UnrealizedComIntraday + redParam.Margins.SpanComIntraday + redParam.Margins.PremiumComIntraday + redParam.Margins.ExposureComIntraday 
                        + redParam.Margins.RealizedComBo + redParam.Margins.RealizedComHl + redParam.Margins.MarginProtectionComHl + redParam.Margins.MarginProtectionComBo 
                        + redParam.Margins.AdditionalScripBasketComIntraday + redParam.Margins.AdditionalMarginIntraday + redParam.Margins.SpecialMarginIntraday 
                        + redParam.Margins.TenderMarginIntraday + redParam.Margins.DeliveryMarginIntraday; 
            } 
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Realized Intraday")]
        [Description("Commodity Realized Intraday")]
        [NumericMask(Mask = "n")]
        public double RealizedComIntraday 
        { get { return redParam.Margins.RealizedComIntraday; } 
            set
            {
                if (RealizedComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(RealizedComIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Unrealized Intraday")]
        [Description("Commodity Unrealized Intraday")]
        [NumericMask(Mask = "n")]
        public double UnrealizedComIntraday 
        { get { return redParam.Margins.UnrealizedComIntraday; } 
            set
            {
                if (UnrealizedComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedComIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Span Intraday")]
        [Description("Commodity Span Intraday")]
        [NumericMask(Mask = "n")]
        public double SpanComIntraday 
        { get { return redParam.Margins.SpanComIntraday; } 
            set
            {
                if (SpanComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(SpanComIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Premium Intraday")]
        [Description("Commodity Premium Intraday")]
        [NumericMask(Mask = "n")]
        public double PremiumComIntraday 
        { get { return redParam.Margins.PremiumComIntraday; } 
            set
            {
                if (PremiumComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(PremiumComIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Exposure Intraday")]
        [Description("Commodity Exposure Intraday")]
        [NumericMask(Mask = "n")]
        public double ExposureComIntraday 
        { get { return redParam.Margins.ExposureComIntraday; } 
            set
            {
                if (ExposureComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(ExposureComIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Realized CO")]
        [Description("Commodity Realized CO")]
        [NumericMask(Mask = "n")]
        public double RealizedComHl 
        { get { return redParam.Margins.RealizedComHl; } 
            set
            {
                if (RealizedComHl == value)
                    return;
                RaisePropertyChanged(nameof(RealizedComHl));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Realized BO")]
        [Description("Commodity Realized BO")]
        [NumericMask(Mask = "n")]
        public double RealizedComBo 
        { get { return redParam.Margins.RealizedComBo; } 
            set
            {
                if (RealizedComBo == value)
                    return;
                RaisePropertyChanged(nameof(RealizedComBo));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM MarginProtection CO")]
        [Description("Commodity MarginProtection CO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionComHl 
        { get { return redParam.Margins.MarginProtectionComHl; } 
            set
            {
                if (MarginProtectionComHl == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionComHl));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM MarginProtection BO")]
        [Description("Commodity MarginProtection BO")]
        [NumericMask(Mask = "n")]
        public double MarginProtectionComBo 
        { get { return redParam.Margins.MarginProtectionComBo; } 
            set
            {
                if (MarginProtectionComBo == value)
                    return;
                RaisePropertyChanged(nameof(MarginProtectionComBo));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM Additional Basket Intraday")]
        [Description("Commodity Additional Basket Intraday")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketComIntraday 
        { get { return redParam.Margins.AdditionalScripBasketComIntraday; }
            set
            {
                if (AdditionalScripBasketComIntraday == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalScripBasketComIntraday));
            }
        }
        /// <summary>
        /// First of the four commodity-only intraday fields. Its name carries no Com, yet it is
        /// grouped under Commodity Intraday and counted in ComIntrMargin.
        /// </summary>
        [Category("Commodity Intraday")]
        [DisplayName("COM Additional Margin Intraday")]
        [Description("Commodity Additional Margin Intraday")]
        [NumericMask(Mask = "n")]
        public double AdditionalMarginIntraday 
        { get { return redParam.Margins.AdditionalMarginIntraday; } 
            set
            {
                if (AdditionalMarginIntraday == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalMarginIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM SpecialMargin Intraday")]
        [Description("Commodity SpecialMargin Intraday")]
        [NumericMask(Mask = "n")]
        public double SpecialMarginIntraday 
        { get { return redParam.Margins.SpecialMarginIntraday; } 
            set
            {
                if (SpecialMarginIntraday == value)
                    return;
                RaisePropertyChanged(nameof(SpecialMarginIntraday));
            }
        }
        [Category("Commodity Intraday")]
        [DisplayName("COM TenderMargin Intraday")]
        [Description("Commodity TenderMargin Intraday")]
        [NumericMask(Mask = "n")]
        public double TenderMarginIntraday 
        { get { return redParam.Margins.TenderMarginIntraday; } 
            set
            {
                if (TenderMarginIntraday == value)
                    return;
                RaisePropertyChanged(nameof(TenderMarginIntraday));
            }
        }
        /// <summary>
        /// Commodity field labelled "COM DeliveryMargin Intraday". It is unrelated to
        /// EqtDeliveryMargin, the equity delivery total, and is not part of that sum.
        /// </summary>
        [Category("Commodity Intraday")]
        [DisplayName("COM DeliveryMargin Intraday")]
        [Description("Commodity DeliveryMargin Intraday")]
        [NumericMask(Mask = "n")]
        public double DeliveryMarginIntraday 
        { get { return redParam.Margins.DeliveryMarginIntraday; } 
            set
            {
                if (DeliveryMarginIntraday == value)
                    return;
                RaisePropertyChanged(nameof(DeliveryMarginIntraday));
            }
        }
 
 
        /// <summary>
        /// Total of the Commodity CF group, the CF counterpart of ComIntrMargin.
        /// </summary>
        [Category("Commodity CF")]
        [DisplayName("COM CF Margin")]
        [Description("Commodity CF Margin")]
        [NumericMask(Mask = "n")]
        public double ComCfMargin 
        { 
            get 
            { 
                // Adds ten fields: realized, unrealized, Span, Premium and Exposure CF margin, the
                // additional basket, and additional, special, tender and delivery margin. For
                // example, 200 + (-50) + 2500 + 0 + 350 + 0 + 0 + 0 + 0 + 0 = 3000.
                return  redParam.Margins.RealizedComMargin + redParam.Margins.UnrealizedComMargin + redParam.Margins.SpanComMargin + redParam.Margins.PremiumComMargin + redParam.Margins.ExposureComMargin 
                        + redParam.Margins.AdditionalScripBasketComMargin + redParam.Margins.AdditionalMarginMargin + redParam.Margins.SpecialMarginMargin + redParam.Margins.TenderMarginMargin 
                        + redParam.Margins.DeliveryMarginMargin; 
            } 
        }
        [Category("Commodity CF")]
        [DisplayName("COM Realized CF")]
        [Description("Commodity Realized CF")]
        [NumericMask(Mask = "n")]
        public double RealizedComMargin 
        { get { return redParam.Margins.RealizedComMargin; } 
            set
            {
                if (RealizedComMargin == value)
                    return;
                RaisePropertyChanged(nameof(RealizedComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Unrealized CF")]
        [Description("Commodity Unrealized CF")]
        [NumericMask(Mask = "n")]
        public double UnrealizedComMargin 
        { get { return redParam.Margins.UnrealizedComMargin; } 
            set
            {
                if (UnrealizedComMargin == value)
                    return;
                RaisePropertyChanged(nameof(UnrealizedComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Span CF")]
        [Description("Commodity Span CF")]
        [NumericMask(Mask = "n")]
        public double SpanComMargin 
        { get { return redParam.Margins.SpanComMargin; } 
            set
            {
                if (SpanComMargin == value)
                    return;
                RaisePropertyChanged(nameof(SpanComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Premium CF")]
        [Description("Commodity Premium CF")]
        [NumericMask(Mask = "n")]
        public double PremiumComMargin 
        { get { return redParam.Margins.PremiumComMargin; } 
            set
            {
                if (PremiumComMargin == value)
                    return;
                RaisePropertyChanged(nameof(PremiumComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Exposure CF")]
        [Description("Commodity Exposure CF")]
        [NumericMask(Mask = "n")]
        public double ExposureComMargin 
        { get { return redParam.Margins.ExposureComMargin; } 
            set
            {
                if (ExposureComMargin == value)
                    return;
                RaisePropertyChanged(nameof(ExposureComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Additional Basket CF")]
        [Description("Commodity Additional Basket CF")]
        [NumericMask(Mask = "n")]
        public double AdditionalScripBasketComMargin 
        { get { return redParam.Margins.AdditionalScripBasketComMargin; }
            set
            {
                if (AdditionalScripBasketComMargin == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalScripBasketComMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM Additional Margin CF")]
        [Description("Commodity Additional Margin CF")]
        [NumericMask(Mask = "n")]
        public double AdditionalMarginMargin 
        { get { return redParam.Margins.AdditionalMarginMargin; } 
            set
            {
                if (AdditionalMarginMargin == value)
                    return;
                RaisePropertyChanged(nameof(AdditionalMarginMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM SpecialMargin CF")]
        [Description("Commodity SpecialMargin CF")]
        [NumericMask(Mask = "n")]
        public double SpecialMarginMargin 
        { get { return redParam.Margins.SpecialMarginMargin; } 
            set
            {
                if (SpecialMarginMargin == value)
                    return;
                RaisePropertyChanged(nameof(SpecialMarginMargin));
            }
        }
        [Category("Commodity CF")]
        [DisplayName("COM TenderMargin CF")]
        [Description("Commodity TenderMargin CF")]
        [NumericMask(Mask = "n")]
        public double TenderMarginMargin 
        { get { return redParam.Margins.TenderMarginMargin; } 
            set
            {
                if (TenderMarginMargin == value)
                    return;
                RaisePropertyChanged(nameof(TenderMarginMargin));
            }
        }
        /// <summary>
        /// Last displayed property and last term of ComCfMargin. The doubled name
        /// DeliveryMarginMargin follows the pattern of the other CF fields, which append Margin to
        /// the field's kind.
        /// </summary>
        [Category("Commodity CF")]
        [DisplayName("COM DeliveryMargin CF")]
        [Description("Commodity DeliveryMargin CF")]
        [NumericMask(Mask = "n")]
        public double DeliveryMarginMargin 
        { get { return redParam.Margins.DeliveryMarginMargin; } 
            set
            {
                if (DeliveryMarginMargin == value)
                    return;
                // Raises only DeliveryMarginMargin; ComCfMargin is refreshed only when the
                // redParam setter runs.
                RaisePropertyChanged(nameof(DeliveryMarginMargin));
            }
        }
    }
}
