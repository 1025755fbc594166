/*
 * Tab item whose data context is the shared NorenStores.scripPropertiesViewModel and which marks
 * every grid menu event as handled.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    public sealed partial class TabScripConsdata : TabItem
    {
        public TabScripConsdata()
        {
            InitializeComponent();
            this.DataContext = NorenStores.scripPropertiesViewModel;
        }

        private void OnShowGridMenu(object sender, GridMenuEventArgs e)
        {
            e.Handled = true;
        }
    }
}
