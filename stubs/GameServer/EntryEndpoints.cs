// Stand-in for the game's servers: the entry paths (login window, register window, login tail,
// clock) that no mock endpoint set answers.
using System.Globalization;
using Clone.Core.App.Backend;

namespace Clone.Stubs.GameServer
{
    /// <summary>
    /// Plain handlers for the login scene and the login tail: the login types offered, the
    /// contact, privacy and user-agreement pages, whether invites are open, the hall configs and the
    /// server clock. Each answers from the request, the backend's state and the stand-in's own
    /// address.
    /// </summary>
    public static class EntryEndpoints
    {
        public const string LoginTypePath = "login/getLoginType.do";
        public const string ContactUsUrlPath = "config/getContactUsUrl.do";
        public const string PrivacyUrlPath = "config/getPrivacyUrl.do";
        public const string InviteOpenPath = "config/getInviteOpen.do";
        public const string HallConfigsPath = "config/refreshHallConfigs.do";
        public const string SystemTimePath = "server/getSystemTime.do";

        /// <summary>
        /// The login types the server offers: guest and account (login.do serves both), the phone
        /// (bindThirdAccount.do binds it) and the two platform logins, whose SDKs the client needs.
        /// </summary>
        public static readonly int[] LoginTypes =
        {
            LoginType.Other, LoginType.Fb, LoginType.Google, LoginType.PhoneNum, LoginType.Account,
        };

        public static void Register(StandIn standIn)
        {
            MockHttpBackend backend = standIn.Backend;
            backend.RegisterEndpoint(LoginTypePath, r =>
            {
                var types = new JsonArray();
                foreach (int t in LoginTypes) types.Add(t);
                return types;
            });
            backend.RegisterEndpoint(ContactUsUrlPath, r => new JsonObject().Add("url", PageOf(standIn, "contactUs")));
            backend.RegisterEndpoint(PrivacyUrlPath, r => new JsonObject()
                .Add("privacyUrl", PageOf(standIn, "privacy"))
                .Add("userUrl", PageOf(standIn, "userAgreement")));
            // The register window's invite field follows the same switch as gameLogin's inviteInfo.canBind.
            backend.RegisterEndpoint(InviteOpenPath, r => new JsonObject().Add("open", MockServerFlags.LiveInviteCanBind));
            backend.RegisterEndpoint(HallConfigsPath, r => r.Get("userId") == null
                ? new MockEndpointError(ServerReturnCode.UserTokenError, "log in first")
                : (object)HallConfigs());
            backend.RegisterEndpoint(SystemTimePath, r => new JsonObject()
                .Add("timestamp", backend.UnixSeconds)
                .Add("timeZone", 0));
        }

        /// <summary>A page on the stand-in's own address.</summary>
        static string PageOf(StandIn standIn, string page)
        {
            return "https://localhost:" + standIn.Https.Port.ToString(CultureInfo.InvariantCulture) + "/page/" + page;
        }

        /// <summary>The play VIP level table the backend levels by; index 0 is the level-0 row the client skips.</summary>
        static JsonObject HallConfigs()
        {
            var levels = new JsonArray { new JsonObject().Add("level", 0).Add("play", 0L) };
            for (int i = 0; i < MockPlayVipTable.TempLevelPlay.Length; i++)
            {
                levels.Add(new JsonObject().Add("level", i + 1).Add("play", MockPlayVipTable.TempLevelPlay[i]));
            }
            return new JsonObject()
                .Add("base", new JsonObject())
                .Add("playVip", new JsonObject().Add("level", levels));
        }
    }
}
