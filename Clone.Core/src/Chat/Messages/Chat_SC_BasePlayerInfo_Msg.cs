/*
 * Defines message 4865, which carries a friend count, a nested Chat_PlayerInfoPage and three more
 * integers under keys "a" through "e". Writing and reading go in key order a to e, which matches
 * Fid2Field. The nested page is the only part with its own encode, decode and length check; the
 * four integers are converted with ChatCodec.ToInt and need no limit.
 */
using Clone.Core.App.Backend;
using Clone.Core.Chat.Wire;

namespace Clone.Core.Chat.Messages
{
    public sealed class Chat_SC_BasePlayerInfo_Msg : ChatMessage
    {
        public const int MsgID = 4865;
        public const string LuaClass = "Chat_SC_BasePlayerInfo_Msg";

        public override int msg_id { get { return MsgID; } }
        public override string GetMsgName() { return LuaClass; }
        public override ChatField[] Fields { get { return Fid2Field; } }

        public int total_friends; // idx:1 id:"a" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        /// <summary>
        /// Built at construction and decoded in place by ReadFields, so callers can read
        /// friend_data even when "b" was absent and get whatever a freshly built page holds.
        /// </summary>
        public Chat_PlayerInfoPage friend_data = new Chat_PlayerInfoPage(); // idx:2 id:"b" kind:"custom" type:"Chat_PlayerInfoPage" c_len:0 array:1 op:0 default:
        public int day_gift_claim; // idx:3 id:"c" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int history_apply; // idx:4 id:"d" kind:"base" type:"int" c_len:0 array:1 op:0 default:0
        public int history_gift; // idx:5 id:"e" kind:"base" type:"int" c_len:0 array:1 op:0 default:0

        public static readonly ChatField[] Fid2Field = new ChatField[]
        {
            new ChatField("a", "total_friends", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("b", "friend_data", ChatFieldKind.Custom, "Chat_PlayerInfoPage", 1, 0, 0),
            new ChatField("c", "day_gift_claim", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("d", "history_apply", ChatFieldKind.Base, "int", 1, 0, 0),
            new ChatField("e", "history_gift", ChatFieldKind.Base, "int", 1, 0, 0),
        };

        protected internal override void WriteFields(JsonObject o)
        {
            o.Add("a", total_friends);
            o.Add("b", friend_data.EncodeToJson());
            o.Add("c", day_gift_claim);
            o.Add("d", history_apply);
            o.Add("e", history_gift);
        }

        protected internal override void ReadFields(JsonObject j)
        {
            object _v;
            if (j.TryGet("a", out _v) && _v != null) total_friends = ChatCodec.ToInt(_v);
            // ChatCodec.AsObject receives "friend_data" as the field name here, matching this
            // field, rather than the "data" name that the single-payload messages pass.
            if (j.TryGet("b", out _v) && _v != null) friend_data.DecodeFromJson(ChatCodec.AsObject(_v, "friend_data"));
            if (j.TryGet("c", out _v) && _v != null) day_gift_claim = ChatCodec.ToInt(_v);
            if (j.TryGet("d", out _v) && _v != null) history_apply = ChatCodec.ToInt(_v);
            if (j.TryGet("e", out _v) && _v != null) history_gift = ChatCodec.ToInt(_v);
        }

        protected internal override void VerifyLengths()
        {
            // Only the nested page is checked; the four integer fields carry no length limit.
            friend_data.VerifyFieldLength();
        }
    }
}
