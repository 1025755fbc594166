using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for TPinValidationwin.xaml
    /// </summary>
    public sealed partial class TPinValidationwin : WindowBase
    {
        #region Constructors
        public TPinValidationwin()
        {
            InitializeComponent();
            _SetViewModels();
        }
        #endregion

        #region Privates

        /// <summary>
        /// Focuses and selects the TPIN box on every show, so typing replaces any previous entry.
        /// </summary>
        public override void OnShowWindow(object[] args)
        {
            base.OnShowWindow(args);
            FocusManager.SetFocusedElement(this, tedTpin);
            System.Windows.Input.Keyboard.Focus(tedTpin);
            tedTpin.SelectAll();
        }


        /// <summary>
        /// The view model is kept in NorenStores.tPinValidateViewModel and created only once. Every window shares
        /// it and re-points it at itself, so the responses close the most recently created window.
        /// </summary>
        private void _SetViewModels()
        {
            if (NorenStores.tPinValidateViewModel == null)
            {
                NorenStores.tPinValidateViewModel = new TPinValidateViewModel();
            }
            DataContext = NorenStores.tPinValidateViewModel;

            NorenStores.tPinValidateViewModel._SetCurrObject(this);
        }
        #endregion
    }
}
