/*
 * Carries one entry of the request list: the requesting player's info, when and from which source
 * the request was added, a user id and free text. WriteFields turns the fields into a JSON object
 * under the one-letter keys listed in Fid2Field. ReadFields fills them back from such an object,
 * and VerifyLengths limits the text fields. The nested Chat_PlayerInfo is encoded and decoded
 * through its own methods, so its keys sit inside key "a".
 */
using System;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    /// <summary>请求列表 - C#原生</summary>
    /// <remarks>获取请求列表用到</remarks>
    public sealed class Chat_ApplyPlayerInfo : ChatMessage
    {
        /// <summary>消息id</summary>
        public const int MsgID = 0;

        /// <summary>Lua 类名（Chat.Msg.{LuaClass}）</summary>
        public const string LuaClass = "Chat_ApplyPlayerInfo";

        /// <summary>用户信息</summary>
        public Chat_PlayerInfo player_info = new Chat_PlayerInfo();
        /// <summary>用户添加来源时间</summary>
        public Int32 apply_time;
        /// <summary>用户添加来源</summary>
        public Chat_EAddSource add_source;
        /// <summary>
        /// Separate from player_info.user_id; nothing in this class keeps the two equal.
        /// </summary>
        public Int32 user_id;
        /// <summary>
        /// Starts as an empty string, so a message that never sets it still holds a string rather
        /// than null.
        /// </summary>
        public String add_content = "";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }

        public override ChatField[] Fields { get { return Fid2Field; } }
        public static readonly ChatField[] Fid2Field = new ChatField[] {
            new ChatField("a", "player_info", ChatFieldKind.Custom, "Chat_PlayerInfo", 1, 0, 0),
            new ChatField("b", "apply_time", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("c", "add_source", ChatFieldKind.Enum, "Chat_EAddSource", 1, 0, 0),
            new ChatField("d", "user_id", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "add_content", ChatFieldKind.Base, "string", 1, 256, 3),
        };

        /// <summary>
        /// Writes keys in the same order as Fid2Field; add_source goes out as its int value and
        /// add_content as Base64 text.
        /// </summary>
        protected internal override void WriteFields(App.Backend.JsonObject o)
        {
            o.Add("a", player_info.EncodeToJson());
            o.Add("b", apply_time);
            o.Add("c", (int)add_source);
            o.Add("d", user_id);
            o.Add("e", ChatCodec.ToBase64(add_content));
        }

        protected internal override void ReadFields(App.Backend.JsonObject j)
        {
            object v;
            // Decodes into the existing player_info instance rather than replacing it; a missing
            // or null "a" leaves the previous data untouched, as with every key here.
            if (j.TryGet("a", out v) && v != null) player_info.DecodeFromJson(ChatCodec.AsObject(v, "player_info"));
            if (j.TryGet("b", out v) && v != null) apply_time = ChatCodec.ToInt(v);
            // The int is cast to Chat_EAddSource without checking that it names a member of the
            // enum.
            if (j.TryGet("c", out v) && v != null) add_source = (Chat_EAddSource)ChatCodec.ToInt(v);
            if (j.TryGet("d", out v) && v != null) user_id = ChatCodec.ToInt(v);
            if (j.TryGet("e", out v) && v != null) add_content = ChatCodec.FromBase64(v);
        }

        protected internal override void VerifyLengths()
        {
            player_info.VerifyFieldLength();
            // The limit of 256 matches the one in this field's Fid2Field entry.
            add_content = ChatCodec.ClampString(add_content, 256, "add_content");
        }
    }
}
