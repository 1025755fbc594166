/*
 * Holds one row of risk figures for a single entity and tells bound views when any figure changes.
 * Every property setter compares the new value with its backing field and returns without
 * notifying when they are equal. Otherwise it stores the value and raises PropertyChanged through
 * ObservableObject, passing the property's name as a literal. Strings compare ordinally, doubles
 * with ==, and the EntityInfo array by reference. The static GetLevelInfo builds a level label
 * (segment, separator, product alias) from a RedGetParamInput.
 */
using System;
using SyreVex;

namespace RiskSurvPlugin
{
    public class RiskViewItems : ObservableObject
    {
        #region Fields

        /// <summary>
        /// Fields keep their defaults, null for strings and 0 for doubles, until set; the
        /// constructor seeds only Level and EntityInfo.
        /// </summary>
        private string _level;
        /// <summary>
        /// Holds the very array that was assigned, not a copy; the constructor gives it two null
        /// slots.
        /// </summary>
        private string[] _entityInfo;
        private string _entityType;
        private string _entity;
        /// <summary>
        /// Public, unlike the other fields: assigning it directly changes NorenTimeStamp without
        /// raising PropertyChanged, so bound views keep the old text.
        /// </summary>
        public string _noretimestamp;
        private string _profileName;
        /// <summary>
        /// Double fields start at 0, so a first assignment of 0 to any of these properties counts
        /// as no change and raises no event.
        /// </summary>
        private double _mtomCurrentPerc;
        private double _marginCurrentPerc;
        private double _marginUsed;
        private double _realized;
        private double _unrealized;
        private double _brokerage;
        private double _cash;
        private double _payin;
        private double _payout;
        private double _daylongCash;
        private double _unclearedCash;
        private double _brokerCollateral;
        private double _auxDaylongCash;
        private double _auxBrokerCollateral;
        private double _auxUnclearedCash;
        private double _cacSellCredit;
        private double _cacBuyUsed;
        private double _collateral;
        private double _grossCollateral;
        private double _span;
        private double _varElm;
        private double _exposure;
        private double _grossExposure;
        private double _grossExposureDer;
        private double _marginProtection;
        private double _scripBasket;
        private double _additionalScripBasket;
        private double _additionalMargin;
        private double _tenderMargin;
        private double _deliveryMargin;
        private double _spanComMargin;
        private double _premiumComMargin;
        private double _peakMargin;
        private double _expiryMargin;
        private double _availableMargin;
        private double _premium;


        #endregion
        #region Data Binding

        public string Level
        {
            set
            {
                // Ordinal comparison is case-sensitive and ignores culture: changing "abc" to
                // "ABC" raises an event, and null to null returns early.
                if (string.Equals(_level, value, StringComparison.Ordinal))
                {
                    return;
                }
                _level = value;
                // The field is stored before the event is raised, so handlers that read Level see
                // the new value.
                RaisePropertyChangedEvent("Level");
            }
            get
            {
                return _level;
            }
        }

        public string[] EntityInfo
        {
            set
            {
                // Static object.Equals is true when both are null; otherwise it compares arrays by
                // reference. A new array with the same contents therefore still counts as a change
                // and raises.
                if (Equals(_entityInfo, value))
                {
                    return;
                }
                _entityInfo = value;
                RaisePropertyChangedEvent("EntityInfo");
            }
            // Returns the live array, so writing EntityInfo[0] changes the item without any
            // PropertyChanged; only assigning a different array notifies.
            get
            {
                return _entityInfo;
            }
        }

        public string EntityType
        {
            set
            {
                if (string.Equals(_entityType, value, StringComparison.Ordinal))
                {
                    return;
                }
                _entityType = value;
                RaisePropertyChangedEvent("EntityType");
            }
            get
            {
                return _entityType;
            }
        }

        public string Entity
        {
            set
            {
                // string.Equals treats null and "" as different, so moving between them raises an
                // event.
                if (string.Equals(_entity, value, StringComparison.Ordinal))
                {
                    return;
                }
                _entity = value;
                RaisePropertyChangedEvent("Entity");
            }
            get
            {
                return _entity;
            }
        }

