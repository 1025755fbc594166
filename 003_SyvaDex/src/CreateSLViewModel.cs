/*
 * Backs a stop-loss exit form for one open position and turns its fields into algo order and
 * margin requests. SetDataForSliceOrder stores the slicing limits, the pro/client flag and market
 * protection that later calls read. InitiateViewModel(posItem) picks the exit side from the sign
 * of NetQty, sets trigger and limit prices around the last price, and runs a Prepare method that
 * opens the form window. The create command checks the form and calls PlaceSlExitOrderLong or
 * PlaceSlExitOrderShort, which wrap a PlaceOrderParams in AlgoQuicks, split it by freeze size and
 * send each part with RecOms_SLPlaceCallBack as reply handler.
 */
using DevExpress.Xpf.Editors;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using SyvaDex.UFT_Stores;
using ProtoBuf;

namespace SyvaDex
{
    public sealed partial class CreateSLViewModel : OrderEntryViewModel
    {
        /// <summary>
        /// The bound form, set by Init or GetCreateSLOE. The place, margin and close paths read its
        /// boxes, client search and parent window without a null check, so it must be set before
        /// they run.
        /// </summary>
        private CreateSLOrderEntry oe_SLOE;
        /// <summary>
        /// Open exit quantity in display units, produced by GetDisplayQty from the sliced actual
        /// quantity; the Prepare methods copy it into Qty as text.
        /// </summary>
        private long slOffQtyLot;
        /// <summary>
        /// Position being exited, set by InitiateViewModel(posItem); its mwItem supplies the token,
        /// LTP, tick size, precision and lot size used for prices and quantities.
        /// </summary>
        private PositionsItem selectedPositionItem;
        private string ordMessage;
        private string slQty;
        private string slPercQty;
        private string selectedSLprd;
        private string qty;
        /// <summary>
        /// Product choices; InitiateViewModel(posItem) clears it and adds only the position's own
        /// product.
        /// </summary>
        private List<string> prdList;
        /// <summary>
        /// Order types offered; InitiateViewModel(posItem) refills it with SL_LMT only when the
        /// user's enabled order types include it, otherwise it stays empty.
        /// </summary>
        private List<string> ordTypes;
        /// <summary>
        /// Trigger price in rupees as a double; it becomes paisa only when an order request is
        /// built.
        /// </summary>
        private double triggerPrice;
        private string remarks;

        /// <summary>
        /// Optional market-watch row from SetDataForSliceOrder; when set it supplies the symbol,
        /// the exchange and, in some steps, the scrip info in place of the position's own mwItem.
        /// </summary>
        private MarketWatchItem _marketWatch;
        private PositionsItem _positionsItem;
        /// <summary>
        /// Passed to SliceTotalQtyForOrderEntry as the percentage of the open quantity to exit.
        /// </summary>
        private long _sliceQty;
        /// <summary>
        /// Passed to SliceTotalQtyForOrderEntry as the freeze limit, by both the long and the short
        /// exit paths.
        /// </summary>
        private long _buyThreshold;
        private long _sellThreshold;
        /// <summary>
        /// Pro flag from SetDataForSliceOrder; InitiateViewModel(posItem) and both place methods
        /// derive IsCli as its opposite.
        /// </summary>
        private bool _isPro;
        private bool _isCli;
        /// <summary>
        /// When true, SliceTotalQtyForOrderEntry applies the percentage instead of the freeze cap.
        /// </summary>
        private bool _sliceEnabled;
        /// <summary>
        /// Market protection percentage as text; it is applied to orders and margin requests only
        /// when it parses to a value above zero.
        /// </summary>
        private string _bkpmktprot;
        private bool _multiplyQtyWithLotsize;

        /// <summary>
        /// The constructor wires three of these commands to their handlers.
        /// </summary>
        private RelayCommand _cmdCreateSL;
        private RelayCommand _cmdAmtToQtyCalc;
        private RelayCommand _cmdClickOEOrderMargin;
        private RelayCommand _cmdCloseOE;

        /// <summary>
        /// Holds a VarOrderSideType value cast to int, or -1 after InitiateViewModel(posItem) meets
        /// a position with zero net quantity.
        /// </summary>
        private int _isBuy;
        /// <summary>
        /// Backing field of Exchange; being public, writes to it directly bypass the setter's null
        /// check, change notification and duration check.
        /// </summary>
        public string exchange;
        private string transType;
        private string price;
        /// <summary>
        /// Trailing price text; placing converts it to paisa for IbLegsTrailingPrice.
        /// </summary>
        private string trailPrice;
        private string bookProfit;
        /// <summary>
        /// Target price computed by CalcProfitValue; placing converts it to paisa and sends it as
        /// BpPrice.
        /// </summary>
        private string profitVal;
        private string selectedOrderType;
        private string discQty;
        private string acctId;
        private string particId;
        /// <summary>
        /// Dealer or participant code. Client setups fill it from the product code, and pro orders
        /// use it as the account id when it is not empty.
        /// </summary>
        private string exchPcode;
        /// <summary>
        /// Sent as StopTrailTrigger; each form setup resets it to false.
        /// </summary>
        private bool _bIsStopTrail;

        /// <summary>
        /// Read once when the instance is created, so it keeps whichever order entry window view
        /// model NorenStores held at that moment; margin checks go through it.
        /// </summary>
        private OrderEntryWindowViewModel OE_VM = NorenStores.orderEntryWindowViewModel;
        /// <summary>
        /// Form colour starts as the buy colour until a side is chosen.
        /// </summary>
        private Brush _Brushfore = UFTConstants.BuyColor;

        /// <summary>
        /// Starts with empty lists so InitiateViewModel(posItem) can clear and fill them in place
        /// without a null check.
        /// </summary>
        public CreateSLViewModel()
        {
            cmdCreateSL = new RelayCommand(cmdCreateSL_Click);
            cmdClickOEOrderMargin = new RelayCommand(CmdClickOrderMargin_Click);
            cmdCloseOE = new RelayCommand(cmdClose_Click);

            PrdList = new List<string>();
            ordTypeList = new List<string>();

            bIsStopTrail = false;
        }

        /// <summary>
        /// Every setter in this class returns early on an equal value, so PropertyChanged fires
        /// only on a real change; strings compare ordinally and doubles exactly.
        /// </summary>
        public long SLoffQtyLot
        {
            get => slOffQtyLot;
            set
            {
                if (slOffQtyLot == value)
                    return;
                slOffQtyLot = value;
                OnPropertyChanged(nameof(SLoffQtyLot));
            }
        }

        public PositionsItem SelectedPositionItem
        {
            get => selectedPositionItem;
            set
            {
                if (Equals(selectedPositionItem, value))
                    return;
                selectedPositionItem = value;
                OnPropertyChanged(nameof(SelectedPositionItem));
            }
        }

        public string ordMsg
        {
            get => ordMessage;
            set
            {
                if (string.Equals(ordMessage, value, StringComparison.Ordinal))
                    return;
                ordMessage = value;
                OnPropertyChanged(nameof(ordMsg));
            }
        }

        public string SLQty
        {
            get => slQty;
            set
            {
                if (string.Equals(slQty, value, StringComparison.Ordinal))
                    return;
                slQty = value;
                OnPropertyChanged(nameof(SLQty));
            }
        }

        public string SLPercQty
        {
            get => slPercQty;
            set
            {
                if (string.Equals(slPercQty, value, StringComparison.Ordinal))
                    return;
                slPercQty = value;
                OnPropertyChanged(nameof(SLPercQty));
            }
        }

        public string selectedPrd
        {
            get => selectedSLprd;
            set
            {
                if (string.Equals(selectedSLprd, value, StringComparison.Ordinal))
                    return;
                selectedSLprd = value;
                OnPropertyChanged(nameof(selectedPrd));
            }
        }

        public string Qty
        {
            get => qty;
            set
            {
                if (string.Equals(qty, value, StringComparison.Ordinal))
                    return;
                qty = value;
                OnPropertyChanged(nameof(Qty));
            }
        }

