/*
 * Backs a window that edits magnet definitions. It shares one CreateMagDefViewModel kept in
 * NorenStores, so its state outlives any single window. The constructor creates that view model on
 * first use, gives it this window, binds it as the data context, and wires the scrip search box to
 * the scrip store and to the view model's search callback. Direction and account changes reset the
 * view model's defaults before applying the new choice. Showing the window resets defaults again
 * and requests every magnet definition, with the view model handling the reply.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using DevExpress.Data;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.PropertyGrid;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using static MilaBex.ReqBroker;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for CreateMagDefWin.xaml
    /// </summary>
    public sealed partial class CreateMagDefWin : WindowBase
    {
        public CreateMagDefViewModel viewModel;
        
        public CreateMagDefWin()
        {
            InitializeComponent();
            // Created only when missing, so a second window reuses the existing view model and its
            // earlier values remain until ResetDefaultValues runs.
            if (NorenStores.createMagDefViewModel == null)
                NorenStores.createMagDefViewModel = new CreateMagDefViewModel();
            NorenStores.createMagDefViewModel.SetWindow(this);
            viewModel = NorenStores.createMagDefViewModel ;
			this.DataContext = viewModel;
            ScripNameTextBox.SetOkName(NorenStores.scripsDb);
            ScripNameTextBox.Callback(NorenStores.createMagDefViewModel.OnSearchScripOfSeWIn);
        }
        
		public static string RoleKey => "CreateMagDef";

        #region Mine
        #region Event handlers
        /// <summary>
        /// Each of the four direction handlers resets defaults first and sets the direction last,
        /// so the chosen direction is the final value written.
        /// </summary>
        private void RadioButton_Checked(
            object sender, RoutedEventArgs e)
        {
            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetDirection(UFTConstants.Direction.BUY);
        }

        private void RadioButton_Checked_1(
            object sender, RoutedEventArgs e)
        {
            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetDirection(UFTConstants.Direction.SELL);
        }
        
        private void RadioButton_Checked_2(
            object sender, RoutedEventArgs e)
        {
            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetDirection(UFTConstants.Direction.PROOF);
        }

        private void RadioButton_Checked_3(
            object sender, RoutedEventArgs e)
        {
            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetDirection(UFTConstants.Direction.CLIENT);
        }

        /// <summary>
        /// The preview event fires before the focused child sees the key, and it is not marked
        /// handled, so Space still reaches that control after the constituent is selected.
        /// </summary>
        private void CreateMagDefWin_PreviewKeyDown(
            object sender, System.Windows.Input.KeyEventArgs e)
        {
            if (e.Key == System.Windows.Input.Key.Space)
            {
                viewModel.OnSelectConstituent();
            }
        }
        
         /// <summary>
        /// Exchange Chaged
        /// </summary>
        private void Exchange_selection_Changed(
            object sender, SelectionChangedEventArgs e)
        {
            string exch = string.Empty;
            // With no selection the handler returns at once, leaving the search box's popup,
            // watched scrip and filter unchanged.
            if (Exchange.SelectedItem == null)
                return;

            exch = Exchange.SelectedItem.ToString();
            // Closes the popup and clears the watched scrip before the new exchange filter is
            // applied.
            ScripNameTextBox.SetPopupOpen(false);
            ScripNameTextBox.ResetWatchScrip();
            ScripNameTextBox.SetExchangeFilter(exch);
        }

        public override void OnShowWindow(object[] obj)
        {
            base.OnShowWindow(obj);
            viewModel.ResetDefaultValues();

            // Request for Magnets
            GetAllMagDefinition(viewModel.OnAllMagDefinitionEx);
        }

        private void EntAccount_selection_Changed(
            object sender, SelectionChangedEventArgs e)
        {
            string account = string.Empty;
            if (EntAccount.SelectedItem == null)
                return;

            account = EntAccount.SelectedItem.ToString();
            NorenStores.createMagDefViewModel.ResetDefaultValues();
            NorenStores.createMagDefViewModel.SetAccount(account);
        }
        private void grdcAlign_MouseDoubleClick(
            object sender, MouseButtonEventArgs e)
        {
            // A double-click acts only when a row is selected, unlike the Space key path above.
            if (viewModel.SelectedItem != null)
                viewModel.OnSelectConstituent();
        }
        #endregion
		#endregion
	}
}
