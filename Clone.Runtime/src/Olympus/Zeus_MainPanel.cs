using System.Collections.Generic;
using Clone.Core.Olympus;
using Spine.Unity;
using UnityEngine;
using UnityEngine.UI;
using Debug = UnityEngine.Debug;

namespace Clone.Runtime.Olympus
{
    /// <summary>
    /// Zeus_MainPanel.lua: the rollers, overlay animators, Spine eagle, reel
    /// physics and every view write of the main panel.
    ///
    /// The reel stepper lives in Clone.Core and emits ZeusReelEvents; this
    /// MonoBehaviour advances it with Time.deltaTime, applies the pose to the
    /// icons, and only then dispatches the events into the game bus.
    /// </summary>
    [PortOf("Zeus_MainPanel.lua")]
    [DefaultExecutionOrder(-30)]
    public class Zeus_MainPanel : Y3_BasePanel
    {
        /// <summary>
        /// The board is five rows per reel, so mViewActive's 30 slots fit six reels at col * rows +
        /// iconId.
        /// </summary>
        private const int rows = 5;

        /// <summary>The reel stepper driving the board's icons.</summary>
        public ZeusReelStepper Stepper { get; private set; }

        private GameObject m_objRoller;
        private GameObject m_objMainGameTypeUI;
        private GameObject m_objFreeGameTypeUI;
        // The tree holds the Zeus_WinNoteNode component directly.
        public Zeus_WinNoteNode WinNoteNode { get; private set; }
        private GameObject m_objTotalMultipleFlyEff;
        private SkeletonGraphic m_spiEagle;
        private CloneAnimator m_aniFreeTotalMultiple;
        private CloneAnimator m_aniFreeGameBg;
        private CloneAnimator m_aniMainShock;
        private CloneAnimator m_aniFreeShock;
        private Text m_textFreeGameMultiple;
        private Zeus_Roller[] m_szRoller;
        private int m_iFreeTotalMultiple;

        private readonly List<ZeusReelEvent> mEvents = new List<ZeusReelEvent>();
        /// <summary>
        /// Tracks whether each icon GameObject is active, indexed by reel and icon id, so SetActive
        /// is called only when visibility changes.
        /// </summary>
        private readonly bool[] mViewActive = new bool[30];
        /// <summary>
        /// Set by every dispatched event so the next Update repaints once even after rolling has
        /// stopped.
        /// </summary>
        private bool mDirty;

        /// <summary>Every ZeusReelEvent the stepper produced, in order, stamped with
        /// the frame and the logical time. Test/diagnostic aid only:
        /// it is what lets the tests assert the stop beats that Unity's end-of-
        /// roll latency makes invisible in a window.
        /// Appended only as events drain, so it costs nothing per frame.</summary>
        public readonly List<(int FrameCount, float Time, ZeusReelPhase Phase, ZeusReelEvent Event)> EventLog
            = new List<(int, float, ZeusReelPhase, ZeusReelEvent)>();

        protected override void Awake()
        {
            base.Awake();

            m_objRoller            = mHost.Go("m_objRoller");
            m_objMainGameTypeUI    = mHost.Go("m_objMainGameTypeUI");
            m_objFreeGameTypeUI    = mHost.Go("m_objFreeGameTypeUI");
            m_spiEagle             = mHost.Obj<SkeletonGraphic>("m_spiEagle");
            m_aniFreeTotalMultiple = mHost.Obj<CloneAnimator>("m_aniFreeTotalMultiple");
            m_textFreeGameMultiple = mHost.Obj<Text>("m_textFreeGameMultiple");
            m_objTotalMultipleFlyEff = mHost.Go("m_objTotalMultipleFlyEff");
            m_aniFreeGameBg        = mHost.Obj<CloneAnimator>("m_aniFreeGameBg");
            m_aniMainShock         = mHost.Obj<CloneAnimator>("m_aniMainShock");
            m_aniFreeShock         = mHost.Obj<CloneAnimator>("m_aniFreeShock");
            WinNoteNode            = mHost.Port<Zeus_WinNoteNode>("m_winNoteNode");

            List<GameObject> rolls = mHost.GoArray("m_szRoller");
            m_szRoller = new Zeus_Roller[rolls.Count];
            // A missing roller entry stays null here; InitPanel calls every roller, so each slot
            // must resolve to a Zeus_Roller.
            for (int i = 0; i < rolls.Count; i++) m_szRoller[i] = rolls[i] != null ? rolls[i].GetComponent<Zeus_Roller>() : null;
        }

