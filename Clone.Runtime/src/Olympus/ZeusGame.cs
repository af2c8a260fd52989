using System;
using System.Collections;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;
using Clone.Core.Net.Messages;
using Clone.Core.Net.Olympus;
using Clone.Core.Net.Wire;
using Clone.Core.Olympus;
using Clone.Core.Slot;
using Clone.Runtime.Slot;
using Clone.Runtime.Windows;
using UnityEngine;

namespace Clone.Runtime.Olympus
{
	/// The Zeus slot session: base info → spin loop → free game →
	/// scene retire. The server behind it is interchangeable through
	/// `IZeusPlug`.
	public sealed class ZeusGame
	{
		public Y3GameStatus Status;

		/// The game server connection; platform pushes arrive through
		/// `Instant`, broadcasts as `ZeusCmdView`s.
		public readonly IZeusPlug Plug;

		public Y3_Base_TopPanel Top;
		public Zeus_MainPanel Main;
		public Y3_Base_BottomPanel Bottom;
		public Zeus_EffectPanel Effect;
		public Y3_Base_RulePanel Rule;
		public Zeus_LoadingPanel Loading;
		public MonoBehaviour Host;

		public const int GameId = 2101;
		public const int TempRoomType = 1;
		public const string FreeGameUnfinishedKey = "您有免费游戏尚未结束, 点按即可继续。";
		public const string TumbleUnfinishedKey = "您有消除尚未结束, 点击即可继续。";

		/// The session most recently created, cleared when it is disposed.
		public static ZeusGame Current { get; private set; }

		public ZeusGame(IZeusPlug plug, long accountJQ, long goldScale)
		{
			Plug = plug ?? throw new ArgumentNullException(nameof(plug));
			mJQ = accountJQ;
			// A scale below 1 becomes 1, so display conversions never work with a zero or negative
			// scale.
			GoldScale = goldScale < 1 ? 1 : goldScale;
			// The newest session replaces any earlier one in Current without disposing it.
			Current = this;
			OrderSync = new GameOrderSync(
				m => SendOnPlug(m),
				() => Plug.IsOpen,
				() => Time.realtimeSinceStartupAsDouble);
			Relief = new InGameRelief(
				m => SendOnPlug(m),
				OrderSync,
				ClaimReliefHttp);
			PlatformMessages = new GamePlatformRouter(OrderSync, Relief,
				GameSocketPushes.Shared);
			// Window id 2 opens the relief window, 1 the VIP window;
			// every other id stays a log line.
			PlatformMessages.OpenWindow += OnOpenWindow;
			// The plug subscription must be undone in Dispose, or the plug keeps this session
			// alive and routing.
			Plug.Instant += OnInstantCmd;
		}

		/// Unhook from the plug's pushes, abandon pending orders and
		/// clear `Current` if it is this session.
		public void Dispose()
		{
			Plug.Instant -= OnInstantCmd;
			// Pending orders are abandoned before Current is cleared, so no send reaches a
			// disposed session.
			OrderSync.Abandon();
			if (ReferenceEquals(Current, this)) Current = null;
		}

		/// The socket ordering counter for this session.
		public GameOrderSync OrderSync { get; private set; }

		/// The relief-point machine; its sends ride the game plug.
		public InGameRelief Relief { get; private set; }

		/// Routes the platform pushes arriving on the game server.
		public GamePlatformRouter PlatformMessages { get; private set; }

		private bool SendOnPlug(NetMsg m)
		{
			// Only account-sync and VIP-sync messages can travel over the game plug; any other
			// message reports false.
			if (m is SynAccountReqDef sy) return Plug.SendSynAccount(sy.cOrderNum);
			if (m is SyncPlayVipReqDef) return Plug.SendSyncPlayVip();
			return false;
		}

		/// The relief claim over HTTP (`user/getRelief.do`).
		private static ServerReply ClaimReliefHttp()
		{
			var j = CloneApp.Send("user/getRelief.do", null, true);
			// A missing HTTP reply yields null rather than an empty reply.
			return j == null ? null : ServerReply.Parse(j.ToString(Newtonsoft.Json.Formatting.None));
		}

