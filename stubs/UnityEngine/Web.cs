// Stand-in for the Unity engine: WWW downloads, network reachability and opening URLs.
using System;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static partial class Application
    {
        /// <summary>
        /// Reachable unless a test sets otherwise.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        /// <summary>
        /// The URL that OpenURL was last given.
        /// </summary>
        public static string openedURL { get; internal set; }

        public static void OpenURL(string url)
        {
            openedURL = url;
            Console.WriteLine("OpenURL: " + url);
        }
    }

    /// <summary>
    /// Fetches its URL for real: a file at once, or a server on this machine. Its texture takes the size of a
    /// PNG image; anything else gives the engine's 8x8 texture.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<byte[]> download;

        public WWW(string url)
        {
            Uri uri;
            if (Uri.TryCreate(url, UriKind.Absolute, out uri) && uri.IsFile)
            {
                try
                {
                    download = Task.FromResult(File.ReadAllBytes(uri.LocalPath));
                }
                catch (Exception e)
                {
                    download = Task.FromException<byte[]>(e);
                }
            }
            else
            {
                download = Task.Run(() => client.GetByteArrayAsync(url));
            }
        }

        public bool isDone { get { return download.IsCompleted; } }

        public string error
        {
            get { return download.IsFaulted ? download.Exception.InnerException.Message : download.IsCanceled ? "canceled" : null; }
        }

        public byte[] bytes { get { return download.Status == TaskStatus.RanToCompletion ? download.Result : new byte[0]; } }

        public Texture2D texture
        {
            get
            {
                var texture = new Texture2D(8, 8);
                LoadImageIntoTexture(texture);
                return texture;
            }
        }

        public void LoadImageIntoTexture(Texture2D texture)
        {
            byte[] data = bytes;
            bool png = data.Length >= 24 && data[0] == 0x89 && data[1] == (byte)'P' && data[2] == (byte)'N' && data[3] == (byte)'G';
            texture.width = png ? BigEndian(data, 16) : 8;
            texture.height = png ? BigEndian(data, 20) : 8;
        }

        static int BigEndian(byte[] data, int at)
        {
            return data[at] << 24 | data[at + 1] << 16 | data[at + 2] << 8 | data[at + 3];
        }
    }
}