        public void InitPanel()
        {
            WinNoteNode.Init();
            // Runs before the stepper exists, so the multiplier text and animator reset even when
            // InitPanel is repeated on a new board.
            ResetFreeTotalMultiple();

            ZeusGameInfo info = Game.Info;
            // The stepper is rebuilt from the current board, dropping any pose left from an
            // earlier roll.
            Stepper = new ZeusReelStepper(info.Board());
            for (int col = 0; col < m_szRoller.Length; col++)
            {
                m_szRoller[col].InitRoller();
                for (int row = 0; row < rows; row++)
                {
                    Zeus_Icon icon = m_szRoller[col].IconById(row);
                    int index = ZeusBoard.IndexOfReelSlot(col, row);
                    // Icon ids map to board cells through IndexOfReelSlot, not col * rows + row,
                    // so the board's own slot order is honoured.
                    icon.SetInfo(info.result[index], info.posItems[index]);
                    // Seeds the view-state cache from the prefab so the first ApplyView only
                    // toggles icons that really differ.
                    mViewActive[col * rows + row] = icon.gameObject.activeSelf;
                }
            }
            // Overlays are not followed on this first paint, since the stepper phase has not
            // started any motion yet.
            ApplyView(followOverlays: false);
        }

        public void FallDownStart() => Stepper.StartFallDown(mEvents);

        /// <summary>ReconnectMainGameType: every reel already at rest on the
        /// restored board. Called by the reconnect recovery once per reel.</summary>
        public void MarkReconnectLanded(int boardIndex) => Stepper.MarkReconnectLanded(boardIndex);

        public void FillDownStart() => Stepper.StartFillDown(Game.Info.Board(), Game.Info.HandStop, mEvents);

        public void FillOffsetStart()
        {
            ZeusGameInfo info = Game.Info;
            ZeusBoard lastBoard = new ZeusBoard(info.lastRoundResult);
            // StartFillOffset returns false when no column needs a refill; the stepper then stays
            // where it is, so only a warning is logged.
            if (!Stepper.StartFillOffset(info.Board(), lastBoard, info.lastRoundPosFlags, mEvents))
                Debug.LogWarning("[Clone zeus] FillOffsetStart: no column refills (the original stalls here, C2 quirk)");
        }

        public void SetHandStop() => Stepper.HandStop(mEvents);

        private void Update()
        {
            if (Stepper == null) return;
            // Captured before Advance so events that end the roll can be logged with the phase
            // that produced them.
            ZeusReelPhase phaseBefore = Stepper.Phase;
            // Only advance while rolling; otherwise just keep pumping the queue
            // (events the stepper emitted during a rebuild call).
            if (Stepper.Rolling) Stepper.Advance(Time.deltaTime, mEvents);
            // Events are drained even when not rolling, because the Start and HandStop calls can
            // queue events between frames.
            ProcessEvents(phaseBefore);
            if (Stepper.Rolling || mDirty)
            {
                ApplyView(followOverlays: true);
                mDirty = false;
            }
        }

        private void LateUpdate()
        {
            // Picks up events queued after Update ran, for example by a Start call from another
            // script's Update, so they show this frame.
            if (Stepper == null || mEvents.Count == 0) return;
            ProcessEvents(Stepper.Phase);
            ApplyView(followOverlays: true);
        }

