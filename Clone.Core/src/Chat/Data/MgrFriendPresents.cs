/*
 * Tracks which friends have sent gifts, the pending present count and the number already claimed,
 * and mirrors the claimable count onto the "Present" red dot. Pages are pulled through pager. Page
 * results, pushed gift messages and claim results add or remove sender ids in an ordered list and
 * a matching hash set. onItem reports per-index inserts and removals only while no page request is
 * in flight, and onClaimNum reports the running claim total. OnSessionUp clears the lists and
 * OnSessionDown calls pager.Upgrade.
 */
using System;
using System.Collections.Generic;
using Clone.Core.Chat.Messages;

namespace Clone.Core.Chat.Data
{
    public sealed class MgrFriendPresents
    {
        private readonly ChatContext mCtx;
        public readonly TcpSequencePager pager = new TcpSequencePager();
        public readonly LuaEvent<int, long, bool> onItem = new LuaEvent<int, long, bool>();
        public readonly LuaEvent<int> onClaimNum = new LuaEvent<int>();
        /// <summary>
        /// The list keeps order and the indices sent with onItem. The set gives constant-time
        /// duplicate checks. The two are updated together.
        /// </summary>
        private readonly List<long> mItemIdList = new List<long>();
        private readonly HashSet<long> mItemIdMap = new HashSet<long>();
        /// <summary>
        /// Counter adjusted separately from the list by adds, removals and duplicate page entries.
        /// </summary>
        public int presentNum = 0;
        /// <summary>
        /// Null until the first claim and read as 0 until then. It is increased by OpenPresent.
        /// </summary>
        public int? claimedNum = null;

        public MgrFriendPresents(ChatContext ctx)
        {
            mCtx = ctx;
        }

        public void OnSessionUp()
        {
            mItemIdList.Clear();
            mItemIdMap.Clear();
        }

        public void OnSessionDown()
        {
            pager.Upgrade();
        }

        public void ReqNextPage()
        {
            pager.ReqNextPage(p => FriendMsgLayer.SendPullAllPresent(mCtx, p));
        }

        public void ReqByPage(int pageIndex)
        {
            pager.ReqByPage(p => FriendMsgLayer.SendPullAllPresent(mCtx, p), pageIndex);
        }

        /// <summary>
        /// The pager is told only when the last sub-page arrives (page_index 2 of page_count 3, for
        /// example). If the pager then reports newer data, the next page is requested at once, so
        /// pages chain automatically.
        /// </summary>
        public void OnPullPresentsRst(Chat_SC_PullFriendGift_Rst msg)
        {
            AddRange(msg.data);

            if (msg.data.page_index >= msg.data.page_count - 1)
            {
                pager.Response(msg.page, msg.total, msg.count);
                if (pager.HaveNewData())
                {
                    ReqNextPage();
                }
            }
        }

        /// <summary>
        /// Refreshes the sender's profile before the id is added, so list consumers can read it
        /// through GetInfo.
        /// </summary>
        public void OnGetPresent(Chat_SC_GiveFriendGift_Msg msg)
        {
            mCtx.Players.UpdateInfo4Friend(msg.data);
            AddItem(msg.data.user_id);
        }

        /// <summary>
        /// Removes only the first claimed id and counts a single claim.
        /// </summary>
        public void OnClaimSingleGiftRst(Chat_SC_ClaimSingleGift_Rst msg)
        {
            var idArr = msg.claim_ids.data_array;
            if (idArr.Count > 0)
            {
                RemoveItem((long)idArr[0]);                
            }

            OpenPresent(msg.JQ, 1);
        }

        /// <summary>
        /// Removes each claimed id, and the claim total rises by the number of ids.
        /// </summary>
        public void OnClaimAllPresentRst(Chat_SC_ClaimAllGift_Rst msg)
        {
            var idArr = msg.claim_ids.data_array;
            for (int i = 0, imax = idArr.Count; i < imax; i++)
            {
                RemoveItem((long)idArr[i]);
            }

            OpenPresent(msg.JQ, idArr.Count);
        }

        /// <summary>
        /// Refreshes each sender's profile together with its gift state, then appends ids that are
        /// not yet listed.
        /// </summary>
        private void AddRange(Chat_PlayerInfoPage page)
        {
            foreach (var info in page.data_array)
            {
                if (info == null)
                {
                    return;
                }
                mCtx.Players.UpdateInfo4Friend(info, null, info.gift_state);
                var userId = info.user_id;
                if (mItemIdMap.Contains(userId))
                {
                    presentNum--;
                    RefreshRedDotState();
                    continue;
                }

                mItemIdList.Add(userId);
                mItemIdMap.Add(userId);
            }
        }

