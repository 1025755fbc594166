/*
 * Requests the allocation history of one order and fills an observable list of rows for a window
 * to bind to. GetData clears the list and hands ResponseReceived to ReqBroker as the callback.
 * Each non-error response that carries an NclAllocUpd becomes one DayAllocHistItem appended to the
 * list. Error responses end in a message box owned by Parent or in a log line. Each callback runs
 * its work on the UI thread, so the list is only changed there.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using MilaBex;
using SyreVex;
using ProtoBuf;
using OmsProtos;
using DevExpress.Mvvm.Native;
using DevExpress.Charts.Native;

namespace SyvaDex
{
    /// <summary>
    /// One allocation record. Each setter raises PropertyChanged only when the value differs, using
    /// ordinal comparison for strings and exact equality for numbers and dates.
    /// </summary>
    public sealed class DayAllocHistItem : ObservableObject
    {
        public DayAllocHistItem()
        {
           
        }

        string _msgId;
        public string MsgID
        {
            get => _msgId;
            set
            {
                if (string.Equals(_msgId, value, StringComparison.Ordinal))
                    return;
                _msgId = value;
                RaisePropertyChanged(nameof(MsgID));
            }
        }

        string _acctId;
        public string AcctID
        {
            get => _acctId;
            set
            {
                if (string.Equals(_acctId, value, StringComparison.Ordinal))
                    return;
                _acctId = value;
                RaisePropertyChanged(nameof(AcctID));
            }
        }

        string _pcode;
        public string Pcode
        {
            get => _pcode;
            set
            {
                if (string.Equals(_pcode, value, StringComparison.Ordinal))
                    return;
                _pcode = value;
                RaisePropertyChanged(nameof(Pcode));
            }
        }
        double prevAmount;
        public double PrevAmount
        {
            get { return prevAmount; }
            set
            {
                if (prevAmount == value)
                    return;

                prevAmount = value;
                RaisePropertyChanged(nameof(PrevAmount));
            }
        }
        double _amount;
        public double Amount
        {
            get { return _amount; }
            set
            {
                if (_amount == value)
                    return;

                _amount = value;
                RaisePropertyChanged(nameof(Amount));
            }
        }
        DateTime _norenTimeStamp;
        public DateTime NorenTimeStamp
        {
            get { return _norenTimeStamp; }
            set
            {
                if (DateTime.Equals(_norenTimeStamp, value))
                    return;

                _norenTimeStamp = value;
                RaisePropertyChanged(nameof(NorenTimeStamp));
            }
        }

        string _status;
        public string Status
        {
            get => _status;
            set
            {
                if (string.Equals(_status, value, StringComparison.Ordinal))
                    return;
                _status = value;
                RaisePropertyChanged(nameof(Status));
            }
        }
        string _udFlag;
        public string UDFlag
        {
            get => _udFlag;
            set
            {
                if (string.Equals(_udFlag, value, StringComparison.Ordinal))
                    return;
                _udFlag = value;
                RaisePropertyChanged(nameof(UDFlag));
            }
        }

    }
    public sealed partial class DayAllocHistoryViewModel : BaseWinViewModel
    {
        /// <summary>
        /// Owner for the message boxes. It is set by the window through SetParent and is null until
        /// then.
        /// </summary>
        private DayAllocHistoryWindow Parent;
        private ObservableCollection<DayAllocHistItem> _allocHistList;

        public DayAllocHistoryViewModel()
        {
            AllocHistList = new ObservableCollection<DayAllocHistItem>();
        }

        internal void SetParent(DayAllocHistoryWindow instance)
        {
            Parent = instance;
        }

        public ObservableCollection<DayAllocHistItem> AllocHistList
        {
            get
            {
                return _allocHistList;
            }
            set
            {
                if (object.Equals(_allocHistList, value))
                    return;

                _allocHistList = value;
                RaisePropertyChanged(nameof(AllocHistList));
            }
        }

        /// <summary>
        /// Blank or whitespace ids are ignored and leave the current rows in place. Otherwise old
        /// rows are dropped before the request, so rows from different orders do not mix.
        /// </summary>
        internal void GetData(string orderId)
        {
            if (string.IsNullOrWhiteSpace(orderId))
                return;

            AllocHistList.Clear();
            ReqBroker.SendAllocationHistory(orderId, ResponseReceived);
        }

        /// <summary>
        /// Dispatcher.Invoke blocks the calling thread until the UI work finishes. The empty catch
        /// discards any exception thrown while handling one response.
        /// </summary>
        private void ResponseReceived(IExtensible rsp, bool isError, byte[] actType, byte[] payload)
        {
            ((Application.Current)).Dispatcher.Invoke(() =>
            {
                try
                {
                    if (isError)
                    {
                        // An actType starting with '1' shows the no-records message even if rows
                        // were already added.
                        if (actType[0] == (byte)'1')
                        {

                            UFT_Helper.ShowMessageBox(Parent, "No Records Found...", "No Allocated History Received..!! " , NorenConstants.IconType.Information);
                            return;
                        }
                        else if (AllocHistList.Count == 0)
                        {  
                            // When no rows have arrived, the payload bytes are read as ASCII and
                            // appended to the message text.
                            string str = System.Text.Encoding.ASCII.GetString(payload);
                            UFT_Helper.ShowMessageBox(Parent, "No Records Found...","No Allocated History Received...!! " + str, NorenConstants.IconType.Information);
                            return;
                        }
                        else
                        {
                            // An error flag with any other actType after rows have arrived only
                            // writes a success log entry and keeps the rows.
                            NotifyManager.NotifyLog("Receiving Allocation history Success..!!", false);
                        }                      
                    }

                    else
                    {
                        if (rsp == null)
                            return;

                        // Responses of any other message type are skipped without notice.
                        NclAllocUpd payloadObject = rsp as NclAllocUpd;
                        if (payloadObject == null)
                            return;

                        DayAllocHistItem hist = new DayAllocHistItem();
                        hist.MsgID = payloadObject.MsgId;
                        hist.AcctID = payloadObject.AcctId;
                        hist.Pcode = payloadObject.CpCode;                      
                        hist.PrevAmount = payloadObject.PrevAmt;
                        hist.Amount = payloadObject.Amt;
                        // The long timestamp from the message is converted through UFT_Convertor
                        // for display.
                        hist.NorenTimeStamp = UFT_Convertor.GetDateAndTimeFromLong(payloadObject.NorenTimeStamp);
                        hist.Status = payloadObject.Status;
                        hist.UDFlag = payloadObject.UdFlag;                       
                        AllocHistList.Add(hist);
                    }
                }
                catch { }
            });
        }

    }
}
