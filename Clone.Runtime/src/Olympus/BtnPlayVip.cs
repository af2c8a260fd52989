using Clone.Core.App.Backend;
using Clone.Core.App.Engagement;
using Clone.Runtime.Lobby;
using Clone.Runtime.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// BtnPlayVip.lua — the home view's VIP button.
    ///
    /// 1. THE LEVEL RING: process.fillAmount follows the PlayVipRing fill;
    ///    a level-up calls PlayVipData.UpdateLevel().
    /// 2. THE ICON: the img_vip0..5 sprites.
    /// 3. THE SCALE: vipTransform takes the ring's icon scale when it has one.
    /// 4. THE EFFECT: eff follows the ring's effect flag.
    /// A click opens the VIP window.
    /// </summary>
    [PortOf("BtnPlayVip.lua")]
    public class BtnPlayVip : MonoBehaviour, IClickHandler
    {
        private readonly PlayVipRing mRing = new PlayVipRing();

        private Image mProcess;
        private Image mVipIcon;
        private Transform mVipTransform;
        private GameObject mEff;
        private bool mBound;
        private bool mSubscribed;

        /// <summary>The children resolve lazily on enable.</summary>
        private void Bind()
        {
            if (mBound)
            {
                return;
            }
            mBound = true;
            LuaHost h = LuaHost.Of(this);
            mProcess = h.Obj<Image>("process");
            mVipIcon = h.Obj<Image>("vipIcon");
            RectTransform rot = h.Obj<RectTransform>("vipTransform");
            // Falls back to the icon's own transform when no vipTransform is set.
            mVipTransform = rot != null ? rot.transform
                          : (mVipIcon != null ? mVipIcon.transform : null);
            mEff = h.Go("eff");
            // Bind runs only once, so this handler is attached once even if the object is enabled
            // many times.
            mRing.LevelUp += _ => PlayVipData.UpdateLevel();
        }

        private void OnEnable()
        {
            Bind();
            // The ring is re-initialised from the account data on every enable, which drops any
            // animation that was cut off by a disable.
            mRing.Init(PlayVipData.PlayVipLevelOfAccount, PlayVipData.Exp, PlayVipData.Plays);
            Apply();
            if (!mSubscribed)
            {
                mSubscribed = true;
                PlayVipData.ExpPushed += OnExpPushed;
            }
        }

        private void OnDisable()
        {
            // stops listening for exp pushes; the icon stays as last drawn
            if (!mSubscribed)
            {
                return;
            }
            mSubscribed = false;
            PlayVipData.ExpPushed -= OnExpPushed;
        }

        private void OnExpPushed(int lastLevel, int curLevel, long exp)
        {
            // Guards against a push that arrives after the object is destroyed or while it is
            // disabled.
            if (this == null || !isActiveAndEnabled)
            {
                return;
            }
            mRing.Push(lastLevel, curLevel, exp, PlayVipData.Plays);
        }

        private void Update()
        {
            double dt = Time.deltaTime;
            // Apply runs only on frames where Tick reports a change.
            if (mRing.Tick(dt))
            {
                Apply();
            }
        }

        /// <summary>
        /// Ring fill, icon sprite, icon scale and effect from the ring state.
        /// </summary>
        private void Apply()
        {
            if (mProcess != null)
            {
                mProcess.fillAmount = (float)mRing.Fill;
            }
            if (mVipIcon != null)
            {
                Sprite sprite = WindowRegistry.FindSprite("img_vip" + mRing.IconLevel);
                // The sprite is assigned only when it changes; a missing img_vip sprite leaves the
                // old one in place.
                if (sprite != null && mVipIcon.sprite != sprite)
                {
                    mVipIcon.sprite = sprite;
                }
            }
            // one discrete step onto the ring's icon scale
            if (mVipTransform != null && mRing.IconScale.HasValue)
            {
                mVipTransform.localScale = Vector3.one * (float)mRing.IconScale.Value;
            }
            if (mEff != null && mEff.activeSelf != mRing.EffOn)
            {
                mEff.SetActive(mRing.EffOn);
            }
        }

        // The button itself opens the VIP window.
        public void OnButtonClick(string clicked, LuaHost target)
        {
            WindowLaunchers.Vip();
        }
    }
}
