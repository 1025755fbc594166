/*
 * Keeps two live datasets for the risk surveillance windows: per-entity limit rows from the
 * risk-limit request and the surveillance subscription, and the user's positions from a repeated
 * positions request. Limit messages from both sources are batched and fed through
 * AddOrUpdateLevelLimits, which keeps oLimitsList, its lookup m_LimitDCT and the level filter
 * values in step. The end of the limit response refreshes the list and, when scenarios are
 * enabled, re-sums scenario MtoM per entity. The UserRiskUpdates timer requests positions every
 * ten seconds; replies are matched against RequestNumer on the UI thread, and m_UpdateTime makes
 * each later request incremental until Clear_Postions resets it. A one-second timer pushes pending
 * limit changes into every open window's grid, and StopAllSubscription drops the limit state once
 * no window or scenario still uses it.
 */
using DevExpress.Mvvm.UI;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Docking;
using DevExpress.Xpf.Grid;
using FontAwesome.Sharp;
using MilaBex;
using SyreVex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Application = System.Windows.Application;
using Constants = MilaBex.Constants;

namespace SyvaDex
{
    public sealed partial class ObavvaStore : ObservableObject
    {
        /// <summary>
        /// The source tag of the positions request (its reply comes back with it).
        /// </summary>
        private const string GET_ALL_POSITION = nameof(GET_ALL_POSITION);

