using System;
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using MilaBex;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ReGenerateOrders.xaml
    /// </summary>
    public sealed partial class ReGenerateOrders : WindowBase
    {
        private ReGenerateOrdersViewModel viewModel = null!;

        public ReGenerateOrders()
        {
            InitializeComponent();

            // The view model is also stored in NorenStores.reGenerateOrdersViewModel, so the latest window's instance is
            // the one reachable from there.
            NorenStores.reGenerateOrdersViewModel = new ReGenerateOrdersViewModel();
            viewModel = NorenStores.reGenerateOrdersViewModel;
            DataContext = viewModel;
            viewModel.SetHost(this);
        }

        /// <summary>
        /// The product is picked again on close of the drop-down, because reselecting the same
        /// exchange does not run the Exchange setter.
        /// </summary>
        private void cmbExch_DropDownClosed(object sender, EventArgs e)
        {
            if (cmbExch.SelectedIndex != -1)
                viewModel.SelectFirstProduct();
        }
    }
}
