/*
 * Defines three chat messages and a factory that builds message objects either by numeric id or by
 * class name. Each message class pairs a numeric id and a name string with a static field table.
 * It writes every field under a short key into a JsonObject, reads back only the keys that are
 * present and non-null, and clamps its strings in VerifyLengths. Chat_MessageFactory turns an id
 * or a name into a new, empty instance whose fields ReadFields can then fill.
 */
using System;
using System.Collections.Generic;
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;
using static Clone.Core.Chat.Wire.ChatCodec;

namespace Clone.Core.Chat.Messages
{

/// <summary>
/// Carries one string under key "a". If a key in Fid2Field is renamed, it must also be changed in
/// WriteFields and ReadFields, which use the literal.
/// </summary>
public sealed class Chat_SC_RedpackRemove_Notice : ChatMessage
{
    /// <summary>
    /// Matches the case in Chat_MessageFactory.AllocateMessageById that creates this class.
    /// </summary>
    public const int MsgID = 12329;
    /// <summary>
    /// Returned by GetMsgName, and identical to this class's key in AllClasses.
    /// </summary>
    public const string LuaClass = "Chat_SC_RedpackRemove_Notice";
    public override int msg_id => MsgID;
    public override string GetMsgName() => LuaClass;
    /// <summary>
    /// Returns the shared static table, so every instance reports the same field list.
    /// </summary>
    public override ChatField[] Fields => Fid2Field;

    /// <summary>
    /// Initialized so it is never null before ReadFields runs. A payload with no key "a", or a null
    /// value there, keeps this initial value.
    /// </summary>
    public string redpack_id = "";

    /// <summary>
    /// Maps wire key "a" to redpack_id. The 64 here is the same limit that VerifyLengths applies.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "redpack_id", ChatFieldKind.Base, "string", 1, 64),
    };

    protected internal override void WriteFields(JsonObject o)
    {
        // Written unconditionally; empty values are not skipped.
        o.Add("a", redpack_id);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // A missing key or a null value keeps the current value instead of clearing it. Otherwise
        // ToStr converts the token.
        if (j.TryGet("a", out var tv) && tv != null) redpack_id = ToStr(tv);
    }

    protected internal override void VerifyLengths()
    {
        // ClampString is given the limit and the field name, and its result is stored back into
        // the field.
        redpack_id = ClampString(redpack_id, 64, "redpack_id");
    }
}

/// <summary>
/// Carries a recipient player id under key "a" and a string under key "b".
/// </summary>
public sealed class Chat_CS_SendGold_Cmd : ChatMessage
{
    public const int MsgID = 12330;
    public const string LuaClass = "Chat_CS_SendGold_Cmd";
    public override int msg_id => MsgID;
    public override string GetMsgName() => LuaClass;
    public override ChatField[] Fields => Fid2Field;

    public int receive_player_id;
    public string redis_key = "";

    /// <summary>
    /// Only the string entry has length bounds; the int entry has none.
    /// </summary>
    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "receive_player_id", ChatFieldKind.Base, "int"),
        new ChatField("b", "redis_key", ChatFieldKind.Base, "string", 1, 64),
    };

    protected internal override void WriteFields(JsonObject o)
    {
        o.Add("a", receive_player_id);
        o.Add("b", redis_key);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        if (j.TryGet("a", out var tv) && tv != null) receive_player_id = ToInt(tv);
        // Reuses tv from the first lookup. Each key is checked on its own, so "b" is still read
        // when "a" is absent.
        if (j.TryGet("b", out tv) && tv != null) redis_key = ToStr(tv);
    }

    protected internal override void VerifyLengths()
    {
        // receive_player_id is not checked here; only redis_key is clamped to 64.
        redis_key = ClampString(redis_key, 64, "redis_key");
    }
}

/// <summary>
/// Carries a nested player-info object under key "a" and a long amount under key "b".
/// </summary>
public sealed class Chat_SC_SendGold_Notice : ChatMessage
{
    public const int MsgID = 12331;
    public const string LuaClass = "Chat_SC_SendGold_Notice";
    public override int msg_id => MsgID;
    public override string GetMsgName() => LuaClass;
    public override ChatField[] Fields => Fid2Field;

