// Stand-in for Unity: web requests (real HTTP through HttpClient, so http_proxy applies), WWW and scene loading.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        byte[] bytes;
        bool done;
        public WWW(string url)
        {
            Networking.UnityWebRequest.Fetch(url, null, 0, (body, error) => { bytes = body; this.error = error; done = true; });
        }
        public override bool keepWaiting { get { return !done; } }
        public string error { get; private set; }
        public Texture2D texture { get { return bytes == null ? null : new Texture2D(bytes); } }
        /// <summary>Lets the downloaded bytes go; a texture taken before stays.</summary>
        public void Dispose() { bytes = null; }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal byte[] data = new byte[0];
        public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        string url;
        WWWForm form;
        public int timeout;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, form = formData }; }
        /// <summary>Lets the answer go.</summary>
        public void Dispose() { downloadHandler.data = new byte[0]; }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            // Each call sends the request again, while Unity throws if a request is sent twice.
            var op = new UnityWebRequestAsyncOperation();
            Fetch(url, form, timeout, (body, err) =>
            {
                downloadHandler.data = body ?? new byte[0];
                error = err;
                op.isDone = true;
            });
            return op;
        }

        static string Short(byte[] body)
        {
            if (Array.IndexOf(body, (byte)0) >= 0) return body.Length + " bytes";
            string text = System.Text.Encoding.UTF8.GetString(body).Replace("\n", " ");
            return text.Length > 120 ? text.Substring(0, 120) + "..." : text;
        }

        /// <summary>GETs the url, or POSTs the form url-encoded; done gets the body and the error, on a pool thread.</summary>
        internal static void Fetch(string url, WWWForm form, int timeout, Action<byte[], string> done)
        {
            Interlocked.Increment(ref Host.pendingRequests);
            Task.Run(async () =>
            {
                byte[] body = null;
                string error = null;
                try
                {
                    using var client = new HttpClient();
                    // With a timeout of 0, HttpClient keeps its default of 100 seconds, while in
                    // Unity 0 means no timeout.
                    if (timeout > 0) client.Timeout = TimeSpan.FromSeconds(timeout);
                    using HttpResponseMessage res = form == null ? await client.GetAsync(url)
                        : await client.PostAsync(url, new FormUrlEncodedContent(form.fields));
                    body = await res.Content.ReadAsByteArrayAsync();
                    if (!res.IsSuccessStatusCode) error = "HTTP/1.1 " + (int)res.StatusCode + " " + res.ReasonPhrase;
                }
                catch (TaskCanceledException) { error = "Request timeout"; }
                catch (Exception e) { error = e.Message; }
                Console.WriteLine("[web] " + (form == null ? "GET " : "POST ") + url + " -> " + (error ?? Short(body)));
                done(body, error);
                Interlocked.Decrement(ref Host.pendingRequests);
            });
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>At the end of the frame every object that DontDestroyOnLoad does not keep goes; the name is recorded.</summary>
        public static void LoadScene(string sceneName) { Host.RequestScene(sceneName); }
    }
}
