/*
 * Creates a fresh PositionConversionViewModel, publishes it through NorenStores, binds it as the
 * DataContext, hands the window to it through SetWindow, and forwards the select-all checkbox
 * events to it.
 */
using System.Windows;
using System.Windows.Controls;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class PositionConversion : SyreVex.WindowBase
    {
        #region MemberVar

        PositionConversionViewModel pC_VM;

        #endregion MemberVar

        #region Constructor

        public PositionConversion()
        {
            this.InitializeComponent();
            // Each new window replaces the shared instance, so
            // PositionConversionCommonConverterClass reads the view model of the most recently
            // constructed window.
            NorenStores.positionConversionViewModel = new PositionConversionViewModel();
            this.pC_VM = NorenStores.positionConversionViewModel;
            this.DataContext = pC_VM;
            this.pC_VM.SetWindow(this);
        }
        #endregion

        private void ConversionTypeChanged(object sender, SelectionChangedEventArgs e)
        {
        }

        private void SelectAll_Checked(object sender, RoutedEventArgs e)
        {
            this.pC_VM.SelectAllRB_Checked();
        }

        private void SelectAll_UnChecked(object sender, RoutedEventArgs e)
        {
            this.pC_VM.SelectAllRB_UnChecked();
        }
    }
}