		private void OnInstantCmd(Clone.Core.Net.CmdIO.ICmd cmd)
		{
			// Platform pushes the router accepts stop here; the rest are only logged.
			if (PlatformMessages.Route(cmd))
			{
				CloneApp.Note($"zeus {cmd.Name} routed");
				return;
			}
			CloneApp.Note($"zeus instant cmd not ported: {cmd.Name} ({cmd.Msg?.WireName})");
		}

		/// The router's window-open order: 2 → relief window, 1 → VIP window.
		private void OnOpenWindow(int open)
		{
			CloneApp.Note($"zeus 0x1215 -> open window {open}");
			if (open == 2) ReliefChecker.ShowReliefWindow();
			else if (open == 1) Lobby.WindowLaunchers.Vip();
		}

		/// The account balance in base JQ.
		public long JQ {
			get { return mJQ; }
		}

		/// The display scale for this account, at least 1.
		public readonly long GoldScale;

		/// The display-scale JQ shown on a screen.
		public long DisplayJQ(long jq) => NumberUtil.GetDisplayJQ(jq, GoldScale);

		/// Typed display JQ → base JQ.
		public long RevertDisplayJQ(long display) =>
			NumberUtil.RevertDisplayJQ(display, GoldScale);

		/// Spend a bet; fires `JQRefreshed` without animation.
		public void ReduceJQ(long n)
		{
			if (mReplay) return;
			// No floor is applied here; ReqSpin checks the balance before calling, while the
			// reconnect path can drive the balance below zero.
			mJQ -= n;
			JQRefreshed?.Invoke(mJQ, false);
		}

		/// Collect a win. With `anim` the panel's gold number rolls up to
		/// the new body; without, it snaps.
		public void AddJQ(long n, bool anim)
		{
			if (mReplay) return;
			mJQ += n;
			CloneApp.Note($"zeus AddJQ +{n} -> {mJQ} (wallet {CloneApp.WalletView.Gold})");
			JQRefreshed?.Invoke(mJQ, anim);
		}

		/// Fired after every balance change with the new body and whether
		/// the panel should animate.
		public event Action<long, bool> JQRefreshed;

		/// The shared round/game state.
		public readonly ZeusGameInfo Info = new ZeusGameInfo();

		/// The bet configuration this session spins at.
		public ZeusBetConfig Table { get; private set; }

		/// The pay table applied to `Info.result`; the client default
		/// until a server push delivers another.
		public ZeusPayTable Pay { get; private set; } = ZeusPayTable.ClientDefault();

		/// Install the pay table a server push delivered; `null` keeps
		/// the current one.
		public void SetPay(ZeusPayTable pay) { Pay = pay ?? Pay; }

		/// The settlement of the current spin; `null` until the first
		/// result is parsed.
		public ZeusPrizeResult Prize { get; private set; }

		/// 0 base game, 1 free game.
		public int GameType { get; private set; }

		public bool Inited { get; private set; }

		/// The mock server when the plug wraps one; `null` otherwise.
		public ZeusMockServer Server => (Plug as ZeusMockPlug)?.Server;

		private long mJQ;

		/// A replay's table: its rounds move no balance.
		private readonly bool mReplay = Clone.Runtime.Slot.SlotEvents.IsReplay;

		/// The frame the last round arrived; the last request's time and frame.
		public int LastRoundArrived { get; private set; } = -1;
		public int LastRequestFrame { get; private set; } = -1;
		public float LastRequestTime { get; private set; } = -1f;

		/// Requests sent, and the frame delta before the last one.
		public int RequestsSent { get; private set; }
		public float LastRequestDelta { get; private set; }

		/// Spins the server refused although the client allowed them.
		public int RefusedRequests { get; private set; }

