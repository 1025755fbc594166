/*
 * Window for customising user colours, bound to a single view model kept in NorenStores that is
 * created on first open and reused by every later window.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Core;
using SyreVex;
using DevExpress.Xpf.Grid;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for UserColorCustomize.xaml
    /// </summary>
    public sealed partial class UserColorCustomize : SyreVex.WindowBase, System.Windows.Markup.IComponentConnector
    {
        public UserColorCustomize()
        {
            InitializeComponent();
            if (NorenStores.bluColorCustViewModel == null)
                NorenStores.bluColorCustViewModel = new BluColorCustViewModel();
            DataContext = NorenStores.bluColorCustViewModel;
            // This gives the shared model the current window, replacing any window it held before.
            NorenStores.bluColorCustViewModel.SetTargetWin(this);
        }


        public override void OnShowWindow(params object[] args)
        {
            base.OnShowWindow(args);
        }
    }
}
