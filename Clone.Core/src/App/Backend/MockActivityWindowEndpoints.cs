using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Wallet;

namespace Clone.Core.App.Backend
{
    // Four small features served together:
    //
    //   - user/getPrivateCustomerServiceSign.do: a fixed sign and its lifetime;
    //   - gamePartner/checkCanUploadPartnerLocationInfo.do and uploadPartnerLocationInfo.do: only known
    //     partners pass, anything else is -9130, and each accepted upload is recorded;
    //   - supremeGift/*: the spend-level data, the daily wheel and the one-time level gifts, all paid
    //     into the wallet;
    //   - playVip/gainLevelAward.do: a once-per-level gold award up to the player's VIP level, answered
    //     under the key "0".
    public sealed partial class MockActivityWindowEndpoints
    {
        public const string PrivateSignPath       = "user/getPrivateCustomerServiceSign.do";
        public const string PartnerCheckPath      = "gamePartner/checkCanUploadPartnerLocationInfo.do";
        public const string PartnerUploadPath     = "gamePartner/uploadPartnerLocationInfo.do";
        public const string SupremeRefreshPath    = "supremeGift/refreshData.do";
        public const string SupremeDailyPath      = "supremeGift/gainDailyAward.do";
        public const string SupremeLevelPath      = "supremeGift/gainLevelAward.do";
        public const string VipLevelAwardPath     = "playVip/gainLevelAward.do";

        // Gold per VIP level: level n pays n times this.
        public const long             TempVipLevelAwardGoldPerLevel = 1000;

        public const string TempPrivateSign       = "MOCKSIGN";
        public const long   TempPrivateSignSeconds = 300;
        public const string TempPrivateAppName    = "Bonus Domino";
        public const string TempPrivateUrl        = "https://mock.invalid/private-service";

        /// <summary>
        /// The partner accepted by default.
        /// </summary>
        public const long             TempPartnerUserId = 500000001;

        private readonly FakeWallet _wallet;
        private readonly Func<long> _unixSeconds;
        private MockHttpBackend _backend;

        public bool OpenSupremeGift      { get; set; }
        public bool OpenUploadPartnerLocation { get; set; }

        // The tables a test inspects and may rewrite.
        public JsonObject PrivateCustomerServiceInfo { get; private set; }
        /// <summary>
        /// Sent as expireTime by the private sign endpoint; read on each request, so a change
        /// applies to the next reply.
        /// </summary>
        public long                    PrivateSignSeconds { get; set; }
        public HashSet<long>           PartnerUserIds     { get; private set; }
        public List<string>            PartnerUploads     { get; private set; }

        public long              CzProgress     { get; set; }
        /// <summary>
        /// One bit per level gift already paid: bit 0 is level 1, so a value of 5 means levels 1
        /// and 3 are paid.
        /// </summary>
        public long              GainStep       { get; set; }
        /// <summary>
        /// Nothing here clears this, so after one payout the wheel stays closed until a test resets
        /// it.
        /// </summary>
        public bool              TodayAwardGained { get; set; }

        // Which of TempDailyRatios the next daily award lands on; a value outside the table picks one at
        // random.
        public int                     NextWheelIndex { get; set; }
        private readonly Random        _random;

        // Which levels playVip/gainLevelAward.do has already paid out.
        public HashSet<int> VipLevelsAwarded { get; private set; }

        // Successful daily wheel and level gift payouts.
        public int DailyPaid { get; private set; }
        public int LevelPaid { get; private set; }

        // Spend needed to reach each supreme gift level.
        public static readonly long[] TempPayProgress =
        {
            500L, 2_000L, 5_000L, 10_000L, 20_000L,
            50_000L, 100_000L, 200_000L, 500_000L, 1_000_000L,
        };

        // Per level: the one-time level gift and the daily wheel's base rebate.
        public static readonly long[] TempLevelRebate =
        {
            1_000L, 3_000L, 8_000L, 20_000L, 50_000L,
            120_000L, 300_000L, 700_000L, 1_500_000L, 3_000_000L,
        };
        public static readonly long[] TempDailyBaseRebate =
        {
            100L, 300L, 800L, 2_000L, 5_000L,
            12_000L, 30_000L, 70_000L, 150_000L, 300_000L,
        };

