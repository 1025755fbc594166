/*
 * Payoff graph window that forwards positions and axis labels to PayOffViewModel;
 * AddScripToPayOffGraph uses the two-argument setdata when isExit is false and the one-argument
 * overload when it is true.
 */
namespace SyvaDex;

public sealed partial class PayOffGraph : WindowBase
{
    public PayOffGraph()
    {
        InitializeComponent();

    }
    public void AddScripToPayOffGraph(ObservableCollection<PositionsItem> positionsItems, bool isStockSelect,bool isExit)
    {
        if (!isExit)
        {
            PayOffViewModel.setdata(positionsItems, isStockSelect);
        }
        else
        {
            PayOffViewModel.setdata(positionsItems);
        }
    }
    public void LoadTitle(string wintitle, string x_axis, string y_axis)
    {
        PayOffViewModel.LoadAxisNames(wintitle, x_axis, y_axis);
    }
}
