using System;
using System.Collections;
using Clone.Core.Video;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

namespace Clone.Runtime.Video
{
    /// <summary>
    /// Full-screen video: a video with optional sound played once over a <see cref="RawImage"/> backed by an own render
    /// texture, fades driven by <c>VideoPlayer.frameReady</c>, a polling stall watchdog, and a 5 s prepare timeout that
    /// abandons the video.
    /// </summary>
    [PortOf("RawVideoPlayer.lua")]
    public class RawVideoPlayer : MonoBehaviour
    {
        // ---------------------------------------------------------------------
        // Public configuration.
        // ---------------------------------------------------------------------
        public UnityEngine.Video.VideoPlayer player;

        public RawImage rawImg;

        public CanvasGroup canvasGroup;

        /// <summary>Node width (design px); defaults to 1386 when not positive.</summary>
        public float viedeWidth;

        /// <summary>Node height (design px); defaults to 640 when not positive.</summary>
        public float viedeHeight;

        /// <summary>Fade-in length in ms.</summary>
        public float fadeInTime;

        /// <summary>Fade-out length in ms.</summary>
        public float fadeOutTime;

        /// <summary>Whether the video carries alpha (affects the raw image scale).</summary>
        public bool isAlpha;

        protected bool mInit;

        private Action<bool> mCb;
        private Action<double> mPlayCb;
        private string mSoundName;

        private Coroutine mTimeoutCo;
        private Coroutine mPlayingCheckCo;

        // True while a requested play has not yet finished, failed or been stopped.
        private bool mIsPlayWaiting;

        // Optional second canvas group faded alongside the main one.
        private CanvasGroup mExtraCanvasGroup;

        /// <summary>When set, keeps background music running instead of pausing it (set by Play).</summary>
        protected bool keepBackgroundMusic;

        /// <summary>Whether fades are configured, so frame-ready events are needed.</summary>
        protected bool mNeedFrameReady;

        private RenderTexture mOwnTexture;

        private bool mConfigured;

        private bool mSubscribed;

        /// <summary>Handlers kept so OnDestroy can unsubscribe the same delegate instances.</summary>
        private UnityEngine.Video.VideoPlayer.EventHandler mLoopHandler;
        private UnityEngine.Video.VideoPlayer.EventHandler mPrepareHandler;
        private UnityEngine.Video.VideoPlayer.FrameReadyEventHandler mFrameHandler;
        private UnityEngine.Video.VideoPlayer.ErrorEventHandler mErrorHandler;

        private string mToPlayUrl = "";

        /// <summary>The streaming file URL of a manifest clip.</summary>
        public static string UrlOf(RawVideoClip clip) =>
            Application.streamingAssetsPath + "/" + RawVideoClips.StreamingRelativePath(clip);

        public bool IsPlayWaiting => mIsPlayWaiting;

        private void Log(string msg)
        {
            Debug.Log("[RawVideoPlayer] " + msg);
        }

        /// <summary>Explicit wiring, for scenes that build the player by script instead of the <see cref="LuaHost"/> slot map.</summary>
        public void Configure(UnityEngine.Video.VideoPlayer videoPlayer, RawImage image, CanvasGroup group,
            float width, float height, float fadeInMs, float fadeOutMs, bool alpha)
        {
            player = videoPlayer;
            rawImg = image;
            canvasGroup = group;
            viedeWidth = width;
            viedeHeight = height;
            fadeInTime = fadeInMs;
            fadeOutTime = fadeOutMs;
            isAlpha = alpha;
            mConfigured = true;
        }

        /// <summary>
        /// Type 2 reads the float value; every other type reads the integer value.
        /// </summary>
        private static float Num(LuaParam p, float fallback) =>
            p == null ? fallback : (p.mType == 2 ? (float)p.floatVal : p.intVal);

        private void EnsureConfig()
        {
            // This runs once. After Configure, the slot map and the child lookups are skipped.
            if (mConfigured) return;
            mConfigured = true;
            if (player == null)
            {
                var host = LuaHost.Of(this);
                if (host != null)
                {
                    player = host.Obj<UnityEngine.Video.VideoPlayer>("player");
                    rawImg = host.Obj<RawImage>("rawImg");
                    canvasGroup = host.Obj<CanvasGroup>("canvasGroup");
                    viedeWidth = Num(host.Get("viedeWidth"), viedeWidth);
                    viedeHeight = Num(host.Get("viedeHeight"), viedeHeight);
                    fadeInTime = Num(host.Get("fadeInTime"), fadeInTime);
                    fadeOutTime = Num(host.Get("fadeOutTime"), fadeOutTime);
                    isAlpha = host.Bool("isAlpha");
                }
            }
            // Child and self lookups fill only the references still missing after the explicit or
            // slot-map wiring.
            if (player == null) player = GetComponentInChildren<UnityEngine.Video.VideoPlayer>(true);
            if (rawImg == null) rawImg = GetComponentInChildren<RawImage>(true);
            if (canvasGroup == null) canvasGroup = GetComponent<CanvasGroup>();

            if (player != null)
            {
                // These player settings are forced whichever way the references were wired.
                player.playOnAwake = false;
                player.source = VideoSource.Url;
                player.renderMode = VideoRenderMode.RenderTexture;
                player.aspectRatio = VideoAspectRatio.NoScaling;
                player.waitForFirstFrame = true;
            }
        }

