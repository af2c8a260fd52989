/*
 * Plays named sound items from a SoundBank through a pool of 2D AudioSources, with one Voice per
 * playing sub-item clip. A single instance is created before the first scene loads and survives
 * scene changes; its Awake indexes the bank's items and category volumes. A play request flows
 * through PlayEx, ChooseSubItems and PlaySubItem, which apply throttling, an instance cap and
 * random gain, pitch and delay, then start the source. Every frame, Update walks mVoices,
 * recomputes each volume from fades, category and global volume, and returns finished or faded
 * voices to the pool. Music keeps one current voice so a new track can cross-fade with the old
 * one.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object2 = UnityEngine.Object;

namespace Clone.Runtime
{
    /// Real-mode Sound.Play: resolves the game's AudioController item (playlist, delay, loop,
    /// category volume, pick mode, instance cap) so SFX sound the way they were authored.
    [DefaultExecutionOrder(-100)]
    public class SoundManager : MonoBehaviour
    {
        /// <summary>
        /// Set by the first Awake and cleared in that instance's OnDestroy.
        /// </summary>
        public static SoundManager Instance { get; private set; }
        /// <summary>
        /// Counts plays rejected by minTimeBetweenPlayCalls over the whole session.
        /// </summary>
        public static int Dropped;
        public static string LastClip;
        public static bool LogPlays = false;
        /// <summary>
        /// Records every started audioId in order, duplicates included, up to PlayedCap entries.
        /// Missing and NoClip hold each name only once.
        /// </summary>
        public static readonly List<string> Played = new List<string>();
        public static readonly List<string> Missing = new List<string>();
        public static readonly List<string> NoClip = new List<string>();

        public const string Prefix = "[Sound]";
        private const int PlayedCap = 4096;
        /// <summary>
        /// Shapes the final gain as linear^1.6, so a linear 0.5 becomes about 0.33.
        /// </summary>
        private const float VolumeExponent = 1.6f;
        /// <summary>
        /// Seconds past a voice's scheduled start before a stopped source counts as finished.
        /// </summary>
        private const double StartGrace = 0.3;

        /// <summary>
        /// Runs before the first scene loads, so the manager and its bank exist before any scene's
        /// scripts ask for sounds.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
        private static void Boot() { Ensure(); }

        /// <summary>
        /// Returns the live instance or makes a new persistent GameObject. AddComponent runs Awake
        /// at once, which sets Instance before the component is returned.
        /// </summary>
        public static SoundManager Ensure()
        {
            if (Instance != null) return Instance;
            GameObject go = new GameObject("SoundManager");
            DontDestroyOnLoad(go);
            return go.AddComponent<SoundManager>();
        }

        private SoundBank mBank;
        /// <summary>
        /// Lookup by item name and per-item play state. Both are filled together, so every item in
        /// mItems has a state entry.
        /// </summary>
        private readonly Dictionary<string, SoundItem> mItems = new Dictionary<string, SoundItem>();
        private readonly Dictionary<SoundItem, ItemState> mState = new Dictionary<SoundItem, ItemState>();
        /// <summary>
        /// Maps category name to volume; categories not listed play at 1.
        /// </summary>
        private readonly Dictionary<string, float> mCategoryVolume = new Dictionary<string, float>();
        /// <summary>
        /// Holds every voice not yet removed by Update, including released ones awaiting removal.
        /// mPool holds stopped sources for reuse.
        /// </summary>
        private readonly List<Voice> mVoices = new List<Voice>();
        private readonly Stack<AudioSource> mPool = new Stack<AudioSource>();

        private float mGlobalVolume = 1f;
        private bool mMusicEnabled = true;
        private Voice mCurrentMusic;

        /// <summary>
        /// The listener this object adds to itself when no other active listener exists.
        /// </summary>
        private AudioListener mOwnListener;
        private double mNextListenerCheck;

        private void Awake()
        {
            // Any later manager destroys its own GameObject, so Instance stays the first one.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
                return;
            }
            Instance = this;
            mBank = Resources.Load<SoundBank>(SoundBank.ResourceName);
            // Without a bank the manager stays alive, but Play and PlayMusic return early and no
            // scene-unload hook is registered.
            if (mBank == null)
            {
                Debug.LogWarning("[Sound] no SoundBank in Resources (run Clone/Import Audio): the clone stays silent");
                return;
            }
            // A repeated category name overwrites the earlier volume. For items, the first entry
            // with a given name wins and later ones are ignored.
            foreach (SoundCategory c in mBank.categories) mCategoryVolume[c.name] = c.volume;
            foreach (SoundItem it in mBank.items)
                if (it != null && !string.IsNullOrEmpty(it.name) && !mItems.ContainsKey(it.name))
                { mItems[it.name] = it; mState[it] = new ItemState(); }
            SceneManager.sceneUnloaded += OnSceneUnloaded;
        }

        private void OnDestroy()
        {
            // Only the registered instance unhooks and clears Instance. A destroyed duplicate
            // leaves the live manager untouched, and Ensure can build a fresh one afterwards.
            if (Instance == this)
            {
                SceneManager.sceneUnloaded -= OnSceneUnloaded;
                Instance = null;
            }
        }

        /// Merge an additional bank (a second AudioController): returns how many items were new.
        public int AddBank(SoundBank bank)
        {
            // A second bank merges only on top of a loaded primary bank, and existing category
            // volumes and item names keep their first values. For example, merging items A and B
            // when A is already known adds B and returns 1.
            if (bank == null || mBank == null) return 0;
            foreach (SoundCategory c in bank.categories)
                if (!mCategoryVolume.ContainsKey(c.name)) mCategoryVolume[c.name] = c.volume;
            int added = 0;
            foreach (SoundItem it in bank.items)
                if (it != null && !string.IsNullOrEmpty(it.name) && !mItems.ContainsKey(it.name))
                { mItems[it.name] = it; mState[it] = new ItemState(); added++; }
            return added;
        }

        public bool HasBank { get { return mBank != null; } }
        public SoundBank Bank { get { return mBank; } }
        public bool HasItem(string name) { return mItems.ContainsKey(name); }
        /// <summary>
        /// Counts delayed, paused and fading voices too, as long as they are not released.
        /// </summary>
        public int ActiveVoiceCount { get { int n = 0; foreach (Voice v in mVoices) if (!v.released) n++; return n; } }

        /// Live voices for the Sound pane.
        public struct VoiceInfo
        {
            public string id, clip, category, mixerGroup;
            public float mixerDb, gain;
            public bool isPlaying, paused, music;
        }

        /// <summary>
        /// Builds a fresh list on each call, skipping released voices and those whose source was
        /// destroyed.
        /// </summary>
        public List<VoiceInfo> Snapshot()
        {
            List<VoiceInfo> list = new List<VoiceInfo>();
            foreach (Voice v in mVoices)
                if (!v.released && v.src != null)
                    list.Add(new VoiceInfo
                    {
                        id = v.audioId, clip = v.sub.clipName, category = v.item.category,
                        mixerGroup = v.item.mixerGroup,
                        mixerDb = v.mixer != null ? v.mixer.Db : 0f, gain = v.src.volume,
                        isPlaying = v.src.isPlaying, paused = v.paused, music = v.channel == Channel.Music,
                    });
            return list;
        }

        /// <summary>
        /// Uses unscaled real time, so fades, delays and throttling ignore Time.timeScale.
        /// </summary>
        private static double Now { get { return Time.realtimeSinceStartupAsDouble; } }

        private void Update()
        {
            double now = Now;
            // Walks backwards so RemoveAt does not shift entries still to be visited.
            for (int i = mVoices.Count - 1; i >= 0; i--)
            {
                Voice v = mVoices[i];
                // Drops voices released elsewhere, such as by Stop or a scene unload, and voices
                // whose source was destroyed. Release does nothing on a voice that is already
                // released.
                if (v.released || v.src == null)
                {
                    Release(v);
                    mVoices.RemoveAt(i);
                    continue;
                }
                float fade = FadeFactor(v, now, out bool fadeOutDone);
                if (fadeOutDone)
                {
                    // A fade started by PauseMusic ends in a pause instead of a release. The
                    // fade-out is cleared so that resuming plays at full fade factor.
                    if (v.pauseAfterFade)
                    {
                        v.pauseAfterFade = false;
                        v.paused = true;
                        v.src.Pause();
                        v.fadeOutStart = -1;
                        v.fadeOutTime = 0;
                    }
                    else
                    {
                        Release(v);
                        mVoices.RemoveAt(i);
                        continue;
                    }
                }
                ApplyVolume(v, fade);
                // A voice not yet started is not "finished" during its delay.
                if (!v.paused && now > v.playAt + StartGrace && !v.src.isPlaying)
                {
                    Release(v);
                    mVoices.RemoveAt(i);
                }
            }
            // Listener checks run once per real-time second rather than every frame.
            if (now >= mNextListenerCheck)
            {
                mNextListenerCheck = now + 1.0;
                EnsureListener();
            }
        }

        /// A scene without an AudioListener drops every source's output entirely. Keep exactly
        /// one listener alive through menu -> gameplay -> menu transitions.
        private void EnsureListener()
        {
            // Counts active listeners other than this object's own. With none, it adds one here;
            // once another appears, it removes its own.
            int other = 0;
            foreach (AudioListener l in Object2.FindObjectsOfType<AudioListener>())
                if (l != mOwnListener && l.isActiveAndEnabled) other++;
            if (other == 0 && mOwnListener == null)
                mOwnListener = gameObject.AddComponent<AudioListener>();
            else if (other > 0 && mOwnListener != null)
            {
                Destroy(mOwnListener);
                mOwnListener = null;
            }
        }

        private static float FadeValue(double t, float total)
        {
            // A zero-length fade is a step: 0 at or before its start and 1 after. Otherwise
            // progress is t/total clamped to 0..1, so 0.25 s into a 0.5 s fade gives 0.5.
            if (total <= 0f) return t <= 0 ? 0f : 1f;
            return Mathf.Clamp01((float)(t / total));
        }

        private float FadeFactor(Voice v, double now, out bool fadeOutDone)
        {
            fadeOutDone = false;
            float f = 1f;
            // The fade-out factor is 1 minus progress. When it reaches 0, the caller releases or
            // pauses the voice.
            if (v.fadeOutStart >= 0)
            {
                float o = 1f - FadeValue(now - v.fadeOutStart, v.fadeOutTime);
                if (o <= 0f) { fadeOutDone = true; return 0f; }
                f *= o;
            }
            // Fade-in applies only until it completes. Before fadeInStart, as for a delayed voice,
            // elapsed time is negative and the factor clamps to 0, so the voice stays silent
            // through its delay.
            if (v.fadeInStart >= 0 && v.fadeInTime > 0 && now - v.fadeInStart < v.fadeInTime)
                f *= FadeValue(now - v.fadeInStart, v.fadeInTime);
            return f;
        }

        private float CategoryVolume(string cat)
        {
            float v;
            // A null category is looked up as the empty name, and unknown categories give 1.
            return mCategoryVolume.TryGetValue(cat ?? "", out v) ? v : 1f;
        }

        private void ApplyVolume(Voice v, float fade)
        {
            // Example: gain 0.8, category 0.5, global 1 and no fade give linear 0.4 and a source
            // volume of 0.4^1.6, about 0.23. Products above 1 are clamped to 1 before the curve.
            float linear = v.volumeExcludingCategory * CategoryVolume(v.item.category) * mGlobalVolume * fade;
            v.src.volume = Mathf.Pow(Mathf.Clamp01(linear), VolumeExponent);
        }

        /// Play a sound effect by name (the game's real audioID).
        public void Play(string name, float volume = 1f, float startTime = 0f, float delay = 0f)
        {
            if (string.IsNullOrEmpty(name)) { Debug.LogError("[Sound] Play: empty sound name"); return; }
            if (mBank == null) return; // no bank at all: genuinely silent
            PlayEx(name, Channel.Default, volume, delay, startTime);
        }

        /// Played music replaces current music (with cross-fade).
        public void PlayMusic(string name, float volume = 1f, float delay = 0f, float startTime = 0f)
        {
            if (string.IsNullOrEmpty(name)) { Debug.LogError("[Sound] PlayMusic: empty name"); return; }
            if (mBank == null || !mMusicEnabled) return;
            bool crossFade = false;
            // Cross-fades only when the current track is neither paused nor released; the old
            // track fades out over musicCrossFadeOut.
            if (mCurrentMusic != null && mCurrentMusic.IsPlaying && !mCurrentMusic.released)
            {
                crossFade = true;
                StopVoice(mCurrentMusic, mBank.musicCrossFadeOut);
            }
            // With no fade-in time, the new track starts at full volume while the old one is still
            // fading out.
            if (mBank.musicCrossFadeIn <= 0f) crossFade = false;
            // startMul 0 keeps the new track silent until FadeIn raises it. mCurrentMusic is
            // replaced even when PlayEx returns null.
            mCurrentMusic = PlayEx(name, Channel.Music, volume, delay, startTime, crossFade ? 0f : 1f);
            if (crossFade && mCurrentMusic != null) FadeIn(mCurrentMusic, mBank.musicCrossFadeIn);
        }

        public void Stop(string name)
        {
            // Unknown names are ignored. Each live voice with this id is released at once, and
            // Update later removes it from mVoices.
            if (string.IsNullOrEmpty(name) || mBank == null || !mItems.ContainsKey(name)) return;
            foreach (Voice v in mVoices.ToArray())
                if (!v.released && v.audioId == name) StopVoice(v, 0f);
        }

        public void StopAllEffectSound()
        {
            // These category names must match the bank's category names exactly; voices in other
            // categories keep playing.
            StopCategory("Sound");
            StopCategory("VO");
            StopCategory("UI");
        }

        public void StopBackGroundMusic() { StopCategory("Music"); }

        private void StopCategory(string cat)
        {
            if (mBank == null) return;
            // Clears the current music reference when it belongs to this category, so a later
            // PlayMusic does not cross-fade from it.
            if (mCurrentMusic != null && mCurrentMusic.item != null && mCurrentMusic.item.category == cat)
                mCurrentMusic = null;
            foreach (Voice v in mVoices.ToArray())
                if (!v.released && v.item.category == cat) StopVoice(v, 0f);
        }

        public void PauseMusic(float fadeOut = 0f)
        {
            Voice m = mCurrentMusic;
            if (m == null || m.released || m.paused) return;
            // With a fade, Update pauses the source once the fade-out ends; without one, it pauses
            // at once. A track that is already paused or released is left as it is.
            if (fadeOut > 0f)
            {
                m.pauseAfterFade = true;
                BeginFadeOut(m, fadeOut);
            }
            else
            {
                m.paused = true;
                m.src.Pause();
            }
        }

        public void UnPauseMusic(float fadeIn = 0f)
        {
            Voice m = mCurrentMusic;
            if (m == null || m.released) return;
            // Cancels any pending fade-to-pause before resuming. With fadeIn the volume restarts
            // from 0; otherwise the fade-out is simply dropped.
            m.pauseAfterFade = false;
            m.fadeOutStart = -1;
            m.fadeOutTime = 0;
            if (m.paused)
            {
                m.paused = false;
                m.src.UnPause();
            }
            if (fadeIn > 0f) FadeIn(m, fadeIn);
        }

        public void SetSoundVolume(float volume)
        {
            // Values are stored unclamped; ApplyVolume clamps the combined product to 0..1.
            SetCategoryVolume("Sound", volume);
            SetCategoryVolume("VO", volume);
            SetCategoryVolume("UI", volume);
        }

        public void SetMusicVolume(float volume) { SetCategoryVolume("Music", volume); }

        /// <summary>
        /// Multiplies every voice, music included, and takes effect on the next Update.
        /// </summary>
        public void SetAllVolume(float volume) { mGlobalVolume = volume; }

        public float GetBackGroundMusicVolume() { return CategoryVolume("Music"); }
        /// <summary>
        /// Reads only the Sound category, though SetSoundVolume also writes VO and UI.
        /// </summary>
        public float GetEffectSoundVolume() { return CategoryVolume("Sound"); }
        public float GlobalVolume { get { return mGlobalVolume; } }

        private void SetCategoryVolume(string cat, float volume)
        {
            mCategoryVolume[cat] = volume;
        }

        // ---- Voices -------------------------------------------------------

        private Voice PlayEx(string audioId, Channel channel, float volume, float delay, float startTime, float startMul = 1f)
        {
            SoundItem item;
            // Unknown names are recorded once in Missing but logged on every call.
            if (!mItems.TryGetValue(audioId, out item))
            {
                if (!Missing.Contains(audioId)) Missing.Add(audioId);
                Debug.LogWarning("[Sound]-missing " + audioId + " (no AudioController item with this name)");
                return null;
            }
            ItemState st = mState[item];
            double now = Now;
            // lastPlayed starts at -1, so an item's first play is never throttled. Example: with a
            // 0.1 s limit, plays at 5.00 and 5.05 drop the second.
            if (st.lastPlayed > 0 && now - st.lastPlayed < item.minTimeBetweenPlayCalls)
            {
                Dropped++;
                if (LogPlays)
                    Debug.Log("[Sound]-drop " + audioId + " (same item within "
                        + item.minTimeBetweenPlayCalls.ToString("0.###", CultureInfo.InvariantCulture) + " s)");
                return null;
            }
            // Among live voices of this id, the one with the earliest playAt is stopped, one per
            // call. At the cap it fades over 0.2 s; over the cap, which happens because fading
            // voices still count, it stops at once. For example, with cap 2 and two live voices,
            // the older fades while the new one plays, so three sound briefly.
            if (item.maxInstanceCount > 0)
            {
                List<Voice> same = new List<Voice>();
                foreach (Voice v in mVoices)
                    if (!v.released && v.audioId == audioId) same.Add(v);
                if (same.Count >= item.maxInstanceCount)
                {
                    Voice oldest = null;
                    foreach (Voice v in same)
                        if (oldest == null || v.playAt < oldest.playAt) oldest = v;
                    if (oldest != null) StopVoice(oldest, same.Count > item.maxInstanceCount ? 0f : 0.2f);
                }
            }
            // Recorded before sub-items are chosen, so the throttle applies even when nothing ends
            // up playing.
            st.lastPlayed = now;
            SoundSubItem[] chosen = ChooseSubItems(item, st);
            if (chosen == null || chosen.Length == 0) return null;
            Voice last = null;
            foreach (SoundSubItem sub in chosen)
            {
                if (sub == null) continue;
                Voice v = PlaySubItem(item, sub, audioId, channel, volume, delay, startTime, st, startMul);
                if (v != null) last = v;
            }
            // When several sub-items play together, the last voice started is returned; null means
            // nothing played.
            return last;
        }

        private static SoundSubItem[] ChooseSubItems(SoundItem item, ItemState st)
        {
            SoundSubItem[] subs = item.subItems;
            if (subs == null || subs.Length == 0) return null;
            int count = subs.Length;
            int pick = 0;
            // A single sub-item is chosen whatever the pickMode.
            if (count > 1)
            {
                switch (item.pickMode)
                {
                    case 0:
                        return null;
                    case 1:
                        pick = UnityEngine.Random.Range(0, count);
                        break;
                    case 3:
                        // Mode 3 steps in order. lastChosen starts at -1, so with 3 entries it
                        // plays 0, 1, 2, 0 and so on.
                        pick = (st.lastChosen + 1) % count;
                        break;
                    case 4:
                        // Mode 4 also steps in order, but from a random first entry.
                        pick = st.lastChosen != -1 ? (st.lastChosen + 1) % count : UnityEngine.Random.Range(0, count);
                        break;
                    case 5:
                        // Mode 5 returns a copy of all sub-items to play at once and leaves
                        // lastChosen unchanged.
                        return (SoundSubItem[])subs.Clone();
                    case 7:
                        pick = 0;
                        break;
                    default:
                        // Random, but never the same entry twice in a row.
                        pick = UnityEngine.Random.Range(0, count - 1);
                        // Example: with count 3 and lastChosen 1, the draw gives 0 or 1, and 1 is
                        // shifted to 2.
                        if (st.lastChosen >= 0 && pick >= st.lastChosen) pick++;
                        break;
                }
            }
            // Remembered for modes 3 and 4 and the default mode.
            st.lastChosen = pick;
            return new SoundSubItem[] { subs[pick] };
        }

        private Voice PlaySubItem(SoundItem item, SoundSubItem sub, string audioId, Channel channel, float volume, float delay, float startTime, ItemState st, float startMul)
        {
            // Sub-items without a clip are recorded once in NoClip and skipped, while the other
            // chosen sub-items still play.
            if (sub.clip == null)
            {
                if (!NoClip.Contains(audioId)) NoClip.Add(audioId);
                if (LogPlays)
                    Debug.LogWarning("[Sound]-noclip " + audioId + " (" + sub.status
                        + (string.IsNullOrEmpty(sub.clipName) ? "" : ": " + sub.clipName) + ")");
                return null;
            }
            // Gain multiplies sub-item, item and caller volume. Random variation then adds a
            // uniform plus-or-minus range and clamps to 0..1, so 0.8 with range 0.1 gives 0.7 to
            // 0.9.
            float gain = sub.volume * item.volume * volume;
            if (sub.randomVolume != 0f || item.loopSequenceRandomVolume != 0f)
            {
                float range = sub.randomVolume + item.loopSequenceRandomVolume;
                gain = Mathf.Clamp01(gain + UnityEngine.Random.Range(-range, range));
            }
            // Pitch shift is in semitones: 12 doubles the playback rate and -12 halves it. Random
            // pitch adds further plus-or-minus semitones.
            float pitch = Mathf.Pow(2f, sub.pitchShift / 12f);
            if (sub.randomPitch != 0f || item.loopSequenceRandomPitch != 0f)
            {
                float range = sub.randomPitch + item.loopSequenceRandomPitch;
                pitch *= Mathf.Pow(2f, UnityEngine.Random.Range(-range, range) / 12f);
            }
            // Caller, sub-item and item delays add up, plus up to randomDelay extra.
            float totalDelay = delay + sub.delay + item.delay;
            if (sub.randomDelay > 0f) totalDelay += UnityEngine.Random.Range(0f, sub.randomDelay);

            // playAt is the real-time start after the delay. Update uses it to detect finished
            // voices, and the instance cap uses it to find the oldest voice.
            Voice v = new Voice
            {
                src = Acquire(), item = item, sub = sub, audioId = audioId, channel = channel,
                volumeExcludingCategory = gain, playAt = Now + Math.Max(0f, totalDelay),
                originScene = SceneManager.GetActiveScene().handle, lastChosen = st.lastChosen,
            };
            AudioSource src = v.src;
            // Each pooled source carries a SoundMixerGain; the item's dB offset is set on each
            // play and reset to 0 on release.
            v.mixer = src.GetComponent<SoundMixerGain>();
            if (v.mixer != null) v.mixer.SetDb(item.mixerDb);
            src.clip = sub.clip;
            src.pitch = pitch;
            src.loop = item.loop == 1 || item.loop == 3 || (item.loop == 2 && item.subItems.Length == 1);
            // The start offset is clamped to just inside the clip, so a startTime past the end
            // starts 1 ms before it.
            src.time = Mathf.Clamp(startTime, 0f, Mathf.Max(0f, sub.clip.length - 0.001f));
            // Fade-in is measured from playAt, so it begins after the delay rather than during it.
            if (sub.fadeIn > 0f)
            {
                v.fadeInStart = v.playAt;
                v.fadeInTime = sub.fadeIn;
            }
            bool unused;
            // Volume is set before Play so the first audible output already has the right gain;
            // startMul 0 keeps a cross-fading music track silent.
            ApplyVolume(v, FadeFactor(v, Now, out unused) * startMul);
            if (totalDelay > 0f) src.PlayDelayed(totalDelay);
            else src.Play();
            mVoices.Add(v);
            if (Played.Count < PlayedCap) Played.Add(audioId);
            LastClip = sub.clipName;
            if (LogPlays)
                Debug.Log("[Sound] " + audioId + " | clip " + sub.clipName
                    + " | gain " + src.volume.ToString("0.000", CultureInfo.InvariantCulture)
                    + " | " + item.category + (channel == Channel.Music ? " music" : "")
                    + (totalDelay > 0f ? " | delay " + totalDelay.ToString("0.###", CultureInfo.InvariantCulture) : ""));
            return v;
        }

        private AudioSource Acquire()
        {
            // Skips pooled sources whose GameObject was destroyed and reuses the first one still
            // alive.
            while (mPool.Count > 0)
            {
                AudioSource pooled = mPool.Pop();
                if (pooled != null) return pooled;
            }
            // New sources are children of the persistent manager, so they survive scene changes.
            // They are fully 2D with no doppler.
            GameObject go = new GameObject("Sound");
            go.transform.SetParent(transform, false);
            AudioSource src = go.AddComponent<AudioSource>();
            src.playOnAwake = false;
            src.spatialBlend = 0f;
            src.dopplerLevel = 0f;
            src.bypassEffects = false;
            src.gameObject.AddComponent<SoundMixerGain>();
            return src;
        }

        private void Release(Voice v)
        {
            // Marking the voice released first makes repeated calls harmless. The source is reset
            // and pooled, but the voice stays in mVoices until Update removes it.
            if (v.released) return;
            v.released = true;
            if (v.src != null)
            {
                v.src.Stop();
                v.src.clip = null;
                v.src.loop = false;
                v.src.pitch = 1f;
                if (v.mixer != null) v.mixer.SetDb(0f);
                mPool.Push(v.src);
            }
            v.src = null;
            if (mCurrentMusic == v) mCurrentMusic = null;
        }

        private void StopVoice(Voice v, float fadeOut)
        {
            if (v == null || v.released) return;
            // A paused source makes no sound, so it is released at once rather than faded.
            if (v.paused) fadeOut = 0f;
            if (fadeOut <= 0f)
            {
                Release(v);
                return;
            }
            BeginFadeOut(v, fadeOut);
        }

        private void BeginFadeOut(Voice v, float seconds)
        {
            double now = Now;
            // An earlier fade-out that ends sooner wins.
            if (v.fadeOutStart >= 0 && v.fadeOutStart + v.fadeOutTime <= now + seconds) return;
            // Otherwise the fade restarts from now. At 10.0 s a 0.5 s request keeps an existing
            // fade that ends at 10.2 s, but replaces one that ends at 11.0 s.
            v.fadeOutStart = now;
            v.fadeOutTime = seconds;
        }

        private void FadeIn(Voice v, float seconds)
        {
            v.fadeInStart = Now;
            v.fadeInTime = seconds;
            // Applied at once so the voice drops to silence before the next Update ramps it up.
            ApplyVolume(v, 0f);
        }

        private void OnSceneUnloaded(Scene scene)
        {
            int handle = scene.handle;
            foreach (Voice v in mVoices.ToArray())
                if (!v.released && v.item.destroyOnLoad && v.originScene == handle) Release(v);
        }

        private sealed class Voice
        {
            public AudioSource src;
            public SoundItem item;
            public SoundSubItem sub;
            public string audioId;
            public Channel channel;
            /// <summary>
            /// Gain from sub-item, item and caller volumes with random variation, before category
            /// volume, global volume and fades are applied.
            /// </summary>
            public float volumeExcludingCategory;
            public double playAt;
            /// <summary>
            /// A value of -1 means no fade of that kind is in progress.
            /// </summary>
            public double fadeInStart = -1, fadeOutStart = -1;
            public float fadeInTime, fadeOutTime;
            public bool paused, pauseAfterFade, stopAfterFade;
            // Voices of destroyOnLoad items stop when the scene they started in unloads.
            public int originScene;
            public bool released;
            public int lastChosen;
            public SoundMixerGain mixer;

            /// <summary>
            /// Also true for delayed and fading voices, unlike AudioSource.isPlaying.
            /// </summary>
            public bool IsPlaying { get { return !released && !paused; } }
        }

        /// <summary>
        /// Per-item state shared by all voices of that item: the last chosen sub-item index and the
        /// last play time, with -1 meaning none yet.
        /// </summary>
        private sealed class ItemState
        {
            public int lastChosen = -1;
            public double lastPlayed = -1;
        }

        /// <summary>
        /// Music marks voices started through PlayMusic; it shows up in logs and Snapshot.
        /// </summary>
        private enum Channel { Default, Music }
    }
}
