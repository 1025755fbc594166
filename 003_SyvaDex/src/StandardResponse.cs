using MilaBex;
using static SyvaDex.UFT_Helper;
using static SyvaDex.UFT_Stores.NorenStores;

namespace SyvaDex
{
    /// <summary>
    /// Response type that adds only the emsg text to the base message.
    /// </summary>
    public class StandardResponse : NorenResponseMsg
    {
        public string emsg;
    }
}