        protected virtual void Awake()
        {
            EnsureConfig();
            if (player == null)
            {
                Log("no VideoPlayer on " + (name));
                return;
            }

            // The handlers are stored in fields so OnDestroy removes the same delegate instances.
            mLoopHandler = _ => OnLoopPointReached();
            mPrepareHandler = _ => OnPrepareCompleted();
            mErrorHandler = (_, message) => OnErrorReceived(message);
            player.loopPointReached += mLoopHandler;
            player.prepareCompleted += mPrepareHandler;
            player.errorReceived += mErrorHandler;

            // The need for frame events is decided once, in Awake. Fade times changed afterwards
            // do not subscribe or unsubscribe.
            mNeedFrameReady = RawVideoMath.NeedFrameReady(fadeInTime, fadeOutTime);
            if (mNeedFrameReady)
            {
                player.sendFrameReadyEvents = true;
                mFrameHandler = (_, frameIdx) => OnVideoFrameReady();
                player.frameReady += mFrameHandler;
            }
            mSubscribed = true;
        }

        protected virtual void OnEnable()
        {
            EnsureConfig();
            // Init runs only once because of mInit, so re-enabling keeps the existing texture and
            // size.
            Init(viedeWidth, viedeHeight);
            // keep hidden until Play
            transform.localScale = Vector3.zero;
        }

        protected virtual void OnDisable()
        {
            mIsPlayWaiting = false;
            StopPrepareTimeout();
            StopPlayingCheck();
            // Clear the idle source so a later player.Play() doesn't render it again.
            mToPlayUrl = "";
            if (player != null) player.url = "";
        }

        protected virtual void OnDestroy()
        {
            StopPlayingCheck();
            if (player != null && mSubscribed)
            {
                player.loopPointReached -= mLoopHandler;
                player.prepareCompleted -= mPrepareHandler;
                player.errorReceived -= mErrorHandler;
                if (mNeedFrameReady) player.frameReady -= mFrameHandler;
            }
            // The target texture is released before the owned one is destroyed.
            if (player != null && player.targetTexture != null) player.targetTexture.Release();
            if (mOwnTexture != null) UnityEngine.Object.Destroy(mOwnTexture);
        }

        /// <summary>Prepares a video so the first frame is ready before play.</summary>
        public void Prepare(string url, bool mute)
        {
            if (!gameObject.activeInHierarchy)
            {
                Log("video player not active, cannot prepare");
                return;
            }
            if (!mInit)
            {
                Log("video player not initialised, cannot prepare");
                return;
            }
            // An already prepared URL returns early. A URL that is the same but not yet prepared
            // calls Prepare again.
            if (player.url == url && player.isPrepared)
            {
                Log("video already prepared or preparing: " + url);
                return;
            }
            // Play mutes the video whenever a separate sound name is given.
            player.audioOutputMode = mute ? VideoAudioOutputMode.None : VideoAudioOutputMode.Direct;
            Log("prepare video: " + url);
            player.url = url;
            player.Prepare();
        }

