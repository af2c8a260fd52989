/*
 * Shows the spin-area controls that match the state integer passed in by Slot_New_BottomPanel:
 * Spin or Stop, Auto or Stop-Auto, the free-spin counter and the auto count. SetState hides every
 * entry of goAllBtnArr, then turns on what the free, auto and spin bits call for. SetCanQuickStop
 * changes only the gray spin overlay. Spin clicks go to BillionaireBattleMgr and Stop clicks to
 * UIBillionaireTable.QuickStop. A BillionaireLongPress added in Awake drives the auto button's
 * hold, which hides effects, opens the auto-spin choice, and on exit stops the hold sound and
 * continue effect.
 */
using System.Collections;
using System.Linq;
using TMPro;
using UnityEngine;
using Clone.Core.Billionaire;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// The spin-button panel: switches between the Spin, Stop, Auto and
    /// Stop-Auto buttons, shows the free-spin counter and the auto-spin count,
    /// and handles the long press on the auto button.
    /// </summary>
    [PortOf("Slot_New_BottomPanelSpin.lua")]
    public class Slot_New_BottomPanelSpin : MonoBehaviour, IClickHandler
    {
        private GameObject goAutoSpinChoice, goBtnSpin, goBtnSpinGray, goBtnStop;
        private GameObject goBtnAuto, goBtnAutoGray, goBtnStopAuto, goFreeTime, goFreeTimeInFree;
        private GameObject spinContinueEff, spinLoopEff, spinLoopEffAuto, autoCenterTip;
        private GameObject[] goAllBtnArr;
        private TMP_Text txtFreeTime;
        private TMP_Text autoBottomMenuText;

        /// <summary>
        /// Seconds after Start before IdleTimer lights the loop effects.
        /// </summary>
        const float WaitTime = 10f;

        public bool AutoChoiceShown =>
            goAutoSpinChoice != null && goAutoSpinChoice.activeSelf;
        public bool SpinShown => goBtnSpin != null && goBtnSpin.activeSelf;
        public bool StopShown => goBtnStop != null && goBtnStop.activeSelf;
        public bool StopAutoShown => goBtnStopAuto != null && goBtnStopAuto.activeSelf;
        public bool AutoShown => goBtnAuto != null && goBtnAuto.activeSelf;
        public bool LoopEffShown => spinLoopEff != null && spinLoopEff.activeSelf;
        public string AutoBottomText => autoBottomMenuText != null ? autoBottomMenuText.text : null;

        /// <summary>
        /// Raised by the long-press callbacks and readable from outside; nothing in this class
        /// resets them.
        /// </summary>
        public int LongPressStarts { get; private set; }
        public int LongPresses { get; private set; }

        void Awake()
        {
            var lua = LuaHost.Of(this);
            goAutoSpinChoice = lua.Go("goAutoSpinChoice");
            goBtnSpin = lua.Go("goBtnSpin");
            goBtnSpinGray = lua.Go("goBtnSpinGray");
            goBtnStop = lua.Go("goBtnStop");
            goBtnAuto = lua.Go("goBtnAuto");
            goBtnAutoGray = lua.Go("goBtnAutoGray");
            goBtnStopAuto = lua.Go("goBtnStopAuto");
            goFreeTime = lua.Go("goFreeTime");
            goFreeTimeInFree = lua.Go("goFreeTimeInFree");
            spinContinueEff = lua.Go("spinContinueEff");
            spinLoopEff = lua.Go("spinLoopEff");
            spinLoopEffAuto = lua.Go("spinLoopEffAuto");
            autoCenterTip = lua.Go("autoCenterTip");
            goAllBtnArr = lua.GoArray("goAllBtnArr").ToArray();
            txtFreeTime = lua.Obj<TMP_Text>("txtFreeTime");
            autoBottomMenuText = lua.Obj<TMP_Text>("autoBottomMenuText");

            // Install the long-press handler on the auto button unless one is
            // already there.
            var auto = transform.Find("AutoSpinGroup/BtnAuto");
            // Added only when the child path exists and it has no handler yet, so an existing
            // handler keeps its own settings. A new handler gets 0.7 seconds and the three
            // callbacks below.
            if (auto != null && auto.GetComponent<BillionaireLongPress>() == null)
            {
                var lp = auto.gameObject.AddComponent<BillionaireLongPress>();
                lp.seconds = 0.7f;
                lp.onStart = BtnAutoLongPressStart;
                lp.onLongPress = BtnAutoLongPress;
                lp.onExit = BtnAutoLongPressExit;
            }
        }

        void Start()
        {
            Off(goAutoSpinChoice);
            Off(spinContinueEff);
            Off(spinLoopEff);
            Off(spinLoopEffAuto);
            Off(autoCenterTip);

            // Started once, so the idle effects are considered only a single time, WaitTime
            // seconds after Start.
            StartCoroutine(IdleTimer());
        }

        static void Off(GameObject g) { if (g != null) g.SetActive(false); }

        /// <summary>
        /// Idle nudge: 10s after Start, light the plain spin button's loop
        /// effect (if the plain button is showing) and, if the auto button is
        /// showing, its auto loop effect.
        /// </summary>
        IEnumerator IdleTimer()
        {
            yield return new WaitForSeconds(WaitTime);
            // activeInHierarchy also requires the parents to be visible. If SetState has replaced
            // Spin with Stop by then, the spin loop effect stays off.
            if (goBtnSpin != null && goBtnSpin.activeInHierarchy && spinLoopEff != null)
                spinLoopEff.SetActive(true);
            if (goBtnAuto != null && goBtnAuto.activeInHierarchy && spinLoopEffAuto != null)
                spinLoopEffAuto.SetActive(true);
        }

        // ─── click handlers ───────────────────────────────────────────

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // The long-press callbacks can also be reached by name here. Spin is skipped when no
            // BattleMgr instance exists, and other names are only logged.
            switch (clicked)
            {
                case "BtnAutoLongPressStart": BtnAutoLongPressStart(); break;
                case "BtnAutoLongPress": BtnAutoLongPress(); break;
                case "BtnAutoLongPressExit": BtnAutoLongPressExit(); break;
                case "BtnSpin":
                    BillionaireBattleMgr.Instance?.Spin();
                    break;
                case "BtnStop":
                    // Lua `BtnStop`: quick stop through the table.
                    var table = UIBillionaireTable.Instance;
                    if (table != null) table.QuickStop();
                    break;
                default:
                    Debug.Log("[Clone billionaire] spin panel: " + clicked + " is the auto path (B3, not ported)");
                    break;
            }
        }

        /// <summary>Lua `BtnAutoLongPressStart` — only hides the spin FX.</summary>
        public void BtnAutoLongPressStart()
        {
            LongPressStarts++;
            HideEff();
        }

        /// <summary>Lua `BtnAutoLongPress` — shows the auto-spin choice panel.</summary>
        public void BtnAutoLongPress()
        {
            LongPresses++;
            // Nothing in this class hides the choice panel again except Start.
            if (goAutoSpinChoice != null) goAutoSpinChoice.SetActive(true);
        }

        /// <summary>Lua `BtnAutoLongPressExit` — stops the spin hold sound and the continue effect.</summary>
        public void BtnAutoLongPressExit()
        {
            Off(spinContinueEff);
            Sound.Stop("slot_new_spin_hold");
        }

        // ─── machine drivers ──────────────────────────────────────────

        public void SetFreeTime(int left, int total)
        {
            // total<=0 hides the counter text.
            if (total <= 0)
            {
                // With total at 0 or less, goFreeTimeInFree is shown in place of the count. For
                // example, (3, 10) shows "3/10" and hides goFreeTimeInFree.
                if (txtFreeTime != null) txtFreeTime.gameObject.SetActive(false);
                if (goFreeTimeInFree != null) goFreeTimeInFree.SetActive(true);
                return;
            }
            if (txtFreeTime != null)
            {
                txtFreeTime.gameObject.SetActive(true);
                txtFreeTime.text = left + "/" + total;
            }
            if (goFreeTimeInFree != null) goFreeTimeInFree.SetActive(false);
        }

        public void SetState(int state, bool canQuickStop)
        {
            // Starts from every listed button hidden; each branch then turns on only what it
            // needs.
            if (goAllBtnArr != null)
                foreach (var g in goAllBtnArr) if (g != null) g.SetActive(false);

            // Free mode takes priority over auto, and auto over plain. Free shows the counter and
            // hides Stop-Auto.
            if ((state & Clone.Core.Billionaire.BillionaireBars.StateFree) != 0)
            {
                if (goFreeTime != null) goFreeTime.SetActive(true);
                if (goBtnStopAuto != null) goBtnStopAuto.SetActive(false);
            }
            else if ((state & Clone.Core.Billionaire.BillionaireBars.StateAuto) != 0)
            {
                // The count comes from BillionaireGame, not from the state argument.
                int autoTime = BillionaireGame.CurAutoTime;
                HideEff();
                if (goFreeTime != null) goFreeTime.SetActive(false);
                if (goBtnStopAuto != null) goBtnStopAuto.SetActive(true);

                // The count row (the text's parent) is hidden for auto times
                // -1 and -2.
                var menuRow = autoBottomMenuText != null ? autoBottomMenuText.transform.parent : null;
                // A value of 25 shows "25" in the row; -1 or -2 hides the whole row.
                bool showMenu = autoTime != -1 && autoTime != -2;
                if (menuRow != null) menuRow.gameObject.SetActive(showMenu);
                if (showMenu && autoBottomMenuText != null)
                    autoBottomMenuText.text = autoTime.ToString();
            }
            else
            {
                if (goBtnAuto != null) goBtnAuto.SetActive(true);
            }

            // The spin bit is applied on top of whichever mode branch ran.
            if ((state & Clone.Core.Billionaire.BillionaireBars.StateSpin) != 0)
            {
                // Spin in flight: show Stop; gray out auto outside free and auto play.
                if (goBtnStop != null) goBtnStop.SetActive(true);
                if (goBtnSpin != null) goBtnSpin.SetActive(false);
                // The gray overlay covers Stop when quick stop is not allowed.
                if (goBtnSpinGray != null) goBtnSpinGray.SetActive(!canQuickStop);
                // Auto is grayed during a spin only in plain mode.
                if ((state & (Clone.Core.Billionaire.BillionaireBars.StateFree | Clone.Core.Billionaire.BillionaireBars.StateAuto)) == 0
                    && goBtnAutoGray != null)
                    goBtnAutoGray.SetActive(true);
            }
            else
            {
                // When no spin is running, the gray auto overlay and Stop are hidden and Spin is
                // shown.
                if (goBtnAutoGray != null) goBtnAutoGray.SetActive(false);
                if (goBtnStop != null) goBtnStop.SetActive(false);
                if (goBtnSpin != null) goBtnSpin.SetActive(true);
            }
        }

        /// <summary>Lua <c>SetCanQuickStop</c>: while a spin is going, grays
        /// the spin button when quick stop is not allowed.</summary>
        public void SetCanQuickStop(int state, bool canQuickStop)
        {
            // Acts only while the spin bit is set; otherwise it leaves the overlay as SetState
            // left it.
            if ((state & Clone.Core.Billionaire.BillionaireBars.StateSpin) != 0 && goBtnSpinGray != null)
                goBtnSpinGray.SetActive(!canQuickStop);
        }

        public void HideEff()
        {
            // Called on long-press start and whenever SetState enters auto mode.
            Off(spinLoopEff); Off(spinLoopEffAuto); Off(spinContinueEff);
        }
    }
}
