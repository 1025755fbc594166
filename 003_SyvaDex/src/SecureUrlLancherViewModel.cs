/*
 * Builds and opens a client-specific launch link when the window's launch command runs. The window
 * hands itself to Initialize and its link settings to UpdateVm before the command fires.
 * LaunchSecureUrl checks the client selection, logs the launch, and builds a link by
 * SecureUrlMode. It then opens the link in an internal web view or an external process and closes
 * the window. The bridge branch of mode 0 instead requests a token and lets
 * ProcessMessageResponse_OTP finish the launch on the UI thread.
 */
using MilaBex;
using SyreVex;
using System.Windows;
using System.Windows.Input;

namespace SyvaDex;

public sealed class SecureUrlLancherViewModel : BaseViewModel
{
    string appTitle;
    string baseLink;
    string webLink;
    /// <summary>
    /// UpdateVm stores this as a plain field, so it raises no change notification; it is read only
    /// by the non-bridge branch of mode 0.
    /// </summary>
    public string pwd;
    /// <summary>
    /// Picks the branch in LaunchSecureUrl: 0, 1 or 2; any other value builds no link, so the
    /// window just closes.
    /// </summary>
    int urlMode;
    /// <summary>
    /// Must be set by Initialize before the launch command or the OTP callback runs, since both
    /// read its client search control and close it.
    /// </summary>
    SecureUrlLancher owner;
    ICommand _cmdLaunch;
    bool internalBrowser;

    public SecureUrlLancherViewModel()
    {
        cmdLaunch = new RelayCommand(LaunchSecureUrl);
    }

    /// <summary>
    /// Like the other properties here, the setter compares ordinally and skips equal values, so
    /// bindings get no redundant PropertyChanged events.
    /// </summary>
    public string Title
    {
        get => appTitle;
        set
        {
            if (string.Equals(appTitle, value, StringComparison.Ordinal))
                return;

            appTitle = value;
            OnPropertyChanged(nameof(Title));
        }
    }

    public string MainLink
    {
        get => baseLink;
        set
        {
            if (string.Equals(baseLink, value, StringComparison.Ordinal))
                return;

            baseLink = value;
            OnPropertyChanged(nameof(MainLink));
        }
    }

    public string OpenLink
    {
        get => webLink;
        set
        {
            if (string.Equals(webLink, value, StringComparison.Ordinal))
                return;

            webLink = value;
            OnPropertyChanged(nameof(OpenLink));
        }
    }

    public int SecureUrlMode
    {
        get => urlMode;
        set
        {
            if (urlMode == value)
                return;

            urlMode = value;
            OnPropertyChanged(nameof(SecureUrlMode));
        }
    }

    public ICommand cmdLaunch
    {
        get => _cmdLaunch;
        set
        {
            if (object.Equals(_cmdLaunch, value))
                return;

            _cmdLaunch = value;
            OnPropertyChanged(nameof(cmdLaunch));
        }
    }

    public bool bInternalBrowser
    {
        get => internalBrowser;
        set
        {
            if (internalBrowser == value)
                return;

            internalBrowser = value;
            OnPropertyChanged(nameof(bInternalBrowser));
        }
    }

    public void UpdateVm(string mainLink, string openLink, string pwd, int secMode, string title, bool internalBrowser)
    {
        MainLink = mainLink;
        OpenLink = openLink;
        this.pwd = pwd;
        SecureUrlMode = secMode;
        Title = title;
        this.bInternalBrowser = internalBrowser;
    }

    public void Initialize(SecureUrlLancher window)
    {
        owner = window;
    }