		/// <summary>
		/// Counts and stamps every request, replayed ones included, before deciding how it is
		/// delivered.
		/// </summary>
		public void SendStart(int iType)
		{
			RequestsSent++;
			LastRequestFrame = Time.frameCount;
			LastRequestTime = Time.time;
			LastRequestDelta = Time.deltaTime;
			var bet = Info.Bet;
			// In replay mode the recorded round stands in for the server reply, so no request
			// leaves the plug and no mismatch or refusal is counted.
			if (Clone.Runtime.Slot.SlotEvents.IsReplay)
			{
				// Replay: the next recorded round is delivered instead of
				// a request; past the end nothing happens.
				var round = GameReplayFlow.HandleNextMsg();
				CloneApp.Note(
					$"zeus 0xA015 iGameType={iType} (replay)" +
					(round == null
						? " -> no message left"
						: $" -> 0xA012 round {round.RoundNum} win {round.RoundWin} spinWin {round.SpinWin} x{round.SpinMultiple}"));
				if (round != null) Plug.DeliverRound(round);
				return;
			}
			// The mismatch count is sampled before the send so a mismatch raised by this call
			// alone can be logged.
			int mBefore = Plug.GameTypeMismatches;
			bool accepted = Plug.SendStart(iType, bet, out bool refused);
			if (Plug.GameTypeMismatches != mBefore)
				CloneApp.Note(
					$"zeus 0xA015 iGameType MISMATCH: {Plug.LastGameTypeMismatch}");
			CloneApp.Note(
				$"zeus 0xA015 iGameType={iType} iUnitBet={bet.StartRequestBetIndexField} llBetJQ={bet.StartRequestBetJqField}" +
				(!accepted ? " -> not sent (no connection)" : refused ? " -> refused (balance)" : " -> sent"));
			// When not accepted, the refused flag is not read.
			if (!accepted)
			{
				Debug.LogError("[Clone zeus] the game connection is closed: 0xA015 not sent");
				return;
			}
			// A refusal is only counted and logged; the bet already taken off in ReqSpin stays
			// deducted.
			if (refused)
			{
				RefusedRequests++;
				Debug.LogError($"[Clone zeus] the mock server refused a spin the client allowed (client JQ {JQ}, wallet {CloneApp.WalletView.Gold})");
			}
		}

		/// How many sent spins the plug reported as game-type mismatches.
		public int GameTypeMismatches => Plug.GameTypeMismatches;

		/// One broadcast off the wire, executed by the session: a round,
		/// the bet configuration, the pay table, the own balance, the
		/// sit-down result or the forced JQ amount.
		public System.Collections.IEnumerator RunCmd(ZeusCmdView cmd)
		{
			switch (cmd.Kind)
			{
				case ZeusCmdKind.GameInfo:
					var r = cmd.Round;
					CloneApp.Note(
						$"zeus 0xA012 round {r.RoundNum} win {r.RoundWin} spinWin {r.SpinWin} x{r.SpinMultiple}");
					OnGameInfoNotice(r);
					return null;
				case ZeusCmdKind.BaseInfo:
					return OnBaseInfoNotice(
						ZeusBetConfig.FromBaseInfo(cmd.BaseInfo.BaseInfo),
						cmd.BaseInfo,
						IdlePreset != null ? IdlePreset() : 0);
				case ZeusCmdKind.ItemInfo:
					// Each item-info push is applied on top of the client default, not on top of
					// the pay table currently installed.
					SetPay(ZeusPayTable.ClientDefault().WithItemInfo(cmd.ItemRows));
					return null;
				case ZeusCmdKind.PlayerInfo:
					SyncJQ(cmd.PlayerJq);
					return null;
				case ZeusCmdKind.SitDown:
					// A non-zero result opens an alert.
					if (cmd.SitDownResult != 0)
					{
						Debug.LogError($"[Clone zeus] sit-down failed: {cmd.SitDownResult}");
						WindowApi.ShowAlert($"sit down failed ({cmd.SitDownResult})", null);
					}
					else
					{
						// The table the session just joined.
						TableId = cmd.TableId;
					}
					return null;
				case ZeusCmdKind.RankInfo:
					NeedMoreGoldFlow.ForceJq = cmd.ForceJq;
					return null;
			}
			// Reached only for kinds the switch does not return from.
			if (cmd.CmdName == "RankActivityNoticeMsgCmd" && cmd.Msg is RankActivityNoticeDef rank)
			{
				CloneApp.Note($"zeus 0x1035 rank activity: state {rank.cState} bet {rank.iBet}");
				RankActivityCmd.OnDo(rank, GameId);
				return null;
			}
			if (PlatformMessages.Route(cmd.Msg))
			{
				CloneApp.Note($"zeus push {cmd.CmdName} routed");
				return null;
			}
			CloneApp.Note($"zeus cmd not ported: {cmd.CmdName} ({cmd.Msg?.WireName})");
			return null;
		}

