using System.Collections.Generic;
using System.Linq;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Announces the result of a basket or line order action (create, modify, manual fill,
        /// reassign) through the user's notification settings: basket actions as order status
        /// notifications, line actions through the dedicated line notifications, each as success
        /// or failure.
        /// </summary>
        public void SetQtyPriceForNextOrder(string text, bool isBasket, bool isError = false)
        {
            if (isBasket)
            {
                Order_Status_Notification(text, !isError);
            }
            else
            {
                Dedicated_Order_Status_Notification(text, !isError, !isError);
            }
        }

        /// <summary>
        /// The account's lines in the line book; the caller keeps those that may be reassigned
        /// and pass validation. Null while the line book is not created.
        /// </summary>
        internal List<LineBookItem> GetReassignableLines(string clientId)
        {
            return LineItems?.Where(line => line != null && line.AccId == clientId).ToList();
        }
    }
}
