/*
 * Adds a public emsg string field to NorenResponseMsg.
 */
using MilaBex;
using static SyvaDex.UFT_Helper;

namespace SyvaDex
{
    public class StandardResponse : NorenResponseMsg
    {
        public string emsg;
    }
}