		/// The table the session sits at (0 until seated).
		public long TableId { get; private set; }

		/// Whether the first player-info balance has been taken.
		private bool mSyncedJQ;

		/// The free-game total not yet collected into the balance.
		private long mUncollectedFree;

		/// The back key's check: while a round is running a notice shows
		/// and true is returned; otherwise false.
		public bool CheckGameBusy()
		{
			if (Status != Y3GameStatus.Running) return false;
			Toast.Show(OlympusText.Slot(5));
			return true;
		}

		private void SyncJQ(long jq)
		{
			bool first = !mSyncedJQ;
			mSyncedJQ = true;
			// On the first sync nothing is treated as uncollected; later syncs pass the free total
			// still held back from the balance.
			long next = ZeusBalanceCopy.OnPlayerInfo(jq, first,
				first ? 0L : mUncollectedFree);
			// An unchanged balance fires no JQRefreshed.
			if (next == mJQ) return;
			CloneApp.Note($"zeus SyncJQ{(first ? "" : " (later)")} {mJQ} -> {next}");
			mJQ = next;
			JQRefreshed?.Invoke(mJQ, true);
		}

		/// The idle board preset index used with the base info.
		public System.Func<int> IdlePreset;

		/// Every `ZeusEvt` goes to the commands first, then to the
		/// mediator.
		public void Invoke(ZeusEvt evt, int msg = 0)
		{
			// Commands run before the mediator so the view reads the state the command just set,
			// for example ReqType and the reduced balance on SPIN.
			Command(evt, msg);
			Mediator(evt, msg);
		}

		private void Command(ZeusEvt evt, int msg)
		{
			var info = Info;
			switch (evt)
			{
				case ZeusEvt.ReqNextRound:
					info.NoteLastRound();
					break;
				case ZeusEvt.PlayChangeGameTypeUI:
					// Switching into free game clears an auto-spin count of -2.
					if (msg == 1 && info.iAutoSpinTimes == -2) info.iAutoSpinTimes = 0;
					break;
				case ZeusEvt.CHANGEBET:
					ChangeBet(msg);
					break;
				case ZeusEvt.SPIN:
					// For SPIN the event argument is the auto-spin count, and the spin is always a
					// base spin.
					info.iAutoSpinTimes = msg;
					ReqSpin(0);
					break;
				case ZeusEvt.AUTOSPIN:
					ReqSpin(msg);
					break;
				case ZeusEvt.STOPSPIN:
					info.HandStop = true;
					info.iAutoSpinTimes = 0;
					break;
			}
		}

		/// Step the bet and refresh `TotalBet`.
		private void ChangeBet(int type)
		{
			// Negative steps down, positive steps up, zero jumps to the maximum bet.
			Info.Bet.Change(type < 0 ? ZeusBetChange.Reduce : (type > 0 ? ZeusBetChange.Add : ZeusBetChange.Max));
			Info.TotalBet = Info.Bet.TotalBet;
		}

		/// `type`: 0 = base, 1 = free, -1 = not enough balance (Status → Idle).
		private void ReqSpin(int type)
		{
			var info = Info;
			info.ReqType = type;
			if (type == -1)
			{
				Status = Y3GameStatus.Idle;
			}
			else if (type == 0)
			{
				// Equal balance and bet is enough; e.g. JQ 500 and TotalBet 500 spins and leaves
				// 0.
				if (JQ >= info.TotalBet)
				{
					ReduceJQ(info.TotalBet);
					// A count of 0 or below is never decremented, so -2 stays as it is.
					if (info.iAutoSpinTimes > 0) info.iAutoSpinTimes--;
				}
				else
				{
					// A base spin the balance cannot cover turns into a -1 request, which
					// RespondSpin shows as the not-enough-balance tip.
					info.ReqType = -1;
					info.iAutoSpinTimes = 0;
					Status = Y3GameStatus.Idle;
				}
			}
			else if (type == 1)
			{
				// A free spin costs no balance, only one free time.
				info.iFreeTimes--;
			}
		}

