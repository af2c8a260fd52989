/*
 * Defines a request and its response whose body is only the message header. Each constructor
 * stamps the class's message ID into the header type and sets the header version to 3. Writing and
 * reading each cover that single header struct.
 */
using Clone.Core.Net.Wire;
namespace Clone.Core.Net.Messages
{
// ---- WorldWildCupResetScoreReqDef ----
    public sealed class WorldWildCupResetScoreReqDef : NetMsg
    {
        public const string LuaClass = "WorldWildCupResetScoreReqDef";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        /// <summary>
        /// Handler tables index messages by this value, through WireMsgId.
        /// </summary>
        public const ushort MsgID = 41472;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        /// <summary>
        /// The header is exposed through the public field, so code that replaces msgHeadInfo also
        /// changes what WireHeader returns.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public WorldWildCupResetScoreReqDef()
        {
            // iMsgType is set to the same number as MsgID, so the header and the lookup ID agree.
            this.msgHeadInfo.cVersion = 3; this.msgHeadInfo.iMsgType = 41472;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The header is read into a new MsgHeadDef that replaces the old field, not into the
            // existing object.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
// ---- WorldWildCupResetScoreResDef ----
    public sealed class WorldWildCupResetScoreResDef : NetMsg
    {
        public const string LuaClass = "WorldWildCupResetScoreResDef";
        public const string LuaModule = "WorldWildCupMsgs.lua";
        /// <summary>
        /// The response has the same layout as the request and differs only in its name and ID.
        /// </summary>
        public const ushort MsgID = 41473;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public WorldWildCupResetScoreResDef()
        {
            this.msgHeadInfo.cVersion = 3; this.msgHeadInfo.iMsgType = 41473;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(this.msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reading mirrors the request: a single header struct and nothing else.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

} // namespace
