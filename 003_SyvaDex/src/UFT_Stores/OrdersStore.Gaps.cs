using System.Collections.ObjectModel;
using MilaBex;
using OmsProtos;
using SyreVex;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class OrdersStore
    {
        /// <summary>
        /// The order tab's choices the running order flow follows: toast on an order placed, no
        /// toast on a modification, the retain-remarks alert and the OTP consent.
        /// </summary>
        public static bool __msg_OrderPlaced = true;
        public static bool __msg_OrderUpdated;
        public static bool __msg_RetainRmksAlert;
        public static bool __msg_ConsentofOTP;

        /// <summary>
        /// New orders of the entry forms start with GTC validity instead of DAY (stored
        /// preference, off by default).
        /// </summary>
        public static bool bShowGTC => NorenStores.settingsStore.GetValue(UFTConstants.SHOW_GTC_TAG, false);

        /// <summary>
        /// Orders of validation users (and of the internal concentrator) wait here for their
        /// validation instead of being sent: the place or modify request, with its scrip data and
        /// the order it modifies when there is one.
        /// </summary>
        public static ObservableCollection<(object Request, ScripData Scrip, OrderBookItem Order)> PendingValidation { get; } =
            new ObservableCollection<(object Request, ScripData Scrip, OrderBookItem Order)>();

        public static void SaveStore(object request, OrderBookItem order)
        {
            SaveStore(request, null, order);
        }

        public static void SaveStore(PlaceOrderParams request, ScripData scrip)
        {
            SaveStore(request, scrip, null);
        }

        public static void SaveStore(object request, ScripData scrip, OrderBookItem order)
        {
            if (request == null)
                return;
            PendingValidation.Add((request, scrip, order));
            UFT_Helper.ShowLogMessage("Order kept for validation" + (order != null ? ": " + order.TradingSymbol : "."), string.Empty, NorenConstants.LogMsgType.Info);
        }

        /// <summary>
        /// Sends a conditional order request (place or modify) as it is; a modify goes to the
        /// exchange of its order.
        /// </summary>
        public static void IsConditionalClick(object request, OrderBookItem order)
        {
            switch (request)
            {
                case PlaceOrderParams place:
                    NorenStores.norenBroker.PlaceNewOrder(place, 0, string.Empty, null);
                    break;
                case ModifyOrderParams modify:
                    NorenStores.norenBroker.SendReqToModifyOrder(modify, false, order?.Exchange ?? string.Empty);
                    break;
            }
        }

        /// <summary>
        /// Places the order once the user confirms it.
        /// </summary>
        public static void IsConditionalClick(PlaceOrderParams request, ScripData scrip)
        {
            if (request == null || !UFT_Helper.UserConfirmation("Place the order?"))
                return;
            NorenStores.norenBroker.PlaceNewOrder(request, 0, string.Empty, scrip?.InstrumentName);
        }

        /// <summary>
        /// Modifies the order once the user confirms it.
        /// </summary>
        public static void IsConditionalClick(ModifyOrderParams request, ScripData scrip, OrderBookItem order)
        {
            if (request == null || !UFT_Helper.UserConfirmation("Modify the order?"))
                return;
            NorenStores.norenBroker.SendReqToModifyOrder(request, false, order?.Exchange ?? string.Empty);
        }
    }
}
