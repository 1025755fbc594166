/*
 * Builds the settings tab with its own view model as binding source, and lets a click on a text
 * block swap which of two stack panels is shown.
 */
using NorenBluApi;
using SyreVex;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyvaDex.Properties;

namespace SyvaDex
{
    public sealed partial class TabBluSettings : System.Windows.Controls.TabItem
    {
        public TabBluSettingsViewModel ViewModel;
        public TabBluSettings()
        {
            InitializeComponent();
            this.ViewModel = new TabBluSettingsViewModel(this);
            // The view model exists before it becomes the data context, so bindings resolve
            // against it.
            this.DataContext = this.ViewModel;
            this.ViewModel.SetSettingsTab(this);
        }

        void Grid_Loaded(object sender, RoutedEventArgs e)
        {
        }

        void TextBlock_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // Any state other than Visible, including Hidden, takes the else branch, so
            // einStackPanel is shown there.
            if (einStackPanel.Visibility == Visibility.Visible)
            {
                einStackPanel.Visibility = Visibility.Collapsed;
                stkpCustomLayouts.Visibility = Visibility.Visible;
            }
            else
            {
                stkpCustomLayouts.Visibility = Visibility.Collapsed;
                einStackPanel.Visibility = Visibility.Visible;
            }
        }
    }
}
