/*
 * Hosts the order entry window. The constructor binds to a view model taken from NorenStores, adds
 * a ScripPeakViewer to stkView, and then hands itself to that view model, whose commands call back
 * into this window. LoadControl keeps a single control in ctrlHost. The two radio handlers switch
 * the current child view model between its two market watch items.
 */
using System.Windows.Controls;
using System.Windows.Input;
using SyreVex;
using SyvaDex.UFT_Stores;

namespace SyvaDex;

/// <summary>
/// Interaction logic for OrderEntryWindow.xaml
/// </summary>
public sealed partial class OrderEntryWindow : WindowBase
{
    ScripPeakViewer mviewerCtrl;

    public OrderEntryWindow(MilaBex.NorenConstants.TransType ttype)
    {
        InitializeComponent();
        DataContext = ViewModel;
        SetMViewerCtrl(new ScripPeakViewer(this));
        stkView.Children.Add(GetMViewerCtrl());
        // Runs last so the viewer control already exists when the view model's depth command
        // reaches it.
        ViewModel.InitWindow(this);
    }

    public OrderEntryWindowViewModel ViewModel
    {
        get { return NorenStores.orderEntryWindowViewModel; }
    }

    public ScripPeakViewer GetMViewerCtrl()
    {
        return this.mviewerCtrl;
    }

    public void SetMViewerCtrl(ScripPeakViewer value)
    {
        this.mviewerCtrl = value;
    }

    protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
    {
        base.OnClosing(e);
    }

    public void LoadControl(UserControl uControl)
    {
        // Reloading the control already shown returns early, so that control is not removed and
        // added again.
        if (ctrlHost.Children.Count > 0 && ctrlHost.Children[0] == uControl)
        {
            return;
        }
        ctrlHost.Children.Clear();
        ctrlHost.Children.Add(uControl);
    }

    private void gridTitle_MouseDown(object sender, MouseButtonEventArgs e)
    {
        if (e.RightButton == MouseButtonState.Pressed)
        {
            return;
        }
        try
        {
            // WPF's DragMove throws unless the left button is down, and the empty catch ignores
            // that.
            DragMove();
        }
        catch { }
    }

    private void rbMktOrders_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        // ShowNearbyShift sets this flag while it checks this radio button itself, so that check
        // does not also switch the scrip.
        if (OrderEntryWindowViewModel.bDoNotChangeExchg)
            return;

        if (ViewModel.CurrentViewModel == null)
            return;

        ViewModel.CurrentViewModel.ChangeScrip(ViewModel.CurrentViewModel.mwItem1);
    }

    private void rbSLOrders_Checked(object sender, System.Windows.RoutedEventArgs e)
    {
        if (ViewModel.CurrentViewModel == null)
            return;

        ViewModel.CurrentViewModel.ChangeScrip(ViewModel.CurrentViewModel.mwItem2);
    }
}
