/*
 * Holds the rows of a window that moves aggregated fills to another account or busts them, and
 * sends one broker request for each checked row. AggFillsInfoItem is a bindable aggregated fill
 * that carries its per-exchange fills as AggrExchFillitem rows, and each property setter raises a
 * change notice only when the value really changes. The owning window must call SetOwnerWindow
 * before any send, because the send path reads the client search box and shows its messages
 * through that window. LoadFillsList swaps in the rows, and the commands either toggle CheckState
 * or start SendModifyOrBustRequest. OnReceiveResponse counts replies against the sent count and
 * requests a fresh aggregated fills list once the last reply arrives.
 */
using System.Collections.ObjectModel;
using System.Windows;
using MilaBex;
using SyreVex;
using NorenBluApi;
using NorenRTD;
using OmsProtos;
using ProtoBuf;
using SyvaDex;

namespace SyvaDex
{
    /// <summary>
    /// One aggregated fill row in the grid. The grid's first column toggles CheckState, and
    /// SendModifyOrBustRequest sends only the rows that are checked.
    /// </summary>
    public sealed class AggFillsInfoItem : ObservableObject
    {
        public AggFillsInfoItem() { }

        private string m_BluOrdId;
        public string BluOrdId { get => m_BluOrdId; set { if (string.Equals(m_BluOrdId, value, StringComparison.Ordinal)) return; m_BluOrdId = value; OnPropertyChanged(nameof(BluOrdId)); } }

        private string m_AcctId;
        public string AcctId { get => m_AcctId; set { if (string.Equals(m_AcctId, value, StringComparison.Ordinal)) return; m_AcctId = value; OnPropertyChanged(nameof(AcctId)); } }

        private string m_FillId;
        public string FillId { get => m_FillId; set { if (string.Equals(m_FillId, value, StringComparison.Ordinal)) return; m_FillId = value; OnPropertyChanged(nameof(FillId)); } } 
        
        private string m_AggrFillTime;
        public string AggrFillTime { get => m_AggrFillTime; set { if (string.Equals(m_AggrFillTime, value, StringComparison.Ordinal)) return; m_AggrFillTime = value; OnPropertyChanged(nameof(AggrFillTime)); } }

        private string m_AggrFillExch;
        public string AggrFillExch { get => m_AggrFillExch; set { if (string.Equals(m_AggrFillExch, value, StringComparison.Ordinal)) return; m_AggrFillExch = value; OnPropertyChanged(nameof(AggrFillExch)); } }

        private long m_AggrFillQty;
        public long AggrFillQty { get => m_AggrFillQty; set { if (m_AggrFillQty == value) return; m_AggrFillQty = value; OnPropertyChanged(nameof(AggrFillQty)); } }

        private double m_AggrFillAmt;
        public double AggrFillAmt { get => m_AggrFillAmt; set { if (m_AggrFillAmt == value) return; m_AggrFillAmt = value; OnPropertyChanged(nameof(AggrFillAmt)); } }

        private double m_AggrFillAvgPrice;
        public double AggrFillAvgPrice { get => m_AggrFillAvgPrice; set { if (m_AggrFillAvgPrice == value) return; m_AggrFillAvgPrice = value; OnPropertyChanged(nameof(AggrFillAvgPrice)); } }

        /// <summary>
        /// Starts true, so every loaded row is selected for sending until the user unchecks it.
        /// </summary>
        private bool m_Checkstate = true;
        public bool CheckState { get => m_Checkstate; set { if (m_Checkstate == value) return; m_Checkstate = value; OnPropertyChanged(nameof(CheckState)); } }

        private string m_TransType;
        public string TransType { get => m_TransType; set { if (string.Equals(m_TransType, value, StringComparison.Ordinal)) return; m_TransType = value; OnPropertyChanged(nameof(TransType)); } }

        /// <summary>
        /// Starts as an empty string rather than null, unlike the field of the same name on
        /// AggrExchFillitem.
        /// </summary>
        private string m_TrdBustInd = string.Empty;
        public string TrdBustInd { get => m_TrdBustInd; set { if (string.Equals(m_TrdBustInd, value, StringComparison.Ordinal)) return; m_TrdBustInd = value; OnPropertyChanged(nameof(TrdBustInd)); } }

        /// <summary>
        /// Each row gets its own empty list, so bindings to the nested per-exchange fills see null
        /// only if a caller assigns null.
        /// </summary>
        private ObservableCollection<AggrExchFillitem> m_AggrExchFillsList = new ObservableCollection<AggrExchFillitem>();
        public ObservableCollection<AggrExchFillitem> AggrExchFillsList { get => m_AggrExchFillsList; set { if (Object.Equals(m_AggrExchFillsList, value)) return; m_AggrExchFillsList = value; OnPropertyChanged(nameof(AggrExchFillsList)); } }
    }

