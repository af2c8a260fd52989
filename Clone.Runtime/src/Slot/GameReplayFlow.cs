using System;
using System.Collections;
using System.Runtime.CompilerServices;
using Clone.Core.Slot;
using UnityEngine;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Clone of GameBackgroundFlow.GameFlow and DataFlow, both ported onto this one
    /// object: doing / enterReason / rawStrArr / playerInfo / Do / PreCheck /
    /// GetServerInfo / OnGetServerInfo live here, followed by the steps that load the
    /// record, enter the battle and end the flow.
    /// </summary>
    public sealed class GameReplayFlow
    {
        public enum EEnterReason
        {
            /// <summary>Entered from the jackpot rank.</summary>
            DTRank = 1,
            /// <summary>Entered from the big-win rank.</summary>
            BRank = 2,
        }

        public static GameReplayFlow Current { get; private set; }

        // ----- GameBackgroundFlow.GameFlow fields ------------------------------

        /// <summary>同 GameBackgroundFlow.GameFlow.rawStrArr</summary>
        public string[] rawStrArr;

        /// <summary>同 GameBackgroundFlow.GameFlow.playerInfo</summary>
        public Newtonsoft.Json.Linq.JObject playerInfo;

        /// <summary>同 GameBackgroundFlow.GameFlow.enterReason</summary>
        public EEnterReason enterReason;

        /// <summary>同 GameBackgroundFlow.GameFlow.doing</summary>
        public bool doing;

        /// <summary>The room checked by PreCheck.</summary>
        private int mRoomType;
        /// <summary>同 DataFlow.mGameId</summary>
        private int mGameId;
        /// <summary>同 DataFlow.mRecordUserId</summary>
        private long mRecordUserId;

        /// <summary>True when the record already loaded is played again.</summary>
        private bool mUseOldData;

        /// <summary>The scene the replay was started from, which it leaves to when it ends.</summary>
        private string mFromScene;

        /// <summary>同 DataFlow.mScore</summary>
        private long mScore;

        /// <summary>同 DataFlow.mCache</summary>
        private ZeusReplayMsgCache mCache;

        /// <summary>
        /// The decoded replay messages; null when none are loaded.
        /// </summary>
        public ZeusReplayMsgCache Cache
        {
            get
            {
                return mCache;
            }
        }

        /// <summary>
        /// Starts a replay, unless one is running, a scene change is under way or a hook is missing.
        /// </summary>
        public static void Replay(EEnterReason enterReason, bool useOldData, int roomType = 0, long score = 0, long recordUserId = 0)
        {
            // && binds tighter than ||, so a scene change under way refuses the replay even when
            // no flow exists yet.
            if (Current != null && Current.doing || SceneFlow.InTransition)
            {
                Debug.LogWarning("[Clone replay] flow is doing!");
                return;
            }

            // The hooks are a precondition of replay, not of the rest of the game:
            // with one missing, playback would not be driven by the record.
            if (!HooksPresent(out string missing))
            {
                // A refusal never sets doing, so the next Replay call runs the same check again.
                LastRefusal = "hooks missing: " + missing;
                CloneApp.Note("replay: " + LastRefusal);
                Toast.NotInCloneYet("072 replay (" + LastRefusal + ")");
                return;
            }

            LastRefusal = null;

            // One flow object is kept and reused, so its record and ids survive from one replay to
            // the next.
            if (Current == null)
            {
                Current = new GameReplayFlow();
            }

            Current.Do(enterReason, useOldData, roomType, score, recordUserId);
        }

        /// <summary> Why the last Replay refused to start; null when it did not.</summary>
        public static string LastRefusal { get; private set; }

        /// <summary>True once SendStart has been scanned.</summary>
        private static bool sIlScanned;

        /// <summary>True once ZeusSlotBattleMgr has asked for the base info (or its Start is seen to call it).</summary>
        private static bool sSawTakeBaseInfo;
        /// <summary>True once a battle scene has called back into ShowReplayWindow (or its init is seen to call it).</summary>
        private static bool sSawShowReplayWindow;
        /// <summary>null = the scan could not read SendStart's body.</summary>
        private static bool? sSendStartRoutes;

        /// <summary>
        /// Reads the IL of the caller (a coroutine's: its state machine's MoveNext) and looks for a
        /// call to the hook, e.g. ZeusGame.SendStart to HandleNextMsg.
        ///
        /// Returns null when the method body is not there to read.
        /// </summary>
        private static bool? ScanCaller(Type type, string caller, string hook)
        {
            try
            {
                var callerMethod = type.GetMethod(
                    caller, System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic
                    | System.Reflection.BindingFlags.Instance);
                var machine = callerMethod?.GetCustomAttributes(typeof(IteratorStateMachineAttribute), false);
                if (machine != null && machine.Length > 0)
                {
                    callerMethod = ((IteratorStateMachineAttribute)machine[0]).StateMachineType.GetMethod(
                        "MoveNext", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                }

                var step = typeof(GameReplayFlow).GetMethod(hook);
                byte[] il = callerMethod?.GetMethodBody()?.GetILAsByteArray();
                if (callerMethod == null || il == null)
                {
                    return null;
                }

                // `call` / `callvirt`: the token that follows is resolved back to the
                // method it names.
                for (int i = 0; i + 4 < il.Length; i++)
                {
                    // 0x28 and 0x6F are the call and callvirt opcodes; each is followed by a
                    // 4-byte little-endian metadata token, which is why the loop stops 4 bytes
                    // short of the end.
                    if (il[i] != 0x28 && il[i] != 0x6F)
                    {
                        continue;
                    }

                    int token = BitConverter.ToInt32(il, i + 1);
                    // Bytes that only look like a call opcode can give a token that does not
                    // resolve; those are skipped rather than ending the scan.
                    try
                    {
                        if (callerMethod.Module.ResolveMethod(token) == step)
                        {
                            return true;
                        }
                    }
                    catch (Exception)
                    {
                    }
                }

                return false;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>Every hook the replay path needs, with their ids.</summary>
        public static bool HooksPresent(out string missing)
        {
            // A hook its caller is seen to call counts before its first call.
            sSawTakeBaseInfo = sSawTakeBaseInfo || ScanCaller(typeof(Clone.Runtime.Olympus.ZeusSlotBattleMgr), "Start", "TakeBaseInfo") == true;
            sSawShowReplayWindow = sSawShowReplayWindow || ScanCaller(typeof(Clone.Runtime.Olympus.ZeusGame), "CheckContinuGame", "ShowReplayWindow") == true;
            var sb = new System.Text.StringBuilder();
            if (!sSawTakeBaseInfo) sb.Append("H4 (ZeusSlotBattleMgr -> GameReplayFlow.TakeBaseInfo) ");
            if (!sSawShowReplayWindow) sb.Append("H2 (ZeusGame scene init -> GameReplayFlow.ShowReplayWindow) ");
            if (!SendStartRoutes()) sb.Append("H3 (ZeusGame.SendStart -> GameReplayFlow.HandleNextMsg) ");
            missing = sb.ToString().Trim();
            return missing.Length == 0;
        }

        /// <summary>
        /// True when SendStart reaches HandleNextMsg. SendStart is scanned once; when its
        /// body cannot be read, the other two hooks having been seen is what stands.
        /// </summary>
        private static bool SendStartRoutes()
        {
            // The scan runs at most once per run; its answer, null included, is kept until
            // ResetStatics.
            if (!sIlScanned)
            {
                sIlScanned = true;
                sSendStartRoutes = ScanCaller(typeof(Clone.Runtime.Olympus.ZeusGame), "SendStart", "HandleNextMsg");
            }

            // When the body cannot be read, this hook counts as present only once both of the
            // other hooks have been seen.
            return sSendStartRoutes ?? (sSawTakeBaseInfo && sSawShowReplayWindow);
        }

        private void Do(EEnterReason reason, bool useOldData, int roomType, long score, long recordUserId)
        {
            enterReason = reason;
            mUseOldData = useOldData;

            // With old data the ids and score from the last replay are kept, so the arguments
            // passed here are ignored.
            if (!useOldData)
            {
                mGameId = roomType;
                mScore = score;
                mRecordUserId = recordUserId;
            }

            doing = true;
            mFromScene = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name;
            // The room checked is the game id, so a replay from old data checks the game id of the
            // last replay.
            mRoomType = mGameId;
            CloneApp.Note(string.Format("replay: Do reason {0} useOldData {1} room {2}", reason, useOldData, mRoomType));

            if (!PreCheck())
            {
                return;
            }

            GetServerInfo();
        }

        /// <summary>
        /// 同 GameBackgroundFlow.GameFlow.PreCheck: only room 2101 can be replayed,
        /// any other room ends the flow.
        /// </summary>
        private bool PreCheck()
        {
            if (mRoomType != 2101)
            {
                Done(false, "Check", "RoomNotExist");
                return false;
            }

            return true;
        }

        /// <summary>
        /// 同 GameBackgroundFlow.GameFlow.GetServerInfo: fetches the record and the
        /// recorded player's info, unless the old data is played again.
        /// </summary>
        private void GetServerInfo()
        {
            if (mUseOldData)
            {
                TryLoadDLC();
                return;
            }

            // Both are cleared so that an answer left over from an earlier replay cannot satisfy
            // the check that both have arrived.
            rawStrArr = null;
            playerInfo = null;

            var recordAnswer = CloneApp.Send("record/getGameWinnerData.do",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    ["score"] = mScore.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ["gameId"] = mGameId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                    ["recordUserId"] = mRecordUserId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                }, true);
            // The record answer is read first; when it fails, the player info is never asked for.
            if (!OnGetServerInfo(recordAnswer, 1))
            {
                return;
            }

            var userAnswer = CloneApp.Send("friend/getUserTotalInfo.do",
                new System.Collections.Generic.Dictionary<string, string>
                {
                    ["friendUserId"] = mRecordUserId.ToString(System.Globalization.CultureInfo.InvariantCulture),
                }, true);
            OnGetServerInfo(userAnswer, 2);
        }

        /// <summary>
        /// 同 GameBackgroundFlow.GameFlow.OnGetServerInfo.
        /// Returns false when the answer failed, which stops GetServerInfo.
        /// </summary>
        private bool OnGetServerInfo(Newtonsoft.Json.Linq.JObject answer, int type)
        {
            if (answer == null || CloneApp.Ret(answer) != 0)
            {
                Done(false, "GetReplayInfo", "GetRecordInfoFail");
                return false;
            }

            if (type == 1)
            {
                var data = answer["data"] as Newtonsoft.Json.Linq.JArray;
                // A data field that is missing or not an array leaves rawStrArr null, and the
                // flow ends there.
                rawStrArr = data?.ToObject<string[]>();
                if (rawStrArr == null)
                {
                    Done(false, "GetReplayInfo", "GetRecordInfoFail");
                    return false;
                }
            }
            else if (type == 2)
            {
                playerInfo = answer["data"]?["baseInfo"] as Newtonsoft.Json.Linq.JObject;
                if (playerInfo == null)
                {
                    Done(false, "GetReplayInfo", "GetRecordInfoFail");
                    return false;
                }
            }

            // The scene loads only once both answers are in, which only happens on the second
            // call.
            if (rawStrArr != null && playerInfo != null)
            {
                TryLoadDLC();
            }

            return true;
        }

        // ----- DataFlow.RuningServerFlow ----------------------------------------

        /// <summary>
        /// 同 DataFlow.RuningServerFlow.LoadDLC: decodes the record and enters the battle scene.
        /// </summary>
        private void TryLoadDLC()
        {
            mCache = new ZeusReplayMsgCache();
            try
            {
                mCache.FillMsg(rawStrArr);
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Clone replay] the record does not decode: " + e.Message);
                mCache = null;
                Done(false, "LoadCmdIO", "LoadCmdIOFail");
                return;
            }

            // IsReplay is set before the scene loads, because TakeBaseInfo and ShowReplayWindow
            // check it as the battle scene enters.
            SlotEvents.IsReplay = true;
            CloneApp.Note(string.Format("replay: {0} messages, entering the scene", mCache.Count));
            SceneFlow.LoadOlympus();

            // A flow that never reaches the battle scene would sit at "doing" forever,
            // and the next Replay() would then refuse to start.
            Clone.Runtime.Windows.CloneRunner.Run(EnterWatchdog(this));
        }

        private static IEnumerator EnterWatchdog(GameReplayFlow f)
        {
            float t0 = Time.realtimeSinceStartup;
            // Real time is used, so a paused time scale cannot stretch the 30-second wait.
            while (f.doing && Time.realtimeSinceStartup - t0 < TempEnterTimeoutSeconds)
            {
                yield return null;
            }

            // The check on Current keeps a watchdog from ending a flow that has since been
            // replaced.
            if (f.doing && Current == f)
            {
                f.Done(false, "EnterBattle", "Timeout");
            }
        }

        public const float TempEnterTimeoutSeconds = 30f;

        public const float FirstSpinDelaySeconds = 1f;

        /// <summary>
        /// Called by the battle scene as it enters: hands out the first message of the
        /// record as the base info and ends the flow. Returns null outside a replay.
        /// </summary>
        public static Clone.Core.Olympus.ZeusBaseInfoNotice TakeBaseInfo()
        {
            sSawTakeBaseInfo = true;
            var flow = Current;
            // A call outside a replay also clears IsReplay, so a stale flag cannot leak into an
            // ordinary game.
            if (flow == null || flow.mCache == null || !flow.doing || !SlotEvents.IsReplay)
            {
                SlotEvents.IsReplay = false;
                return null;
            }

            // The first message taken is the base info, so HandleNextMsg starts from the first
            // round. A first message of another type gives null here, and the flow still counts as
            // entered.
            var msg = flow.mCache.Peek1Msg() as Clone.Core.Olympus.ZeusBaseInfoNotice;
            flow.Done(true, "EnterBattle", "Success");
            return msg;
        }

        /// <summary>
        /// The next round of the record for the battle; null when there is no record
        /// or no round left.
        /// </summary>
        public static Clone.Core.Olympus.ZeusRoundInfo HandleNextMsg()
        {
            var cache = Current?.mCache;
            if (cache == null)
            {
                return null;
            }

            var msg = cache.Peek1Msg() as Clone.Core.Olympus.ZeusRoundInfo;
            // Played - 1 and Count - 1 leave out the base-info message, so rounds are numbered
            // from 1.
            CloneApp.Note(msg != null
                ? string.Format("replay: round {0} of {1}", cache.Played - 1, cache.Count - 1)
                : "replay: no message left");
            return msg;
        }

        /// <summary>
        /// When a replay has started: opens UIBigAwardReplayWindow, hides the game's top
        /// panel and starts the first spin.
        /// </summary>
        public static bool ShowReplayWindow()
        {
            // The hook is marked as seen before the replay check, so an ordinary game entry also
            // counts it, as the scan of its caller does before any entry.
            sSawShowReplayWindow = true;
            if (!SlotEvents.IsReplay)
            {
                return false;
            }

            var game = Clone.Runtime.Olympus.ZeusGame.Current;
            WindowSystem.Current?.Show("UIBigAwardReplayWindow");
            SlotEvents.ReplayEnd -= OnReplayEnd;
            SlotEvents.ReplayEnd += OnReplayEnd;
            if (game?.Top != null)
            {
                game.Top.gameObject.SetActive(false);
            }

            if (game?.Host != null)
            {
                game.Host.StartCoroutine(FirstSpin(game));
            }

            return true;
        }

        /// <summary>
        /// After a second, hands the first round to the machine as AUTOSPIN 1,
        /// unless the game has changed meanwhile.
        /// </summary>
        private static IEnumerator FirstSpin(Clone.Runtime.Olympus.ZeusGame game)
        {
            yield return new WaitForSecondsRealtime(FirstSpinDelaySeconds);
            // If the player left or the scene reloaded during the second, the spin is dropped.
            if (Clone.Runtime.Olympus.ZeusGame.Current != game)
            {
                yield break;
            }

            CloneApp.Note("replay: AUTOSPIN 1");
            game.Invoke(Clone.Runtime.Olympus.ZeusEvt.AUTOSPIN, 1);
        }

        /// <summary>The replay has played out: it leaves to where it was started from.</summary>
        private static void OnReplayEnd()
        {
            SlotEvents.ReplayEnd -= OnReplayEnd;
            Clone.Runtime.Windows.CloneRunner.Run(Leave(Current?.mFromScene));
        }

        private static IEnumerator Leave(string scene)
        {
            // A frame later, so the rest of the replay's end still sees IsReplay (no jackpot report).
            yield return null;
            CloneApp.Note("replay: end, back to " + scene);
            SlotEvents.IsReplay = false;
            if (scene == SceneFlow.Olympus)
            {
                SceneFlow.LoadOlympus();
            }
            else
            {
                SceneFlow.LoadLobby();
            }
        }

        /// <summary> 同 DataFlow.CheckDone: a failure clears the replay and returns to the lobby.</summary>
        private void Done(bool success, string step, string code)
        {
            CloneApp.Note("replay: [GameFlow] " + step + " " + code);
            if (!success)
            {
                mCache = null;
                SlotEvents.IsReplay = false;
                // Checking the scene first avoids reloading the lobby when the flow fails before
                // leaving it.
                if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "LobbyScene")
                {
                    SceneFlow.LoadLobby();
                }
            }

            // doing is cleared on success as well as failure, so the next Replay can start.
            doing = false;
        }

        /// 同 GameBackgroundFlow.GameFlow.GetGameId()
        public int GetGameId()
        {
            return mGameId;
        }

        /// 同 GameBackgroundFlow.GameFlow.GetRecordUserId()
        public long GetRecordUserId()
        {
            return mRecordUserId;
        }

        /// <summary>
        /// Clears the statics at subsystem registration, so a run without a domain
        /// reload starts with no flow, no replay and the hooks unseen until scanned or called.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            Current = null;
            SlotEvents.IsReplay = false;
            // With no domain reload these statics would carry over between runs, including the
            // cached answer of the SendStart scan.
            sSawTakeBaseInfo = sSawShowReplayWindow = false; sSendStartRoutes = null; sIlScanned = false;
            LastRefusal = null;
        }
    }
}
