/*
 * Describes one red packet: the sending player, the packet id and its attached text. WriteFields
 * nests the sender's info under "a", writes the id as plain text and writes the text as Base64.
 * ReadFields reverses each step, and VerifyLengths checks the sender and clamps the id to 64 and
 * the text to 256.
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>红包信息 - C#原生</summary>
    /// <remarks>红包信息的基本结构</remarks>
    public sealed class Chat_RedpackMainInfo : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_RedpackMainInfo";

        /// <summary>红包发送者</summary>
        public Chat_PlayerInfo send_player_info = new Chat_PlayerInfo();
        /// <summary>红包id</summary>
        public String redpack_id = "";
        /// <summary>红包附带文本</summary>
        public String redpack_text = "";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        /// <summary>
        /// The redpack_id entry ends in 0 where the Base64 strings end in 3, and redpack_id is the
        /// one string written without Base64.
        /// </summary>
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "send_player_info", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("b", "redpack_id", ChatFieldKind.Base, "string", 1, 64, 0),
            new ChatField("c", "redpack_text", ChatFieldKind.Base, "string", 1, 256, 3),
        };

        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            o.Add("a", send_player_info.EncodeToJson());
            // Written as is, so the reader must use ToStr, not FromBase64, for key "b".
            o.Add("b", redpack_id);
            o.Add("c", ChatCodec.ToBase64(redpack_text));
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            if (j.TryGet("a", out v) && v != null) send_player_info.DecodeFromJson(ChatCodec.AsObject(v, "send_player_info"));
            // Read with ToStr to match the plain write; changing only one side would break the
            // round trip.
            if (j.TryGet("b", out v) && v != null) redpack_id = ChatCodec.ToStr(v);
            if (j.TryGet("c", out v) && v != null) redpack_text = ChatCodec.FromBase64(v);
        }

        protected internal override void VerifyLengths()
        {
            send_player_info.VerifyFieldLength();
            // The 64 limit matches this field's entry in Fid2Field.
            redpack_id = ChatCodec.ClampString(redpack_id, 64, "redpack_id");
            redpack_text = ChatCodec.ClampString(redpack_text, 256, "redpack_text");
        }
    }
}
