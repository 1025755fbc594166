namespace SyvaDex
{
    /// <summary>
    /// One message of the multi-message popup: its category text and the message.
    /// </summary>
    public sealed class MultiPopUpItem
    {
        public string MsgCategory { get; set; }

        public string PopupMsg { get; set; }
    }
}
