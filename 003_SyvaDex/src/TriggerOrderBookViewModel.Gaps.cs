using OmsProtos;

namespace SyvaDex
{
    public sealed partial class TriggerOrderBookViewModel
    {
        /// <summary>
        /// Replies of a trigger order (OI) placed or changed from an entry or a basket
        /// (NorenUFTHandler.OnOiCreationPlaced / OnOiCreationModified): a placed order joins the
        /// open book, a changed one makes the book be asked for again.
        /// </summary>
        public void OnOiPlaced(OiCreation oi) => AddOiCreation(oi);
        public void OnPlaced(OiCreation oi) => AddOiCreation(oi);
        public void OnOiModified(OiCreation oi) => RequestAllAlertBook();
        public void OnModified(OiCreation oi) => RequestAllAlertBook();

        /// <summary>
        /// A trigger order request (tagged by the sender) failed: it is logged.
        /// </summary>
        public void OnOiPlaceFailed() => OnPlaceFailed(string.Empty);
        public void OnOiModifyFailed() => OnModifyFailed(string.Empty);

        public void OnPlaceFailed(string tag)
        {
            UFT_Helper.ShowLogMessage("Trigger order not placed " + tag, "Trigger Place Order", MilaBex.NorenConstants.LogMsgType.Error);
        }

        public void OnModifyFailed(string tag)
        {
            UFT_Helper.ShowLogMessage("Trigger order not modified " + tag, "Trigger Place Order", MilaBex.NorenConstants.LogMsgType.Error);
        }
    }
}
