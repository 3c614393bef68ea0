// Stand-in for Unity's WWW, WWWForm, Caching and AssetBundle (engine not available here): real HTTP through
// HttpClient, every request sent to GAME_SERVER when it is set; a bundle is a text file listing asset names.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace UnityEngine
{
    public class WWWForm
    {
        internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        public void AddField(string fieldName, string value)
        {
            fields.Add(new KeyValuePair<string, string>(fieldName, value));
        }
    }

    /// <summary>
    /// The request starts in the constructor and is tracked, so the frame loop waits for it. It counts as
    /// done from the second frame after it began (the frame between reports progress), as a download
    /// never ends within the frame that started it.
    /// </summary>
    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        readonly int startFrame = Time.frameCount;
        readonly Task task;
        byte[] data = new byte[0];
        string failure;
        AssetBundle bundle;

        public WWW(string url) : this(url, null, null) { }

        public WWW(string url, WWWForm form) : this(url, form, null) { }

        WWW(string url, WWWForm form, string cacheFile)
        {
            task = Fetch(url, form, cacheFile);
            EngineHost.Track(task);
        }

        WWW(byte[] cached)
        {
            data = cached;
            task = Task.CompletedTask;
        }

        public static WWW LoadFromCacheOrDownload(string url, int version)
        {
            string file = Caching.FileOf(url, version);
            return File.Exists(file) ? new WWW(File.ReadAllBytes(file)) : new WWW(url, null, file);
        }

        async Task Fetch(string url, WWWForm form, string cacheFile)
        {
            try
            {
                string server = Environment.GetEnvironmentVariable("GAME_SERVER");
                if (!string.IsNullOrEmpty(server))
                    url = server.TrimEnd('/') + new Uri(url).PathAndQuery;
                using (HttpResponseMessage response = form == null
                    ? await client.GetAsync(url) : await client.PostAsync(url, new FormUrlEncodedContent(form.fields)))
                {
                    data = await response.Content.ReadAsByteArrayAsync();
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else if (cacheFile != null)
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(cacheFile));
                        File.WriteAllBytes(cacheFile, data);
                    }
                }
            }
            catch (Exception e)
            {
                failure = e.Message;
            }
        }

        public bool isDone
        {
            get { return task.IsCompleted && Time.frameCount > startFrame + 1; }
        }

        public float progress
        {
            get { return isDone ? 1f : Time.frameCount > startFrame ? 0.5f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        /// <summary>Null on success; the message on failure or a non-2xx answer.</summary>
        public string error
        {
            get { return failure; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(data).TrimStart('\uFEFF'); }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (bundle == null && isDone && failure == null)
                    bundle = new AssetBundle(text);
                return bundle;
            }
        }

        public void Dispose() { }
    }

    /// <summary>Downloaded bundles are kept under EngineHost.DataDir/cache, one file a URL and version.</summary>
    public static class Caching
    {
        public static bool ready
        {
            get { return true; }
        }

        public static bool IsVersionCached(string url, int version)
        {
            return File.Exists(FileOf(url, version));
        }

        internal static string FileOf(string url, int version)
        {
            return Path.Combine(EngineHost.DataDir, "cache", Uri.EscapeDataString(url) + "." + version);
        }
    }

    /// <summary>The stand-in bundle lists its asset names, one a line (`#` starts a comment); a listed name loads as a blank asset.</summary>
    public class AssetBundle : Object
    {
        readonly HashSet<string> names = new HashSet<string>();

        internal AssetBundle(string listing)
        {
            foreach (string line in listing.Split('\n'))
            {
                string name = line.Split('#')[0].Trim();
                if (name.Length > 0)
                    names.Add(name);
            }
        }

        public Object LoadAsset(string name, Type type)
        {
            return names.Contains(name) ? Resources.Placeholder(type, name) : null;
        }

        public void Unload(bool unloadAllLoadedObjects) { }
    }
}
