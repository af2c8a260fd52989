/*
 * Keeps one invite tab selected and plays a short delayed book animation when the selection
 * changes. The tab components are fetched from the LuaHost by name on every property read.
 * SwitchToggle unselects the previous tab, schedules the animation, then selects the new tab and
 * passes it the previous one. OnEnable always switches to the Present tab, Start hides the book
 * spine, and OnDisable clears the two other spines. Only one delayed show is pending at a time,
 * because each new play stops the pending one first.
 */
using System.Collections;
using Clone.Core.App;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Source: Assets/Scripts/Windows/UIInviteToggleMgr.lua
    /// Switches between the invite window's three tabs. When the selection moves
    /// from one tab to another, the old one is unselected and the read-book spine
    /// is shown after a short wait.
    /// </summary>
    [PortOf("UIInviteToggleMgr.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIInviteToggleMgr : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Seconds between a tab change and the book spine appearing.
        /// </summary>
        private const float WaitShowReadBookTime = 0.1f;

        private LuaHost mHost;
        private UIToggleInvitePage mCurToggle;

        /// <summary>
        /// Handle of the pending delayed show, null when none is waiting, so StopReadBookSpine can
        /// skip StopCoroutine.
        /// </summary>
        private Coroutine mReadBookCo;
        private Spine.Unity.SkeletonGraphic mSpineReadBook;
        private Spine.Unity.SkeletonGraphic mSp1;
        private Spine.Unity.SkeletonGraphic mSp2;

        public UIToggleInvitePage CurToggle { get { return mCurToggle; } }

        private void EnsureInit()
        {
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mSpineReadBook = mHost.Obj<Spine.Unity.SkeletonGraphic>("spineReadBook");
            mSp1 = mHost.Obj<Spine.Unity.SkeletonGraphic>("sp1");
            mSp2 = mHost.Obj<Spine.Unity.SkeletonGraphic>("sp2");
        }

        public UIToggleInvitePage TogglePresent
        {
            get { EnsureInit(); return mHost.Port<UIToggleInvitePage>("togglePresent"); }
        }
        public UIToggleInvitePage ToggleSubDetail
        {
            get { EnsureInit(); return mHost.Port<UIToggleInvitePage>("toggleSubDetail"); }
        }
        public UIToggleInvitePage ToggleHistory
        {
            get { EnsureInit(); return mHost.Port<UIToggleInvitePage>("toggleHistory"); }
        }

        private void OnEnable()
        {
            EnsureInit();
            // This runs on every enable, so reopening returns to Present; mCurToggle survives a
            // disable, so when another tab was current it is unselected and the book animation
            // plays again.
            SwitchToggle(TogglePresent);
        }

        private void OnDisable()
        {
            if (mSp1 != null) { mSp1.Clear(); }
            if (mSp2 != null) { mSp2.Clear(); }
        }

        private void Start()
        {
            // Start follows the first OnEnable, where no previous tab existed and no animation was
            // scheduled, so here this only hides the book spine.
            StopReadBookSpine();
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            switch (clicked)
            {
                case "OnPresentClick": SwitchToggle(TogglePresent); break;
                case "OnSubDetailClick": SwitchToggle(ToggleSubDetail); break;
                case "OnHistoryClick": SwitchToggle(ToggleHistory); break;
            }
        }

        public void SwitchToggle(UIToggleInvitePage toggle)
        {
            if (toggle == null)
            {
                return;
            }
            UIToggleInvitePage old = mCurToggle;
            // Choosing the tab that is already current skips the unselect and the animation, but
            // Select is still called on it again.
            if (old != null && old != toggle)
            {
                old.UnSelect();
                PlayReadBookSpine();
            }
            mCurToggle = toggle;
            // Select receives the previous tab, which is null on the first switch and the same tab
            // when it is reselected.
            mCurToggle.Select(old);
        }

        private void PlayReadBookSpine()
        {
            StopReadBookSpine();
            mReadBookCo = StartCoroutine(ReadBook());
        }

        private IEnumerator ReadBook()
        {
            // If StopReadBookSpine stops the coroutine during this wait, the spine never appears.
            yield return new WaitForSeconds(WaitShowReadBookTime);
            if (mSpineReadBook != null)
            {
                mSpineReadBook.gameObject.SetActive(true);
                if (mSpineReadBook.AnimationState != null)
                {
                    // Plays the clip named "animation" once on track 0, with no loop.
                    mSpineReadBook.AnimationState.SetAnimation(0, "animation", false);
                }
            }
            mReadBookCo = null;
        }

        private void StopReadBookSpine()
        {
            EnsureInit();
            if (mReadBookCo != null)
            {
                StopCoroutine(mReadBookCo);
                mReadBookCo = null;
            }
            if (mSpineReadBook != null)
            {
                mSpineReadBook.gameObject.SetActive(false);
            }
        }
    }
}
