/*
 * Sends POST requests through one HttpClient owned by the instance. Its default headers ask for
 * JSON and turn off Expect: 100-continue, and its base address is fixed by the first BaseAddress
 * call. PostRequestAsync sends the key, followed by '|' and the hash key when one is given, as a
 * JSON-typed body. It writes the status and body to the console and passes successful responses to
 * the caller's BaseApiResponse.
 */
using ProtoBuf;
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Media.Animation;

namespace SyvaDex
{
    public sealed class RESTClient
    {
        public RESTClient()
        {
            _client.DefaultRequestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            _client.DefaultRequestHeaders.ExpectContinue = false;
        }
        public RequestOpener? _ropener = null;
        HttpClient _client = new HttpClient();
        string _baseAddress;

        public string BaseAddress()
        {
            return _baseAddress;
        }  
        
        /// <summary>
        /// Stores the value on every call but sets the HttpClient base address only while none is
        /// set. Later calls therefore change what BaseAddress() returns without changing where
        /// requests are sent.
        /// </summary>
        public void BaseAddress(string value)
        {
            _baseAddress = value;
            if (_client.BaseAddress == null)
            {
                _client.BaseAddress = new Uri(BaseAddress());
            }
        }

        public async void PostRequestAsync(BaseApiResponse m, string endpoint, string jKey, string? hashKey)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, endpoint);
            if (hashKey != null)
            {
                request.Content = new StringContent(jKey + "|" + hashKey, Encoding.UTF8, "application/json");
            }
            else
            {
                request.Content = new StringContent(jKey, Encoding.UTF8, "application/json");
            }

            Console.WriteLine("HTTP URL : " + endpoint);

            // The continuation runs whether the send succeeded or failed. It reads the body only
            // from a completed, non-faulted, non-cancelled response, and a body equal to "Please
            // login first" is not passed to FetchReposonse.
            await _client.SendAsync(request)
            .ContinueWith(async responseTask =>
            {
                Console.WriteLine("HTTP : {0}", responseTask.Status);
                if ((responseTask.Exception != null) && (responseTask.Exception.InnerExceptions.Count > 0))
                {
                    Console.WriteLine("HTTP Response : {0}", responseTask.Exception.InnerException);
                }
                string? str = string.Empty;
                if (responseTask.IsCompleted && !responseTask.IsFaulted && !responseTask.IsCanceled)
                {
                    str = await responseTask.Result.Content.ReadAsStringAsync();
                    Console.WriteLine("HTTP Response : {0}", str);
                    if (str != "Please login first")
                        m.FetchReposonse(responseTask.Result, str);
                }
            });
        }

    }
}