        /// <summary>
        /// Plays a video from a URL (the current one when null), with an optional completion callback (false when the video
        /// cannot start), an optional sound played alongside (the video is then muted), and an optional per-frame time callback.
        /// <paramref name="keepBackgroundMusic"/> leaves the background music untouched.
        /// </summary>
        public void Play(string url = null, Action<bool> cb = null, string soundName = null, Action<double> playCb = null,
            bool keepBackgroundMusic = false)
        {
            if (!gameObject.activeInHierarchy)
            {
                Log("video player not active, cannot play");
                cb?.Invoke(false);
                return;
            }
            if (!mInit)
            {
                Log("video player not initialised, cannot play");
                cb?.Invoke(false);
                return;
            }
            // A null URL replays the current one. An empty result fails and reports false.
            if (url == null) url = player.url;
            if (string.IsNullOrEmpty(url))
            {
                Log("play failed, empty url");
                cb?.Invoke(false);
                return;
            }

            // A new Play replaces any pending callback; the earlier callback is dropped and never
            // called.
            mCb = cb;
            mSoundName = soundName;
            mPlayCb = playCb;
            this.keepBackgroundMusic = keepBackgroundMusic;
            gameObject.SetActive(true);
            mIsPlayWaiting = true;

            // There are three cases: a new URL is prepared, a prepared URL plays at once, and a
            // URL still preparing waits.
            if (player.url != url)
            {
                Log("preparing video, plays when ready: " + url);
                mToPlayUrl = url;
                // The timeout starts before Prepare, so the 5 s count begins at the request.
                StartPrepareTimeout();
                Prepare(url, soundName != null);
            }
            else if (player.isPrepared)
            {
                Log("video ready, playing: " + url);
                StopPrepareTimeout();
                StartPlayback();
            }
            else
            {
                mToPlayUrl = url;
                Log("video preparing, plays when ready: " + url);
                StartPrepareTimeout();
                Prepare(url, soundName != null);
            }
        }

        private void StartPlayback()
        {
            transform.localScale = Vector3.one;
            // The start alpha depends on whether fades drive the alpha through frame events.
            canvasGroup.alpha = (float)RawVideoMath.StartAlpha(mNeedFrameReady);
            BusinessPauseMusic();
            player.Play();
            StartPlayingCheck();
            // The sound is cleared after playing so that only one sound plays per Play call.
            if (mSoundName != null)
            {
                Sound.Play(mSoundName, 1, 0, 0);
                mSoundName = null;
            }
        }

        /// <summary>Stops playback, resumes the music and fires the completion callback.</summary>
        public void Stop()
        {
            mIsPlayWaiting = false;
            mToPlayUrl = "";
            StopPrepareTimeout();
            StopPlayingCheck();
            if (player != null) player.Stop();
            BusinessUnPauseMusic();
            if (mCb != null)
            {
                // The callback is cleared before it is invoked, so a re-entrant Stop cannot fire
                // it a second time.
                var cb = mCb;
                mCb = null;
                cb(true);
            }
        }

        /// <summary>Waits until no video is pending and none is playing.</summary>
        public IEnumerator YieldUntilEnd()
        {
            // The routine stays pending while a requested URL awaits preparation, as well as while
            // the player runs.
            while (!string.IsNullOrEmpty(mToPlayUrl) || player.isPlaying)
                yield return null;
        }

        /// <summary>Optional second canvas group driven alongside the main one.</summary>
        public void SetCanvasGroup(CanvasGroup group)
        {
            mExtraCanvasGroup = group;
        }

        protected virtual void Init(float width, float height)
        {
            if (mInit) return;
            mInit = true;
            // Non-positive sizes default to 1386 by 640 design pixels.
            if (width <= 0) width = 1386;
            if (height <= 0) height = 640;
            var rect = rawImg.rectTransform;
            rect.sizeDelta = new Vector2(width, height);
            CreateTexture(width, height);

            // The raw image scale comes from the design size, the alpha flag and the current
            // screen size.
            RawVideoMath.RawImageScale(width, height, false, isAlpha, Screen.width, Screen.height, out var x, out var y);
            rect.localScale = new Vector3((float)x, (float)y, 1f);
        }

        /// <summary>Creates the own render texture the player draws into.</summary>
        protected void CreateTexture(float width, float height)
        {
            mOwnTexture = new RenderTexture((int)width, (int)height, 0, RenderTextureFormat.ARGB32);
            mOwnTexture.Create();
            player.targetTexture = mOwnTexture;
            rawImg.texture = mOwnTexture;
        }

        protected virtual void OnLoopPointReached()
        {
            // The watchdog is stopped even when no play is pending.
            StopPlayingCheck();
            // This guard makes finishing happen once, whichever of the loop point and the watchdog
            // comes first.
            if (!mIsPlayWaiting) return;
            mIsPlayWaiting = false;
            StopPrepareTimeout();
            StopPlayingCheck();
            Log("video finished");
            BusinessUnPauseMusic();
            transform.localScale = Vector3.zero;
            player.targetTexture.Release();
            if (mCb != null)
            {
                var cb = mCb;
                mCb = null;
                cb(true);
            }
        }

        private void OnPlayFailed(string reason)
        {
            if (!mIsPlayWaiting) return;
            mIsPlayWaiting = false;
            StopPrepareTimeout();
            StopPlayingCheck();
            player.Stop();
            Log("video failed: " + reason);
            mToPlayUrl = "";
            player.url = "";
            BusinessUnPauseMusic();
            transform.localScale = Vector3.zero;
            if (player.targetTexture != null) player.targetTexture.Release();
            if (mCb != null)
            {
                // The callback is cleared before it is invoked so that it fires only once.
                var cb = mCb;
                mCb = null;
                cb(false);
            }
        }

