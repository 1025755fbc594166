/*
 * Pipeline step that reloads the holdings view model for the one account and scrip named by an
 * add-holdings message. The constructor copies the account and scrip key. Handle resets the
 * holdings store and adds that entry, and the reason is handed to the base handler only when
 * TaskComplete is called.
 */
using SyreVex;

namespace SyvaDex
{
    public class TaskGetHoldings : BaseHandler
    {
        public TaskGetHoldings(BaseHandler handler) : base(handler)
        {
        }

        private string strAcctId;
        private string strSegment;
        private string strScripToken;
        private string strExchsegment;
        private string strExchtoken;
        private string taskReason;

        /// <summary>
        /// isbtst picks the Btstholdings block over Holdings. For the Security segment the scrip is
        /// keyed by ScripUniqKey, otherwise by the first exchange segment and first token only. A
        /// null message or block leaves strAcctId null.
        /// </summary>
        public TaskGetHoldings(OmsProtos.AddHoldings AddData, bool isbtst = false)
        {
            if (isbtst)
            {
                if (AddData is not null && AddData.Btstholdings is not null)
                {
                    strAcctId = AddData.Btstholdings.AcctId;
                    if (AddData.Segment == "Security")
                    {
                        strSegment = AddData.Segment;
                        strScripToken = AddData.ScripUniqKey;
                    }
                    else
                    {
                        strExchsegment = AddData.Btstholdings.ExchSegs[0];
                        strExchtoken = AddData.Btstholdings.Tokens[0];
                    }
                }
            }
            else if (AddData is not null && AddData.Holdings is not null)
            {
                strAcctId = AddData.Holdings.AcctId;
                if (AddData.Segment == "Security")
                {
                    strSegment = AddData.Segment;
                    strScripToken = AddData.ScripUniqKey;
                }
                else
                {
                    strExchsegment = AddData.Holdings.ExchSegs[0];
                    strExchtoken = AddData.Holdings.Tokens[0];
                }
            }
        }

        public override void Handle(object Data)
        {
            taskReason = Data as string;
            // With no account id, as after a null message, Handle only records the reason.
            if (strAcctId is not null)
            {
                NorenStores.redHoldingsViewModel.ResetHoldingStore();
                NorenStores.redHoldingsViewModel.AddHoldingStore(strAcctId, strSegment, strScripToken, strExchsegment, strExchtoken);
            }
        }

        public void TaskComplete()
        {
            base.Handle(taskReason);
        }
    }
}
