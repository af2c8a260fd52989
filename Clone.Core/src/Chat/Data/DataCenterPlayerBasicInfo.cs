/*
 * Keeps one profile record per user id and fills it from several kinds of server payloads.
 * PlayerBasicInfo holds the profile fields and nested friend, application and chat records, and
 * derives a masked display name from the nickname. DataCenterPlayerBasicInfo owns the dictionary
 * of records: GetInfo reads it and falls back to the host's own record, GetOrCreateInfo adds blank
 * entries, and the UpdateInfo4* methods write chat, friend, application and card payloads into the
 * shared instances. Updates for the local user return the host's SelfInfo without writing
 * anything. Updates that go through UpdateChatBasicInfo or UpdateInfo4CardData raise
 * onUpdateFromInterface with the user id.
 */
using System;
using System.Collections.Generic;

namespace Clone.Core.Chat.Data
{
    /// <summary>
    /// Mutable profile shared by reference between the cache and every caller. A null field means
    /// the value has not arrived yet, and non-forced chat updates only fill those fields.
    /// </summary>
    public sealed class PlayerBasicInfo
    {
        
        public long? userId = null;
        public string nickName = null;
        public int? gender = null;
        public long? JQ = null;
        public int? level = null;
        public long? exp = null;
        public string avatarUrl = null;
        public int? avatarFrameId = null;
        public int? chatFrameId = null;
        public long? diamond = null;
        /// <summary>
        /// Starts at 0 rather than null, and UpdateChatBasicInfo treats 0 the same as null, so a
        /// non-forced chat update still fills it.
        /// </summary>
        public long? vipExp = 0;
        public int? partnerFlag = null;
        public int? serviceFlag = null;
        public bool partner = false;
        public string personalHomePage = null;
        public string realName = null;
        public string declaration = null;
        /// <summary>
        /// Masked form of nickName, built by SetSecretNameByName.
        /// </summary>
        public string secretName = null;
        /// <summary>
        /// <para>VIP等级</para>
        /// </summary>
        public int? vipLevel = null;
        public long? playVipExp = null;
        /// <summary>
        /// UpdateChatBasicInfo treats 0 as "not set".
        /// </summary>
        public int matchRankGrade = 0;
        /// <summary>
        /// Changed only by SetPrivacy with a non-null code, so a payload that lacks the switch
        /// keeps the previous value.
        /// </summary>
        public int privacyCode = 0;
        
        /// <summary>
        /// These are readonly and mutated in place, so any reference to a sub-record held elsewhere
        /// stays current after updates.
        /// </summary>
        public readonly FriendInfo friend = new FriendInfo();
        public readonly ApplyInfo apply = new ApplyInfo();
        public readonly ChatInfo chatInfo = new ChatInfo();

        /// <summary>
        /// Keeps secretName in step with the new name. Assigning nickName directly leaves the old
        /// mask in place.
        /// </summary>
        public void SetNickName(string name)
        {
            nickName = name;
            SetSecretNameByName(name);
        }

        /// <summary>
        /// A null code is ignored, so a payload that omits the field does not reset the stored
        /// setting.
        /// </summary>
        public void SetPrivacy(int? code)
        {
            if (code == null)
            {
                return;
            }
            privacyCode = code.Value;
        }

        /// <summary>
        /// A null value is ignored and the previous grade is kept.
        /// </summary>
        public void SetRankMatchGrade(int? value)
        {
            if (value == null)
            {
                return;
            }
            matchRankGrade = value.Value;
        }
        
