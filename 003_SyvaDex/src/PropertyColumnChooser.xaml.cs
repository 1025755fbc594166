using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for PropertyColumnChooser.xaml
    /// </summary>
    public sealed partial class PropertyColumnChooser : SyreVex.WindowBase
    {

        /// <summary>
        /// Builds the grid and view declared in PropertyColumnChooser.xaml; no other setup is done
        /// here.
        /// </summary>
        public PropertyColumnChooser()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// The choice of shown properties of the property grid this window was opened for (its DataContext) is
        /// kept in the property-grid store under its model's key, and the grid shows only those.
        /// </summary>
        private void OnApplyClick(object sender, RoutedEventArgs e)
        {
            if (DataContext is SyreVex.UFT_PropGrid grid && grid.SelectedObject is SyreVex.UFT_PropGridModel model)
            {
                NorenStores.uftActions.AddToPropertyGridStore(model.PropGridKey, model.PropertyItems);
                grid.InvalidateData();
            }
        }
    }
}
