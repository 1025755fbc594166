using System.Windows;
using System.Windows.Controls;
using SyreVex;

namespace SolriLia
{
    /// <summary>
    /// Interaction logic for SettingsWin.xaml
    /// </summary>
    public partial class SettingsWin : WindowBase
    {
        public SettingsWin()
        {
            InitializeComponent();
            ViewModel.SetTargetWin(this);

        }

        /// <summary>
        /// The chart settings (the view model the window edits).
        /// </summary>
        public SettingsViewModel Settings => ViewModel;

        /// <summary>
        /// Closing only hides the window, so the same instance and view model can be shown again.
        /// </summary>
        private void SettingsWin_OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            e.Cancel = true;  
            Visibility = Visibility.Hidden;
        }

    }
}
