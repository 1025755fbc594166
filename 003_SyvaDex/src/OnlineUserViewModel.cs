/*
 * Tracks the users who are currently logged in and shows them in a grid, one change-notifying
 * OnlineUserItems row per session. A refresh works in steps. RefreshOnlineUser resets the staging
 * collections, checks the caller's privilege and asks ReqBroker for online users. Each streamed
 * LoginResponse arrives in OnOnlineUsersResponse as a non-success callback and is turned into a
 * row by OnMessageData. The final success callback swaps the staged rows into OnlineUsersList and
 * re-enables refresh. Every OnlineUsers window shares one view model held in NorenStores, and Init
 * must run before a refresh so a denied request can close the window.
 */
using System.Windows;
using MilaBex;
using SyreVex;

using CModel = OmsProtos;
using DevExpress.Xpf.Core;

namespace SyvaDex;

#region OnlineUserItems
/// <summary>
/// One session row; each setter returns early on an equal value, so bindings are notified only on a
/// real change.
/// </summary>
public sealed class OnlineUserItems : ObservableObject
{
    #region Variables
    private string? _accessType;
    private string? _userID;
    private string? _lastLoginTime;
    private string? _userAccessGrp;
    private string? _userName;
    private string? _userPrev;
    private uint _userPrevEnum;
    private string? _brokerID;
    private string? _branchId;
    private string? _userIp;
    private string? _userLanIp;
    private string? _userMac;
    private string? _uiDevCode;
    private string? _addlSrcInfo;
    private string? _region;
    private string? _accessToken;
    private string? _vendor;
    #endregion

    #region OnlineUserItems
    public OnlineUserItems() { }
    #endregion

    #region Functions
    public string? AccessType
    {
        get => _accessType;
        set
        {
            // Ordinal comparison means a change of case counts as a change, while null set over
            // null raises nothing.
            if (string.Equals(_accessType, value, StringComparison.Ordinal)) return;
            _accessType = value;
            OnPropertyChanged(nameof(AccessType));
        }
    }

    public string? UserId
    {
        get => _userID;
        set
        {
            if (string.Equals(_userID, value, StringComparison.Ordinal)) return;
            _userID = value;
            OnPropertyChanged(nameof(UserId));
        }
    }

    public string? LastLoginTime
    {
        get => _lastLoginTime;
        set
        {
            if (string.Equals(_lastLoginTime, value, StringComparison.Ordinal)) return;
            _lastLoginTime = value;
            OnPropertyChanged(nameof(LastLoginTime));
        }
    }

    public string? UserAccessGrp
    {
        get => _userAccessGrp;
        set
        {
            if (string.Equals(_userAccessGrp, value, StringComparison.Ordinal)) return;
            _userAccessGrp = value;
            OnPropertyChanged(nameof(UserAccessGrp));
        }
    }

    public string? UserName
    {
        get => _userName;
        set
        {
            if (string.Equals(_userName, value, StringComparison.Ordinal)) return;
            _userName = value;
            OnPropertyChanged(nameof(UserName));
        }
    }

    public string? UserPrev
    {
        get => _userPrev;
        set
        {
            if (string.Equals(_userPrev, value, StringComparison.Ordinal)) return;
            _userPrev = value;
            OnPropertyChanged(nameof(UserPrev));
        }
    }

    /// <summary>
    /// Raw numeric privilege, kept alongside the display text in UserPrev.
    /// </summary>
    public uint UserPrevEnum
    {
        get => _userPrevEnum;
        set
        {
            if (_userPrevEnum == value) return;
            _userPrevEnum = value;
            OnPropertyChanged(nameof(UserPrevEnum));
        }
    }

    public string? BrokerId
    {
        get => _brokerID;
        set
        {
            if (string.Equals(_brokerID, value, StringComparison.Ordinal)) return;
            _brokerID = value;
            OnPropertyChanged(nameof(BrokerId));
        }
    }

    public string? BranchId
    {
        get => _branchId;
        set
        {
            if (string.Equals(_branchId, value, StringComparison.Ordinal)) return;
            _branchId = value;
            OnPropertyChanged(nameof(BranchId));
        }
    }

    public string? UserIp
    {
        get => _userIp;
        set
        {
            if (string.Equals(_userIp, value, StringComparison.Ordinal)) return;
            _userIp = value;
            OnPropertyChanged(nameof(UserIp));
        }
    }

    public string? UserLanIp
    {
        get => _userLanIp;
        set
        {
            if (string.Equals(_userLanIp, value, StringComparison.Ordinal)) return;
            _userLanIp = value;
            OnPropertyChanged(nameof(UserLanIp));
        }
    }

