/*
 * Tab item that creates its own workspace view model, exposes it through a public field and binds
 * to it.
 */
using System.Windows;
using System.Windows.Controls;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public partial class TabWorskspace : TabItem
    {
        public TabWorskspaceVModel vmSettings;

        public TabWorskspace()
        {
            InitializeComponent();
            vmSettings = new TabWorskspaceVModel();
            DataContext = vmSettings;
        }
    }
}
