/*
 * Blocks or unblocks cash on a bank account through the request broker and shows the account's
 * available cash. RefreshAvailableCash reads the account from the window's selector, bumps a
 * request counter and sends the query. ShowAvailableCash accepts only the reply tagged with the
 * latest counter. The block and unblock commands both go through BlockFund(bool), which validates
 * the typed amount, builds a Limits message with a signed amount and sends it. ProcessBlockReply
 * reports the outcome and refreshes on success. PageLoad must have set win before any of this
 * runs.
 */
using System.Collections.ObjectModel;
using ProtoBuf;
using SyreVex;
using OmsProtos;
using System;
using System.Text;
using MilaBex;
using static MilaBex.NorenConstants;
using System.Windows;

namespace SyvaDex
{
    public sealed class BlockFundsWinVM : BaseWinViewModel
    {
        private string _accid;
        public BlockFundsWin win;
        private double _dAvailCash;
        private string _sAvailCash;
        private string _sCashTxt;

        /// <summary>
        /// Holds the last amount parsed from sCashTxt by BlockFund.
        /// </summary>
        public double dCashToBlock;
        /// <summary>
        /// Counts availability queries; only a reply carrying the current value is shown.
        /// </summary>
        public int iRequestId;

        private RelayCommand _Block;
        private RelayCommand _Unblcok;

        public BlockFundsWinVM()
        {
            cmdBlock = new RelayCommand(BlockFund);
            cmdUnblock = new RelayCommand(UnBlockFund);
        }
        /// <summary>
        /// Like the other properties here, it raises PropertyChanged only when the value actually
        /// changes.
        /// </summary>
        public string SelectedAcc
        {
            get => _accid;
            set
            {
                if (String.Equals(_accid, value))
                    return;
                _accid = value;

                RaisePropertyChanged(nameof(SelectedAcc));
            }
        }
        public double dAvailCash
        {
            get => _dAvailCash;
            set
            {
                if (_dAvailCash == value)
                    return;

                _dAvailCash = value;
                RaisePropertyChanged(nameof(dAvailCash));
            }
        }

        public string sAvailCash
        {
            get => _sAvailCash;
            set
            {
                if (string.Equals(_sAvailCash, value))
                    return;
                _sAvailCash = value;
                RaisePropertyChanged(nameof(sAvailCash));
            }
        }

        public string sCashTxt
        {
            get => _sCashTxt;
            set
            {
                if (String.Equals(_sCashTxt, value))
                    return;
                _sCashTxt = value;
                RaisePropertyChanged(nameof(sCashTxt));
            }
        }
        public RelayCommand cmdBlock
        {
            get => _Block;
            set
            {
                if (Object.Equals(_Block, value))
                    return;
                _Block = value;
                RaisePropertyChanged(nameof(cmdBlock));
            }
        }
        public RelayCommand cmdUnblock
        {
            get => _Unblcok;
            set
            {
                if (Object.Equals(_Unblcok, value))
                    return;
                _Unblcok = value;
                RaisePropertyChanged(nameof(cmdUnblock));
            }
        }

        /// <summary>
        /// Asks the entity store again on every read, not from a cached list.
        /// </summary>
        public ObservableCollection<string> EnabledAccounts => NorenStores.entityStore.GetActiveAccounts();        

        internal void PageLoad(BlockFundsWin win)
        {
            this.win = win;
        }

        private void BlockFund(bool decideBlockOrUnblock)
        {
            // Blocking is checked against dAvailCash, the last fetched balance, so it is only as
            // current as the latest refresh. For example, with 500.00 available, entering 600 is
            // refused.
            dCashToBlock = UFT_Convertor.GetDoubleValue(sCashTxt);

            if (decideBlockOrUnblock)
            {
                if (dCashToBlock > dAvailCash)
                {
                    UFT_Helper.ShowMessageBox(win, "Block Cash", "Cannot Block. Required Cash Value exceeds Available Cash.", IconType.Error);
                    win.edBlocking.Focus();
                    return;
                }
            }
            // Applies to both directions: zero, negatives and amounts above 999999999999.9999 are
            // rejected before any request is built.
            if (dCashToBlock <= 0 || dCashToBlock > 999999999999.9999)
            {
                UFT_Helper.ShowMessageBox(win, "Block Cash", "Cash Value supported range: 0 to 99999999999.", IconType.Error);
                win.edBlocking.Focus();
                return;
            }

            Int64 lEpoch = 0;
            Int64 lNanoSec = 0;

            // Epoch seconds become the message's NorenTimeStamp.
            lEpoch = DateTimeOffset.Now.ToUnixTimeSeconds();
            lNanoSec = DateTimeOffset.Now.ToUnixTimeMilliseconds();
            lNanoSec = Int64.Parse(lNanoSec.ToString().Substring(lEpoch.ToString().Length)) * 1000000;

            var limitToBlock = new Limits();
            limitToBlock.EntityId = "BANK:" + SelectedAcc;
            limitToBlock.NorenTimeStamp = (UInt64)lEpoch;
            string sReqType = "BlockAmt";

            // Blocking sends the amount negated and unblocking sends it positive, both scaled by a
            // factor of 100u into paisa.
            if (decideBlockOrUnblock)
                limitToBlock.BlockAmt = -PriceConvertor.lConvertRupeesToPaisa(dCashToBlock, 100u);
            else
            {
                sReqType = "UnBlockAmt";
                limitToBlock.BlockAmt = PriceConvertor.lConvertRupeesToPaisa(dCashToBlock, 100u);
            }

            // The reply comes back through ProcessBlockReply, with sReqType naming the operation.
            ReqBroker.ReqBlockUnBblockFund(ProcessBlockReply, limitToBlock, sReqType, true);
        }

