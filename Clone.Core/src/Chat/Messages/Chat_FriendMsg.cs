/*
 * Describes one relationship event between two players: who acted, who received it, its sequence
 * number, operation type, time and the acting player's platform. WriteFields emits keys "a" to
 * "f", with both players as nested objects from EncodeToJson. ReadFields reads the same keys back
 * into the existing fields. VerifyLengths only forwards to the two player infos, since this
 * message has no strings of its own.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>聊天消息类型 - C#原生</summary>
    /// <remarks>关系链的基本消息结构</remarks>
    public sealed class Chat_FriendMsg : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_FriendMsg";

        /// <summary>关系链的主体</summary>
        public Chat_PlayerInfo speaker = new Chat_PlayerInfo();
        /// <summary>关系链的接收者</summary>
        public Chat_PlayerInfo receiver = new Chat_PlayerInfo();
        /// <summary>关系链的顺序id</summary>
        public Int32 friend_msg_sn;
        /// <summary>关系链的类型</summary>
        public Chat_EFriendOperationMsgType friend_operation_msg_type;
        /// <summary>发言时间</summary>
        public Int32 speak_time;
        /// <summary>发送者的平台信息</summary>
        public Int32 speaker_platform_id;

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        /// <summary>
        /// Unlike in Chat_ChatMsg, speaker and receiver use keys "c" and "d" here, so the same
        /// field names map to different keys in each message type.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "friend_msg_sn", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "friend_operation_msg_type", ChatFieldKind.Enum, "Chat_EFriendOperationMsgType", 1, 0, 0),
            new ChatField("c", "speaker", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("d", "receiver", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("e", "speak_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("f", "speaker_platform_id", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            o.Add("a", friend_msg_sn);
            // The operation type goes out as its int value.
            o.Add("b", (int)friend_operation_msg_type);
            o.Add("c", speaker.EncodeToJson());
            o.Add("d", receiver.EncodeToJson());
            o.Add("e", speak_time);
            o.Add("f", speaker_platform_id);
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) friend_msg_sn = ChatCodec.ToInt(v);
            // The int is cast without checking that it names a member of
            // Chat_EFriendOperationMsgType.
            if (j.TryGet("b", out v) && v != null) friend_operation_msg_type = (Chat_EFriendOperationMsgType)ChatCodec.ToInt(v);
            // Decodes into the existing speaker object; an absent or null "c" leaves the old
            // speaker data in place.
            if (j.TryGet("c", out v) && v != null) speaker.DecodeFromJson(ChatCodec.AsObject(v, "speaker"));
            if (j.TryGet("d", out v) && v != null) receiver.DecodeFromJson(ChatCodec.AsObject(v, "receiver"));
            if (j.TryGet("e", out v) && v != null) speak_time = ChatCodec.ToInt(v);
            if (j.TryGet("f", out v) && v != null) speaker_platform_id = ChatCodec.ToInt(v);
        }

        protected internal override void VerifyLengths()
        {
            // Only the nested infos hold strings, so their checks are the whole of this step.
            speaker.VerifyFieldLength();
            receiver.VerifyFieldLength();
        }
    }
}
