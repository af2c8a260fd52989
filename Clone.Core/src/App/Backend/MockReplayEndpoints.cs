/*
 * Keeps replay records in memory and serves them through a mock backend endpoint. Register creates
 * the store, binds the endpoint path to Answer and returns the store, so callers can Add records
 * that later requests read. Answer parses the three query values, looks up the record under a key
 * built from all of them, and returns its strings as a JSON array, or an error when parsing or
 * lookup fails.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Clone.Core.App.Backend
{
    /// <summary>
    /// The replay records the winner lists point at, keyed by game, player and score; each is the
    /// list of encoded strings a replay decodes.
    /// </summary>
    public sealed class MockReplayData
    {
        /// <summary>
        /// Every access locks this dictionary, so Add and TryGet can run from different threads.
        /// </summary>
        private readonly Dictionary<string, string[]> _records = new Dictionary<string, string[]>(StringComparer.Ordinal);

        /// <summary>A later record for the same game, player and score replaces the earlier one.</summary>
        public void Add(int gameId, long userId, long score, string[] codes)
        {
            if (codes == null) throw new ArgumentNullException("codes");
            // Cloning keeps later edits to the caller's array out of the stored record.
            lock (_records) { _records[Key(gameId, userId, score)] = (string[])codes.Clone(); }
        }

        public bool TryGet(int gameId, long userId, long score, out string[] codes)
        {
            lock (_records) { return _records.TryGetValue(Key(gameId, userId, score), out codes); }
        }

        private static string Key(int gameId, long userId, long score)
        {
            // Game 7, user 42 and score 1500 give "7|42|1500"; the separator keeps game 1 with
            // user 23 apart from game 12 with user 3.
            return gameId.ToString(CultureInfo.InvariantCulture) + "|" + userId.ToString(CultureInfo.InvariantCulture)
                 + "|" + score.ToString(CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// record/getGameWinnerData.do: {gameId, recordUserId, score} → the record's strings as data.
    /// </summary>
    public static class MockReplayEndpoints
    {
        public const string Path = "record/getGameWinnerData.do";

        public static MockReplayData Register(MockHttpBackend backend)
        {
            if (backend == null) throw new ArgumentNullException("backend");
            var data = new MockReplayData();
            backend.RegisterEndpoint(Path, r => Answer(data, r), true);
            return data;
        }

        private static object Answer(MockReplayData data, HttpRequest r)
        {
            int gameId;
            long userId, score;
            // A missing or non-integer value in any of the three gives BadRequest, checked left to
            // right.
            if (!int.TryParse(r.Get("gameId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out gameId)
                || !long.TryParse(r.Get("recordUserId"), NumberStyles.Integer, CultureInfo.InvariantCulture, out userId)
                || !long.TryParse(r.Get("score"), NumberStyles.Integer, CultureInfo.InvariantCulture, out score))
                return new MockEndpointError(MockReplayCodes.BadRequest, "[mock] gameId, recordUserId and score are required");

            string[] codes;
            if (!data.TryGet(gameId, userId, score, out codes))
                return new MockEndpointError(MockReplayCodes.RecordNotFound, "[mock] no replay record");
            var list = new JsonArray();
            // The response is a new array built from the stored strings, in their stored order.
            foreach (string code in codes) list.Add(code);
            return list;
        }
    }
}
