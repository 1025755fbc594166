using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluScripAlertVM
    {
        /// <summary>
        /// An alert can be created when an alert type is chosen and orders are selected in the
        /// book the screen was opened from; otherwise the user is told to choose an order.
        /// </summary>
        private bool ValidateSMSAlerts()
        {
            bool hasOrders = IsBluBookInvoke ? BluBookSelections?.Count > 0 : lineBookSelections?.Count > 0;
            if (string.IsNullOrEmpty(SelectAlert) || !hasOrders)
            {
                UFT_Helper.ShowMessageBox(ScripAlert!, GuardRailErrorMsgs.ChooseOrder, CustomResourceKey.OrderRemoved, MilaBex.NorenConstants.IconType.Warning);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Another exchange was chosen: the instrument, scrip and its market price shown on the
        /// screen are cleared, since a scrip belongs to one exchange.
        /// </summary>
        public void ClearScripData()
        {
            if (ScripAlert == null) return;
            ScripAlert.txt_Instrument.Text = string.Empty;
            ScripAlert.txt_scrip.Text = string.Empty;
            ScripAlert.tbx_CurrentCMP.Text = string.Empty;
        }
    }
}
