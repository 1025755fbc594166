using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// The assign-account window: the user it is opened for (AssignAccountViewModel.User) and the
    /// accounts assigned to that user. Built in code, as FloatLogWindow is.
    /// </summary>
    public sealed class AssignAccount : WindowBase
    {
        public AssignAccount()
        {
            Title = nameof(AssignAccount);
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Width = 360;
            Height = 420;

            // The shared view model exists before the invoker fills it, so the bindings below
            // always have a source.
            if (NorenStores.assignAccountViewModel == null)
            {
                NorenStores.assignAccountViewModel = new AssignAccountViewModel();
            }
            DataContext = NorenStores.assignAccountViewModel;

            TextBlock userText = new TextBlock { Margin = new Thickness(8) };
            userText.SetBinding(TextBlock.TextProperty, new Binding("User.UserId"));
            DockPanel.SetDock(userText, Dock.Top);

            ListBox accountList = new ListBox { Margin = new Thickness(8, 0, 8, 8) };
            accountList.SetBinding(ItemsControl.ItemsSourceProperty, new Binding("User.AcctIds"));

            DockPanel root = new DockPanel();
            root.Children.Add(userText);
            root.Children.Add(accountList);
            Content = root;
        }
    }
}
