/*
 * Runs the win screen shown when free spins end. It shows the spin count and win amount, and sizes
 * and places the text by the amount's formatted length and the count's digits. It also plays the
 * Spine and animator effects. A BtnBack click reaches the SetClick action only after
 * PlayAnimYouWinNumLoopEnd has opened the gate, and each accepted click closes it again, so the
 * action fires at most once per call of that method. All public methods except the click handler
 * and CanClick run the guarded Init first.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Spine.Unity;
using Clone.Core.Olympus;
using Clone.Core.App.Numbers;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Free spin end show win. Port of Zeus_Eff_YouWin.lua.
    /// </summary>
    [PortOf("Zeus_Eff_YouWin.lua")]
    public class Zeus_Eff_YouWin : MonoBehaviour, IClickHandler
    {
        private Text m_textFreeTimes;
        /// <summary>
        /// Public, but Init overwrites it with the host lookup.
        /// </summary>
        public TMP_Text m_textYouWinNum;
        private Button m_btnClose;
        private Image m_imgBtn;
        private Image m_imgWordIn;
        private Image m_imgWordFreeSpins;
        private CloneAnimator m_aniYouWin;
        private SkeletonGraphic m_spiChouDuan;

        private Action mAction;
        /// <summary>
        /// Click gate: false until PlayAnimYouWinNumLoopEnd, cleared again by the first accepted
        /// click.
        /// </summary>
        private bool mCanClick;
        private bool mInit;

        public bool CanClick => mCanClick;

        private void Init()
        {
            if (mInit) return;
            mInit = true;
            var host = LuaHost.Of(this);
            m_textFreeTimes = host.Obj<Text>("m_textFreeTimes");
            m_textYouWinNum = host.Obj<TMP_Text>("m_textYouWinNum");
            m_btnClose = host.Obj<Button>("m_btnClose");
            m_imgBtn = host.Obj<Image>("m_imgBtn");
            m_imgWordIn = host.Obj<Image>("m_imgWordIn");
            m_imgWordFreeSpins = host.Obj<Image>("m_imgWordFreeSpins");
            m_aniYouWin = host.Obj<CloneAnimator>("m_aniYouWin");
            m_spiChouDuan = host.Obj<SkeletonGraphic>("m_spiChouDuan");
        }

        private void Awake() => Init();

        public void SetFreeTimes(int iFreeTimes)
        {
            Init();
            if (m_textFreeTimes != null) m_textFreeTimes.text = iFreeTimes.ToString();
        }

        public void SetWinNumTextScaleAndPos(long lYouWinNum)
        {
            Init();
            // Bands by the length of the string from ZeusTools.GetMonyString with 1: up to 13
            // characters gets scale 0.63, 14 gets 0.6, 15 gets 0.55, 16–17 get 0.51 and 18 gets
            // 0.48; longer strings keep the current scale and position.
            int length = ZeusTools.GetMonyString(lYouWinNum, 1).Length;
            var target = m_textYouWinNum != null ? m_textYouWinNum.transform : null;
            if (target == null) return;
            if (length <= 13)
            {
                target.localScale = Vector3.one * 0.63f;
                target.localPosition = new Vector3(-16.5f, 22, 0);
            }
            else if (length <= 14)
            {
                target.localScale = Vector3.one * 0.6f;
                target.localPosition = new Vector3(-16, 20, 0);
            }
            else if (length <= 15)
            {
                target.localScale = Vector3.one * 0.55f;
                target.localPosition = new Vector3(-14, 18, 0);
            }
            else if (length <= 17)
            {
                target.localScale = Vector3.one * 0.51f;
                target.localPosition = new Vector3(-15, 18, 0);
            }
            else if (length <= 18)
            {
                target.localScale = Vector3.one * 0.48f;
                target.localPosition = new Vector3(-16, 16, 0);
            }
        }

        public void SetClick(Action action)
        {
            Init();
            mAction = action;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            if (clicked != "BtnBack" || !mCanClick) return;
            // Cleared before invoking, so a second click, even one raised inside the action, is
            // ignored.
            mCanClick = false;
            mAction?.Invoke();
        }

        public void SetAllowClick()
        {
            Init();
            // Only raycasting changes here; the click gate mCanClick is untouched.
            if (m_imgBtn != null) m_imgBtn.raycastTarget = true;
        }

        public void SetUnAllowClick()
        {
            Init();
            if (m_imgBtn != null) m_imgBtn.raycastTarget = false;
        }

        public void SetWordImgSpace(int iFreeTimes)
        {
            Init();
            if (m_imgWordIn == null || m_imgWordFreeSpins == null) return;
            // Spacing follows the digit count: 7 puts the words at -76 and 147, 25 at -89 and 164,
            // 250 at -92 and 166; 1000 or more leaves them where they were.
            if (iFreeTimes < 10)
            {
                m_imgWordIn.transform.localPosition = new Vector3(-76, 1.5f, 0);
                m_imgWordFreeSpins.transform.localPosition = new Vector3(147, 1.5f, 0);
            }
            else if (iFreeTimes < 100)
            {
                m_imgWordIn.transform.localPosition = new Vector3(-89, 1.5f, 0);
                m_imgWordFreeSpins.transform.localPosition = new Vector3(164, 1.5f, 0);
            }
            else if (iFreeTimes < 1000)
            {
                m_imgWordIn.transform.localPosition = new Vector3(-92, 1.5f, 0);
                m_imgWordFreeSpins.transform.localPosition = new Vector3(166, 1.5f, 0);
            }
        }

        public void PlayAnimYouWinNumLoopEnd()
        {
            Init();
            if (m_aniYouWin != null) m_aniYouWin.Play("zeus_anim_youwin_numburst");
            Sound.Play("zeus_rewards_stop");
            // Opening the gate here means the close click only works once the number burst has
            // started.
            mCanClick = true;
        }

        public void PlaySpiChousDuan()
        {
            Init();
            if (m_spiChouDuan == null || m_spiChouDuan.AnimationState == null) return;
            m_spiChouDuan.AnimationState.SetAnimation(0, "cx", false);
            // In Spine a positive delay on a queued entry counts from the start of the previous
            // entry, so loop takes over 3.83 seconds after cx begins and then repeats.
            m_spiChouDuan.AnimationState.AddAnimation(0, "loop", true, 3.83f);
        }
    }
}