        // The daily wheel's eighteen segments, in hundredths of a percent of the daily base rebate.
        public static readonly long[] TempDailyRatios =
        {
            10_000L, 5_000L, 20_000L,  10_000L, 50_000L,  5_000L,
            10_000L, 20_000L, 10_000L, 100_000L, 5_000L, 10_000L,
            20_000L, 10_000L, 50_000L,  5_000L, 10_000L, 20_000L,
        };

        private MockActivityWindowEndpoints(FakeWallet wallet, Func<long> unixSeconds, int seed)
        {
            _wallet = wallet;
            _unixSeconds = unixSeconds;
            _random = new Random(seed);
            OpenSupremeGift = MockActivityFlags.LiveOpenSupremeGift;
            OpenUploadPartnerLocation = MockActivityFlags.LiveOpenUploadPartnerLocation;
            PrivateCustomerServiceInfo = new JsonObject()
                .Add("appName", TempPrivateAppName)
                .Add("url", TempPrivateUrl);
            PrivateSignSeconds = TempPrivateSignSeconds;
            PartnerUserIds = new HashSet<long> { TempPartnerUserId };
            PartnerUploads = new List<string>();
            // Outside the table, so the wheel spins at random until a test picks a segment.
            NextWheelIndex = -1;
            VipLevelsAwarded = new HashSet<int>();
        }

        public int CurLevel()
        {
            int level = 0;
            for (int i = 0; i < TempPayProgress.Length; i++)
                if (CzProgress >= TempPayProgress[i]) level = i + 1;
            return level;
        }

        // The start of the next month, UTC, in Unix seconds.
        public long ResetTime()
        {
            DateTimeOffset now = DateTimeOffset.FromUnixTimeSeconds(_unixSeconds());
            var monthStart = new DateTimeOffset(now.Year, now.Month, 1, 0, 0, 0, TimeSpan.Zero);
            // Built from the year and month in UTC, so the reset falls at midnight on the 1st;
            // December rolls into January of the next year.
            return monthStart.AddMonths(1).ToUnixTimeSeconds();
        }

        public static MockActivityWindowEndpoints Register(MockHttpBackend backend, FakeWallet wallet, Func<long> unixSeconds = null)
        {
            if (backend == null) throw new ArgumentNullException("backend");
            if (wallet == null) throw new ArgumentNullException("wallet");

            Func<long> clock = unixSeconds ?? (() => DateTimeOffset.UtcNow.ToUnixTimeSeconds());
            // A fixed seed makes the random wheel spins repeat from run to run.
            var store = new MockActivityWindowEndpoints(wallet, clock, 143);
            store._backend = backend;

            backend.RegisterEndpoint(PrivateSignPath, r => new JsonObject()
                .Add("sign", TempPrivateSign)
                .Add("expireTime", store.PrivateSignSeconds), true);
            backend.RegisterEndpoint(PartnerCheckPath,   r => store.PartnerCheck(r),      true);
            backend.RegisterEndpoint(PartnerUploadPath,  r => store.PartnerUpload(r),     true);
            backend.RegisterEndpoint(SupremeRefreshPath, r => store.SupremeData(),        true);
            backend.RegisterEndpoint(SupremeDailyPath,   r => store.GainDailyAward(r),    true);
            backend.RegisterEndpoint(SupremeLevelPath,   r => store.GainLevelAward(r),    true);
            backend.RegisterEndpoint(VipLevelAwardPath,  r => store.GainVipLevelAward(r), true);
            return store;
        }

        private object PartnerCheck(HttpRequest r)
        {
            long partner;
            if (!long.TryParse(r.Get("partnerUserId") ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out partner)
                || !PartnerUserIds.Contains(partner))
                return new MockEndpointError(-9130, "[mock] the id is not a partner");
            return null;
        }

        // Each accepted upload is kept as "partner|latitude|longitude|altitude".
        private object PartnerUpload(HttpRequest r)
        {
            long partner;
            if (!long.TryParse(r.Get("partnerUserId") ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out partner)
                || !PartnerUserIds.Contains(partner))
                return new MockEndpointError(-9130, "[mock] the id is not a partner");

            PartnerUploads.Add(partner + "|" + r.Get("latitude") + "|" + r.Get("longitude") + "|" + r.Get("altitude"));
            return null;
        }

