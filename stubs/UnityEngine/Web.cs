// Stand-in for the engine's web access: WWWForm, WWW and UnityEngine.Networking.UnityWebRequest.
// Requests are real HTTP through HttpClient, made when sent; when STANDIN_SERVER is set every URL
// keeps its path and query but goes to that base.
using System;
using System.Collections.Generic;
using System.Net.Http;

namespace UnityEngine
{
    public class WWWForm
    {
        internal List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
        public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
    }

    public class WWW : IDisposable
    {
        byte[] bytes;

        public string error { get; private set; }

        /// <summary>
        /// The download runs to its end inside the constructor, blocking, whereas Unity's WWW
        /// downloads in the background.
        /// </summary>
        public WWW(string url)
        {
            bytes = Web.Fetch(url, null, out string message, out _);
            error = message;
        }

        public Texture2D texture
        {
            get
            {
                Texture2D result = new Texture2D(8, 8);
                result.LoadImage(bytes);
                return result;
            }
        }

        public void Dispose() { }
    }

    internal static class Web
    {
        static HttpClient client;

        internal static string Redirect(string url)
        {
            string server = Environment.GetEnvironmentVariable("STANDIN_SERVER");
            return string.IsNullOrEmpty(server) ? url : server.TrimEnd('/') + new Uri(url).PathAndQuery;
        }

        internal static byte[] Fetch(string url, HttpContent content, out string error, out bool httpError)
        {
            if (client == null) client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
            error = null;
            httpError = false;
            try
            {
                HttpResponseMessage response = content == null ? client.GetAsync(Redirect(url)).Result : client.PostAsync(Redirect(url), content).Result;
                byte[] body = response.Content.ReadAsByteArrayAsync().Result;
                if (!response.IsSuccessStatusCode)
                {
                    httpError = true;
                    error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                }
                return body;
            }
            catch (Exception e)
            {
                error = (e.InnerException ?? e).Message;
                return new byte[0];
            }
        }
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public byte[] data { get; internal set; }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        string url;
        WWWForm form;

        public bool isNetworkError { get; private set; }
        public bool isHttpError { get; private set; }
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; private set; }

        public static UnityWebRequest Get(string uri) { return new UnityWebRequest { url = uri }; }
        public static UnityWebRequest Post(string uri, WWWForm formData) { return new UnityWebRequest { url = uri, form = formData }; }

        /// <summary>
        /// The request completes before this returns, blocking for up to the 10-second timeout,
        /// whereas Unity's SendWebRequest starts the request and returns at once.
        /// </summary>
        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            byte[] body = Web.Fetch(url, form == null ? null : new FormUrlEncodedContent(form.fields), out string message, out bool httpError);
            error = message;
            isHttpError = httpError;
            isNetworkError = message != null && !httpError;
            downloadHandler = new DownloadHandler { data = body };
            return new UnityWebRequestAsyncOperation();
        }

        public void Dispose() { }
    }
}
