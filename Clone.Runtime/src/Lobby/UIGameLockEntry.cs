using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using Clone.Core.App;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameLockEntry.lua.
    /// Adds the level label + lock cover + button on/off + dark over UIGameEntry: level = the
    /// session's minimum level over the entry's game modes; locked while the player's level is
    /// below it; tapping a locked tile toasts the unlock level.</summary>
    [PortOf("UIGameLockEntry.lua")]
    public class UIGameLockEntry : UIGameEntry
    {
        // props
        protected RTLTextMeshPro mTxtLevel;
        protected GameObject mLock;
        protected Behaviour mBtn;
        protected UISetDark mDark;
        protected int mLevel;

        /// <summary>The tile's UISetDark — UIJackpot reads its `dark` to re-colour the roll text.</summary>
        internal UISetDark Dark
        {
            get { return mDark; }
        }

        protected override void Awake()
        {
            base.Awake();
            // txtLevel / goLock / btn / dark
            mTxtLevel = mHost.Obj<RTLTextMeshPro>("txtLevel");
            mLock = mHost.Go("goLock");
            GameObject btn = mHost.Go("btn");
            // Only a Button counts; a "btn" object without one leaves mBtn null and the enable
            // toggling is skipped.
            mBtn = btn != null ? btn.GetComponent<Button>() : null;
            mDark = mHost.Port<UISetDark>("dark");
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Preview tiles keep the unlocked look SetOnlyShow gave them instead of being
            // re-locked by level.
            if (!mOnlyShow)
            {
                SetLockState();
            }
        }

        /// <summary>UIGameLockEntry.SetLockState: level from the session's MinLevelLimit over the
        /// entry's game modes, then `SetLock(Data.Level < Level)`.</summary>
        protected void SetLockState()
        {
            SessionInfo session = CloneApp.Session;
            // No session gives level 0 and player level 1, so 1 < 0 is false and the tile is
            // unlocked.
            int level = session != null ? session.MinLevelLimit(GetGameModes()) : 0;
            int playerLevel = session != null ? session.Level : 1;
            SetLevel(level);
            // Strictly below: a player exactly at the limit is unlocked, e.g. level 5 with limit
            // 5.
            SetLock(playerLevel < level);
        }

        protected virtual void SetLock(bool locked)
        {
            if (mBtn != null)
            {
                mBtn.enabled = !locked;
            }
            if (mLock != null)
            {
                mLock.SetActive(locked);
            }
            if (mDark != null)
            {
                mDark.SetDark(locked);
            }
        }

        protected void SetLevel(int level)
        {
            if (mTxtLevel != null)
            {
                mTxtLevel.text = "Lv." + level;
            }
            // Stored for BtnLock's toast; stays 0 until SetLockState runs.
            mLevel = level;
        }

        /// <summary>UIGameLockEntry.SetOnlyShow: `SetLock(false); if self.mBtn then self.mBtn:
        /// enabled = false end` — the preview tile shows unlocked-style but can't be clicked.</summary>
        public override void SetOnlyShow()
        {
            base.SetOnlyShow();
            // SetLock(false) re-enables the button, so it must be disabled again after it.
            SetLock(false);
            if (mBtn != null)
            {
                mBtn.enabled = false;
            }
        }

        /// <summary>UIGameLockEntry.BtnLock: the unlock-level toast with {1} replaced by mLevel
        /// (set by SetLockState).</summary>
        protected override void BtnLock()
        {
            // With mLevel 12 the "{1}" placeholder becomes "12".
            Toast.Show("يتم الفتح عند مستوي{1}".Replace("{1}", mLevel.ToString()));
        }
    }
}
