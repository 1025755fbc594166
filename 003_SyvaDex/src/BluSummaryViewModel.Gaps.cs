using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Media;
using SyvaDex.UFT_Stores;

namespace SyvaDex
{
    public sealed partial class BluSummaryViewModel
    {
        /// <summary>
        /// Adds one line to the running totals: quantities, traded amount and value, per side and
        /// per exchange (the first exchange seen is the primary one, any other the secondary).
        /// </summary>
        private void DisplayLinebookInfo(LineBookItem item)
        {
            if (item == null) return;
            AddToSummary(item.TransType, item.ExchSeg, item.Qtytofill, item.TotFillQty, item.PlacedQty, item.UnPlacedQty, item.Unfilledqty, item.TotFillAmt, item.Qtytofill * item.PriceTofill);
            lLineTotalQty += item.Qtytofill;
            lLineTradeQty += item.TotFillQty;
        }

        /// <summary>
        /// Adds one basket to the running totals, as a line.
        /// </summary>
        private void DisplayLinebookInfo(BluBookItem item)
        {
            if (item == null) return;
            AddToSummary(item.TransType, item.ExchSeg, item.Qtytofill, item.TotFillQty, item.PlacedQty, item.UnPlacedQty, item.Unfilledqty, item.TotFillAmt, item.Qtytofill * item.PriceTofill);
            lLineTotalQty += item.Qtytofill;
            lLineTradeQty += item.TotFillQty;
        }

        /// <summary>
        /// Adds one order to the running totals: its quantity is placed, its filled quantity
        /// traded at its fill price.
        /// </summary>
        private void DisplayOrderbookInfo(OrderBookItem item)
        {
            if (item == null) return;
            AddToSummary(item.TransactionType, item.Exchange, item.Quantity, item.FillQty, item.Quantity, 0, item.Quantity - item.FillQty, item.FillQty * item.FillPrice, item.Quantity * item.Price);
        }

        private void AddToSummary(string transType, string exchange, long totalQty, long tradedQty, long placedQty, long unplacedQty, long unfilledQty, double tradeAmt, double value)
        {
            lTotalQty += totalQty;
            lTradeQty += tradedQty;
            lPlacedQty += placedQty;
            lUnPlacedQty += unplacedQty;
            lUnfilledQty += unfilledQty;
            TradeAmt += tradeAmt;
            dTotalValue += value;

            if (transType == CONST.BUY)
            {
                BuyQty += totalQty;
                BuyTrdQty += tradedQty;
                BuyTradeAmt += tradeAmt;
                BuyValue += value;
            }
            else
            {
                SellQty += totalQty;
                SellTrdQty += tradedQty;
                SellTradeAmt += tradeAmt;
                SellValue += value;
            }

            if (PriExch == CONST.SYMBOL_NOEXCH || PriExch == exchange)
            {
                PriExch = exchange;
                PriTrdQty += tradedQty;
                PriTrdAmt += tradeAmt;
            }
            else
            {
                SecExch = exchange;
                SecTrdQty += tradedQty;
                SecTrdAmt += tradeAmt;
            }
        }

        /// <summary>
        /// The colour update after the buy and sell order colours were set: the summary's buy
        /// and sell backgrounds take the customised ones.
        /// </summary>
        private void PerformUpdateActions(string function, object args)
        {
            if (function != FUNCTION_TYPES.FUN_COLOR_CUSTOMIZATION1 || NorenStores.bluColorCustViewModel == null) return;
            Brush buyBack = NorenStores.bluColorCustViewModel.ColorRows.FirstOrDefault(r => r.Kind == ColorCustomize.BuyOrder)?.BackColor;
            Brush sellBack = NorenStores.bluColorCustViewModel.ColorRows.FirstOrDefault(r => r.Kind == ColorCustomize.SellOrder)?.BackColor;
            if (buyBack != null) BlueBack = buyBack;
            if (sellBack != null) RedBack = sellBack;
        }

        /// <summary>
        /// Baskets of the client chosen in the summary window.
        /// </summary>
        private ObservableCollection<BluBookItem> _SummaryBaskets = new ObservableCollection<BluBookItem>();
        public ObservableCollection<BluBookItem> SummaryBaskets { get => _SummaryBaskets; set => SetProperty(ref _SummaryBaskets, value); }

        private string SelectedClient => blu_summary_win?.ClientEditor?.Text?.Trim() ?? string.Empty;

        /// <summary>
        /// The clients the window offers: the accounts of the open baskets, in order.
        /// </summary>
        public void GenerateColumnList()
        {
            if (blu_summary_win == null) return;
            blu_summary_win.ClientCombo.ItemsSource = NorenStores.bluStore?.BasketItems?
                .Where(b => b != null && !string.IsNullOrEmpty(b.AccId))
                .Select(b => b.AccId).Distinct().OrderBy(a => a).ToList();
        }

        /// <summary>
        /// The window title names the chosen client.
        /// </summary>
        public void GenerateHeaders()
        {
            WinTitle = string.IsNullOrEmpty(SelectedClient) ? CONST.SYMBOL_NOVALUE : SelectedClient;
        }

        /// <summary>
        /// The chosen client's open baskets become the summary's source.
        /// </summary>
        public void SetBluSummaryGridSource()
        {
            string client = SelectedClient;
            var baskets = NorenStores.bluStore?.BasketItems?.Where(b => b != null && b.AccId == client);
            SummaryBaskets = baskets == null ? new ObservableCollection<BluBookItem>() : new ObservableCollection<BluBookItem>(baskets);
        }

        /// <summary>
        /// The chosen client's baskets are summed up.
        /// </summary>
        public void GroupRows()
        {
            HandleLineOrderItemSelection(SummaryBaskets);
        }

        /// <summary>
        /// The summary tile takes the colour of the sides present.
        /// </summary>
        public void BluSummaryTile()
        {
            GetScripTransTypeColor(SummaryBaskets.Any(b => b.TransType == CONST.BUY), SummaryBaskets.Any(b => b.TransType == CONST.SELL));
        }

        /// <summary>
        /// A properties tab for the new summary.
        /// </summary>
        public void InitializeBlueSummary()
        {
            LoadTabProp();
        }

        /// <summary>
        /// The buy and sell colour rules of the summary.
        /// </summary>
        public void FormatConditionRule()
        {
            PerformUserColorCustomization();
        }
    }
}