    /// <summary>
    /// One exchange-level fill under an aggregated fill. It only carries values for display, and
    /// the send path in this file never reads it.
    /// </summary>
    public sealed class AggrExchFillitem : ObservableObject
    {
        public AggrExchFillitem() { }

        private string m_NorenOrdNum;
        public string NorenOrdNum { get => m_NorenOrdNum; set { if (string.Equals(m_NorenOrdNum, value, StringComparison.Ordinal)) return; m_NorenOrdNum = value; OnPropertyChanged(nameof(NorenOrdNum)); } }

        private string m_FillId;
        public string FillId { get => m_FillId; set { if (string.Equals(m_FillId, value, StringComparison.Ordinal)) return; m_FillId = value; OnPropertyChanged(nameof(FillId)); } }

        private string m_FillTime;
        public string FillTime { get => m_FillTime; set { if (string.Equals(m_FillTime, value, StringComparison.Ordinal)) return; m_FillTime = value; OnPropertyChanged(nameof(FillTime)); } }

        private long m_FillQty;
        public long FillQty { get => m_FillQty; set { if (m_FillQty == value) return; m_FillQty = value; OnPropertyChanged(nameof(FillQty)); } }

        private double m_FillPrice;
        public double FillPrice { get => m_FillPrice; set { if (m_FillPrice == value) return; m_FillPrice = value; OnPropertyChanged(nameof(FillPrice)); } }

        private long m_TotalFillQty;
        public long TotalFillQty { get => m_TotalFillQty; set { if (m_TotalFillQty == value) return; m_TotalFillQty = value; OnPropertyChanged(nameof(TotalFillQty)); } }

        private double m_TotalFillAmt;
        public double TotalFillAmt { get => m_TotalFillAmt; set { if (m_TotalFillAmt == value) return; m_TotalFillAmt = value; OnPropertyChanged(nameof(TotalFillAmt)); } }

        private string m_TrdBustInd;
        public string TrdBustInd { get => m_TrdBustInd; set { if (string.Equals(m_TrdBustInd, value, StringComparison.Ordinal)) return; m_TrdBustInd = value; OnPropertyChanged(nameof(TrdBustInd)); } }

    }
    public sealed class AggrFillsAccModifyViewModel : BaseWinViewModel
    {

        private ObservableCollection<AggFillsInfoItem> m_FillsModifyList;
        private RelayCommand m_cmdCheckAll;
        private RelayCommand m_cmdUnCheckAll;
        private AggFillsInfoItem m_SelectedItem;
        /// <summary>
        /// These defaults match modify mode. The window rewrites both when it opens in trade bust
        /// mode.
        /// </summary>
        private string m_TitleName = "Modify Aggregated Fills";
        private string m_ButtonContent = "Modify";
        private string m_CurrentAcctId;
        private RelayCommand m_cmdClickModifyBust;
        /// <summary>
        /// Picks the wording of the messages and is passed to the broker with each request, so one
        /// send path serves both bust and account modify.
        /// </summary>
        private bool m_IsTradeBust = false;

        /// <summary>
        /// The commands are created once here. The list stays empty until LoadFillsList supplies
        /// the caller's collection.
        /// </summary>
        public AggrFillsAccModifyViewModel()
        {
            FillsModifyList = new ObservableCollection<AggFillsInfoItem>();

            cmdCheckAll = new RelayCommand(CmdCheckAllExecute);
            cmdUnCheckAll = new RelayCommand(CmdUnCheckAllExecute);
            cmdClickModifyBust = new RelayCommand(CmdClickModifyBustExecute);
        }

        public string TitleName { get => m_TitleName; set { if (string.Equals(m_TitleName, value, StringComparison.Ordinal)) return; m_TitleName = value; OnPropertyChanged(nameof(TitleName)); } }

        public string ButtonContent { get => m_ButtonContent; set { if (string.Equals(m_ButtonContent, value, StringComparison.Ordinal)) return; m_ButtonContent = value; OnPropertyChanged(nameof(ButtonContent)); } }

        public ObservableCollection<AggFillsInfoItem> FillsModifyList
        {
            get => m_FillsModifyList;
            set
            {
                if (Object.Equals(m_FillsModifyList, value)) return;
                m_FillsModifyList = value;
                OnPropertyChanged(nameof(FillsModifyList));
            }
        }

