using System.Text;
using NorenBluApi;

namespace SyvaDex
{
    public sealed partial class CloseBluBookViewModel
    {
        /// <summary>
        /// A double-click on a closed basket loads its lines, as the open book does: tagged for
        /// new-line creation (newLine) or for line modification.
        /// </summary>
        public void DoubleClick(bool newLine)
        {
            if (SelectedItem == null || !ulong.TryParse(SelectedItem.BasketOrdId, out ulong basketOrdId))
                return;
            byte[] excpData = Encoding.ASCII.GetBytes(SelectedItem.BasketOrdId + (newLine ? BrineLor.CreateNewLine : BrineLor.modifyLine));
            BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, basketOrdId, excpData);
        }
    }
}
