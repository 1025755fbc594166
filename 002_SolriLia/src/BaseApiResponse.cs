/*
 * Base for REST replies, with a virtual notification hook and a helper that parses a reply body
 * into a NorenResponseMsg.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Serialization;
namespace SolriLia
{
    public class BaseApiResponse
    {
        public BaseApiResponse()
        {
        }
        public virtual void OnMessageNotify(HttpResponseMessage httpResponse, string data)
        {

        }
        /// <summary>
        /// Any deserialization failure, including null or malformed text, is logged to the console
        /// and returns null rather than an empty message.
        /// </summary>
        public NorenResponseMsg GetNorenMessage(string data)
        {
            var norenResponseMsg = new NorenResponseMsg();
            try
            {
                norenResponseMsg = System.Text.Json.JsonSerializer.Deserialize<NorenResponseMsg>(data);
            }
            catch(Exception ex)
            {
                Console.WriteLine("failed to json obj from string: " + ex.ToString());
                return null;
            }
            return norenResponseMsg;
        }
    }
}
