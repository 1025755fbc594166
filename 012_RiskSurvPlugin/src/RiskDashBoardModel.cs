/*
 * Keeps the risk surveillance grid's rows in step with RedGetParamInput messages that arrive from
 * a one-off fetch of all records and from a live subscription. Both callbacks hop onto the UI
 * thread and pass each message to AddUpdateRiskViewItems. That method keys rows by entity id plus
 * level in RiskViewDict and inserts, updates or removes them in RiskViewList. Each message opens a
 * batched update on the list if none is open, and a one-second DispatcherTimer closes it, so
 * changes reach the grid on the timer's tick rather than one at a time. A command opens the
 * position book for the selected row's account.
 */
using System;
using System.Windows;
using SyreVex;
using System.Collections.Generic;
using OmsProtos;
using ProtoBuf;
using System.Runtime.CompilerServices;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Data;
using System.Windows.Threading;
using System.Windows.Input;

namespace RiskSurvPlugin
{
    public class RiskDashBoardModel : BaseViewModel
    {

        /// <summary>
        /// Ticks every second on the dispatcher of the thread that builds the model, and each tick
        /// ends the open batch update. It is not started here; the dock window starts and stops it.
        /// </summary>
        public DispatcherTimer timerRiskUpdate;
        /// <summary>
        /// Maps the key EntityId + "^" + level to the row object held in RiskViewList. Both
        /// collections are changed together, so a key always finds its visible row.
        /// </summary>
        public Dictionary<string, RiskViewItems> RiskViewDict;

        #region One time Command bindings

        /// <summary>
        /// Bound by the view and runs LoadPositionBook; the setter raises a change only when a
        /// different instance is assigned.
        /// </summary>
        public ICommand cmdLoadPositionsBook
        {
            get => _cmdLoadPositionsBook;
            set
            {
                if (Equals(_cmdLoadPositionsBook, value))
                    return;
                _cmdLoadPositionsBook = value;
                OnPropertyChanged(nameof(cmdLoadPositionsBook));
            }
        }

        ICommand _cmdLoadPositionsBook;
        #endregion


        #region Bindings

        /// <summary>
        /// Rows shown in the grid. New rows go in at index 0, so the latest arrival is on top.
        /// Changes must happen on the UI thread, which the message callbacks below ensure.
        /// </summary>
        public ObservableCollectionCore<RiskViewItems> RiskViewList
        {
            get => _RiskViewList;
            set {
                if (Equals(_RiskViewList, value))
                    return;
                _RiskViewList = value;
                OnPropertyChanged(nameof(RiskViewList));
            }
        }

        /// <summary>
        /// Set to true once the grid layout has been restored from the layout file.
        /// </summary>
        public bool IsLayoutsaved
        {
            get { return _IsLayoutsaved; }
            set
            {
                if (_IsLayoutsaved == value)
                {
                    return;
                }

                _IsLayoutsaved = value;
                OnPropertyChanged(nameof(IsLayoutsaved));
            }
        }

        /// <summary>
        /// Lets a repeated invoke of the window skip starting the shared timer again, and lets
        /// close stop the timer only when it is running.
        /// </summary>
        public bool IsTimerStarted
        {
            get { return _IsTimerStarted; }
            set
            {
                if (_IsTimerStarted == value)
                {
                    return;
                }

                _IsTimerStarted = value;
                OnPropertyChanged(nameof(IsTimerStarted));
            }
        }

        bool _IsLayoutsaved;
        bool _IsTimerStarted;
        ObservableCollectionCore<RiskViewItems> _RiskViewList;

