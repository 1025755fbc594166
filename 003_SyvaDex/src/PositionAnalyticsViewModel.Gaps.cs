namespace SyvaDex;

public sealed partial class PositionAnalyticsViewModel
{
    /// <summary>
    /// Source part of the tag this window sends with its position requests ("source|request
    /// number"); the reply handler checks the request number.
    /// </summary>
    private const string strPositionsMasterRequestSender = nameof(PositionAnalyticsViewModel);
}
