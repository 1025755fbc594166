using MilaBex;

namespace SyvaDex
{
    public sealed partial class LimitsNPositionsVM
    {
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
