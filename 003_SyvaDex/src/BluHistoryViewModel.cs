/*
 * Backs a history window for one basket, basket line or sub-line. SetBluItem or SetLineItem picks
 * the target and window title. GetHistory, also run by cmdGetHistory, clears the list, disables
 * the history button and sends one request keyed by the target's ids through BluReqBroker. Replies
 * arrive on BluOrder_OnResponse, which switches to the UI thread and appends each history record
 * to BluHistoryList as a LineBookItem. A broadcast reply re-enables the button. A target must be
 * set before GetHistory; with none, no request is sent and the button stays disabled.
 */
using System;
using System.Collections.ObjectModel;

using MilaBex;
using NorenBluApi;
using OmsProtos;
using System.Windows;
using ProtoBuf;
using CozyMQ;
using NorenRTD;

using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed class BluHistoryViewModel : BaseWinViewModel
    {
        private BluBookItem currentBluItem;
        /// <summary>
        /// True after SetBluItem, when GetHistory asks for the whole basket; false after
        /// SetLineItem, when GetHistory asks for the line or sub-line.
        /// </summary>
        private bool isBluBookInvoke;
        private LineBookItem currentLineItem;

        private bool enableHistoryButton = true;
        private string windowTitle;
        private RelayCommand getHistoryCommand;

        private ObservableCollection<LineBookItem> bluHistoryList;

        private LineBookItem selectedItem;

        /// <summary>
        /// The list starts empty rather than null, so ResetBluHistoryData can read Count before any
        /// reply arrives.
        /// </summary>
        public BluHistoryViewModel() : base()
        {
            cmdGetHistory = new RelayCommand(OnGetHistory);
            BluHistoryList = new ObservableCollection<LineBookItem>();
        }

        #region Properties

        public BluBookItem CurrentBluItem
        {
            get { return currentBluItem; }
            set
            {
                // Every setter here returns early on an equal value, so bindings are notified only
                // of real changes.
                if (Equals(currentBluItem, value))
                {
                    return;
                }

                currentBluItem = value;
                RaisePropertyChanged(BluHistoryPropertyName.CurrentBluItemPropName);
            }
        }

        public LineBookItem CurrentLineItem
        {
            get { return currentLineItem; }
            set
            {
                if (Equals(currentLineItem, value))
                {
                    return;
                }

                currentLineItem = value;
                RaisePropertyChanged(BluHistoryPropertyName.CurrentLineItemPropName);
            }
        }

        public bool IsBluBookInvoke
        {
            get { return isBluBookInvoke; }
            set
            {
                if (isBluBookInvoke == value)
                {
                    return;
                }

                isBluBookInvoke = value;
                RaisePropertyChanged(BluHistoryPropertyName.IsBluBookInvokePropName);
            }
        }
        public bool EnableHistoryButton
        {
            get { return enableHistoryButton; }
            set
            {
                if(enableHistoryButton == value)
                {
                    return;
                }
                enableHistoryButton = value;
                RaisePropertyChanged(BluHistoryPropertyName.EnableHistoryButtonPropName);
            }
        }

        public string WindowTitle
        {
            get { return windowTitle; }
            set
            {
                // The comparison is ordinal, so titles that differ only in case still count as a
                // change.
                if (string.Equals(windowTitle, value, StringComparison.Ordinal))
                {
                    return;
                }

                windowTitle = value;
                RaisePropertyChanged(BluHistoryPropertyName.WindowTitlePropName);
            }
        }

        public RelayCommand cmdGetHistory
        {
            get { return getHistoryCommand; }
            set
            {
                if (Equals(getHistoryCommand, value))
                {
                    return;
                }

                getHistoryCommand = value;
                RaisePropertyChanged(BluHistoryPropertyName.cmdGetHistoryPropName);
            }
        }

        public ObservableCollection<LineBookItem> BluHistoryList
        {
            get { return bluHistoryList; }
            set
            {
                if (Equals(bluHistoryList, value))
                {
                    return;
                }

                bluHistoryList = value;
                RaisePropertyChanged(BluHistoryPropertyName.BluHistoryListPropName);
            }
        }

        public LineBookItem SelectedItem
        {
            get { return selectedItem; }
            set
            {
                if (Equals(selectedItem, value))
                {
                    return;
                }

                selectedItem = value;
                RaisePropertyChanged(BluHistoryPropertyName.SelectedItemPropName);
            }
        }
        #endregion Properties


        /// <summary>
        /// Basket mode: CurrentLineItem is left as it is but ignored by GetHistory once
        /// IsBluBookInvoke is true. BluHist must not be null, since the title reads its
        /// BasketOrdId.
        /// </summary>
        public void SetBluItem(BluBookItem BluHist)
        {
            CurrentBluItem = BluHist;
            IsBluBookInvoke = true;
            WindowTitle = "Basket " + BluHist.BasketOrdId;
        }

        /// <summary>
        /// Empties the list and re-enables the button; GetHistory disables the button again
        /// straight after.
        /// </summary>
        public void ResetBluHistoryData()
        {
            if(BluHistoryList.Count > 0)
            {
                BluHistoryList.Clear();
            }
            EnableHistoryButton = true;
        }

        public void SetLineItem(LineBookItem lineHist)
        {
            CurrentLineItem = lineHist;
            CurrentBluItem = null;
            IsBluBookInvoke = false;
            
            WindowTitle = "Basket " + lineHist.BasketOrdId + "-" + lineHist.LineOrdId;
            if(!string.IsNullOrEmpty(lineHist.SubLineOrdId))
            {
                WindowTitle = "Basket Sub-Line " + lineHist.BasketOrdId + "-" + lineHist.LineOrdId + "-" + lineHist.SubLineOrdId;
                return;
            }
            WindowTitle = "Basket Line " + lineHist.BasketOrdId + "-" + lineHist.LineOrdId;
        }

        public void GetHistory()
        {

            string windowSource = string.Empty;
            ResetBluHistoryData();
            EnableHistoryButton = false;
            BasketOrderParams bp = new BasketOrderParams();
            
            // A basket request carries only the basket id, converted from its string form by
            // UFT_Convertor.GetULongValue.
            if (IsBluBookInvoke && CurrentBluItem != null)
            {
                bp.BasketOrderId = UFT_Convertor.GetULongValue(CurrentBluItem.BasketOrdId);
                windowSource = "WND-BluHistory-Basket-" + CurrentBluItem.BasketOrdId;
                BluReqBroker.SendGetBluHistoryReq(BluOrder_OnResponse, bp, windowSource, BluApiStrings.GetBluHistory);
                return;
            }

            if(!IsBluBookInvoke && CurrentLineItem != null)
            {
                bp.BasketOrderId = UFT_Convertor.GetULongValue(CurrentLineItem.BasketOrdId);
                bp.LineOrderId = UFT_Convertor.GetULongValue(CurrentLineItem.LineOrdId);
                // windowSource tags the request with the same ids the window shows.
                windowSource = "WND-BluHistory-Basket-" + CurrentLineItem.BasketOrdId + "-" + CurrentLineItem.LineOrdId;
                // Sub-line items are requested through GetSubLineHistory; a plain line goes
                // through GetBluHistory with its line id set.
                if(!string.IsNullOrEmpty(CurrentLineItem.SubLineOrdId))
                {
                    bp.SubLineOrderId = UFT_Convertor.GetULongValue(CurrentLineItem.SubLineOrdId);
                    windowSource = "WND-BluHistory-Basket-" + CurrentLineItem.BasketOrdId + "-" + CurrentLineItem.LineOrdId + "-" + CurrentLineItem.SubLineOrdId;
                    BluReqBroker.SendGetBluHistoryReq(BluOrder_OnResponse, bp, windowSource, BluApiStrings.GetSubLineHistory);
                    return;
                }
                BluReqBroker.SendGetBluHistoryReq(BluOrder_OnResponse, bp, windowSource, BluApiStrings.GetBluHistory);
            }
        }

        /// <summary>
        /// Each reply record fills a fresh LineBookItem through bluStore.UpdateBluItemC. For a
        /// cancelled or rejected basket, CancelledBy falls back to the basket owner's user id. The
        /// message's own CancelledBy replaces it only when the message carries one, which is what
        /// protobuf-net's ShouldSerialize check reports.
        /// </summary>
        public void HistoryData_OnResponse(BluBroadcastParams bp)
        {
            LineBookItem lineBook = new LineBookItem();
            NorenStores.bluStore.UpdateBluItemC(lineBook, bp, true, false);

            if (lineBook.BasketStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Cancelled) || lineBook.BasketStatus == NorenConstants.GetDescription(NorenConstants.OrderStatus.Rejected))
            {
                lineBook.CancelledBy = lineBook.BktOwnUserId;
                if (bp.ShouldSerializeCancelledBy())
                {
                    lineBook.CancelledBy = bp.CancelledBy;
                }
            }

            BluHistoryList.Add(lineBook);
        }

        public void BluOrder_OnResponse(IExtensible sender,bool isFromBroadCast,byte[] strseg,byte[] strsym)
        {
            // Invoke runs the handler synchronously on the UI thread, where BluHistoryList and the
            // bound properties must be changed.
            Application.Current.Dispatcher.Invoke(()=>
            {
                // A reply flagged as broadcast carries no record; it only re-enables the button
                // and logs the window title.
                if(isFromBroadCast)
                {
                    EnableHistoryButton = true;
                    UFT_Helper.ShowLogMessage(" Response Received " + WindowTitle, string.Empty, NorenConstants.LogMsgType.Info);
                    return;
                }

                // Senders of any other type are ignored.
                if(sender is BluBroadcastParams bluBroadcastParams)
                {
                    HistoryData_OnResponse(bluBroadcastParams);
                    return;
                }
            });
        }

        private void OnGetHistory()
        {
            GetHistory();
        }
    }
}
