/*
 * Runs the gold, phone-card and diamond gifting actions and the data behind the gifting window.
 * DataCenterGoldGive is a lazily built singleton that owns one requester per action. Each
 * requester's response handler updates local accounts and then raises a result event. The
 * today-history and search managers subscribe to those events to patch their lists. FlushContent
 * then clears their caches and re-queries whichever view is open. Today's history loads in two
 * stages: one request for all of today's records, then paged player-card requests through
 * SequenceIdPager. A search sends two requests in parallel and publishes only after both succeed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Clone.Core.App.Backend;
using Clone.Core.App.GoldGive;
using Clone.Core.Chat;
using Clone.Core.Chat.Data;
using Clone.Core.Chat.Messages;
using Clone.Core.Chat.Wire;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace Clone.Runtime.Windows
{
    /// <summary>
    /// 金币赠送中心：3 个动作 request（giveGold / givePhoneCard / giveDiamond）+ 数据管理器。
    /// 动作结果派发 3 个结果事件。
    /// </summary>
    public sealed class DataCenterGoldGive
    {
        /// <summary>
        /// Built on first Get and dropped by ResetStatics, so every caller shares one set of
        /// requesters and event subscriptions.
        /// </summary>
        private static DataCenterGoldGive sInstance;
        public static DataCenterGoldGive Get()
        {
            return sInstance ?? (sInstance = new DataCenterGoldGive());
        }
        /// <summary>
        /// SubsystemRegistration runs when play starts, so each session builds a new instance
        /// instead of reusing the previous session's one with its old subscribers.
        /// </summary>
        [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.SubsystemRegistration)]
        private static void ResetStatics()
        {
            sInstance = null;
        }

        /// <summary> 结果事件三件套：code / 目标 userId / 金额，open 成员可任意订阅。 </summary>
        public readonly LuaEvent<int/* code */, long/* userId */, long/* JQNum */> onGiveGold = new LuaEvent<int, long, long>();
        public readonly LuaEvent<int/* code */, long/* userId */> onGivePhone = new LuaEvent<int, long>();
        public readonly LuaEvent<int/* code */, long/* userId */> onGiveDiamond = new LuaEvent<int, long>();

        /// <summary>
        /// The search and today-history managers take this instance so they can subscribe to the
        /// result events. The plain history manager does not.
        /// </summary>
        public readonly MgrGoldGiveLevel mgrLevel = new MgrGoldGiveLevel();
        public readonly MgrGoldGiveSearchPlayer mgrSearchPlayer;
        public readonly MgrGoldGiveTodayHistory mgrTodayHistory;
        public readonly MgrGoldGiveHistory mgrHistory;

        /// <summary>
        /// The extra values given to Request come back as the args array in onResponse. Gold passes
        /// [userId, JQNum, extraData, sn], phone passes [userId, phoneNum] and diamond passes
        /// [userId, diamondNum, sn], and the handlers index them by these positions.
        /// </summary>
        private readonly GoldGiveRequester mGiveGoldReq = new GoldGiveRequester("赠送金币", 1).SetShowBlock(true);
        private readonly GoldGiveRequester mGivePhoneReq = new GoldGiveRequester("赠送话费券", 1).SetShowBlock(true);
        private readonly GoldGiveRequester mGiveDiamondReq = new GoldGiveRequester("赠送钻石券", 1).SetShowBlock(true);
        private readonly GiveReqIdBook mReqIds = new GiveReqIdBook();

        private DataCenterGoldGive()
        {
            mgrSearchPlayer = new MgrGoldGiveSearchPlayer(this);
            mgrTodayHistory = new MgrGoldGiveTodayHistory(this);
            mgrHistory = new MgrGoldGiveHistory();

            mGiveGoldReq.onResponse += OnGiveGold;
            mGivePhoneReq.onResponse += OnGivePhone;
            mGiveDiamondReq.onResponse += OnGiveDiamond;
        }

        /// <summary>
        /// Fixed per-give unit for phone cards, returned as a constant.
        /// </summary>
        public long GetGivePhoneSingleNum()
        {
            return 10000;
        }

        /// <summary>
        /// Fixed per-give unit for diamonds, returned as a constant.
        /// </summary>
        public long GetGiveDiamondSingleNum()
        {
            return 100;
        }

        /// <summary>
        /// 赠送金币最低额度。没数据则 +inf，所有数值都小于它，等同锁死。
        /// </summary>
        public double SellMinLimit
        {
            // A missing context or a limit of 0 or below yields +infinity, so a check like amount
            // >= SellMinLimit fails for every amount.
            get { return ChatContext.Current != null && ChatContext.Current.sellMinLimit > 0 ? ChatContext.Current.sellMinLimit : double.PositiveInfinity; }
        }

        private static string Num(long v)
        {
            // Invariant culture keeps the digits unlocalized in the query string.
            return v.ToString(CultureInfo.InvariantCulture);
        }

        public void GiveGold(long userId, long JQNum, object extraData = null)
        {
            // In live mode a serial is taken from mReqIds under path, user and amount. It goes
            // both into the query and into the args, so OnGiveGold can settle the same entry.
            string sn = CloneApp.IsLive ? mReqIds.Take("vip/giveGold.do", userId, JQNum) : null;
            mGiveGoldReq.Request("vip/giveGold.do", QueryOf(GiveCalls.GiveGold(userId, JQNum, sn)), userId, JQNum, extraData, sn);
        }

        public void GivePhone(long userId, long phoneNum)
        {
            // The phone gift builds its query directly and carries no serial, so OnGivePhone has
            // nothing to settle.
            mGivePhoneReq.Request("vip/givePhoneCard.do", new Dictionary<string, string>
            {
                ["receiveUserId"] = Num(userId),
                ["giveNum"] = Num(phoneNum),
            }, userId, phoneNum);
        }

        public void GiveDiamond(long userId, long diamondNum)
        {
            string sn = CloneApp.IsLive ? mReqIds.Take("vip/giveDiamond.do", userId, diamondNum) : null;
            mGiveDiamondReq.Request("vip/giveDiamond.do", QueryOf(GiveCalls.GiveDiamond(userId, diamondNum, sn)), userId, diamondNum, sn);
        }

        /// <summary> 把 GiveCalls 构造的请求取出来当查询表。 </summary>
        private static Dictionary<string, string> QueryOf(HttpRequest r)
        {
            // Copies the built request's query pairs. A repeated key keeps its last value.
            Dictionary<string, string> q = new Dictionary<string, string>();
            foreach (KeyValuePair<string, string> kv in r.Query)
                q[kv.Key] = kv.Value;
            return q;
        }

        private void OnGiveGold(int code, JObject info, object[] args)
        {
            // Settling runs before the code check, so the serial is released on success and on
            // failure alike. The last flag is true only when code is 2. args[3] holds the serial
            // because args[2] is extraData.
            mReqIds.Settle("vip/giveGold.do", (long)args[0], (long)args[1], args.Length > 3 ? args[3] as string : null, code == 2);
            ApplyGiveGoldAnswer(code, info, (long)args[0], (long)args[1]);
        }

        /// <summary>
        /// 应答生效序：账面记账 → 今日赠送记账 → runtime notify 通知伙伴。
        /// </summary>
        internal void ApplyGiveGoldAnswer(int code, JObject info, long userId, long jqNum)
        {
            // A non-zero code skips the bookkeeping, the partner notice, the event and the
            // refresh.
            if (code != 0)
                return;
            // Order matters: the live account applies the reply, then today's given total grows by
            // jqNum, then the live account is refreshed from the server.
            if (CloneApp.IsLive)
                LiveAccount.Apply(GiveCalls.AfterGold(LiveAccount.Current(), jqNum, LiveAccount.ReplyOf(info)));
            GoldGiveAccount.AddDayGiveGold(jqNum);
            if (CloneApp.IsLive)
                LiveAccount.RefreshFromServer();
            ChatContext ctx = ChatContext.Current;
            if (ctx != null)
            {
                // The partner is notified over the chat socket only while a ChatContext exists.
                Chat_CS_SendGold_Cmd notice = new Chat_CS_SendGold_Cmd { receive_player_id = (int)userId };
                // redis_key is set only when NoticeKey returns non-null. It gets null data when
                // "data" is absent or not an object.
                string noticeKey = GoldGiveReply.NoticeKey(DataTable(info?["data"]));
                if (noticeKey != null)
                    notice.redis_key = noticeKey;
                ctx.Socket.SendChatMsg(notice);
            }
            // The event fires before FlushContent, so subscribers patch their cached lists before
            // ClearCache wipes them and a fresh query starts.
            onGiveGold.Invoke(code, userId, jqNum);
            FlushContent();
        }

        /// <summary>
        /// JSON data → Dictionary&lt;string, object&gt;（对象摊成字典、null 原样、值取值、其余取串）。
        /// data 非对象时返回 null。
        /// </summary>
        private static Dictionary<string, object> DataTable(JToken data)
        {
            // Anything other than a JSON object, including null, gives null.
            JObject obj = data as JObject;
            if (obj == null)
                return null;
            Dictionary<string, object> t = new Dictionary<string, object>();
            foreach (KeyValuePair<string, JToken> kv in obj)
                t[kv.Key] = kv.Value == null || kv.Value.Type == JTokenType.Null ? null : kv.Value is JValue v ? v.Value : kv.Value.ToString();
            return t;
        }

        private void OnGivePhone(int code, JObject info, object[] args)
        {
            if (code != 0)
                return;
            long userId = (long)args[0];
            // The bag's phone-card count drops by the amount given, which is args[1].
            BagWindowData.DecPhoneCardNum((long)args[1], true);
            onGivePhone.Invoke(code, userId);
            FlushContent();
        }

        private void OnGiveDiamond(int code, JObject info, object[] args)
        {
            // The serial is args[2] here, because the diamond request passes no extraData.
            mReqIds.Settle("vip/giveDiamond.do", (long)args[0], (long)args[1], args.Length > 2 ? args[2] as string : null, code == 2);
            if (code != 0)
                return;
            long userId = (long)args[0];
            if (CloneApp.IsLive)
            {
                // Live mode only: the reply is applied to the current account, then the account is
                // reloaded from the server.
                LiveAccount.Apply(GiveCalls.AfterDiamond(LiveAccount.Current(), (long)args[1], LiveAccount.ReplyOf(info)));
                LiveAccount.RefreshFromServer();
            }
            onGiveDiamond.Invoke(code, userId);
            FlushContent();
        }

        /// <summary>
        /// Clears only the today-history and search caches. The level and full-history managers
        /// keep their state.
        /// </summary>
        public void ClearCache()
        {
            mgrTodayHistory.ClearCache();
            mgrSearchPlayer.ClearCache();
        }

        public void FlushContent()
        {
            ClearCache();
            // With no gift window open, only the caches are cleared.
            UIGoldGiveWindow top = UIGoldGiveWindow.Current;
            if (top == null)
                return;
            // 在 searchview 且查询OK, 强制查询当前搜索id, 否则, 则查投递情况
            if (top.Content != null
                && top.Content.IsSearchView()
                && top.Top != null)
            {
                // A search view without a search id falls through to the today-history query.
                long? searchId = top.Top.GetSearchId();
                if (searchId.HasValue)
                {
                    // ReqSearch itself refuses while a search is still in flight, so this refresh
                    // can be dropped.
                    mgrSearchPlayer.ReqSearch(searchId.Value);
                    return;
                }
            }
            mgrTodayHistory.Req();
        }

        /// <summary>
        /// 由名片 JSON 生成玩家基础信息。
        /// </summary>
        public static PlayerBasicInfo BasicInfoOfCard(JToken card)
        {
            // A null card or a missing userId yields 0.
            long userId = (long?)card?["userId"] ?? 0;
            // 先喂 cache, 再读; 仅 ChatContext 已起才能喂, 否则按名片字段构造。
            if (ChatContext.Current != null)
            {
                // Feeding the card first means the player cache can answer the lookup that
                // follows. Its entry wins over the card fields.
                UserInfoChatBridge.FeedCard(card as JObject);
                PlayerBasicInfo hit = ChatContext.Current.Players.GetInfo(userId);
                if (hit != null)
                    return hit;
            }
            // Fallback when there is no context or no cache hit. A null card gives userId 0 and
            // null for the other fields.
            return new PlayerBasicInfo
            {
                userId = userId,
                nickName = (string)card?["userName"],
                avatarUrl = (string)card?["iconUrl"],
                avatarFrameId = (int?)card?["headFrameId"],
                gender = (int?)card?["sexType"],
            };
        }
    }

    public sealed class MgrGoldGiveLevel
    {
        public long GetTotalJQForGive()
        {
            return GoldGiveAccount.Instance.TotalJQForGive;
        }

        public int CalcGetGiveJQExps(out long left)
        {
            // The level and the remainder both come from the VIP config and the total amount given
            // so far.
            GoldGiveLimits.CalcGiveLevel(DataCenterVip.Config, GetTotalJQForGive(), out int level, out left);
            return level;
        }

        public int CalcLevel()
        {
            return CalcGetGiveJQExps(out long _);
        }
    }

    public sealed class MgrGoldGiveHistory
    {
        /// <summary>
        /// onGet only ever fires with true. A failed reply raises nothing.
        /// </summary>
        public readonly GoldGiveRequester req = new GoldGiveRequester("获取全部金币赠送记录", 1);
        public readonly LuaEvent<bool/* ok */, List<GoldGiveHistoryInfo>> onGet = new LuaEvent<bool, List<GoldGiveHistoryInfo>>();

        public MgrGoldGiveHistory()
        {
            req.onResponse += OnGet;
        }

        public void Pull()
        {
            req.Request("vip/getAllGiveHistory.do", null);
        }

        private void OnGet(int code, JObject info, object[] args)
        {
            if (code != 0)
                return;
            // If data is missing or not an array, the event carries an empty list.
            onGet.Invoke(true, ParseRows(info?["data"] as JArray));
        }

        // 摘行函数. 赠送记录. 上游: data.
        public static List<GoldGiveHistoryInfo> ParseRows(JArray data)
        {
            List<GoldGiveHistoryInfo> list = new List<GoldGiveHistoryInfo>();
            if (data == null)
                return list;
            foreach (JToken item in data)
            {
                list.Add(new GoldGiveHistoryInfo
                {
                    id = (long?)item["id"] ?? 0,
                    receiveUserId = (long?)item["receiveUserId"] ?? 0,
                    receiveUserName = (string)item["receiveUserName"],
                    JQNum = (long?)item["JQNum"] ?? 0,
                    propId = (int?)item["propId"] ?? 0,
                    createDate = (string)item["createDate"],
                });
            }
            return list;
        }
    }

    public sealed class MgrGoldGiveTodayHistory
    {
        /// <summary>
        /// idsReq fetches every record given today. detailReq fetches player cards one page of ids
        /// at a time.
        /// </summary>
        public readonly GoldGiveRequester idsReq = new GoldGiveRequester("当日赠送过金币的人粗略", 1);
        public readonly GoldGiveRequester detailReq = new GoldGiveRequester("当日赠送过金币的人详情", 1);
        private readonly SequenceIdPager mPager = new SequenceIdPager();
        public readonly LuaEvent<List<GoldGivePlayerInfo>> onDetailInfos = new LuaEvent<List<GoldGivePlayerInfo>>();

        /// <summary>
        /// Set when the id list arrives and cleared by ClearCache. Req uses it to choose between
        /// the id stage and the page stage.
        /// </summary>
        private bool mIsAllIdsOk;
        // 今日全量可赠送对象id集合和id -> infos映射, idsReq请求的结果
        private List<long> mFullIds = new List<long>();
        private Dictionary<long, List<GoldGiveHistoryInfo>> mFullHistoryInfos = new Dictionary<long, List<GoldGiveHistoryInfo>>();
        // 可赠送的玩家详情
        private readonly List<GoldGivePlayerInfo> mDetailInfos = new List<GoldGivePlayerInfo>();

        public MgrGoldGiveTodayHistory(DataCenterGoldGive gg)
        {
            idsReq.onResponse += OnGetIds;
            detailReq.onResponse += OnGetDetails;

            gg.onGiveGold.AddLuaCB(OnGiveGold);
        }

        /// <summary> 每个widget工作于什么状态? 列表上拉是否要多请求一次? 是否要显示hint? </summary>
        public bool HaveNewData()
        {
            return mPager.HaveNewData();
        }

        /// <summary>
        /// The first call fetches ids, and OnGetIds calls back into Req to load page 1. Later calls
        /// load the pager's next page. An empty id list raises an empty list immediately without
        /// any request.
        /// </summary>
        public void Req()
        {
            if (mIsAllIdsOk)
            {
                if (mFullIds.Count == 0)
                {
                    onDetailInfos.Invoke(new List<GoldGivePlayerInfo>());
                    return;
                }
                // 包括是否正在请求同一页
                if (mDetailInfos.Count != 0)
                    ReqDetailPage(mPager.NextPage());
                else
                    ReqDetailPage(1);
                return;
            }
            idsReq.Request("vip/getDayGiveHistory.do", null);
        }

        //必须服务器回执金币赠送后才更新界面UI
        private void OnGiveGold(int code, long userId, long JQNum)
        {
            if (code != 0)
                return;
            // 最近赠送送到最前端(策划规定).
            if (GoldGiveTodayRule.MoveToFront(mDetailInfos, x => x.basicInfo.userId ?? 0, userId, x => x.giveInfo.JQNum = JQNum) == -1)
                return;
            // A copy is sent, so subscribers never hold the live list that later pages append to.
            onDetailInfos.Invoke(new List<GoldGivePlayerInfo>(mDetailInfos));
        }

        private void OnGetIds(int code, JObject info, object[] args)
        {
            if (code != 0)
                return;
            mIsAllIdsOk = true;
            // Parsed rows are split into the ordered id list the pager walks and a map from id to
            // that user's records.
            GoldGiveTodayRule.Group(MgrGoldGiveHistory.ParseRows(info?["data"] as JArray), out mFullIds, out mFullHistoryInfos);
            mPager.SetIds(mFullIds);
            Req();
        }

        private void ReqDetailPage(int pageIndex)
        {
            // Page numbers of 0 or below are ignored.
            if (pageIndex <= 0)
                return;
            // 已在请求则停.
            List<long> ids = mPager.BeginPage(pageIndex, out int requestingPage);
            // When BeginPage returns null nothing is sent. requestingPage rides along as args[0]
            // so the reply can report its page.
            if (ids == null)
                return;
            JArray friendIds = new JArray();
            foreach (long id in ids)
                friendIds.Add(id);
            // 让服务器返回可查看的对象
            detailReq.Request("friend/searchFriend.do", new Dictionary<string, string>
            {
                ["friendUserIds"] = friendIds.ToString(Newtonsoft.Json.Formatting.None),
            }, requestingPage);
        }

        private void OnGetDetails(int code, JObject info, object[] args)
        {
            int requestPage = (int)args[0];
            if (code != 0)
            {
                // The pager is told which page failed or succeeded, so it can track what to
                // request next.
                mPager.PageFailed(requestPage);
                return;
            }
            mPager.PageOk(requestPage);
            foreach (JToken card in info?["data"] as JArray ?? new JArray())
            {
                long userId = (long?)card["userId"] ?? 0;
                // 一个PlayerInfo对应多个giveinfo
                if (!mFullHistoryInfos.TryGetValue(userId, out List<GoldGiveHistoryInfo> giveInfos))
                    continue;
                foreach (GoldGiveHistoryInfo giveInfo in giveInfos)
                    mDetailInfos.Add(new GoldGivePlayerInfo
                    {
                        basicInfo = DataCenterGoldGive.BasicInfoOfCard(card),
                        giveInfo = giveInfo,
                    });
            }
            onDetailInfos.Invoke(new List<GoldGivePlayerInfo>(mDetailInfos));
        }

        public void ClearCache()
        {
            // Returns to the id stage, so the next Req starts again from the full record list.
            mFullIds = new List<long>();
            mDetailInfos.Clear();
            mFullHistoryInfos = new Dictionary<long, List<GoldGiveHistoryInfo>>();
            mIsAllIdsOk = false;
            idsReq.Upgrade();
            detailReq.Upgrade();
            mPager.Reset();
        }
    }

    public sealed class MgrGoldGiveSearchPlayer
    {
        /// <summary>
        /// One flag per half of a search. Each is set by its own reply and both are cleared after
        /// publishing.
        /// </summary>
        private bool mReqBaseInfoOK;
        private bool mReqJQNumOK;
        private long mSearchId;
        /// <summary>
        /// Slot 0 is the gold row. Phone and diamond rows are appended only when the server reports
        /// them.
        /// </summary>
        private List<GoldGivePlayerInfo> mGgInfos;
        public readonly GoldGiveRequester reqBaseInfo = new GoldGiveRequester("搜索赠送金币玩家", 1);
        public readonly GoldGiveRequester reqJQNum = new GoldGiveRequester("获取指定用户的最新一次赠送金额", 1);
        public readonly LuaEvent<List<GoldGivePlayerInfo>, bool/* ok */> onSearchInfo = new LuaEvent<List<GoldGivePlayerInfo>, bool>();

        public MgrGoldGiveSearchPlayer(DataCenterGoldGive gg)
        {
            reqBaseInfo.onResponse += OnReqBaseInfo;
            reqJQNum.onResponse += OnReqJQNum;
            ResetGpInfo();

            gg.onGiveGold.AddLuaCB(OnGiveGold);
            gg.onGivePhone.AddLuaCB(OnGivePhone);
        }

        public void ReqSearch(long id)
        {
            // Either half still in flight blocks a new search, whatever the id.
            if (reqBaseInfo.GetRequestingNum() > 0 || reqJQNum.GetRequestingNum() > 0)
            {
                CloneApp.Note("金币赠送搜索正在请求中, 拦截");
                return;
            }
            // A search for another id starts over: nothing of the earlier id's halves is kept.
            if (id != mSearchId)
                ClearCache();
            mSearchId = id;
            // The block window shown here is hidden on either half's failure or on completion in
            // CheckDataOK.
            WindowApi.ShowBlockWindow();
            // Each half is skipped once it has succeeded, so a retry of the same id only re-asks
            // the part still missing.
            if (!mReqBaseInfoOK)
            {
                reqBaseInfo.Request("friend/searchFriend.do", new Dictionary<string, string>
                {
                    ["friendUserIds"] = "[" + id + "]",
                });
            }
            if (!mReqJQNumOK)
            {
                reqJQNum.Request("vip/searchReceiveId.do", new Dictionary<string, string>
                {
                    ["receiveUserId"] = id.ToString(CultureInfo.InvariantCulture),
                });
            }
        }

        private void OnGiveGold(int code, long userId, long JQNum)
        {
            if (code != 0)
                return;
            //在搜索界面赠送，需要赠送的只有金币
            InvokeSearchInfo(userId, JQNum, true);
        }

        private void OnGivePhone(int code, long userId)
        {
            if (code != 0)
                return;
            InvokeSearchInfo(userId, 0, false);
        }

        private void InvokeSearchInfo(long userId, long JQNum, bool isGold)
        {
            // Gold patches slot 0 and phone patches slot 1, only when that slot exists, is filled
            // and belongs to userId. The phone path writes 0 into that row's JQNum.
            int idx = isGold ? 0 : 1;
            GoldGivePlayerInfo subInfo = idx < mGgInfos.Count ? mGgInfos[idx] : null;
            if (subInfo != null
                && subInfo.basicInfo != null
                && subInfo.giveInfo != null
                && subInfo.basicInfo.userId == userId)
            {
                subInfo.giveInfo.JQNum = JQNum;
                onSearchInfo.Invoke(mGgInfos, true);
            }
        }

        private void OnReqBaseInfo(int code, JObject info, object[] args)
        {
            // On failure the other requester is also upgraded and subscribers get (null, false).
            // The succeeded flag of the other half stays as it was.
            mReqBaseInfoOK = (code == 0);
            if (!mReqBaseInfoOK)
            {
                WindowApi.HideBlockWindow();
                reqJQNum.Upgrade();
                onSearchInfo.Invoke(null, false);
                return;
            }
            JArray arr = info?["data"] as JArray;
            // Only the first card is used. An empty or missing array builds info from a null card,
            // giving userId 0.
            PlayerBasicInfo basicInfo = DataCenterGoldGive.BasicInfoOfCard(arr?.Count > 0 ? info["data"][0] : null);
            // All entries are updated because, if the amount reply came first, SetGiveInfo may
            // already have added phone and diamond rows.
            foreach (GoldGivePlayerInfo ggInfo in mGgInfos)
                ggInfo.basicInfo = basicInfo;
            CheckDataOK();
        }

        private void OnReqJQNum(int code, JObject info, object[] args)
        {
            mReqJQNumOK = (code == 0);
            if (!mReqJQNumOK)
            {
                WindowApi.HideBlockWindow();
                reqBaseInfo.Upgrade();
                onSearchInfo.Invoke(null, false);
                return;
            }
            JToken data = info?["data"];
            // A missing gold amount becomes 0. Missing phone or diamond amounts become -1, which
            // SetGiveInfo reads as "no row".
            SetGiveInfo((long?)data?["lastGiveJQ"] ?? 0, (long?)data?["lastGivePhoneCard"] ?? -1, (long?)data?["lastGiveDiamond"] ?? -1);
            CheckDataOK();
        }

        private void SetGiveInfo(long lastGiveJQ, long lastGivePhone, long lastGiveDiamond)
        {
            // Added rows copy slot 0's basicInfo, which is null if the base-info reply has not
            // arrived yet. OnReqBaseInfo then fills every row.
            PlayerBasicInfo basicInfo = mGgInfos[0].basicInfo;
            mGgInfos[0].giveInfo = new GoldGiveHistoryInfo
            {
                JQNum = lastGiveJQ,
                propId = 0,
            };
            // Rows are tagged by propId: 0 for gold, 7000 for phone card and 1 for diamond.
            if (lastGivePhone != -1)
            {
                mGgInfos.Add(new GoldGivePlayerInfo
                {
                    basicInfo = basicInfo,
                    giveInfo = new GoldGiveHistoryInfo
                    {
                        JQNum = lastGivePhone,
                        propId = 7000,
                    },
                });
            }
            if (lastGiveDiamond != -1)
            {
                mGgInfos.Add(new GoldGivePlayerInfo
                {
                    basicInfo = basicInfo,
                    giveInfo = new GoldGiveHistoryInfo
                    {
                        JQNum = lastGiveDiamond,
                        propId = 1,
                    },
                });
            }
        }

        private void CheckDataOK()
        {
            // Publishes only when both halves have succeeded, whichever reply lands last.
            if (!mReqBaseInfoOK || !mReqJQNumOK)
                return;
            WindowApi.HideBlockWindow();
            List<GoldGivePlayerInfo> result = mGgInfos;
            // The old list is handed out and a new one takes its place, so the next search cannot
            // change what subscribers received.
            ResetGpInfo(); // 该重置操作不影响调用者刷新UI
            onSearchInfo.Invoke(result, false);
            // Both flags are cleared after publishing, so a repeat of the same id asks both halves
            // again.
            mReqBaseInfoOK = false;
            mReqJQNumOK = false;
        }

        public void ClearCache()
        {
            reqBaseInfo.Upgrade();
            reqJQNum.Upgrade();
            mReqBaseInfoOK = false;
            mReqJQNumOK = false;
            ResetGpInfo();
        }

        private void ResetGpInfo()
        {
            // Always starts with one empty entry, so slot 0 exists for the gold row and for
            // SetGiveInfo.
            mGgInfos = new List<GoldGivePlayerInfo> { new GoldGivePlayerInfo() };
        }
    }
}
