/*
 * Builds per-user registration names for basket, line and sub-line assign, notify, modify and
 * cancel messages, and ties them to handlers on the order endpoint of a shared NorenApiMain. The
 * constructor derives every name from srcUserId and publishes the instance through
 * BluApiHolder.Current. AddRegistration, UnRegistrationBlu and
 * SendRegisterRequestBeforeRegistering each pass the same eight request-name and key pairs, so a
 * pair added to one belongs in the others. InitializeRegisterResponse binds the eight keys to the
 * OnRequest fields, which must be set before it runs, because it wraps the delegate each field
 * holds at that moment.
 */
using System.Text.Json;
using MilaBex;
using CozyMQFramework;
using NewsApi;
using ProtoBuf;

namespace NorenBluApi
{
    public class NorenBluApiMain
    {
        /// <summary>
        /// The keys stay empty until the constructor appends the source user id to a fixed text, so
        /// each user gets distinct keys. For example, srcUserId "U7" gives
        /// "BluAssignBasketOrderForU7".
        /// </summary>
        public string sBasketAssignReg = "";
        public string sBasketLineAssignReg = "";
        public string sBasketSubLineAssignReg = "";
        public string sNotifyReg = "";
        public string sNotifyLineReg = "";
        public string sNotifySubLineReg = "";
        public string sBasketModifyAssignReg = "";
        public string sBasketCancelAssignReg = "";
        /// <summary>
        /// Every method here goes through this shared connection for endpoint, user id,
        /// registration, sending and logging; only the constructor sets it.
        /// </summary>
        public NorenApiMain m_NorenApiMain;

        /// <summary>
        /// Handler fields are read only when InitializeRegisterResponse runs, and a field that is
        /// still null at that point is passed on as null.
        /// </summary>
        public OnRequest OnAssignBasketRequestInst = null;

        public OnRequest OnAssignBasketLineRequestInst = null;

        public OnRequest OnAssignBasketSubLineRequestInst = null;

        public OnRequest OnApproveModifyBasketRequestInst = null;

        public OnRequest OnApproveCancelRequestInst = null;

        public OnRequest OnNotifyAssignBasketReqInst = null;

        public OnRequest OnNotifyAssignBasketLineReqInst = null;

        public OnRequest OnNotifyAssignBasketSubLineReqInst = null;

        public OnElseMessage OnBluUpatesInst = null;
        public OnElseMessage OnAlertUpdatesInst = null;
        public OnElseMessage OnBluFixRejUpdateInst = null;
        public OnElseMessage OnBluLineUpatesInst = null;
        public OnElseMessage OnBluGlobalPauseInst = null;
        public OnElseMessage OnBluLinkUpdate = null;
        public OnElseMessage OnBluUnlinkUpdate = null;

        public NorenBluApiMain(NorenApiMain apiMain)
        {
            m_NorenApiMain = apiMain;
            // Set as soon as the connection is stored, so constructing a second instance replaces
            // the first in Current.
            BluApiHolder.Current = this;
            sBasketAssignReg = "BluAssignBasketOrderFor" + m_NorenApiMain.srcUserId;
            sBasketLineAssignReg = "BluAssignLineFor" + m_NorenApiMain.srcUserId;
            sBasketSubLineAssignReg = "BluAssignSubLineFor" + m_NorenApiMain.srcUserId;
            sNotifyReg = "BluNotifyBasketOrderAssignto" + m_NorenApiMain.srcUserId;
            sNotifyLineReg = "BluNotifyLineAssignto" + m_NorenApiMain.srcUserId;
            sNotifySubLineReg = "BluNotifySubLineAssignto" + m_NorenApiMain.srcUserId;
            sBasketModifyAssignReg = "BluModifyBasketOrderFor" + m_NorenApiMain.srcUserId;
            sBasketCancelAssignReg = "BluCancelBasketOrderFor" + m_NorenApiMain.srcUserId;
        }

