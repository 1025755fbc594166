/*
 * Dock window that lists the notification categories. It binds to the shared
 * NorenStores.notificationWinViewModel rather than a view model of its own, and when loaded it
 * fills in the default categories if the list is empty.
 */
namespace SyvaDex.UFT_Windows
{
    using System.Windows;
    using System.Windows.Controls;

    using MilaBex;
    using SyreVex;

    /// <summary>
    ///     Interaction logic for NotificationWin.xaml
    /// </summary>
    public sealed partial class NotificationWin : UFT_DockWindow
    {
        /// <summary>
        /// The data context is NorenStores.notificationWinViewModel, not this field.
        /// </summary>
        public NotificationWinViewModel objNotifyStore;

        public NotificationWin()
        {
            this.InitializeComponent();
            // Creates a view model only when none has been set yet, so this window and the other
            // callers share one instance.
            if (NorenStores.notificationWinViewModel == null)
            {
                NorenStores.notificationWinViewModel = new NotificationWinViewModel();
            }
            this.DataContext = NorenStores.notificationWinViewModel;
        }

        private void UcLoaded(object sender, RoutedEventArgs e)
        {
          // The empty check is deferred through the dispatcher, so it runs after loading completes
          // rather than inside the Loaded handler.
          this.Dispatcher.BeginInvoke(() => {
               if (NorenStores.notificationWinViewModel.notificationSrc.Count == 0)
               {
                                                   NorenStores.notificationWinViewModel.LoadNotificationDefault();
               }
          });
        }
    }
}
