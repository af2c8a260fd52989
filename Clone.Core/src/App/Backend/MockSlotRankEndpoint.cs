/*
 * Answers game rank list requests on a MockHttpBackend with a fixed, descending board of twelve
 * players. Register binds Path to Answer, replacing any earlier handler. Answer checks rankType
 * and gameId and returns an empty member list for any game other than RankedGameId. Otherwise it
 * builds one member per entry in Scores, and rankType decides the id format and the score.
 */
using System;
using System.Globalization;

namespace Clone.Core.App.Backend
{
    public static class MockSlotRankEndpoint
    {
        public const string Path = "rank/getGameRankList.do";

        public const int BadRequest = -1208;

        public const int RankedGameId = 2101;
        public const long FirstUserId = 610000000L;

        public static void Register(MockHttpBackend backend)
        {
            if (backend == null)
            {
                throw new ArgumentNullException(nameof(backend));
            }

            backend.RegisterEndpoint(Path, Answer, overwrite: true);
        }

        /// <summary>
        /// Member i gets user id FirstUserId + i, so the board runs from 610000000 to 610000011 in
        /// this order.
        /// </summary>
        public static readonly long[] Scores =
        {
            880000000L, 640000000L, 420000000L, 310000000L, 250000000L, 190000000L,
            140000000L, 96000000L, 64000000L, 41000000L, 22000000L, 9000000L,
        };

        private static object Answer(HttpRequest r)
        {
            // NumberStyles.None rejects signs and whitespace, so "-1" or " 2" get BadRequest just
            // like a missing value.
            if (!int.TryParse(
                    r.Get("rankType"),
                    NumberStyles.None,
                    CultureInfo.InvariantCulture,
                    out int rankType) ||
                !int.TryParse(
                    r.Get("gameId"),
                    NumberStyles.None,
                    CultureInfo.InvariantCulture,
                    out int gameId))
            {
                return new MockEndpointError(BadRequest, "rankType and gameId are required");
            }

            if (rankType < 1 || rankType > 4)
            {
                return new MockEndpointError(BadRequest, "no such list");
            }

            // An unranked game is not an error: it gets the same reply shape with no members.
            if (gameId != RankedGameId)
            {
                return new JsonObject()
                    .Add("rankType", rankType)
                    .Add("members", new JsonArray());
            }

            // Types 2 and 4 use the full score and types 1 and 3 use half. Types 1 and 2 append a
            // suffix to the id, and type 2 also adds a day index to that suffix.
            bool day = rankType == 2 || rankType == 4;
            bool monthly = rankType == 1 || rankType == 2;

            JsonArray members = new JsonArray();
            for (int i = 0; i < Scores.Length; i++)
            {
                string id = (FirstUserId + i).ToString(CultureInfo.InvariantCulture);
                if (monthly)
                {
                    // Trace for i = 8 with rankType 2: seconds = 3600 × 10 = 36000, and 8 % 7 = 1,
                    // so the id is "610000008|1_36000". With rankType 1 the same member would be
                    // "610000008|36000".
                    string seconds = (3600 * (2 + i)).ToString(CultureInfo.InvariantCulture);
                    id = id + "|" +
                        (day ? (i % 7).ToString(CultureInfo.InvariantCulture) + "_" + seconds : seconds);
                }

                // Example: the first member scores 880000000 for types 2 and 4, and 440000000 for
                // types 1 and 3. record is always false.
                members.Add(new JsonObject()
                    .Add("id", id)
                    .Add("score", day ? Scores[i] : Scores[i] / 2L)
                    .Add("record", false));
            }

            JsonObject reply = new JsonObject()
                .Add("rankType", rankType)
                .Add("members", members);

            return reply;
        }
    }
}
