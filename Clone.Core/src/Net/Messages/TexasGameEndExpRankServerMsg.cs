/*
 * Message 0x2015 carrying llAddRankScore, llAddExp and cSaveToRedis after the common header, each
 * serialised at its declared type and in declaration order by both WriteFields and ReadFields.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class TexasGameEndExpRankServerMsg : NetMsg
    {
        public const string LuaClass = "TexasGameEndExpRankServerMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 0x2015;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();        //消息头  MsgHeadDef
        public long       llAddRankScore;
        public long       llAddExp;
        /// <summary>
        /// cSaveToRedis is an sbyte, not a bool, so it travels as one signed byte and is 0 in a new
        /// message until set.
        /// </summary>
        public sbyte      cSaveToRedis;

        public TexasGameEndExpRankServerMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 0x2015;
        }

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 0x2015; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }
        protected internal override void WriteFields(WireWriter w)
        {
            // The two longs come straight after the header, then the sbyte; the read side keeps
            // this order.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llAddRankScore);
            w.Int64(llAddExp);
            w.SByte(cSaveToRedis);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llAddRankScore = r.Int64();
            llAddExp = r.Int64();
            cSaveToRedis = r.SByte();
        }
    }
}
