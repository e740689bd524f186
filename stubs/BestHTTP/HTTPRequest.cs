// Stand-in for the BestHTTP asset's HTTPRequest class: sends through one shared HttpClient and
// hands the callback to the engine's main thread; a failed or timed-out request gives a null response.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace BestHTTP
{
    public class HTTPRequest
    {
        /// <summary>
        /// Every request here shares one 10-second timeout, which cannot be changed per request;
        /// BestHTTP gives each request its own Timeout, 60 seconds unless set.
        /// </summary>
        private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        private readonly Uri uri;
        private readonly HTTPMethods method;
        private readonly Action<HTTPRequest, HTTPResponse> callback;
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public HTTPRequest(Uri uri, HTTPMethods methodType, Action<HTTPRequest, HTTPResponse> callback)
        {
            this.uri = uri;
            method = methodType;
            this.callback = callback;
        }

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }

        public void Send()
        {
            HttpRequestMessage message;
            if (method == HTTPMethods.Get)
            {
                message = new HttpRequestMessage(HttpMethod.Get, QueryUri());
            }
            else
            {
                message = new HttpRequestMessage(new HttpMethod(method.ToString().ToUpperInvariant()), uri);
                message.Content = new FormUrlEncodedContent(fields);
            }
            _ = SendAsync(message);
        }

        private Uri QueryUri()
        {
            if (fields.Count == 0)
            {
                return uri;
            }

            StringBuilder builder = new StringBuilder(uri.AbsoluteUri);
            builder.Append(uri.Query.Length > 0 ? '&' : '?');
            for (int i = 0; i < fields.Count; i++)
            {
                if (i > 0)
                {
                    builder.Append('&');
                }
                builder.Append(Uri.EscapeDataString(fields[i].Key));
                builder.Append('=');
                builder.Append(Uri.EscapeDataString(fields[i].Value ?? string.Empty));
            }
            return new Uri(builder.ToString());
        }

        private async Task SendAsync(HttpRequestMessage message)
        {
            HTTPResponse response = null;
            try
            {
                using (message)
                using (HttpResponseMessage answer = await client.SendAsync(message).ConfigureAwait(false))
                {
                    string text = await answer.Content.ReadAsStringAsync().ConfigureAwait(false);
                    response = new HTTPResponse((int)answer.StatusCode, text);
                }
            }
            catch (Exception)
            {
                response = null;
            }

            if (callback != null)
            {
                UnityEngine.EngineLoop.Post(() => callback(this, response));
            }
        }
    }
}
