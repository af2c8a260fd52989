/*
 * Holds one chat line: speaker and receiver info, channel, message type, sequence value, send
 * time, the speaker's platform, and both the processed and the original text. WriteFields puts
 * each field under a one-letter key, Base64-encodes the two texts and writes both player infos as
 * nested objects. ReadFields reverses this key by key. VerifyLengths clamps both texts to 512 and
 * asks each player info to check its own lengths.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>聊天消息类型 - C#原生</summary>
    /// <remarks>接受和发送的基本结构</remarks>
    public sealed class Chat_ChatMsg : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_ChatMsg";

        /// <summary>发言玩家信息</summary>
        public Chat_PlayerInfo speaker = new Chat_PlayerInfo();
        /// <summary>接受信息玩家信息</summary>
        public Chat_PlayerInfo receiver = new Chat_PlayerInfo();
        /// <summary>聊天顺序值（用作互动消息，与聊天消息公用结构，因此作为保留字段使用）</summary>
        public Int32 chat_msg_sn;
        /// <summary>聊天消息类型</summary>
        public Chat_EChatMsgType chat_msg_type;
        /// <summary>聊天内容</summary>
        public String chat_content = "";
        /// <summary>聊天渠道</summary>
        public Chat_EChatChannel chat_channel;
        /// <summary>原始聊天文本</summary>
        public String chat_origin_content = "";
        /// <summary>聊天发送时间</summary>
        public Int32 speak_time;
        /// <summary>发送者平台id</summary>
        public Int32 speaker_platform_id;

        /// <summary>
        /// Returns the constant 0, the same value that each message class in this set returns.
        /// </summary>
        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        /// <summary>
        /// The entries run u, p, s, r, c, o, t, k, l, while WriteFields and ReadFields go in
        /// alphabetical key order; the keys, not positions, tie the three together, so a new field
        /// needs the same key in all three places.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("u", "chat_msg_sn", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("p", "chat_msg_type", ChatFieldKind.Enum, "Chat_EChatMsgType", 1, 0, 0),
            new ChatField("s", "speaker", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("r", "receiver", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("c", "chat_channel", ChatFieldKind.Enum, "Chat_EChatChannel", 1, 0, 0),
            new ChatField("o", "chat_content", ChatFieldKind.Base, "string", 1, 512, 3),
            new ChatField("t", "speak_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("k", "speaker_platform_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("l", "chat_origin_content", ChatFieldKind.Base, "string", 1, 512, 3),
        };

        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            // Enums are written as their int values, so chat_channel goes out as a plain number.
            o.Add("c", (int)chat_channel);
            o.Add("k", speaker_platform_id);
            // Both texts are Base64-encoded; these are the two string entries whose Fid2Field
            // entry ends in 3.
            o.Add("l", ChatCodec.ToBase64(chat_origin_content));
            o.Add("o", ChatCodec.ToBase64(chat_content));
            o.Add("p", (int)chat_msg_type);
            o.Add("r", receiver.EncodeToJson());
            o.Add("s", speaker.EncodeToJson());
            o.Add("t", speak_time);
            o.Add("u", chat_msg_sn);
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            // Any int is accepted and cast, since a C# enum cast does not check that the value is
            // a named member.
            if (j.TryGet("c", out v) && v != null) chat_channel = (Chat_EChatChannel)ChatCodec.ToInt(v);
            if (j.TryGet("k", out v) && v != null) speaker_platform_id = ChatCodec.ToInt(v);
            if (j.TryGet("l", out v) && v != null) chat_origin_content = ChatCodec.FromBase64(v);
            if (j.TryGet("o", out v) && v != null) chat_content = ChatCodec.FromBase64(v);
            if (j.TryGet("p", out v) && v != null) chat_msg_type = (Chat_EChatMsgType)ChatCodec.ToInt(v);
            // Nested player infos are decoded into the existing objects; a missing or null key
            // keeps their previous contents.
            if (j.TryGet("r", out v) && v != null) receiver.DecodeFromJson(ChatCodec.AsObject(v, "receiver"));
            if (j.TryGet("s", out v) && v != null) speaker.DecodeFromJson(ChatCodec.AsObject(v, "speaker"));
            if (j.TryGet("t", out v) && v != null) speak_time = ChatCodec.ToInt(v);
            if (j.TryGet("u", out v) && v != null) chat_msg_sn = ChatCodec.ToInt(v);
        }

        protected internal override void VerifyLengths()
        {
            speaker.VerifyFieldLength();
            receiver.VerifyFieldLength();
            // Both limits are 512, matching the Fid2Field entries for keys "o" and "l".
            chat_content = ChatCodec.ClampString(chat_content, 512, "chat_content");
            chat_origin_content = ChatCodec.ClampString(chat_origin_content, 512, "chat_origin_content");
        }
    }
}
