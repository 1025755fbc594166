/*
 * Backs the dealer/user editing window: it holds each form field as a notifying property, reads
 * broker, branch, role, account and permission lists from NorenStores, and turns the form into a
 * UserDetails request. WinLoadActions must hand it the DealerDetails window before any method that
 * reads dealerDetails runs, since most of them dereference it without a check. UpdateUI(null)
 * resets the form for adding, while UpdateUI(user, flag) loads an existing user into the
 * UserDetails property and clears IsAddUser. The save command runs ValidateAllControlData and then
 * sends either a complete add request or a modify request built from comparisons with the loaded
 * user.
 */
using MilaBex;
using SyreVex;
using OmsProtos;
using ProtoBuf;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using static MilaBex.NorenConstants;
using ProductData = SyvaDex.ExchProd_Data;
using CozyMQFramework;

namespace SyvaDex
{
    internal sealed class DealerDetailsViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Shared lookup arrays for the combo boxes. InitializeUIData copies each into a fresh
        /// list, so the instance lists can change without touching these static arrays.
        /// </summary>
        public static string[] EnabledItems = new string[] { n.cor(-184315369), n.cor(-184315359) };
        /// <summary>
        /// Order matters here: the first entry is the default status in InitializeUIData and
        /// UpdateUI(null), and ModifyDealer also sends LastAttemptCount 0 when the status changes
        /// to that first entry.
        /// </summary>
        public static string[] customerStatusItems = new string[] {
            n.cor(-184358700),
            n.cor(-184314936),
            n.cor(-184354889)
        };
        public static string[] MWCountItems = new string[] {
            n.cor(-184355003), n.cor(-184308585), n.cor(-184354986)
        };
        /// <summary>
        /// These four display entries must stay in step with the four cases of GetUserTag and
        /// GetModifyUserTag, which map them to stored tag values and back.
        /// </summary>
        public static string[] UserTagsItems = new string[] {
            n.cor(-184354969), n.cor(-184354958), n.cor(-184355057), n.cor(-184355047)
        };

        /// <summary>
        /// The window this view model drives; null until WinLoadActions runs. Clear, both
        /// validators, both UpdateUI overloads and the request builders read its controls directly,
        /// so calling them earlier throws a NullReferenceException.
        /// </summary>
        private DealerDetails dealerDetails;
        ICommand _cmdClickRefresh;
        public ICommand cmdClickRefresh
        {
            get { return _cmdClickRefresh; }
            set
            {
                // Equals with two ICommand values binds to the static object.Equals, so assigning
                // the instance already held returns early and raises no change notification.
                if (Equals(_cmdClickRefresh, value))
                {
                    return;
                }
                _cmdClickRefresh = value;
                OnPropertyChanged(n.cor(-184314656));
            }
        }
        ICommand _cmdClickClear;
        public ICommand cmdClickClear
        {
            get { return _cmdClickClear; }
            set
            {
                if (Equals(_cmdClickClear, value))
                {
                    return;
                }
                _cmdClickClear = value;
                OnPropertyChanged(n.cor(-184355050));
            }
        }
        ICommand _cmdClickAddExchDetails;
        public ICommand cmdClickAddExchDetails
        {
            get { return _cmdClickAddExchDetails; }
            set
            {
                if (Equals(_cmdClickAddExchDetails, value))
                {
                    return;
                }
                _cmdClickAddExchDetails = value;
                OnPropertyChanged(n.cor(-184355014));
            }
        }
        ICommand _cmdClickAddDealer;
        public ICommand cmdClickAddDealer
        {
            get { return _cmdClickAddDealer; }
            set
            {
                if (Equals(_cmdClickAddDealer, value))
                {
                    return;
                }
                _cmdClickAddDealer = value;
                OnPropertyChanged(n.cor(-184355623));
            }
        }
        ICommand _cmdClickCancel;
        public ICommand cmdClickCancel
        {
            get { return _cmdClickCancel; }
            set
            {
                if (Equals(_cmdClickCancel, value))
                {
                    return;
                }
                _cmdClickCancel = value;
                OnPropertyChanged(n.cor(-184315012));
            }
        }
        ICommand _cmdClickAddAccount;
        public ICommand cmdClickAddAccount
        {
            get { return _cmdClickAddAccount; }
            set
            {
                if (Equals(_cmdClickAddAccount, value))
                {
                    return;
                }
                _cmdClickAddAccount = value;
                OnPropertyChanged(n.cor(-184315051));
            }
        }
        ICommand _cmdClickRemoveAccount;
        public ICommand cmdClickRemoveAccount
        {
            get { return _cmdClickRemoveAccount; }
            set
            {
                if (Equals(_cmdClickRemoveAccount, value))
                {
                    return;
                }
                _cmdClickRemoveAccount = value;
                OnPropertyChanged(n.cor(-184301071));
            }
        }
        /// <summary>
        /// These four are typed as RelayCommand rather than ICommand; InitializeCommands fills them
        /// with the IP and MAC list actions.
        /// </summary>
        RelayCommand _cmdAddIPtoList;
        public RelayCommand cmdAddIPtoList
        {
            get { return _cmdAddIPtoList; }
            set
            {
                if (Equals(_cmdAddIPtoList, value))
                {
                    return;
                }
                _cmdAddIPtoList = value;
                OnPropertyChanged(n.cor(-184355615));
            }
        }
        RelayCommand _cmdAddMACtoList;
        public RelayCommand cmdAddMACtoList
        {
            get { return _cmdAddMACtoList; }
            set
            {
                if (Equals(_cmdAddMACtoList, value))
                {
                    return;
                }
                _cmdAddMACtoList = value;
                OnPropertyChanged(n.cor(-184355596));
            }
        }
        RelayCommand _cmdDeleteIPRow;
        public RelayCommand cmdDeleteIPRow
        {
            get { return _cmdDeleteIPRow; }
            set
            {
                if (Equals(_cmdDeleteIPRow, value))
                {
                    return;
                }
                _cmdDeleteIPRow = value;
                OnPropertyChanged(n.cor(-184355686));
            }
        }
        RelayCommand _cmdDeleteMACRow;
        public RelayCommand cmdDeleteMACRow
        {
            get { return _cmdDeleteMACRow; }
            set
            {
                if (Equals(_cmdDeleteMACRow, value))
                {
                    return;
                }
                _cmdDeleteMACRow = value;
                OnPropertyChanged(n.cor(-184355679));
            }
        }

