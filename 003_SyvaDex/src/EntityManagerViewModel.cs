/*
 * Backs the entity manager window, searching for accounts or users and acting on the selected grid
 * rows. IsAccount and IsEntityName pick which search request is sent and which request each
 * command sends. Requests go out through the request broker with callbacks. Search results and
 * delete confirmations come back through NorenStores, either into its shared view-model reference
 * or to the handlers defined here. View, modify, delete, reset-password and unblock act on the
 * first selected item, and activate acts on all selected items. Initialize(EntityManager) must be
 * called before a search, because the search validation focuses the window's text box.
 */
#region Using References

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Input;
using MilaBex;
using SyreVex;
using ProtoBuf;
using OmsProtos;
using ReqType = MilaBex.NorenConstants.ReqType;
using MsgBoxButtons = MilaBex.NorenConstants.MsgBoxButtons;
using MsgBoxResult = MilaBex.NorenConstants.MsgBoxResult;
using IconType = MilaBex.NorenConstants.IconType;
using LogMsgType = MilaBex.NorenConstants.LogMsgType;

#endregion //Using References

namespace SyvaDex
{
    #region EntityManagerViewModel
    internal sealed partial class EntityManagerViewModel : BaseWinViewModel
    {
        #region Private Variables
        /// <summary>
        /// Set by Initialize(EntityManager). It is used only to focus the search box when input is
        /// too short.
        /// </summary>
        private EntityManager _winObj;
        private RCommand<object> _cmdClickAdd;
        private RCommand<object> _cmdClickAddInv;
        private RCommand<object> _cmdClickView;
        private RCommand<object> _cmdClickModify;
        private RCommand<object> _cmdClickDelete;
        private RCommand<object> _cmdClickActivate;
        private RCommand<object> _cmdClickResetPassword;
        private RCommand<object> _cmdClickUnblock;
        private ICommand _cmdClickSearch;
        /// <summary>
        /// When true, searches and commands target accounts; when false, they target users.
        /// </summary>
        private bool _isAccount;
        /// <summary>
        /// Set from IsAccount when results arrive, so it reflects the kind of entity the shown
        /// results came from.
        /// </summary>
        private bool _isShowAccount;
        /// <summary>
        /// When true, search by name; when false, search by id.
        /// </summary>
        private bool _isEntityName;
        private string _searchFor;
        /// <summary>
        /// Bound to the grid. It is set to null when a search starts and replaced when results
        /// arrive.
        /// </summary>
        private ObservableCollection<EntityListItem> _entityItemsList;
        private ObservableCollection<EntityListItem> _selectedEntityItems;
        #endregion //Private Variables

        #region constructor
        /// <summary>
        /// Builds the commands first so bindings see them, starts with an empty selection, and asks
        /// the server for role names, with the reply going to the shared handler.
        /// </summary>
        public EntityManagerViewModel()
        {
            Initialize();
            SelectedEntityItems = new ObservableCollection<EntityListItem>();
            MilaBex.ReqBroker.SendRequestToGetRoleNames(NorenStores.NorenUFT_Handler.OnGetRoles);
        }
        #endregion//constructor

