/*
 * Provides a form for creating or modifying a scrip alert, backed by one view model held in
 * NorenStores.bluScripAlertVM that is created on first use and then shared by every instance of
 * this window. The constructor binds the window to that view model and hands it the window through
 * ReceiveEditForm. Each OnShowWindow call clears the view model first, then sets the exchange box,
 * button caption and window title to match the mode, and loads the passed alert only when
 * modifying.
 */
using SyreVex;
using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for BluCreateScripAlert.xaml
    /// </summary>
    public sealed partial class BluCreateScripAlert : WindowBase
    {
        /// <summary>
        /// Same object as NorenStores.bluScripAlertVM, so changes made through either reference are
        /// seen by both.
        /// </summary>
        public BluScripAlertVM _vm;

        public BluCreateScripAlert()
        {
            InitializeComponent();

            if (NorenStores.bluScripAlertVM == null)
            {
                NorenStores.bluScripAlertVM = new BluScripAlertVM();
            }
            _vm = NorenStores.bluScripAlertVM;
            this.DataContext = this._vm;

            NorenStores.bluScripAlertVM.ReceiveEditForm(this);

            LayoutManager.Register("StartBid", dg_ViewedScrips);
        }

        

        public override void OnShowWindow(params object[] param)
        {
            base.OnShowWindow(param);
            bool isModify = false;
            // Clearing before anything else keeps values from an earlier showing out of the new
            // one.
            _vm.ClearAllValuesOnBluScreen();
            if (param != null)
            {
                var alItem = param[0] as BluAlItems;
                if (alItem != null)
                {
                    if (param[1] != null)
                    {
                        // bool.Parse accepts only "True" or "False" in any letter case and throws
                        // FormatException for anything else.
                        isModify = bool.Parse(param[1].ToString());
                        NorenStores.bluScripAlertVM.IsModify = isModify;
                    }

                    if (alItem != null)
                    {
                        // A modify locks the exchange and copies the alert's values into the view
                        // model; a create leaves them cleared.
                        if (isModify)
                        {
                            cb_Exchange.IsEnabled = false;
                            NorenStores.bluScripAlertVM.WinTitle = "Modify Alert";
                            btn_Save.Content = "Modify";
                            NorenStores.bluScripAlertVM.PopulateBluAlert(alItem);
                        }
                        else
                        {
                            NorenStores.bluScripAlertVM.WinTitle = "Create";
                            btn_Save.Content = "Create";
                            cb_Exchange.IsEnabled = true;
                        }
                    }
                }
            }
            else
            {
                // With no parameters the form opens as an empty create.
                btn_Save.Content = "Create";
                NorenStores.bluScripAlertVM.IsModify = false;
                cb_Exchange.IsEnabled = true;
            }

            // Both logical and keyboard focus go to the exchange box, so typing starts there.
            System.Windows.Input.FocusManager.SetFocusedElement(this, cb_Exchange);
            System.Windows.Input.Keyboard.Focus(cb_Exchange);

            txt_scrip.SelectAll();
        }

        private void cb_Exchange_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Any change of exchange drops the scrip data, so a scrip picked under the old
            // exchange is not kept.
            NorenStores.bluScripAlertVM.ClearScripData();
        }

        /// <summary>
        /// The chosen alert type sets its labels, fields and default values (CheckAlertType);
        /// before the window is loaded the view model has no form to fill.
        /// </summary>
        private void cb_AlertType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (IsLoaded)
                _vm.CheckAlertType();
        }
    }
}