        /// <summary>
        /// Masks the name to its first and last Unicode code point with three stars between them,
        /// e.g. "Alice" becomes "A***e". Surrogate pairs are kept whole, so characters outside the
        /// BMP are not split. A null name leaves secretName unchanged.
        /// </summary>
        public void SetSecretNameByName(string name)
        {
            if (name == null)
            {
                return;
            }
            var cList = new List<int>();
            // Converts UTF-16 units to code points. When a high surrogate has a following unit,
            // the two are combined and i skips the second unit. Any other unit, including a
            // trailing lone high surrogate, is added as its own value.
            for (var i = 0; i < name.Length; i++)
            {
                if (char.IsHighSurrogate(name[i]) && i + 1 < name.Length)
                {
                    cList.Add(char.ConvertToUtf32(name[i], name[i + 1]));
                    i++;
                }
                else
                {
                    cList.Add(name[i]);
                }
            }
            // An empty or single-code-point name gets a fixed five-star mask, so no part of the
            // name is shown.
            if (cList.Count < 2)
            {
                secretName = "*****";
                return;
            }

            secretName = char.ConvertFromUtf32((int)cList[0]) + "***" + (char.ConvertFromUtf32((int)cList[cList.Count - 1]));
        }

        public void SetVipExp(long? v)
        {
            vipExp = v;
        }
        
        public void SetVipLevel(int? v)
        {
            vipLevel = v;
        }
        
        public void SetPlayVipExp(long? v)
        {
            playVipExp = v;
        }

        /// <summary>
        /// lastOnlineTimeUpdateTime holds the host realtime at which lastOnlineTime was written.
        /// canAdd starts true and is cleared by card data that reports a pending application.
        /// </summary>
        public sealed class FriendInfo
        {
            public bool? canGiveGift = null;
            public bool? isOnline = null;
            public long? lastOnlineTime = null;
            public double? lastOnlineTimeUpdateTime = null;
            public bool canAdd = true;
        }

        /// <summary>
        /// Filled from friend-application payloads by UpdateInfo4FriendApply, and addContent also
        /// by UpdateInfo4Friend.
        /// </summary>
        public sealed class ApplyInfo
        {
            public string addContent = null;
            public long? applyTime = null;
            public int? addSource = null;
        }

        public sealed class ChatInfo
        {
            public bool hasHistory = true;
            public bool hasUnread = false;
            public long? sendChatTime = null;
        }
    }

    /// <summary>
    /// Cache and update entry point for player profiles, keyed by user id.
    /// </summary>
    public sealed class DataCenterPlayerBasicInfo
    {
        /// <summary>
        /// Card payload that UpdateInfo4CardData copies field by field. A partnerValue of 1 sets
        /// partner, and an applyState of true clears friend.canAdd.
        /// </summary>
        public sealed class PlayerCardData
        {
            public long userId;
            public int? headFrameId;
            public string iconUrl;
            public string userName;
            public int? sexType;
            public long? JQ;
            public int? partnerFlag;
            public int partnerValue;
            public string personalHomePage;
            public int? serviceFlag;
            public string realName;
            public string declaration;
            public long? vipExp;
            public int? vipLevel;
            public int? privacySwitch = null;
            public long? exp = null;
            public int? matchRankLevel = null;
            public long? playVipExp = null;
            public bool? online = null;
            public bool applyState = false;
        }
        
        private readonly ChatContext mCtx;
        /// <summary>
        /// Holds one instance per user id, and every lookup returns that same object.
        /// </summary>
        private readonly Dictionary<long, PlayerBasicInfo> mPlayerInfoDic = new Dictionary<long, PlayerBasicInfo>();
        /// <summary>
        /// Raised with the user id after profile fields are written.
        /// </summary>
        public readonly LuaEvent<long> onUpdateFromInterface = new LuaEvent<long>();

        public DataCenterPlayerBasicInfo(ChatContext ctx)
        {
            mCtx = ctx;
        }

        private bool IsSelf(long userId)
        {
            return userId == mCtx.Host.SelfUserId;
        }

        /// <summary>
        /// Returns the cached record, or null for an unknown id. For the local user with no cache
        /// entry, it takes the host's SelfInfo and caches it if non-null, so later lookups hit the
        /// dictionary. Unknown ids of other users create nothing.
        /// </summary>
        public PlayerBasicInfo GetInfo(long userId)
        {
            if (!mPlayerInfoDic.TryGetValue(userId, out var info) && IsSelf(userId))
            {
                info = mCtx.Host.SelfInfo;
                if (info != null)
                {
                    mPlayerInfoDic[userId] = info;
                }
            }
            return info;
        }