        private void OnErrorReceived(string message)
        {
            OnPlayFailed("error: " + message);
        }

        private void OnPrepareCompleted()
        {
            // Only the URL that Play asked for starts playing. A Prepare-only call stays prepared
            // and idle.
            if (player.url == mToPlayUrl)
            {
                Log("video prepared, playing: " + player.url);
                StopPrepareTimeout();
                StartPlayback();
                // The URL is cleared after StartPlayback, so YieldUntilEnd sees no gap before
                // isPlaying takes over.
                mToPlayUrl = "";
            }
            else
            {
                Log("video prepared, not playing: " + player.url);
            }
        }

        private void OnVideoFrameReady()
        {
            // The fade alpha comes from the play position against the length and the fade-in and
            // fade-out times in ms.
            var alpha = RawVideoMath.FadeAlpha(player.time, player.length, fadeInTime, fadeOutTime);
            canvasGroup.alpha = (float)alpha;
            if (mExtraCanvasGroup != null) mExtraCanvasGroup.alpha = canvasGroup.alpha;
            if (mPlayCb != null) mPlayCb(player.time);
        }

        private void StopPrepareTimeout()
        {
            if (mTimeoutCo != null)
            {
                StopCoroutine(mTimeoutCo);
                mTimeoutCo = null;
            }
        }

        private void StartPrepareTimeout()
        {
            StopPrepareTimeout();
            mTimeoutCo = StartCoroutine(PrepareTimeoutRoutine());
        }

        private IEnumerator PrepareTimeoutRoutine()
        {
            // The timeout uses real time, so timeScale does not stretch it.
            yield return new WaitForSecondsRealtime(5f);
            mTimeoutCo = null;
            OnPlayFailed("prepare timeout");
        }

        // ---- stall watchdog: polls the video time and ends playback when it stops advancing ----

        private void StopPlayingCheck()
        {
            if (mPlayingCheckCo != null)
            {
                StopCoroutine(mPlayingCheckCo);
                mPlayingCheckCo = null;
            }
        }

        private void StartPlayingCheck()
        {
            StopPlayingCheck();
            mPlayingCheckCo = StartCoroutine(PlayingCheckRoutine());
        }

        private IEnumerator PlayingCheckRoutine()
        {
            // The watchdog uses scaled time. The first sample comes after 0.5 s and later samples
            // every 0.3 s.
            yield return new WaitForSeconds(0.5f);
            // The -1 start marks that no earlier sample exists for the first comparison.
            double lastTime = -1;
            while (mIsPlayWaiting)
            {
                var curTime = player.time;
                if (RawVideoMath.IsStalled(lastTime, curTime))
                {
                    mPlayingCheckCo = null;
                    Log("poll found the video time stalled time=" + curTime.ToString("F3") + " (loopPointReached did not fire)");
                    // A stalled video ends through the same path as the loop point, including the
                    // callback.
                    OnLoopPointReached();
                    yield break;
                }
                lastTime = curTime;
                yield return new WaitForSeconds(0.3f);
            }
            mPlayingCheckCo = null;
        }

        // ---- music hooks: background music is paused during a video unless kept; subclasses may override ----

        protected virtual void BusinessPauseMusic()
        {
            if (keepBackgroundMusic) return;
            Sound.PauseMusic(0f);
        }

        protected virtual void BusinessUnPauseMusic()
        {
            if (keepBackgroundMusic) return;
            Sound.UnPauseMusic(0f);
        }
    }

    /// <summary>
    /// The looping variant: the player loops, the loop point never ends playback and background music is left untouched.
    /// </summary>
    [PortOf("RawVideoPlayerLoop.lua")]
    public class RawVideoPlayerLoop : RawVideoPlayer
    {
        protected override void Awake()
        {
            base.Awake();
            // Looping is set after base.Awake, once the configuration and subscriptions are in
            // place.
            if (player != null) player.isLooping = true;
        }

        protected override void OnLoopPointReached()
        {
            // A looping player never finishes; only a non-looping one ends here.
            if (player.isLooping) return;
            // A player switched to non-looping finishes normally.
            base.OnLoopPointReached();
        }

        /// <summary>
        /// Background music is never paused or resumed by the looping variant.
        /// </summary>
        protected override void BusinessPauseMusic() { }
        protected override void BusinessUnPauseMusic() { }
    }
}
