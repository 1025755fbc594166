using System.Windows;
using SyvaDex.CustomControls;
using DevExpress.Xpf.LayoutControl;

namespace SyvaDex
{
    public sealed partial class TabBluProp : System.Windows.Controls.TabItem
    {
        public TabBluProp()
        {
            InitializeComponent();
            // The property tab binds straight to the shared NorenStores.bluSummaryViewModel object, so every
            // binding reads the same data other views use.
            this.DataContext = NorenStores.bluSummaryViewModel;
        }
    }
}
