namespace SyvaDex
{
    /// <summary>
    /// The opener RESTClient keeps as _ropener; no member of it is called here.
    /// </summary>
    public sealed class RequestOpener
    {
    }
}