    public string? UserMac
    {
        get => _userMac;
        set
        {
            if (string.Equals(_userMac, value, StringComparison.Ordinal)) return;
            _userMac = value;
            OnPropertyChanged(nameof(UserMac));
        }
    }

    public string? UiDevCode
    {
        get => _uiDevCode;
        set
        {
            if (string.Equals(_uiDevCode, value, StringComparison.Ordinal)) return;
            _uiDevCode = value;
            OnPropertyChanged(nameof(UiDevCode));
        }
    }

    public string? AddlSrcInfo
    {
        get => _addlSrcInfo;
        set
        {
            if (string.Equals(_addlSrcInfo, value, StringComparison.Ordinal)) return;
            _addlSrcInfo = value;
            OnPropertyChanged(nameof(AddlSrcInfo));
        }
    }

    public string? RegionId
    {
        get => _region;
        set
        {
            if (string.Equals(_region, value, StringComparison.Ordinal)) return;
            _region = value;
            OnPropertyChanged(nameof(RegionId));
        }
    }

    public string? AccessToken
    {
        get => _accessToken;
        set
        {
            if (string.Equals(_accessToken, value, StringComparison.Ordinal)) return;
            _accessToken = value;
            OnPropertyChanged(nameof(AccessToken));
        }
    }

    public string? Vendor
    {
        get => _vendor;
        set
        {
            if (string.Equals(_vendor, value, StringComparison.Ordinal)) return;
            _vendor = value;
            OnPropertyChanged(nameof(Vendor));
        }
    }
    #endregion
}
#endregion

#region OnlineUserViewModel
/// <summary>
/// A single instance is shared through NorenStores.onlineUserViewModel, so every OnlineUsers window binds
/// to the same lists and commands.
/// </summary>
public sealed class OnlineUserViewModel : BaseWinViewModel
{
    #region Variables
    /// <summary>
    /// Set by Init; RefreshOnlineUser uses it to close the window when the caller lacks permission,
    /// so Init has to run first.
    /// </summary>
    private OnlineUsers _onlineUser;
    public Dictionary<string, OnlineUserItems> UserItemDictionary;
    private RelayCommand _cmdRefreshUser;
    private RelayCommand _cmdLogOut;
    /// <summary>
    /// The bound list; after a successful load it is the same instance as the staging list it was
    /// swapped from.
    /// </summary>
    private ObservableCollectionCore<OnlineUserItems> _onLineUsersList;
    /// <summary>
    /// Staging list that rows are appended to while a load streams in; it only becomes visible
    /// through the swap in OnOnlineUsersResponse.
    /// </summary>
    private ObservableCollectionCore<OnlineUserItems> _onLineUsersTempList;
    /// <summary>
    /// User IDs of API sessions gathered during a load and handed to GetLoginBrokersInfo on
    /// success.
    /// </summary>
    private List<string>? _onLineTtUsers;
    private OnlineUserItems? _selectedItem;
    /// <summary>
    /// Cleared when a request goes out and set again only by a successful response.
    /// </summary>
    private bool _refreshButtonEnable = true;
    #endregion

    #region OnlineUserViewModel
    public OnlineUserViewModel()
    {
        UserItemDictionary = [];
        OnlineUsersList = [];
        OnlineUserTempList = [];
        cmdRefreshUser = new RelayCommand(RefreshOnlineClick);
        cmdLogOut = new RelayCommand(LogoutClick);
        OnlineTTUsers = [];
    }
    #endregion

    #region Functions
    public RelayCommand cmdRefreshUser { get => _cmdRefreshUser; set { if (Equals(_cmdRefreshUser, value)) return; _cmdRefreshUser = value; OnPropertyChanged(nameof(cmdRefreshUser)); } }

    public RelayCommand cmdLogOut { get => _cmdLogOut; set { if (Equals(_cmdLogOut, value)) return; _cmdLogOut = value; OnPropertyChanged(nameof(cmdLogOut)); } }

    public ObservableCollectionCore<OnlineUserItems> OnlineUsersList { get => _onLineUsersList; set { if (Equals(_onLineUsersList, value)) return; _onLineUsersList = value; OnPropertyChanged(nameof(OnlineUsersList)); } }

    public ObservableCollectionCore<OnlineUserItems> OnlineUserTempList
    { get => _onLineUsersTempList; set { if (Equals(_onLineUsersTempList, value)) return; _onLineUsersTempList = value; OnPropertyChanged(nameof(OnlineUserTempList)); } }

    public List<string>? OnlineTTUsers { get => _onLineTtUsers; set { if (Equals(_onLineTtUsers, value)) return; _onLineTtUsers = value; OnPropertyChanged(nameof(OnlineTTUsers)); } }

