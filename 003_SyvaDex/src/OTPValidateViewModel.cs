/*
 * Drives an OTP confirmation step before an order is placed or modified. LoadOrderParams works out
 * the mode from its arguments, builds the parameters for the OTP generation request and calls
 * RequestOtp. RequestOtp starts a one-second countdown and asks the broker for an OTP, whose reply
 * arrives in OnGenOtpResponse and is kept as a SecureString. ValidateOtp compares the typed text
 * with that value; on a match it sends the modify or place request and closes the window. Running
 * out of time or tries leads to OnOtpFailed, which shows Try again to restart RequestOtp.
 */
using System;
using System.Windows;
using System.Windows.Threading;
using System.Security;

using ProtoBuf;

using MilaBex;
using SyreVex;

using static MilaBex.NorenConstants;
using OmsProtos;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class OTPValidateViewModel : BaseWinViewModel
    {
        #region Private Fields

        /// <summary>
        /// Ticks once a second while an OTP is pending, and each tick counts iTimeSec down.
        /// </summary>
        private DispatcherTimer timOtpRetryTimer;        

        private int iTimeSecVal;               

        private int iTryCountMax;       

        private string otpTextVal;

        private bool bShowTryAgainVal;

        private RelayCommand placeCommand;

        private RelayCommand cancelCommand;

        private RelayCommand tryAgainCommand;

        private OTPValidationwin winRef;

        /// <summary>
        /// These parameters are sent with the OTP generation request. In modify mode they are built
        /// from the modify request and the order book item.
        /// </summary>
        OmsProtos.PlaceOrderParams plParams;

        /// <summary>
        /// Holds the first argument of LoadOrderParams, either a PlaceOrderParams or a
        /// ModifyOrderParams. ValidateOtp casts it back according to m_bIsModifyOrder.
        /// </summary>
        private object curr_data;

        /// <summary>
        /// Holds the OTP from the latest generation reply as a SecureString. It is disposed when a
        /// new OTP is requested.
        /// </summary>
        SecureString modift;

        private OrderBookItem Modified_orditem;
        /// <summary>
        /// Set only by GetPlaceOrderParam, and selects the modify branch in ValidateOtp.
        /// </summary>
        private bool m_bIsModifyOrder;
        #endregion

        #region Constructors and Destructors

        public OTPValidateViewModel(OTPValidationwin win)
        {
            winRef = win;

            cmdValidatePlace = new RelayCommand(cmdValidatePlace_Clk);
            cmdTryAgain = new RelayCommand(cmdTryAgain_Clk);
            cmdCancel = new RelayCommand(cmdCancel_Clk);

            timOtpRetryTimer = new DispatcherTimer();
            timOtpRetryTimer.Tick += new EventHandler(this.Timer_Tick);
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Each bound property below raises a notification only when its value changes.
        /// </summary>
        public int iTimeSec { get => iTimeSecVal; set
            {
                if (iTimeSecVal == value)
                    return;

                iTimeSecVal = value;
                this.OnPropertyChanged(n.cor(-184434704));
            }
        }        

        public int iTryCount { get => iTryCountMax; set
            {
                if (iTryCountMax == value)
                    return;

                iTryCountMax = value;
                this.OnPropertyChanged(n.cor(-184434815));            
            }
        }

        public string otpText { get => otpTextVal; set
            {

                if (string.Equals(otpTextVal, value, StringComparison.Ordinal))
                    return;

                otpTextVal = value;
                this.OnPropertyChanged(n.cor(-184434799));
            }
        }

        public bool bShowTryAgain { get => bShowTryAgainVal; set
            {
                if (bShowTryAgainVal == value)
                    return;

                bShowTryAgainVal=value;
                this.OnPropertyChanged(n.cor(-184434769));
            }
        }

        public RelayCommand cmdValidatePlace { get => placeCommand; set
            {
                if (object.Equals(placeCommand, value)) return;

                placeCommand = value;
                this.OnPropertyChanged(n.cor(-184434765));
            }
        }

        public RelayCommand cmdCancel { get => cancelCommand; set
            {
                if (object.Equals(cancelCommand, value)) return;

                cancelCommand = value;
                this.OnPropertyChanged(n.cor(-184302361));
            }
        }

        public RelayCommand cmdTryAgain { get => tryAgainCommand; set
            {
                if (object.Equals(tryAgainCommand, value)) return;

                tryAgainCommand = value;
                this.OnPropertyChanged(n.cor(-184434856));
            }
        }
        #endregion

        #region Methods

        private void RequestOtp()
        {
            // Each request starts over from the user's limits: countdown seconds come from ahfz
            // and allowed tries from ahfy.
            iTimeSec = NorenStores.userData.ahfz;
            iTryCount = NorenStores.userData.ahfy;
            otpText = string.Empty;

            winRef.txtOTP.Focus();
            // The previous OTP is disposed so it is no longer held once a new one is requested.
            if (modift!=null)
            {
                modift.Dispose();
                modift=null;
            }

            // Stopping first lets a retry restart the countdown with a fresh one-second interval.
            if (timOtpRetryTimer.IsEnabled)
                timOtpRetryTimer.Stop();

            timOtpRetryTimer.Interval = TimeSpan.FromSeconds(1);
            timOtpRetryTimer.Start();
            bShowTryAgain = false;
            // The reply comes back through OnGenOtpResponse.
            MilaBex.ReqBroker.SendGenOrdOTPRequest(OnGenOtpResponse, plParams);
        }

        private void CancelOtp()
        {
            StopTimer(true);
        }

        /// <summary>
        /// Passing true also closes the window. Window_Closing passes false because it runs while
        /// the window is already closing.
        /// </summary>
        public void StopTimer(bool iCancel)
        {
            if (timOtpRetryTimer.IsEnabled)
                timOtpRetryTimer.Stop();

            if (iCancel)
                winRef.Close();
        }

        private void TryAgain()
        {
            this.RequestOtp();
        }

        private void Timer_Tick(object sender, System.EventArgs e)
        {
            // Fails on the tick after the count reaches zero. With ahfz at 3, ticks take it from 3
            // to 2 to 1 to 0, and the fourth tick, about four seconds in, calls OnOtpFailed(true),
            // which stops the timer.
            if (iTimeSec <= 0)
            {
                OnOtpFailed(true);
                return;
            }

            iTimeSec--;
        }
        private void ValidateOtp()
        {
            // Blank input only logs a notice and uses up no try.
            if (string.IsNullOrWhiteSpace(otpText))
            {
                NotifyManager.NotifyFailedLog(n.cor(-184434838), false);
                return;
            }

            if (SecureStringHelper.CompareSecureStringToString(otpText, modift))
            {
                // On a match, the mode set in GetPlaceOrderParam decides which request is sent.
                // The price is converted from paisa to rupees only for the confirmation message,
                // while the request carries the original value.
                if (m_bIsModifyOrder)
                {
                    // In modify mode, curr_data holds the ModifyOrderParams, which are sent for
                    // the exchange of Modified_orditem.
                    OmsProtos.ModifyOrderParams mdParams = this.curr_data as OmsProtos.ModifyOrderParams;
                   
                    string Price = GeneralConvertor.ConvertPaisaToRupees(mdParams.PriceToFill, Modified_orditem.mwItem.ScripInfo).ToString();

                    NorenStores.norenBroker.SendReqToModifyOrder(mdParams, false, Modified_orditem.Exchange);

                    UFT_Helper.ShowOrderMessage(Modified_orditem.TransactionType,
                        Modified_orditem.mwItem.Trading_Symbol, mdParams.QtyToFill.ToString(),Price);
                }
                else
                {
                    // In place mode, curr_data is the object GetPlaceOrderParam returned, so its
                    // remarks already carry the added text. If the scrip lookup finds nothing, a
                    // null ScripInfo is passed to the conversion.
                    plParams = this.curr_data as OmsProtos.PlaceOrderParams;

                    var twItem = ScripsStore.GetByTradingSymbol(plParams.ExchSeg, plParams.TradingSymbol);
                    string Price = GeneralConvertor.ConvertPaisaToRupees(plParams.PriceToFill,twItem?.ScripInfo).ToString();

                    NorenStores.norenBroker.PlaceNewOrder(plParams);

                    UFT_Helper.ShowOrderMessage(plParams.TransType, plParams.TradingSymbol, 
                        plParams.QtyToFill.ToString(), Price);
                }
                
                StopTimer(true);
            }
            else
            {
                // On a mismatch, the entry is cleared and refocused and one try is used up. With
                // ahfy at 3, the third wrong entry takes iTryCount to 0 and calls
                // OnOtpFailed(false).
                otpText = string.Empty;
                winRef.txtOTP.Focus();
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184434935), IconType.Error);
                iTryCount--;

                if (iTryCount < 1)
                {
                    otpText = string.Empty;
                    OnOtpFailed(false);
                }
            }
        }

        internal void LoadOrderParams(object[] pram)
        {
            // Missing arguments, or a first argument that GetPlaceOrderParam cannot use, show an
            // error and close the window without requesting an OTP.
            if (pram == null || pram.Length == 0)
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184434915), IconType.Error);
                StopTimer(true);
                return;
            }

            plParams = GetPlaceOrderParam(pram);
            curr_data = (pram[0] as object);

            if (plParams == null || curr_data==null)
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184434915), IconType.Error);
                StopTimer(true);
                return;
            }

            this.RequestOtp();
        }

        private OmsProtos.PlaceOrderParams GetPlaceOrderParam(object[] prams)
        {
            if (prams == null)
                return null;

            // One argument is a new order, used as it is. Its remarks are extended with a suffix,
            // or set to a fixed n.cor value when they are blank.
            if (prams.Length == 1)
            {
                //simply place
                //place new order
                var temp_param = prams[0] as OmsProtos.PlaceOrderParams;

                if (temp_param != null)
                {
                    m_bIsModifyOrder = false;
                    Modified_orditem = null;

                    if (!string.IsNullOrWhiteSpace(temp_param.OrdRemarks))
                        temp_param.OrdRemarks = temp_param.OrdRemarks + n.cor(-184434887);
                    else
                        temp_param.OrdRemarks = n.cor(-184435511);

                    return temp_param;
                }
            }               
            else if (prams.Length == 2)
            {
                // Two arguments are a modify request plus its OrderBookItem. The second must be an
                // OrderBookItem, because its fields supply the product, exchange, symbol, account,
                // remarks and FixRemarks of the new parameters.
                var temp_param = prams[0] as ModifyOrderParams;

                if (temp_param != null)
                {
                    this.m_bIsModifyOrder = true;

                    Modified_orditem = prams[1] as OrderBookItem;

                    return new OmsProtos.PlaceOrderParams()
                    {
                        DiscQty = temp_param.DiscQty,
                        QtyToFill = temp_param.QtyToFill,
                        PriceToFill = temp_param.PriceToFill,
                        Product = ExchProd_Data.ConvertProduct(Modified_orditem.Product, UFTDataForm.NTW),
                        ExchSeg = Modified_orditem.Exchange,
                        TradingSymbol = Modified_orditem.TradingSymbol,
                        PriceType = temp_param.PriceType,
                        OrdDuration = temp_param.OrdDuration,
                        OrdRemarks = Modified_orditem.OrdRemarks,
                        UserId = NorenStores.userData.LoggedInUser,
                        TransType = UFT_Convertor.GetLibTransType(Modified_orditem.TransactionType),
                        AcctId = Modified_orditem.Account,
                        CustFirm = Modified_orditem.CustFirm,
                        TriggerPrice = temp_param.TriggerPrice,
                        MktProtection = temp_param.MktProtection,
                        OrdSrc = n.cor(-184317505),
                        FixRemarks = Modified_orditem.OrderNum + n.cor(-184317131) 
                      + Modified_orditem.KidId.ToString()
                    };
                }
            }
            
            // Any other argument count or type returns null, and LoadOrderParams treats that as an
            // error.
            return null;
        }

        private void OnOtpFailed(bool binvokeclick)
        {
            if (timOtpRetryTimer.IsEnabled)
                timOtpRetryTimer.Stop();

            iTimeSec = 0;

            string errmsg = string.Empty;
            // True means the countdown ran out (from Timer_Tick), and false means the tries ran
            // out (from ValidateOtp). Each case has its own message, which is both shown and
            // logged.
            if (binvokeclick)
                errmsg = n.cor(-184435514);
            else
                errmsg = n.cor(-184435459);

            UFT_Helper.ShowMessageBox(winRef, n.cor(-184319985), errmsg, IconType.Error);
            UFT_Helper.ShowLogMessage(errmsg, string.Empty, LogMsgType.AllLog);

            // Try again only becomes visible after a failure; it calls RequestOtp, which resets
            // both time and tries.
            bShowTryAgain = true;
        }

        public void OnGenOtpResponse(ProtoBuf.IExtensible data, bool isError, byte[] temp_src, byte[] readData)
        {
            // Runs on the UI thread's dispatcher, so the bound state and modift are updated there
            // whichever thread delivers the reply.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                OmsProtos.ClientDetails cldata = data as OmsProtos.ClientDetails;

                // On error, the error code is checked and nothing is stored.
                if (isError == true)
                {
                    NorenUtils.CheckForErrCode(readData, n.cor(-184315367));
                    return;
                }

                if (cldata != null)
                {
                    // The OTP is stored only when the reply carries a Tpin, and a notice is then
                    // logged.
                    if (cldata.ShouldSerializeTpin())
                    {
                        this.modift = SecureStringHelper.ConvertToSecureString(cldata.Tpin);

                        NotifyManager.NotifyLog(n.cor(-184435165), true);
                    }
                }

            });
        }
        #endregion

        #region Command
        private void cmdValidatePlace_Clk()
        {
            ValidateOtp();
        }

        private void cmdTryAgain_Clk()
        {
            TryAgain();
        }

        private void cmdCancel_Clk()
        {
            CancelOtp();
        }
        #endregion
    }
}
