using MilaBex;

namespace SyvaDex
{
    public sealed partial class LimitsNPositionsVM
    {
        /// <summary>
        /// Logs the caption the window shows under the given tag ("true" for the default caption,
        /// else the trader the window is captioned for).
        /// </summary>
        public void WindowHeading(string tag, string value)
        {
            UFT_Helper.ShowLogMessage(tag + ": " + value, "LimitsNPositions", NorenConstants.LogMsgType.Info);
        }

        /// <summary>
        /// The trader the window is captioned for: the limits grid shows only that entity's limits
        /// (empty: every entity).
        /// </summary>
        public void WindowHeading(string trader)
        {
            PriResetLimitsGrid("Entity", trader ?? string.Empty);
        }

        /// <summary>
        /// Drops the underlying margin (RMS) data of the selection: the reply marker and the list.
        /// </summary>
        public void RMSMasterConnectCancel()
        {
            underlyingReqId = string.Empty;
            PriClearTheList();
        }

        /// <summary>
        /// Cancels a pending positions snapshot: the request number moves on, so replies to the
        /// earlier request are dropped.
        /// </summary>
        public void PositionsSnapshotCancel()
        {
            posReqId++;
        }

        /// <summary>
        /// Asks again for the positions of the selected entity (after its positions grid was
        /// cleared), numbered as every positions request so replies to earlier ones are dropped.
        /// Nothing is sent without a selected entity.
        /// </summary>
        public void Request_SendPositions()
        {
            if (string.IsNullOrEmpty(SelectedItem?.Entity))
                return;
            posReqId++;
            ReqBroker.SendGetPositionsInt(OnPositonHandle_All, SelectedItem.Entity, false, "U", posReqId.ToString(), null, null);
        }
    }
}
