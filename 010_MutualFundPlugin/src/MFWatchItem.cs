/*
 * Holds one watch-list entry's instrument details and SIP limits as bindable properties. Each
 * property raises the inherited change notification only when an assignment actually changes the
 * stored value. Strings compare ordinally and numbers with ==, while scripinfo, the two string
 * arrays and the dictionary go through object.Equals. For the arrays and the dictionary that
 * comparison is by reference: handing in a new instance with identical contents notifies, while
 * editing the held instance in place notifies nothing. SipDetailMap starts as an empty dictionary,
 * whereas ListFreq, ListSipDetails and scripinfo start null.
 */
using System;
using System.Collections.Generic;

namespace MutualFundPlugin
{
	/// <summary>
	/// Inherits its notification from ObservableObject, which skips raising when nothing is
	/// subscribed.
	/// </summary>
	public class MFWatchItem : ObservableObject
	{
		private SyreVex.ScripData _scripinfo;
		private string _Exchange;
        private string _SymbolName;
        private string _TrdSym;
        private string _OptionType;
		private string _Token;
		private string _InstrumentName;
		private string _CompanyName;
        private string _ISIN;
		private double _TickSize;
		private double _MinLotSize;
		private double _NAV;
		private double _HLMaxPrice;
		private double _BoMaxPrice;
		/// <summary>
		/// FaceValue is a long, so assigning it from a double needs an explicit cast and drops any
		/// fraction.
		/// </summary>
		private long _FaceValue;
		private double _QtyPrecision;
		private double _PricePrecision;
		private double _PriceMultiplier;
		private int _PrecPoints;
		private int _Multiplier;
		private double _BoMinPrice;
		private double _SipMinAmt;
		private double _SipMaxAmt;
		private double _SipIncAmt;
		private long _SipMinIns;
		private long _SipMaxIns;
		private int _MktInd;
		private string[] _ListFreq;
		private string[] _ListSipDetails;
		/// <summary>
		/// Initialized to an empty dictionary, so the getter returns a usable instance until the
		/// setter is given null or another map.
		/// </summary>
		private Dictionary<string, string> _SipDetailMap = new Dictionary<string, string>();

		public SyreVex.ScripData scripinfo
		{
			get { return _scripinfo; }
			set
			{
				// The static Equals treats two nulls as equal and a null against a non-null value
				// as different. Otherwise it defers to the stored value's own Equals.
				if (Equals(_scripinfo, value)) return;
				_scripinfo = value;
				// Raised after the field is stored, so a handler that reads scripinfo gets the new
				// value.
				RaisePropertyChangedEvent(nameof(scripinfo));
			}
		}
		public string Exchange
        {
            get { return _Exchange; }
            set
            {
                // With ordinal comparison, a case-only change such as "nse" to "NSE" notifies,
                // while null against null does not.
                if (string.Equals(_Exchange, value, StringComparison.Ordinal)) return;
                _Exchange = value;
                RaisePropertyChangedEvent(nameof(Exchange));
            }
        }
        public string SymbolName
        {
            get { return _SymbolName; }
            set
            {
                if (string.Equals(_SymbolName, value, StringComparison.Ordinal)) return;
                _SymbolName = value;
                RaisePropertyChangedEvent(nameof(SymbolName));
            }
        }

        public string TrdSym
        {
            get { return _TrdSym; }
            set
            {
                if (string.Equals(_TrdSym, value, StringComparison.Ordinal)) return;
                _TrdSym = value;
                RaisePropertyChangedEvent(nameof(TrdSym));
            }
        }

        public string OptionType
        {
            get { return _OptionType; }
            set
            {
                if (string.Equals(_OptionType, value, StringComparison.Ordinal)) return;
                _OptionType = value;
                RaisePropertyChangedEvent(nameof(OptionType));
            }
        }

        public string Token
		{
			get { return _Token; }
			set
			{
				if (string.Equals(_Token, value, StringComparison.Ordinal)) return;
				_Token = value;
				RaisePropertyChangedEvent(nameof(Token));
			}
		}

		public string InstrumentName
		{
			get { return _InstrumentName; }
			set
			{
				if (string.Equals(_InstrumentName, value, StringComparison.Ordinal)) return;
				_InstrumentName = value;
				RaisePropertyChangedEvent(nameof(InstrumentName));
			}
		}

		public string CompanyName
		{
			get { return _CompanyName; }
			set
			{
				if (string.Equals(_CompanyName, value, StringComparison.Ordinal)) return;
				_CompanyName = value;
				RaisePropertyChangedEvent(nameof(CompanyName));
			}
		}

		public string ISIN
		{
			get { return _ISIN; }
			set
			{
				if (string.Equals(_ISIN, value, StringComparison.Ordinal)) return;
				_ISIN = value;
				RaisePropertyChangedEvent(nameof(ISIN));
			}
		}

        public double TickSize
		{
			get { return _TickSize; }
			set
			{
				// Under exact double comparison, assigning 0.05 over a stored 0.05 stays silent. A
				// NaN assignment notifies every time because NaN differs from itself.
				if (_TickSize == value) return;
				_TickSize = value;
				RaisePropertyChangedEvent(nameof(TickSize));
			}
		}
		