		/// The view side of each event.
		private void Mediator(ZeusEvt evt, int msg)
		{
			var info = Info;
			switch (evt)
			{
				case ZeusEvt.SPIN:
					Bottom.ShowGray();
					RespondSpin();
					break;
				case ZeusEvt.AUTOSPIN:
					RespondSpin();
					break;
				case ZeusEvt.STOPSPIN:
					Bottom.ShowStopBtn(0);
					Main.SetHandStop();
					break;
				case ZeusEvt.CHANGEBET:
					Bottom.RefreshBetNum();
					break;
				case ZeusEvt.ALLROLLSTOP:
					if (!info.HandStop) Bottom.ShowStopBtn(0);
					Effect.AllRollStop();
					break;
				case ZeusEvt.COLLECTCOIN:
					// The free total held back since reconnect or the last free round is credited
					// here, then no longer counts as uncollected.
					AddJQ(info.iFreeTotalWin, true);
					mUncollectedFree = 0;
					break;
				case ZeusEvt.SHOWRULEPANEL:
					Rule.ShowUI(true);
					break;
				case ZeusEvt.LoadingCGEnd:
					Host.StartCoroutine(CheckContinuGame());
					break;
				case ZeusEvt.AllFallDownStop:
					Effect.SetTimerOfNet(1d);
					// Sends the request type ReqSpin chose, which may be -1 when the bet could not
					// be paid.
					SendStart(info.ReqType);
					break;
				case ZeusEvt.PlayBonusAppear:
					Effect.PlayBonusAppear(msg);
					break;
				case ZeusEvt.PlayScatterAppear:
					Effect.PlayScatterAppear(msg);
					break;
				case ZeusEvt.ReqNextRound:
					SendStart(GameType);
					break;
				case ZeusEvt.FillOffsetStart:
					Main.FillOffsetStart();
					break;
				case ZeusEvt.PlayChangeGameTypeUI:
					if (msg == 0)
					{
						Sound.PlayMusic("zeus_main_bgm");
						Main.WinNoteNode.ChangeNoteDi(0);
						Bottom.ShowFreeTimes(false);
						Main.ChangeToMainGameBg();
						Main.ChangeShock(0);
					}
					else if (msg == 1)
					{
						Sound.PlayMusic("zeus_free_bgm");
						Bottom.ShowGold(info.iFreeTotalWin);
						Main.WinNoteNode.SetNoteNumState(false);
						Main.WinNoteNode.ChangeNoteDi(1);
						Main.ResetFreeTotalMultiple();
						Bottom.ShowFreeTimes(true);
						Main.ChangeToFreeGameBg();
						Main.ChangeShock(1);
					}
					break;
				case ZeusEvt.MainGameOneMultipleFlyEnd:
					Bottom.SetGoldRollTo(info.spinWin * msg, 1d);
					break;
				case ZeusEvt.FreeGameOneMultipleFlyEnd:
					Main.SetFreeTotalMultiple(msg);
					Main.PlayAnimTotalMultipleBurst();
					break;
				case ZeusEvt.MainGameSpinWin:
					// A spin multiplier of 0 counts as 1; e.g. spinWin 40 with multiplier 3
					// credits 120, with multiplier 0 credits 40.
					AddJQ(info.spinMultiple > 0 ? info.spinWin * info.spinMultiple : info.spinWin, true);
					break;
				case ZeusEvt.PlayEffTotalMultipleFly:
					Main.PlayEffTotalMultipleFly();
					break;
				case ZeusEvt.PlayEffTotalMultipleFlyEnd:
					Main.CloseEffTotalMultipleFly();
					// The scatter win is left out here because AddScatterWin rolls it on
					// afterwards.
					Bottom.SetGoldRollTo(info.iFreeTotalWin - info.scatterWin, 1d);
					break;
				case ZeusEvt.AddScatterWin:
					Bottom.SetGoldRollAdd(info.scatterWin, 1d);
					// In free game the scatter win is only shown; it reaches the balance with the
					// collected free total.
					if (GameType == 0) AddJQ(info.scatterWin, true);
					break;
				case ZeusEvt.PlayThunder:
					Effect.PlayThunder(msg);
					if (GameType == 0) Main.PlayEagleSmallShock();
					break;
				case ZeusEvt.PlayShock:
					Main.PlayShock();
					break;
				case ZeusEvt.PlayThunderEarly:
					Effect.PlayZeusHoldThunder();
					break;
				case ZeusEvt.PlayEagleLookDown:
					Main.PlayEagleLookDown();
					break;
				case ZeusEvt.PlayEagleBigShock:
					Main.PlayEagleBigShock();
					break;
				case ZeusEvt.PlayAnimFreeGameBgLighting:
					Main.PlayAnimFreeGameBgLighting();
					break;
				case ZeusEvt.RefrashFreeTimes:
					Bottom.RefreshFreeTimes();
					break;
				case ZeusEvt.PlayEagleEnter:
					Main.PlayEagleEnter();
					break;
				case ZeusEvt.CheckRoundWin:
					RoundWin();
					break;
			}
		}

