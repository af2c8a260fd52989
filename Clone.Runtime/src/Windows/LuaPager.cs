using System;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>Mirrors Windows/Component/LuaPager.lua: a paged OSA strip with
    /// optional prev/next buttons and per-index callbacks. CloneListView
    /// supplies the grid pieces.</summary>
    [PortOf("LuaPager.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class LuaPager : MonoBehaviour, IClickHandler
    {
        CloneListView mOsa;
        GameObject mGoNext;
        GameObject mGoPre;
        int mCount;
        int mCurIndex;
        bool mInit;

        /// <summary>Raised with the new index after each selection.</summary>
        public event Action<int> OnIndexChanged;

        /// <summary>The current 0-based page index (LuaPager.CurIndex).</summary>
        public int CurIndex { get { return mCurIndex; } }

        void EnsureInit()
        {
            if (mInit)
                return;
            mInit = true;
            var host = LuaHost.Of(this);
            mOsa = host.Obj<CloneListView>("osa");
            mGoNext = host.Go("goNext");
            mGoPre = host.Go("goPre");
        }

        void Awake()
        {
            // Init may be called from outside before Awake, so both paths go through the one-time
            // EnsureInit.
            EnsureInit(); // the binder caches its references in Awake
        }

        /// <param name="bind">cell fill callback, called once per cell with its
        /// 0-based index.</param>
        public void Init(int count, int startPage, Action<GameObject, int> bind)
        {
            EnsureInit(); // may run before Awake
            mCount = count;
            // startPage is not clamped here; Select clamps it next.
            mCurIndex = startPage;

            // Both buttons are hidden before filling; Select then shows each one that has a page
            // beyond it.
            if (mGoPre != null)
                mGoPre.SetActive(false);
            if (mGoNext != null)
                mGoNext.SetActive(false);

            mOsa.Fill(count, bind);
            Select(mCurIndex, true);
        }

        public void Select(int index, bool notScroll = false)
        {
            // With a count of 0 this clamps to -1, then Max makes it 0.
            index = Mathf.Max(0, Mathf.Min(index, mCount - 1));
            mCurIndex = index;

            if (mGoPre != null)
                mGoPre.SetActive(mCurIndex > 0);
            if (mGoNext != null)
                mGoNext.SetActive(mCurIndex < mCount - 1);

            if (mOsa.Items.Count > 0)
            {
                // The page width is taken from the first cell, so every cell is assumed to be that
                // width.
                float pageWidth = ((RectTransform)mOsa.Items[0].transform).rect.width + mOsa.spacing;
                mOsa.ScrollToPage(index, pageWidth);
            }

            // The event fires on every Select, including Init and a repeat of the same index.
            OnIndexChanged?.Invoke(mCurIndex);
        }

        /// <summary>Steps to the next or previous page, following the list's
        /// reverse direction.</summary>
        public void OnButtonClick(string clicked, LuaHost target)
        {
            // In a reversed list the next button moves to a lower index.
            int step = mOsa.reverse ? -1 : 1;
            if (clicked == "BtnNext")
                Select(mCurIndex + step);
            else if (clicked == "BtnPre")
                Select(mCurIndex - step);
        }
    }
}
