/*
 * Describes one player as seen by chat: avatar, nickname, VIP data, frames, level, online state
 * and several ids. It is a message in its own right and also the nested object inside the other
 * messages, which call EncodeToJson, DecodeFromJson and VerifyFieldLength on it. WriteFields maps
 * the 24 fields to keys "a" to "x" in table order and Base64-encodes the two strings. ReadFields
 * reads each key back only if it is present and non-null. VerifyLengths clamps avatar_url to 256
 * and nick_name to 64.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>聊天玩家信息 - C#原生</summary>
    /// <remarks>获取个人信息用到</remarks>
    public sealed class Chat_PlayerInfo : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_PlayerInfo";

        /// <summary>头像url</summary>
        public String avatar_url = "";
        /// <summary>vip经验</summary>
        public Int32 vip_exp;
        /// <summary>头像框id</summary>
        public Int32 head_frame_id;
        /// <summary>聊天框id</summary>
        public Int32 chat_frame_id;
        /// <summary>性别</summary>
        public Int32 sex_type;
        /// <summary>赠送金币等级</summary>
        public Int32 gold_give_level;
        /// <summary>国家</summary>
        public Int32 partner_flag;
        /// <summary>赛区ID</summary>
        public Int32 area_id;
        /// <summary>戒指值</summary>
        public Int64 JQ;
        /// <summary>最后一次私聊时间</summary>
        public Int32 last_private_chat_time;
        /// <summary>隐私开关</summary>
        public Int32 privacy_switch;
        /// <summary>玩家等级</summary>
        public Int32 level;
        /// <summary>在线状态</summary>
        public Int32 online_state;
		/// <summary>昵称</summary>
        public String nick_name = "";
        /// <summary>上次在线时间</summary>
        public Int32 last_online_time;
        /// <summary>赠送状态</summary>
        public Int32 gift_state;
        /// <summary>代理Id</summary>
        public Int32 agent_id;
        /// <summary>匹配排名等级</summary>
        public Int32 match_rank_level;
        /// <summary>用户id</summary>
        public Int32 user_id;
        /// <summary>玩家钻石数</summary>
        public Int32 diamond;
        /// <summary>版本信息</summary>
        public Int32 version_no;
        /// <summary>应用平台</summary>
        public Int32 platform_id;
        /// <summary>vip等级</summary>
        public Int32 vip_level;
        /// <summary>vip多等级累计经验文本值</summary>
        public Int64 play_vip_exp;

        /// <summary>
        /// Returns 0, like the messages that embed this class.
        /// </summary>
        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        /// <summary>
        /// Keys follow the field order from a to x with no gaps; JQ and play_vip_exp are the only
        /// "long" entries and are read with ToLong, while every other number is read with ToInt.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "avatar_url", ChatFieldKind.Base, "string", 1, 256, 3),
            new ChatField("b", "vip_exp", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "head_frame_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "chat_frame_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "sex_type", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("f", "gold_give_level", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("g", "partner_flag", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("h", "area_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("i", "JQ", ChatFieldKind.Base, "long", 1, 0, 0),
            new ChatField("j", "last_private_chat_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("k", "privacy_switch", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("l", "level", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("m", "online_state", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("n", "nick_name", ChatFieldKind.Base, "string", 1, 64, 3),
            new ChatField("o", "last_online_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("p", "gift_state", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("q", "agent_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("r", "match_rank_level", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("s", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("t", "diamond", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("u", "version_no", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("v", "platform_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("w", "vip_level", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("x", "play_vip_exp", ChatFieldKind.Base, "long", 1, 0, 0),
        };

        /// <summary>
        /// One Add per field, in the same key order as Fid2Field, so the output lists keys "a"
        /// through "x".
        /// </summary>
        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            // avatar_url and nick_name are the only Base64-encoded values, and their entries are
            // the ones ending in 3.
            o.Add("a", ChatCodec.ToBase64(avatar_url));
            o.Add("b", vip_exp);
            o.Add("c", head_frame_id);
            o.Add("d", chat_frame_id);
            o.Add("e", sex_type);
            o.Add("f", gold_give_level);
            o.Add("g", partner_flag);
            o.Add("h", area_id);
            // JQ is Int64, so it is added as a long rather than an int.
            o.Add("i", JQ);
            o.Add("j", last_private_chat_time);
            o.Add("k", privacy_switch);
            o.Add("l", level);
            o.Add("m", online_state);
            o.Add("n", ChatCodec.ToBase64(nick_name));
            o.Add("o", last_online_time);
            o.Add("p", gift_state);
            o.Add("q", agent_id);
            o.Add("r", match_rank_level);
            o.Add("s", user_id);
            o.Add("t", diamond);
            o.Add("u", version_no);
            o.Add("v", platform_id);
            o.Add("w", vip_level);
            // play_vip_exp is the second Int64 field and has the last key, "x".
            o.Add("x", play_vip_exp);
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            // Reading is a partial update: a key that is missing or null keeps the field's current
            // value, so an object with only "n" and "s" changes just nick_name and user_id.
            if (j.TryGet("a", out v) && v != null) avatar_url = ChatCodec.FromBase64(v);
            if (j.TryGet("b", out v) && v != null) vip_exp = ChatCodec.ToInt(v);
            if (j.TryGet("c", out v) && v != null) head_frame_id = ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) chat_frame_id = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) sex_type = ChatCodec.ToInt(v);
            if (j.TryGet("f", out v) && v != null) gold_give_level = ChatCodec.ToInt(v);
            if (j.TryGet("g", out v) && v != null) partner_flag = ChatCodec.ToInt(v);
            if (j.TryGet("h", out v) && v != null) area_id = ChatCodec.ToInt(v);
            // ToLong matches the Int64 field; an Int32 cannot hold values above 2147483647, which
            // this field may carry.
            if (j.TryGet("i", out v) && v != null) JQ = ChatCodec.ToLong(v);
            if (j.TryGet("j", out v) && v != null) last_private_chat_time = ChatCodec.ToInt(v);
            if (j.TryGet("k", out v) && v != null) privacy_switch = ChatCodec.ToInt(v);
            if (j.TryGet("l", out v) && v != null) level = ChatCodec.ToInt(v);
            if (j.TryGet("m", out v) && v != null) online_state = ChatCodec.ToInt(v);
            // nick_name arrives as Base64 and is decoded by FromBase64, mirroring WriteFields.
            if (j.TryGet("n", out v) && v != null) nick_name = ChatCodec.FromBase64(v);
            if (j.TryGet("o", out v) && v != null) last_online_time = ChatCodec.ToInt(v);
            if (j.TryGet("p", out v) && v != null) gift_state = ChatCodec.ToInt(v);
            if (j.TryGet("q", out v) && v != null) agent_id = ChatCodec.ToInt(v);
            if (j.TryGet("r", out v) && v != null) match_rank_level = ChatCodec.ToInt(v);
            if (j.TryGet("s", out v) && v != null) user_id = ChatCodec.ToInt(v);
            if (j.TryGet("t", out v) && v != null) diamond = ChatCodec.ToInt(v);
            if (j.TryGet("u", out v) && v != null) version_no = ChatCodec.ToInt(v);
            if (j.TryGet("v", out v) && v != null) platform_id = ChatCodec.ToInt(v);
            if (j.TryGet("w", out v) && v != null) vip_level = ChatCodec.ToInt(v);
            // Read as a long to match the Int64 field, the same as JQ.
            if (j.TryGet("x", out v) && v != null) play_vip_exp = ChatCodec.ToLong(v);
        }

        protected internal override void VerifyLengths()
        {
            // The limits are 256 for the URL and 64 for the nickname, the same as the entries for
            // keys "a" and "n" in Fid2Field.
            avatar_url = ChatCodec.ClampString(avatar_url, 256, "avatar_url");
            nick_name = ChatCodec.ClampString(nick_name, 64, "nick_name");
        }
    }
}