        public ObservableCollection<string> BrokerIdList
        {
            // Read from the entity store on every get, so bindings see the store as it is at that
            // moment; HandleBrokerIdPrivilege and UpdateUI(null) test its Count for the
            // single-broker case.
            get { return NorenStores.entityStore.GetBrokers(); }
        }
        string _selectedBrokerId;
        public string SelectedBrokerId
        {
            get { return _selectedBrokerId; }
            set
            {
                if (string.Equals(_selectedBrokerId, value, StringComparison.Ordinal))
                {
                    return;
                }
                // In add mode a new broker invalidates the branch chosen for the old one, so the
                // branch lookup text is emptied and GetRegions is called for the new, non-blank
                // broker; the branch list is later re-read through OnRegionsStored. In edit mode
                // neither step runs, which lets UpdateUI(user, flag) set the broker and then the
                // stored branch text without the text being wiped. Any exception in this block is
                // swallowed after _selectedBrokerId has already changed, so the new value stays.
                try
                {
                    _selectedBrokerId = value;
                    OnPropertyChanged(n.cor(-184319139));
                    OnPropertyChanged(n.cor(-184320615));
                    OnPropertyChanged(n.cor(-184320598));
                    if (IsAddUser)
                    {
                        dealerDetails.branchIdSearchLookUp.Text = string.Empty;
                        if (!string.IsNullOrEmpty(_selectedBrokerId) && !string.IsNullOrWhiteSpace(_selectedBrokerId))
                        {
                            NorenStores.entityStore.GetRegions(_selectedBrokerId);
                        }
                    }
                }
                catch { }
                OnPropertyChanged(n.cor(-184319139));
            }
        }
        /// <summary>
        /// Set to false when exactly one broker exists, locking the broker combo box on that
        /// broker; UpdateUI(null) sets it back to true before checking again.
        /// </summary>
        bool _enableBrokerId = true;
        public bool EnableBrokerId
        {
            get { return _enableBrokerId; }
            set
            {
                if (_enableBrokerId == value)
                {
                    return;
                }
                _enableBrokerId = value;
                OnPropertyChanged(n.cor(-184320590));
            }
        }
        public ObservableCollection<string> BranchIdList
        {
            get
            {
                // Asks the entity store for the regions of the current broker on every read, using
                // the backing field. ValidateAllControlData and HandleBranchIdPrivilege both call
                // this getter, so each of their uses performs a fresh lookup.
                ObservableCollection<string> collection = NorenStores.entityStore.GetRegions(_selectedBrokerId);
                return collection;
            }
        }
        /// <summary>
        /// The regions of a broker were stored again (EntityStore.StoreRegions): the branch list is
        /// read anew.
        /// </summary>
        public void OnRegionsStored()
        {
            OnPropertyChanged(nameof(BranchIdList));
        }
        string _selectedBranchId;
        public string SelectedBranchId
        {
            get { return _selectedBranchId; }
            set
            {
                if (string.Equals(_selectedBranchId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedBranchId = value;
                OnPropertyChanged(n.cor(-184320679));
            }
        }
        /// <summary>
        /// Free text of the branch lookup, kept apart from SelectedBranchId. AddNewDealer sends
        /// this text as the region when it is not blank and falls back to SelectedBranchId
        /// otherwise, and ValidateAllControlData accepts the form when either of the two holds a
        /// value. Example: SelectedBranchId empty and a branch typed into the lookup gives
        /// user.Region equal to the typed text.
        /// </summary>
        string _branchIdText;
        public string BranchIdText
        {
            get { return _branchIdText; }
            set
            {
                if (string.Equals(_branchIdText, value, StringComparison.Ordinal))
                {
                    return;
                }
                _branchIdText = value;
                OnPropertyChanged(n.cor(-184320658));
            }
        }
        bool _enableBranchId = true;
        public bool EnableBranchId
        {
            get { return _enableBranchId; }
            set
            {
                if (_enableBranchId == value)
                {
                    return;
                }
                _enableBranchId = value;
                OnPropertyChanged(n.cor(-184320653));
            }
        }

        /// <summary>
        /// Filled from NorenConstants.StrUserPrivilege. An entry's position is its privilege number
        /// minus one: requests send SelectedPrivilegeIndex + 1 and UpdateUI reads entry
        /// UserPrivilege - 1, so index 2 travels as privilege 3.
        /// </summary>
        List<string> _privilegeList;
        public List<string> PrivilegeList
        {
            get { return _privilegeList; }
            set
            {
                if (Equals(_privilegeList, value))
                {
                    return;
                }
                _privilegeList = value;
                OnPropertyChanged(n.cor(-184355657));
            }
        }
        /// <summary>
        /// Set separately from SelectedPrivilege. Validation checks the string for emptiness but
        /// uses this index for the rank check and the request, so both have to point at the same
        /// entry; UpdateUI(null) sets it to -1.
        /// </summary>
        int _selectedPrivilegeIndex;
        public int SelectedPrivilegeIndex
        {
            get { return _selectedPrivilegeIndex; }
            set
            {
                if (_selectedPrivilegeIndex == value)
                {
                    return;
                }
                _selectedPrivilegeIndex = value;
                OnPropertyChanged(n.cor(-184355749));
            }
        }
        string _selectedPrivilege;
        public string SelectedPrivilege
        {
            get { return _selectedPrivilege; }
            set
            {
                if (string.Equals(_selectedPrivilege, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedPrivilege = value;
                OnPropertyChanged(n.cor(-184355738));
            }
        }

        public ObservableCollection<string> RolesList
        {
            get
            {
                // Rebuilt from NorenStores on every read; GetUserRoles sends the request whose
                // reply is handled by NorenUFT_Handler.OnGetRoles.
                return NorenStores.GetBranchedRoleIds();
            }
        }
        string _selectedRole;
        public string SelectedRole
        {
            get { return _selectedRole; }
            set
            {
                if (string.Equals(_selectedRole, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedRole = value;
                OnPropertyChanged(n.cor(-184355826));
            }
        }

        List<string> _userTagList;
        public List<string> UserTagList
        {
            get { return _userTagList; }
            set
            {
                if (Equals(_userTagList, value))
                {
                    return;
                }
                _userTagList = value;
                OnPropertyChanged(n.cor(-184355821));
            }
        }
        string _selectedUserTag;
        public string SelectedUserTag
        {
            get { return _selectedUserTag; }
            set
            {
                if (string.Equals(_selectedUserTag, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedUserTag = value;
                OnPropertyChanged(n.cor(-184355803));
            }
        }

        string _remarks;
        public string Remarks
        { 
            get { return _remarks; }
            set
            { 
                if (string.Equals(_remarks, value, StringComparison.Ordinal))
                {
                    return; 
                }
                _remarks = value;
                OnPropertyChanged(n.cor(-184327550));
            }
        }
        string _mobileNo;
        public string MobileNo
        {
            get { return _mobileNo; }
            set
            {
                if (string.Equals(_mobileNo, value, StringComparison.Ordinal))
                {
                    return; 
                }
                _mobileNo = value;
                OnPropertyChanged(n.cor(-184320983));
            }
        }
        string _mwCount;
        public string MWCount
        {
            get { return _mwCount; }
            set
            {
                if (string.Equals(_mwCount, value, StringComparison.Ordinal))
                {
                    return;
                }
                _mwCount = value;
                OnPropertyChanged(n.cor(-184355381));
            }
        }
        public List<string> ExchangeList
        {
            get 
            { 
                // A customer-level login is offered every exchange in
                // NorenConstants.StrAllExchanges, copied into a new list on each read; any other
                // level sees only the exchanges returned by the logged-in user's own data, so such
                // a login can grant no exchange it lacks.
                if(NorenStores.userData.UserPrivilege == UserPrev.Customer)
                {
                    return NorenConstants.StrAllExchanges.ToList();
                }
                else
                {
                    return NorenStores.userData.GetAllExchs();
                }
            }
        }
        string _selectedExchange;
        public string SelectedExchange
        {
            get { return _selectedExchange; }
            set
            {
                if (string.Equals(_selectedExchange, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedExchange = value;
                OnPropertyChanged(n.cor(-184319052));
            }
        }

        List<string> _enabledList;
        public List<string> EnabledList
        {
            get { return _enabledList; }
            set
            {
                if (Equals(_enabledList, value))
                {
                    return;
                }
                _enabledList = value;
                OnPropertyChanged(n.cor(-184320832));
            }
        }
        /// <summary>
        /// Required by ValidateExchDetails and copied into ExchEnabled of each exchange row;
        /// ClearExchDetails resets it to null after a row is added.
        /// </summary>
        string _selectedEnableDisable;
        public string SelectedEnableDisable
        {
            get { return _selectedEnableDisable; }
            set
            {
                if (string.Equals(_selectedEnableDisable, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedEnableDisable = value;
                OnPropertyChanged(n.cor(-184320814));
            }
        }

        List<string> _statusList;
        public List<string> StatusList
        {
            get { return _statusList; }
            set
            {
                if (Equals(_statusList, value))
                {
                    return;
                }
                _statusList = value;
                OnPropertyChanged(n.cor(-184355367));
            }
        }
        /// <summary>
        /// ModifyDealer compares it with the loaded status; UpdateUI(user, flag) sets it straight
        /// from the stored status text, which may lie outside StatusList.
        /// </summary>
        string _selectedStatus;
        public string SelectedStatus
        {
            get { return _selectedStatus; }
            set
            {
                if (string.Equals(_selectedStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                _selectedStatus = value;
                OnPropertyChanged(n.cor(-184355352));
            }
        }

        string _userId;
        public string UserId
        {
            get { return _userId; }
            set
            {
                if (string.Equals(_userId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _userId = value;
                OnPropertyChanged(n.cor(-184322805));
            }
        }
        string _userName;
        public string UserName
        {
            get { return _userName; }
            set
            {
                if (string.Equals(_userName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _userName = value;
                OnPropertyChanged(n.cor(-184322765));
            }
        }
        string _emailId;
        public string EmailId
        {
            get { return _emailId; }
            set
            {
                if (string.Equals(_emailId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _emailId = value;
                OnPropertyChanged(n.cor(-184320997));
            }
        }
        string _exchUserId;
        public string ExchUserId
        {
            get { return _exchUserId; }
            set
            {
                if (string.Equals(_exchUserId, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exchUserId = value;
                OnPropertyChanged(n.cor(-184340260));
            }
        }
        string _exchUserInfo;
        public string ExchUserInfo
        {
            get { return _exchUserInfo; }
            set
            {
                if (string.Equals(_exchUserInfo, value, StringComparison.Ordinal))
                {
                    return;
                }
                _exchUserInfo = value;
                OnPropertyChanged(n.cor(-184340241));
            }
        }

        /// <summary>
        /// Starts at DateTime.Now, time of day included, so the default passes the "not before
        /// today" check in ValidateExchDetails. AddExchangeObject turns it into Unix seconds
        /// through DateTimeOffset, which takes the local offset for a local DateTime.
        /// </summary>
        DateTime _expiryDateSelected = DateTime.Now;
        public DateTime ExpiryDateSelected
        {
            get { return _expiryDateSelected; }
            set
            {
                if (Equals(_expiryDateSelected, value))
                {
                    return;
                }
                _expiryDateSelected = value;
                OnPropertyChanged(n.cor(-184355329));
            }
        }
        /// <summary>
        /// Nullable so the picker can show no date. ValidateAllControlData rejects null, a date
        /// after today and any date less than 18 years back; requests send it through ToString with
        /// the n.cor(-184353979) format argument.
        /// </summary>
        DateTime? _dobSelected;
        public DateTime? DOBSelected
        {
            get { return _dobSelected; }
            set
            {
                if (Equals(_dobSelected, value))
                {
                    return;
                }
                _dobSelected = value;
                OnPropertyChanged(n.cor(-184355450));
            }
        }

        bool _isCheckedAccountOverview = false;
        public bool IsCheckedAccountOverview
        {
            get { return _isCheckedAccountOverview; }
            set
            {
                if (_isCheckedAccountOverview == value)
                {
                    return;
                }
                _isCheckedAccountOverview = value;
                OnPropertyChanged(n.cor(-184355416));
            }
        }
        bool _isEnabledAccountOverview = true;
        public bool IsEnabledAccountOverview
        {
            get { return _isEnabledAccountOverview; }
            set
            {
                if (_isEnabledAccountOverview == value)
                {
                    return;
                }
                _isEnabledAccountOverview = value;
                OnPropertyChanged(n.cor(-184355511));
            }
        }

        bool _isCheckedAutoSqrOffUser = false;
        public bool IsCheckedAutoSqrOffUser
        {
            get { return _isCheckedAutoSqrOffUser; }
            set
            {
                if (_isCheckedAutoSqrOffUser == value)
                {
                    return;
                }
                _isCheckedAutoSqrOffUser = value;
                OnPropertyChanged(n.cor(-184355498));
            }
        }
        bool _isEnabledAutoSqrOffUser = true;
        public bool IsEnabledAutoSqrOffUser
        {
            get { return _isEnabledAutoSqrOffUser; }
            set
            {
                if (_isEnabledAutoSqrOffUser == value)
                {
                    return;
                }
                _isEnabledAutoSqrOffUser = value;
                OnPropertyChanged(n.cor(-184355468));
            }
        }

        bool _isCheckedProOrders = false;
        public bool IsCheckedProOrders
        {
            get { return _isCheckedProOrders; }
            set
            {
                if (_isCheckedProOrders == value)
                {
                    return;
                }
                _isCheckedProOrders = value;
                OnPropertyChanged(n.cor(-184355566));
            }
        }
        bool _isEnabledProOrders = true;
        public bool IsEnabledProOrders
        {
            get { return _isEnabledProOrders; }
            set
            {
                if (_isEnabledProOrders == value)
                {
                    return;
                }
                _isEnabledProOrders = value;
                OnPropertyChanged(n.cor(-184355523));
            }
        }

        bool _enable2FA = true;
        public bool IsEnabled2FA
        {
            get { return _enable2FA; }
            set
            {
                if (_enable2FA == value)
                {
                    return;
                }
                _enable2FA = value;
                OnPropertyChanged(n.cor(-184354108));
            }
        }
        bool _isViewOnly = false;
        public bool IsViewOnly
        {
            get { return _isViewOnly; }
            set
            {
                if (_isViewOnly == value)
                {
                    return;
                }
                _isViewOnly = value;
                OnPropertyChanged(n.cor(-184354071));
            }
        }
        bool _isAccOviewEnbl;
        public bool IsAccOviewEnbl
        {
            get { return _isAccOviewEnbl; }
            set
            {
                if (_isAccOviewEnbl == value)
                {
                    return;
                }
                _isAccOviewEnbl = value;
                OnPropertyChanged(n.cor(-184354056));
            }
        }

        /// <summary>
        /// Rows of the exchange-details grid, kept in step with the dictionary field keyed by
        /// exchange segment: each add in this class goes into both, and UpdateUI(null) clears both
        /// together.
        /// </summary>
        ObservableCollection<UIUserExchDetails> _exchangeDetailsList;
        public ObservableCollection<UIUserExchDetails> ExchangeDetailsList
        {
            get { return _exchangeDetailsList; }
            set
            {
                if (Equals(_exchangeDetailsList, value))
                {
                    return;
                }
                _exchangeDetailsList = value;
                OnPropertyChanged(n.cor(-184320513));
            }
        }
        //Accounts(ID) details
        public ObservableCollection<string> EnabledAccounts
        {
            get
            {
                // Candidates for the account list; AddToLocalAccounts copies the entries held in
                // SelectedAccounts into AddedAccounts.
                return NorenStores.entityStore.GetAccounts();
            }
        }
        List<string> _selectedAccounts;
        public List<string> SelectedAccounts
        {
            get { return _selectedAccounts; }
            set
            {
                if (Equals(_selectedAccounts, value))
                {
                    return;
                }
                _selectedAccounts = value;
                OnPropertyChanged(n.cor(-184301548));
            }
        }
        /// <summary>
        /// Accounts sent as AcctIds. AddNewDealer sends all of them; ModifyDealer sends them only
        /// when UFT_Helper.UnorderedEqual reports a difference from the loaded user's AcctIds.
        /// </summary>
        ObservableCollection<string> _addedAccounts;
        public ObservableCollection<string> AddedAccounts
        {
            get { return _addedAccounts; }
            set
            {
                if (Equals(_addedAccounts, value))
                {
                    return;
                }
                _addedAccounts = value;
                OnPropertyChanged(n.cor(-184301507));
            }
        }
        List<string> _selectedAddedAccounts;
        public List<string> SelectedAddedAccounts
        {
            get { return _selectedAddedAccounts; }
            set
            {
                if (Equals(_selectedAddedAccounts, value))
                {
                    return;
                }
                _selectedAddedAccounts = value;
                OnPropertyChanged(n.cor(-184301119));
            }
        }

        /// <summary>
        /// Extra IP entries beyond the single IPAddress text box. Requests join the non-empty
        /// entries into one UserIpAddr string, each followed by the n.cor(-184317131) text, and
        /// UpdateUI(user, flag) splits a stored UserIpAddr on '|' to refill this list.
        /// </summary>
        ObservableCollection<string> _iPAddressList;
        public ObservableCollection<string> IPAddressList
        {
            get { return _iPAddressList; }
            set
            {
                if (Equals(_iPAddressList, value))
                {
                    return;
                }
                _iPAddressList = value;
                OnPropertyChanged(n.cor(-184354161));
            }
        }
        ObservableCollection<string> _mACAddressList;
        public ObservableCollection<string> MACAddressList
        {
            get { return _mACAddressList; }
            set
            {
                if (Equals(_mACAddressList, value))
                {
                    return;
                }
                _mACAddressList = value;
                OnPropertyChanged(n.cor(-184354157));
            }
        }

        ObservableCollection<string> _selctedMultipleIP;
        public ObservableCollection<string> selctedMultipleIP
        {
            get { return _selctedMultipleIP; }
            set
            {
                if (Equals(_selctedMultipleIP, value))
                {
                    return; 
                }
                _selctedMultipleIP = value;
                OnPropertyChanged(n.cor(-184354138));
            }
        }
        ObservableCollection<string> _selctedMultipleMAC;
        public ObservableCollection<string> selctedMultipleMAC
        {
            get { return _selctedMultipleMAC; }
            set
            {
                if (Equals(_selctedMultipleMAC, value))
                {
                    return; 
                }
                _selctedMultipleMAC = value;
                OnPropertyChanged(n.cor(-184354226));
            }
        }
        string _selectedIP;
        public string selectedIP
        {
            get { return _selectedIP; }
            set
            {
                if (string.Equals(_selectedIP, value, StringComparison.Ordinal))
                {
                    return; 
                }
                _selectedIP = value;
                OnPropertyChanged(n.cor(-184354199));
            }
        }
        string _selectedMAC;
        public string selectedMAC
        {
            get { return _selectedMAC; }
            set
            {
                if (string.Equals(_selectedMAC, value, StringComparison.Ordinal))
                {
                    return; 
                }
                _selectedMAC = value;
                OnPropertyChanged(n.cor(-184354184));
            }
        }

        public List<string> ProductList
        {
            get 
            {
                // Same split as ExchangeList: customer level sees ProductData.StrAllProducts, any
                // other level only the logged-in user's UserProducts. Selections drawn from it are
                // display values that the request builders pass through
                // ExchProd_Data.ConvertProduct before sending.
                if(NorenStores.userData.UserPrivilege == UserPrev.Customer)
                {
                    return ProductData.StrAllProducts;
                }
                else
                {
                    return NorenStores.userData.UserProducts;
                }
            }
        }
        public List<string> OrderTypesList
        {
            get 
            { 
                if(NorenStores.userData.UserPrivilege == UserPrev.Customer)
                {
                    return NorenConstants.StrAllOrderTypes.ToList();
                }
                else
                {
                    return NorenStores.userData.EnabledOrdTypes;
                }
            }
        }
        public ObservableCollection<string> AccessTypesList
        {
            get 
            {
                // Customer level gets the store's branched access-type collection itself; other
                // levels get a new ObservableCollection copied from the limited set on every read,
                // so changes to that copy do not reach the store.
                if(NorenStores.userData.UserPrivilege == UserPrev.Customer)
                {
                    return NorenStores.userData.GetBranchedAccessTypes;
                }
                else
                {
                   return new ObservableCollection<string>(NorenStores.userData.GetBranchedLimitedAccessTypes);
                }
            }
        }

        string _pan;
        public string PanNumber
        {
            get { return _pan; }
            set
            {
                if (string.Equals(_pan, value, StringComparison.Ordinal))
                {
                    return;
                }
                _pan = value;
                OnPropertyChanged(n.cor(-184320986));
            }
        }
        string _address;
        public string Address
        {
            get { return _address; }
            set
            {
                if (string.Equals(_address, value, StringComparison.Ordinal))
                {
                    return;
                }
                _address = value;
                OnPropertyChanged(n.cor(-184354294));
            }
        }
        string _iPAddress;
        public string IPAddress
        {
            get { return _iPAddress; }
            set
            {
                if (string.Equals(_iPAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _iPAddress = value;
                OnPropertyChanged(n.cor(-184354280));
            }
        }
        string _macAddress;
        public string MacAddress
        {
            get { return _macAddress; }
            set
            {
                if (string.Equals(_macAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _macAddress = value;
                OnPropertyChanged(n.cor(-184354264));
            }
        }
        /// <summary>
        /// Default display-precision text from n.cor(-184317514). The same value is restored by
        /// UpdateUI(null), by UpdateUI(user, flag) when the message has no DisplayPrecision, and by
        /// ModifyDealer when the field is blank; AddNewDealer instead sends 0 for a blank field.
        /// </summary>
        string _roundOfPref = n.cor(-184317514);
        public string RoundOfPreference
        {
            get { return _roundOfPref;}
            set
            {
                if (string.Equals(_roundOfPref, value, StringComparison.Ordinal))
                {
                    return; 
                }
                _roundOfPref = value;
                OnPropertyChanged(n.cor(-184354245));
            }
        }
        string _daysOfWarn;
        public string DaysOfWarning
        {
            get { return _daysOfWarn; }
            set
            {
                if (string.Equals(_daysOfWarn, value, StringComparison.Ordinal))
                {
                    return;
                }
                _daysOfWarn = value;
                OnPropertyChanged(n.cor(-184353853));
            }
        }

        bool _resetPassword;
        public bool IsResetPassword
        {
            get { return _resetPassword; }
            set
            {
                if (_resetPassword == value)
                {
                    return; 
                }
                _resetPassword = value;
                OnPropertyChanged(n.cor(-184353833));
            }
        }
        /// <summary>
        /// Chooses between AddNewDealer and ModifyDealer and gates add-only behaviour: the branch
        /// reset in the SelectedBrokerId setter and the two BranchIdText and UserId checks in
        /// ValidateAllControlData. UpdateUI(null) sets it to true, UpdateUI(user, flag) to false.
        /// </summary>
        bool _IsAddUser = true;
        public bool IsAddUser
        {
            get { return _IsAddUser; }
            set
            {
                if (_IsAddUser == value)
                {
                    return;
                }
                _IsAddUser = value;
                OnPropertyChanged(n.cor(-184353795));
            }
        }
        /// <summary>
        /// Makes AddToLocalAccounts and RemoveFromLocalAccounts return at once. UpdateUI(user,
        /// false) sets it and only UpdateUI(null) clears it, so a later UpdateUI(user, true) keeps
        /// whatever value it had.
        /// </summary>
        bool _IsViewUser = false;
        public bool IsViewUser
        {
            get { return _IsViewUser; }
            set
            {
                if (_IsViewUser == value)
                {
                    return;
                }
                _IsViewUser = value;
                OnPropertyChanged(n.cor(-184353907));
            }
        }
        /// <summary>
        /// Read by ValidateAllControlData: when false, one save attempt is refused with the grid
        /// focused, and the flag goes back to true so the next attempt passes this check unless it
        /// is set false again.
        /// </summary>
        bool _IsValidGridRows = true;
        public bool IsValidGridRows
        {
            get { return _IsValidGridRows; }
            set
            {
                if (_IsValidGridRows == value)
                {
                    return;
                }
                _IsValidGridRows = value;
                OnPropertyChanged(n.cor(-184353892));
            }
        }

        UserDetails _userDetails;
        UserDetails UserDetails
        {
            get { return _userDetails; }
            set
            {
                if (Equals(_userDetails, value))
                {
                    return;
                }
                _userDetails = value;
                OnPropertyChanged(n.cor(-184353886));
            }
        }
        /// <summary>
        /// Exchange segment to grid row, one row per segment. AddExchangeObject uses it to update
        /// an existing row in place rather than add a second row for the same segment, and
        /// UpdateUI(user, flag) uses it to skip repeated segments from the message; Dictionary.Add
        /// would throw on a duplicate key.
        /// </summary>
        Dictionary<string, UIUserExchDetails> dictionary = new Dictionary<string, UIUserExchDetails>();

        /// <summary>
        /// Commands are created before the lists; neither step reads dealerDetails, which stays
        /// null until WinLoadActions supplies the window.
        /// </summary>
        public DealerDetailsViewModel()
        {
            InitializeCommands();
            InitializeUIData();
        }

        #region Initial data functions
        public void WinLoadActions(DealerDetails window)
        {
            dealerDetails = window;
        }

        /// <summary>
        /// A double click on a row of the DWC client exchange-segment grid selects that segment,
        /// or drops it when it was selected.
        /// </summary>
        public void UpdateDWCStatusSelections()
        {
            ToggleCurrentRowSelection(dealerDetails?.gridDWCclExchSeg);
        }

        /// <summary>
        /// The same for the SPAN exchange-segment grid.
        /// </summary>
        public void UpdateSPANExchangeSelections()
        {
            ToggleCurrentRowSelection(dealerDetails?.gridSPANExchSeg);
        }

        /// <summary>
        /// Moves the grid's current row into or out of SelectedItems. A null grid, which the
        /// callers pass while no window is set, no current row or a null SelectedItems returns
        /// without change. Example: double-clicking a row that is already selected removes it, and
        /// double-clicking it again adds it back.
        /// </summary>
        private static void ToggleCurrentRowSelection(DevExpress.Xpf.Grid.GridControl grid)
        {
            object row = grid?.CurrentItem;
            if (row == null || grid.SelectedItems == null)
                return;
            if (grid.SelectedItems.Contains(row))
                grid.SelectedItems.Remove(row);
            else
                grid.SelectedItems.Add(row);
        }
        /// <summary>
        /// Each (Action) cast turns the method group into a parameterless delegate for the
        /// RelayCommand constructor. Assigning through the properties raises change notification,
        /// so bindings made before this point still pick up the commands.
        /// </summary>
        public void InitializeCommands()
        {
            cmdClickRefresh = new RelayCommand((Action)CallBack_Refresh);
            cmdClickClear = new RelayCommand((Action)CallBack_Clear);
            cmdClickAddExchDetails = new RelayCommand((Action)CallBack_AddExchDetails);
            cmdClickAddDealer = new RelayCommand((Action)CallBack_AddDealer);
            cmdClickCancel = new RelayCommand((Action)CallBack_Cancel);
            cmdClickAddAccount = new RelayCommand((Action)CallBack_AddAccount);
            cmdClickRemoveAccount = new RelayCommand((Action)CallBack_RemoveAccount);
            cmdAddIPtoList = new RelayCommand((Action)AddIPtoList);
            cmdAddMACtoList = new RelayCommand((Action)AddMACtoList);
            cmdDeleteIPRow = new RelayCommand((Action)DeleteIPRow);
            cmdDeleteMACRow = new RelayCommand((Action)DeleteMACRow);
        }
        /// <summary>
        /// The lists and collections are created once here; the reset paths call Clear on them
        /// instead of assigning new ones, so the instances bound to the grids stay the same for the
        /// life of the view model.
        /// </summary>
        public void InitializeUIData()
        {
            PrivilegeList = new List<string>(NorenConstants.StrUserPrivilege);
            EnabledList = new List<string>(EnabledItems);
            StatusList = new List<string>(customerStatusItems);
            UserTagList = new List<string>(UserTagsItems);
            ExchangeDetailsList = new ObservableCollection<UIUserExchDetails>();
            AddedAccounts = new ObservableCollection<string>();
            SelectedAccounts = new List<string>();
            SelectedAddedAccounts = new List<string>();
            IPAddressList = new ObservableCollection<string>();
            MACAddressList = new ObservableCollection<string>();
            selctedMultipleIP = new ObservableCollection<string>();
            selctedMultipleMAC = new ObservableCollection<string>();
            if (StatusList.Count > 0)
            {
                SelectedStatus = StatusList[0];
            }
        }
        public void HandleBrokerIdPrivilege()
        {
            // With exactly one broker in the store that broker is selected and the combo box
            // locked; with zero or several brokers nothing changes. UpdateUI(null) repeats the
            // same check inline.
            if (BrokerIdList != null)
            {
                if (BrokerIdList.Count == 1)
                {
                    SelectedBrokerId = BrokerIdList[0];
                    EnableBrokerId = false;
                }
            }
        }
        public void HandleBranchIdPrivilege()
        {
            // For a login whose privilege number is at least that of UserPrev.Branch, the first
            // branch of the current broker is written to both BranchIdText and SelectedBranchId
            // and the lookup is locked. SelectedBrokerId has to be set first, because BranchIdList
            // reads the regions of that broker; with no branches nothing changes.
            if ((int)NorenStores.userData.UserPrivilege >= (int)UserPrev.Branch)
            {
                if (BranchIdList != null)
                {
                    if (BranchIdList.Count > 0)
                    {
                        BranchIdText = SelectedBranchId = BranchIdList[0];
                        EnableBranchId = false;
                    }
                }
            }
        }
        /// <summary>
        /// Maps each of the four UserTagsItems display entries to the tag value stored in
        /// UserDetails.UserTag, comparing with string equality; any other text, null included,
        /// returns null.
        /// </summary>
        public string GetUserTag(string text)
        {
            if (text == n.cor(-184354969))
            {
                return n.cor(-184415442);
            }
            else if (text == n.cor(-184354958))
            {
                return n.cor(-184409973);
            }
            else if (text == n.cor(-184355057))
            {
                return n.cor(-184353971);
            }
            else if (text == n.cor(-184355047))
            {
                return n.cor(-184319498);
            }
            return null;
        }
        /// <summary>
        /// Inverse of GetUserTag, used when a user is loaded: each of the four stored tag values
        /// gives back its display entry, and any other tag returns null, which leaves
        /// SelectedUserTag null.
        /// </summary>
        public string GetModifyUserTag(string text)
        {
            if (text == n.cor(-184415442))
            {
                return n.cor(-184354969);
            }
            else if (text == n.cor(-184409973))
            {
                return n.cor(-184354958);
            }
            else if (text == n.cor(-184353971))
            {
                return n.cor(-184355057);
            }
            else if (text == n.cor(-184319498))
            {
                return n.cor(-184355047);
            }
            return null;
        }
        public void GetUserRoles()
        {
            // The reply is handled by NorenUFT_Handler.OnGetRoles rather than by a method of this
            // class; the Refresh command calls only this.
            MilaBex.ReqBroker.SendRequestToGetRoleNames(NorenStores.NorenUFT_Handler.OnGetRoles);
        }
        /// <summary>
        /// Base clear function
        /// </summary>
        public void Clear()
        {
            // Empties both password boxes; ValidateAllControlData also calls it after a password
            // mismatch, and UpdateUI(null) while resetting the form.
            dealerDetails.userPassword.Clear();
            dealerDetails.dealerPass.Clear();
        }
        public void AddExchangeObject()
        {
            // Proceeds only when ValidateExchDetails returns 1. A segment already in the
            // dictionary has its existing row updated through UpdateFrom, so the grid keeps one
            // row per segment; a new segment is appended to both the grid list and the dictionary.
            // The entry fields are cleared afterwards in both cases. Example: adding segment X
            // twice with two expiry dates leaves one X row holding the second date.
            if (ValidateExchDetails() != 1)
            {
                return;
            }
            UIUserExchDetails userExchDetails = new UIUserExchDetails()
            {
                ExchSeg = SelectedExchange,
                ExchUserId = ExchUserId,
                ExchUserInfo = ExchUserInfo,
                ExchExpiryDate = (ulong)new DateTimeOffset(ExpiryDateSelected).ToUnixTimeSeconds(),
                ExchEnabled = SelectedEnableDisable,
                RedCheck = true,
            };

            if (dictionary.ContainsKey(userExchDetails.ExchSeg))
            {
                UIUserExchDetails obj = dictionary[userExchDetails.ExchSeg];
                if (obj != null) { obj.UpdateFrom(userExchDetails); }
            }
            else
            {
                ExchangeDetailsList.Add(userExchDetails);
                dictionary.Add(userExchDetails.ExchSeg, userExchDetails);
            }
            ClearExchDetails();
        }
        /// <summary>
        /// Compares two exchange detail messages over six fields. Because it shares the name
        /// Equals, calls in this class with two UserExchDetails arguments bind to this overload
        /// rather than object.Equals; UserExchDetailsEquality relies on that.
        /// </summary>
        private bool Equals(UserExchDetails e1, UserExchDetails e2)
        {
            if (e1.ExchSeg == e2.ExchSeg && e1.Enable == e2.Enable && e1.ExchExpiryDate == e2.ExchExpiryDate
                && e1.ExchUserId == e2.ExchUserId && e1.ExchUserInfo == e2.ExchUserInfo && e1.RedCheck == e2.RedCheck)
            {
                return true;
            }
            return false;
        }
        public void AddDealerObject()
        {
            // Save entry point: nothing is sent unless ValidateAllControlData returns 1, and
            // IsAddUser then picks the full add request or the modify request.
            if (ValidateAllControlData() != 1)
            {
                return;
            }
            if (IsAddUser)
            {
                AddNewDealer();
            }
            else
            {
                ModifyDealer();
            }
        }
        void AddNewDealer()
        {
            // Builds a complete UserDetails from the form fields and the window's grids and sends
            // it with SendAddUser; the reply comes back to UpdateResponseReceived. Optional
            // numeric and text fields are set only when their text is not empty.
            UserDetails user = new UserDetails();
            try
            {
                // CreationDate is the current time in Unix seconds; any exception here is
                // swallowed and leaves the field unset.
                long val = new DateTimeOffset(DateTime.Now).ToUnixTimeSeconds();
                user.CreationDate = (ulong)val;
            }
            catch { }
            user.BrokerId = SelectedBrokerId;
            if (string.IsNullOrEmpty(BranchIdText) || string.IsNullOrWhiteSpace(BranchIdText))
            {
                user.Region = SelectedBranchId;
            }
            else
            {
                user.Region = BranchIdText;
            }
            user.UserId = UserId;
            user.UserName = UserName;
            user.EmailId = EmailId;
            user.PanNum = PanNumber;
            user.Addr = Address;
            user.UserIpAddr = IPAddress;
            // The typed IP text goes first, followed by the n.cor(-184317131) text; entries from
            // IPAddressList are appended further down in the same form. Example: typed a and list
            // [b] gives a, suffix, b, suffix.
            if(!string.IsNullOrEmpty(IPAddress))
            {
                user.UserIpAddr += n.cor(-184317131);
            }
            user.UserMacAddr = MacAddress;
            if (!string.IsNullOrEmpty(MacAddress))
            {
                user.UserMacAddr += n.cor(-184317131);
            }
            if (!string.IsNullOrEmpty(MobileNo))
            {
                // UFT_Convertor parses the mobile and count texts; an empty field leaves MobNum or
                // MaxContractSub unset in the request.
                user.MobNum = MilaBex.UFT_Convertor.GetULongValue(MobileNo);
            }
            if (!string.IsNullOrEmpty(MWCount))
            {
                user.MaxContractSub = MilaBex.UFT_Convertor.GetUIntValue(MWCount);
            }
            if (!string.IsNullOrEmpty(SelectedUserTag))
            {
                user.UserTag = GetUserTag(SelectedUserTag); 
            }
            if (!string.IsNullOrEmpty(Remarks))
            {
                user.Remarks = Remarks;
            }
            try
            {
                // A null DOBSelected gives null through the ?. operator; any exception from
                // formatting is swallowed and leaves Dob unset.
                user.Dob = DOBSelected?.ToString(n.cor(-184353979));
            }
            catch { }
            user.PasswordReset = IsResetPassword;
            // A password goes out only when no reset is requested and the dealerPass box is not
            // blank; it is passed through AesGcm256.AES_ENCRYPT with UserId as the second
            // argument.
            if (!IsResetPassword)
            {
                if (!string.IsNullOrEmpty(dealerDetails.dealerPass.Password()) && !string.IsNullOrWhiteSpace(dealerDetails.dealerPass.Password()))
                {
                    user.LoginPassword = AesGcm256.AES_ENCRYPT(dealerDetails.dealerPass.Password(), UserId);
                }
            }

            if (string.IsNullOrWhiteSpace(RoundOfPreference))
                user.DisplayPrecision = 0;
            else
                user.DisplayPrecision = MilaBex.UFT_Convertor.GetUIntValue(RoundOfPreference);

            user.AcctOverview = IsCheckedAccountOverview;
            user.UserAccessGrp = SelectedRole;
            user.AcctOverview = IsAccOviewEnbl;
            user.ViewOnly = IsViewOnly;
            user.RedSuperUser = IsCheckedAutoSqrOffUser;
            user.PropOrdFlag = IsCheckedProOrders;
            // The privilege number is the list position plus one, e.g. index 0 gives privilege 1.
            user.UserPrivilege = (uint)(SelectedPrivilegeIndex + 1);
            user.AcctIds.AddRange(AddedAccounts);

            // Grid selections hold display values; ConvertProduct with UFTDataForm.Products maps
            // each to the value sent in Products, and a value that maps to empty is dropped.
            // UpdateUI(user, flag) runs the reverse mapping with UFTDataForm.Tokens.
            foreach (var item in dealerDetails.exchangeTokenGrid.SelectedItems)
            {
                string exchtoken = ExchProd_Data.ConvertProduct(item.ToString(), UFTDataForm.Products);
                if (!string.IsNullOrEmpty(exchtoken))
                {
                    user.Products.Add(exchtoken);
                }
            }
            foreach (var item in dealerDetails.orderTypesGrid.SelectedItems)
            {
                user.UserOrdTypes.Add(item.ToString());
            }
            // One grid entry, n.cor(-184353964), is stored under the access type
            // n.cor(-184353951), and UpdateUI(user, flag) maps it back. The Contains checks keep
            // each access type once even when two grid entries map to the same value.
            foreach (var item in dealerDetails.accessTypesGrid.SelectedItems)
            {
                if (item.ToString() == n.cor(-184353964))
                {
                    if (!user.UserAccessTypes.Contains(n.cor(-184353951)))
                    {
                        user.UserAccessTypes.Add(n.cor(-184353951));
                    }
                }
                else
                {
                    if (!user.UserAccessTypes.Contains(item.ToString()))
                    {
                        user.UserAccessTypes.Add(item.ToString());
                    }
                }
            }
            user.Status = SelectedStatus;
            // Each grid row is converted with GetUserExchDetails; ValidateAllControlData has
            // already run ValidateExchUserInfo on the non-null rows before this point.
            foreach (var item in ExchangeDetailsList)
            {
                user.UserExchDetails.Add(item.GetUserExchDetails(item));
            }
            if (IPAddressList.Count > 0)
            {
                foreach (var item in IPAddressList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        user.UserIpAddr = user.UserIpAddr + item + n.cor(-184317131);
                    }
                }
                user.UserIpAddr.TrimEnd('|');
            }
            if (MACAddressList.Count > 0)
            {
                foreach (var item in MACAddressList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        user.UserMacAddr = user.UserMacAddr + item + n.cor(-184317131);
                    }
                }
                user.UserMacAddr.TrimEnd('|');
            }
            // The add reply is handled by UpdateResponseReceived in this class, while
            // ModifyDealer's reply goes to NorenUFT_Handler.OnUserSaveResponse.
            MilaBex.ReqBroker.SendAddUser(user, UpdateResponseReceived);
        }
        void ModifyDealer()
        {
            // The request starts empty apart from UserId. Each scalar field is handed to
            // UFT_Helper.SetValueIfChanged with the loaded user's value, the form value and a
            // lambda that writes the request field. With the UserDetails property still null, the
            // first comparison throws, so UpdateUI(user, flag) has to run before a modify. The
            // request goes out with SendModifyUser at the end.
            UserDetails user = new UserDetails();
            user.UserId = UserId;
            UFT_Helper.SetValueIfChanged<string>(UserDetails.UserName, UserName, (x) => { user.UserName = x; });
            UFT_Helper.SetValueIfChanged<string>(UserDetails.EmailId, EmailId, (x) => { user.EmailId = x; });
            UFT_Helper.SetValueIfChanged<string>(UserDetails.PanNum, PanNumber, (x) => { user.PanNum = x; });
            UFT_Helper.SetValueIfChanged<string>(UserDetails.Addr, Address, (x) => { user.Addr = x; });
            if (!string.IsNullOrEmpty(MobileNo)) UFT_Helper.SetValueIfChanged<ulong>(UserDetails.MobNum, MilaBex.UFT_Convertor.GetULongValue(MobileNo), (x) => { user.MobNum = x; });
            // An empty MWCount sends MaxContractSub 0 directly, without a comparison with the
            // loaded value.
            if (!string.IsNullOrEmpty(MWCount))
                UFT_Helper.SetValueIfChanged<uint>(UserDetails.MaxContractSub, MilaBex.UFT_Convertor.GetUIntValue(MWCount),
                    (x) => { user.MaxContractSub = x; });
            else { user.MaxContractSub = 0; }
            try
            {
                string dOB = DOBSelected?.ToString(n.cor(-184353979));
                UFT_Helper.SetValueIfChanged<string>(UserDetails.Dob, dOB, (x) => { user.Dob = x; });
            }
            catch { }
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.PasswordReset, IsResetPassword, (x) => { user.PasswordReset = x; });
            if (!IsResetPassword)
            {
                if (!string.IsNullOrEmpty(dealerDetails.dealerPass.Password()) && !string.IsNullOrWhiteSpace(dealerDetails.dealerPass.Password()))
                {
                    user.LoginPassword = AesGcm256.AES_ENCRYPT(dealerDetails.dealerPass.Password(), this.UserId);
                }
            }
            // A blank precision is replaced with the default text and written back to the
            // property, so the form shows it as well, before it is parsed and compared.
            if (string.IsNullOrWhiteSpace(RoundOfPreference))
                RoundOfPreference = n.cor(-184317514);
            UFT_Helper.SetValueIfChanged<uint>(UserDetails.DisplayPrecision, MilaBex.UFT_Convertor.GetUIntValue(RoundOfPreference), (x) => { user.DisplayPrecision = x; });
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.AcctOverview, IsCheckedAccountOverview, (x) => { user.AcctOverview = x; });
            UFT_Helper.SetValueIfChanged<string>(UserDetails.UserAccessGrp, SelectedRole, (x) => { user.UserAccessGrp = x; });
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.AcctOverview, IsAccOviewEnbl, (x) => { user.AcctOverview = x; });
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.ViewOnly, IsViewOnly, (x) => { user.ViewOnly = x; });
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.RedSuperUser, IsCheckedAutoSqrOffUser, (x) => { user.RedSuperUser = x; });
            UFT_Helper.SetValueIfChanged<bool>(UserDetails.PropOrdFlag, IsCheckedProOrders, (x) => { user.PropOrdFlag = x; });
            UFT_Helper.SetValueIfChanged<uint>(UserDetails.UserPrivilege, (uint)(SelectedPrivilegeIndex + 1), (x) => { user.UserPrivilege = x; });
            // Account, product, order-type and access-type lists are compared with
            // UFT_Helper.UnorderedEqual and sent in full when a difference is reported. An emptied
            // list sends the single entry n.cor(-184315813) instead, so the request still carries
            // a value for that list. Example: loaded accounts [A] and an empty AddedAccounts give
            // only that entry in AcctIds.
            if (!UFT_Helper.UnorderedEqual(UserDetails.AcctIds.ToList(), AddedAccounts.ToList()))
            {
                if (AddedAccounts.Count == 0)
                {
                    user.AcctIds.Add(n.cor(-184315813));
                }
                else
                {
                    user.AcctIds.AddRange(AddedAccounts);
                }
            }

            List<string> tokensList = new List<string>();
            // Products are collected in the same converted form as in AddNewDealer before the
            // comparison, so the comparison sees the values that would be sent rather than display
            // values.
            foreach (var item in dealerDetails.exchangeTokenGrid.SelectedItems)
            {
                string exchToken = ExchProd_Data.ConvertProduct(item.ToString(), UFTDataForm.Products);
                if (!string.IsNullOrEmpty(exchToken))
                {
                    tokensList.Add(exchToken);
                }
            }
            if (!UFT_Helper.UnorderedEqual(UserDetails.Products.ToList(), tokensList))
            {
                if (tokensList.Count == 0)
                {
                    user.Products.Add(n.cor(-184315813));
                }
                else
                {
                    user.Products.AddRange(tokensList);
                }
            }

            List<string> ordTypesList = new List<string>();
            foreach (var item in dealerDetails.orderTypesGrid.SelectedItems)
            {
                ordTypesList.Add(item.ToString());
            }
            if (!UFT_Helper.UnorderedEqual(UserDetails.UserOrdTypes.ToList(), ordTypesList))
            {
                if (ordTypesList.Count == 0)
                {
                    user.UserOrdTypes.Add(n.cor(-184315813));
                }
                else
                {
                    user.UserOrdTypes.AddRange(ordTypesList);
                }
            }

            List<string> AccessTypesList = new List<string>();
            // The same access-type mapping as in AddNewDealer, collected into a local list that is
            // compared with the loaded user's UserAccessTypes.
            foreach (var item in dealerDetails.accessTypesGrid.SelectedItems)
            {
                if (item.ToString() == n.cor(-184353964))
                {
                    if (!user.UserAccessTypes.Contains(n.cor(-184353951)))
                    {
                        AccessTypesList.Add(n.cor(-184353951));
                    }
                }
                else
                {
                    if (!user.UserAccessTypes.Contains(item.ToString()))
                    {
                        AccessTypesList.Add(item.ToString());
                    }
                }
            }
            if (!UFT_Helper.UnorderedEqual(UserDetails.UserAccessTypes.ToList(), AccessTypesList))
            {
                if (AccessTypesList.Count == 0)
                {
                    user.UserAccessTypes.Add(n.cor(-184315813));
                }
                else
                {
                    user.UserAccessTypes.AddRange(AccessTypesList);
                }
            }

            // The bool returned by SetValueIfChanged gates the reset: when it returns true for the
            // status and the new status is the first customerStatusItems entry, LastAttemptCount 0
            // is sent too.
            if (UFT_Helper.SetValueIfChanged<string>(UserDetails.Status, SelectedStatus, (x) => { user.Status = x; }))
            {
                if (SelectedStatus == n.cor(-184358700))
                {
                    user.LastAttemptCount = 0;
                }
            }
            // Exchange rows are converted, then compared with the loaded user's rows by
            // UserExchDetailsEquality; any difference sends the whole new list.
            List<UserExchDetails> userExchDetailsLst = new List<UserExchDetails>();
            foreach (var item in ExchangeDetailsList)
            {
                userExchDetailsLst.Add(item.GetUserExchDetails(item));
            }
            if (!UserExchDetailsEquality(UserDetails.UserExchDetails.ToList(), userExchDetailsLst))
            {
                user.UserExchDetails.AddRange(userExchDetailsLst);
            }

            // Tag and remarks are set on the request without a comparison with the loaded user, so
            // Remarks is sent on every modify.
            if (!string.IsNullOrEmpty(SelectedUserTag))
            {
                user.UserTag = GetUserTag(SelectedUserTag);
            }
            user.Remarks = Remarks;
            /*Compare ip address list */
            string ipAddressUserD = string.Empty;
            // IP entries are joined as in AddNewDealer, but here the typed IPAddress comes last:
            // with no list entries it is used alone without the suffix, otherwise it is appended
            // with the suffix. Example: list [a, b] and typed c give a, b and c each followed by
            // the suffix; an empty list and typed c give just c.
            if (IPAddressList.Count > 0)
            {
                foreach (var item in IPAddressList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        ipAddressUserD = ipAddressUserD + item + n.cor(-184317131);
                    }
                }
                ipAddressUserD.TrimEnd('|');
            }
            if (!string.IsNullOrEmpty(IPAddress))
            {
                ipAddressUserD = string.IsNullOrEmpty(ipAddressUserD) ? IPAddress : ipAddressUserD + IPAddress + n.cor(-184317131);
            }
            UFT_Helper.SetValueIfChanged<string>(UserDetails.UserIpAddr, ipAddressUserD, (x) => { user.UserIpAddr = x; });

            /*Compare mac address list */
            string macAddressUserD = string.Empty;
            // MAC entries and the typed MacAddress are joined and compared the same way as the IP
            // entries above.
            if (MACAddressList.Count > 0)
            {
                foreach (var item in MACAddressList)
                {
                    if (!string.IsNullOrEmpty(item))
                    {
                        macAddressUserD = macAddressUserD + item + n.cor(-184317131);
                    }
                }
                macAddressUserD.TrimEnd('|');
            }
            if (!string.IsNullOrEmpty(MacAddress))
            {
                macAddressUserD = string.IsNullOrEmpty(macAddressUserD) ? MacAddress : macAddressUserD + MacAddress + n.cor(-184317131);
            }
            UFT_Helper.SetValueIfChanged<string>(UserDetails.UserMacAddr, macAddressUserD, (x) => { user.UserMacAddr = x; });

            /* Make modify functional call*/
            MilaBex.ReqBroker.SendModifyUser(NorenStores.NorenUFT_Handler.OnUserSaveResponse, user, n.cor(-184353924));
        }
        public void CallBack_Cancel()
        {
            // Closes the window without sending a request.
            dealerDetails.Close();
        }
        public void AddToLocalAccounts()
        {
            // Appends each selected account not already present, so repeated clicks add no
            // duplicates; does nothing in view mode.
            if (IsViewUser)
            {
                return;
            }
            foreach (var item in SelectedAccounts)
            {
                if (!AddedAccounts.Contains(item))
                {
                    AddedAccounts.Add(item);
                }
            }
        }
        public void AddIPtoList()
        {
            // Adds the typed IP when it is not empty and empties the box either way, so a blank
            // entry only clears it. Duplicates are not checked, so the same address can appear
            // twice in the list.
            if (!string.IsNullOrEmpty(IPAddress))
            {
                IPAddressList.Add(IPAddress);
            }
            IPAddress = string.Empty;
        }
        public void AddMACtoList()
        {
            if (!string.IsNullOrEmpty(MacAddress))
            {
                MACAddressList.Add(MacAddress);
            }
            MacAddress = string.Empty;
        }
        public void DeleteIPRow()
        {
            // The selected rows are copied to strings before removal, because removing from
            // IPAddressList changes the grid those SelectedItems belong to. Remove drops the first
            // equal entry only, so one selected row of a repeated address removes one copy.
            if (dealerDetails.tokenGrid_IP0.SelectedItems.Count >= 1)
            {
                ObservableCollection<string> addList = new ObservableCollection<string>();
                foreach (var item in dealerDetails.tokenGrid_IP0.SelectedItems)
                {
                    addList.Add(item.ToString());
                }
                foreach (var item in addList)
                {
                    if (IPAddressList.Contains(item))
                    {
                        IPAddressList.Remove(item);
                    }
                }
            }
        }
        public void DeleteMACRow()
        {
            // Same two-pass removal for the MAC grid and MACAddressList.
            if (dealerDetails.tokenGrid_MAC0.SelectedItems.Count >= 1)
            {
                ObservableCollection<string> addList = new ObservableCollection<string>();
                foreach (var item in dealerDetails.tokenGrid_MAC0.SelectedItems)
                {
                    addList.Add(item.ToString());
                }
                foreach (var item in addList)
                {
                    if (MACAddressList.Contains(item))
                    {
                        MACAddressList.Remove(item);
                    }
                }
            }
        }

        public void RemoveFromLocalAccounts()
        {
            if (IsViewUser)
            {
                return;
            }
            // Works on a copy of SelectedAddedAccounts, so the loop does not run over the
            // selection while AddedAccounts shrinks; does nothing in view mode.
            List<string> removeList = new List<string>(SelectedAddedAccounts);
            foreach (var item in removeList)
            {
                AddedAccounts.Remove(item);
            }
        }
        public void CallBack_Save()
        {
            // Called from UpdateResponseReceived after a successful add reply: shows an info box,
            // logs the same message as outgoing and closes the window.
            UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184315821), n.cor(-184354037), IconType.Info);
            UFT_Helper.ShowLogMessage(n.cor(-184354037), n.cor(-184315367), LogMsgType.Outgoing);
            dealerDetails.Close();
        }
        public void CallBack_Cancel_Save()
        {
            // The same dialog, log and close sequence, with a different message text.
            UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184315821), n.cor(-184354005), IconType.Info);
            UFT_Helper.ShowLogMessage(n.cor(-184354005), n.cor(-184315367), LogMsgType.Outgoing);
            dealerDetails.Close();
        }

        #endregion
        #region Validation Function
        public int ValidateAllControlData()
        {
            // Checks the form in a fixed order and stops at the first failure, focusing the
            // control at fault and, in most cases, showing a warning; the int result is compared
            // with 1 by AddDealerObject. The order decides which problem the user hears of first,
            // e.g. a missing broker is reported before a missing user id.
            if (string.IsNullOrEmpty(SelectedBrokerId) || string.IsNullOrWhiteSpace(SelectedBrokerId))
            {
                dealerDetails.brokerComboBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184315866), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // The branch check passes when either SelectedBranchId or BranchIdText holds a
            // non-blank value.
            if (string.IsNullOrEmpty(SelectedBranchId) || string.IsNullOrWhiteSpace(SelectedBranchId))
            {
                if(string.IsNullOrEmpty(BranchIdText) || string.IsNullOrWhiteSpace(BranchIdText))
                {
                    dealerDetails.branchIdSearchLookUp.Focus();
                    UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184315449), IconType.Warn);
                    return (int)UFTStatus.Failed;
                }
            }
            // Add mode only: a typed branch that is not in BranchIdList and contains
            // n.cor(-184318481) is refused.
            if (IsAddUser && !BranchIdList.Contains(BranchIdText) && BranchIdText.Contains(n.cor(-184318481)))
            {
                dealerDetails.branchIdSearchLookUp.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184315420), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(UserId) || string.IsNullOrWhiteSpace(UserId))
            {
                dealerDetails.userId_TextBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354614), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // Add mode only: a user id containing that same text is refused; in edit mode the
            // loaded user id is not checked this way.
            if(IsAddUser && UserId.Contains(n.cor(-184318481)))
            {
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354604), IconType.Warn);
                dealerDetails.userId_TextBox.Focus();
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(UserName) || string.IsNullOrWhiteSpace(UserName))
            {
                dealerDetails.userName_TextBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354573), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(EmailId) || string.IsNullOrWhiteSpace(EmailId))
            {
                dealerDetails.emailId_TextBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184315614), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(SelectedPrivilege) || string.IsNullOrWhiteSpace(SelectedPrivilege))
            {
                dealerDetails.selectPrivilegeComboBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354657), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // Rank check on privilege numbers: a login whose number is greater than the chosen one
            // (index + 1) may not assign it. Example: login privilege 2 with index 0 (privilege 1)
            // fails, index 1 passes. This message box gets null rather than the window as its
            // owner.
            if((int)NorenStores.userData.UserPrivilege > (SelectedPrivilegeIndex + 1))
            {
                dealerDetails.selectPrivilegeComboBox.Focus();
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985),
                    n.cor(-184354625), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(SelectedRole) || string.IsNullOrWhiteSpace(SelectedRole))
            {
                dealerDetails.selectRoleComboBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354712), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // With DOBSelected null the lifted comparison is false, so a missing date passes this
            // check and is caught by the next one.
            if (DOBSelected > DateTime.Today)
            {
                dealerDetails.dOB_DatePicker.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354699), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (DOBSelected == null || !UFT_Helper.IsValidDate(dealerDetails.dOB_DatePicker))
            {
                dealerDetails.dOB_DatePicker.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354358), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // Age check on the picker's date: a birth date later than the same calendar day 18
            // years ago fails, one on or before it passes.
            if (dealerDetails.dOB_DatePicker.SelectedDate > DateTime.Today.AddYears(-18))
            {
                dealerDetails.dOB_DatePicker.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354322), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            // The two password boxes must match; empty matches empty, so both left blank pass and
            // no password is sent. On a mismatch both boxes are emptied.
            if (dealerDetails.userPassword.Password() != dealerDetails.dealerPass.Password())
            {
                dealerDetails.userPassword.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354408), IconType.Warn);
                Clear();
                return (int)UFTStatus.Failed;
            }
            if (!IsValidGridRows)
            {
                dealerDetails.exchDetailsGrid.Focus();
                IsValidGridRows = true;
                return (int)UFTStatus.Failed;
            }
            // Each non-null row's ExchUserInfo is checked against its segment with DataValidator;
            // the first failing row is selected and focused, and no message is shown from here.
            foreach (var item in ExchangeDetailsList)
            {
                if (item != null)
                {
                    if (!DataValidator.ValidateExchUserInfo(item.ExchSeg, item.ExchUserInfo))
                    {
                        dealerDetails.exchDetailsGrid.SelectedItem = item;
                        dealerDetails.exchDetailsGrid.Focus();
                        return (int)UFTStatus.Failed;
                    }
                }
            }
            return (int)UFTStatus.Success;
        }
        public int ValidateExchDetails()
        {
            // Checks the exchange entry fields in order: segment, enable choice, expiry not before
            // today, user info present, then DataValidator.ValidateExchUserInfo for that segment.
            // Only the last failure focuses the field without showing a message here.
            if (string.IsNullOrEmpty(SelectedExchange) || string.IsNullOrWhiteSpace(SelectedExchange))
            {
                dealerDetails.expListSearchLookUp.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184314340), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(SelectedEnableDisable) || string.IsNullOrWhiteSpace(SelectedEnableDisable))
            {
                dealerDetails.enableDisableComboBox.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184314308), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (ExpiryDateSelected < DateTime.Today)
            {
                dealerDetails.expDateDatePicker.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354496), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if (string.IsNullOrEmpty(ExchUserInfo) || string.IsNullOrWhiteSpace(ExchUserInfo))
            {
                dealerDetails.expUserInfo.Focus();
                UFT_Helper.ShowMessageBox(dealerDetails, n.cor(-184319985), n.cor(-184354447), IconType.Warn);
                return (int)UFTStatus.Failed;
            }
            if(DataValidator.ValidateExchUserInfo(SelectedExchange, ExchUserInfo))
            {
                return (int)UFTStatus.Success;
            }
            dealerDetails.expUserInfo.Focus();
            return (int)UFTStatus.Failed;
        }
        #endregion
        #region Update Functions
        public void UpdateUI(UserDetails userDetails)
        {
            // Resets the form for a new entry; the argument is only tested for null, and with null
            // and exactly one broker that broker is preselected and locked. IsAddUser is set
            // first, so the broker setter clears the branch text and reloads regions; the broker
            // goes to null before the single-broker pick, so the setter sees a change.
            IsAddUser = true;
            IsViewUser = false;
            dealerDetails.brokerComboBox.SelectedIndex = -1;
            SelectedBrokerId = null;
            EnableBrokerId = true;
            if (userDetails == null)
            {
                if (BrokerIdList != null)
                {
                    if (BrokerIdList.Count == 1)
                    {
                        SelectedBrokerId = BrokerIdList[0];
                        EnableBrokerId = false;
                    }
                }
            }
            // Branch fields are reset after the broker, and HandleBranchIdPrivilege may fill them
            // again for branch-level logins; it reads the regions of the broker just set.
            dealerDetails.branchIdSearchLookUp.SelectedIndex = -1;
            BranchIdText = null;
            SelectedBranchId = null;
            EnableBranchId = true;
            HandleBranchIdPrivilege();
            // Index -1 clears the privilege selection, and SelectedPrivilege null makes validation
            // demand a new choice.
            SelectedPrivilegeIndex = -1;
            SelectedPrivilege = null;
            dealerDetails.selectRoleComboBox.SelectedIndex = -1;
            SelectedRole = null;
            UserId = null;
            UserName = null;
            EmailId = null;
            DOBSelected = null;
            MobileNo = null;
            MWCount = null;
            IsCheckedAccountOverview = false;
            IsCheckedAutoSqrOffUser = false;
            IsCheckedProOrders = false;
            IsAccOviewEnbl = false;
            IsViewOnly = false;
            IsResetPassword = false;
            Clear();

            // The grid list and the segment dictionary are cleared together, so AddExchangeObject
            // starts with no known segments.
            ExchangeDetailsList.Clear();
            dictionary.Clear();
            dealerDetails.accessTypesGrid.SelectedItems.Clear();
            // The access-types grid starts with the single preselected entry n.cor(-184317505).
            dealerDetails.accessTypesGrid.SelectedItems.Add(n.cor(-184317505));
            dealerDetails.exchangeTokenGrid.SelectedItems.Clear();
            dealerDetails.orderTypesGrid.SelectedItems.Clear();

            if (StatusList.Count > 0)
            {
                SelectedStatus = StatusList[0];
            }
            //Extra not UI controls
            Address = null;
            IPAddress = string.Empty;
            MacAddress = string.Empty;
            IPAddressList.Clear();
            MACAddressList.Clear();
            SelectedUserTag = null;
            Remarks = null;
            PanNumber = null;
            RoundOfPreference = n.cor(-184317514);
            DaysOfWarning = null;
            //for account details components
            AddedAccounts.Clear();
            SelectedAccounts.Clear();
            ClearExchDetails();
            //tabcntrol
            dealerDetails.tabDealerDetails.SelectedIndex = 0;
        }
        /// <summary>
        /// Empties the exchange entry controls after each added row and on reset; the expiry date
        /// goes back to the current time, so the default passes the "not before today" check.
        /// </summary>
        public void ClearExchDetails()
        {
            dealerDetails.expListSearchLookUp.SelectedIndex = -1;
            SelectedExchange = null;
            dealerDetails.enableDisableComboBox.SelectedIndex = -1;
            SelectedEnableDisable = null;
            ExpiryDateSelected = DateTime.Now;
            ExchUserId = null;
            ExchUserInfo = null;
        }
        public void UpdateUI(UserDetails userDetails, bool IsAddDealer)
        {
            // Loads an existing user for editing or, when IsAddDealer is false, for viewing.
            // IsAddUser is cleared before SelectedBrokerId is set, so the broker setter leaves
            // BranchIdText alone and the stored region set just after stays. Only the IP and MAC
            // lists and the access-type selection are emptied here; the grid rows, segment
            // dictionary, accounts and other grid selections are emptied only by UpdateUI(null),
            // so loaded values are added to what those already hold.
            MACAddressList.Clear();
            IPAddressList.Clear();
            IsAddUser = false;
            if (!IsAddDealer)
            {
                IsViewUser = true;
            }
            UserDetails = userDetails;
            SelectedBrokerId = userDetails.BrokerId;
            UserId = userDetails.UserId;
            UserName = userDetails.UserName;
            BranchIdText = userDetails.Region;
            EmailId = userDetails.EmailId;
            SelectedRole = userDetails.UserAccessGrp;
            if (!string.IsNullOrEmpty(userDetails.Remarks))
            {
                Remarks = userDetails.Remarks;
            }
            // The stored privilege number minus one indexes StrUserPrivilege; a value of 0 or one
            // past the list throws, and the catch keeps the previous selection. Example: privilege
            // 3 selects entry 2 and index 2.
            try
            {
                SelectedPrivilege = NorenConstants.StrUserPrivilege[(int)userDetails.UserPrivilege - 1];
                SelectedPrivilegeIndex = (int)userDetails.UserPrivilege - 1;
            }
            catch { }
            IsCheckedAccountOverview = userDetails.AcctOverview;
            IsCheckedProOrders = userDetails.PropOrdFlag;
            IsCheckedAutoSqrOffUser = userDetails.RedSuperUser;
            IsAccOviewEnbl = userDetails.AcctOverview;
            IsViewOnly = userDetails.ViewOnly;
            IsResetPassword = userDetails.PasswordReset;
            // MobNum 0 is shown as empty text, so an unset number does not appear as 0.
            if(userDetails.MobNum != 0)
            {
                MobileNo = userDetails.MobNum.ToString();
            }
            else
            {
                MobileNo = string.Empty;
            }
            // MaxContractSub is always shown as text, so an unset count appears as 0.
            MWCount = userDetails.MaxContractSub.ToString();
            // A date string that does not convert gives null, and DOBSelected then keeps its
            // previous value.
            DateTime? val = MilaBex.UFT_Convertor.ConvertStringToDateTime(userDetails.Dob);
            if (val != null)
            {
                DOBSelected = val.Value;
            }
            PanNumber = userDetails.PanNum;
            Address = userDetails.Addr;
            // The stored string is split on '|' and empty pieces are skipped. Example: "a|b|"
            // gives a and b; a string made only of '|' characters fails the TrimEnd test and adds
            // nothing.
            if(!string.IsNullOrEmpty(userDetails.UserIpAddr.TrimEnd('|')))
            {
                var ipAdd = userDetails.UserIpAddr.Split('|');
                foreach (var item in ipAdd)
                {
                    if(!string.IsNullOrEmpty(item))
                    {
                        IPAddressList.Add(item);
                    }
                }
            }
            if(!string.IsNullOrEmpty(userDetails.UserMacAddr.TrimEnd('|')))
            {
                var macAdd = userDetails.UserMacAddr.Split('|');
                foreach (var item in macAdd)
                {
                    if(!string.IsNullOrEmpty(item))
                    {
                        MACAddressList.Add(item);
                    }
                }
            }
            // Uses the protobuf-net ShouldSerialize pattern to tell whether the optional
            // DisplayPrecision is present; without it the default text is shown.
            if(userDetails.ShouldSerializeDisplayPrecision())
            {
                RoundOfPreference = userDetails.DisplayPrecision.ToString();
            }
            else
            {
                RoundOfPreference = n.cor(-184317514);
            }
            if (!string.IsNullOrEmpty(userDetails.UserTag))
            {
                SelectedUserTag = GetModifyUserTag(userDetails.UserTag);
            }
            foreach (var item in userDetails.UserOrdTypes)
            {
                // Each non-blank stored order type is added to the grid selection once.
                if(!string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item))
                {
                    if(!dealerDetails.orderTypesGrid.SelectedItems.Contains(item))
                    {
                        dealerDetails.orderTypesGrid.SelectedItems.Add(item);
                    }
                }
            }
            dealerDetails.accessTypesGrid.SelectedItems.Clear();

            // RevertToPreviousAccessTypes is called on the store's limited and branched
            // access-type sets before the selection is rebuilt from the stored types.
            NorenStores.userData.RevertToPreviousAccessTypes(NorenStores.userData.GetBranchedLimitedAccessTypes,
                ref NorenStores.userData.GetBranchedAccessTypes);

            foreach (var item in userDetails.UserAccessTypes)
            {
                if(!string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item))
                {
                    // Reverse of the mapping in the request builders: the stored type
                    // n.cor(-184353951) selects the grid entry n.cor(-184353964).
                    if (item == n.cor(-184353951))
                    {
                        if (!dealerDetails.accessTypesGrid.SelectedItems.Contains(n.cor(-184353964)))
                        {
                            dealerDetails.accessTypesGrid.SelectedItems.Add(n.cor(-184353964));
                        }
                    }
                    else
                    {
                        if (!dealerDetails.accessTypesGrid.SelectedItems.Contains(item))
                        {
                            dealerDetails.accessTypesGrid.SelectedItems.Add(item);
                        }
                    }
                }   
            }
            foreach (var item in userDetails.Products)
            {
                // Stored product values are converted back to grid display values with
                // UFTDataForm.Tokens; values that convert to blank are not selected.
                string exchToken = ExchProd_Data.ConvertProduct(item, UFTDataForm.Tokens);
                if(!string.IsNullOrEmpty(exchToken) && !string.IsNullOrWhiteSpace(exchToken))
                {
                    if(!dealerDetails.exchangeTokenGrid.SelectedItems.Contains(exchToken))
                    {
                        dealerDetails.exchangeTokenGrid.SelectedItems.Add(exchToken);
                    }
                }
            }
            // The stored status text is assigned as it is; ModifyDealer later compares the form's
            // status with it.
            SelectedStatus = userDetails.Status;
            foreach (var item in userDetails.AcctIds)
            {
                if(!string.IsNullOrEmpty(item) && !string.IsNullOrWhiteSpace(item))
                {
                    AddedAccounts.Add(item);
                }
            }
            foreach (var item in userDetails.UserExchDetails)
            {
                // Each message row becomes a UIUserExchDetails; a segment already in the
                // dictionary is skipped, and a row whose construction throws is dropped without a
                // message.
                if(item != null)
                {
                    UIUserExchDetails userExchDetails;
                    try
                    {
                        userExchDetails = new UIUserExchDetails(item);
                        if (!dictionary.ContainsKey(userExchDetails.ExchSeg))
                        {
                            ExchangeDetailsList.Add(userExchDetails);
                            dictionary.Add(item.ExchSeg, userExchDetails);
                        }
                    }
                    catch  {}
                }
            }
        }
        #endregion
        #region Common Function
        void CallBack_Refresh()
        {
            // Refresh only re-requests the role names.
            GetUserRoles();
        }
        void CallBack_Clear()
        {
            Clear();
        }
        void CallBack_AddExchDetails()
        {
            AddExchangeObject();
        }
        void CallBack_AddDealer()
        {
            AddDealerObject();
        }
        void CallBack_AddAccount()
        {
            AddToLocalAccounts();
        }
        void CallBack_RemoveAccount()
        {
            RemoveFromLocalAccounts();
        }
        public void UpdateResponseReceived(IExtensible extensible, bool blnSucess, byte[] propertyID, byte[] postedData)
        {
            // Invoke runs the body on the UI thread and waits for it, since CallBack_Save shows a
            // dialog and closes the window. Nothing happens when blnSucess is false or no view
            // model is registered in NorenStores; otherwise the code in postedData decides between
            // CallBack_Save on that registered instance and NorenUtils.CheckForErrCode.
            Application.Current.Dispatcher.Invoke(new Action(() =>
            {
                if (blnSucess)
                {
                    if (NorenStores.dealerDetailsViewModel != null)
                    {
                        if (NorenUtils.IsSuccesCode(postedData))
                        {
                            NorenStores.dealerDetailsViewModel.CallBack_Save();
                        }
                        else
                        {
                            NorenUtils.CheckForErrCode(postedData, n.cor(-184315367));
                        }
                    }
                }
            }));
        }
        #endregion
        #region interface functions
        private bool UserExchDetailsEquality(List<UserExchDetails> listOldStreams, List<UserExchDetails> listNewStreams)
        {
            // Different counts give false at once; otherwise each old item must find some new item
            // equal under the six-field Equals overload. A matched new item is not set aside, so
            // old [A, A] against new [A, B] returns true, and two empty lists return true.
            if (listOldStreams.Count != listNewStreams.Count)
                return false;
            foreach (UserExchDetails oldItem in listOldStreams)
            {
                for (int j = 0; j < listNewStreams.Count; j++)
                {
                    if (Equals(oldItem, listNewStreams[j]))
                    {
                        break;
                    }
                    if (listNewStreams.Count == j + 1)
                    {
                        return false;
                    }
                }
            }
            return true;
        }
        #endregion
    }
}
