/*
 * Builds a trigger order panel on a new view model and switches its price, trigger price and
 * condition inputs on or off as combo box selections change. The constructor must run first. It
 * creates the view model, stores it in NorenStores, binds it as DataContext and routes scrip and
 * client search events into it. OnLoaded fills alert defaults once. Each selection handler returns
 * early on a null selection, compares the item's text with QuCons constants, and then sets control
 * states and view model flags.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using static MilaBex.NorenConstants;
using MilaBex;
using SyreVex;
using Microsoft.Win32;


namespace SyvaDex
{
    public sealed partial class TriggerOrderEntryWin : UserControl
    {
        #region Variables Declaration

        /// <summary>
        /// After the constructor this is the same instance as
        /// NorenStores.triggerOrderEntryViewModel, and every handler below reads and writes the
        /// view model through it.
        /// </summary>
        public TriggerOrderaEntryViewModel ViewModel;
        /// <summary>
        /// The field initializer copies the window reference held in NorenStores when the panel is
        /// constructed, so a later change to that store is not seen through this field.
        /// </summary>
        public OrderEntryWindow OrderEntry = NorenStores.NorenWindows.orderEntryWindow;



        #endregion

        #region Methods Definition
        /// <summary>
        /// Each new panel replaces the shared NorenStores.triggerOrderEntryViewModel, so DataContext and ViewModel always
        /// refer to the instance created here, and any earlier panel's view model is no longer the
        /// one held there.
        /// </summary>
        public TriggerOrderEntryWin(TransType tran)
        {
            // Must come first, because ScripSearch, ClientSearch and the combo boxes used below
            // are set up by InitializeComponent.
            InitializeComponent();
            NorenStores.triggerOrderEntryViewModel = new TriggerOrderaEntryViewModel();
            this.DataContext = NorenStores.triggerOrderEntryViewModel ;

            this.ViewModel = NorenStores.triggerOrderEntryViewModel;
            // Any TransType other than Buy leaves IsBuy false.
            ViewModel.IsBuy = (TransType.Buy == (tran));
            ViewModel.Symbol = "";
            NorenStores.triggerOrderEntryViewModel.AuthenticateTriggerOrderWindow(this);

            // The scrip search draws its entries from NorenStores.scripsDb, and a chosen scrip is
            // passed to the view model's OnScripSelected.
            ScripSearch.SetOkName(NorenStores.scripsDb);
            ScripSearch.Callback(ViewModel.OnScripSelected);

            // The client search works the same way on clientsDb, and each value change calls
            // Mm_LoadAlertWindow on the view model.
            ClientSearch.SetOkName(NorenStores.clientsDb);
            ClientSearch.RegisterValueChangedAction(this.ViewModel.Mm_LoadAlertWindow);

            // The reply goes to OnUpdateSettings on the shared handler rather than back to this
            // panel.
            ReqBroker.GetConfigData(NorenStores.NorenUFT_Handler.OnUpdateSettings, "OrdVal_Limit_NormalOrd_ObjCond_Flag", "SUBUSER", string.Empty);

        }
        /// <summary>
        /// WPF can raise Loaded more than once, for example each time the control re-enters the
        /// visual tree. The Count check fills alert types and sets defaults only on the first load,
        /// so later loads neither duplicate entries nor overwrite the user's choices.
        /// </summary>
        private void OnLoaded(object sender, RoutedEventArgs e)
        {
            if(this.ViewModel.EnabledAlertTypes.Count==0)
            {
                this.ViewModel.EnabledAlertTypes.AddRange(TriggerOrderaEntryViewModel.AlertTypes);
                // The first alert type becomes the default selection, and the Cli and Day flags
                // start out true.
                this.ViewModel.SelectAlert = this.ViewModel.EnabledAlertTypes[0];
                this.ViewModel.IsCli = true;
                this.ViewModel.IsDay= true;
            }
        }
        private void OrderTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string text = string.Empty;

            // SelectedItem is null when the selection is cleared, and then nothing is changed.
            if (this.OrderTypeComboBox.SelectedItem == null)
            {
                return;
            }

            text = this.OrderTypeComboBox.SelectedItem.ToString();
            // This handler only ever hides the choice column, for any exchange other than "NFO",
            // and never sets it visible again.
            if (this.ViewModel.Exchange !=  "NFO")
            {
                this.PriceBox.IsChoiceColumnVisible = false;
                this.TriggerPriceBox.IsChoiceColumnVisible = false;
            }
            // Box states by type: gey enables price only; geu disables both; aafg enables both;
            // aafa enables trigger only; get enables price only. An unmatched type leaves both
            // boxes as they were.
            if (text == QuCons.gey)
            {
                this.PriceBox.IsEnabled = true;
                this.TriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.geu)
            {
                this.PriceBox.IsEnabled = false;
                this.TriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.aafg)
            {
                this.PriceBox.IsEnabled = true;
                this.TriggerPriceBox.IsEnabled = true;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.aafa)
            {
                this.PriceBox.IsEnabled = false;
                this.TriggerPriceBox.IsEnabled = true;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.get)
            {
                // get is the only type that turns market protection on and order margin off; every
                // other branch sets the reverse.
                this.PriceBox.IsEnabled = true;
                this.TriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: true);
                this.ViewModel.OrderMarginEnabled = false;
            }
            else
            {
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            // Both main leg prices go back to "0.0" on every non-null selection, so a value typed
            // under the old type does not carry over.
            ViewModel.TriggerPrice = "0.0";
            ViewModel.Price = "0.0";
        }

        /// <summary>
        /// The boxes and prices belong to the one-cancels-other leg, but SetMarketProtection and
        /// OrderMarginEnabled are shared with the main leg. Whichever combo box changed last
        /// decides those two settings for the whole order.
        /// </summary>
        private void OcoOrderTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string text = string.Empty;

            if (this.OcoOrderTypeComboBox.SelectedItem == null)
            {
                return;
            }

            text = this.OcoOrderTypeComboBox.SelectedItem.ToString();
            if (this.ViewModel.Exchange != "NFO")
            {
                this.OcoPriceBox.IsChoiceColumnVisible = false;
                this.OcoTriggerPriceBox.IsChoiceColumnVisible = false;
            }
            // The mapping from type to box states is the same as in the main leg handler, but it
            // acts on the Oco boxes.
            if (text == QuCons.gey)
            {
                this.OcoPriceBox.IsEnabled = true;
                this.OcoTriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.geu)
            {
                this.OcoPriceBox.IsEnabled = false;
                this.OcoTriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.aafg)
            {
                this.OcoPriceBox.IsEnabled = true;
                this.OcoTriggerPriceBox.IsEnabled = true;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.aafa)
            {
                this.OcoPriceBox.IsEnabled = false;
                this.OcoTriggerPriceBox.IsEnabled = true;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            else if (text == QuCons.get)
            {
                this.OcoPriceBox.IsEnabled = true;
                this.OcoTriggerPriceBox.IsEnabled = false;
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: true);
                this.ViewModel.OrderMarginEnabled = false;
            }
            else
            {
                this.ViewModel.SetMarketProtection(isMarketProtectionEnabled: false);
                this.ViewModel.OrderMarginEnabled = true;
            }
            // Only the Oco prices are reset here, so the main leg's price and trigger price keep
            // their values.
            ViewModel.OcoTriggerPrice = "0.0";
            ViewModel.OcoPrice = "0.0";
        }

        private void ExchangeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string text = string.Empty;

            // With no selection the watched scrip is not reset and the filter is left unchanged.
            if (this.ExchangeComboBox.SelectedItem == null)
            {
                return;
            }

            // ResetWatchScrip runs before the new exchange is passed to SetExchangeFilter.
            this.ScripSearch.ResetWatchScrip();

            text = this.ExchangeComboBox.SelectedItem.ToString();
            // The filter receives the selected item's ToString text.
            this.ScripSearch.SetExchangeFilter(text);
        }
        private void ConditionTypeComboBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            string text = string.Empty;

            if (this.ConditionTypeComboBox.SelectedItem == null)
            {
                return;
            }

            text = this.ConditionTypeComboBox.SelectedItem.ToString();
            // Every non-null selection first enables the value box and operator and sets the value
            // text to "0.0". Branches then only need to disable or restrict them.
            this.ConditionValueBox.IsEnabled = true;
            this.ConditionOperatorComboBox.IsEnabled = true;
            this.ConditionValueBox.Text = "0.0";

            // aafw fixes the operator to the first enabled condition and locks it, and the value
            // box then accepts whole numbers only.
            if (text == QuCons.aafw)
            {
                // EnabledCondition must hold at least one entry here and at least four for the defa branch,
                // or the index throws.
                ViewModel.SelectedCondition = ViewModel.EnabledCondition[0];
                ConditionOperatorComboBox.IsEnabled = false;
                this.ConditionValueBox.IsFloatNumeric = false;
                this.ConditionValueBox.IsNumeric = true;
            }
            else
            if (text == QuCons.aafq)
            {
                // aafq keeps the operator usable and limits the value to whole numbers.
                this.ConditionValueBox.IsFloatNumeric = false;
                this.ConditionValueBox.IsNumeric = true;
            }
            else
            if (text == QuCons.defg)
            {
                // defg is handled exactly like aafq.
                this.ConditionValueBox.IsFloatNumeric = false;
                this.ConditionValueBox.IsNumeric = true;
            }
            else
            if (text == QuCons.defe)
            {
                // defe clears Value and locks both the value and the operator, with the condition
                // fixed at index 0. The float setting only matters if the box is enabled again
                // later.
                ViewModel.Value = string.Empty;
                ViewModel.SelectedCondition = ViewModel.EnabledCondition[0];
                ConditionOperatorComboBox.IsEnabled = false;
                this.ConditionValueBox.IsEnabled = false;
                this.ConditionValueBox.IsFloatNumeric = true;
                this.ConditionValueBox.IsNumeric = false;
            }
            else
            if (text == QuCons.defa)
            {
                // defa matches defe except that the fixed condition is at index 3.
                ViewModel.Value = string.Empty;
                ViewModel.SelectedCondition = ViewModel.EnabledCondition[3];
                ConditionOperatorComboBox.IsEnabled = false;
                this.ConditionValueBox.IsEnabled = false;
                this.ConditionValueBox.IsFloatNumeric = true;
                this.ConditionValueBox.IsNumeric = false;
            }
            else
            if (text == QuCons.deft)
            {
                // deft re-enables the value box, which the step above already did, and allows
                // whole numbers only.
                this.ConditionValueBox.IsEnabled = true;
                this.ConditionValueBox.IsNumeric = true;
                this.ConditionValueBox.IsFloatNumeric = false;
            }
            else
            {
                // Any unlisted condition type leaves the operator usable and the value box
                // accepting decimals.
                this.ConditionValueBox.IsEnabled = true;
                this.ConditionValueBox.IsFloatNumeric = true;
                this.ConditionValueBox.IsNumeric = false;
            }
        }

        #endregion
    }
}