        /// <summary>
        /// Equality is by reference, and InitiateViewModel(posItem) edits the list in place with
        /// Clear and Add, so content changes raise no notification for this property.
        /// </summary>
        public List<string> PrdList
        {
            get => prdList;
            set
            {
                if (Equals(prdList, value))
                    return;
                prdList = value;
                OnPropertyChanged(nameof(PrdList));
            }
        }

        public List<string> ordTypeList
        {
            get => ordTypes;
            set
            {
                if (Equals(ordTypes, value))
                    return;
                ordTypes = value;
                OnPropertyChanged(nameof(ordTypeList));
            }
        }

        /// <summary>
        /// Compared exactly as a double, so a value that differs only in its last bit still counts
        /// as a change.
        /// </summary>
        public double TriggerPrice
        {
            get => triggerPrice;
            set
            {
                if (triggerPrice == value)
                    return;
                triggerPrice = value;
                OnPropertyChanged(nameof(TriggerPrice));
            }
        }

        public string Remarks
        {
            get => remarks;
            set
            {
                if (string.Equals(remarks, value, StringComparison.Ordinal))
                    return;
                remarks = value;
                OnPropertyChanged(nameof(Remarks));
            }
        }

        /// <summary>
        /// Set by SetDataForSliceOrder; InitiateViewModel(posItem) copies it into the base
        /// mktProtPerc.
        /// </summary>
        public string Bkpmktprot
        {
            get => _bkpmktprot;
            set
            {
                if (string.Equals(_bkpmktprot, value, StringComparison.Ordinal))
                    return;
                _bkpmktprot = value;
                OnPropertyChanged(nameof(Bkpmktprot));
            }
        }

        public RelayCommand cmdCreateSL
        {
            get => _cmdCreateSL;
            set
            {
                if (Equals(_cmdCreateSL, value))
                    return;
                _cmdCreateSL = value;
                OnPropertyChanged(nameof(cmdCreateSL));
            }
        }

        public RelayCommand cmdAmtToQtyCalc
        {
            get => _cmdAmtToQtyCalc;
            set
            {
                if (Equals(_cmdAmtToQtyCalc, value))
                    return;
                _cmdAmtToQtyCalc = value;
                OnPropertyChanged(nameof(cmdAmtToQtyCalc));
            }
        }

        public RelayCommand cmdClickOEOrderMargin
        {
            get => _cmdClickOEOrderMargin;
            set
            {
                if (Equals(_cmdClickOEOrderMargin, value))
                    return;
                _cmdClickOEOrderMargin = value;
                OnPropertyChanged(nameof(cmdClickOEOrderMargin));
            }
        }

        public RelayCommand cmdCloseOE
        {
            get => _cmdCloseOE;
            set
            {
                if (Equals(_cmdCloseOE, value))
                    return;
                _cmdCloseOE = value;
                OnPropertyChanged(nameof(cmdCloseOE));
            }
        }

        public int isBuy
        {
            get => _isBuy;
            set
            {
                if (_isBuy == value)
                    return;
                _isBuy = value;
                OnPropertyChanged(nameof(isBuy));
            }
        }

        /// <summary>
        /// Ignores null and, once the form is bound, re-checks the selected order duration against
        /// the new exchange through the form's retention combo.
        /// </summary>
        public string Exchange
        {
            get => exchange;
            set
            {
                if (string.Equals(exchange, value, StringComparison.Ordinal))
                    return;
                if (value == null)
                    return;
                exchange = value;
                OnPropertyChanged(nameof(Exchange));
                if (oe_SLOE != null)
                {
                    DataValidator.ValidateOrderDuration(oe_SLOE.RetentionCombo, exchange, SelectedOrderDur, null);
                }
            }
        }

        public string TransType
        {
            get => transType;
            set
            {
                if (string.Equals(transType, value, StringComparison.Ordinal))
                    return;
                transType = value;
                OnPropertyChanged(nameof(TransType));
            }
        }

