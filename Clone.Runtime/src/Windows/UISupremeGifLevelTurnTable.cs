/*
 * Drives one level's daily prize wheel. Set fills in the level's light, labels and slice
 * multipliers. A click on BtnClick checks that the level is unlocked and today's spin is unused,
 * claims the award from the server, then spins the wheel and plays effects. The server's
 * awardRatio picks a slice index for UISupremeGifRollController to rotate to, and when the spin
 * ends AfterRoll waits and opens the award window. OnRolling carries the busy state, true when a
 * spin starts and false when the award window closes, and ChangeRollState copies it into
 * mIsRollAndEff so clicks are ignored in between.
 */
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Numbers;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using Clone.Core.App.SupremeGift;

namespace Clone.Runtime.Windows
{
    [PortOf("UISupremeGifLevelTurnTable.lua")]
    [RequireComponent(typeof(LuaHost))]
    public class UISupremeGifLevelTurnTable : MonoBehaviour, IClickHandler
    {
        private LuaHost mHost;
        private LuaHost Host => mHost != null ? mHost : (mHost = LuaHost.Of(this));

        /// <summary>
        /// True from the start of a spin until the award window closes, and BtnClick returns early
        /// while it is set. It is reset to false on every enable.
        /// </summary>
        private bool mIsRollAndEff;
        /// <summary>
        /// Handle of the running effects sequence, kept so that a new spin or OnDestroy can stop
        /// it.
        /// </summary>
        private Coroutine mPlayEffCor;

        /// <summary>
        /// Raised with true when a claimed spin starts and with false after the award window
        /// closes; outside listeners join through AddCallBack.
        /// </summary>
        public event System.Action<bool> OnRolling;

        private int mLevel;
        /// <summary>
        /// A level given to Set wins. Before Set is called (mLevel is 0) the host's configured
        /// level is used, and a 0 there is treated as locked by BtnClick.
        /// </summary>
        public int Level => mLevel != 0 ? mLevel : Host.Int("level");
        public UISupremeGifRollController TurnTable => Host.Port<UISupremeGifRollController>("turnTable");

        public void AddCallBack(System.Action<bool> fn) => OnRolling += fn;
        public void RemoveCallBack(System.Action<bool> fn) => OnRolling -= fn;

        private void OnEnable()
        {
            mIsRollAndEff = false;
            // Subscribed here and removed in OnDisable, so the handler is attached once per
            // enabled period instead of piling up across re-enables.
            OnRolling += ChangeRollState;
            foreach (GameObject eff in Host.GoArray("effList"))
                if (eff != null) eff.SetActive(false);
        }

        private void ChangeRollState(bool isRolling) => mIsRollAndEff = isRolling;

        private void OnDisable() => OnRolling -= ChangeRollState;

        private void OnDestroy()
        {
            if (mPlayEffCor != null) StopCoroutine(mPlayEffCor);
        }

        public void OnButtonClick(string clicked, LuaHost target)
        { if (clicked == "BtnClick") BtnClick(); }

        public void BtnClick()
        {
            // Blocks re-entry while a spin or its award window is in progress.
            if (mIsRollAndEff) return;
            PlayCenterCircleAnim();
            SupremeGiftData data = DataCenterSupremeGift.Data;
            // A level counts as unlocked only when the player's current level is at least this
            // one; for example, current level 2 with Level 3 shows the tip and stops.
            if (Level == 0 || data.GetCurLevel() < Level) { Tip(Lang.Tr("尚未解锁该至尊等级，请继续加油")); return; }
            // CheckDailyTurnTable returning false means today's spin has already been used.
            if (!data.CheckDailyTurnTable()) { Tip(Lang.Tr("今日已抽奖，请明天再来哦")); return; }
            PullDailyAward();
        }

        private static void Tip(string text)
        {
            // Falls back to a toast when the window tip cannot be shown.
            if (!WindowApi.ShowTips(text)) Toast.Show(text);
        }

