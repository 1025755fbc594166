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
    }
}