        /// <summary>
        /// The stepper queues a few substeps (e.g. the four velocity downgrades
        /// on a collapse boundary); run them all before this frame's poses.
        /// </summary>
        private void ProcessEvents(ZeusReelPhase phaseBefore)
        {
            int safety = 0;
            // Dispatching can queue new events; the loop drains them too but stops after 8 rounds
            // so a feedback cycle cannot hang the frame.
            while (mEvents.Count > 0 && safety++ < 8)
            {
                // A snapshot is taken and the queue cleared before dispatch, so handlers that
                // enqueue more go into the next round.
                ZeusReelEvent[] drained = mEvents.ToArray();
                mEvents.Clear();
                // Apply the pose first so overlays created by the event read its symbols.
                ApplyView(followOverlays: true, events: drained);
                // AllFallDownStop / ALLROLLSTOP land on the frame ending the
                // roll with the phase already quiet, so they carry the phase
                // that began it.
                foreach (ZeusReelEvent e in drained)
                {
                    bool landsMidTransition = e.Kind == ZeusReelEventKind.AllFallDownStop
                                              || e.Kind == ZeusReelEventKind.AllRollStop;
                    EventLog.Add((Time.frameCount, Time.time,
                        landsMidTransition ? phaseBefore : Stepper.Phase, e));
                    Dispatch(e);
                }
            }
        }

        private void Dispatch(ZeusReelEvent e)
        {
            ZeusGame game = Game;
            switch (e.Kind)
            {
                case ZeusReelEventKind.ReelStop:
                    Sound.Play("zeus_reel_stop");
                    break;
                case ZeusReelEventKind.ThunderEarly:
                    game.Invoke(ZeusEvt.PlayThunderEarly, 0);
                    break;
                case ZeusReelEventKind.Thunder:
                    game.Invoke(ZeusEvt.PlayThunder, e.BoardIndex);
                    break;
                case ZeusReelEventKind.Shock:
                    game.Invoke(ZeusEvt.PlayShock, e.BoardIndex);
                    break;
                case ZeusReelEventKind.ScatterAppear:
                    game.Invoke(ZeusEvt.PlayScatterAppear, e.BoardIndex);
                    break;
                case ZeusReelEventKind.BonusAppear:
                    game.Invoke(ZeusEvt.PlayBonusAppear, e.BoardIndex);
                    break;
                // Runs after the pose rebuild above.
                case ZeusReelEventKind.AllFallDownStop:
                    game.Invoke(ZeusEvt.AllFallDownStop, 0);
                    break;
                case ZeusReelEventKind.AllRollStop:
                    game.Invoke(ZeusEvt.ALLROLLSTOP, 0);
                    break;
            }
            // Any event, including kinds with no case above, forces a repaint on the next Update.
            mDirty = true;
        }

