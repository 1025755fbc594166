/*
 * Holds one summary row of position risk figures for an account and symbol, shaped for binding to
 * a grid. Every property is backed by a field, and its setter raises change notification through
 * the base class only when the new value differs, so assigning an unchanged figure triggers no
 * update. The class computes nothing itself: P&L, exposure, Greek, lot, margin and premium values
 * are all assigned from outside. RoundOff and DeltaRoundOff carry display precisions that nothing
 * here applies, and positionitem links back to a PositionsItem.
 */
using System;
using DevExpress.Xpf.Grid;
using System.Windows.Media.Animation;
namespace SyvaDex.UFT_Stores
{
    /// <summary>
    /// The constructor sets nothing, so numeric fields start at zero and strings at null; only the
    /// two precision fields have initializers.
    /// </summary>
    public sealed class GreekSummaryItems : ObservableObject
    {
        #region Public Members
        /// <summary>
        /// The static Equals(object, object) uses PositionsItem's Equals override if it has one,
        /// otherwise reference identity, so an equal instance raises no notification.
        /// </summary>
        private PositionsItem _PositionItem;
        /// <summary>
        /// The identity strings are compared ordinally: "ABC" against "abc" counts as a change, and
        /// so does null against an empty string.
        /// </summary>
        private string _strAccountId;
        private string _strSymbolName;
        private double _dUnrealizedPNL;
        private double _dRealizedPNL;
        /// <summary>
        /// Kept separate from _dDelta, _dCallDelta and _dPutDelta; each of these has its own
        /// property and its own notification.
        /// </summary>
        private double _TotDetla;
        private double _dFutExpo;
        private double _dCashExpo;
        private double _dCallDelta;
        private double _dPutDelta;
        private double _dGamma;
        private double _dTheta;
        private double _dVega;
        private double _dRho;
        private double _dMarginUsed;
        /// <summary>
        /// Futures and option lots are long while uncovered lots is int, so assigning a long value
        /// to iUncoveredLots needs an explicit cast.
        /// </summary>
        private long _iFutLots;
        private long _iOptLots;
        private int _iUncoveredLots;
        private string _strProduct;
        /// <summary>
        /// Compared ordinally like the other strings, so a change of case alone raises
        /// notification.
        /// </summary>
        private string _strStg;
        private double _dSpanUsed;
        private double _dSumDeltaWCput;
        private double _dSumDeltaWCcall;
        private double _dPremiumBuy;
        private double _dPremiumSell;
        private double _dDelta;
        private double _dMtom;
        /// <summary>
        /// Stored independently of dFutExpo; setting one never updates or notifies the other.
        /// </summary>
        private double _dFutExpoLTP;
        private double _dPremiumBuyCost;
        /// <summary>
        /// Each premium cost field sits alongside its premium value, and each has its own property.
        /// </summary>
        private double _dPremiumSellCost;


        /// <summary>
        /// Default precisions are 2 decimals for general figures and 4 for delta.
        /// </summary>
        private int _iRoundOff = 2;
        private int _iDeltaRoundOff = 4;
        #endregion Public Members

        /// <summary>
        /// Does nothing, so an instance starts with all figures at zero until they are assigned.
        /// </summary>
        public GreekSummaryItems()
        {

        }

        public PositionsItem positionitem
        {
            get { return _PositionItem; }
            set
            {
                // The property is named in lower case, and nameof keeps the notification name
                // identical to it.
                if (Equals(_PositionItem, value))
                {
                    return;
                }
                _PositionItem = value;
                OnPropertyChanged(nameof(positionitem));
            }
        }

