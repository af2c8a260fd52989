/*
 * Packs and unpacks a reply carrying a header, a user id and a count of property records.
 * WriteFields and ReadFields move only these three values, header first. The records that the
 * count refers to are not held by any field here.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RadiusUserPropInfoResDef : NetMsg
    {
        public const string LuaClass = "RadiusUserPropInfoResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65458;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iUserID;
        // UserID
        public int iPropInfoNum;
        // tUserPropInfo集的个数
        public const string LuaCustomStream = "lua/CommonMsgs.lua:357";

        /// <summary>
        /// The header is stamped with version 3 and a type equal to MsgID. These two must be
        /// changed together if the id changes.
        /// </summary>
        public RadiusUserPropInfoResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65458;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            // The count is written as given. Nothing in WriteFields derives it or checks it
            // against any list, so whoever fills the message must set it to match what the peer
            // expects to follow.
            w.Int32(iPropInfoNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            iPropInfoNum = r.Int32();
        }

        protected internal override void ReadTrailer(WireReader r)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

    }
}
