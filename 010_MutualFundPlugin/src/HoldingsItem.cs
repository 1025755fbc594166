/*
 * Holds the fields of one holdings entry as bindable properties that listeners observe through the
 * inherited PropertyChanged event. Every setter follows one pattern: compare the incoming value
 * with the stored field and return early when equal; otherwise store it and raise a notification
 * named after the property, so listeners hear only real changes. String properties compare
 * ordinally, and numeric and flag properties use ==. Whatever order assignments come in, each
 * property that actually changed produces one notification. Fields start at their type defaults
 * except NSERoundOff, which starts at 2.
 */
using System;

namespace MutualFundPlugin
{
	/// <summary>
	/// Inherits RaisePropertyChangedEvent from ObservableObject, which does nothing when no
	/// listener is attached, so setters can run before any binding exists.
	/// </summary>
	public class HoldingsItem: ObservableObject
	{
		private string _Product;
		private string _AccountId;
		private string _Exchange;
		private string _Token;
		private string _SymbolName;
		private double _HoldingQty;
		private double _UsedQty;
		private string _FolioNo;
		private string _EUIN;

//-----------------MF----------------
		private string _TrdSymbol;
		/// <summary>
		/// Starts at 2 rather than 0, so assigning 2 to a new instance counts as no change and
		/// raises nothing.
		/// </summary>
		private int _NSERoundOff = 2;
		private double _ClosePrice;

		private string _CollateralMode;
		private double _CollateralQty;
		private double _HairCut;
		private string _CompanyName;
		private double _ActualPrice;

		private bool _IsCollateral;
		private double _DPHoldingsQty;
		private double _BenHoldingsQty;
		private double _UnPledgedQty;
		private double _NonPOAQty;
		private double _BrokerCollateralQty;
		private double _BrokerHairCut;

