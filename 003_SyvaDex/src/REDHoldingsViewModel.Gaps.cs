namespace SyvaDex;

public sealed partial class REDHoldingsViewModel
{
    /// <summary>
    /// Holdings views waiting for this list to be complete (NorenUFTHandler.OnGetHoldingsResponse):
    /// the first one set is asked to load its holdings once the last reply is in, then released.
    /// </summary>
    public REDViewHoldingsViewModel mktWatchPopUp;
    public REDViewHoldingsViewModel gtnewPopUp;
}
