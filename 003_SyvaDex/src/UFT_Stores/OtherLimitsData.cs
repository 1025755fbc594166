/*
 * Wraps one RedParamItem as a bindable model for a DevExpress property grid. Its custom margin
 * figures appear as 34 nullable double properties in a single category. The constructor hands this
 * type's property descriptors to the UFT_PropGridModel base. Each grid property reads straight
 * through to the wrapped item, so the values shown depend only on which item is assigned.
 * Assigning a different item through redParamItem raises a change notification for all 34
 * properties. Each property's own setter compares against the current value and raises a
 * notification only under its own name.
 */
using DevExpress.Mvvm.DataAnnotations;
using DevExpress.Xpf.Grid;
using SyreVex;
using System;
using System.ComponentModel;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Sealed, so the descriptors gathered in the constructor cover only the members declared here
    /// and those inherited from UFT_PropGridModel; no subclass can add more.
    /// </summary>
    public sealed class OtherLimitsData : UFT_PropGridModel
    {
        public OtherLimitsData(): base()
        {
            // TypeDescriptor.GetProperties(this) reads the public properties of this instance
            // together with their component-model attributes (Category, DisplayName, Description,
            // Browsable), and the base's SetProperties receives that collection. It runs once per
            // instance, while _redParamItem is still null, so every margin getter would return
            // null at this point.
            SetProperties(TypeDescriptor.GetProperties(this));
        }

        /// <summary>
        /// Holds the wrapped item and starts null; while it is null, every margin getter below
        /// returns null through the null-conditional access instead of throwing.
        /// </summary>
        RedParamItem _redParamItem = null;
        /// <summary>
        /// Browsable(false) keeps the wrapped item itself out of grids that honor
        /// BrowsableAttribute, so only its individual margin figures show up as rows.
        /// </summary>
        [Browsable(false)]
        public RedParamItem redParamItem
        {
            get
            {
                // Returns the field as it stands, with no lazy creation, so callers see null until
                // something assigns an item.
                return _redParamItem;
            }
            set
            {
                // object.Equals is true when both sides are null, when they are the same
                // reference, or when the item's own Equals says so. In those cases none of the 34
                // notifications fire; for example, reassigning the item already held does nothing.
                if (object.Equals(_redParamItem, value))
                    return;

                // The field is written before any notification is raised, so handlers that re-read
                // the margin properties in response already get values from the new item.
                _redParamItem = value;
                // Each string must match a property name exactly. The list covers all 34 margin
                // properties in the region below, in the same order; a property added or renamed
                // there without a matching line here would not be announced when the item changes.
                RaisePropertyChanged("RealizedEqCustom");
                RaisePropertyChanged("RealizedDerCustom");
                RaisePropertyChanged("RealizedFxCustom");
                RaisePropertyChanged("RealizedComCustom");
                RaisePropertyChanged("UnrealizedEqCustom");
                RaisePropertyChanged("UnrealizedDerCustom");
                RaisePropertyChanged("UnrealizedFxCustom");
                RaisePropertyChanged("UnrealizedComCustom");
                RaisePropertyChanged("SpanDerCustom");
                RaisePropertyChanged("SpanFxCustom");
                RaisePropertyChanged("SpanComCustom");
                RaisePropertyChanged("SpanNcomCustom");
                RaisePropertyChanged("SpanXcomCustom");
                RaisePropertyChanged("PremiumDerCustom");
                RaisePropertyChanged("PremiumFxCustom");
                RaisePropertyChanged("PremiumComCustom");
                RaisePropertyChanged("PremiumNcomCustom");
                RaisePropertyChanged("PremiumXcomCustom");
                RaisePropertyChanged("BrokerageEqCustom");
                RaisePropertyChanged("BrokerageDerCustom");
                RaisePropertyChanged("BrokerageFxCustom");
                RaisePropertyChanged("BrokerageComCustom");
                RaisePropertyChanged("VarElmEqCustom");
                RaisePropertyChanged("AdditionalScripBasketDerCustom");
                RaisePropertyChanged("AdditionalScripBasketFxCustom");
                RaisePropertyChanged("AdditionalScripBasketComCustom");
                RaisePropertyChanged("ExposureDerCustom");
                RaisePropertyChanged("ExposureFxCustom");
                RaisePropertyChanged("ExposureComCustom");
                RaisePropertyChanged("TenderMarginCustom");
                RaisePropertyChanged("DeliveryMarginCustom");
                RaisePropertyChanged("SpecialMarginCustom");
                RaisePropertyChanged("AdditionalMarginCustom");
                RaisePropertyChanged("ScripBasketEqCustom"); 
            }
        } 
       

        #region RedParamItem Properties

        /// <summary>
        /// Every property in this region shares the "Custom Margins" category, so a grid that
        /// groups by Category lists them together. DisplayName repeats the property name, and
        /// NumericMask with "n" applies the standard number mask with group separators.
        /// </summary>
        [Category("Custom Margins"), DisplayName("RealizedEqCustom"), Description("Realized Equity Custom"), NumericMask(Mask = "n")]
        public double? RealizedEqCustom
        {
            // Pulls the value live from the wrapped item on every read rather than caching it;
            // with no item assigned, redParamItem?. short-circuits and the result is null.
            get { return redParamItem?.RealizedEqCustom; }
            set
            {
                // Nullable.Equals treats two nulls as equal, a null and a number as different, and
                // otherwise compares the two doubles. For example, setting 2.5 while the getter
                // returns 2.5 exits here, while setting 3 reaches the notification. Setting null
                // while no item is assigned also exits, because the getter yields null as well.
                if (Nullable.Equals(RealizedEqCustom, value))
                    return;
                // Raises only this property's name, whereas a change of redParamItem raises all 34
                // names at once.
                RaisePropertyChanged("RealizedEqCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("RealizedDerCustom"), Description("Realized Derivative Custom"), NumericMask(Mask = "n")]
        public double? RealizedDerCustom
        {
            get { return redParamItem?.RealizedDerCustom; }
            set
            {
                if (Nullable.Equals(RealizedDerCustom, value))
                    return;
                RaisePropertyChanged("RealizedDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("RealizedFxCustom"), Description("Realized Currency Custom"), NumericMask(Mask = "n")]
        public double? RealizedFxCustom
        {
            get { return redParamItem?.RealizedFxCustom; }
            set
            {
                if (Nullable.Equals(RealizedFxCustom, value))
                    return;
                RaisePropertyChanged("RealizedFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("RealizedComCustom"), Description("Realized Commodity Custom"), NumericMask(Mask = "n")]
        public double? RealizedComCustom
        {
            get { return redParamItem?.RealizedComCustom; }
            set
            {
                if (Nullable.Equals(RealizedComCustom, value))
                    return;
                RaisePropertyChanged("RealizedComCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("UnrealizedEqCustom"), Description("Unrealized Equity Custom"), NumericMask(Mask = "n")]
        public double? UnrealizedEqCustom
        {
            get { return redParamItem?.UnrealizedEqCustom; }
            set
            {
                if (Nullable.Equals(UnrealizedEqCustom, value))
                    return;
                RaisePropertyChanged("UnrealizedEqCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("UnrealizedDerCustom"), Description("Unrealized Derivative Custom"), NumericMask(Mask = "n")]
        public double? UnrealizedDerCustom
        {
            get { return redParamItem?.UnrealizedDerCustom; }
            set
            {
                if (Nullable.Equals(UnrealizedDerCustom, value))
                    return;
                RaisePropertyChanged("UnrealizedDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("UnrealizedFxCustom"), Description("Unrealized Currency Custom"), NumericMask(Mask = "n")]
        public double? UnrealizedFxCustom
        {
            get { return redParamItem?.UnrealizedFxCustom; }
            set
            {
                if (Nullable.Equals(UnrealizedFxCustom, value))
                    return;
                RaisePropertyChanged("UnrealizedFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("UnrealizedComCustom"), Description("Unrealized Commodity Custom"), NumericMask(Mask = "n")]
        public double? UnrealizedComCustom
        {
            get { return redParamItem?.UnrealizedComCustom; }
            set
            {
                if (Nullable.Equals(UnrealizedComCustom, value))
                    return;
                RaisePropertyChanged("UnrealizedComCustom");
            }
        }

        /// <summary>
        /// The Span group has five members, with Der, Fx, Com, Ncom and Xcom suffixes; each reads
        /// the same-named member of the wrapped item.
        /// </summary>
        [Category("Custom Margins"), DisplayName("SpanDerCustom"), Description("Span Derivative Custom"), NumericMask(Mask = "n")]
        public double? SpanDerCustom
        {
            get { return redParamItem?.SpanDerCustom; }
            set
            {
                if (Nullable.Equals(SpanDerCustom, value))
                    return;
                RaisePropertyChanged("SpanDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("SpanFxCustom"), Description("Span Currency Custom"), NumericMask(Mask = "n")]
        public double? SpanFxCustom
        {
            get { return redParamItem?.SpanFxCustom; }
            set
            {
                if (Nullable.Equals(SpanFxCustom, value))
                    return;
                RaisePropertyChanged("SpanFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("SpanComCustom"), Description("Span Commodity Custom"), NumericMask(Mask = "n")]
        public double? SpanComCustom
        {
            get { return redParamItem?.SpanComCustom; }
            set
            {
                if (Nullable.Equals(SpanComCustom, value))
                    return;
                RaisePropertyChanged("SpanComCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("SpanNcomCustom"), Description("Span Commodity Custom"), NumericMask(Mask = "n")]
        public double? SpanNcomCustom
        {
            get { return redParamItem?.SpanNcomCustom; }
            set
            {
                // The double comparison inside Nullable.Equals uses Double.Equals, which treats
                // NaN as equal to NaN. Setting NaN while the getter already returns NaN therefore
                // exits early, unlike a comparison with ==, where NaN never equals itself.
                if (Nullable.Equals(SpanNcomCustom, value))
                    return;
                RaisePropertyChanged("SpanNcomCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("SpanXcomCustom"), Description("Span Commodity Custom"), NumericMask(Mask = "n")]
        public double? SpanXcomCustom
        {
            get { return redParamItem?.SpanXcomCustom; }
            set
            {
                if (Nullable.Equals(SpanXcomCustom, value))
                    return;
                RaisePropertyChanged("SpanXcomCustom");
            }
        }

        /// <summary>
        /// Premium repeats the same five suffixes as the Span group above, one property per suffix.
        /// </summary>
        [Category("Custom Margins"), DisplayName("PremiumDerCustom"), Description("Premium Derivative Custom"), NumericMask(Mask = "n")]
        public double? PremiumDerCustom
        {
            get { return redParamItem?.PremiumDerCustom; }
            set
            {
                if (Nullable.Equals(PremiumDerCustom, value))
                    return;
                RaisePropertyChanged("PremiumDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("PremiumFxCustom"), Description("Premium Currency Custom"), NumericMask(Mask = "n")]
        public double? PremiumFxCustom
        {
            get { return redParamItem?.PremiumFxCustom; }
            set
            {
                if (Nullable.Equals(PremiumFxCustom, value))
                    return;
                RaisePropertyChanged("PremiumFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("PremiumComCustom"), Description("Premium Commodity Custom"), NumericMask(Mask = "n")]
        public double? PremiumComCustom
        {
            get { return redParamItem?.PremiumComCustom; }
            set
            {
                if (Nullable.Equals(PremiumComCustom, value))
                    return;
                RaisePropertyChanged("PremiumComCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("PremiumNcomCustom"), Description("Premium Commodity Custom"), NumericMask(Mask = "n")]
        public double? PremiumNcomCustom
        {
            get { return redParamItem?.PremiumNcomCustom; }
            set
            {
                if (Nullable.Equals(PremiumNcomCustom, value))
                    return;
                RaisePropertyChanged("PremiumNcomCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("PremiumXcomCustom"), Description("Premium Commodity Custom"), NumericMask(Mask = "n")]
        public double? PremiumXcomCustom
        {
            get { return redParamItem?.PremiumXcomCustom; }
            set
            {
                if (Nullable.Equals(PremiumXcomCustom, value))
                    return;
                RaisePropertyChanged("PremiumXcomCustom");
            }
        }

        /// <summary>
        /// Brokerage has Eq, Der, Fx and Com variants, matching Realized and Unrealized. Exposure
        /// and AdditionalScripBasket have only Der, Fx and Com.
        /// </summary>
        [Category("Custom Margins"), DisplayName("BrokerageEqCustom"), Description("Brokerage Equity Custom"), NumericMask(Mask = "n")]
        public double? BrokerageEqCustom
        {
            get { return redParamItem?.BrokerageEqCustom; }
            set
            {
                if (Nullable.Equals(BrokerageEqCustom, value))
                    return;
                RaisePropertyChanged("BrokerageEqCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("BrokerageDerCustom"), Description("Brokerage Derivative Custom"), NumericMask(Mask = "n")]
        public double? BrokerageDerCustom
        {
            get { return redParamItem?.BrokerageDerCustom; }
            set
            {
                if (Nullable.Equals(BrokerageDerCustom, value))
                    return;
                RaisePropertyChanged("BrokerageDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("BrokerageFxCustom"), Description("Brokerage Currency Custom"), NumericMask(Mask = "n")]
        public double? BrokerageFxCustom
        {
            get { return redParamItem?.BrokerageFxCustom; }
            set
            {
                if (Nullable.Equals(BrokerageFxCustom, value))
                    return;
                RaisePropertyChanged("BrokerageFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("BrokerageComCustom"), Description("Brokerage Commodity Custom"), NumericMask(Mask = "n")]
        public double? BrokerageComCustom
        {
            get { return redParamItem?.BrokerageComCustom; }
            set
            {
                if (Nullable.Equals(BrokerageComCustom, value))
                    return;
                RaisePropertyChanged("BrokerageComCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("VarElmEqCustom"), Description("VAR ELM Equity Custom"), NumericMask(Mask = "n")]
        public double? VarElmEqCustom
        {
            get { return redParamItem?.VarElmEqCustom; }
            set
            {
                if (Nullable.Equals(VarElmEqCustom, value))
                    return;
                RaisePropertyChanged("VarElmEqCustom");
            }
        }

        /// <summary>
        /// The AdditionalScripBasket group covers Der, Fx and Com, while the plain ScripBasket
        /// figure at the end of the region exists only as an Eq variant.
        /// </summary>
        [Category("Custom Margins"), DisplayName("AdditionalScripBasketDerCustom"), Description("Additional ScripBasket Derivative Custom"), NumericMask(Mask = "n")]
        public double? AdditionalScripBasketDerCustom
        {
            get { return redParamItem?.AdditionalScripBasketDerCustom; }
            set
            {
                if (Nullable.Equals(AdditionalScripBasketDerCustom, value))
                    return;
                RaisePropertyChanged("AdditionalScripBasketDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("AdditionalScripBasketFxCustom"), Description("Additional ScripBasket Currency Custom"), NumericMask(Mask = "n")]
        public double? AdditionalScripBasketFxCustom
        {
            get { return redParamItem?.AdditionalScripBasketFxCustom; }
            set
            {
                if (Nullable.Equals(AdditionalScripBasketFxCustom, value))
                    return;
                RaisePropertyChanged("AdditionalScripBasketFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("AdditionalScripBasketComCustom"), Description("Additional ScripBasket Commodity Custom"), NumericMask(Mask = "n")]
        public double? AdditionalScripBasketComCustom
        {
            get { return redParamItem?.AdditionalScripBasketComCustom; }
            set
            {
                if (Nullable.Equals(AdditionalScripBasketComCustom, value))
                    return;
                RaisePropertyChanged("AdditionalScripBasketComCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("ExposureDerCustom"), Description("Exposure Derivative Custom"), NumericMask(Mask = "n")]
        public double? ExposureDerCustom
        {
            get { return redParamItem?.ExposureDerCustom; }
            set
            {
                if (Nullable.Equals(ExposureDerCustom, value))
                    return;
                RaisePropertyChanged("ExposureDerCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("ExposureFxCustom"), Description("Exposure Currency Custom"), NumericMask(Mask = "n")]
        public double? ExposureFxCustom
        {
            get { return redParamItem?.ExposureFxCustom; }
            set
            {
                if (Nullable.Equals(ExposureFxCustom, value))
                    return;
                RaisePropertyChanged("ExposureFxCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("ExposureComCustom"), Description("Exposure Commodity Custom"), NumericMask(Mask = "n")]
        public double? ExposureComCustom
        {
            get { return redParamItem?.ExposureComCustom; }
            set
            {
                if (Nullable.Equals(ExposureComCustom, value))
                    return;
                RaisePropertyChanged("ExposureComCustom");
            }
        }

        /// <summary>
        /// Tender, Delivery, Special and Additional margins carry no Eq, Der, Fx or Com suffix, so
        /// each is a single property rather than part of a group.
        /// </summary>
        [Category("Custom Margins"), DisplayName("TenderMarginCustom"), Description("Tender Margin Custom"), NumericMask(Mask = "n")]
        public double? TenderMarginCustom
        {
            get { return redParamItem?.TenderMarginCustom; }
            set
            {
                if (Nullable.Equals(TenderMarginCustom, value))
                    return;
                RaisePropertyChanged("TenderMarginCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("DeliveryMarginCustom"), Description("Delivery Margin Custom"), NumericMask(Mask = "n")]
        public double? DeliveryMarginCustom
        {
            get { return redParamItem?.DeliveryMarginCustom; }
            set
            {
                if (Nullable.Equals(DeliveryMarginCustom, value))
                    return;
                RaisePropertyChanged("DeliveryMarginCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("SpecialMarginCustom"), Description("Special Margin Custom"), NumericMask(Mask = "n")]
        public double? SpecialMarginCustom
        {
            get { return redParamItem?.SpecialMarginCustom; }
            set
            {
                if (Nullable.Equals(SpecialMarginCustom, value))
                    return;
                RaisePropertyChanged("SpecialMarginCustom");
            }
        }

        [Category("Custom Margins"), DisplayName("AdditionalMarginCustom"), Description("Additional Margin Custom"), NumericMask(Mask = "n")]
        public double? AdditionalMarginCustom
        {
            get { return redParamItem?.AdditionalMarginCustom; }
            set
            {
                if (Nullable.Equals(AdditionalMarginCustom, value))
                    return;
                RaisePropertyChanged("AdditionalMarginCustom");
            }
        }

        /// <summary>
        /// ScripBasketEqCustom is the last property in the region and also the last name raised in
        /// the redParamItem setter. Because both lists follow the same order, a new property is
        /// easiest to check when appended to the end of each.
        /// </summary>
        [Category("Custom Margins"), DisplayName("ScripBasketEqCustom"), Description("Scrip Basket Equity Custom"), NumericMask(Mask = "n")]
        public double? ScripBasketEqCustom
        {
            // Reads through to the wrapped item like every other property in the region, so after
            // redParamItem changes, the next read reflects the new item.
            get { return redParamItem?.ScripBasketEqCustom; }
            set
            {
                if (Nullable.Equals(ScripBasketEqCustom, value))
                    return;
                RaisePropertyChanged("ScripBasketEqCustom");
            }
        } 
        #endregion
    }
}