    public OnlineUserItems? SelectedItem
    {
        get => _selectedItem;
        set
        {
            if (Equals(_selectedItem, value)) return;
            _selectedItem = value;
            OnPropertyChanged(nameof(SelectedItem));
        }
    }

    public bool EnableRefreshButton { get => _refreshButtonEnable; set { if (_refreshButtonEnable == value) return; _refreshButtonEnable = value; OnPropertyChanged(nameof(EnableRefreshButton)); } }

    /// <summary>
    /// Starts a reload; the rows themselves arrive later through OnOnlineUsersResponse.
    /// </summary>
    public void RefreshOnlineUser()
    {
        // Fresh instances rather than Clear: the displayed list may be the previous staging
        // instance, so it keeps showing the last result until the next success.
        OnlineUserTempList = [];
        OnlineTTUsers = [];

        // Only Super, Admin and APIAdmin may query; any other privilege gets an error box and the
        // window is closed.
        if (NorenStores.userData.UserPrivilege is MilaBex.NorenConstants.UserPrev.Super or MilaBex.NorenConstants.UserPrev.Admin or MilaBex.NorenConstants.UserPrev.APIAdmin)
            ReqBroker.GetOnlineUsers(OnOnlineUsersResponse);
        else
        {
            UFT_Helper.ShowMessageBox(null, "INFO", $"User with privilege '{NorenStores.userData.UserPrivilege.ToString()}' does not have permission\r\nto get online user data.", MilaBex.NorenConstants.IconType.Error1);
            _onlineUser.Closed = true;
        }
        // Runs in both branches, so after a denial the button stays disabled.
        EnableRefreshButton = false;
    }