    /// <summary>
    /// Created up front so that WriteFields and VerifyLengths can call into it without a null
    /// check. ReadFields decodes into this existing instance instead of replacing it.
    /// </summary>
    public Chat_PlayerInfo send_player_info = new Chat_PlayerInfo();
    public long gold_num;

    public static readonly ChatField[] Fid2Field = new ChatField[] {
        new ChatField("a", "send_player_info", ChatFieldKind.Custom, "Chat_PlayerInfo"),
        new ChatField("b", "gold_num", ChatFieldKind.Base, "long"),
    };

    protected internal override void WriteFields(JsonObject o)
    {
        // The nested object's EncodeToJson result is stored under key "a".
        o.Add("a", send_player_info.EncodeToJson());
        o.Add("b", gold_num);
    }

    protected internal override void ReadFields(JsonObject j)
    {
        // AsObject receives the field name along with the token. A missing "a" leaves the current
        // player info as it was.
        if (j.TryGet("a", out var tv) && tv != null) send_player_info.DecodeFromJson(AsObject(tv, "send_player_info"));
        // gold_num is declared as a long, so it is read with ToLong instead of ToInt as in the
        // command above.
        if (j.TryGet("b", out tv) && tv != null) gold_num = ToLong(tv);
    }

    protected internal override void VerifyLengths()
    {
        // Length checks are passed to the nested object; gold_num has no limit to enforce.
        send_player_info.VerifyFieldLength();
    }
}

/// <summary>
/// Holds two lookups that build new message objects, one keyed by wire id and one by class name.
/// </summary>
public static class Chat_MessageFactory
{
    /// <summary>
    /// Each call returns a new instance with default field values, so no state is shared between
    /// calls.
    /// </summary>
    public static ChatMessage AllocateMessageById(int msgId)
    {
        // Ids fall into separate bands: 1 to 5, 4608 to 4609, 4865, 9986 to 9993, 10000, and 12289
        // to 12331. There is no case for 12314 to 12319.
        switch (msgId)
        {
            case 1: return new Chat_CS_HeartBeat_Ping();
            case 2: return new Chat_SC_HeartBeat_Pong();
            case 3: return new Chat_CS_ExchangeSecretKey_Cmd();
            case 4: return new Chat_SC_ExchangeSecretKey_Msg();
            case 5: return new Chat_SC_KickPlayerSession_Cmd();
            case 4608: return new Chat_CS_VerifyAuth_Cmd();
            case 4609: return new Chat_SC_VerifyAuth_Rst();
            case 4865: return new Chat_SC_BasePlayerInfo_Msg();
            case 9986: return new Chat_CS_SendChat_Cmd();
            case 9987: return new Chat_SC_NoticeChat_Msg();
            case 9988: return new Chat_SC_NoticeResponseCode_Msg();
            case 9989: return new Chat_CS_PullChatList_Cmd();
            case 9990: return new Chat_SC_NoticeChatConfig_Msg();
            case 9991: return new Chat_CS_PullUnReadPrivateChannel_Cmd();
            case 9992: return new Chat_SC_NoticeUnReadPrivateChannel_Rst();
            case 9993: return new Chat_SC_ChatForbidden_Msg();
            case 10000: return new Chat_CS_NeedAdvertisingRobot_Cmd();
            case 12289: return new Chat_SC_PlayerOnline_Msg();
            case 12290: return new Chat_CS_FriendBindInfo_Cmd();
            case 12291: return new Chat_SC_FriendBindInfo_Rst();
            case 12292: return new Chat_SC_FriendBindInfo_Msg();
            case 12293: return new Chat_CS_PullFriendApply_Cmd();
            case 12294: return new Chat_SC_PullFriendApply_Rst();
            case 12295: return new Chat_CS_PullAllFriend_Cmd();
            case 12296: return new Chat_SC_PullAllFriend_Rst();
            case 12297: return new Chat_CS_PullFriendGift_Cmd();
            case 12298: return new Chat_SC_PullFriendGift_Rst();
            case 12299: return new Chat_CS_GiveFriendGift_Cmd();
            case 12300: return new Chat_SC_GiveFriendGift_Rst();
            case 12301: return new Chat_SC_GiveFriendGift_Msg();
            case 12302: return new Chat_SC_ServerConfig_Msg();
            case 12303: return new Chat_CS_DelFriendGift_Cmd();
            case 12304: return new Chat_SC_DelFriendGift_Rst();
            case 12305: return new Chat_CS_ClaimSingleGift_Cmd();
            case 12306: return new Chat_SC_ClaimSingleGift_Rst();
            case 12307: return new Chat_CS_ClaimAllGift_Cmd();
            case 12308: return new Chat_SC_ClaimAllGift_Rst();
            case 12309: return new Chat_SC_ApplyInfo_Msg();
            case 12310: return new Chat_CS_ForbiddenFriendChat_Cmd();
            case 12311: return new Chat_SC_ForbiddenFriendChat_Rst();
            case 12312: return new Chat_SC_FifaRefresh_Notice();
            case 12313: return new Chat_SC_Channel_Notice();
            case 12320: return new Chat_SC_VipConfig_Msg();
            case 12321: return new Chat_SC_FeeEmojiConfig_Msg();
            case 12322: return new Chat_CS_PlayerSceneChange_Cmd();
            case 12323: return new Chat_CS_SendReliefGiftSuccess_Cmd();
            case 12324: return new Chat_SC_ReliefGift_Msg();
            case 12325: return new Chat_CS_PullRedpackHistory_Cmd();
            case 12326: return new Chat_SC_RedpackHistory_Rst();
            case 12327: return new Chat_CS_GainRedpack_Cmd();
            case 12328: return new Chat_SC_GainRedpack_Rst();
            // The three messages defined above map here, and their MsgID constants equal these
            // cases.
            case 12329: return new Chat_SC_RedpackRemove_Notice();
            case 12330: return new Chat_CS_SendGold_Cmd();
            case 12331: return new Chat_SC_SendGold_Notice();
            // Any id without a case, including ids in the gaps, gives null, so callers must handle
            // an unknown id themselves.
            default: return null;
        }
    }

