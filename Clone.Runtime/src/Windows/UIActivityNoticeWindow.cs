using System.Collections;
using Clone.Core.App.Notice;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Port of <c>UIActivityNoticeWindow.lua</c>: the bulletin-card window that
    /// plays <c>eff_UIActivityNoticeWindow</c> from <c>_Animation</c>.
    /// Never crashes — when the clip is missing it logs an error and still
    /// finishes show.
    /// </summary>
    [PortOf("UIActivityNoticeWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIActivityNoticeWindow : MonoBehaviour, IWindowEvents
    {
        public const string WindowName = "UIActivityNoticeWindow";
        /// <summary>The Lua <c>self.aniName</c> key.</summary>
        public const string ClipName = "eff_UIActivityNoticeWindow";
        /// <summary>The PlayerPrefs key holding the double-phone tip deadline.</summary>
        public const string DoublePhoneKey = "DoublePhoneTip";

        Animation mAnim;

        /// <summary>
        /// Counts OnShow calls across all instances. This class never resets it.
        /// </summary>
        public static int Shown { get; private set; }

        /// <summary>
        /// The sibling self-check hook (<c>GetShowDoublePhone</c>): is the
        /// card double-phone tip still valid against the server time.
        /// </summary>
        public static bool GetShowDoublePhone()
        {
            string localStr = PlayerPrefs.GetString(DoublePhoneKey, "");
            return ActivityNoticeRules.ShouldShowDoublePhone(localStr, GameTaskWindowData.ServerNow());
        }

        public static void ResetDoublePhoneTip() => PlayerPrefs.DeleteKey(DoublePhoneKey);

        public void BeforeShow() { }

        public void OnShow()
        {
            Shown++;
            var card = GameTaskWindowData.ActivityData;
            // The deadline is written only when activity data exists; otherwise any earlier stored
            // deadline stays in PlayerPrefs.
            if (card != null)
                PlayerPrefs.SetString(
                    DoublePhoneKey,
                    ActivityNoticeRules.DoublePhoneDeadline(GameTaskWindowData.ServerNow(), card.iDurationSecond));
            // The end of the clip wait hides the window by name through WindowSystem.Current, not
            // through this object's WindowHost.
            StartCoroutine(ShowThenHide());
        }

        IEnumerator ShowThenHide()
        {
            yield return YieldShow();
            WindowSystem.Current?.Hide(WindowName);
        }

        /// <summary>
        /// Plays the clip once, then lets the caller end the window — the
        /// Lua <c>YieldShow</c>. Never throws: a missing clip is logged as an
        /// error and the window simply ends.
        /// </summary>
        public IEnumerator YieldShow()
        {
            if (mAnim == null) mAnim = LuaHost.Of(this).Obj<Animation>("anim");
            // Animation's indexer yields null when no state with that name is on the component. A
            // missing "anim" object is treated the same way.
            var state = mAnim != null ? mAnim[ClipName] : null;
            if (state == null)
            {
                Debug.LogError($"[Clone notice] 059: the animation state {ClipName} is missing");
                // 0 marks a play that could not run, distinct from -1 for no play yet.
                LastClipSeconds = 0f;
                yield break;
            }
            LastClipSeconds = state.length;
            // WaitForSeconds uses scaled time, so a changed Time.timeScale stretches or shortens
            // this wait.
            yield return new WaitForSeconds(state.length);
        }

        /// <summary>The just-awaited clip's length; -1 before any play (for callers).</summary>
        public static float LastClipSeconds { get; private set; } = -1f;

        public void BeforeHide() { }

        public void OnHide() { }
    }
}
