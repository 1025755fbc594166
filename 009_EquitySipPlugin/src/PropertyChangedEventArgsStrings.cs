/*
 * Holds one shared PropertyChangedEventArgs per property name, each built once when the class is
 * first used and kept for the life of the process. Code raising PropertyChanged can pass the
 * matching field as the event argument instead of allocating new args on every change, so
 * listeners get the same object each time. PropertyName cannot be changed after construction, so
 * one instance can serve any number of senders and events.
 */
using System.ComponentModel;

/// <summary>
/// Cached <see cref="PropertyChangedEventArgs"/> instances.
/// </summary>
/// <remarks>
/// These instances are singletons; all references to a specific property name
/// <e>should</e> go through its <see cref="PropertyChangedEventArgs"/> instance here.
/// This is in order to minimize the number of unnecessarily created objects and
/// to optimize the garbage collection process.
/// </remarks>
internal static class PropertyChangedEventArgsStrings
{
    /// <summary>
    /// Each field's string must match its property name exactly, including case, because listeners
    /// that filter by PropertyName compare against it; if the spelling differs, the change is not
    /// noticed.
    /// </summary>
    internal static readonly PropertyChangedEventArgs AccId = new PropertyChangedEventArgs("AccId");

    internal static readonly PropertyChangedEventArgs BrokerId = new PropertyChangedEventArgs("BrokerId");

    internal static readonly PropertyChangedEventArgs CheckState = new PropertyChangedEventArgs("CheckState");

    internal static readonly PropertyChangedEventArgs DueDate = new PropertyChangedEventArgs("DueDate");

    internal static readonly PropertyChangedEventArgs EndPeriod = new PropertyChangedEventArgs("EndPeriod");

    internal static readonly PropertyChangedEventArgs Exchange = new PropertyChangedEventArgs("Exchange");

    internal static readonly PropertyChangedEventArgs ExecDate = new PropertyChangedEventArgs("ExecDate");

    internal static readonly PropertyChangedEventArgs Frequency = new PropertyChangedEventArgs("Frequency");

    internal static readonly PropertyChangedEventArgs IsAmount = new PropertyChangedEventArgs("IsAmount");

    internal static readonly PropertyChangedEventArgs IsQty = new PropertyChangedEventArgs("IsQty");

    /// <summary>
    /// lDueDate and DueDate are separate names with separate instances, so raising one does not
    /// signal the other.
    /// </summary>
    internal static readonly PropertyChangedEventArgs lDueDate = new PropertyChangedEventArgs("lDueDate");

    internal static readonly PropertyChangedEventArgs lExecDate = new PropertyChangedEventArgs("lExecDate");

    internal static readonly PropertyChangedEventArgs lPrevexecdate = new PropertyChangedEventArgs("lPrevexecdate");

    internal static readonly PropertyChangedEventArgs lRegDate = new PropertyChangedEventArgs("lRegDate");

    /// <summary>
    /// Period and EndPeriod are matched as whole strings, so a change to one never reports the
    /// other.
    /// </summary>
    internal static readonly PropertyChangedEventArgs Period = new PropertyChangedEventArgs("Period");

    internal static readonly PropertyChangedEventArgs Prevexecdate = new PropertyChangedEventArgs("Prevexecdate");

    internal static readonly PropertyChangedEventArgs Price = new PropertyChangedEventArgs("Price");

    internal static readonly PropertyChangedEventArgs Product = new PropertyChangedEventArgs("Product");

    internal static readonly PropertyChangedEventArgs Qty = new PropertyChangedEventArgs("Qty");

    internal static readonly PropertyChangedEventArgs RegDate = new PropertyChangedEventArgs("RegDate");

    internal static readonly PropertyChangedEventArgs ScripData = new PropertyChangedEventArgs("ScripData");

    /// <summary>
    /// scripinfo keeps its lower-case spelling; it is a different name from ScripData and matches
    /// only a property spelled exactly this way.
    /// </summary>
    internal static readonly PropertyChangedEventArgs scripinfo = new PropertyChangedEventArgs("scripinfo");

    internal static readonly PropertyChangedEventArgs SIPId = new PropertyChangedEventArgs("SIPId");

    internal static readonly PropertyChangedEventArgs SipName = new PropertyChangedEventArgs("SipName");

    internal static readonly PropertyChangedEventArgs StartDate = new PropertyChangedEventArgs("StartDate");

    internal static readonly PropertyChangedEventArgs Token = new PropertyChangedEventArgs("Token");

    internal static readonly PropertyChangedEventArgs TrdSym = new PropertyChangedEventArgs("TrdSym");

    /// <summary>
    /// To add a property, add a field here in the same form; the order of the fields has no effect.
    /// </summary>
    internal static readonly PropertyChangedEventArgs UserId = new PropertyChangedEventArgs("UserId");
}
