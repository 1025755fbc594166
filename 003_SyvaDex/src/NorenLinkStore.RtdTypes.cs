namespace NorenRTD
{
    /// <summary>
    /// The Excel RTD add-in's COM server, which NorenLinkStore keeps as a field. The add-in is not
    /// part of this code and no member of it is called here.
    /// </summary>
    public sealed class ComServer
    {
    }

    /// <summary>
    /// The add-in's RTD connection, kept by NorenLinkStore as a field; no member of it is called here.
    /// </summary>
    public sealed class Connect
    {
    }
}

namespace SyvaDex
{
    /// <summary>
    /// The link bridge NorenLinkStore.LinkBridge holds; no member of it is called here.
    /// </summary>
    public sealed class bh
    {
    }
}
