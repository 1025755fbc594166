using static MilaBex.NorenConstants;
using static SyvaDex.UFTConstants;

namespace SyvaDex
{
    // Members of AlgoAveragingViewModel its window calls and no file holds.
    public sealed partial class AlgoAveragingViewModel
    {
        /// <summary>
        /// Loads an averaging or scalping order of the algo order book for modification (the
        /// book's "OpenTrailingOrder": the row and its side), as the POV entry's OnEditSymbolClick
        /// does: the exchange is blanked, then set, to force a reload; the values the order was
        /// sent with come back from the row (AlgoQuickStore.SetNewOrderBookData); the side sets the
        /// modify mode; a client order reloads its account and participant code, another order
        /// goes to own firm with its account.
        /// </summary>
        public bool OnEditSymbolClick(AlgoOrderBookItem item, bool bIsBuy)
        {
            IsModifyMode = true;
            IsCli = true;
            CurrentScrip = null;
            CurrentObItem = item;
            LoadScripData(item.mwItem, false);
            Exchange = string.Empty;
            AqId = item.OrderNum;
            Exchange = item.Exchange;
            Symbol = item.TradingSymbol;
            selectedTransType = item.TransactionType;
            // Direction before the stop loss: a direction that disallows it clears its box.
            IsDownDirection = item.sDirection == TransactionTypeBuy;
            IsTriggStop = item.bStopTrigg;
            Qty = item.Quantity.ToString();
            AvgQty = item.AvgEntryDiff.ToString();
            SLPrice = item.StopLossPrice.ToString();
            AvgStartPrice = item.AvgStartPrice.ToString();
            IsAtMkt = item.AvgStartPrice == 0;
            AccountId = item.Account;
            StartTime = item.StartDateTime;
            EndTime = item.EndDateTime;
            ClearUI(bIsBuy ? xf.Modify_Buy : xf.Modify_Sell);
            OrderEntryObj.tbBasePrice.Text = item.SliceQty.ToString();
            OrderEntryObj.tbSellPrice.Text = item.dLowPrice.ToString();
            if (item.CustFirm == "C")
            {
                OrderEntryObj.m_Client_SearchBox.SetAccount(item.Account, false, Exchange);
                LoadCustBroker(Exchange, item.Account, item.PCode);
            }
            else
            {
                IsCli = false;
                IsPro = true;
                Exch_Pcode = item.Account;
            }
            SelectedProduct = item.Product;
            OrderEntryObj.txtRemarks.Text = item.OrdRemarks;
            OrderEntryObj.tbQty.Focus();
            return true;
        }
    }
}
