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
using UFTConstants;


namespace SyvaDex;

public sealed partial class AlgoAveragingOE : WindowBase
{
    public AlgoAveragingViewModel m_Vm;
    private ScripPeakViewer scripPeakViewer;

    public AlgoAveragingOE()
    {
        InitializeComponent();

        // The field is still null on every construction, so each window gets its own view model.
        if (m_Vm == null)
        {
            m_Vm = new AlgoAveragingViewModel();
        }
        DataContext = m_Vm;
        ScripPeakViewer = new ScripPeakViewer(this);
        this.pnl_ScripPeak.Children.Add(this.ScripPeakViewer);
        m_Vm.eca(this);
        m_Vm.IsBuy = true;
        m_Vm.Symbol = "NIFTY";

        this.alg_quantity.Focus();
        m_ScripSearchbox.mpu(NorenStores.scripsDb);
        m_ScripSearchbox.mle(m_Vm.dzp);
        m_ScripSearchbox.mlo();
        m_ScripSearchbox.mle(new List<string>() { "NSE" });

        //For Algo Client
        m_Client_SearchBox.mpu(NorenStores.clientsDb);
        m_Client_SearchBox.mjo(m_Vm.ecc);
    }
    public ScripPeakViewer ScripPeakViewer { get => scripPeakViewer; set => scripPeakViewer = value; }
    public static string RoleKey => "TradeAlgoAtAverage";



    public override void OnShowWindow(object[] args)
    {
        base.OnShowWindow(args);

        if (args == null || (args != null && args.Length == 0)) return;

        // A null first argument is replaced by a market watch item. If that also yields null, the
        // final null branch handles it.
        if (args[0] == null)
        {
            args[0] = UFT_Helper.GetSelMwItem(false);
        }
        if (args[0] is UFT_Stores.MarketWatchItem item)
        {
            if (args.Length > 1)
            {
                string sArg = args[1].ToString();
                // Only the exact strings "BUY" and "SELL" change the side. Any other value keeps
                // the side set in the constructor, which is buy.
                if (sArg == "BUY")
                {
                    m_Vm.eca("Buy", true);
                }
                else if (sArg == "SELL")
                {
                    m_Vm.eca("Sell", true);
                }
            }
            if (item != null)
            {
                m_Vm.eca(item, true, 0d);
            }
            else
            {
                m_Vm.eca(xf.No);
            }
        }
        else if (args[0] is AlgoOrderBookItem)
        {
            // An order book entry needs at least three arguments: the item, an exchange string and
            // a bool modify flag. With fewer, the window is left as it was.
            if (args.Length > 2)
            {
                var oExc = args[1].ToString();
                var bIsModify = (bool)args[2];
                m_Vm.eca((string)oExc, false);
                m_Vm.eca((AlgoOrderBookItem)args[0], bIsModify);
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
                    m_Vm.eca("Buy", true);
                }
                else if (sArg == "SELL")
                {
                    m_Vm.eca("Sell", true);
                }
            }
            m_Vm.eca((UFT_Stores.MarketWatchItem)null, true, 0d);
            m_Vm.eca(xf.No);
        }
    }

    private void cmb_OrdType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (this.cmb_OrdType.SelectedItem == null) return;

        // Matched on the selected item's text. Only "LIMIT" takes the Yes path; every other order
        // type takes No.
        if (this.cmb_OrdType.SelectedItem.ToString() == "LIMIT")
        {
            m_Vm.ecb(xf.Yes);
        }
        else
        {
            m_Vm.ecb(xf.No);
        }
    }

    private void cmbExch_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        string sExch = string.Empty;
        // A cleared exchange selection leaves the scrip search filter unchanged.
        if (cmbExch.SelectedItem == null) return;
        sExch = cmbExch.SelectedItem.ToString();
        m_ScripSearchbox.mlj(sExch);
    }

    private void WindowBase_MouseDown(object sender, MouseButtonEventArgs e)
    {
        // DragMove throws InvalidOperationException unless the left button is down. This check
        // lets middle and other buttons through, so the empty catch absorbs that exception.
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
