namespace SyvaDex;

public sealed partial class REDHoldingsViewModel
{
    /// <summary>
    /// Holdings views waiting for this list to be complete (NorenUFTHandler.OnGetHoldingsResponse):
    /// the first one set is asked to load its holdings once the last reply is in, then released.
    /// </summary>
    public REDViewHoldingsViewModel mktWatchPopUp;
    public REDViewHoldingsViewModel gtnewPopUp;

    /// <summary>
    /// The holdings tasks (TaskGetHoldings) reload the book after an add: the list is emptied
    /// first, then ResetHoldingStore's account (or, in scrip-wise mode, the scrip) is asked again.
    /// </summary>
    public void ResetHoldingStore()
    {
        this.ClearHoldings();
    }

    /// <summary>
    /// Asks again for the holdings of the account an add went to: a cash holding by its scrip's
    /// unique key (segment Security), another by its segment and token; RefreshHoldings picks
    /// the account or scrip-wise request as the book is set.
    /// </summary>
    public void AddHoldingStore(string acctId, string segment, string scripKey, string exchSeg, string token)
    {
        this.RefreshHoldings(acctId, exchSeg ?? segment, scripKey, exchSeg, token);
    }
}
