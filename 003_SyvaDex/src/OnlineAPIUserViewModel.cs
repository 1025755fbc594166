/*
 * Holds the view model for a screen listing users connected through the online API, plus two
 * helpers: a bulk-add extension for DevExpress observable collections and a binding converter that
 * gates UI by role and privilege. A refresh clears the list, checks the current user's privilege
 * and asks ReqBroker for the users. Each reply is marshalled to the UI thread and, when it carries
 * a user id and access type, mapped into a row. The refresh button stays disabled until a reply
 * flagged as an error arrives, which also logs the row count. A forced logout sends the selected
 * row's access token and then refreshes again.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using System.Windows;
using ProtoBuf;
using System.Windows.Data;

namespace SyvaDex
{
    /// <summary>
    /// Provides extension methods for <see cref="ObservableCollectionCore{T}"/> to add multiple items at once
    /// while maintaining collection notification behavior.
    /// </summary>
    public static class ObservableCollectionCoreExtensions
    {
        /// <summary>
        /// Adds a range of items to an <see cref="ObservableCollectionCore{T}"/>, wrapping the operation
        /// in <see cref="ObservableCollectionCore{T}.BeginUpdate"/> and <see cref="ObservableCollectionCore{T}.EndUpdate"/>
        /// to improve performance by suppressing excessive notifications.
        /// </summary>
        /// <typeparam name="T">The type of elements in the collection.</typeparam>
        /// <param name="collection">The <see cref="ObservableCollectionCore{T}"/> to add items to.</param>
        /// <param name="items">The collection of items to add.</param>
        /// <exception cref="ArgumentNullException">Thrown when <paramref name="collection"/> is <c>null</c>.</exception>
        public static void AddAll<T>(this ObservableCollectionCore<T> collection, IEnumerable<T> items)
        {
            if (collection == null)
                throw new ArgumentNullException(nameof(collection));

            // A null sequence is a silent no-op, unlike a null collection, which throws above.
            if (items == null)
                return;

            collection.BeginUpdate();
            try
            {
                foreach (T item in items)
                    collection.Add(item);
            }
            finally
            {
                // EndUpdate sits in finally so a throwing enumerator still ends the batch; items
                // added before the failure remain in the collection.
                collection.EndUpdate();
            }
        }
    }

    /// <summary>
    /// Represents a converter that checks user roles and privileges based on a provided string.
    /// </summary>
    public sealed class OnRolePriviBased : System.Windows.Data.IValueConverter
    {
        /// <summary>
        /// Expects a parameter such as "Namespace.ScreenType|P1|P2". The first segment names a type
        /// whose static UFT_RoleId string must be an enabled segment of the logged-in user. The
        /// result is true only when the description of the user's privilege equals one of the
        /// segments. The bound value itself is ignored.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (parameter == null) return false;

            var data = (parameter as string).Split('|');
            if (data == null || data.Length == 0) return false;

            // Type.GetType with a name that is not assembly-qualified searches only the calling
            // assembly and mscorlib, so a type elsewhere makes the converter return false.
            var clazz = System.Type.GetType(data[0]);
            if (clazz == null) return false;

            // GetValue(null) reads a static property; a missing property or a non-string value
            // both end as false.
            var roleId = clazz.GetProperty(nameof(UFT_Helper.UFT_RoleId))?.GetValue(null) as string;
            if (string.IsNullOrEmpty(roleId)) return false;

            if (!NorenStores.userData.EnabledSegSet.Contains(roleId)) return false;

            // Every segment is compared, the type name included; with "X.Screen|A|B" the check
            // passes when the user's privilege description is "A" or "B".
            foreach (var prev in data)
            {
                if (NorenConstants.GetDescription(NorenStores.userData.UserPrivilege) == prev) return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The converter is one-way, so a two-way binding through it fails here.
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// ViewModel for managing online API users, including refreshing user lists, logging out users,
    /// and handling related commands.
    /// </summary>
    public sealed class OnlineAPIUserViewModel :BaseWinViewModel
    {
        /// <summary>
        /// The owning screen, set through SetScreen; RefreshOnlineUsers closes it on insufficient
        /// privilege, so it must be assigned before a refresh can reach that branch.
        /// </summary>
        OnlineApiUsers _onlineApiUsers;
        ObservableCollectionCore<OnlineUserItems> onlineApiUsersList;
        OnlineUserItems _selectedItem;
        RelayCommand _cmdRefreshUser;
        RelayCommand _cmdLogOut;
        /// <summary>
        /// Starts true so the first refresh can be triggered; each refresh clears it, and only an
        /// error-flagged reply sets it again.
        /// </summary>
        bool _enableResreshButton = true;


        public OnlineAPIUserViewModel()
        {
            OnlineApiUsersList = new ObservableCollectionCore<OnlineUserItems>();
            cmdRefreshUser = new RelayCommand(RefreshOnlineUsers);
            cmdLogOut = new RelayCommand(LogOutFromOnlineAPI);
        }

        //Bind Properties
        public ObservableCollectionCore<OnlineUserItems> OnlineApiUsersList
        {
            get { return onlineApiUsersList; }
            set
            {
                if (object.Equals(onlineApiUsersList, value)) return;
                onlineApiUsersList = value;
                RaisePropertyChanged(nameof(OnlineApiUsersList));
            }
        }
        public OnlineUserItems SelectedItem
        {
            get { return _selectedItem; }
            set
            {
                if (object.Equals(_selectedItem, value)) return;
                _selectedItem = value;
                RaisePropertyChanged(nameof(SelectedItem));
            }
        }
        public RelayCommand cmdRefreshUser
        {
            get { return _cmdRefreshUser; }
            set
            {
                if (object.Equals(_cmdRefreshUser, value)) return;
                _cmdRefreshUser = value;
                RaisePropertyChanged(nameof(cmdRefreshUser));
            }
        }
        public RelayCommand cmdLogOut
        {
            get { return _cmdLogOut; }
            set
            {
                if (object.Equals(_cmdLogOut, value)) return;
                _cmdLogOut = value;
                RaisePropertyChanged(nameof(cmdLogOut));
            }
        }
        public bool EnableRefreshButton
        {
            get { return _enableResreshButton; }
            set
            {
                if (_enableResreshButton == value) return;
                _enableResreshButton = value;
                RaisePropertyChanged(nameof(EnableRefreshButton));
            }
        }


        //Code
        public void SetScreen(OnlineApiUsers onlineApiUsers)
        {
            _onlineApiUsers = onlineApiUsers;
        }
        public void RefreshOnlineUsers()
        {
            // Clearing before the request keeps this round's replies from being appended to the
            // previous round's rows.
            OnlineApiUsersList.Clear();
            if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.SUPERUSER||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.ADMIN||
                NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.OPERATOR)
            {
                // Rows arrive one reply at a time through the callback rather than as a returned
                // list.
                ReqBroker.GetOnlineApiUsers(OnResponse);
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "Insufficient Privilege", $"You cannot query Online API Users with your current privilege of '{NorenStores.userData.UserPrivilege.ToString()}'", NorenConstants.IconType.WARNING);
                _onlineApiUsers.Closed = true;
            }
            // Runs on both branches, so after a denied refresh the button stays off.
            EnableRefreshButton = false;
        }
        public void OnResponse(OmsProtos.Oauth2Response oauth2response)
        {
            OnlineUserItems onlineUserItems = null;
            // Replies missing a user id or access type add no row and raise no error.
            if (!string.IsNullOrEmpty(oauth2response.UserId) && !string.IsNullOrEmpty(oauth2response.AccessType))
            {
                onlineUserItems = new OnlineUserItems();

                onlineUserItems.AccessType = oauth2response.AccessType;
                onlineUserItems.UserId = oauth2response.UserId;
                // The Unix time becomes a UTC DateTime, is shifted into INDIAN_ZONE and is
                // formatted with the current culture's default format.
                onlineUserItems.LastLoginTime = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(oauth2response.Userdetails.LastLoginTime), UFT_Convertor.INDIAN_ZONE).ToString();
                onlineUserItems.UserAccessGrp = oauth2response.Userdetails.UserAccessGrp;
                onlineUserItems.UserName = oauth2response.Userdetails.UserName;
                onlineUserItems.UserPrev = NorenConstants.GetDescription((NorenConstants.UserPrev)oauth2response.Userdetails.UserPrivilege);
                onlineUserItems.UserPrevEnum = oauth2response.Userdetails.UserPrivilege;
                onlineUserItems.BrokerId = oauth2response.Userdetails.BrokerId;
                onlineUserItems.UserIp = oauth2response.IpAddr;
                onlineUserItems.UserMac = oauth2response.Userdetails.LastLoginMac;
                onlineUserItems.AccessToken = oauth2response.AccessToken;
                onlineUserItems.RegionId = oauth2response.Userdetails.Region;
                onlineUserItems.Vendor = oauth2response.AppKey;

                // Runs on the UI thread because the four-argument OnResponse calls this through
                // the dispatcher.
                OnlineApiUsersList.Add(onlineUserItems);
            }
        }
        public void LogOutFromOnlineAPI()
        {
            if (SelectedItem == null) return;
            // Logging out one's own online API session exits the whole application instead of
            // sending a logout request.
            if (SelectedItem.UserId == NorenStores.userData.LoggedInUser && SelectedItem.AccessType == "ONLINEAPI")
            {
                UFT_Exit.ExitApplication(NorenConstants.ExitType.EXIT, string.Empty);
                return;
            }
            if (UFT_Helper.ShowQuestion(SelectedItem))
            {
                // The session is identified by its access token; SrcUserId carries the user
                // forcing the logout.
                ReqBroker.SendLogoutfromOnlineUserAPI(new OmsProtos.KeyFields { Keys = { SelectedItem.AccessToken }, SrcUserId = NorenStores.userData.LoggedInUser});
                NotifyManager.NotifyLog("Forcing Logout of following user " + SelectedItem.UserId, false);
                // Rather than removing the row locally, the list is re-queried through
                // RunOnStaThreadWhenReady, with 1000 as its first argument.
                UFT_Helper.RunOnStaThreadWhenReady.Invoke(1000, new Action(() =>
                {
                    RefreshOnlineUsers();
                }));
            }
        }
        public void OnResponse(IExtensible response, bool isError, byte[] data, byte[] titletag)
        {
            var oauth2Response = response as OmsProtos.Oauth2Response;

            // Invoke blocks the calling thread until the UI thread has run the block, keeping
            // collection changes and property notifications on the dispatcher thread.
            App.Current.Dispatcher.Invoke(() =>
            {
                // An error-flagged reply is the only place that re-enables refresh and logs the
                // total; any payload it carries is not mapped into a row.
                if (isError)
                {
                    UFT_Helper.ShowLogMessage("Total Users -> " + OnlineApiUsersList.Count.ToString(), string.Empty, NorenConstants.LogMsgType.INFO);
                    EnableRefreshButton = true;
                    return;
                }

                // Process the response
                if (oauth2Response != null)
                    OnResponse(oauth2Response);
            });
        }

    }
}