        public void ProcessBlockReply(IExtensible ProtoObject, bool IsError, byte[] transBytes, byte[] reqBytes)
        {
            // The work is marshalled onto the UI thread because it shows message boxes and updates
            // bound properties.
            Application.Current.Dispatcher.Invoke(() =>
            {
                try
                {
                    // A null reply, an error reply or any exception inside the handler ends it
                    // with nothing shown.
                    if (ProtoObject == null)
                        return;

                    var returnData = ProtoObject as Ack;
                    string sMsg = string.Empty;

                    if (!IsError)
                    {
                        if (transBytes != null)
                            sMsg = Encoding.ASCII.GetString(transBytes);

                        // Only the exact status "Successful" counts as success; any other status
                        // shows a failure box and logs RejReason.
                        if (returnData.ReqStatus == "Successful")
                        {
                            UFT_Helper.ShowMessageBox(win, "", $"{sMsg} Success!!", IconType.Info);
                            RefreshAvailableCash();
                        }
                        else
                        {
                            UFT_Helper.ShowMessageBox(win, "Request Failed", $"{sMsg} Failed", IconType.Error);
                            UFT_Helper.ShowLogMessage(returnData.RejReason, "Response", LogMsgType.Critical);
                        }
                    }
                }
                catch { }
            });
        }

        internal void RefreshAvailableCash()
        {
            // Clears the amount box on every refresh, including the one that follows a successful
            // block.
            sCashTxt = string.Empty;

            string id = string.Empty;
            EntityType iET = EntityType.BankAcct;
            // The selector fills id by ref; an empty id means no account is chosen, so no query is
            // sent and the old values remain.
            win.eTypesSelector.SelectedEntity(ref iET, ref id);

            if (string.IsNullOrEmpty(id))
            {
                return;
            }
            SelectedAcc = id;

            var bank = new Limits();
            bank.EntityId = "BANK:" + id;

            // For example, two quick refreshes send "1" and then "2", and a late reply tagged "1"
            // is dropped because the counter is already 2.
            ++iRequestId;
            ReqBroker.ReqGetAvailablecash(ShowAvailableCash, bank, iRequestId.ToString(), true);
        }

        private void ShowAvailableCash(IExtensible ProtoObject, bool IsError, byte[] transBytes, byte[] reqBytes)
        {
            Application.Current.Dispatcher.Invoke(() =>
            {
                string ClientId = string.Empty;
                if (transBytes != null)
                    ClientId = Encoding.ASCII.GetString(transBytes);
                // The transBytes of the reply carry the request id as ASCII text, which is parsed
                // and compared with the counter.
                if (UFT_Convertor.GetIntValue(ClientId) != iRequestId)
                    return;

                if (!IsError)
                {
                    var msg = ProtoObject as Limits;

                    if (msg == null)
                        return;
                    // The reply's BlockAmt is treated as the available amount in paisa and divided
                    // by the 100u factor, so 123456 shows as "1234.56".
                    dAvailCash = PriceConvertor.dConvertPaisaToRupees(msg.BlockAmt, 100u);
                    sAvailCash = dAvailCash.ToString("0.00");
                }
            });
        }

        /// <summary>
        /// Parameterless wrapper for the Block command; it runs the path with the available-cash
        /// check.
        /// </summary>
        private void BlockFund()
        {
            BlockFund(true);
        }

        /// <summary>
        /// Parameterless wrapper for the Unblock command; it skips the available-cash check but
        /// keeps the range check.
        /// </summary>
        private void UnBlockFund()
        {
            BlockFund(false);
        }
    }
}
