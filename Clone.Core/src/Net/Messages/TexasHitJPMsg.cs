/*
 * Message 0x2013 with a user id, a fixed-width name and two long amounts after the common header.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasHitJPMsg : NetMsg
    {
        public const string LuaClass = "TexasHitJPMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2013;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public int        iUserId;
        /// <summary>
        /// Initialised to an empty string, not null, so the field has a value even if the caller
        /// never sets it.
        /// </summary>
        public string     szUserName = "";
        public long       llCurJQ;
        public long       llHitJPJQ;

        public TexasHitJPMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2013;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2013; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserId);
            w.Int64(llCurJQ);
            w.Int64(llHitJPJQ);
            // The name is serialised last with width 32, after both longs, even though it is
            // declared before them. ReadFields follows the wire order, not the declaration order,
            // and the two methods must stay in step.
            w.Str(szUserName, 32);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserId = r.Int32();
            llCurJQ = r.Int64();
            llHitJPJQ = r.Int64();
            szUserName = r.Str(32);
        }
    }
}
