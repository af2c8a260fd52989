/*
 * Runs the lobby's top notice popup. SpinLoop pulls notices from GetNoticeInfo, sets their text,
 * plays CoPlaySpin for each one and waits the interval between them until no notice is left.
 * CoPlaySpin chooses the presentation from the notice type and kind: a plain timed pause, the
 * game-notice card with logo, avatar, gold amount and show animation, or the VIP-login banner.
 * Host bindings are read lazily by EnsureSimple, which Awake, OnEnable, ClipSeconds and CoPlaySpin
 * all call, so whichever of them runs first fills the fields. The interval wait is computed on
 * Awake and recomputed whenever the activity calendar reports a change.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using RTLTMPro;
using TMPro;
using Clone.Core.App;
using Clone.Core.App.SpinText;
using Clone.Core.App.Activity;
using Clone.Runtime.Windows;

namespace Clone.Runtime.Lobby
{
    /// <summary>Port of UISimpleSpinTextWindow.lua.
    /// The lobby top-ticker popup: level-up/win notices with the game logo, avatar and gold
    /// amount, the VIP-login banner, and the looping spin with its interval wait.</summary>
    [PortOf("UISimpleSpinTextWindow.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISimpleSpinTextWindow : UISpinTextWindow
    {
        // props
        private Image mImgGameType;
        private Image mBgImage;
        private Avatar mAvatar;
        private Animation mAnimShow;
        private GameObject mObjEff;
        private GameObject mGoldEff;
        private GameObject mAMatchObjEff;
        private GameObject mAMatchGoldObjEff;
        private GameObject mTxtGoldNum;
        private GameObject mTxtPhoneCard;
        private GameObject mUpActivityImage;
        /// <summary>
        /// Both intervals are read from the host, but IsAGame returns false, so only mIntervalB
        /// feeds the wait.
        /// </summary>
        private int mIntervalA;
        private int mIntervalB;
        private int mTempInterval;
        /// <summary>
        /// The number of seconds SpinLoop waits between notices; SetIntervalWait keeps it at 1 or
        /// more.
        /// </summary>
        private float mIntervalWait;

        /// <summary>UISimpleSpinTextWindow.s_LogoTable (the lobby icon sprite names).</summary>
        private static readonly Dictionary<int, string> sSpinLogo = new Dictionary<int, string>
        {
            { 1000, "img_gb_shuiguozhanpanicon" },
            { 2000, "img_gb_xiaomaliicon" },
            { 2101, "img_gb_zhousiicon" },
            { 2200, "img_gb_xiaohuojianicon" },
            { 2300, "img_gb_yinnishenhuaicon" },
            { 2400, "img_gb_aijisltoicon" },
            { 2500, "img_gb_tanguosloticon" },
            { 2600, "img_gb_diaoyuicon" },
            { 2700, "img_gb_dezhouicon" },
            { 2800, "img_gb_dfdc" },
            { 2900, "img_gb_jhyx" },
            { 3000, "img_gb_SL" },
            { 3100, "img_gb_zuqiuicon" },
            { 3200, "img_gb_appleicon" },
            { 3300, "img_gb_mummyicon" },
            { 3400, "img_gb_goalicon" },
            { 4601, "img_gb_sqdq" },
            { 3500, "img_gb_hilo" },
            { 3900, "img_gb_hadisiicon" },
            { 3600, "img_gb_julongbaozangicon" },
            { 4406, "img_gb_brdz" },
            { 4400, "img_gb_lundachuiicon" },
            { 4802, "img_gb_worldcupicon" },
            { 4804, "img_gb_limbo" },
            { 4801, "img_gb_sugaricon" },
            { 4806, "img_gb_st2" },
        };

        /// <summary>The notice backdrop sprite.</summary>
        private const string BGameBackdropSprite = "img_gb_d";

        /// <summary>Length of the show animation clip, -1 when absent.</summary>
        public float ClipSeconds
        {
            get
            {
                EnsureSimple();
                return mAnimShow != null && mAnimShow.clip != null ? mAnimShow.clip.length : -1f;
            }
        }

        /// <summary>The wait between notices — intervalA/intervalB.</summary>
        public float IntervalSeconds
        {
            get { return mIntervalWait; }
        }

        private void EnsureSimple()
        {
            EnsureInit();
            // mAnimShow doubles as the loaded flag: once it is found, later calls skip the reads.
            // If the animShow binding is absent, every call reads all bindings again.
            if (mAnimShow != null)
            {
                return;
            }
            mImgGameType = mHost.Obj<Image>("imgGameType");
            mBgImage = mHost.Obj<Image>("bgImage");
            mAvatar = mHost.Port<Avatar>("avatar");
            mAnimShow = mHost.Obj<Animation>("animShow");
            mObjEff = mHost.Go("objEff");
            mGoldEff = mHost.Go("goldEff");
            mAMatchObjEff = mHost.Go("aMatchObjEff");
            mAMatchGoldObjEff = mHost.Go("aMatchGoldObjEff");
            mTxtGoldNum = mHost.Go("txtGoldNum");
            mTxtPhoneCard = mHost.Go("txtPhoneCard");
            mUpActivityImage = mHost.Go("upActivityImage");
            // an absent binding leaves the interval at zero.
            mIntervalA = mHost.Get("intervalA")?.intVal ?? 0;
            mIntervalB = mHost.Get("intervalB")?.intVal ?? 0;
        }

        /// <summary>The port hosts no match game — every notice uses intervalB.</summary>
        private static bool IsAGame()
        {
            return false;
        }

        protected override void Awake()
        {
            base.Awake();
            EnsureSimple();
            mTempInterval = IsAGame() ? mIntervalA : mIntervalB;
            // This must follow EnsureSimple. Run earlier, both intervals would still be 0 and the
            // wait would drop to 1 second.
            SetIntervalWait();
        }

        /// <summary>The interval wait, at least one second.</summary>
        private void SetIntervalWait()
        {
            // For example, an intervalB of 5 gives 5 s, while an absent, zero or negative
            // intervalB gives 1 s.
            mIntervalWait = Mathf.Max(1, IsAGame() ? mIntervalA : mIntervalB);
        }

        public override void OnShow()
        {
            SpinTextData.AddLocalTopSpinTextInfo();
            base.OnShow();
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            EnsureSimple();
            // Paired with the removal in OnDisable, so a disabled window receives no calendar
            // callbacks.
            ActivityData.Calendar.OnActiveChanged.AddLuaCB(OnActiveChanged);
            OnActiveChanged(0, 0, 0); // initial sync
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            ActivityData.Calendar.OnActiveChanged.RemoveLuaCB(OnActiveChanged);
        }

        private void OnActiveChanged(int id, TimeEventState s, TimeEventState old)
        {
            // The event arguments are ignored: any calendar change hides the activity image and
            // recomputes the interval.
            if (mUpActivityImage != null)
            {
                mUpActivityImage.SetActive(false);
            }
            SetIntervalWait();
        }

        protected override IEnumerator SpinLoop()
        {
            // The loop ends at the first null notice. On the way out it clears mSpinCo and sets
            // mLoopDone, and this method never restarts it.
            SpinTextInfo noticeInfo = GetNoticeInfo();
            while (noticeInfo != null)
            {
                SetText(noticeInfo);
                // CoPlaySpin is stepped by hand and each Current is yielded, which makes its waits
                // part of this coroutine. The interval wait therefore begins only after the notice
                // has finished.
                IEnumerator step = CoPlaySpin(noticeInfo);
                while (step.MoveNext()) yield return step.Current;
                // Each notice takes its CoPlaySpin time plus mIntervalWait. For example, a Common
                // notice with an intervalB of 5 takes 3 + 5 = 8 s.
                yield return new WaitForSeconds(mIntervalWait);
                noticeInfo = GetNoticeInfo();
            }
            mSpinCo = null;
            mLoopDone = true;
        }

        protected override IEnumerator CoPlaySpin(SpinTextInfo info)
        {
            EnsureSimple();
            int type = info.NoticeType;
            // Every optional element is hidden first, so nothing from the previous notice stays
            // visible whichever branch follows.
            if (mTxtGoldNum != null)
            {
                mTxtGoldNum.SetActive(false);
            }
            if (mTxtPhoneCard != null)
            {
                mTxtPhoneCard.SetActive(false);
            }
            if (mObjEff != null)
            {
                mObjEff.SetActive(false);
            }
            if (mGoldEff != null)
            {
                mGoldEff.SetActive(false);
            }
            if (mAMatchObjEff != null)
            {
                mAMatchObjEff.SetActive(false);
            }
            if (mAMatchGoldObjEff != null)
            {
                mAMatchGoldObjEff.SetActive(false);
            }

            // Checked before the Kind test, so a BGame line with this type shows nothing.
            if (type == 10001) // Debug
            {
                yield break;
            }
            if (type == 1000) // Common
            {
                // Common notices show no card here; the 3 s pause only holds the loop before the
                // interval wait.
                yield return new WaitForSeconds(3f);
            }
            else if (type == 10003) // Sys
            {
                // Sys notices yield nothing, so the loop goes straight to the interval wait.
                yield break;
            }
            else if (info.Kind == SpinTextKind.BGame || type == 2000)
            {
                // This branch takes any BGame-kind notice, and also type 2000 of any kind.
                Shown.Add(SpinTextData.TextOf(info));
                if (mBgImage != null)
                {
                    // If the backdrop lookup returns null, the current sprite is kept.
                    mBgImage.sprite = WindowRegistry.FindSprite(BGameBackdropSprite) ?? mBgImage.sprite;
                }
                if (mTxtGoldNum != null)
                {
                    mTxtGoldNum.SetActive(true);
                    GoldTextComponent txtGoldNum = mTxtGoldNum.GetComponent<GoldTextComponent>();
                    if (txtGoldNum != null)
                    {
                        txtGoldNum.SetNum(info.PropNum, false, true, true);
                    }
                }
                if (mGeneralRoot != null)
                {
                    mGeneralRoot.SetActive(true);
                }
                SetGameLogo(info.GameType);
                if (mAvatar != null)
                {
                    mAvatar.SetAvatar(info.AvatarUrl, info.SexType);
                }
                if (mObjEff != null)
                {
                    // Switching the effect off and then on restarts it for each notice.
                    mObjEff.SetActive(false);
                    mObjEff.SetActive(true);
                }
                if (mGoldEff != null)
                {
                    mGoldEff.SetActive(false);
                    mGoldEff.SetActive(true);
                }
                if (mUpActivityImage != null)
                {
                    mUpActivityImage.SetActive(false);
                }
                if (mAnimShow != null)
                {
                    mAnimShow.Play();
                }
                // The card stays up for the show clip's length, or for no time when there is no
                // clip, and is then hidden.
                yield return new WaitForSeconds(
                    mAnimShow != null && mAnimShow.clip != null ? mAnimShow.clip.length : 0f);
                if (mGeneralRoot != null)
                {
                    mGeneralRoot.SetActive(false);
                }
            }
            else if (type == 11000) // VipLogin
            {
                Shown.Add("vip:" + info.UserName);
                if (mPlayVipLoginBanner != null)
                {
                    mPlayVipLoginBanner.ShowNotice(info);
                }
                // The banner stays up for a fixed 4 s, regardless of the interval bindings or the
                // show clip.
                yield return new WaitForSeconds(4f);
                if (mPlayVipLoginBanner != null)
                {
                    mPlayVipLoginBanner.HideNotice();
                }
            }
            else
            {
                // Any other type only logs a warning and yields nothing, so the loop moves
                // straight to the interval wait.
                Debug.LogWarning("[UISimpleSpinTextWindow] wrong notice type shown: " + type);
            }
        }

        /// <summary>UISimpleSpinTextWindow.SetGameLogo.</summary>
        private void SetGameLogo(int gameType)
        {
            // An unknown game type, a missing logo image or a failed sprite lookup each leave the
            // previous logo in place.
            if (mImgGameType == null || !sSpinLogo.TryGetValue(gameType, out string spriteName))
            {
                return;
            }
            Sprite sprite = WindowRegistry.FindSprite(spriteName);
            if (sprite != null)
            {
                mImgGameType.sprite = sprite;
            }
        }

        /// <summary>UISimpleSpinTextWindow.OnOpenNoticeWindow: mUISpinText:HideSpin().</summary>
        protected override void OnOpenNoticeWindow()
        {
            if (mSpinText != null)
            {
                // Without a spin text, opening the notice window changes nothing here.
                mSpinText.HideSpin();
            }
        }
    }
}
