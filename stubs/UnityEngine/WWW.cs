// Stand-in for Unity's engine (UnityEngine): WWW, real HTTP handed on to HttpClient.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWW : IDisposable
    {
        static readonly HttpClient http = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data = new byte[0];
        string failure;

        public WWW(string url) : this(url, null, null) { }
        public WWW(string url, byte[] postData, Dictionary<string, string> headers)
        {
            var req = new HttpRequestMessage(postData == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (postData != null) req.Content = new ByteArrayContent(postData);
            if (headers != null)
                foreach (var h in headers)
                {
                    if (h.Key.Equals("Content-Length", StringComparison.OrdinalIgnoreCase)) continue;
                    if (!req.Headers.TryAddWithoutValidation(h.Key, h.Value)) req.Content?.Headers.TryAddWithoutValidation(h.Key, h.Value);
                }
            task = Send(req);
        }

        async Task Send(HttpRequestMessage req)
        {
            try
            {
                using (var res = await http.SendAsync(req))
                {
                    data = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) failure = (int)res.StatusCode + " " + res.ReasonPhrase;
                }
            }
            catch (Exception e) { failure = e.InnerException?.Message ?? e.Message; }
        }

        // The frames run faster than real time, so a poll waits (within the client's timeout) for the answer;
        // as in Unity, an answer comes no sooner than the frame after the request.
        readonly int frame = Time.frameCount;
        public bool isDone => Time.frameCount != frame && (task.IsCompleted || task.Wait(http.Timeout + TimeSpan.FromSeconds(1)));
        public string error => isDone ? failure : null;
        public byte[] bytes => isDone ? data : new byte[0];
        public string text => isDone ? new StreamReader(new MemoryStream(data), Encoding.UTF8, true).ReadToEnd() : "";
        public void Dispose() { }

        public static string EscapeURL(string s) => WebUtility.UrlEncode(s);
    }
}