        /// <summary>
        /// isCreate is true when the id had no entry. A new record has only userId set, and every
        /// other field is left at its default.
        /// </summary>
        public PlayerBasicInfo GetOrCreateInfo(long userId, out bool isCreate)
        {
            isCreate = !mPlayerInfoDic.TryGetValue(userId, out var info);
            if (info == null)
            {
                info = new PlayerBasicInfo { userId = userId };
                mPlayerInfoDic[userId] = info;
            }

            return info;
        }

        public PlayerBasicInfo SetHasUnread(long userId, bool bRead)
        {
            var info = GetInfo(userId);
            info.chatInfo.hasUnread = bRead;
            return info;
        }

        public bool GetHasUnread(long userId)
        {
            var info = GetInfo(userId);
            return info != null && info.chatInfo.hasUnread;
        }

        public void SetHasHistory(long userId, bool bHas)
        {
            var info = GetInfo(userId);
            if (info != null)
            {
                info.chatInfo.hasHistory = bHas;
            }
        }

        public bool GetHasHistory(long userId)
        {
            var info = GetInfo(userId);
            return info != null && info.chatInfo.hasHistory;
        }

        /// <summary>
        /// Returns null for a non-positive user id or an agent_id of 0, and SelfInfo for the local
        /// user. force is true when the record was just created or the message is live. For
        /// example, a cached nickname "A" survives a history message carrying "B", but a live
        /// message replaces it with "B".
        /// </summary>
        public PlayerBasicInfo UpdateInfo4Chat(Messages.Chat_PlayerInfo p, int channel = 0, bool isHistory = false)
        {
            var userId = p.user_id;
            if (userId <= 0 || p.agent_id == 0)
            {
                return null;
            }

            if (IsSelf(userId))
            {
                return mCtx.Host.SelfInfo;
            }

            var info = GetOrCreateInfo(userId, out var isCreate);
            UpdateChatBasicInfo(info, p, isCreate || !isHistory);

            // Same instance as info, read back from the dictionary.
            return mPlayerInfoDic[userId];
        }
        
        /// <summary>
        /// With force, each basic field is overwritten. Without it, a field is filled only while
        /// null, so a history message only fills gaps. The privacy switch and vipLevel are taken
        /// from every payload. vipExp and matchRankGrade are also refilled when 0.
        /// </summary>
        public void UpdateChatBasicInfo(PlayerBasicInfo info, Messages.Chat_PlayerInfo p, bool force)
        {
            info.userId = force || (info.userId == null) ? p.user_id : info.userId;
            info.avatarUrl = (force || info.avatarUrl == null) ? p.avatar_url : info.avatarUrl;
            info.nickName = (force || info.nickName == null) ? p.nick_name : info.nickName;
            info.level = (force || info.level == null) ? p.level : info.level;
            info.avatarFrameId = (force || info.avatarFrameId == null) ? p.head_frame_id : info.avatarFrameId;
            info.chatFrameId = (force || info.chatFrameId == null) ? p.chat_frame_id : info.chatFrameId;
            info.gender = (force || info.gender == null) ? p.sex_type : info.gender;
            info.JQ = (force || info.JQ == null) ? p.JQ : info.JQ;
            info.SetPrivacy(p.privacy_switch);
            info.diamond = (force || info.diamond == null) ? p.diamond : info.diamond;
            info.partnerFlag = (force || info.partnerFlag == null) ? p.partner_flag : info.partnerFlag;
            if (force || info.vipExp == null || info.vipExp == 0)
            {
                info.SetVipExp(p.vip_exp);
            }
            // Replaced on every call regardless of force, including with null.
            info.SetVipLevel(p.vip_level);
            if (force || info.playVipExp == null)
            {
                info.SetPlayVipExp(p.play_vip_exp);
            }
            if (force || info.matchRankGrade == 0)
            {
                info.SetRankMatchGrade(p.match_rank_level);
            }
            // Runs after nickName is settled, so the mask matches the nickname that was kept.
            if (force || info.secretName == null)
            {
                info.SetSecretNameByName(info.nickName);
            }

            // A record whose userId is null raises the event with 0.
            onUpdateFromInterface.Invoke(info.userId.GetValueOrDefault());
        }

