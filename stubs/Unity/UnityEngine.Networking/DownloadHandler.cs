// Stand-in for UnityEngine.Networking.DownloadHandler and DownloadHandlerBuffer: the response body, kept also for an HTTP error.
using System.Text;

namespace UnityEngine.Networking
{
    public abstract class DownloadHandler
    {
        public byte[] data { get; internal set; }
        public string text => data == null ? "" : Encoding.UTF8.GetString(data);
        public bool isDone { get; internal set; }
    }

    public class DownloadHandlerBuffer : DownloadHandler { }
}