        #region Public Properties
        public RCommand<object> cmdClickAdd
        {
            get
            {
                return _cmdClickAdd;
            }

            set
            {
                // Each setter below returns early on an equal value, so change notifications fire
                // only on a real change.
                if (object.Equals(_cmdClickAdd, value))
                {
                    return;
                }

                _cmdClickAdd = value;
                this.OnPropertyChanged(@"cmdClickAdd");
            }
        }
        public RCommand<object> cmdClickAddInv
        {
            get
            {
                return _cmdClickAddInv;
            }

            set
            {
                if (object.Equals(_cmdClickAddInv, value))
                {
                    return;
                }

                _cmdClickAddInv = value;
                this.OnPropertyChanged(@"cmdClickAddInv");
            }
        }
        public RCommand<object> cmdClickView
        {
            get
            {
                return _cmdClickView;
            }

            set
            {
                if (object.Equals(_cmdClickView, value))
                {
                    return;
                }

                _cmdClickView = value;
                this.OnPropertyChanged(@"cmdClickView");
            }
        }
        public RCommand<object> cmdClickModify
        {
            get
            {
                return _cmdClickModify;
            }

            set
            {
                if (object.Equals(_cmdClickModify, value))
                {
                    return;
                }

                _cmdClickModify = value;
                this.OnPropertyChanged(@"cmdClickModify");
            }
        }
        public RCommand<object> cmdClickDelete
        {
            get
            {
                return _cmdClickDelete;
            }

            set
            {
                if (object.Equals(_cmdClickDelete, value))
                {
                    return;
                }

                _cmdClickDelete = value;
                this.OnPropertyChanged(@"cmdClickDelete");
            }
        }
        public RCommand<object> cmdClickActivate
        {
            get
            {
                return _cmdClickActivate;
            }

            set
            {
                if (object.Equals(_cmdClickActivate, value))
                {
                    return;
                }

                _cmdClickActivate = value;
                this.OnPropertyChanged(@"cmdClickActivate");
            }
        }
        public RCommand<object> cmdClickResetPassword
        {
            get
            {
                return _cmdClickResetPassword;
            }

            set
            {
                if (object.Equals(_cmdClickResetPassword, value))
                {
                    return;
                }

                _cmdClickResetPassword = value;
                this.OnPropertyChanged(@"cmdClickResetPassword");
            }
        }
        public RCommand<object> cmdClickUnblock
        {
            get
            {
                return _cmdClickUnblock;
            }

            set
            {
                if (object.Equals(_cmdClickUnblock, value))
                {
                    return;
                }

                _cmdClickUnblock = value;
                this.OnPropertyChanged(@"cmdClickUnblock");
            }
        }
        public ICommand cmdClickSearch
        {
            get
            {
                return _cmdClickSearch;
            }

            set
            {
                if (object.Equals(_cmdClickSearch, value))
                {
                    return;
                }

                _cmdClickSearch = value;
                this.OnPropertyChanged(@"cmdClickSearch");
            }
        }
        public bool IsAccount
        {
            get
            {
                return _isAccount;
            }

            set
            {
                if (_isAccount == value)
                {
                    return;
                }

                _isAccount = value;
                this.OnPropertyChanged(@"IsAccount");
            }
        }
        public bool IsShowAccount
        {
            get
            {
                return _isShowAccount;
            }

            set
            {
                if (_isShowAccount == value)
                {
                    return;
                }

                _isShowAccount = value;
                this.OnPropertyChanged(@"IsShowAccount");
            }
        }
        public bool IsEntityName
        {
            get
            {
                return _isEntityName;
            }

            set
            {
                if (_isEntityName == value)
                {
                    return;
                }

                _isEntityName = value;
                this.OnPropertyChanged(@"IsEntityName");
            }
        }
        public string SearchFor
        {
            get
            {
                return _searchFor;
            }

            set
            {
                // Compares ordinally, so a change in case only counts as a change.
                if (string.Equals(_searchFor, value, StringComparison.Ordinal))
                {
                    return;
                }

                _searchFor = value;
                this.OnPropertyChanged(@"SearchFor");
            }
        }
        public ObservableCollection<EntityListItem> EntityItemsList
        {
            get
            {
                return _entityItemsList;
            }

            set
            {
                if (object.Equals(_entityItemsList, value))
                {
                    return;
                }

                _entityItemsList = value;
                this.OnPropertyChanged(@"EntityItemsList");
            }
        }
        public ObservableCollection<EntityListItem> SelectedEntityItems
        {
            get
            {
                return _selectedEntityItems;
            }

            set
            {
                if (object.Equals(_selectedEntityItems, value))
                {
                    return;
                }

                _selectedEntityItems = value;
                this.OnPropertyChanged(@"SelectedEntityItems");
            }
        }
        #endregion //Public Properties

