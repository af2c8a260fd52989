// Stand-in for the game's servers: the API paths of the lobby's give, redeem, rank and reward jobs
// that no mock endpoint set answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Runtime.CompilerServices;
using Clone.Core.App.Backend;
using Clone.Core.App.GoldGive;
using Clone.Core.App.Invite;
using Clone.Core.App.Wallet;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// Gold, diamond and phone-card give (the receiver one of the backend's accounts, moved from
    /// the giver's balance to the receiver's, the history kept), the redeem lists, exchange codes,
    /// the score ranks and the lucky winners, play VIP, the live URL, the daily ladder, invite,
    /// relief and the official-login award. It answers from the request and from the backend: its
    /// accounts and each one's own balances, the play VIP exp and the supreme-gift top-up. It also opens the switches these jobs hide behind: the
    /// game login and the hall say what this server offers.
    /// </summary>
    public sealed class RewardEndpoints
    {
        static readonly ConditionalWeakTable<MockHttpBackend, RewardEndpoints> Stores =
            new ConditionalWeakTable<MockHttpBackend, RewardEndpoints>();

        readonly MockHttpBackend _backend;

        /// <summary>The store serving this backend, or null.</summary>
        public static RewardEndpoints Of(MockHttpBackend backend)
        {
            RewardEndpoints found;
            return backend != null && Stores.TryGetValue(backend, out found) ? found : null;
        }

        RewardEndpoints(MockHttpBackend backend)
        {
            _backend = backend;
        }

        public static RewardEndpoints Register(StandIn standIn)
        {
            MockHttpBackend b = standIn.Backend;
            var s = new RewardEndpoints(b);
            Stores.AddOrUpdate(b, s);

            b.ActivityWindows.OpenSupremeGift = true;
            b.ActivityWindows.OpenUploadPartnerLocation = true;
            Wrap(b, MockHttpBackend.GameLoginPath, s.OverlayGameLogin);
            Wrap(b, MockHttpBackend.HallDataPath, s.OverlayHall);
            Wrap(b, EntryEndpoints.HallConfigsPath, s.OverlayHallConfigs);

            b.RegisterEndpoint("friend/searchFriend.do", s.SearchFriend);
            b.RegisterEndpoint("vip/searchReceiveId.do", s.SearchReceiveId);
            b.RegisterEndpoint(GiveCalls.GiveGoldPath, r => s.Give(r, PropGold, "giveJQNum"));
            b.RegisterEndpoint(GiveCalls.GiveDiamondPath, r => s.Give(r, PropDiamond, "giveNum"));
            b.RegisterEndpoint("vip/givePhoneCard.do", r => s.Give(r, PropPhoneCard, "giveNum"));
            b.RegisterEndpoint("vip/getDayGiveHistory.do", r => s.GiveHistory(r, true));
            b.RegisterEndpoint("vip/getAllGiveHistory.do", r => s.GiveHistory(r, false));
            b.RegisterEndpoint("vip/deleteGiveRecord.do", s.DeleteGiveRecord);

            b.RegisterEndpoint("exchange/getExchangeConfig.do", s.ExchangeConfig);
            b.RegisterEndpoint("exchange/getExchangeList.do", s.ExchangeList);
            b.RegisterEndpoint("exchange/getExchangeInventory.do", s.ExchangeInventory);
            b.RegisterEndpoint("welfare/useExchangeCode.do", s.UseExchangeCode);

            b.RegisterEndpoint("rank/getScoreRank.do", s.ScoreRank);
            b.RegisterEndpoint("rank/getLuckyWinnerList.do", s.LuckyWinners);

            b.RegisterEndpoint("playVip/getMainData.do", s.PlayVipMain);
            b.RegisterEndpoint("playVip/gainDailyReward.do", s.PlayVipDaily);

            b.RegisterEndpoint("live/updateLiveUrl.do", s.UpdateLiveUrl);
            b.RegisterEndpoint("live/offlineLive.do", s.OfflineLive);

            b.RegisterEndpoint("daily/getData.do", s.DailyData);
            b.RegisterEndpoint("daily/claim.do", s.DailyClaim);

            b.RegisterEndpoint("config/getInviteConfig.do", s.InviteConfig);
            b.RegisterEndpoint("invite/getInviteList.do", r => s.InviteList(r, false));
            b.RegisterEndpoint("invite/getAllInviteAwardInfo.do", r => s.InviteList(r, true));
            b.RegisterEndpoint("invite/bindInviteData.do", s.BindInvite);

            b.RegisterEndpoint("user/getRelief.do", s.Relief);
            b.RegisterEndpoint("user/gainOfficialLoginAward.do", s.OfficialLoginAward);
            return s;
        }

        /// <summary>Serves a path through its present handler and lets this store add to the answer.</summary>
        static void Wrap(MockHttpBackend b, string path, Action<HttpRequest, JsonObject> overlay)
        {
            Func<HttpRequest, object> inner = b.EndpointOf(path);
            b.RegisterEndpoint(path, r =>
            {
                object answer = inner != null ? inner(r) : new JsonObject();
                var data = answer as JsonObject;
                if (data != null) overlay(r, data);
                return answer;
            });
        }

        // ---- shared ---------------------------------------------------------------------

        const int PropGold = 0;
        const int PropDiamond = 1;
        const int PropPhoneCard = 7000;

        // Days and stamps follow the backend's clock (UTC).
        DateTime Clock() { return DateTimeOffset.FromUnixTimeSeconds(_backend.UnixSeconds).UtcDateTime; }

        long Now() { return _backend.UnixSeconds; }

        string Today() { return Clock().ToString("yyyy-MM-dd", CultureInfo.InvariantCulture); }

        // Written as the client reads them (InviteRules.DateFormat).
        string Stamp() { return Clock().ToString(InviteRules.DateFormat, CultureInfo.InvariantCulture); }

        long NextMidnight() { return new DateTimeOffset(Clock().Date.AddDays(1), TimeSpan.Zero).ToUnixTimeSeconds(); }

        static long Long(HttpRequest r, string key, long fallback = 0)
        {
            long v;
            return long.TryParse(r.Get(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : fallback;
        }

        static MockEndpointError LogInFirst()
        {
            return new MockEndpointError(ServerReturnCode.UserTokenError, "[stand-in] log in first");
        }

        /// <summary>The user a request speaks for (the front fills it in for a device's session), or 0.</summary>
        long UserOf(HttpRequest r)
        {
            return _backend.UserOf(r) ?? 0;
        }

        static JsonObject Obj(JsonObject parent, string key)
        {
            object v;
            var o = parent.TryGet(key, out v) ? v as JsonObject : null;
            if (o == null)
            {
                o = new JsonObject();
                parent.Add(key, o);
            }
            return o;
        }

        /// <summary>A JSON array of user ids, as the client writes them ("[1,2]").</summary>
        static List<long> Ids(string json)
        {
            var ids = new List<long>();
            foreach (string part in (json ?? "").Trim('[', ']', ' ').Split(','))
            {
                long id;
                if (long.TryParse(part.Trim().Trim('"'), NumberStyles.Integer, CultureInfo.InvariantCulture, out id)) ids.Add(id);
            }
            return ids;
        }

        JsonObject Card(long userId)
        {
            return new JsonObject()
                .Add("userId", userId)
                .Add("userName", _backend.UserNameOf(userId))
                .Add("iconUrl", "0")
                .Add("sexType", 1)
                .Add("headFrameId", 0)
                .Add("vipLevel", 0);
        }

        // ---- what the game login and the hall say ---------------------------------------

        void OverlayGameLogin(HttpRequest r, JsonObject data)
        {
            long user = UserOf(r);
            JsonObject game = Obj(data, "gameControlParams");
            game.Add("openGoldGive", true)
                .Add("canDeleteJQGiveRecord", true)
                .Add("showOfficialLoginAward", OfficialLoginAwardOpen && !_officialAwarded.Contains(user))
                .Add("officialLoginAward", new JsonObject().Add("ids", "0").Add("nums", OfficialAwardGold.ToString(CultureInfo.InvariantCulture)));
            Obj(data, "backControlParams")
                .Add("open_game_JQ_rank", true)
                .Add("open_gold_give_level", true)
                .Add("open_hall_bet_jp", true)
                .Add("b_game_pop_info", new JsonObject()
                    .Add("pop1Min", PopTopUpRankFromGold)
                    .Add("pop2Max", PopLuckyRankBelowGold)
                    .Add("pop3MinBet", PopBigWinMultiple)
                    .Add("pop3Min", PopBigWinGold));
            Obj(data, "inviteInfo")
                .Add("openInvite", true)
                .Add("canBind", !_inviters.ContainsKey(user));
            data.Add("userReliefInfo", new JsonObject()
                .Add("receiveJQ", ReliefGold)
                .Add("receiveCount", ReliefToday(user))
                .Add("receiveMaxNum", ReliefPerDay)
                .Add("receiveMinJQ", ReliefBelowGold));
        }

        void OverlayHall(HttpRequest r, JsonObject data)
        {
            long user = UserOf(r);
            JsonObject userData = Obj(data, "userData");
            userData.Add("dayGiveGold", GivenGold(user, true))
                .Add("totalJQForGive", GivenGold(user, false));
            Obj(userData, "playVip")
                .Add("yesterdayPlay", YesterdayPlayShown())
                .Add("nextAwardLevel", NextVipAwardLevel());
            Obj(data, "controlData").Add("openExchangePhone", true);
            Obj(data, "liveData").Add("openLiveSubmit", true);
        }

        /// <summary>The jackpot, the give rules, and the play VIP table with each level's rewards and privileges.</summary>
        void OverlayHallConfigs(HttpRequest r, JsonObject data)
        {
            Obj(data, "base").Add("jpValue", Jackpot);
            data.Add("vip", VipConfig());
            data.Add("playVip", PlayVipConfig());
        }

        // ---- the jackpot and the rank pops -----------------------------------------------

        /// <summary>The hall's jackpot at start (raw gold); each Olympus bet adds its share.</summary>
        public const long JackpotSeed = 50_000_000;
        public const long JackpotSharePercent = 1;

        /// <summary>The hall's jackpot (base.jpValue, raw gold).</summary>
        public long Jackpot { get; set; } = JackpotSeed;

        // The rank pops (b_game_pop_info, raw gold): entering a game with this much gold pops the
        // top-up rank once a day, with less than that the lucky rank once in 24 hours; a win of
        // this multiple of the bet and this much gold pops the rank too.
        public const long PopTopUpRankFromGold = 10_000_000;
        public const long PopLuckyRankBelowGold = 100_000;
        public const long PopBigWinMultiple = 10;
        public const long PopBigWinGold = 50_000;

        // ---- gold, diamond and phone-card give ------------------------------------------

        // The give rules the hall's "vip" config carries: raw gold per give, the day's maximum by
        // give level (reached by the gold given in all) and by VIP level, the gold a giver keeps.
        public const long GiveSingleMin = 10_000;
        public const long GiveSingleMax = 1_000_000;
        public const long GiveKeepGold = 100_000;
        /// <summary>The share of a gold give (in percent) the receiver does not get.</summary>
        public const long GiveTaxPercent = 2;
        static readonly long[] GiveLevelExp = { 0, 1_000_000, 5_000_000, 20_000_000 };
        public static readonly long[] GiveLevelDayMax = { 300_000, 1_000_000, 3_000_000, 10_000_000 };
        static readonly long[] VipExp = { 0, 1_000, 5_000, 20_000, 50_000 };

        sealed class GiveRecord
        {
            public long Id;
            public long Giver;
            public long Receiver;
            public int PropId;
            public long Num;
            public string Day;
            public string Date;
            public bool Deleted;
        }

        readonly List<GiveRecord> _gives = new List<GiveRecord>();
        readonly Dictionary<string, object> _giveReplies = new Dictionary<string, object>(StringComparer.Ordinal);
        long _nextGiveId = 1;

        JsonObject VipConfig()
        {
            var exp = new JsonArray();
            foreach (long e in VipExp) exp.Add(e);
            var rows = new JsonArray();
            for (int lv = 0; lv < GiveLevelExp.Length; lv++)
                rows.Add(new JsonObject().Add("level", lv).Add("exp", GiveLevelExp[lv]).Add("goldGiveDayMax", GiveLevelDayMax[lv]));
            var privilege = new JsonObject();
            for (int lv = 0; lv < VipExp.Length; lv++)
                privilege.Add(lv.ToString(CultureInfo.InvariantCulture), new JsonObject().Add("goldGiveDayMax", 0));
            return new JsonObject()
                .Add("exp", exp)
                .Add("goldGiveData", rows)
                .Add("control", new JsonObject()
                    .Add("singleMinLimit", GiveSingleMin)
                    .Add("singleMaxLimit", GiveSingleMax)
                    .Add("minJQ", GiveKeepGold)
                    .Add("taxFactor", GiveTaxPercent)
                    .Add("originTaxFactor", 5))
                .Add("privilege", privilege);
        }

        /// <summary>The same config as the client reads it, for the server's own checks.</summary>
        static VipGoldGiveConfig GiveRules()
        {
            var rows = new List<GoldGiveLevelRow>();
            for (int lv = 0; lv < GiveLevelExp.Length; lv++)
                rows.Add(new GoldGiveLevelRow { level = lv, exp = GiveLevelExp[lv], goldGiveDayMax = GiveLevelDayMax[lv] });
            var conf = new VipGoldGiveConfig { expTable = VipExp, goldGiveData = VipGoldGiveConfig.NormalizeGiveData(rows) };
            conf.control.singleMinLimit = GiveSingleMin;
            conf.control.singleMaxLimit = GiveSingleMax;
            conf.control.minJQ = GiveKeepGold;
            return conf;
        }

        sealed class Giver : IGoldGiveAccount
        {
            public long Jq { get; set; }
            public long DayGiveGold { get; set; }
            public int VipLevel { get { return 0; } }
            public long GoldGiveDayMaxOverride { get { return -1; } }
            public long TotalJQForGive { get; set; }
        }

        /// <summary>Gold the user gave today, or in all.</summary>
        long GivenGold(long giver, bool today)
        {
            long sum = 0;
            string day = Today();
            foreach (GiveRecord g in _gives)
                if (g.Giver == giver && g.PropId == PropGold && (!today || g.Day == day)) sum += g.Num;
            return sum;
        }

        object SearchFriend(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            var cards = new JsonArray();
            foreach (long id in Ids(r.Get("friendUserIds")))
                if (_backend.HasUser(id)) cards.Add(Card(id));
            return cards;
        }

        /// <summary>The giver's last give of each kind to the receiver (0 when none yet).</summary>
        object SearchReceiveId(HttpRequest r)
        {
            long giver = UserOf(r);
            if (giver == 0) return LogInFirst();
            long receiver = Long(r, "receiveUserId");
            if (receiver == giver || !_backend.HasUser(receiver))
                return new MockEndpointError(MockGiveCodes.ReceiverInvalid, "[stand-in] no such player");
            var last = new Dictionary<int, long> { { PropGold, 0 }, { PropDiamond, 0 }, { PropPhoneCard, 0 } };
            foreach (GiveRecord g in _gives)
                if (g.Giver == giver && g.Receiver == receiver) last[g.PropId] = g.Num;
            var data = new JsonObject()
                .Add("lastGiveJQ", last[PropGold])
                .Add("lastGiveDiamond", last[PropDiamond]);
            // The phone-card row only for a giver who holds phone cards.
            if (_backend.Redeem.PhoneCardNum > 0) data.Add("lastGivePhoneCard", last[PropPhoneCard]);
            return data;
        }

        /// <summary>
        /// One give. The same reqId answers the same again without moving anything twice. Gold keeps
        /// to the single and day limits and leaves the giver the gold the rules keep back.
        /// </summary>
        object Give(HttpRequest r, int propId, string amountKey)
        {
            long giver = UserOf(r);
            if (giver == 0) return LogInFirst();
            string reqId = r.Get(GiveCalls.ReqIdKey);
            object earlier;
            if (!string.IsNullOrEmpty(reqId) && _giveReplies.TryGetValue(reqId, out earlier)) return earlier;

            object answer = GiveOnce(giver, Long(r, "receiveUserId"), propId, Long(r, amountKey, -1));
            if (!string.IsNullOrEmpty(reqId)) _giveReplies[reqId] = answer;
            return answer;
        }

        object GiveOnce(long giver, long receiver, int propId, long num)
        {
            if (receiver == giver || !_backend.HasUser(receiver))
                return new MockEndpointError(MockGiveCodes.ReceiverInvalid, "[stand-in] no such player");
            if (num <= 0) return new MockEndpointError(MockGiveCodes.BadRequest, "[stand-in] nothing to give");

            if (propId == PropGold)
            {
                if (num < GiveSingleMin) return new MockEndpointError(MockGiveCodes.BelowMinimum, "[stand-in] below the least one give");
                VipGoldGiveConfig rules = GiveRules();
                var account = new Giver { Jq = _backend.Wallet.Gold, DayGiveGold = GivenGold(giver, true), TotalJQForGive = GivenGold(giver, false) };
                if (num > GiveSingleMax || num > GoldGiveLimits.DayLeft(rules, account))
                    return new MockEndpointError(MockGiveCodes.OverLimit, "[stand-in] over the give limit");
                if (num > GoldGiveLimits.MyLeft(rules, account))
                    return new MockEndpointError(MockGiveCodes.NotEnough, "[stand-in] not enough gold");
                if (!_backend.Wallet.TryDebit(WalletCurrency.Gold, num, "gold give").Ok)
                    return new MockEndpointError(MockGiveCodes.NotEnough, "[stand-in] not enough gold");
            }
            else if (propId == PropDiamond)
            {
                if (!_backend.Wallet.TryDebit(WalletCurrency.Diamond, num, "diamond give").Ok)
                    return new MockEndpointError(MockGiveCodes.NotEnough, "[stand-in] not enough diamonds");
            }
            else
            {
                if (_backend.Redeem.PhoneCardNum < num)
                    return new MockEndpointError(MockGiveCodes.NotEnough, "[stand-in] not enough phone cards");
                _backend.Redeem.PhoneCardNum -= num;
            }
            using (_backend.AsUser(receiver))
            {
                if (propId == PropGold) _backend.Wallet.Credit(WalletCurrency.Gold, num - num * GiveTaxPercent / 100, "gold give received");
                else if (propId == PropDiamond) _backend.Wallet.Credit(WalletCurrency.Diamond, num, "diamond give received");
                else _backend.Redeem.PhoneCardNum += num;
            }

            var g = new GiveRecord { Id = _nextGiveId++, Giver = giver, Receiver = receiver, PropId = propId, Num = num, Day = Today(), Date = Stamp() };
            _gives.Add(g);
            // The chat server finds the give's notice under this key.
            return new JsonObject().Add("noticeKey", "give:" + g.Id.ToString(CultureInfo.InvariantCulture));
        }

        object GiveHistory(HttpRequest r, bool today)
        {
            long giver = UserOf(r);
            if (giver == 0) return LogInFirst();
            var rows = new JsonArray();
            string day = Today();
            // Newest first.
            for (int i = _gives.Count - 1; i >= 0; i--)
            {
                GiveRecord g = _gives[i];
                if (g.Giver != giver || g.Deleted || (today && g.Day != day)) continue;
                rows.Add(new JsonObject()
                    .Add("id", g.Id)
                    .Add("receiveUserId", g.Receiver)
                    .Add("receiveUserName", _backend.UserNameOf(g.Receiver))
                    .Add("JQNum", g.Num)
                    .Add("propId", g.PropId)
                    .Add("createDate", g.Date));
            }
            return rows;
        }

        /// <summary>Takes a record out of the history; the day's limits still count it.</summary>
        object DeleteGiveRecord(HttpRequest r)
        {
            long giver = UserOf(r);
            if (giver == 0) return LogInFirst();
            long id = Long(r, "id");
            GiveRecord g = _gives.Find(x => x.Id == id && x.Giver == giver && !x.Deleted);
            if (g == null) return new MockEndpointError(MockGoldGiveCodes.RecordNotFound, "[stand-in] no such record");
            g.Deleted = true;
            return null;
        }

        // ---- redeem lists -----------------------------------------------------------------

        // Operators in tab order; the items each offers (phone cards), and gold the phone cards buy.
        static readonly int[] Operators = { 28, 29, 30 };
        const string Currency = "EGP";
        const long PeriodStock = 50;

        /// <summary>Stock left this period per control id (an item's control id is its item id).</summary>
        readonly Dictionary<long, long> _stock = new Dictionary<long, long>();

        static IEnumerable<JsonObject> PhoneCardItems()
        {
            long[] faces = { 10, 25, 50 };
            foreach (int op in Operators)
                foreach (long face in faces)
                {
                    long item = op * 100 + face;
                    yield return new JsonObject()
                        .Add("itemId", item).Add("operatorId", op).Add("propId", PropPhoneCard)
                        .Add("propNum", face * 100).Add("originPropNum", face * 100).Add("realPrice", face)
                        .Add("open", true).Add("controlId", item).Add("exchangeType", 1)
                        .Add("needEmail", false).Add("firstShowTimeLimit", false).Add("partnerExchangeNum", 0);
                }
        }

        static IEnumerable<JsonObject> GoldItems()
        {
            long[] cards = { 1_000, 5_000 };
            foreach (long card in cards)
                yield return new JsonObject()
                    .Add("itemId", 9000 + card / 1_000).Add("operatorId", 0).Add("propId", PropGold)
                    .Add("propNum", card).Add("originPropNum", card * 200).Add("realPrice", card)
                    .Add("open", true).Add("controlId", 9000 + card / 1_000).Add("exchangeType", 2)
                    .Add("needEmail", false).Add("firstShowTimeLimit", false).Add("partnerExchangeNum", 0);
        }

        object ExchangeConfig(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            var order = new JsonArray();
            foreach (int op in Operators) order.Add(op);
            var cards = new JsonArray();
            foreach (JsonObject c in PhoneCardItems()) cards.Add(c);
            var gold = new JsonArray();
            foreach (JsonObject g in GoldItems()) gold.Add(g);
            return new JsonObject()
                .Add("currency", Currency)
                .Add("orderArray", order)
                .Add("guestExchangeBet", 1)
                // No redeem order is ever placed here (the client never sends one).
                .Add("historyOrderCount", 0)
                .Add("minControl", new JsonObject())
                .Add("phoneCard", cards)
                .Add("JQ", gold);
        }

        /// <summary>The user's redeem orders, a page at a time: none, since no order is ever placed.</summary>
        object ExchangeList(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            return new JsonObject().Add("total", 0).Add("list", new JsonArray());
        }

        /// <summary>This period's stock per item; a period runs to the next midnight.</summary>
        object ExchangeInventory(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            var max = new JsonObject();
            var left = new JsonObject();
            foreach (JsonObject c in PhoneCardItems())
            {
                object id;
                c.TryGet("controlId", out id);
                long control = (long)id;
                long have;
                if (!_stock.TryGetValue(control, out have)) have = PeriodStock;
                string key = control.ToString(CultureInfo.InvariantCulture);
                max.Add(key, PeriodStock);
                left.Add(key, have);
            }
            return new JsonObject()
                .Add("openPeriod", true)
                .Add("maxInventoryMap", max)
                .Add("inventoryMap", left)
                .Add("timeLeft", NextMidnight() - Now());
        }

        // ---- exchange codes ----------------------------------------------------------------

        /// <summary>The codes the operator handed out, each good once, and the gold it pays.</summary>
        public readonly Dictionary<string, long> ExchangeCodes = new Dictionary<string, long>(StringComparer.OrdinalIgnoreCase)
        {
            { "WELCOME50K", 50_000 },
            { "LUCKY100K", 100_000 },
            { "GIFT20K", 20_000 },
        };

        readonly HashSet<string> _usedCodes = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        object UseExchangeCode(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            string code = (r.Get("exchangeCode") ?? "").Trim();
            long gold;
            if (!ExchangeCodes.TryGetValue(code, out gold) || _usedCodes.Contains(code))
                return new MockEndpointError(MockSettingsCodes.ExchangeCodeInvalid, "[stand-in] the code is not valid or was used");
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, gold, "exchange code").Ok)
                return new MockEndpointError(MockSettingsCodes.ExchangeCodeInvalid, "[stand-in] the balance cannot hold the award");
            _usedCodes.Add(code);
            return new JsonObject().Add("0", gold);
        }

        // ---- ranks and lucky winners -------------------------------------------------------

        sealed class BigWin
        {
            public int GameId;
            public long UserId;
            public long Score;
            public bool HasRecord;
        }

        readonly List<BigWin> _bigWins = new List<BigWin>();

        /// <summary>A big win the game server reports: it lists among the lucky winners and counts on the big-game board.</summary>
        public void AddBigWin(int gameId, long userId, long score, bool hasRecord)
        {
            lock (_bigWins) _bigWins.Add(new BigWin { GameId = gameId, UserId = userId, Score = score, HasRecord = hasRecord });
        }

        /// <summary>
        /// Board 1 is the gold each account holds (safe included), 2 the month's top-up, 3 the gold
        /// given, 4 the big wins' scores. Accounts with nothing on a board are off it.
        /// </summary>
        Dictionary<long, long> Board(int rankType)
        {
            var scores = new Dictionary<long, long>();
            foreach (long id in _backend.UserIds())
            {
                long score;
                if (rankType == 1) score = _backend.BalancesOf(id).Gold + _backend.BalancesOf(id).SafeGold;
                else if (rankType == 2) score = _backend.ActivityWindows.CzProgress;
                else if (rankType == 3) score = GivenGold(id, false);
                else
                {
                    score = 0;
                    lock (_bigWins) foreach (BigWin w in _bigWins) if (w.UserId == id) score += w.Score;
                }
                if (score > 0) scores[id] = score;
            }
            return scores;
        }

        object ScoreRank(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            long rankType = Long(r, "rankType");
            if (rankType < 1 || rankType > 4) return new MockEndpointError(MockSlotRankEndpoint.BadRequest, "[stand-in] no such board");
            int page = (int)Math.Max(1, Long(r, "page", 1));
            int count = (int)Math.Max(1, Long(r, "count", 10));

            var ranked = new List<KeyValuePair<long, long>>(Board((int)rankType));
            ranked.Sort((a, b) => a.Value != b.Value ? b.Value.CompareTo(a.Value) : a.Key.CompareTo(b.Key));
            var list = new JsonArray();
            for (int i = (page - 1) * count; i < Math.Min(ranked.Count, page * count); i++)
                list.Add(Card(ranked[i].Key)
                    .Add("JQNum", ranked[i].Value)
                    .Add("rankNum", i + 1)
                    .Add("rankType", rankType)
                    .Add("declaration", ""));
            int myRank = ranked.FindIndex(p => p.Key == user) + 1;
            long myScore = myRank > 0 ? ranked[myRank - 1].Value : 0;
            return new JsonObject()
                .Add("total", ranked.Count)
                .Add("rankType", rankType)
                .Add("myRank", myRank)
                .Add("extData", new JsonObject().Add("myScore", myScore))
                .Add("list", list)
                // The boards are reckoned afresh each day.
                .Add("timeFlag", Today());
        }

        object LuckyWinners(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            var rows = new JsonArray();
            lock (_bigWins)
            {
                var wins = new List<BigWin>(_bigWins);
                wins.Sort((a, b) => b.Score.CompareTo(a.Score));
                foreach (BigWin w in wins)
                {
                    if (!_backend.HasUser(w.UserId)) continue;
                    rows.Add(new JsonObject()
                        .Add("baseInfo", Card(w.UserId))
                        .Add("winnerInfo", new JsonObject()
                            .Add("gameId", w.GameId)
                            .Add("score", w.Score)
                            .Add("hasRecord", w.HasRecord)));
                }
            }
            return rows;
        }

        // ---- play VIP ------------------------------------------------------------------------

        // Per level (1..10): the daily reward in ten-thousandths of yesterday's play, the frames it
        // unlocks and its privileges; from level 3 a private customer service.
        static readonly long[] VipRewardFactor = { 100, 150, 200, 250, 300, 350, 400, 450, 500, 600 };
        static readonly long[] VipReliefMoney = { 20_000, 30_000, 40_000, 50_000, 60_000, 80_000, 100_000, 150_000, 200_000, 300_000 };
        const int VipCustomServiceLevel = 3;

        /// <summary>Yesterday's play (bets) of the account; a game server or a test sets it.</summary>
        public long YesterdayPlay { get; set; }

        /// <summary>Today's play so far.</summary>
        public long TodayPlay { get; set; }

        string _vipDailyClaimedOn;

        JsonObject PlayVipConfig()
        {
            var levels = new JsonArray { new JsonObject().Add("level", 0).Add("play", 0) };
            var desc = new JsonObject();
            var descType = new JsonObject();
            for (int i = 0; i < MockPlayVipTable.TempLevelPlay.Length; i++)
            {
                int lv = i + 1;
                levels.Add(new JsonObject()
                    .Add("level", lv)
                    .Add("play", MockPlayVipTable.TempLevelPlay[i])
                    .Add("rewardFactor", VipRewardFactor[i])
                    .Add("headFrameId", 4000 + lv)
                    .Add("chatFrameId", lv >= 2 ? 5000 + lv : 0)
                    .Add("sitDownEffect", lv >= 4)
                    .Add("loginBroadcast", lv >= 6)
                    .Add("customService", lv >= VipCustomServiceLevel)
                    .Add("reliefMoney", VipReliefMoney[i]));
                string key = lv.ToString(CultureInfo.InvariantCulture);
                desc.Add(key, new JsonArray { "VIP" + key });
                descType.Add(key, new JsonArray { 1 });
            }
            return new JsonObject().Add("level", levels).Add("desc", desc).Add("descType", descType);
        }

        static int VipLevelOf(long exp)
        {
            return MockPlayVipTable.LevelOf(exp);
        }

        /// <summary>Yesterday's play as the client shows it: negative once today's reward was taken.</summary>
        long YesterdayPlayShown()
        {
            return _vipDailyClaimedOn == Today() ? -Math.Abs(YesterdayPlay) : YesterdayPlay;
        }

        /// <summary>The lowest level reached whose award is still to take, else the next level.</summary>
        int NextVipAwardLevel()
        {
            int level = VipLevelOf(_backend.PlayVipExp);
            for (int lv = 1; lv <= level; lv++)
                if (!_backend.ActivityWindows.VipLevelsAwarded.Contains(lv)) return lv;
            return level + 1;
        }

        object PlayVipMain(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            DateTime today = Clock().Date;
            return new JsonObject()
                .Add("vipExp", _backend.PlayVipExp)
                .Add("todayPlay", TodayPlay)
                .Add("yesterdayPlay", YesterdayPlayShown())
                .Add("calcPeriod", today.AddDays(-1).ToString("yyyy/MM/dd", CultureInfo.InvariantCulture) + " - "
                    + today.ToString("yyyy/MM/dd", CultureInfo.InvariantCulture));
        }

        /// <summary>Once a day: yesterday's play times the level's factor, paid into the wallet.</summary>
        object PlayVipDaily(HttpRequest r)
        {
            if (UserOf(r) == 0) return LogInFirst();
            int level = VipLevelOf(_backend.PlayVipExp);
            if (_vipDailyClaimedOn == Today())
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] today's reward was taken");
            long reward = level > 0 ? YesterdayPlay * VipRewardFactor[level - 1] / 10_000 : YesterdayPlay;
            if (reward <= 0)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] no play yesterday");
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, reward, "play vip daily reward").Ok)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] the balance cannot hold the reward");
            _vipDailyClaimedOn = Today();
            return new JsonObject().Add("rewardJQ", reward);
        }

        // ---- live URL ----------------------------------------------------------------------

        readonly Dictionary<long, string> _liveUrls = new Dictionary<long, string>();

        /// <summary>The stream each user has on air.</summary>
        public IReadOnlyDictionary<long, string> LiveUrls { get { return _liveUrls; } }

        object UpdateLiveUrl(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            string url = (r.Get("liveUrl") ?? "").Trim();
            if (url.Length == 0) return new MockEndpointError(MockSettingsCodes.LiveUrlMissing, "[stand-in] no live URL");
            _liveUrls[user] = url;
            return null;
        }

        object OfflineLive(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            if (!_liveUrls.Remove(user)) return new MockEndpointError(MockSettingsCodes.LiveUrlMissing, "[stand-in] no live on air");
            return null;
        }

        // ---- daily rewards -------------------------------------------------------------------

        // One week's ladder of gold; the seventh day is the chest day.
        public static readonly long[] DailyLadder = { 20_000, 30_000, 40_000, 50_000, 60_000, 80_000, 150_000 };

        sealed class DailyClimb
        {
            public int Season = 1;
            public int Position;
            public string LastClaim;
        }

        readonly Dictionary<long, DailyClimb> _daily = new Dictionary<long, DailyClimb>();
        readonly List<string> _openOrders = new List<string>();
        long _nextOrder = 1;

        /// <summary>
        /// The orders a claim paid and the game server has still to confirm (SynAccountReqDef's
        /// cOrderNum); the game server takes one off when it answers SynAccountResDef.
        /// </summary>
        public bool TryConfirmOrder(string orderId)
        {
            lock (_openOrders) return _openOrders.Remove(orderId);
        }

        string NewOrder(string kind, long user)
        {
            string id = kind + "-" + user.ToString(CultureInfo.InvariantCulture) + "-" + (_nextOrder++).ToString(CultureInfo.InvariantCulture);
            lock (_openOrders) _openOrders.Add(id);
            return id;
        }

        DailyClimb ClimbOf(long user)
        {
            DailyClimb c;
            if (!_daily.TryGetValue(user, out c)) _daily[user] = c = new DailyClimb();
            return c;
        }

        object DailyData(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            DailyClimb c = ClimbOf(user);
            bool claimed = c.LastClaim == Today();
            int next = c.Position % DailyLadder.Length + 1;
            var ladder = new JsonArray();
            for (int day = 1; day <= DailyLadder.Length; day++)
            {
                string state = day <= c.Position ? "claimed"
                    : day == next ? (claimed ? "tomorrow" : "next")
                    : "locked";
                ladder.Add(new JsonObject().Add("day", day).Add("awardRaw", DailyLadder[day - 1]).Add("state", state).Add("chest", false));
            }
            return new JsonObject()
                .Add("enabled", true)
                .Add("season", c.Season)
                .Add("today", Today())
                .Add("resetsAt", NextMidnight())
                .Add("claimedToday", claimed)
                .Add("position", c.Position)
                .Add("nextDay", next)
                .Add("nextAwardRaw", DailyLadder[next - 1])
                .Add("weekDays", DailyLadder.Length)
                .Add("played", false)
                .Add("tasksDone", 0)
                .Add("tasksTotal", 0)
                .Add("ladder", ladder)
                .Add("chests", new JsonArray())
                .Add("tasks", new JsonArray())
                .Add("points", new JsonObject().Add("today", 0).Add("chests", new JsonArray()))
                .Add("grace", new JsonObject().Add("availableThisWeek", false).Add("perWeek", 0))
                .Add("recovery", new JsonObject().Add("needed", false))
                .Add("cap", new JsonObject())
                .Add("odds", new JsonObject().Add("version", 1).Add("nonePercent", 100).Add("surprise", new JsonArray()))
                .Add("tomorrow", new JsonObject()
                    .Add("day", claimed ? next : next % DailyLadder.Length + 1)
                    .Add("awardRaw", DailyLadder[(claimed ? next : next % DailyLadder.Length + 1) - 1])
                    .Add("chest", false)
                    .Add("seasonRollover", !claimed && next == DailyLadder.Length));
        }

        /// <summary>Today's ladder step, once a day, paid into the wallet; its order waits for the game server.</summary>
        object DailyClaim(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            if (r.Get("kind") != "day")
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] nothing of that kind to claim");
            DailyClimb c = ClimbOf(user);
            int day = c.Position % DailyLadder.Length + 1;
            var result = new JsonObject().Add("kind", "day").Add("season", c.Season).Add("day", day);
            if (c.LastClaim == Today())
                return result.Add("status", "already_claimed").Add("repeat", true);
            long award = DailyLadder[day - 1];
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, award, "daily reward").Ok)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] the balance cannot hold the award");
            c.LastClaim = Today();
            c.Position++;
            if (c.Position >= DailyLadder.Length)
            {
                c.Position = 0;
                c.Season++;
            }
            return result.Add("status", "ok").Add("awardRaw", award).Add("orderId", NewOrder("daily", user));
        }

        // ---- invite --------------------------------------------------------------------------

        // Gold for the inviter as the friend loses, and for the friend who binds.
        static readonly long[] InviteAwardGold = { 50_000, 100_000, 200_000 };
        static readonly long[] InviteLostAmount = { 1_000_000, 5_000_000, 20_000_000 };
        const long InviteBindGold = 30_000;
        const long InviteBindDays = 30;

        /// <summary>Friend → the user who invited them.</summary>
        readonly Dictionary<long, long> _inviters = new Dictionary<long, long>();
        readonly Dictionary<long, string> _boundOn = new Dictionary<long, string>();

        object InviteConfig(HttpRequest r)
        {
            var awards = new JsonArray();
            for (int i = 0; i < InviteAwardGold.Length; i++)
                awards.Add(new JsonObject().Add("awardId", PropGold).Add("awardNum", InviteAwardGold[i]).Add("lostAmount", InviteLostAmount[i]));
            return new JsonObject()
                .Add("inviteAward", awards)
                .Add("bindAward", new JsonObject().Add("0", InviteBindGold))
                .Add("bindExpires", InviteBindDays);
        }

        /// <summary>
        /// The friends the user invited, or the awards the user earned from them (none until a
        /// friend loses enough; nothing here counts a friend's losses yet).
        /// </summary>
        object InviteList(HttpRequest r, bool awards)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            var rows = new List<JsonObject>();
            if (!awards)
                foreach (var p in _inviters)
                    if (p.Value == user)
                        rows.Add(new JsonObject()
                            .Add("createDate", _boundOn[p.Key])
                            .Add("friendLostAmount", 0)
                            .Add("friendUserName", _backend.UserNameOf(p.Key))
                            .Add("friendUserId", p.Key.ToString(CultureInfo.InvariantCulture))
                            .Add("awardIds", "")
                            .Add("awardNums", ""));
            int page = (int)Math.Max(1, Long(r, "page", 1));
            int count = (int)Math.Max(1, Long(r, "count", 10));
            var list = new JsonArray();
            for (int i = (page - 1) * count; i < Math.Min(rows.Count, page * count); i++) list.Add(rows[i]);
            return new JsonObject().Add("total", rows.Count).Add("list", list);
        }

        /// <summary>Once per user: binds the inviter (another account) and pays the bind award.</summary>
        object BindInvite(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            long inviter = Long(r, "inviteUserId");
            if (_inviters.ContainsKey(user))
                return new MockEndpointError(MockInviteCodes.BindNotAllowed, "[stand-in] already bound");
            if (inviter == user || !_backend.HasUser(inviter))
                return new MockEndpointError(MockInviteCodes.BindNotAllowed, "[stand-in] no such inviter");
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, InviteBindGold, "invite bind award").Ok)
                return new MockEndpointError(MockInviteCodes.BindNotAllowed, "[stand-in] the balance cannot hold the award");
            _inviters[user] = inviter;
            _boundOn[user] = Stamp();
            return new JsonObject().Add("0", InviteBindGold);
        }

        // ---- relief ----------------------------------------------------------------------------

        public const long ReliefGold = 20_000;
        public const int ReliefPerDay = 3;
        /// <summary>Relief is for a player holding at most this much gold (safe box included).</summary>
        public const long ReliefBelowGold = 5_000;

        readonly List<KeyValuePair<long, string>> _reliefs = new List<KeyValuePair<long, string>>();

        int ReliefToday(long user)
        {
            string day = Today();
            return _reliefs.FindAll(x => x.Key == user && x.Value == day).Count;
        }

        object Relief(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            if (ReliefToday(user) >= ReliefPerDay)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] no relief left today");
            if (_backend.Wallet.Gold + _backend.Wallet.SafeGold > ReliefBelowGold)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] relief is for the broke");
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, ReliefGold, "relief").Ok)
                return new MockEndpointError(MockGoldCodes.DailyRewardUnavailable, "[stand-in] the balance cannot hold the relief");
            _reliefs.Add(new KeyValuePair<long, string>(user, Today()));
            return new JsonObject()
                .Add("receiveJQ", ReliefGold)
                .Add("receiveCount", ReliefToday(user))
                .Add("CZId", NewOrder("relief", user));
        }

        // ---- official-login award -------------------------------------------------------------

        public const long OfficialAwardGold = 100_000;

        /// <summary>
        /// Whether the official-login award is offered (once per account). Off, as on the live
        /// server: once on, it pops in front of every account's first lobby entry.
        /// </summary>
        public bool OfficialLoginAwardOpen { get; set; } = MockGuidePopFlags.LiveShowOfficialLoginAward;

        readonly HashSet<long> _officialAwarded = new HashSet<long>();

        object OfficialLoginAward(HttpRequest r)
        {
            long user = UserOf(r);
            if (user == 0) return LogInFirst();
            if (!OfficialLoginAwardOpen || !_officialAwarded.Add(user))
                return new MockEndpointError(MockGuidePopCodes.OfficialAwardClosed, "[stand-in] the award was taken");
            if (!_backend.Wallet.Credit(WalletCurrency.Gold, OfficialAwardGold, "official login award").Ok)
            {
                _officialAwarded.Remove(user);
                return new MockEndpointError(MockGuidePopCodes.OfficialAwardClosed, "[stand-in] the balance cannot hold the award");
            }
            return new JsonObject()
                .Add("ids", "0")
                .Add("nums", OfficialAwardGold.ToString(CultureInfo.InvariantCulture))
                .Add("award", new JsonObject().Add("0", OfficialAwardGold));
        }
    }
}
