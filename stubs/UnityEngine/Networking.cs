// Stand-in for the Unity engine's web requests: a request reads a local path or file:// URL, such
// as one under Application.streamingAssetsPath, when its Send() operation completes on the next
// frame. There is no network here.
using System.IO;

namespace UnityEngine.Networking
{
    public class DownloadHandler
    {
        internal bool disposed;
        byte[] bytes;
        internal byte[] data { get => disposed ? throw new System.ObjectDisposedException("DownloadHandler") : bytes; set => bytes = value; }
        public string text => data == null ? "" : System.Text.Encoding.UTF8.GetString(data);
    }

    public class DownloadHandlerTexture : DownloadHandler
    {
        /// <summary>A texture with the PNG's width and height, or null when the data is no PNG.</summary>
        public static Texture2D GetContent(UnityWebRequest www)
        {
            byte[] d = www.downloadHandler.data;
            if (d == null || d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return null;
            int width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
            int height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
            return new Texture2D(width, height);
        }
    }

    public class UnityWebRequest : System.IDisposable
    {
        public string url { get; private set; }
        public bool isNetworkError { get; private set; }
        public DownloadHandler downloadHandler { get; internal set; } = new DownloadHandler();

        public static UnityWebRequest Get(string uri) => new UnityWebRequest { url = uri };

        /// <summary>Releases the request with its download handler, whose data can't be read after.</summary>
        public void Dispose() => downloadHandler.disposed = true;

        public AsyncOperation Send()
        {
            AsyncOperation op = new AsyncOperation();
            op.onDone = () =>
            {
                string path = url.StartsWith("file://") ? url.Substring(7) : url;
                if (File.Exists(path)) downloadHandler.data = File.ReadAllBytes(path);
                else isNetworkError = true;
            };
            Host.operations.Add(op);
            return op;
        }
    }

    public static class UnityWebRequestTexture
    {
        public static UnityWebRequest GetTexture(string uri)
        {
            UnityWebRequest request = UnityWebRequest.Get(uri);
            request.downloadHandler = new DownloadHandlerTexture();
            return request;
        }
    }
}
