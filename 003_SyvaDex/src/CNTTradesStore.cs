/*
 * Holds the client trade book: a static map from an order-and-fill key to a FillBookItem row, and
 * the static TradesList that the trade book view model binds to. Full broadcasts
 * (SafBroadcastParams) create or refresh rows and lock TradesList updates, which a one-second
 * timer releases. Fill broadcasts (FillBroadcastParams) only refresh status, account, user,
 * rejection and remark fields on rows that already exist. Both entry points build the same key
 * from order number and fill id, so they address the same rows. Constructing an instance replaces
 * the static map and list.
 */
using DevExpress.Xpf.Core;
using MilaBex;
using SyreVex;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using static MilaBex.NorenConstants;
using OmsProtos;

namespace SyvaDex
{
    internal sealed class CNTTradesStore
    {
        #region "Variables"

        private System.Windows.Threading.DispatcherTimer dtmrControlRefresh;


        /// <summary>
        /// The key is the order number plus a pipe and the fill id, or plus "|Ntf" when the message
        /// has no fill id.
        /// </summary>
        public static Dictionary<string, UFT_Stores.FillBookItem> dictTrades;
        private static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.FillBookItem> sTradesList;
        #endregion

        #region Constructor

        public CNTTradesStore()
        {
            dictTrades = new Dictionary<string, UFT_Stores.FillBookItem>();
            TradesList = new DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.FillBookItem>();

            dtmrControlRefresh = new DispatcherTimer();
            dtmrControlRefresh.Interval = TimeSpan.FromMilliseconds(1000);
            dtmrControlRefresh.Tick += dtmrControlRefresh_Tick;
            dtmrControlRefresh.Start();
        }

        #endregion

        #region Properties
        public static DevExpress.Xpf.Core.ObservableCollectionCore<UFT_Stores.FillBookItem> TradesList
        {
            get { return sTradesList; }
            set { sTradesList = value; }
        }

        #endregion

        #region "Functions"


        /// <summary>
        /// Releases any update lock taken by RecordTrade, so the grid receives the rows and changes
        /// gathered during the last second.
        /// </summary>
        private void dtmrControlRefresh_Tick(object sender, EventArgs e)
        {
            if (TradesList.IsLockUpdate)
            {
                TradesList.EndUpdate();
            }
        }
        /// <summary>
        /// Drops messages for disabled exchange segments, locks TradesList updates, then updates or
        /// creates the row for this fill. Order 1001 with fill id F7 gives the key 1001|F7. Without
        /// a fill id the key is 1001|Ntf, so every fill-less message for that order updates one
        /// shared row. A new row is fully populated before it is added to the list and the map.
        /// </summary>
        public static void RecordTrade(SafBroadcastParams item)
        {

            UFT_Stores.FillBookItem curTrade = null;

            if (!NorenStores.userData.IsExchSegEnabled(item.ExchSeg))
            {
                return;
            }

            if (!TradesList.IsLockUpdate)
            {
                TradesList.BeginUpdate();
            }

            var key = item.NorenOrdNum.ToString();
            if (item.ShouldSerializeFillId() && !String.IsNullOrEmpty(item.FillId))
            {
                key = key + "|" + item.FillId;
            }
            else
            {
                key += "|Ntf";
            }

            if (dictTrades.ContainsKey(key))
            {
                curTrade = dictTrades[key];
                // A null entry ends processing; the lock stays for the timer to release.
                if (curTrade == null) { return; }

                RecordTrade(curTrade, item);
            }
            else
            {
                curTrade = new UFT_Stores.FillBookItem();
                RecordTrade(curTrade, item);
                TradesList.Add(curTrade);
                dictTrades.Add(key, curTrade);
            }

        }

        /// <summary>
        /// Applies a fill broadcast only to a row already created by the other overload; an unknown
        /// key is ignored, so this message alone never adds a row. Unlike the other overload, it
        /// neither checks the exchange segment nor locks TradesList.
        /// </summary>
        public static void RecordTrade(FillBroadcastParams item)
        {


            UFT_Stores.FillBookItem curTrade = null;
            var key = item.NorenOrdNum.ToString();
            if (item.ShouldSerializeFillId() && !String.IsNullOrEmpty(item.FillId))
            {
                key = key + "|" + item.FillId;
            }
            else
            {
                key += "|Ntf";
            }

            if (dictTrades.ContainsKey(key))
            {
                curTrade = dictTrades[key];
                if (curTrade == null) { return; }

                RecordTrade(curTrade, item);

            }
        }

