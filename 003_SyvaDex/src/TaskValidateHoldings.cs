/*
 * Pipeline step that checks an add-holdings request against the holdings already listed and asks
 * the user before adding more of a scrip the account already holds. Handle builds the account,
 * product and scrip key from the message, converts the product to its display form, and scans the
 * holdings list for rows with the same product and account. On any answer other than 1 it clears
 * the next handler and cancels the chain. It then calls TaskComplete to hand the reason on.
 */
using MilaBex;
using SyreVex;
using SyvaDex.UFT_Stores;
using static MilaBex.NorenConstants;

namespace SyvaDex
{
    public class TaskValidateHoldings : BaseHandler
    {
        private OmsProtos.AddHoldings dataAddItem;
        private string taskReason;
        private bool isBtstHolding;
        public TaskValidateHoldings(BaseHandler handler) : base(handler)
        {
        }

        public TaskValidateHoldings(OmsProtos.AddHoldings AddData, bool isbtst = false)
        {
            dataAddItem = AddData;
            isBtstHolding = isbtst;
        }

        public override void Handle(object Data)
        {
            taskReason = Data as string;
            // A missing message, a missing holdings view model, or a missing Btstholdings or
            // Holdings block for the chosen mode returns without TaskComplete, so the reason is
            // not passed on.
            if (dataAddItem is not null && NorenStores.redHoldingsViewModel is not null)
            {
                if (isBtstHolding && dataAddItem.Btstholdings is null)
                    return;

                if (!isBtstHolding && dataAddItem.Holdings is null)
                    return;

                string strSegment = null, strOldToken = null, strOldSegment = null, strProdType = null, strAcctId = null;
                strSegment = dataAddItem.Segment;
                // Security-segment requests are matched by ScripUniqKey and leave strOldSegment
                // null; other segments use the first exchange segment and first token.
                if (dataAddItem.Segment == "Security")
                {
                    strOldToken = dataAddItem.ScripUniqKey;
                    if (isBtstHolding)
                    {
                        strProdType = dataAddItem.Btstholdings.Product;
                        strAcctId = dataAddItem.Btstholdings.AcctId;
                    }
                    else
                    {
                        strProdType = dataAddItem.Holdings.Product;
                        strAcctId = dataAddItem.Holdings.AcctId;
                    }
                }
                else
                {
                    if (isBtstHolding)
                    {
                        strOldSegment = dataAddItem.Btstholdings.ExchSegs[0];
                        strOldToken = dataAddItem.Btstholdings.Tokens[0];
                        strProdType = dataAddItem.Btstholdings.Product;
                        strAcctId = dataAddItem.Btstholdings.AcctId;
                    }
                    else
                    {
                        strOldSegment = dataAddItem.Holdings.ExchSegs[0];
                        strOldToken = dataAddItem.Holdings.Tokens[0];
                        strProdType = dataAddItem.Holdings.Product;
                        strAcctId = dataAddItem.Holdings.AcctId;
                    }
                }
                // The request's product is converted to display form before it is compared with
                // each row's Product.
                var addedScripProduct = ExchProd_Data.ConvertProduct(strProdType, UFTDataForm.Display);

                foreach (HoldingsItem hdItem in NorenStores.redHoldingsViewModel.HoldingsList)
                {
                    if (addedScripProduct == hdItem.Product && strAcctId == hdItem.AcctId)
                    {
                        var holdingMsg = null as string;
                        var holdingQty = 0.0;
                        var isHolding = false;
                        // BTST requests use the row's T1 quantity and flag, other requests the
                        // plain ones, and the message label follows the same choice.
                        if (isBtstHolding)
                        {
                            holdingMsg = "T1 Holding";
                            holdingQty = hdItem.T1HoldingQty;
                            isHolding = hdItem.IsT1Holding;
                        }
                        else
                        {
                            holdingMsg = "Holding";
                            holdingQty = hdItem.HoldingQty;
                            isHolding = hdItem.IsHolding;
                        }

                        // Security rows match on UniqueKey. A result of 1 continues the scan, so
                        // several matching rows can each prompt in turn.
                        if (isHolding && dataAddItem.Segment == "Security" && strOldToken == hdItem.UniqueKey)
                        {
                            string BuyMsg = $"{strAcctId} already {strSegment} for {strOldToken} in {holdingMsg} with Qty {holdingQty}.\n\nProceed adding more ?";
                            if (UFT_Helper.ShowMessageBox(null, "Buy", BuyMsg, MsgBoxButtons.YESNOCANCEL, IconType.Warning, false, string.Empty) == 1)
                                continue;

                            // nextHandler is cleared before CancelChain, so it is null when
                            // TaskComplete runs after the loop.
                            nextHandler = null;
                            CancelChain();
                            break;
                        }

                        // Other segments match on both exchange segment and token. The label uses
                        // the NSE trading symbol, then the BSE one, then the raw token.
                        if (isHolding && strOldSegment == hdItem.ExchSegs && strOldToken == hdItem.Tokens)
                        {
                            var TradeSymbol = null as string;
                            if (hdItem.NSEmwItem is not null && hdItem.NSEmwItem.ScripInfo is not null)
                                TradeSymbol = hdItem.NSEmwItem.ScripInfo.TradingSymbol;
                            else if (hdItem.BSEmwItem is not null && hdItem.BSEmwItem.ScripInfo is not null)
                                TradeSymbol = hdItem.BSEmwItem.ScripInfo.TradingSymbol;
                            else
                                TradeSymbol = strOldToken;

                            var BuyMsg = $"{strAcctId} already {strOldSegment} for {TradeSymbol} in {holdingMsg} with Qty {holdingQty}.\n\nProceed adding more ?";
                            if (UFT_Helper.ShowMessageBox(null, "Buy", BuyMsg, 
                                    MsgBoxButtons.YESNOCANCEL, IconType.Warning, false, string.Empty) != 1)
                            {
                                nextHandler = null;
                                CancelChain();
                                break;
                            }
                        }
                    }
                }
                // Runs after the scan whether it ended normally or broke out after a cancel.
                TaskComplete();
            }
        }
        public void TaskComplete()
        {
            base.Handle(taskReason);
        }
    }
}
