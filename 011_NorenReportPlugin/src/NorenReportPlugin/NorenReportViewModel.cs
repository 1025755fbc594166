/*
 * Holds the rows of the order report grid and keeps them in step with replies from the Noren API.
 * RefreshIPOReport sends the report request through ReqHandler.GetNorenReport with
 * OnGetIPOReportResponse as the callback and disables the refresh button. Each callback is
 * marshalled to the UI dispatcher, and each order reply is passed to AddIPOResponsetolist. That
 * method looks up the order number in NorenRepDict: a known order is patched in place by
 * UpdateIPOItem, while a new one is filled by AddIPOItem, appended to NorenReportList and recorded
 * in the dictionary. The list and the dictionary hold the same item objects, and a refresh never
 * clears rows; it updates them by order number.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using OmsProtos;
using SyreVex;
using ProtoBuf;

namespace NorenReportPlugin
{
    public class NorenReportViewModel : BaseViewModel
    {
        #region Member variables

        /// <summary>
        /// Index from Noren order number to the row object that also sits in NorenReportList. The
        /// two must be added to together: a row present in only one of them would either never be
        /// updated or never be shown.
        /// </summary>
        public Dictionary<ulong, NorenReportItems> NorenRepDict = new Dictionary<ulong, NorenReportItems>();
        private ObservableCollection<NorenReportItems> _NorenReportList;
        /// <summary>
        /// Backing field for SelectedItem; it is public, but only the property setter goes through
        /// Set.
        /// </summary>
        public NorenReportItems _selecteditem;
        private RelayCommand _cmdRefreshIPOReport;
        /// <summary>
        /// Starts true so the first refresh can be issued before any request has been sent.
        /// </summary>
        private bool _enableRefreshButton = true;
        /// <summary>
        /// Static, so it is shared by every view model instance and holds whichever window last
        /// called SetTargetWin.
        /// </summary>
        public static NorenReportWin targetWin;
        #endregion

        #region Public members

        /// <summary>
        /// Only wires the command and creates an empty list; no request goes out until the refresh
        /// command runs.
        /// </summary>
        public NorenReportViewModel()
        {
            // Setup ICommands
            cmdRefreshIPOReport = new RelayCommand(() => RefreshIPOReport());

            // Setup lists
            NorenReportList = new ObservableCollection<NorenReportItems>();
        }
        #endregion

        #region Properties
        public ObservableCollection<NorenReportItems> NorenReportList
        {
            get => _NorenReportList;
            set => Set(ref _NorenReportList, value);
        }

        public NorenReportItems SelectedItem
        {
            get => _selecteditem;
            set => Set(ref _selecteditem, value);
        }

        public bool EnableRefreshButton
        {
            get => _enableRefreshButton;
            set => Set(ref _enableRefreshButton, value);
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// The request is asynchronous: the rows arrive later through OnGetIPOReportResponse, which
        /// also turns the button back on.
        /// </summary>
        public void RefreshIPOReport()
        {
            // retrieve the order 
            ReqHandler.GetNorenReport(OnGetIPOReportResponse);
            // Disabled after the send so the user cannot stack further requests while the replies
            // are still pending.
            EnableRefreshButton = false;
        }
        #endregion

        #region Private Methods
        //Method used to Add Or update order response  from Noren Api 
        public void AddIPOResponsetolist(SafBroadcastParams orderparam)
        {
            NorenReportItems item = null;
            // An order number already seen means a later report for the same order, so the
            // existing row is patched and the method returns without adding a duplicate row.
            if (NorenRepDict.ContainsKey(orderparam.NorenOrdNum))
            {
                item = NorenRepDict[orderparam.NorenOrdNum];
                UpdateIPOItem(item, orderparam);
                return;
            }
            else
            {
                // The new row is fully populated before it is added to the bound list, so the grid
                // first sees it with its values already set.
                item = new NorenReportItems();
                AddIPOItem(item, orderparam);
                NorenReportList.Add(item);
                // The same instance goes into the dictionary, which is how later replies find and
                // update the visible row.
                NorenRepDict.Add(orderparam.NorenOrdNum, item);
            }


        }
        /// <summary>
        /// Fills a fresh row from one broadcast. Required fields are copied unconditionally.
        /// Optional protobuf fields are copied only when their ShouldSerialize method reports them
        /// as present, so absent ones leave the item's initial values. The last three lines derive
        /// values from fields set earlier in the method and must stay at the end.
        /// </summary>
        public void AddIPOItem(NorenReportItems item, SafBroadcastParams orderParams)
        {
            // Stays null for the whole method, so every quantity and price conversion below is
            // given no scrip data.
            ScripData SData = null;
            item.OrderNum = orderParams.NorenOrdNum.ToString();
            item.KidId = orderParams.NorenKidId;
            item.TradingSymbol = orderParams.TradingSymbol;
            item.SpreadTrdSymbol = orderParams.SpreadTradingSymbol;
            item.Exchange = orderParams.ExchSeg;
            item.Token = orderParams.Token;
            // The raw product code is replaced by the alias name the host application shows for
            // it.
            item.Product = NorenReportPluginStore.uftactions.GetProdUiAliasName(orderParams.Product);
            item.PriceType = orderParams.PriceType;
            item.CustFirm = orderParams.CustFirm;
            item.PCode = orderParams.ParticId;
            item.OrdDuration = orderParams.OrdDuration;
            item.Account = orderParams.AcctId;
            // OrdStatus, ReportType and GuiStatus are all described through the same OrderStatus
            // enum.
            item.OrderStatus = orderParams.OrdStatus.GetPluginDescription<ApiConstants.OrderStatus>();
            item.User = orderParams.UserId;

            if (orderParams.ShouldSerializeSpreadToken())
            {
                item.DSToken = orderParams.SpreadToken;
            }

            // The cast to Func<long, ScripData, long> selects the GetDisplayQty overload that
            // takes a long and a ScripData.
            item.Quantity = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.QtyToFill, SData);
            // Prices arrive as integers in paisa and are converted for display; the same
            // conversion is used for the trigger, stop, profit, trailing and fill prices.
            item.Price = GeneralConvertor.ConvertPaisaToRupees(orderParams.PriceToFill, SData);
            item.ReportType = orderParams.ReportType.GetPluginDescription<ApiConstants.OrderStatus>();
            // The description depends on item.Exchange, so this line must come after the Exchange
            // assignment above.
            item.TransactionType = orderParams.TransType.GetPluginDescription(item.Exchange);
            item.NorenTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime(orderParams.NorenTimeStamp, string.Empty, string.Empty);
            item.NorenNSec = orderParams.NorenNsecs.ToString();
            item.BrokerId = orderParams.BrokerId;
            item.PanNum = orderParams.PanNum;
            item.OrdSrc = orderParams.OrdSrc;
            // curOrderText takes RejReason even when the field is absent. OrderText is set only
            // when RejReason is present, and IsRejected is based on OrderText alone.
            item.curOrderText = orderParams.RejReason;

            if (orderParams.ShouldSerializeFoliono()) item.FolioNo = orderParams.Foliono;
            // The exchange time is formatted with the rejection-text timestamp format, while
            // NorenTimeStamp above uses empty format strings.
            if (orderParams.ShouldSerializeExchTimeStamp()) item.ExchTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime(orderParams.ExchTimeStamp, Constants.kRejTextTimeStampFormat, string.Empty);
            if (orderParams.ShouldSerializeRejReason()) item.OrderText = orderParams.RejReason;
            if (orderParams.ShouldSerializeGuiStatus()) item.UIStatus = orderParams.GuiStatus.GetPluginDescription<ApiConstants.OrderStatus>();
            if (orderParams.ShouldSerializeExchOrdNum()) item.ExchOrderNumber = orderParams.ExchOrdNum;
            if (orderParams.ShouldSerializeDiscQty()) item.DiscQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.DiscQty, SData);
            if (orderParams.ShouldSerializeMktProtection()) item.MktProtPerc = orderParams.MktProtection;
            if (orderParams.ShouldSerializeTriggerPrice()) item.TriggerPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TriggerPrice, SData);
            if (orderParams.ShouldSerializeBlPrice()) item.StopPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BlPrice, SData);
            if (orderParams.ShouldSerializeBpPrice()) item.ProfitPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BpPrice, SData);
            if (orderParams.ShouldSerializeTrailingPrice()) item.TrailingPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TrailingPrice, SData);
            if (orderParams.ShouldSerializeExchUserId()) item.ExchUserId = orderParams.ExchUserId;
            if (orderParams.ShouldSerializeFillQty()) item.FillQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.FillQty, SData);
            if (orderParams.ShouldSerializeCancelledQty()) item.CancelQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.CancelledQty, SData);
            if (orderParams.ShouldSerializeFillAvgPrice()) item.FillAvgPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillAvgPrice, SData);
            if (orderParams.ShouldSerializeFillPrice()) item.FillPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillPrice, SData);
            if (orderParams.ShouldSerializeExchNsecs()) item.NorenExchNSec = orderParams.ExchNsecs.ToString();
            if (orderParams.ShouldSerializeSnoNorenOrdNum()) item.SnoNorenOrdNum = orderParams.SnoNorenOrdNum.ToString();
            if (orderParams.ShouldSerializeSnoOrdType()) item.SnoOrderType = orderParams.SnoOrdType.ToString();
            if (orderParams.ShouldSerializeOrdRemarks()) item.OrdRemarks = orderParams.OrdRemarks;
            if (orderParams.ShouldSerializeInteropExchSeg()) item.InteropExchSeg = orderParams.InteropExchSeg;
            if (orderParams.ShouldSerializeRejBy()) item.RejBy = orderParams.RejBy;
            if (orderParams.ShouldSerializeSrcUserId()) item.ModifiedBy = orderParams.SrcUserId;
            // A present Amo flag gives "Yes" when true and an empty string when false; an absent
            // flag leaves IsAmoOrder untouched.
            if (orderParams.ShouldSerializeAmo()) item.IsAmoOrder = orderParams.Amo ? "Yes" : string.Empty;
            if (orderParams.ShouldSerializeTotalFillQty()) item.TotalFillQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.TotalFillQty, SData);
            if (orderParams.ShouldSerializeExchUserInfo()) item.ExchUserInfo = orderParams.ExchUserInfo.ToString();
            // PaymentStatus is filled from the StreamId field.
            if (orderParams.ShouldSerializeStreamId()) item.PaymentStatus = orderParams.StreamId;

            // Example: a quantity of 100 with a TotalFillQty of 40 gives 60. If TotalFillQty was
            // not sent, the item's existing value is used.
            item.UnfilledSize = item.Quantity - item.TotalFillQty;
            // UIStatus is set only when GuiStatus is present, so this must follow that assignment.
            item.OrderState = GeneralConvertor.ConvertStringtoOrderState(item.UIStatus);
            // A blank or whitespace-only OrderText counts as not rejected.
            item.IsRejected = !string.IsNullOrWhiteSpace(item.OrderText);
        }

        public void SetTargetWin(NorenReportWin win)
        {
            targetWin = win;
        }

        #endregion
        /// <summary>
        /// Applies a later broadcast to an existing row. Only the fields that can change over an
        /// order's life are refreshed; symbol, exchange, token, account, product and user keep
        /// their first values. An optional field missing from this reply keeps its earlier value.
        /// For example, a reply without RejReason leaves OrderText, and therefore IsRejected, as
        /// they were.
        /// </summary>
        public void UpdateIPOItem(NorenReportItems item, SafBroadcastParams orderParams)
        {
            ScripData SData = null;
            // Returns without changes if either the row or the reply is null.
            if (item == null || orderParams == null) return;

            item.KidId = orderParams.NorenKidId;
            item.PriceType = orderParams.PriceType;
            item.OrdDuration = orderParams.OrdDuration;
            item.OrderStatus = orderParams.OrdStatus.GetPluginDescription<ApiConstants.OrderStatus>();

            item.Quantity = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.QtyToFill, SData);
            item.Price = GeneralConvertor.ConvertPaisaToRupees(orderParams.PriceToFill, SData);
            item.ReportType = orderParams.ReportType.GetPluginDescription<ApiConstants.OrderStatus>();
            item.NorenTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime(orderParams.NorenTimeStamp, string.Empty, string.Empty);
            item.NorenNSec = orderParams.NorenNsecs.ToString();
            item.OrdSrc = orderParams.OrdSrc;
            item.curOrderText = orderParams.RejReason;

            // Uses the same format as AddIPOItem, so the exchange time is formatted the same way
            // when a row is created and when it is updated.
            if (orderParams.ShouldSerializeExchTimeStamp()) item.ExchTimeStamp = GeneralConvertor.GetDateAndTimeFromUnixTime(orderParams.ExchTimeStamp, Constants.kRejTextTimeStampFormat, string.Empty);

            // Unlike AddIPOItem, the spread symbol is overwritten here only when the reply carries
            // it.
            if (orderParams.ShouldSerializeSpreadTradingSymbol()) item.SpreadTrdSymbol = orderParams.SpreadTradingSymbol;
            if (orderParams.ShouldSerializeRejReason()) item.OrderText = orderParams.RejReason;
            if (orderParams.ShouldSerializeGuiStatus()) item.UIStatus = orderParams.GuiStatus.GetPluginDescription<ApiConstants.OrderStatus>();
            if (orderParams.ShouldSerializeExchOrdNum()) item.ExchOrderNumber = orderParams.ExchOrdNum;
            if (orderParams.ShouldSerializeDiscQty()) item.DiscQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.DiscQty, SData);
            if (orderParams.ShouldSerializeMktProtection()) item.MktProtPerc = orderParams.MktProtection;
            if (orderParams.ShouldSerializeTriggerPrice()) item.TriggerPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TriggerPrice, SData);
            if (orderParams.ShouldSerializeBlPrice()) item.StopPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BlPrice, SData);
            if (orderParams.ShouldSerializeBpPrice()) item.ProfitPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.BpPrice, SData);
            if (orderParams.ShouldSerializeTrailingPrice()) item.TrailingPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.TrailingPrice, SData);
            if (orderParams.ShouldSerializeFillQty()) item.FillQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.FillQty, SData);
            if (orderParams.ShouldSerializeCancelledQty()) item.CancelQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.CancelledQty, SData);
            if (orderParams.ShouldSerializeFillPrice()) item.FillPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillPrice, SData);
            if (orderParams.ShouldSerializeFillAvgPrice()) item.FillAvgPrice = GeneralConvertor.ConvertPaisaToRupees(orderParams.FillAvgPrice, SData);
            if (orderParams.ShouldSerializeExchNsecs()) item.NorenExchNSec = orderParams.ExchNsecs.ToString();
            if (orderParams.ShouldSerializeOrdRemarks()) item.OrdRemarks = orderParams.OrdRemarks;
            if (orderParams.ShouldSerializeRejBy()) item.RejBy = orderParams.RejBy;
            if (orderParams.ShouldSerializeSrcUserId()) item.ModifiedBy = orderParams.SrcUserId;
            if (orderParams.ShouldSerializeTotalFillQty()) item.TotalFillQty = ((Func<long, ScripData, long>)GeneralConvertor.GetDisplayQty)(orderParams.TotalFillQty, SData);
            if (orderParams.ShouldSerializeStreamId()) item.PaymentStatus = orderParams.StreamId;

            // Recomputed after the fill fields above. Example: a quantity of 100 and a total fill
            // of 100 give 0.
            item.UnfilledSize = item.Quantity - item.TotalFillQty;

            // Derived from UIStatus as it stands after this reply, which may be the value from an
            // earlier reply if GuiStatus was absent.
            item.OrderState = GeneralConvertor.ConvertStringtoOrderState(item.UIStatus);

            item.IsRejected = !string.IsNullOrWhiteSpace(item.OrderText);
        }

        #region ICommands
        /// <summary>
        /// Bound to the refresh button; the constructor points it at RefreshIPOReport.
        /// </summary>
        public RelayCommand cmdRefreshIPOReport
        {
            get => _cmdRefreshIPOReport;
            set => Set(ref _cmdRefreshIPOReport, value);
        }
        #endregion

        #region Response Callbacks 

        /// <summary>
        /// Runs on the request's callback thread, so all grid and property changes are marshalled
        /// to the UI dispatcher. Each order reply adds or updates its row; the end of response
        /// carries no order. Any response re-enables the refresh button.
        /// </summary>
        public void OnGetIPOReportResponse(IExtensible Response, bool IsEndofResp, byte[] EchoBack, byte[] Payload)
        {
            //Order Response should come here regardless if rejected or succesfully penfing
            //Ui thread to invoke
            Application.Current.Dispatcher.Invoke(() =>
            {
                if (IsEndofResp == false)
                {
                    // A reply of any other message type is dropped without adding a row.
                    var report = Response as SafBroadcastParams;
                    if (report != null) AddIPOResponsetolist(report);
                }
                EnableRefreshButton = true;
            });
        }
        #endregion
    }
}
