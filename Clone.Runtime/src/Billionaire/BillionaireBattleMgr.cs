using System;
using System.Collections;
using System.Collections.Generic;
using Clone.Core.Billionaire;
using Clone.Core.Chat;
using Clone.Core.Net.Messages;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Billionaire
{
    /// <summary>
    /// Port of BillionaireBattleMgr: scene-lifetime singleton.
    ///
    /// Awake resolves the scene camera and the battle root, fits the camera
    /// with BillionaireCamMgr and loads the BillionaireSoundBank. Start resets
    /// the game, pins the frame rate to 60, creates the mock game link, enters
    /// the table, activates the root and then pumps the link until the base
    /// info arrives, which starts the idle board on UIBillionaireTable.
    /// </summary>
    [PortOf("BillionaireBattleMgr.lua")]
    [DefaultExecutionOrder(-100)]
    public class BillionaireBattleMgr : MonoBehaviour
    {
        /// <summary>The scene-lifetime singleton.</summary>
        public static BillionaireBattleMgr Instance { get; private set; }

        /// <summary>
        /// The mock game server link.
        /// </summary>
        public static BillionaireGameLink Link { get; private set; }

        public Camera cam;

        public GameObject root;

        /// <summary>Whether a loading window is active, consulted by the mock-response poll.</summary>
        public static bool LoadingWindowActive;

        int mOldFrameRate;
        public static BillionaireMockForce ForceNext;
        public static ulong? SeedOverride;

        void Awake()
        {
            Instance = this;
            // Time scale is forced to 1 here and on destroy so timed presentation is not left
            // slowed or paused.
            Time.timeScale = 1f;
            var ph = LuaHost.Of(this);
            if (ph != null)
            {
                if (cam == null) { var g = ph.Go("cam"); if (g != null) cam = g.GetComponent<Camera>(); }
                if (root == null) root = ph.Go("root");
            }
            if (cam == null) cam = Camera.main;
            if (cam != null && cam.GetComponent<BillionaireCamMgr>() == null)
                cam.gameObject.AddComponent<BillionaireCamMgr>().cam = cam;
            var bank = Resources.Load<SoundBank>("BillionaireSoundBank");
            int added = bank != null ? SoundManager.Ensure().AddBank(bank) : 0;
            Debug.Log("[Clone billionaire] sound bank: " + (bank != null ? added + " items added" : "BillionaireSoundBank not found"));
        }

        IEnumerator Start()
        {
            var session = CloneApp.EnsureSession();
            BillionaireGame.Reset();
            SpinLog.Clear();
            mOldFrameRate = Application.targetFrameRate;
            // The previous rate is stored so OnDestroy can restore it.
            Application.targetFrameRate = 60;
            BillionaireEvents.Add("E00.init_battle");
            // With SeedOverride unset each run seeds from the current UTC ticks, so rolls differ
            // per run; set it to replay a sequence.
            ulong seed = SeedOverride ?? (ulong)DateTime.UtcNow.Ticks;
            Link = new BillionaireGameLink(CloneApp.Wallet, seed, session != null ? (int)session.UserId : 0);
            StartCoroutine(OpenChatSocket());
            Link.EnterTable();
            if (root != null) root.SetActive(true);
            BillionaireEvents.Add("E00.root_active");
            // This loop never ends; it keeps pumping the link every frame for the scene's life,
            // and the E00.base_info marker makes the start run once.
            while (true)
            {
                // Once the mock sits at the idle board, take the base info and start the game.
                if (Link.Pump() > 0 && Link.BaseInfo != null && !BillionaireEvents.Has("E00.base_info"))
                {
                    BillionaireEvents.Add("E00.base_info");
                    BillionaireGame.OnBaseInfo(Link.BaseInfo);
                    var table = UIBillionaireTable.Instance;
                    if (table != null)
                        table.OnRecvBaseInfo(Link.BaseInfo.iRespinTimeLeft <= 0, Link.BaseInfo.iResult);
                    BillionaireEvents.Add("E00.table_idle_board");
                }
                yield return null;
            }
        }

        /// <summary>
        /// One second real time after battle entry, records the chat socket
        /// open marker; the mock has no lobby chat in this scene, so nothing
        /// is opened.
        /// </summary>
        IEnumerator OpenChatSocket()
        {
            yield return new WaitForSecondsRealtime(1f);
            BillionaireEvents.Add("E02.chat_socket_open (no-op: the mock has no lobby chat in this scene)");
        }

        public bool Spinning { get; private set; }

        /// <summary>
        /// Starts a spin. Requires the board to be idle, a bet ladder and
        /// enough gold for the current bet; the spin request goes to the mock
        /// server and the presentation waits for its round notice.
        /// </summary>
        public bool Spin()
        {
            var table = UIBillionaireTable.Instance;
            // A bet ladder is required before CurrentBet has meaning.
            if (Spinning || Link == null || table == null || table.Rolling || !BillionaireGame.Bet.HasLadder)
                return false;
            long bet = BillionaireGame.Bet.CurrentBet;
            if (CloneApp.Wallet.Gold < bet)
            {
                Debug.Log($"[Clone billionaire] spin refused: gold {CloneApp.Wallet.Gold} < bet {bet} (D4: the top-up flow is not wired)");
                return false;
            }
            Spinning = true;
            StartCoroutine(SpinCo(bet));
            return true;
        }

        IEnumerator SpinCo(long bet)
        {
            var table = UIBillionaireTable.Instance;
            var bp = Slot_New_BottomPanel.Instance;
            var rec = new SpinRecord { Index = SpinLog.Count, Bet = bet, StartFrame = Time.frameCount, StartTime = Time.time, WalletBefore = CloneApp.Wallet.Gold };
            // Server totals are snapshotted so the credit and debit of this spin alone are the
            // differences afterwards.
            long creditedBefore = Link.Server.TotalCredited, debitedBefore = Link.Server.TotalDebited;
            // Stale round notices are dropped so the wait below only matches this spin's answer.
            Link.Rounds.Clear();
            // A one-shot force for the next roll; cleared once handed to the server.
            if (ForceNext != null)
            {
                Link.Server.NextForce = ForceNext;
                ForceNext = null;
            }
            BillionaireEvents.Add("E03.spin_click");
            if (bp != null) bp.InSpin();
            table.Roll();
            // The top panel holds the credit while the reels spin.
            Slot_TopPanel.HoldCredit = true;
            Link.RequestSpin(Link.Server.NextGameType, BillionaireGame.Bet.Index, bet);
            // Wait while no round notice has arrived.
            float wait = 0f;
            // Waits in unscaled time, so the 10 s timeout also runs if timeScale changes; on
            // timeout the record is not logged and the bottom panel is not ended.
            while (Link.Rounds.Count == 0)
            {
                wait += Time.unscaledDeltaTime;
                if (wait > 10f) { Debug.LogError("Error: billionaire spin: no 0xA012 answer in 10 s"); Slot_TopPanel.HoldCredit = false; Spinning = false; yield break; }
                yield return null;
            }
            var msg = Link.Rounds.Dequeue();
            BillionaireEvents.Add($"E03.round_notice (gameType {msg.iGameType}, wild {msg.cIsRandomWild})");
            var topPanel = UnityEngine.Object.FindObjectOfType<Slot_TopPanel>();
            rec.TopAfterReply = topPanel != null ? topPanel.ShownGold : -1d;
            long matchTotal = 0;
            // Sum of per-line match wins; 40 and 60 give a matchTotal of 100.
            foreach (var m in msg.llMatchWin) matchTotal += m;
            // Copied so later changes to the message array do not change the record.
            rec.PosFlags = (int[])msg.iPosFlags.Clone();
            rec.MatchTotalWin = matchTotal;
            yield return StartCoroutine(table.OnInfoNotice(
                msg.iResult, msg.cIsRandomWild != 0, msg.iPosFlags,
                matchTotal, msg.llScatterWin, msg.iGameType == 1, false));
            rec.TopBeforeRelease = topPanel != null ? topPanel.ShownGold : -1d;
            // Release the held credit and let the top panel roll to the wallet.
            Slot_TopPanel.HoldCredit = false;
            if (topPanel != null)
            {
                topPanel.RefreshRoll();
                BillionaireEvents.Add($"E37.credit_roll (pill {rec.TopBeforeRelease} -> wallet)");
                StartCoroutine(TopFinalCo(rec, topPanel));
            }
            if (msg.llSpinWin + msg.llScatterWin > 0 || msg.iRespinTimeLeft > 0 || msg.iFreeTimes > 0)
                BillionaireEvents.Add($"B4.win_presentation_not_ported (spinWin {msg.llSpinWin}, respin left {msg.iRespinTimeLeft}, free {msg.iFreeTimes}): the big win entry is B5");
            rec.EndFrame = Time.frameCount;
            rec.EndTime = Time.time;
            rec.Credit = Link.Server.TotalCredited - creditedBefore;
            rec.WalletAfter = CloneApp.Wallet.Gold;
            rec.ClientAfter = CloneApp.WalletView.Gold;
            // Ledger check from what the server actually moved: before 1000, debit 50, credit 120
            // gives 1070.
            rec.LedgerExpected = BillionaireSpinLedger.ExpectedAfter(rec.WalletBefore, Link.Server.TotalDebited - debitedBefore, rec.Credit);
            rec.ReplyWin = msg.llSpinWin + msg.llScatterWin;
            // Check from the reply instead: before 1000, bet 50, win 120 gives 1070; a gap from
            // LedgerExpected means the reply and server moves disagree.
            rec.ExpectedAfter = BillionaireSpinLedger.ExpectedAfter(rec.WalletBefore, rec.Bet, rec.ReplyWin);
            rec.Result = msg.iResult;
            rec.RandomWild = msg.cIsRandomWild != 0;
            rec.RespinTimeLeft = msg.iRespinTimeLeft;
            rec.FreeTimes = msg.iFreeTimes;
            SpinLog.Add(rec);
            // Any mismatch between client view, wallet and ledger is logged per spin with its
            // index.
            if (rec.Delta != 0 || rec.LedgerDelta != 0)
                Debug.LogError($"Error: billionaire spin {rec.Index}: client balance - wallet = {rec.Delta}, wallet - (before - bet + credit) = {rec.LedgerDelta}");
            if (bp != null) bp.SpinEnd();
            Spinning = false;
        }

        IEnumerator TopFinalCo(SpinRecord rec, Slot_TopPanel top)
        {
            float t = 0f;
            double want = BillionaireBars.DisplayGold(CloneApp.WalletView.Gold);
            // Waits at most 4 s unscaled for the pill to reach the wallet figure within 0.001,
            // then stores whatever it shows.
            while (t < 4f && top != null && Math.Abs(top.ShownGold - want) > 0.001)
            {
                t += Time.unscaledDeltaTime;
                yield return null;
            }
            rec.TopFinal = top != null ? top.ShownGold : -1d;
        }

        /// <summary>Every spin, in completion order.</summary>
        public static readonly List<SpinRecord> SpinLog = new List<SpinRecord>();

        /// <summary>
        /// Record of one spin round trip. TopAfterReply/TopBeforeRelease/TopFinal
        /// are the Slot_TopPanel reading at the reply, at the release and after
        /// the credit roll.
        /// </summary>
        public sealed class SpinRecord
        {
            public int Index;
            public int StartFrame, EndFrame;
            public float StartTime, EndTime;
            public long Bet, WalletBefore, WalletAfter, ClientAfter, Credit, LedgerExpected;
            public long ReplyWin, ExpectedAfter;
            public int[] PosFlags;
            public long MatchTotalWin;
            public int[] Result;
            public bool RandomWild;
            public int RespinTimeLeft, FreeTimes;

            public long Delta => BillionaireSpinLedger.Delta(ClientAfter, WalletAfter);
            public long LedgerDelta => WalletAfter - LedgerExpected;
            /// <summary>
            /// -1 means the top panel was not found at that point.
            /// </summary>
            public double TopAfterReply = -1, TopBeforeRelease = -1, TopFinal = -1;
        }

        void OnDestroy()
        {
            if (Instance == this) Instance = null;
            // The static link is closed and cleared so a reloaded scene starts with a fresh one.
            Link?.Close();
            Link = null;
            Application.targetFrameRate = mOldFrameRate;
            Time.timeScale = 1f;
        }
    }
}
