using System.Windows;

using SyreVex;

namespace SyvaDex
{

    /// <summary>
    /// Interaction logic for RedLtpRangeWindow.xaml
    /// </summary>
    public sealed partial class RedLtpRangeWindow : WindowBase
    {
        public RedLtpRangeWindow()
        {
            InitializeComponent();

            // The window binds to the shared NorenStores.redProfilesViewModel instance and calls web on it each
            // time a window is created.
            this.DataContext = NorenStores.redProfilesViewModel;
            NorenStores.redProfilesViewModel.web();
        }
    }
}
