/*
 * Code-behind for an averaging algo order entry window. It wires up its view model, the scrip and
 * client search boxes and the peak viewer, then fills the form from the arguments OnShowWindow
 * receives. A market watch row (or the selected one when none is passed) starts a new buy or sell
 * entry. An algo order book row reopens an existing order, with the third argument passed on as
 * the modify flag. The combo handlers set the header and narrow the scrip search by exchange.
 */
using SyvaDex.CustomControls;
using DevExpress.Xpf.Grid;
using DevExpress.Xpf.LayoutControl;
using MilaBex;
using NorenBluApi;
using SyreVex;
using NorenRTD;
using OmsProtos;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using static SyvaDex.UFTConstants;


namespace SyvaDex;

public sealed partial class AlgoAveragingOE : WindowBase
{
    public AlgoAveragingViewModel m_Vm;
    private ScripPeakViewer scripPeakViewer;

    public AlgoAveragingOE()
    {
        InitializeComponent();

        if (m_Vm == null)
        {
            m_Vm = new AlgoAveragingViewModel();
        }
        DataContext = m_Vm;
        ScripPeakViewer = new ScripPeakViewer(this);
        this.pnl_ScripPeak.Children.Add(this.ScripPeakViewer);
        m_Vm.SetOrderEntryObj(this);
        // Defaults to a buy on NIFTY. Scrip search results go to LoadMWStocks, and a change in the
        // client box calls ClearTextBoxWhenClose.
        m_Vm.IsBuy = true;
        m_Vm.Symbol = "NIFTY";

        this.tbQty.Focus();
        m_ScripSearchbox.SetOkName(NorenStores.scripsDb);
        m_ScripSearchbox.SetExchangeFilter(m_Vm.EnabledExch);
        m_ScripSearchbox.SearchText(true);
        m_ScripSearchbox.Callback(m_Vm.LoadMWStocks);

        //For Algo Client
        m_Client_SearchBox.SetOkName(NorenStores.clientsDb);
        m_Client_SearchBox.RegisterValueChangedAction(m_Vm.ClearTextBoxWhenClose);
        // The ribbon opens the entry with no arguments, which OnShowWindow leaves as it is: it starts as a new
        // averaging buy, as OnShowWindow's "BUY" sets it, whose name the algo permission check looks up.
        m_Vm.clearUIwrtSpos("Buy", true);
    }
    public ScripPeakViewer ScripPeakViewer { get => scripPeakViewer; set => scripPeakViewer = value; }
    public static string RoleKey => "TradeAlgoAtAverage";



    public override void OnShowWindow(object[] args)
    {
        base.OnShowWindow(args);

        if (args == null || (args != null && args.Length == 0)) return;

        // A null first argument is replaced with the selected market watch row. If none is
        // selected it stays null and falls through to the last branch.
        if (args[0] == null)
        {
            args[0] = UFT_Helper.GetSelMwItem(false);
        }
        if (args[0] is UFT_Stores.MarketWatchItem item)
        {
            // A second argument of BUY or SELL sets the side. Any other text leaves the side as it
            // was.
            if (args.Length > 1)
            {
                string sArg = args[1].ToString();
                if (sArg == "BUY")
                {
                    m_Vm.clearUIwrtSpos("Buy", true);
                }
                else if (sArg == "SELL")
                {
                    m_Vm.clearUIwrtSpos("Sell", true);
                }
            }
            if (item != null)
            {
                m_Vm.AfterSelectionChange(item, true);
            }
            else
            {
                m_Vm.ClearUI(xf.Sell);
            }
        }
        else if (args[0] is AlgoOrderBookItem)
        {
            // Needs at least three arguments: the order row, a side string passed straight to
            // clearUIwrtSpos, and a bool cast from the third, which throws if it is not a bool.
            // With fewer arguments nothing changes.
            if (args.Length > 2)
            {
                var oExc = args[1].ToString();
                var bIsModify = (bool)args[2];
                m_Vm.clearUIwrtSpos((string)oExc, false);
                m_Vm.OnEditSymbolClick((AlgoOrderBookItem)args[0], bIsModify);
                this.alg_ClientCode.Focus();
            }

        }
        else if (args[0] == null)
        {
            if (args.Length > 1)
            {
                string sArg = args[1].ToString();
                if (sArg == "BUY")
                {
                    m_Vm.clearUIwrtSpos("Buy", true);
                }
                else if (sArg == "SELL")
                {
                    m_Vm.clearUIwrtSpos("Sell", true);
                }
            }
            // With no row at all, the selection is cleared and the form is reset.
            m_Vm.AfterSelectionChange((UFT_Stores.MarketWatchItem)null, true);
            m_Vm.ClearUI(xf.Sell);
        }
    }

    private void cmb_OrdType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (this.cmb_OrdType.SelectedItem == null) return;

        // LIMIT sets the header with the buy setting, and every other order type with the sell
        // setting.
        if (this.cmb_OrdType.SelectedItem.ToString() == "LIMIT")
        {
            m_Vm.SetDefaultHeaderByColor(xf.Buy);
        }
        else
        {
            m_Vm.SetDefaultHeaderByColor(xf.Sell);
        }
    }

    private void cmbExch_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        string sExch = string.Empty;
        if (cmbExch.SelectedItem == null) return;
        sExch = cmbExch.SelectedItem.ToString();
        m_ScripSearchbox.SetExchangeFilter(sExch);
    }

    /// <summary>
    /// Dragging is skipped while the right button is down. DragMove throws when the left button is
    /// not pressed, and the empty catch absorbs that.
    /// </summary>
    private void WindowBase_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.RightButton != MouseButtonState.Pressed)
        {
            try
            {
                DragMove();
            }
            catch { }
        }
    }
}
