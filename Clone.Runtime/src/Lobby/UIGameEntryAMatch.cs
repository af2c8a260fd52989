using System;
using UnityEngine;
using RTLTMPro;
using TMPro;
using Clone.Core.App;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UIGameEntryAMatch.lua.
    /// The tournament tile: common/award card switch, lock with the window's time line and the
    /// common_eff effect while unlocked.</summary>
    [PortOf("UIGameEntryAMatch.lua")]
    public class UIGameEntryAMatch : UIGameLockEntry
    {
        public const bool TempAMatchOpen = false;
        /// <summary>
        /// Minutes after midnight: 1260 / 60 = 21, so 21:00; 1320 gives 22:00.
        /// </summary>
        public const int TempNextBeginMinutes = 1260; // 21:00
        public const int TempNextEndMinutes = 1320; // 22:00
        private const bool IsWindows = true;

        // props
        private GameObject mCommonObj;
        private GameObject mAwardObj;
        private GameObject mBottomObj;
        private GameObject mCommonEff;
        private RTLTextMeshPro mLockText;

        protected override void Awake()
        {
            base.Awake();
            mCommonObj = mHost.Go("commonObj");
            mAwardObj = mHost.Go("awardObj");
            mBottomObj = mHost.Go("bottomObj");
            mCommonEff = mHost.Go("commonEff");
            mLockText = mHost.Obj<RTLTextMeshPro>("lockText");
        }

        /// <summary>
        /// Replaces the base OnEnable entirely, so the hot/new badges and the level-lock pass never
        /// run for this tile.
        /// </summary>
        protected override void OnEnable()
        {
            InitEntry();
        }

        /// <summary>UIGameEntryAMatch.InitEntry</summary>
        private void InitEntry()
        {
            // The tile always starts locked and on the common card; nothing shown here unlocks it.
            SetLock(true);
            SwitchCommon(true);
        }

        /// <summary>UIGameEntryAMatch.SetLock: common_eff shows while unlocked, and a locked tile
        /// states the window — "UTC" + offset + " HH:mm-HH:mm".</summary>
        protected override void SetLock(bool locked)
        {
            base.SetLock(locked);
            if (mCommonEff != null)
            {
                // The effect is the inverse of the lock: shown only while unlocked.
                mCommonEff.SetActive(!locked);
            }
            if (!locked || mLockText == null)
            {
                return;
            }
            int utcOffset = CloneApp.Session != null ? CloneApp.Session.TimeZone : 0;
            // Format "+0;-0;+0" always signs the offset: 3 gives "UTC+3", 0 gives "UTC+0". The end
            // time is written after the begin time, giving "UTC+3 21:00-22:00".
            string end = TimeSpan.FromMinutes(TempNextEndMinutes).ToString(@"hh\:mm");
            mLockText.text = "UTC" + utcOffset.ToString("+0;-0;+0") + " "
                + TimeSpan.FromMinutes(TempNextBeginMinutes).ToString(@"hh\:mm") + "-" + end;
        }

        /// <summary>UIGameEntryAMatch.SwitchCommon</summary>
        private void SwitchCommon(bool isCommon)
        {
            if (mAwardObj != null)
            {
                // The award card is the inverse of the common card and bottom bar.
                mAwardObj.SetActive(!isCommon);
            }
            if (mCommonObj != null)
            {
                mCommonObj.SetActive(isCommon);
            }
            if (mBottomObj != null)
            {
                mBottomObj.SetActive(isCommon);
            }
        }

        /// <summary>UIGameEntryAMatch.OnClick: the match window is not in the clone yet.</summary>
        protected override void OnClick()
        {
            Toast.NotInCloneYet("066 UIAMatchesWindow");
        }

        /// <summary>UIGameEntryAMatch.BtnLock: the tile-lock toast.</summary>
        protected override void BtnLock()
        {
            Toast.Show("لم تبدأ المسابقة");
        }
    }
}
