using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using RTLTMPro;
using TMPro;
using Clone.Core.App;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIJackpot.lua.
    /// Per-game-tile jackpot label: OnEnable wires the lobby jackpot Changed event → DoJP; DoJP
    /// sets the displayed amount, then rolls the number on the next frame. While the tile is dark
    /// the roll text is coloured with the darkened white.</summary>
    [PortOf("UIJackpot.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UIJackpot : MonoBehaviour
    {
        private RollNumber text;
        private UIGameLockEntry mLockEntry;
        private bool mInit;
        private Coroutine mRollStart;

        /// <summary>UIJackpot.OnEnable: Init, subscribe to LobbyJackpotData.Changed, DoJP().</summary>
        private void OnEnable()
        {
            Init();
            // Paired with the unsubscribe in OnDisable; re-enabling adds the handler once more,
            // not twice.
            LobbyJackpotData.Changed += DoJP;
            DoJP();
        }

        /// <summary>UIJackpot.OnDisable: unsubscribe and forget the roll coroutine.</summary>
        private void OnDisable()
        {
            LobbyJackpotData.Changed -= DoJP;
            // Unity stops this object's coroutines on disable, so the handle is only cleared, not
            // stopped.
            mRollStart = null;
        }

        /// <summary>UIJackpot.Init: once-only: the roll text, its FnSetText = SetText, and the
        /// parent lock entry.</summary>
        private void Init()
        {
            // Guards against re-running lookups and re-assigning FnSetText on every enable.
            if (mInit)
            {
                return;
            }
            mInit = true;
            text = LuaHost.Of(this).Port<RollNumber>("text");
            // The true argument includes inactive parents, so a tile found while hidden still
            // links.
            mLockEntry = GetComponentInParent<UIGameLockEntry>(true);
            if (text != null)
            {
                text.FnSetText = SetText;
            }
        }

        /// <summary>UIJackpot.SetText: when the lock entry is dark, the hex string of
        /// TranColorToDark(Color.white) colours the text; then RollText(num, hexStr).</summary>
        private string SetText(double num)
        {
            string hexStr = null;
            UISetDark dark = mLockEntry != null ? mLockEntry.Dark : null;
            if (dark != null && dark.dark)
            {
                Color notDarkColor = dark.TranColorToDark(Color.white);
                hexStr = Clone.Core.App.Lobby.LobbyJackpot.GetHexStrByUnityColor(
                    notDarkColor.r, notDarkColor.g, notDarkColor.b, notDarkColor.a);
            }
            return Clone.Core.App.Lobby.LobbyJackpot.RollText(num, hexStr);
        }

        /// <summary>UIJackpot.Do: SetNum(display amount, needRoll=false), then restart the
        /// next-frame roll.</summary>
        private void DoJP()
        {
            // No bound roll text means nothing to update and no coroutine is started.
            if (text == null)
            {
                return;
            }
            // The amount is set with needRoll false, so it shows without animating before the
            // roll.
            text.SetNum(LobbyJackpotData.Display(CloneApp.Session), false);
            if (mRollStart != null)
            {
                // Back-to-back Changed events keep a single pending roll; the earlier one is
                // dropped.
                StopCoroutine(mRollStart);
            }
            mRollStart = StartCoroutine(RollNextFrame());
        }

        /// <summary>UIJackpot.SetNumNextFrame: yield null, SetNum(1e+17, true) when enabled.</summary>
        private IEnumerator RollNextFrame()
        {
            yield return null;
            mRollStart = null;
            // The tile may have been hidden during the one-frame wait; a disabled roll text is not
            // started.
            if (text != null && text.isActiveAndEnabled)
            {
                text.SetNum(1e+17, true);
            }
        }

        /// <summary>UIJackpot.MoveToLeft: local scale 0.8 (left) / 1.0.</summary>
        public void MoveToLeft(bool left)
        {
            // 0.8 while left makes room for the BGameScore icon; 1 restores full size.
            this.transform.localScale = Vector3.one * (left ? 0.8f : 1f);
        }
    }
}
