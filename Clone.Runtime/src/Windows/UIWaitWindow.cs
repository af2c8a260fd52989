using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace Clone.Runtime.Windows
{
    /// <summary>Port of UIWaitWindow.lua: a percentage that grows by a
    /// random 10..20 every 0.1s up to 99 — no animation library, just the
    /// coroutine.</summary>
    public class UIWaitWindow : MonoBehaviour, IWindowEvents
    {
        public TMP_Text lablePercent;

        float mPercent;
        Coroutine mCor;

        /// <summary>BeforeShow(): nothing to do.</summary>
        public void BeforeShow() { }

        /// <summary>OnShow(): reset to 0%, set the text, then start the coroutine.</summary>
        public void OnShow()
        {
            mPercent = 0;
            SetPercent();
            mCor = StartCoroutine(AddPercent());
        }

        /// <summary>AddPercent(): every 0.1s, climbing by a step picked once at
        /// random in 10..20, up to 99%.</summary>
        IEnumerator AddPercent()
        {
            // The step is picked once per showing, so the percentage climbs evenly, e.g. a step of
            // 15 goes 15, 30, …, 90, then 99.
            int step = new System.Random().Next(10, 21);   // random integer in [10, 20]
            while (mPercent < 99)
            {
                yield return new WaitForSeconds(0.1f);
                mPercent += step;
                // The value is clamped so it never reads past 99%; only OnHide shows 100%.
                if (mPercent > 99) mPercent = 99;
                SetPercent();
            }
        }

        /// <summary>SetPercent(): show mPercent as "N%".</summary>
        void SetPercent()
        {
            if (lablePercent != null) lablePercent.text = mPercent + "%";
        }

        /// <summary>BeforeHide(): nothing to do.</summary>
        public void BeforeHide() { }

        /// <summary>OnHide(): force 100%, then stop the coroutine.</summary>
        public void OnHide()
        {
            // This writes the text directly without changing mPercent; OnShow starts again from 0.
            if (lablePercent != null) lablePercent.text = "100%";
            if (mCor != null) { StopCoroutine(mCor); mCor = null; }
        }
    }
}
