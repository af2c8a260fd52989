using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Clone.Core.App.Backend;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Live;
using Clone.Core.Chat.Messages;
using Clone.Core.Net.Live;
using Clone.Host;
using Clone.Runtime;
using Clone.Runtime.Chat;
using Clone.Runtime.Windows;
using Clone.Stubs.GameServer;
using TMPro;
using UnityEngine;
using Xunit;

namespace Clone.Tests.Jobs
{
    /// <summary>
    /// The chat and friends jobs: the client as host/ runs it (in the lobby, its chat over TLS
    /// to the stand-in's chat server) and a second player, the core chat over the TLS transport.
    /// </summary>
    public class ChatJobTests
    {
        [Fact]
        public async Task WorldMessageReachesTheOtherPlayerAndTheHistory()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            Assert.True(OpenChat());

            PlayerHost.Type("inputContent", "hello all");
            PlayerHost.Click("OnClickSend");

            // The other player's chat runs only while ticked here. The client's own world page
            // must show the text too.
            Assert.True(Until(() => other.World().Any(m => m.chatContent == "hello all" && m.speakId == Me) && Shown("worldPage").Contains("hello all"), other));
            // This player connected after the message was sent, so it can only have the message
            // from the history.
            var late = new Player(s);
            Assert.True(Until(() => late.World().Any(m => m.chatContent == "hello all"), late));
        }

        [Fact]
        public async Task AfterLogOutTheChatSpeaksForTheNextAccount()
        {
            await using var s = await StandIn.StartAsync();
            // This account is made before the guest logs out, and is logged into below.
            long id = s.Backend.AddAccount("player01", "secret99");
            var other = EnterLobbyWithAnother(s);
            PlayerHost.Click("BtnSetting");
            // Click returns false until the log-out button exists, so it is retried each frame.
            Assert.True(Client.RunUntil(() => PlayerHost.Click("OnLogOut"), 5));
            // The other player keeps being ticked while the login window comes up.
            Assert.True(Until(() => PlayerHost.Click("BtnAccount"), other));
            PlayerHost.Type("inputAccount", "player01");
            PlayerHost.Type("inputPwd", "secret99");
            PlayerHost.Click("OnClickConfirm");
            // Login counts as done only when the session belongs to the account, the lobby shows
            // and the chat has reconnected, within 30 s.
            Assert.True(Client.RunUntil(() =>
            {
                other.Ctx.Tick(PlayerHost.FrameSeconds);
                return CloneApp.Session?.UserId == id && PlayerHost.WindowStack().Any(w => w.WindowName == "LobbyWindow")
                    && ChatContext.Current.Socket.IsOpenChat();
            }, 30));

            Assert.True(OpenChat(), PlayerHost.FrontWindow);
            PlayerHost.Type("inputContent", "it is me now");
            PlayerHost.Click("OnClickSend");
            Assert.True(Until(() => other.World().Any(m => m.chatContent == "it is me now"), other));
            // The message must speak as the account, not as the guest before it.
            Assert.Equal(id, other.World().Single(m => m.chatContent == "it is me now").speakId);
        }

        [Fact]
        public async Task PrivateMessageIsDeliveredAndKeptUnreadForAPlayerAway()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            // The other player speaks first, so the client has a message of theirs whose avatar
            // can be clicked.
            Say(other, "anyone?");
            Assert.True(OpenChat());
            Assert.True(Until(() => Shown("worldPage").Contains("anyone?"), other));

            PlayerHost.Click("OnAvatarClick");
            PlayerHost.Click("OnPrivateChatClick");
            PlayerHost.Type("inputContent", "psst");
            PlayerHost.Click("OnClickSend");
            Assert.True(Until(() => other.Private(Me).Contains("psst") && Shown("privatePage").Contains("psst"), other));

