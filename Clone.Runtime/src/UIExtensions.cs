/*
 * Three UI components. UICountDown reads its settings from the LuaHost table once, in whichever of
 * Awake, OnEnable, StartCountDown or EndCountDown runs first. It then counts down on a coroutine
 * that waits one unscaled second per tick, updates the label each tick and fires the end event at
 * zero. OnEnable asks CountDownRule whether a countdown started earlier should resume, and from
 * which remaining count. UISetDark darkens or restores a subtree and keeps each Graphic's first
 * color until restore. UIVersionLabel writes the fixed version label on Start.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Account;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime
{
    /// <summary>
    /// Port of UICountDown.lua: a countdown whose fields come from the
    /// host's serialized table. While counting, the button is locked and
    /// the label shows the remaining seconds; at the end the onFinish
    /// lists are toggled and the end event fires.
    /// </summary>
    [PortOf("UICountDown.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UICountDown : MonoBehaviour
    {
        private LuaHost mHost;
        private int mSeconds;
        private TMPro.TMP_Text mSecondsLabel;
        private Button mBtn;
        private List<GameObject> mOnFinishActiveObjs;
        private List<GameObject> mOnFinishInactiveObjs;

        private string mOriginText;
        /// <summary>
        /// Run decrements this after each one-second wait, and the loop ends once it is no longer
        /// above zero.
        /// </summary>
        private int mRemainSeconds;
        /// <summary>
        /// Only one coroutine runs at a time: CountDown and EndCountDown stop this one before
        /// starting another or clearing it.
        /// </summary>
        private Coroutine mCountDownCo;
        /// <summary>
        /// One waiter is reused for every tick, and WaitForSecondsRealtime is not slowed or paused
        /// by Time.timeScale.
        /// </summary>
        private WaitForSecondsRealtime mWaiter;
        private Action mEndEvent;

        public bool IsCounting { get; private set; }
        public int RemainSeconds => mRemainSeconds;
        public string LabelText => mSecondsLabel != null ? mSecondsLabel.text : null;

        /// <summary>Unscaled clock since startup.</summary>
        private static double GetTime() {
            return Time.realtimeSinceStartup;
        }

        protected void Awake() {
            EnsureAwake();
        }

        /// <summary>
        /// The guard lets public calls made before Awake still find their fields, and the setup
        /// runs only once.
        /// </summary>
        private bool mAwoke;
        /// <summary>
        /// Stays -1 until StartCountDown records a start; OnEnable passes it to the resume rule.
        /// </summary>
        private double mLastStartTime = -1d;

        private void EnsureAwake() {
            if (mAwoke) {
                return;
            }
            mAwoke = true;
            mHost = LuaHost.Of(this);
            mSeconds = mHost.Int("seconds");
            mSecondsLabel = mHost.Obj<TMPro.TMP_Text>("secondsLabel");
            mBtn = mHost.Obj<Button>("btn");
            mOnFinishActiveObjs = mHost.GoArray("onFinishActiveObjs");
            mOnFinishInactiveObjs = mHost.GoArray("onFinishInactiveObjs");

            if (mSecondsLabel != null) {
                mOriginText = mSecondsLabel.text;
            }
            // Normalized once here, so a full count and any resumed count both start from the
            // normalized length.
            mSeconds = CountDownRule.NormalizeSeconds(mSeconds);
            mLastStartTime = -1;
            mRemainSeconds = 0;
            mWaiter = new WaitForSecondsRealtime(1f);

            // The initial idle state makes the button clickable, shows the finish-active list and
            // hides the finish-inactive list.
            SetState(false);
        }

        protected void OnEnable() {
            EnsureAwake();
            // On re-enable the rule gets the last start time, the current time and the length. A
            // value restarts counting from that remainder; no value leaves the idle state.
            int? resume = CountDownRule.ResumeRemain(mLastStartTime, GetTime(), mSeconds);
            if (resume.HasValue) {
                CountDown(resume.Value);
            } else {
                SetState(false);
            }
        }

        protected void OnDisable() {
            // Only the handle is dropped here; mLastStartTime is kept, so OnEnable can work out a
            // resume.
            mCountDownCo = null;
        }

        public void AddEndEvent(Action callback) {
            mEndEvent += callback;
        }

        public void RemoveEndEvent(Action callback) {
            mEndEvent -= callback;
        }

        private void SetState(bool isCounting) {
            IsCounting = isCounting;
            // Blanked on every state change; CountDown writes the number right after
            // SetState(true).
            SetSecondsLabel("");
            if (mBtn != null) {
                mBtn.interactable = !isCounting;
            }
            SetObjectArray(mOnFinishActiveObjs, !isCounting);
            SetObjectArray(mOnFinishInactiveObjs, isCounting);
        }

        private static void SetObjectArray(List<GameObject> array, bool active) {
            if (array == null) {
                return;
            }
            foreach (GameObject go in array) {
                if (go != null) {
                    go.SetActive(active);
                }
            }
        }

        public void StartCountDown() {
            EnsureAwake();
            // The start time is recorded before counting begins, and OnEnable's resume check
            // depends on it.
            mLastStartTime = GetTime();
            CountDown();
        }

        public void EndCountDown() {
            EnsureAwake();
            if (mCountDownCo != null) {
                StopCoroutine(mCountDownCo);
            }
            mCountDownCo = null;
            SetState(false);
        }

        private void CountDown(int? seconds = null) {
            if (mCountDownCo != null) {
                StopCoroutine(mCountDownCo);
            }
            mRemainSeconds = seconds ?? mSeconds;
            SetState(true);
            SetSecondsLabel(mRemainSeconds.ToString(
                System.Globalization.CultureInfo.InvariantCulture));
            // While inactive, the state and label are still set but no coroutine starts; a later
            // OnEnable may resume the count.
            if (!isActiveAndEnabled) {
                return;
            }
            mCountDownCo = StartCoroutine(Run());
        }

        private System.Collections.IEnumerator Run() {
            while (mRemainSeconds > 0) {
                yield return mWaiter;
                // With 3 seconds, the label reads 3, then 2, 1 and 0 after three waits, and then
                // the loop exits.
                mRemainSeconds--;
                SetSecondsLabel(mRemainSeconds.ToString(
                    System.Globalization.CultureInfo.InvariantCulture));
            }
            // The state is reset before the end event, so callbacks see the idle state and can
            // start a new countdown.
            SetState(false);
            mCountDownCo = null;
            mEndEvent?.Invoke();
        }

        private void SetSecondsLabel(string seconds) {
            if (mSecondsLabel == null) {
                return;
            }
            mSecondsLabel.text = CountDownRule.FormatLabel(mOriginText, seconds);
        }
    }

    /// <summary>
    /// Darkens a UI subtree: animations and meshes off, every Graphic's
    /// color brought to the HSV value darkV (originals cached and restored),
    /// particle systems cleared and stopped, or played again.
    /// </summary>
    public class UISetDark : MonoBehaviour
    {
        public bool dark = false;
        public float darkV = 0.5f;

        /// <summary>
        /// Holds each Graphic's first color. A second darkening does not overwrite it, so a restore
        /// returns the original color and not the darkened one.
        /// </summary>
        private readonly Dictionary<Graphic, Color> mCache = new Dictionary<Graphic, Color>();

        public void SetDark(bool g) {
            dark = g;
            UpdateUI();
        }

        /// <summary>
        /// Keeps hue, saturation and alpha and replaces only the brightness with darkV. With the
        /// default, a value of 0.9 becomes 0.5, and a value of 0.2 also becomes 0.5.
        /// </summary>
        public Color TranColorToDark(Color c) {
            Color.RGBToHSV(c, out float h, out float s, out float v);
            Color result = Color.HSVToRGB(h, s, darkV);
            result.a = c.a;
            return result;
        }

        private void UpdateUI() {
            foreach (Animation a in GetComponentsInChildren<Animation>(true)) {
                a.enabled = !dark;
            }
            foreach (MeshRenderer m in GetComponentsInChildren<MeshRenderer>(true)) {
                m.enabled = !dark;
            }
            foreach (var g in GetComponentsInChildren<Graphic>(true)) {
                if (dark) {
                    if (!mCache.ContainsKey(g)) {
                        mCache[g] = g.color;
                    }
                    g.color = TranColorToDark(g.color);
                } else if (mCache.TryGetValue(g, out Color origin)) {
                    g.color = origin;
                }
            }
            foreach (var p in GetComponentsInChildren<ParticleSystem>(true)) {
                if (dark) {
                    p.Clear();
                    p.Stop();
                } else {
                    p.Play();
                }
            }
            if (!dark) {
                // The cache is emptied after a restore, so the next darkening captures the colors
                // as they are then.
                mCache.Clear();
            }
        }
    }

    /// <summary>
    /// Shows the constant version label.
    /// </summary>
    public class UIVersionLabel : MonoBehaviour
    {
        public TMPro.TMP_Text text;

        private void Start() {
            SetVersionText();
        }

        public void SetVersionText() {
            if (text != null) {
                text.text = CloneApp.VersionLabel;
            }
        }
    }
}
