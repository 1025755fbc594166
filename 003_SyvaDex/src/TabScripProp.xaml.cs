/*
 * Tab item that binds its content to the shared scrip-properties view model kept in NorenStores.
 */
using DevExpress.Xpf.LayoutControl;
using System.Windows.Controls;

namespace SyvaDex
{
    public partial class TabScripProp : TabItem
    {
        public TabScripProp()
        {
            InitializeComponent();
            DataContext = NorenStores.scripPropertiesViewModel;
        }
    }
}
