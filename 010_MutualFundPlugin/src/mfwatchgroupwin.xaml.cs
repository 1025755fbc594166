/*
 * Backs a window for mutual fund watch groups, bound to a single MFGroupWinViewModel kept in
 * MutualFundStores that is created on first open and shared afterwards.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media.Imaging;
using SyreVex;

namespace MutualFundPlugin
{
    /// <summary>
    /// Interaction logic for MFwatchGroupWin.xaml
    /// </summary>
    public partial class MFwatchGroupWin : WindowBase
    {
        MFGroupWinViewModel viewModel;

        public MFwatchGroupWin()
        {
            this.InitializeComponent();

            if (MutualFundStores._viewmfGroup == null)
                MutualFundStores._viewmfGroup = new MFGroupWinViewModel();
            viewModel = MutualFundStores._viewmfGroup;
            this.DataContext = viewModel;

            viewModel.SetTargetWin(this);
        }

        private void PreDefinedGrp_RowDoubleClick(object sender, DevExpress.Xpf.Grid.RowDoubleClickEventArgs e)
        {
            // Double-clicking a predefined group row asks the view model to load the selected
            // group.
            viewModel.LoadSelectedPreDefgrp();
        }

        /// <summary>
        /// Declared with new, so it hides the base member and runs only when called through an
        /// MFwatchGroupWin reference.
        /// </summary>
        public new BitmapImage GetPluginIcon()
        {
            return (BitmapImage)this.TryFindResource("MFGroupIcon");
        }
    }
}
