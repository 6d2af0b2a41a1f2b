// Stands in for Unity's networking: UnityWebRequest (real HTTP through HttpClient, finishing on a
// later frame) and the old networking's NetworkBehaviour.
using System;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine.Networking
{
    public class NetworkBehaviour : MonoBehaviour
    {
    }

    public class DownloadHandler
    {
        public string text { get; internal set; } = string.Empty;
    }

    /// <summary>A GET request; SendWebRequest starts it, and its operation is done when the answer (or the failure) is in.</summary>
    public class UnityWebRequest
    {
        static readonly HttpClient s_Client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        UnityWebRequest(string url) { this.url = url; }

        public string url { get; }
        public DownloadHandler downloadHandler { get; } = new DownloadHandler();
        public bool isNetworkError { get; private set; }
        public string error { get; private set; }

        public static UnityWebRequest Get(string uri) => new UnityWebRequest(uri);

        public UnityWebRequestAsyncOperation SendWebRequest()
        {
            UnityWebRequestAsyncOperation operation = new UnityWebRequestAsyncOperation();
            Task.Run(async () =>
            {
                try
                {
                    using (HttpResponseMessage response = await s_Client.GetAsync(url).ConfigureAwait(false))
                        downloadHandler.text = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
                }
                catch (Exception e)
                {
                    isNetworkError = true;
                    error = e is TaskCanceledException ? "Request timeout" : "Cannot connect to destination host (" + e.Message + ")";
                }
                operation.m_IsDone = true;
            });
            return operation;
        }
    }

    public class UnityWebRequestAsyncOperation : AsyncOperation
    {
        internal UnityWebRequestAsyncOperation() { }
    }
}
