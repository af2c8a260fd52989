using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// Friend-page sub-tab toggle with its content page, ported from
    /// Views/UI/UIToggleInvitePage.lua.
    ///
    /// Selecting shows the on mark and, after a wait, plays the page's show
    /// clip ("eff_UIInviteWindow_{PageClassName}_cx"); unselecting plays the
    /// hide clip ("_xs"). The wait is 0.55s when the previous page is another
    /// node and 0.9s otherwise. When a clip cannot be played the page node is
    /// switched with SetActive instead.
    /// </summary>
    [PortOf("UIToggleInvitePage.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIToggleInvitePage : MonoBehaviour
    {
        // Wait time before showing the page, seconds
        const float DefWaitShowTime = 0.9f;
        // Wait time when switching from a different page node, seconds
        const float PageSwitchWaitShowTime = 0.55f;

        // the clip names played, in order
        public static readonly List<string> PlayedClips = new List<string>();

        LuaHost mHost;

        GameObject mOn;     // on mark
        GameObject mOff;    // off mark
        GameObject mPage;   // content page node
        Animation mAni;     // animation playing the page clips

        Coroutine mShowCo;

        void EnsureInit()
        {
            // mHost doubles as the initialized flag.
            if (mHost != null)
            {
                return;
            }
            mHost = LuaHost.Of(this);
            mOn = mHost.Go("on");
            mOff = mHost.Go("off");
            mPage = mHost.Go("page");
            mAni = mHost.Obj<Animation>("ani");
        }

        public GameObject Page
        {
            get
            {
                EnsureInit();
                return mPage;
            }
        }

        /// <summary>
        /// The page node's luaCode with a trailing ".lua" extension stripped.
        /// </summary>
        public string PageClassName
        {
            get
            {
                EnsureInit();
                LuaHost pageHost = mPage != null ? mPage.GetComponent<LuaHost>() : null;
                // Without a page host the name is empty, giving clip names like
                // "eff_UIInviteWindow__cx".
                string luaCode = pageHost != null ? pageHost.luaCode : "";
                if (luaCode != null && luaCode.EndsWith(".lua"))
                {
                    return luaCode.Substring(0, luaCode.Length - 4);
                }
                return luaCode;
            }
        }

        void OnDisable()
        {
            EnsureInit();
            if (mPage != null)
            {
                // The page is hidden when this toggle is disabled, since a pending show coroutine
                // stops with it.
                mPage.SetActive(false);
            }
        }

        public bool IsSelect()
        {
            EnsureInit();
            return mOn != null && mOn.activeSelf;
        }

        /// <summary>
        /// Opens the on mark, closes the off mark and shows this page after
        /// the wait.
        /// </summary>
        public void Select(UIToggleInvitePage lastToggle)
        {
            EnsureInit();
            if (mOn != null)
            {
                mOn.SetActive(true);
            }
            if (mOff != null)
            {
                mOff.SetActive(false);
            }
            ShowPage(lastToggle != null ? lastToggle.Page : null);
        }

        /// <summary>
        /// Closes the on mark, opens the off mark and hides this page.
        /// </summary>
        public void UnSelect()
        {
            EnsureInit();
            if (mOn != null)
            {
                mOn.SetActive(false);
            }
            if (mOff != null)
            {
                mOff.SetActive(true);
            }
            HidePage();
        }

        void ShowPage(GameObject lastPage)
        {
            float waitTime = GetShowWait(lastPage);
            // A show still pending is stopped here, so only the latest Select can play the show clip.
            if (mShowCo != null)
            {
                StopCoroutine(mShowCo);
            }
            mShowCo = StartCoroutine(ShowAfter(waitTime));
        }

        IEnumerator ShowAfter(float wait)
        {
            yield return new WaitForSeconds(wait);
            PlayClip(true);
            mShowCo = null;
        }

        void HidePage()
        {
            // A pending show is cancelled so the page is not reopened after unselecting.
            if (mShowCo != null)
            {
                StopCoroutine(mShowCo);
                mShowCo = null;
            }
            PlayClip(false);
        }

        /// <summary>
        /// The animation clip name of this page's show/hide ("cx" / "xs").
        /// </summary>
        public string GetAniName(bool bShow)
        {
            return string.Format("eff_UIInviteWindow_{0}_{1}",
                PageClassName, bShow ? "cx" : "xs");
        }

        float GetShowWait(GameObject lastPage)
        {
            // A previous page that is another node gets the shorter 0.55s wait; none or this same
            // page gets 0.9s.
            if (lastPage != null && lastPage != mPage)
            {
                return PageSwitchWaitShowTime;
            }
            return DefWaitShowTime;
        }

        void PlayClip(bool show)
        {
            EnsureInit();
            string clip = GetAniName(show);
            // Every attempt is recorded, whether or not the clip plays.
            PlayedClips.Add(clip);
            // The clip must exist, the Animation must be active and Play must succeed; otherwise
            // the page is switched directly.
            if (mAni != null && mAni.isActiveAndEnabled && mAni.GetClip(clip) != null && mAni.Play(clip))
            {
                return;
            }
            // the clip cannot be played: switch the page node directly
            if (mPage != null)
            {
                Debug.LogWarning("[Clone windows] UIToggleInvitePage: clip '" + clip
                    + "' is not available, the page node is switched directly");
                mPage.SetActive(show);
            }
        }
    }
}