        /// <summary>
        /// Push logical stepper state into the icon art: positions, symbols,
        /// visibility, and the overlays that follow the icons.
        /// </summary>
        private void ApplyView(bool followOverlays, ZeusReelEvent[] events = null)
        {
            ZeusGameInfo info = Game.Info;

            // Lua CollapseStart: un-hide every icon of the declared reels.
            if (events != null)
            foreach (ZeusReelEvent e in events)
            {
                // A negative column marks a CollapseStart with no specific reel, so nothing is
                // un-hidden.
                if (e.Kind != ZeusReelEventKind.ColumnStart || e.Col < 0) continue;
                ZeusReelPhase phase = Stepper.Phase;
                for (int row = 0; row < rows; row++)
                {
                    int iconId = Stepper.IconId(e.Col, row);
                    Zeus_Icon icon = m_szRoller[e.Col].IconById(iconId);
                    // During a fall only icons still above the bottom rest slot, plus one unit of
                    // margin, are re-shown, so icons already landed keep their visibility.
                    bool offStart = Stepper.IconY(e.Col, row) > ZeusReelPhysics.RestY(4) + 1;
                    bool unhide = phase == ZeusReelPhase.FillDown || phase == ZeusReelPhase.FillOffset
                                  || (phase == ZeusReelPhase.FallDown && offStart);
                    if (unhide) { icon.gameObject.SetActive(true); mViewActive[e.Col * rows + iconId] = true; }
                }
                if (Stepper.Phase == ZeusReelPhase.FallDown)
                {
                    // Re-parents bottom-up so the top row ends last in the sibling order and draws
                    // over the rows beneath it.
                    for (int l = rows - 1; l >= 0; l--) m_szRoller[e.Col].IconById(Stepper.IconId(e.Col, l)).transform.SetAsLastSibling();
                }
            }
            for (int col = 0; col < m_szRoller.Length; col++)
                for (int row = 0; row < rows; row++)
            {
                int iconId = Stepper.IconId(col, row);
                Zeus_Icon icon = m_szRoller[col].IconById(iconId);
                Vector3 pos = icon.transform.localPosition;
                pos.y = Stepper.IconY(col, row);
                icon.transform.localPosition = pos;

                int value = Stepper.IconSymbol(col, row);
                int multiplier = Stepper.IconMultiplier(col, row);
                // SetInfo is called only on a change, so an unchanged icon is not rebuilt every
                // frame.
                if (icon.ShownSymbol != value || icon.ShownMultiplier != multiplier) icon.SetInfo(value, multiplier);

                bool visible = Stepper.IconActive(col, row);
                int viewIndex = col * rows + iconId;
                if (!visible && mViewActive[viewIndex]) { icon.gameObject.SetActive(false); mViewActive[viewIndex] = false; }
                else if (visible && !mViewActive[viewIndex]) mViewActive[viewIndex] = true; // re-shown by the next CollapseStart

                // resultIcon[] is what SetPosByReference1/2 and every mystery
                // effect read; keep it pointing at the displayed icons.
                info.resultIcon[ZeusBoard.IndexOfReelSlot(col, row)] = icon;
            }
            // Overlays are skipped while Idle, since icons are not moving then.
            if (followOverlays && Stepper.Phase != ZeusReelPhase.Idle)
            {
                foreach (Zeus_Icon overlay in info.resultIcon)
                {
                    if (overlay == null) continue;
                    overlay.SetPosByReference1();
                    overlay.SetPosByReference2();
                }
            }
        }

        public void ChangeToMainGameBg()
        {
            m_objMainGameTypeUI.SetActive(true);
            m_objFreeGameTypeUI.SetActive(false);
        }
        public void ChangeToFreeGameBg()
        {
            m_objMainGameTypeUI.SetActive(false);
            m_objFreeGameTypeUI.SetActive(true);
        }

        public void PlayEagleIdle() => PlaySpine(m_spiEagle, "idle", true);

        /// <summary>Free-game entry beat: enter (flies in, lands on idle).</summary>
        public void PlayEagleEnter() { StopPlaySpine(m_spiEagle); PlaySpine1(m_spiEagle, "ruchang", false, "idle", true, 3.3f); }

        /// <summary>
        /// The scare plays only from idle, so it never cuts into the enter, lookdown or another
        /// scare; after 2.1 s it returns to idle.
        /// </summary>
        public void PlayEagleSmallShock() { if (CurrentAnim(m_spiEagle) != "idle") return; PlaySpine1(m_spiEagle, "jingxia_small", false, "idle", true, 2.1f); Sound.Play("zeus_eagle_scare_2"); }
        public void PlayEagleBigShock()   { if (CurrentAnim(m_spiEagle) != "idle") return; PlaySpine1(m_spiEagle, "jingxia_big", false, "idle", true, 2.1f); Sound.Play("zeus_eagle_scare_1"); }
        /// <summary>Plays lookdown, then returns to idle.</summary>
        public void PlayEagleLookDown()   { if (CurrentAnim(m_spiEagle) != "idle") return; PlaySpine1(m_spiEagle, "lookdown", false, "idle", true, 2.5f); }

