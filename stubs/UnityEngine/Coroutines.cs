// Stand-in for Unity's coroutine types: Coroutine, yield instructions, AsyncOperation and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    /// <summary>
    /// Data holders for Unity's coroutine types: Engine's scheduler drives Coroutine's fields, the
    /// yield instructions only record what to wait for, and WWW fetches on a background task.
    /// </summary>
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal IEnumerator root;
        internal string methodName;
        internal object waitingOn;
        internal float resumeAt;
        internal int lastFrame;
        internal bool lastAtEndOfFrame;
        internal bool done;
        internal Coroutine() { }
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        internal string sceneName;
        internal bool done;
        internal float progressValue;
        public bool allowSceneActivation = true;
        public int priority;
        public bool isDone { get { return done; } }
        public float progress { get { return progressValue; } }
    }

    /// Web request: http to 127.0.0.1/localhost is performed in the background; any other host fails.
    public class WWW : IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        readonly Task task;
        byte[] data;
        string err;
        volatile bool finished;

        public WWW(string url) : this(url, (byte[])null) { }
        public WWW(string url, byte[] postData)
        {
            this.url = url;
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri) || (uri.Scheme != "http" && uri.Scheme != "https"))
            { err = "Couldn't resolve host name: " + url; finished = true; return; }
            // Unlike Unity, which requests any host, non-local hosts fail at once here.
            if (!(uri.Host == "127.0.0.1" || uri.Host == "localhost" || uri.Host == "[::1]"))
            { err = "Couldn't resolve host name"; finished = true; return; }
            task = Task.Run(async () =>
            {
                try
                {
                    HttpResponseMessage resp = postData == null ? await client.GetAsync(uri) : await client.PostAsync(uri, new ByteArrayContent(postData));
                    data = await resp.Content.ReadAsByteArrayAsync();
                    if (!resp.IsSuccessStatusCode) err = (int)resp.StatusCode + " " + resp.ReasonPhrase;
                }
                catch (Exception e) { err = e.Message; data = new byte[0]; }
                finished = true;
            });
        }

        public string url { get; private set; }
        public bool isDone { get { return finished; } }
        public string error { get { return finished ? err : null; } }
        public byte[] bytes { get { return finished ? (data ?? new byte[0]) : new byte[0]; } }
        public string text { get { return finished && data != null ? System.Text.Encoding.UTF8.GetString(data) : ""; } }
        public Texture2D texture
        {
            // Always a blank 2x2 texture here, whatever was downloaded; Unity decodes the
            // downloaded image.
            get { return new Texture2D(2, 2); }
        }
        public void Dispose() { }
    }
}
