/*
 * Simulates the shop's skin catalogue and diamond purchases on a MockHttpBackend. Register creates
 * the only instance. It binds the config path to a handler that returns the current Rows, and
 * binds the buy path to Buy. Buy reads Rows each time it is called, so edits to the list take
 * effect on the next request. It checks the item, then ownership through MockBagEndpoints, then
 * the wallet, and finally adds the prop to the bag. RefusedBuys and Bought record the outcome of
 * each call.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Backend
{
    public sealed class MockShopSkinEndpoints
    {
        public const string ConfigPath = "config/getShopSkinConfig.do";
        public const string BuyPath = "shop/buyProp.do";

        /// <summary>
        /// Shop-specific refusal codes, given in the order Buy checks them; BadRequest is used when
        /// propId does not parse.
        /// </summary>
        public const int UnknownProp = -1311;
        public const int NotForSale = -1314;
        public const int AlreadyOwned = -1315;
        public const int NotEnoughDiamonds = -1316;

        public const int BadRequest = -1208;

        /// <summary>
        /// Has its own row in DefaultRows with price 10, so a buy of this id finds that row rather
        /// than being refused as UnknownProp.
        /// </summary>
        public const long UnknownPropId = 99999L;

        /// <summary>
        /// Counts requests to the config path, incremented once per call before the rows are
        /// returned.
        /// </summary>
        public int ConfigCalls { get; private set; }

        public List<JsonObject> Rows { get; } = DefaultRows();

        // Raw propId strings that were refused.
        public List<string> RefusedBuys { get; } = new List<string>();

        // propIds the buy endpoint granted.
        public List<long> Bought { get; } = new List<long>();

        /// <summary>
        /// The private constructor means instances only come from Register, which also wires up the
        /// endpoints.
        /// </summary>
        private MockShopSkinEndpoints() { }

        // One getShopSkinConfig.do entry. validateTime is in seconds.
        public static JsonObject Row(
            long propId, long skinType, long price, long validateSeconds,
            long activityId = 0L, long minRankLevel = 0L)
        {
            // The row carries validateTime in seconds; for example, 30L * 86400L gives 2,592,000
            // for a 30-day skin.
            return new JsonObject()
                .Add("activityId", activityId)
                .Add("price", price)
                .Add("propId", propId)
                .Add("skinType", skinType)
                .Add("validateTime", validateSeconds)
                .Add("minRankLevel", minRankLevel);
        }

        /// <summary>
        /// Props 4208 and 4207 appear twice. The price-90 rows come first, and the later duplicates
        /// are hidden by activityId or minRankLevel.
        /// </summary>
        public static List<JsonObject> DefaultRows()
        {
            return new List<JsonObject>
            {
                Row(6007L, 11L, 120L, 30L * 86400L),
                Row(6008L, 11L, 50L, 15L * 86400L),
                Row(6010L, 10L, 200L, 30L * 86400L),
                Row(4209L, 1L, 150L, 7L * 86400L),
                Row(4211L, 1L, 30L, 7L * 86400L),
                Row(4207L, 1L, 90L, 30L * 86400L),
                Row(4208L, 1L, 90L, 30L * 86400L),
                Row(4041L, 2L, 300L, 30L * 86400L),
                Row(4208L, 1L, 500L, 30L * 86400L, activityId: 7L),
                Row(4207L, 1L, 500L, 30L * 86400L, minRankLevel: 3L),
                Row(UnknownPropId, 99L, 10L, 1L * 86400L),
            };
        }

        /// <summary>
        /// Returns null on success, or a MockEndpointError naming the first check that failed.
        /// </summary>
        private object Buy(MockHttpBackend backend, HttpRequest r)
        {
            // NumberStyles.None accepts only plain digits, so "-5", " 6007" or an empty value all
            // end as BadRequest.
            if (!long.TryParse(r.Get("propId"), NumberStyles.None, CultureInfo.InvariantCulture, out long propId))
            {
                return Refuse(r, BadRequest, "propId is required");
            }

            JsonObject row = null;
            // The first matching row wins: a buy of 4208 uses the plain row priced 90, never the
            // activity row priced 500.
            foreach (JsonObject candidate in Rows)
            {
                if (candidate.TryGet("propId", out object id) && id is long l && l == propId)
                {
                    row = candidate;
                    break;
                }
            }
            if (row == null)
            {
                return Refuse(r, UnknownProp, "This item does not exist.");
            }

            long price = Long(row, "price");

            // A row with a nonzero activityId or minRankLevel cannot be bought here even though it
            // has a price, and neither can a row priced at zero or less.
            bool hidden = Long(row, "activityId") != 0L || Long(row, "minRankLevel") != 0L;
            if (price <= 0L || hidden)
            {
                return Refuse(r, NotForSale, "This item is not for sale.");
            }

            if (MockBagEndpoints.Owns(backend, propId))
            {
                return Refuse(r, AlreadyOwned, "You already own this item.");
            }

            // A wallet that is not a FakeWallet is refused with NotEnoughDiamonds, the same as a
            // failed debit. The debit happens only after every other check has passed.
            if (!(backend.Wallet is FakeWallet fake) ||
                !fake.TryDebit(WalletCurrency.Diamond, price, "shop buy " + propId + " (mock)").Ok)
            {
                return Refuse(r, NotEnoughDiamonds, "You do not have enough diamonds.");
            }

            // The bag grant and the Bought entry happen only after the debit succeeds.
            MockBagEndpoints.Add(backend, propId);
            Bought.Add(propId);
            return null;
        }

        /// <summary>
        /// Records the raw propId text, including text that failed to parse, then builds the error
        /// with the given code.
        /// </summary>
        private MockEndpointError Refuse(HttpRequest r, int ret, string msg)
        {
            RefusedBuys.Add(r.Get("propId"));
            return new MockEndpointError(ret, msg);
        }

        private static long Long(JsonObject o, string key)
        {
            // Reads a long or int field as long. A missing key or any other value type yields 0,
            // which Buy treats as no price or not hidden.
            return o.TryGet(key, out object value) && value is long l ? l : value is int i ? i : 0L;
        }

        public static MockShopSkinEndpoints Register(MockHttpBackend backend)
        {
            if (backend == null)
            {
                throw new ArgumentNullException(nameof(backend));
            }

            MockShopSkinEndpoints mock = new MockShopSkinEndpoints();
            // overwrite: true replaces any handler already on these paths, so registering again
            // makes the newest instance answer.
            backend.RegisterEndpoint(ConfigPath, r =>
            {
                mock.ConfigCalls++;
                JsonArray array = new JsonArray();
                foreach (JsonObject row in mock.Rows)
                {
                    array.Add(row);
                }

                return array;
            }, overwrite: true);
            // The lambda captures both backend and mock, so every buy goes through this instance's
            // Rows and lists.
            backend.RegisterEndpoint(BuyPath, r => mock.Buy(backend, r), overwrite: true);
            return mock;
        }
    }
}
