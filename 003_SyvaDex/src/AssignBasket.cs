/*
 * Opens the basket-assignment window. It builds a fresh AssignBasketViewModel and stores it in
 * NorenStores.assignBasketViewModel, replacing any earlier one. It then binds that model as the
 * DataContext, hands it the window and forwards two combo-box events to it.
 */
#pragma warning disable CS1591, CS0169, CS0649
#nullable enable
using System;
using System.Diagnostics.CodeAnalysis;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Grid;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for AssignBasket.xaml
    /// </summary>
    public sealed partial class AssignBasket : WindowBase
    {
        private AssignBasketViewModel _assignBasketVM;
        public AssignBasket()
        {
            InitializeComponent();
            NorenStores.assignBasketViewModel = new AssignBasketViewModel();
            _assignBasketVM = NorenStores.assignBasketViewModel;
            DataContext = _assignBasketVM;
            _assignBasketVM.Initialize(this);
        }

        private void cmbmessagebox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            _assignBasketVM.basketvaluechangeditems();
        }
        private void cmbbasketname_DropDownClosed(object sender, EventArgs e)
        {
            // Closing the basket drop-down with nothing picked leaves SelectedIndex at -1, so
            // announcement is skipped.
            if (cmbbasketname.SelectedIndex != -1)
            {
                _assignBasketVM.announcement();
            }
        }
    }

}