        #region Public Methods
        public void Initialize(EntityManager winObj) //To Validate Window Class Type Mandatorily
        {
            _winObj = winObj;
        }
        /// <summary>
        /// Each command, except search, is given an access string such as "MODIFY" or "DELETE"
        /// along with its handler. Search uses a plain RelayCommand with no access string.
        /// </summary>
        public void Initialize()
        {
            cmdClickAdd = new RCommand<object>(@"MODIFY", CmdClickAdd);
            cmdClickAddInv = new RCommand<object>(@"MODIFY", CmdClickAddInv);
            cmdClickView = new RCommand<object>(@"VIEW", CmdClickView);
            cmdClickModify = new RCommand<object>(@"MODIFY", CmdClickModify);
            cmdClickDelete = new RCommand<object>(@"DELETE", CmdClickDelete);
            cmdClickActivate = new RCommand<object>(@"ACTIVATE", CmdClickActivate);
            cmdClickResetPassword = new RCommand<object>(@"RESET_PASSWORD", CmdClickResetPassword);
            cmdClickUnblock = new RCommand<object>(@"UNBLOCK", CmdClickUnblock);
            cmdClickSearch = new RelayCommand(CmdClickSearch);
        }
        #endregion //Public Methods

        #region Commands
        /// <summary>
        /// Opens an empty details window: an account window when IsAccount is true, otherwise a
        /// user window.
        /// </summary>
        public void CmdClickAdd(object obj)
        {
            if(IsAccount)
                UFT_Invoker.InvokeWindow_Account_Details((ClientDetails)null, false);
            else
                UFT_Invoker.InvokeWindow_UserDetails((UserDetails)null, false);
        }
        /// <summary>
        /// Always opens an empty investor window, whatever IsAccount is.
        /// </summary>
        public void CmdClickAddInv(object obj)
        {
            UFT_Invoker.InvokeWindow_Investor_Details((UserDetails)null, false);
        }
        public void CmdClickView(object obj)
        {   
            // Returns when there is no selection. Only the first selected item is viewed.
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;

            // The ReqType name is sent with the request, so the same details request serves view,
            // modify and delete. Accounts and users use different broker calls and handlers.
            if (IsAccount)
                NorenStores.reqBroker.SendGetAccountDetails(NorenStores.NorenUFT_Handler.OnRqClientDetails, SelectedEntityItems[0].Id, ReqType.VIEW.ToString());
            else
                MilaBex.ReqBroker.SendGetUserDetails(NorenStores.NorenUFT_Handler.OnRqLoginDetails, SelectedEntityItems[0].Id, ReqType.VIEW.ToString());
        }

        public void CmdClickModify(object obj)
        {
            // Same routing as view, but tagged MODIFY. The window's double-click also ends up
            // here.
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;
         
            if (IsAccount)
                NorenStores.reqBroker.SendGetAccountDetails(NorenStores.NorenUFT_Handler.OnRqClientDetails, SelectedEntityItems[0].Id, ReqType.MODIFY.ToString());
            else
                MilaBex.ReqBroker.SendGetUserDetails(NorenStores.NorenUFT_Handler.OnRqLoginDetails, SelectedEntityItems[0].Id, ReqType.MODIFY.ToString());
        }

        public void CmdClickDelete(object obj)
        {
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;

            // Deleting an account asks for confirmation first, and only a return value of 1 sends
            // the delete. The account id is what the response handler later reads back from the
            // request bytes.
            if (IsAccount)
            {
                string msg = string.Format(@"You sure you want to delete the account {0} & all of it's users?", SelectedEntityItems[0].Id);
                int answer = UFT_Helper.ShowMessageBox(null, @"UFT", msg, MsgBoxButtons.YesNo, IconType.Question, false, string.Empty);
                if (answer == 1)
                    MilaBex.ReqBroker.SendDeleteAccount(OnDeleteAccountResponse, SelectedEntityItems[0].Id);
            }
            else
            {               
                // For users, nothing is deleted here. The user details are fetched with a DELETE
                // request type instead.
                MilaBex.ReqBroker.SendGetUserDetails(NorenStores.NorenUFT_Handler.OnRqLoginDetails, SelectedEntityItems[0].Id, ReqType.DELETE.ToString());
            }
        }
        public void CmdClickActivate(object obj)
        {
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;
            
            // Collects the ids of every selected item, not just the first. For example, selecting
            // three rows sends one request with three ids.
            List<string> listID = new List<string>();
            foreach (var se in SelectedEntityItems)
            {
                listID.Add(se.Id);
            }
            MilaBex.ReqBroker.SendActivateAccounts(ActivateUser, listID);
        }