        /// <summary>
        /// Batches replies to RequestRiskLimits; its end-of-response callback is
        /// Survelliance_EndOfResponse.
        /// </summary>
        BatchProcessor<RedGetParamInput> oBP_Survelliance;
        /// <summary>
        /// Batches the pushed subscription messages from SendLimitRequest; it has no
        /// end-of-response callback, since a subscription has no end.
        /// </summary>
        BatchProcessor<RedGetParamInput> oBP_UnSubscribe;
        List<LimitsNPositionsVM> m_VMList;
        /// <summary>
        /// m_TimerSurvelliance redraws limit grids every second; UserRiskUpdates re-sends the
        /// positions request every ten seconds.
        /// </summary>
        public DispatcherTimer m_TimerSurvelliance, UserRiskUpdates;
        private NorenCollection<UFT_Stores.Data.Model.RiskViewItems> m_LimitsList;
        /// <summary>
        /// Limit rows keyed by Survelliance_Key, so each entity and instrument pair has one row
        /// that later messages update in place.
        /// </summary>
        public Dictionary<string, UFT_Stores.Data.Model.RiskViewItems> m_LimitDCT;
        /// <summary>
        /// Used as a set of levels already seen, so each non-blank level is added to olvlComboItems
        /// only once.
        /// </summary>
        public Dictionary<string, bool> m_LvlDCT;
        /// <summary>
        /// Incremented for every positions request and sent as its request id; replies carrying
        /// another id are dropped.
        /// </summary>
        long m_RequestNumber;
        public string m_PosExchSeg;
        private NorenConstants.EntityType m_CurrentEntityType;
        /// <summary>
        /// Highest UpdateTime seen in position replies; sent back in the next request so the server
        /// returns only newer changes, and reset to zero by Clear_Postions to get a full snapshot.
        /// </summary>
        private ulong m_UpdateTime;
        /// <summary>
        /// Handed to each new PositionsItem; it is static, so all instances of this store share it.
        /// </summary>
        private static bool m_UpdateReceived = false;
        /// <summary>
        /// Position rows keyed "ExchSeg|Token|AcctId|Product", used to find the row a later update
        /// replaces or removes.
        /// </summary>
        private Dictionary<string, UFT_Stores.PositionsItem> m_PosDct;
        /// <summary>
        /// True for Level1 or Level2 privilege; such users also see limit rows that have no account
        /// name.
        /// </summary>
        public bool bMasterAdminMode => NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Level1 || NorenStores.userData.UserPrivilege == NorenConstants.UserPrev.Level2;
        private ObservableCollectionCore<UFT_Stores.PositionsItem> m_PositionsList;
        private ObservableCollection<string> m_lvlComboItems;
        public bool m_ScenUpdateReceived;
        /// <summary>
        /// Scenario positions per entity; UpdateScenarioMtoM sums each list into the limit row with
        /// the same Entity.
        /// </summary>
        public Dictionary<string, List<ScenPosItem>> m_ScenPosDCT;
        public double m_ScenValue;
        public bool m_ScenEnabled;
        private string ExchSeg = string.Empty;
        /// <summary>
        /// Computed once, when the store is built. For example, an alert percentage of 50 gives
        /// AlertPercentage 0.5, Lvl1 and Lvl2 5000 and Lvl3 7500.
        /// </summary>
        public double AlertPercentage = NorenStores.userData.GetBRN_AlertPercentage() / 100.00;
        public double Lvl1 = 10000.00 * NorenStores.userData.GetBRN_AlertPercentage() / 100.00;
        public double Lvl2 = 10000.00 * NorenStores.userData.GetBRN_AlertPercentage() / 100.00;
        public double Lvl3 = 15000.00 * NorenStores.userData.GetBRN_AlertPercentage() / 100.00;
        public List<LimitsNPositionsVM> VMList
        {
            get => m_VMList;
            set
            {
                if (Equals(m_VMList, value))
                    return;
                m_VMList = value;
                OnPropertyChanged();
            }
        }
        public NorenCollection<UFT_Stores.Data.Model.RiskViewItems> oLimitsList
        {
            get => m_LimitsList;
            set
            {
                if (Equals(m_LimitsList, value))
                    return;
                m_LimitsList = value;
                OnPropertyChanged();
            }
        }
        public long RequestNumer
        {
            get => m_RequestNumber;
            set
            {
                if (m_RequestNumber == value)
                    return;
                m_RequestNumber = value;
                OnPropertyChanged();
            }
        }
        public NorenConstants.EntityType CurrentEntityType
        {
            get => m_CurrentEntityType;
            set
            {
                if (m_CurrentEntityType == value)
                    return;
                m_CurrentEntityType = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollectionCore<UFT_Stores.PositionsItem> oPositionsList
        {
            get => m_PositionsList;
            set
            {
                if (Equals(m_PositionsList, value))
                    return;
                m_PositionsList = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<string> olvlComboItems
        {
            get => m_lvlComboItems;
            set
            {
                if (Equals(m_lvlComboItems, value))
                    return;
                m_lvlComboItems = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Creates every collection and both timers before any request is sent, so later callbacks
        /// never see null containers.
        /// </summary>
        public ObavvaStore()
        {
            m_PosDct = new Dictionary<string, UFT_Stores.PositionsItem>();
            m_ScenPosDCT = new Dictionary<string, List<ScenPosItem>>();
            oBP_Survelliance = new BatchProcessor<RedGetParamInput>(Survelliance_Process, Survelliance_EndOfResponse);
            oBP_UnSubscribe = new BatchProcessor<RedGetParamInput>(UnSubscribe_Process, null);
            m_TimerSurvelliance = new DispatcherTimer();
            // The tick handler runs on the dispatcher thread, so it may touch the grids directly.
            m_TimerSurvelliance.Interval = TimeSpan.FromMilliseconds(1000);
            m_TimerSurvelliance.Tick += M_TimerSurvelliance_Tick;
            UserRiskUpdates = new DispatcherTimer();
            UserRiskUpdates.Interval = TimeSpan.FromMilliseconds(10000);
            UserRiskUpdates.Tick += UserRiskUpdates_Tick;
            m_LvlDCT = new Dictionary<string, bool>();
            oPositionsList = new ObservableCollectionCore<UFT_Stores.PositionsItem>();
            olvlComboItems = new ObservableCollection<string>();

            // Limits.
            m_LimitDCT = new Dictionary<string, UFT_Stores.Data.Model.RiskViewItems>();
            oLimitsList = new NorenCollection<UFT_Stores.Data.Model.RiskViewItems>();
            VMList = new List<LimitsNPositionsVM>();
        }

        private void UserRiskUpdates_Tick(object sender, EventArgs e)
        {
            Request_SendPositions();
        }

        /// <summary>
        /// Pushes pending limit changes only when the collection reports IsLocked. The update is
        /// wrapped in BeginDataUpdate and EndDataUpdate on each window's dgLimits grid, so each
        /// grid redraws once per tick rather than once per changed row.
        /// </summary>
        private void M_TimerSurvelliance_Tick(object sender, EventArgs e)
        {
            if (oLimitsList.IsLocked)
            {
                foreach (var vmItem in VMList)
                {
                    vmItem.ParentWindow.dgLimits.BeginDataUpdate();
                    
                }
                oLimitsList.Update(false);
               
                foreach (var vmItem in VMList)
                {
                    vmItem.ParentWindow.dgLimits.EndDataUpdate();
                }
            }
        }

        /// <summary>
        /// Has an event-handler signature but is also called directly with null arguments.
        /// </summary>
        private void RefreshLimits(object sender, EventArgs e)
        {
            oLimitsList.Update(false);
        }

        /// <summary>
        /// Joins the entity id and the instrument name from the request with '|', for example
        /// "U1|ABC", so one entity can have several instrument rows.
        /// </summary>
        public string Survelliance_Key(OmsProtos.RedGetParamInput oRedGetParamInput)
        {
            return (oRedGetParamInput.EntityId + "|" + UFT_Stores.Data.Model.RiskViewItems.GetInstrumentNameFromRequest(oRedGetParamInput));
        }

        /// <summary>
        /// Subscribes to pushed surveillance updates; each pushed message goes to Response_OnElse.
        /// </summary>
        public void SendLimitRequest()
        {
            MilaBex.ReqBroker.SendredSurvSubscription(Response_OnElse);
        }

        /// <summary>
        /// One-off request for the current limits; replies go to Response, which feeds
        /// oBP_Survelliance.
        /// </summary>
        public void RequestRiskLimits()
        {
            MilaBex.ReqBroker.ReqGetRisklimits(Response, null, true);
        }

        /// <summary>
        /// Called by oBP_UnSubscribe with a reused buffer; only the first count entries belong to
        /// this batch.
        /// </summary>
        private void UnSubscribe_Process(IReadOnlyList<RedGetParamInput> messages, int count)
        {
            if (messages == null)
                return;

            for (int index = 0; index < count; index++)
            {
                AddOrUpdateLevelLimits(messages[index]);
            }
        }
        private void Survelliance_Process(IReadOnlyList<RedGetParamInput> messages, int count)
        {
            if (messages == null)
                return;
            
            for (int index = 0; index < count; index++)
            {
                AddOrUpdateLevelLimits(messages[index]);
            }
        }
        /// <summary>
        /// Runs after the whole limit response has been applied, so the refresh and the scenario
        /// totals see every row.
        /// </summary>
        private void Survelliance_EndOfResponse(byte[] message)
        {
            RefreshLimits(null, null);
            if (m_ScenEnabled)
                UpdateScenarioMtoM();
            UFT_Helper.ShowLogMessage("Response", "OK", MilaBex.NorenConstants.LogMsgType.InOut);
        }

        /// <summary>
        /// Applies one limit message: an existing row is deleted or updated in place, and a new row
        /// is added only if it passes the filters. Both batch processors call it, so request
        /// replies and subscription pushes follow the same rules.
        /// </summary>
        public void AddOrUpdateLevelLimits(RedGetParamInput oUserLimits)
        {
            if (oUserLimits == null)
                return;
            UFT_Stores.Data.Model.RiskViewItems VwLimits = null;
            string oKey = Survelliance_Key(oUserLimits);
            if (string.IsNullOrEmpty(oKey))
                return;
            if (m_LimitDCT.ContainsKey(oKey))
            {
                VwLimits = m_LimitDCT[oKey];
                if (VwLimits == null) return;
                // A delete removes the row from the list and the lookup and forgets its level in
                // m_LvlDCT, so a later row with that level adds it again; the level stays in
                // olvlComboItems.
                if (oUserLimits.IsDeleteSurveillance)
                {
                    string Key = Survelliance_Key(oUserLimits);
                    if (m_LimitDCT.ContainsKey(Key))
                    {
                        oLimitsList.RemoveSafely(VwLimits);
                        if (m_LvlDCT.ContainsKey(VwLimits.Level))
                            m_LvlDCT.Remove(VwLimits.Level);
                        m_LimitDCT.Remove(Key);
                    }
                    return;
                }

                // Existing rows are updated in place through Convert, so grids bound to the same
                // object see the change.
                UFTClassParser.Convert(VwLimits, oUserLimits);
            }
            else
            {
                // A delete for a row that was never stored is ignored.
                if (oUserLimits.IsDeleteSurveillance) return;
                VwLimits = new UFT_Stores.Data.Model.RiskViewItems();
                // New rows are filled with Convert1. Non-admin users then skip rows with a blank
                // account name, and only UC entity rows are kept; filtered rows never reach
                // m_LimitDCT, so each later message for them is filtered again.
                UFTClassParser.Convert1(VwLimits, oUserLimits);
                if (!bMasterAdminMode && string.IsNullOrWhiteSpace(VwLimits.AccountName))
                    return;
                if (VwLimits.EntityType != NorenConstants.RedEntityType.UC)
                    return;
                oLimitsList.AddNext(VwLimits);
                m_LimitDCT.Add(oKey, VwLimits);
                if ( !m_LvlDCT.ContainsKey(VwLimits.Level))
                {
                    m_LvlDCT[VwLimits.Level] = true;
                    if(!string.IsNullOrWhiteSpace(VwLimits.Level) && !olvlComboItems.Contains(VwLimits.Level))
                        olvlComboItems.Add(VwLimits.Level);
                }
            }
        }

        /// <summary>
        /// Builds one GetAllPositions request for the user's exchanges and products and sends it
        /// tagged with a new request id. It also runs on each UserRiskUpdates tick.
        /// </summary>
        public void Request_SendPositions()
        {
            List<string> exchanges = ExchProd_Data.GetExchangeList(NorenStores.userData.Postion);

            if (exchanges != null)
            {
                // Where a derivative segment is listed without its cash segment, the cash segment
                // is appended. For example, a list holding only NFO_DerExch_GRP1 gains
                // NFO_CashExch. The same step follows for CDS, BSX and MCX.
                if (!exchanges.Contains(Constants.NFO_CashExch) &&
                    (exchanges.Contains(Constants.NFO_DerExch_GRP1) ||
                    exchanges.Contains(Constants.NFO_DerExch_GRP2)))
                {
                    exchanges.Add(Constants.NFO_CashExch);
                }
            }

            if (exchanges != null)
            {
                if (!exchanges.Contains(Constants.CDS_Cash_Exch) &&
                    (exchanges.Contains(Constants.CDS_DerExch) ||
                    exchanges.Contains(Constants.CDS_DerExch)))
                {
                    exchanges.Add(Constants.CDS_Cash_Exch);
                }
            }
            if (exchanges != null)
            {
                if (!exchanges.Contains(Constants.BSX_Cash) &&
                    (exchanges.Contains(Constants.BSX_FNO) ||
                    exchanges.Contains(Constants.BSX_FNO)))
                {
                    exchanges.Add(Constants.BSX_Cash);
                }
            }
            if (exchanges != null)
            {
                if (!exchanges.Contains(Constants.MCX_Cash_Exch) &&
                    (exchanges.Contains(Constants.MCX_DerExch) ||
                    exchanges.Contains(Constants.MCX_DerExch)))
                {
                    exchanges.Add(Constants.MCX_Cash_Exch);
                }
            }

            // The id is bumped before sending, so replies to any earlier request no longer match
            // in Positions_Response.
            RequestNumer = RequestNumer + 1;
            string requestId = RequestNumer.ToString();
            m_PosExchSeg = NorenStores.userData.Postion;
            CurrentEntityType = NorenConstants.EntityType.Account;

            OmsProtos.GetAllPositions req = new OmsProtos.GetAllPositions();

            // The first exchange becomes ExchSeg and the rest go to AuxExchSegs; products below
            // are split the same way, after conversion to the Underlying form.
            foreach (string item in exchanges)
            {
                if (string.IsNullOrEmpty(req.ExchSeg))
                {
                    req.ExchSeg = item;
                }
                else
                {
                    req.AuxExchSegs.Add(item);
                }
            }

            List<string> productsList = NorenStores.userData.UserProducts;
            if (productsList != null)
            {
                foreach (string prod in productsList)
                {
                    if (string.IsNullOrEmpty(req.Product))
                    {
                        req.Product = ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.Underlying);
                    }
                    else
                    {
                        req.AuxProducts.Add(ExchProd_Data.ConvertProduct(prod, NorenConstants.UFTDataForm.Underlying));
                    }
                }
            }
            // ExchSeg is empty on the first call and after Clear_Postions, so cached positions are
            // cleared and m_UpdateTime restarts at zero. Later calls keep the cache and ask only
            // for changes since m_UpdateTime.
            string StartExchSeg = "NC11";
            if (string.IsNullOrEmpty(ExchSeg) || !ExchSeg.Equals(StartExchSeg))
            {
                Clear_Postions();
            }
            ExchSeg = StartExchSeg;

            req.UpdateTime = m_UpdateTime;
            req.IsLtp = true;
            req.NetQty = false;

            // Set before the send, so PositionsItem objects built from this request's replies are
            // created with true.
            m_UpdateReceived = true;
            MilaBex.ReqBroker.SendGetAllPositionsInt(Positions_Response, req, GET_ALL_POSITION, requestId, null);
        }

        /// <summary>
        /// Closes every row's modal before dropping the rows, then resets ExchSeg and m_UpdateTime
        /// so the next request fetches a full snapshot. Exceptions are logged, not rethrown.
        /// </summary>
        public void Clear_Postions()
        {
            try
            {
                foreach (var item in oPositionsList)
                {
                    item.CloseModal();
                }
                oPositionsList.Clear();
                m_PosDct.Clear();
                ExchSeg = string.Empty;
                m_UpdateTime = 0;
                m_UpdateReceived = false;
            }
            catch (Exception ex)
            {
                UFT_Helper.LogException(ex);
            }
        }
        /// <summary>
        /// Applies one position reply: it tracks the newest update time, drops segments the user
        /// may not see, removes flat positions and replaces or appends the row.
        /// </summary>
        public void Update_Position(OmsProtos.GetPositions oItem)
        {
            string key;
            bool update = false;
            UFT_Stores.PositionsItem item;
            bool delete = false;

            if (oItem == null)
                return;

            // Only replies with a nonzero UpdateTime are keyed into m_PosDct, so only those rows
            // can be replaced or removed by later replies.
            if (oItem.UpdateTime != 0)
            {
                update = true;
                if (m_UpdateTime < oItem.UpdateTime)
                {
                    m_UpdateTime = oItem.UpdateTime;
                }
            }

            // For segments with group 1 products, the segment must be in PositionExchSegs and
            // every non-null child order's segment must be enabled; otherwise the segment itself
            // must be enabled.
            if (NorenStores.userData.IsGroup1ProdEnabled(oItem.ExchSeg))
            {
                if (!NorenStores.userData.PositionExchSegs.Contains(oItem.ExchSeg)) //group 1
                {
                    return;
                }

                if (oItem.ChildOrders != null)
                {
                    foreach (var child in oItem.ChildOrders)
                    {
                        if (child != null)
                        {
                            if (!NorenStores.userData.IsExchSegEnabled(child.ExchSeg))
                            {
                                return;
                            }
                        }
                    }
                }
            }
            else if (!NorenStores.userData.IsExchSegEnabled(oItem.ExchSeg))
            {
                return;
            }

            // A position with zero day and carry-forward quantities on both sides is flat, so its
            // stored row is removed instead of shown.
            if (oItem.DayBuyQty == 0 && oItem.DaySellQty == 0 && oItem.CfBuyQty == 0 && oItem.CfSellQty == 0)
            {
                Format_Postion(update, oItem);
                return;
            }

            item = new UFT_Stores.PositionsItem(oItem, true, m_UpdateReceived);


            if (update)
            {
                // A newer reply for the same key replaces the old row: the old row leaves the list
                // and has its modal closed, and the new row is added below.
                key = $"{oItem.ExchSeg}|{oItem.Token}|{oItem.AcctId}|{oItem.Product}";
                if (m_PosDct.ContainsKey(key))
                {
                    oPositionsList.Remove(m_PosDct[key]);
                    m_PosDct[key].CloseModal();
                    m_PosDct[key] = item;
                }
                else
                    m_PosDct.Add(key, item);
            }
            if (delete)
                return;

            oPositionsList.Add(item);
        }
        /// <summary>
        /// Removes the keyed row for a flat position; replies without an update time were never
        /// keyed, so nothing is done for them.
        /// </summary>
        private void Format_Postion(bool update, OmsProtos.GetPositions o)
        {
            if (!update)
                return;

            string key;

            key = $"{o.ExchSeg}|{o.Token}|{o.AcctId}|{o.Product}";

            if (m_PosDct.ContainsKey(key))
            {
                var item = m_PosDct[key];
                oPositionsList.Remove(item);
                item.CloseModal();
                m_PosDct.Remove(key);
            }
        }

        internal void Request_SendPositions(string startProd)
        {

        }

        /// <summary>
        /// Forwards a position to every window whose selected entity is the position's account.
        /// </summary>
        public void GetPositionsByAccountResponse(GetPositions oItem)
        {
            if (VMList == null)
                return;

            foreach (var limitsNPositionsVM in VMList)
            {
                if ((limitsNPositionsVM.SelectedItem != null) && (limitsNPositionsVM.SelectedItem.Entity == oItem.AcctId))
                {
                    limitsNPositionsVM.PositionResponse(oItem);
                }
            }
        }

        /// <summary>
        /// Windows showing this entity clear their positions grid and request fresh positions.
        /// </summary>
        internal void ClearGridFromLimitsIfSameEntity(string entity)
        {
            if (VMList == null)
                return;

            foreach (var limitsNPositionsVM in VMList)
            {
                if ((limitsNPositionsVM.SelectedItem != null) && (limitsNPositionsVM.SelectedItem.Entity == entity))
                {
                    limitsNPositionsVM.PriResetPositionsGrid();
                    limitsNPositionsVM.Request_SendPositions();
                }
            }
        }

        /// <summary>
        /// Callback for RequestRiskLimits: data messages are batched, and the end marker passes the
        /// response time to the processor, which ends with Survelliance_EndOfResponse. A message of
        /// another type is batched as null through the 'as' cast.
        /// </summary>
        private void Response(ProtoBuf.IExtensible message, bool endOfResponse, byte[] respTime, byte[] sendTime)
        {
            if (endOfResponse)
            {
                oBP_Survelliance.EndOfResponse(respTime);
                return;
            }
            oBP_Survelliance.BatchTheResponse(message as OmsProtos.RedGetParamInput, respTime);
        }

        /// <summary>
        /// Pushed subscription messages go through oBP_UnSubscribe, whose process step also calls
        /// AddOrUpdateLevelLimits.
        /// </summary>
        private void Response_OnElse(ProtoBuf.IExtensible message, string[] data)
        {
                oBP_UnSubscribe.BatchTheElseMsg(message as OmsProtos.RedGetParamInput);
        }

        /// <summary>
        /// Runs the whole handler synchronously on the UI thread, because it changes collections
        /// bound to grids.
        /// </summary>
        private void Positions_Response(ProtoBuf.IExtensible message, bool endOfResponse, byte[] responseTime, byte[] sendTime)
        {
            ((DispatcherObject)Application.Current).Dispatcher.Invoke(delegate
            {
                // The tag is read as ASCII fields split by '|', and the third field is the request
                // id. For example, "A|B|7" gives 7; if RequestNumer is already 8, the reply
                // belongs to an older request and is dropped. A tag with fewer than three fields
                // gives 0, which never matches after the first request.
                string[] responseData = null;
                if (responseTime != null)
                    responseData = System.Text.Encoding.ASCII.GetString(responseTime).Split('|');
                if (responseData == null)
                    return;
                var requestId = responseData.Length > 2 ? GeneralConvertor.GetLongValue(responseData[2]) : 0;

                if (requestId != RequestNumer)
                    return;
                if (endOfResponse)
                {
                    Request_SendPositions(responseData[0]);
                    return;
                }
                Update_Position(message as OmsProtos.GetPositions);
            });
        }

        /// <summary>
        /// Recomputes the eleven MtoM columns of every limit row: it zeroes them, then adds each
        /// scenario position of the row's entity. For example, positions with MtoM 100 and -40 give
        /// 60. Rows without scenario positions stay at zero.
        /// </summary>
        public void UpdateScenarioMtoM()
        {
            if ((m_ScenPosDCT.Count > 0) && (oLimitsList.Count > 0) && m_ScenUpdateReceived)
            {
                foreach (var item in oLimitsList)
                {
                    item.MtoM = 0.00;
                    item.MtoM_DWN2 = 0.00;
                    item.MtoM_DWN4 = 0.00;
                    item.MtoM_DWN6 = 0.00;
                    item.MtoM_DWN8 = 0.00;
                    item.MtoM_DWN10 = 0.00;

                    item.MtoM_UP2 = 0.00;
                    item.MtoM_UP4 = 0.00;
                    item.MtoM_UP6 = 0.00;
                    item.MtoM_UP8 = 0.00;
                    item.MtoM_UP10 = 0.00;

                    if (m_ScenPosDCT.TryGetValue(item.Entity, out var scenPositions))
                    {
                        foreach (var scenPos in scenPositions)
                        {
                            item.MtoM += scenPos.MtoM;
                            item.MtoM_DWN2 += scenPos.MtoM_DWN2;
                            item.MtoM_DWN4 += scenPos.MtoM_DWN4;
                            item.MtoM_DWN6 += scenPos.MtoM_DWN6;
                            item.MtoM_DWN8 += scenPos.MtoM_DWN8;
                            item.MtoM_DWN10 += scenPos.MtoM_DWN10;

                            item.MtoM_UP2 += scenPos.MtoM_UP2;
                            item.MtoM_UP4 += scenPos.MtoM_UP4;
                            item.MtoM_UP6 += scenPos.MtoM_UP6;
                            item.MtoM_UP8 += scenPos.MtoM_UP8;
                            item.MtoM_UP10 += scenPos.MtoM_UP10;
                        }
                    }
                }

                // The flag is cleared, so later calls do nothing until a new scenario update sets
                // it again.
                m_ScenUpdateReceived = false;
            }
        }

        /// <summary>
        /// Acts only when the shared store reached through NorenStores.obavvaStore has no open
        /// windows and scenarios are off. It then clears all limit state, unsubscribes from
        /// surveillance and stops the one-second grid timer.
        /// </summary>
        public void StopAllSubscription()
        {
            if (NorenStores.obavvaStore.VMList.Count == 0 && !m_ScenEnabled)
            {
                m_LimitDCT.Clear();
                oLimitsList.Clear();
                m_LvlDCT.Clear();
                MilaBex.ReqBroker.SendredSurvUnSubscription();

                m_TimerSurvelliance.Stop();
            }
        }
    }
}
