/*
 * Pipeline step that sends an add-holdings message through the view model it was given, then hands
 * the recorded reason to the base handler.
 */
using SyreVex;

namespace SyvaDex
{
    public class TaskSendAddHoldings : BaseHandler
    {
        private OmsProtos.AddHoldings dataAddItem;
        private object dataVModel;
        private string taskReason;
        private bool isHolding;
        public TaskSendAddHoldings(BaseHandler handler) : base(handler)
        {
        }

        public TaskSendAddHoldings(OmsProtos.AddHoldings AddData, object vmData, bool isbtst = false)
        {
            dataAddItem = AddData;
            dataVModel = vmData;
            isHolding = isbtst;
        }

        public override void Handle(object Data)
        {
            taskReason = Data as string;
            if (dataAddItem is not null && dataVModel is not null)
            {
                // The isbtst flag selects the T1 view model type; a view model of the other type
                // makes the cast throw InvalidCastException.
                if (isHolding)
                {
                    ((AddT1HoldingsViewModel)dataVModel).SendAddHoldings(dataAddItem);
                }
                else
                {
                    ((AddHoldingsViewModel)dataVModel).SendAddHoldings(dataAddItem);
                }
                // Reached only when both message and view model are present; otherwise the step
                // ends without passing the reason on.
                TaskComplete();
            }
        }
        public void TaskComplete()
        {
            base.Handle(taskReason);
        }
    }
}
