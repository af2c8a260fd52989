using System;
using Clone.Core.App.Numbers;
using Clone.Runtime.Lobby;
using Clone.Runtime.Slot;
using Clone.Runtime.Windows;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Facade: the Zeus bottom HUD. Port of <c>Y3_Base_BottomPanel.lua</c>.
    ///
    /// Bet buttons, the spin / stop buttons with the long-press auto-spin
    /// menu, the free-spin counter, the tips line and the win count-up.
    ///
    /// Bound by name: the <c>m_btn*</c> buttons, the effect GameObjects,
    /// and the text / spine fields.
    /// </summary>
    [PortOf("Y3_Base_BottomPanel.lua")]
    [DefaultExecutionOrder(-20)]
    public class Y3_Base_BottomPanel : Y3_BasePanel, IClickHandler
    {
        // ---- bound widgets ----
        GameObject m_btnReduce, m_btnAdd, m_btnMax;
        GameObject m_btnSpin, m_btnStop;
        GameObject m_btnStopAuto, m_btnStopBonus, m_btnStopUnless;
        GameObject m_btnRule;
        GameObject m_imgReduceGray, m_imgAddGray, m_imgMaxGray;
        GameObject m_imgFreeNumBg, m_imgGreenPoint, m_imgStopGray, m_imgRuleGray;
        GameObject m_objAutoSpinMenu;
        GameObject m_imgBetWord, m_imgBetWordMax, m_imgWinWord;
        GameObject effDeFen1, effDeFen2;
        Image m_imgSpinWord;
        // The bet number is a GoldTextComponent; refresh uses
        // SetNum(num, false, false, true).
        GoldTextComponent m_textBetNum;
        Text m_textFreeTimes;
        TMP_Text m_textAutoSpinNum, m_textTips, m_textWinNum;
        SkeletonGraphic m_effMaxBet;

        // ---- state ----
        GameObject m_objNowShow;
        bool m_bPressSpin;
        double m_fPressSpinTime;
        double m_fClickSpinCd;   // debounce: fire accepted once per 1s

        int m_iTipsCurId;
        double m_fTipsStayTime;

        // count-up on deFen
        long m_lWinNum, m_lWinNumNeedAdd;
        double m_fWinNumUseTime, m_fWinNumAllTime;

        protected override void Awake()
        {
            base.Awake();
            var w = mHost;
            m_btnReduce = w.Go("m_btnReduce");
            m_btnAdd = w.Go("m_btnAdd");
            m_btnMax = w.Go("m_btnMax");
            m_btnSpin = w.Go("m_btnSpin");
            m_btnStop = w.Go("m_btnStop");
            m_btnStopAuto = w.Go("m_btnStopAuto");
            m_btnStopBonus = w.Go("m_btnStopBonus");
            m_btnStopUnless = w.Go("m_btnStopUnless");
            m_btnRule = w.Go("m_btnRule");
            m_imgReduceGray = w.Go("m_imgReduceGray");
            m_imgAddGray = w.Go("m_imgAddGray");
            m_imgMaxGray = w.Go("m_imgMaxGray");
            m_imgFreeNumBg = w.Go("m_imgFreeNumBg");
            m_imgGreenPoint = w.Go("m_imgGreenPoint");
            m_imgStopGray = w.Go("m_imgStopGray");
            m_imgRuleGray = w.Go("m_imgRuleGray");
            m_objAutoSpinMenu = w.Go("m_objAutoSpinMenu");
            m_imgBetWord = w.Go("m_imgBetWord");
            m_imgBetWordMax = w.Go("m_imgBetWordMax");
            m_imgWinWord = w.Go("m_imgWinWord");
            effDeFen1 = w.Go("effDeFen1");
            effDeFen2 = w.Go("effDeFen2");
            m_imgSpinWord = w.Obj<Image>("m_imgSpinWord");
            m_textBetNum = w.Port<GoldTextComponent>("m_textBetNum");
            m_textFreeTimes = w.Obj<Text>("m_textFreeTimes");
            m_textAutoSpinNum = w.Obj<TMP_Text>("m_textAutoSpinNum");
            m_textTips = w.Obj<TMP_Text>("m_textTips");
            m_textWinNum = w.Obj<TMP_Text>("m_textWinNum");
            m_effMaxBet = w.Obj<SkeletonGraphic>("m_effMaxBet");

            m_fClickSpinCd = 0;
            m_lWinNumNeedAdd = 0;
            m_bPressSpin = false;
            m_fPressSpinTime = 0;
            m_lWinNum = 0;
        }

        void Update()
        {
            CheckClickSpinCd();
            CheckIsPressSpin();
            CheckTipsLoop();
            CheckGoldRoll();
            UpdatePunch();
        }

        /// <summary>Initial panel state, and the press/release handlers on the
        /// spin button plus the rule button's click.</summary>
        public void InitPanel()
        {
            m_objNowShow = m_btnSpin;
            RefreshBetNum();
            ShowTips(0);                              // TIP_INFO
            InitEffDeFen();
            InitEffMaxBet();

            // spin: press arms the long-press → auto-spin menu and dims the
            // word; release fires the spin.
            var trig = m_btnSpin.GetComponent<UnityEngine.EventSystems.EventTrigger>()
                       ?? m_btnSpin.AddComponent<UnityEngine.EventSystems.EventTrigger>();
            var down = new UnityEngine.EventSystems.EventTrigger.Entry
            {
                eventID = UnityEngine.EventSystems.EventTriggerType.PointerDown,
            };
            down.callback.AddListener(_ => PointDownSpin());
            var up = new UnityEngine.EventSystems.EventTrigger.Entry
            {
                eventID = UnityEngine.EventSystems.EventTriggerType.PointerUp,
            };
            up.callback.AddListener(_ => PointUpSpin());
            trig.triggers.Add(down);
            trig.triggers.Add(up);

            // rule "?"
            var btn = m_btnRule != null ? m_btnRule.GetComponent<Button>() : null;
            if (btn != null) btn.onClick.AddListener(ClickRule);
        }

        // =====================================================================
        // button dispatch
        // =====================================================================

        public void OnButtonClick(string clicked, LuaHost target)
        {
            // clicked tag is a bare string, one of:  "BtnReduce" "BtnAdd"
            //   "BtnMax" "BtnSpin" "BtnStop" "BtnStopAuto" "BtnStopBonus"
            //   "BtnStopUnless" "StopGray" "BtnUntilNoJQ" "BtnAutoSpinA/B/C"
            switch (clicked)
            {
                case "BtnReduce": BtnReduce(); break;
                case "BtnAdd": BtnAdd(); break;
                case "BtnMax": BtnMax(); break;
                // all four stop buttons share the same stop.
                case "BtnStop":
                case "BtnStopAuto":
                case "BtnStopBonus":
                case "BtnStopUnless":
                    StopSpin();
                    break;
                case "BtnSpin":
                case "StopGray":
                case "BtnUntilNoJQ":
                case "BtnAutoSpinA":
                case "BtnAutoSpinB":
                case "BtnAutoSpinC":
                    // the spin is handled on release (PointUpSpin).
                    break;
                default:
                    Debug.LogWarning("[Clone zeus] bottom panel: no handler for " + clicked);
                    break;
            }
        }

        // slot_base_btn_minusbet
        public void BtnReduce()
        {
            Sound.Play("slot_base_btn_minusbet");
            Game.Invoke(ZeusEvt.CHANGEBET, -1);
        }

        // slot_base_btn_plusbet
        public void BtnAdd()
        {
            Sound.Play("slot_base_btn_plusbet");
            Game.Invoke(ZeusEvt.CHANGEBET, 1);
        }

        // Max bet asks for confirmation first; when the alert can't be shown,
        // a toast is shown and the max bet is applied directly.
        public void BtnMax()
        {
            if (!Game.Info.Bet.MaxBetNeedsConfirm) return;
            if (WindowApi.ShowCloseAlert(
                    "هل تريد بالفعل أستخدام أكبر رهان ؟",
                    ConfirmMaxBet))
                return;
            Toast.Show("هل تريد بالفعل أستخدام أكبر رهان ؟  (012 AlertCloseWindow not available: confirmed)");
            ConfirmMaxBet();
        }

        // slot_base_btn_maxbet
        void ConfirmMaxBet()
        {
            Sound.Play("slot_base_btn_maxbet");
            Game.Invoke(ZeusEvt.CHANGEBET, 0);
        }

        // slot_base_btn_stop
        void StopSpin()
        {
            Sound.Play("slot_base_btn_stop");
            if (Game.Status == Y3GameStatus.Running)
                Game.Invoke(ZeusEvt.STOPSPIN, 0);
        }

        public void PointDownSpin()
        {
            if (m_imgSpinWord != null)
                m_imgSpinWord.color = new Color(200f / 255f, 200f / 255f, 200f / 255f, 1f);

            if (m_fClickSpinCd <= 0)
                m_bPressSpin = true;
        }

        // slot_base_btn_spin
        public void PointUpSpin()
        {
            if (m_imgSpinWord != null)
                m_imgSpinWord.color = Color.white;

            if (!m_bPressSpin) return;

            m_bPressSpin = false;
            m_fPressSpinTime = 0;
            m_fClickSpinCd = 1.0;   // debounce

            // the spin sound precedes the JQ guard — a refused spin still
            // hears the button click.
            Sound.Play("slot_base_btn_spin");

            var need = Game.Info.Bet.TotalBet;
            if (Game.JQ < need)
            {
                NeedMoreGoldFlow.NeedMoreGold(false, need, null);
                return;
            }

            Game.Invoke(ZeusEvt.SPIN, 1);
            Slot_SpeedButton.OnSpinEvent();
        }

        public bool SpinShown =>
            m_btnSpin != null && m_btnSpin.activeInHierarchy;

        public bool CanClickSpin => m_fClickSpinCd <= 0;

        /// <summary>
        /// Long-press: a hold of 0.5s opens the auto-spin menu and disarms the
        /// press, so the release fires no spin; releasing earlier is a normal tap.
        /// </summary>
        void CheckIsPressSpin()
        {
            if (!m_bPressSpin) return;
            if (m_fPressSpinTime < 0.5)
            {
                m_fPressSpinTime += Time.unscaledDeltaTime;
                return;
            }
            m_bPressSpin = false;
            m_fPressSpinTime = 0;
            if (m_objAutoSpinMenu != null)
                m_objAutoSpinMenu.SetActive(true);
        }

        public Y3_Base_AutoSpinMenu AutoSpinMenu =>
            m_objAutoSpinMenu != null
                ? m_objAutoSpinMenu.GetComponent<Y3_Base_AutoSpinMenu>()
                : null;

        public void OpenAutoSpinMenu()
        {
            if (m_objAutoSpinMenu != null)
                m_objAutoSpinMenu.SetActive(true);
        }

        public bool AutoSpinMenuShown =>
            m_objAutoSpinMenu != null && m_objAutoSpinMenu.activeInHierarchy;

        void CheckClickSpinCd()
        {
            if (m_fClickSpinCd > 0)
                m_fClickSpinCd -= Time.deltaTime;
        }

        // =====================================================================
        // button visual states
        // =====================================================================

        /// <summary>Normal base: the bet buttons lit, rule btn on, spin shown.</summary>
        public void AllColor()
        {
            ShowRuleBtn(true);
            m_btnReduce.SetActive(true);
            m_btnAdd.SetActive(true);
            m_btnMax.SetActive(true);
            m_imgReduceGray.SetActive(false);
            m_imgAddGray.SetActive(false);
            m_imgMaxGray.SetActive(false);
            m_imgFreeNumBg.SetActive(false);
            ShowSpinBtn(true);
        }

        /// <summary>Bet buttons swapped to their gray images, the rule btn
        /// hidden and the spin button hidden.</summary>
        public void ShowGray()
        {
            ShowRuleBtn(false);
            m_btnReduce.SetActive(false);
            m_btnAdd.SetActive(false);
            m_btnMax.SetActive(false);
            m_imgReduceGray.SetActive(true);
            m_imgAddGray.SetActive(true);
            m_imgMaxGray.SetActive(true);
            ShowSpinBtn(false);                       // hides the lit spin too
        }

        // hides whatever the "now shown" widget is, regardless of form
        // (gray icon OR the lit spin button), then clears it before applying.
        void ShowSpinBtn(bool show)
        {
            if (m_objNowShow != null)
            {
                m_objNowShow.SetActive(false);
                m_objNowShow = null;
            }
            if (show)
            {
                m_btnSpin.SetActive(true);
                m_objNowShow = m_btnSpin;
            }
        }

        /// <summary>state 0 = gray (between rounds); 1 = the matching stop button.</summary>
        public void ShowStopBtn(int state)
        {
            // Hide whatever is currently shown first.
            if (m_objNowShow != null)
            {
                m_objNowShow.SetActive(false);
                m_objNowShow = null;
            }

            var info = Game.Info;
            if (state == 0)
            {
                m_imgStopGray.SetActive(true);
                m_objNowShow = m_imgStopGray;
                if (info.iAutoSpinTimes >= 0 && m_textAutoSpinNum != null)
                    m_textAutoSpinNum.gameObject.SetActive(false);
            }
            else if (state == 1)
            {
                if (info.iFreeTimes > 0 || info.iAutoSpinTimes == 0)
                {
                    // stop in free game or a single spin
                    m_btnStop.SetActive(true);
                    m_objNowShow = m_btnStop;
                }
                else if (info.iAutoSpinTimes > 0)
                {
                    // stop in auto game
                    m_btnStopAuto.SetActive(true);
                    m_objNowShow = m_btnStopAuto;
                    if (m_textAutoSpinNum != null)
                    {
                        m_textAutoSpinNum.gameObject.SetActive(true);
                        m_textAutoSpinNum.text = info.iAutoSpinTimes.ToString();
                    }
                }
                else
                {
                    // unlimited auto-spin modes
                    if (info.iAutoSpinTimes == -1)
                    {
                        m_btnStopUnless.SetActive(true);
                        m_objNowShow = m_btnStopUnless;
                    }
                    else if (info.iAutoSpinTimes == -2)
                    {
                        m_btnStopBonus.SetActive(true);
                        m_objNowShow = m_btnStopBonus;
                    }
                }
            }
        }

        /// <summary>Which widget the spin chrome currently shows.</summary>
        public string SpinSlotState =>
            m_objNowShow == null ? "none" : m_objNowShow.name;

        // =====================================================================
        // free-spin / bet meter
        // =====================================================================

        public void ShowFreeTimes(bool show)
        {
            if (show)
            {
                // Max-bet text + button hidden during a free round.
                m_btnMax.SetActive(false);
                m_imgMaxGray.SetActive(false);
                m_imgFreeNumBg.SetActive(true);
                if (m_textFreeTimes != null) m_textFreeTimes.gameObject.SetActive(true);
                RefreshFreeTimes();
                m_imgGreenPoint.SetActive(false);
            }
            else
            {
                m_btnMax.SetActive(false);
                m_imgMaxGray.SetActive(true);
                m_imgFreeNumBg.SetActive(false);
                if (m_textFreeTimes != null) m_textFreeTimes.gameObject.SetActive(false);
                if (Game.Info.Bet.IsMaxBetShown)
                    m_imgGreenPoint.SetActive(true);
            }
        }

        public void RefreshBetNum()
        {
            var state = Game.Info.Bet;
            if (m_textBetNum != null) m_textBetNum.SetNum(state.TotalBet, false, false, true);
            // At max bet the word swaps to BetWordMax and the point lights up.
            var max = state.IsMaxBetShown;
            m_imgGreenPoint.SetActive(max);
            m_imgBetWordMax.SetActive(max);
            m_imgBetWord.SetActive(!max);
            if (max) PlayEffMaxBet();
        }

        public void RefreshFreeTimes()
        {
            if (m_textFreeTimes != null)
                m_textFreeTimes.text = Game.Info.iFreeTimes + "/" + Game.Info.iFreeTotalRound;
        }

        // =====================================================================
        // tips and win
        // =====================================================================

        /// <summary>0 = info tip, 1 = a random tip (9-11), 2 = alert tip.</summary>
        public void ShowTips(int type)
        {
            m_textTips.gameObject.SetActive(true);
            m_imgWinWord.SetActive(false);

            if (type == 0) m_iTipsCurId = 6;                 // TIP_INFO
            else if (type == 1) m_iTipsCurId = UnityEngine.Random.Range(9, 12);  // 9|10|11
            else if (type == 2) m_iTipsCurId = 8;            // TIP_ALERT
            m_textTips.text = OlympusText.Slot(m_iTipsCurId);
            m_fTipsStayTime = 0;
        }

        void CheckTipsLoop()
        {
            if (!m_textTips.gameObject.activeSelf) return;
            if (m_iTipsCurId != 6 && m_iTipsCurId != 7 && m_iTipsCurId != 8) return;

            if (m_fTipsStayTime < 4)
            {
                m_fTipsStayTime += Time.deltaTime;
                return;
            }
            ShowTips(0);
        }

        /// <summary>Show a win amount: hides the tips line and shows the win
        /// word with the amount.</summary>
        public void ShowGold(long coin)
        {
            m_textTips.gameObject.SetActive(false);
            m_imgWinWord.SetActive(true);
            m_lWinNum = Game.DisplayJQ(coin);
            m_lWinNumNeedAdd = 0;
            // fixed 1 decimal
            m_textWinNum.text = ZeusTools.GetMonyString(m_lWinNum, 1, false);
        }

        public void SetGoldRollTo(long toNum, double rollTime)
        {
            // flush any pending add
            m_lWinNum += m_lWinNumNeedAdd;
            m_lWinNumNeedAdd = 0;
            long add = toNum - Game.RevertDisplayJQ(m_lWinNum);
            SetGoldRollAdd(add, rollTime);
        }

        public void SetGoldRollAdd(long add, double rollTime)
        {
            if (add <= 0) return;
            m_lWinNum += m_lWinNumNeedAdd;
            m_lWinNumNeedAdd = Game.DisplayJQ(add);
            m_fWinNumUseTime = 0;
            m_fWinNumAllTime = rollTime;
        }

        void CheckGoldRoll()
        {
            if (m_lWinNumNeedAdd <= 0) return;
            m_fWinNumUseTime += Time.deltaTime;
            if (m_fWinNumUseTime < m_fWinNumAllTime)
            {
                long show = (long)Math.Floor(
                    m_lWinNum + m_lWinNumNeedAdd * m_fWinNumUseTime / m_fWinNumAllTime);
                m_textWinNum.text = ZeusTools.GetMonyString(show, 1, false);
            }
            else
            {
                // land exactly on the target, then punch the text and play
                // the effect
                m_lWinNum += m_lWinNumNeedAdd;
                m_lWinNumNeedAdd = 0;
                m_textWinNum.text = ZeusTools.GetMonyString(m_lWinNum, 1, false);
                PlayDeFenScale();
                PlayDeFenEff();
            }
        }

        /// <summary>The shown win text, or empty while the win word is hidden.</summary>
        public string WinText
        {
            get
            {
                return (m_imgWinWord != null && m_imgWinWord.activeInHierarchy)
                    ? m_textWinNum.text : "";
            }
        }

        // ---- deFen result effect ----

        void InitEffDeFen()
        {
            effDeFen1.SetActive(false);
            effDeFen2.SetActive(false);
        }

        float mPunchT = -1f;   // -1 = idle; the win text scale-punch timer

        // win text punch: 1→1.1 in 0.1s, →0.95 in 0.15s, →1.0 in 0.05s —
        // each leg eased out (quadratic)
        static float DOQuint(float a, float b, float t)
        {
            t = Mathf.Clamp01(t);
            return a + (b - a) * ((-t) * (t - 2f));        // ease-out quadratic
        }

        void UpdatePunch()
        {
            if (mPunchT < 0) return;
            mPunchT += Time.deltaTime;
            float t = mPunchT;
            float s;
            if (t < 0.1f) s = DOQuint(mPunchFrom, 1.1f, t / 0.1f);
            else if (t < 0.2f) s = 1.1f;
            else if (t < 0.35f) s = DOQuint(1.1f, 0.95f, (t - 0.2f) / 0.15f);
            else if (t < 0.6f) s = 0.95f;
            else if (t < 0.65f) s = DOQuint(0.95f, 1f, (t - 0.6f) / 0.05f);
            else { s = 1f; mPunchT = -1f; }
            m_textWinNum.transform.localScale = new Vector3(s, s, 1f);
        }

        float mPunchFrom => 1f;   // the scale the punch started from

        void PlayDeFenScale()
        {
            mPunchT = 0f;
        }

        void PlayDeFenEff()
        {
            // game type 0 uses the first effect, the others the second.
            var which = Game.GameType == 0 ? effDeFen1 : effDeFen2;

            // restart from zero
            which.SetActive(false);
            which.SetActive(true);
        }

        /// <summary>How many deFen particle systems are still playing.</summary>
        public int DeFenPlayingSystems
        {
            get
            {
                int n = 0;
                foreach (var fx in new[] { effDeFen1, effDeFen2 })
                {
                    if (fx == null || !fx.activeInHierarchy) continue;
                    foreach (var ps in fx.GetComponentsInChildren<ParticleSystem>())
                        if (ps.isPlaying) n++;
                }
                return n;
            }
        }

        public int DeFenSystems =>
            (effDeFen1 != null ? effDeFen1.GetComponentsInChildren<ParticleSystem>(true).Length : 0)
            + (effDeFen2 != null ? effDeFen2.GetComponentsInChildren<ParticleSystem>(true).Length : 0);

        // ---- max-bet effect ----
        // Hidden by InitPanel, played whenever the bet refreshes at max.

        void InitEffMaxBet()
        {
            if (m_effMaxBet != null) m_effMaxBet.gameObject.SetActive(false);
        }

        void PlayEffMaxBet()
        {
            if (m_effMaxBet == null) return;
            m_effMaxBet.gameObject.SetActive(true);
            StopPlaySpine(m_effMaxBet);
            PlaySpine(m_effMaxBet, "animation", false);
        }

        // =====================================================================
        // rule btn
        // =====================================================================

        /// <summary>slot_base_btn_info, then asks the game to show the rule panel.</summary>
        void ClickRule()
        {
            Sound.Play("slot_base_btn_info");
            Game.Invoke(ZeusEvt.SHOWRULEPANEL, 0);
        }

        void ShowRuleBtn(bool show)
        {
            if (m_btnRule == null) return;
            m_btnRule.SetActive(show);
            m_imgRuleGray.SetActive(!show);
        }
    }
}