        /// <summary>
        /// A repeated sender is removed and added again, so it appears once, at the newest
        /// position. When the VIP cap is exceeded the oldest entry is dropped. For example, with
        /// maxPresentNum 3 and [a,b,c], adding d gives [a,b,c,d] and then [b,c,d].
        /// </summary>
        public void AddItem(long userId)
        {
            if (mItemIdMap.Contains(userId))
            {
                RemoveItem(userId);
                AddItem(userId);
                return;
            }

            presentNum++;
            RefreshRedDotState();
            var index = mItemIdList.Count;
            mItemIdList.Add(userId);
            mItemIdMap.Add(userId);

            if (!pager.IsRequesting())
            {
                onItem.Invoke(index, userId, true);
            }

            var vip = mCtx.Friends.GetConfig().GetVipConfig();
            if (vip != null && mItemIdList.Count > vip.maxPresentNum)
            {
                RemoveItem(mItemIdList[0]);
            }
        }

        /// <summary>
        /// presentNum and the red dot change before the lookup. The index reported by onItem is the
        /// position before removal.
        /// </summary>
        public void RemoveItem(long userId)
        {
            presentNum--;
            RefreshRedDotState();
            var index = mItemIdList.IndexOf(userId);
            if (index == -1)
            {
                return;
            }
            mItemIdList.RemoveAt(index);
            mItemIdMap.Remove(userId);

            if (!pager.IsRequesting())
            {
                onItem.Invoke(index, userId, false);
            }
        }

        /// <summary>
        /// Profiles in list order. An entry is null when GetInfo has no record for that id.
        /// </summary>
        public List<PlayerBasicInfo> GetLuaArr()
        {
            var ret = new List<PlayerBasicInfo>();
            foreach (var uid in mItemIdList)
            {
                ret.Add(mCtx.Players.GetInfo(uid));
            }

            return ret;
        }

        /// <summary>
        /// The target is presentNum when a claim is possible and 0 otherwise. Only the difference
        /// is applied, e.g. cur 2 and presentNum 5 adds 3.
        /// </summary>
        public void RefreshRedDotState()
        {
            var to = TestCanClaim1Present() == null ? presentNum : 0;
            var cur = mCtx.RedDots.GetCount("EFriendTreeNodeType", "Present");
            mCtx.RedDots.ChangeCount("EFriendTreeNodeType", "Present", to - cur);
        }

        /// <summary>
        /// Returns null when one more claim is allowed, otherwise a user-facing refusal message.
        /// Checks run in order: no presents, no VIP config, gold at or above the cap, then the
        /// daily claim cap. For example, with maxClaimPresentNum 5 and claimedNum 5, 6 &gt; 5
        /// refuses.
        /// </summary>
        public string TestCanClaim1Present()
        {
            var jq = mCtx.Host.JQ;
            if (presentNum <= 0)
            {
                return "您还没有收到好友礼物";
            }

            var vip = mCtx.Friends.GetConfig().GetVipConfig();
            if (vip == null)
            {
                return "您还没有收到好友礼物";
            }
            if (jq >= vip.maxGoldNumToOpenPresent)
            {
                return "您当前持有的金币过多，无法领取好友礼物";
            }
            if ((claimedNum ?? 0) + 1 > vip.maxClaimPresentNum)
            {
                return "好友礼物今日领取次数已达上限，请明天再来领";
            }

            return null;
        }

        /// <summary>
        /// Shows the gold award, adds count to the claim total and publishes the total. It logs an
        /// error if the total ends above the VIP cap.
        /// </summary>
        private void OpenPresent(long jq, int count)
        {
            mCtx.Host.ShowGoldAward(jq);
            claimedNum = (claimedNum ?? 0) + count;
            onClaimNum.Invoke(claimedNum.Value);

            var vip = mCtx.Friends.GetConfig().GetVipConfig();
            if (vip != null && claimedNum > vip.maxClaimPresentNum)
            {
                mCtx.Host.LogError("领取礼物次数超过上限了, 已领取:" + claimedNum + ", 最大:" + vip.maxClaimPresentNum);
            }
        }
    }
}