    public void LaunchSecureUrl()
    {
        // A failed selection check returns with the window still open.
        if (!owner.clientSearch.ValidateSelection(owner))
        {
            return;
        }


        string userId = owner.clientSearch.__getSelectedViewId();

        // Turns a null Title into an empty string, which raises a change notification, before it
        // is logged and used as the BridgeApps lookup key.
        if (string.IsNullOrEmpty(Title))
            Title = string.Empty;

        string logMsg = StringTable.Get(130) + Title + " - " + userId;
        string uLink = string.Empty;

        UFT_Helper.ShowLogMessage(logMsg, string.Empty, NorenConstants.LogMsgType.Alert);

        //Xfin
        if (SecureUrlMode == 0)
        {
            // Titles in BridgeApps take the token path, and the request carries a %dt%
            // placeholder. The link is finished in ProcessMessageResponse_OTP, so this branch
            // returns without closing the window.
            if (NorenStores.userData.BridgeApps.Contains(Title))
            {
                //Xinbridge
                string token_req = "@" + userId + "@" + userId + "@%dt%@" + NorenStores.userData.get_LoggedInBroker() + "@" + OpenLink;

                MilaBex.ReqBroker.GetHandShakeToken(ProcessMessageResponse_OTP, token_req, userId);

                return;
            }
            else
            {
                //Xintegrate
                string encReqData = "@" + NorenStores.userData.LoggedInUser + "@" + userId + "@" + pwd + "@" + NorenStores.userData.get_LoggedInBroker() + "@" + OpenLink;
                // Example: for logged-in user U1, selected client C1, password P, broker B and
                // open link L, the data is "@U1@C1@P@B@L". It is Base64 encoded and appended after
                // MainLink and "request=".
                uLink = MainLink + "request=" + NorenUtils.GetBase64Encode(encReqData);
            }
        }
        else if (SecureUrlMode == 1)
        {
            //Blu-One Click
            string apiKey = NorenStores.userData.GetApiKey();
            string spdId = NorenStores.userData.GetSpId();
            // Either key missing aborts with an error and leaves the window open.
            if (string.IsNullOrEmpty(apiKey) || string.IsNullOrEmpty(spdId))
            {
                UFT_Helper.ShowLogMessage("Authentication keys are required, contact Administrator.", "Launch link", NorenConstants.LogMsgType.Error);
                return;
            }

            // The selected user id is signed with the API key by an HMAC-SHA512 helper and sent as
            // the jffers parameter after the SP id prefix.
            string _passMsg = UFT_Helper.GenerateHMAC_SHA512String(userId, apiKey);

            uLink = spdId + "userid=" + userId + "&jffers=" + _passMsg;
        }
        else if (SecureUrlMode == 2)
        {
            //Other Apps
            string nseClientId = NorenStores.userData.GetNseClientCode();
            string bseClientId = NorenStores.userData.GetBseClientCode();
            string mcxClientId = NorenStores.userData.GetMcxClientCode();
            string _appUserKey = UFT_Helper.GetBase64EnDeCodette(userId);
            uLink = NorenStores.userData.GetLaunchApi();

            // The launch API base and all three exchange client codes must be non-empty, or the
            // launch aborts with the window open.
            if (string.IsNullOrEmpty(nseClientId) || string.IsNullOrEmpty(bseClientId) || string.IsNullOrEmpty(mcxClientId)
                || string.IsNullOrEmpty(uLink))
            {
                UFT_Helper.ShowLogMessage("Authentication keys are required, contact Administrator.", "Launch link", NorenConstants.LogMsgType.Error);
                return;
            }

            uLink = uLink + "user_key=" + _appUserKey + "&nse_cd=" + nseClientId + "&bse_cd=" + bseClientId + "&mcx_cd=" + mcxClientId + "&app_name=SYVADEX";
        }


        // An empty link, as with an unrecognised mode, opens nothing, but the window still closes
        // below.
        if (!string.IsNullOrEmpty(uLink))
        {
            if (bInternalBrowser)
                UFT_Invoker.InvokeChart_WinDowsWeb(this.Title, uLink);
            else
                ApiUtils.Safe_StartProcess(uLink);
        }

        owner.Close();
    }

    /// <summary>
    /// Completes the token path. The request handle bytes are read back as ASCII, their %dt%
    /// placeholder is replaced with the response's session OTP, and the result is Base64 encoded
    /// onto MainLink.
    /// </summary>
    public static void ProcessMessageResponse_OTP(ProtoBuf.IExtensible requestData, bool rspTimedOut, byte[] requestHandle, byte[] rspSerializedData)
    {
        /* This function should not modify any UI property thus preventing the need to invoke UI Dispatcher, currently not done since changes has been applied to UI content */
        Application.Current.Dispatcher.Invoke(() =>
        {
            if (!rspTimedOut)
            {
                OmsProtos.UserDetails deSerializedObject = MilaBex.UFT_Convertor.ProtoDeSerializer<OmsProtos.UserDetails>(rspSerializedData, true);

                // A null handle or response ends silently, leaving the window open.
                if (requestHandle is not null && deSerializedObject is not null)
                {
                    string userToken = System.Text.Encoding.ASCII.GetString(requestHandle);
                    if (string.IsNullOrEmpty(userToken))
                        return;

                    // The method is static, so the view model is reached through the stored
                    // launcher window rather than through this instance.
                    SecureUrlLancherViewModel vm = NorenStores.NorenWindows.secureUrlLauncher.vm;
                    userToken = userToken.Replace("%dt%", deSerializedObject.UserSessOtp);

                    string openLink = vm.MainLink + "request=" + NorenUtils.GetBase64Encode(userToken);
                    if (!string.IsNullOrEmpty(openLink))
                    {
                        if (vm.bInternalBrowser)
                        {
                            UFT_Invoker.InvokeChart_WinDowsWeb(vm.Title, openLink);
                        }
                        else
                        {
                            ApiUtils.Safe_StartProcess(openLink);
                        }
                    }
                    // Closing only after opening keeps the window's values available up to this
                    // point.
                    vm.owner.Close();
                }
            }
            else
            {
                // On timeout only an alert is shown; the window stays open so the user can retry
                // the launch.
                UFT_Helper.ShowLogMessage("Failed to get OTP. Please retry.", "Launch link", NorenConstants.LogMsgType.Alert);
            }
            return;
        });
    }
}
