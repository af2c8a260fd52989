using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Invite;
using Newtonsoft.Json.Linq;

namespace Clone.Runtime.Windows
{
    /// <summary>The invite page's HTTP glue — port of the invite data center
    /// plumbing around Lobby/HallCenter.lua: ReqInviteConfig, ReqListProgress /
    /// ReqListHistory, TryBindInviteData, UIRechargeInviteRewardWindow.SafeShow.
    /// Pager/pool state lives in Clone.Core.App.Invite; this is only the wire.</summary>
    public static class InviteCenter
    {
        static DataCenterInvite sInvite;
        static SessionInfo sSession;

        public const string ProgressPath = "invite/getInviteList.do";
        public const string HistoryPath = "invite/getAllInviteAwardInfo.do";

        /// <summary>The invite data center (HallCenter.GetInviteCenter). Rebuilt
        /// when the session is replaced, and pre-seeded from the session's
        /// canBindInvite / inviteOpen.</summary>
        public static DataCenterInvite Get()
        {
            SessionInfo session = CloneApp.Session;
            // The cache is keyed by reference to the session object; any new session, even one for
            // the same user, rebuilds the data center.
            if (sInvite != null && sSession == session)
                return sInvite;

            sSession = session;
            // The time-zone lambda reads the live session each time it is called, not the one
            // captured here, and falls back to 0 without one.
            sInvite = new DataCenterInvite(CloneApp.Clock, () =>
                CloneApp.Session != null ? CloneApp.Session.TimeZone : 0);
            if (session != null)
            {
                sInvite.SetCanBindInvite(session.CanBindInvite);
                sInvite.SetOpenInvite(session.InviteOpen);
                // With no session the new data center keeps its default bind and open flags and no
                // config request is sent.
                ReqInviteConf(sInvite);
            }
            return sInvite;
        }

        /// <summary>The current data center, or null when none exists yet
        /// (must not create one — Peek callers are passive readers such as the
        /// hall's red dot).</summary>
        public static DataCenterInvite Peek()
        {
            return sInvite != null && sSession == CloneApp.Session ? sInvite : null;
        }

        /// <summary>Drop the cached data center.</summary>
        public static void Reset()
        {
            sInvite = null;
            sSession = null;
        }

        /// <summary>Lobby/HallCenter.lua ReqInviteConfig.</summary>
        public static void ReqInviteConf(DataCenterInvite invite = null)
        {
            invite = invite ?? Get();

            JObject json = CloneApp.Send("config/getInviteConfig.do");
            // A failed call or a missing data object leaves the existing config unchanged.
            if (CloneApp.Ret(json) != 0 || !(json["data"] is JObject data))
                return;

            var awards = new List<InviteAwardConfig>();
            if (data["inviteAward"] is JArray award)
            {
                foreach (JToken item in award)
                {
                    awards.Add(new InviteAwardConfig
                    {
                        AwardId = (int?)item["awardId"] ?? 0,
                        AwardNum = (long?)item["awardNum"] ?? 0,
                        LostAmount = (long?)item["lostAmount"] ?? 0,
                    });
                }
            }

            var bind = new Dictionary<string, long>();
            if (data["bindAward"] is JObject bindAward)
            {
                foreach (KeyValuePair<string, JToken> entry in bindAward)
                    bind[entry.Key] = (long?)entry.Value ?? 0;
            }

            // bindExpires is passed as null when the server omits it.
            invite.Conf.Apply(awards, bind, (long?)data["bindExpires"]);
        }

        // ---- pager-backed list requests (HallCenter ReqListProgress/History) --

        /// <summary>First page of the progress list (records of friends the
        /// player invited). Null/empty list responses are non-fatal — they
        /// count as "no records", they never error the page.</summary>
        public static bool ProgressFirstPage()
        {
            MgrInviteList list = Get().Progress;
            // The && stops Fetch when the pager refuses the page, for example while a request is
            // still running.
            return list.Pager.TryBeginPage(1) && Fetch(list, ProgressPath, 1);
        }

        /// <summary>Next page of the progress list.</summary>
        public static bool ProgressNextPage()
        {
            MgrInviteList list = Get().Progress;
            int page = list.Pager.TryBeginNext();
            // TryBeginNext returns 0 when no next page may be started.
            return page != 0 && Fetch(list, ProgressPath, page);
        }

        /// <summary>First page of the histories list (awards history).</summary>
        public static bool HistoryFirstPage()
        {
            MgrInviteList list = Get().History;
            return list.Pager.TryBeginPage(1) && Fetch(list, HistoryPath, 1);
        }

        /// <summary>Next page of the histories list.</summary>
        public static bool HistoryNextPage()
        {
            MgrInviteList list = Get().History;
            int page = list.Pager.TryBeginNext();
            return page != 0 && Fetch(list, HistoryPath, page);
        }

        static bool Fetch(MgrInviteList list, string path, int page)
        {
            JObject json = CloneApp.Send(path, new Dictionary<string, string>
            {
                ["page"] = page.ToString(CultureInfo.InvariantCulture),
                ["count"] = list.Pager.PerPageCount.ToString(CultureInfo.InvariantCulture),
            });
            if (!HttpResult.Ok(json) || !(json["data"] is JObject data))
                return true; // non-fatal

            var rows = new List<InviteListItem>();
            if (data["list"] is JArray array)
            {
                foreach (JToken item in array)
                {
                    rows.Add(new InviteListItem
                    {
                        CreateDate = (string)item["createDate"] ?? "",
                        FriendLostAmount = (long?)item["friendLostAmount"] ?? 0,
                        FriendUserName = (string)item["friendUserName"] ?? "",
                        FriendUserId = (string)item["friendUserId"] ?? "",
                        AwardIds = (string)item["awardIds"] ?? "",
                        AwardNums = (string)item["awardNums"] ?? "",
                    });
                }
            }
            // A missing total is passed as 0.
            list.ApplyPage(page, (int?)data["total"] ?? 0, rows);
            return true;
        }

        /// <summary>HallCenter.lua TryBindInviteData.</summary>
        public static bool TryBind(long inviteUserId)
        {
            DataCenterInvite invite = Get();
            if (!invite.CanBindInvite())
                return false;

            JObject json = CloneApp.Send("invite/bindInviteData.do", new Dictionary<string, string>
            {
                ["inviteUserId"] = inviteUserId.ToString(CultureInfo.InvariantCulture),
            });
            if (!HttpResult.Ok(json))
                return true;
            // A null data token counts as a rejection even when ret is 0.
            if (CloneApp.Ret(json) == 0 && json["data"] != null
                && json["data"].Type != JTokenType.Null)
            {
                invite.SetBindUserId(inviteUserId);
                // Binding is one-shot: CanBindInvite is cleared so a later TryBind returns false
                // before any request.
                invite.SetCanBindInvite(false);
                SafeShowBindPresentWindow();
            }
            // server rejection keeps the button pressable
            return true;
        }

        // ---- UIRechargeInviteRewardWindow.SafeShow parity (stub) ----

        /// <summary>Port of UIRechargeInviteRewardWindow.lua SafeShow: open the
        /// window only when it is not already active. When the window cannot
        /// be launched, the pending-system toast is shown instead.</summary>
        public static void SafeShowBindPresentWindow()
        {
            WindowSystem windows = WindowSystem.Current;
            // Without a window system nothing is shown, not even the toast.
            if (windows == null || windows.UI.IsActiveWindow("UIBindPresentWindow"))
                return;
            if (!Lobby.WindowLaunchers.Show("UIBindPresentWindow"))
                Toast.NotInCloneYet("076 UIBindPresentWindow");
        }
    }
}
