namespace SyvaDex;

public sealed partial class PositionAnalyticsViewModel
{
    /// <summary>
    /// Source part of the tag this window sends with its position requests ("source|request
    /// number"); the reply handler checks the request number.
    /// </summary>
    private const string strPositionsMasterRequestSender = nameof(PositionAnalyticsViewModel);

    /// <summary>
    /// The symbol of the chosen summary row goes into the window's symbol box.
    /// </summary>
    public void AssignSelectedSymbolToTB()
    {
        if (objPositionAnalyticsWin != null && SelectedSummaryItem != null)
            objPositionAnalyticsWin.symbolEditBox.Text = SelectedSummaryItem.SymbolName;
    }
}
