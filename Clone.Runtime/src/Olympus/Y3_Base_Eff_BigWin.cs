using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// <para>The big-win celebration overlay (Y3/Base): close / share buttons and the embedded
    /// SlotNewBigWin animation.</para>
    /// <para>Port of Y3_Base_Eff_BigWin: Awake captures the refs, InitEff sizes the scene for
    /// portrait/landscape and deactivates the root, PlayWin/SetTextScaleAndPos/SetWinType/BtnClose
    /// drive the overlay, and BtnShare pauses the effect panel, captures the screen and opens the
    /// share window.</para>
    /// </summary>
    [PortOf("Y3_Base_Eff_BigWin.lua")]
    public class Y3_Base_Eff_BigWin : MonoBehaviour, IClickHandler
    {
        GameObject goBtnClose;
        GameObject goBtnShare;
        SlotNewBigWin newbigWin;
        // Lua's m_iScreenType — 0 portrait, 1 landscape — set in InitEff.
        int m_iScreenType;

        // The big-win amount recorded by SetTextScaleAndPos and passed to the share window;
        // 0 until SetTextScaleAndPos first runs.
        long mCurGoldNum;

        bool mInit;

        // The win type SetWinType resolves from the tier index (1, 2, 3 or 5; 0 for an unknown tier),
        // passed to the share window.
        int mWinType;

        /// <summary>
        /// Init runs only once and is called from Awake, NewBigWin, InitEff and PlayWin, so callers
        /// that reach this component before Awake still get the captured refs.
        /// </summary>
        void Init()
        {
            if (mInit) return;
            mInit = true;
            var h = LuaHost.Of(this);
            goBtnClose = h.Go("goBtnClose");
            goBtnShare = h.Go("goBtnShare");
            newbigWin = h.Port<SlotNewBigWin>("newbigWin");
        }

        void Awake() { Init(); }

        // The embedded big-win animation.
        public SlotNewBigWin NewBigWin
        {
            get { Init(); return newbigWin; }
        }

        /// <summary>
        /// InitEff: sizes the scene for portrait (Width &lt; Height) or landscape, repositions the
        /// share button and sizes the big-win animation, then deactivates the root.
        /// </summary>
        public void InitEff()
        {
            Init();

            // Equal width and height count as landscape, because only a strictly taller screen is
            // portrait.
            if (Screen.width < Screen.height)
            {
                // Portrait.
                m_iScreenType = 0;
                if (goBtnShare != null) goBtnShare.transform.localPosition = new Vector3(0, -364f, 0);
                if (newbigWin != null) newbigWin.SetSize(true);
            }
            else
            {
                // Landscape.
                m_iScreenType = 1;
                if (goBtnShare != null) goBtnShare.transform.localPosition = new Vector3(0, -251.5f, 0);
                if (newbigWin != null) newbigWin.SetSize(false);
            }

            // The overlay starts hidden. PlayWin does not reactivate this root; it only drives the
            // animation.
            gameObject.SetActive(false);
        }

        /// <summary>
        /// PlayWin(idx, winNum): records the tier's win type for BtnShare, then hands off to the
        /// big-win animation.
        /// </summary>
        public IEnumerator PlayWin(int idx, long winNum)
        {
            Init();

            // The win type is recorded before the null check, so BtnShare has a type even when no
            // animation is attached.
            SetWinType(idx);

            if (newbigWin == null)
                yield break;

            // Yielding the animation's enumerator means PlayWin ends only when the animation's
            // Play ends.
            yield return newbigWin.Play(idx, winNum);
        }

        /// <summary>
        /// SetTextScaleAndPos(lbigWinNum): records the big-win amount so BtnShare can pass it to the
        /// share window.
        /// </summary>
        public void SetTextScaleAndPos(long lBigWinNum)
        {
            mCurGoldNum = lBigWinNum;
        }

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Any other button name is ignored.
            if (clicked == "BtnClose") { BtnClose(); return; }
            if (clicked == "BtnShare") { BtnShare(); return; }
        }

        /// <summary>
        /// BtnClose: clears the effect panel's pending do-list so no later pop-up opens over the
        /// overlay, then closes the animation.
        /// </summary>
        public void BtnClose()
        {
            // Null-safe when there is no live game.
            ZeusGame.Current?.Effect?.ClearNextDo();

            if (newbigWin != null)
                newbigWin.BtnClose();
        }

        /// <summary>
        /// Maps a tier index to the win type: 3 → 5, 2 → 3, 1 → 2, 0 → 1; any other tier gives 0.
        /// </summary>
        static int WinType(int tierIndex)
        {
            // For example, tier 2 gives 3, while tier 4 or -1 gives 0.
            switch (tierIndex)
            {
                case 3: return 5;
                case 2: return 3;
                case 1: return 2;
                case 0: return 1;
                default: return 0;
            }
        }

        /// <summary>
        /// SetWinType(par): resolves the win type the share window shows.
        /// </summary>
        public void SetWinType(int tierIndex)
        {
            mWinType = WinType(tierIndex);
        }

        /// <summary>
        /// BtnShare: pauses the effect panel and clears its pending do-list, stops the overlay's auto
        /// close, hides the click effect, then runs the share pipeline.
        /// </summary>
        public void BtnShare()
        {
            // ZeusGame.Current.Effect is this game's effect panel — null outside a live Zeus game.
            Zeus_EffectPanel eff = ZeusGame.Current?.Effect;

            if (eff != null)
            {
                // Pausing before clearing stops the panel from starting its next queued pop-up
                // while the share flow runs.
                eff.SetPause(true);
                eff.ClearNextDo();
            }

            // This keeps the overlay from closing itself underneath the share window.
            if (newbigWin != null)
                newbigWin.StopAutoClose();

            UITouchFeedbackWindow.HideClickEff();

            // A coroutine is needed to wait for the frame end. eff is captured here so that Exit
            // resumes this same panel even if the current game changes meanwhile.
            StartCoroutine(ShareCo(eff));
        }

        /// <summary>
        /// BtnShare's screenshot → share-window pipeline: waits a frame and the end of the next one,
        /// captures the screen and opens the share window with the win type and amount; its exit
        /// callback resumes the effect panel and closes the overlay. When the share window cannot be
        /// shown, a tip is shown and the exit callback runs at once.
        /// </summary>
        IEnumerator ShareCo(Zeus_EffectPanel eff)
        {
            // Restores the effect panel's pause state and closes the overlay after the share screen.
            void Exit()
            {
                if (eff != null)
                    eff.SetPause(false);

                if (newbigWin != null)
                    newbigWin.OnClose();
            }

            // Waiting one frame lets the hidden click effect and the other UI changes render out
            // before the capture.
            yield return null;

            // CaptureScreenshotAsTexture has to be called after rendering finishes, and
            // WaitForEndOfFrame provides that point.
            yield return new WaitForEndOfFrame();

            Texture2D screenshot = ScreenCapture.CaptureScreenshotAsTexture();

            // Exit is passed as the exit callback, so the unpause and the overlay close happen
            // only when the share window ends.
            if (!ShareWindowHandle.ShowShareWindow(screenshot, mWinType, mCurGoldNum, null, Exit))
            {
                Toast.NotInCloneYet("Share window 178 (UIZeusSlotShareWindow)");
                // Exit runs at once here so the effect panel is never left paused when the window
                // cannot be shown.
                Exit();
            }
        }
    }
}
