using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;

namespace SyvaDex
{
    /// <summary>
    /// Data context of the login window and its pages: the title parts, the loader, the login
    /// options and the exchange rows of the preference page.
    /// </summary>
    public sealed partial class LoginWindowViewModel : BaseViewModel
    {
        /// <summary>
        /// The exchange whose scrips are being downloaded; LoginHelper sets it per exchange and the
        /// scrip reply handler writes the count back into it.
        /// </summary>
        public static ExchListGridDataForm DownloadingExchange;

        /// <summary>
        /// The rows of GridData by exchange name, so a row is added once per exchange.
        /// </summary>
        public Dictionary<string, ExchListGridDataForm> GridDataByExchange = new Dictionary<string, ExchListGridDataForm>();

        /// <summary>
        /// Set once the login page has built its view, so a return to the page only restores the
        /// user id.
        /// </summary>
        public bool IsPageBuilt;

        public bool bAppClosing;
        public bool bLoadDisclaimer;
        public bool IsQuickLoginEnabled = true;
        public string strSelConName = string.Empty;
        public string versionNum = string.Empty;
        public string sebiRegInfo = string.Empty;

        /// <summary>
        /// Set once the external sign-in page is shown (LoginExtAuth.NavigateEnroll).
        /// </summary>
        public bool IsRetry;

        /// <summary>
        /// The id of this client instance that the external sign-in is keyed to: LoginExtAuth
        /// subscribes the login reply under it and appends it to the sign-in address.
        /// </summary>
        public string MyClientEUI = string.Empty;

        private LoginPage _loginPage;
        private ObservableCollection<ExchListGridDataForm> _GridData = new ObservableCollection<ExchListGridDataForm>();
        private ExchListGridDataForm _SelectedExchItem;
        private Visibility _ShowLoaderCtrl = Visibility.Hidden;
        private string _loadText = string.Empty;
        private string _AppTitle = string.Empty;
        private string _AppPrefix = string.Empty;
        private string _AppSufix = string.Empty;
        private bool _bShowAppName;
        private bool _bShowClrAppName;
        private Visibility _bTwoFAMode = Visibility.Collapsed;
        private Visibility _bShowBranding = Visibility.Visible;
        private bool _QuickLogin;
        private bool _ConfirmDwnld = true;
        private bool _ClearDwnld;

        public ObservableCollection<ExchListGridDataForm> GridData
        {
            get => _GridData;
            set { _GridData = value; OnPropertyChanged(nameof(GridData)); }
        }

        public ExchListGridDataForm SelectedExchItem
        {
            get => _SelectedExchItem;
            set { _SelectedExchItem = value; OnPropertyChanged(nameof(SelectedExchItem)); }
        }

        public Visibility ShowLoaderCtrl
        {
            get => _ShowLoaderCtrl;
            set { _ShowLoaderCtrl = value; OnPropertyChanged(nameof(ShowLoaderCtrl)); }
        }

        public string loadText
        {
            get => _loadText;
            set { _loadText = value; OnPropertyChanged(nameof(loadText)); }
        }

        public string AppTitle
        {
            get => _AppTitle;
            set { _AppTitle = value; OnPropertyChanged(nameof(AppTitle)); }
        }

        public string AppPrefix
        {
            get => _AppPrefix;
            set { _AppPrefix = value; OnPropertyChanged(nameof(AppPrefix)); }
        }

        public string AppSufix
        {
            get => _AppSufix;
            set { _AppSufix = value; OnPropertyChanged(nameof(AppSufix)); }
        }

        public bool bShowAppName
        {
            get => _bShowAppName;
            set { _bShowAppName = value; OnPropertyChanged(nameof(bShowAppName)); }
        }

        public bool bShowClrAppName
        {
            get => _bShowClrAppName;
            set { _bShowClrAppName = value; OnPropertyChanged(nameof(bShowClrAppName)); }
        }

        public Visibility bTwoFAMode
        {
            get => _bTwoFAMode;
            set { _bTwoFAMode = value; OnPropertyChanged(nameof(bTwoFAMode)); }
        }

        public Visibility bShowBranding
        {
            get => _bShowBranding;
            set { _bShowBranding = value; OnPropertyChanged(nameof(bShowBranding)); }
        }

        public bool QuickLogin
        {
            get => _QuickLogin;
            set { _QuickLogin = value; OnPropertyChanged(nameof(QuickLogin)); }
        }

        public bool ConfirmDwnld
        {
            get => _ConfirmDwnld;
            set { _ConfirmDwnld = value; OnPropertyChanged(nameof(ConfirmDwnld)); }
        }

        public bool ClearDwnld
        {
            get => _ClearDwnld;
            set { _ClearDwnld = value; OnPropertyChanged(nameof(ClearDwnld)); }
        }

        /// <summary>
        /// Registers the login page that this model serves.
        /// </summary>
        public void SetLoginPage(LoginPage page)
        {
            _loginPage = page;
        }

        /// <summary>
        /// Runs when the contract download has finished and the main window is about to open:
        /// the loader goes away and the page no longer takes input.
        /// </summary>
        public void OnDownloadFinished()
        {
            ShowLoaderCtrl = Visibility.Hidden;
            loadText = string.Empty;
            if (_loginPage != null)
            {
                _loginPage.IsEnabled = false;
            }
        }

        /// <summary>
        /// The external sign-in window was closed before the login completed: the login window,
        /// which hid itself for it, comes back with the login page ready for another try.
        /// </summary>
        public void CancelLogin()
        {
            IsRetry = false;
            ShowLoaderCtrl = Visibility.Hidden;
            NorenStores.NorenWindows.loginWindow.Visibility = Visibility.Visible;
            NorenStores.NorenWindows.loginPage.ResetLogin();
        }
    }
}
