using System.Windows;
using System.Windows.Controls;

namespace SyvaDex
{
    // Members of DataValidator the algo screens use and no other part declares.
    public static partial class DataValidator
    {
        /// <summary>
        /// The quantity typed for the lines (a whole positive number in lots of the scrip); when it
        /// is not, the message is shown under the caption and the box gets the focus.
        /// </summary>
        public static bool ValidatePlaceOrderFields(string qty, SyreVex.ScripData scrip, Control qtyBox, Window owner, string caption)
        {
            if (ValidateActualQtyToFill(qty, scrip))
                return true;
            UFT_Helper.ShowMessageBox(owner, caption, ResourceMessages.str_MsgInvalidQty, MilaBex.NorenConstants.IconType.Error);
            qtyBox?.Focus();
            return false;
        }
    }
}
