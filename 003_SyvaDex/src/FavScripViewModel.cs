/*
 * Backs a favourite scrip window: it holds the live scrip, the pin state and the commands for pin,
 * close and one-click buy or sell. Init must run with the window before any command exists. Reload
 * subscribes the scrip under the window's hash code and shows the copy the store hands back. The
 * order path builds a full order from the scrip's best price and the exchange preference. It then
 * passes the order through confirmation, price-type adjustment, a cautionary check and slicing
 * before sending.
 */
using MilaBex;
using OmsProtos;
using System.Windows.Media;
using SyvaDex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;

namespace SyvaDex
{
    public sealed partial class FavScripViewModel : BaseWinViewModel
    {
        public ImageSource? appIcon => NorenStores.GetAppIcon();

        private FavScripWindow fsWin;
        private RelayCommand _cmdPinWin;
        private RelayCommand _cmdClose;
        private RelayCommand _cmdBuyOE;
        private RelayCommand _cmdSellOE;
        private bool internalIsPinned;
        private SyvaDex.UFT_Stores.MarketWatchItem mwItem;

        public FavScripViewModel()
        {
           
        }

        public RelayCommand cmdPinWin
        {
            get => _cmdPinWin;
            set
            {
                if (Equals(_cmdPinWin, value)) return;
                _cmdPinWin = value;

                OnPropertyChanged(nameof(cmdPinWin));
            }
        }

        public RelayCommand cmdClose
        {
            get => _cmdClose;
            set
            {
                if (Equals(_cmdClose, value)) return;
                _cmdClose = value;

                OnPropertyChanged(nameof(cmdClose));
            }
        }

        public RelayCommand cmdBuyOE
        {
            get => _cmdBuyOE;
            set
            {
                if (Equals(_cmdBuyOE, value)) return;
                _cmdBuyOE = value;

                OnPropertyChanged(nameof(cmdBuyOE));
            }
        }

        public RelayCommand cmdSellOE
        {
            get => _cmdSellOE;
            set
            {
                if (Equals(_cmdSellOE, value)) return;
                _cmdSellOE = value;

                OnPropertyChanged(nameof(cmdSellOE));
            }
        }

        public bool bIsPinned
        {
            get => internalIsPinned;
            set
            {
                if (internalIsPinned == value) return;
                internalIsPinned = value;

                OnPropertyChanged(nameof(bIsPinned));
            }
        }

        public SyvaDex.UFT_Stores.MarketWatchItem CurrentScrip
        {
            get => mwItem;
            set
            {
                if (Equals(mwItem, value))
                    return;

                mwItem = value;

                OnPropertyChanged(nameof(CurrentScrip));
            }
        }

        /// <summary>
        /// The commands are built here rather than in the constructor because they need the window.
        /// </summary>
        public void Init(FavScripWindow fsWin)
        {
            this.fsWin = fsWin;

            cmdPinWin = new RelayCommand(() => PinWinCmd());
            cmdClose = new RelayCommand(() => fsWin.Close());
            cmdBuyOE = new RelayCommand(() => HandleBuySellOE(true));
            cmdSellOE = new RelayCommand(() => HandleBuySellOE(false));
        }

        /// <summary>
        /// Pinned means topmost with no owner. Unpinning drops topmost and makes the main window
        /// the owner, so the window then stays above it and minimizes with it.
        /// </summary>
        void PinWinCmd()
        {
            if (bIsPinned) //UnPinning the window
            {
                bIsPinned = false;
                fsWin.Topmost = false;
                fsWin.Owner = App.MainWindow;
            }
            else //Pinning the window
            {
                bIsPinned = true;
                fsWin.Owner = null;
                fsWin.Topmost = true;
            }
        }

        public void Reload(MarketWatchItem? FavScript, bool forceLtpToAsk)
        {
            if (FavScript == null)
                return;

            // The subscription is keyed by this window's hash code. The store returns a copy, and
            // a null result leaves the current scrip unchanged.
            MarketWatchItem? Clone = UFT_Stores.MarketWatchStore.UpdateSubscription(FavScript, fsWin.GetHashCode(), true, false, false);

            if (Clone == null)
                return;

            CurrentScrip = Clone;
        }

