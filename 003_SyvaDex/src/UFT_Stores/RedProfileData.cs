/*
 * Wraps one Profile in a bindable model so a DevExpress property grid can edit a risk profile
 * field by field. Each public double property reads straight from the wrapped Profile and writes
 * back only non-negative input. After any write attempt that differs from the current value, the
 * property raises a change notification. Money limits pass through PriceConvertor in both
 * directions, so the grid and the Profile hold the same limit in different units. Assigning a new
 * Profile through redProfileData re-raises notifications for all 81 wrapped properties.
 * CreateDefaultProfileData writes starting values through the same setters, so it affects only the
 * Profile that is wrapped when it runs.
 */
using SyreVex;
using OmsProtos;
using System;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using MilaBex;
using DevExpress.Mvvm;
using SyvaDex.Properties;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// A sealed view model over a single Profile. The public double properties are the grid rows,
    /// and their attributes carry the category, editor mask, validation pattern and RedProf* labels
    /// that TypeDescriptor hands to the base class. Each row wraps exactly one Profile member of
    /// the same name. Apart from the wrapped Profile, no row keeps any state of its own.
    /// </summary>
    public sealed class RedProfileData : UFT_PropGridModel
    {
        /// <summary>
        /// The only state in this class: every getter reads this field and every setter writes into
        /// it. Because it is initialised here, a newly constructed model can be read, or filled by
        /// CreateDefaultProfileData, before redProfileData is ever assigned.
        /// </summary>
        Profile _redProfileData = new Profile();

        /// <summary>
        /// Field initialisers run before the base constructor and before this body. The wrapped
        /// Profile therefore already exists when the base class reads any property through the
        /// descriptors passed below.
        /// </summary>
        public RedProfileData()
        {
            // TypeDescriptor.GetProperties(this) returns a descriptor for each public property
            // together with its attributes. Category, Browsable, NumericMask, RegularExpression
            // and the RedProf* attributes all travel with each descriptor. Renaming, removing or
            // re-attributing a property below changes what SetProperties receives.
            SetProperties(TypeDescriptor.GetProperties(this), Resources.JALVILIN_RED_PROFILE_NAME);
        }

        /// <summary>
        /// Browsable(false) keeps this member out of the descriptor-driven grid, so only the
        /// flattened double properties below become rows. The Profile object itself is never
        /// offered for editing.
        /// </summary>
        [Browsable(false)]
        public Profile redProfileData
        {
            // Returns the field as it stands. Edits a caller makes on the returned object do not
            // go through the setters below, so they skip the non-negative check and raise no
            // notification from this class.
            get { return _redProfileData; }
            // Swaps in another Profile and then notifies every wrapped property by name. Each
            // wrapped property reads through this field, so without these notifications a grid
            // would keep showing the old Profile's numbers. No values are checked here, so a
            // Profile that already holds negative numbers is shown exactly as it is.
            set
            {
                // object.Equals(a, b) is true for the same reference or when both are null, and
                // false when only one is null. Otherwise it asks _redProfileData.Equals(value).
                // When it is true, the field keeps its current object and none of the
                // notifications below fire.
                if (object.Equals(_redProfileData, value))
                    return;

                // Null is accepted here. Every getter below dereferences the field, though, so
                // after a null assignment the first property read throws NullReferenceException.
                this._redProfileData = value;
                // The field is assigned before the first notification, so a handler that reads a
                // property in response already sees the new Profile. The names follow the
                // declaration order below. A property added to this class needs its own line here,
                // or it will not refresh when the Profile is replaced.
                base.RaisePropertyChanged(nameof(MarginFactorEqMargin));
                base.RaisePropertyChanged(nameof(MarginFactorEqIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorEqCac));
                base.RaisePropertyChanged(nameof(MarginFactorEqHl));
                base.RaisePropertyChanged(nameof(MarginFactorEqBo));
                base.RaisePropertyChanged(nameof(MarginFactorDerMargin));
                base.RaisePropertyChanged(nameof(MarginFactorDerIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorDerHl));
                base.RaisePropertyChanged(nameof(MarginFactorDerBo));
                base.RaisePropertyChanged(nameof(MarginFactorDerIdxMargin));
                base.RaisePropertyChanged(nameof(MarginFactorDerIdxIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorDerStkMargin));
                base.RaisePropertyChanged(nameof(MarginFactorDerStkIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorFxMargin));
                base.RaisePropertyChanged(nameof(MarginFactorFxIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorFxHl));
                base.RaisePropertyChanged(nameof(MarginFactorFxBo));
                base.RaisePropertyChanged(nameof(MarginFactorFxNormalMargin));
                base.RaisePropertyChanged(nameof(MarginFactorFxNormalIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorFxCrossMargin));
                base.RaisePropertyChanged(nameof(MarginFactorFxCrossIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorComMargin));
                base.RaisePropertyChanged(nameof(MarginFactorComIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorComHl));
                base.RaisePropertyChanged(nameof(MarginFactorComBo));
                base.RaisePropertyChanged(nameof(MarginFactorComAgriMargin));
                base.RaisePropertyChanged(nameof(MarginFactorComAgriIntraday));
                base.RaisePropertyChanged(nameof(MarginFactorComNonagriMargin));
                base.RaisePropertyChanged(nameof(MarginFactorComNonagriIntraday));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorDerMargin));
                base.RaisePropertyChanged(nameof(PremiumSellFactorDerMargin));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorDerIntraday));
                base.RaisePropertyChanged(nameof(PremiumSellFactorDerIntraday));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorFxMargin));
                base.RaisePropertyChanged(nameof(PremiumSellFactorFxMargin));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorFxIntraday));
                base.RaisePropertyChanged(nameof(PremiumSellFactorFxIntraday));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorComMargin));
                base.RaisePropertyChanged(nameof(PremiumSellFactorComMargin));
                base.RaisePropertyChanged(nameof(PremiumBuyFactorComIntraday));
                base.RaisePropertyChanged(nameof(PremiumSellFactorComIntraday));
                base.RaisePropertyChanged(nameof(SingleOrderValue));
                base.RaisePropertyChanged(nameof(SingleOrderValueEq));
                base.RaisePropertyChanged(nameof(SingleOrderValueDer));
                base.RaisePropertyChanged(nameof(SingleOrderValueFx));
                base.RaisePropertyChanged(nameof(SingleOrderValueCom));
                base.RaisePropertyChanged(nameof(SingleOrderValueMfss));
                base.RaisePropertyChanged(nameof(SingleOrderValueOfs));
                base.RaisePropertyChanged(nameof(SingleOrderMinValue));
                base.RaisePropertyChanged(nameof(SingleOrderQty));
                base.RaisePropertyChanged(nameof(SingleOrderQtyEq));
                base.RaisePropertyChanged(nameof(SingleOrderQtyDer));
                base.RaisePropertyChanged(nameof(SingleOrderQtyFx));
                base.RaisePropertyChanged(nameof(SingleOrderQtyCom));
                base.RaisePropertyChanged(nameof(SingleOrderQtyMfss));
                base.RaisePropertyChanged(nameof(SingleOrderQtyOfs));
                base.RaisePropertyChanged(nameof(SingleOrderMinQty));
                base.RaisePropertyChanged(nameof(MtomWarningPerc));
                base.RaisePropertyChanged(nameof(MtomWarningIncrPerc));
                base.RaisePropertyChanged(nameof(MtomSqroffPerc));
                base.RaisePropertyChanged(nameof(MarginWarningPerc));
                base.RaisePropertyChanged(nameof(MarginWarningIncrPerc));
                base.RaisePropertyChanged(nameof(MarginSqroffPerc));
                base.RaisePropertyChanged(nameof(GrossExposureWarningPerc));
                base.RaisePropertyChanged(nameof(GrossExposureWarningIncrPerc));
                base.RaisePropertyChanged(nameof(GrossExposureDerivativesWarningPerc));
                base.RaisePropertyChanged(nameof(GrossExposureDerivativesWarningIncrPerc));
                base.RaisePropertyChanged(nameof(TurnoverWarningPerc));
                base.RaisePropertyChanged(nameof(TurnoverWarningIncrPerc));
                base.RaisePropertyChanged(nameof(MtfBuyExposureWarningPerc));
                base.RaisePropertyChanged(nameof(MtfBuyExposureWarningIncrPerc));
                base.RaisePropertyChanged(nameof(CacSellCreditPerc));
                base.RaisePropertyChanged(nameof(MtfSellCreditPerc));
                base.RaisePropertyChanged(nameof(PeakCacSellCreditPerc));
                base.RaisePropertyChanged(nameof(PeakMtfSellCreditPerc));
                base.RaisePropertyChanged(nameof(FlatBrokeragePerc));
                base.RaisePropertyChanged(nameof(CacFlatBrokeragePerc));
                base.RaisePropertyChanged(nameof(LtpChangePerc));
                base.RaisePropertyChanged(nameof(IntrinsicPerc));
                base.RaisePropertyChanged(nameof(CashRatio));
                // This is the last of the 81 names. redProfileData itself is never announced, so a
                // listener watching that name gets no event when the Profile is replaced.
                base.RaisePropertyChanged(nameof(CashRatioLedger));
            }
        }

        #region Equity Factors
        //Equity factors
        [Category("Equity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Equity Regular Factor")]
        public double MarginFactorEqMargin
        {
            // Reads straight through to the wrapped Profile, with no conversion and no caching. A
            // value changed on the Profile directly is seen on the next read, even though this
            // class raised no notification for it.
            get
            {
                return _redProfileData.MarginFactorEqMargin;
            }
            // Every numeric setter in this class follows the same three steps. It returns early
            // when the new value equals the current one, stores the value only when it is zero or
            // more, and then raises PropertyChanged for its own name whether or not anything was
            // stored. Worked example with 1.0 stored: setting 1.0 returns with no event, setting
            // 1.5 stores it and notifies, and setting -2 stores nothing but still notifies, so the
            // getter keeps returning 1.5.
            set
            {
                // The comparison goes through the getter, so it tests the stored value with exact
                // double equality. A computed 0.1 + 0.2 counts as different from a stored 0.3 and
                // goes on to be stored and notified. Since -0.0 == 0.0 is true, writing -0.0 over
                // a stored 0 returns here.
                if (MarginFactorEqMargin == value)
                {
                    return;
                }

                // NaN fails both the equality test above and this test, so it is never stored but
                // still raises the notification. Positive infinity passes this test and is stored.
                if (value >= 0)
                {
                    _redProfileData.MarginFactorEqMargin = value;
                }

                // This is raised even when a negative was rejected. A bound editor that re-reads
                // the property then gets the kept value rather than the text the user typed.
                RaisePropertyChanged(nameof(MarginFactorEqMargin));
            }
        }

        /// <summary>
        /// DataAnnotations checks the RegularExpression attribute against the value's string form.
        /// RegularExpressionAttribute counts a match only when it spans the whole string. The
        /// pattern allows no leading minus, so text such as -1 fails with the given message
        /// wherever that validation runs. The setter's own sign test also covers callers that never
        /// run it.
        /// </summary>
        [Category("Equity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Equity Intraday Factor")]
        public double MarginFactorEqIntraday
        {
            get
            {
                return _redProfileData.MarginFactorEqIntraday;
            }
            set
            {
                if (MarginFactorEqIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorEqIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorEqIntraday));
            }
        }

        /// <summary>
        /// NumericMask with Mask "n" applies the standard number format to the grid editor. The
        /// mask shapes what the editor accepts and shows but does not change the setter's checks.
        /// The CAC tag given to RedPropIsHidden here is also given to CacSellCreditPerc in the Sell
        /// Credit category.
        /// </summary>
        [Category("Equity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT CAC Factor"), RedPropIsHidden("CAC"), RedProfDisplayHint("Equity CAC Factor")]
        public double MarginFactorEqCac
        {
            get
            {
                return _redProfileData.MarginFactorEqCac;
            }
            set
            {
                if (MarginFactorEqCac == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorEqCac = value;
                }

                RaisePropertyChanged(nameof(MarginFactorEqCac));
            }
        }

        /// <summary>
        /// Labelled "EQT Cover Factor" while the code name and the Profile member end in Hl. Match
        /// on the property name, not the grid label, when tracing this value.
        /// </summary>
        [Category("Equity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT Cover Factor"), RedPropIsHidden("Cover"), RedProfDisplayHint("Equity Cover Factor")]
        public double MarginFactorEqHl
        {
            get
            {
                return _redProfileData.MarginFactorEqHl;
            }
            set
            {
                if (MarginFactorEqHl == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorEqHl = value;
                }

                RaisePropertyChanged(nameof(MarginFactorEqHl));
            }
        }

        /// <summary>
        /// Labelled "EQT Bracket Factor", with code name ending in Bo. This is the fifth and last
        /// Equity Factors row. CreateDefaultProfileData sets all five to 1.0, and a row already at
        /// 1.0 returns early and raises nothing.
        /// </summary>
        [Category("Equity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT Bracket Factor"), RedPropIsHidden("Bracket"), RedProfDisplayHint("Equity Bracket Factor")]
        public double MarginFactorEqBo
        {
            get
            {
                return _redProfileData.MarginFactorEqBo;
            }
            set
            {
                if (MarginFactorEqBo == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorEqBo = value;
                }

                RaisePropertyChanged(nameof(MarginFactorEqBo));
            }
        }
        #endregion

        #region Derivative Factors
        /// <summary>
        /// Derivative Factors holds eight rows: plain Regular, Intraday, Cover and Bracket, plus
        /// IDX and STK Regular/Intraday pairs. Adding a row means writing a getter and setter, a
        /// line in redProfileData's setter and, if it needs a starting value, a line in
        /// CreateDefaultProfileData.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Derivative Regular Factor")]
        public double MarginFactorDerMargin
        {
            get
            {
                return _redProfileData.MarginFactorDerMargin;
            }
            set
            {
                if (MarginFactorDerMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerMargin = value;
                }


                RaisePropertyChanged(nameof(MarginFactorDerMargin));
            }
        }

        /// <summary>
        /// Writes only MarginFactorDerIntraday. With 0.8 stored, entering 0.8 returns early, while
        /// entering 0.9 stores it and raises this name alone. It shares the Intraday tag with the
        /// Intraday rows of every other segment.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Derivative Intraday Factor")]
        public double MarginFactorDerIntraday
        {
            get
            {
                return _redProfileData.MarginFactorDerIntraday;
            }
            set
            {
                if (MarginFactorDerIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerIntraday));
            }
        }

        /// <summary>
        /// Labelled "FO Cover Factor"; the Hl suffix in the code name and the Profile member goes
        /// with the Cover label and Cover tag. A zero entry passes the sign test and is stored like
        /// any other.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Cover Factor"), RedPropIsHidden("Cover"), RedProfDisplayHint("Derivative Cover Factor")]
        public double MarginFactorDerHl
        {
            get
            {
                return _redProfileData.MarginFactorDerHl;
            }
            set
            {
                if (MarginFactorDerHl == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerHl = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerHl));
            }
        }

        /// <summary>
        /// Labelled "FO Bracket Factor", code name ending in Bo. Like the other factor setters, it
        /// never rescales input, so 1.25 typed in the grid is the 1.25 the Profile holds.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Bracket Factor"), RedPropIsHidden("Bracket"), RedProfDisplayHint("Derivative Bracket Factor")]
        public double MarginFactorDerBo
        {
            get
            {
                return _redProfileData.MarginFactorDerBo;
            }
            set
            {
                if (MarginFactorDerBo == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerBo = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerBo));
            }
        }

        /// <summary>
        /// The IDX rows are separate Profile members from the plain derivative rows. Setting this
        /// one leaves MarginFactorDerMargin untouched and notifies only MarginFactorDerIdxMargin,
        /// so the two can hold different numbers.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO IDX Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Derivative IDX Regular Factor")]
        public double MarginFactorDerIdxMargin
        {
            get
            {
                return _redProfileData.MarginFactorDerIdxMargin;
            }
            set
            {
                if (MarginFactorDerIdxMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerIdxMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerIdxMargin));
            }
        }

        /// <summary>
        /// The index intraday factor, independent of MarginFactorDerIntraday. A rejected negative
        /// here raises MarginFactorDerIdxIntraday only, and the read that follows returns the
        /// previous index value.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO IDX Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Derivative IDX Intraday Factor")]
        public double MarginFactorDerIdxIntraday
        {
            get
            {
                return _redProfileData.MarginFactorDerIdxIntraday;
            }
            set
            {
                if (MarginFactorDerIdxIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerIdxIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerIdxIntraday));
            }
        }

        /// <summary>
        /// Tagged Regular, as are MarginFactorDerMargin and MarginFactorDerIdxMargin, so three
        /// derivative rows carry that tag. Each still writes only its own member.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO STK Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Derivative STK Regular Factor")]
        public double MarginFactorDerStkMargin
        {
            get
            {
                return _redProfileData.MarginFactorDerStkMargin;
            }
            set
            {
                if (MarginFactorDerStkMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerStkMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerStkMargin));
            }
        }

        /// <summary>
        /// Zero counts as a valid factor: with 1.0 stored, entering 0 passes the sign test, is
        /// stored as 0 and raises the notification.
        /// </summary>
        [Category("Derivative Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO STK Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Derivative STK Intraday Factor")]
        public double MarginFactorDerStkIntraday
        {
            get
            {
                return _redProfileData.MarginFactorDerStkIntraday;
            }
            set
            {
                if (MarginFactorDerStkIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorDerStkIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorDerStkIntraday));
            }
        }
        #endregion

        #region Currency Factors
        /// <summary>
        /// Currency Factors holds eight rows: the plain FX Regular, Intraday, Cover and Bracket
        /// rows, then Direct and Cross Regular/Intraday pairs. Every value is stored unscaled in a
        /// member of the same name.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Currency Regular Factor")]
        public double MarginFactorFxMargin
        {
            get
            {
                return _redProfileData.MarginFactorFxMargin;
            }
            set
            {
                if (MarginFactorFxMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxMargin));
            }
        }

        /// <summary>
        /// Tagged Intraday like MarginFactorEqIntraday and MarginFactorDerIntraday. With 2.0
        /// stored, entering -0.5 leaves 2.0 in place and still notifies this name.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Currency Intraday Factor")]
        public double MarginFactorFxIntraday
        {
            get
            {
                return _redProfileData.MarginFactorFxIntraday;
            }
            set
            {
                if (MarginFactorFxIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxIntraday));
            }
        }

        /// <summary>
        /// Labelled "FX Cover Factor", with code name ending in Hl, in line with the equity and
        /// derivative Cover rows.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Cover Factor"), RedPropIsHidden("Cover"), RedProfDisplayHint("Currency Cover Factor")]
        public double MarginFactorFxHl
        {
            get
            {
                return _redProfileData.MarginFactorFxHl;
            }
            set
            {
                if (MarginFactorFxHl == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxHl = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxHl));
            }
        }

        /// <summary>
        /// Labelled "FX Bracket Factor", code name ending in Bo. CreateDefaultProfileData sets it
        /// to 1.0 together with the other FX rows.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Bracket Factor"), RedPropIsHidden("Bracket"), RedProfDisplayHint("Currency Bracket Factor")]
        public double MarginFactorFxBo
        {
            get
            {
                return _redProfileData.MarginFactorFxBo;
            }
            set
            {
                if (MarginFactorFxBo == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxBo = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxBo));
            }
        }

        /// <summary>
        /// Labelled "FX Direct Regular Factor" while the code and the Profile member use FxNormal.
        /// Search for FxNormal, not Direct, when tracing these values.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Direct Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Currency Direct Regular Factor")]
        public double MarginFactorFxNormalMargin
        {
            get
            {
                return _redProfileData.MarginFactorFxNormalMargin;
            }
            set
            {
                if (MarginFactorFxNormalMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxNormalMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxNormalMargin));
            }
        }

        /// <summary>
        /// The Direct intraday row, stored in MarginFactorFxNormalIntraday. It is independent of
        /// MarginFactorFxIntraday, so changing one raises no notification for the other.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Direct Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Currency Direct Intraday Factor")]
        public double MarginFactorFxNormalIntraday
        {
            get
            {
                return _redProfileData.MarginFactorFxNormalIntraday;
            }
            set
            {
                if (MarginFactorFxNormalIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxNormalIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxNormalIntraday));
            }
        }

        /// <summary>
        /// The Cross regular row, kept in its own member. Entering 1.0 over a stored 1.0 returns
        /// early with no event.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Cross Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Currency Cross Regular Factor")]
        public double MarginFactorFxCrossMargin
        {
            get
            {
                return _redProfileData.MarginFactorFxCrossMargin;
            }
            set
            {
                if (MarginFactorFxCrossMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxCrossMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxCrossMargin));
            }
        }

        /// <summary>
        /// The Cross intraday row. A NaN entry is neither equal to the stored value nor zero or
        /// more, so the member is unchanged and the notification still fires.
        /// </summary>
        [Category("Currency Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Cross Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Currency Cross Intraday Factor")]
        public double MarginFactorFxCrossIntraday
        {
            get
            {
                return _redProfileData.MarginFactorFxCrossIntraday;
            }
            set
            {
                if (MarginFactorFxCrossIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorFxCrossIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorFxCrossIntraday));
            }
        }
        #endregion

        #region Commodity Factors
        /// <summary>
        /// Commodity Factors holds eight rows: plain Regular, Intraday, Cover and Bracket, then
        /// Agri and NonAgri Regular/Intraday pairs. The NonAgri rows map to Profile members spelled
        /// Nonagri.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Commodity Regular Factor")]
        public double MarginFactorComMargin
        {
            get
            {
                return _redProfileData.MarginFactorComMargin;
            }
            set
            {
                if (MarginFactorComMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComMargin));
            }
        }

        /// <summary>
        /// Tagged Intraday. With 0.6 stored, entering 0.6000000001 is not equal, so it is stored
        /// and notified.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Commodity Intraday Factor")]
        public double MarginFactorComIntraday
        {
            get
            {
                return _redProfileData.MarginFactorComIntraday;
            }
            set
            {
                if (MarginFactorComIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComIntraday));
            }
        }

        /// <summary>
        /// Labelled "COM Cover Factor" with code name ending in Hl. It writes only
        /// MarginFactorComHl.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Cover Factor"), RedPropIsHidden("Cover"), RedProfDisplayHint("Commodity Cover Factor")]
        public double MarginFactorComHl
        {
            get
            {
                return _redProfileData.MarginFactorComHl;
            }
            set
            {
                if (MarginFactorComHl == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComHl = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComHl));
            }
        }

        /// <summary>
        /// Labelled "COM Bracket Factor" with code name ending in Bo. This is the fourth plain
        /// commodity row; the Agri and NonAgri pairs follow.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Bracket Factor"), RedPropIsHidden("Bracket"), RedProfDisplayHint("Commodity Bracket Factor")]
        public double MarginFactorComBo
        {
            get
            {
                return _redProfileData.MarginFactorComBo;
            }
            set
            {
                if (MarginFactorComBo == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComBo = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComBo));
            }
        }

        /// <summary>
        /// The Agri regular factor is a separate member from MarginFactorComMargin. Setting one
        /// neither copies into nor notifies the other.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Agri Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Commodity Agri Regular Factor")]
        public double MarginFactorComAgriMargin
        {
            get
            {
                return _redProfileData.MarginFactorComAgriMargin;
            }
            set
            {
                if (MarginFactorComAgriMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComAgriMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComAgriMargin));
            }
        }

        /// <summary>
        /// The Agri intraday factor. A rejected negative raises only MarginFactorComAgriIntraday
        /// and keeps the stored value.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Agri Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Commodity Agri Intraday Factor")]
        public double MarginFactorComAgriIntraday
        {
            get
            {
                return _redProfileData.MarginFactorComAgriIntraday;
            }
            set
            {
                if (MarginFactorComAgriIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComAgriIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComAgriIntraday));
            }
        }

        /// <summary>
        /// Labelled "COM NonAgri Regular Factor", while the property and the Profile member spell
        /// Nonagri with a lower-case a.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM NonAgri Regular Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Commodity NonAgri Regular Factor")]
        public double MarginFactorComNonagriMargin
        {
            get
            {
                return _redProfileData.MarginFactorComNonagriMargin;
            }
            set
            {
                if (MarginFactorComNonagriMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComNonagriMargin = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComNonagriMargin));
            }
        }

        /// <summary>
        /// The NonAgri intraday row. It is the last of the 29 margin-factor rows, all of which
        /// CreateDefaultProfileData sets to 1.0.
        /// </summary>
        [Category("Commodity Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM NonAgri Intraday Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Commodity NonAgri Intraday Factor")]
        public double MarginFactorComNonagriIntraday
        {
            get
            {
                return _redProfileData.MarginFactorComNonagriIntraday;
            }
            set
            {
                if (MarginFactorComNonagriIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.MarginFactorComNonagriIntraday = value;
                }

                RaisePropertyChanged(nameof(MarginFactorComNonagriIntraday));
            }
        }
        #endregion

        #region Premium Factors 
        // Premmium factors
        [Category("Derivative Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Regular Buy Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Derivative Regular Buy Factor")]
        public double PremiumBuyFactorDerMargin
        {
            // Premium factors come in Buy and Sell pairs for each segment and for Regular and
            // Intraday, giving twelve rows in three categories. Each side is its own Profile
            // member, so changing a buy factor never alters the matching sell factor.
            get
            {
                return _redProfileData.PremiumBuyFactorDerMargin;
            }
            set
            {
                if (PremiumBuyFactorDerMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorDerMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorDerMargin));
            }
        }

        /// <summary>
        /// The sell side of the derivative regular pair. With buy at 1.0 and sell at 1.0, entering
        /// 1.2 here leaves the buy side at 1.0 and notifies only this name.
        /// </summary>
        [Category("Derivative Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Regular Sell Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Derivative Regular Sell Factor")]
        public double PremiumSellFactorDerMargin
        {
            get
            {
                return _redProfileData.PremiumSellFactorDerMargin;
            }
            set
            {
                if (PremiumSellFactorDerMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorDerMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorDerMargin));
            }
        }

        /// <summary>
        /// The derivative intraday buy factor, tagged Intraday like its sell partner below.
        /// </summary>
        [Category("Derivative Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Intraday Buy Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Derivative Intraday Buy Factor")]
        public double PremiumBuyFactorDerIntraday
        {
            get
            {
                return _redProfileData.PremiumBuyFactorDerIntraday;
            }
            set
            {
                if (PremiumBuyFactorDerIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorDerIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorDerIntraday));
            }
        }

        /// <summary>
        /// The derivative intraday sell factor, the last of four rows in Derivative Premium
        /// Factors.
        /// </summary>
        [Category("Derivative Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO Intraday Sell Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Derivative Intraday Sell Factor")]
        public double PremiumSellFactorDerIntraday
        {
            get
            {
                return _redProfileData.PremiumSellFactorDerIntraday;
            }
            set
            {
                if (PremiumSellFactorDerIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorDerIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorDerIntraday));
            }
        }

        /// <summary>
        /// Currency Premium Factors starts here, with the same Buy/Sell and Regular/Intraday layout
        /// as the derivative premium rows.
        /// </summary>
        [Category("Currency Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Regular Buy Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Currency Regular Buy Factor")]
        public double PremiumBuyFactorFxMargin
        {
            get
            {
                return _redProfileData.PremiumBuyFactorFxMargin;
            }
            set
            {
                if (PremiumBuyFactorFxMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorFxMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorFxMargin));
            }
        }

        /// <summary>
        /// The sell side of the currency regular premium pair. A negative entry keeps the stored
        /// sell value and still notifies.
        /// </summary>
        [Category("Currency Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Regular Sell Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Currency Regular Sell Factor")]
        public double PremiumSellFactorFxMargin
        {
            get
            {
                return _redProfileData.PremiumSellFactorFxMargin;
            }
            set
            {
                if (PremiumSellFactorFxMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorFxMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorFxMargin));
            }
        }

        /// <summary>
        /// The currency intraday buy factor; only PremiumBuyFactorFxIntraday is written.
        /// </summary>
        [Category("Currency Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Intraday Buy Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Currency Intraday Buy Factor")]
        public double PremiumBuyFactorFxIntraday
        {
            get
            {
                return _redProfileData.PremiumBuyFactorFxIntraday;
            }
            set
            {
                if (PremiumBuyFactorFxIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorFxIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorFxIntraday));
            }
        }

        /// <summary>
        /// The currency intraday sell factor. CreateDefaultProfileData gives it 1.0, the same as
        /// its buy partner.
        /// </summary>
        [Category("Currency Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX Intraday Sell Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Currency Intraday Sell Factor")]
        public double PremiumSellFactorFxIntraday
        {
            get
            {
                return _redProfileData.PremiumSellFactorFxIntraday;
            }
            set
            {
                if (PremiumSellFactorFxIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorFxIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorFxIntraday));
            }
        }

        /// <summary>
        /// Commodity Premium Factors starts here: four more rows with the same pairing as the two
        /// premium categories above.
        /// </summary>
        [Category("Commodity Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Regular Buy Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Commodity Regular Buy Factor")]
        public double PremiumBuyFactorComMargin
        {
            get
            {
                return _redProfileData.PremiumBuyFactorComMargin;
            }
            set
            {
                if (PremiumBuyFactorComMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorComMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorComMargin));
            }
        }

        /// <summary>
        /// The commodity regular sell factor. With 1.0 stored, entering 1.0 returns early with no
        /// event.
        /// </summary>
        [Category("Commodity Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Regular Sell Factor"), RedPropIsHidden("Regular"), RedProfDisplayHint("Commodity Regular Sell Factor")]
        public double PremiumSellFactorComMargin
        {
            get
            {
                return _redProfileData.PremiumSellFactorComMargin;
            }
            set
            {
                if (PremiumSellFactorComMargin == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorComMargin = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorComMargin));
            }
        }

        /// <summary>
        /// The commodity intraday buy factor, tagged Intraday.
        /// </summary>
        [Category("Commodity Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Intraday Buy Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Commodity Intraday Buy Factor")]
        public double PremiumBuyFactorComIntraday
        {
            get
            {
                return _redProfileData.PremiumBuyFactorComIntraday;
            }
            set
            {
                if (PremiumBuyFactorComIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumBuyFactorComIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumBuyFactorComIntraday));
            }
        }

        /// <summary>
        /// The commodity intraday sell factor, the twelfth and last premium row.
        /// </summary>
        [Category("Commodity Premium Factors")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$",
                                                                 ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM Intraday Sell Factor"), RedPropIsHidden("Intraday"), RedProfDisplayHint("Commodity Intraday Sell Factor")]
        public double PremiumSellFactorComIntraday
        {
            get
            {
                return _redProfileData.PremiumSellFactorComIntraday;
            }
            set
            {
                if (PremiumSellFactorComIntraday == value)
                {
                    return;
                }

                if (value >= 0)
                {
                    _redProfileData.PremiumSellFactorComIntraday = value;
                }

                RaisePropertyChanged(nameof(PremiumSellFactorComIntraday));
            }
        }
        #endregion

        #region Single Order Value
        // Single Order Value
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("SOV"), RedProfDisplayHint("Normal Single Order Value")]
        public double SingleOrderValue
        {
            // Converts on every read with PriceConvertor.dConvertPaisaToRupees, so the grid shows
            // the converted amount while the Profile keeps the raw one. Nothing is cached, so a
            // change made on the Profile directly appears, converted, on the next read.
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValue);
            }
            set
            {
                // The early-return test compares the converted read with the incoming value.
                // Equality is therefore judged in the units the grid shows, not the Profile's
                // stored units. Whether a re-entered amount counts as unchanged depends on what
                // the two conversions return.
                if (SingleOrderValue == value)
                {
                    return;
                }

                // The sign test runs on the amount as entered, before conversion. Only an accepted
                // amount is passed to dConvertRupeesToPaisa and stored, so a rejected negative
                // leaves the raw stored amount as it was. Zero is accepted and converted like any
                // other amount.
                if (value >= 0) { _redProfileData.SingleOrderValue = PriceConvertor.dConvertRupeesToPaisa(value); }

                RaisePropertyChanged(nameof(SingleOrderValue));
            }
        }

        /// <summary>
        /// The equity single order value uses the same read and write conversions as
        /// SingleOrderValue but a separate Profile member. The segment limit and the normal limit
        /// are edited and stored independently.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT SOV"), RedProfDisplayHint("Equity Single Order Value")]
        public double SingleOrderValueEq
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueEq);
            }
            set
            {
                if (SingleOrderValueEq == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueEq = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderValueEq));
            }
        }

        /// <summary>
        /// Labelled "FO SOV". Like every Single Order Value row, it has no RedPropIsHidden tag,
        /// unlike most factor rows above.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO SOV"), RedProfDisplayHint("Derivative Single Order Value")]
        public double SingleOrderValueDer
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueDer);
            }
            set
            {
                if (SingleOrderValueDer == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueDer = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderValueDer));
            }
        }

        /// <summary>
        /// The currency limit. CreateDefaultProfileData passes 0.0 here, which is compared in
        /// converted units and, when different, stored through dConvertRupeesToPaisa.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX SOV"), RedProfDisplayHint("Currency Single Order Value")]
        public double SingleOrderValueFx
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueFx);
            }
            set
            {
                if (SingleOrderValueFx == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueFx = PriceConvertor.dConvertRupeesToPaisa(value); }

                RaisePropertyChanged(nameof(SingleOrderValueFx));
            }
        }

        /// <summary>
        /// The commodity limit. A negative entry is rejected before any conversion, so the
        /// converter never sees it.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM SOV"), RedProfDisplayHint("Commodity Single Order Value")]
        public double SingleOrderValueCom
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueCom);
            }
            set
            {
                if (SingleOrderValueCom == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueCom = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderValueCom));
            }
        }

        /// <summary>
        /// MFSS and OFS appear only in the Single Order Value and Single Order Qty categories; no
        /// factor row covers them.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MFSS SOV"), RedProfDisplayHint("MFSS Single Order Value")]
        public double SingleOrderValueMfss
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueMfss);
            }
            set
            {
                if (SingleOrderValueMfss == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueMfss = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderValueMfss));
            }
        }

        /// <summary>
        /// The OFS limit. Like the other value rows, it raises its notification even when a
        /// negative entry was not stored.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("OFS SOV"), RedProfDisplayHint("OFS Single Order Value")]
        public double SingleOrderValueOfs
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderValueOfs);
            }
            set
            {
                if (SingleOrderValueOfs == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderValueOfs = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderValueOfs));
            }
        }

        /// <summary>
        /// Labelled "Min Lend SOV". It converts like the other value rows but is not in
        /// CreateDefaultProfileData, so it keeps whatever the wrapped Profile holds when defaults
        /// are applied.
        /// </summary>
        [Category("Single Order Value")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Min Lend SOV"), RedProfDisplayHint("Minimum Lend Single Order Value")]
        public double SingleOrderMinValue
        {
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.SingleOrderMinValue);
            }
            set
            {
                if (SingleOrderMinValue == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderMinValue = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(SingleOrderMinValue));
            }
        }
        #endregion

        #region Single Order Qty
        // Single Order QTY
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("SOQ"), RedProfDisplayHint("Normal Single Order Qty")]
        public double SingleOrderQty
        {
            // Quantities are returned as stored, with no PriceConvertor step, unlike the value
            // rows above. The "n" mask still shows them as plain numbers.
            get
            {
                return _redProfileData.SingleOrderQty;
            }
            set
            {
                if (SingleOrderQty == value)
                {
                    return;
                }

                // Fractional input passes the sign test and is stored unchanged, so 2.5 stays 2.5.
                // No rounding to whole units happens here.
                if (value >= 0) { _redProfileData.SingleOrderQty = value; }

                RaisePropertyChanged(nameof(SingleOrderQty));
            }
        }

        /// <summary>
        /// The equity quantity limit, separate from SingleOrderQty. With 100 stored, entering 100
        /// returns early and entering 150 stores and notifies.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("EQT SOQ"), RedProfDisplayHint("Equity Single Order Qty")]
        public double SingleOrderQtyEq
        {
            get
            {
                return _redProfileData.SingleOrderQtyEq;
            }
            set
            {
                if (SingleOrderQtyEq == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyEq = value; }


                RaisePropertyChanged(nameof(SingleOrderQtyEq));
            }
        }

        /// <summary>
        /// Labelled "FO SOQ". It writes only SingleOrderQtyDer.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FO SOQ"), RedProfDisplayHint("Derivative Single Order Qty")]
        public double SingleOrderQtyDer
        {
            get
            {
                return _redProfileData.SingleOrderQtyDer;
            }
            set
            {
                if (SingleOrderQtyDer == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyDer = value; }


                RaisePropertyChanged(nameof(SingleOrderQtyDer));
            }
        }

        /// <summary>
        /// The currency quantity limit. CreateDefaultProfileData assigns the integer 0, which C#
        /// widens to 0.0 before the equality test.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("FX SOQ"), RedProfDisplayHint("Currency Single Order Qty")]
        public double SingleOrderQtyFx
        {
            get
            {
                return _redProfileData.SingleOrderQtyFx;
            }
            set
            {
                if (SingleOrderQtyFx == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyFx = value; }

                RaisePropertyChanged(nameof(SingleOrderQtyFx));
            }
        }

        /// <summary>
        /// The commodity quantity limit. A negative entry keeps the stored quantity and still
        /// notifies.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("COM SOQ"), RedProfDisplayHint("Commodity Single Order Qty")]
        public double SingleOrderQtyCom
        {
            get
            {
                return _redProfileData.SingleOrderQtyCom;
            }
            set
            {
                if (SingleOrderQtyCom == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyCom = value; }


                RaisePropertyChanged(nameof(SingleOrderQtyCom));
            }
        }

        /// <summary>
        /// The MFSS quantity limit, the quantity counterpart of SingleOrderValueMfss, stored
        /// without conversion.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MFSS SOQ"), RedProfDisplayHint("MFSS Single Order Qty")]
        public double SingleOrderQtyMfss
        {
            get
            {
                return _redProfileData.SingleOrderQtyMfss;
            }
            set
            {
                if (SingleOrderQtyMfss == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyMfss = value; }


                RaisePropertyChanged(nameof(SingleOrderQtyMfss));
            }
        }

        /// <summary>
        /// The OFS quantity limit. NaN is rejected by the sign test and the notification still
        /// fires.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("OFS SOQ"), RedProfDisplayHint("OFS Single Order Qty")]
        public double SingleOrderQtyOfs
        {
            get
            {
                return _redProfileData.SingleOrderQtyOfs;
            }
            set
            {
                if (SingleOrderQtyOfs == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderQtyOfs = value; }


                RaisePropertyChanged(nameof(SingleOrderQtyOfs));
            }
        }

        /// <summary>
        /// Labelled "Min Borrow SOQ". Like SingleOrderMinValue, CreateDefaultProfileData does not
        /// assign it.
        /// </summary>
        [Category("Single Order Qty")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Min Borrow SOQ"), RedProfDisplayHint("Minimum Borrow Single Order Qty")]
        public double SingleOrderMinQty
        {
            get
            {
                return _redProfileData.SingleOrderMinQty;
            }
            set
            {
                if (SingleOrderMinQty == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.SingleOrderMinQty = value; }

                RaisePropertyChanged(nameof(SingleOrderMinQty));
            }
        }
        #endregion

        #region Percentage Factors
        // Percentage Factors
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Mtom Warning %"), RedProfDisplayHint("Mtom Warning Percentage")]
        public double MtomWarningPerc
        {
            // Percentage rows use the DevExpress "P3" mask, a percent format with three decimals,
            // and store the number without conversion. The value the setter receives is the one
            // written into the Profile.
            get
            {
                return _redProfileData.MtomWarningPerc;
            }
            set
            {
                if (MtomWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtomWarningPerc = value; }


                RaisePropertyChanged(nameof(MtomWarningPerc));
            }
        }

        /// <summary>
        /// Each warning level has an Incr companion stored as a separate member. The setters do not
        /// relate the two, so an increment larger than its base level is accepted.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Mtom Warning Incr %"), RedProfDisplayHint("Mtom Warning Incr Percentage")]
        public double MtomWarningIncrPerc
        {
            get
            {
                return _redProfileData.MtomWarningIncrPerc;
            }
            set
            {
                if (MtomWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtomWarningIncrPerc = value; }


                RaisePropertyChanged(nameof(MtomWarningIncrPerc));
            }
        }

        /// <summary>
        /// No order is enforced between MtomWarningPerc and MtomSqroffPerc. Each setter checks only
        /// its own value for sign and equality, so a square-off level below the warning level is
        /// stored as given.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Mtom Sqroff %"), RedProfDisplayHint("Mtom Sqroff Percentage")]
        public double MtomSqroffPerc
        {
            get
            {
                return _redProfileData.MtomSqroffPerc;
            }
            set
            {
                if (MtomSqroffPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtomSqroffPerc = value; }

                RaisePropertyChanged(nameof(MtomSqroffPerc));
            }
        }

        /// <summary>
        /// The margin warning level. With 0.5 stored, entering 0.5 returns early and entering 0.75
        /// stores and notifies.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Margin Warning %"), RedProfDisplayHint("Margin Warning Percentage")]
        public double MarginWarningPerc
        {
            get
            {
                return _redProfileData.MarginWarningPerc;
            }
            set
            {
                if (MarginWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MarginWarningPerc = value; }

                RaisePropertyChanged(nameof(MarginWarningPerc));
            }
        }

        /// <summary>
        /// Independent of MarginWarningPerc. A negative increment leaves the stored increment
        /// unchanged and raises only this name.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Margin Warning Incr %"), RedProfDisplayHint("Margin Warning Incr Percentage")]
        public double MarginWarningIncrPerc
        {
            get
            {
                return _redProfileData.MarginWarningIncrPerc;
            }
            set
            {
                if (MarginWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MarginWarningIncrPerc = value; }

                RaisePropertyChanged(nameof(MarginWarningIncrPerc));
            }
        }

        /// <summary>
        /// The margin square-off level. CreateDefaultProfileData sets it to 0.0, the last of the
        /// six Mtom and Margin rows it zeroes.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Margin Sqroff %"), RedProfDisplayHint("Margin Sqroff Percentage")]
        public double MarginSqroffPerc
        {
            get
            {
                return _redProfileData.MarginSqroffPerc;
            }
            set
            {
                if (MarginSqroffPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MarginSqroffPerc = value; }


                RaisePropertyChanged(nameof(MarginSqroffPerc));
            }
        }

        /// <summary>
        /// The first Warning Percentage row that CreateDefaultProfileData does not assign. This row
        /// and the seven after it keep their values when defaults are applied.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Gross Expo Warning %"), RedProfDisplayHint("Gross Exposure Warning Percentage")]
        public double GrossExposureWarningPerc
        {
            get
            {
                return _redProfileData.GrossExposureWarningPerc;
            }
            set
            {
                if (GrossExposureWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.GrossExposureWarningPerc = value; }


                RaisePropertyChanged(nameof(GrossExposureWarningPerc));
            }
        }

        /// <summary>
        /// The increment companion of GrossExposureWarningPerc, stored in its own member.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Gross Expo Warning Incr %"), RedProfDisplayHint("Gross Exposure Warning Increment Percentage")]
        public double GrossExposureWarningIncrPerc
        {
            get
            {
                return _redProfileData.GrossExposureWarningIncrPerc;
            }
            set
            {
                if (GrossExposureWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.GrossExposureWarningIncrPerc = value; }


                RaisePropertyChanged(nameof(GrossExposureWarningIncrPerc));
            }
        }

        /// <summary>
        /// Labelled "Gross Expo FO Warning %", while the code name spells out Derivatives. Both
        /// refer to the GrossExposureDerivativesWarningPerc member.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Gross Expo FO Warning %"), RedProfDisplayHint("Gross Exposure Derivatives Warning Percentage")]
        public double GrossExposureDerivativesWarningPerc
        {
            get
            {
                return _redProfileData.GrossExposureDerivativesWarningPerc;
            }
            set
            {
                if (GrossExposureDerivativesWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.GrossExposureDerivativesWarningPerc = value; }

                RaisePropertyChanged(nameof(GrossExposureDerivativesWarningPerc));
            }
        }

        /// <summary>
        /// The increment for the derivatives gross exposure warning. With 0 stored, entering -0.0
        /// compares equal and returns early.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Gross Expo FO Warning Incr %"), RedProfDisplayHint("Gross Exposure Derivatives Warning Increment Percentage")]
        public double GrossExposureDerivativesWarningIncrPerc
        {
            get
            {
                return _redProfileData.GrossExposureDerivativesWarningIncrPerc;
            }
            set
            {
                if (GrossExposureDerivativesWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.GrossExposureDerivativesWarningIncrPerc = value; }


                RaisePropertyChanged(nameof(GrossExposureDerivativesWarningIncrPerc));
            }
        }

        /// <summary>
        /// The turnover warning level. It is stored without scaling, so 80 typed into the editor
        /// reaches the Profile as 80.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Turnover Warning %"), RedProfDisplayHint("Turnover Warning Percentage")]
        public double TurnoverWarningPerc
        {
            get
            {
                return _redProfileData.TurnoverWarningPerc;
            }
            set
            {
                if (TurnoverWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.TurnoverWarningPerc = value; }

                RaisePropertyChanged(nameof(TurnoverWarningPerc));
            }
        }

        /// <summary>
        /// The turnover warning increment, independent of TurnoverWarningPerc.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Turnover Warning Incr %"), RedProfDisplayHint("Turnover Warning Increment Percentage")]
        public double TurnoverWarningIncrPerc
        {
            get
            {
                return _redProfileData.TurnoverWarningIncrPerc;
            }
            set
            {
                if (TurnoverWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.TurnoverWarningIncrPerc = value; }

                RaisePropertyChanged(nameof(TurnoverWarningIncrPerc));
            }
        }

        /// <summary>
        /// Labelled "MTF Buy Expo Warning %". A negative entry keeps the stored value and still
        /// notifies.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MTF Buy Expo Warning %"), RedProfDisplayHint("MTF Buy Exposure Warning Percentage")]
        public double MtfBuyExposureWarningPerc
        {
            get
            {
                return _redProfileData.MtfBuyExposureWarningPerc;
            }
            set
            {
                if (MtfBuyExposureWarningPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtfBuyExposureWarningPerc = value; }


                RaisePropertyChanged(nameof(MtfBuyExposureWarningPerc));
            }
        }

        /// <summary>
        /// The MTF buy exposure increment, the last of the fourteen Warning Percentage rows.
        /// </summary>
        [Category("Warning Percentage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MTF Buy Expo Warning Incr %"), RedProfDisplayHint("MTF Buy Exposure Warning Increment Percentage")]
        public double MtfBuyExposureWarningIncrPerc
        {
            get
            {
                return _redProfileData.MtfBuyExposureWarningIncrPerc;
            }
            set
            {
                if (MtfBuyExposureWarningIncrPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtfBuyExposureWarningIncrPerc = value; }

                RaisePropertyChanged(nameof(MtfBuyExposureWarningIncrPerc));
            }
        }
        #endregion

        #region Sell Credit Values
        // Sell Credit Values
        [Category("Sell Credit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("CAC Sell Credit %"), RedPropIsHidden("CAC"), RedProfDisplayHint("CAC Sell Credit Percentage")]
        public double CacSellCreditPerc
        {
            // The only row outside the factor categories with a RedPropIsHidden tag. It shares CAC
            // with MarginFactorEqCac.
            get
            {
                return _redProfileData.CacSellCreditPerc;
            }
            set
            {
                if (CacSellCreditPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.CacSellCreditPerc = value; }

                RaisePropertyChanged(nameof(CacSellCreditPerc));
            }
        }

        /// <summary>
        /// MTF Sell Credit % has no tag, so among the four Sell Credit rows only the CAC one is
        /// tagged.
        /// </summary>
        [Category("Sell Credit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MTF Sell Credit %"), RedProfDisplayHint("MTF Sell Credit Percentage")]
        public double MtfSellCreditPerc
        {
            get
            {
                return _redProfileData.MtfSellCreditPerc;
            }
            set
            {
                if (MtfSellCreditPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.MtfSellCreditPerc = value; }


                RaisePropertyChanged(nameof(MtfSellCreditPerc));
            }
        }

        /// <summary>
        /// Labelled "CAC Buy Back %" although the member is PeakCacSellCreditPerc. The grid label
        /// and the code name differ, so match on the name when tracing it.
        /// </summary>
        [Category("Sell Credit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("CAC Buy Back %"), RedProfDisplayHint("CAC Buy Back Percentage")]
        public double PeakCacSellCreditPerc
        {
            get
            {
                return _redProfileData.PeakCacSellCreditPerc;
            }
            set
            {
                if (PeakCacSellCreditPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.PeakCacSellCreditPerc = value; }

                RaisePropertyChanged(nameof(PeakCacSellCreditPerc));
            }
        }

        /// <summary>
        /// Labelled "MTF Buy Back %" for the PeakMtfSellCreditPerc member. CreateDefaultProfileData
        /// starts it at 100.0, like the other three Sell Credit rows.
        /// </summary>
        [Category("Sell Credit")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("MTF Buy Back %"), RedProfDisplayHint("MTF Buy Back Percentage")]
        public double PeakMtfSellCreditPerc
        {
            get
            {
                return _redProfileData.PeakMtfSellCreditPerc;
            }
            set
            {
                if (PeakMtfSellCreditPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.PeakMtfSellCreditPerc = value; }

                RaisePropertyChanged(nameof(PeakMtfSellCreditPerc));
            }
        }
        #endregion

        #region Brokerage Values
        /// <summary>
        /// Two brokerage percentages, each its own Profile member. CreateDefaultProfileData sets
        /// both to 0.0.
        /// </summary>
        [Category("Brokerage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Flat Brokerage %"), RedProfDisplayHint("Flat Brokerage Percentage")]
        public double FlatBrokeragePerc
        {
            get
            {
                return _redProfileData.FlatBrokeragePerc;
            }
            set
            {
                if (FlatBrokeragePerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.FlatBrokeragePerc = value; }

                RaisePropertyChanged(nameof(FlatBrokeragePerc));
            }
        }

        /// <summary>
        /// Labelled "Delivery Flat Brokerage %" while the code name uses Cac. It is separate from
        /// FlatBrokeragePerc, so setting one leaves the other unchanged.
        /// </summary>
        [Category("Brokerage")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Delivery Flat Brokerage %"), RedProfDisplayHint("Delivery Flat Brokerage Percentage")]
        public double CacFlatBrokeragePerc
        {
            get
            {
                return _redProfileData.CacFlatBrokeragePerc;
            }
            set
            {
                if (CacFlatBrokeragePerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.CacFlatBrokeragePerc = value; }

                RaisePropertyChanged(nameof(CacFlatBrokeragePerc));
            }
        }
        #endregion

        #region Other Values
        //Other Values
        [Category("Others")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("LTP Change %"), RedProfDisplayHint("LTP Change Percentage")]
        public double LtpChangePerc
        {
            // LtpChangePerc is the only Others row that CreateDefaultProfileData assigns. It goes
            // to 0.0 there.
            get
            {
                return _redProfileData.LtpChangePerc;
            }
            set
            {
                if (LtpChangePerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.LtpChangePerc = value; }

                RaisePropertyChanged(nameof(LtpChangePerc));
            }
        }

        /// <summary>
        /// The intrinsic percentage, stored as entered. With 10 stored, entering 10 returns early
        /// and entering 12.5 stores and notifies.
        /// </summary>
        [Category("Others")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Intrinsic %"), RedProfDisplayHint("Intrinsic Percentage")]
        public double IntrinsicPerc
        {
            get
            {
                return _redProfileData.IntrinsicPerc;
            }
            set
            {
                if (IntrinsicPerc == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.IntrinsicPerc = value; }

                RaisePropertyChanged(nameof(IntrinsicPerc));
            }

        }

        /// <summary>
        /// CashRatio uses the "P3" percent mask and stores the number as entered. CashRatioLedger
        /// below uses the "n" mask and the PriceConvertor conversions, so the two similar labels
        /// hold values in different units.
        /// </summary>
        [Category("Others")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "P3")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Cash Ratio"), RedProfDisplayHint("Cash Ratio")]
        public double CashRatio
        {
            get
            {
                return _redProfileData.CashRatio;
            }
            set
            {
                if (CashRatio == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.CashRatio = value; }

                RaisePropertyChanged(nameof(CashRatio));
            }
        }

        [Category("Others")]
        [DevExpress.Mvvm.DataAnnotations.NumericMask(Mask = "n")]
        [System.ComponentModel.DataAnnotations.RegularExpression(@"([0-9]*)[.]?([0-9]*)$", ErrorMessage = "Negative values are not accepted")]
        [RedProfDisplayName("Cash Ratio Ledger"), RedProfDisplayHint("Cash Ratio Ledger")]
        public double CashRatioLedger
        {
            // Follows the Single Order Value pattern: reads go through dConvertPaisaToRupees and
            // accepted writes are stored through dConvertRupeesToPaisa. The equality and sign
            // checks both run on the displayed amount.
            get
            {
                return PriceConvertor.dConvertPaisaToRupees(_redProfileData.CashRatioLedger);
            }
            set
            {
                if (CashRatioLedger == value)
                {
                    return;
                }

                if (value >= 0) { _redProfileData.CashRatioLedger = PriceConvertor.dConvertRupeesToPaisa(value); }


                RaisePropertyChanged(nameof(CashRatioLedger));
            }
        }
        #endregion

        /// <summary>
        /// Writes starting values into whichever Profile is wrapped, through the public setters, so
        /// each write passes the sign test and raises its own notification. A member already at its
        /// default raises nothing. It creates no new Profile, and the members it does not name keep
        /// their values: SingleOrderMinValue, SingleOrderMinQty, the gross exposure, turnover and
        /// MTF buy warning rows, IntrinsicPerc, CashRatio and CashRatioLedger.
        /// </summary>
        internal void CreateDefaultProfileData()
        {
            // Equity Factors
            this.MarginFactorEqMargin = 1.0;
            // The assignments run top to bottom, so handlers receive the notifications in this
            // order. Assign redProfileData first if the defaults should land in that Profile,
            // because assigning one afterwards replaces everything written here.
            this.MarginFactorEqIntraday = 1.0;
            this.MarginFactorEqCac = 1.0;
            this.MarginFactorEqHl = 1.0;
            this.MarginFactorEqBo = 1.0;
            // Derivative factors
            this.MarginFactorDerMargin = 1.0;
            // Every margin and premium factor gets 1.0, which passes the sign test. A member
            // already holding 1.0 returns early from its setter and raises no event.
            this.MarginFactorDerIntraday = 1.0;
            this.MarginFactorDerHl = 1.0;
            this.MarginFactorDerBo = 1.0;
            this.MarginFactorDerIdxMargin = 1.0;
            this.MarginFactorDerIdxIntraday = 1.0;
            this.MarginFactorDerStkMargin = 1.0;
            this.MarginFactorDerStkIntraday = 1.0;
            // Forex factors
            this.MarginFactorFxMargin = 1.0;
            // The FX Direct rows are set through their FxNormal property names, together with the
            // Cross pair.
            this.MarginFactorFxIntraday = 1.0;
            this.MarginFactorFxHl = 1.0;
            this.MarginFactorFxBo = 1.0;
            this.MarginFactorFxNormalMargin = 1.0;
            this.MarginFactorFxNormalIntraday = 1.0;
            this.MarginFactorFxCrossMargin = 1.0;
            this.MarginFactorFxCrossIntraday = 1.0;
            // Commodity Factors
            this.MarginFactorComMargin = 1.0;
            // The eight commodity factors, including the Agri and Nonagri pairs, all start at 1.0.
            this.MarginFactorComIntraday = 1.0;
            this.MarginFactorComHl = 1.0;
            this.MarginFactorComBo = 1.0;
            this.MarginFactorComAgriMargin = 1.0;
            this.MarginFactorComAgriIntraday = 1.0;
            this.MarginFactorComNonagriMargin = 1.0;
            this.MarginFactorComNonagriIntraday = 1.0;
            // Premmium factors
            this.PremiumBuyFactorDerMargin = 1.0;
            // Buy and sell premium factors for each segment get the same 1.0, so both sides of
            // every pair start equal.
            this.PremiumSellFactorDerMargin = 1.0;
            this.PremiumBuyFactorDerIntraday = 1.0;
            this.PremiumSellFactorDerIntraday = 1.0;
            this.PremiumBuyFactorFxMargin = 1.0;
            this.PremiumSellFactorFxMargin = 1.0;
            this.PremiumBuyFactorFxIntraday = 1.0;
            this.PremiumSellFactorFxIntraday = 1.0;
            this.PremiumBuyFactorComMargin = 1.0;
            this.PremiumSellFactorComMargin = 1.0;
            this.PremiumBuyFactorComIntraday = 1.0;
            this.PremiumSellFactorComIntraday = 1.0;
            // Single Order Value
            this.SingleOrderValue = 0.0;
            // Each 0.0 is compared with the converted read and, when different, stored after
            // dConvertRupeesToPaisa(0.0). SingleOrderMinValue is not in this group.
            this.SingleOrderValueEq = 0.0;
            this.SingleOrderValueDer = 0.0;
            this.SingleOrderValueFx = 0.0;
            this.SingleOrderValueCom = 0.0;
            this.SingleOrderValueMfss = 0.0;
            this.SingleOrderValueOfs = 0.0;
            // Single Order QTY
            this.SingleOrderQty = 0;
            // Integer literals widen to double before reaching the setters. SingleOrderMinQty is
            // not in this group.
            this.SingleOrderQtyEq = 0;
            this.SingleOrderQtyDer = 0;
            this.SingleOrderQtyFx = 0;
            this.SingleOrderQtyCom = 0;
            this.SingleOrderQtyMfss = 0;
            this.SingleOrderQtyOfs = 0;
            // Percentage Factors
            this.MtomWarningPerc = 0.0;
            // Only the Mtom and Margin warning, increment and square-off rows are zeroed here.
            this.MtomWarningIncrPerc = 0.0;
            this.MtomSqroffPerc = 0.0;
            this.MarginWarningPerc = 0.0;
            this.MarginWarningIncrPerc = 0.0;
            this.MarginSqroffPerc = 0.0;
            // Sell Credit Values
            this.CacSellCreditPerc = 100.0;
            // Sell credit and buy back rows start at 100.0 rather than 0.0. This class passes
            // 100.0 to the setter unscaled, and the "P3" mask only affects how the editor formats
            // it.
            this.MtfSellCreditPerc = 100.0;
            this.PeakCacSellCreditPerc = 100.0;
            this.PeakMtfSellCreditPerc = 100.0;
            // Brokerage Factors
            this.FlatBrokeragePerc = 0.0;
            // The delivery brokerage goes to 0.0, and then LtpChangePerc is reset as the last
            // assignment.
            this.CacFlatBrokeragePerc = 0.0;
            // Other Factors
            this.LtpChangePerc = 0.0;
        }
    }
}