        public string Price
        {
            get => price;
            set
            {
                if (string.Equals(price, value, StringComparison.Ordinal))
                    return;
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        public string TrailingPrice
        {
            get => trailPrice;
            set
            {
                if (string.Equals(trailPrice, value, StringComparison.Ordinal))
                    return;
                trailPrice = value;
                OnPropertyChanged(nameof(TrailingPrice));
            }
        }

        public string BookProfit
        {
            get => bookProfit;
            set
            {
                if (string.Equals(bookProfit, value, StringComparison.Ordinal))
                    return;
                bookProfit = value;
                OnPropertyChanged(nameof(BookProfit));
            }
        }

        public string ProfitValue
        {
            get => profitVal;
            set
            {
                if (string.Equals(profitVal, value, StringComparison.Ordinal))
                    return;
                profitVal = value;
                OnPropertyChanged(nameof(ProfitValue));
            }
        }

        /// <summary>
        /// Placing and margin code compare this against the SL_MKT and SL_LMT constants to choose
        /// price fields.
        /// </summary>
        public string selectedOrdType
        {
            get => selectedOrderType;
            set
            {
                if (string.Equals(selectedOrderType, value, StringComparison.Ordinal))
                    return;
                selectedOrderType = value;
                OnPropertyChanged(nameof(selectedOrdType));
            }
        }

        public string DiscQty
        {
            get => discQty;
            set
            {
                if (string.Equals(discQty, value, StringComparison.Ordinal))
                    return;
                discQty = value;
                OnPropertyChanged(nameof(DiscQty));
            }
        }

        public Brush OE_Color
        {
            get => _Brushfore;
            set
            {
                if (Equals(_Brushfore, value))
                    return;
                _Brushfore = value;
                OnPropertyChanged(nameof(OE_Color));
            }
        }

        public string AcctId
        {
            get => acctId;
            set
            {
                if (string.Equals(acctId, value, StringComparison.Ordinal))
                    return;
                acctId = value;
                OnPropertyChanged(nameof(AcctId));
            }
        }

        public string ParticId
        {
            get => particId;
            set
            {
                if (string.Equals(particId, value, StringComparison.Ordinal))
                    return;
                particId = value;
                OnPropertyChanged(nameof(ParticId));
            }
        }

        public string Exch_Pcode
        {
            get => exchPcode;
            set
            {
                if (string.Equals(exchPcode, value, StringComparison.Ordinal))
                    return;
                exchPcode = value;
                OnPropertyChanged(nameof(Exch_Pcode));
            }
        }

        /// <summary>
        /// Copied into AlgoQuicks.StopTrailTrigger when an order is built.
        /// </summary>
        public bool bIsStopTrail
        {
            get => _bIsStopTrail;
            set
            {
                if (_bIsStopTrail == value)
                    return;
                _bIsStopTrail = value;
                OnPropertyChanged(nameof(bIsStopTrail));

            }
        }

        /// <summary>
        /// Binds the view model to its form when the form is built; the position is not known yet,
        /// so the form's fields are filled later (GetCreateSLOE, InitiateViewModel).
        /// </summary>
        public void Init(CreateSLOrderEntry SLOE)
        {
            oe_SLOE = SLOE;
        }

        /// <summary>
        /// Binds the form and points its scrip search at the selected position, so
        /// SelectedPositionItem must already be set. Both price fields reset to the placeholder
        /// constant and the trailing stop is cleared before the price box takes focus. The five
        /// input boxes get the current scrip's info only when CurrentScrip exists.
        /// </summary>
        public void GetCreateSLOE(CreateSLOrderEntry SLOE)
        {
            oe_SLOE = SLOE;
            oe_SLOE.ScripSearch.SetScrip(SelectedPositionItem.ExchSeg, SelectedPositionItem.Token, true);
            Price = UFTConstants.SLPriceStrConstant;
            TrailingPrice = UFTConstants.SLPriceStrConstant;

            bIsStopTrail = false;

            oe_SLOE.PriceBox.Focus();
            if (CurrentScrip != null)
            {
                oe_SLOE.Quantity.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE.PriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE.TriggerPrice.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE.TrailingBox.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE.TargetBox.SetScripInfo(CurrentScrip.ScripInfo);
            }
        }

        /// <summary>
        /// Sets the form colour and isBuy together so they always agree; any other side value
        /// leaves both unchanged.
        /// </summary>
        public void SetColorForOE(UFTConstants.OrderSide BuyOrSell)
        {
            switch (BuyOrSell)
            {
                case UFTConstants.OrderSide.Buy:
                    OE_Color = UFTConstants.BuyColor;
                    isBuy = (int)UFTConstants.VarOrderSideType.OsBuy;
                    break;
                case UFTConstants.OrderSide.Sell:
                    OE_Color = UFTConstants.SellColor;
                    isBuy = (int)UFTConstants.VarOrderSideType.OsSell;
                    break;
            }
        }

        /// <summary>
        /// Points the bound form's scrip search and client search at the selected position and sets
        /// the window title through the order entry window view model. For a client user it also
        /// fills AcctId from the client search and ParticId from the product code. Without a
        /// selected position it does nothing.
        /// </summary>
        public void InitiateViewModel()
        {
            if (SelectedPositionItem == null) { return; }

            // Interop equity segments use the peer scrip on the interop exchange; without a peer a
            // log message is shown and the title and account are left as they were.
            if (SyreVex.ExchangePref.IsEqtInteropExch(SelectedPositionItem.ExchSeg))
            {
                var lc = ScripsStore.GetPeerOnExch(SelectedPositionItem.UniqueKey, SelectedPositionItem.InteropExchSeg);
                if (lc != null)
                {
                    oe_SLOE.ScripSearch.SetScrip(lc.Exchange, lc.Token, false);
                }
                else
                {
                    UFT_Helper.ShowLogMessage(UFTConstants.ERR_ScripNotAvailable, string.Empty);
                    return;
                }
            }
            else
            {
                oe_SLOE.ScripSearch.SetScrip(SelectedPositionItem.ExchSeg, SelectedPositionItem.Token, false);
            }

            OrderEntryTitle = UFTConstants.SLTitle;
            NorenStores.orderEntryWindowViewModel.SetTitle(OrderEntryTitle);

            oe_SLOE.ClientSearch.SetAccount(SelectedPositionItem.AcctId, true, string.Empty);

            // D2C keeps its own code, TMIS maps to the intraday code, and anything else asks the
            // entity store for the dealer of this exchange and account.
            if (IsCli)
            {
                AcctId = oe_SLOE.ClientSearch.__getSelectedViewId();
                if (selectedPcode == UFTConstants.PcodeValueD2C)
                {
                    ParticId = UFTConstants.PcodeValueD2C;
                }
                else if (selectedPcode == UFTConstants.TMIS)
                {
                    ParticId = UFTConstants.varPcodeIntraday;
                }
                else
                {
                    ParticId = NorenStores.entityStore.GetDealer(Exchange, AcctId);
                }
            }
        }

        /// <summary>
        /// Fills the view model from a position and chooses the exit side: a long position gets a
        /// sell stop and a short one a buy stop. A flat position shows an error, sets isBuy to -1
        /// and stops. The form's boxes, quantity and remarks are only touched once the form is
        /// bound.
        /// </summary>
        public void InitiateViewModel(PositionsItem posItem)
        {
            if (posItem == null)
            {
                UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.Titleslorder, NorenConstants.IconType.Error);
                return;
            }

            // Carries the protection stored by SetDataForSliceOrder into the base order-entry
            // state.
            mktProtPerc = Bkpmktprot;

            SelectedPositionItem = posItem;
            // IsPro and IsCli always come out opposite, both from the stored pro flag.
            IsPro = _isPro;
            IsCli = !_isPro;
            CurrentScrip = SelectedPositionItem.mwItem;
            TriggerPrice = 0;
            DiscQty = UFTConstants.SLPriceStrConstant;
            TrailingPrice = UFTConstants.SLPriceStrConstant;
            BookProfit = UFTConstants.SLPriceStrConstant;

            AcctId = SelectedPositionItem.AcctId;

            // Setting Exchange runs the duration check; for interop segments it is set again below
            // to the user's interop exchange.
            Exchange = posItem.ExchSeg;
            ProfitValue = string.Empty;

            PrdList.Clear();
            PrdList.Add(posItem.Product);

            ordTypeList.Clear();

            // Only SL_LMT can be offered here; when it is not enabled the list stays empty and
            // selectedOrdType keeps its earlier value.
            if (NorenStores.userData.EnabledOrdTypes.Contains(UFTConstants.OrderType.SL_LMT)) ordTypeList.Add(UFTConstants.OrderType.SL_LMT);

            if (ordTypeList.Count > 0) { selectedOrdType = ordTypeList[0]; }

            if (!string.IsNullOrEmpty(posItem.ExchSeg) && SyreVex.ExchangePref.IsEqtInteropExch(posItem.ExchSeg))
            {
                Exchange = NorenStores.userData.GetInteropExchange(posItem.ExchSeg);
            }
            NorenStores.mktWatchViewModel.SetfocustoGridcontrol(SelectedPositionItem.mwItem);

            // Long: the Prepare step may fill Qty and open the window before prices are set. The
            // trigger is 3% below LTP on the tick grid and the limit one tick lower, so LTP 200
            // with tick 0.05 gives 194 and 193.95.
            if (SelectedPositionItem.NetQty > 0)
            {
                NorenStores.createSLViewModel.PrepareSlExitOrderLong(SelectedPositionItem, false);
                double _sltriggerpric = SelectedPositionItem.LTP - (SelectedPositionItem.LTP * 3 / 100);
                TriggerPrice = Math.Round(GetTickSize(_sltriggerpric, SelectedPositionItem.mwItem.ScripInfo.TickSize, SelectedPositionItem.mwItem.ScripInfo), SelectedPositionItem.mwItem.ScripInfo.PreciPoints);

                isBuy = (int)UFTConstants.VarOrderSideType.OsSell;
                TransType = UFTConstants.SLSellStrConstant;
                Price = Math.Round(TriggerPrice - SelectedPositionItem.mwItem.ScripInfo.TickSize, SelectedPositionItem.mwItem.ScripInfo.PreciPoints).ToString();
                SetColorForOE(UFTConstants.OrderSide.Sell);
                PlaceBtnText = UFTConstants.SLSellStrConstant;
            }
            else if (SelectedPositionItem.NetQty < 0)
            {
                NorenStores.createSLViewModel.PrepareSlExitOrderShort(SelectedPositionItem, false);
                double _sltriggerpric = SelectedPositionItem.LTP + (SelectedPositionItem.LTP * 3 / 100);
                TriggerPrice = Math.Round(GetTickSize(_sltriggerpric, SelectedPositionItem.mwItem.ScripInfo.TickSize, SelectedPositionItem.mwItem.ScripInfo), SelectedPositionItem.mwItem.ScripInfo.PreciPoints);

                Price = Math.Round(TriggerPrice + SelectedPositionItem.mwItem.ScripInfo.TickSize, SelectedPositionItem.mwItem.ScripInfo.PreciPoints).ToString();

                isBuy = (int)UFTConstants.VarOrderSideType.OsBuy;
                TransType = UFTConstants.SLBuyStrConstant;

                SetColorForOE(UFTConstants.OrderSide.Buy);
                PlaceBtnText = UFTConstants.SLBuyStrConstant;
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.SLErrOnlyForNetZero, NorenConstants.IconType.Error);
                isBuy = -1;
                TransType = UFTConstants.SLBuyStrConstant;
                return;
            }


            bIsStopTrail = false;



            // For a client user the dealer code for this exchange and account is stored for the
            // place methods.
            if (IsCli)
            {
                Exch_Pcode = NorenStores.entityStore.GetDealer(Exchange, SelectedPositionItem.AcctId);
            }

            /// If xaml part is initialized
            if (oe_SLOE == null)
            {
                return;
            }

            if (CurrentScrip != null)
            {
                /// Initialize textbox to have bindind for MW props.
                oe_SLOE?.Quantity.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE?.PriceBox.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE?.TriggerPrice.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE?.TrailingBox.SetScripInfo(CurrentScrip.ScripInfo);
                oe_SLOE?.TargetBox.SetScripInfo(CurrentScrip.ScripInfo);
            }

            // The form shows the size without sign, so NetQty -75 becomes 75; this replaces the
            // Qty that the Prepare step set from the sliced open quantity.
            double quantt = 0;
            if (SelectedPositionItem.NetQty < 0)
            {
                quantt = SelectedPositionItem.NetQty * (-1);
            }
            else
            {
                quantt = SelectedPositionItem.NetQty;
            }

            Qty = quantt.ToString();

            // Clears remarks left from an earlier order.
            oe_SLOE.RemarksBox.Text = string.Empty;
        }