        public RelayCommand cmdUnCheckAll
        {
            get => m_cmdUnCheckAll;
            set
            {
                if (Object.Equals(m_cmdUnCheckAll, value)) return;
                m_cmdUnCheckAll = value;
                OnPropertyChanged(nameof(cmdUnCheckAll));
            }
        }

        public RelayCommand cmdCheckAll
        {
            get => m_cmdCheckAll;
            set
            {
                if (Object.Equals(m_cmdCheckAll, value)) return;
                m_cmdCheckAll = value;
                OnPropertyChanged(nameof(cmdCheckAll));
            }
        }

        public AggFillsInfoItem SelectedItem 
        {
            get => m_SelectedItem;
            set
            {
                if (Object.Equals(m_SelectedItem, value)) return;
                m_SelectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        public string CurrentAcctId { get => m_CurrentAcctId; set { if (string.Equals(m_CurrentAcctId, value, StringComparison.Ordinal)) return; m_CurrentAcctId = value; OnPropertyChanged(nameof(CurrentAcctId)); } }

        public RelayCommand cmdClickModifyBust
        {
            get => m_cmdClickModifyBust;
            set
            {
                if (Object.Equals(m_cmdClickModifyBust, value)) return;
                m_cmdClickModifyBust = value;
                OnPropertyChanged(nameof(cmdClickModifyBust));
            }
        }

        public bool IsTradeBust 
        {
            get => m_IsTradeBust;
            set
            {
                if (m_IsTradeBust == value) return;
                m_IsTradeBust = value;
                OnPropertyChanged(nameof(IsTradeBust));
            }
        }
        /// <summary>
        /// Owning window, used as the parent for message boxes and as the source of the target
        /// account. SetOwnerWindow must run before SendModifyOrBustRequest, which dereferences this
        /// field outside its try block.
        /// </summary>
        public AggrFillsAccountModify m_refSelf;
        public void SetOwnerWindow(AggrFillsAccountModify o) 
        {
            m_refSelf = o;
        }

        /// <summary>
        /// Assigns the caller's collection itself, not a copy, so CheckState changes made here also
        /// show on the caller's items.
        /// </summary>
        public void LoadFillsList(ObservableCollection<AggFillsInfoItem> oAggrFillsModifyList, string sAcctId) 
        {
            CurrentAcctId = sAcctId;
            FillsModifyList = oAggrFillsModifyList;
        }

        /// <summary>
        /// Sets CheckState on every row. Each row raises its own change notice only if its value
        /// differs.
        /// </summary>
        public void SetCheckAll(bool bSelect) 
        {
            foreach (var item in FillsModifyList) 
            {
                item.CheckState = bSelect;
            }
        }
        /// <summary>
        /// Number of requests handed to the broker in the current send. OnReceiveResponse compares
        /// the reply count with it to tell which reply is the last.
        /// </summary>
        public int iRequestSentcount { get => m_iRequestSentcount; set { if (m_iRequestSentcount == value) return; m_iRequestSentcount = value; OnPropertyChanged(nameof(iRequestSentcount)); } }
        private int m_iRequestSentcount = 0;

        public int iResponsecount { get => m_iResponsecount; set { if (m_iResponsecount == value) return; m_iResponsecount = value; OnPropertyChanged(nameof(iResponsecount)); } }
        private int m_iResponsecount = 0;
        /// <summary>
        /// Runs its checks in order and stops at the first that fails: rows exist, a client is
        /// chosen in the search box, and that account passes the restriction check. It then sends
        /// one request for each checked row.
        /// </summary>
        public void SendModifyOrBustRequest() 
        {
            BluAggrFillsInfo oBluFillsInfo;
            string sMsg = string.Empty;

            // Both counters restart at zero on each send.
            iRequestSentcount = 0;
            iResponsecount = 0;

            // An empty list gets an error that names the mode. A list whose rows are all unchecked
            // passes this check and sends nothing.
            if (FillsModifyList.Count == 0) 
            {
                if (IsTradeBust)
                {
                    UFT_Helper.ShowMessageBox(m_refSelf, "Streaming", "No Aggregated Fills to Bust. Kindly check filters ID/FillID.", NorenConstants.IconType.Error);
                }
                else 
                {
                    UFT_Helper.ShowMessageBox(m_refSelf, "Streaming", "No Aggregated Fills to Modify. Kindly check filters ID/FillID.", NorenConstants.IconType.Error);
                }
                return;
            }

            if (!m_refSelf.m_Client_SearchBox.ValidateSelection(m_refSelf)) 
            {
                return;
            }

            string sMessage;
            if (!DataValidator.CheckAccountRestriction(m_refSelf.m_Client_SearchBox.__getSelectedViewId(), out sMessage, true)) 
            {
                return;
            }

            try
            {
                // A single request object is created, and its fields are overwritten for each
                // checked row before it is passed to the broker.
                oBluFillsInfo = new BluAggrFillsInfo();

                foreach (var item in FillsModifyList)
                {
                    if (item.CheckState)
                    {
                        // Converts the row's order id string to an unsigned number for the basket
                        // order id field.
                        oBluFillsInfo.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(item.BluOrdId);
                        oBluFillsInfo.AcctId = m_refSelf.m_Client_SearchBox.__getSelectedViewId();
                        oBluFillsInfo.AggrFillId = item.FillId;
                        oBluFillsInfo.SrcUserId = NorenStores.userData.LoggedInUser;

                        // Rejects moving a fill to the account it already belongs to. The return
                        // ends the whole loop, so earlier rows stay sent and remain counted.
                        // Example: rows A, B and C are checked and B is already on the target
                        // account; A is sent, the count is 1, and C is never sent.
                        if (oBluFillsInfo.AcctId == item.AcctId)
                        {
                            UFT_Helper.ShowMessageBox(m_refSelf, "Streaming", "Can not modify same account for Aggr Fills modification", NorenConstants.IconType.Error);
                            return;
                        }

                        if (IsTradeBust)
                        {
                            sMsg = string.Format("Aggregated Trade Bust request sent : AggrFillId : {0}, Orig Acct : {1},  Mod Acct : {2}", item.FillId, item.AcctId, oBluFillsInfo.AcctId);
                        }
                        else
                        {
                            sMsg = string.Format("Aggregated Modify Account Request sent : AggrFillId : {0}, Orig Acct : {1},  Mod Acct : {2}", item.FillId, item.AcctId, oBluFillsInfo.AcctId);
                        }

                        // Counts only requests that are actually sent, that is, checked rows whose
                        // account differs from the target.
                        iRequestSentcount++;
                        NotifyManager.NotifyLog(sMsg, true);

                        BluOrdBroker.SendAggrFillAccountModify(OnReceiveResponse, oBluFillsInfo, IsTradeBust);
                    }
                }
            }
            catch (Exception e)
            {
                // Any failure while building or sending is logged and swallowed. Requests already
                // sent stay sent, and the counters keep their values.
                UFT_Helper.LogException(e);
            }
        }

        /// <summary>
        /// Broker callback for each request. puBuffer is read as ASCII text that is later parsed as
        /// a basket order id, pbData carries the error code, and non-response messages are ignored.
        /// </summary>
        public void OnReceiveResponse(IExtensible msg, bool isResponseMessage, byte[] puBuffer, byte[] pbData)
        {
            string sMsg = string.Empty;
            if (puBuffer != null)
            {
                sMsg = System.Text.Encoding.ASCII.GetString(puBuffer);
            }
            if (isResponseMessage)
            {
                // Counting runs on the UI dispatcher, so increments from several callbacks are
                // applied one at a time on that thread.
                System.Windows.Application.Current.Dispatcher.Invoke(delegate
                {
                    iResponsecount++;
                    // Only the reply that brings the count level with the sent count acts. With
                    // three requests sent, the first two replies only count, and the third checks
                    // its error code and refreshes. Error codes of the earlier replies are not
                    // checked here.
                    if (iRequestSentcount == iResponsecount)
                    {
                        // On success, requests the aggregated fills of the basket named in this
                        // last reply, so the list reflects the change.
                        if (NorenUtils.CheckForErrCode(pbData, "AggrTrade Modfication request sent"))
                        {
                            BasketOrderParams oBasketParams = new BasketOrderParams();
                            oBasketParams.BasketOrderId = MilaBex.UFT_Convertor.GetULongValue(sMsg);
                            DataValidator.SetTimeStamp(oBasketParams);

                            BluReqBroker.BluGetAggregatedFills(NorenStores.NorenBlu_Handler.FHandle_Blu_LineFills_Request, oBasketParams);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// The command handlers each forward to a single method with no further checks.
        /// </summary>
        private void CmdCheckAllExecute()
        {
            SetCheckAll(true);
        }

        private void CmdUnCheckAllExecute()
        {
            SetCheckAll(false);
        }

        /// <summary>
        /// The Modify or TradeBust button runs the whole send path through this command.
        /// </summary>
        private void CmdClickModifyBustExecute()
        {
            SendModifyOrBustRequest();
        }
    }


}
