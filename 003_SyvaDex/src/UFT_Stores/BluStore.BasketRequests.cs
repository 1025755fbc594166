/*
 * Applies algo broadcast parameters to basket lines, records FIX rejection warnings on baskets,
 * sends refresh requests, and builds basket place, accept and cancel requests. Broadcast data
 * flows through OnBaskLineParam onto LineBookItem fields; external-algo lines are then indexed in
 * PidLegLines under a "Pid-Legid" key. The place and cancel methods share one shape: check OMS
 * market tradability, turn each item into an AlgoBasketOrderInfo, tag it with an entry mode and
 * BluType, then pass the result to openAlgoMsgWindowInRegion. The multi-item place methods call
 * get_Order_Params_By_ScripInfo before GetAlgoOrderParams for each item. The lookups read the
 * shared dictionaries BluDict, LinesByBasket and NotMultiLU_Line.
 */
using DevExpress.Xpf.Docking;
using FontAwesome.Sharp;
using NewsApi;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Reflection.Metadata;
using DocumentFormat.OpenXml.Office.CustomUI;

namespace SyvaDex.UFT_Stores
{
    internal sealed partial class BluStore
    {
        /// <summary>
        /// Copies one broadcast onto a line item. The Algoexec branch runs when Algoexec is
        /// present, and the Extalgoexec branch runs only when Algoexec is null. When both are null,
        /// only the branch-off flags can change. Optional protobuf fields are tested with their
        /// ShouldSerialize methods, and most absent ones are reset to null, empty or zero so values
        /// from an earlier broadcast do not linger. The item is passed by ref but is never
        /// reassigned here.
        /// </summary>
        private void OnBaskLineParam(ref LineBookItem item, OmsProtos.BluBroadcastParams aedata)
        {
            if (item == null)
                return;
            if (aedata == null)
                return;

            // The branch-off flags are set only when the broadcast carries a BasketLogic field,
            // the item's own BasketLogic is "B" and TrancheInd is true. Note that the item's logic
            // is tested, not the broadcast's.
            if (((aedata.ShouldSerializeBasketLogic()) && (item.BasketLogic == "B") && (aedata.TrancheInd)))
            {
                item.IsBranchOffInd = true;
                //Zero means either its the parent the logic is placed or its individual line with "B" basket logic.
                if (GeneralConvertor.GetULongValue(item.SubLineOrdId) > 0)
                    item.IsOrgBranchUndLine = ((aedata.ExecutionMode == "B") ? true : false);
                else    //e.g line with logic is at sub line.
                    item.IsBranchOffLine = true;

            }

            if (aedata.Algoexec != null)
            {
                // The fields from PauseQty onward read through item.algoExeInfo, which is the
                // object assigned here, so this assignment must stay ahead of them.
                item.algoExeInfo = aedata.Algoexec;

                (string algoname, string algocategory) = DataValidator.GetTokenizedString(aedata.Algoexec.AlgoName);
                // GetTokenizedString returns the name first and the category second, which is why
                // the tuple is unpacked in that order.
                item.AlgoCategory = algocategory;
                item.AlgoName = algoname;

                item.ExeVenue = aedata.Algoexec.ExecVenue;
                // "Uft" marks lines filled from Algoexec; the Extalgoexec branch sets "Tea"
                // instead.
                item.AlgoSrc = "Uft";

                // Protection prices arrive in paisa and are converted using the item's scrip info.
                // When the item has no ScripInfo, the null-conditional passes null to the
                // converter.
                if (aedata.Algoexec.ShouldSerializePrimaryProtectionPrice())
                    item.PrimaryProtectionPrice = PriceConvertor.ConvertPaisaToRupees(aedata.Algoexec.PrimaryProtectionPrice, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.PrimaryProtectionPrice = null;

                if (aedata.Algoexec.ShouldSerializeSecondaryProtectionPrice())
                    item.SecondaryProtectionPrice = PriceConvertor.ConvertPaisaToRupees(aedata.Algoexec.SecondaryProtectionPrice, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.SecondaryProtectionPrice = null;
                // Product replaces lineProduct only when it is non-blank, so an empty Product
                // keeps the line's existing product.
                if (!string.IsNullOrWhiteSpace(aedata.Algoexec.Product))
                    item.lineProduct = ExchProd_Data.ConvertProduct(aedata.Algoexec.Product, NorenConstants.UFTDataForm.ALGO);

                // SL-LMT lines take their algo price from GetBluPriceAmount; every other price
                // type converts PriceToFill from paisa directly.
                if (item.PriceType == "SL-LMT")
                    item.AlgoPrice = GetBluPriceAmount(aedata.Algoexec.PriceToFill, item.ScripInfo?.ScripInfo);
                else
                    item.AlgoPrice = PriceConvertor.ConvertPaisaToRupees(aedata.Algoexec.PriceToFill, item.ScripInfo?.ScripInfo);

                // AlgoStatus is overwritten only when present. Unlike the price fields, it is not
                // cleared when absent, so the previous status stays.
                if (aedata.Algoexec.ShouldSerializeAlgoStatus())
                    item.AlgoStatus = aedata.Algoexec.AlgoStatus;

                // AlgoExeState is recomputed from MsgFlag on every broadcast, without a presence
                // check.
                item.AlgoExeState = DataValidator.GetStatusText(aedata.Algoexec.MsgFlag);

                if (aedata.Algoexec.ShouldSerializeStartTime())
                {
                    // The Unix timestamp is read as UTC, shifted into UFT_Convertor.INDIAN_ZONE,
                    // and shown on a 24-hour clock with no leading zero on the hour. An absent
                    // field leaves an empty string, not an old time.
                    DateTime StartTime = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(aedata.Algoexec.StartTime), UFT_Convertor.INDIAN_ZONE);
                    item.StartTime = StartTime.ToString("dd-MM-yy H:mm");
                }
                else
                    item.StartTime = string.Empty;
                if (aedata.Algoexec.ShouldSerializeEndTime())
                {
                    DateTime EndTime = TimeZoneInfo.ConvertTimeFromUtc(UFT_Convertor.FromUnixTime(aedata.Algoexec.EndTime), UFT_Convertor.INDIAN_ZONE);
                    item.EndTime = EndTime.ToString("dd-MM-yy H:mm");
                }
                else
                    item.EndTime = string.Empty;

                // Percent-of-volume values are numeric and fall back to 0 when absent, while
                // PauseQty, the get-it-done prices and gidPartcPerc are strings that fall back to
                // empty.
                if (aedata.Algoexec.ShouldSerializePovPerc())
                    item.PercOfVol = PriceConvertor.DecimalRoundOff(aedata.Algoexec.PovPerc);
                else
                    item.PercOfVol = 0;

                // Quantities come off the wire in raw units and GetDisplayQty scales them for
                // display using the scrip info.
                if (item.algoExeInfo.ShouldSerializePauseQty())
                    item.PauseQty = GeneralConvertor.GetDisplayQty(item.algoExeInfo.PauseQty, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.PauseQty = string.Empty;

                // The get-it-done prices go through GeneralConvertor.ConvertPaisaToRupees, while
                // the protection prices above go through PriceConvertor's method of the same name.
                if (item.algoExeInfo.ShouldSerializeGetItDonePrice())
                    item.gidPrice1 = GeneralConvertor.ConvertPaisaToRupees(item.algoExeInfo.GetItDonePrice, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.gidPrice1 = string.Empty;

                if (item.algoExeInfo.ShouldSerializeGetItDonePrice2())
                    item.gidPrice2 = GeneralConvertor.ConvertPaisaToRupees(item.algoExeInfo.GetItDonePrice2, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.gidPrice2 = string.Empty;

                if (item.algoExeInfo.ShouldSerializeGetItDonePricePartcPerc())
                    item.gidPartcPerc = PriceConvertor.DecimalRoundOff(item.algoExeInfo.GetItDonePricePartcPerc).ToString();
                else
                    item.gidPartcPerc = string.Empty;

                if (item.algoExeInfo.ShouldSerializeMaxPovPerc())
                    item.MaxPovPerc = PriceConvertor.DecimalRoundOff(item.algoExeInfo.MaxPovPerc);
                else
                    item.MaxPovPerc = 0;

                if (item.algoExeInfo.ShouldSerializeMaxPovPerc2())
                    item.MaxPovPerc2 = PriceConvertor.DecimalRoundOff(item.algoExeInfo.MaxPovPerc2);
                else
                    item.MaxPovPerc2 = 0;

                if (item.algoExeInfo.ShouldSerializeBlockOrdQty())
                    item.BlockOrdQty = GeneralConvertor.GetDisplayQty(item.algoExeInfo.BlockOrdQty, item.ScripInfo?.ScripInfo).ToString();
                else
                    item.BlockOrdQty = string.Empty;
            }
            else if (aedata.Extalgoexec != null)
            {
                // For external algos, the category is the AlgoVariant's ToString text, and Pid and
                // Legid are stored because UpdatePendingQueue builds its key from them.
                item.algoTeaExeInfo = aedata.Extalgoexec;
                item.ExeVenue = aedata.Extalgoexec.ExecVenue;
                item.AlgoCategory = aedata.Extalgoexec.AlgoVariant.ToString();
                item.AlgoName = aedata.Extalgoexec.AlgoName;
                item.AlgoSrc = "Tea";
                item.Pid = aedata.Extalgoexec.Pid.ToString();
                item.iLegId = aedata.Extalgoexec.Legid;

                item.AlgoExeState = DataValidator.GetStatusText(aedata.Extalgoexec.MsgFlag);

                if (!string.IsNullOrWhiteSpace(aedata.Extalgoexec.Product))
                    item.lineProduct = ExchProd_Data.ConvertProduct(aedata.Extalgoexec.Product, NorenConstants.UFTDataForm.ALGO);

                // An explicit AlgoStatus wins. Otherwise the status text is derived from MsgFlag,
                // but only when MsgFlag is present. When neither is present, the old status stays.
                if (aedata.Extalgoexec.ShouldSerializeAlgoStatus())
                    item.AlgoStatus = aedata.Extalgoexec.AlgoStatus;
                else if (aedata.Extalgoexec.ShouldSerializeMsgFlag())
                    item.AlgoStatus = DataValidator.GetStatusText(aedata.Extalgoexec.MsgFlag);

                // Only external-algo lines are indexed, and this call comes after Pid and iLegId
                // are set because they form the key.
                UpdatePendingQueue(item);
            }
        }
        /// <summary>
        /// Indexes a line in PidLegLines under "Pid-Legid", replacing any earlier item under the
        /// same key. For example, Pid "42" with leg 3 gives key "42-3". A null item, or a Pid that
        /// converts to zero or less, is ignored.
        /// </summary>
        void UpdatePendingQueue(LineBookItem item)
        {
            if (item == null)
                return;
            long lPid = GeneralConvertor.GetLongValue(item.Pid);
            if (lPid <= 0)
                return;
            string lineKey = item.Pid + "-" + item.iLegId;
            if (PidLegLines.ContainsKey(lineKey) == false)
            {
                PidLegLines.Add(lineKey, item);
            }
            else
                PidLegLines[lineKey] = item;
        }

        /// <summary>
        /// Stores a FIX rejection state as a warning on the basket in BluDict keyed by OrderId. For
        /// a known basket, only Warning changes, and RejStatus values other than 0, 3 and 6 change
        /// nothing. For an unknown id, a blank BluBookItem is created and added even when no status
        /// matches, so later lookups under that id find an entry.
        /// </summary>
        public void OnBluFix(OmsProtos.FixRejectionParams param, bool isNewBlu)
        {
            BluBookItem currBlu = null;
            UInt64 bluOrderId = param.OrderId;
            if (BluDict.TryGetValue(bluOrderId, out currBlu))
            {
                // A key present with a null value is left as it is; no placeholder replaces it.
                if (currBlu == null)
                    return;
                if (param.RejStatus == 3) //Rejected
                {
                    currBlu.Warning = $"Fix Rejected from Broker";
                    return;
                }
                if (param.RejStatus == 6)
                {
                    currBlu.Warning = $"Order Routing Fail";
                    return;
                }
                if (param.RejStatus == 0) //Intimation sent
                {
                    currBlu.Warning = $"Awaiting Confirmation from Broker";
                    return;
                }
            }
            else
            {
                // The placeholder carries only the warning text; every other field stays at its
                // default until a basket update fills it.
                currBlu = new BluBookItem();
                if (param.RejStatus == 3) //Rejected
                {
                    currBlu.Warning = $"Fix Rejected from Broker";
                }
                if (param.RejStatus == 6)
                {
                    currBlu.Warning = $"Order Routing Fail";
                }
                if (param.RejStatus == 0) //Intimation sent
                {
                    currBlu.Warning = $"Awaiting Confirmation from Broker";
                }
                // TryAdd leaves any entry already stored under this id untouched instead of
                // overwriting it.
                BluDict.TryAdd(bluOrderId, currBlu);
            }
        }

        /// <summary>
        /// Requests a basket book refresh only while the app is CONNECTED or SUBSCRIBING. When the
        /// "our-desk" segment is enabled, the scope follows privilege: ADMIN gets all users, DEALER
        /// the broker, REGION the region, and anyone else only their own baskets. Without the
        /// segment, the request always uses user scope. Each variant passes the same broadcast
        /// handler and the ASCII bytes of "true".
        /// </summary>
        public void UpdateUserBluBook()
        {
            if (NorenStores.AppStatus == NorenConstants.AppStatus.CONNECTED || NorenStores.AppStatus == NorenConstants.AppStatus.SUBSCRIBING)
            {
                if (NorenStores.userData.EnabledSegSet.Contains("our-desk"))
                {
                    if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.ADMIN)
                        BluReqBroker.BluGetAllBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, Encoding.ASCII.GetBytes("true"));
                    else if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.DEALER)
                        BluReqBroker.BluGetBasketOrderUpdateForBroker(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, Encoding.ASCII.GetBytes("true"));
                    else if (NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.REGION)
                        BluReqBroker.BluGetBasketOrderUpdateForRegion(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, Encoding.ASCII.GetBytes("true"));
                    else
                        BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, Encoding.ASCII.GetBytes("true"));
                }
                else
                {
                    BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, Encoding.ASCII.GetBytes("true"));
                }
                // Fix-rejected orders are requested after the basket request and still inside the
                // connection check, with the open basket book's command as the callback.
                BluReqBroker.GetFixRejectedOrders(NorenStores.openBluBookViewModel.cmdFixRejected_Executed);
            }
        }
        /// <summary>
        /// Asks for the logged-in user's open lines, only while connected or subscribing. Null is
        /// passed for the second and third arguments.
        /// </summary>
        public void BluGetLineUserDetails1()
        {
            if (NorenStores.AppStatus == NorenConstants.AppStatus.CONNECTED || NorenStores.AppStatus == NorenConstants.AppStatus.SUBSCRIBING)
            {
                BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, null, NorenStores.userData.LoggedInUser);    //Default only for user
            }
        }
        /// <summary>
        /// Requests the global pause state, with the reply going to the algo status broadcast
        /// handler. Unlike the other refresh methods, this one has no connection check.
        /// </summary>
        public void BluGetGlobalPauseRequest1()
        {
            BluReqBroker.BluGetGlobalPauseRequest(NorenStores.NorenBlu_Handler.FHandle_Blu_AlgoStatus_Broadcast);
        }

        public void BluOrdGetDealerNetPosn()
        {
        }
        /// <summary>
        /// Sends, in order: a user-scope basket request with a null flag, a request for baskets
        /// pending assignment, UpdateUserBluBook (which adds another basket request and the
        /// fix-rejected request only when connected), and finally a dealer net position reload when
        /// that view model exists.
        /// </summary>
        public void BluOrdPendingBaskGet()
        {
            BluReqBroker.BluGetBasketOrderUpdateForUser(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerPopUpMsg_Broadcast, null);
            BluOrdBroker.BluGetPendingAssignBakset(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Denied, NorenStores.userData.LoggedInUser);

            NorenStores.bluStore.UpdateUserBluBook();
            if (NorenStores.dlrNetPosViewModel != null)
                NorenStores.dlrNetPosViewModel.LoadDealerNetPos();
        }

        /// <summary>
        /// Requests the user's lines with the "false" flag, then pending assigned lines and
        /// sublines, each with its own handler. BluGetLineUserDetails1 then repeats the line
        /// request with a null flag, but only while connected or subscribing.
        /// </summary>
        public void BluOrdPendingLineGet()
        {
            BluReqBroker.BluGetLineUserDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOpenOrders_Request, null, Encoding.ASCII.GetBytes("false"), NorenStores.userData.LoggedInUser);    //Default only for user
            BluOrdBroker.BluGetPendingAssignBaksetLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsgRevert_Action_Denied, NorenStores.userData.LoggedInUser);
            BluOrdBroker.BluGetPendingAssignBaksetSubLine(NorenStores.NorenBlu_Handler.FHandle_BlueParam_ClosureMsg_Action_Accepted, NorenStores.userData.LoggedInUser);

            NorenStores.bluStore.BluGetLineUserDetails1();
        }

        //Basket
        public bool isBluBasketPresent(string bluOrdId)
        {
            // LinesByBasket is keyed by the basket order id as a string, so a numeric id must be
            // converted to text before the lookup.
            if (LinesByBasket.ContainsKey(bluOrdId))
                return true;
            return false;
        }

        /// <summary>
        /// The key is looked up in NotMultiLU_Line only; lines held elsewhere report false.
        /// </summary>
        public bool isBluLinePresent(string lineKey)
        {
            if (NotMultiLU_Line.ContainsKey(lineKey))
                return true;
            return false;
        }

        /// <summary>
        /// Returns true for any basket id held in LinesByBasket, regardless of the state of its
        /// lines.
        /// </summary>
        public bool isBluBasketInReview(string bluOrdId)
        {
            if (LinesByBasket.ContainsKey(bluOrdId))
                return true;
            return false;
        }

        /// <summary>
        /// Walks the basket's lines and returns true at the first whose ExchSeg equals "Reviewed".
        /// The key check uses this instance, while the loop reads the list through
        /// NorenStores.bluStore. An unknown id returns false.
        /// </summary>
        public bool isAnyLineInReview(string bluOrdId)
        {
            if (this.LinesByBasket.ContainsKey(bluOrdId))
            {
                foreach (LineBookItem l in NorenStores.bluStore.LinesByBasket[bluOrdId])
                {
                    if (l.ExchSeg == "Reviewed")
                        return true;
                }
            }
            return false;
        }

        public string GetBasketStatus(string bluOrdId)
        {
            string bluStatus = string.Empty;
            return bluStatus;
        }

        //Accept Blu
        public void AcceptBasket(BasketAcceptItemData statItem)
        {
            // The ack is sent first, the basket is then re-fetched to refresh the book, and lines
            // are fetched only when the logged-in user is the basket's initiator or owner. The
            // dealer net position view is updated last.
            OmsProtos.BasketOrderAck basketAck = new OmsProtos.BasketOrderAck();
            // ulong.Parse throws on an empty or non-numeric BasketOrdId, before anything is sent.
            basketAck.BasketOrderId = ulong.Parse(statItem.BasketOrdId);
            basketAck.ReqStatus = "A";
            basketAck.BasketOwnerUserId = statItem.BasketOwnerId;
            // The request tag is "C#" followed by the basket id, so basket 1001 is sent as
            // "C#1001".
            BluOrdBroker.SendAssignBasketResponse("C#" + basketAck.BasketOrderId.ToString(), basketAck, statItem.lMsg, NorenStores.bluApiMain.sBasketAssignReg);

            //Get BLU/bluLineDic is updated
            BluReqBroker.BluGetBasketOrderUpdate(NorenStores.NorenBlu_Handler.FHandle_Blu_TriggerScroller_Broadcast, ulong.Parse(statItem.BasketOrdId), Encoding.ASCII.GetBytes("false"));

            //Also Get the lines so that the USer can see the line..
            if ((statItem.BasketInitiatorId == NorenStores.userData.LoggedInUser) || (statItem.BasketOwnerId == NorenStores.userData.LoggedInUser))
                BluReqBroker.BluGetLineDetails(NorenStores.NorenBlu_Handler.FHandle_Blu_LineOwnerDetails, basketAck.BasketOrderId, Encoding.ASCII.GetBytes(basketAck.BasketOrderId.ToString()));

            //Re-Assign by Line
            if (NorenStores.dlrNetPosViewModel != null)
                NorenStores.dlrNetPosViewModel.UpdateOnBlukAssign(statItem);
        }

        /// <summary>
        /// Places a single basket. A null bluParam, a closed OMS market, or a null result from
        /// GetAlgoOrderParams ends the call, and only the closed market shows a message. The order
        /// window opens through RunOnStaThreadWhenReady with a 250 ms wait, unlike the list
        /// overloads, which open it at once.
        /// </summary>
        public void PlaceBasketOrders(OmsProtos.BasketOrderParams bluParam, ScripData scripData)
        {
            if (bluParam == null)
                return;
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }

            AlgoBasketOrderInfo AlgoParam = NorenStores.bluStore.GetAlgoOrderParams(bluParam, scripData);
            if (AlgoParam == null)
            {
                return;
            }
            // The entry mode and BluType are set after GetAlgoOrderParams returns, so they
            // override whatever it set.
            AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.BASKET;
            AlgoParam.bluType = ApiConstants.BluType.NEW_BLU_AND_LINE_BULK_ORDER;

            //Delay by few msec..
            UFT_Helper.RunOnStaThreadWhenReady(250, () => openAlgoMsgWindowInRegion(AlgoParam));
        }
        /// <summary>
        /// Builds one AlgoBasketOrderInfo per BasketItemData and opens them together with mode -1.
        /// If GetAlgoOrderParams returns null for any item, the whole batch is dropped and nothing
        /// opens, including the items already built.
        /// </summary>
        public void PlaceBasketOrders(List<BasketItemData> items)
        {
            if (items == null)
                return;
            if (items.Count == 0)
                return;

            // isSingle only decides whether an empty result shows a message; with one item, no
            // message appears.
            bool isSingle = ((items.Count == 1) ? true : false);
            OmsProtos.BasketOrderParams bluParam = null;
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            List<AlgoBasketOrderInfo> bList = new List<AlgoBasketOrderInfo>();
            foreach (BasketItemData item in items)
            {
                // bluParam is replaced with a fresh object on every pass, so no field carries over
                // from the previous item.
                get_Order_Params_By_ScripInfo(item, ref bluParam);

                AlgoBasketOrderInfo AlgoParam = NorenStores.bluStore.GetAlgoOrderParams(bluParam, item.mwScripInfo.ScripInfo);
                if (AlgoParam == null)
                {
                    return;
                }
                AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.BASKET;
                AlgoParam.bluType = ApiConstants.BluType.NEW_BLU_AND_LINE_BULK_ORDER;
                bList.Add(AlgoParam);
            }
            if (bList.Count == 0)
            {
                if ((isSingle == false))
                    UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            openAlgoMsgWindowInRegion(bList, -1);
        }

        /// <summary>
        /// Same flow as the BasketItemData overload, but for ConstituentItem rows. The account and
        /// firm come from the arguments and are shared by every item in the batch.
        /// </summary>
        public void PlaceBasketOrders_mwst(List<ConstituentItem> items, string actId, string firm)
        {
            if (items == null)
                return;
            if (items.Count == 0)
                return;

            bool isSingle = ((items.Count == 1) ? true : false);
            OmsProtos.BasketOrderParams bluParam = null;
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            List<AlgoBasketOrderInfo> bList = new List<AlgoBasketOrderInfo>();
            foreach (ConstituentItem item in items)
            {
                get_Order_Params_By_ScripInfo(item, ref bluParam, actId, firm);

                AlgoBasketOrderInfo AlgoParam = NorenStores.bluStore.GetAlgoOrderParams(bluParam, item.ScripInfo);
                if (AlgoParam == null)
                {
                    return;
                }
                AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.BASKET;
                AlgoParam.bluType = ApiConstants.BluType.NEW_BLU_AND_LINE_BULK_ORDER;
                bList.Add(AlgoParam);
            }
            if (bList.Count == 0)
            {
                if ((isSingle == false))
                    UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            openAlgoMsgWindowInRegion(bList, -1);
        }

        /// <summary>
        /// Creates a new BasketOrderParams in the ref argument; whatever object the caller held is
        /// not modified. Roles and privileges are applied before the fields are filled. The
        /// logged-in user becomes initiator, user, basket owner and line owner alike. FamilyId is
        /// null when GetClientInfo finds no client for the account.
        /// </summary>
        public void get_Order_Params_By_ScripInfo(BasketItemData item, ref OmsProtos.BasketOrderParams Params)
        {
            Params = new OmsProtos.BasketOrderParams();
            DataValidator.set_Valid_Roles_And_Privillages(Params);

            Params.TradingSymbol = item.mwScripInfo.Trading_Symbol;
            Params.Token = item.mwScripInfo.Token;

            Params.ExchSeg = item.mwScripInfo.Exchange;
            // Only the exact text "BUY" maps to "B"; any other value, including "Buy" or an empty
            // string, becomes "S".
            Params.TransType = ((item.TransType == "BUY") ? "B" : "S");
            Params.PriceType = item.PriceType.ToString();
            Params.OrdSrc = "Uft";

            // Price is sent in paisa and quantity in the units GetActualQty derives from the scrip
            // info; both depend on the item's ScripInfo.
            Params.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.PriceToFill, item.mwScripInfo.ScripInfo);
            Params.QtyToFill = UFT_Convertor.GetActualQty(item.QtyToFill, item.mwScripInfo.ScripInfo);

            Params.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
            Params.AcctId = item.AccountId;
            Params.CustFirm = item.CustFirm;
            Params.UserId = NorenStores.userData.LoggedInUser;

            Params.OrdRemarks = item.Remarks;
            Params.OrdDuration = item.OrdDuration.ToString();
            Params.BrokerId = NorenStores.userData.get_LoggedInBroker();
            Params.Region = NorenStores.userData.Region;
            Params.BasketOwnerUserId = NorenStores.userData.LoggedInUser;
            Params.LineOwnerUserId = NorenStores.userData.LoggedInUser; ;
            Params.BasketLogic = "Uft";
            Params.AutoLineInd = true;

            //Get Family Id
            Params.FamilyId = NorenStores.entityStore.GetClientInfo(Params.AcctId)?.AcFamily;
        }
        /// <summary>
        /// Mirrors the BasketItemData overload, but takes account and firm from the caller, sends
        /// empty remarks, and sets neither OrdDuration nor FamilyId.
        /// </summary>
        public void get_Order_Params_By_ScripInfo(ConstituentItem item, ref OmsProtos.BasketOrderParams Params, string actId, string firm)
        {
            Params = new OmsProtos.BasketOrderParams();
            DataValidator.set_Valid_Roles_And_Privillages(Params);

            Params.TradingSymbol = item.TrdSym;
            Params.Token = item.Token;

            Params.ExchSeg = item.Exchange;
            Params.TransType = ((item.TransType == "BUY") ? "B" : "S");
            Params.PriceType = item.PriceType.ToString();
            Params.OrdSrc = "Uft";

            Params.PriceToFill = PriceConvertor.ConvertRupeesToPaisa(item.Price, item.ScripInfo);
            Params.QtyToFill = UFT_Convertor.GetActualQty(item.Qty, item.ScripInfo);

            Params.BasketInitiatorUserId = NorenStores.userData.LoggedInUser;
            Params.AcctId = actId;
            Params.CustFirm = firm;
            Params.UserId = NorenStores.userData.LoggedInUser;

            Params.OrdRemarks = string.Empty;
            Params.BrokerId = NorenStores.userData.get_LoggedInBroker();
            Params.Region = NorenStores.userData.Region;
            Params.BasketOwnerUserId = NorenStores.userData.LoggedInUser;
            Params.LineOwnerUserId = NorenStores.userData.LoggedInUser; ;
            Params.BasketLogic = "Uft";
            Params.AutoLineInd = true;
        }

        #region Cancel Basket
        /// <summary>
        /// Cancels baskets in bulk. Each item must pass isBluCancelPending, and items that fail are
        /// skipped rather than aborting the batch. A non-parent basket with no unallocated quantity
        /// is only logged, with a message box added when a single item was selected. The rest
        /// become CANCEL_BLU_SINGLE requests, and updatedOn is passed through to
        /// CancelAlgoBasketSingle.
        /// </summary>
        public void CancelBasket(List<BluBookItem> items, string updatedOn)
        {
            if (items == null)
                return;
            if (items.Count == 0)
                return;

            bool isSingle = ((items.Count == 1) ? true : false);
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }

            List<AlgoBasketOrderInfo> bList = new List<AlgoBasketOrderInfo>();
            foreach (BluBookItem item in items)
            {
                bool isParentItem = DataValidator.isBaskParent(item);
                if (DataValidator.isBluCancelPending(item, isSingle, isParentItem, true))
                {
                    // Parent baskets bypass the zero-quantity test and go straight to
                    // CancelAlgoBasketSingle.
                    if ((!isParentItem) && (item.UnAllocatedQty <= 0))
                    {
                        string logMessage = $"Unallocated qty is Zero. Cancel Parent Basket={item.BasketOrdId}";
                        if (isSingle == true)
                            UFT_Helper.ShowMessageBox(null, $"Cancel Basket", $"{logMessage}", NorenConstants.IconType.TIMES);
                        UFT_Helper.ShowLogMessage($"{logMessage}", string.Empty, NorenConstants.LogMsgType.Normal);
                    }
                    else
                    {
                        AlgoBasketOrderInfo AlgoParam = CancelAlgoBasketSingle(item, updatedOn);
                        // A null from CancelAlgoBasketSingle drops just that item.
                        if (AlgoParam != null)
                        {
                            AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.BASKET;
                            AlgoParam.bluType = ApiConstants.BluType.CANCEL_BLU_SINGLE;
                            bList.Add(AlgoParam);
                        }
                    }
                }
            }
            if (bList.Count == 0)
            {
                if ((isSingle == false))
                    UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            openAlgoMsgWindowInRegion(bList, -1);
        }
        #endregion

        #region Cancel Line
        /// <summary>
        /// Cancels lines or sublines in bulk and passes mode through to openAlgoMsgWindowInRegion.
        /// Items failing validation are skipped with continue instead of ending the call, unlike
        /// the place methods.
        /// </summary>
        public void CancelLinesBulk(List<LineBookItem> items, string from, int mode)
        {
            if (items == null)
                return;
            if (items.Count == 0)
                return;

            bool isSingle = ((items.Count == 1) ? true : false);
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            AlgoBasketOrderInfo AlgoParam;
            List<AlgoBasketOrderInfo> bList = new List<AlgoBasketOrderInfo>();
            foreach (LineBookItem item in items)
            {
                // A line counts as a parent when SubLineOrdId is empty or "-". For example, "-"
                // gives a parent and "17" gives a subline.
                bool isParentItem = ((!string.IsNullOrEmpty(item.SubLineOrdId) && (item.SubLineOrdId != "-")) ? false : true);
                if (isParentItem == true)
                {
                    // A parent whose unallocated quantity differs from Qtytofill is partly
                    // allocated and needs only the sweep check. A fully unallocated one must pass
                    // both checks. For example, with Qtytofill 100, UnAllocatedQty 60 runs the
                    // sweep check only, while 100 runs both.
                    if (item.UnAllocatedQty != item.Qtytofill)
                    {
                        if (!DataValidator.CanSweepLine(item, isSingle, true, false))
                            continue;
                    }
                    else
                    {
                        if (!DataValidator.CanAllocateLine(item, isSingle, true, true, false, false))
                            continue;
                        if (!DataValidator.CanSweepLine(item, isSingle, true, false))
                            continue;
                    }
                }
                else
                {
                    // Sublines are checked only with CanAllocateLine, never with CanSweepLine.
                    if (!DataValidator.CanAllocateLine(item, isSingle, true, true, false, false))
                        continue;
                }

                // The zero-quantity test runs after validation. Such a line is logged, with a
                // message box added only when a single line was selected.
                if (item.UnAllocatedQty <= 0)
                {
                    string logMessage = $"Unallocated qty is Zero. Line={item.BasketOrdId}/{item.LineOrdId}/{item.SubLineOrdId}";
                    if (isSingle == true)
                        UFT_Helper.ShowMessageBox(null, $"Cancel Line", logMessage, NorenConstants.IconType.TIMES);
                    UFT_Helper.ShowLogMessage(logMessage, string.Empty, NorenConstants.LogMsgType.Normal);
                }
                else if (item.bAllowPlaceAlgo)
                {
                    // This is reached only when bAllowPlaceAlgo is true; a line with it false is
                    // dropped without any message. The BluType records whether the cancel targets
                    // a line or a subline.
                    AlgoParam = CancelAlgoLineSingle(item, from);
                    if (AlgoParam != null)
                    {
                        AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.LINE;
                        AlgoParam.bluType = ((isParentItem == true) ? ApiConstants.BluType.CANCEL_LINE_BULK_LINE : ApiConstants.BluType.CANCEL_LINE_BULK_SUBLINE);
                        bList.Add(AlgoParam);
                    }
                }
            }
            if (bList.Count == 0)
            {
                if ((isSingle == false))
                    UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            openAlgoMsgWindowInRegion(bList, mode);
        }

        //Cancel Line LMT
        public void CancelLinesBulk(List<LineBookItem> items, string from)
        {
            // Same flow as the overload that takes mode, but CanSweepLine gets its two trailing
            // flags as false, true instead of true, false, and CanAllocateLine gets true, false,
            // true, false instead of true, true, false, false. The window is opened through the
            // overload that takes no mode.
            if (items == null)
                return;
            if (items.Count == 0)
                return;

            bool isSingle = ((items.Count == 1) ? true : false);
            if (!ExchProd_Data.GetMarketStatusTradable("OMS"))
            {
                UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            AlgoBasketOrderInfo AlgoParam;
            List<AlgoBasketOrderInfo> bList = new List<AlgoBasketOrderInfo>();
            foreach (LineBookItem item in items)
            {
                bool isParentItem = ((!string.IsNullOrEmpty(item.SubLineOrdId) && (item.SubLineOrdId != "-")) ? false : true);
                if (isParentItem == true)
                {
                    // With these flags, a partly allocated parent line still needs only the sweep
                    // check.
                    if (item.UnAllocatedQty != item.Qtytofill)
                    {
                        if (!DataValidator.CanSweepLine(item, isSingle, false, true))
                            continue;
                    }
                    else
                    {
                        if (!DataValidator.CanAllocateLine(item, isSingle, true, false, true, false))
                            continue;
                        if (!DataValidator.CanSweepLine(item, isSingle, false, true))
                            continue;
                    }
                }
                else
                {
                    // Sublines here use the same CanAllocateLine flags as fully unallocated
                    // parents in this overload.
                    if (!DataValidator.CanAllocateLine(item, isSingle, true, false, true, false))
                        continue;
                }

                if (item.UnAllocatedQty <= 0)
                {
                    string logMessage = $"Unallocated qty is Zero. Line={item.BasketOrdId}/{item.LineOrdId}/{item.SubLineOrdId}";
                    if (isSingle == true)
                        UFT_Helper.ShowMessageBox(null, $"Cancel Line", logMessage, NorenConstants.IconType.TIMES);
                    UFT_Helper.ShowLogMessage(logMessage, string.Empty, NorenConstants.LogMsgType.Normal);
                }
                else if (item.bAllowPlaceAlgo)
                {
                    AlgoParam = CancelAlgoLineSingle(item, from);
                    if (AlgoParam != null)
                    {
                        AlgoParam.algoWinMode = ApiConstants.AlgoEntryMode.LINE;
                        AlgoParam.bluType = ((isParentItem == true) ? ApiConstants.BluType.CANCEL_LINE_BULK_LINE : ApiConstants.BluType.CANCEL_LINE_BULK_SUBLINE);
                        bList.Add(AlgoParam);
                    }
                }
            }
            if (bList.Count == 0)
            {
                if ((isSingle == false))
                    UFT_Helper.ShowMessageBox(null, $"Currently market is closed.", "Closed", NorenConstants.IconType.TIMES);
                return;
            }
            // Uses the openAlgoMsgWindowInRegion overload without the mode argument, unlike the
            // other bulk methods, which pass -1 or the caller's mode.
            openAlgoMsgWindowInRegion(bList);
        }
        #endregion
    }
}