        private void HandleBuySellOE(bool isBuy, ExchPrefValues? exchPreference)
        {
            // Nothing happens when either the scrip or the exchange preference is missing.
            if (CurrentScrip == null || exchPreference == null)
                return;

            SyreVex.ScripData scripDetails = CurrentScrip.ScripInfo;

            // A buy uses the best ask and a sell the best bid.
            string sprice = isBuy ? CurrentScrip.AskPrice1.ToString() : CurrentScrip.BidPrice1.ToString();
            // Trailing ".00" is dropped, so "125.00" becomes "125" while "125.50" stays.
            if (sprice.EndsWith(".00")) sprice = sprice.Substring(0, sprice.Length - 3);
            // The raw quantity text is kept for the confirmation and the final message; the number
            // sent comes from GetQtyValue.
            string qtyToFill = fsWin.txtQty.Text;

            PlaceOrderParams tempOrd = new();

            try
            {
                tempOrd.DiscQty = 0;
                tempOrd.QtyToFill = fsWin.txtQty.GetQtyValue();
                tempOrd.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(sprice, scripDetails);
                tempOrd.Product = ExchProd_Data.ConvertProduct(exchPreference.defProduct, MilaBex.NorenConstants.UFTDataForm.NRM);
                tempOrd.ExchSeg = scripDetails.Exchange;
                tempOrd.TradingSymbol = scripDetails.TradingSymbol;
                tempOrd.PriceType = exchPreference.defOrderType;
                tempOrd.OrdDuration = exchPreference.defOrdDuration;
                tempOrd.OrdRemarks = string.Empty;
                tempOrd.UserId = NorenStores.userData.LoggedInUser;
                tempOrd.OrdSrc = SyreVex.PluginConstants.Src;

                // A market order sends price 0 and shows the market price text instead.
                if (tempOrd.PriceType == UFTConstants.OrderType.MKT)
                {
                    sprice = SyreVex.PluginConstants.MarketPrice;
                    tempOrd.PriceToFill = 0;
                }

                tempOrd.TransType = isBuy ? TrdType.BUY : TrdType.SELL;
                tempOrd.AcctId = NorenStores.entityStore.GetDefCliIdPref(scripDetails.Exchange, isBuy ? TrdType.BUY : TrdType.SELL);
                tempOrd.CustFirm = UFTConstants.ExFirm;

                // Settings 2 and 3 pick fixed participant values. Any other value, including the
                // default 0, uses the dealer for the exchange and account, and resets the
                // participant when none is found.
                int fillingOption = NorenStores.settingsStore.GetValue(UFTConstants.DefaultCliAccForFilling, 0);

                if (fillingOption == 2)
                    tempOrd.ParticId = UFTConstants.DefaultValue_NN;
                else if (fillingOption == 3)
                    tempOrd.ParticId = UFTConstants.DefaultValue_P;
                else
                {
                    tempOrd.ParticId = NorenStores.entityStore.GetDealer(scripDetails.Exchange, tempOrd.AcctId);

                    if (string.IsNullOrEmpty(tempOrd.ParticId))
                        tempOrd.ResetParticId();
                }

                // Only option scrips with a positive limit offset on a market order get market
                // protection, which changes the order by ref and returns the price shown.
                if(CurrentScrip.ScripInfo.OptionType != UFTConstants.NoOptionType)
                {
                    string lmtOffset = NorenStores.settingsStore.GetValue(UFTConstants.DefaultLimitOffsetValue, string.Empty);
                    double dLmtOffset = GetDoubleValue(lmtOffset);

                    if (dLmtOffset > 0 && exchPreference.defOrderType == UFTConstants.OrderType.MKT)
                    {
                        sprice = DataValidator.ApplyMarketProtection(ref tempOrd, CurrentScrip, dLmtOffset).ToString();
                    }
                } 
                else
                {
                    tempOrd.PriceType = exchPreference.defOrderType;
                }

                // The user may decline at confirmation or at the cautionary message; either way
                // the method returns with nothing sent.
                if (!DataValidator.ConfirmOrder(tempOrd, scripDetails.TradingSymbol, qtyToFill, sprice))
                    return;

                DataValidator.AdjustPriceType(ref tempOrd, CurrentScrip);

                if (!DataValidator.ConfirmCautionaryMessage(CurrentScrip, tempOrd))
                    return;

                // The first tuple item says whether the order must be split; the other two go to
                // PlaceSlicedOrder. A failed sliced placement sends a cautionary log update and
                // skips the order message.
                var isSliced = OrdSlicer.CheckSlicing(ref tempOrd, CurrentScrip);

                if (!isSliced.Item1)
                    NorenStores.norenBroker.PlaceNewOrder(tempOrd, 0, string.Empty, scripDetails.InstrumentName);
                else if (!OrdSlicer.PlaceSlicedOrder(ref tempOrd, CurrentScrip, isSliced.Item2, isSliced.Item3, false))
                {
                    MilaBex.ReqBroker.SendCausMsgLogUpdate(tempOrd, true);
                    return;
                }

                UFT_Helper.ShowOrderMessage(tempOrd.TransType, scripDetails.TradingSymbol, qtyToFill, sprice, false);
            }
            catch (System.Exception e1)
            {
                // Any exception is logged and not rethrown.
                UFT_Helper.LogException(e1);
            }
        }
    }
}
