/*
 * Dock window code-behind that hosts the chart. It owns a ChartDataViewModel as its DataContext,
 * forwards the symbol and the loaded chart control to it, and on close tells it to close and
 * reset. Double-clicking a data point opens the PriceWatch view with that point's price.
 */
using System.Windows;
using System.Windows.Controls;
using DevExpress.Xpf.Bars;
using SyreVex;
using DevExpress.Xpf.Docking;
using System.Windows.Input;
using DevExpress.Xpf.Charts;

namespace SolriLia
{
    /// <summary>
    /// Interaction logic for NorenChartControl.xaml
    /// </summary>
    public partial class NorenChartControl : UFT_DockWindow
    {
        public int iChartId = 0;
        public ChartDataViewModel chartDataViewModel;
        public NorenChartControl()
        {
            InitializeComponent();
            chartDataViewModel = new ChartDataViewModel();
            this.DataContext = chartDataViewModel;
            chartDataViewModel.SetTargetWin(this);
        }
        public void SetSymbol(string symbol)
        {
            chartDataViewModel.SetSymbol(symbol);
        }
        private void stockChartControlMouseDoubleClick(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            PluginParameters parms;
            string symbol2getdata;
            ChartControl ccontrol = (sender as ChartControl);
            symbol2getdata = chartDataViewModel.symbol;
            var hitInfo = ccontrol.CalcHitInfo(e.GetPosition(ccontrol));
            // Only points whose Tag has exact type ChartData count; derived types and other hits
            // do nothing.
            if (hitInfo.InSeriesPoint && hitInfo.SeriesPoint.Tag.GetType() == typeof(ChartData) )
            {
                ChartData mydata = (hitInfo.SeriesPoint.Tag as ChartData);
                if (mydata != null)
                {
                    parms = new PluginParameters();
                    parms.Add("SYMBOL", symbol2getdata);
                    parms.Add("PRICE", mydata.Price);
                    // ADDTOCUR is false only for a single click with Shift as the sole modifier;
                    // otherwise it is true.
                    if (e.ClickCount == 1 && Keyboard.Modifiers == ModifierKeys.Shift)
                    {
                        parms.Add("ADDTOCUR", false);
                    } else
                    {
                        parms.Add("ADDTOCUR", true);
                    }
                    AppState.UftActions.RequestNavigate("üReg_c1c68a48", "PriceWatch", parms);
                }
            }
        }

        public override void OnDockWindowClose()
        {
            if (chartDataViewModel != null)
            {
                chartDataViewModel.OnClose(null);
                chartDataViewModel.ResetWindow();
            }
            // Frees this chart's caption number for the next chart. The instance counter used for
            // layout IDs is left unchanged.
            NorenChart.iChartCount--;
            base.OnDockWindowClose();
        }

        private void stockChartControlLoaded(object sender, RoutedEventArgs e)
        {
            chartDataViewModel?.StockChartViewLoaded(this.chartControl);
        }
    }
}
