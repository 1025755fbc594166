/*
 * Code-behind for the IPO upload dialog. It binds to the single AddIPOIssueViewModel kept in
 * NorenReportPluginStore.viewCreateIPO, so every opening of the window shares that state. It
 * passes combo selections to the view model, which reloads the symbols, the symbol details or the
 * category details.
 */
using SyreVex;
using OmsProtos;
using System.Windows;
using System.Windows.Controls;

namespace NorenReportPlugin;

public partial class AddIPOIssueWin : WindowBase, System.Windows.Markup.IComponentConnector
{
    AddIPOIssueViewModel _addIpoIssueViewModel;

    public AddIPOIssueWin()
    {
        InitializeComponent();
        // The model is created once and then reused. SetTargetWin points the shared model at the
        // newest window.
        if (NorenReportPluginStore.viewCreateIPO == null)
            NorenReportPluginStore.viewCreateIPO = new AddIPOIssueViewModel();
        _addIpoIssueViewModel = NorenReportPluginStore.viewCreateIPO;
        DataContext = _addIpoIssueViewModel;
        _addIpoIssueViewModel.SetTargetWin(this);
    }

    private void Exchange_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (exchangeCombo.SelectedItem == null)
            return;
        string exchange = exchangeCombo.SelectedItem.ToString();
        // Changing the exchange reloads the symbol list, and the reload selects its first entry.
        _addIpoIssueViewModel.LoadSymbols(exchange);
    }

    private void Symbol_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if (symbolCombo.SelectedItem == null)
            return;
        string sym = symbolCombo.SelectedItem.ToString();
        _addIpoIssueViewModel.LoadSymbolsDetails(sym);
    }

    private void Category_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        if(categoryCombo.SelectedItem == null)
            return;
        
        string category = categoryCombo.SelectedItem.ToString();
        // Category details need a selected symbol.
        if (symbolCombo.SelectedItem == null)
            return;
        string sym = symbolCombo.SelectedItem.ToString();
        _addIpoIssueViewModel.LoadCategoryDetails(category, sym);
    }

    public override void OnShowWindow(object[] arrParams)
    {
        base.OnShowWindow(arrParams);
    }
}