        public JsonObject SupremeData()
        {
            var levels = new JsonArray();
            var estimated = new JsonArray();
            for (int i = 0; i < TempPayProgress.Length; i++)
            {
                levels.Add(new JsonObject()
                    .Add("payProgress", TempPayProgress[i])
                    .Add("dailyBaseRebate", TempDailyBaseRebate[i])
                    .Add("levelRebate", TempLevelRebate[i]));
                // The estimate shown for each level is simply twice its daily base rebate, not
                // drawn from the wheel odds.
                estimated.Add(TempDailyBaseRebate[i] * 2);
            }

            var ratios = new JsonArray();
            foreach (long ratio in TempDailyRatios) ratios.Add(ratio);

            return new JsonObject()
                .Add("czProgress", CzProgress)
                .Add("resetTime", ResetTime())
                .Add("todayAwardGained", TodayAwardGained)
                .Add("dailyRatios", ratios)
                .Add("levelConfig", levels)
                .Add("estFreeAwards", estimated)
                .Add("gainStep", GainStep);
        }

        // The daily wheel pays the level's daily base rebate times the picked ratio, straight into the
        // wallet, once a day and only for a level already reached.
        private object GainDailyAward(HttpRequest r)
        {
            int level;
            if (!int.TryParse(r.Get("level") ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out level)
                || level < 1 || level > TempPayProgress.Length || level > CurLevel() || TodayAwardGained)
                return new MockEndpointError(-9131, "[mock] the daily wheel is not available");

            int index = NextWheelIndex >= 0 && NextWheelIndex < TempDailyRatios.Length
                      ? NextWheelIndex : _random.Next(TempDailyRatios.Length);
            long ratio = TempDailyRatios[index];
            // The ratio is in hundredths of a percent, so 10,000 is 100%: at level 3 (base 800)
            // ratio 5,000 pays 800 × 50 / 100 = 400, and ratio 100,000 pays 8,000.
            long award = TempDailyBaseRebate[level - 1] * (ratio / 100) / 100;
            // If the credit fails, nothing is marked, so the spin can be claimed again.
            if (!_wallet.Credit(WalletCurrency.Gold, award, "supreme gift daily wheel").Ok)
                return new MockEndpointError(-9131, "[mock] the balance cannot hold the award");

            TodayAwardGained = true;
            DailyPaid++;
            return new JsonObject().Add("awardRatio", ratio).Add("awardJQ", award);
        }

        private object GainVipLevelAward(HttpRequest r)
        {
            int level;
            if (!int.TryParse(r.Get("level") ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out level)
                || level < 1 || level > MockPlayVipTable.LevelOf(_backend.PlayVipExp) || VipLevelsAwarded.Contains(level))
                return new MockEndpointError(-9131, "[mock] the level award is not available");

            // Level n pays n × 1,000 gold, so level 5 pays 5,000.
            long gold = TempVipLevelAwardGoldPerLevel * level;
            if (!_wallet.Credit(WalletCurrency.Gold, gold, "play vip level award").Ok)
                return new MockEndpointError(-9131, "[mock] the balance cannot hold the award");

            VipLevelsAwarded.Add(level);
            return new JsonObject().Add("0", gold);
        }

        // A level gift is paid once; GainStep keeps one bit per level already paid.
        private object GainLevelAward(HttpRequest r)
        {
            int level;
            if (!int.TryParse(r.Get("level") ?? "", NumberStyles.Integer, CultureInfo.InvariantCulture, out level)
                || level < 1 || level > TempPayProgress.Length || level > CurLevel()
                || ((GainStep >> (level - 1)) & 1) != 0)
                return new MockEndpointError(-9131, "[mock] the level gift is not available");

            long award = TempLevelRebate[level - 1];
            if (!_wallet.Credit(WalletCurrency.Gold, award, "supreme gift level gift").Ok)
                return new MockEndpointError(-9131, "[mock] the balance cannot hold the award");

            // The bit is set only after the credit succeeds, so a failed payout can be retried.
            GainStep |= 1L << (level - 1);
            LevelPaid++;
            return new JsonObject().Add("gainLevel", level).Add("awardJQ", award);
        }
    }
}
