// Stand-in for the game's servers: the lobby's paths (notices, profile and avatar, other players,
// the bank's safe, mail) that no mock endpoint set answers.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using Clone.Core.App.Backend;
using Clone.Core.App.Numbers;
using Clone.Core.App.Wallet;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// The lobby's paths, answered from the request and the backend's state: notices (one per
    /// current activity), the player's profile (name, gender, avatar, declaration) kept per user
    /// and laid over the hall data, uploaded avatars and their pictures, other players' cards, gold
    /// moved between the wallet and the safe (a withdrawal checked against the bank password), and
    /// the backend's mail (each account's own: the welcome mail a new account finds, read, claimed
    /// into what its awards name, deleted).
    /// </summary>
    public static class LobbyEndpoints
    {
        /// <summary>Diamonds a rename after the first one costs (backControlParams.name_self_price).</summary>
        public const long NameSelfPrice = 50;

        /// <summary>Diamonds an uploaded avatar costs (backControlParams.avatar_self_price).</summary>
        public const long AvatarSelfPrice = 20;

        /// <summary>The longest declaration kept.</summary>
        public const int DeclarationMaxLength = 150;

        /// <summary>The longest name kept.</summary>
        public const int NameMaxLength = 20;

        // The welcome mail's awards: gold and diamonds, redeem tickets (phone cards) and a head
        // frame for the bag.
        public const long WelcomeGold = 200_000;
        public const long WelcomeDiamonds = 300;
        public const long WelcomeTickets = 30_000;
        public const long WelcomeHeadFrame = 4041;

        /// <summary>The folder uploaded avatars are served from.</summary>
        public const string AvatarFolder = "avatar/";

        /// <summary>One player's profile; null fields are the hall data's own values.</summary>
        sealed class Profile
        {
            public string Name;
            public int? SexType;
            public string IconUrl;
            public string Declaration;
            public bool Renamed;
        }

        /// <summary>What the lobby paths keep beside the backend.</summary>
        sealed class State
        {
            public readonly object Gate = new object();
            public readonly Dictionary<long, Profile> Profiles = new Dictionary<long, Profile>();
            public readonly HashSet<int> ClaimedMails = new HashSet<int>();
            public readonly HashSet<int> DeletedMails = new HashSet<int>();
            public int Uploads;
        }

        public static void Register(StandIn standIn)
        {
            MockHttpBackend backend = standIn.Backend;
            var state = new State();

            Wrap(backend, MockHttpBackend.LoginPath, (r, data) =>
            {
                object id;
                if (r.Get("createNewAccount") == "1" && data.TryGet("userId", out id)) SendWelcomeMail(backend, (long)id);
            });
            Wrap(backend, MockHttpBackend.GameLoginPath, (r, data) => OverlayGameLogin(data));
            Wrap(backend, MockHttpBackend.HallDataPath, (r, data) => OverlayHall(backend, state, r, data));

            backend.RegisterEndpoint("gameNotice/getNoticeList.do", r => NoticeList(backend));
            backend.RegisterEndpoint("gameNotice/getHallNoticeList.do", r => HallNoticeList());

            backend.RegisterEndpoint("user/updateUserProfile.do", r => UpdateProfile(backend, state, r));
            backend.RegisterEndpoint("user/updateDeclaration.do", r => UpdateDeclaration(backend, state, r));
            standIn.Https.RegisterRaw("user/uploadAvatar.do", (r, body, type) => UploadAvatar(standIn, state, r, body));
            backend.RegisterEndpoint("friend/getUserTotalInfo.do", r => UserTotalInfo(backend, state, r));
            backend.RegisterEndpoint("user/getUserInfos.do", r => UserInfos(backend, state, r));

            backend.RegisterEndpoint("user/saveSafeJQ.do", r => MoveSafeGold(backend, r, true));
            backend.RegisterEndpoint("user/withdrawSafeJQ.do", r => MoveSafeGold(backend, r, false));

            backend.RegisterEndpoint("mail/getMailList.do", r => MailList(backend, state, r));
            backend.RegisterEndpoint("mail/readMail.do", r => ReadMail(backend, state, r));
            backend.RegisterEndpoint("mail/gainSingleMailAward.do", r => ClaimMail(backend, state, r));
            backend.RegisterEndpoint("mail/gainAllMailAward.do", r => ClaimAllMail(backend, state, r));
            backend.RegisterEndpoint("mail/deleteAllReceiveMail.do", r => DeleteMail(backend, state, r));
        }

        /// <summary>Serves a path through its handler and then lays more onto a successful answer.</summary>
        static void Wrap(MockHttpBackend backend, string path, Action<HttpRequest, JsonObject> overlay)
        {
            Func<HttpRequest, object> inner = backend.EndpointOf(path);
            backend.RegisterEndpoint(path, r =>
            {
                object answer = inner(r);
                var data = answer as JsonObject;
                if (data != null) overlay(r, data);
                return answer;
            });
        }

        static JsonObject Child(JsonObject o, string key)
        {
            object v;
            if (o.TryGet(key, out v) && v is JsonObject child) return child;
            var made = new JsonObject();
            o.Add(key, made);
            return made;
        }

        static MockEndpointError NotSignedIn()
        {
            return new MockEndpointError(ServerReturnCode.UserTokenError, "[stand-in] log in first");
        }

        static Profile ProfileOf(State state, long userId)
        {
            Profile p;
            if (!state.Profiles.TryGetValue(userId, out p))
            {
                p = new Profile();
                state.Profiles[userId] = p;
            }
            return p;
        }

        #region login and hall

        /// <summary>The profile prices and the declaration switch the profile windows read.</summary>
        static void OverlayGameLogin(JsonObject data)
        {
            Child(data, "backControlParams")
                .Add("name_self_price", NameSelfPrice)
                .Add("avatar_self_price", AvatarSelfPrice);
            Child(data, "gameControlParams").Add("openDeclaration", true);
        }

        /// <summary>The player's profile over the hall's user data, and the mail red dots.</summary>
        static void OverlayHall(MockHttpBackend backend, State state, HttpRequest r, JsonObject data)
        {
            long? userId = backend.UserOf(r);
            if (userId == null) return;
            JsonObject userData = Child(data, "userData");
            lock (state.Gate)
            {
                Profile p;
                if (state.Profiles.TryGetValue(userId.Value, out p))
                {
                    if (p.Name != null) userData.Add("userName", p.Name);
                    if (p.SexType != null) userData.Add("sexType", p.SexType.Value);
                    if (p.IconUrl != null) userData.Add("iconUrl", p.IconUrl);
                    if (p.Declaration != null) userData.Add("declaration", p.Declaration);
                    userData.Add("updateNameState", p.Renamed ? 1 : 0);
                }
                Child(data, "redDotData")
                    .Add("mail_normal", HasNewMail(backend, state, userId.Value, 1))
                    .Add("mail_manager", HasNewMail(backend, state, userId.Value, 2));
            }
        }

        #endregion

        #region notices

        /// <summary>
        /// One notice per current activity, in the hall's order: the activity's name and picture,
        /// and the activity the notice leads to. The first pops once (popControl 1).
        /// </summary>
        static JsonArray NoticeList(MockHttpBackend backend)
        {
            var list = new JsonArray();
            foreach (object row in MockActivities.Build(true, backend.UnixSeconds))
            {
                object cfg;
                if (!((JsonObject)row).TryGet("baseConfig", out cfg)) continue;
                var baseConfig = (JsonObject)cfg;
                object id, name, icon;
                baseConfig.TryGet("activityId", out id);
                baseConfig.TryGet("activityNameAr", out name);
                baseConfig.TryGet("iconUrl", out icon);
                var notice = new JsonObject()
                    .Add("gnId", id)
                    .Add("title", name)
                    .Add("imgUrl", icon)
                    .Add("activityId", id);
                if (list.Count == 0) notice.Add("popControl", 1);
                list.Add(notice);
            }
            return list;
        }

        /// <summary>
        /// The hall's redeem notices (key 100): one per phone-card redemption taken. The client never
        /// sends a redemption (the redeem request stays off), so the list is empty.
        /// </summary>
        static JsonObject HallNoticeList()
        {
            return new JsonObject().Add("100", new JsonArray());
        }

        #endregion

        #region profile

        static object UpdateProfile(MockHttpBackend backend, State state, HttpRequest r)
        {
            long? userId = backend.UserOf(r);
            if (userId == null) return NotSignedIn();
            string userName = r.Get("userName");
            string iconUrl = r.Get("iconUrl");
            string sexText = r.Get("sexType");
            bool useDiamond = r.Get("useDiamond") == "1";
            int sexType = 0;
            if (sexText != null && (!int.TryParse(sexText, NumberStyles.None, CultureInfo.InvariantCulture, out sexType) || sexType < 1 || sexType > 2))
                return new MockEndpointError(MockProfileCodes.BadRequest, "[stand-in] sexType is 1 or 2");
            if (userName != null && userName.Trim().Length == 0)
                return new MockEndpointError(MockProfileCodes.BadRequest, "[stand-in] a name is needed");
            if (userName != null && userName.Length > NameMaxLength)
                return new MockEndpointError(MockProfileCodes.TooLong, "[stand-in] the name is too long");
            lock (state.Gate)
            {
                Profile p = ProfileOf(state, userId.Value);
                string oldName = p.Name ?? backend.UserNameOf(userId.Value);
                bool rename = userName != null && userName != oldName;
                // A preset avatar is a number; only an uploaded picture is paid for.
                bool paidIcon = iconUrl != null && !long.TryParse(iconUrl, NumberStyles.None, CultureInfo.InvariantCulture, out _);
                long price = (rename && p.Renamed ? NameSelfPrice : 0) + (paidIcon ? AvatarSelfPrice : 0);
                if (price > 0 && !useDiamond)
                    return new MockEndpointError(MockProfileCodes.RenameNeedsDiamond, "[stand-in] this change costs diamonds");
                if (price > 0 && !backend.DebitDiamond(price, "profile change (stand-in)").Ok)
                    return new MockEndpointError(MockProfileCodes.NotEnoughDiamond, "[stand-in] not enough diamonds");
                if (rename)
                {
                    p.Name = userName;
                    p.Renamed = true;
                }
                if (sexText != null) p.SexType = sexType;
                if (iconUrl != null) p.IconUrl = iconUrl;
                return new JsonObject()
                    .Add("userName", p.Name ?? oldName)
                    .Add("iconUrl", p.IconUrl ?? "0")
                    .Add("sexType", p.SexType ?? 1);
            }
        }

        static object UpdateDeclaration(MockHttpBackend backend, State state, HttpRequest r)
        {
            long? userId = backend.UserOf(r);
            if (userId == null) return NotSignedIn();
            string declaration = r.Get("declaration");
            if (declaration == null)
                return new MockEndpointError(MockProfileCodes.BadRequest, "[stand-in] declaration is required");
            if (declaration.Length > DeclarationMaxLength)
                return new MockEndpointError(MockProfileCodes.TooLong, "[stand-in] the declaration is too long");
            lock (state.Gate) ProfileOf(state, userId.Value).Declaration = declaration;
            return null;
        }

        /// <summary>
        /// Keeps an uploaded picture (JPEG or PNG) and serves it at its own address, which the
        /// answer's fileUrl names.
        /// </summary>
        static byte[] UploadAvatar(StandIn standIn, State state, HttpRequest r, byte[] body)
        {
            long? userId = standIn.Backend.UserOf(r);
            JsonObject answer;
            if (userId == null)
            {
                answer = new JsonObject().Add("ret", ServerReturnCode.UserTokenError).Add("msg", "[stand-in] log in first");
            }
            else if (!IsPicture(body))
            {
                answer = new JsonObject().Add("ret", MockProfileCodes.BadRequest).Add("msg", "[stand-in] the body is not a JPEG or PNG picture");
            }
            else
            {
                int n;
                lock (state.Gate) n = ++state.Uploads;
                string path = AvatarFolder + userId.Value.ToString(CultureInfo.InvariantCulture) + "-" + n.ToString(CultureInfo.InvariantCulture) + ".jpg";
                byte[] picture = (byte[])body.Clone();
                standIn.Https.RegisterRaw(path, (get, ignored, type) => picture);
                string fileUrl = "https://localhost:" + standIn.Https.Port.ToString(CultureInfo.InvariantCulture) + "/" + path;
                answer = new JsonObject().Add("ret", 0).Add("data", new JsonObject().Add("fileUrl", fileUrl));
            }
            return Encoding.UTF8.GetBytes(Json.Serialize(answer));
        }

        static bool IsPicture(byte[] b)
        {
            if (b == null || b.Length < 4) return false;
            bool jpeg = b[0] == 0xFF && b[1] == 0xD8;
            bool png = b[0] == 0x89 && b[1] == (byte)'P' && b[2] == (byte)'N' && b[3] == (byte)'G';
            return jpeg || png;
        }

        #endregion

        #region other players

        /// <summary>One player's card as other players see it, with the gold they hold.</summary>
        static JsonObject Card(MockHttpBackend backend, State state, long userId)
        {
            Profile p;
            state.Profiles.TryGetValue(userId, out p);
            return new JsonObject()
                .Add("userId", userId)
                .Add("userName", p != null && p.Name != null ? p.Name : backend.UserNameOf(userId))
                .Add("sexType", p != null && p.SexType != null ? p.SexType.Value : 1)
                .Add("iconUrl", p != null && p.IconUrl != null ? p.IconUrl : "0")
                .Add("declaration", p != null && p.Declaration != null ? p.Declaration : "")
                .Add("headFrameId", 0)
                .Add("vipLevel", 0)
                .Add("JQ", backend.BalancesOf(userId).Gold)
                .Add("playVipExp", backend.PlayVipExpOf(userId));
        }

        static object UserTotalInfo(MockHttpBackend backend, State state, HttpRequest r)
        {
            if (backend.UserOf(r) == null) return NotSignedIn();
            long other;
            if (!long.TryParse(r.Get("friendUserId"), NumberStyles.None, CultureInfo.InvariantCulture, out other) || !backend.HasUser(other))
                return new MockEndpointError(MockProfileCodes.ProfileUnknown, "[stand-in] no such player");
            lock (state.Gate) return new JsonObject().Add("baseInfo", Card(backend, state, other));
        }

        /// <summary>The cards of the known players among otherUserIds ("[1,2]").</summary>
        static object UserInfos(MockHttpBackend backend, State state, HttpRequest r)
        {
            if (backend.UserOf(r) == null) return NotSignedIn();
            List<long> ids = Ids(r.Get("otherUserIds"));
            if (ids == null) return new MockEndpointError(MockProfileCodes.BadRequest, "[stand-in] otherUserIds looks like [1,2]");
            var list = new JsonArray();
            lock (state.Gate)
            {
                foreach (long id in ids)
                {
                    if (backend.HasUser(id)) list.Add(Card(backend, state, id));
                }
            }
            return list;
        }

        /// <summary>A JSON list of whole numbers, or null.</summary>
        static List<long> Ids(string json)
        {
            string t = (json ?? "").Trim();
            if (t.Length < 2 || t[0] != '[' || t[t.Length - 1] != ']') return null;
            var ids = new List<long>();
            foreach (string piece in t.Substring(1, t.Length - 2).Split(','))
            {
                string s = piece.Trim().Trim('"');
                if (s.Length == 0) continue;
                long id;
                if (!long.TryParse(s, NumberStyles.None, CultureInfo.InvariantCulture, out id)) return null;
                ids.Add(id);
            }
            return ids;
        }

        #endregion

        #region bank

        /// <summary>
        /// Moves gold between the wallet and the safe. The amount comes in display coins (the raw
        /// gold times the gold scale); a withdrawal must carry the bank password when one is set.
        /// The answer holds both balances after the move.
        /// </summary>
        static object MoveSafeGold(MockHttpBackend backend, HttpRequest r, bool deposit)
        {
            if (backend.UserOf(r) == null) return NotSignedIn();
            long shown;
            long scale = backend.Wallet.GoldScale;
            if (!long.TryParse(r.Get(deposit ? "saveNum" : "withdrawNum"), NumberStyles.None, CultureInfo.InvariantCulture, out shown)
                || shown <= 0 || shown % scale != 0)
                return new MockEndpointError(MockGoldCodes.BankInvalidAmount, "[stand-in] the amount is not valid");
            if (!deposit)
            {
                MockEndpointError refused = backend.BankPassword.WithdrawGuard(r);
                if (refused != null) return refused;
            }
            if (!backend.MoveGold(deposit, shown / scale, deposit ? "safe deposit (stand-in)" : "safe withdrawal (stand-in)").Ok)
                return new MockEndpointError(MockGoldCodes.BankInsufficient, "[stand-in] not enough gold");
            return new JsonObject().Add("JQ", backend.Wallet.Gold).Add("safeJQ", backend.Wallet.SafeGold);
        }

        #endregion

        #region mail

        const int NoAward = 0, Unclaimed = 1, Claimed = 2;

        static int AwardStatus(State state, MockMail m)
        {
            if (string.IsNullOrEmpty(m.AwardIds)) return NoAward;
            return state.ClaimedMails.Contains(m.Id) ? Claimed : Unclaimed;
        }

        /// <summary>
        /// What a new account finds in each mail tab: in the system tab a welcome gift of gold and
        /// diamonds, redeem tickets and a notice without an award; in the player tab a head frame.
        /// </summary>
        static void SendWelcomeMail(MockHttpBackend backend, long userId)
        {
            backend.AddMockMail(2, "0,1", WelcomeGold.ToString(CultureInfo.InvariantCulture) + "," + WelcomeDiamonds.ToString(CultureInfo.InvariantCulture),
                "Welcome! Gold and diamonds to start with.", 1005, false, userId);
            backend.AddMockMail(2, EPropType.PhoneCard.ToString(CultureInfo.InvariantCulture), WelcomeTickets.ToString(CultureInfo.InvariantCulture),
                "Redeem tickets: exchange them for phone credit, or give them to a friend.", 1004, false, userId);
            backend.AddMockMail(2, "", "", "Keep your password and your bank password to yourself.", 1007, false, userId);
            backend.AddMockMail(1, WelcomeHeadFrame.ToString(CultureInfo.InvariantCulture), "1",
                "A head frame for you: put it on from your bag.", 1017, false, userId);
        }

        /// <summary>Whether the mail is the user's (a mail for every account is everyone's) and not deleted.</summary>
        static bool Holds(State state, MockMail m, long user)
        {
            return (m.UserId == 0 || m.UserId == user) && !state.DeletedMails.Contains(m.Id);
        }

        static bool HasNewMail(MockHttpBackend backend, State state, long user, int msgType)
        {
            foreach (MockMail m in backend.Mails)
            {
                if (m.MsgType == msgType && Holds(state, m, user)
                    && (!m.Read || AwardStatus(state, m) == Unclaimed))
                    return true;
            }
            return false;
        }

        static MockMail FindMail(MockHttpBackend backend, State state, HttpRequest r)
        {
            int id;
            if (!int.TryParse(r.Get("mailId"), NumberStyles.None, CultureInfo.InvariantCulture, out id)) return null;
            foreach (MockMail m in backend.Mails)
            {
                if (m.Id == id && Holds(state, m, backend.UserOf(r) ?? 0)) return m;
            }
            return null;
        }

        /// <summary>The user's mails of one tab (msgType 1 player mail, 2 system mail), newest first.</summary>
        static object MailList(MockHttpBackend backend, State state, HttpRequest r)
        {
            long? user = backend.UserOf(r);
            if (user == null) return NotSignedIn();
            int msgType;
            if (!int.TryParse(r.Get("msgType"), NumberStyles.None, CultureInfo.InvariantCulture, out msgType))
                return new MockEndpointError(MockGoldCodes.BadRequest, "[stand-in] msgType is required");
            var list = new JsonArray();
            lock (state.Gate)
            {
                IReadOnlyList<MockMail> mails = backend.Mails;
                for (int i = mails.Count - 1; i >= 0; i--)
                {
                    MockMail m = mails[i];
                    if (m.MsgType != msgType || !Holds(state, m, user.Value)) continue;
                    list.Add(new JsonObject().Add("mail", new JsonObject()
                        .Add("id", m.Id)
                        .Add("sendUserId", m.SendUserId.ToString(CultureInfo.InvariantCulture))
                        .Add("content", m.Content)
                        .Add("awardIds", m.AwardIds)
                        .Add("awardNum", m.AwardNums)
                        .Add("awardStatus", AwardStatus(state, m))
                        .Add("readState", m.Read ? 1 : 0)));
                }
            }
            return list;
        }

        static object ReadMail(MockHttpBackend backend, State state, HttpRequest r)
        {
            if (backend.UserOf(r) == null) return NotSignedIn();
            lock (state.Gate)
            {
                MockMail m = FindMail(backend, state, r);
                if (m == null) return new MockEndpointError(MockGoldCodes.MailNotFound, "[stand-in] no such mail");
                m.Read = true;
            }
            return null;
        }

        /// <summary>
        /// Credits a mail's awards to what each names (prop 0 gold, 1 diamonds, 7000 phone cards, the
        /// redeem tickets, or a bag item) and marks it claimed and read; adds each kind's amount to
        /// the totals.
        /// </summary>
        static void Claim(MockHttpBackend backend, State state, MockMail m, Dictionary<string, long> totals)
        {
            string[] ids = m.AwardIds.Split(',');
            string[] nums = (m.AwardNums ?? "").Split(',');
            for (int i = 0; i < ids.Length && i < nums.Length; i++)
            {
                int kind;
                long num;
                if (!int.TryParse(ids[i].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out kind)
                    || !long.TryParse(nums[i].Trim(), NumberStyles.None, CultureInfo.InvariantCulture, out num)) continue;
                if (kind == EPropType.Gold) backend.Credit(WalletCurrency.Gold, num, "mail award (stand-in)");
                else if (kind == EPropType.Diamond) backend.Credit(WalletCurrency.Diamond, num, "mail award (stand-in)");
                else if (kind == EPropType.PhoneCard) backend.Redeem.PhoneCardNum += num;
                else if (MockBagEndpoints.TempCatalogue.ContainsKey(kind)) MockBagEndpoints.Add(backend, kind);
                else continue;
                string key = kind.ToString(CultureInfo.InvariantCulture);
                long sum;
                totals.TryGetValue(key, out sum);
                totals[key] = sum + num;
            }
            state.ClaimedMails.Add(m.Id);
            m.Read = true;
        }

        static object ClaimMail(MockHttpBackend backend, State state, HttpRequest r)
        {
            if (backend.UserOf(r) == null) return NotSignedIn();
            lock (state.Gate)
            {
                MockMail m = FindMail(backend, state, r);
                if (m == null) return new MockEndpointError(MockGoldCodes.MailNotFound, "[stand-in] no such mail");
                if (AwardStatus(state, m) != Unclaimed) return new MockEndpointError(MockGoldCodes.MailNotClaimable, "[stand-in] nothing to claim");
                Claim(backend, state, m, new Dictionary<string, long>());
            }
            return null;
        }

        /// <summary>
        /// Claims every unclaimed mail of mailIds in the tab; the answer totals the awards by kind,
        /// and is empty when nothing was left to claim.
        /// </summary>
        static object ClaimAllMail(MockHttpBackend backend, State state, HttpRequest r)
        {
            long? user = backend.UserOf(r);
            if (user == null) return NotSignedIn();
            List<long> ids = Ids(r.Get("mailIds"));
            int msgType;
            if (ids == null || !int.TryParse(r.Get("msgType"), NumberStyles.None, CultureInfo.InvariantCulture, out msgType))
                return new MockEndpointError(MockGoldCodes.BadRequest, "[stand-in] mailIds and msgType are required");
            var totals = new Dictionary<string, long>();
            lock (state.Gate)
            {
                foreach (MockMail m in backend.Mails)
                {
                    if (m.MsgType == msgType && ids.Contains(m.Id) && Holds(state, m, user.Value)
                        && AwardStatus(state, m) == Unclaimed)
                        Claim(backend, state, m, totals);
                }
            }
            if (totals.Count == 0) return null;
            var data = new JsonObject();
            foreach (var kv in totals) data.Add(kv.Key, kv.Value);
            return data;
        }

        /// <summary>Deletes the tab's mails that are read and hold no award left to claim.</summary>
        static object DeleteMail(MockHttpBackend backend, State state, HttpRequest r)
        {
            long? user = backend.UserOf(r);
            if (user == null) return NotSignedIn();
            int msgType;
            if (!int.TryParse(r.Get("msgType"), NumberStyles.None, CultureInfo.InvariantCulture, out msgType))
                return new MockEndpointError(MockGoldCodes.BadRequest, "[stand-in] msgType is required");
            lock (state.Gate)
            {
                foreach (MockMail m in backend.Mails)
                {
                    if (m.MsgType == msgType && Holds(state, m, user.Value) && m.Read && AwardStatus(state, m) != Unclaimed) state.DeletedMails.Add(m.Id);
                }
            }
            return null;
        }

        #endregion
    }
}