		private void RespondSpin()
		{
			var info = Info;
			if (info.ReqType == -1)
			{
				Bottom.ShowTips(2);
				Bottom.AllColor();
			}
			else if (info.ReqType == 0)
			{
				Top.RefreshGold();
				Bottom.ShowStopBtn(0);
				Bottom.ShowTips(1);
				Effect.ClearAllPlay();
				Main.FallDownStart();
				Main.WinNoteNode.ClearWinNote();
				Main.WinNoteNode.SetNoteNumState(true);
				Main.WinNoteNode.SetNoteNum(0);
			}
			else if (info.ReqType == 1)
			{
				Bottom.ShowStopBtn(0);
				Bottom.RefreshFreeTimes();
				Effect.ClearAllPlay();
				Main.FallDownStart();
				Main.WinNoteNode.ClearWinNote();
			}
		}

		private void RoundWin()
		{
			var info = Info;
			if (info.roundWin > 0)
			{
				if (GameType == 0)
				{
					// The first round of a spin resets the shown gold before the win is rolled on.
					if (info.roundNum == 0) Bottom.ShowGold(0);
					Bottom.SetGoldRollAdd(info.roundWin, 1d);
				}
				else if (GameType == 1)
				{
					Bottom.SetGoldRollAdd(info.roundWin, 1d);
				}
				Sound.Play("zeus_main_smallwin");
				Main.WinNoteNode.PlayWinNote();
			}
			else if (GameType == 0 && info.spinWin <= 0 && info.scatterWin > 0)
			{
				Bottom.ShowGold(0);
			}
		}

		public IEnumerator OnBaseInfoNotice(ZeusBetConfig table, ZeusBaseInfoNotice notice,
			int presetIndex)
		{
			// Only the first base info is applied; later ones are ignored for the whole session.
			if (Inited) yield break;
			Inited = true;
			Table = table;
			HandleBaseInfoMsg(notice, presetIndex);
			InitGame();
			yield return Loading.PlayLoadingTranslation();
		}

