/*
 * Shows a window whose bindings use one static, shared view model, created on first construction
 * and reused by later instances. The constructor hands the window to that view model, and each
 * show reloads the color list before the base show logic runs.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluUserCustomize.xaml
    /// </summary>
    public partial class BluUserCustomize : WindowBase
    {
        public BluUserCustomize()
        {
            InitializeComponent();
            // Checking for null means every window instance shares one view model and its state.
            if (NorenStores.bluColorCustViewModel == null)
            {
                NorenStores.bluColorCustViewModel = new BluColorCustViewModel();
            }
            DataContext = NorenStores.bluColorCustViewModel;
            NorenStores.bluColorCustViewModel.SetTargetWin(this);
        }
        public override void OnShowWindow(object[] arrParams)
        {
            // Reloading on every show, not only at construction, refreshes the list for a reused
            // window.
            NorenStores.bluColorCustViewModel.LoadBluColorList();
            base.OnShowWindow(arrParams);
        }
    }
}
