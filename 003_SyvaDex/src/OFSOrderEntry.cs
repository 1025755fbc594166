/*
 * Order entry window for the exchange segment given by n.cor(-184312051). It checks the user's
 * segments and role before opening, then loads a scrip, or an order for modification, into a view
 * model kept in NorenStores. That view model is shared by every instance of the window, so each
 * new window hands itself over with SetOrderEntry and the view model is reset in OnShowWindow. An
 * embedded AddScripControl supplies exchange and symbol selection and calls back into the view
 * model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Linq;

using OmsProtos;
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for MTF_AMO.xaml
    /// </summary>
    public sealed partial class OFSOrderEntry : WindowBase
    {
        #region Private Fields

        private OFSOrdEntryViewModel OFSViewModel;

        public AddScripControl AddScripControl;

        #endregion

        #region Constructors and Destructors

        public OFSOrderEntry()
        {
            InitializeComponent();

            // The view model is created once and then reused, so entries from an earlier window
            // stay until ResetEntry runs in OnShowWindow.
            if (NorenStores.ofsOrdEntryViewModel == null)
                NorenStores.ofsOrdEntryViewModel = new OFSOrdEntryViewModel();

            DataContext = NorenStores.ofsOrdEntryViewModel;

            // Called on every construction because the reused view model must be given the current
            // window.
            NorenStores.ofsOrdEntryViewModel.SetOrderEntry(this);

            this.OFSViewModel = NorenStores.ofsOrdEntryViewModel;

            this.AddScripControl = new AddScripControl(false);

            // The exchange list comes from the view model's segments. Expiry, option, strike and
            // option-type inputs are hidden below, which leaves only exchange and symbol
            // selection.
            AddScripControl.cbExch.ItemsSource = this.OFSViewModel.OFSSegments;
            AddScripControl.showCurrencyTabControl(true);
            AddScripControl.ShowcbExpDateCombo(false);
            AddScripControl.ShowcbOptionCombo(false);
            AddScripControl.ShowUSScripsOnFirstAttempt();
            AddScripControl.SetFirstExchange();

            // A change of exchange makes the view model refresh, and Enter in the control triggers
            // LoadWindow.
            AddScripControl.BindOnExchangeChanged(new Action(OFSViewModel.RefreshExchange));
            AddScripControl.SetOnKeyEnterFn(this.OFSViewModel.LoadWindow);

            AddScripControl.ShowcbSymCombo(true);
            AddScripControl.stExpiry.Visibility = AddScripControl.stStrike.Visibility = AddScripControl.stOptType.Visibility = Visibility.Collapsed;

            PnlParent.Children.Add(AddScripControl);

            // Gives the client search control the clients store and calls CustfirmChecked whenever
            // its value changes.
            CCMarketWatch_Search.SetOkName(NorenStores.clientsDb);
            CCMarketWatch_Search.RegisterValueChangedAction(new Action(this.OFSViewModel.CustfirmChecked));
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// This is the same key that BeforeInvokeWindow passes to IsRoleEnabled.
        /// </summary>
        public static string RoleKey => n.cor(-184436394);

        #endregion

        #region Methods

        /// <summary>
        /// Drags the window on any press except a right-button one. DragMove throws
        /// InvalidOperationException when the left button is not down, and the empty catch keeps
        /// that inside the handler.
        /// </summary>
        private void Grid_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton != MouseButtonState.Pressed)
            {
                try
                {
                    DragMove();
                }
                catch
                {

                }
            }
        }

        /// <summary>
        /// Applies two checks in order, and either one shows an error box and returns false. The
        /// first fails when the user's segment list is known but lacks the n.cor(-184312051) value;
        /// a null list skips this check. The second fails when the role is not enabled.
        /// </summary>
        public override bool BeforeInvokeWindow(object[] prams)
        {
            if (NorenStores.userData.UserExchSegs != null &&
                !NorenStores.userData.UserExchSegs.Contains(n.cor(-184312051)))
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184436378), IconType.Error);
                return false;
            }

            if (!UFT_Helper.IsRoleEnabled(n.cor(-184436394)))
            {
                UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184436454), IconType.Error);
                return false;
            }
            return base.BeforeInvokeWindow(prams);
        }

        public override void OnShowWindow(object[] pram)
        {
            // Clears whatever an earlier window left in the shared view model.
            this.OFSViewModel.ResetEntry();
            base.OnShowWindow(pram);

            // With one argument, a market watch item, or an order book item's mwItem, is loaded
            // once CanPlaceOrder approves it. With two arguments, an order book item is loaded for
            // modification. Anything else falls back to the selected market watch item.
            if (pram != null && pram.Length == 1)
            {
                if (pram[0] is MarketWatchItem winitem)
                {
                    if (OFSViewModel.CanPlaceOrder(winitem, true))
                    {
                        this.OFSViewModel.LoadScrip(winitem, true);
                    }
                }
                else if (pram[0] is OrderBookItem data)
                {
                    if (OFSViewModel.CanPlaceOrder(data))
                        this.OFSViewModel.LoadScrip(data.mwItem, true);
                }
            }
            else if (pram != null && pram.Length == 2)
            {
                if (pram[0] is OrderBookItem data)
                {
                    NorenStores.ofsOrdEntryViewModel.LoadOrderForModify(data, true);
                }
            }
            else
            {
                var twi = UFT_Helper.GetSelMwItem(false);

                // With no selection, the exchange combo is only preset. A selection on another
                // exchange is rejected with a message that names that exchange.
                if (twi == null)
                {
                    AddScripControl.cbExch.SelectedItem = n.cor(-184312051);
                    return;
                }

                if (twi.Exchange != n.cor(-184312051))
                {
                    UFT_Helper.ShowMessageBox(null, n.cor(-184319985), n.cor(-184436425) + twi.Exchange + n.cor(-184434989), IconType.Error);
                    return;
                }

                if (OFSViewModel.CanPlaceOrder(twi, true))
                {
                    this.OFSViewModel.LoadScrip(twi, true);
                }
            }
        }
        #endregion

        /// <summary>
        /// Instrument selection changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OrderSymbolTabObj_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.OFSViewModel.InstrList == null || this.OFSViewModel.InstrList.Count == 0)
                return;

            if (string.IsNullOrEmpty(this.OFSViewModel.SelectedInstr))
                return;

            // A new instrument clears the cut-off flag before UpdateInstrState recomputes the
            // instrument's state.
            OFSViewModel.bIsCutOffChecked = false;

            this.OFSViewModel.UpdateInstrState();

        }

        private void CutOff_Checked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(OFSViewModel.SelectedInstr))
                return;

            // While cut-off is on for the n.cor(-184437570) instrument, the order type is forced
            // to the n.cor(-184307793) value.
            if(this.OFSViewModel.bIsCutOffChecked)
            {
                if (this.OFSViewModel.SelectedInstr.Equals(n.cor(-184437570)))
                    this.OFSViewModel.SelectedOrderType = n.cor(-184307793);
            }
        }

        private void CutOff_UnChecked(object sender, RoutedEventArgs e)
        {
            if (string.IsNullOrEmpty(OFSViewModel.SelectedInstr))
                return;

            // Price entry is enabled again when cut-off is off for the n.cor(-184437570)
            // instrument, or whenever the instrument is the n.cor(-184437530) one.
            if (!this.OFSViewModel.bIsCutOffChecked && this.OFSViewModel.SelectedInstr.Equals(n.cor(-184437570)))
            {
                this.txtPrice.IsEnabled = true;
                return;
            }

            if (this.OFSViewModel.SelectedInstr.Equals(n.cor(-184437530)))
                this.txtPrice.IsEnabled = true;
        }
    }
}
