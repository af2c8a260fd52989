using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Olympus;
using Clone.Runtime.Windows;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Slot
{
    /// <summary>
    /// Replay setup for the slot mock.
    ///
    /// Daily-win-rank rows get a replay record: one temporary-free-spins
    /// session is drawn from a fixed seed and every daily-lucky row of
    /// page 1 references that record.
    /// </summary>
    public static class ZeusReplayMock
    {
        /// <summary>
        /// Fixed seed, so every boot draws the same free-spins session and the replay rows stay
        /// repeatable.
        /// </summary>
        public const ulong TempFreeSessionSeed = 20261028UL;

        /// <summary>Root rows added by this boot's Configure.</summary>
        public static int RecordsAdded { get; private set; }

        /// <summary>
        /// Returns null for null data; otherwise always returns the same data, with zero or more
        /// rows added even when drawing the session throws.
        /// </summary>
        public static MockReplayData Configure(MockReplayData data)
        {
            if (data == null) { return null; }
            // Reset first so a failed draw reports zero rows for this boot rather than a count
            // from an earlier call.
            RecordsAdded = 0;
            try
            {
                SlotBaseInfo info = OlympusRoomEntry.LiveLogProfile;
                var cfg = ZeusBetConfig.FromBaseInfo(info);
                var state = new ZeusBetState(cfg);
                ZeusRoundTable session = ZeusForcedScripts.FreeSpins(
                    state, TempFreeSessionSeed, 0, null);
                // The record is encoded once and the same code array is shared by every row of the
                // page.
                string[] codes = FreeSessionRecord(
                    session.Script, info.BigWinGrade, info.EpicWinGrade,
                    state.TotalBet).Encode();
                // Only page 1 of the daily win rank is covered; rows on later pages get no replay
                // record.
                foreach (JObject s in SlotWinRankMock.Entries(1))
                {
                    data.Add(
                        2101,
                        (long)s["detail"]["userId"],
                        (long)s["score"],
                        codes);
                    // Counted after each Add, so if a row throws, the count covers only the rows
                    // that were actually added.
                    RecordsAdded++;
                }
                CloneApp.Note(
                    $"replay mock: a free session of {session.Script.Spins.Count} spins "
                    + $"for {RecordsAdded} daily-lucky rows");
            }
            catch (Exception e)
            {
                Debug.LogWarning("[Clone replay] the free-session record could not "
                                 + "be drawn: " + e.Message);
            }
            return data;
        }

        /// <summary>
        /// A temporary-free-spins session as ONE record: its rounds
        /// concatenated, with the first three win grades.
        /// </summary>
        private static ZeusReplayRecord FreeSessionRecord(
            ZeusScript script, IReadOnlyList<int> grades, int epic, long betJq)
        {
            var rounds = new List<ZeusRoundInfo>();
            foreach (ZeusScriptedSpin spin in script.Spins)
            {
                rounds.AddRange(spin.Rounds);
            }
            // Needs at least three entries in grades; a shorter list throws here, and Configure
            // catches it.
            return new ZeusReplayRecord(
                new[] { grades[0], grades[1], grades[2] }, epic, betJq, rounds);
        }
    }

    /// <summary>
    /// A window's replay message cache.
    ///
    /// Decodes the record codes with ZeusReplayRecord and hands the base
    /// notice, then the rounds, out in order.
    /// </summary>
    public sealed class ZeusReplayMsgCache
    {
        private readonly List<object> mMsgArr = new List<object>();
        private int mLastPeekIndex;
        private int mMaxIndex;

        public ZeusBaseInfoNotice Base { get; private set; }

        public bool AnyData() => mMsgArr.Count > 0;

        /// <summary>
        /// Each call appends to the earlier messages, and Base is overwritten by the latest record.
        /// The base notice always comes before its rounds.
        /// </summary>
        public void FillMsg(IReadOnlyList<string> strArr)
        {
            var replay = ZeusReplayRecord.Decode(strArr).ToClientMessages();
            Base = replay.Base;
            mMsgArr.Add(replay.Base);
            foreach (ZeusRoundInfo round in replay.Rounds)
            {
                mMsgArr.Add(round);
            }
            // Peek1Msg reads up to this index, so messages appended by a later FillMsg stay
            // reachable.
            mMaxIndex = mMsgArr.Count;
        }

        /// <summary>
        /// Hands each message out once, in order, and returns null once all have been played.
        /// Nothing ever rewinds the index.
        /// </summary>
        public object Peek1Msg()
        {
            if (mLastPeekIndex >= mMaxIndex)
            {
                return null;
            }
            mLastPeekIndex++;
            return mMsgArr[mLastPeekIndex - 1];
        }

        public int Count => mMaxIndex;
        public int Played => mLastPeekIndex;
    }
}