		public string Product
		{
			get { return _Product; }
			set
			{
				// Ordinal comparison goes code unit by code unit, so "abc" to "ABC" notifies. Two
				// nulls count as equal, so assigning null to an unset string raises nothing.
				if (string.Equals(_Product, value, StringComparison.Ordinal)) return;
				_Product = value;
				// nameof ties the reported name to the property, so renaming the property keeps
				// bound listeners matched.
				RaisePropertyChangedEvent(nameof(Product));
			}
		}
		public string AccountId
		{
			get { return _AccountId; }
			set
			{
				if (string.Equals(_AccountId, value, StringComparison.Ordinal)) return;
				_AccountId = value;
				RaisePropertyChangedEvent(nameof(AccountId));
			}
		}
		public string Exchange
		{
			get { return _Exchange; }
			set
			{
				if (string.Equals(_Exchange, value, StringComparison.Ordinal)) return;
				_Exchange = value;
				RaisePropertyChangedEvent(nameof(Exchange));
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

		public double HoldingQty
		{
			get { return _HoldingQty; }
			set
			{
				// Exact double equality means 10 to 10.0 raises nothing. NaN never equals itself,
				// though, so each assignment of NaN notifies again.
				if (_HoldingQty == value) return;
				_HoldingQty = value;
				RaisePropertyChangedEvent(nameof(HoldingQty));
			}
		}

		public double UsedQty
		{
			get { return _UsedQty; }
			set
			{
				if (_UsedQty == value) return;
				_UsedQty = value;
				RaisePropertyChangedEvent(nameof(UsedQty));
			}
		}

		public string FolioNo
		{
			get { return _FolioNo; }
			set
			{
				if (string.Equals(_FolioNo, value, StringComparison.Ordinal)) return;
				_FolioNo = value;
				RaisePropertyChangedEvent(nameof(FolioNo));
			}
		}
		public string EUIN
		{
			get { return _EUIN; }
			set
			{
				if (string.Equals(_EUIN, value, StringComparison.Ordinal)) return;
				_EUIN = value;
				RaisePropertyChangedEvent(nameof(EUIN));
			}
		}

		//-------------------MF------------------------

		public string TrdSymbol
		{
			get { return _TrdSymbol; }
			set
			{
				if (string.Equals(_TrdSymbol, value, StringComparison.Ordinal)) return;
				_TrdSymbol = value;
				RaisePropertyChangedEvent(nameof(TrdSymbol));
			}
		}

		public int NSERoundOff
		{
			get { return _NSERoundOff; }
			set
			{
				if (_NSERoundOff == value) return;
				_NSERoundOff = value;
				RaisePropertyChangedEvent(nameof(NSERoundOff));
			}
		}

		public double ClosePrice
		{
			get { return _ClosePrice; }
			set
			{
				if (_ClosePrice == value) return;
				_ClosePrice = value;
				RaisePropertyChangedEvent(nameof(ClosePrice));
			}
		}

		public string CollateralMode
		{
			get { return _CollateralMode; }
			set
			{
				if (string.Equals(_CollateralMode, value, StringComparison.Ordinal)) return;
				_CollateralMode = value;
				RaisePropertyChangedEvent(nameof(CollateralMode));
			}
		}

		public double CollateralQty
		{
			get { return _CollateralQty; }
			set
			{
				// Zero is the starting value, so assigning 0 to an unset quantity such as this one
				// raises nothing.
				if (_CollateralQty == value) return;
				_CollateralQty = value;
				RaisePropertyChangedEvent(nameof(CollateralQty));
			}
		}

		public double HairCut
		{
			get { return _HairCut; }
			set
			{
				if (_HairCut == value) return;
				_HairCut = value;
				RaisePropertyChangedEvent(nameof(HairCut));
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

		public double ActualPrice
		{
			get { return _ActualPrice; }
			set
			{
				if (_ActualPrice == value) return;
				_ActualPrice = value;
				RaisePropertyChangedEvent(nameof(ActualPrice));
			}
		}

		/// <summary>
		/// The flag notifies only on a real toggle; repeated false assignments on a new item stay
		/// silent.
		/// </summary>
		public bool IsCollateral
		{
			get { return _IsCollateral; }
			set
			{
				if (_IsCollateral == value) return;
				_IsCollateral = value;
				RaisePropertyChangedEvent(nameof(IsCollateral));
			}
		}

		public double DPHoldingsQty
		{
			get { return _DPHoldingsQty; }
			set
			{
				if (_DPHoldingsQty == value) return;
				_DPHoldingsQty = value;
				RaisePropertyChangedEvent(nameof(DPHoldingsQty));
			}
		}

		public double BenHoldingsQty
		{
			get { return _BenHoldingsQty; }
			set
			{
				if (_BenHoldingsQty == value) return;
				_BenHoldingsQty = value;
				RaisePropertyChangedEvent(nameof(BenHoldingsQty));
			}
		}

		public double UnPledgedQty
		{
			get { return _UnPledgedQty; }
			set
			{
				if (_UnPledgedQty == value) return;
				_UnPledgedQty = value;
				RaisePropertyChangedEvent(nameof(UnPledgedQty));
			}
		}

		public double NonPOAQty
		{
			get { return _NonPOAQty; }
			set
			{
				if (_NonPOAQty == value) return;
				_NonPOAQty = value;
				RaisePropertyChangedEvent(nameof(NonPOAQty));
			}
		}

		public double BrokerCollateralQty
		{
			get { return _BrokerCollateralQty; }
			set
			{
				if (_BrokerCollateralQty == value) return;
				_BrokerCollateralQty = value;
				RaisePropertyChangedEvent(nameof(BrokerCollateralQty));
			}
		}

		public double BrokerHairCut
		{
			get { return _BrokerHairCut; }
			set
			{
				// Follows the same compare, store, notify order as every other setter. Because the
				// field is stored before raising, a listener that reads the property inside its
				// handler already sees the new value.
				if (_BrokerHairCut == value) return;
				_BrokerHairCut = value;
				RaisePropertyChangedEvent(nameof(BrokerHairCut));
			}
		}

	}

}
