// Stand-in for UnityWebRequest (UnityEngine.Networking) and WWWForm: real HTTP through one shared
// HttpClient, off the frame thread.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
        public void AddField(string fieldName, string value) => fields.Add(new KeyValuePair<string, string>(fieldName, value));
        public void AddField(string fieldName, int i) => AddField(fieldName, i.ToString());
    }
}

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        public string text { get; internal set; } = "";
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation { }

    public class UnityWebRequest : IDisposable
    {
        public enum Result { InProgress, Success, ConnectionError, ProtocolError, DataProcessingError }

        static readonly HttpClient client = new HttpClient();
        HttpRequestMessage request;
        public Result result { get; private set; } = Result.InProgress;
        public string error { get; private set; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) =>
            new UnityWebRequest { request = new HttpRequestMessage(HttpMethod.Get, uri) };

        public static UnityWebRequest Post(string uri, WWWForm formData) => new UnityWebRequest
        {
            request = new HttpRequestMessage(HttpMethod.Post, uri) { Content = new FormUrlEncodedContent(formData.fields) }
        };

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            var operation = new UnityWebRequestAsyncOperation();
            // Unity sets result, error and isDone on the main thread. Here a thread-pool task
            // writes them, so they can change in the middle of a frame.
            Task.Run(async () =>
            {
                try
                {
                    using (var response = await client.SendAsync(request).ConfigureAwait(false))
                    {
                        downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                        if (!response.IsSuccessStatusCode) error = $"HTTP/1.1 {(int)response.StatusCode} {response.ReasonPhrase}";
                        result = response.IsSuccessStatusCode ? Result.Success : Result.ProtocolError;
                    }
                }
                catch (Exception e)
                {
                    error = e.Message;
                    result = Result.ConnectionError;
                }
                operation.isDone = true;
            });
            return operation;
        }

        /// <summary>
        /// Unity's Dispose aborts a request that is still in flight. Here the send carries on and
        /// only the request message is disposed.
        /// </summary>
        public void Dispose() => request.Dispose();
    }
}
