using System;
using System.Collections.Generic;

namespace SyvaDex
{
    public sealed partial class NorenWindowObjects
    {
        private Dictionary<string, Type> _windowTypes;

        /// <summary>
        /// The windows opened by keyword (UFT_GCommands.OpenWindow(keyword, params)): the window type of
        /// each keyword whose callers show which window it opens. The window is built the first
        /// time its keyword is opened and then kept in windowObjects under the keyword.
        /// </summary>
        public Dictionary<string, Type> windowTypes
        {
            get
            {
                if (_windowTypes == null)
                {
                    _windowTypes = new Dictionary<string, Type>();
                    // A keyword whose text is not available is left out.
                    foreach (var (keyword, type) in new (string, Type)[]
                    {
                        // The scanner command ("SCAN").
                        (UFTConstants.wG9, typeof(ScannersWin)),
                        // The Blu book's manual fill of a basket (outside NFO).
                        (BrineLor.MnMnlFil, typeof(BluManualFillWin)),
                        // The Blu and line books' reassignment of lines.
                        (BrineLor.Reassignlinesheader, typeof(ReassignBLUWin)),
                        // The Blu book's scrip alert of a basket and the line book's of a line: the scrip
                        // alert window, which takes the row's scrip (the Blu alert window takes only alerts).
                        (BrineLor.BluScripAlert__, typeof(CreateScripAlertWin)),
                        ("BookMultiAlertsCommand", typeof(CreateScripAlertWin)),
                        // The Blu book's "multi apply price" of several baskets (cmdMultiApplyPrice: the list
                        // of baskets); its multi modify price opens BluMultiModifyPrice (BluActions.ShowWindow).
                        (BrineLor.ExeMultiPriceModify, typeof(BluMultiApplyPriceWin)),
                        // The BLU and line books' VWAP statistics of the selected basket or line.
                        (BrineLor.VWAPStatistics, typeof(BluVWAPStats)),
                        // The BLU book's history of the selected basket.
                        (BrineLor.BluHistory, typeof(BluHistoryWin)),
                        // The line book's history of the selected line.
                        ("BookGetBasketFillsCommand", typeof(BluHistoryWin)),
                        // The closed line book's history, VWAP statistics and scrip alert of the selected line: the
                        // keywords the code hides, sent with the row as the open line book sends its own.
                        (HiddenStringCalls.IN(-184382047), typeof(BluHistoryWin)),
                        (HiddenStringCalls.IN(-184382132), typeof(BluVWAPStats)),
                        (HiddenStringCalls.IN(-184289472), typeof(CreateScripAlertWin)),
                        // The open and closed line books' "View only underline orders" of the selected line
                        // (cmdViewOnlyUndOrd; the closed book's keyword is hidden): the line's underline orders.
                        ("BookGetBasketStatCommand", typeof(BluViewOnlyUnderlineWin)),
                        (HiddenStringCalls.IN(-184381222), typeof(BluViewOnlyUnderlineWin)),
                        // The BLU book's modify of a spread ("SP") basket.
                        ("modbsktspmis", typeof(BluCreateSpreadWindow)),
                        // The line book's delegation of the selected lines to an algo.
                        (MilaBex.Constants.BOOKREASSIGNALGOCOMMAND, typeof(DelegateToAlgoWin)),
                        // The snap quote's scrip alert.
                        (DataLiteral.CMD_SCRIP_ALERT, typeof(CreateScripAlertWin)),
                        // The plug-ins' navigation to the position book (UFTActions.RequestNavigate):
                        // the account id goes to PositionsWindow.OnInvokeDockWindow's entity selector.
                        (n.cor(-184477823), typeof(PositionsWindow)),
                        // Market status (its RoleKey).
                        (MarketStatusWin.RoleKey, typeof(MarketStatusWin)),
                        // The high/low scanners (its RoleKey, also its first docking parameter).
                        (ScannersHLWin.RoleKey, typeof(ScannersHLWin)),
                        // The snap quotes' field chooser: the snap quote hands over its view model.
                        (DataLiteral.CMD_SQ_SETTINGS, typeof(FOI_SnapQuoteWin)),
                        // The scrip info of an OFS scrip (UFT_Invoker.InvokeWindow_ScripProperties).
                        (UI_Languages.OFS_SCRIP_INFO, typeof(OFSScripPropWindow)),
                        // The combined (BSE and NSE) snap quote (its RoleKey).
                        (CombSnapQuoteWindow.RoleKey, typeof(CombSnapQuoteWindow)),
                        // The trend monitor (its RoleKey).
                        (TrendMonitor.RoleKey, typeof(TrendMonitor)),
                        // The desktop option chain (UFT_GCommands.OpenOptionChain; wOptionChain1 is the web one).
                        (UFTConstants.wOptionChain, typeof(OptionChainWin)),
                        // The option chain's payoff of the selected row's leg.
                        ("OptionStraddlePayOffWin", typeof(OptStraddlePayOff)),
                        // The derivatives chain (its RoleKey).
                        (DerChainWin.RoleKey, typeof(DerChainWin)),
                        // The place-line window's slice preview (the preview rows).
                        ("SlicePreview", typeof(SlicePreviewWin)),
                        // The place-line window's price by percentage (the window and its lines).
                        ("ApplyLinePrice", typeof(UploadPricePercWin)),
                        // The basket order window's apply price, multiplier and modify client / order side (the
                        // window, its baskets, the selected ones, client or not): the windows whose OnShowWindow takes
                        // a BasketOrderWindow with these. The keywords are the code's scrambled texts, as it sends them.
                        ("gba`Pstxri{", typeof(UploadPricePercWin)),
                        ("gba`\"uuw{lisfylex|ntg", typeof(BluMultiplierFactorWin)),
                        ("XGFBNITghix~g", typeof(BluApplyClientTransTypeWin)),
                        // The greek neutralizer's add position, payoff graph, volatility smile and
                        // payoff table.
                        ("MKTVIEW_GNEUTRAL_ADD_POSITION", typeof(GreekAddPosition)),
                        ("MKTVIEW_GNEUTRAL_PAYOFF_GRAPH", typeof(GreekPayOffWin)),
                        ("MKTVIEW_GNEUTRAL_VOLTILITY_GRAPH", typeof(GreekVolatilitySmileWin)),
                        ("MKTVIEW_GNEUTRAL_PAYOFF_TABLE", typeof(GreekSumPayOffWin)),
                        // The Blu alert report's replace and modify of an alert (the alert item and
                        // the modify flag), and the Blu book's alert of the selected baskets.
                        (Resource.Show_ReplaceOI, typeof(BluCreateScripAlert)),
                        (BrineLor.BluAlAct, typeof(BluCreateScripAlert)),
                        // The aggregated fills' account modify and trade bust.
                        (SDG.bzh, typeof(AggrFillsAccountModify)),
                        // The market watch's alert of the selected scrip, and the alert command.
                        (WinViewNames.AlertView, typeof(CreateScripAlertWin)),
                        (UFTConstants.wOrderAlert, typeof(CreateScripAlertWin)),
                        // The market watch's threshold alerts of the selected scrip.
                        ("MarketwatchScanView", typeof(ThresholdAlertsWin)),
                        // The snap quote's 20-depth of its scrip.
                        (DataLiteral.CMD_INVOKE_20DEPTH, typeof(_20DepthWindow)),
                        // The holdings' add of non-POA holdings (account, product flag, scrip, own
                        // account, segment, symbol search).
                        ("Authorized47", typeof(AddNonPOAHoldings)),
                        // The Blu and line books' line window: create (basket, false, false), modify
                        // (line, true, false) and add order (line, false, true).
                        (BrineLor.MODFLStr, typeof(BluCreateLine)),
                        // The BLU accept window's "Assign basket to user" (the basket or the accept row, false,
                        // false, the user chosen): the line window, which takes the user as the line's owner.
                        ("AcceptMgmt", typeof(BluCreateLine)),
                        // The Blu book's modify of a basket (basket, side, keep its side).
                        ("modbsktmis", typeof(BluCreateBaksetWindow)),
                        // The same modify from the Blu book's row menu (OpenBluBookViewModel.cmdManualFillSend).
                        (BrineLor.CreateManlFIllBook, typeof(BluCreateBaksetWindow)),
                        // The same modify of a put-option (PE) basket, with the same parameters; and a line's basket
                        // viewed from the line (BluActions.ViewBasket: a call-option basket or any other), likewise.
                        (BrineLor.NFOPEManualFillBook, typeof(BluCreateBaksetWindow)),
                        (UFTConstants.BluViewDirectEvent, typeof(BluCreateBaksetWindow)),
                        (UFTConstants.BluViewDirectEvent_Put, typeof(BluCreateBaksetWindow)),
                        // The IOI book's modify of a basket (basket, side, added from the book).
                        ("CL_OMS_GET_EXCH_INFO", typeof(BluCreateIOIWindow)),
                        // The pending rejected lines to drive again (line-book flag, no underline,
                        // the lines).
                        (UFTConstants.OpenReDriveRejectedOrder, typeof(ReassignBLUWin)),
                        // The summary of the selected baskets or lines (its view model is loaded
                        // right after).
                        (UFTConstants.LineGridEvent_Summary, typeof(BluSummaryWin)),
                        // The line book's manual fill of a line (cash segment lines: the NSE/BSE
                        // window), and the Blu book's manual fill of an NFO basket.
                        ("BookManualFillCommand", typeof(BluManualFillWin)),
                        ("BookManualFillCashSegCommand", typeof(BluAnyManualFillWin)),
                        (BrineLor.ExeNFOManlFIll, typeof(BluManualFillWin)),
                        // The line book's new line, sub-line and branch-off sub-line (line, modify,
                        // sliced, algo or manual).
                        ("BookLineReassignUserCommand", typeof(BluCreateSubLineWindow)),
                        // The open and OFS order books' modify price of the selected orders: the keyword the
                        // code hides, sent once the orders are in NorenStores.obModifyPriceViewModel, the
                        // view model this window shows.
                        (WpfFuncns.Decrypt("1vxMNIImbSuHp7g60yTgEA=="), typeof(OBModifyPriceWin)),
                        // The order, OFS and fill books' risk violations of the selected row: the keyword the
                        // code hides, sent with the order or fill row that this window's OnShowWindow reads.
                        (WpfFuncns.Decrypt("N8h0jSl46nP/AIA6L3NoRg=="), typeof(RMSVoilationWin)),
                        // The notification list's links to the order book and the order history.
                        (UFT_Windows.MS.constOrderBook, typeof(OrderBook)),
                        (UFT_Windows.MS.constOrderHistory, typeof(OrderHistoryWindow)),
                        // The algo order book's double click on an order with legs (AlgoOrderBookViewModel.OpenMultiOrderBook):
                        // the order's legs.
                        (UFTConstants.aaog, typeof(OptStgMultiOrderBook)),
                        // The algo order book's modify of an averaging or scalping order (AlgoOrderBookViewModel.ModifyOrder:
                        // the order, its action, its side): the averaging entry, whose scalping panel the action opens.
                        ("OpenTrailingOrder", typeof(AlgoAveragingOE)),
                        // The algo order book's modify of a POV order (the order, its action, its side).
                        ("OpenMofIBergOrder", typeof(AlgoPOVOrderEntry)),
                        // The algo order book's modify of a TWAP, TWAPPB or LS order (AlgoOrderBookViewModel.ModifyOrder:
                        // the order, its algo type and side), the only actions that reach this keyword.
                        ("OpenOptionStraddleOrder", typeof(TwapOrderEntry)),
                        // The option chain's custom strategy of its selected rows (OptionChainViewModel: the rows
                        // and "All", "Call" or "Put") and the market watch's option builder (its scrip, or the
                        // selected one): the option strategy entry.
                        ("OpChainSelection", typeof(AlgoOptionStrategyOE)),
                        ("Optionbuilder", typeof(AlgoOptionStrategyOE)),
                        // The algo order book's modify of a strategy order (one AlgoOrderBookItem: OnShowWindow's modify branch).
                        (UFTConstants.aaoh, typeof(AlgoOptionStrategyOE)),
                        // Windows opened by their own role key (the GENERAL command's keyword).
                        (IOIBook.RoleKey, typeof(IOIBook)),
                        (OtrReportWin.RoleKey, typeof(OtrReportWin)),
                        (CNTLegOrdBook.RoleKey, typeof(CNTLegOrdBook)),
                        (BulkOrderBook.RoleKey, typeof(BulkOrderBook)),
                        (ImmediateSliceOrder.RoleKey, typeof(ImmediateSliceOrder)),
                        (CreateMagBasketWin.RoleKey, typeof(CreateMagBasketWin)),
                        (SliceOrderWindow.RoleKey, typeof(SliceOrderWindow)),
                        (BluCreateSpreadWindow.RoleKey, typeof(BluCreateSpreadWindow)),
                        // A new basket: opened with no row, OnShowWindow fills the form from the selected scrip as a buy.
                        (BluCreateBaksetWindow.RoleKey, typeof(BluCreateBaksetWindow)),
                        (BluVWAPStats.RoleKey, typeof(BluVWAPStats)),
                        (AlgoAveragingOE.RoleKey, typeof(AlgoAveragingOE)),
                        (AlgoPOVOrderEntry.RoleKey, typeof(AlgoPOVOrderEntry)),
                        // The bulk order book hands a "DS" scrip to the multi-leg order book.
                        (MultiLegOrderBook.RoleKey, typeof(MultiLegOrderBook)),
                        // The Blu and line books' "custom basket group" of the selected baskets or lines.
                        (BrineLor.CustomBasketGroup, typeof(CustomBasketGrpWin)),
                        // The notification list's own row (NotificationWinViewModel.NotificationsClick).
                        (SyvaDex.UFT_Windows.MS.constNotifications, typeof(SyvaDex.UFT_Windows.NotificationWin)),
                        // The status bar's OpenLogs names the docked log window's InstanceName.
                        (n.cor(-184480144), typeof(DockLogWindow)),
                        // The holdings book's add and modify of a holding and of a T1 holding
                        // (REDHoldingsViewModel.OnAddHoldings / OnAddT1Holdings / OnModify...).
                        ("Authorized45", typeof(AddHoldingsWindow)),
                        ("Authorized46", typeof(AddT1HoldingsWindow)),
                        // The holdings book's conversion of a holding to T0 or normal (OpenConvertWindow).
                        ("Authorized53", typeof(ConvertT0NrmlWindow)),
                        // The same conversion from the holdings view (REDViewHoldingsViewModel.ConvToT0 / ConvToNrml).
                        ("SerlUpdt", typeof(ConvertT0NrmlWindow)),
                        // The algo order book's modify of an option straddle order (AlgoOrderBookViewModel.ModifyOptionStraddle).
                        (UFTConstants.aaod, typeof(OptionStraddleWin)),
                        // Windows opened by their role key.
                        (DealerNetPositionsWindow.RoleKey, typeof(DealerNetPositionsWindow)),
                        (SLBMPosWindow.RoleKey, typeof(SLBMPosWindow)),
                        (RedViewLimitWindow.RoleKey, typeof(RedViewLimitWindow)),
                        (RedUpdateLimitsWindow.RoleKey, typeof(RedUpdateLimitsWindow)),
                        // Also the view limits' block reason (RedViewLimitsViewModel.ViewBlockReason: "BlockFundsWin").
                        (BlockFundsWin.RoleKey, typeof(BlockFundsWin)),
                        (PosLimitMonitor.RoleKey, typeof(PosLimitMonitor)),
                        (BanDeltaReport.RoleKey, typeof(BanDeltaReport)),
                        (PhysicalOPReport.RoleKey, typeof(PhysicalOPReport)),
                        (BulkPayoutWin.RoleKey, typeof(BulkPayoutWin)),
                        (CorporateActionWin.RoleKey, typeof(CorporateActionWin)),
                        (AlgoPositionsWin.RoleKey, typeof(AlgoPositionsWin)),
                        // The expiry square-off: the role key of its other copy (ExpirySquareOff.xaml.cs).
                        (nameof(ExpirySquareOff), typeof(ExpirySquareOff)),
                        // Windows that only their role key names (the ribbon opens them by it).
                        (FillBook.RoleKey, typeof(FillBook)),
                        (PositionsWindow.RoleKey, typeof(PositionsWindow)),
                        (RedHoldings.RoleKey, typeof(RedHoldings)),
                        (RedViewHoldings.RoleKey, typeof(RedViewHoldings)),
                        (BluBook.RoleKey, typeof(BluBook)),
                        (LineBook.RoleKey, typeof(LineBook)),
                        (AlgoOrderBook.RoleKey, typeof(AlgoOrderBook)),
                        (CNTOrderBook.RoleKey, typeof(CNTOrderBook)),
                        (CNTradeBookWindow.RoleKey, typeof(CNTradeBookWindow)),
                        (TriggerOrdBookWin.RoleKey, typeof(TriggerOrdBookWin)),
                        (TriggerOrdReportWin.RoleKey, typeof(TriggerOrdReportWin)),
                        (ModifyFillsReport.RoleKey, typeof(ModifyFillsReport)),
                        (ProductConversionBook.RoleKey, typeof(ProductConversionBook)),
                        (MasterPositionsWin.RoleKey, typeof(MasterPositionsWin)),
                        (PositionAnalyticsWin.RoleKey, typeof(PositionAnalyticsWin)),
                        (NSLBReportWin.RoleKey, typeof(NSLBReportWin)),
                        (BrokerLevelFunds.RoleKey, typeof(BrokerLevelFunds)),
                        (SingleViewLimitWin.RoleKey, typeof(SingleViewLimitWin)),
                        (RedProfilesWin.RoleKey, typeof(RedProfilesWin)),
                        (RedBlockWindow.RoleKey, typeof(RedBlockWindow)),
                        (RMSVoilationWin.RoleKey, typeof(RMSVoilationWin)),
                        (BluAlertReportWin.RoleKey, typeof(BluAlertReportWin)),
                        (BluUploadWin.RoleKey, typeof(BluUploadWin)),
                        (AssignAlgoWin.RoleKey, typeof(AssignAlgoWin)),
                        (OrderAuthWindow.RoleKey, typeof(OrderAuthWindow)),
                        (AUMarketWatch.RoleKey, typeof(AUMarketWatch)),
                        (IndexWatch.RoleKey, typeof(IndexWatch)),
                        (TopN.RoleKey, typeof(TopN)),
                        (NewsWin.RoleKey, typeof(NewsWin)),
                        (ExchMessageWin.RoleKey, typeof(ExchMessageWin)),
                        (MessageTypeWindow.RoleKey, typeof(MessageTypeWindow)),
                        (ScripGroupWin.RoleKey, typeof(ScripGroupWin)),
                        (SpanCalculator.RoleKey, typeof(SpanCalculator)),
                        (SpanReportsWindow.RoleKey, typeof(SpanReportsWindow)),
                        (ScenarioWin.RoleKey, typeof(ScenarioWin)),
                        (EntityManager.RoleKey, typeof(EntityManager)),
                        (AccDetailsListWin.RoleKey, typeof(AccDetailsListWin)),
                        (NOETargetSubId.RoleKey, typeof(NOETargetSubId)),
                        (OnlineUsers.RoleKey, typeof(OnlineUsers)),
                        (OnlineApiUsers.RoleKey, typeof(OnlineApiUsers)),
                        (WatchGrpWin.RoleKey, typeof(WatchGrpWin)),
                        (CreateMagDefWin.RoleKey, typeof(CreateMagDefWin)),
                        (TwapOrderEntry.RoleKey, typeof(TwapOrderEntry)),
                    })
                    {
                        if (!string.IsNullOrEmpty(keyword))
                            _windowTypes[keyword] = type;
                    }
                }
                return _windowTypes;
            }
        }
    }
}
