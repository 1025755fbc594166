/*
 * Opens an implied-volatility window over its own ImpVolViewModel, one per window.
 * BeforeInvokeWindow admits only option scrips. OnShowWindow clears old values and asks the view
 * model to load the scrip, taken from the parameter or from the selected market watch row.
 */
using SyreVex;
using System;
using System.Windows;
using System.Windows.Controls;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    /// <summary>
    /// Interaction logic for ImpVolWindow.xaml
    /// </summary>
    public sealed partial class ImpVolWindow : WindowBase
    {
        private ImpVolViewModel _ivVM;

        #region Events and Events Handler
        public ImpVolWindow()
        {
            InitializeComponent();
            // The view model is created per window and given this window so that it can close and
            // focus it.
            _ivVM = new ImpVolViewModel();
            DataContext = _ivVM;
            _ivVM.SetParentWin(this);
        }
        #endregion

        #region Other Methods
        public override void OnShowWindow(Object[] parameter)
        {
            base.OnShowWindow(parameter);
            // Values are cleared before the new request, so figures from the previous scrip are
            // not shown while the reply is pending.
            _ivVM.ClearWindow();

            // A null parameter array and an empty one are treated alike.
            if (parameter == null || (parameter != null && parameter.Length == 0))
            {
                MarketWatchItem selectedScrip = UFT_Helper.GetSelMwItem(false);

                if (selectedScrip != null)
                {
                    _ivVM.SetScrip(selectedScrip);
                }
            }
            else
            {
                // A first element that is not a MarketWatchItem loads nothing and leaves the
                // cleared values.
                if (parameter[0] is MarketWatchItem item)
                {
                    if (item != null) _ivVM.SetScrip(item);
                }
            }
        }

        /// <summary>
        /// Gatekeeper before the window opens. A MarketWatchItem parameter (or, without one, the
        /// selected market watch row) is accepted only when its option type is "CE" or "PE";
        /// anything else shows a warning and returns false.
        /// </summary>
        public override bool BeforeInvokeWindow(object[] parameter)
        {
            // With no parameter, the selected market watch row is checked the same way.
            if (parameter == null || (parameter != null && parameter.Length == 0))
            {
                MarketWatchItem SelectedScrip = UFT_Helper.GetSelMwItem(false);
                // An option scrip falls through to the base check; anything else, including no
                // selected row, is rejected.
                if (SelectedScrip?.ScripInfo?.OptionType == "CE" || SelectedScrip?.ScripInfo?.OptionType == "PE")
                { }
                else
                {
                    UFT_Helper.ShowMessageBox(null, "View IV", "Please select only options scrips", MilaBex.NorenConstants.IconType.Warning);
                    return false;
                }
            }
            else
            {
                if (parameter[0] is MarketWatchItem item)
                {
                    if (item != null && (item?.ScripInfo?.OptionType == "CE" || item?.ScripInfo?.OptionType == "PE"))
                    { }
                    else
                    {
                        UFT_Helper.ShowMessageBox(null, "View IV", "Please select only options scrips", MilaBex.NorenConstants.IconType.Warning);
                        return false;
                    }
                }
                else
                {
                    // A first element that is not a MarketWatchItem is rejected.
                    UFT_Helper.ShowMessageBox(null, "View IV", "Please select only options scrips", MilaBex.NorenConstants.IconType.Warning);
                    return false;
                }
            }

            // Once the option check passes, the base class decides.
            return base.BeforeInvokeWindow(parameter);

        }

        #endregion
    }
}