        #region Free-game multiplier accumulator (lua SetFreeTotalMultiple)
        public void SetFreeTotalMultiple(int multiple)
        {
            // Zero and negative values are ignored, so the total never decreases; only
            // ResetFreeTotalMultiple clears it.
            if (multiple <= 0) return;
            m_iFreeTotalMultiple += multiple;
            if (m_textFreeGameMultiple != null) m_textFreeGameMultiple.text = m_iFreeTotalMultiple.ToString() + "x";
        }
        public void ResetFreeTotalMultiple()
        {
            m_iFreeTotalMultiple = 0;
            if (m_textFreeGameMultiple != null) m_textFreeGameMultiple.text = "";
            PlayAnimTotalMultiple("zeus_anim_totalrate_none");
        }

        /// <summary>OnEnterFreeGameType: set the state that matches whatever was restored.</summary>
        public void CheckPlayAnimFreeTotalMultiple()
        {
            if (m_iFreeTotalMultiple <= 0) return;
            // Thresholds: 1 to 9 uses 001, 10 to 99 uses 002, 100 and above uses 003; for example
            // a total of 12 plays 002.
            PlayAnimTotalMultiple(m_iFreeTotalMultiple < 10 ? "zeus_anim_totalrate_001"
                : m_iFreeTotalMultiple < 100 ? "zeus_anim_totalrate_002" : "zeus_anim_totalrate_003");
        }

        private void PlayAnimTotalMultiple(string state)
        {
            // Play is skipped on an inactive animator, so the state must be set again once it is
            // enabled, which CheckPlayAnimFreeTotalMultiple does.
            if (m_aniFreeTotalMultiple != null && m_aniFreeTotalMultiple.isActiveAndEnabled) m_aniFreeTotalMultiple.Play(state);
        }
        public void PlayAnimTotalMultipleBurst()
        {
            PlayAnimTotalMultiple("zeus_anim_totalrate_change");
            if (m_iFreeTotalMultiple <= 0 || m_aniFreeTotalMultiple == null) return;
            // The trigger uses the same 10 and 100 thresholds as CheckPlayAnimFreeTotalMultiple,
            // so the burst settles on the matching tier.
            m_aniFreeTotalMultiple.SetTrigger(m_iFreeTotalMultiple < 10 ? "Tri_To001" : m_iFreeTotalMultiple < 100 ? "Tri_To002" : "Tri_To003");
        }
        #endregion

        #region Effect overlays (lua BaseUI:Show/Hide)
        public void PlayEffTotalMultipleFly()   { if (m_objTotalMultipleFlyEff != null) m_objTotalMultipleFlyEff.SetActive(true); }
        public void CloseEffTotalMultipleFly()  { if (m_objTotalMultipleFlyEff != null) m_objTotalMultipleFlyEff.SetActive(false); }
        public void PlayAnimFreeGameBgLighting() { if (m_aniFreeGameBg != null && m_aniFreeGameBg.isActiveAndEnabled) m_aniFreeGameBg.Play("zeus_anim_freebg_002"); }
        #endregion

        #region Screen fx (lua ChangeShock)
        public void PlayShock()
        {
            // GameType 0 is the main game; any other value uses the free-game shaker.
            CloneAnimator a = Game.GameType == 0 ? m_aniMainShock : m_aniFreeShock;
            if (a != null && a.isActiveAndEnabled) a.Play("zeus_anim_main_shake");
        }

        public void ChangeShock(int gameType)
        {
            CloneAnimator a = gameType == 0 ? m_aniMainShock : m_aniFreeShock;
            // Moving the roller under the chosen animator makes it shake along with that animator.
            if (a != null) m_objRoller.transform.SetParent(a.transform);
        }
        #endregion
    }
}