        public void CmdClickResetPassword(object obj)
        {
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;

            // The privilege value of the first selected item picks the request shape.
            if (SelectedEntityItems[0].UserPrivilege == 5)
            {
                // When the privilege is 5, an investor record is sent that wraps a user record and
                // one client record, both carrying the selected Id.
                InvestorDetails inv = new InvestorDetails();
                UserDetails usr = new UserDetails();
                ClientDetails cline = new ClientDetails();

                usr.UserId = SelectedEntityItems[0].Id;
                cline.AcctId = SelectedEntityItems[0].Id;
                usr.Status = @"PASSWORD_RESET";
                usr.PasswordReset = true;
                inv.Userdetails = usr;
                inv.Clientdetails.Add(cline);

                MilaBex.ReqBroker.SendModifyInvestor(NorenStores.NorenUFT_Handler.OnClientSaveResponse, inv, ReqType.RESET_PASSWORD.ToString());
            }
            else
            {
                // For any other privilege value, only a user record marked for password reset is
                // sent.
                UserDetails usr = new UserDetails();
                usr.UserId = SelectedEntityItems[0].Id;
                usr.Status = @"PASSWORD_RESET";
                usr.PasswordReset = true;
                MilaBex.ReqBroker.SendModifyUser(NorenStores.NorenUFT_Handler.OnUserSaveResponse, usr, ReqType.RESET_PASSWORD.ToString());
            }

        }

        public void CmdClickUnblock(object obj)
        {
            if (SelectedEntityItems == null || (SelectedEntityItems != null && SelectedEntityItems.Count == 0))
                return;


            // Sends a user record with Status "PASSWORD_RESET" and LastAttemptCount 0, tagged
            // UNBLOCK.
            UserDetails usr = new UserDetails();
            usr.UserId = SelectedEntityItems[0].Id;
            usr.Status = @"PASSWORD_RESET";
            usr.LastAttemptCount = 0;
            MilaBex.ReqBroker.SendModifyUser(NorenStores.NorenUFT_Handler.OnUserSaveResponse, usr, ReqType.UNBLOCK.ToString());
        }

        private void CmdClickSearch()
        {
            SearchEntities(); //Connecting to Method
        }
        #endregion //Commands  

