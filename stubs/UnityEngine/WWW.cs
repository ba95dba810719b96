// Stand-in for the Unity engine's WWW and WWWForm: real HTTP through HttpClient, finishing on its
// own in the background (callers poll isDone or yield it in a coroutine). A form posts its fields
// url-encoded, as Unity does for text fields.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// A failed request is swallowed, so isDone still turns true with empty text and no error to
    /// read, unlike Unity's WWW, which reports one in its error property.
    /// </summary>
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string name, string value) { fields.Add(new KeyValuePair<string, string>(name, value)); }
        public byte[] data
        {
            get { return Encoding.UTF8.GetBytes(string.Join("&", fields.Select(f => Uri.EscapeDataString(f.Key) + "=" + Uri.EscapeDataString(f.Value)))); }
        }
    }

    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(20) };
        readonly Task task;
        byte[] body = new byte[0];
        public string url { get; private set; }
        public Dictionary<string, string> responseHeaders { get; private set; }

        public WWW(string url) : this(url, (WWWForm)null) { }
        public WWW(string url, WWWForm form)
        {
            this.url = url;
            responseHeaders = new Dictionary<string, string>();
            HttpRequestMessage request = new HttpRequestMessage(form == null ? HttpMethod.Get : HttpMethod.Post, url);
            if (form != null)
                request.Content = new ByteArrayContent(form.data) { Headers = { { "Content-Type", "application/x-www-form-urlencoded" } } };
            task = Fetch(request);
        }

        async Task Fetch(HttpRequestMessage request)
        {
            try
            {
                HttpResponseMessage r = await client.SendAsync(request).ConfigureAwait(false);
                body = await r.Content.ReadAsByteArrayAsync().ConfigureAwait(false);
                foreach (var h in r.Headers.Concat(r.Content.Headers)) responseHeaders[h.Key.ToUpperInvariant()] = string.Join(",", h.Value);
            }
            catch (Exception) { }
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return Encoding.UTF8.GetString(body); } }
    }
}