		public double MinLotSize
		{
			get { return _MinLotSize; }
			set
			{
				if (_MinLotSize == value) return;
				_MinLotSize = value;
				RaisePropertyChangedEvent(nameof(MinLotSize));
			}
		}

		public double NAV
		{
			get { return _NAV; }
			set
			{
				if (_NAV == value) return;
				_NAV = value;
				RaisePropertyChangedEvent(nameof(NAV));
			}
		}

		public double HLMaxPrice
		{
			get { return _HLMaxPrice; }
			set
			{
				if (_HLMaxPrice == value) return;
				_HLMaxPrice = value;
				RaisePropertyChangedEvent(nameof(HLMaxPrice));
			}
		}

		public double BoMaxPrice
		{
			get { return _BoMaxPrice; }
			set
			{
				if (_BoMaxPrice == value) return;
				_BoMaxPrice = value;
				RaisePropertyChangedEvent(nameof(BoMaxPrice));
			}
		}

		public long FaceValue
		{
			get { return _FaceValue; }
			set
			{
				if (_FaceValue == value) return;
				_FaceValue = value;
				RaisePropertyChangedEvent(nameof(FaceValue));
			}
		}

		//--------------------MF-------------------

		public double QtyPrecision
		{
			get { return _QtyPrecision; }
			set
			{
				if (_QtyPrecision == value) return;
				_QtyPrecision = value;
				RaisePropertyChangedEvent(nameof(QtyPrecision));
			}
		}

		public double PricePrecision
		{
			get { return _PricePrecision; }
			set
			{
				if (_PricePrecision == value) return;
				_PricePrecision = value;
				RaisePropertyChangedEvent(nameof(PricePrecision));
			}
		}

		public double PriceMultiplier
		{
			get { return _PriceMultiplier; }
			set
			{
				if (_PriceMultiplier == value) return;
				_PriceMultiplier = value;
				RaisePropertyChangedEvent(nameof(PriceMultiplier));
			}
		}

		public int PrecPoints
		{
			get { return _PrecPoints; }
			set
			{
				if (_PrecPoints == value) return;
				_PrecPoints = value;
				RaisePropertyChangedEvent(nameof(PrecPoints));
			}
		}

		public int Multiplier
		{
			get { return _Multiplier; }
			set
			{
				if (_Multiplier == value) return;
				_Multiplier = value;
				RaisePropertyChangedEvent(nameof(Multiplier));
			}
		}
		public double BoMinPrice
		{
			get { return _BoMinPrice; }
			set
			{
				if (_BoMinPrice == value) return;
				_BoMinPrice = value;
				RaisePropertyChangedEvent(nameof(BoMinPrice));
			}
		}

		public double SipMinAmt
		{
			get { return _SipMinAmt;  }
			set
			{
				if (_SipMinAmt == value) return;
				_SipMinAmt = value;
				RaisePropertyChangedEvent(nameof(SipMinAmt));
			}
		}

		public double SipMaxAmt
		{
			get { return _SipMaxAmt; }
			set
			{
				if (_SipMaxAmt == value) return;
				_SipMaxAmt = value;
				RaisePropertyChangedEvent(nameof(SipMaxAmt));
			}
		}

		public double SipIncAmt
		{
			get { return _SipIncAmt; }
			set
			{
				if (_SipIncAmt == value) return;
				_SipIncAmt = value;
				RaisePropertyChangedEvent(nameof(SipIncAmt));
			}
		}

		public long SipMinIns
		{
			get { return _SipMinIns; }
			set
			{
				// Starts at 0 like the other counts, so assigning 0 to a new item raises nothing.
				if (_SipMinIns == value) return;
				_SipMinIns = value;
				RaisePropertyChangedEvent(nameof(SipMinIns));
			}
		}

		public long SipMaxIns
		{
			get { return _SipMaxIns; }
			set
			{
				if (_SipMaxIns == value) return;
				_SipMaxIns = value;
				RaisePropertyChangedEvent(nameof(SipMaxIns));
			}
		}

		public int MktInd
		{
			get { return _MktInd; }
			set
			{
				if (_MktInd == value) return;
				_MktInd = value;
				RaisePropertyChangedEvent(nameof(MktInd));
			}
		}
		public string[] ListFreq
		{
			get { return _ListFreq; }
			set
			{
				// Arrays do not override Equals, so this is a reference check. A fresh array with
				// the same strings notifies, while changing an element of the held array raises
				// nothing and listeners receive no notice.
				if (Equals(_ListFreq,value)) return;
				_ListFreq = value;
				RaisePropertyChangedEvent(nameof(ListFreq));
			}
		}

		public string[] ListSipDetails
		{
			get { return _ListSipDetails; }
			set
			{
				// Uses the same reference check as ListFreq; it starts null, so assigning null to
				// a new item raises nothing.
				if (Equals(_ListSipDetails, value)) return;
				_ListSipDetails = value;
				RaisePropertyChangedEvent(nameof(ListSipDetails));
			}
		}

		public Dictionary<string,string> SipDetailMap
		{
			get { return _SipDetailMap; }
			set
			{
				// Dictionary keeps reference equality, so Add or indexer writes on the held map
				// notify no one; only replacing the whole map raises SipDetailMap.
				if (Equals(_SipDetailMap, value)) return;
				_SipDetailMap = value;
				RaisePropertyChangedEvent(nameof(SipDetailMap));
			}
		}
	}
	
}