        #region Public Handlers
        public void SearchEntities()
        {
            // Input shorter than three characters is rejected. For example, "ab" shows the warning
            // and returns focus to the search box, while "abc" proceeds to a search.
            if (SearchFor == null || (SearchFor != null && SearchFor.Length < 3))
            {
                UFT_Helper.ShowMessageBox(null, @"Entity Manager", @"Atleast three letter input is required.", IconType.Warning);
                _winObj.txtSearchFor.Focus();
                return;
            }
         
            // Clears the grid before the request, so old rows are not shown while the reply is
            // pending.
            EntityItemsList = null;
            
            // IsAccount and IsEntityName give four request kinds. Account searches reply to
            // OnGetClientsList, and user searches reply to OnGetAdminUserList.
            if (IsAccount)
            {
                if(IsEntityName)
                    NorenStores.reqBroker.SendEntitySearchAccountName(NorenStores.NorenUFT_Handler.OnGetClientsList, SearchFor);
                else
                    NorenStores.reqBroker.SendEntitySearchAccountId(NorenStores.NorenUFT_Handler.OnGetClientsList, SearchFor);
            }
            else
            {
                if(IsEntityName)
                    NorenStores.reqBroker.SendEntitySearchUserName(NorenStores.NorenUFT_Handler.OnGetAdminUserList, SearchFor);
                else
                    NorenStores.reqBroker.SendEntitySearchUserId(NorenStores.NorenUFT_Handler.OnGetAdminUserList, SearchFor);
            }
        }
        /// <summary>
        /// Called with the search reply. IsShowAccount follows IsAccount as it stands when the
        /// reply arrives, not when the search was sent.
        /// </summary>
        public void SearchResult(EntityList res)
        {
            IsShowAccount = IsAccount;
            EntityItemsList = new ObservableCollection<EntityListItem>(res.Entities);
        }
        /// <summary>
        /// Removes the first row whose Id equals the given string exactly. If no row matches, the
        /// list is left unchanged.
        /// </summary>
        public void DeleteAccount(string res)
        {
            EntityListItem remove = null;
            foreach (EntityListItem el in EntityItemsList)
            {
                if (el.Id == res)
                {
                    remove = el;
                    break;
                }
            }
            if(remove != null)
                EntityItemsList.Remove(remove);
        }
        /// <summary>
        /// Marshals onto the UI thread with Invoke, so the broker thread waits until the list
        /// update and message boxes finish.
        /// </summary>
        public void OnDeleteAccountResponse(IExtensible result, bool isSuccess, Byte[] reqByte, Byte[] respByte)
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if (isSuccess)
                {
                    // Requires both transport success and a success code in the response. A
                    // failure code goes to CheckForErrCode. When isSuccess is false, nothing is
                    // shown.
                    if (NorenUtils.IsSuccesCode(respByte) == true)
                    {
                        // Acts on the shared view model rather than this instance, so the row is
                        // removed from whichever window is currently published in NorenStores.
                        if (NorenStores.entityManagerViewModel != null)
                        {
                            // Decodes the request bytes as ASCII, which yields the account id used
                            // to find the row.
                            string req = System.Text.Encoding.ASCII.GetString(reqByte);
                            NorenStores.entityManagerViewModel.DeleteAccount(req);
                            UFT_Helper.ShowMessageBox(null, @"UFT", @"Activation of users are success." + req, IconType.Information);
                            UFT_Helper.ShowLogMessage(@"Activation of users are success." + req, @"UFT");
                        }
                    }
                    else
                    {
                        NorenUtils.CheckForErrCode(respByte, @"UFT");
                    }
                }
            }));
        }
        /// <summary>
        /// Runs on the UI thread with Invoke. When isSuccess is false, the result is read as
        /// ActivateEntResp, and its StatusMsg picks the message. When isSuccess is true, respByte
        /// goes to CheckForErrCode.
        /// </summary>
        public void ActivateUser(IExtensible result, bool isSuccess, Byte[] reqByte, Byte[] respByte)
        {
            System.Windows.Application.Current.Dispatcher.Invoke((Action)(() =>
            {
                if(!isSuccess)
                {
                    ActivateEntResp res = result as ActivateEntResp;
                    // A result that is not an ActivateEntResp is ignored without any message.
                    if (res == null)
                        return;

                    // StatusMsg is matched exactly against the known texts. Any other text is
                    // shown as-is, with a warning icon.
                    if (res.StatusMsg == @"Invalid Request")
                    {
                        UFT_Helper.ShowMessageBox(null, @"UFT", @"Given id {'s} not found.", IconType.None);
                        UFT_Helper.ShowLogMessage(@"Given id {'s} not found.", @"UFT");
                    }
                    else if (res.StatusMsg == @"ActivationSuccess")
                    {
                        UFT_Helper.ShowMessageBox(null, @"UFT", @"Given id {'s} have been activated.", IconType.Information);
                        UFT_Helper.ShowLogMessage(@"Given id {'s} have been activated.", @"UFT");
                    }
                    else if (res.StatusMsg == @"AlreadyActivated")
                    {
                        UFT_Helper.ShowMessageBox(null, @"UFT", @"Given id {'s} are already activated.", IconType.Warning);
                        UFT_Helper.ShowLogMessage(@"Given id {'s} are already activated.", @"UFT");
                    }
                    else
                    {
                        UFT_Helper.ShowMessageBox(null, @"UFT", res.StatusMsg, IconType.Warning);
                        UFT_Helper.ShowLogMessage(res.StatusMsg, @"UFT");
                    }
                }
                else
                {
                    NorenUtils.CheckForErrCode(respByte, @"UFT");
                }
            }));
        }
        #endregion //Public Handlers
    }
    #endregion //EntityManagerViewModel
}
