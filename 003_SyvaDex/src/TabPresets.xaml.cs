/*
 * Tab item code-behind that builds its markup, creates a view model given this tab, binds to it,
 * and passes list double-clicks to the view model.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TabPresets.xaml
    /// </summary>
    public sealed partial class TabPresets : TabItem
    {
        public TabPresetsVModel ViewModel;

        public TabPresets()
        {
            InitializeComponent();
            ViewModel = new TabPresetsVModel(this);
            // Bindings declared in the markup resolve against this view model.
            base.DataContext = ViewModel;
        }

        private void EntriesListBox_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            ViewModel.cmd_RowDbClick();
        }
    }
}