        /// <summary>
        /// Registers the five direct names and the three Notify_ names, all on the order endpoint
        /// with the flag true. Modify and cancel have no Notify_ entry.
        /// </summary>
        public void AddRegistration()
        {
            m_NorenApiMain.NorenApi_AddRegistratin("AssignBasket", m_NorenApiMain._order_endpoint, sBasketAssignReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("AssignLine", m_NorenApiMain._order_endpoint, sBasketLineAssignReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("AssignSubLine", m_NorenApiMain._order_endpoint, sBasketSubLineAssignReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("ModifyBasket", m_NorenApiMain._order_endpoint, sBasketModifyAssignReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("CancelBasket", m_NorenApiMain._order_endpoint, sBasketCancelAssignReg, true);

            m_NorenApiMain.NorenApi_AddRegistratin("Notify_" + "AssignBasket", m_NorenApiMain._order_endpoint, sNotifyReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("Notify_" + "AssignLine", m_NorenApiMain._order_endpoint, sNotifyLineReg, true);
            m_NorenApiMain.NorenApi_AddRegistratin("Notify_" + "AssignSubLine", m_NorenApiMain._order_endpoint, sNotifySubLineReg, true);

            // Written with an empty detail string after all eight calls return.
            m_NorenApiMain.Noren_AddToLog($"BluRegistrations", string.Empty);
        }
        /// <summary>
        /// Each key gets a typed wrapper around the value its handler field holds now. Assigning
        /// the field afterwards cannot reach a wrapper that is already registered, since the
        /// delegate was passed by value.
        /// </summary>
        public void InitializeRegisterResponse()
        {
            m_NorenApiMain.RegisterResponse(sBasketAssignReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnAssignBasketRequestInst), m_NorenApiMain._order_endpoint);
            m_NorenApiMain.RegisterResponse(sBasketLineAssignReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnAssignBasketLineRequestInst), m_NorenApiMain._order_endpoint);
            m_NorenApiMain.RegisterResponse(sBasketSubLineAssignReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnAssignBasketSubLineRequestInst), m_NorenApiMain._order_endpoint);

            m_NorenApiMain.RegisterResponse(sNotifyReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnNotifyAssignBasketReqInst), m_NorenApiMain._order_endpoint);
            m_NorenApiMain.RegisterResponse(sNotifyLineReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnNotifyAssignBasketLineReqInst), m_NorenApiMain._order_endpoint);
            m_NorenApiMain.RegisterResponse(sNotifySubLineReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnNotifyAssignBasketSubLineReqInst), m_NorenApiMain._order_endpoint);

            // Only the modify approval is wrapped as BluBroadcastInfo; the other seven keys decode
            // as BasketOrderParams.
            m_NorenApiMain.RegisterResponse(sBasketModifyAssignReg, new NorenApiRegister<OmsProtos.BluBroadcastInfo>(this.OnApproveModifyBasketRequestInst), m_NorenApiMain._order_endpoint);
            m_NorenApiMain.RegisterResponse(sBasketCancelAssignReg, new NorenApiRegister<OmsProtos.BasketOrderParams>(this.OnApproveCancelRequestInst), m_NorenApiMain._order_endpoint);
        }
        /// <summary>
        /// Repeats AddRegistration's name, endpoint, key and flag for each of the eight pairs, so
        /// every removal matches a registration made earlier.
        /// </summary>
        public void UnRegistrationBlu()
        {
            m_NorenApiMain.NorenApi_RemoveRegistration("AssignBasket", m_NorenApiMain._order_endpoint, sBasketAssignReg, true);
            m_NorenApiMain.NorenApi_RemoveRegistration("AssignLine", m_NorenApiMain._order_endpoint, sBasketLineAssignReg, true);
            m_NorenApiMain.NorenApi_RemoveRegistration("AssignSubLine", m_NorenApiMain._order_endpoint, sBasketSubLineAssignReg, true);

            m_NorenApiMain.NorenApi_RemoveRegistration("ModifyBasket", m_NorenApiMain._order_endpoint, sBasketModifyAssignReg, true);
            m_NorenApiMain.NorenApi_RemoveRegistration("CancelBasket", m_NorenApiMain._order_endpoint, sBasketCancelAssignReg, true);

            m_NorenApiMain.NorenApi_RemoveRegistration("Notify_" + "AssignBasket", m_NorenApiMain._order_endpoint, sNotifyReg, true);
            m_NorenApiMain.NorenApi_RemoveRegistration("Notify_" + "AssignLine", m_NorenApiMain._order_endpoint, sNotifyLineReg, true);
            m_NorenApiMain.NorenApi_RemoveRegistration("Notify_" + "AssignSubLine", m_NorenApiMain._order_endpoint, sNotifySubLineReg, true);

            m_NorenApiMain.Noren_AddToLog("BluUnRegistrations", string.Empty);
        }
        /// <summary>
        /// Sends the eight name and key pairs in AddRegistration's order, with both trailing
        /// arguments null.
        /// </summary>
        public void SendRegisterRequestBeforeRegistering()
        {
            m_NorenApiMain.NorenApi_SendRequest("AssignBasket", m_NorenApiMain._order_endpoint, sBasketAssignReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("AssignLine", m_NorenApiMain._order_endpoint, sBasketLineAssignReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("AssignSubLine", m_NorenApiMain._order_endpoint, sBasketSubLineAssignReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("ModifyBasket", m_NorenApiMain._order_endpoint, sBasketModifyAssignReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("CancelBasket", m_NorenApiMain._order_endpoint, sBasketCancelAssignReg, null, null);

            m_NorenApiMain.NorenApi_SendRequest("Notify_" + "AssignBasket", m_NorenApiMain._order_endpoint, sNotifyReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("Notify_" + "AssignLine", m_NorenApiMain._order_endpoint, sNotifyLineReg, null, null);
            m_NorenApiMain.NorenApi_SendRequest("Notify_" + "AssignSubLine", m_NorenApiMain._order_endpoint, sNotifySubLineReg, null, null);
        }
    }

}
