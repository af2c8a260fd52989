/*
 * Shows a per-bet collection progress bar whose value is kept in PlayerPrefs under a key built
 * from the M1 mode, the bet position and the signed-in user. Init, and each bet change after scene
 * init, reads the cached value and rebuilds the bar: its vertical position, one of three idle
 * objects, the matching top Spine loop, and all effects hidden. SwitchIdle moves between idle
 * states as progress changes, showing the new object at once and hiding the old one after a short
 * delay. Object references come from the LuaHost name lookup in Awake, and any that are missing
 * are skipped.
 */
using System.Collections;
using Clone.Core.Billionaire;
using Spine.Unity;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    [PortOf("BillionaireM1Progress.lua")]
    public sealed class BillionaireM1Progress : MonoBehaviour
    {
        private GameObject goProgress;
        private GameObject goIdle1;
        private GameObject goIdle2;
        private GameObject goIdle3;
        private GameObject addProgressEff;
        private GameObject collectFullEff1;
        private GameObject collectFullEff2;
        private GameObject topOpenEff;
        private GameObject topOpenIdleEff;
        private GameObject collectEff;
        private SkeletonAnimation spineProgressRole;
        private SkeletonAnimation spineProgressTop;

        private double mCurProgress;
        private int mCurrentIdle;

        public double CurProgress { get { return mCurProgress; } }
        public int CurrentIdle { get { return mCurrentIdle; } }
        /// <summary>
        /// NaN signals that the progress object was not found, so callers can tell it apart from a
        /// real position.
        /// </summary>
        public float ProgressY { get { return goProgress == null ? float.NaN : goProgress.transform.localPosition.y; } }
        public bool IdleShown(int state)
        {
            GameObject go = IdleGo(state);
            return go != null && go.activeSelf;
        }

        private void Awake()
        {
            LuaHost h = LuaHost.Of(this);
            goProgress = h.Go("goProgress");
            goIdle1 = h.Go("goIdle1");
            goIdle2 = h.Go("goIdle2");
            goIdle3 = h.Go("goIdle3");
            addProgressEff = h.Go("addProgressEff");
            collectFullEff1 = h.Go("collectFullEff1");
            collectFullEff2 = h.Go("collectFullEff2");
            topOpenEff = h.Go("topOpenEff");
            topOpenIdleEff = h.Go("topOpenIdleEff");
            collectEff = h.Go("collectEff");
            spineProgressRole = h.Obj<SkeletonAnimation>("spineProgressRole");
            spineProgressTop = h.Obj<SkeletonAnimation>("spineProgressTop");
        }

        private void OnEnable()
        {
            BillionaireGame.BetChange += OnBetChange;
        }

        private void OnDisable()
        {
            BillionaireGame.BetChange -= OnBetChange;
        }

        /// <summary>
        /// True only when base info has arrived and its cM1Type is 1; this flag goes into the cache
        /// key.
        /// </summary>
        private static bool M1NumByBet()
        {
            return BillionaireGame.BaseInfo != null && BillionaireGame.BaseInfo.cM1Type == 1;
        }

        private static string Key()
        {
            SessionInfo user = CloneApp.Session;
            // The bet index is shifted to start at 1, and a missing session uses user id 0, so
            // signed-out progress shares one key per bet.
            return BillionaireBars.M1CacheKey(M1NumByBet(), BillionaireGame.Bet.Index + 1, user != null ? user.UserId : 0L);
        }

        public static int ReadCache()
        {
            // A missing key reads as 0, and stored values outside 0 to 100 are clamped on read.
            return Mathf.Clamp(PlayerPrefs.GetInt(Key(), 0), 0, 100);
        }

        public static void WriteCache(int progress)
        {
            // Clamped before storing, so WriteCache(130) keeps 100 and WriteCache(-5) keeps 0.
            PlayerPrefs.SetInt(Key(), Mathf.Clamp(progress, 0, 100));
        }

        public void Init()
        {
            mCurProgress = ReadCache();
            InitProgress();
            if (spineProgressRole != null && spineProgressRole.AnimationState != null)
            {
                spineProgressRole.AnimationState.SetAnimation(0, "idle", true);
            }
        }

        private void OnBetChange()
        {
            // Bet changes before BillionaireView finishes its entrance are ignored; only later
            // ones reload the cached value under the new bet's key.
            if (!BillionaireGame.SceneInitComplete)
            {
                return;
            }
            mCurProgress = ReadCache();
            InitProgress();
        }

        /// <summary>
        /// States 1 and 2 map to their own objects; any other value, including 0 and 3, maps to
        /// goIdle3.
        /// </summary>
        private GameObject IdleGo(int state)
        {
            switch (state)
            {
                case 2: return goIdle2;
                case 1: return goIdle1;
                default: return goIdle3;
            }
        }

        private void InitProgress()
        {
            // Resets the whole bar to a resting layout, so no effect from a previous bet stays
            // visible.
            if (addProgressEff != null)
            {
                addProgressEff.SetActive(false);
            }
            if (goProgress != null)
            {
                Vector3 p = goProgress.transform.localPosition;
                goProgress.transform.localPosition = new Vector3(p.x, (float)BillionaireBars.M1ProgressY(mCurProgress), p.z);
            }
            // All three are hidden first so that exactly one idle object, if found, is left
            // active.
            if (goIdle1 != null)
            {
                goIdle1.SetActive(false);
            }
            if (goIdle2 != null)
            {
                goIdle2.SetActive(false);
            }
            if (goIdle3 != null)
            {
                goIdle3.SetActive(false);
            }
            mCurrentIdle = BillionaireBars.M1IdleState(mCurProgress);
            GameObject go = IdleGo(mCurrentIdle);
            if (go != null)
            {
                go.SetActive(true);
            }
            ApplyIdleSpine(mCurrentIdle);
            if (collectFullEff1 != null)
            {
                collectFullEff1.SetActive(false);
            }
            if (collectFullEff2 != null)
            {
                collectFullEff2.SetActive(false);
            }
            if (topOpenEff != null)
            {
                topOpenEff.SetActive(false);
            }
            if (topOpenIdleEff != null)
            {
                topOpenIdleEff.SetActive(false);
            }
            if (collectEff != null)
            {
                collectEff.SetActive(false);
            }
        }

        private void ApplyIdleSpine(int state)
        {
            if (spineProgressTop != null && spineProgressTop.AnimationState != null)
            {
                // Plays a looping animation named idle followed by the state number, for example
                // idle2 for state 2.
                spineProgressTop.AnimationState.SetAnimation(0, "idle" + state, true);
            }
        }

        public void SwitchIdle(double progress)
        {
            int next = BillionaireBars.M1IdleState(progress);
            // Returns early when progress stays in the same state, so repeated calls with growing
            // progress don't restart the animations.
            if (next == mCurrentIdle)
            {
                return;
            }
            GameObject old = IdleGo(mCurrentIdle);
            GameObject cur = IdleGo(next);
            if (cur != null)
            {
                cur.SetActive(true);
            }
            if (old != null)
            {
                // The old object stays visible alongside the new one for 0.2 seconds before it is
                // hidden.
                StartCoroutine(HideAfterFade(old));
            }
            ApplyIdleSpine(next);
            mCurrentIdle = next;
        }

        private IEnumerator HideAfterFade(GameObject go)
        {
            yield return new WaitForSeconds(0.2f);
            go.SetActive(false);
        }
    }
}