    /// <summary>
    /// Subscribes to every login and logout only when the caller is Super and its allowed actions
    /// include "LoginLogout"; otherwise it does nothing.
    /// </summary>
    public void SubscribeLoginLogOut()
    {
        if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.Super && NorenStores.userData.ApiAdminAllowedActions.Contains("LoginLogout"))
        {
            ReqBroker.AddLoginSubscriptionAll();
            ReqBroker.AddLogOutSubscriptionAll();
        }
    }

    /// <summary>
    /// Called by each new OnlineUsers window, so the shared view model always points at the most
    /// recent one.
    /// </summary>
    public void Init(OnlineUsers onlUser) => _onlineUser = onlUser;

    /// <summary>
    /// Builds one row from a streamed login record; records with an empty UserId or AccessType are
    /// dropped without a row.
    /// </summary>
    public void OnMessageData(CModel.LoginResponse loginResp)
    {
        OnlineUserItems? tItem = null;

        if (!string.IsNullOrEmpty(loginResp.UserId) && !string.IsNullOrEmpty(loginResp.AccessType))
        {
            tItem = new OnlineUserItems();
            tItem.AccessType = loginResp.AccessType;
            tItem.UserId = loginResp.UserId;

            // Converts Unix time from UTC into the INDIAN_ZONE time zone and formats it with the
            // default DateTime.ToString.
            tItem.LastLoginTime = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(loginResp.Userdetails.LastLoginTime), UFT_Convertor.INDIAN_ZONE).ToString();
            tItem.UserAccessGrp = loginResp.Userdetails.UserAccessGrp;
            tItem.UserName = loginResp.Userdetails.UserName;
            // Casts the numeric privilege to the enum and stores its description text; the API
            // filter below compares against this text, not the number.
            tItem.UserPrev = MilaBex.NorenConstants.GetDescription((MilaBex.NorenConstants.UserPrev)loginResp.Userdetails.UserPrivilege);
            tItem.UserPrevEnum = loginResp.Userdetails.UserPrivilege;
            tItem.BrokerId = loginResp.Userdetails.BrokerId;
            tItem.UserIp = loginResp.Userdetails.LastLoginIp;
            tItem.UserLanIp = loginResp.UserLanIpAddr;
            tItem.UserMac = loginResp.Userdetails.LastLoginMac;
            tItem.UiDevCode = loginResp.UiDevCode;
            tItem.RegionId = loginResp.Userdetails.Region;
            // Only the first AddlSrcInfoes entry is kept.
            if (loginResp.AddlSrcInfoes.Count > 0)
                tItem.AddlSrcInfo = loginResp.AddlSrcInfoes[0];

            // The row is added before the API check, so Super or Admin API sessions hidden from an
            // APIAdmin still appear in the grid; they are left out of OnlineTTUsers only.
            OnlineUserTempList.Add(tItem);

            // Exact, case-sensitive match on "API".
            if (tItem.AccessType == "API")
            {
                // APIAdmin is not supported to know the api user type.
                if (NorenStores.userData.UserPrivilege == MilaBex.NorenConstants.UserPrev.APIAdmin &&
                (tItem.UserPrev == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.UserPrev.Super) ||
                tItem.UserPrev == MilaBex.NorenConstants.GetDescription(MilaBex.NorenConstants.UserPrev.Admin)))
                { return; }

                // Non-null here because the constructor and RefreshOnlineUser both assign an empty
                // list.
                OnlineTTUsers!.Add(tItem.UserId);
            }
        }
    }

    /// <summary>
    /// Logs out the selected session; with no selection it does nothing.
    /// </summary>
    public void LogOutUser()
    {
        if (SelectedItem == null)
            return;

        // Choosing your own API session exits this application instead of sending a logout
        // request.
        if (SelectedItem.UserId == NorenStores.userData.LoggedInUser &&
        SelectedItem.AccessType == "API")
        {
            UFT_Exit.ExitApplication(MilaBex.NorenConstants.ExitType.EXIT, string.Empty);
            return;
        }

        // The logout is sent only after ShowQuestion returns true for the selected row.
        if (UFT_Helper.ShowQuestion(SelectedItem))
        {
            // The request carries the caller's ID as a client code; a logged-in user "X" sends
            // "CLIENTCODE-X".
            ReqBroker.SendLogoutfromOnlineUser(new CModel.LoginAuth()
            {
                UserId = SelectedItem.UserId,
                AccessType = SelectedItem.AccessType,
                AddlSrcInfoes = { "CLIENTCODE-" + NorenStores.userData.LoggedInUser }
            });
            NotifyManager.NotifyLog("Logout User :" + SelectedItem.UserId, false);
            // Passes 1000 and RefreshDelay to RunOnStaThreadWhenReady, so the list reload is
            // scheduled rather than run inline right after the logout is sent.
            UFT_Helper.RunOnStaThreadWhenReady.Invoke(1000, RefreshDelay);
        }
    }

    /// <summary>
    /// Broker callback; all work is done through a synchronous Dispatcher.Invoke because it
    /// replaces and fills collections bound to the UI.
    /// </summary>
    public void OnOnlineUsersResponse(ProtoBuf.IExtensible pmRespT, bool pbSuccess, byte[]? pmReqHeader, byte[]? pmReqBodyT)
    {
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (pbSuccess)
            {
                // Publishing the staged list as a whole raises one OnlineUsersList change instead
                // of one per row.
                OnlineUsersList = OnlineUserTempList;
                NorenStores.userData.GetLoginBrokersInfo(OnlineTTUsers);

                // The extra success message appears only while AppStatus is None; the count
                // message below is logged every time.
                if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.None) { UFT_Helper.ShowLogMessage("Successfully Get Online Users List"); }

                UFT_Helper.ShowLogMessage("Number of Users Found: " + OnlineUsersList.Count, string.Empty, MilaBex.NorenConstants.LogMsgType.SysInfo);
                EnableRefreshButton = true;
            }
            else
            {
                // Non-success callbacks that carry a LoginResponse each add one row; any other
                // payload is ignored.
                if (pmRespT is CModel.LoginResponse lResp)
                    OnMessageData(lResp);
            }
        });
    }

    private void RefreshOnlineClick()
    { RefreshOnlineUser(); }

    private void LogoutClick()
    { LogOutUser(); }

    private void RefreshDelay()
    { RefreshOnlineUser(); }
    #endregion
}
#endregion

#region OnlineUsers
public sealed partial class OnlineUsers
{
    #region Variables
    /// <summary>
    /// The shared instance taken from NorenStores, not one owned by this window.
    /// </summary>
    private OnlineUserViewModel _viewModel;
    #endregion

    #region OnlineUsers
    public OnlineUsers()
    {
        InitializeComponent();
        // Created only once; later windows reuse it, keeping its lists and commands.
        NorenStores.onlineUserViewModel ??= new OnlineUserViewModel();

        _viewModel = NorenStores.onlineUserViewModel;
        DataContext = _viewModel;
        // Points the shared view model at this window so a denied refresh closes this window.
        _viewModel.Init(this);
    }
    #endregion

    #region Functions
    public static string RoleKey => "OnlineUsersKey";

    /// <summary>
    /// Docking reloads the list only when the application status is Ready.
    /// </summary>
    public override void OnInvokeDockWindow(object[]? param)
    {
        base.OnInvokeDockWindow(param);
        if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.Ready)
            _viewModel.RefreshOnlineUser();
    }

    private void btnShowHideToolBar_Click(object sender, RoutedEventArgs e)
    {
        // cmdShowHideToolBar is not defined in OnlineUserViewModel; it comes from
        // BaseWinViewModel.
        _viewModel?.cmdShowHideToolBar.Execute(null);
    }

    #endregion
}
#endregion
