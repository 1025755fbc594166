/*
 * Keeps a list of risk-margin violations, fetched from the request broker for one order number or,
 * for ADMIN and AUDIT users, for all orders. LoadViolations empties the list and sends a request
 * tagged with a fresh request id. OnRiskViolationResponse runs on the UI thread, drops replies
 * whose tag does not match the latest id, and turns each three-field packet into a RedParamItem.
 * The clear command asks for confirmation and then reloads rather than only emptying the list.
 * SetHost must be called before the clear command runs, because the confirmation box is owned by
 * the host window.
 */
using System;
using System.Text;
using System.Windows;
using MilaBex;
using SyreVex;
using static MilaBex.NorenConstants;
using static MilaBex.UFT_Convertor;
using OmsProtos;
using ProtoBuf;

namespace SyvaDex
{
    public sealed class RMSVoilationViewModel : BaseWinViewModel
    {
        private RMSVoilationWin whost=null!;
        /// <summary>
        /// Request counter. Each load increments it and sends it as the user key, and replies are
        /// matched against its current value.
        /// </summary>
        int dataid = 0;
        private NorenCollection<RedParamItem> _RiskVoilList = null!;

        public NorenCollection<RedParamItem> RiskVoilList { get => _RiskVoilList; set { if (Equals(_RiskVoilList, value)) return; _RiskVoilList = value; OnPropertyChanged(nameof(RiskVoilList)); } }
        private RedParamItem _selectedItem = null!;
        public RedParamItem selectedItem { get => _selectedItem; set { if (Equals(_selectedItem, value)) return; _selectedItem = value; OnPropertyChanged(nameof(selectedItem)); } }
        private RelayCommand _cmdClearRVList = null!;
        public RelayCommand cmdClearRVList { get => _cmdClearRVList; set { if (Equals(_cmdClearRVList, value)) return; _cmdClearRVList = value; OnPropertyChanged(nameof(cmdClearRVList)); } }

        public RMSVoilationViewModel()
        {
            RiskVoilList = new NorenCollection<RedParamItem>();
            cmdClearRVList = new RelayCommand(() => cmdClearRVList_Execute());
        }


        internal void SetHost(RMSVoilationWin host)
        {
            whost = host;
        }

        private void ClearViolations()
        {
            // A return value of 1 is taken as Yes, and any other answer leaves the list untouched.
            int val = UFT_Helper.ShowMessageBox(whost, string.Empty, "Are you sure, do you want to clear violations ?"
              , MsgBoxButtons.Yes_No, IconType.Question, true);
            if (val != 1)
                return;

            // ADMIN and AUDIT users reload every violation by passing an empty order number. Other
            // users reload only the order of the first row, and nothing happens if the list is
            // empty.
            if (NorenStores.userData.UserPrivilege == UserPrev.ADMIN || NorenStores.userData.UserPrivilege == UserPrev.AUDIT)
            {
                LoadViolations(string.Empty);
                return;
            }
            else
            {
                if (RiskVoilList.Count > 0)
                    LoadViolations(RiskVoilList.GetAt(0).strOrdNum);
            }
        }

        internal void LoadViolations(string orderNum)
        {
            // The list is emptied first, so a non-privileged caller with a blank order number gets
            // an empty list and no request is sent.
            RiskVoilList.Clear();
            if (string.IsNullOrWhiteSpace(orderNum) && NorenStores.userData.UserPrivilege != UserPrev.ADMIN
                && NorenStores.userData.UserPrivilege != UserPrev.AUDIT) return;

            // The pre-increment makes the tag unique per call. For example, after a second load
            // dataid is 2, so a late reply from the first request, tagged "1", is ignored.
            NorenStores.reqBroker.GetRiskViolation(orderNum, OnRiskViolationResponse, ++dataid);
        }

        private void OnRiskViolationResponse(IExtensible pkt, bool hasmoredata, byte[]? userkey, byte[]? accountid)
        {
            // Invoke is synchronous, so the broker's callback waits until the UI thread has
            // updated the collection.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    if (userkey == null)
                        return;

                    string tempstr = Encoding.ASCII.GetString(userkey);
                    if (tempstr != dataid.ToString())
                        return;

                    // In this code a packet with hasmoredata false is one data row. A call with
                    // hasmoredata true is treated as the end of the data and only refreshes the
                    // list and logs.
                    if (!hasmoredata)
                    {
                        if (pkt == null)
                            return;

                        ByteFields? byteField = pkt as ByteFields;
                        // A row packet must hold exactly three keys: order number, strKidid and a
                        // serialized RedMarginParam. Any other shape is skipped silently.
                        if (byteField == null || byteField.Keys == null || byteField.Keys.Count != 3)
                            return;

                        RedParamItem item = new RedParamItem();
                        RedMarginParam? param = UFT_Convertor.ProtoDeSerializer<RedMarginParam>(byteField.Keys[2], true);
                        if (param == null)
                            return;

                        item._a(param);
                        item.strOrdNum = Encoding.ASCII.GetString(byteField.Keys[0]);
                        item.strKidid = Encoding.ASCII.GetString(byteField.Keys[1]);
                        item.redParam.Margins = param;

                        RiskVoilList.AddNext(item);
                    }
                    else
                    {
                        RiskVoilList.Update();
                        UFT_Helper.ShowLogMessage("All Risk Violations are displayed.", string.Empty, LogMsgType.Info);
                    }
                }
                catch (Exception ex)
                {
                    // Any exception is logged and swallowed, so one bad packet does not stop later
                    // rows.
                    UFT_Helper.LogException(ex);
                }

            });

        }

        private void cmdClearRVList_Execute()
        {
            ClearViolations();
        }
    }
}