        public string NorenTimeStamp
        {
            set
            {
                // Timestamps are compared as text, so "0900" and "900" differ and raise.
                if (string.Equals(_noretimestamp, value, StringComparison.Ordinal))
                {
                    return;
                }
                _noretimestamp = value;
                RaisePropertyChangedEvent("NorenTimeStamp");
            }
            get
            {
                return _noretimestamp;
            }
        }

        public string ProfileName
        {
            set
            {
                if (string.Equals(_profileName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _profileName = value;
                RaisePropertyChangedEvent("ProfileName");
            }
            get
            {
                return _profileName;
            }
        }

        public double MtomCurrentPerc
        {
            set
            {
                // Exact == comparison: NaN never equals itself, so assigning NaN again raises
                // every time. 0.0 and -0.0 are equal, so switching between them raises nothing.
                if (_mtomCurrentPerc == value)
                {
                    return;
                }
                _mtomCurrentPerc = value;
                RaisePropertyChangedEvent("MtomCurrentPerc");
            }
            get
            {
                return _mtomCurrentPerc;
            }
        }

        public double MarginCurrentPerc
        {
            set
            {
                // Nothing is rounded before the compare: 0.1 + 0.2 gives 0.30000000000000004,
                // which differs from 0.3 and raises.
                if (_marginCurrentPerc == value)
                {
                    return;
                }
                _marginCurrentPerc = value;
                RaisePropertyChangedEvent("MarginCurrentPerc");
            }
            get
            {
                return _marginCurrentPerc;
            }
        }

        /// <summary>
        /// Any double is accepted, including negatives and infinities; nothing here checks a range.
        /// </summary>
        public double MarginUsed
        {
            set
            {
                if (_marginUsed == value)
                {
                    return;
                }
                _marginUsed = value;
                // The literal must match the property name exactly; a misspelt name raises an
                // event that bindings ignore, and bound cells keep the old value.
                RaisePropertyChangedEvent("MarginUsed");
            }
            get
            {
                return _marginUsed;
            }
        }

        public double Realized
        {
            set
            {
                if (_realized == value)
                {
                    return;
                }
                _realized = value;
                RaisePropertyChangedEvent("Realized");
            }
            get
            {
                return _realized;
            }
        }

        public double Unrealized
        {
            set
            {
                if (_unrealized == value)
                {
                    return;
                }
                _unrealized = value;
                RaisePropertyChangedEvent("Unrealized");
            }
            get
            {
                return _unrealized;
            }
        }

        public double Brokerage
        {
            set
            {
                if (_brokerage == value)
                {
                    return;
                }
                _brokerage = value;
                RaisePropertyChangedEvent("Brokerage");
            }
            get
            {
                return _brokerage;
            }
        }

        public double Cash
        {
            set
            {
                if (_cash == value)
                {
                    return;
                }
                _cash = value;
                RaisePropertyChangedEvent("Cash");
            }
            get
            {
                return _cash;
            }
        }

        public double Payin
        {
            set
            {
                if (_payin == value)
                {
                    return;
                }
                _payin = value;
                RaisePropertyChangedEvent("Payin");
            }
            get
            {
                return _payin;
            }
        }

        public double Payout
        {
            set
            {
                if (_payout == value)
                {
                    return;
                }
                _payout = value;
                RaisePropertyChangedEvent("Payout");
            }
            get
            {
                return _payout;
            }
        }

        public double DaylongCash
        {
            set
            {
                if (_daylongCash == value)
                {
                    return;
                }
                _daylongCash = value;
                RaisePropertyChangedEvent("DaylongCash");
            }
            get
            {
                return _daylongCash;
            }
        }

        public double UnclearedCash
        {
            set
            {
                if (_unclearedCash == value)
                {
                    return;
                }
                _unclearedCash = value;
                RaisePropertyChangedEvent("UnclearedCash");
            }
            get
            {
                return _unclearedCash;
            }
        }

        /// <summary>
        /// RaisePropertyChangedEvent does nothing when no handler is attached, so values set before
        /// a view binds are only stored; the binding reads them from the getter when it attaches.
        /// </summary>
        public double BrokerCollateral
        {
            set
            {
                if (_brokerCollateral == value)
                {
                    return;
                }
                _brokerCollateral = value;
                RaisePropertyChangedEvent("BrokerCollateral");
            }
            get
            {
                return _brokerCollateral;
            }
        }

        public double AuxDaylongCash
        {
            set
            {
                if (_auxDaylongCash == value)
                {
                    return;
                }
                _auxDaylongCash = value;
                RaisePropertyChangedEvent("AuxDaylongCash");
            }
            get
            {
                return _auxDaylongCash;
            }
        }

        public double AuxBrokerCollateral
        {
            set
            {
                if (_auxBrokerCollateral == value)
                {
                    return;
                }
                _auxBrokerCollateral = value;
                RaisePropertyChangedEvent("AuxBrokerCollateral");
            }
            get
            {
                return _auxBrokerCollateral;
            }
        }

        public double AuxUnclearedCash
        {
            set
            {
                if (_auxUnclearedCash == value)
                {
                    return;
                }
                _auxUnclearedCash = value;
                RaisePropertyChangedEvent("AuxUnclearedCash");
            }
            get
            {
                return _auxUnclearedCash;
            }
        }

        public double CacSellCredit
        {
            set
            {
                if (_cacSellCredit == value)
                {
                    return;
                }
                _cacSellCredit = value;
                RaisePropertyChangedEvent("CacSellCredit");
            }
            get
            {
                return _cacSellCredit;
            }
        }

        public double CacBuyUsed
        {
            set
            {
                if (_cacBuyUsed == value)
                {
                    return;
                }
                _cacBuyUsed = value;
                RaisePropertyChangedEvent("CacBuyUsed");
            }
            get
            {
                return _cacBuyUsed;
            }
        }

        /// <summary>
        /// Collateral and GrossCollateral have separate fields and event names; setting one never
        /// changes or notifies the other.
        /// </summary>
        public double Collateral
        {
            set
            {
                if (_collateral == value)
                {
                    return;
                }
                _collateral = value;
                RaisePropertyChangedEvent("Collateral");
            }
            get
            {
                return _collateral;
            }
        }

        public double GrossCollateral
        {
            set
            {
                if (_grossCollateral == value)
                {
                    return;
                }
                _grossCollateral = value;
                RaisePropertyChangedEvent("GrossCollateral");
            }
            get
            {
                return _grossCollateral;
            }
        }

        public double Span
        {
            set
            {
                if (_span == value)
                {
                    return;
                }
                _span = value;
                RaisePropertyChangedEvent("Span");
            }
            get
            {
                return _span;
            }
        }

        public double VarElm
        {
            set
            {
                if (_varElm == value)
                {
                    return;
                }
                _varElm = value;
                RaisePropertyChangedEvent("VarElm");
            }
            get
            {
                return _varElm;
            }
        }

        public double Exposure
        {
            set
            {
                if (_exposure == value)
                {
                    return;
                }
                _exposure = value;
                RaisePropertyChangedEvent("Exposure");
            }
            get
            {
                return _exposure;
            }
        }

        public double GrossExposure
        {
            set
            {
                if (_grossExposure == value)
                {
                    return;
                }
                _grossExposure = value;
                RaisePropertyChangedEvent("GrossExposure");
            }
            get
            {
                return _grossExposure;
            }
        }

        public double GrossExposureDer
        {
            set
            {
                if (_grossExposureDer == value)
                {
                    return;
                }
                _grossExposureDer = value;
                RaisePropertyChangedEvent("GrossExposureDer");
            }
            get
            {
                return _grossExposureDer;
            }
        }

        public double MarginProtection
        {
            set
            {
                if (_marginProtection == value)
                {
                    return;
                }
                _marginProtection = value;
                RaisePropertyChangedEvent("MarginProtection");
            }
            get
            {
                return _marginProtection;
            }
        }

        public double ScripBasket
        {
            set
            {
                if (_scripBasket == value)
                {
                    return;
                }
                _scripBasket = value;
                RaisePropertyChangedEvent("ScripBasket");
            }
            get
            {
                return _scripBasket;
            }
        }

        public double AdditionalScripBasket
        {
            set
            {
                if (_additionalScripBasket == value)
                {
                    return;
                }
                _additionalScripBasket = value;
                RaisePropertyChangedEvent("AdditionalScripBasket");
            }
            get
            {
                return _additionalScripBasket;
            }
        }

        public double AdditionalMargin
        {
            set
            {
                if (_additionalMargin == value)
                {
                    return;
                }
                _additionalMargin = value;
                RaisePropertyChangedEvent("AdditionalMargin");
            }
            get
            {
                return _additionalMargin;
            }
        }

        public double TenderMargin
        {
            set
            {
                if (_tenderMargin == value)
                {
                    return;
                }
                _tenderMargin = value;
                RaisePropertyChangedEvent("TenderMargin");
            }
            get
            {
                return _tenderMargin;
            }
        }

        public double DeliveryMargin
        {
            set
            {
                if (_deliveryMargin == value)
                {
                    return;
                }
                _deliveryMargin = value;
                RaisePropertyChangedEvent("DeliveryMargin");
            }
            get
            {
                return _deliveryMargin;
            }
        }

        public double SpanComMargin
        {
            set
            {
                if (_spanComMargin == value)
                {
                    return;
                }
                _spanComMargin = value;
                RaisePropertyChangedEvent("SpanComMargin");
            }
            get
            {
                return _spanComMargin;
            }
        }

        public double PremiumComMargin
        {
            set
            {
                if (_premiumComMargin == value)
                {
                    return;
                }
                _premiumComMargin = value;
                RaisePropertyChangedEvent("PremiumComMargin");
            }
            get
            {
                return _premiumComMargin;
            }
        }
        public double PeakMargin
        {
            set
            {
                if (_peakMargin == value)
                {
                    return;
                }
                _peakMargin = value;
                RaisePropertyChangedEvent("PeakMargin");
            }
            get
            {
                return _peakMargin;
            }
        }
        public double ExpiryMargin
        {
            set
            {
                if (_expiryMargin == value)
                {
                    return;
                }
                _expiryMargin = value;
                RaisePropertyChangedEvent("ExpiryMargin");
            }
            get
            {
                return _expiryMargin;
            }
        }
        /// <summary>
        /// Nothing in this class derives AvailableMargin from the other margin figures; it holds
        /// only what a caller assigns.
        /// </summary>
        public double AvailableMargin
        {
            set
            {
                if (_availableMargin == value)
                {
                    return;
                }
                _availableMargin = value;
                RaisePropertyChangedEvent("AvailableMargin");
            }
            get
            {
                return _availableMargin;
            }
        }

        public double Premium
        {
            set
            {
                if (_premium == value)
                {
                    return;
                }
                _premium = value;
                RaisePropertyChangedEvent("Premium");
            }
            get
            {
                return _premium;
            }
        }
        #endregion


        /// <summary>
        /// Assigns through the setters, but no handler can be attached yet, so no event is raised.
        /// Afterwards Level is "" rather than null, and EntityInfo is a two-slot array of nulls.
        /// </summary>
        public RiskViewItems()
        {
            EntityInfo = new string[2];
            Level = string.Empty;
        }

        /// <summary>
        /// Builds the label from up to two parts. The first is taken from Segment when
        /// ShouldSerializeSegment is true and otherwise from ExchSeg; the second is the product's
        /// UI alias. With Segment "A" and a product whose alias is "B" the result is "A^B". With
        /// only ExchSeg "C" it is "C", and with only a product it is "B". With none of the three it
        /// is an empty string. When both Segment and ExchSeg pass their checks, ExchSeg is ignored.
        /// </summary>
        public static string GetLevelInfo(OmsProtos.RedGetParamInput param)
        {
            string __sLevel = string.Empty;

            if (param.ShouldSerializeSegment())
            {
                __sLevel = param.Segment;

                if (param.ShouldSerializeProduct())
                {
                    // The separator is added only when a product part will follow, so the label
                    // never ends in '^'. It is the same character as RiskConstants.LIMIT_SEPERATOR
                    // but written as a literal.
                    __sLevel += '^';
                }
            }
            else if (param.ShouldSerializeExchSeg())
            {
                __sLevel = param.ExchSeg;

                if (param.ShouldSerializeProduct())
                {
                    __sLevel += '^';
                }
            }

            if (param.ShouldSerializeProduct())
            {
                // Needs RiskDashBoardStores.uftactions to be set, as GetPlugger does; while it is
                // null and a product is present, this throws NullReferenceException.
                __sLevel += RiskDashBoardStores.uftactions.GetProdUiAliasName(param.Product);
            }

            return __sLevel;
        }

    }
}
