/*
 * Animates the loading bar and then the entry transition. Each enable starts a one-second tween
 * that Update advances, driving the percentage text, fill amount and handle position through
 * SetProcess. PlayLoadingTranslation kills the latest tween and swaps the sounds. It then waits
 * for the summed length of the animator's clips less half a second and raises LoadingCGEnd.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Clone.Core.Olympus;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Loading panel. Port of Zeus_LoadingPanel.lua.
    /// </summary>
    [PortOf("Zeus_LoadingPanel.lua")]
    public class Zeus_LoadingPanel : Y3_BasePanel
    {
        private Image m_imgFill;
        private Image m_imgHandle;
        private TMP_Text m_textProcess;
        private float m_fHandleXBegin;
        private float m_fHandleXEnd;
        private float m_fHandleY;
        /// <summary>
        /// Handle x travels from begin to begin plus this length as progress goes from 0 to 1.
        /// </summary>
        private float m_fHandleMoveLength;
        private CloneAnimator m_animLoading;

        private sealed class Tween { public float t; public bool killed; }
        private readonly List<Tween> mTweens = new List<Tween>();
        /// <summary>
        /// Only the most recent tween, which PlayLoadingTranslation can kill; earlier ones in
        /// mTweens run to completion.
        /// </summary>
        private Tween mTween;

        protected override void Awake()
        {
            base.Awake();
            m_imgFill = mHost.Obj<Image>("m_imgFill");
            m_imgHandle = mHost.Obj<Image>("m_imgHandle");
            m_textProcess = mHost.Obj<TMP_Text>("m_textProcess");
            m_fHandleXBegin = mHost.Int("m_fHandleXBegin", 0);
            m_fHandleXEnd = mHost.Int("m_fHandleXEnd", 0);
            m_fHandleY = mHost.Int("m_fHandleY", 0);
            m_fHandleMoveLength = m_fHandleXEnd - m_fHandleXBegin;
            m_animLoading = mHost.Obj<CloneAnimator>("m_animLoading");
        }

        private void OnEnable() => ChangeProcess();

        private void ChangeProcess()
        {
            Sound.Play("slot_base_loading");
            mTween = new Tween();
            mTweens.Add(mTween);
        }

        private void Update()
        {
            // Iterating backwards keeps indexes valid while RemoveAt drops finished or killed
            // tweens.
            for (int i = mTweens.Count - 1; i >= 0; i--)
            {
                var tw = mTweens[i];
                if (tw.killed) { mTweens.RemoveAt(i); continue; }
                tw.t += Time.deltaTime;
                float p = Mathf.Clamp01(tw.t / 1f);
                // Ease-out curve p(2 − p): at 0.5 seconds p is 0.5 and progress is 0.75, so the
                // text shows 75% and the handle sits three quarters along.
                SetProcess(-p * (p - 2f));
                if (tw.t >= 1f) mTweens.RemoveAt(i);
            }
        }

        private void SetProcess(float p)
        {
            if (m_textProcess != null) m_textProcess.text = Mathf.FloorToInt(p * 100) + "%";
            if (m_imgFill != null) m_imgFill.fillAmount = p;
            if (m_imgHandle != null)
                m_imgHandle.rectTransform.anchoredPosition = new Vector2(m_fHandleXBegin + m_fHandleMoveLength * p, m_fHandleY);
        }

        public IEnumerator PlayLoadingTranslation()
        {
            if (mTween != null) { mTween.killed = true; mTween = null; }
            Sound.Stop("slot_base_loading");
            Sound.Play("zeus_role_entrance");
            float time = 0f;
            if (m_animLoading != null)
            {
                m_animLoading.Play("zeus_anim_loading_translation1");
                var anim = m_animLoading.GetComponent<Animation>();
                foreach (var s in m_animLoading.states)
                {
                    // Sums the clip lengths of every state with a named clip found on the
                    // Animation component.
                    if (!string.IsNullOrEmpty(s.clip) && anim != null && anim[s.clip] != null)
                        time += anim[s.clip].length;
                }
            }
            // The event fires half a second before the summed clip time ends.
            yield return new WaitForSeconds(time - 0.5f);
            Game.Invoke(ZeusEvt.LoadingCGEnd, 0);
        }

        public override void ShowUI(bool active) => gameObject.SetActive(active);
    }
}
