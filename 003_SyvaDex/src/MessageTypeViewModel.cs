/*
 * Collects user-interface messages and exchange messages as MsgTypeItem rows in a DevExpress
 * observable collection that the grid in MessageTypeWindow binds to, and opens an order page for a
 * selected recommendation. Server replies reach the public receiver callbacks, which move onto the
 * WPF dispatcher before the matching UI methods build rows. ProcessUIMessageItem opens a batch
 * update on the collection and a 1.5-second DispatcherTimer closes it, so bursts of rows reach the
 * grid together. SearchLog and SetLogFilter use the stored window directly, so InitializeView has
 * to run before those commands fire. The chosen filter is saved through UFT_SettingStore for the
 * window to restore.
 */
using DevExpress.Mvvm;
using OmsProtos;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class MessageTypeViewModel : BaseViewModel
    {
        /// <summary>
        /// Window passed to InitializeView; it stays null until then, and BestFitColumn is the only
        /// grid command that checks for that.
        /// </summary>
        private MessageTypeWindow MessageTypeView;
        /// <summary>
        /// Started in the constructor; every 1500 ms it closes any batch update that
        /// ProcessUIMessageItem left open.
        /// </summary>
        private System.Windows.Threading.DispatcherTimer m_tmr;
        /// <summary>
        /// Creates the empty collection and binds each command to its handler. It also starts the
        /// refresh timer at once, so ticks begin before any window or data exists.
        /// </summary>
        public MessageTypeViewModel()
        {
            MsgTypelist = new DevExpress.Xpf.Core.ObservableCollectionCore<MsgTypeItem>();
            cmdSetLogFilter = new DelegateCommand<string>(SetLogFilter);
            cmdSearchLog = new RelayCommand(SearchLog);
            cmdBestFitColumn = new RelayCommand(BestFitColumn);
            cmdPlaceOrder = new RelayCommand(PlaceOrder);
            cmdPlaceSellOrder = new RelayCommand(PlaceSellOrder);
            cmdGetExchangeMessages = new RCommand<object>(nameof(cmdGetExchangeMessages), GetExchangeMessages);
            m_tmr = new System.Windows.Threading.DispatcherTimer();
            m_tmr.Interval = TimeSpan.FromMilliseconds(1500);
            m_tmr.Tick += GridRefresh_Tick;
            m_tmr.Start();
        }

        /// <summary>
        /// Runs on the UI thread. When a batch update is open, EndUpdate releases all rows added
        /// since BeginUpdate to the bound grid in one refresh. Any exception is discarded, so a
        /// failed refresh leaves the timer running and the next tick tries again.
        /// </summary>
        private void GridRefresh_Tick(object sender, EventArgs e)
        {
            try
            {
                if (MsgTypelist.IsLockUpdate)
                    MsgTypelist.EndUpdate();
            }
            catch 
            {
            }
        }

        /// <summary>
        /// Toggles the grid's search panel. A null SearchControl means no panel has been created
        /// yet, so that case only shows it.
        /// </summary>
        private void SearchLog()
        {
            if (MessageTypeView.grdView.SearchControl != null)
            {
                if (MessageTypeView.grdView.SearchControl.IsVisible)
                {
                    MessageTypeView.grdView.HideSearchPanel();
                }
                else
                {
                    MessageTypeView.grdView.ShowSearchPanel(true);
                }

            }
            else
            {
                MessageTypeView.grdView.ShowSearchPanel(true);
            }
        }

        /// <summary>
        /// The null-conditional call makes this do nothing if the window has not been attached yet.
        /// </summary>
        private void BestFitColumn()
        {
            MessageTypeView?.grdView.BestFitColumns();
        }

        /// <summary>
        /// An empty sRMS builds the filter from the window's checked type radio buttons, and a
        /// non-empty one matches it against the Time field. LogTime is then sorted newest first,
        /// and the filter string is saved so that MessageViewLoadedHandler can restore it the next
        /// time the window loads.
        /// </summary>
        internal void SetLogFilter(string sRMS)
        {
            MessageTypeView.grdData.FilterString = MessageTypeView.CreateRMSFilterString(sRMS);
            MessageTypeView.grdData.Columns["LogTime"].SortOrder = DevExpress.Data.ColumnSortOrder.Descending;
            UFT_SettingStore.SaveSetting(UFTConstants.sUFT_MESSAGE_TYPE_FILTER, MessageTypeView.grdData.FilterString, string.Empty);
        }


        /// <summary>
        /// Besides storing the window, it records whether the user's enabled set holds the
        /// TURN_OVER_EXPOSURE role. ProcessUIMessageItem drops type 9 messages unless this flag is
        /// true.
        /// </summary>
        public void InitializeView(MessageTypeWindow window)
        {
            MessageTypeView = window;
            this.bTurnOverExpoEnabled = NorenStores.userData.EnabledSegSet.Contains(UFTRoles.TURN_OVER_EXPOSURE) ? true : false;
        }

        /// <summary>
        /// Clears existing rows before asking again, so a repeat call does not duplicate them. The
        /// reply arrives through CustomPostMessagesReceiver, and the user's privilege is sent as an
        /// unsigned value.
        /// </summary>
        public void GetAllUserMessage()
        {

            if (MsgTypelist.Count > 0)
            {
                MsgTypelist.Clear();
            }
            MilaBex.ReqBroker.GetUserUIMessageType(CustomPostMessagesReceiver, (uint)NorenStores.userData.UserPrivilege);
        }
        /// <summary>
        /// Lazily strips every span from "&lt;" to the nearest "&gt;", including spans that cross
        /// newlines; for example "Hi &lt;b&gt;there&lt;/b&gt;" becomes "Hi there".
        /// </summary>
        public static string Escape(string inputString)
        {
            return Regex.Replace(inputString, @"(<(.|\n)*?>)",
                                 string.Empty);
        }

        /// <summary>
        /// Builds one row from the message, picks its EnumMsgType and text by UiMsgType, adds it
        /// inside a batch update and returns the text with tags removed. It returns an empty string
        /// when a message is skipped or when anything throws.
        /// </summary>
        public string ProcessUIMessageItem(OmsProtos.UiMsgData data, bool isBroadcast)
        {
            try
            {
                MsgTypeItem item = new MsgTypeItem();
                // Index records the row's position in the collection at the moment it is added.
                item.Index = MsgTypelist.Count;
                item.InitializeObject(data);
                // NorenTimeStamp is Unix time in UTC; it is converted to UFT_Convertor.INDIAN_ZONE
                // and formatted with the "G" pattern of the current culture.
                DateTime dtBroadcast = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime(data.NorenTimeStamp), MilaBex.UFT_Convertor.INDIAN_ZONE);
                item.LogTime = dtBroadcast.ToString("G");
                item.MsgType = ConvertMsgTypeToText(data.UiMsgType);
                // Type 1 is a recommendation. TransType "B" makes it a buy, and any other value,
                // including an absent one, makes it a sell. Each price is appended only when
                // ShouldSerialize reports that the field is present; for example NSE, ABC,
                // RecoPrice 100 and StopPrice 95 give "NSE BUY ABC @ 100 SL @ 95".
                if (data.UiMsgType == 1)
                {
                    if (data.TransType == "B")
                    {
                        item.LogMsg = data.ExchSeg + " BUY " + data.TradingSymbol;
                        if (data.ShouldSerializeRecoPrice())
                            item.LogMsg += " @ " + data.RecoPrice;
                        if (data.ShouldSerializeStopPrice())
                            item.LogMsg += " SL @ " + data.StopPrice;
                        if (data.ShouldSerializeProfitPrice())
                            item.LogMsg += " TGT @ " + data.ProfitPrice;
                        if (data.ShouldSerializeDisclaimerStr())
                            item.LogMsg += "\n" + data.DisclaimerStr;

                        item.EnumMsgType = UIMsgType.BUY_RECOMMENDATION;
                    }
                    else
                    {
                        item.LogMsg = data.ExchSeg + " SELL " + data.TradingSymbol;
                        if (data.ShouldSerializeRecoPrice())
                            item.LogMsg += " @ " + data.RecoPrice;
                        if (data.ShouldSerializeStopPrice())
                            item.LogMsg += " SL @ " + data.StopPrice;
                        if (data.ShouldSerializeProfitPrice())
                            item.LogMsg += " TGT @ " + data.ProfitPrice;
                        if (data.ShouldSerializeDisclaimerStr())
                            item.LogMsg += "\n" + data.DisclaimerStr;
                        item.EnumMsgType = UIMsgType.SELL_RECOMMENDATION;
                    }
                }
                else if (data.UiMsgType == 2)
                {
                    // A type 2 message with no text is dropped before a row is created.
                    if (String.IsNullOrEmpty(data.MsgStr))
                        return string.Empty;
                    item.EnumMsgType = UIMsgType.MKT_MSGS;
                    // Both prefixes depend on TradingSymbol being present. Without it LogMsg
                    // starts as null and the append yields just MsgStr; with it the text reads
                    // "NSE -> ABC -> text".
                    if (data.ShouldSerializeTradingSymbol())
                        item.LogMsg = data.ExchSeg + " -> ";
                    if (data.ShouldSerializeTradingSymbol())
                        item.LogMsg += data.TradingSymbol + " -> ";
                    item.LogMsg += data.MsgStr;
                }
                else if (data.UiMsgType == 4)
                {
                    item.EnumMsgType = UIMsgType.BUY_RECOMM_MSG;
                    // For a "NEW" subtype the text ends with a trailing " : ", and for other
                    // subtypes it ends at the trading symbol.
                    if (data.SubType == "NEW")
                    {
                        item.LogMsg = data.MsgStr + " : " + data.DisclaimerStr;
                        if (data.RemarksText != null)
                        {
                            item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol + " : ";
                        }
                        else
                        {
                            item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol + " : ";
                        }

                    }
                    else
                    {
                        item.LogMsg = data.MsgStr + " : " + data.DisclaimerStr;
                        item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol;

                    }
                }
                else if (data.UiMsgType == 5)
                {
                    item.EnumMsgType = UIMsgType.SELL_RECOMM_MSG;
                    if (data.SubType == "NEW")
                    {
                        item.LogMsg = data.MsgStr + " : " + data.DisclaimerStr;
                        // Only this sell path inserts RemarksText, and only when it is not null.
                        if (data.RemarksText != null)
                        {
                            item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol + " : " + data.RemarksText + " : ";
                        }
                        else
                        {
                            item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol + " : ";
                        }
                    }
                    else
                    {
                        item.LogMsg = data.MsgStr + " : " + data.DisclaimerStr;
                        item.LogMsg += " : " + data.ExchSeg + " : " + data.TradingSymbol;

                    }
                }
                else
                {
                    // Types 6, 9 and every other value, including 3, are handled here. Type 6
                    // keeps its text even when that text is empty.
                    if (data.UiMsgType == 6)
                    {
                        item.EnumMsgType = UIMsgType.MESSAGE;
                        item.LogMsg = data.MsgStr;
                    }
                    else if (data.UiMsgType == 9)
                    {
                        // Turnover exposure rows need both text and the role flag set in
                        // InitializeView.
                        if (String.IsNullOrEmpty(data.MsgStr) || !bTurnOverExpoEnabled)
                            return string.Empty;
                        item.EnumMsgType = UIMsgType.TURN_OVER_EXPO;
                        item.LogMsg = data.MsgStr;
                    }
                    else
                    {
                        // Any unlisted type becomes INFO and is dropped when it has no text.
                        if (String.IsNullOrEmpty(data.MsgStr))
                            return string.Empty;
                        item.EnumMsgType = UIMsgType.INFO;
                        item.LogMsg = data.MsgStr;
                    }

                }
                // Opens the batch only once. Later adds collect behind it until GridRefresh_Tick
                // calls EndUpdate, so a new row can take up to about 1.5 s to appear.
                if (!MsgTypelist.IsLockUpdate)
                    MsgTypelist.BeginUpdate();

                MsgTypelist.Add(item);
                // Only the returned copy has tags stripped and "\q \q" removed; the stored LogMsg
                // keeps both.
                return Escape(item.LogMsg).Replace("\\q \\q", string.Empty);
            }
            catch
            {

            }
            return string.Empty;
        }
        /// <summary>
        /// Produces the code shown in the MsgType column. MessageViewLoadedHandler searches a saved
        /// filter for these exact strings, including the trailing space, so changing one alters
        /// which radio button gets restored. Unlisted types return an empty string.
        /// </summary>
        public string ConvertMsgTypeToText(int type)
        {
            switch (type)
            {
                case 1:
                    return ("CC ");
                case 2:
                    return ("MM ");
                case 3:
                    return ("NN ");
                case 4:
                    return ("BB ");
                case 5:
                    return ("SS ");
                case 6:
                    return ("UU ");
                case 9:
                    return ("TT ");
                default:
                    return System.String.Empty;
            }
        }
        /// <summary>
        /// Works only for buy or sell recommendations and market messages. The instrument is looked
        /// up by "ExchSeg|TradingSymbol", and no order page opens when it is not found. The side
        /// defaults to buy unless TransType is present. A profit price together with a stop price
        /// opens the BO page, a stop price alone opens the CO page, and otherwise the AMO page
        /// opens with the recommended price.
        /// </summary>
        public void PlaceOrder()
        {
            OmsProtos.UiMsgData data = null;
            bool isBuy = true;
            if (SelectedMsgTypeItem != null)
            {
                if (SelectedMsgTypeItem.EnumMsgType != UIMsgType.BUY_RECOMMENDATION && SelectedMsgTypeItem.EnumMsgType != UIMsgType.SELL_RECOMMENDATION && SelectedMsgTypeItem.EnumMsgType != UIMsgType.MKT_MSGS)
                    return;
                data = SelectedMsgTypeItem.GetUIMessageProto();
                var instrument = ScripsStore.GetByExchTrdSymKey(data.ExchSeg + '|' + data.TradingSymbol);
                if (data.ShouldSerializeTransType())
                    isBuy = data.TransType == "B" ? true : false;
                if (instrument != null)
                {
                    if (data.ShouldSerializeProfitPrice() && data.ShouldSerializeStopPrice())
                        UFT_Invoker.InvokeBOOrderPage(instrument, isBuy, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.ProfitPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.StopPrice));
                    else if (data.ShouldSerializeStopPrice())
                        UFT_Invoker.InvokeCOOrderPage(instrument, isBuy, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.StopPrice));
                    else
                        UFT_Invoker.InvokeAmoOrderPage(instrument, isBuy, false, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice));
                }
            }
        }
        /// <summary>
        /// Identical to PlaceOrder except that the side defaults to sell. A present TransType still
        /// overrides that default, so "B" opens a buy page.
        /// </summary>
        public void PlaceSellOrder()
        {
            OmsProtos.UiMsgData data = null;
            bool isBuy = false;
            if (SelectedMsgTypeItem != null)
            {
                if (SelectedMsgTypeItem.EnumMsgType != UIMsgType.BUY_RECOMMENDATION && SelectedMsgTypeItem.EnumMsgType != UIMsgType.SELL_RECOMMENDATION && SelectedMsgTypeItem.EnumMsgType != UIMsgType.MKT_MSGS)
                    return;
                data = SelectedMsgTypeItem.GetUIMessageProto();
                var instrument = ScripsStore.GetByExchTrdSymKey(data.ExchSeg + '|' + data.TradingSymbol);
                if (data.ShouldSerializeTransType())
                    isBuy = data.TransType == "B" ? true : false;
                if (instrument != null)
                {
                    if (data.ShouldSerializeProfitPrice() && data.ShouldSerializeStopPrice())
                        UFT_Invoker.InvokeBOOrderPage(instrument, isBuy, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.ProfitPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.StopPrice));
                    else if (data.ShouldSerializeStopPrice())
                        UFT_Invoker.InvokeCOOrderPage(instrument, isBuy, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice), MilaBex.UFT_Convertor.GetDoubleValue(data.StopPrice));
                    else
                        UFT_Invoker.InvokeAmoOrderPage(instrument, isBuy, false, MilaBex.UFT_Convertor.GetDoubleValue(data.RecoPrice));
                }
            }
        }

        /// <summary>
        /// The reply arrives through CustomReceiver, which adds one exchange row per non-broadcast
        /// reply.
        /// </summary>
        public void GetExchangeMessages(object obj)
        {
            MilaBex.ReqBroker.GetHistoricalExchMessages(CustomReceiver, null);
        }

        /// <summary>
        /// Iterates over a copy, because removing from the live collection while enumerating it
        /// would throw. Only rows of type EXCHANGE_CUST_MSG are removed.
        /// </summary>
        public void RemoveExchagenMessages()
        {
            var lstItems = MsgTypelist.ToList();
            foreach (var item in lstItems)
            {
                if (item.EnumMsgType == UIMsgType.EXCHANGE_CUST_MSG)
                {
                    MsgTypelist.Remove(item);
                }
            }
        }

        /// <summary>
        /// Each command property below raises a change notification only when it is given a
        /// different instance.
        /// </summary>
        private DevExpress.Mvvm.DelegateCommand<string> _cmdSetLogFilter;
        public DevExpress.Mvvm.DelegateCommand<string> cmdSetLogFilter
        {
            get => _cmdSetLogFilter;
            set
            {
                if (object.Equals(this._cmdSetLogFilter, value))
                    return;

                _cmdSetLogFilter = value;
                OnPropertyChanged(nameof(cmdSetLogFilter));
            }
        }

        private RelayCommand _cmdSearchLog;
        public RelayCommand cmdSearchLog
        {
            get => _cmdSearchLog;
            set
            {
                if (object.Equals(this._cmdSearchLog, value))
                    return;

                _cmdSearchLog = value;
                OnPropertyChanged(nameof(cmdSearchLog));
            }
        }
        private RelayCommand _cmdBestFitColumn;
        public RelayCommand cmdBestFitColumn
        {
            get => _cmdBestFitColumn;
            set
            {
                if (object.Equals(this._cmdBestFitColumn, value))
                    return;

                _cmdBestFitColumn = value;
                OnPropertyChanged(nameof(cmdBestFitColumn));
            }
        }

        private RelayCommand _cmdPlaceOrder;
        public RelayCommand cmdPlaceOrder
        {
            get => _cmdPlaceOrder;
            set
            {
                if (object.Equals(this._cmdPlaceOrder, value))
                    return;

                _cmdPlaceOrder = value;
                OnPropertyChanged(nameof(cmdPlaceOrder));
            }
        }
        private RCommand<object> _cmdGetExchangeMessages;
        public RCommand<object> cmdGetExchangeMessages
        {
            get => _cmdGetExchangeMessages;
            set
            {
                if (object.Equals(this._cmdGetExchangeMessages, value))
                    return;

                _cmdGetExchangeMessages = value;
                OnPropertyChanged(nameof(cmdGetExchangeMessages));
            }
        }
        private RelayCommand _cmdPlaceSellOrder;
        public RelayCommand cmdPlaceSellOrder
        {
            get => _cmdPlaceSellOrder;
            set
            {
                if (object.Equals(this._cmdPlaceSellOrder, value))
                    return;

                _cmdPlaceSellOrder = value;
                OnPropertyChanged(nameof(cmdPlaceSellOrder));
            }
        }
        private bool _bTurnOverExpoEnabled;
        /// <summary>
        /// Set from the user's roles in InitializeView and read when type 9 messages are filtered.
        /// </summary>
        public bool bTurnOverExpoEnabled
        {
            get => _bTurnOverExpoEnabled;
            set
            {
                if (_bTurnOverExpoEnabled == value)
                    return;

                _bTurnOverExpoEnabled = value;
                OnPropertyChanged(nameof(bTurnOverExpoEnabled));
            }
        }
        /// <summary>
        /// Shared brushes that MessagesColorConverter returns for message rows; its switch sets
        /// which message type gets which brush.
        /// </summary>
        public static System.Windows.Media.Brush TYPE_BUY_SIGNAL = Brushes.Violet, TYPE_SELL_SIGNAL = Brushes.Orange, TYPE_MESSAGE = Brushes.PowderBlue, TYPE_TURN_OVER = Brushes.DarkViolet, TYPE_INFO = Brushes.Green,
            TYPE_BUY_MESSAGE = Brushes.DarkBlue, TYPE_SELL_MESSAGE = Brushes.DarkMagenta, TYPE_EXCHANGE = Brushes.Blue;

        /// <summary>
        /// ObservableCollectionCore supports BeginUpdate, EndUpdate and IsLockUpdate, which the
        /// batching between ProcessUIMessageItem and the timer depends on.
        /// </summary>
        private DevExpress.Xpf.Core.ObservableCollectionCore<MsgTypeItem> _MsgTypelist;
        public DevExpress.Xpf.Core.ObservableCollectionCore<MsgTypeItem> MsgTypelist
        {
            get => _MsgTypelist;

            set
            {
                if (object.Equals(this._MsgTypelist, value))
                    return;
                _MsgTypelist = value;
                OnPropertyChanged(nameof(MsgTypelist));
            }
        }

        private MsgTypeItem _SelectedMsgTypeItem;
        /// <summary>
        /// Read by PlaceOrder and PlaceSellOrder to choose the message to act on.
        /// </summary>
        public MsgTypeItem SelectedMsgTypeItem
        {
            get => _SelectedMsgTypeItem;

            set
            {
                if (object.Equals(this._SelectedMsgTypeItem, value))
                    return;
                _SelectedMsgTypeItem = value;
                OnPropertyChanged(nameof(SelectedMsgTypeItem));
            }
        }

        #region Custom Receiver Methods
        /// <summary>
        /// Dispatcher.Invoke runs the UI handler synchronously on the UI thread, so the collection
        /// is only changed there and the calling thread waits until the row is added.
        /// </summary>
        public void CustomReceiver(ProtoBuf.IExtensible data, bool isBroadcast, byte[] pData, byte[] head)
        {
            Application.Current.Dispatcher.Invoke(() => CustomReceiverUI(data, isBroadcast, pData, head));
        }

        public void CustomPostMessagesReceiver(ProtoBuf.IExtensible data, bool isBroadcast, byte[] pData, byte[] head)
        {
            Application.Current.Dispatcher.Invoke(() => CustomPostMessagesReceiverUI(data, isBroadcast, pData, head));
        }

        /// <summary>
        /// Push path used for plug-in updates; it is processed without any broadcast check.
        /// </summary>
        public void CustomPostUpdateMessage(ProtoBuf.IExtensible data, string[] bcast)
        {
            Application.Current.Dispatcher.Invoke(() => CustomPlugInPostMessageReceiverUI(data, bcast));
        }
        #endregion

        #region Custom Receiver UI methods

        /// <summary>
        /// Broadcast replies and messages with empty exchange text are ignored. The row has no
        /// proto attached, uses the code "EE" and the text "&lt;time&gt; [ seg] msg", and is added
        /// without opening a batch update.
        /// </summary>
        private void CustomReceiverUI(ProtoBuf.IExtensible data, bool isBroadcast, byte[] pData, byte[] head)
        {
            var message = data as OmsProtos.ExchangeBcstMsg;
            if (isBroadcast)
                return;
            if (String.IsNullOrEmpty(message.ExchMsg))
                return;
            var time = MilaBex.UFT_Convertor.GetDateAndTimeFromUnixTime(message.ExchTimeStamp);
            var msg = $@"<{time}> [ {message.ExchSeg}] {message.ExchMsg}";
            MsgTypeItem item = new MsgTypeItem();
            item.Index = MsgTypelist.Count;
            item.InitializeObject(null);
            DateTime dtBroadcast = TimeZoneInfo.ConvertTimeFromUtc(MilaBex.UFT_Convertor.FromUnixTime(message.NorenTimeStamp), MilaBex.UFT_Convertor.INDIAN_ZONE);
            item.LogTime = dtBroadcast.ToString("G");
            item.MsgType = "EE";
            item.EnumMsgType = UIMsgType.EXCHANGE_CUST_MSG;
            item.LogMsg = msg;
            MsgTypelist.Add(item);
        }

        /// <summary>
        /// Broadcast replies are ignored, and any payload that is not UiMsgData is skipped.
        /// </summary>
        private void CustomPostMessagesReceiverUI(ProtoBuf.IExtensible data, bool isBroadcast, byte[] pData, byte[] head)
        {
            OmsProtos.UiMsgData broadCastMsg = data as OmsProtos.UiMsgData;

            if (isBroadcast)
                return;

            if (broadCastMsg != null)
            {
                ProcessUIMessageItem(broadCastMsg, true);
            }
        }

        /// <summary>
        /// Unlike the request reply path, every UiMsgData here is processed.
        /// </summary>
        private void CustomPlugInPostMessageReceiverUI(ProtoBuf.IExtensible data, string[] bcast)
        {
            OmsProtos.UiMsgData broadCastMsg = data as OmsProtos.UiMsgData;
            if (broadCastMsg != null)
            {
                ProcessUIMessageItem(broadCastMsg, false);
            }
        }
        #endregion
    }
}
