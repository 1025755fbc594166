/*
 * Builds the figures for a summary panel from whichever book rows the user selects: a single
 * BluBookItem or LineBookItem, or a collection of BluBookItem, LineBookItem or LineOrdItems. Each
 * selection handler follows the same order. ClearValues resets every figure, DisplayLinebookInfo
 * or DisplayOrderbookInfo is called on the rows to be counted, the number format is chosen, then
 * averages, display strings, the completion percentage, the converted values and the background
 * brush are worked out. The numeric properties are shared between these steps, acting first as
 * accumulators and then as bound display values. The conversion currency and rate are read from
 * NorenStores.settingsStore in the constructor and written back by SummaryDisposeClean. Multi-row
 * selections must first pass IsScripMismatched, which closes the registered window and shows an
 * error when the rows disagree on segment.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using MilaBex;
using static MilaBex.NorenConstants;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluSummaryViewModel : BaseWinViewModel
    {

        #region [Private Data Member Region ]
        /// <summary>
        /// Window registered through UpdOpenWinInst. The scrip-mismatch checks close it when it is
        /// set and skip it while it is null.
        /// </summary>
        BluSummaryWin blu_summary_win;
        /// <summary>
        /// Most recent tab created by LoadTabProp. Each call replaces this reference with a new
        /// instance, while the earlier tab stays in BluProp.
        /// </summary>
        public TabBluProp tab_prop;
        private List<TabItem> _BluProp;
        /// <summary>
        /// Currencies offered for conversion. The constructor fills it with CONST.SYMBOL_USD and
        /// CONST.SYMBOL_EURO, and nothing shown here changes it afterwards.
        /// </summary>
        private ObservableCollection<string> _CurrencyList;
        /// <summary>
        /// Public backing field. Writing to it directly skips the SelectedCurrency setter, so no
        /// change notification is sent, bIsPriceConvVisible is not updated and the converted values
        /// are not recalculated.
        /// </summary>
        public string _SelectedCurrency;
        /// <summary>
        /// Conversion rate kept as text. Each Calculate method parses it with
        /// UFT_Convertor.GetDoubleValue when it runs, and a parsed rate of zero or less leaves the
        /// amount unconverted.
        /// </summary>
        string _PriceConvVal;
        private bool _IsPriceConvVisible;

        /// <summary>
        /// The three brushes are built once per instance from ARGB hex strings through
        /// BrushConverter. The single-item handlers and GetScripTransTypeColor copy one of them
        /// into BluSummaryBack.
        /// </summary>
        private Brush _BlueBack = (SolidColorBrush)new BrushConverter().ConvertFrom("#002255bb");
        private Brush _RedBack = (SolidColorBrush)new BrushConverter().ConvertFrom("#00bb2d22");
        private Brush _GreyBack = (SolidColorBrush)new BrushConverter().ConvertFrom("#00555555");

        /// <summary>
        /// Holds the last BluBookItem passed to HandleCurrentBluSelection. The other handlers leave
        /// it as it is.
        /// </summary>
        BluBookItem CurBluItem;
        private Brush _BluSummaryBack; 
        /// <summary>
        /// These quantity and amount fields serve two purposes. In the collection handlers,
        /// ClearValues zeroes them, and the only calls made before the averages and strings are
        /// derived from them are DisplayLinebookInfo and DisplayOrderbookInfo. Whatever those calls
        /// leave here is what the summary shows.
        /// </summary>
        private long _TradeQty;
        private long _TotalQty;
        private long _PlacedQty;
        private long _UnPlacedQty;
        private long _UnfilledQty;
        private string _AvgPrice;
        private double _TradeAmt;
        /// <summary>
        /// Line-level quantities. Only the LineOrdItems overload of HandleLineOrderItemSelection
        /// reads them, to compute CompPerc. The other overloads use lTradeQty and lTotalQty for
        /// this.
        /// </summary>
        private long _lLineTradeQty;
        private long _lLineTotalQty;
        /// <summary>
        /// Each str* amount is the formatted twin of a double. The Calculate methods check these
        /// strings, and when one holds CONST.SYMBOL_NOVALUE the matching converted value is forced
        /// to zero instead of being divided.
        /// </summary>
        private string _strTradeAmt;
        private double _TradeAmtUSD;
        private double _CompPerc;
        private double _TotalValue;
        private string _strTotalValue;
        private double _TotValeUSD;
        private string _WinTitle = "";
        /// <summary>
        /// Format string used for averages and amounts. It starts as "F2", ClearValues resets it to
        /// CONST.F2, and the collection handlers switch it to CONST.F4 for NSE selections. The
        /// Calculate methods round to 2 decimals when it equals CONST.F2 and to 4 otherwise.
        /// </summary>
        private string _strFormat = "F2";
        private long _BuyQty;
        private long _SellQty;

        private long _BuyTrdQty;
        private string _BuyAvgPrice;
        private double _BuyTradeAmt;
        private string _strBuyTradeAmt;
        private string _strBuyTotValue;
        private double _BuyValue;

        private long _SellTrdQty;
        private string _SellAvgPrice;
        private double _SellTradeAmt;
        private double _SellValue;
        private string _strSellTradeAmt;
        private string _strSellTotValue;

        /// <summary>
        /// Exchange label for one of the two exchange slots, each slot having its own quantity,
        /// amount and average. ClearValues sets both labels to CONST.SYMBOL_NOEXCH.
        /// </summary>
        private string _PriExch = "";
        private long _PriTrdQty;
        private string _PriAvgPrice;
        private double _PriTrdAmt;

        private string _SecExch = "";
        private long _SecTrdQty;
        private string _SecAvgPrice;
        private double _SecTrdAmt;

        private string _strPriTrdAmt;
        private string _strSecTrdAmt;

        private double _BuyTradeAmtUSD;
        private double _SellTradeAmtUSD;
        private double _BuyTotValeUSD;
        private double _SellTotValeUSD;

        /// <summary>
        /// Backing field for the colour-customisation command, which the constructor wraps around
        /// PerformUserColorCustomization.
        /// </summary>
        private RelayCommand _cmdUserCustomize;
        #endregion


        #region [ Public Data Member Function]
         public BluSummaryViewModel()
        {
            #region [PROP List initialisation]
            // Starts empty. LoadTabProp is what adds tabs to it.
            BluProp = new List<TabItem>();
            #endregion 

            #region [PROP Command initialisation]
            cmdUserCustomize = new RelayCommand(PerformUserColorCustomization);
            #endregion 

            #region [Order Type initialisation]
            // Fixed list of two choices. SelectedCurrency is not checked against it, so a stored
            // value outside the list is still accepted.
            CurrencyList = new ObservableCollection<string>() { CONST.SYMBOL_USD, CONST.SYMBOL_EURO };
            // Assigning through the property, rather than the field, sets bIsPriceConvVisible from
            // the stored currency and runs the six conversion methods. At this point every amount
            // is still zero, so any converted value computed here is zero.
            SelectedCurrency = NorenStores.settingsStore.GetValue(UFTConstants.strPriceConvCurr, CONST.SYMBOL_USD);
            // Rate loaded from settings. The default text here matches the default that
            // SummaryDisposeClean passes when it stores the rate back.
            PriceConvVal = NorenStores.settingsStore.GetValue(UFTConstants.strPriceConvVal, "88.9200");
            #endregion 
        }
        #endregion 

        #region [Public Properties Region]
        /// <summary>
        /// Every setter in this region follows one pattern: it returns early when the new value
        /// equals the old one, so RaisePropertyChanged fires only on a real change. Doubles are
        /// compared with exact ==, and strings with ordinal string.Equals. Adding to this list
        /// through BluProp.Add raises nothing, because List&lt;T&gt; reports no changes and the
        /// setter is not called.
        /// </summary>
        public List<TabItem> BluProp
        {
            get { return _BluProp; }
            set
            {
                if (Equals(_BluProp, value)) return;
                _BluProp = value;
                RaisePropertyChanged();
            }
        }

        public ObservableCollection<string> CurrencyList
        {
            get { return _CurrencyList; }
            set
            {
                if (Equals(_CurrencyList, value)) return;
                _CurrencyList = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Besides storing the value, a non-empty currency sets bIsPriceConvVisible to true only
        /// for CONST.SYMBOL_EURO and then reruns all six conversions. Switching to EURO fills
        /// TradeAmtUSD and the five other converted values from the current amounts. Switching back
        /// sets visibility to false, after which the conversions return at once and leave the
        /// converted values as they were. A null or empty value is stored but changes nothing else.
        /// </summary>
        public string SelectedCurrency
        {
            get { return _SelectedCurrency; }
            set
            {
                if (string.Equals(_SelectedCurrency, value)) return;
                _SelectedCurrency = value;
                RaisePropertyChanged();

                if ((!string.IsNullOrEmpty(value)))
                {
                    bIsPriceConvVisible=(SelectedCurrency == CONST.SYMBOL_EURO) ? true : false;

                    CalculateUSDTradeAmt();
                    CalculateUSDTotVal();
                    CalculateBuyTradeAmt_USD();
                    CalculateBuyTotVal_USD();
                    CalculateSellTradeAmt_USD();
                    CalculateSellTotVal_USD();
                }
            }
        }
        /// <summary>
        /// Only stores and notifies. A new rate is applied the next time SelectedCurrency changes
        /// or a selection handler runs its conversion calls.
        /// </summary>
        public string PriceConvVal
        {
            get { return _PriceConvVal; }
            set
            {
                if (string.Equals(_PriceConvVal, value)) return;
                _PriceConvVal = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Gate for all six Calculate methods, which do nothing while it is false. Only the
        /// SelectedCurrency setter changes it.
        /// </summary>
        public bool bIsPriceConvVisible
        {
            get { return _IsPriceConvVisible; }
            set
            {
                if (_IsPriceConvVisible == value) return;
                _IsPriceConvVisible = value;
                RaisePropertyChanged();
            }
        }


        /// <summary>
        /// Set only by HandleCurrentBluSelection. ClearValues does not reset it, so it keeps its
        /// last value across other selections.
        /// </summary>
        public BluBookItem CurrentBluItem
        {
            get { return CurBluItem; }
            set
            {
                if (Equals(CurBluItem, value)) return;

                CurBluItem = value;

                RaisePropertyChanged();
            }
        }



        /// <summary>
        /// Background bound by the summary view. ClearValues does not touch it, so when
        /// GetScripTransTypeColor receives neither flag, the brush from the previous selection
        /// stays.
        /// </summary>
        public Brush BluSummaryBack
        {
            get { return _BluSummaryBack; }
            set
            {
                if (Equals(_BluSummaryBack, value)) return;

                _BluSummaryBack = value;

                RaisePropertyChanged();
            }
        }









        /// <summary>
        /// Settable, so a replacement brush affects only later assignments to BluSummaryBack, not
        /// the brush already shown.
        /// </summary>
        public Brush BlueBack
        {
            get { return _BlueBack; }
            set
            {
                if (Equals(_BlueBack, value)) return;

                _BlueBack = value;

                RaisePropertyChanged();
            }
        }

        public Brush RedBack
        {
            get { return _RedBack; }
            set
            {
                if (Equals(_RedBack, value)) return;

                _RedBack = value;

                RaisePropertyChanged();
            }
        }
        public Brush GreyBack
        {
            get { return _GreyBack; }
            set
            {
                if (Equals(_GreyBack, value)) return;

                _GreyBack = value;

                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Filled quantity. In the collection handlers it is the divisor for AvgPrice and, with
        /// lTotalQty, the input to CompPerc.
        /// </summary>
        public long lTradeQty
        {
            get { return _TradeQty; }
            set
            {
                if (_TradeQty == value) return;

                _TradeQty = value;

                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Quantity to fill. Together with lTradeQty it feeds
        /// NorenStores.bluStore.GetPercentageValue in the BluBookItem and LineBookItem collection
        /// handlers.
        /// </summary>
        public long lTotalQty
        {
            get { return _TotalQty; }
            set
            {
                if (_TotalQty == value) return;

                _TotalQty = value;

                RaisePropertyChanged();
            }
        }
        public long lPlacedQty
        {
            get { return _PlacedQty; }
            set
            {
                if (_PlacedQty == value) return;

                _PlacedQty = value;

                RaisePropertyChanged();
            }
        }
        public long lUnPlacedQty
        {
            get { return _UnPlacedQty; }
            set
            {
                if (_UnPlacedQty == value) return;

                _UnPlacedQty = value;

                RaisePropertyChanged();
            }
        }
        public long lUnfilledQty
        {
            get { return _UnfilledQty; }
            set
            {
                if (_UnfilledQty == value) return;

                _UnfilledQty = value;

                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Kept as a string so it can hold CONST.SYMBOL_NOVALUE. The single-item handlers fill it
        /// with the item's default ToString(), while the collection handlers use strFormat.
        /// </summary>
        public string AvgPrice
        {
            get { return _AvgPrice; }
            set
            {
                if (string.Equals(_AvgPrice, value)) return;
                _AvgPrice = value;
                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Filled amount. TradeAmt divided by lTradeQty gives AvgPrice, and the rounded value
        /// becomes strTradeAmt.
        /// </summary>
        public double TradeAmt
        {
            get { return _TradeAmt; }
            set
            {
                if (_TradeAmt == value) return;

                _TradeAmt = value;

                RaisePropertyChanged();
            }
        }

        public long lLineTradeQty
        {
            get { return _lLineTradeQty; }
            set
            {
                if (_lLineTradeQty == value) return;

                _lLineTradeQty = value;

                RaisePropertyChanged();
            }
        }
        public long lLineTotalQty
        {
            get { return _lLineTotalQty; }
            set
            {
                if (_lLineTotalQty == value) return;

                _lLineTotalQty = value;

                RaisePropertyChanged();
            }
        }

        public string strTradeAmt
        {
            get { return _strTradeAmt; }
            set
            {
                if (string.Equals(_strTradeAmt, value)) return;
                _strTradeAmt = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Converted trade amount. It changes only while bIsPriceConvVisible is true, and
        /// ClearValues zeroes it.
        /// </summary>
        public double TradeAmtUSD
        {
            get { return _TradeAmtUSD; }
            set
            {
                if (_TradeAmtUSD == value) return;

                _TradeAmtUSD = value;

                RaisePropertyChanged();
            }
        }
        /// <summary>
        /// Completion percentage. Single-item handlers copy PercComplete from the item, and
        /// collection handlers compute it with GetPercentageValue using okdec decimals.
        /// </summary>
        public double CompPerc
        {
            get { return _CompPerc; }
            set
            {
                if (_CompPerc == value) return;
                _CompPerc = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Total value. HandleCurrentBluSelection computes it as Qtytofill times PriceTofill, for
        /// example 200 × 12.5 = 2500. The collection handlers format it into strTotValue even when
        /// the scrip changed.
        /// </summary>
        public double dTotalValue
        {
            get { return _TotalValue; }
            set
            {
                if (_TotalValue == value) return;

                _TotalValue = value;

                RaisePropertyChanged();
            }
        }

        public string strTotValue
        {
            get { return _strTotalValue; }
            set
            {
                if (string.Equals(_strTotalValue, value)) return;
                _strTotalValue = value;
                RaisePropertyChanged();
            }
        }

        public double TotValeUSD
        {
            get { return _TotValeUSD; }
            set
            {
                if (_TotValeUSD == value) return;

                _TotValeUSD = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Both multi-row BluBookItem and LineBookItem handlers set it to CONST.SYMBOL_NOVALUE once
        /// the segment check passes. ClearValues leaves it alone.
        /// </summary>
        public string WinTitle
        {
            get { return _WinTitle; }
            set
            {
                if (string.Equals(_WinTitle, value)) return;
                _WinTitle = value;
                RaisePropertyChanged();
            }
        }
        public string strFormat
        {
            get { return _strFormat; }
            set
            {
                if (string.Equals(_strFormat, value)) return;
                _strFormat = value;
                RaisePropertyChanged();
            }
        }

        public long BuyQty
        {
            get { return _BuyQty; }
            set
            {
                if (_BuyQty == value) return;

                _BuyQty = value;

                RaisePropertyChanged();
            }
        }

        public long SellQty
        {
            get { return _SellQty; }
            set
            {
                if (_SellQty == value) return;

                _SellQty = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled buy quantity. It is the divisor for BuyAvgPrice, and zero yields
        /// CONST.SYMBOL_NOVALUE instead of an average.
        /// </summary>
        public long BuyTrdQty
        {
            get { return _BuyTrdQty; }
            set
            {
                if (_BuyTrdQty == value) return;

                _BuyTrdQty = value;

                RaisePropertyChanged();
            }
        }

        public string BuyAvgPrice
        {
            get { return _BuyAvgPrice; }
            set
            {
                if (string.Equals(_BuyAvgPrice, value)) return;
                _BuyAvgPrice = value;
                RaisePropertyChanged();
            }
        }

        public double BuyTradeAmt
        {
            get { return _BuyTradeAmt; }
            set
            {
                if (_BuyTradeAmt == value) return;

                _BuyTradeAmt = value;

                RaisePropertyChanged();
            }
        }

        public string strBuyTradeAmt
        {
            get { return _strBuyTradeAmt; }
            set
            {
                if (string.Equals(_strBuyTradeAmt, value)) return;
                _strBuyTradeAmt = value;
                RaisePropertyChanged();
            }
        }

        public string strBuyTotValue
        {
            get { return _strBuyTotValue; }
            set
            {
                if (string.Equals(_strBuyTotValue, value)) return;
                _strBuyTotValue = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Buy value. It is the source for strBuyTotValue and BuyTotValeUSD, and unlike BuyTradeAmt
        /// it is still formatted when the selection spans more than one scrip.
        /// </summary>
        public double BuyValue
        {
            get { return _BuyValue; }
            set
            {
                if (_BuyValue == value) return;

                _BuyValue = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled sell quantity. It is the divisor for SellAvgPrice, with the same zero rule as
        /// BuyTrdQty.
        /// </summary>
        public long SellTrdQty
        {
            get { return _SellTrdQty; }
            set
            {
                if (_SellTrdQty == value) return;

                _SellTrdQty = value;

                RaisePropertyChanged();
            }
        }

        public string SellAvgPrice
        {
            get { return _SellAvgPrice; }
            set
            {
                if (string.Equals(_SellAvgPrice, value)) return;
                _SellAvgPrice = value;
                RaisePropertyChanged();
            }
        }

        public double SellTradeAmt
        {
            get { return _SellTradeAmt; }
            set
            {
                if (_SellTradeAmt == value) return;

                _SellTradeAmt = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Sell value. It is the source for strSellTotValue and SellTotValeUSD, and like BuyValue
        /// it is never replaced by CONST.SYMBOL_NOVALUE.
        /// </summary>
        public double SellValue
        {
            get { return _SellValue; }
            set
            {
                if (_SellValue == value) return;

                _SellValue = value;

                RaisePropertyChanged();
            }
        }

        public string strSellTradeAmt
        {
            get { return _strSellTradeAmt; }
            set
            {
                if (string.Equals(_strSellTradeAmt, value)) return;
                _strSellTradeAmt = value;
                RaisePropertyChanged();
            }
        }

        public string strSellTotValue
        {
            get { return _strSellTotValue; }
            set
            {
                if (string.Equals(_strSellTotValue, value)) return;
                _strSellTotValue = value;
                RaisePropertyChanged();
            }
        }

        public string PriExch
        {
            get { return _PriExch; }
            set
            {
                if (string.Equals(_PriExch, value)) return;
                _PriExch = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled quantity for the first exchange slot. It is the divisor for PriAvgPrice.
        /// </summary>
        public long PriTrdQty
        {
            get { return _PriTrdQty; }
            set
            {
                if (_PriTrdQty == value) return;
                _PriTrdQty = value;
                RaisePropertyChanged();
            }
        }

        public string PriAvgPrice
        {
            get { return _PriAvgPrice; }
            set
            {
                if (string.Equals(_PriAvgPrice, value)) return;
                _PriAvgPrice = value;
                RaisePropertyChanged();
            }
        }

        public double PriTrdAmt
        {
            get { return _PriTrdAmt; }
            set
            {
                if (_PriTrdAmt == value) return;

                _PriTrdAmt = value;

                RaisePropertyChanged();
            }
        }

        public string SecExch
        {
            get { return _SecExch; }
            set
            {
                if (string.Equals(_SecExch, value)) return;
                _SecExch = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Filled quantity for the second exchange slot. It is the divisor for SecAvgPrice.
        /// </summary>
        public long SecTrdQty
        {
            get { return _SecTrdQty; }
            set
            {
                if (_SecTrdQty == value) return;

                _SecTrdQty = value;

                RaisePropertyChanged();
            }

        }
        public string SecAvgPrice
        {
            get { return _SecAvgPrice; }
            set
            {
                if (string.Equals(_SecAvgPrice, value)) return;
                _SecAvgPrice = value;
                RaisePropertyChanged();
            }
        }

        public double SecTrdAmt
        {
            get { return _SecTrdAmt; }
            set
            {
                if (_SecTrdAmt == value) return;

                _SecTrdAmt = value;

                RaisePropertyChanged();
            }
        }

        public string strPriTrdAmt
        {
            get { return _strPriTrdAmt; }
            set
            {
                if (string.Equals(_strPriTrdAmt, value)) return;
                _strPriTrdAmt = value;
                RaisePropertyChanged();
            }
        }

        public string strSecTrdAmt
        {
            get { return _strSecTrdAmt; }
            set
            {
                if (string.Equals(_strSecTrdAmt, value)) return;
                _strSecTrdAmt = value;
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Converted buy amount, forced to zero when strBuyTradeAmt is CONST.SYMBOL_NOVALUE and
        /// EURO is selected.
        /// </summary>
        public double BuyTradeAmtUSD
        {
            get { return _BuyTradeAmtUSD; }
            set
            {
                if (_BuyTradeAmtUSD == value) return;

                _BuyTradeAmtUSD = value;

                RaisePropertyChanged();
            }
        }

        public double SellTradeAmtUSD
        {
            get { return _SellTradeAmtUSD; }
            set
            {
                if (_SellTradeAmtUSD == value) return;

                _SellTradeAmtUSD = value;

                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// Converted buy value. Because strBuyTotValue is formatted even on a scrip change, this is
        /// still converted in that case.
        /// </summary>
        public double BuyTotValeUSD
        {
            get { return _BuyTotValeUSD; }
            set
            {
                if (_BuyTotValeUSD == value) return;

                _BuyTotValeUSD = value;

                RaisePropertyChanged();
            }
        }

        public double SellTotValeUSD
        {
            get { return _SellTotValeUSD; }
            set
            {
                if (_SellTotValeUSD == value) return;

                _SellTotValeUSD = value;

                RaisePropertyChanged();
            }
        }

        public RelayCommand cmdUserCustomize
        {
            get { return _cmdUserCustomize; }
            set
            {
                if (Equals(_cmdUserCustomize, value)) return;
                _cmdUserCustomize = value;
                RaisePropertyChanged();
            }
        }
        #endregion

        #region [Public Function]
        /// <summary>
        /// Registers the window that IsScripMismatched closes on a bad selection. Until this is
        /// called, a mismatch only shows the message box.
        /// </summary>
        public void UpdOpenWinInst(BluSummaryWin win)
        {
            blu_summary_win = win;
        }
        /// <summary>
        /// Creates a new TabBluProp and appends it to BluProp. Calling it twice leaves two tabs in
        /// the list, with tab_prop pointing at the second.
        /// </summary>
        internal void LoadTabProp()
        {
            tab_prop = new TabBluProp();
            BluProp.Add(tab_prop);
        }
        /// <summary>
        /// Converts TradeAmt at PriceConvVal, only while EURO is selected. A strTradeAmt of
        /// CONST.SYMBOL_NOVALUE gives zero. Otherwise the amount is divided by the rate, or kept
        /// unchanged when the rate is zero or less, and then rounded. Example: TradeAmt 500 at rate
        /// 3 gives 166.666…, which becomes 166.67 under CONST.F2 and 166.6667 under any other
        /// format. A null strTradeAmt takes the dividing branch.
        /// </summary>
        public void CalculateUSDTradeAmt()
        {
            if (bIsPriceConvVisible)                
            {
                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strTradeAmt) && this.strTradeAmt.Equals(CONST.SYMBOL_NOVALUE))
                {
                    TradeAmtUSD = 0;
                    return;
                }
                else
                {
                    TradeAmtUSD = (dPriceConvVal > 0) ? TradeAmt / dPriceConvVal : TradeAmt;
                    TradeAmtUSD = (strFormat == CONST.F2) ? Math.Round(TradeAmtUSD, 2) : Math.Round(TradeAmtUSD, 4);
                } 
            }

        }
        /// <summary>
        /// Same steps as CalculateUSDTradeAmt, applied to dTotalValue and gated by strTotValue.
        /// Example: a total of 2500 at rate 4 gives 625.
        /// </summary>
        public void CalculateUSDTotVal()
        {
            if (bIsPriceConvVisible)
            {

                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strTotValue) && this.strTotValue.Equals(CONST.SYMBOL_NOVALUE))
                {
                    TotValeUSD = 0;
                    return;
                }
                else
                {
                    TotValeUSD = (dPriceConvVal > 0) ? dTotalValue / dPriceConvVal : dTotalValue;
                    TotValeUSD = (strFormat == CONST.F2) ? Math.Round(TotValeUSD, 2) : Math.Round(TotValeUSD, 4);
                }
            }
        }

        /// <summary>
        /// Same conversion for BuyTradeAmt, gated by strBuyTradeAmt. Callers must set strFormat and
        /// the string first, because both are read here.
        /// </summary>
        public void CalculateBuyTradeAmt_USD()
        {
            if (bIsPriceConvVisible)
            {
                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strBuyTradeAmt) && this.strBuyTradeAmt.Equals(CONST.SYMBOL_NOVALUE))
                {
                    BuyTradeAmtUSD = 0;
                    return;
                }
                else
                {
                    BuyTradeAmtUSD = (dPriceConvVal > 0) ? BuyTradeAmt / dPriceConvVal : BuyTradeAmt;
                    BuyTradeAmtUSD = (strFormat == CONST.F2) ? Math.Round(BuyTradeAmtUSD, 2) : Math.Round(BuyTradeAmtUSD, 4);
                }
            }
        }
        /// <summary>
        /// Same conversion for SellTradeAmt, gated by strSellTradeAmt.
        /// </summary>
        public void CalculateSellTradeAmt_USD()
        {
            if (bIsPriceConvVisible)
            {
                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strSellTradeAmt) && this.strSellTradeAmt.Equals(CONST.SYMBOL_NOVALUE))
                {
                    SellTradeAmtUSD = 0;
                    return;
                }
                else
                {
                    SellTradeAmtUSD = (dPriceConvVal > 0) ? SellTradeAmt / dPriceConvVal : SellTradeAmt;
                    SellTradeAmtUSD = (strFormat == CONST.F2) ? Math.Round(SellTradeAmtUSD, 2) : Math.Round(SellTradeAmtUSD, 4);
                }
            }
        }
        /// <summary>
        /// Same conversion for BuyValue, gated by strBuyTotValue.
        /// </summary>
        public void CalculateBuyTotVal_USD()
        {
            if (bIsPriceConvVisible)
            {

                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strBuyTotValue) && this.strBuyTotValue.Equals(CONST.SYMBOL_NOVALUE))
                {
                    BuyTotValeUSD = 0;
                    return;
                }
                else
                {
                    BuyTotValeUSD = (dPriceConvVal > 0) ? BuyValue / dPriceConvVal : BuyValue;
                    BuyTotValeUSD = (strFormat == CONST.F2) ? Math.Round(BuyTotValeUSD, 2) : Math.Round(BuyTotValeUSD, 4);
                }
            }
        }
        /// <summary>
        /// Same conversion for SellValue, gated by strSellTotValue.
        /// </summary>
        public void CalculateSellTotVal_USD()
        {
            if (bIsPriceConvVisible)
            {

                double dPriceConvVal = UFT_Convertor.GetDoubleValue(PriceConvVal);

                if (!string.IsNullOrEmpty(this.strSellTotValue) && this.strSellTotValue.Equals(CONST.SYMBOL_NOVALUE))
                {
                    SellTotValeUSD = 0;
                    return;
                }
                else
                {
                    SellTotValeUSD = (dPriceConvVal > 0) ? SellValue / dPriceConvVal : SellValue;
                    SellTotValeUSD = (strFormat == CONST.F2) ? Math.Round(SellTotValeUSD, 2) : Math.Round(SellTotValeUSD, 4);
                }
            }
        }
        /// <summary>
        /// Writes the current currency and rate back to the settings store under the keys the
        /// constructor reads, so the next instance starts with them.
        /// </summary>
        public void SummaryDisposeClean()
        {
            NorenStores.settingsStore.SetValue(UFTConstants.strPriceConvCurr, SelectedCurrency, CONST.SYMBOL_USD);
            NorenStores.settingsStore.SetValue(UFTConstants.strPriceConvVal, PriceConvVal, "88.9200");
        }
        /// <summary>
        /// Summary for one BluBookItem. Its figures are copied straight from the item rather than
        /// accumulated, and no display strings or converted values are computed.
        /// </summary>
        public void HandleCurrentBluSelection(BluBookItem Item)
        {
            ClearValues();
            // ClearValues runs before the null check, so a null selection leaves the panel showing
            // cleared values rather than the previous item's.
            if (Item == null) return;

            CurrentBluItem = Item;

            this.lTradeQty = Item.TotFillQty;
            this.lTotalQty = Item.Qtytofill;
            this.lPlacedQty = Item.PlacedQty;
            this.lUnPlacedQty = Item.UnPlacedQty;
            this.lUnfilledQty = Item.Unfilledqty;
            this.CompPerc = Item.PercComplete;
            this.TradeAmt = Item.TotFillAmt;
            // Uses the default ToString() of FillAvgPrice, not strFormat, so the number of
            // decimals follows the value itself.
            this.AvgPrice = Item.FillAvgPrice.ToString();
            this.dTotalValue = Item.Qtytofill * Item.PriceTofill;

            // Any TransType other than CONST.BUY, including CONST.SELL, gets the red brush.
            this.BluSummaryBack = (Item.TransType == CONST.BUY) ? BlueBack : RedBack;
        }
        /// <summary>
        /// Summary for a mixed set of LineOrdItems. Each element contributes through
        /// DisplayLinebookInfo when it carries a lineitem, or through DisplayOrderbookInfo when it
        /// carries only an orderitem. Unlike the other collection overloads, there is no segment or
        /// scrip check.
        /// </summary>
        public void HandleLineOrderItemSelection(ObservableCollection<LineOrdItems> Items)
        {

            ClearValues();
            if (Items == null || Items.Count <= 0) return;

            // The buy and sell flags are taken over every element before accumulation, and only
            // GetScripTransTypeColor uses them at the end.
            bool isBuyPresent = Items.Any(item => item.TransType == CONST.BUY);
            bool isSellPresent = Items.Any(item => item.TransType == CONST.SELL);

            int okdec = 2;
            long MsgCnt = 0;
            long LineItemCnt = 0;
            foreach (var item in Items)
            {
                // An element with both lineitem and orderitem set is counted once, as a line. An
                // element with neither contributes nothing.
                if (item.lineitem != null)
                {
                    DisplayLinebookInfo(item.lineitem);
                    MsgCnt++;
                }
                else if (item.orderitem != null)
                {
                    DisplayOrderbookInfo(item.orderitem);
                    LineItemCnt++;
                }
            }
            
            // The format is chosen after the loop from the first element's Exchange alone. NSE
            // gives CONST.F4 and four-decimal rounding, and anything else keeps two decimals.
            if (Items[0]?.Exchange == CONST.Exch_NSE)
            {
                strFormat = CONST.F4;
                okdec = 4;
            }
            else
            {
                strFormat = CONST.F2;
            }


            // The percentage here comes from the line-level quantities lLineTradeQty and
            // lLineTotalQty, not lTradeQty and lTotalQty.
            CompPerc = NorenStores.bluStore.GetPercentageValue(lLineTradeQty, lLineTotalQty, okdec);

            // A zero divisor shows CONST.SYMBOL_NOVALUE instead of formatting an infinite or NaN
            // double. Example: TradeAmt 1250.5 over lTradeQty 10 gives 125.05 before formatting.
            // The same rule applies to the buy, sell and two exchange-slot averages below.
            if (lTradeQty != 0)
                AvgPrice = (TradeAmt / lTradeQty).ToString(strFormat);
            else AvgPrice = CONST.SYMBOL_NOVALUE;

            if (BuyTrdQty != 0)
                BuyAvgPrice = (BuyTradeAmt / BuyTrdQty).ToString(strFormat);
            else BuyAvgPrice = CONST.SYMBOL_NOVALUE;

            if (SellTrdQty != 0)
                SellAvgPrice = (SellTradeAmt / SellTrdQty).ToString(strFormat);
            else SellAvgPrice = CONST.SYMBOL_NOVALUE;

            if (PriTrdQty != 0)
                PriAvgPrice = (PriTrdAmt / PriTrdQty).ToString(strFormat);
            else PriAvgPrice = CONST.SYMBOL_NOVALUE;

            if (SecTrdQty != 0)
                SecAvgPrice = (SecTrdAmt / SecTrdQty).ToString(strFormat);
            else SecAvgPrice = CONST.SYMBOL_NOVALUE;

            // Each amount is rounded to okdec places with Math.Round, which rounds midpoints to
            // even by default, and then formatted with the same precision.
            strTradeAmt = Math.Round(TradeAmt, okdec).ToString(strFormat);
            strTotValue = Math.Round(dTotalValue, okdec).ToString(strFormat);

            strBuyTradeAmt = Math.Round(BuyTradeAmt, okdec).ToString(strFormat);
            strBuyTotValue = Math.Round(BuyValue, okdec).ToString(strFormat);

            strSellTradeAmt = Math.Round(SellTradeAmt, okdec).ToString(strFormat);
            strSellTotValue = Math.Round(SellValue, okdec).ToString(strFormat);

            strPriTrdAmt = Math.Round(PriTrdAmt, okdec).ToString(strFormat);
            strSecTrdAmt = Math.Round(SecTrdAmt, okdec).ToString(strFormat);


            // The conversions must follow the string assignments above, because each one checks
            // its str* twin for CONST.SYMBOL_NOVALUE.
            CalculateUSDTradeAmt();
            CalculateUSDTotVal();

            CalculateBuyTradeAmt_USD();
            CalculateBuyTotVal_USD();

            CalculateSellTradeAmt_USD();
            CalculateSellTotVal_USD();

            // The brush is decided last from the flags gathered at the start. With neither flag
            // set, the previous brush stays.
            GetScripTransTypeColor(isBuyPresent,isSellPresent);
        }

        /// <summary>
        /// Summary for several BluBookItem rows. Rows must share one segment, and if they span
        /// different scrips, the averages and trade amounts are replaced by CONST.SYMBOL_NOVALUE.
        /// </summary>
        public void HandleLineOrderItemSelection(ObservableCollection<BluBookItem> Items)
        {
            ClearValues();

            if (Items == null || Items.Count <=0) return;

            bool isBuyPresent = Items.Any(item => item.TransType == CONST.BUY);
            bool isSellPresent = Items.Any(item => item.TransType == CONST.SELL);

            // A mismatch has already closed the window and shown the error inside
            // IsScripMismatched. The figures then stay at the values ClearValues set.
            if (IsScripMismatched(Items) == false)
            {
                this.WinTitle = CONST.SYMBOL_NOVALUE;
                bool bIsScripChanged = false;
                // The first row's unique key is the reference for the scrip comparison. When it is
                // missing, Trading_Symbol is compared instead.
                string TradingSymbol = Items[0]?.ScripInfo?.ScripInfo?.UniqueKey;
                long argCount = Items.Count;
                if (!String.IsNullOrEmpty(TradingSymbol))
                {
                    foreach (var Item in Items)
                    {
                        // Rows lacking the nested ScripInfo are skipped entirely. They add nothing
                        // to the totals and do not count toward a scrip change.
                        if (Item != null && Item.ScripInfo != null && Item.ScripInfo.ScripInfo != null)
                        {

                            var transactionType = Item.TransType;
                            // One differing key marks the whole selection as changed, but every
                            // row is still accumulated.
                            if (!Item.ScripInfo.ScripInfo.UniqueKey.Equals(TradingSymbol)) { bIsScripChanged = true; }
                            DisplayLinebookInfo(Item);
                            argCount++;
                        }
                    }
                }
                else
                {
                    TradingSymbol = Items[0]?.ScripInfo?.Trading_Symbol;
                    foreach (var Item in Items)
                    {
                        if (Item != null && Item.ScripInfo != null && Item.ScripInfo.ScripInfo != null)
                        {

                            var transactionType = Item.TransType;
                            if (!Item.ScripInfo.Trading_Symbol.Equals(TradingSymbol)) { bIsScripChanged = true; }
                            DisplayLinebookInfo(Item);
                            argCount++;
                        }
                    }
                }

                int okdec = 2;
                // When the scrip changed, no format is chosen and the CONST.F2 set by ClearValues
                // stays, with okdec at 2.
                if (bIsScripChanged == false)
                {
                    // The decision uses the first row's ExchSeg, whereas the LineOrdItems overload
                    // uses Exchange.
                    if (Items[0]?.ExchSeg == CONST.Exch_NSE)
                    {
                        strFormat = CONST.F4;
                        okdec = 4;
                    }
                    else
                    {
                        strFormat = CONST.F2;
                    }
                }

                // The percentage is computed even when the scrip changed, from the combined
                // lTradeQty and lTotalQty.
                CompPerc = NorenStores.bluStore.GetPercentageValue(lTradeQty, lTotalQty, okdec);

                // Averages and trade amounts combine different scrips, so a changed selection
                // shows CONST.SYMBOL_NOVALUE. Otherwise they follow the same zero-divisor rule as
                // the LineOrdItems overload.
                if (bIsScripChanged) AvgPrice = CONST.SYMBOL_NOVALUE; else
                if (lTradeQty != 0)
                    AvgPrice = (TradeAmt / lTradeQty).ToString(strFormat);
                else AvgPrice = CONST.SYMBOL_NOVALUE;


                if (bIsScripChanged) strTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strTradeAmt = Math.Round(TradeAmt, okdec).ToString(strFormat);

                // Total values are formatted in both cases, so strTotValue, strBuyTotValue and
                // strSellTotValue never hold CONST.SYMBOL_NOVALUE after this point.
                strTotValue = Math.Round(dTotalValue, okdec).ToString(strFormat);

                if (bIsScripChanged) BuyAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (BuyTrdQty != 0)
                    BuyAvgPrice = (BuyTradeAmt / BuyTrdQty).ToString(strFormat);
                else BuyAvgPrice = CONST.SYMBOL_NOVALUE;


                if (bIsScripChanged) SellAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (SellTrdQty != 0)
                    SellAvgPrice = (SellTradeAmt / SellTrdQty).ToString(strFormat);
                else SellAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) PriAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (PriTrdQty != 0)
                    PriAvgPrice = (PriTrdAmt / PriTrdQty).ToString(strFormat);
                else PriAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) SecAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (SecTrdQty != 0)
                    SecAvgPrice = (SecTrdAmt / SecTrdQty).ToString(strFormat);
                else SecAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) strBuyTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strBuyTradeAmt = Math.Round(BuyTradeAmt, okdec).ToString(strFormat);

                strBuyTotValue = Math.Round(BuyValue, okdec).ToString(strFormat);

                if (bIsScripChanged) strSellTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strSellTradeAmt = Math.Round(SellTradeAmt, okdec).ToString(strFormat);

                strSellTotValue = Math.Round(SellValue, okdec).ToString(strFormat);

                if (bIsScripChanged) strPriTrdAmt = CONST.SYMBOL_NOVALUE; else
                    strPriTrdAmt = Math.Round(PriTrdAmt, okdec).ToString(strFormat);

                if (bIsScripChanged) strSecTrdAmt = CONST.SYMBOL_NOVALUE; else
                    strSecTrdAmt = Math.Round(SecTrdAmt, okdec).ToString(strFormat);
                

                // Because the trade-amount strings were set to CONST.SYMBOL_NOVALUE on a scrip
                // change, their converted values become zero, while the total values are still
                // converted.
                CalculateUSDTradeAmt();
                CalculateUSDTotVal();

                CalculateBuyTradeAmt_USD();
                CalculateBuyTotVal_USD();

                CalculateSellTradeAmt_USD();
                CalculateSellTotVal_USD();

                GetScripTransTypeColor(isBuyPresent, isSellPresent);
            }
        }
        /// <summary>
        /// Both flags set gives grey, only buy gives blue, and only sell gives red. Neither set
        /// leaves BluSummaryBack unchanged.
        /// </summary>
        public void GetScripTransTypeColor(bool isBuyPresent, bool isSellPresent)
        {
            if (isBuyPresent && isSellPresent)
            {
                BluSummaryBack = GreyBack;
            }
            else if (isBuyPresent)
            {
                BluSummaryBack = BlueBack;
            }
            else if (isSellPresent)
            {
                BluSummaryBack = RedBack;
            }
        }
        /// <summary>
        /// Summary for several LineBookItem rows. It uses the same scrip and format rules as the
        /// BluBookItem overload, plus basket handling that decides which rows are accumulated.
        /// </summary>
        public void HandleLineOrderItemSelection(ObservableCollection<LineBookItem> Items)
        {
            ClearValues();
            if (Items == null || Items.Count <= 0) return;


            bool isBuyPresent = Items.Any(item => item.TransType == CONST.BUY);
            bool isSellPresent = Items.Any(item => item.TransType == CONST.SELL);
            
            if (IsScripMismatched(Items) == false)
            {
                this.WinTitle = CONST.SYMBOL_NOVALUE;
                bool bIsScripChanged = false;
                // True when every row is a basket sub-item, or when none is. In that case every
                // row with complete scrip data is accumulated.
                bool NonBskt = IsUniformBasketSelection(Items);
                long argCount = 0;
                string TradingSymbol = Items[0]?.ScripInfo?.ScripInfo?.UniqueKey;
                // Basket sequences already counted, so that in a mixed selection each
                // UIBasketOrdSeq contributes at most once.
                List<ulong> BasketSeqRcdArr = new List<ulong>();
                if (!String.IsNullOrEmpty(TradingSymbol))
                {
                    foreach (var Item in Items)
                    {
                        if (Item != null && Item.ScripInfo != null && Item.ScripInfo.ScripInfo != null)
                        {

                            var transactionType = Item.TransType;
                            if (!Item.ScripInfo.ScripInfo.UniqueKey.Equals(TradingSymbol)) { bIsScripChanged = true; }
                            if (NonBskt)
                            {
                                DisplayLinebookInfo(Item);
                                argCount++;
                            }
                            else
                            {
                                // In a mixed selection, the inner test only passes for rows with
                                // an empty SubLineOrdId, so only parent rows are accumulated.
                                // Example: parent P (seq 7), its sub-item S1 (seq 7) and an orphan
                                // sub-item S2 (seq 9) give only P's figures. S1 is covered by its
                                // parent, and S2 has no parent in the selection.
                                if(string.IsNullOrEmpty(Item.SubLineOrdId) == true || HasBasketParent(Items, Item.UIBasketOrdSeq) == true)
                                {
                                    // A second parent row with the same sequence is skipped,
                                    // because its sequence is already recorded.
                                    if (BasketSeqRcdArr.Contains(Item.UIBasketOrdSeq) == false && string.IsNullOrEmpty(Item.SubLineOrdId) == true)
                                    {
                                        BasketSeqRcdArr.Add(Item.UIBasketOrdSeq);

                                        DisplayLinebookInfo(Item);

                                        argCount++;
                                    }
                                }
                            }
                        }
                    }
                }
                else
                {
                    // Fallback comparison on Trading_Symbol, with the same basket rules as the
                    // branch above.
                    TradingSymbol = Items[0]?.ScripInfo?.Trading_Symbol;
                    foreach (var Item in Items)
                    {
                        if (Item != null && Item.ScripInfo != null && Item.ScripInfo.ScripInfo != null)
                        {

                            var transactionType = Item.TransType;
                            if (!Item.ScripInfo.Trading_Symbol.Equals(TradingSymbol)) { bIsScripChanged = true; }
                            if (NonBskt)
                            {
                                DisplayLinebookInfo(Item);
                                argCount++;
                            }
                            else
                            {
                                if (string.IsNullOrEmpty(Item.SubLineOrdId) == true || HasBasketParent(Items, Item.UIBasketOrdSeq) == true)
                                {
                                    if (BasketSeqRcdArr.Contains(Item.UIBasketOrdSeq) == false && string.IsNullOrEmpty(Item.SubLineOrdId) == true)
                                    {
                                        BasketSeqRcdArr.Add(Item.UIBasketOrdSeq);
                                        DisplayLinebookInfo(Item);
                                        argCount++;
                                    }
                                }
                            }
                        }
                    }
                }

                // Format selection, averages, strings and conversions from here on match the
                // BluBookItem overload step for step.
                int okdec = 2;
                if (bIsScripChanged == false)
                {
                    if (Items[0]?.ExchSeg == CONST.Exch_NSE)
                    {
                        strFormat = CONST.F4;
                        okdec = 4;
                    }
                    else
                    {
                        strFormat = CONST.F2;
                    }
                }

                CompPerc = NorenStores.bluStore.GetPercentageValue(this.lTradeQty, this.lTotalQty, okdec);

                if (bIsScripChanged) AvgPrice = CONST.SYMBOL_NOVALUE; else
                if (lTradeQty != 0)
                    AvgPrice = (TradeAmt / lTradeQty).ToString(strFormat);
                else AvgPrice = CONST.SYMBOL_NOVALUE;


                if (bIsScripChanged) strTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strTradeAmt = Math.Round(TradeAmt, okdec).ToString(strFormat);

                strTotValue = Math.Round(dTotalValue, okdec).ToString(strFormat);

                if (bIsScripChanged) BuyAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (BuyTrdQty != 0)
                    BuyAvgPrice = (BuyTradeAmt / BuyTrdQty).ToString(strFormat);
                else BuyAvgPrice = CONST.SYMBOL_NOVALUE;


                if (bIsScripChanged) SellAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (SellTrdQty != 0)
                    SellAvgPrice = (SellTradeAmt / SellTrdQty).ToString(strFormat);
                else SellAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) PriAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (PriTrdQty != 0)
                    PriAvgPrice = (PriTrdAmt / PriTrdQty).ToString(strFormat);
                else PriAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) SecAvgPrice = CONST.SYMBOL_NOVALUE; else
                if (SecTrdQty != 0)
                    SecAvgPrice = (SecTrdAmt / SecTrdQty).ToString(strFormat);
                else SecAvgPrice = CONST.SYMBOL_NOVALUE;

                if (bIsScripChanged) strBuyTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strBuyTradeAmt = Math.Round(BuyTradeAmt, okdec).ToString(strFormat);

                strBuyTotValue = Math.Round(BuyValue, okdec).ToString(strFormat);

                if (bIsScripChanged) strSellTradeAmt = CONST.SYMBOL_NOVALUE; else
                    strSellTradeAmt = Math.Round(SellTradeAmt, okdec).ToString(strFormat);

                strSellTotValue = Math.Round(SellValue, okdec).ToString(strFormat);

                if (bIsScripChanged) strPriTrdAmt = CONST.SYMBOL_NOVALUE; else
                    strPriTrdAmt = Math.Round(PriTrdAmt, okdec).ToString(strFormat);

                if (bIsScripChanged) strSecTrdAmt = CONST.SYMBOL_NOVALUE; else
                    strSecTrdAmt =  Math.Round(SecTrdAmt, okdec).ToString(strFormat);
                

                CalculateUSDTradeAmt();
                CalculateUSDTotVal();

                CalculateBuyTradeAmt_USD();
                CalculateBuyTotVal_USD();

                CalculateSellTradeAmt_USD();
                CalculateSellTotVal_USD();

                GetScripTransTypeColor(isBuyPresent,isSellPresent);
            }
        }
        /// <summary>
        /// Summary for one LineBookItem. Its figures are copied from the item, and unlike
        /// HandleCurrentBluSelection it neither sets dTotalValue nor updates CurrentBluItem.
        /// </summary>
        public void HandleLineOrderItemSelection(LineBookItem Item)
        {
            ClearValues();
            if (Item == null) return;

            this.lTradeQty = Item.TotFillQty;
            this.lTotalQty = Item.Qtytofill;
            this.lPlacedQty = Item.PlacedQty;
            this.lUnPlacedQty = Item.UnPlacedQty;
            this.lUnfilledQty = Item.Unfilledqty;
            this.CompPerc = Item.PercComplete;            
            this.TradeAmt = Item.TotFillAmt;
            this.AvgPrice = Item.FillAvgPrice.ToString();

            // Any TransType other than CONST.BUY gets the red brush.
            this.BluSummaryBack = (Item.TransType == CONST.BUY) ? BlueBack : RedBack;

        }

        /// <summary>
        /// Resets every figure so a new selection starts from zero: numbers to 0, display strings
        /// to CONST.SYMBOL_NOVALUE, exchanges to CONST.SYMBOL_NOEXCH and the format to CONST.F2.
        /// WinTitle, BluSummaryBack, CurrentBluItem, the currency and the rate are left untouched.
        /// </summary>
        public void ClearValues()
        {
            this.lTradeQty = 0;
            this.lTotalQty = 0;
            this.lPlacedQty = 0;
            this.lUnPlacedQty = 0;
            this.lUnfilledQty = 0;
            this.lLineTotalQty = 0; ;
            this.lLineTradeQty = 0;
            this.CompPerc = 0;
            this.TradeAmt = 0;
            this.AvgPrice = CONST.SYMBOL_NOVALUE;
            this.dTotalValue = 0;
            // Resetting the format here lets the collection handlers keep two decimals simply by
            // not choosing a format, which happens when the scrip changed.
            this.strFormat = CONST.F2;

            this.BuyQty = 0;
            this.BuyTrdQty = 0;
            this.BuyAvgPrice = CONST.SYMBOL_NOVALUE;
            this.SellQty = 0;
            this.SellTrdQty = 0;
            this.SellAvgPrice = CONST.SYMBOL_NOVALUE;

            this.PriAvgPrice = CONST.SYMBOL_NOVALUE;
            this.SecAvgPrice = CONST.SYMBOL_NOVALUE;

            this.PriTrdQty = 0;
            this.SecTrdQty = 0;

            this.BuyValue = 0;
            this.SellValue = 0;
            this.BuyTradeAmt = 0;
            this.SellTradeAmt = 0;

            this.PriExch= CONST.SYMBOL_NOEXCH;
            this.SecExch= CONST.SYMBOL_NOEXCH;
            this.PriTrdAmt = 0;
            this.SecTrdAmt = 0;

            this.strTradeAmt = CONST.SYMBOL_NOVALUE;
            this.strTotValue = CONST.SYMBOL_NOVALUE;
            this.strBuyTradeAmt = CONST.SYMBOL_NOVALUE;
            this.strBuyTotValue = CONST.SYMBOL_NOVALUE;
            this.strSellTradeAmt = CONST.SYMBOL_NOVALUE;
            this.strSellTotValue = CONST.SYMBOL_NOVALUE;
            this.strPriTrdAmt = CONST.SYMBOL_NOVALUE;
            this.strSecTrdAmt = CONST.SYMBOL_NOVALUE;

            // Converted values are zeroed directly, because the Calculate methods return without
            // writing anything while USD is selected.
            this.TradeAmtUSD = 0;
            this.TotValeUSD = 0;
            this.BuyTradeAmtUSD = 0;
            this.SellTradeAmtUSD = 0;
            this.BuyTotValeUSD = 0;
            this.SellTotValeUSD = 0;
        }


        /// <summary>
        /// Opens colour customisation through a view model shared in NorenStores. The model is
        /// created on first use and reused afterwards, and the buy and sell entries are set on it
        /// before PerformUpdateActions is called.
        /// </summary>
        public void PerformUserColorCustomization()
        {
            if (NorenStores.bluColorCustViewModel == null)
            {
                NorenStores.bluColorCustViewModel = new BluColorCustViewModel();
            }
            // Each call passes a display label, two database colour keys and the matching
            // ColorCustomize value, for buy orders and then for sell orders.
            NorenStores.bluColorCustViewModel.SetAtIndex(CONST.SYMBOL_BUYORDERS,     DATABASE.UI_BUY_ORDER_COLOR,  DATABASE.UI_BUY_BACKGROUND_COLOR,  ColorCustomize.BuyOrder);
            NorenStores.bluColorCustViewModel.SetAtIndex(CONST.SYMBOL_SELLORDERS,    DATABASE.UI_SELL_ORDER_COLOR, DATABASE.UI_SELL_BACKGROUND_COLOR, ColorCustomize.SellOrder);
            PerformUpdateActions(FUNCTION_TYPES.FUN_COLOR_CUSTOMIZATION1, null);
        }

        #endregion

        #region [ Private Function Region]
        /// <summary>
        /// True only for a non-empty selection in which every row is non-null and has a
        /// SubLineOrdId. A single null row or a row without a sub-id makes it false.
        /// </summary>
        public bool IsAllBasketSubItems(ObservableCollection<LineBookItem> Items)
        {
            if (Items == null || Items.Count <= 0) return false;

            bool NonBaskt = true;
            foreach (var item in Items)
            {
                if (item == null || String.IsNullOrEmpty(item.SubLineOrdId) == true)
                {
                    NonBaskt = false;
                    break;
                }
            }
            return NonBaskt;
        }
        /// <summary>
        /// The opposite test: true only when every row is non-null with an empty SubLineOrdId. An
        /// empty or null collection gives false.
        /// </summary>
        public bool IsNonBasketSelection(ObservableCollection<LineBookItem> Items)
        {
            if (Items == null || Items.Count <= 0) return false;

            bool NonBaskt = true;
            foreach (var item in Items)
            {
                if (item == null || String.IsNullOrEmpty(item.SubLineOrdId) == false)
                {
                    NonBaskt = false;
                    break;
                }
            }
            return NonBaskt;
        }
        /// <summary>
        /// Combines the two checks above, returning true when all rows are sub-items or when none
        /// are. A mixed selection, an empty selection or any null row returns false. Example: two
        /// sub-items give true from the first loop, and one sub-item plus one parent fail both
        /// loops.
        /// </summary>
        public bool IsUniformBasketSelection(ObservableCollection<LineBookItem> Items)
        {
            if (Items == null || Items.Count <= 0) return false;

            bool NonBaskt = true;
            foreach (var item in Items)
            {
                // Any row without a sub-id breaks off the first loop, and the second loop then
                // checks whether all rows are parents.
                if (item == null || String.IsNullOrEmpty(item.SubLineOrdId) == true)
                {
                    NonBaskt = false;
                    break;
                }
            }
            if (NonBaskt == false)
            {
                NonBaskt = true;
                foreach (var item in Items)
                {
                    if (item == null || String.IsNullOrEmpty(item.SubLineOrdId) == false)
                    {
                        NonBaskt = false;
                        break;
                    }
                }
            }
            return NonBaskt;
        }
        /// <summary>
        /// True when some non-null row has the given UIBasketOrdSeq and an empty SubLineOrdId, that
        /// is, the basket's parent is in the selection. Items must not be null, because foreach
        /// would throw. A parent row also matches its own sequence.
        /// </summary>
        public bool HasBasketParent(ObservableCollection<LineBookItem> Items, ulong BaskSeq)
        {
            bool BasketOrd = false;
          
            foreach (var item in Items)
            {
                if (item != null)
                {
                    if (item.UIBasketOrdSeq.Equals(BaskSeq) )
                    {
                        if (String.IsNullOrEmpty(item.SubLineOrdId) == true)
                        {
                            BasketOrd = true;
                            break;
                        }
                    }
                }
            }
            return BasketOrd;
        }
        /// <summary>
        /// Returns true and reports the problem when the BluBookItem rows do not share one segment
        /// or the first row has none. Items must hold at least one element, because Items[0] is
        /// read directly. On true it closes the registered window, if one is set, and shows an
        /// error box.
        /// </summary>
        public bool IsScripMismatched(ObservableCollection<BluBookItem> Items)
        {
            bool SomeItemsScriptMissmatched = false;
            string ErrMsg = string.Empty;
            string SegmentFirstItem = Items[0]?.Segment;
            // A missing first segment flags the selection at once with the scrip-not-found
            // message. The loop below may still replace that message.
            if (String.IsNullOrEmpty(SegmentFirstItem))
            {
                SomeItemsScriptMissmatched = true;
                ErrMsg = CONST.MSG_SCRIPT_NOT_FOUND;
            }
            foreach (var item in Items)
            {
                // string.Equals is ordinal and treats null and empty as different. Example:
                // segments A, A and B stop at the third row with the multi-scrip message.
                if (string.Equals(SegmentFirstItem, item.Segment) == false)
                {
                    ErrMsg = CONST.MSG_MULTISCRIP_SELECTED_ERROR;
                    SomeItemsScriptMissmatched = true;
                    break;
                }
            }
            if (SomeItemsScriptMissmatched)
            {
                if (blu_summary_win != null)
                {
                    blu_summary_win.Close();
                }
                UFT_Helper.ShowMessageBox(null, CONST.PRODUCT_NAME, ErrMsg, IconType.Error);
            }
            return SomeItemsScriptMissmatched;
        }
        /// <summary>
        /// Same segment check for LineBookItem rows, with the same messages, window closing and
        /// return value.
        /// </summary>
        public bool IsScripMismatched(ObservableCollection<LineBookItem> Items)
        {

            bool SomeItemsScriptMissmatched = false;
            string ErrMsg = string.Empty;
            string SegmentFirstItem= Items[0]?.Segment;
            if (String.IsNullOrEmpty(SegmentFirstItem))
            {
                SomeItemsScriptMissmatched = true;
                ErrMsg = CONST.MSG_SCRIPT_NOT_FOUND;
            }
            foreach (var item in Items)
            {
                // The first row is compared against itself and always matches, so only the later
                // rows can trigger the multi-scrip message.
                if(string.Equals(SegmentFirstItem, item.Segment)==false)
                {
                    ErrMsg = CONST.MSG_MULTISCRIP_SELECTED_ERROR;
                    SomeItemsScriptMissmatched = true;
                    break;
                }
            }
            if (SomeItemsScriptMissmatched)
            {
                if (blu_summary_win != null)
                {
                    blu_summary_win.Close();
                }
                UFT_Helper.ShowMessageBox(null, CONST.PRODUCT_NAME, ErrMsg, IconType.Error);
            }
            return SomeItemsScriptMissmatched;

        }

        #endregion

    }
}
