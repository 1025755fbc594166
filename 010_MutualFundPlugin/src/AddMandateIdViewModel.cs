/*
 * Collects mandate details for one client and sends a mandate registration request.
 * LoadClientDetails fills BankAccountList and BankdetailsMap with masked account strings. The user
 * then sets the amount, an account type flag and the dates, and cmdSubmitMandateId runs
 * AddMandateId. AddMandateId validates the input, builds MandateParams from these properties plus
 * the stored bank details, and sends them with OnAddMandteIdResponse as the callback. The callback
 * runs its work on the UI dispatcher and logs the result. SetTargetWin must be called first,
 * because validation focuses controls on that window and a successful submit closes it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using SyreVex;
using OmsProtos;

namespace MutualFundPlugin
{

    public partial class AddMandateIdViewModel : BaseViewModel
    {
        /// <summary>
        /// Amount as the user entered it; it goes through GeneralConvertor.ConvertRupeesToPaisa
        /// only when the request is built.
        /// </summary>
        private double _mandateAmount;
        ObservableCollection<string> _bankAccountList;
        string _selectedBankAccount;
        /// <summary>
        /// AddMandateId reads these four flags in the order IsSB, IsCB, IsNE. The first true one
        /// picks the account type, so if none is set "NO" is sent. IsSB starts true and ResetUI
        /// sets it back to true.
        /// </summary>
        bool _IsSB = true;
        bool _IsCB = false;
        bool _IsNE = false;
        bool _IsNO = false;
        /// <summary>
        /// Both dates start at construction time and are not touched by ResetUI. ValidateUI
        /// compares only their date parts.
        /// </summary>
        DateTime _FromDate = DateTime.Now;
        DateTime _ToDate = DateTime.Now;
        RelayCommand _cmdSubmitMandateId;
        /// <summary>
        /// Set from ClientDetails.AcctId in LoadClientDetails and sent as MandateParams.ClientId.
        /// </summary>
        string _currentclientid;

        public AddMandateIdViewModel()
        {
            // The list and the map are created here, so LoadClientDetails and GetBankDetails can
            // use them without null checks.
            cmdSubmitMandateId = new RelayCommand(delegate () { AddMandateId(); });
            BankAccountList = new ObservableCollection<string>();
            BankdetailsMap = new Dictionary<string, ActBankDetails>();
        }

        public double MandateAmount
        {
            get => _mandateAmount;
            set
            {
                if (_mandateAmount == value)
                    return;
                _mandateAmount = value;
                OnPropertyChanged("MandateAmount");
            }
        }

        public ObservableCollection<string> BankAccountList
        {
            get { return _bankAccountList; }
            set
            {
                if (Equals(_bankAccountList, value))
                    return;
                _bankAccountList = value;
                OnPropertyChanged("BankAccountList");
            }
        }

        public string SelectedBankAccount
        {
            get { return _selectedBankAccount; }
            set
            {
                if (string.Equals(_selectedBankAccount, value, StringComparison.Ordinal))
                    return;
                _selectedBankAccount = value;
                OnPropertyChanged("SelectedBankAccount");
            }
        }

        public bool IsSB
        {
            get { return _IsSB; }
            set
            {
                if (_IsSB == value)
                    return;
                _IsSB = value;
                OnPropertyChanged("IsSB");
            }
        }

        public bool IsCB
        {
            get { return _IsCB; }
            set
            {
                if (_IsCB == value)
                    return;
                _IsCB = value;
                OnPropertyChanged("IsCB");
            }
        }
        public bool IsNE
        {
            get { return _IsNE; }
            set
            {
                if (_IsNE == value)
                    return;
                _IsNE = value;
                OnPropertyChanged("IsNE");
            }
        }

        public bool IsNO
        {
            get { return _IsNO; }
            set
            {
                if (_IsNO == value)
                    return;
                _IsNO = value;
                OnPropertyChanged("IsNO");
            }
        }

        public DateTime FromDate
        {
            get { return _FromDate; }
            set
            {
                if (DateTime.Equals(_FromDate, value))
                    return;
                _FromDate = value;
                OnPropertyChanged("FromDate");
            }
        }

        public DateTime ToDate
        {
            get { return _ToDate; }
            set
            {
                if (DateTime.Equals(_ToDate, value))
                    return;
                _ToDate = value;
                OnPropertyChanged("ToDate");
            }
        }

        public RelayCommand cmdSubmitMandateId
        {
            get { return _cmdSubmitMandateId; }
            set
            {
                if (Equals(_cmdSubmitMandateId, value))
                    return;
                _cmdSubmitMandateId = value;
                OnPropertyChanged("cmdSubmitMandateId");
            }
        }

        public string currentclientid
        {
            get { return _currentclientid; }
            set
            {
                if (string.Equals(_currentclientid, value, StringComparison.Ordinal))
                    return;
                _currentclientid = value;
                OnPropertyChanged("currentclientid");
            }
        }

        #region helpers

        /// <summary>
        /// Keyed by the masked display string built in LoadClientDetails, so a SelectedBankAccount
        /// value only resolves when it came from BankAccountList. The map is cleared whenever a
        /// client is loaded, so it only holds that client's accounts.
        /// </summary>
        public Dictionary<string, ActBankDetails> BankdetailsMap;


        /// <summary>
        /// Must be set through SetTargetWin before ValidateUI or AddMandateId runs, since both use
        /// its controls.
        /// </summary>
        public AddMandateIdWindow targetwin;

        public void SetTargetWin(AddMandateIdWindow win)
        {
            targetwin = win;
        }

        /// <summary>
        /// Nothing is sent unless ValidateUI passes and SelectedBankAccount resolves in
        /// BankdetailsMap. If the lookup returns null, the method does nothing and the window stays
        /// open.
        /// </summary>
        public void AddMandateId()
        {
            if (ValidateUI())
            {
                MandateParams _orderparams = new MandateParams();
                _orderparams.ClientId = currentclientid;
                // MandateType here and ExchSeg below are the same fixed values for every request.
                _orderparams.MandateType = "X";
                _orderparams.Amount = GeneralConvertor.ConvertRupeesToPaisa(MandateAmount, null);

                _orderparams.ActBankDetails = new ActBankDetails();
                var bankdetails = GetBankDetails(SelectedBankAccount);
                if (bankdetails != null)
                {
                    _orderparams.ActBankDetails.BankName = bankdetails.BankName;
                    if (IsSB) _orderparams.ActBankDetails.BankAcctType = "SB";
                    else if (IsCB) _orderparams.ActBankDetails.BankAcctType = "CB";
                    else if (IsNE) _orderparams.ActBankDetails.BankAcctType = "NE";
                    else _orderparams.ActBankDetails.BankAcctType = "NO";
                    _orderparams.ActBankDetails.BankAcctNum = bankdetails.BankAcctNum;
                    _orderparams.ActBankDetails.BankIfscCode = bankdetails.BankIfscCode;

                    // In a custom format, "/" becomes the culture's date separator. The Replace
                    // turns a '-' separator back into '/', so the date always reaches the request
                    // as day/month/year with slashes.
                    _orderparams.StartDate = FromDate.ToString("dd/MM/yyyy").Replace('-', '/');
                    _orderparams.EndDate = ToDate.ToString("dd/MM/yyyy").Replace('-', '/');
                    _orderparams.SrcUserId = MutualFundStores.uftactions.GetLoggedInUser();
                    _orderparams.SrcBrokerId = MutualFundStores.NorenApi.GetBrokerId();
                    _orderparams.ExchSeg = "BSTAR";

                    // The window closes right after sending, without waiting for the reply. The
                    // outcome is only reported through the log in OnAddMandteIdResponse.
                    ReqHandler.SendMandateRegRequest(OnAddMandteIdResponse, _orderparams);
                    targetwin.Close();
                }
            }
        }

        /// <summary>
        /// Checks the amount, the bank account and the mandate period, in that order; the first
        /// failure focuses its field and shows its own message.
        /// </summary>
        public bool ValidateUI()
        {
            // Zero and negative amounts are rejected. Checks stop at the first failure, so later
            // fields are not examined.
            if (MandateAmount <= 0)
            {
                targetwin.Amttxt.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Enter Mandate Amount", ApiConstants.IconType.Information);
                return false;
            }
            if (string.IsNullOrEmpty(SelectedBankAccount))
            {
                targetwin.comboaccounts.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "Please Select Bank Account", ApiConstants.IconType.Information);
                return false;
            }
            // Comparing .Date ignores time of day, so an end date on the same day as the start
            // date passes.
            if (ToDate.Date < FromDate.Date)
            {
                targetwin.CtrlendDate.Focus();
                MutualFundStores.uftactions.ShowMessageBox(null, "Invalid Input", "End Date should not be before Start Date", ApiConstants.IconType.Information);
                return false;
            }
            return true;
        }

        public ActBankDetails GetBankDetails(string bankacct)
        {
            // A null key would make Dictionary.ContainsKey throw. AddMandateId only calls this
            // after ValidateUI has rejected a null or empty selection.
            if (BankdetailsMap.ContainsKey(bankacct))
            {
                return BankdetailsMap[bankacct];
            }
            return null;
        }

        public void ResetUI()
        {
            // Clears the amount, the selection, the flags and the list. The dates, BankdetailsMap
            // and currentclientid keep their values.
            MandateAmount = 0;
            SelectedBankAccount = String.Empty;
            IsSB = true;//set default
            IsCB = false;
            IsNE = false;
            IsNO = false;
            if (BankAccountList.Count > 0)
                BankAccountList.Clear();
        }

        /// <summary>
        /// BankAccountList is only appended to here; ResetUI is what empties it. BankdetailsMap, by
        /// contrast, is cleared at the start of each call.
        /// </summary>
        public void LoadClientDetails(ClientDetails details)
        {
            currentclientid = details.AcctId;
            BankdetailsMap.Clear();
            foreach (ActBankDetails actBankDetails in details.ActBankDetails)
            {
                // Accounts with no bank name, or with a number of five characters or fewer, are
                // left out of both the list and the map.
                if (!string.IsNullOrEmpty(actBankDetails.BankName) && !string.IsNullOrEmpty(actBankDetails.BankAcctNum)
                                                                   && actBankDetails.BankAcctNum.Length > 5)
                {
                    // The key is the bank name, four spaces, one 'x' per digit except the last
                    // four, then the last four digits. For name "ABC" and number "1234567890" (10
                    // characters) it gives "ABC    xxxxxx7890"; the Substring length works out to
                    // 10 - 6 = 4.
                    string key = actBankDetails.BankName + "    " + string.Concat(Enumerable.Repeat("x",
                                     actBankDetails.BankAcctNum.Length - 4)) + actBankDetails.BankAcctNum.Substring(
                                     actBankDetails.BankAcctNum.Length - 4,
                                     actBankDetails.BankAcctNum.Length - (actBankDetails.BankAcctNum.Length - 4));
                    BankAccountList.Add(key);
                    // Two accounts with the same name, length and last four digits both get a list
                    // entry, but the map keeps only the first. Selecting either entry resolves to
                    // that first account.
                    if (!BankdetailsMap.ContainsKey(key))
                    {
                        BankdetailsMap.Add(key, actBankDetails);
                    }
                }
            }

            if (BankAccountList.Count > 0)
            {
                // Preselects the first account, so ValidateUI's empty-selection check only fails
                // when no account qualified.
                SelectedBankAccount = BankAccountList[0];
            }
        }

        public void OnAddMandteIdResponse(ProtoBuf.IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            // The cast gives null for any response that is not KeyFields; that case is then
            // skipped unless it is the end marker.
            KeyFields _mandateid = Response as KeyFields;

            Application.Current.Dispatcher.Invoke(delegate
            {
                if (IsEndofResp == false)
                {
                    // A usable reply needs at least two keys. If any key equals "SUCCESS", Keys[0]
                    // is taken as the mandate id and added to the SIP entry view's list; otherwise
                    // Keys[1] is logged as the failure reason.
                    if (_mandateid != null && _mandateid.Keys.Count > 1)
                    {
                        if (_mandateid.Keys.Contains("SUCCESS"))
                        {
                            MutualFundStores._viewSiporderentry.AddMandateIdtoList(_mandateid.Keys[0]);
                            MutualFundStores.uftactions.AddLog("Mandate Id Registered Successfully :" + _mandateid.Keys[0],
                                "REQUEST", SyreVex.ApiConstants.LogMsgType.Notification);
                        }
                        else
                            MutualFundStores.uftactions.AddLog("Mandate Id Registration Failed :" + _mandateid.Keys[1],
                                "REQUEST", SyreVex.ApiConstants.LogMsgType.Notification);
                    }
                }
                else
                {
                    // The end-of-response message carries no KeyFields; its Payload is only passed
                    // to CheckForErrCode.
                    MutualFundUtils.CheckForErrCode(Payload, "REQUEST");
                }
            });
        }
        #endregion
    }
}
