/*
 * Drives the popup shown when free spins are won. It resolves its image, close button and Spine
 * skeleton from the host once, and lets the caller allow or block clicks. It plays a looping idle
 * or a one-shot confirm animation, and forwards a BtnBack click to the action given to SetClick.
 * Every public method except the click handler and CanClick runs the guarded Init first, so they
 * work even if called before Awake.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Spine.Unity;
using Clone.Core.Olympus;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Free spin game animation. Port of Zeus_Eff_GetFree.lua.
    /// </summary>
    [PortOf("Zeus_Eff_GetFree.lua")]
    public class Zeus_Eff_GetFree : MonoBehaviour, IClickHandler
    {
        private Image m_imgBtn;
        private Button m_btnClose;
        private SkeletonGraphic m_spiZeus;
        private Action mAction;
        private bool mInit;

        private void Init()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            m_imgBtn = host.Obj<Image>("m_imgBtn");
            m_btnClose = host.Obj<Button>("m_btnClose");
            m_spiZeus = host.Obj<SkeletonGraphic>("m_spiZeus");
        }

        private void Awake() => Init();

        public void SetClick(Action action)
        {
            Init();
            mAction = action;
        }

        public void SetAllowClick()
        {
            Init();
            if (m_imgBtn != null) m_imgBtn.raycastTarget = true;
            if (m_btnClose != null) m_btnClose.enabled = true;
        }

        public void SetUnAllowClick()
        {
            Init();
            if (m_imgBtn != null) m_imgBtn.raycastTarget = false;
            if (m_btnClose != null) m_btnClose.enabled = false;
        }

        public void PlaySpiZeusIdle()
        {
            Init();
            if (m_spiZeus == null || m_spiZeus.AnimationState == null) return;
            // Clearing the track and resetting to setup pose drops any pose left by idle7, so the
            // looping idle6 starts clean.
            m_spiZeus.AnimationState.ClearTrack(0);
            m_spiZeus.Skeleton.SetToSetupPose();
            m_spiZeus.Skeleton.UpdateWorldTransform();
            m_spiZeus.AnimationState.SetAnimation(0, "idle6", true);
        }

        public void PlaySpiZeus()
        {
            Init();
            if (m_spiZeus != null && m_spiZeus.AnimationState != null)
                m_spiZeus.AnimationState.SetAnimation(0, "idle7", false);
            // The sound plays even when the skeleton is missing.
            Sound.Play("zeus_free_confirm");
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked == "BtnBack")
                mAction?.Invoke();
        }

        /// <summary>
        /// Reflects the button's enabled flag, toggled by SetAllowClick and SetUnAllowClick; false
        /// when no button was found.
        /// </summary>
        public bool CanClick => m_btnClose != null && m_btnClose.enabled;
    }
}
