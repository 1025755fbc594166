/*
 * Turns an HTTP reply into a typed message and passes it to the caller's handler with a success
 * flag. NorenResponseMsg is the base message with status and error text, and it can serialize
 * itself while leaving out null properties. FetchReposonse follows one of three routes: a success
 * status is parsed as T, a 400 body is read as a base message, and any other status is reported
 * with its code name and the raw body.
 */
using System.Text.Json;

namespace SyvaDex
{
    public class NorenResponseMsg
    {
        public string Stat {  get; set; }
        public string EMsg { get; set; }
        public NorenResponseMsg() { }
        public virtual string ToReqString()
        {
            string reqString = string.Empty;

            try
            {
                // Logs the error to the console and returns null rather than throwing when
                // serialization fails.
                reqString = JsonSerializer.Serialize(this, new JsonSerializerOptions() { IgnoreNullValues = true });
            }
            catch (System.Exception ex)
            {
                System.Console.WriteLine("Serialization Error! - " + ex.ToString());
                return null;
            }

            return reqString;
        }
    }
    public sealed class NorenRestApiResponse<T> : BaseApiResponse
        where T : NorenResponseMsg, new()
    {
        public delegate void OnResponseReceived(NorenResponseMsg NorenMSg);
        /// <summary>
        /// Optional listener. It is called with the parsed message just before onResponse, and only
        /// on the success path.
        /// </summary>
        public OnResponseReceived onResRcvd;

        private ResponseHandler onResponse;
        public NorenRestApiResponse(ResponseHandler onResp)
        {
            onResponse = onResp;
        }

        public override void FetchReposonse(System.Net.Http.HttpResponseMessage resp, string data)
        {
            // This fresh instance carries the error text when parsing fails or when the status is
            // not a success.
            var resNoren = new T();

            if (resNoren == null)
            {
                return;
            }

            if (resp.IsSuccessStatusCode)
            {
                bool parsed = false;
                try
                {
                    resNoren = JsonSerializer.Deserialize<T>(data);
                    parsed = true;
                    onResRcvd?.Invoke(resNoren);
                    onResponse.Invoke(resNoren, true);
                }
                catch (System.Exception e)
                {
                    // A body that fails to parse is logged and reported to onResponse as a failure.
                    System.Console.WriteLine("Serialization Error! - " + e.ToString());
                    // parsed stays false only when Deserialize itself threw. An exception raised
                    // by a handler after parsing is logged but not reported a second time.
                    if (!parsed)
                    {
                        resNoren.EMsg = e.Message;
                        onResponse.Invoke(resNoren, false);
                    }
                }
            }
            else
            {
                if (resp.StatusCode == System.Net.HttpStatusCode.BadRequest)
                {
                    NorenResponseMsg badRes = DeserializeJson(data);
                    
                    resNoren.Stat = badRes.Stat;
                    resNoren.EMsg = badRes.EMsg;

                    onResponse.Invoke(resNoren, false);

                    return;
                }
                else
                {
                    // For example, a 404 reply gives Stat "NotFound" and EMsg set to the body
                    // text.
                    resNoren.Stat = resp.StatusCode.ToString();
                    resNoren.EMsg = data;
                    onResponse.Invoke(resNoren, false);
                }
            }
        }
    }
}
