/*
 * Drives the slot's bottom bar. It shows the current bet and reacts to the bet buttons, rolls the
 * win counter and its effects, and shows a tips message in place of the win. It also keeps a
 * machine-state integer that it forwards to the spin-button panel. Awake resolves the children,
 * OnEnable/OnDisable subscribe to BillionaireGame's BetChange and BaseInfoNotice, and Start hides
 * the effects, wires the roller and calls Reset. Reset, InSpin, SpinEnd, SetAuto, InFree and
 * OutFree each get the next state from a BillionaireBars helper, and RefreshUI pushes it to the
 * gray images and to Slot_New_BottomPanelSpin. The win display and the tips text exclude each
 * other.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Clone.Core.App.Numbers;
using Clone.Core.Billionaire;
using Clone.Runtime.Lobby;
using Clone.Runtime.Olympus;
using Spine.Unity;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Bottom panel of the slot: the bet display and bet buttons, the rolling
    /// win counter with its effects, the tips line, and the machine state it
    /// forwards to the spin-button panel (<see cref="Slot_New_BottomPanelSpin"/>).
    /// </summary>
    [PortOf("Slot_New_BottomPanel.lua")]
    public class Slot_New_BottomPanel : MonoBehaviour, IClickHandler
    {
        /// <summary>
        /// Optional prefabs instantiated under this panel on Start; nothing is
        /// created while they are unassigned.
        /// </summary>
        public GameObject betLockPrefab;
        public GameObject betGizmoPrefab;

        /// <summary>
        /// The last panel to Awake becomes Instance. OnDestroy clears it only while it still refers
        /// to this panel, so destroying an older panel does not null out a newer one.
        /// </summary>
        public static Slot_New_BottomPanel Instance { get; private set; }

        public const string GoodLuckText = "حظ سعيد";
        public const string SpinAgainText = "لف مرة أخرى";

        private GoldTextComponent txtBetNum;
        private GameObject goBetWord, goBetWordMax;
        private GameObject maxBet;
        private GameObject goWinWord;
        private GameObject effDeFenLoop, effDeFenBoom, effAddFill, effMaxBet;
        private GameObject goMaxGreenPoint;
        private GameObject[] goGrayImages;
        private BetterRollNumber rollWinNum;
        private TMP_Text txtTips;
        private SkeletonGraphic addBtnSpine;
        private Slot_New_BottomPanelSpin spinBtn;

        /// <summary>
        /// Holds bit flags built by the BillionaireBars helpers. This class and the spin panel test
        /// it against StateFree, StateAuto and StateSpin, and InSpin treats 0 as idle.
        /// </summary>
        private int mState;
        /// <summary>
        /// Handle of the pending SpinTips coroutine, so that a new win or a new spin can cancel a
        /// tip that has not yet been shown.
        /// </summary>
        private Coroutine mSpinTipsCo;

        public int State => mState;
        public string TipsText => txtTips != null ? txtTips.text : null;
        public bool TipsVisible => txtTips != null && txtTips.gameObject.activeSelf;
        public bool BetWordMaxShown => goBetWordMax != null && goBetWordMax.activeSelf;
        /// <summary>
        /// Only the first entry is checked, because RefreshUI always sets every gray image to the
        /// same value.
        /// </summary>
        public bool GrayImagesShown =>
            goGrayImages != null && goGrayImages.Length > 0 &&
            goGrayImages[0] != null && goGrayImages[0].activeSelf;

        void Awake()
        {
            Instance = this;

            // Every later use of these fields checks for null, so an unresolved reference only
            // turns off that piece of UI.
            var lua = LuaHost.Of(this);
            txtBetNum = lua.Obj<GoldTextComponent>("txtBetNum");
            goBetWord = lua.Go("goBetWord");
            goBetWordMax = lua.Go("goBetWordMax");
            goMaxGreenPoint = lua.Go("goMaxGreenPoint");
            maxBet = lua.Go("maxBet");
            goGrayImages = lua.GoArray("goGrayImages").ToArray();
            rollWinNum = lua.Obj<BetterRollNumber>("rollWinNum");
            txtTips = lua.Obj<TMP_Text>("txtTips");
            goWinWord = lua.Go("goWinWord");
            effDeFenLoop = lua.Go("effDeFenLoop");
            effDeFenBoom = lua.Go("effDeFenBoom");
            effAddFill = lua.Go("effAddFill");
            effMaxBet = lua.Go("effMaxBet");
            addBtnSpine = lua.Obj<SkeletonGraphic>("addBtnSpine");
            spinBtn = lua.Obj<Slot_New_BottomPanelSpin>("spinBtn");
        }

        void OnDestroy() { if (Instance == this) Instance = null; }

        void OnEnable()
        {
            // These are static events. Removing the handlers in OnDisable stops a disabled or
            // destroyed panel from still getting bet and base-info callbacks.
            BillionaireGame.BetChange += OnBetChange;
            BillionaireGame.BaseInfoNotice += OnBaseInfoNotice;
        }

        void OnDisable()
        {
            BillionaireGame.BetChange -= OnBetChange;
            BillionaireGame.BaseInfoNotice -= OnBaseInfoNotice;
        }

        void Start()
        {
            Off(maxBet);
            Off(effDeFenLoop);
            Off(effDeFenBoom);
            Off(effMaxBet);

            if (rollWinNum != null)
            {
                // The roller formats its value by passing it through SafeFloor and then
                // GetCommaString.
                rollWinNum.SetFnSetText(num => NumberUtil.GetCommaString(NumberUtil.SafeFloor(num)));
                // When a roll finishes, PlayDeFenEff replaces the looping effect with the one-shot
                // boom.
                rollWinNum.SetEndCb(PlayDeFenEff);
            }
            BusinessLoadBetLockPanel();
            Reset();
            // If base info already arrived before this panel subscribed, the bet display is filled
            // now rather than waiting for the next BetChange.
            if (BillionaireGame.HasBaseInfo) OnBetChange();
        }

        static void Off(GameObject g) { if (g != null) g.SetActive(false); }

        /// <summary>
        /// Lua `BusinessLoadBetLockPanel`: instantiate the betLock and betGizmo
        /// prefabs under this panel as its first siblings. Unassigned prefabs
        /// are skipped.
        /// </summary>
        void BusinessLoadBetLockPanel()
        {
            if (betLockPrefab != null)
            {
                // worldPositionStays is false, so the instance keeps its local layout under the
                // panel. Moving it to first sibling draws it behind the other children.
                GameObject inst = Object.Instantiate(betLockPrefab, transform, false);
                inst.name = betLockPrefab.name;
                inst.transform.SetAsFirstSibling();
            }
            if (betGizmoPrefab != null)
            {
                // This runs after the lock prefab is placed, so the final order is gizmo, then
                // lock, then the existing children.
                GameObject inst = Object.Instantiate(betGizmoPrefab, transform, false);
                inst.name = betGizmoPrefab.name;
                inst.transform.SetAsFirstSibling();
            }
        }

        // ─── click handlers ───────────────────────────────────────────

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // Only the three bet buttons are handled here; any other name is only logged.
            switch (clicked)
            {
                case "BtnReduce": BtnReduce(); break;
                case "BtnAdd": BtnAdd(); break;
                case "BtnMax": BtnMax(); break;
                default:
                    Debug.Log("[Clone billionaire] bottom panel: no handler for " + clicked + " (B3 / B8)");
                    break;
            }
        }

        public void BtnReduce() => BillionaireGame.ChangeBet(-1);
        /// <summary>
        /// The effect runs before ChangeBet, so AddBetEff sees the bet as it was before the change.
        /// At max, the fill effect is skipped but the spine animation still plays.
        /// </summary>
        public void BtnAdd() { AddBetEff(); BillionaireGame.ChangeBet(1); }

        /// <summary>Lua `AddBetEff`: play the "Add_up" spine anim then flip the
        /// add-fill FX. `effMaxBet` is NOT driven from here.</summary>
        void AddBetEff()
        {
            if (addBtnSpine != null && addBtnSpine.AnimationState != null)
            {
                // Activates a hidden spine object before playing "Add_up" once (non-looping) on
                // track 0.
                if (!addBtnSpine.gameObject.activeSelf) addBtnSpine.gameObject.SetActive(true);
                addBtnSpine.AnimationState.SetAnimation(0, "Add_up", false);
            }
            if (!BillionaireGame.Bet.IsMax && effAddFill != null)
            {
                // Turning the object off and then on restarts its effect even if it was already
                // active. The same pattern is used for effMaxBet, maxBet and effDeFenBoom.
                effAddFill.SetActive(false);
                effAddFill.SetActive(true);
            }
        }

        /// <summary>Lua `BtnMax`: the max-bet FX fires unconditionally; the bet
        /// change is skipped when already at max.</summary>
        public void BtnMax()
        {
            if (effMaxBet != null)
            {
                effMaxBet.SetActive(false);
                effMaxBet.SetActive(true);
            }
            // ChangeBet(0) is the call used for max bet.
            if (!BillionaireGame.Bet.IsMax) BillionaireGame.ChangeBet(0);
        }

        // ─── service-event handlers ──────────────────────────────────

        void OnBetChange()
        {
            // Runs on every BetChange and once from Start. The raw bet goes through DisplayGold,
            // and exactly one of goBetWord and goBetWordMax is left visible.
            long cur = BillionaireGame.Bet.CurrentBet;
            bool isMax = BillionaireGame.Bet.IsMax;

            if (txtBetNum != null)
                txtBetNum.SetText(NumberUtil.GetCommaString(BillionaireBars.DisplayGold(cur)));
            if (goBetWord != null) goBetWord.SetActive(!isMax);
            if (goBetWordMax != null) goBetWordMax.SetActive(isMax);

            // Any update that finds the bet at max restarts maxBet and plays the sound, including
            // Start's call.
            if (isMax)
            {
                if (maxBet != null)
                {
                    maxBet.SetActive(false);
                    maxBet.SetActive(true);
                }
                Sound.Play("slot_new_max");
            }
        }

        void OnBaseInfoNotice()
        {
            // New base info only zeroes the roller; the tips text and win word are left as they
            // are.
            if (rollWinNum != null) rollWinNum.Set(0d);
        }

        // ─── Ported surface (Lua module export table) ─────────────────

        public void AddWinNum(long v, bool noRoll = false)
        {
            // A zero or negative win is ignored, so any tip stays on screen.
            if (v <= 0) return;
            // Cancels a pending SpinTips, which would otherwise replace this win with
            // GoodLuckText.
            StopSpinTips();
            if (txtTips != null) txtTips.gameObject.SetActive(false);
            if (goWinWord != null) goWinWord.SetActive(true);

            double win = DisplayJQ(v);
            if (rollWinNum != null)
            {
                // noRoll jumps straight to the sum with the roller's target rather than its shown
                // value. For example, a target of 500 and a win of 200 calls Set(700).
                if (noRoll) rollWinNum.Set(rollWinNum.GetTargetNum() + win);
                else rollWinNum.Add(win);
            }
            if (effDeFenLoop != null) effDeFenLoop.SetActive(true);
        }

        /// <summary>
        /// Replaces the total instead of adding to it. Unlike AddWinNum, it accepts zero or
        /// negative values and leaves effDeFenLoop alone.
        /// </summary>
        public void SetWinNum(long v)
        {
            StopSpinTips();
            if (txtTips != null) txtTips.gameObject.SetActive(false);
            if (goWinWord != null) goWinWord.SetActive(true);
            if (rollWinNum != null) rollWinNum.Set(DisplayJQ(v));
        }

        /// <summary>
        /// Win amounts are converted with the same DisplayGold used for the bet text.
        /// </summary>
        static double DisplayJQ(long raw) => BillionaireBars.DisplayGold(raw);

        /// <summary>Lua `SetWinNumByTips`: the win roller settles on 0 and the
        /// panel shows a message instead.</summary>
        public void ShowTips(string tips)
        {
            if (effDeFenLoop != null) effDeFenLoop.SetActive(false);
            if (txtTips != null) { txtTips.gameObject.SetActive(true); txtTips.text = tips; }
            if (goWinWord != null) goWinWord.SetActive(false);
            if (rollWinNum != null) rollWinNum.Set(0d);
        }

        void PlayDeFenEff()
        {
            if (effDeFenLoop != null) effDeFenLoop.SetActive(false);
            if (effDeFenBoom != null)
            {
                effDeFenBoom.SetActive(false);
                effDeFenBoom.SetActive(true);
            }
        }

        // ─── machine-state drivers ───────────────────────────────────

        public void Reset()
        {
            // State comes from StateReset, then the tip is shown. SetAuto then folds the game's
            // current auto count back into the state and refreshes the UI.
            mState = BillionaireBars.StateReset();
            ShowTips(GoodLuckText);
            RefreshUI();
            SetAuto(BillionaireGame.CurAutoTime);
        }

        public void InSpin()
        {
            // Read before StateInSpin changes mState. The tip sequence starts only when the spin
            // begins from state 0 or exactly StateAuto, so a repeated InSpin mid-spin does not
            // restart it.
            bool previouslyIdleOrAuto = mState == 0
                                     || mState == BillionaireBars.StateAuto;
            mState = BillionaireBars.StateInSpin(mState);
            RefreshUI();

            if (previouslyIdleOrAuto)
            {
                // Keeps at most one SpinTips running.
                StopSpinTips();
                mSpinTipsCo = StartCoroutine(SpinTips());
            }
        }

        /// <summary>
        /// Lua `InSpin`'s sequenced tip message: skipped during free spins;
        /// if a win is showing, complete the roll and wait 0.4s, then show
        /// <see cref="GoodLuckText"/>.
        /// </summary>
        IEnumerator SpinTips()
        {
            // Checked against the state after StateInSpin. In free spins the coroutine ends here
            // without a tip, so the win stays visible.
            if ((mState & BillionaireBars.StateFree) != 0) yield break;
            if (goWinWord != null && goWinWord.activeSelf)
            {
                // Complete jumps the roller to its target. The 0.4 s wait keeps the final win on
                // screen before GoodLuckText replaces it.
                if (rollWinNum != null)
                    rollWinNum.Complete();
                yield return new WaitForSeconds(0.4f);
            }
            ShowTips(GoodLuckText);
            mSpinTipsCo = null;
        }

        void StopSpinTips()
        {
            if (mSpinTipsCo != null)
            {
                StopCoroutine(mSpinTipsCo);
                mSpinTipsCo = null;
            }
        }

        public void SpinEnd()
        {
            // Like SetAuto below, this replaces the state through its BillionaireBars helper and
            // then refreshes the UI.
            mState = BillionaireBars.StateSpinEnd(mState);
            RefreshUI();
        }

        public void SetAuto(int autoTime)
        {
            mState = BillionaireBars.StateSetAuto(mState, autoTime);
            RefreshUI();
        }

        public void InFree(int left, int total)
        {
            // The counter is updated before the state changes; SetFreeTime hides the text when
            // total is 0 or less.
            if (spinBtn != null) spinBtn.SetFreeTime(left, total);
            mState = BillionaireBars.StateInFree(mState);
            RefreshUI();
        }

        public void OutFree()
        {
            // The tip is shown before the state leaves free mode.
            ShowTips(SpinAgainText);
            mState = BillionaireBars.StateOutFree(mState);
            RefreshUI();
        }

        void RefreshUI()
        {
            // The same value goes to every gray image.
            bool grayOn = BillionaireBars.GrayImagesOn(mState);
            if (goGrayImages != null)
                foreach (var g in goGrayImages) if (g != null) g.SetActive(grayOn);
            // Passes the stored quick-stop flag with the state, so a refresh reapplies the spin
            // button's gray overlay.
            if (spinBtn != null) spinBtn.SetState(mState, mCanQuickStop);
        }

        // ─── quick stop ───────────────────────────────────────────────

        /// <summary>Lua <c>SetCanQuickStop</c>: remembers the flag and
        /// forwards it to the spin-button panel.</summary>
        public void SetCanQuickStop(bool can)
        {
            // The flag is stored for later RefreshUI calls and is applied at once with the current
            // state.
            mCanQuickStop = can;
            if (spinBtn != null) spinBtn.SetCanQuickStop(mState, can);
        }

        /// <summary>
        /// Quick stop counts as allowed until SetCanQuickStop says otherwise.
        /// </summary>
        bool mCanQuickStop = true;
    }
}
