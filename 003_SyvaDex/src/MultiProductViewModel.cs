/*
 * Prepares and sends product conversion requests for a set of open positions. LoadPositions turns
 * each position into a ProductConvItem holding the quantities to convert, split into day and
 * carried-forward parts. It also narrows ProdList to the target products every loaded position can
 * move to, returning 1 when at least one target exists and 0 otherwise. The convert command then
 * calls SendConversion, which sends one or two requests per item for SelectedProduct. Replies
 * reach OnConversionResponse, which on acceptance closes the window registered by SetWindow and
 * disables further conversion in the positions views.
 */
using MilaBex;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Windows.Input;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public sealed class MultiProductViewModel : BaseWinViewModel
    {
        private List<UFT_Stores.ProductConvItem> _CurrentPositonList = new List<
            SyvaDex.UFT_Stores.ProductConvItem>();
        private ICommand _cmdClickPosConvert;
        private System.Collections.ObjectModel.ObservableCollection<string> _ProdList;
        private List<string> __prodlist;
        private string _productString;

        /// <summary>
        /// Set by the MultiProductConversion constructor; OnConversionResponse closes it on an
        /// accepted reply, so it must be set before any request goes out.
        /// </summary>
        private MultiProductConversion _win;
        public MultiProductViewModel()
        {
            ProdList = new System.Collections.ObjectModel.ObservableCollection<string>();
            cmdClickPosConvert = new RelayCommand(
                OnClickPosConvert);
        }
        public ICommand cmdClickPosConvert
        {
            get { return _cmdClickPosConvert; }
            set
            {
                if (object.Equals(this._cmdClickPosConvert, value))
                    return;
                _cmdClickPosConvert = value;
                this.NotifyPropertyChanged("D93500F461FE4F319C6799CB8A121C3C");

            }
        }
        public List<UFT_Stores.ProductConvItem> CurrentPositonList
        {
            get { return _CurrentPositonList; }
            set
            {
                if (object.Equals(this._CurrentPositonList, value))
                    return;
                _CurrentPositonList = value;
                NotifyPropertyChanged("D81DEC00F28A4B1AA15538674A79C0A8");
            }
        }
        public System.Collections
            .ObjectModel
            .ObservableCollection<string>
            ProdList
        {
            get
            {
                return _ProdList;
            }
            set
            {
                if (object.Equals(this._ProdList, value))
                    return;
                _ProdList = value;
                NotifyPropertyChanged("dd8eed8357534155b8a11b928cdf259d");
            }
        }
        /// <summary>
        /// Holds the product types for the most recent position only; each loop pass overwrites it.
        /// </summary>
        public List<string> _prodlist
        {
            get
            {
                return __prodlist;
            }
            set
            {
                if (object.Equals(this.__prodlist, value))
                    return;
                __prodlist = value;
                NotifyPropertyChanged("CD72E3A562D24D3FA2F97DFFC8DD40E2");
            }
        }
        /// <summary>
        /// Uses ordinal comparison, so a value differing only in case counts as a change. The one
        /// chosen product applies to every item SendConversion sends.
        /// </summary>
        public string SelectedProduct
        {
            get { return _productString; }
            set
            {
                if (string.Equals(_productString, value, StringComparison.Ordinal))
                    return;
                _productString = value;
                NotifyPropertyChanged("f783c7a415de4b3d964c9f0da6843734");
            }
        }
        public void SetWindow
            (MultiProductConversion win)
        {
            _win = win;
        }
        /// <summary>
        /// Returns 0 at the first position in the CD segment or with an intraday product, after the
        /// lists were already cleared and earlier items added, so a 0 result means nothing usable
        /// to convert.
        /// </summary>
        public int LoadPositions
            (List<UFT_Stores.PositionsItem> positionItemList)
        {
            CurrentPositonList.Clear();
            ProdList.Clear();

            UFT_Stores.ProductConvItem pItem;
            // Starts as the full exchange product list and, after each position, is replaced by
            // that position's remaining targets, so it acts as the running intersection across
            // positions.
            List<string> exchSegList = new List<string>();
            foreach (string prod in ExchProd_Data.exchList)
            {
                exchSegList.Add(prod);
            }
            foreach (UFT_Stores.PositionsItem position in positionItemList)
            {
                pItem = new UFT_Stores.ProductConvItem(position.mwItem);
                UFT_Stores.PositionsItem posObj = position;

                if (SyreVex.ExchangePref.GetSegment(position.ExchSeg) == "CD")
                {
                    UFT_Helper.ShowMessageBox(null, "UFT Trader", "You cannot convert FOREX scrips.", IconType.Warning);
                    return 0;
                }
                else if (position.Product == ExchProd_Data.ConvertProduct("MIS") ||
                    position.Product == ExchProd_Data.ConvertProduct("I"))
                {
                    string errmsg = string.Format(
                        "You cannot convert intraday position {0} using convert utility", 
                        position.Product);
                    UFT_Helper.ShowMessageBox(null, "UFT Trader", errmsg, IconType.Warning);
                    return 0;
                }

                long netPosition = 0, vSellDayQty = 0, vBuyCfQty = 0, vSellCfQty = 0, vBuydayQty = 0;
                // Net equals buys minus sells across day and carried-forward quantities. For
                // example, day buy 100 and day sell 40 with nothing carried forward gives +60,
                // while day sell 30 and carried-forward sell 50 with no buys gives -80.
                netPosition = posObj.DayBuyQty + posObj.CfBuyQty - (posObj.DaySellQty + posObj.CfSellQty);

                // For a short net, each sell bucket contributes its own size if it is nonzero and
                // within |net|, or |net| if it is larger. Tracing -80: carried-forward 50 gives 50
                // and day 30 gives 30, so the item gets MsgFlag 3 with FillQty 30 and MsgFlag2 4
                // with FillQty2 50.
                if (netPosition < 0)
                {
                    if (posObj.CfSellQty <= Math.Abs(netPosition) && posObj.CfSellQty != 0)
                    {
                        vSellCfQty = posObj.CfSellQty;
                    }
                    else if (posObj.CfSellQty > Math.Abs(netPosition))
                    {
                        vSellCfQty = Math.Abs(netPosition);
                    }
                    if (posObj.DaySellQty <= Math.Abs(netPosition) && posObj.DaySellQty != 0)
                    {
                        vSellDayQty = posObj.DaySellQty;
                    }
                    else if (posObj.DaySellQty > Math.Abs(netPosition))
                    {
                        vSellDayQty = Math.Abs(netPosition);
                    }

                    // Flag 3 marks the day sell part and 4 the carried-forward sell part. When
                    // only one part is nonzero it goes into MsgFlag/FillQty and MsgFlag2 is not
                    // assigned, so SendConversion sends a single request.
                    if (vSellCfQty != 0 && vSellDayQty != 0)
                    {
                        pItem.MsgFlag = 3;
                        pItem.MsgFlag2 = 4;
                        pItem.FillQty = vSellDayQty;
                        pItem.FillQty2 = vSellCfQty;
                    }
                    else if (vSellDayQty != 0)
                    {
                        pItem.MsgFlag = 3;
                        pItem.FillQty = vSellDayQty;
                    }
                    else if (vSellCfQty != 0)
                    {
                        pItem.MsgFlag = 4;
                        pItem.FillQty = vSellCfQty;
                    }
                }
                else if (netPosition > 0)
                {
                    // The long side mirrors the short one, with flag 1 for day buys and 2 for
                    // carried-forward buys. Tracing +60 from day buy 100: day 100 exceeds 60 so
                    // gives 60, and carried-forward 0 gives nothing, leaving MsgFlag 1 with
                    // FillQty 60.
                    if (posObj.CfBuyQty <= Math.Abs(netPosition) && posObj.CfBuyQty != 0)
                    {
                        vBuyCfQty = posObj.CfBuyQty;
                    }
                    else if (posObj.CfBuyQty > Math.Abs(netPosition))
                    {
                        vBuyCfQty = Math.Abs(netPosition);
                    }

                    if (posObj.DayBuyQty <= Math.Abs(netPosition) && posObj.DayBuyQty != 0)
                    {
                        vBuydayQty = posObj.DayBuyQty;
                    }
                    else if (posObj.DayBuyQty > Math.Abs(netPosition))
                    {
                        vBuydayQty = Math.Abs(netPosition);
                    }

                    if (vBuyCfQty != 0 && vBuydayQty != 0)
                    {
                        pItem.MsgFlag = 1;
                        pItem.MsgFlag2 = 2;
                        pItem.FillQty = vBuydayQty;
                        pItem.FillQty2 = vBuyCfQty;
                    }
                    else if (vBuydayQty != 0)
                    {
                        pItem.MsgFlag = 1;
                        pItem.FillQty = vBuydayQty;
                    }
                    else if (vBuyCfQty != 0)
                    {
                        pItem.MsgFlag = 2;
                        pItem.FillQty = vBuyCfQty;
                    }
                } else {
                    // A flat position adds no item and leaves ProdList and the running product
                    // list untouched.
                    continue;
                }
                pItem.TradingSymbol = position.TradingSymbol;
                pItem.ExchSeg = position.ExchSeg;
                if (position.mwItem != null)
                {
                    // Quantities pass through GetActualQty with the scrip info; without a
                    // market-watch item they stay as computed above.
                    pItem.FillQty = MilaBex.UFT_Convertor.GetActualQty(pItem.FillQty, position.mwItem.ScripInfo);
                    pItem.FillQty2 = MilaBex.UFT_Convertor.GetActualQty(pItem.FillQty2, position.mwItem.ScripInfo);
                }
                pItem.AcctId = position.AcctId;
                pItem.OldProduct = position.Product;
                pItem.OrdSrc = UFTConstants.ORDER_SOURCE_WEB;
                _prodlist = NorenStores.userData.GetProductTypes(
                    posObj.mwItem?.Exchange, UFTConstants.OrderMode.Regular, false, false, false, string.Empty);
                // Cleared so the previous position's choice does not linger while the list is
                // rebuilt.
                SelectedProduct = null;
                ProdList.Clear();
                foreach (string prod in _prodlist)
                {
                    // Only products still in the running list survive and duplicates are dropped.
                    // The position's current product is then removed, so it is never offered as a
                    // target.
                    if (exchSegList.Contains(prod))
                    {
                        if (!ProdList.Contains(prod))
                            ProdList.Add(prod);
                    }
                }
                ProdList.Remove(posObj.Product);
                exchSegList.Clear();
                // Example: if the first position allows A, B and C and holds A, ProdList becomes
                // B, C. A second position allowing B and D and holding D then narrows it to B.
                exchSegList.AddRange(ProdList);

                CurrentPositonList.Add(pItem);
            }

            // When every position nets to zero or no common target remains, ProdList is empty and
            // the method tells the user and returns 0.
            if (ProdList.Count > 0)
            {
                SelectedProduct = ProdList[0];
            }
            else
            {
                UFT_Helper.ShowMessageBox(null, "UFT Trader", "No Target Product Found for Selected Exchange", IconType.Information);
                return 0;
            }
            return 1;
        }
        /// <summary>
        /// Items failing the account restriction check are logged and skipped; the trace line is
        /// logged once, just before the first request actually sent.
        /// </summary>
        public void SendConversion()
        {
            bool isFirstRequest = true;
            string orderMsg;

            foreach (UFT_Stores.ProductConvItem pos in CurrentPositonList)
            {
                OraProductConversion orderClass, orderClass3;

                string errorMessage;
                if (!DataValidator.CheckAccountRestriction(pos.AcctId, out errorMessage, true))
                {
                    UFT_Helper.ShowLogMessage(
                        errorMessage, string.Empty, LogMsgType.Error);
                    continue;
                }

                if (isFirstRequest)
                {
                    isFirstRequest = false;
                    UFT_Helper.ShowLogMessage(
                        "Getter Conversion Requirement Sent", string.Empty, LogMsgType.Trace);
                }

                orderClass = new OmsProtos.OraProductConversion();
                // The readable description travels with the request. Its quantity uses
                // GetDisplayQty, while the request itself carries the raw FillQty.
                orderMsg = "UserId : " + pos.AcctId + " ExchSeg : " + pos.ExchSeg +
                " Symbol : " + pos.TradingSymbol + " Product : " + pos.OldProduct + " ConvertTo : "
                + SelectedProduct + " Qty :" + MilaBex.UFT_Convertor.GetDisplayQty(pos.FillQty, pos.mwItem?.ScripInfo) + " MsgFlag : " + pos.MsgFlag;



                orderClass.FillQty = pos.FillQty;
                orderClass.MsgFlag = pos.MsgFlag;
                orderClass.ExchSeg = pos.ExchSeg;
                orderClass.TradingSymbol = pos.TradingSymbol;

                orderClass.PrevProduct = ExchProd_Data.ConvertProduct(pos.OldProduct, UFTDataForm.DataConversion);
                orderClass.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.DataConversion);
                orderClass.AcctId = pos.AcctId;
                orderClass.OrdSrc = UFTConstants.ORDER_SOURCE_WEB;

                // Every request, including the optional second one, uses OnConversionResponse,
                // which receives only the reply and not the item it answers.
                OrderBroker.SendPositionConversion(orderClass, OnConversionResponse, orderMsg);

                // The second request, carrying FillQty2 and MsgFlag2, is sent only when
                // LoadPositions set a nonzero MsgFlag2.
                if (pos.MsgFlag2 != 0)
                {
                    orderClass3 = new OmsProtos.OraProductConversion();
                    orderMsg = "UserId : " + pos.AcctId + " ExchSeg : " + pos.ExchSeg +
                    " Symbol : " + pos.TradingSymbol + " Product : " + pos.OldProduct + " ConvertTo : "
                    + SelectedProduct + " Qty :" + MilaBex.UFT_Convertor.GetDisplayQty(pos.FillQty2, pos.mwItem?.ScripInfo) + " MsgFlag : " + pos.MsgFlag2;

                    orderClass.FillQty = pos.FillQty;
                    orderClass3.FillQty = pos.FillQty2;
                    orderClass3.MsgFlag = pos.MsgFlag2;
                    orderClass3.ExchSeg = pos.ExchSeg;
                    orderClass3.TradingSymbol = pos.TradingSymbol;

                    orderClass3.PrevProduct = ExchProd_Data.ConvertProduct(pos.OldProduct, UFTDataForm.DataConversion);
                    orderClass3.Product = ExchProd_Data.ConvertProduct(SelectedProduct, UFTDataForm.DataConversion);
                    orderClass3.AcctId = pos.AcctId;
                    orderClass3.OrdSrc = UFTConstants.ORDER_SOURCE_WEB;
                    OrderBroker.SendPositionConversion(orderClass3, OnConversionResponse, orderMsg);

                }

                // Set for each item that passed the account check, whether or not a reply ever
                // arrives.
                UFT_Stores.PositionsViewModel.IsConversionSent = true;
            }
        }
        public void OnConversionResponse(ProtoBuf.IExtensible message, bool reConnect, byte[] sFeed, byte[] parm4)
        {
            // Dispatcher.Invoke runs the body on the UI thread and blocks the caller until it
            // finishes, because the body touches the window and bound view models.
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {

                // Replies flagged as reconnects, and messages that are not an Ack, are ignored.
                if (!reConnect)
                {
                    Ack ack = message as Ack;
                    if (ack == null)
                    {
                        return;
                    }
                    string UserMessage = string.Empty;
                    if (sFeed != null)
                    {
                        UserMessage = System.Text.Encoding.ASCII.GetString(sFeed);
                    }
                    // Only these two exact status strings trigger any action; other statuses are
                    // dropped. On acceptance the window closes only if it is active, and
                    // conversion is disabled in the positions view and, when it exists, the tree
                    // view.
                    if (ack.ReqStatus == "Received by OMS Server")
                    {
                        UFT_Helper.ShowLogMessage(
                        "Order Conversion Request with User Message : " + UserMessage + ".", "Position Conversion", LogMsgType.Trace);
                        if (_win.IsActive)
                            _win.Close();

                        NorenStores.positionsViewModel.IsPositionConvEnabled = false;
                        if (NorenStores.positionsTreeViewModel != null)
                            NorenStores.positionsTreeViewModel.IsPositionConvEnabled = false;
                    }
                    else if (ack.ReqStatus == "PositionConv_Reject")
                    {

                        // A rejection is only logged with its reason, and the window stays open.
                        UFT_Helper.ShowLogMessage(
                                    "Order Conversion Request with User Message : " + UserMessage + " -> Reason :" + ack.RejReason, "Position Conversion", LogMsgType.Trace);

                    }
                }
            });
        }
        private void OnClickPosConvert()
        {
            SendConversion();
        }
    }
}