        /// <summary>
        /// Overwrites the basic fields with force, then the friend status. A giftState of 0 means a
        /// gift can be given, and null leaves canGiveGift as it was. An online_state of 1 means
        /// online. A null addContent keeps the stored application text.
        /// </summary>
        public PlayerBasicInfo UpdateInfo4Friend(Messages.Chat_PlayerInfo frd, string addContent = null, int? giftState = null)
        {
            var userId = frd.user_id;
            if (IsSelf(userId))
            {
                return mCtx.Host.SelfInfo;
            }

            var info = GetOrCreateInfo(userId, out var _);
            
            UpdateChatBasicInfo(info, frd, true);
            
            var objInfo = info.friend;
            if (giftState != null)
            {
                objInfo.canGiveGift = giftState == 0;
            }
            
            objInfo.isOnline = frd.online_state == 1;
            objInfo.lastOnlineTime = frd.last_online_time;
            // Stamps the time at which lastOnlineTime was recorded.
            objInfo.lastOnlineTimeUpdateTime = mCtx.Host.RealtimeSinceStartup;

            info.apply.addContent = addContent ?? info.apply.addContent;
            
            return info;
        }

        /// <summary>
        /// Basic fields come from the nested player_info with force. The application time, source
        /// and content are then overwritten unconditionally.
        /// </summary>
        public PlayerBasicInfo UpdateInfo4FriendApply(Messages.Chat_ApplyPlayerInfo apply)
        {
            var userId = apply.user_id;
            if (IsSelf(userId))
            {
                return mCtx.Host.SelfInfo;
            }

            var info = GetOrCreateInfo(userId, out _);
            
            UpdateChatBasicInfo(info, apply.player_info, true);

            info.apply.applyTime = apply.apply_time;
            info.apply.addSource = (int)apply.add_source;
            info.apply.addContent = apply.add_content;
            
            return info;
        }
        /// <summary>
        /// Overwrites every mapped field, nulls included, except privacy and rank grade, whose
        /// setters ignore null. For the local user it returns SelfInfo and raises no event.
        /// </summary>
        public PlayerBasicInfo UpdateInfo4CardData(PlayerCardData c)
        {
            if (IsSelf(c.userId))
            {
                return mCtx.Host.SelfInfo;
            }

            var info = GetOrCreateInfo(c.userId, out _);

            info.avatarFrameId = c.headFrameId;
            info.avatarUrl = c.iconUrl;
            info.userId = c.userId;
            info.nickName = c.userName;
            info.gender = c.sexType;
            info.JQ = c.JQ;
            info.partnerFlag = c.partnerFlag;
            info.partner = c.partnerValue == 1;
            info.personalHomePage = c.personalHomePage;
            info.serviceFlag = c.serviceFlag;
            info.realName = c.realName;
            info.declaration = c.declaration;
            info.SetVipExp(c.vipExp);
            info.SetVipLevel(c.vipLevel);
            info.SetPrivacy(c.privacySwitch);
            info.exp = c.exp;
            info.SetRankMatchGrade(c.matchRankLevel);
            // Recomputed after nickName is assigned, so the mask follows the card's name.
            info.SetSecretNameByName(info.nickName);
            info.SetPlayVipExp(c.playVipExp);
            info.friend.isOnline = c.online;
            info.friend.canAdd = !c.applyState;

            onUpdateFromInterface.Invoke(c.userId);

            return info;
        }
    }
}