		private void HandleBaseInfoMsg(ZeusBaseInfoNotice notice, int presetIndex)
		{
			var info = Info;
			var b = notice?.BaseInfo;
			GameType = b?.GameType ?? 0;
			info.iFreeTotalRound = b?.FreeTotalRound ?? 0;
			info.iFreeTotalWin = b?.FreeTotalWin ?? 0;
			info.iFreeTimes = b?.FreeTimes ?? 0;
			// The notice's own base info replaces the table passed in, so the bet state is built
			// from the latest configuration.
			if (b != null) Table = ZeusBetConfig.FromBaseInfo(b);
			info.Bet = new ZeusBetState(Table);
			info.TotalBet = info.Bet.TotalBet;
			// The board, the multipliers and the round fields of the
			// last round, if the notice carries one.
			if (notice != null)
			{
				info.result = notice.Board.SymbolsCopy();
				info.posItems = notice.Board.MultipliersCopy();
				info.roundNum = notice.RoundNum;
				info.roundWin = notice.RoundWin;
				info.roundMultiple = notice.RoundMultiple;
				info.spinWin = notice.SpinWin;
				info.spinMultiple = notice.SpinMultiple;
				info.freeGameMultiple = notice.FreeGameMultiple;
				// One note per symbol: count and its win at the current bet.
				var notes = new System.Collections.Generic.List<Clone.Core.Olympus.ZeusPrizeNote>();
				foreach (var n in notice.PrizeNotes)
					notes.Add(new Clone.Core.Olympus.ZeusPrizeNote(n.ItemId, n.Count,
						Pay.ItemPrize(n.ItemId, n.Count) * Table.BetScopes[info.Bet.BetIndex]));
				info.listPrizeNote = notes;
			}
			else
			{
				// 30 cells, matching the cell loop in CalcPosFlag.
				info.posItems = new int[30];
				info.roundNum = 0;
				info.roundWin = 0;
				info.roundMultiple = 0;
				info.spinWin = 0;
				info.spinMultiple = 0;
				info.freeGameMultiple = 0;
				info.listPrizeNote = new Clone.Core.Olympus.ZeusPrizeNote[0];
			}
			if (info.spinWin > 0)
			{
				CalcPosFlag();
				// A reconnect with a pending spin win still consumes the free time that spin used.
				if (b != null && b.FreeTimes > 0) info.iFreeTimes--;
			}
			else
			{
				// Idle: a preset board.
				info.result = ZeusIdleBoards.Get(presetIndex).SymbolsCopy();
			}
			// Reconnect inside a free game: the free total is taken off
			// the balance until it is collected.
			if (b?.GameType == 1)
				ReduceJQ(b.FreeTotalWin);
			mUncollectedFree = b?.GameType == 1 ? b.FreeTotalWin : 0;
		}

		private void InitGame()
		{
			Top.ShowUI(!Clone.Runtime.Slot.SlotEvents.IsReplay);
			Main.ShowUI(true);
			Bottom.ShowUI(true);
			Effect.ShowUI(true);
			Top.InitPanel(GameId);
			Main.InitPanel();
			Bottom.InitPanel();
			Effect.InitPanel();
		}

		/// Restores the screen after loading: a free-game session or a
		/// base game with a pending outcome asks the player to continue.
		private IEnumerator CheckContinuGame()
		{
			ContinueStartedAt = Time.time;
			ContinueStartedFrame = Time.frameCount;
			var info = Info;
			// A free-game total round count above zero marks a free-game session, whatever
			// GameType says.
			if (info.iFreeTotalRound > 0)
			{
				// Interrupted inside a free-game session.
				Bottom.ShowGray();
				Main.ChangeShock(1);
				Bottom.ShowStopBtn(0);
				Main.ChangeToFreeGameBg();
				Bottom.ShowFreeTimes(true);
				Sound.PlayMusic("zeus_free_bgm");
				if (info.spinWin <= 0)
				{
					Bottom.ShowGold(info.iFreeTotalWin);
					StillHaveEliminate(true);
				}
				else
				{
					Effect.ReconnectPlay();
					ReconnectWinNote();
					Main.WinNoteNode.ChangeNoteDi(1);
					// Shows the gold before the pending round's win; e.g. free total 1000, spinWin
					// 300, roundWin 100 shows 1200.
					Bottom.ShowGold(info.iFreeTotalWin + info.spinWin - info.roundWin);
					StillHaveEliminate(false);
				}
				if (info.freeGameMultiple > 0)
				{
					Main.SetFreeTotalMultiple(info.freeGameMultiple);
					Main.CheckPlayAnimFreeTotalMultiple();
				}
				else
					Main.ResetFreeTotalMultiple();
			}
			else
			{
				// Base game.
				Sound.PlayMusic("zeus_main_bgm");
				Effect.PlayZeusLookEagle();
				Main.PlayEagleEnter();
				Main.ChangeShock(0);
				if (info.spinWin > 0)
				{
					// Last spin's outcome pending.
					Bottom.ShowGray();
					Bottom.ShowStopBtn(0);
					// E.g. spinWin 300 and roundWin 100 shows 200 before the pending round is
					// added.
					Bottom.ShowGold(info.spinWin - info.roundWin);
					Effect.ReconnectPlay();
					ReconnectWinNote();
					StillHaveEliminate(false);
				}
			}
			// The loading panel stays for 0.75 s so the restored screen is set up before it is
			// uncovered.
			yield return new WaitForSeconds(0.75f);
			Loading.ShowUI(false);
			EnteredAt = Time.time;
			// The replay window and the scene-complete report happen only once per session.
			if (!mSceneInitComplete)
			{
				mSceneInitComplete = true;
				GameReplayFlow.ShowReplayWindow();
				SlotEvents.OnGameSceneInitComplete(GameId, 1);
			}
		}

