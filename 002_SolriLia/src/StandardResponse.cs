/*
 * Adds a public request_time string field to NorenResponseMsg.
 */
using SyreVex;

namespace SolriLia
{
    public class StandardResponse : NorenResponseMsg
    {
        public string request_time;
    }
}