        private void PullDailyAward()
        {
            JObject json;
            // The server call and the claim bookkeeping run inside the Silent scope, which is
            // closed before the result is handled.
            using (var _silent = AccountJQ.Silent())
            {
                json = CloneApp.Send("supremeGift/gainDailyAward.do", new Dictionary<string, string>() { ["level"] = Level.ToString(CultureInfo.InvariantCulture) });
                EngagementClaims.AfterClaim(json);
            }
            // A missing reply or a nonzero return code is handed to HttpResult.Ok and no spin
            // happens.
            if (json == null || CloneApp.Ret(json) != 0) { HttpResult.Ok(json); return; }
            GetDailyAwardReq(json["data"] as JObject);
        }

        /// <summary>
        /// Shared generator for choosing among slices that carry the awarded ratio.
        /// </summary>
        private readonly System.Random mRandom = new System.Random();

        public void Set(int level)
        {
            // Stored here so that Level stops falling back to the host value.
            mLevel = level;
            var effs = Host.GoArray("levelLight");
            foreach (GameObject eff in effs)
                if (eff != null) eff.SetActive(false);
            // Lights are 1-based by level, so level 3 lights entry 2. Out-of-range levels leave
            // every light off.
            if (level - 1 >= 0 && level - 1 < effs.Count && effs[level - 1] != null)
                effs[level - 1].SetActive(true);

            SupremeGiftData data = DataCenterSupremeGift.Data;
            GameObject controller = Host.Go("redController");
            // The red marker shows only on the player's current level.
            if (controller != null) controller.SetActive(data.GetCurLevel() == level);

            SupremeGiftLevel levelData = data.GetLevelConfig(level);
            // Without a session, amounts are scaled by 1.
            long scale = CloneApp.Session != null ? CloneApp.Session.GoldScale : 1;
            TMP_Text eqText = Host.Obj<TMP_Text>("txtEstFreeAward");
            if (eqText != null && levelData != null)
                eqText.text = NumberUtil.GetCommaString(NumberUtil.GetDisplayJQ(levelData.EstFreeAward, scale));
            TMP_Text dlText = Host.Obj<TMP_Text>("txtDailyBaseReBet");
            if (dlText != null && levelData != null)
                dlText.text = NumberUtil.Number2stringWithDecimal(NumberUtil.GetDisplayJQ(levelData.DailyBaseRebate, scale), 2);

            // Ratios are matched to roll items by position, and items beyond the ratio count are
            // left unchanged. Entries may be GameObjects or components, so both forms are resolved
            // to a GameObject.
            IReadOnlyList<long> ratios = data.GetDailyRatios();
            LuaParam items = Host.Get("rollItems");
            if (items != null)
                for (int i = 0; i < items.arr.Count; i++)
                {
                    GameObject go = items.arr[i] as GameObject ?? (items.arr[i] as Component)?.gameObject;
                    var item = go != null ? go.GetComponent<UISupremeGifRollItem>() : null;
                    if (item != null && i < ratios.Count) item.SetMultiple(ratios[i], i);
                }
        }

        private void PlayEff(long ratio)
        {
            DataCenterSupremeGift.Data.GetAwardMusic(Level, ratio, out string turnMusic, out string awardMusic);
            // Stops any earlier sequence first, so two sequences never toggle the same effects.
            if (mPlayEffCor != null) StopCoroutine(mPlayEffCor);
            mPlayEffCor = StartCoroutine(PlayEffCo(turnMusic, awardMusic));
        }

