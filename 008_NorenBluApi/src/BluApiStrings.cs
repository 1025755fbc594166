namespace NorenBluApi;

/// <summary>
/// The request names of the BLU history queries (BluReqBroker.SendGetBluHistoryReq's RequestName):
/// a basket's or a line's history, and a sub-line's history.
/// </summary>
public static class BluApiStrings
{
    public const string GetBluHistory = NorenBluConstants.NOREN_GET_BLU_HISTORY;

    /// <summary>No name in the code; chosen here after NOREN_GET_BLU_HISTORY, and spoken by the server stand-in.</summary>
    public const string GetSubLineHistory = "whiGtSubLineBluHsty";
}
