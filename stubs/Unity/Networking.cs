// Stand-in for the Unity engine's web requests (UnityEngine.Networking). Not the engine's code:
// written from the calls that the scripts in src/ make. Each request is a real HTTP request; the
// WEB_HOST setting (default http://127.0.0.1:5080) takes the place of the scheme and host of every
// URL, so no run reaches the host that the code names.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
    }

    public class UnityWebRequest : IDisposable
    {
        static readonly HttpClient Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        HttpRequestMessage message;

        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri)
        {
            return new UnityWebRequest { message = new HttpRequestMessage(HttpMethod.Get, Local(uri)) };
        }

        public static UnityWebRequest Post(string uri, WWWForm formData)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, Local(uri)) { Content = new FormUrlEncodedContent(formData.Fields) };
            return new UnityWebRequest { message = request };
        }

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            return new UnityWebRequestAsyncOperation { Task = Send() };
        }

        async Task Send()
        {
            try
            {
                using (HttpResponseMessage response = await Client.SendAsync(message))
                {
                    downloadHandler.text = await response.Content.ReadAsStringAsync();
                    if (!response.IsSuccessStatusCode)
                    {
                        error = "HTTP/1.1 " + (int)response.StatusCode + " " + response.ReasonPhrase;
                    }
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public void Dispose()
        {
            message.Dispose();
        }

        static Uri Local(string url)
        {
            string host = Environment.GetEnvironmentVariable("WEB_HOST");
            return new Uri(new Uri(string.IsNullOrEmpty(host) ? "http://127.0.0.1:5080" : host), new Uri(url).PathAndQuery);
        }
    }
}
