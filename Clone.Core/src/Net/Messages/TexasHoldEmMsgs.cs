/*
 * Defines message and struct types whose Lua module is TexasHoldEmMsgs.lua. All of them use fixed
 * widths. The NetMsg types write a MsgHeadDef header followed by their fields. The WireStruct
 * types write only their fields and have no message id or header. Card values travel as
 * fixed-length sbyte arrays: four per cCard, and five in OmahaShowDown.cCardRet. Each array is
 * checked with CheckLength on write and allocated again at its fixed size on read. The order of
 * scalars relative to the card arrays varies from type to type, so every layout has to be read
 * from its own WriteFields.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    // lua/TexasHoldEmMsgs.lua:643
    public sealed class OmahaGameEndNotice : NetMsg
    {
        public const string LuaClass = "OmahaGameEndNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8222;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>
        /// As in the other message types, the constructor sets the header to version 3 and sets
        /// iMsgType equal to MsgID.
        /// </summary>
        public OmahaGameEndNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8222;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The fixed body is two sbytes followed by a signed Int16. OmahaShowCardNotice has the
        /// same header, sbyte, sbyte, 16-bit shape, but its last field is an unsigned UInt16.
        /// </summary>
        public sbyte cShowDownNum;
        public sbyte cWinnerMsgNum;
        public short sCanShowCardPos;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cShowDownNum);
            w.SByte(cWinnerMsgNum);
            w.Int16(sCanShowCardPos);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The header the constructor set is replaced by the one read. WireHeader returns the
            // field and so reflects the received values.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cShowDownNum = r.SByte();
            cWinnerMsgNum = r.SByte();
            sCanShowCardPos = r.Int16();
        }

        public const string LuaCustomStream = "lua/TexasHoldEmMsgs.lua:643";
        protected internal override void ReadTrailer(WireReader r) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
        protected internal override void WriteTrailer(WireWriter w) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }

    /// <summary>
    /// The body is seven values after the header: four card sbytes, then cRet, cTemp and sTemp. The
    /// card array comes first here, whereas OmahaShowWinnerCardNotice writes cPos before its cards.
    /// </summary>
    public sealed class OmahaMyCardMsg : NetMsg
    {
        public const string LuaClass = "OmahaMyCardMsg";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8223;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public OmahaMyCardMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8223;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// cCard must be exactly four long for WriteFields. ReadFields always replaces it with a
        /// new four-element array.
        /// </summary>
        public sbyte[] cCard = new sbyte[4];
        public sbyte cRet;
        public sbyte cTemp;
        /// <summary>
        /// cTemp and sTemp are written and read like every other field, so their widths still count
        /// toward the layout: one sbyte and one Int16.
        /// </summary>
        public short sTemp;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(cCard, 4, "OmahaMyCardMsg.cCard");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCard[i]);
            }
            w.SByte(cRet);
            w.SByte(cTemp);
            w.Int16(sTemp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cCard = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCard[i] = r.SByte();
            }
            cRet = r.SByte();
            cTemp = r.SByte();
            sTemp = r.Int16();
        }
    }

    /// <summary>
    /// The body is only the header and four card sbytes, which is the same array shape as
    /// OmahaMyCardMsg without its trailing cRet, cTemp and sTemp.
    /// </summary>
    public sealed class OmahaSendHandCardNotice : NetMsg
    {
        public const string LuaClass = "OmahaSendHandCardNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8221;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public OmahaSendHandCardNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8221;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte[] cCard = new sbyte[4];

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            WireInit.CheckLength(cCard, 4, "OmahaSendHandCardNotice.cCard");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCard[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cCard = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCard[i] = r.SByte();
            }
        }
    }

    /// <summary>
    /// A WireStruct, so it has no MsgID and no WireHeader, and its fields are written with no
    /// header before them. The body is six sbytes: cPos, cCardRetName, then four cards.
    /// </summary>
    public sealed class OmahaShowCard : WireStruct
    {
        public const string LuaClass = "OmahaShowCard";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// The constructor is empty, but the field initializer still gives cCard its four elements,
        /// so a new instance passes the write-time length check.
        /// </summary>
        public OmahaShowCard()
        {
        }

        public sbyte cPos;
        public sbyte cCardRetName;
        public sbyte[] cCard = new sbyte[4];

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            // cCardRetName comes before the cards here, whereas OmahaShowDown writes it after its
            // cards. The two structs are not interchangeable on the wire.
            w.SByte(cCardRetName);
            WireInit.CheckLength(cCard, 4, "OmahaShowCard.cCard");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCard[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cCardRetName = r.SByte();
            cCard = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCard[i] = r.SByte();
            }
        }
    }

    // lua/TexasHoldEmMsgs.lua:693
    public sealed class OmahaShowCardNotice : NetMsg
    {
        public const string LuaClass = "OmahaShowCardNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8225;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public OmahaShowCardNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8225;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The fixed body is cNum, cTemp and an unsigned 16-bit usTemp. UInt16 and Int16 have the
        /// same width, but they read values at or above 32768 differently.
        /// </summary>
        public sbyte cNum;
        public sbyte cTemp;
        public ushort usTemp;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cNum);
            w.SByte(cTemp);
            w.UInt16(usTemp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cNum = r.SByte();
            cTemp = r.SByte();
            // usTemp is read back as UInt16, which matches its write. Changing only one side would
            // reinterpret the same two bytes.
            usTemp = r.UInt16();
        }

        public const string LuaCustomStream = "lua/TexasHoldEmMsgs.lua:693";
        protected internal override void ReadTrailer(WireReader r) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
        protected internal override void WriteTrailer(WireWriter w) { throw WireFormatException.NotPorted(LuaClass, LuaCustomStream); }
    }

    /// <summary>
    /// The body is eleven sbyte values and no header: cPos, four cCard, cCardRetName, and five
    /// cCardRet. For example, cCardRet[0] is value 6, counting from zero, and cCardRet[4] is value
    /// 10.
    /// </summary>
    public sealed class OmahaShowDown : WireStruct
    {
        public const string LuaClass = "OmahaShowDown";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public OmahaShowDown()
        {
        }

        public sbyte cPos;
        public sbyte[] cCard = new sbyte[4];
        public sbyte cCardRetName;
        /// <summary>
        /// cCardRet must be exactly five long. It is the only five-element card array in these
        /// types.
        /// </summary>
        public sbyte[] cCardRet = new sbyte[5];

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            WireInit.CheckLength(cCard, 4, "OmahaShowDown.cCard");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCard[i]);
            }
            // cCardRetName sits between the two arrays, so placing it after cCardRet would shift
            // all five cCardRet values down by one position.
            w.SByte(cCardRetName);
            WireInit.CheckLength(cCardRet, 5, "OmahaShowDown.cCardRet");
            for (int i = 0; i < 5; i++)
            {
                w.SByte(cCardRet[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cCard = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCard[i] = r.SByte();
            }
            cCardRetName = r.SByte();
            // Both arrays are allocated fresh on each read, at four and five elements
            // respectively.
            cCardRet = new sbyte[5];
            for (int i = 0; i < 5; i++)
            {
                cCardRet[i] = r.SByte();
            }
        }
    }

    /// <summary>
    /// The body is the header, then cPos, then four card sbytes, which is five sbyte values in
    /// total.
    /// </summary>
    public sealed class OmahaShowWinnerCardNotice : NetMsg
    {
        public const string LuaClass = "OmahaShowWinnerCardNotice";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8224;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public OmahaShowWinnerCardNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8224;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cPos;
        public sbyte[] cCard = new sbyte[4];

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            // The length check runs after cPos has already been written.
            WireInit.CheckLength(cCard, 4, "OmahaShowWinnerCardNotice.cCard");
            for (int i = 0; i < 4; i++)
            {
                w.SByte(cCard[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cCard = new sbyte[4];
            for (int i = 0; i < 4; i++)
            {
                cCard[i] = r.SByte();
            }
        }
    }

    /// <summary>
    /// The body is two sbytes after the header: cResult first, then cPos.
    /// </summary>
    public sealed class SpectatorSitDownResDef : NetMsg
    {
        public const string LuaClass = "SpectatorSitDownResDef";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 4627;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public SpectatorSitDownResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4627;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Both fields are signed bytes, so values above 127 cannot be carried.
        /// </summary>
        public sbyte cResult;
        public sbyte cPos;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cResult);
            w.SByte(cPos);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cResult = r.SByte();
            cPos = r.SByte();
        }
    }

    /// <summary>
    /// The body is two sbytes, cHitIndex and cHitType, followed by two Int32 values: the award item
    /// id and the award item count.
    /// </summary>
    public sealed class TexasActGetAwardNoticeDef : NetMsg
    {
        public const string LuaClass = "TexasActGetAwardNoticeDef";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public const ushort MsgID = 8227;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public TexasActGetAwardNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8227;
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cHitIndex;
        public sbyte cHitType;
        public int iAwardItemID;
        public int iAwardItemNum;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cHitIndex);
            w.SByte(cHitType);
            w.Int32(iAwardItemID);
            w.Int32(iAwardItemNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cHitIndex = r.SByte();
            cHitType = r.SByte();
            iAwardItemID = r.Int32();
            iAwardItemNum = r.Int32();
        }
    }

    /// <summary>
    /// A WireStruct with no header or id. It writes three sbytes, cType1, cType2 and cIndex, and
    /// then two Int32 values. Its last two fields have the same names and types as those in
    /// TexasActGetAwardNoticeDef, but it carries one more leading sbyte.
    /// </summary>
    public sealed class TexasActItemDef : WireStruct
    {
        public const string LuaClass = "TexasActItemDef";
        public const string LuaModule = "TexasHoldEmMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public TexasActItemDef()
        {
        }

        public sbyte cType1;
        public sbyte cType2;
        public sbyte cIndex;
        public int iAwardItemID;
        public int iAwardItemNum;

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cType1);
            w.SByte(cType2);
            w.SByte(cIndex);
            w.Int32(iAwardItemID);
            w.Int32(iAwardItemNum);
        }

        /// <summary>
        /// ReadFields fills the fields in the same order WriteFields emits them: the three sbytes
        /// before the two Int32 values.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            cType1 = r.SByte();
            cType2 = r.SByte();
            cIndex = r.SByte();
            iAwardItemID = r.Int32();
            iAwardItemNum = r.Int32();
        }
    }
}