            // This player has an account but no chat connection while the whisper is sent.
            var away = new Player(s, connect: false);
            Whisper(other, away.SelfUserId, "later");
            // The whisper is seen in the sender's own list before the away player connects.
            Assert.True(Until(() => other.Private(away.SelfUserId).Contains("later"), other));
            // Once connected, the whisper sent while away shows as unread, and its sender joins
            // the private list.
            away.Ctx.Socket.TestOpenChat();
            Assert.True(Until(() => away.Ctx.Players.GetHasUnread(other.SelfUserId), away));
            Assert.Contains(other.SelfUserId, away.Ctx.ChatData.GetPrivateData().GetPrivateList(false));
        }

        [Fact]
        public async Task ReportOfAMessageReachesTheServer()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            Say(other, "rude words");
            Assert.True(OpenChat());
            Assert.True(Until(() => Shown("worldPage").Contains("rude words"), other));

            PlayerHost.Click("OnContentClick");
            Assert.Equal("ChatReportWindow", PlayerHost.FrontWindow);
            // The fifth reason must arrive as ChatReportRules.Curse in reportType.
            PlayerHost.Click("OnClickRePort5");

            // The report reaches the chat server as an HTTP request, which is checked field by
            // field.
            Assert.True(Client.RunUntil(() => s.Chat.Reports.Count == 1, 5));
            HttpRequest report = s.Chat.Reports[0];
            Assert.Equal(other.SelfUserId.ToString(), report.Get("reportUserId"));
            Assert.Equal("rude words", report.Get("content"));
            Assert.Equal(ChatReportRules.Curse.ToString(), report.Get("reportType"));
            Assert.Equal(Me.ToString(), report.Get("userId"));
        }

        [Fact]
        public async Task FriendApplicationAgreedMakesBothFriends()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            Say(other, "add me");
            Assert.True(OpenChat());
            Assert.True(Until(() => Shown("worldPage").Contains("add me"), other));

            PlayerHost.Click("OnAvatarClick");
            PlayerHost.Click("OnAddFriendClick");
            PlayerHost.Type("inputTxt", "hi there");
            PlayerHost.Click("OnSendClick");
            Assert.True(Until(() => other.Ctx.Friends.GetMgrRequests().requestNum == 1, other));
            // The other side keeps the application's text with the applicant's info.
            Assert.Equal("hi there", other.Ctx.Players.GetInfo(Me).apply.addContent);

            // Agreeing on the other side must make both sides friends.
            FriendMsgLayer.SendFriendOp(other.Ctx, Chat_EFriendOperationMsgType.Agree, Me);
            Assert.True(Until(() => ChatContext.Current.Friends.GetMgrFriends().IsFriend(other.SelfUserId)
                && other.Ctx.Friends.GetMgrFriends().IsFriend(Me), other));
            PlayerHost.Click("OnClickClose");
            PlayerHost.Click("BtnFriend");
            // Rows show names as "guest_" followed by the user id.
            Assert.True(Until(() => Rows("pageFriends/friendsOsa").Contains("guest_" + other.SelfUserId), other));
        }

        [Fact]
        public async Task FriendApplicationFromAPlayersInfoReachesThem()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            // The info page loads the player's card, which says no application is pending yet.
            Assert.True(UserInfoWindow.ShowUserInfoWindow(other.SelfUserId));
            Assert.True(Until(() => WindowSystem.Current.Find("UserInfoWindow")?.transform
                .Find("root/Scale/infoPage/otherInfo/txtNickName").GetComponent<TMP_Text>().text == "guest_" + other.SelfUserId, other));

            // BtnAdd is pressed only after the card has arrived.
            PlayerHost.Click("BtnAdd");
            PlayerHost.Type("inputTxt", "from your card");
            PlayerHost.Click("OnSendClick");
            Assert.True(Until(() => other.Ctx.Friends.GetMgrRequests().requestNum == 1, other));
        }

        [Fact]
        public async Task FriendApplicationRefusedThenAFriendRemoved()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            // The other player applies; the client's requests page must list them.
            FriendMsgLayer.SendFriendOp(other.Ctx, Chat_EFriendOperationMsgType.Apply, Me);
            PlayerHost.Click("BtnFriend");
            PlayerHost.Click("toggleRequests");
            Assert.True(Until(() => Rows("pageRequests/requestsOsa").Contains("guest_" + other.SelfUserId), other));

            PlayerHost.Click("BtnReject");
            // Rejecting clears the row and makes no friendship.
            Assert.True(Until(() => Rows("pageRequests/requestsOsa").Count == 0, other));
            Assert.False(ChatContext.Current.Friends.GetMgrFriends().IsFriend(other.SelfUserId));

            // The client asks in turn (as the add-friend window's send does), and the other player agrees, then removes it.
            FriendMsgLayer.SendFriendOp(ChatContext.Current, Chat_EFriendOperationMsgType.Apply, other.SelfUserId);
            Assert.True(Until(() => other.Ctx.Friends.GetMgrRequests().requestNum == 1, other));
            FriendMsgLayer.SendFriendOp(other.Ctx, Chat_EFriendOperationMsgType.Agree, Me);
            PlayerHost.Click("toggleFriend");
            Assert.True(Until(() => Rows("pageFriends/friendsOsa").Contains("guest_" + other.SelfUserId), other));
            FriendMsgLayer.SendFriendOp(other.Ctx, Chat_EFriendOperationMsgType.Delete, Me);
            Assert.True(Until(() => Rows("pageFriends/friendsOsa").Count == 0, other));
            Assert.False(ChatContext.Current.Friends.GetMgrFriends().IsFriend(other.SelfUserId));
        }

        [Fact]
        public async Task FriendGiftGivenIsClaimed()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            MakeFriends(other);
            PlayerHost.Click("BtnFriend");
            // This is the one friend made above.
            Assert.True(Until(() => Rows("pageFriends/friendsOsa").Count == 1, other));

            // Friend gifts are off in this client: the row hides its give buttons, so the gift is sent as BtnPresent would.
            Assert.False(PlayerHost.Click("BtnPresent"));
            FriendMsgLayer.SendGivePresent(other.SelfUserId);
            // The client's view of the friend must mark the gift as given (canGiveGift false).
            Assert.True(Until(() => other.Ctx.Friends.GetMgrPresents().presentNum == 1
                && ChatContext.Current.Players.GetInfo(other.SelfUserId).friend.canGiveGift == false, other));

            // The balance is read from the backend before the claim, to check that the gift's gold
            // was added there and not just shown.
            long gold = s.Backend.BalancesOf(other.SelfUserId).Gold;
            FriendMsgLayer.SendClaimAllPresents(other.Ctx);
            Assert.True(Until(() => other.Ctx.Friends.GetMgrPresents().claimedNum == 1, other));
            Assert.Equal(0, other.Ctx.Friends.GetMgrPresents().presentNum);
            long gift = other.Ctx.Friends.GetConfig().GetVipConfig().perPresentGoldNum;
            // ShowGoldAward must have run once, with perPresentGoldNum from the VIP config.
            Assert.Equal(new[] { gift }, other.Awards);
            Assert.Equal(gold + gift, s.Backend.BalancesOf(other.SelfUserId).Gold);
        }

        [Fact]
        public async Task ForbiddenFriendsMessagesAreNotShown()
        {
            await using var s = await StandIn.StartAsync();
            var other = EnterLobbyWithAnother(s);
            MakeFriends(other);
            Say(other, "before");
            Assert.True(OpenChat());
            Assert.True(Until(() => Shown("worldPage").Contains("before"), other));

            PlayerHost.Click("OnAvatarClick");
            PlayerHost.Click("OnMuteClick");
            PlayerHost.Click("BtnConfirm");
            // The mute is confirmed before any later message is sent.
            Assert.True(Until(() => ChatContext.Current.Friends.GetMgrBans().IsBanPlayer(other.SelfUserId), other));

            // Both the whisper and the world message are sent after the ban, and both must stay
            // hidden.
            Whisper(other, Me, "secret");
            Say(other, "after");
            // A hidden message gives nothing to wait for. A third player's "marker", sent after
            // "after", shows that the client has caught up.
            var third = new Player(s);
            Assert.True(Until(() => third.Ctx.Socket.IsOpenChat(), third, other));
            Say(third, "marker");
            Assert.True(Until(() => Shown("worldPage").Contains("marker"), other, third));
            Assert.DoesNotContain("after", Shown("worldPage"));
            Assert.Empty(ChatContext.Current.ChatData.GetPrivateData().GetPrivateChatList(other.SelfUserId));
        }

        [Fact]
        public async Task OpenRedPacketsComeWithTheHistory()
        {
            await using var s = await StandIn.StartAsync();
            var sender = new Player(s);
            Assert.True(Until(() => sender.Ctx.Socket.IsOpenChat(), sender));
            // The red packet is opened before the client logs in, so it can only come with the
            // history.
            string id = s.Chat.OpenRedpack(sender.SelfUserId, "lucky");

            Assert.True(Client.EnterLobbyAsGuest(s));
            if (Client.RunUntil(() => PlayerHost.FrontWindow == "MailWindow", 3)) PlayerHost.Click("BtnClose");
            Assert.True(Until(() => ChatContext.Current.ChatData.redpackMgr.Notices.Any(n => n.redpackId == id), sender));
            // The name "guest_" is six characters, so the cut to ten keeps only the id's first
            // four digits.
            Assert.True(OpenChat());
            // The strip shows the sender's name cut to ten characters.
            Assert.Equal(("guest_" + sender.SelfUserId).Substring(0, 10), Text("redpackSpin/txtContent"));
        }

        [Fact]
        public async Task AWrongTokenIsRefusedAndNotRetried()
        {
            await using var s = await StandIn.StartAsync();
            // This token was never issued by the server.
            var intruder = new Player(s, token: "M000000000-00000");

            Assert.True(Until(() => intruder.Ctx.Socket.ChatSock.Client.IsAuthorError(), intruder));
            // Time for the reconnect timer, which an auth error stops.
            Until(() => false, intruder);
            // The condition above never holds, so the full 10 s ran. There must be no retry and
            // still a single server session.
            Assert.False(intruder.Ctx.Socket.IsOpenChat());
            Assert.Equal(0, intruder.Ctx.Socket.ChatSock.RetryCount);
            Assert.Single(s.Chat.Chat.Sessions);
        }

        // ---- the two players ----------------------------------------------------------------

        /// <summary>The client's own player.</summary>
        static long Me { get { return CloneApp.Session.UserId; } }

        /// <summary>The client logged in as a guest up to the lobby, its chat up, and another player connected.</summary>
        static Player EnterLobbyWithAnother(StandIn s)
        {
            Assert.True(Client.EnterLobbyAsGuest(s));
            // The new player's mail and the activity the first notice pops on entering the lobby are closed first.
            if (Client.RunUntil(() => PlayerHost.FrontWindow == "MailWindow", 3)) PlayerHost.Click("BtnClose");
            // Each window is closed only if it shows within 3 s; either may not appear.
            if (Client.RunUntil(() => PlayerHost.FrontWindow == "UIBottomActivityWindow", 3)) PlayerHost.Click("BtnClose");
            var other = new Player(s);
            // ChatContext.Current may still be null here, so it is checked first.
            Assert.True(Until(() => ChatContext.Current != null && ChatContext.Current.Socket.IsOpenChat() && other.Ctx.Socket.IsOpenChat(), other));
            return other;
        }

        /// <summary>The other player applies, the client agrees.</summary>
        static void MakeFriends(Player other)
        {
            // The application and the agreement are each awaited before the next step.
            FriendMsgLayer.SendFriendOp(other.Ctx, Chat_EFriendOperationMsgType.Apply, Me);
            Assert.True(Until(() => ChatContext.Current.Friends.GetMgrRequests().requestNum == 1, other));
            FriendMsgLayer.SendFriendOp(ChatContext.Current, Chat_EFriendOperationMsgType.Agree, other.SelfUserId);
            Assert.True(Until(() => other.Ctx.Friends.GetMgrFriends().IsFriend(Me), other));
        }

        static void Say(Player p, string text)
        {
            p.Ctx.ChatData.SetCurWindowChannel(EWindowChatChannel.World);
            Assert.True(p.Ctx.ChatData.SendChatMsg(Chat_EChatMsgType.Word, text));
            // This moves the player's clock a second on, so the next send on the channel is not
            // too soon.
            p.Wait();
        }

        static void Whisper(Player p, long to, string text)
        {
            // The private target is chosen before the channel is switched and the message sent.
            p.Ctx.ChatData.GetPrivateData().StartPrivateChat(to);
            p.Ctx.ChatData.SetCurWindowChannel(EWindowChatChannel.Private);
            Assert.True(p.Ctx.ChatData.SendChatMsg(Chat_EChatMsgType.Word, text));
            p.Wait();
        }

        /// <summary>The lobby's chat strip opens the chat window.</summary>
        static bool OpenChat()
        {
            // The chat window must be in front within 2 s.
            return PlayerHost.Click("OnClickBtn") && Client.RunUntil(() => PlayerHost.FrontWindow == "ChatWindow", 2);
        }

        static string Text(string path)
        {
            return WindowSystem.Current.Find("ChatWindow").transform.Find(path).GetComponent<TMP_Text>().text;
        }

        /// <summary>The texts of the messages a page of the chat window shows.</summary>
        static List<string> Shown(string page)
        {
            WindowHost chat = WindowSystem.Current.Find("ChatWindow");
            // Having no chat window counts as having no messages, so Until keeps waiting rather
            // than throwing.
            if (chat == null) return new List<string>();
            // Only active items count; the false argument leaves out inactive ones.
            return chat.transform.Find(page + "/contentOSA/viewport/content").GetComponentsInChildren<ChatContentItem>(false)
                .Select(i => i.transform.Find("OnContentClick/txtContent").GetComponent<TMP_Text>().text).ToList();
        }

        /// <summary>The names in a list of the friend window.</summary>
        static List<string> Rows(string list)
        {
            WindowHost friends = WindowSystem.Current.Find("UIFriendWindow");
            Transform content = friends != null ? friends.transform.Find("pages/" + list + "/viewport/content") : null;
            // A list on a page not shown counts as empty.
            if (content == null || !content.gameObject.activeInHierarchy) return new List<string>();
            return content.GetComponentsInChildren<TMP_Text>(false).Where(t => t.name == "txtNickName").Select(t => t.text).ToList();
        }

        /// <summary>Runs the client's frames, and the other players' chat, until the condition holds.</summary>
        static bool Until(Func<bool> done, params Player[] others)
        {
            return Client.RunUntil(() =>
            {
                // The other players' chat contexts run only here, one frame's time per client
                // frame. The wait is capped at 10 s.
                foreach (Player p in others) p.Ctx.Tick(PlayerHost.FrameSeconds);
                return done();
            }, 10);
        }

        /// <summary>
        /// Another player: a guest the API server logs in, with the project's core chat (ChatContext,
        /// ChatClient) over the TLS transport with the stand-in's pins.
        /// </summary>
        sealed class Player : IChatHost
        {
            public readonly ChatContext Ctx;
            public readonly List<string> Tips = new List<string>();
            readonly string mHost;
            readonly int mPort;
            long mWaitedMs;

            public Player(StandIn s, string token = null, bool connect = true)
            {
                // This logs in a new guest straight through the backend, not through the client.
                ServerReply login = ServerReply.Parse(s.Backend.Send(new HttpRequest(MockHttpBackend.LoginPath,
                    new Dictionary<string, string> { ["loginType"] = "0", ["createNewAccount"] = "1" })).Body);
                SelfUserId = long.Parse(login.Text("userId"));
                // A given token replaces the one the login returned.
                Token = token ?? login.Text("userToken");
                mHost = s.Backend.ChatServerHost;
                mPort = s.Backend.ChatServerPort;
                // The player's clock is wall time plus the seconds Wait has added.
                Ctx = new ChatContext(this, new TcpChatTransportFactory(ProductionSettings.Parse(s.ClientArgs).Tls), null,
                    () => DateTimeOffset.UtcNow.ToUnixTimeMilliseconds() + mWaitedMs);
                if (connect) Ctx.Socket.TestOpenChat();
            }

            /// <summary>The player lets a second pass on their clock: the chat takes one message a second on a channel.</summary>
            public void Wait() { mWaitedMs += 1000; }

            /// <summary>The gold each claim of friend gifts brought.</summary>
            public readonly List<long> Awards = new List<long>();

            public List<ChatMsgStruct> World() { return Ctx.ChatData.GetWorldData().GetWorldChatList(); }

            public List<string> Private(long with)
            {
                return Ctx.ChatData.GetPrivateData().GetPrivateChatList(with).Select(m => m.chatContent).ToList();
            }

            public long SelfUserId { get; }
            public string Token { get; }
            public int VersionNo => (int)CloneApp.VersionNo;
            public string ChatServerHost => mHost;
            public int ChatServerPort => mPort;
            public void SetChatServerIpPort(string ip, int port) { }
            public void RequestChatIpPort(Action<bool, string, int> done) { done(false, null, 0); }
            public bool IsLoginOrStartUp => false;
            public bool IsLobby => true;
            public bool IsBattle => false;
            public bool IsInGame => false;
            public bool IsWorldChatOpen => true;
            public int VipLevel => 0;
            public long JQ => 0;
            public long GoldScale => 1;
            /// <summary>
            /// This builds a new object on every read.
            /// </summary>
            public PlayerBasicInfo SelfInfo => new PlayerBasicInfo { userId = SelfUserId };
            public double RealtimeSinceStartup => 0;
            public string Translate(string zhKey) => zhKey;
            public string FormatTranslate(string zhKey, params object[] args) => zhKey;
            /// <summary>
            /// Alerts are recorded with the tips.
            /// </summary>
            public void ShowTips(string text) { Tips.Add(text); }
            public void ShowAlert(string text, Action onOk) { Tips.Add(text); }
            public void ShowWindow(string windowName) { }
            public void HideWindow(string windowName) { }
            public bool IsWindowActive(string windowName) => false;
            public void ShowBlockWindow() { }
            public void HideBlockWindow() { }
            public void ShowGoldAward(long jq) { Awards.Add(jq); }
            public void OnSendGoldNotice() { }
            public List<LocalBanPlayerStruct> LoadBans() => new List<LocalBanPlayerStruct>();
            public void SaveBans(List<LocalBanPlayerStruct> bans) { }
            public void Log(string text) { }
            public void LogError(string text) { }
        }
    }
}
