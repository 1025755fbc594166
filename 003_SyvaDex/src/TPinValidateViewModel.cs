/*
 * View model behind the TPIN prompt, shared by every prompt window. The window registers itself
 * through the window overload of _SetCurrObject. One of the other two overloads then loads a
 * new-order or modify-order context, clears TPIN and sets IsModify. Validation sends TPIN and
 * AccountId to ReqBroker, and the response runs on the UI thread. A valid status sends the pending
 * order (modify or new) and closes the window; any other status shows an error and leaves the
 * window open so the user can retry.
 */
using OmsProtos;
using System.Windows;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class TPinValidateViewModel : BaseWinViewModel
    {
        public TPinValidateViewModel()
        {
            cmdClickValidate = new RelayCommand(OnCmdClickValidate);
        }

        #region Command
        private RelayCommand _cmdClickValidate;
        public RelayCommand cmdClickValidate
        {
            get { return _cmdClickValidate; }
            set
            {
                if (Equals(_cmdClickValidate, value)) return;
                _cmdClickValidate = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region ---- PROPERTIES ------ 
        private PlaceOrderParams _currentorderparam;
        public PlaceOrderParams currentorderparam
        {
            get { return _currentorderparam; }
            set
            {
                if (Equals(_currentorderparam, value)) return;
                _currentorderparam = value;
                NotifyPropertyChanged();
            }
        }
        private ModifyOrderParams _currentmodorderparam;
        public ModifyOrderParams currentmodorderparam
        {
            get { return _currentmodorderparam; }
            set
            {
                if (Equals(_currentmodorderparam, value)) return;
                _currentmodorderparam = value;
                NotifyPropertyChanged();
            }
        }

        /// <summary>
        /// Set only by the modify overload; the response reads its Exchange and TransactionType.
        /// </summary>
        private OrderBookItem _CurrrentObItem;
        public OrderBookItem CurrrentObItem
        {
            get { return _CurrrentObItem; }
            set
            {
                if (Equals(_CurrrentObItem, value)) return;
                _CurrrentObItem = value;
                NotifyPropertyChanged();
            }
        }
        private ScripData _ScripInfo;
        public ScripData ScripInfo
        {
            get { return _ScripInfo; }
            set
            {
                if (Equals(_ScripInfo, value)) return;
                _ScripInfo = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Bound to the PIN box; each context load resets it to empty so an earlier entry isn't
        /// reused.
        /// </summary>
        private string _TPIN;

        public string TPIN
        {
            get
            {
                return _TPIN;

            }
            set
            {
                if (string.Equals(_TPIN, value, StringComparison.Ordinal)) return;
                _TPIN = value;
                NotifyPropertyChanged();
            }


        }
        private string _WindowTitle;

        public string WindowTitle
        {
            get
            {
                return _WindowTitle;
            }
            set
            {
                if (string.Equals(_WindowTitle, value, StringComparison.Ordinal)) return;
                _WindowTitle = value;
                NotifyPropertyChanged();
            }
        }
        /// <summary>
        /// Picks which request the valid-TPIN branch sends: true for a modification, false for a
        /// new order.
        /// </summary>
        private bool _IsModify;

        public bool IsModify
        {
            get
            {
                return _IsModify;
            }
            set
            {
                if (_IsModify == value) return;
                _IsModify = value;
                NotifyPropertyChanged();
            }
        }
        private string _AccountId;

        public string AccountId
        {
            get
            {
                return _AccountId;
            }
            set
            {
                if (string.Equals(_AccountId, value, StringComparison.Ordinal)) return;
                _AccountId = value;
                NotifyPropertyChanged();
            }
        }
        #endregion

        #region ---- FUNCTIONS ------ 
        /// <summary>
        /// Owner for the message boxes, the box focused on empty input, and the window closed on
        /// success; it must be set before validating.
        /// </summary>
        public TPinValidationwin _targetWin;
        public void _SetCurrObject(TPinValidationwin target)
        {
            _targetWin = target;
        }
        /// <summary>
        /// Loads a new-order context, with the account taken from PlaceOrderParams.AcctId. Earlier
        /// modify-order fields are left as they were but go unused because IsModify is false.
        /// </summary>
        public void _SetCurrObject(PlaceOrderParams _PlaceOrderParams, ScripData _ScripData)
        {
            TPIN = string.Empty;
            currentorderparam = _PlaceOrderParams;
            ScripInfo = _ScripData;
            WindowTitle = "TPIN for Client:" + currentorderparam.AcctId;
            AccountId = _PlaceOrderParams.AcctId;
            IsModify = false;
        }

        /// <summary>
        /// Loads a modify context, taking the account from the order book item rather than from
        /// ModifyOrderParams.
        /// </summary>
        public void _SetCurrObject(ModifyOrderParams _ModifyOrderParams, ScripData _ScripData, OrderBookItem _CurrrentObItem)
        {
            TPIN = string.Empty;
            this.CurrrentObItem = _CurrrentObItem;
            currentmodorderparam = _ModifyOrderParams;
            ScripInfo = _ScripData;
            WindowTitle = "TPIN for Client:" + _CurrrentObItem.Account;
            AccountId = _CurrrentObItem.Account;
            IsModify = true;
        }

        public void OnctlClickValidate()
        {
            // An empty PIN sends no request; it prompts the user and returns focus to the PIN box.
            if (string.IsNullOrEmpty(TPIN))
            {
                UFT_Helper.ShowMessageBox(_targetWin, InfoMsgs.TPinRequired, UFTConstants.EnterTPin, NorenConstants.IconType.Info);
                _targetWin.tedTpin.Focus();
            }
            else
            {
                // The reply arrives in OnValidateTPINResponse.
                ReqBroker.SendReqToValidateTPIN(TPIN, AccountId, new OnResponse(OnValidateTPINResponse));
            }
        }

        public void OnValidateTPINResponse(ProtoBuf.IExtensible _ProtobufMsg, bool _IsError, byte[] _Payload, byte[] _TransmissionId)
        {

            // Invoke runs the body on the UI thread, which the window and bound properties need,
            // and blocks the caller until it finishes.
            Application.Current.Dispatcher.Invoke(() =>
            {
                ClientDetails _clientDetails = _ProtobufMsg as ClientDetails;

                // On an error only the error code from the payload is reported; the window stays
                // open and no order is sent.
                if (_IsError)
                {
                    NorenUtils.CheckForErrCode(_Payload, UFTConstants.TPinValidation);

                    return;
                }
                else if (_clientDetails != null)
                {

                    // Only an exact match with TPinValidStatus counts as valid, and any other
                    // status falls through to the invalid path. A message that is neither an error
                    // nor ClientDetails does nothing.
                    if (_clientDetails.Status == UFTKeys.TPinValidStatus)
                    {
                        UFT_Helper.ShowLogMessage("Valid TPIN!", UFTConstants.TPinValidation, NorenConstants.LogMsgType.LogInfo);

                        if (IsModify)
                        {
                            NorenStores.norenBroker.SendReqToModifyOrder(currentmodorderparam, false, CurrrentObItem.Exchange);
                            // The price is kept in paisa and converted to rupees just for the
                            // message.
                            UFT_Helper.ShowOrderMessage(CurrrentObItem.TransactionType, ScripInfo.TradingSymbol, currentmodorderparam.QtyToFill.ToString(), MilaBex.PriceConvertor.dConvertPaisaToRupees(currentmodorderparam.PriceToFill).ToString());
                        }
                        else
                        {
                            // Prefixes the order remarks before placing the order; for remarks
                            // "abc" the order goes out with "Modified by TPIN! :abc".
                            string _remarksText = "Modified by TPIN! :" + currentorderparam.OrdRemarks;

                            currentorderparam.OrdRemarks = _remarksText;
                            NorenStores.norenBroker.PlaceNewOrder(currentorderparam, 0, string.Empty, ScripInfo.InstrumentName);

                            UFT_Helper.ShowOrderMessage(currentorderparam.TransType, ScripInfo.TradingSymbol, currentorderparam.QtyToFill.ToString(),
                                MilaBex.PriceConvertor.dConvertPaisaToRupees(currentorderparam.PriceToFill).ToString(), false);
                        }

                        // The window closes only on a valid PIN.
                        _targetWin.Close();
                        return;
                    }

                    // Only a failed new order is reported through SendCausMsgLogUpdate; a failed
                    // modification skips this call.
                    if (!IsModify)
                    {
                        ReqBroker.SendCausMsgLogUpdate(currentorderparam, true);
                    }


                    UFT_Helper.ShowMessageBox(_targetWin, InfoMsgs.InvalidTPin, "Invalid TPIN:" + TPIN + " for client: " + AccountId, NorenConstants.IconType.Error);
                    UFT_Helper.ShowLogMessage("Invalid TPIN for client: " + AccountId, UFTConstants.TPinValidation, NorenConstants.LogMsgType.LogInfo);
                }
            });
        }
        #endregion

        #region --- RELAY COMMAND ---

        private void OnCmdClickValidate()
        {
            OnctlClickValidate();
        }
        #endregion
    }
}