        /// <summary>
        /// Backing field for SelectedItem; LoadPositionBook reads it through the property.
        /// </summary>
        public RiskViewItems _selecteditem;
        public RiskViewItems SelectedItem
        {
            get { return _selecteditem; }
            set
            {
                if (Equals(_selecteditem, value)) return;
                _selecteditem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        #endregion

        #region  Methods

        /// <summary>
        /// Only sets up the collections, the timer and the command. No timer is started here, and
        /// no request or subscription is sent.
        /// </summary>
        public RiskDashBoardModel()
        {
            RiskViewList = new ObservableCollectionCore<RiskViewItems>();
            RiskViewDict = new Dictionary<string, RiskViewItems> ();
            timerRiskUpdate = new DispatcherTimer();
            timerRiskUpdate.Interval = TimeSpan.FromMilliseconds(1000);
            timerRiskUpdate.Tick += new EventHandler(OnRiskStoreUpdate);

            cmdLoadPositionsBook = new RelayCommand(() =>
            {
                LoadPositionBook();
            });

        }

        /// <summary>
        /// Subscription callback. Invoke blocks the calling thread until the message has been
        /// applied on the UI dispatcher. Messages of any other type are ignored.
        /// </summary>
        public void OnRiskMessageUpdate(IExtensible Response, string[] subkey)
        {
            Application.Current.Dispatcher.Invoke(new Action(() => {
                var redparam = (Response as RedGetParamInput);
                if (redparam != null)
                {
                    AddUpdateRiskViewItems(redparam);
                };

            }));

        }

        // To be called on Response
        public void OnGetAllRedSurvResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            // Each response before the end marker carries one record, which is merged like a live
            // update. The final response only logs RiskViewList.Count at that moment, not the
            // number of responses received.
            Application.Current.Dispatcher.Invoke(new Action(() => {

                var redparam = (Response as RedGetParamInput);
                if (!IsEndofResp)
                {
                    if (redparam != null)
                    {
                        AddUpdateRiskViewItems(redparam);
                    }
                }
                else
                {
                    RiskDashBoardStores.NorenApi.Noren_AddToLog("Number of Risk Survillence Received : " + RiskViewList.Count.ToString(), "REQUEST");
                }

            }));
        }

        /// <summary>
        /// Clears the flag before sending, so a later call with no recorded subscription sends
        /// nothing. The rows in RiskViewList are left as they are.
        /// </summary>
        public void ClearListAndUnSubscribe()
        {
            if (RiskDashBoardStores.bSubSuccess) {
                RiskDashBoardStores.bSubSuccess = false;
                SubHandler.SendredSurvUnSubscription();
            }
        }

        /// <summary>
        /// Does nothing when no row is selected. EntityInfo[1], the entity part set by
        /// FormEntityName, is passed as the AccId parameter of the navigation request.
        /// </summary>
        public void LoadPositionBook()
        {
            if (SelectedItem == null) return;
            PluginParameters posBookParam = new PluginParameters();
            posBookParam.Add("AccId", SelectedItem.EntityInfo[1]);
            RiskDashBoardStores.uftactions.RequestNavigate("Position Book", "PositionBook", posBookParam);
        }

        /// <summary>
        /// Merges one message: an existing key is updated, or removed if the message is a delete.
        /// An unknown key is added at the top, unless the message is a delete, which is then
        /// dropped.
        /// </summary>
        public void AddUpdateRiskViewItems(RedGetParamInput redparam)
        {
            RiskViewItems riskviewitem = null;
            string RedKey = "";

            // Opens a batch on the first message after each timer flush, and later messages before
            // the next tick reuse it. The early returns below still leave the batch open for
            // OnRiskStoreUpdate to close.
            if (!RiskViewList.IsLockUpdate) RiskViewList.BeginUpdate();
            // Example: EntityId "A1" with level "L2" gives the key "A1^L2", so the same entity at
            // two levels gets two separate rows.
            RedKey = redparam.EntityId + "^" + RiskViewItems.GetLevelInfo(redparam);
            if (String.IsNullOrEmpty(RedKey)) return;

            if (RiskViewDict.ContainsKey(RedKey)) 
            {
                riskviewitem = RiskViewDict[RedKey];
                if (riskviewitem == null) return;
                UpdateRiskItems(riskviewitem, redparam);
            }
            else
            {
                // A delete for a row that was never shown has nothing to remove.
                if (redparam.IsDeleteSurveillance) return;
                riskviewitem = new RiskViewItems();
                AddRiskItem(riskviewitem, redparam);
                RiskViewList.Insert(0, riskviewitem);
                RiskViewDict.Add(RedKey, riskviewitem);

            }
        }

        /// <summary>
        /// Timer tick that flushes the batched grid update opened in AddUpdateRiskViewItems, also
        /// when the batch removed the last row. Any exception from EndUpdate is swallowed, so a
        /// failed flush does not stop the timer.
        /// </summary>
        private void OnRiskStoreUpdate(object sender, EventArgs e)
        {
            try
            {
                // Ends only a batch that is open, so a tick with no message since the last flush
                // does nothing.
                if (RiskViewList.IsLockUpdate) RiskViewList.EndUpdate();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Fills a new row from the message. Only fields that the message reports as present
        /// through its ShouldSerialize methods are copied, so absent fields keep the row's initial
        /// values.
        /// </summary>
        public void AddRiskItem(RiskViewItems riskviewitem, RedGetParamInput redparam)
        {

            // FormEntityName's result is indexed at 0 for the type and at 1 for the entity, so it
            // must return at least two parts.
            riskviewitem.EntityInfo = RiskDashBoardStores.uftactions.FormEntityName(redparam.EntityId);
            riskviewitem.EntityType = riskviewitem.EntityInfo[0];
            riskviewitem.Entity = riskviewitem.EntityInfo[1];
            string level = RiskViewItems.GetLevelInfo(redparam);
            if (!string.IsNullOrEmpty(level))
            {
                riskviewitem.Level = level;
            }
            // Percentages are taken as sent and only rounded to two places.
            if (redparam.ShouldSerializeMtomCurrentPerc()) {
                riskviewitem.MtomCurrentPerc = Math.Round(redparam.MtomCurrentPerc, 2);
            }
            if (redparam.ShouldSerializeNorenTimeStamp()) {
                // The timestamp is Unix time in UTC. It is converted to the zone held in
                // RiskSurvUtils.INDIAN_ZONE and stored as text formatted by the current culture.
                riskviewitem.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(RiskSurvUtils.FromUnixTime((long)redparam.NorenTimeStamp), RiskSurvUtils.INDIAN_ZONE).ToString();
            }
            if (redparam.ShouldSerializeProfileName()) {
                riskviewitem.ProfileName = redparam.ProfileName;
            }
            if (redparam.ShouldSerializeCash()) {
                // Money fields arrive as integers in hundredths. For example, a raw 123456 becomes
                // 1234.56 after the division and two-place rounding.
                riskviewitem.Cash = Math.Round(redparam.Cash / 100.0, 2);
            }
            if (redparam.ShouldSerializeMarginCurrentPerc()) {
                riskviewitem.MarginCurrentPerc = Math.Round(redparam.MarginCurrentPerc, 2);
            }
            if (redparam.ShouldSerializePayin()) {
                riskviewitem.Payin = Math.Round(redparam.Payin / 100.0, 2);
            }
            if (redparam.ShouldSerializePayout()) {
                riskviewitem.Payout = Math.Round(redparam.Payout / 100.0, 2);
            }
            if (redparam.ShouldSerializeDaylongCash()) {
                riskviewitem.DaylongCash = Math.Round(redparam.DaylongCash / 100.0, 2);
            }
            if (redparam.ShouldSerializeUnclearedCash()) {
                riskviewitem.UnclearedCash = Math.Round(redparam.UnclearedCash / 100.0, 2);
            }
            if (redparam.ShouldSerializeBrokerCollateral()) {
                riskviewitem.BrokerCollateral = Math.Round(redparam.BrokerCollateral / 100.0, 2);
            }
            if (redparam.ShouldSerializeAuxDaylongCash()) {
                riskviewitem.AuxDaylongCash = Math.Round(redparam.AuxDaylongCash / 100.0, 2);
            }
            if (redparam.ShouldSerializeAuxBrokerCollateral()) {
                riskviewitem.AuxBrokerCollateral = Math.Round(redparam.AuxBrokerCollateral / 100.0, 2);
            }
            if (redparam.ShouldSerializeAuxUnclearedCash()) {
                riskviewitem.AuxUnclearedCash = Math.Round(redparam.AuxUnclearedCash / 100.0, 2);
            }
            // The margin fields and AvailableMargin are set only when the message carries a
            // Margins block.
            if (redparam.Margins != null)
            {
                if (redparam.Margins.ShouldSerializeMarginUsed()) {
                    riskviewitem.MarginUsed = Math.Round(redparam.Margins.MarginUsed / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeCacSellCredit()) {
                    riskviewitem.CacSellCredit = Math.Round(redparam.Margins.CacSellCredit / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeCacBuyUsed()) {
                    riskviewitem.CacBuyUsed = Math.Round(redparam.Margins.CacBuyUsed / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeRealized()) {
                    riskviewitem.Realized = Math.Round(redparam.Margins.Realized / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeUnrealized()) {
                    riskviewitem.Unrealized = Math.Round(redparam.Margins.Unrealized / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeCollateral()) {
                    riskviewitem.Collateral = Math.Round(redparam.Margins.Collateral / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeGrossCollateral()) {
                    riskviewitem.GrossCollateral = Math.Round(redparam.Margins.GrossCollateral / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeSpan()) {
                    riskviewitem.Span = Math.Round(redparam.Margins.Span / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeVarElm()) {
                    riskviewitem.VarElm = Math.Round(redparam.Margins.VarElm / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeExposure()) {
                    riskviewitem.Exposure = Math.Round(redparam.Margins.Exposure / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeGrossExposure()) {
                    riskviewitem.GrossExposure = Math.Round(redparam.Margins.GrossExposure / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeGrossExposureDer()) {
                    riskviewitem.GrossExposureDer = Math.Round(redparam.Margins.GrossExposureDer / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeMarginProtection()) {
                    riskviewitem.MarginProtection = Math.Round(redparam.Margins.MarginProtection / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeScripBasket()) {
                    riskviewitem.ScripBasket = Math.Round(redparam.Margins.ScripBasket / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeAdditionalScripBasket()) {
                    riskviewitem.AdditionalScripBasket = Math.Round(redparam.Margins.AdditionalScripBasket / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeBrokerage()) {
                    riskviewitem.Brokerage = Math.Round(redparam.Margins.Brokerage / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeAdditionalMargin()) {
                    riskviewitem.AdditionalMargin = Math.Round(redparam.Margins.AdditionalMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeTenderMargin()) {
                    riskviewitem.TenderMargin = Math.Round(redparam.Margins.TenderMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeDeliveryMargin()) {
                    riskviewitem.DeliveryMargin = Math.Round(redparam.Margins.DeliveryMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeSpanComMargin()) {
                    riskviewitem.SpanComMargin = Math.Round(redparam.Margins.SpanComMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializePremiumComMargin()) {
                    riskviewitem.PremiumComMargin = Math.Round(redparam.Margins.PremiumComMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializePeakMargin()) {
                    riskviewitem.PeakMargin = Math.Round(redparam.Margins.PeakMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializeExpiryMargin()) {
                    riskviewitem.ExpiryMargin = Math.Round(redparam.Margins.ExpiryMargin / 100.0, 2);
                }
                if (redparam.Margins.ShouldSerializePremium()) {
                    riskviewitem.Premium = Math.Round(redparam.Margins.Premium / 100.0, 2);
                }

                // Example: with Cash 1000.00, Collateral 500.00, MarginUsed 300.00 and the other
                // terms 0, the sum is 1000 + 500 - 300 = 1200.00, which GetInPreci then takes at
                // precision 2.
                var retMargin = riskviewitem.Cash + riskviewitem.Payin + riskviewitem.Payout + riskviewitem.DaylongCash +
                riskviewitem.UnclearedCash + riskviewitem.BrokerCollateral + riskviewitem.AuxBrokerCollateral + riskviewitem.Collateral - riskviewitem.MarginUsed;

                riskviewitem.AvailableMargin = RiskSurvUtils.GetInPreci(retMargin, 2);
            }
        }

        /// <summary>
        /// Applies a message to an existing row. A delete removes the row from both collections,
        /// but only while the row is still in the list. Otherwise every field is copied without
        /// presence checks, unlike AddRiskItem, so a field absent from the message takes whatever
        /// value the message returns for it.
        /// </summary>
        public void UpdateRiskItems(RiskViewItems riskviewitem, RedGetParamInput redparam)
        {
            if (redparam.IsDeleteSurveillance)
            {
                if (RiskViewList.Contains(riskviewitem))
                {
                    RiskViewList.Remove(riskviewitem);
                    // Rebuilds the same key that AddUpdateRiskViewItems used, so the dictionary
                    // entry is removed together with its row.
                    RiskViewDict.Remove(redparam.EntityId + "^" + RiskViewItems.GetLevelInfo(redparam));
                }
                return;
            }
            riskviewitem.EntityInfo = RiskDashBoardStores.uftactions.FormEntityName(redparam.EntityId);
            riskviewitem.EntityType = riskviewitem.EntityInfo[0];
            riskviewitem.Entity = riskviewitem.EntityInfo[1];
            string level = RiskViewItems.GetLevelInfo(redparam);
            if (!string.IsNullOrEmpty(level))
            {
                riskviewitem.Level = level;
            }
            riskviewitem.MtomCurrentPerc = Math.Round(redparam.MtomCurrentPerc, 2);
            riskviewitem.NorenTimeStamp = TimeZoneInfo.ConvertTimeFromUtc(RiskSurvUtils.FromUnixTime((long)redparam.NorenTimeStamp), RiskSurvUtils.INDIAN_ZONE).ToString();
            riskviewitem.ProfileName = redparam.ProfileName;
            riskviewitem.Cash = Math.Round(redparam.Cash / 100.0, 2);
            riskviewitem.MarginCurrentPerc = Math.Round(redparam.MarginCurrentPerc, 2);
            riskviewitem.Payin = Math.Round(redparam.Payin / 100.0, 2);
            riskviewitem.Payout = Math.Round(redparam.Payout / 100.0, 2);
            riskviewitem.DaylongCash = Math.Round(redparam.DaylongCash / 100.0, 2);
            riskviewitem.UnclearedCash = Math.Round(redparam.UnclearedCash / 100.0, 2);
            riskviewitem.BrokerCollateral = Math.Round(redparam.BrokerCollateral / 100.0, 2);
            riskviewitem.AuxDaylongCash = Math.Round(redparam.AuxDaylongCash / 100.0, 2);
            riskviewitem.AuxBrokerCollateral = Math.Round(redparam.AuxBrokerCollateral / 100.0, 2);
            riskviewitem.AuxUnclearedCash = Math.Round(redparam.AuxUnclearedCash / 100.0, 2);
            // Without a Margins block, the margin fields and AvailableMargin keep their previous
            // values.
            if (redparam.Margins != null)
            {
                riskviewitem.MarginUsed = Math.Round(redparam.Margins.MarginUsed / 100.0, 2);
                riskviewitem.CacSellCredit = Math.Round(redparam.Margins.CacSellCredit / 100.0, 2);
                riskviewitem.CacBuyUsed = Math.Round(redparam.Margins.CacBuyUsed / 100.0, 2);
                riskviewitem.Realized = Math.Round(redparam.Margins.Realized / 100.0, 2);
                riskviewitem.Unrealized = Math.Round(redparam.Margins.Unrealized / 100.0, 2);
                riskviewitem.Collateral = Math.Round(redparam.Margins.Collateral / 100.0, 2);
                riskviewitem.GrossCollateral = Math.Round(redparam.Margins.GrossCollateral / 100.0, 2);
                riskviewitem.Span = Math.Round(redparam.Margins.Span / 100.0, 2);
                riskviewitem.VarElm = Math.Round(redparam.Margins.VarElm / 100.0, 2);
                riskviewitem.Exposure = Math.Round(redparam.Margins.Exposure / 100.0, 2);
                riskviewitem.GrossExposure = Math.Round(redparam.Margins.GrossExposure / 100.0, 2);
                riskviewitem.GrossExposureDer = Math.Round(redparam.Margins.GrossExposureDer / 100.0, 2);
                riskviewitem.MarginProtection = Math.Round(redparam.Margins.MarginProtection / 100.0, 2);
                riskviewitem.ScripBasket = Math.Round(redparam.Margins.ScripBasket / 100.0, 2);
                riskviewitem.AdditionalScripBasket = Math.Round(redparam.Margins.AdditionalScripBasket / 100.0, 2);
                riskviewitem.Brokerage = Math.Round(redparam.Margins.Brokerage / 100.0, 2);
                riskviewitem.AdditionalMargin = Math.Round(redparam.Margins.AdditionalMargin / 100.0, 2);
                riskviewitem.TenderMargin = Math.Round(redparam.Margins.TenderMargin / 100.0, 2);
                riskviewitem.DeliveryMargin = Math.Round(redparam.Margins.DeliveryMargin / 100.0, 2);
                riskviewitem.SpanComMargin = Math.Round(redparam.Margins.SpanComMargin / 100.0, 2);
                riskviewitem.PremiumComMargin = Math.Round(redparam.Margins.PremiumComMargin / 100.0, 2);
                riskviewitem.PeakMargin = Math.Round(redparam.Margins.PeakMargin / 100.0, 2);
                riskviewitem.ExpiryMargin = Math.Round(redparam.Margins.ExpiryMargin / 100.0, 2);
                riskviewitem.Premium = Math.Round(redparam.Margins.Premium / 100.0, 2);

                // Uses the same formula as AddRiskItem; both must change together to keep new rows
                // and updated rows consistent.
                var retMargin = riskviewitem.Cash + riskviewitem.Payin + riskviewitem.Payout + riskviewitem.DaylongCash +
                riskviewitem.UnclearedCash + riskviewitem.BrokerCollateral + riskviewitem.AuxBrokerCollateral + riskviewitem.Collateral - riskviewitem.MarginUsed;

                riskviewitem.AvailableMargin = RiskSurvUtils.GetInPreci(retMargin, 2);
            }

        }

        
        /// <summary>
        /// Asks for all current records; each reply arrives through OnGetAllRedSurvResponse.
        /// </summary>
        public void SendGetAllRiskSurRequest()
        {
            ReqHandler.GetAllRedSurvillence(OnGetAllRedSurvResponse);
        }

        /// <summary>
        /// Starts the live feed; each pushed message arrives through OnRiskMessageUpdate.
        /// </summary>
        public void SendRedSurvSub()
        {
            SubHandler.SendredSurvSubscription(OnRiskMessageUpdate);
        }

        #endregion
    }
}