		/// Flips once per session when the scene reports initialized.
		private bool mSceneInitComplete;

		/// When the continue check began (time and frame) and when the
		/// scene finished entering.
		public float ContinueStartedAt { get; private set; } = -1f;
		public int ContinueStartedFrame { get; private set; } = -1;
		public float EnteredAt { get; private set; } = -1f;

		private void ReconnectWinNote()
		{
			Main.WinNoteNode.ReconnetWinNote(Info.listPrizeNote);
		}

		/// Opens the "unfinished game" alert; its button continues the
		/// free game or requests the next round. Without an alert window
		/// the session continues at once.
		private void StillHaveEliminate(bool isFree)
		{
			string alertKey = isFree ? FreeGameUnfinishedKey : TumbleUnfinishedKey;
			System.Action action = isFree
				? new System.Action(ClickContinueFreeGame)
				: new System.Action(ClickContinueReconnect);
			ContinueAlertKey = alertKey;
			// A false return from ShowAlert means no alert window; the action then runs at once so
			// the session does not stall.
			if (!WindowApi.ShowAlert(
				Lang.Tr(alertKey),
				action,
				null,
				null))
			{
				UnityEngine.Debug.LogError(
					"[Clone zeus] the S14 alert could not open (no AlertWindow): the session continues at once");
				action.Invoke();
			}
		}

		/// The key of the last continue alert opened.
		public string ContinueAlertKey { get; private set; }

		private void ClickContinueFreeGame() => Invoke(ZeusEvt.AUTOSPIN, 1);

		/// The round's gold lands at once, then the next round is requested.
		private void ClickContinueReconnect()
		{
			Bottom.SetGoldRollAdd(Info.roundWin, 1d);
			Invoke(ZeusEvt.ReqNextRound);
		}

		/// Installs the decoded round push into `Info` and starts its view.
		private void OnGameInfoNotice(ZeusRoundInfo msg)
		{
			var info = Info;
			GameType = msg.GameType;
			info.iFreeTotalRound = msg.FreeTotalRound;
			info.iFreeTimes = msg.FreeTimes;
			info.iFreeTotalWin = msg.FreeTotalWin;
			info.result = msg.Board.SymbolsCopy();
			info.posItems = msg.Board.MultipliersCopy();
			info.roundNum = msg.RoundNum;
			info.roundWin = msg.RoundWin;
			info.roundMultiple = msg.RoundMultiple;
			info.spinWin = msg.SpinWin;
			info.spinMultiple = msg.SpinMultiple;
			info.freeGameMultiple = msg.FreeGameMultiple;
			info.scatterWin = msg.ScatterWin;
			// Only free-game rounds update the uncollected total; base rounds leave it as it was.
			if (msg.GameType == 1)
				mUncollectedFree = msg.FreeTotalWin;
			CalcPosFlag();
			// A new round clears a previous hand stop.
			info.HandStop = false;
			Status = Y3GameStatus.Running;
			LastRoundArrived = Time.frameCount;
			// Round 0 begins a spin; later rounds only clear the previous lines.
			if (info.roundNum == 0)
			{
				// The first round of a spin: the fills drop and the stop
				// button shows.
				Effect.CloseOrCancelNetLate();
				Main.FillDownStart();
				Bottom.ShowStopBtn(1);
			}
			else
			{
				Effect.ClearLine();
			}
		}

		/// Settles the current result and copies its per-cell flags.
		private void CalcPosFlag()
		{
			// Prize is replaced on every parse and is null until the first one.
			Prize = ZeusWinRule.Parse(Info.result, Pay);
			for (int p = 0; p < 30; p++)
				Info.posFlags[p] = Prize.PosFlag(p);
		}
	}
}
