/*
 * Turns HTTP replies from a JSON POST API into typed response objects and hands them to
 * application callbacks. RESTClient.makeRequest posts a body, waits for the reply, reads it as
 * text and passes the reply and text to a BaseApiResponse's OnMessageNotify. NorenRestApiResponse
 * handles single-object replies, and NorenApiResponseList handles replies whose body is a JSON
 * array of JSON strings. Both sort replies into success, 400 Bad Request and any other status,
 * fill stat and emsg on failures, and then call the stored callback with a success flag.
 * NorenStreamMessage is a serializable base that writes itself out as JSON without null members.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Net.Http.Headers;
using System.Diagnostics.CodeAnalysis;

namespace SolriLia
{
    /// <summary>
    /// Single-object handler. T needs a parameterless constructor so that an empty instance exists
    /// for the failure paths, where only stat and emsg are set.
    /// </summary>
    public class NorenRestApiResponse<T> : BaseApiResponse where T : NorenResponseMsg, new()
    {
        public delegate void ResponseNotify(NorenResponseMsg httpResponse);
        /// <summary>
        /// Optional extra listener. It is called only after a successful parse, and before the
        /// application callback.
        /// </summary>
        public ResponseNotify ResponseNotifyInstance;

        private OnRestApiResponse AppRestApiResponse;

        public NorenRestApiResponse(OnRestApiResponse Response)
        {
            AppRestApiResponse = Response;
        }

        /// <summary>
        /// Routes by status. A 2xx reply deserializes the whole body as T and reports true. A 400
        /// reply takes stat and emsg from the parsed error body and reports false. Any other status
        /// reports false, with the status name (for example "NotFound") as stat and the raw body as
        /// emsg. On the 2xx path, an exception from parsing or from a listener is logged and
        /// swallowed.
        /// </summary>
        public override void OnMessageNotify(HttpResponseMessage httpResponse, string data)
        {
            T clientResponse = new T();
            if (clientResponse == null) {
                return;
            }
            if (httpResponse.IsSuccessStatusCode)
            {
                try
                {
                    clientResponse = JsonSerializer.Deserialize<T>(data);
                    ResponseNotifyInstance?.Invoke(clientResponse);
                    //actions OnRest API Response:
                    AppRestApiResponse(clientResponse, true);

                } catch (Exception ex)
                {
                    Console.WriteLine("OnMessageNotify() : " + ex.ToString());
                    return;
                }
            }
            else if (httpResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                NorenResponseMsg baseBody = GetNorenMessage(data);
                clientResponse.stat = baseBody.stat;
                clientResponse.emsg = baseBody.emsg;
                //actions OnRest API Response:
                AppRestApiResponse(clientResponse, false);
                return;
            }
            else
            {
                clientResponse.stat = httpResponse.StatusCode.ToString();
                clientResponse.emsg = data; 
                //actions OnRest API Response:
                AppRestApiResponse(clientResponse, false);
            }
        }
    }

    /// <summary>
    /// List handler: T is the list container and U the element type.
    /// </summary>
    public class NorenApiResponseList<T,U> : BaseApiResponse where T : NorenListResponseMsg<U>, new()
    {
        public delegate void ResponseNotify(NorenResponseMsg httpResponse);
        public ResponseNotify ResponseNotifyInstance;

        private OnRestApiResponseList AppRestApiResponse;

        public NorenApiResponseList(OnRestApiResponseList Response)
        {
            AppRestApiResponse = Response;
        }

        public override void OnMessageNotify(HttpResponseMessage httpResponse, string data)
        {
            T clientResponse = new T();
            if (clientResponse == null)
                return;

            if (httpResponse.IsSuccessStatusCode)
            {
                try
                {
                    // A body starting with '[' is read as an array of strings, and each string is
                    // a JSON document deserialized to U and appended in order; ["{...}","{...}"]
                    // yields two items. Any other 2xx body is treated as a status message: stat
                    // and emsg are copied, list becomes null and the callback gets false. An empty
                    // body throws on data[0] and is only logged.
                    if (data[0] == '[')
                    {
                        List<string> myjsons = JsonSerializer.Deserialize<List<string>>(data);
                        foreach (string myjson in myjsons)
                        {
                            U myobj = JsonSerializer.Deserialize<U>(myjson);
                            clientResponse.list.Add(myobj);
                        }
                    } else
                    {
                        NorenResponseMsg norenMessage = GetNorenMessage(data);
                        clientResponse.Copy(norenMessage);
                        //actions OnRest API Response:
                        AppRestApiResponse((NorenListResponseMsg<ChartDataItem>)(object)clientResponse, false);
                        return;
                    }
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OnMessageNotify() : " + ex.ToString());
                    return;
                }
                // Reached only after every element has parsed. The listener runs first, then the
                // callback with true.
                ResponseNotifyInstance?.Invoke(clientResponse);
                //actions OnRest API Response:
                AppRestApiResponse((NorenListResponseMsg<ChartDataItem>)(object)clientResponse, true);
            }
            else if (httpResponse.StatusCode == HttpStatusCode.BadRequest)
            {
                // Unlike the single-object handler, a 400 body that fails to parse is only logged,
                // and no callback is made.
                NorenResponseMsg respbase = new NorenResponseMsg();
                try
                {
                    respbase = JsonSerializer.Deserialize<NorenResponseMsg>(data);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("OnMessageNotify() : " + ex.ToString());
                    return;
                }
                clientResponse.stat = respbase.stat;
                clientResponse.emsg = respbase.emsg;
                //actions OnRest API Response:
                AppRestApiResponse((NorenListResponseMsg<ChartDataItem>)(object)clientResponse, false);
            }
            else
            {
                clientResponse.stat = httpResponse.StatusCode.ToString();
                clientResponse.emsg = data;
                //actions OnRest API Response:
                AppRestApiResponse((NorenListResponseMsg<ChartDataItem>)(object)clientResponse, false);
            }
        }
    }

    [Serializable]
    public class NorenStreamMessage
    {
        public string jsonText;

        public NorenStreamMessage() { }

        /// <summary>
        /// Clears jsonText, then serializes with this typed as object so that members of the
        /// runtime (derived) type are written. Null members are left out.
        /// </summary>
        public virtual string toJson()
        {
            jsonText = string.Empty;
            return JsonSerializer.Serialize<object>(this, new JsonSerializerOptions() { IgnoreNullValues = true });
        }
    }

    /// <summary>
    /// Sends every request as a POST through one HttpClient kept for the object's lifetime, so
    /// endPoint must be set before relative URIs are used.
    /// </summary>
    public class RESTClient
    {

        private string _endPoint;

        public string endPoint
        {
            get { return _endPoint; }
            // Only the first assignment sets the client's base address. Later assignments change
            // the stored string, but requests still resolve against the first address.
            set
            { 
                _endPoint = value;
                if (Client.BaseAddress == null)
                {
                    Client.BaseAddress = new Uri(endPoint);
                }
            }
        }

        private HttpClient Client = new HttpClient();

        public OnRestApiResponse onSessionClose;

        public RESTClient()
        {
            Client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            // Turns off Expect: 100-continue, so the body is sent with the request instead of
            // waiting for an interim reply.
            Client.DefaultRequestHeaders.ExpectContinue = false;
        }

        /// <summary>
        /// When key is given, the body is message, a comma, then key; message "{...}" and key "k"
        /// give "{...},k". The method is async void, so callers cannot await it, and the reply
        /// arrives only through response.OnMessageNotify.
        /// </summary>
        public async void makeRequest(BaseApiResponse response, string uri, string message, string key = null)
        {
            var httpRequest = new HttpRequestMessage(HttpMethod.Post, uri);
            if (key != null)
            {
                httpRequest.Content = new StringContent(message + "," + key, Encoding.UTF8, "application/json");
            }
            else
            {
                httpRequest.Content = new StringContent(message, Encoding.UTF8, "application/json");
            }
            Console.WriteLine("Request : " + uri + " : " + message);
            // Runs once the send ends, whatever the outcome. A faulted or cancelled send is only
            // logged and no handler is notified. Any HTTP status, errors included, reaches the
            // handler, unless the body is exactly "No response from server".
            await Client.SendAsync(httpRequest).ContinueWith(async responseMessage =>
            {
                string data = string.Empty;
                Console.WriteLine("responseMessage.status={0}", responseMessage.Status);
                if (responseMessage.Exception?.InnerExceptions?.Count > 0)
                {
                    Console.WriteLine("responseMessage.Exception.InnerException={0}", responseMessage.Exception.InnerException);
                }
                if (responseMessage.IsCompletedSuccessfully)
                {
                    data = await responseMessage.Result.Content.ReadAsStringAsync();
                    Console.WriteLine("status=" + data);
                    if (data == "No response from server")
                    { return; }
                    response.OnMessageNotify(responseMessage.Result, data);
                    return;
                }
            });
        }
    }
}