        /// <summary>
        /// Copies a full broadcast onto a row. Fields the message always carries are overwritten.
        /// Optional fields are copied only when the message marks them as set, so earlier values
        /// survive a message that omits them. Quantities and prices are converted using the row's
        /// scrip, which is null when none was found.
        /// </summary>
        public static void RecordTrade(UFT_Stores.FillBookItem curTrade, SafBroadcastParams item)
        {
            SyreVex.ScripData curScrip = null;

            curTrade.OrderNumber = item.NorenOrdNum.ToString();
            curTrade.Exchange = item.ExchSeg;
            curTrade.PriceType = item.PriceType;
            curTrade.Product = ExchProd_Data.ConvertProduct(item.Product, default(UFTDataForm));

            if (item.ShouldSerializeRejReason())
            {
                curTrade.RejReason = item.RejReason;
            }

            // RejReason keeps the last reason that was sent, while CurRejReason always takes the
            // current message's value.
            curTrade.CurRejReason = item.RejReason;


            curTrade.Account = item.AcctId;
            curTrade.CustFirm = item.CustFirm;
            curTrade.PCode = item.ParticId;
            curTrade.User = item.UserId;
            curTrade.OrderStatus = NorenConstants.GetDescription((NorenConstants.TradeStatus)item.OrdStatus, "");

            curTrade.Token = item.Token;
            curTrade.TransactionType = UFT_Convertor.GetUITransType(item.TransType, curTrade.Exchange);
            curTrade.OrdSrc = item.OrdSrc;


            curTrade.TimeStamp = UFT_Convertor.GetDateAndTimeFromLongV(item.NorenTimeStamp, string.Empty);

            if (item.ShouldSerializeSpreadToken())
            {
                curTrade.DSToken = item.SpreadToken;
            }

            // For fills with a leg number, token and symbol come from that leg. Leg 1 uses the
            // base token and Scripupdate. Legs 2 to 4 use that leg's scrip update and token when
            // present; otherwise the base token set above and any earlier symbol remain. Any other
            // leg number falls back to the message's own token and symbol.
            if (item.ShouldSerializeFillLeg())
            {
                if (item.FillLeg == 1)
                {
                    curTrade.Token = item.Token;
                    if (item.Scripupdate != null)
                    {
                        curTrade.TradingSymbol = item.Scripupdate.TradingSymbol;
                    }

                }
                else if (item.FillLeg == 2)
                {

                    if (item.scripupdateLEG2 != null)
                    {
                        curTrade.TradingSymbol = item.scripupdateLEG2.TradingSymbol;
                    }
                    if (item.ShouldSerializeTokenLeg2())
                    {
                        curTrade.Token = item.TokenLeg2;
                    }
                }
                else if (item.FillLeg == 3)
                {
                    if (item.ShouldSerializeTokenLeg3())
                    {
                        curTrade.Token = item.TokenLeg3;
                    }
                    if (item.scripupdateLEG3 != null)
                    {
                        curTrade.TradingSymbol = item.scripupdateLEG3.TradingSymbol;
                    }
                }
                else if (item.FillLeg == 4)
                {
                    if (item.ShouldSerializeTokenLeg4())
                    {
                        curTrade.Token = item.TokenLeg4;
                    }
                    if (item.scripupdateLEG4 != null)
                    {
                        curTrade.TradingSymbol = item.scripupdateLEG4.TradingSymbol;
                    }
                }
                else
                {

                    curTrade.Token = item.Token;
                    curTrade.TradingSymbol = item.TradingSymbol;
                }
            }
            else
            {
                // Without a leg number, the symbol comes from Scripupdate when present, else from
                // the message itself.
                curTrade.Token = item.Token;
                if (item.Scripupdate != null)
                {
                    curTrade.TradingSymbol = item.Scripupdate.TradingSymbol;
                }
                else
                {
                    curTrade.TradingSymbol = item.TradingSymbol;
                }
            }

            // The scrip is looked up only while the row has none, so later messages reuse the
            // first one found even if the symbol changes.
            if (curTrade.ScripInfo == null)
            {
                curTrade.ScripInfo = ScripsStore.FindScrip(curTrade.Exchange, curTrade.TradingSymbol, curTrade.Token);
            }

            if (curTrade.ScripInfo != null)
            {
                curScrip = curTrade.ScripInfo.ScripInfo;
                curTrade.PreciPoints = curTrade.ScripInfo.ScripInfo.PreciPoints;
            }


            curTrade.Quantity = UFT_Convertor.GetDisplayQty(item.QtyToFill, curScrip);
            curTrade.Price = PriceConvertor.ConvertPaisaToRupees(item.PriceToFill, curScrip);

            curTrade.ReportType = NorenConstants.GetDescription((NorenConstants.TradeStatus)item.ReportType, "");

            if (item.ShouldSerializeFillTime())
            {
                // FillTime passes through GetUnixTime before formatting, whereas NorenTimeStamp
                // above is formatted directly.
                curTrade.TradeTime = UFT_Convertor.GetDateAndTimeFromLongV(UFT_Convertor.GetUnixTime(item.FillTime), string.Empty);
            }
            if (item.ShouldSerializeFillId())
            {
                curTrade.FillId = item.FillId;
            }
            if (item.ShouldSerializeExchOrdNum())
            {
                curTrade.ExchOrderNumber = item.ExchOrdNum;
            }


            if (item.ShouldSerializeFillQty())
            {
                curTrade.FillQty = UFT_Convertor.GetDisplayQty(item.FillQty, curScrip);
            }

            if (item.ShouldSerializeTotalFillQty())
            {
                curTrade.TotalFillQty = UFT_Convertor.GetDisplayQty(item.TotalFillQty, curScrip);
            }

            if (item.ShouldSerializeFillPrice())
            {
                curTrade.FillPrice = PriceConvertor.ConvertPaisaToRupees(item.FillPrice, curScrip);
            }

            if (item.ShouldSerializeBasketOrderId())
            {
                curTrade.BasketOrdId = item.BasketOrderId.ToString();
            }

            if (item.ShouldSerializeLineOrderId())
            {
                curTrade.LineOrdId = item.LineOrderId.ToString();
            }

            if (item.ShouldSerializeSubLineOrderId())
            {
                curTrade.SubLineOrdId = item.SubLineOrderId.ToString();
            }

            if (item.ShouldSerializeOrdRemarks())
            {
                curTrade.Remarks = item.OrdRemarks;
            }

            if (item.ShouldSerializeExchUserInfo())
            {
                curTrade.ExchUserInfo = item.ExchUserInfo.ToString();
            }

            if (item.ShouldSerializeStreamId())
            {
                curTrade.StreamId = item.StreamId.ToString();
            }

            if (item.ShouldSerializeLocId())
            {
                curTrade.LocationId = item.LocId.ToString();
            }

            if (item.ShouldSerializeAlgoId())
            {
                curTrade.AlgoId = item.AlgoId;
            }

            if (item.ShouldSerializeAlgoCategory())
            {
                curTrade.AlgoCat = item.AlgoCategory;
            }

            if (item.ShouldSerializeAlgoName())
            {
                curTrade.AlgoName = item.AlgoName;
            }
        }

        /// <summary>
        /// A null row or message is ignored. CurRejReason, account, user and status are always
        /// overwritten; the rejection reason and remarks are overwritten only when present.
        /// </summary>
        public static void RecordTrade(UFT_Stores.FillBookItem curTrade, FillBroadcastParams item)
        {
            if (curTrade == null) { return; }

            if (item == null) { return; }

            if (item.ShouldSerializeRejReason())
            {
                curTrade.RejReason = item.RejReason;
            }

            if (item.ShouldSerializeOrdRemarks())
            {
                curTrade.Remarks = item.OrdRemarks;
            }

            curTrade.CurRejReason = item.RejReason;

            curTrade.Account = item.AcctId;

            curTrade.User = item.UserId;
            curTrade.OrderStatus = NorenConstants.GetDescription((NorenConstants.TradeStatus)item.OrdStatus, "");
        }
        #endregion
    }
}
