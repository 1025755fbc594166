/*
 * Hosts an order-entry window that embeds an AddScripControl set up for this form, two client
 * pickers and a market-protection selector, all bound to one view model kept in NorenStores. The
 * view model is created on the first construction and reused afterwards, so its state outlives any
 * single window. The constructor wires the scrip control and both client boxes to that view
 * model's handlers. Each show resets the order, reloads clients and defaults, then applies an
 * optional parameter.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Mvvm;
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;

namespace SyvaDex
{
    public sealed partial class ImmediateSliceOrder : WindowBase
    {
        public AddScripControl AScrip;
        /// <summary>Role key for <see cref="RoleWindowAttribute"/> (<c>ImmediateSliceOrder</c>).</summary>
        public static string RoleKey => nameof(ImmediateSliceOrder);

        #region Constructor
        public ImmediateSliceOrder()
        {
            InitializeComponent();

            AScrip = new AddScripControl(false);
            AScrip.SetOrderPlacementControl(false);
            AScrip.ShowCash();
            AScrip.ShowCash(false);
            AScrip.ShowBfo(true);
            AScrip.ScripGrid.Visibility = Visibility.Collapsed;
            AScrip.ShowCurrency();
            AScrip.ShowCurrency(true);
            AScrip.ShowBD(false);
            cbE.SetOkName(NorenStores.clientsDb);
            cbC.SetOkName(NorenStores.clientsDb);
            gr.Children.Add(AScrip);

            #region VM items

            // The view model is created only when missing, so every later window shares the same
            // instance and its state.
            if (NorenStores.immediateSliceOrdViewModel == null) NorenStores.immediateSliceOrdViewModel = new ImmediateSliceOrdViewModel();
            this.DataContext = NorenStores.immediateSliceOrdViewModel;
            #endregion
            NorenStores.immediateSliceOrdViewModel.SetParentWin(this);
            // Scrip entry, exchange change and both client selections are forwarded to the shared
            // view model.
            AScrip.SetOnKeyEnterFn(NorenStores.immediateSliceOrdViewModel.OnScripSelected);
            cbE.RegisterValueChangedAction(NorenStores.immediateSliceOrdViewModel.OnClientESelected);
            cbC.RegisterValueChangedAction(NorenStores.immediateSliceOrdViewModel.OnClientCSelected);
            AScrip.BindOnExchangeChanged(NorenStores.immediateSliceOrdViewModel.OnScripChanged);
        }

        public override void OnShowWindow(object[] parameter)
        {
            if (NorenStores.immediateSliceOrdViewModel != null)
            {
                NorenStores.immediateSliceOrdViewModel.ResetOrder();
                NorenStores.immediateSliceOrdViewModel.LoadClients();
                NorenStores.immediateSliceOrdViewModel.LoadDefaults();
            }
            // The parameter is applied after the reset and the defaults, so what it sets is not
            // overwritten by them; only the first element is used.
            if (parameter != null && parameter.Length > 0) NorenStores.immediateSliceOrdViewModel.SetParameter(parameter[0]);

            base.OnShowWindow(parameter);
        }

        #endregion Constructor
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws unless the left button is down, for example on a middle-button
            // press; the empty catch absorbs that.
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    this.DragMove();
                }
                catch
                {
                }
            }
        }

        private void cmbMktPol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string selectedStatus = string.Empty;

            // A null selection returns before anything is cleared.
            if (cmbMktPol.SelectedItem == null) return;
            selectedStatus = cmbMktPol.SelectedItem.ToString();
            txtMktProt.IsFromUpDwnBtns = false;
            // Every branch clears mktProtPerc. The branches differ only in whether the protection
            // box is enabled, and only the protection choice turns on up/down-button input.
            switch (selectedStatus)
            {
                case WindowText.New_OPEN:

                    txtMktProt.IsEnabled = true;
                    NorenStores.immediateSliceOrdViewModel.mktProtPerc = "";
                    break;

                case WindowText.New_MP_No_Protect:

                    txtMktProt.IsEnabled = false;
                    NorenStores.immediateSliceOrdViewModel.mktProtPerc = "";
                    break;

                case WindowText.New_MP_Protect:

                    txtMktProt.IsEnabled = true;
                    txtMktProt.IsFromUpDwnBtns = true;
                    NorenStores.immediateSliceOrdViewModel.mktProtPerc = "";
                    break;

                default:

                    txtMktProt.IsEnabled = true;
                    NorenStores.immediateSliceOrdViewModel.mktProtPerc = "";
                    break;
            }
            // Price is cleared for any non-null selection.
            NorenStores.immediateSliceOrdViewModel.Price = "";
        }

        private void btnDelay_Click(object sender, RoutedEventArgs e)
        {
            popDelay.IsOpen = true;          
            tsCDisc.Focus();
        }
    }
}
