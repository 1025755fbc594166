namespace SyvaDex;

public sealed partial class NorenLinkStore
{
    /// <summary>
    /// The diagnostics window open on the RTD (Excel link) figures; the window drops it when it
    /// closes.
    /// </summary>
    public Diagnostics DiagnosticsInfo;
}
