/*
 * Holds the Billionaire table state in static members and defines a client link type that records
 * server messages. Incoming base info replaces the bet state, then raises BaseInfoNotice followed
 * by BetChange. Bet button presses step the bet ladder and raise BetChange, which view components
 * such as the progress bar listen to. Reset drops every event subscriber along with the state. The
 * link type sends sit-down and spin requests through a command channel and files each handled
 * reply in a received list; round notices are also queued in order.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Wallet;
using Clone.Core.Billionaire;
using Clone.Core.Net.CmdIO;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Mock;
using Clone.Core.Net.Wire;

namespace Clone.Runtime.Billionaire
{
    public static class BillionaireGame
    {
        public const int GameId = 4810;
        public const int AutoToFreeGame = -1;
        public const int AutoUnlimited = -2;

        public static BillionaireBaseInfoNoticeDef BaseInfo { get; private set; }
        public static bool HasBaseInfo => BaseInfo != null;
        public static bool SceneInitComplete { get; set; }
        public static int CurAutoTime { get; private set; }
        /// <summary>
        /// Starts as a bet state built without a wallet view; Reset and OnBaseInfo replace it with
        /// one bound to CloneApp.WalletView.
        /// </summary>
        public static BillionaireBetState Bet { get; private set; } = new BillionaireBetState(null);
        public static event Action BaseInfoNotice;
        public static event Action BetChange;
        /// <summary>
        /// Counts only changes that were applied; calls ignored for lack of a ladder leave it
        /// unchanged.
        /// </summary>
        public static int BetChanges { get; private set; }
        /// <summary>
        /// Setting the events to null removes all handlers, so a component that subscribed in
        /// OnEnable hears nothing more until it is enabled again.
        /// </summary>
        public static void Reset()
        {
            Bet = new BillionaireBetState(CloneApp.WalletView);
            BaseInfo = null;
            SceneInitComplete = false;
            CurAutoTime = 0;
            BetChanges = 0;
            BaseInfoNotice = null;
            BetChange = null;
        }

        public static void OnBaseInfo(BillionaireBaseInfoNoticeDef msg)
        {
            BaseInfo = msg;
            // Each notice gets a fresh bet state, so no bet position from an earlier table carries
            // over before the message is applied.
            Bet = new BillionaireBetState(CloneApp.WalletView);
            Bet.OnBaseInfo(msg);
            // Base info listeners run first, so they can read the new BaseInfo before bet
            // listeners refresh.
            BaseInfoNotice?.Invoke();
            BetChange?.Invoke();
        }

        /// <summary>
        /// Only the sign of changeType matters: -3 and -1 both call Reduce once, 5 calls Add once,
        /// and 0 jumps to the maximum.
        /// </summary>
        public static void ChangeBet(int changeType)
        {
            if (!Bet.HasLadder)
            {
                return;
            }
            if (changeType < 0)
            {
                Bet.Reduce();
            }
            else if (changeType > 0)
            {
                Bet.Add();
            }
            else
            {
                Bet.Max();
            }
            BetChanges++;
            BetChange?.Invoke();
        }

        public static void SetCurAutoTime(int autoTime)
        {
            CurAutoTime = autoTime;
        }
    }

    public sealed class BillionaireGameLink
    {
        private readonly BillionaireMockServer mServer;
        private readonly MockCmdIO mIo;
        private readonly List<NetMsg> mReceived = new List<NetMsg>();
        public readonly Queue<BillionaireInfoNoticeDef> Rounds = new Queue<BillionaireInfoNoticeDef>();

        /// <summary>
        /// Assigns both fields to null and then throws InvalidOperationException, so construction
        /// never returns an instance.
        /// </summary>
        public BillionaireGameLink(FakeWallet wallet, ulong seed, int userId)
        {
            mServer = null;
            mIo = null;
            throw new InvalidOperationException("a release player has no mock game server");
        }

        public BillionaireMockServer Server => mServer;
        public BillionaireBaseInfoNoticeDef BaseInfo { get; private set; }
        public IList<NetMsg> Received => mReceived;

        public void EnterTable()
        {
            mIo.StartIO();
            mIo.Send(new SitDownReqDef());
        }

        public int Pump() => mIo.Pump();

        public void Close() => mIo.StopIO();

        public void RequestSpin(int gameType, int betIndex, long bet)
        {
            mIo.Send(new NewSlotGameStartReqDef
            {
                iGameType = gameType,
                iUnitBet = betIndex,
                llBetJQ = bet,
            });
        }

        private sealed class Layer : CmdIOLayer
        {
            private readonly BillionaireGameLink mOwner;

            public Layer(BillionaireGameLink owner)
                : base(new CmdQueue(), null)
            {
                mOwner = owner;
            }

            /// <summary>
            /// Every handled message is appended to Received in arrival order; base info also
            /// becomes the link's BaseInfo, and round notices are also queued in Rounds for a
            /// consumer to dequeue.
            /// </summary>
            protected override void OnFillHandleList(HandlePacker p)
            {
                p.Handle<SitDownResDef>(m => mOwner.mReceived.Add(m));
                p.Handle<ClientPlayerInfoDef>(m => mOwner.mReceived.Add(m));
                p.Handle<BillionaireBaseInfoNoticeDef>(m =>
                {
                    mOwner.BaseInfo = (BillionaireBaseInfoNoticeDef)m;
                    mOwner.mReceived.Add(m);
                });
                p.Handle<BillionaireInfoNoticeDef>(m =>
                {
                    mOwner.mReceived.Add(m);
                    mOwner.Rounds.Enqueue((BillionaireInfoNoticeDef)m);
                });
            }
        }
    }
}