    /// <summary>
    /// Keys are class-name strings, and each value builds a new instance on every call. It also
    /// lists types that have no id in AllocateMessageById, such as Chat_PlayerInfo and the array
    /// and page types, which can be reached only by name. The initializer uses the indexer, so a
    /// repeated key would silently overwrite the earlier entry instead of throwing.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, Func<ChatMessage>> AllClasses = new Dictionary<string, Func<ChatMessage>>
    {
        ["Chat_HistoryMsgGlobalInfo"] = () => new Chat_HistoryMsgGlobalInfo(),
        ["Chat_PlayerInfo"] = () => new Chat_PlayerInfo(),
        ["Chat_ChatMsg"] = () => new Chat_ChatMsg(),
        ["Chat_ApplyPlayerInfo"] = () => new Chat_ApplyPlayerInfo(),
        ["Chat_FriendMsg"] = () => new Chat_FriendMsg(),
        ["Chat_FifaMatchInfo"] = () => new Chat_FifaMatchInfo(),
        ["Chat_RedpackMainInfo"] = () => new Chat_RedpackMainInfo(),
        ["Chat_RedpackGainInfo"] = () => new Chat_RedpackGainInfo(),
        ["Chat_VerifyAuthParam"] = () => new Chat_VerifyAuthParam(),
        ["Chat_VerifyAuthRst"] = () => new Chat_VerifyAuthRst(),
        ["Chat_SystemBroadcastRecord"] = () => new Chat_SystemBroadcastRecord(),
        ["Chat_ReportServerStatus"] = () => new Chat_ReportServerStatus(),
        ["Chat_SendChatCmd"] = () => new Chat_SendChatCmd(),
        ["Chat_PullChatListCmd"] = () => new Chat_PullChatListCmd(),
        ["Chat_SendFriendCmd"] = () => new Chat_SendFriendCmd(),
        ["Chat_VipConfig"] = () => new Chat_VipConfig(),
        ["Chat_FeeEmojiConfig"] = () => new Chat_FeeEmojiConfig(),
        ["Chat_ChatConfig"] = () => new Chat_ChatConfig(),
        ["Chat_RobotConfig"] = () => new Chat_RobotConfig(),
        ["Chat_RedpackConfig"] = () => new Chat_RedpackConfig(),
        ["Chat_IntArray"] = () => new Chat_IntArray(),
        ["Chat_PlayerInfoPage"] = () => new Chat_PlayerInfoPage(),
        ["Chat_NumberInfoPage"] = () => new Chat_NumberInfoPage(),
        ["Chat_VipConfigArray"] = () => new Chat_VipConfigArray(),
        ["Chat_FeeEmojiConfigArray"] = () => new Chat_FeeEmojiConfigArray(),
        ["Chat_ApplyPlayerInfoPage"] = () => new Chat_ApplyPlayerInfoPage(),
        ["Chat_RedpackGainInfoArray"] = () => new Chat_RedpackGainInfoArray(),
        ["Chat_RedpackMainInfoArray"] = () => new Chat_RedpackMainInfoArray(),
        ["Chat_CS_HeartBeat_Ping"] = () => new Chat_CS_HeartBeat_Ping(),
        ["Chat_SC_HeartBeat_Pong"] = () => new Chat_SC_HeartBeat_Pong(),
        ["Chat_CS_ExchangeSecretKey_Cmd"] = () => new Chat_CS_ExchangeSecretKey_Cmd(),
        ["Chat_SC_ExchangeSecretKey_Msg"] = () => new Chat_SC_ExchangeSecretKey_Msg(),
        ["Chat_SC_KickPlayerSession_Cmd"] = () => new Chat_SC_KickPlayerSession_Cmd(),
        ["Chat_CS_VerifyAuth_Cmd"] = () => new Chat_CS_VerifyAuth_Cmd(),
        ["Chat_SC_VerifyAuth_Rst"] = () => new Chat_SC_VerifyAuth_Rst(),
        ["Chat_SC_BasePlayerInfo_Msg"] = () => new Chat_SC_BasePlayerInfo_Msg(),
        ["Chat_CS_SendChat_Cmd"] = () => new Chat_CS_SendChat_Cmd(),
        ["Chat_SC_NoticeChat_Msg"] = () => new Chat_SC_NoticeChat_Msg(),
        ["Chat_SC_NoticeResponseCode_Msg"] = () => new Chat_SC_NoticeResponseCode_Msg(),
        ["Chat_CS_PullChatList_Cmd"] = () => new Chat_CS_PullChatList_Cmd(),
        ["Chat_SC_NoticeChatConfig_Msg"] = () => new Chat_SC_NoticeChatConfig_Msg(),
        ["Chat_CS_PullUnReadPrivateChannel_Cmd"] = () => new Chat_CS_PullUnReadPrivateChannel_Cmd(),
        ["Chat_SC_NoticeUnReadPrivateChannel_Rst"] = () => new Chat_SC_NoticeUnReadPrivateChannel_Rst(),
        ["Chat_SC_ChatForbidden_Msg"] = () => new Chat_SC_ChatForbidden_Msg(),
        ["Chat_CS_NeedAdvertisingRobot_Cmd"] = () => new Chat_CS_NeedAdvertisingRobot_Cmd(),
        ["Chat_SC_PlayerOnline_Msg"] = () => new Chat_SC_PlayerOnline_Msg(),
        ["Chat_CS_FriendBindInfo_Cmd"] = () => new Chat_CS_FriendBindInfo_Cmd(),
        ["Chat_SC_FriendBindInfo_Rst"] = () => new Chat_SC_FriendBindInfo_Rst(),
        ["Chat_SC_FriendBindInfo_Msg"] = () => new Chat_SC_FriendBindInfo_Msg(),
        ["Chat_CS_PullFriendApply_Cmd"] = () => new Chat_CS_PullFriendApply_Cmd(),
        ["Chat_SC_PullFriendApply_Rst"] = () => new Chat_SC_PullFriendApply_Rst(),
        ["Chat_CS_PullAllFriend_Cmd"] = () => new Chat_CS_PullAllFriend_Cmd(),
        ["Chat_SC_PullAllFriend_Rst"] = () => new Chat_SC_PullAllFriend_Rst(),
        ["Chat_CS_PullFriendGift_Cmd"] = () => new Chat_CS_PullFriendGift_Cmd(),
        ["Chat_SC_PullFriendGift_Rst"] = () => new Chat_SC_PullFriendGift_Rst(),
        ["Chat_CS_GiveFriendGift_Cmd"] = () => new Chat_CS_GiveFriendGift_Cmd(),
        ["Chat_SC_GiveFriendGift_Rst"] = () => new Chat_SC_GiveFriendGift_Rst(),
        ["Chat_SC_GiveFriendGift_Msg"] = () => new Chat_SC_GiveFriendGift_Msg(),
        ["Chat_SC_ServerConfig_Msg"] = () => new Chat_SC_ServerConfig_Msg(),
        ["Chat_CS_DelFriendGift_Cmd"] = () => new Chat_CS_DelFriendGift_Cmd(),
        ["Chat_SC_DelFriendGift_Rst"] = () => new Chat_SC_DelFriendGift_Rst(),
        ["Chat_CS_ClaimSingleGift_Cmd"] = () => new Chat_CS_ClaimSingleGift_Cmd(),
        ["Chat_SC_ClaimSingleGift_Rst"] = () => new Chat_SC_ClaimSingleGift_Rst(),
        ["Chat_CS_ClaimAllGift_Cmd"] = () => new Chat_CS_ClaimAllGift_Cmd(),
        ["Chat_SC_ClaimAllGift_Rst"] = () => new Chat_SC_ClaimAllGift_Rst(),
        ["Chat_SC_ApplyInfo_Msg"] = () => new Chat_SC_ApplyInfo_Msg(),
        ["Chat_CS_ForbiddenFriendChat_Cmd"] = () => new Chat_CS_ForbiddenFriendChat_Cmd(),
        ["Chat_SC_ForbiddenFriendChat_Rst"] = () => new Chat_SC_ForbiddenFriendChat_Rst(),
        ["Chat_SC_FifaRefresh_Notice"] = () => new Chat_SC_FifaRefresh_Notice(),
        ["Chat_SC_Channel_Notice"] = () => new Chat_SC_Channel_Notice(),
        ["Chat_SC_VipConfig_Msg"] = () => new Chat_SC_VipConfig_Msg(),
        ["Chat_SC_FeeEmojiConfig_Msg"] = () => new Chat_SC_FeeEmojiConfig_Msg(),
        ["Chat_CS_PlayerSceneChange_Cmd"] = () => new Chat_CS_PlayerSceneChange_Cmd(),
        ["Chat_CS_SendReliefGiftSuccess_Cmd"] = () => new Chat_CS_SendReliefGiftSuccess_Cmd(),
        ["Chat_SC_ReliefGift_Msg"] = () => new Chat_SC_ReliefGift_Msg(),
        ["Chat_CS_PullRedpackHistory_Cmd"] = () => new Chat_CS_PullRedpackHistory_Cmd(),
        ["Chat_SC_RedpackHistory_Rst"] = () => new Chat_SC_RedpackHistory_Rst(),
        ["Chat_CS_GainRedpack_Cmd"] = () => new Chat_CS_GainRedpack_Cmd(),
        ["Chat_SC_GainRedpack_Rst"] = () => new Chat_SC_GainRedpack_Rst(),
        ["Chat_SC_RedpackRemove_Notice"] = () => new Chat_SC_RedpackRemove_Notice(),
        ["Chat_CS_SendGold_Cmd"] = () => new Chat_CS_SendGold_Cmd(),
        ["Chat_SC_SendGold_Notice"] = () => new Chat_SC_SendGold_Notice(),
    };
}

}