        /// <summary>
        /// Runs from the create command: validates the form for placing, then exits by the sign of
        /// the selected position's NetQty with ltweak false, so pending orders on the exit side
        /// count as already covering part of the position.
        /// </summary>
        public void PrepareSLOrder()
        {
            if (!InitializeDataForSLOrder(true)) return;
            if (SelectedPositionItem.NetQty > 0)
                NorenStores.createSLViewModel.PlaceSlExitOrderLong(SelectedPositionItem, false);
            else if (SelectedPositionItem.NetQty < 0)
                NorenStores.createSLViewModel.PlaceSlExitOrderShort(SelectedPositionItem, false);
            else
                UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.SLErrOnlyForNetZero, NorenConstants.IconType.Error);
        }

        /// <summary>
        /// Sends the sell stop-loss that closes a long position. actualQty is the bought quantity
        /// not yet covered; with ltweak false pending sells count too, so bought 100, sold 20 and
        /// open sell 30 give 50, or 80 with ltweak true. actualQty only decides whether to place
        /// and sets SLoffQtyLot; the size sent comes from the form's Qty text.
        /// </summary>
        public void PlaceSlExitOrderLong(PositionsItem thisPosition, bool ltweak)
        {
            long actualQty = (ltweak)
                ? thisPosition.NetBuyQty - thisPosition.NetSellQty
                : thisPosition.NetBuyQty - (thisPosition.NetSellQty + thisPosition.OpenSellQty);

            // Zero is not sliced; a nonzero value that slices down to zero ends the call after the
            // slicer's warning.
            if (actualQty != 0)
            {
                actualQty = SliceTotalQtyForOrderEntry(thisPosition, _marketWatch, actualQty, _sliceQty, _buyThreshold, _sliceEnabled);
                if (actualQty == 0) return;
            }
            SLoffQtyLot = 0;
            if (_marketWatch == null)
            {
                var thisTradingsymbol = thisPosition.TradingSymbol;
                SLoffQtyLot = UFT_Convertor.GetDisplayQty(actualQty, thisPosition.mwItem.ScripInfo);
            }
            else
            {
                var thisTradingsymbol = _marketWatch.Trading_Symbol;
                SLoffQtyLot = UFT_Convertor.GetDisplayQty(actualQty, _marketWatch.ScripInfo);
            }

            // Zero or negative means nothing to exit, and the warning branch below handles it.
            if (actualQty > 0)
            {
                SLQty = null;
                SLPercQty = null;

                // The token comes from SelectedPositionItem while the prices convert with
                // thisPosition's scrip info; trailing and target prices go to paisa.
                var _algo = new AlgoQuicks()
                {
                    Token = SelectedPositionItem.mwItem.Token,
                    IbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(TrailingPrice, thisPosition.mwItem.ScripInfo),
                    BpPrice = PriceConvertor.ConvertRupeesToPaisa(ProfitValue, thisPosition.mwItem.ScripInfo)
                };
                // Account and firm here are defaults that the pro/client branch below overwrites.
                OmsProtos.PlaceOrderParams oms2 = new OmsProtos.PlaceOrderParams
                {
                    CustFirm = _isPro ? UFTConstants.CustFirmType.PRO : UFTConstants.CustFirmType.CLIENT,
                    AcctId = thisPosition.AcctId
                };

                DataValidator.SetTimeStamp(_algo);

                // A stored market-watch row overrides the position's symbol and exchange.
                if (_marketWatch == null)
                {
                    oms2.TradingSymbol = thisPosition.mwItem?.Trading_Symbol; //'Values are related to TradingSymbol
                    oms2.ExchSeg = thisPosition.mwItem?.Exchange;
                }
                else
                {
                    oms2.TradingSymbol = _marketWatch.Trading_Symbol;
                    oms2.ExchSeg = _marketWatch.Exchange;
                }

                oms2.Product = ExchProd_Data.ConvertProduct(thisPosition.Product, NorenConstants.UFTDataForm.norenData);
                // IsCli is refreshed from the stored pro flag before the account is chosen.
                IsCli = !_isPro;

                // Client: the account comes from the form's client search and the participant from
                // the product code; an empty dealer lookup calls ResetParticId instead of keeping
                // an empty value.
                if (IsCli)
                {
                    oms2.AcctId = oe_SLOE.ClientSearch.__getSelectedViewId();
                    oms2.CustFirm = UFTConstants.CustFirmType.CLIENT;

                    if (selectedPcode == UFTConstants.PcodeValueD2C)
                    {
                        oms2.ParticId = UFTConstants.PcodeValueD2C;
                    }
                    else if (selectedPcode == UFTConstants.TMIS)
                    {
                        oms2.ParticId = UFTConstants.varPcodeIntraday;
                    }
                    else
                    {
                        oms2.ParticId = NorenStores.entityStore.GetDealer(Exchange, oms2.AcctId);
                        if (string.IsNullOrEmpty(oms2.ParticId))
                        {
                            oms2.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        oms2.AcctId = Exch_Pcode;
                    }
                    oms2.CustFirm = UFTConstants.CustFirmType.PRO;
                }

                oms2.OrdRemarks = oe_SLOE.RemarksBox.Text;


                // Closing a long position means selling.
                oms2.TransType = UFTConstants.CNT_SELL;

                // SL_MKT carries a zero limit price; every other type is sent as SL_LMT with the
                // Price text converted to paisa.
                if (selectedOrdType == UFTConstants.OrderType.SL_MKT)
                {
                    oms2.PriceType = UFTConstants.OrderType.SL_MKT;
                    oms2.PriceToFill = 0;
                }
                else
                {
                    oms2.PriceType = UFTConstants.OrderType.SL_LMT;
                    oms2.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, thisPosition.mwItem.ScripInfo);
                }

                oms2.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(TriggerPrice, thisPosition.mwItem.ScripInfo);

                // DiscQty text is parsed and turned into an actual quantity in the scrip's units.
                oms2.DiscQty = UFT_Convertor.GetActualQty(UFT_Convertor.ConvertStringToLong(DiscQty), thisPosition.mwItem.ScripInfo);

                // Protection runs only for a parsed value above zero and can change oms2 through
                // ref.
                if (!string.IsNullOrWhiteSpace(Bkpmktprot))
                {
                    var mprotection = UFT_Convertor.GetDoubleValue(Bkpmktprot);
                    if (mprotection > 0)
                    {
                        DataValidator.ApplyMarketProtection(ref oms2, thisPosition.mwItem, mprotection);
                    }
                }

                // Fixed for every stop-loss exit: day duration, this source constant and the
                // logged-in user.
                oms2.OrdDuration = UFTConstants.TDAY;
                oms2.OrdSrc = UFTConstants.varSrcU;
                oms2.UserId = NorenStores.userData.LoggedInUser;
                _algo.StopTrailTrigger = bIsStopTrail;
                _algo._PlaceOrder = oms2;

                // Without a market-watch item nothing is sent, yet the form still closes below; a
                // failed scrip check returns before closing.
                if (thisPosition.mwItem != null)
                {
                    if (!DataValidator.ValidateScrip(thisPosition.mwItem, null))
                        return;
                    // Freeze size in display units; zero is treated as no limit.
                    var freezeAmt = UFT_Convertor.GetDisplayQty(thisPosition.mwItem.FreezQty, thisPosition.mwItem.ScripInfo);

                    var totalQty = UFT_Convertor.ConvertStringToLong(Qty);
                    // Within the limit, or with no limit, the whole Qty goes as one order.
                    if (freezeAmt == 0 || totalQty <= freezeAmt)
                    {
                        oms2.QtyToFill = UFT_Convertor.GetActualQty(totalQty, thisPosition.mwItem.ScripInfo);

                        DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);

                        _algo._PlaceOrder = oms2;

                        MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                        // Each send disables SLSquareOffEnabled on the positions view model when
                        // that view model exists.
                        if (NorenStores.positionsViewModel != null)
                            NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                    }
                    else
                    {
                        // Quantities above the freeze limit are sent as several orders. The freeze
                        // size is trimmed to whole lots first, and the loop count and remainder are
                        // taken from it. For example, total 2500 with freeze 900 and lot 50 gives
                        // 2 orders of 900 and a remainder of 700.
                        if (freezeAmt % thisPosition.mwItem.ScripInfo.LotSize != 0)
                            freezeAmt -= freezeAmt % thisPosition.mwItem.ScripInfo.LotSize;
                        var orderLooping = totalQty / freezeAmt;
                        var balanceQty = totalQty % freezeAmt;

                        for (int k = 0; k < orderLooping; k++)
                        {
                            // If the freeze size is not a lot multiple, it is cut down to one, and
                            // the remainder is recomputed from the trimmed size. For example,
                            // freeze 920 with lot 50 becomes 900, and the remainder of 2500
                            // becomes 700. The loop count is taken from the trimmed size as well.
                            if (freezeAmt % thisPosition.mwItem.ScripInfo.LotSize != 0)
                            {
                                freezeAmt -= freezeAmt % thisPosition.mwItem.ScripInfo.LotSize;
                                balanceQty = totalQty % freezeAmt;
                            }

                            oms2.QtyToFill = UFT_Convertor.GetActualQty(freezeAmt, thisPosition.mwItem.ScripInfo);

                            DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);
                            _algo._PlaceOrder = oms2;
                            MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                            if (NorenStores.positionsViewModel != null)
                                NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                        }
                        // The remainder is cut to whole lots before sending, so 720 with lot 50
                        // goes as 700 and the 20 is not sent.
                        if (balanceQty != 0)
                        {
                            if (balanceQty % thisPosition.mwItem.ScripInfo.LotSize != 0)
                                balanceQty -= balanceQty % thisPosition.mwItem.ScripInfo.LotSize;
                            oms2.QtyToFill = UFT_Convertor.GetActualQty(balanceQty, thisPosition.mwItem.ScripInfo);

                            DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);
                            _algo._PlaceOrder = oms2;
                            MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                            if (NorenStores.positionsViewModel != null)
                                NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                        }
                    }
                }

                // Closes the form's window once the sends are done.
                oe_SLOE.parent.Close();
            }
            else
            {
                // Warns that there is nothing to exit and clears the stop-loss quantity fields
                // when the box returns 1.
                if (UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_F8NoQty, UFTConstants.SLCnfMsg, NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, false, string.Empty) == 1)
                {
                    SLQty = null;
                    SLPercQty = null;
                }
            }
        }

        /// <summary>
        /// Mirror of PlaceSlExitOrderLong for a short position, sending a buy stop-loss. The
        /// uncovered quantity is net sold minus net bought, less pending buys when ltweak is false,
        /// so sold 100, bought 20 and open buy 30 give 50. StopTrailTrigger is set in the
        /// initializer, and a missing position or scrip is reported before any request is built.
        /// </summary>
        public void PlaceSlExitOrderShort(PositionsItem thisPosition, bool ltweak)
        {
            long actualQty = ltweak
            ? thisPosition.NetSellQty - thisPosition.NetBuyQty
            : thisPosition.NetSellQty - (thisPosition.NetBuyQty + thisPosition.OpenBuyQty);

            if (actualQty != 0)
            {
                actualQty = SliceTotalQtyForOrderEntry(thisPosition, _marketWatch, actualQty, _sliceQty, _buyThreshold, _sliceEnabled);
                if (actualQty == 0) return;
            }

            // Here SLoffQtyLot always uses the position's scrip info, whichever market-watch row
            // is stored.
            SLoffQtyLot = UFT_Convertor.GetDisplayQty(actualQty, thisPosition.mwItem.ScripInfo);

            if (_marketWatch == null)
            {
                var thisTradingsymbol = thisPosition.TradingSymbol;
            }
            else
            {
                var thisTradingsymbol = _marketWatch.Trading_Symbol;
            }

            if (actualQty > 0)
            {
                SLQty = null;
                SLPercQty = null;

                if (thisPosition == null || thisPosition.mwItem == null)
                {
                    UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.ERR_oe_premark, NorenConstants.IconType.Error);
                    return;
                }

                var _algo = new AlgoQuicks()
                {
                    Token = SelectedPositionItem.mwItem.Token,
                    IbLegsTrailingPrice = PriceConvertor.ConvertRupeesToPaisa(TrailingPrice, thisPosition.mwItem.ScripInfo),
                    BpPrice = PriceConvertor.ConvertRupeesToPaisa(ProfitValue, thisPosition.mwItem.ScripInfo),
                    StopTrailTrigger = bIsStopTrail

                };

                OmsProtos.PlaceOrderParams oms2 = new OmsProtos.PlaceOrderParams
                {
                    CustFirm = _isPro ? UFTConstants.CustFirmType.PRO : UFTConstants.CustFirmType.CLIENT,
                    AcctId = thisPosition.AcctId
                };

                DataValidator.SetTimeStamp(_algo);

                if (_marketWatch == null)
                {
                    oms2.TradingSymbol = thisPosition.mwItem?.Trading_Symbol;
                    oms2.ExchSeg = thisPosition.mwItem?.Exchange;
                }
                else
                {
                    oms2.TradingSymbol = _marketWatch.Trading_Symbol;
                    oms2.ExchSeg = _marketWatch.Exchange;
                }

                oms2.Product = ExchProd_Data.ConvertProduct(thisPosition.Product, NorenConstants.UFTDataForm.norenData);
                // IsCli is refreshed from the stored pro flag before the account is chosen.
                IsCli = !_isPro;

                if (IsCli)
                {
                    oms2.AcctId = oe_SLOE.ClientSearch.__getSelectedViewId();
                    oms2.CustFirm = UFTConstants.CustFirmType.CLIENT;

                    if (selectedPcode == UFTConstants.PcodeValueD2C)
                    {
                        oms2.ParticId = UFTConstants.PcodeValueD2C;
                    }
                    else if (selectedPcode == UFTConstants.TMIS)
                    {
                        oms2.ParticId = UFTConstants.varPcodeIntraday;
                    }
                    else
                    {
                        oms2.ParticId = NorenStores.entityStore.GetDealer(Exchange, oms2.AcctId);
                        if (string.IsNullOrEmpty(oms2.ParticId))
                        {
                            oms2.ResetParticId();
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Exch_Pcode))
                    {
                        oms2.AcctId = Exch_Pcode;
                    }
                    oms2.CustFirm = UFTConstants.CustFirmType.PRO;
                }

                oms2.OrdRemarks = oe_SLOE.RemarksBox.Text;

                // Closing a short position means buying.
                oms2.TransType = UFTConstants.CNT_BUY;

                if (selectedOrdType == UFTConstants.OrderType.SL_MKT)
                {
                    oms2.PriceType = UFTConstants.OrderType.SL_MKT;
                    oms2.PriceToFill = 0;
                }
                else
                {
                    oms2.PriceType = UFTConstants.OrderType.SL_LMT;
                    oms2.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(Price, thisPosition.mwItem.ScripInfo);
                }

                oms2.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(TriggerPrice, thisPosition.mwItem.ScripInfo);

                oms2.DiscQty = UFT_Convertor.GetActualQty(UFT_Convertor.ConvertStringToLong(DiscQty), thisPosition.mwItem.ScripInfo);

                if (!string.IsNullOrWhiteSpace(Bkpmktprot))
                {
                    var mprotection = UFT_Convertor.GetDoubleValue(Bkpmktprot);
                    if (mprotection > 0)
                    {
                        DataValidator.ApplyMarketProtection(ref oms2, thisPosition.mwItem, mprotection);
                    }
                }

                oms2.OrdDuration = UFTConstants.TDAY;
                oms2.OrdSrc = UFTConstants.varSrcU;
                oms2.UserId = NorenStores.userData.LoggedInUser;
                _algo._PlaceOrder = oms2;
                if (thisPosition.mwItem != null)
                {
                    if (!DataValidator.ValidateScrip(thisPosition.mwItem, null))
                        return;
                    UFT_Convertor.GetDisplayQty(thisPosition.mwItem.FreezQty, thisPosition.mwItem.ScripInfo);
                    var freezeAmt = UFT_Convertor.GetDisplayQty(thisPosition.mwItem.FreezQty, thisPosition.mwItem.ScripInfo);

                    var totalQty = UFT_Convertor.ConvertStringToLong(Qty);
                    // Same freeze split as the long side: one order within the limit, otherwise
                    // full-size parts plus a remainder cut to whole lots.
                    if (freezeAmt == 0 || totalQty <= freezeAmt)
                    {
                        oms2.QtyToFill = UFT_Convertor.GetActualQty(totalQty, thisPosition.mwItem.ScripInfo);

                        DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);

                        _algo._PlaceOrder = oms2;

                        MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                        if (NorenStores.positionsViewModel != null) NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                    }
                    else
                    {
                        if (freezeAmt % thisPosition.mwItem.ScripInfo.LotSize != 0)
                            freezeAmt -= freezeAmt % thisPosition.mwItem.ScripInfo.LotSize;
                        var orderLooping = totalQty / freezeAmt;
                        var balanceQty = totalQty % freezeAmt;

                        for (int k = 0; k < orderLooping; k++)
                        {
                            if (freezeAmt % thisPosition.mwItem.ScripInfo.LotSize != 0)
                            {
                                freezeAmt -= freezeAmt % thisPosition.mwItem.ScripInfo.LotSize;
                                balanceQty = totalQty % freezeAmt;
                            }

                            oms2.QtyToFill = UFT_Convertor.GetActualQty(freezeAmt, thisPosition.mwItem.ScripInfo);

                            DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);
                            _algo._PlaceOrder = oms2;
                            MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                            if (NorenStores.positionsViewModel != null)
                                NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                        }
                        if (balanceQty != 0)
                        {
                            if (balanceQty % thisPosition.mwItem.ScripInfo.LotSize != 0)
                                balanceQty -= balanceQty % thisPosition.mwItem.ScripInfo.LotSize;
                            oms2.QtyToFill = UFT_Convertor.GetActualQty(balanceQty, thisPosition.mwItem.ScripInfo);

                            DataValidator.AdjustPriceType(ref oms2, thisPosition.mwItem);
                            _algo._PlaceOrder = oms2;
                            MilaBex.ReqBroker.PlaceAlgoOrder(_algo, RecOms_SLPlaceCallBack, thisPosition.mwItem.ScripInfo.InstrumentName, UFTConstants.varOMSServiceName);
                            if (NorenStores.positionsViewModel != null)
                                NorenStores.positionsViewModel.SLSquareOffEnabled = false;
                        }
                    }
                }

                // Closes the form's window once the sends are done, as on the long side.
                oe_SLOE.parent.Close();
            }
            else
            {
                // Warns that there is nothing to exit and clears the stop-loss quantity fields
                // when the box returns 1.
                if (UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_F8NoQty, UFTConstants.SLCnfMsgBuy, NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, false, string.Empty) == 1)
                {
                    SLQty = null;
                    SLPercQty = null;
                }
            }
        }

        /// <summary>
        /// Prepares a long exit without sending anything. It works out the uncovered quantity as
        /// PlaceSlExitOrderLong does, stores it in SLoffQtyLot and Qty, sets the product and header
        /// text, and opens the stop-loss window for SelectedPositionItem. For a client user it also
        /// sets Exch_Pcode from the product code.
        /// </summary>
        public void PrepareSlExitOrderLong(PositionsItem thisPositionItem, bool ltweak)
        {
            long _actualQty = ltweak
            ? thisPositionItem.NetBuyQty - thisPositionItem.NetSellQty
            : thisPositionItem.NetBuyQty - (thisPositionItem.NetSellQty + thisPositionItem.OpenSellQty);

            if (_actualQty != 0)
            {
                _actualQty = SliceTotalQtyForOrderEntry(thisPositionItem, _marketWatch, _actualQty, _sliceQty, _buyThreshold, _sliceEnabled);
                // A quantity that slices to zero leaves every form field untouched.
                if (_actualQty == 0) return;
            }

            SLoffQtyLot = 0;

            string thisAcct = thisPositionItem.AcctId;

            SLoffQtyLot = UFT_Convertor.GetDisplayQty(_actualQty, thisPositionItem.mwItem.ScripInfo);

            selectedPrd = thisPositionItem.Product;

            // The final SLoffQtyLot uses the market-watch row's scrip info when a row is stored,
            // else the position's.
            if (_marketWatch == null)
            {
                var thisTradingsymbol = thisPositionItem.TradingSymbol;
                SLoffQtyLot = UFT_Convertor.GetDisplayQty(_actualQty, thisPositionItem.mwItem.ScripInfo);
            }
            else
            {
                var thisTradingsymbol = _marketWatch.Trading_Symbol;
                SLoffQtyLot = UFT_Convertor.GetDisplayQty(_actualQty, _marketWatch.ScripInfo);
            }

            if (_actualQty > 0)
            {
                Qty = SLoffQtyLot.ToString();

                // Header text is the constant followed by the account id.
                ordMsg = UFTConstants.SLBuyHdr + thisAcct;

                // Opens the window for SelectedPositionItem rather than thisPositionItem; the
                // caller in InitiateViewModel passes the same item.
                UFT_Invoker.InvokeWindow_CreateStopLossOrderWin(SelectedPositionItem);

                if (IsCli)
                {
                    if (selectedPcode == UFTConstants.PcodeValueD2C)
                    {
                        Exch_Pcode = UFTConstants.PcodeValueD2C;
                    }
                    else if (selectedPcode == UFTConstants.TMIS)
                    {
                        Exch_Pcode = UFTConstants.varPcodeIntraday;
                    }
                    else
                    {
                        Exch_Pcode = NorenStores.entityStore.GetDealer(Exchange, SelectedPositionItem.AcctId);
                    }
                }
            }
            else
            {
                if (UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_F8NoQty, UFTConstants.SLCnfMsg, NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, false, string.Empty) == 1)
                {
                    SLQty = null;
                    SLPercQty = null;
                }
            }
        }

        /// <summary>
        /// Prepares a short exit: the uncovered bought-back quantity goes into SLoffQtyLot and Qty,
        /// the product and header text are set, and the stop-loss window is opened. With nothing to
        /// exit it shows the buy-side warning instead.
        /// </summary>
        public void PrepareSlExitOrderShort(PositionsItem thisPositionItem, bool ltweak)
        {
            long _actualQty = ltweak
            ? thisPositionItem.NetSellQty - thisPositionItem.NetBuyQty
            : thisPositionItem.NetSellQty - (thisPositionItem.NetBuyQty + thisPositionItem.OpenBuyQty);

            if (_actualQty != 0)
            {
                _actualQty = SliceTotalQtyForOrderEntry(thisPositionItem, _marketWatch, _actualQty, _sliceQty, _buyThreshold, _sliceEnabled);
                if (_actualQty == 0) return;
            }

            // Converted with the position's scrip info regardless of any stored market-watch row.
            SLoffQtyLot = UFT_Convertor.GetDisplayQty(_actualQty, thisPositionItem.mwItem.ScripInfo);

            string thisAcct = thisPositionItem.AcctId;

            selectedPrd = thisPositionItem.Product;


            if (_marketWatch == null)
            {
                var thisTradingsymbol = thisPositionItem.TradingSymbol;
            }
            else
            {
                var thisTradingsymbol = _marketWatch.Trading_Symbol;
            }

            if (_actualQty > 0)
            {
                Qty = SLoffQtyLot.ToString();

                ordMsg = UFTConstants.SLSellHdr + thisAcct;

                UFT_Invoker.InvokeWindow_CreateStopLossOrderWin(SelectedPositionItem);
            }
            else
            {
                if (UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_F8NoQty, UFTConstants.SLCnfMsgBuy, NorenConstants.MsgBoxButtons.OK, NorenConstants.IconType.Warning, false, string.Empty) == 1)
                {
                    SLQty = null;
                    SLPercQty = null;
                }
            }
        }

        /// <summary>
        /// Turns an open display quantity into the actual quantity to exit. With slicing on and a
        /// nonzero percentage it takes that share, converts it and cuts it to whole lots, so a
        /// converted 130 with lot 50 becomes 100. With slicing off, a nonzero freeze limit no
        /// larger than the quantity replaces it, converted and cut to lots. Otherwise the quantity
        /// is only converted.
        /// </summary>
        public long SliceTotalQtyForOrderEntry(PositionsItem thisPositionItem, MarketWatchItem mwItem, long actualQty,
    long slicePerc, long freezeQty, bool sliceRequired)
        {
            // Falls back to the position's own market-watch item when none is passed.
            if (mwItem == null)
                mwItem = thisPositionItem.mwItem;

            if (sliceRequired)
            {
                if (slicePerc != 0)
                {
                    // Integer division truncates, so 7 at 50% gives 3 before conversion.
                    long thresholdQty = (actualQty * slicePerc) / 100;

                    thresholdQty = UFT_Convertor.GetActualQty(thresholdQty, mwItem.ScripInfo);

                    if (mwItem != null && mwItem.ScripInfo != null)
                    {
                        thresholdQty = thresholdQty / mwItem.ScripInfo.LotSize;
                        thresholdQty = thresholdQty * mwItem.ScripInfo.LotSize;
                    }


                    // Zero after cutting to lots, such as 40 with lot 50, shows a warning; zero is
                    // still returned and the callers stop.
                    if (thresholdQty == 0)
                    {
                        UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.ERR_OrderREquottyZero, NorenConstants.IconType.Warning);
                    }

                    actualQty = thresholdQty;
                }
                else
                    actualQty = UFT_Convertor.GetActualQty(actualQty, mwItem.ScripInfo);
            }
            else if (freezeQty != 0 && freezeQty <= actualQty)
            {
                var tempActualQty = UFT_Convertor.GetActualQty(freezeQty, mwItem.ScripInfo);
                if (mwItem != null && mwItem.ScripInfo != null)
                {
                    tempActualQty = tempActualQty / mwItem.ScripInfo.LotSize;
                    tempActualQty = tempActualQty * mwItem.ScripInfo.LotSize;
                }

                if (tempActualQty == 0)
                {
                    UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, UFTConstants.ERR_OrderREquottyZero, NorenConstants.IconType.Warning);
                }

                actualQty = tempActualQty;
            }
            else
                actualQty = UFT_Convertor.GetActualQty(actualQty, mwItem.ScripInfo);
            return actualQty;
        }

        /// <summary>
        /// Stores the caller's settings that the exit and quantity methods read later: slice
        /// percentage, thresholds, slicing permission, pro and client flags, market protection and
        /// the lot-size flag. InitiateViewModel(posItem) reads the stored pro flag and protection,
        /// so this call comes before it.
        /// </summary>
        public void SetDataForSliceOrder(PositionsItem posItem, MarketWatchItem mwItem,
            long slOffQty, long buyTh, long sellTh, bool exchAllowsSlice, bool isPro, bool isCli, string mktProtPer, bool multiplyQtyWithLotsize)
        {
            _positionsItem = posItem;
            _marketWatch = mwItem;
            _sliceQty = slOffQty;
            _buyThreshold = buyTh;
            _sellThreshold = sellTh;
            _isPro = isPro;
            _isCli = isCli;
            _sliceEnabled = exchAllowsSlice;
            Bkpmktprot = mktProtPer;
            _multiplyQtyWithLotsize = multiplyQtyWithLotsize;
        }

        /// <summary>
        /// Derives the target price from LTP and the BookProfit offset: the offset is subtracted
        /// when TransType is the buy constant and added otherwise, so LTP 200 with offset 5 gives
        /// 195 or 205. Empty text, the placeholder constant or no position clears the result.
        /// </summary>
        public void CalcProfitValue()
        {
            if (string.IsNullOrEmpty(BookProfit) || BookProfit.Equals(UFTConstants.SLPriceStrConstant))
            {
                ProfitValue = string.Empty;
                return;
            }

            if (SelectedPositionItem == null)
            {
                ProfitValue = string.Empty;
                return;
            }
            double result = 0;

            if (TransType == UFTConstants.SLBuyStrConstant)
            {
                double ltp = SelectedPositionItem.mwItem.LTP;
                double bkprof = UFT_Convertor.GetDoubleValue(BookProfit);
                result = ltp - bkprof;
            }
            else
            {
                double ltp = SelectedPositionItem.mwItem.LTP;
                double bkprof = UFT_Convertor.GetDoubleValue(BookProfit);
                result = ltp + bkprof;
            }

            ProfitValue = result.ToString();
        }

        /// <summary>
        /// Returns the side opposite to isBuy: OsSell gives CNT_BUY, OsBuy gives CNT_SELL, and any
        /// other value, such as -1, gives CNT_BUY.
        /// </summary>
        public string getOrderSideStr()
        {
            if (isBuy == (int)UFTConstants.VarOrderSideType.OsSell)
                return UFTConstants.CNT_BUY;
            if (isBuy == (int)UFTConstants.VarOrderSideType.OsBuy)
                return UFTConstants.CNT_SELL;
            return UFTConstants.CNT_BUY;
        }

        /// <summary>
        /// The side radio buttons of the form: the form takes the colour and side of the checked
        /// one.
        /// </summary>
        public void GenerateMagnet()
        {
            if (oe_SLOE == null)
                return;
            SetColorForOE(oe_SLOE.SellRadio.IsChecked == true ? UFTConstants.OrderSide.Sell : UFTConstants.OrderSide.Buy);
        }

        /// <summary>
        /// Checks the form before an order (placing) or a margin request: a position with its
        /// scrip and a quantity above zero; an order of a stop-loss type also needs its trigger
        /// price. The first gap is reported.
        /// </summary>
        private bool InitializeDataForSLOrder(bool placing)
        {
            // No form or no position fails without a message.
            if (oe_SLOE == null || SelectedPositionItem == null)
                return false;
            if (!DataValidator.ValidateScrip(SelectedPositionItem.mwItem, UFTConstants.ERR_SelectScrip))
                return false;
            // The quantity is read from the form's box, not from the Qty property.
            if (oe_SLOE.Quantity.GetQtyValue() <= 0)
            {
                oe_SLOE.Quantity.Focus();
                UFT_Helper.ShowMessageBox(null, UFTConstants.Titleslorder, "Enter a quantity.", NorenConstants.IconType.Error);
                return false;
            }
            // Margin requests pass false and skip the trigger check.
            if (placing && (selectedOrdType == UFTConstants.OrderType.SL_LMT || selectedOrdType == UFTConstants.OrderType.SL_MKT) && TriggerPrice <= 0)
            {
                oe_SLOE.TriggerPrice.Focus();
                UFT_Helper.ShowMessageBox(null, UFTConstants.Titleslorder, "Enter a trigger price.", NorenConstants.IconType.Error);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Builds a margin request from the form and hands it to the order entry window view model
        /// with a summary string. Limit price, trigger and quantity are read from the form's boxes
        /// as text, not from the Price and TriggerPrice properties. Format and overflow errors are
        /// only printed to debug output; other exceptions reach the caller.
        /// </summary>
        public void CalculateOrderMargin()
        {
            if (oe_SLOE == null) { return; }

            if (!InitializeDataForSLOrder(false))
                return;

            ScripData thisInfo = null;

            // This text is sent as the limit price and shown in the summary, unless protection
            // below replaces it in the summary.
            string  tprice = oe_SLOE.PriceBox.Text;

            OmsProtos.OrderMargin thisMargin = new OmsProtos.OrderMargin();

            // The margin scrip is always the selected position's market-watch item.
            CurrentScrip = SelectedPositionItem.mwItem;

            if (CurrentScrip != null)
            {
                thisInfo = CurrentScrip.ScripInfo;
            }

            try
            {
                IsModifyMode = false;

                if (IsModifyMode)
                {
                    if (CurrentObItem != null)
                    {
                        thisMargin.RedOrgQty = UFT_Convertor.GetActualQty(CurrentObItem.Quantity, thisInfo);
                        thisMargin.TotalFillQty = UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, thisInfo);
                        thisMargin.RedOrgPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.Price, thisInfo);
                        thisMargin.QtyToFill = oe_SLOE.Quantity.GetQtyValue() + UFT_Convertor.GetActualQty(CurrentObItem.TotalFillQty, thisInfo);
                        if (SelectedOrderType == UFTConstants.OrderType.SL_LMT || SelectedOrderType == UFTConstants.OrderType.SL_MKT)
                        {
                            thisMargin.RedOrgTriggerPrice = PriceConvertor.ConvertRupeesToPaisa(CurrentObItem.TriggerPrice, thisInfo);
                        }

                        if (SelectedProduct == ExchProd_Data.ConvertProduct(UFTConstants.ProdValueMARGIN, NorenConstants.UFTDataForm.uftData) ||
                            SelectedProduct == ExchProd_Data.ConvertProduct(UFTConstants.CNT_BUY, NorenConstants.UFTDataForm.uftData))
                        {
                            thisMargin.SnoNorenOrdNum = Convert.ToUInt64(CurrentObItem.SnoNorenOrdNum);
                            thisMargin.SnoOrdType = Convert.ToInt32(CurrentObItem.SnoOrderType);
                        }
                    }
                }
                else
                {
                    thisMargin.QtyToFill = oe_SLOE.Quantity.GetQtyValue();
                }

                // Pro keeps the stored AcctId when it has one; client takes the form's client
                // search selection.
                if (IsPro)
                {
                    if (!string.IsNullOrEmpty(AcctId))
                    {
                        thisMargin.AcctId = AcctId;
                    }
                }
                else
                {
                    thisMargin.AcctId = oe_SLOE.ClientSearch.__getSelectedViewId();
                }

                thisMargin.ExchSeg = Exchange;

                // MCX takes its side from the selected transaction type; other exchanges take it
                // from IsBuy.
                if (Exchange == UFTConstants.ExchangeSegment.MCX)
                {
                    thisMargin.TransType = UFT_Convertor.GetLibTransType(selectedTransType);
                }
                else
                {
                    thisMargin.TransType = IsBuy ?UFTConstants.CNT_BUY : UFTConstants.CNT_SELL;
                }

                thisMargin.PriceType = selectedOrdType;
                thisMargin.Product = ExchProd_Data.ConvertProduct(selectedPrd, NorenConstants.UFTDataForm.norenData);
                thisMargin.Token = thisInfo.Token;
                thisMargin.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(tprice, thisInfo);

                // SL_LMT sends both prices; SL_MKT sends the trigger with a zero limit price.
                if (selectedOrdType == UFTConstants.OrderType.SL_LMT)
                {
                    thisMargin.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(oe_SLOE.TriggerPrice.Text, thisInfo);
                }
                else if (selectedOrdType == UFTConstants.OrderType.SL_MKT)
                {
                    thisMargin.PriceToFill = 0;
                    thisMargin.TriggerPrice = PriceConvertor.ConvertRupeesToPaisa(oe_SLOE.TriggerPrice.Text, thisInfo);
                }

                // Interop key and its segment are copied only when they are not blank.
                if (thisInfo != null && !string.IsNullOrEmpty(thisInfo.InteropKey) && !string.IsNullOrWhiteSpace(thisInfo.InteropKey))
                {
                    thisMargin.InteropKey = thisInfo.InteropKey;
                    if (!string.IsNullOrEmpty(thisInfo.InteropExchSeg) && !string.IsNullOrWhiteSpace(thisInfo.InteropExchSeg))
                    {
                        thisMargin.InteropExchSeg = thisInfo.InteropExchSeg;
                    }
                }



                // Protection applies only for a value above zero and SL order types; its returned
                // price replaces tprice in the summary string.
                var mkt = UFT_Convertor.GetDoubleValue(Bkpmktprot);
                if (mkt > 0)
                {
                    if (SelectedOrderType == UFTConstants.OrderType.SL_MKT || SelectedOrderType == UFTConstants.OrderType.SL_LMT)
                    {
                        tprice = DataValidator.ApplyMarketProtection(ref thisMargin, CurrentScrip, mkt).ToString();
                    }
                }
                // Summary fields joined by VarConnector: exchange, order type, product, account,
                // symbol, quantity and price.
                string strMsg = $"{Exchange}{UFTConstants.VarConnector}{SelectedOrderType}{UFTConstants.VarConnector}{SelectedProduct}{UFTConstants.VarConnector}{thisMargin.AcctId}{UFTConstants.VarConnector}" +
                    $"{Symbol}{UFTConstants.VarConnector}{oe_SLOE.Quantity.GetQtyValue().ToString()}{UFTConstants.VarConnector}{tprice}";

                // The price type is adjusted for the scrip after protection and just before the
                // request is passed on.
                DataValidator.AdjustPriceType(ref thisMargin, CurrentScrip);


                OE_VM.CheckMargin(thisMargin, strMsg);
            }
            catch (FormatException FE)
            {
                Debug.Print(FE.Message);
            }
            catch (OverflowException OFE)
            {
                Debug.Print(OFE.Message);
            }
        }

        /// <summary>
        /// Rounds price to the nearest multiple of tickSize, so 194.03 with tick 0.05 gives 194.05;
        /// Math.Round sends midpoints to the even neighbour by default.
        /// </summary>
        public double GetTickSize(double price, double tickSize, SyreVex.ScripData scripInfo)
        {
            try
            {
                return Math.Round(price / tickSize) * tickSize;
            }
            catch (Exception)
            {
                return 0;
            }
        }

        /// <summary>
        /// Reply handler for each stop-loss send; its body runs synchronously on the UI thread
        /// through the dispatcher. On a transport error it checks the header bytes for the
        /// place-order packet's error code and logs the message constant when found. Otherwise
        /// RejReason is logged when ReqStatus is true and shown in a message box when false. Any
        /// exception, including a reply that is not an AlgoQuicksAck, is swallowed.
        /// </summary>
        public void RecOms_SLPlaceCallBack(ProtoBuf.IExtensible protoBuf, bool isError, byte[] rawMessage, byte[] headerBytes)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    var acknowledgement = protoBuf as OmsProtos.AlgoQuicksAck;
                    if (isError)
                    {
                        if (MilaBex.NorenUtils.CheckForErrCode(headerBytes, UFTConstants.OmsSegObPlOrdPktNum))
                            UFT_Helper.ShowLogMessage(UFTConstants.PlcOrdSuccessMsg, string.Empty);
                        return;
                    }

                    if (acknowledgement.ReqStatus)
                        UFT_Helper.ShowLogMessage("Exit order placed Failed :" + acknowledgement.RejReason + Environment.NewLine + " Update USERTRADE-SLM SCREEN ", string.Empty);
                    else
                        UFT_Helper.ShowMessageBox(null, UFTConstants.ERR_SelectScrip, acknowledgement.RejReason, NorenConstants.IconType.Error);
                }
                catch
                {
                    // Suppress all exceptions
                }
            });
        }

        /// <summary>
        /// The create command only calls PrepareSLOrder, which validates the form before placing.
        /// </summary>
        private void cmdCreateSL_Click()
        {
            PrepareSLOrder();
        }

        private void CmdClickOrderMargin_Click()
        {
            CalculateOrderMargin();
        }

        /// <summary>
        /// Needs a bound form, since the window is closed through its parent.
        /// </summary>
        private void cmdClose_Click()
        {
            oe_SLOE.parent.Close();
        }
    }
}
