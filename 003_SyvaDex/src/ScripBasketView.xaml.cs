/*
 * Sets up the scrip basket window. The constructor makes a new view model, stores it in the static
 * NorenStores field, binds it and configures the search box. After that, each radio button and
 * combo box handler hands its event to that view model. Because the handlers read the static field
 * at call time, a window opened later replaces the instance that earlier windows' handlers reach.
 */
using System.Windows;
using System.Windows.Controls;
using SyvaDex.CustomControls;

namespace SyvaDex;

public sealed partial class ScripBasketWindow : SyreVex.WindowBase
{
    /// <summary>
    /// Code-behind that forwards every control event to the shared NorenStores.scripBasketViewModel
    /// view model; the handlers hold no state of their own.
    /// </summary>
    public ScripBasketWindow()
    {
        // InitializeComponent must run first because it creates ScripsearchTextBox, which the
        // calls below use.
        this.InitializeComponent();
        // The view model is assigned before DataContext and Set_Host so that both get this new
        // instance rather than one left by an earlier window.
        NorenStores.scripBasketViewModel = new ScripBasketViewModel();
        this.DataContext = NorenStores.scripBasketViewModel;
        NorenStores.scripBasketViewModel.Set_Host(this);
        // The mode is read from the shared setting once, at construction.
        ScripsearchTextBox.SetSearchBoxMode(NorenStores.CurrentSearchScripsMode);
        // The search box is limited to the segment the view model holds once Set_Host has
        // run.
        ScripsearchTextBox.SetExchangeFilter(NorenStores.scripBasketViewModel.SelectedExchange);
        ScripsearchTextBox.SetOkName(NorenStores.scripsDb);
        ScripsearchTextBox.SetBroadSearch(false);
        ScripsearchTextBox.SetBroadSearch(false);
    }
    private void Radio_Buy(object sender, RoutedEventArgs e)
    {
        // Each radio handler passes the view model's whole ScripsList together with its own
        // option.
        NorenStores.scripBasketViewModel.SetBasketOption(NorenStores.scripBasketViewModel.ScripsList, UFTConstants.BasketOption.Buy);
    }
    private void Radio_Sell(object sender, RoutedEventArgs e)
    {
        NorenStores.scripBasketViewModel.SetBasketOption(NorenStores.scripBasketViewModel.ScripsList, UFTConstants.BasketOption.Sell);
    }
    private void Radio_MIS(object sender, RoutedEventArgs e)
    {
        NorenStores.scripBasketViewModel.SetBasketOption(NorenStores.scripBasketViewModel.ScripsList, UFTConstants.BasketOption.MIS);
    }
    private void Radio_TrailingOffsett(object sender, RoutedEventArgs e)
    {
        NorenStores.scripBasketViewModel.SetBasketOption(NorenStores.scripBasketViewModel.ScripsList, UFTConstants.BasketOption.TrailingOffset);
    }
    private void RecentIndex_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // The selection handlers drop sender and event arguments, so no selected value reaches the
        // view model through these calls.
        NorenStores.scripBasketViewModel.OnChangingIndex();
    }
    private void CombinedScripCombobox_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        NorenStores.scripBasketViewModel.OnChangedCombinedScripCombobox();
    }
    private void OrderType_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        NorenStores.scripBasketViewModel.OnChangedOrderType();
    }

}