        public string AccountId
        {
            get { return _strAccountId; }
            set
            {
                if (string.Equals(_strAccountId, value, StringComparison.Ordinal))
                    return;
                _strAccountId = value;
                OnPropertyChanged(nameof(AccountId));
            }
        }
        public string SymbolName
        {
            get { return _strSymbolName; }
            set
            {
                if (string.Equals(_strSymbolName, value, StringComparison.Ordinal))
                    return;
                _strSymbolName = value;
                OnPropertyChanged(nameof(SymbolName));
            }
        }
        public double dUnrealizedPNL
        {
            get { return _dUnrealizedPNL; }
            set
            {
                // Double equality is exact: 0.1 + 0.2 assigned where 0.3 is held counts as a
                // change, and NaN never equals itself, so assigning NaN raises notification every
                // time.
                if (_dUnrealizedPNL == value)
                    return;
                _dUnrealizedPNL = value;
                OnPropertyChanged(nameof(dUnrealizedPNL));
            }
        }
        public double dRealizedPNL
        {
            get { return _dRealizedPNL; }
            set
            {
                if (_dRealizedPNL == value)
                    return;
                _dRealizedPNL = value;
                OnPropertyChanged(nameof(dRealizedPNL));
            }
        }
        public double TotDetla
        {
            get { return _TotDetla; }
            set
            {
                if (_TotDetla == value)
                    return;
                _TotDetla = value;
                OnPropertyChanged(nameof(TotDetla));
            }
        }
        public double dFutExpo
        {
            get { return _dFutExpo; }
            set
            {
                if (_dFutExpo == value)
                    return;
                _dFutExpo = value;
                OnPropertyChanged(nameof(dFutExpo));
            }
        }
        public double dCashExpo
        {
            get { return _dCashExpo; }
            set
            {
                if (_dCashExpo == value)
                    return;
                _dCashExpo = value;
                OnPropertyChanged(nameof(dCashExpo));
            }
        }
        public double dCallDelta
        {
            get { return _dCallDelta; }
            set
            {
                if (_dCallDelta == value)
                    return;
                _dCallDelta = value;
                OnPropertyChanged(nameof(dCallDelta));
            }
        }
        public double dPutDelta
        {
            get { return _dPutDelta; }
            set
            {
                if (_dPutDelta == value)
                    return;
                _dPutDelta = value;
                OnPropertyChanged(nameof(dPutDelta));
            }
        }
        public double dGamma
        {
            get { return _dGamma; }
            set
            {
                if (_dGamma == value)
                    return;
                _dGamma = value;
                OnPropertyChanged(nameof(dGamma));
            }
        }
        public double dTheta
        {
            get { return _dTheta; }
            set
            {
                if (_dTheta == value)
                    return;
                _dTheta = value;
                OnPropertyChanged(nameof(dTheta));
            }
        }
        public double dVega
        {
            get { return _dVega; }
            set
            {
                if (_dVega == value)
                    return;
                _dVega = value;
                OnPropertyChanged(nameof(dVega));
            }
        }
        public double dRho
        {
            get { return _dRho; }
            set
            {
                if (_dRho == value)
                    return;
                _dRho = value;
                OnPropertyChanged(nameof(dRho));
            }
        }
        public double MarginUsed
        {
            get { return _dMarginUsed; }
            set
            {
                if (_dMarginUsed == value)
                    return;
                _dMarginUsed = value;
                OnPropertyChanged(nameof(MarginUsed));
            }
        }
        public long iFutLots
        {
            get { return _iFutLots; }
            set
            {
                // Lot counts compare as integers, so any different count, including a change of
                // sign, raises notification.
                if (_iFutLots == value)
                    return;
                _iFutLots = value;
                OnPropertyChanged(nameof(iFutLots));
            }
        }
        public long iOptLots
        {
            get { return _iOptLots; }
            set
            {
                if (_iOptLots == value)
                    return;
                _iOptLots = value;
                OnPropertyChanged(nameof(iOptLots));
            }
        }
        public int iUncoveredLots
        {
            get { return _iUncoveredLots; }
            set
            {
                if (_iUncoveredLots == value)
                    return;
                _iUncoveredLots = value;
                OnPropertyChanged(nameof(iUncoveredLots));
            }
        }
        public string strProduct
        {
            get { return _strProduct; }
            set
            {
                if (string.Equals(_strProduct, value, StringComparison.Ordinal))
                    return;
                _strProduct = value;
                OnPropertyChanged(nameof(strProduct));
            }
        }
        public string strStg
        {
            get { return _strStg; }
            set
            {
                if (string.Equals(_strStg, value, StringComparison.Ordinal))
                    return;
                _strStg = value;
                OnPropertyChanged(nameof(strStg));
            }
        }
        public double dSpanUsed
        {
            get { return _dSpanUsed; }
            set
            {
                if (_dSpanUsed == value)
                    return;
                _dSpanUsed = value;
                OnPropertyChanged(nameof(dSpanUsed));
            }
        }
        public double dSumDeltaWCput
        {
            get { return _dSumDeltaWCput; }
            set
            {
                if (_dSumDeltaWCput == value)
                    return;
                _dSumDeltaWCput = value;
                OnPropertyChanged(nameof(dSumDeltaWCput));
            }
        }
        public double dSumDeltaWCcall
        {
            get { return _dSumDeltaWCcall; }
            set
            {
                if (_dSumDeltaWCcall == value)
                    return;
                _dSumDeltaWCcall = value;
                OnPropertyChanged(nameof(dSumDeltaWCcall));
            }
        }
        public double dPremiumBuy
        {
            get { return _dPremiumBuy; }
            set
            {
                if (_dPremiumBuy == value)
                    return;
                _dPremiumBuy = value;
                OnPropertyChanged(nameof(dPremiumBuy));
            }
        }
        public double dPremiumSell
        {
            get { return _dPremiumSell; }
            set
            {
                if (_dPremiumSell == value)
                    return;
                _dPremiumSell = value;
                OnPropertyChanged(nameof(dPremiumSell));
            }
        }
        public double dDelta
        {
            get { return _dDelta; }
            set
            {
                if (_dDelta == value)
                    return;
                _dDelta = value;
                OnPropertyChanged(nameof(dDelta));
            }
        }
        public double dMtom
        {
            get { return _dMtom; }
            set
            {
                // Uses the same exact double comparison as the other figures, so tiny
                // floating-point differences still notify.
                if (_dMtom == value)
                    return;
                _dMtom = value;
                OnPropertyChanged(nameof(dMtom));
            }
        }
        public double dFutExpoLTP
        {
            get { return _dFutExpoLTP; }
            set
            {
                if (_dFutExpoLTP == value)
                    return;
                _dFutExpoLTP = value;
                OnPropertyChanged(nameof(dFutExpoLTP));
            }
        }
        public double dPremiumBuyCost
        {
            get { return _dPremiumBuyCost; }
            set
            {
                if (_dPremiumBuyCost == value)
                    return;
                _dPremiumBuyCost = value;
                OnPropertyChanged(nameof(dPremiumBuyCost));
            }
        }
        public double dPremiumSellCost
        {
            get { return _dPremiumSellCost; }
            set
            {
                if (_dPremiumSellCost == value)
                    return;
                _dPremiumSellCost = value;
                OnPropertyChanged(nameof(dPremiumSellCost));
            }
        }
        /// <summary>
        /// Changing the general precision raises its own notification.
        /// </summary>
        public int RoundOff
        {
            get { return _iRoundOff; }
            set
            {
                if (_iRoundOff == value)
                    return;
                _iRoundOff = value;
                OnPropertyChanged(nameof(RoundOff));
            }
        }
        /// <summary>
        /// Kept apart from RoundOff so delta can be shown with more decimals than the other
        /// figures.
        /// </summary>
        public int DeltaRoundOff
        {
            get { return _iDeltaRoundOff; }
            set
            {
                if (_iDeltaRoundOff == value)
                    return;
                _iDeltaRoundOff = value;
                OnPropertyChanged(nameof(DeltaRoundOff));
            }
        }
    }
}