        private System.Collections.IEnumerator PlayEffCo(string turnMusic, string awardMusic)
        {
            // Timeline: effect 0 and the turn sound for 4 s, then effect 2, then after 0.5 s the
            // award sound with effect 1, then after 2 s all effect sounds stop and every effect is
            // hidden, about 6.5 s in all. Indices missing from the list are skipped.
            List<GameObject> effs = Host.GoArray("effList");
            static void SetAll(bool on, List<GameObject> effs)
            { foreach (var eff in effs) if (eff != null) eff.SetActive(on); }
            static void SetAt(int i, bool on, List<GameObject> effs)
            { if (i < effs.Count && effs[i] != null) effs[i].SetActive(on); }

            SetAll(false, effs);
            SetAt(0, true, effs);
            Sound.Play(turnMusic);
            yield return new UnityEngine.WaitForSeconds(4f);
            SetAt(0, false, effs);
            SetAt(2, true, effs);
            yield return new UnityEngine.WaitForSeconds(0.5f);
            Sound.Play(awardMusic);
            SetAt(1, true, effs);
            yield return new UnityEngine.WaitForSeconds(2f);
            Sound.StopAllEffectSound();
            SetAll(false, effs);
        }

        private void GetDailyAwardReq(JObject data)
        {
            SupremeGiftData gift = DataCenterSupremeGift.Data;
            // Today's spin is marked as used before the animation starts, so the daily check
            // already fails during the spin.
            gift.SetTodayTurnAward();
            // Sets mIsRollAndEff through ChangeRollState, which blocks further clicks.
            OnRolling?.Invoke(true);

            long ratio = (long?)data?["awardRatio"] ?? 0;
            long awardJq = (long?)data?["awardJQ"] ?? 0;

            // Several slices can share a ratio, so one of their indices is picked at random; if
            // none match, slice 1 is used. Indices are 1-based, as GetTargetAngle expects.
            List<int> idx = gift.GetMultipleValueGrade(ratio);
            int pick = idx.Count > 0 ? idx[mRandom.Next(idx.Count)] : 1;

            var tt = TurnTable;
            // The award window opens only from the rotate callback, after the wheel stops.
            if (tt != null) tt.StartRotate(pick, () => StartCoroutine(AfterRoll(awardJq)));
            PlayEff(ratio);
        }

        private System.Collections.IEnumerator AfterRoll(long awardJq)
        {
            // Pause after the wheel stops, before the award window opens.
            yield return new UnityEngine.WaitForSeconds(2.5f);
            // When the award window closes, the gift window page is refreshed, the busy state is
            // cleared and the wheel returns to slice 1's angle.
            GetAwardWindow.ShowAsync(win => win.SetInfo(new long[] { 0 }, new long[] { awardJq }, () => {
                Clone.Core.App.Windows.BaseWindow window = WindowSystem.Current?.UI.FindWindow("UISupremeGiftWindow");
                (window?.View as WindowHost)?.GetComponent<UISupremeGiftWindow>()?.SetPage();
                OnRolling?.Invoke(false);
                TurnTable?.ResetAngle();
            }), awardJq);
        }

        private void PlayCenterCircleAnim()
        {
            GameObject obj = Host.Go("objCenterCircle");
            // StartCoroutine needs an active component, so an inactive one skips the animation.
            if (obj == null || !isActiveAndEnabled) return;
            StartCoroutine(Bounce(obj.transform));
        }

        private static System.Collections.IEnumerator Bounce(Transform t)
        {
            // Two legs of 0.1 s each: scale goes from 1 to 1.1, then back to 1.
            for (int leg = 0; leg < 2; leg++)
            {
                float from = leg == 0 ? 1f : 1.1f, to = leg == 0 ? 1.1f : 1f;
                for (float e = 0; e < 0.1f; e += UnityEngine.Time.deltaTime)
                {
                    // Stops if the target was destroyed mid-animation.
                    if (t == null) yield break;
                    // Quadratic ease-in-out: s of 0.25 gives 0.125 and s of 0.75 gives 0.875.
                    float s = e / 0.1f; float ease = s < 0.5f ? 2 * s * s : 1 - 2 * (1 - s) * (1 - s);
                    t.localScale = UnityEngine.Vector3.one * UnityEngine.Mathf.Lerp(from, to, ease);
                    yield return null;
                }
                // Snaps to the leg's end scale, because the last frame usually stops short of it.
                if (t != null) t.localScale = UnityEngine.Vector3.one * to;
            }
        }
    }

}
