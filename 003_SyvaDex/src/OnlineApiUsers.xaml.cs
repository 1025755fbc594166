/*
 * Code-behind for a dock window that creates its own private OnlineAPIUserViewModel, binds it as
 * DataContext and passes the window to it; docking the window reloads the online user list only
 * when the application status is Ready.
 */
using System.Windows;

namespace SyvaDex;

public sealed partial class OnlineApiUsers
{
    #region Variables

    private OnlineAPIUserViewModel? _viewModel;

    #endregion
    public OnlineApiUsers()
    {
        InitializeComponent();
        _viewModel = new OnlineAPIUserViewModel();
        DataContext = _viewModel;
        _viewModel.SetScreen(this);
    }
    #region Functions
    public static string RoleKey => "OnlineAPIUsersKey";

    private void btnShowHideToolBar_Click(object sender, RoutedEventArgs? e)
    {
        _viewModel?.cmdShowHideToolBar.Execute(null);
    }

    public override void OnInvokeDockWindow(object[]? param)
    {
        base.OnInvokeDockWindow(param);
        if (NorenStores.AppStatus == MilaBex.NorenConstants.AppStatus.Ready)
            _viewModel!.RefreshOnlineUsers();
    }
    #endregion
}
