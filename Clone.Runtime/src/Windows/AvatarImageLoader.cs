using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Clone.Core.App.Account;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows {
    /// <summary>
    /// Loads a user's remote avatar picture and shows it on a <see cref="RawImage"/>: cached up to 64,
    /// at most 4 downloads in flight, each picture checked before use. It downloads through the
    /// live backend's <see cref="IRawGetTransport"/>. The RawImage keeps its fallback until the picture lands.
    /// </summary>
    public sealed class AvatarImageLoader : MonoBehaviour {
        public const int CacheCapacity = 64;
        public const int MaxInFlight = 4;
        public const double RetryFailedSeconds = 60.0;

        private sealed class Want : MonoBehaviour {
            public string Url;
            public Texture2D Held;
            private void OnDestroy() { Drop(this); }
        }

        private sealed class Done {
            public string Url;
            public RawGetResult Result;
        }

        private static readonly AvatarCache<Texture2D> sCache = new AvatarCache<Texture2D>(
            CacheCapacity,
            t => { if (t != null) { Destroy(t); } });
        private static readonly Dictionary<string, List<RawImage>> sWaiting = new Dictionary<string, List<RawImage>>();
        private static readonly Queue<string> sQueued = new Queue<string>();
        private static AvatarImageLoader sInstance;
        private static int sInFlight;

        private readonly Queue<Done> mDone = new Queue<Done>();

        /// <summary>A usable URL starts with "http://" or "https://".</summary>
        public static bool IsLink(string url) {
            return !string.IsNullOrEmpty(url)
                && (url.StartsWith("https://", StringComparison.OrdinalIgnoreCase)
                    || url.StartsWith("http://", StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Show <paramref name="url"/> on <paramref name="image"/> when it is a usable link (true, and the
        /// load runs in the background); otherwise leave the fallback alone, releasing any picture this
        /// image held (false).
        /// </summary>
        public static bool Apply(RawImage image, string url) {
            if (image == null) { return false; }
            if (!IsLink(url)) {
                Want stale = image.GetComponent<Want>();
                if (stale != null) { stale.Url = null; Sync(stale, image); }
                return false;
            }
            if (CloneApp.Live?.Backend as IRawGetTransport == null) { return false; }
            Want want = image.GetComponent<Want>();
            if (want == null) { want = image.gameObject.AddComponent<Want>(); }
            want.Url = url;
            Sync(want, image);
            if (sCache.TryGet(url, out Texture2D cached) && cached != null) {
                Show(want, image, cached);
                return true;
            }
            // A recent failure keeps the fallback without reloading until the retry window has passed.
            if (sCache.IsFailed(url, Time.realtimeSinceStartupAsDouble, RetryFailedSeconds)) { return true; }
            Instance();
            if (!sWaiting.TryGetValue(url, out List<RawImage> onIt)) {
                onIt = new List<RawImage>();
                sWaiting[url] = onIt;
                sQueued.Enqueue(url);
            }
            if (!onIt.Contains(image)) { onIt.Add(image); }
            return true;
        }

        // A new picture is held once in the cache; the previous hold is released.
        private static void Show(Want want, RawImage image, Texture2D tex) {
            if (!ReferenceEquals(want.Held, tex)) {
                sCache.Acquire(tex);
                Drop(want);
                want.Held = tex;
            }
            image.texture = tex;
        }

        // Another owner can take the image: when its texture is no longer the held picture,
        // the stale hold is released.
        private static void Sync(Want want, RawImage image) {
            if (!ReferenceEquals(want.Held, null) && image.texture != want.Held) { Drop(want); }
        }

        private static void Drop(Want want) {
            if (ReferenceEquals(want.Held, null)) { return; }
            Texture2D tex = want.Held;
            want.Held = null;
            sCache.Release(tex);
        }

        private static AvatarImageLoader Instance() {
            if (sInstance != null) { return sInstance; }
            GameObject go = new GameObject("AvatarImageLoader");
            DontDestroyOnLoad(go);
            sInstance = go.AddComponent<AvatarImageLoader>();
            return sInstance;
        }

        private void Update() {
            IRawGetTransport transport = CloneApp.Live?.Backend as IRawGetTransport;
            while (transport != null && sInFlight < MaxInFlight && sQueued.Count > 0) {
                BeginDownload(sQueued.Dequeue(), transport);
            }
            // A landed download creates the Texture2D on the main thread.
            while (true) {
                Done done;
                lock (mDone) {
                    if (mDone.Count == 0) { break; }
                    done = mDone.Dequeue();
                }
                sInFlight--;
                Finish(done);
            }
        }

        private void BeginDownload(string url, IRawGetTransport transport) {
            sInFlight++;
            Task.Run(async () => {
                RawGetResult result;
                try {
                    result = await transport.GetBytesAsync(url, 1048576L).ConfigureAwait(false);
                } catch (Exception e) {
                    result = RawGetResult.Failure(e.Message);
                }
                lock (mDone) { mDone.Enqueue(new Done { Url = url, Result = result }); }
            });
        }

        private static void Finish(Done d) {
            sWaiting.TryGetValue(d.Url, out List<RawImage> waiting);
            sWaiting.Remove(d.Url);
            Texture2D tex = null;
            string reason = null;
            if (d.Result.Bytes == null) {
                reason = d.Result.Error;
            } else {
                AvatarPictureVerdict verdict = AvatarPicture.Check(d.Result.Bytes);
                if (verdict != AvatarPictureVerdict.Ok) {
                    reason = "not a usable avatar picture: " + verdict;
                } else {
                    tex = new Texture2D(2, 2, TextureFormat.RGBA32, false);
                    tex.wrapMode = TextureWrapMode.Clamp;
                    if (!ImageConversion.LoadImage(tex, d.Result.Bytes, true)) {
                        Destroy(tex);
                        tex = null;
                        reason = "the picture could not be decoded";
                    }
                }
            }
            if (tex == null) {
                sCache.MarkFailed(d.Url, Time.realtimeSinceStartupAsDouble);
                CloneApp.Note("avatar " + d.Url + ": " + reason + " (the default portrait stays)");
                return;
            }
            sCache.Put(d.Url, tex);
            if (waiting == null) { return; }
            foreach (RawImage image in waiting) {
                if (image == null) { continue; }
                Want want = image.GetComponent<Want>();
                if (want != null && want.Url == d.Url) { Show(want, image, tex); }
            }
        }
    }
}
