/*
 * Holds one instrument's detail values as bindable properties, each backed by its own private
 * field, with nothing shared between properties except the base class call. Each setter takes the
 * same three steps: it compares the incoming value with the field, stores it, and then calls
 * OnPropertyChanged with the property's own name. Numbers and the flag are compared with ==, and
 * text is compared with ordinal string equality. No setter checks ranges, formats or nulls, so any
 * value the type allows is stored as given.
 */
using SyreVex;
using System;
using System.ComponentModel.DataAnnotations;

namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// Bindable record of instrument detail values that reports each change by property name
    /// through OnPropertyChanged. Every setter returns early when the value is unchanged, so
    /// assigning the same value twice reports only once.
    /// </summary>
    public sealed class feedInfo : ObservableObject
    {
        /// <summary>
        /// Numeric fields start at 0 and string fields start null, so an unfilled record shows
        /// empty text rather than "0" for every string value.
        /// </summary>
        private double _issueCap;
        /// <summary>
        /// Only BL_Price reads and writes this field, just as each backing field here belongs to
        /// exactly one property. Assigning the field directly would skip the change report, so
        /// writes should go through the property.
        /// </summary>
        private double _BL_Price;
        private double _BP_Price;
        /// <summary>
        /// No field is derived from another. Setting ScripBasePrice leaves BL_Price, BP_Price and
        /// BRef_Price untouched and reports only its own name.
        /// </summary>
        private double _ScripBasePrice;
        /// <summary>
        /// Starts false, and nothing in this type turns it on when BRef_Price is set, so a caller
        /// that wants it true must assign it explicitly.
        /// </summary>
        private bool _bShowBrefPrice;
        private double _BRef_Price;
        /// <summary>
        /// This is the only int quantity, unlike the long fields below, so a value above
        /// 2,147,483,647 must be narrowed before it is assigned.
        /// </summary>
        private int _PriceQuoteQty;
        /// <summary>
        /// The three long quantities start at 0, so a fresh record cannot tell a fed 0 from a value
        /// never sent, and a first assignment of 0 reports nothing.
        /// </summary>
        private long _MaxMktQuan;
        private long _ImbalQtyEqb;
        private long _ImbalQtyMktEqb;

        /// <summary>
        /// Every field from here on is text. A field stays null until it is assigned, so code that
        /// calls string methods on these getters must handle null for records that were never
        /// filled.
        /// </summary>
        private string _LTD;
        private string _WkHigh52Date;

        private string _WkLow52Date;
        /// <summary>
        /// Each string field is only stored and returned. Nothing here parses, trims or normalizes
        /// it, so the text kept is exactly the text assigned, spacing and case included.
        /// </summary>
        private string _PercExpo;
        private string _PercVar;
        private string _cashVar;
        private string _TotalMarginVarELM;
        private string _mtfHoldPerc;
        private string _mtfBtstPerc;
        private string _Nav;
        private string _ClientOiLimit;
        private string _ClientOiTmLimit;
        private string _PercOptLtp;
        private string _BrokerHaircut;
        private string _Haircut;
        private string _Min_BL_Perc;
        /// <summary>
        /// The tender and exercise start and end values are independent strings, and nothing checks
        /// that a start comes before its end, so any pair is stored as given.
        /// </summary>
        private string _TenderStartDate;
        private string _TenderEndDate;

        private string _Description;
        private string _ExerStartDate;

        private string _ExerEndDate;
        private string _RecordDate;

        private string _ExDate;
        /// <summary>
        /// Kept apart from Description, so changing one reports only that property's name and
        /// leaves the other as it was.
        /// </summary>
        private string _InstrumentInfo;

        private string _AssetGroup;
        private string _AssetSymbol;

        private string _TradeUnits;
        private string _DeliveryUnits;

        private string _CncSellCreditPerc;
        private string _PercElm;

        /// <summary>
        /// The buy and sell margins have separate fields and separate reports, so updating both
        /// sides raises two notifications, in the order the setters are called.
        /// </summary>
        private string _BuyElmMargin;
        private string _SellElmMargin;

        private string _TenderMagin;
        private string _AdLongMargin;

        private string _AdShortMargin;
        private string _SpLongMargin;

        private string _SpShortMargin;
        private string _DeliveryMargin;

        /// <summary>
        /// Like the margins above, the unit values are strings, so a count such as "100" has to be
        /// parsed before it can be used in arithmetic.
        /// </summary>
        private string _PriceUnits;
        /// <summary>
        /// Starts at 1 rather than 0, so a record never fed a factor still holds 1, and a first
        /// assignment of 1 reports no change.
        /// </summary>
        private double _RiskFactor = 1;

        /// <summary>
        /// The type strings are compared ordinally like the rest, so "A" and "a" count as different
        /// values.
        /// </summary>
        private string _SetlmntType;
        private string _ScripType;

        /// <summary>
        /// The last two text fields follow the same pattern as the others and start as null.
        /// </summary>
        private string _PosLimit;
        private string _SpdLtpPerc;

        /// <summary>
        /// Leaves every field at its declared default and reports nothing, so the first real value
        /// set on each property raises a change.
        /// </summary>
        public feedInfo()
        {
        }

        /// <summary>
        /// Doubles are compared with ==. Assigning NaN reports a change every time because NaN
        /// never equals itself, while switching between 0.0 and -0.0 reports nothing.
        /// </summary>
        public double IssueCap
        {
            // A getter only returns its field, so reading a property never raises a notification
            // and costs no more than a field read.
            get { return _issueCap; }
            set
            {
                // Example: feeding 101.5, 101.5 and then 101.6 stores and reports twice, because
                // the second write returns here before it touches the field or calls
                // OnPropertyChanged.
                if (_issueCap == value) { return; }
                // The field is written before OnPropertyChanged is called, so code that reacts to
                // the report and reads the getter gets the new value, not the old one.
                _issueCap = value;
                // The name passed must match the property name exactly, because listeners find the
                // property by this string and a mismatch leaves the binding stale.
                OnPropertyChanged("IssueCap");
            }
        }

        public double BL_Price
        {
            get { return _BL_Price; }
            set
            {
                if (_BL_Price == value) { return; }
                _BL_Price = value;
                OnPropertyChanged("BL_Price");
            }
        }
        public double BP_Price
        {
            get { return _BP_Price; }
            set
            {
                // Because == is exact, a value that differs only in its last binary digit, such as
                // 0.1 + 0.2 compared with 0.3, is treated as a change and reported.
                if (_BP_Price == value) { return; }
                _BP_Price = value;
                OnPropertyChanged("BP_Price");
            }
        }

        public double ScripBasePrice
        {
            get { return _ScripBasePrice; }
            set
            {
                if (_ScripBasePrice == value) { return; }
                _ScripBasePrice = value;
                OnPropertyChanged("ScripBasePrice");
            }
        }
        /// <summary>
        /// Kept as a separate flag from BRef_Price, so changing the price alone does not report a
        /// change to this flag, and the reverse.
        /// </summary>
        public bool bShowBrefPrice
        {
            get { return _bShowBrefPrice; }
            set
            {
                // A bool has only two outcomes: assigning true, true, then false raises two
                // reports, one for each real flip.
                if (_bShowBrefPrice == value) { return; }
                _bShowBrefPrice = value;
                OnPropertyChanged("bShowBrefPrice");
            }
        }
        public double BRef_Price
        {
            get { return _BRef_Price; }
            set
            {
                if (_BRef_Price == value) { return; }
                _BRef_Price = value;
                OnPropertyChanged("BRef_Price");
            }
        }

        /// <summary>
        /// The early return compares exact integers, so any differing value, including a negative
        /// one, is stored and reported.
        /// </summary>
        public int PriceQuoteQty
        {
            get { return _PriceQuoteQty; }
            set
            {
                // Narrowing a larger value in an unchecked context wraps it. For example,
                // 3,000,000,000 becomes -1,294,967,296, which then differs from the field and is
                // stored and reported.
                if (_PriceQuoteQty == value) { return; }
                _PriceQuoteQty = value;
                OnPropertyChanged("PriceQuoteQty");
            }
        }

        public long MaxMktQuan
        {
            get { return _MaxMktQuan; }
            set
            {
                // A long comparison is exact across its whole range, so quantities above
                // 9,007,199,254,740,992, where doubles start skipping integers, still register a
                // change of 1.
                if (_MaxMktQuan == value) { return; }
                _MaxMktQuan = value;
                OnPropertyChanged("MaxMktQuan");
            }
        }
        public long ImbalQtyEqb
        {
            get { return _ImbalQtyEqb; }
            set
            {
                // Zero is an ordinary stored value here. Setting 5 and then 0 reports twice, and
                // nothing treats 0 as clearing the field.
                if (_ImbalQtyEqb == value) { return; }
                _ImbalQtyEqb = value;
                OnPropertyChanged("ImbalQtyEqb");
            }
        }

        public long ImbalQtyMktEqb
        {
            get { return _ImbalQtyMktEqb; }
            set
            {
                // Each of the three quantity setters reports only its own name, so an update that
                // changes all three raises three separate notifications.
                if (_ImbalQtyMktEqb == value) { return; }
                _ImbalQtyMktEqb = value;
                OnPropertyChanged("ImbalQtyMktEqb");
            }
        }

        /// <summary>
        /// Dates are held as text and compared ordinally, so the same day written in two formats
        /// counts as a change and is reported.
        /// </summary>
        public string LTD
        {
            get { return _LTD; }
            set
            {
                // Ordinal equality treats null and "" as different, so replacing null with an
                // empty string reports a change.
                if (string.Equals(_LTD, value, StringComparison.Ordinal)) { return; }
                // Strings are immutable, so storing the reference is enough: the caller cannot
                // later change the text this field holds.
                _LTD = value;
                OnPropertyChanged("LTD");
            }
        }

        public string WkHigh52Date
        {
            get { return _WkHigh52Date; }
            set
            {
                // The static string.Equals returns true for two nulls, so assigning null to a
                // field that is still null reports nothing.
                if (string.Equals(_WkHigh52Date, value, StringComparison.Ordinal)) { return; }
                _WkHigh52Date = value;
                OnPropertyChanged("WkHigh52Date");
            }
        }

        public string WkLow52Date
        {
            get { return _WkLow52Date; }
            set
            {
                if (string.Equals(_WkLow52Date, value, StringComparison.Ordinal)) { return; }
                _WkLow52Date = value;
                OnPropertyChanged("WkLow52Date");
            }
        }

        /// <summary>
        /// Percentages are kept as text and never parsed, so "10" and "10.0" differ and both are
        /// reported. Any numeric use must parse the value first.
        /// </summary>
        public string PercExpo
        {
            get { return _PercExpo; }
            set
            {
                // An ordinal comparison checks character codes one by one and ignores the current
                // culture, so this check gives the same result on every machine.
                if (string.Equals(_PercExpo, value, StringComparison.Ordinal)) { return; }
                _PercExpo = value;
                OnPropertyChanged("PercExpo");
            }
        }
        public string PercVar
        {
            get { return _PercVar; }
            set
            {
                if (string.Equals(_PercVar, value, StringComparison.Ordinal)) { return; }
                _PercVar = value;
                OnPropertyChanged("PercVar");
            }
        }

        public string cashVar
        {
            get { return _cashVar; }
            set
            {
                if (string.Equals(_cashVar, value, StringComparison.Ordinal)) { return; }
                _cashVar = value;
                OnPropertyChanged("cashVar");
            }
        }


        public string TotalMarginVarELM
        {
            get { return _TotalMarginVarELM; }
            set
            {
                // Whitespace counts: "5 " and "5" differ by one character, so a padded value
                // replacing an unpadded one is stored and reported.
                if (string.Equals(_TotalMarginVarELM, value, StringComparison.Ordinal)) { return; }
                _TotalMarginVarELM = value;
                OnPropertyChanged("TotalMarginVarELM");
            }
        }
        public string mtfHoldPerc
        {
            get { return _mtfHoldPerc; }
            set
            {
                if (string.Equals(_mtfHoldPerc, value, StringComparison.Ordinal)) { return; }
                _mtfHoldPerc = value;
                OnPropertyChanged("mtfHoldPerc");
            }
        }

        public string mtfBtstPerc
        {
            get { return _mtfBtstPerc; }
            set
            {
                if (string.Equals(_mtfBtstPerc, value, StringComparison.Ordinal)) { return; }
                _mtfBtstPerc = value;
                OnPropertyChanged("mtfBtstPerc");
            }
        }

        public string Nav
        {
            get { return _Nav; }
            set
            {
                if (string.Equals(_Nav, value, StringComparison.Ordinal)) { return; }
                _Nav = value;
                OnPropertyChanged("Nav");
            }
        }
        public string ClientOiLimit
        {
            get { return _ClientOiLimit; }
            set
            {
                // A limit written as "1000" and one written as "1,000" differ here, since nothing
                // parses the text before the comparison.
                if (string.Equals(_ClientOiLimit, value, StringComparison.Ordinal)) { return; }
                _ClientOiLimit = value;
                OnPropertyChanged("ClientOiLimit");
            }
        }

        public string ClientOiTmLimit
        {
            get { return _ClientOiTmLimit; }
            set
            {
                if (string.Equals(_ClientOiTmLimit, value, StringComparison.Ordinal)) { return; }
                _ClientOiTmLimit = value;
                OnPropertyChanged("ClientOiTmLimit");
            }
        }

        public string PercOptLtp
        {
            get { return _PercOptLtp; }
            set
            {
                if (string.Equals(_PercOptLtp, value, StringComparison.Ordinal)) { return; }
                _PercOptLtp = value;
                OnPropertyChanged("PercOptLtp");
            }
        }

        public string BrokerHaircut
        {
            get { return _BrokerHaircut; }
            set
            {
                if (string.Equals(_BrokerHaircut, value, StringComparison.Ordinal)) { return; }
                _BrokerHaircut = value;
                OnPropertyChanged("BrokerHaircut");
            }
        }

        public string Haircut
        {
            get { return _Haircut; }
            set
            {
                // BrokerHaircut and Haircut have separate fields, so setting one never updates or
                // reports the other.
                if (string.Equals(_Haircut, value, StringComparison.Ordinal)) { return; }
                _Haircut = value;
                OnPropertyChanged("Haircut");
            }
        }

        public string Min_BL_Perc
        {
            get { return _Min_BL_Perc; }
            set
            {
                if (string.Equals(_Min_BL_Perc, value, StringComparison.Ordinal)) { return; }
                _Min_BL_Perc = value;
                OnPropertyChanged("Min_BL_Perc");
            }
        }

        public string TenderStartDate
        {
            get { return _TenderStartDate; }
            set
            {
                if (string.Equals(_TenderStartDate, value, StringComparison.Ordinal)) { return; }
                _TenderStartDate = value;
                OnPropertyChanged("TenderStartDate");
            }
        }
        public string TenderEndDate
        {
            get { return _TenderEndDate; }
            set
            {
                if (string.Equals(_TenderEndDate, value, StringComparison.Ordinal)) { return; }
                _TenderEndDate = value;
                OnPropertyChanged("TenderEndDate");
            }
        }

        public string Description
        {
            get { return _Description; }
            set
            {
                // The whole text is compared, so two descriptions that differ only in their last
                // character still report a change.
                if (string.Equals(_Description, value, StringComparison.Ordinal)) { return; }
                _Description = value;
                OnPropertyChanged("Description");
            }
        }
        public string ExerStartDate
        {
            get { return _ExerStartDate; }
            set
            {
                if (string.Equals(_ExerStartDate, value, StringComparison.Ordinal)) { return; }
                _ExerStartDate = value;
                OnPropertyChanged("ExerStartDate");
            }
        }

        public string ExerEndDate
        {
            get { return _ExerEndDate; }
            set
            {
                if (string.Equals(_ExerEndDate, value, StringComparison.Ordinal)) { return; }
                _ExerEndDate = value;
                OnPropertyChanged("ExerEndDate");
            }
        }

        public string RecordDate
        {
            get { return _RecordDate; }
            set
            {
                if (string.Equals(_RecordDate, value, StringComparison.Ordinal)) { return; }
                _RecordDate = value;
                OnPropertyChanged("RecordDate");
            }
        }
        public string ExDate
        {
            get { return _ExDate; }
            set
            {
                if (string.Equals(_ExDate, value, StringComparison.Ordinal)) { return; }
                _ExDate = value;
                OnPropertyChanged("ExDate");
            }
        }
        public string InstrumentInfo
        {
            get { return _InstrumentInfo; }
            set
            {
                if (string.Equals(_InstrumentInfo, value, StringComparison.Ordinal)) { return; }
                _InstrumentInfo = value;
                OnPropertyChanged("InstrumentInfo");
            }
        }

        public string AssetGroup
        {
            get { return _AssetGroup; }
            set
            {
                if (string.Equals(_AssetGroup, value, StringComparison.Ordinal)) { return; }
                _AssetGroup = value;
                OnPropertyChanged("AssetGroup");
            }
        }

        public string AssetSymbol
        {
            get { return _AssetSymbol; }
            set
            {
                // Case matters in the ordinal check, so "abc" replacing "ABC" stores the new
                // casing and reports it.
                if (string.Equals(_AssetSymbol, value, StringComparison.Ordinal)) { return; }
                _AssetSymbol = value;
                OnPropertyChanged("AssetSymbol");
            }
        }

        public string TradeUnits
        {
            get { return _TradeUnits; }
            set
            {
                if (string.Equals(_TradeUnits, value, StringComparison.Ordinal)) { return; }
                _TradeUnits = value;
                OnPropertyChanged("TradeUnits");
            }
        }
        public string DeliveryUnits
        {
            get { return _DeliveryUnits; }
            set
            {
                if (string.Equals(_DeliveryUnits, value, StringComparison.Ordinal)) { return; }
                _DeliveryUnits = value;
                OnPropertyChanged("DeliveryUnits");
            }
        }

        public string CncSellCreditPerc
        {
            get { return _CncSellCreditPerc; }
            set
            {
                if (string.Equals(_CncSellCreditPerc, value, StringComparison.Ordinal)) { return; }
                _CncSellCreditPerc = value;
                OnPropertyChanged("CncSellCreditPerc");
            }
        }
        public string PercElm
        {
            get { return _PercElm; }
            set
            {
                if (string.Equals(_PercElm, value, StringComparison.Ordinal)) { return; }
                _PercElm = value;
                OnPropertyChanged("PercElm");
            }
        }

        public string BuyElmMargin
        {
            get { return _BuyElmMargin; }
            set
            {
                if (string.Equals(_BuyElmMargin, value, StringComparison.Ordinal)) { return; }
                _BuyElmMargin = value;
                OnPropertyChanged("BuyElmMargin");
            }
        }
        public string SellElmMargin
        {
            get { return _SellElmMargin; }
            set
            {
                if (string.Equals(_SellElmMargin, value, StringComparison.Ordinal)) { return; }
                _SellElmMargin = value;
                OnPropertyChanged("SellElmMargin");
            }
        }

        /// <summary>
        /// The property name and the string passed below keep the same spelling. Renaming one
        /// without the other breaks bindings that use this name.
        /// </summary>
        public string TenderMagin
        {
            get { return _TenderMagin; }
            set
            {
                if (string.Equals(_TenderMagin, value, StringComparison.Ordinal)) { return; }
                _TenderMagin = value;
                OnPropertyChanged("TenderMagin");
            }
        }

        public string AdLongMargin
        {
            get { return _AdLongMargin; }
            set
            {
                if (string.Equals(_AdLongMargin, value, StringComparison.Ordinal)) { return; }
                _AdLongMargin = value;
                OnPropertyChanged("AdLongMargin");
            }
        }
        public string AdShortMargin
        {
            get { return _AdShortMargin; }
            set
            {
                if (string.Equals(_AdShortMargin, value, StringComparison.Ordinal)) { return; }
                _AdShortMargin = value;
                OnPropertyChanged("AdShortMargin");
            }
        }
        public string SpLongMargin
        {
            get { return _SpLongMargin; }
            set
            {
                if (string.Equals(_SpLongMargin, value, StringComparison.Ordinal)) { return; }
                _SpLongMargin = value;
                OnPropertyChanged("SpLongMargin");
            }
        }

        public string SpShortMargin
        {
            get { return _SpShortMargin; }
            set
            {
                if (string.Equals(_SpShortMargin, value, StringComparison.Ordinal)) { return; }
                _SpShortMargin = value;
                OnPropertyChanged("SpShortMargin");
            }
        }

        public string DeliveryMargin
        {
            get { return _DeliveryMargin; }
            set
            {
                if (string.Equals(_DeliveryMargin, value, StringComparison.Ordinal)) { return; }
                _DeliveryMargin = value;
                OnPropertyChanged("DeliveryMargin");
            }
        }
        public string PriceUnits
        {
            get { return _PriceUnits; }
            set
            {
                if (string.Equals(_PriceUnits, value, StringComparison.Ordinal)) { return; }
                _PriceUnits = value;
                OnPropertyChanged("PriceUnits");
            }
        }

        /// <summary>
        /// Uses exact double comparison like the other prices, so 1.0 and a computed 0.9999999
        /// count as different values.
        /// </summary>
        public double RiskFactor
        {
            get { return _RiskFactor; }
            set
            {
                // No range check applies, so 0 or a negative factor replaces the starting value of
                // 1 and is reported like any other change.
                if (_RiskFactor == value) { return; }
                _RiskFactor = value;
                OnPropertyChanged("RiskFactor");
            }
        }

        public string SetlmntType
        {
            get { return _SetlmntType; }
            set
            {
                // Setting null over a stored value counts as a change and is reported, and it
                // returns the property to the same state as a fresh record.
                if (string.Equals(_SetlmntType, value, StringComparison.Ordinal)) { return; }
                _SetlmntType = value;
                OnPropertyChanged("SetlmntType");
            }
        }

        public string ScripType
        {
            get { return _ScripType; }
            set
            {
                if (string.Equals(_ScripType, value, StringComparison.Ordinal)) { return; }
                _ScripType = value;
                OnPropertyChanged("ScripType");
            }
        }

        public string PosLimit
        {
            get { return _PosLimit; }
            set
            {
                if (string.Equals(_PosLimit, value, StringComparison.Ordinal)) { return; }
                _PosLimit = value;
                OnPropertyChanged("PosLimit");
            }
        }

        public string SpdLtpPerc
        {
            get { return _SpdLtpPerc; }
            set
            {
                // This last setter uses the same compare, store, report order as every property
                // above, so a new property should keep those three steps and pass its own exact
                // name.
                if (string.Equals(_SpdLtpPerc, value, StringComparison.Ordinal)) { return; }
                _SpdLtpPerc = value;
                OnPropertyChanged("SpdLtpPerc");
            }
        }
    }
}
