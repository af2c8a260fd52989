/*
 * Defines the chat-room gift and microphone messages as serializable classes. Each class pairs a
 * message id and a Lua class and module name with public fields, plus a WriteFields/ReadFields
 * pair that walks those fields in one fixed order through WireWriter and WireReader. Every NetMsg
 * here owns a MsgHeadDef that is written and read before any other field, and its constructor
 * stamps that header with version 3 and the class's own MsgID. ReadFields replaces every field
 * from the stream, including the header object. ChatRoomGiftItemDef is a plain WireStruct with no
 * header or id, and two classes throw from their trailer hooks.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// The layout is header, room id, sender name and icon, receiver name and icon, both avatar
    /// frame ids, gift id and count, then three sbytes. WriteFields and ReadFields must list these
    /// in the same order with the same widths. Any field added to one method must be added at the
    /// same position in the other, or every later field decodes from the wrong offset.
    /// </summary>
    public sealed class ChatRoomAllRoomGiftNoticeDef : NetMsg
    {
        /// <summary>
        /// WireName and WireModule return these two constants unchanged. Editing either constant
        /// changes what the message reports about itself.
        /// </summary>
        public const string LuaClass = "ChatRoomAllRoomGiftNoticeDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        /// <summary>
        /// WireMsgId returns this value, and the constructor also copies it into
        /// stMsgHeadInfo.iMsgType. A freshly built message therefore carries 12802 in both places.
        /// </summary>
        public const ushort MsgID = 12802;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        /// <summary>
        /// Returns the live stMsgHeadInfo object, not a copy, so changes made through WireHeader
        /// reach the header that WriteFields serializes. After ReadFields runs, this returns the
        /// newly read header instead of the one the constructor built.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        /// <summary>
        /// Created with the object so the constructor can set its version and type before any
        /// write. ReadFields swaps in a different instance.
        /// </summary>
        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iRoomID;
        /// <summary>
        /// The string fields start as empty strings rather than null, so a message built with only
        /// its numeric fields set still hands w.Str a real string.
        /// </summary>
        public string szSendUserName = "";
        public string szSendUserIcon = "";
        public string szReceiveUserName = "";
        public string szReceiveUserIcon = "";
        public int iSendUserAvatarFrameID;
        public int iReceiveUserAvatarFrameID;
        public int iGiftID;
        public int iGiftNum;
        public sbyte cSendUserSex;
        public sbyte cReceiveUserSex;
        public sbyte cAllUser;

        public ChatRoomAllRoomGiftNoticeDef()
        {
            // Version 3 and this class's MsgID are set here. They hold only for locally built
            // messages, because ReadFields replaces the whole header object.
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // The header goes out first under the struct name "MsgHeadDef". Every ReadFields in
            // this file likewise reads it first, before the message body.
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iRoomID);
            // Names use a width argument of 32 and icons use 256. ReadFields passes the same
            // 32/256/32/256 sequence, and the two sides must stay equal for the following fields
            // to line up.
            w.Str(szSendUserName, 32);
            w.Str(szSendUserIcon, 256);
            w.Str(szReceiveUserName, 32);
            w.Str(szReceiveUserIcon, 256);
            w.Int32(iSendUserAvatarFrameID);
            w.Int32(iReceiveUserAvatarFrameID);
            w.Int32(iGiftID);
            w.Int32(iGiftNum);
            // The three sbyte fields end the message. Their values are passed through as-is, with
            // no range check on either side.
            w.SByte(cSendUserSex);
            w.SByte(cReceiveUserSex);
            w.SByte(cAllUser);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // r.Struct is handed a fresh MsgHeadDef, and whatever it returns becomes
            // stMsgHeadInfo. The constructor's version 3 and MsgID survive only if the stream
            // carries those same values.
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iRoomID = r.Int32();
            // Read widths mirror WriteFields: 32 for each name and 256 for each icon, in
            // sender-then-receiver order.
            szSendUserName = r.Str(32);
            szSendUserIcon = r.Str(256);
            szReceiveUserName = r.Str(32);
            szReceiveUserIcon = r.Str(256);
            iSendUserAvatarFrameID = r.Int32();
            iReceiveUserAvatarFrameID = r.Int32();
            iGiftID = r.Int32();
            iGiftNum = r.Int32();
            cSendUserSex = r.SByte();
            cReceiveUserSex = r.SByte();
            cAllUser = r.SByte();
        }
    }

    /// <summary>
    /// The body is only the header, so WriteFields and ReadFields each move the single MsgHeadDef
    /// and nothing else. Its id, 12804, is one below ChatRoomGetGiftConfigResDef's 12805.
    /// </summary>
    public sealed class ChatRoomGetGiftConfigReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGetGiftConfigReqDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12804;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();

        public ChatRoomGetGiftConfigReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // Nothing follows the header for this message.
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Reads and writes the header and iNum normally. Both trailer hooks throw, so any serializer
    /// path that calls them after the fixed fields fails for this message.
    /// </summary>
    public sealed class ChatRoomGetGiftConfigResDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGetGiftConfigResDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12805;
        /// <summary>
        /// Passed together with LuaClass into WireFormatException.NotPorted by both trailer
        /// overrides. It identifies the stream location named in the resulting exception.
        /// </summary>
        public const string LuaCustomStream = "lua/ChatRoomGiftMsgs.lua:143";

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// iNum is the only body field that WriteFields and ReadFields handle. Any data beyond it
        /// is left to the trailer hooks, which throw.
        /// </summary>
        public int iNum;

        public ChatRoomGetGiftConfigResDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            // Writes the header and then iNum, in the same order ReadFields reads them back.
            w.Int32(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iNum = r.Int32();
        }

        /// <summary>
        /// Always throws the exception built from LuaClass and LuaCustomStream. No bytes are read
        /// past iNum by this class.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            // Mirrors ReadTrailer. Writing fails in the same way if the trailer stage is reached.
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }
    }

    /// <summary>
    /// Body order is sender id, gift id, gift count, then llAddCoin. llAddCoin is the only 64-bit
    /// field and is moved with Int64 on both sides.
    /// </summary>
    public sealed class ChatRoomGetGiftNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGetGiftNoticeDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12806;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iSendUserID;
        public int iGiftID;
        public int iGiftNum;
        public long llAddCoin;

        public ChatRoomGetGiftNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iSendUserID);
            w.Int32(iGiftID);
            w.Int32(iGiftNum);
            // Int64 here pairs with r.Int64 in ReadFields. Switching either side to Int32 would
            // shift every later byte of anything that follows.
            w.Int64(llAddCoin);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iSendUserID = r.Int32();
            iGiftID = r.Int32();
            iGiftNum = r.Int32();
            llAddCoin = r.Int64();
        }
    }

    /// <summary>
    /// A WireStruct rather than a NetMsg, so it has a name and module but no MsgID, no header, and
    /// no constructor. Its fields start at their type defaults: zero for all five.
    /// </summary>
    public sealed class ChatRoomGiftItemDef : WireStruct
    {
        public const string LuaClass = "ChatRoomGiftItemDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// Field order on the wire is iPrice (Int64), iGiftID (Int32), iHot and iNew (SByte), then
        /// iMember (Int16). This differs from the declaration order only in that iPrice is declared
        /// first as well.
        /// </summary>
        public long iPrice;
        public int iGiftID;
        public sbyte iHot;
        public sbyte iNew;
        public short iMember;

        protected internal override void WriteFields(WireWriter w)
        {
            // No header is written first, unlike the NetMsg classes. The struct's bytes begin
            // directly with iPrice.
            w.Int64(iPrice);
            w.Int32(iGiftID);
            w.SByte(iHot);
            w.SByte(iNew);
            w.Int16(iMember);
        }

        /// <summary>
        /// Reads back in the exact WriteFields order. Types match one-to-one, including the 16-bit
        /// iMember.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            iPrice = r.Int64();
            iGiftID = r.Int32();
            iHot = r.SByte();
            iNew = r.SByte();
            iMember = r.Int16();
        }
    }

    /// <summary>
    /// Body is four Int32 values: sender id, receiver id, gift id, count. Its id, 12801, is one
    /// above ChatRoomSendGiftReqDef's 12800.
    /// </summary>
    public sealed class ChatRoomGiftNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGiftNoticeDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12801;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iSendUserID;
        public int iReceiveUserID;
        public int iGiftID;
        /// <summary>
        /// Here iNum is an int moved with Int32, while ChatRoomSendGiftReqDef declares iNum as long
        /// and uses Int64. The two fields are not interchangeable on the wire.
        /// </summary>
        public int iNum;

        public ChatRoomGiftNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iSendUserID);
            w.Int32(iReceiveUserID);
            w.Int32(iGiftID);
            w.Int32(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iSendUserID = r.Int32();
            iReceiveUserID = r.Int32();
            iGiftID = r.Int32();
            iNum = r.Int32();
        }
    }

    /// <summary>
    /// Body order is gift id, then receiver id, then iNum. This differs from ChatRoomGiftNoticeDef,
    /// which puts the sender id first and has no field before the receiver.
    /// </summary>
    public sealed class ChatRoomSendGiftReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomSendGiftReqDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12800;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iGiftID;
        public int iReceiveUserID;
        /// <summary>
        /// A long, and the only 64-bit field in this message.
        /// </summary>
        public long iNum;

        public ChatRoomSendGiftReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iGiftID);
            w.Int32(iReceiveUserID);
            // Int64 on write and read. Values beyond the int range are carried intact here but
            // would not fit ChatRoomGiftNoticeDef's Int32 iNum.
            w.Int64(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iGiftID = r.Int32();
            iReceiveUserID = r.Int32();
            iNum = r.Int64();
        }
    }

    /// <summary>
    /// Carries a name limited by a width argument of 32 followed by a user id. Its module is
    /// ChatRoomGiftMsgs.lua, like the other 128xx ids.
    /// </summary>
    public sealed class ChatRoomWelcomeNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomWelcomeNoticeDef";
        public const string LuaModule = "ChatRoomGiftMsgs.lua";
        public const ushort MsgID = 12803;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public string szName = "";
        public int iUserID;

        public ChatRoomWelcomeNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            // The string comes before the integer. ReadFields uses the same width of 32 so that
            // iUserID starts at the right place.
            w.Str(szName, 32);
            w.Int32(iUserID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            szName = r.Str(32);
            iUserID = r.Int32();
        }
    }

    /// <summary>
    /// Matches SendEmojiReqDef's two Int16 fields but puts an SByte cIndex in front of them. Ids
    /// 13574 for the request and 13575 for this notice are adjacent.
    /// </summary>
    public sealed class EmojiNoticeDef : NetMsg
    {
        public const string LuaClass = "EmojiNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13575;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;
        public short sEmojiID;
        public short sEmojiType;

        public EmojiNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            // cIndex first, then emoji id and type as Int16. ReadFields follows the same three
            // steps.
            w.SByte(cIndex);
            w.Int16(sEmojiID);
            w.Int16(sEmojiType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
            sEmojiID = r.Int16();
            sEmojiType = r.Int16();
        }
    }

    /// <summary>
    /// Body is a single SByte cIndex after the header, the same shape as TakeMicReq but under id
    /// 13580.
    /// </summary>
    public sealed class JoinClubAndTakeMicReqDef : NetMsg
    {
        public const string LuaClass = "JoinClubAndTakeMicReqDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13580;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public JoinClubAndTakeMicReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Header-only message with id 13581. WriteFields and ReadFields move just the MsgHeadDef.
    /// </summary>
    public sealed class LeaveAgoraNotice : NetMsg
    {
        public const string LuaClass = "LeaveAgoraNotice";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13581;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();

        public LeaveAgoraNotice()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Same body as TakeMicNotice: an Int32 user id, then an SByte cIndex. They differ only in name
    /// and id, 13571 versus 13569.
    /// </summary>
    public sealed class LeaveMicNoticeDef : NetMsg
    {
        public const string LuaClass = "LeaveMicNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13571;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iUserID;
        public sbyte cIndex;

        public LeaveMicNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Header-only request with id 13570, one below LeaveMicNoticeDef's 13571. Unlike TakeMicReq,
    /// it carries no cIndex.
    /// </summary>
    public sealed class LeaveMicReqDef : NetMsg
    {
        public const string LuaClass = "LeaveMicReqDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13570;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();

        public LeaveMicReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Body is one SByte cIndex, written and read right after the header. Id 13573 is one above
    /// LockMicReqDef's.
    /// </summary>
    public sealed class LockMicNoticeDef : NetMsg
    {
        public const string LuaClass = "LockMicNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13573;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public LockMicNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Same layout as LockMicNoticeDef, a header plus one SByte cIndex, under id 13572.
    /// </summary>
    public sealed class LockMicReqDef : NetMsg
    {
        public const string LuaClass = "LockMicReqDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13572;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public LockMicReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Body is one Int32 iNowNum after the header. Its value is passed through with no check on
    /// either side.
    /// </summary>
    public sealed class MicExpandNoticeDef : NetMsg
    {
        public const string LuaClass = "MicExpandNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13577;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iNowNum;

        public MicExpandNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iNowNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iNowNum = r.Int32();
        }
    }

    /// <summary>
    /// Like ChatRoomGetGiftConfigResDef, it handles the header and an Int32 iNum in the fixed
    /// fields. Both trailer hooks throw with this class's LuaClass and LuaCustomStream.
    /// </summary>
    public sealed class MicNoticeDef : NetMsg
    {
        public const string LuaClass = "MicNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13576;
        public const string LuaCustomStream = "lua/ChatRoomMicMsgs.lua:152";

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iNum;

        public MicNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iNum = r.Int32();
        }

        /// <summary>
        /// Always throws, so decoding stops with a WireFormatException if the serializer calls this
        /// hook after ReadFields.
        /// </summary>
        protected internal override void ReadTrailer(WireReader r)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }

        protected internal override void WriteTrailer(WireWriter w)
        {
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        }
    }

    /// <summary>
    /// Body is emoji id then emoji type, both Int16. EmojiNoticeDef adds an SByte cIndex ahead of
    /// these two.
    /// </summary>
    public sealed class SendEmojiReqDef : NetMsg
    {
        public const string LuaClass = "SendEmojiReqDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13574;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public short sEmojiID;
        public short sEmojiType;

        public SendEmojiReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int16(sEmojiID);
            w.Int16(sEmojiType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            sEmojiID = r.Int16();
            sEmojiType = r.Int16();
        }
    }

    /// <summary>
    /// Body is Int32 iUserID followed by SByte cIndex. TakeMicReq carries only the cIndex, and its
    /// id, 13568, is one below this one.
    /// </summary>
    public sealed class TakeMicNotice : NetMsg
    {
        public const string LuaClass = "TakeMicNotice";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13569;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public int iUserID;
        public sbyte cIndex;

        public TakeMicNotice()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            iUserID = r.Int32();
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Body is a single SByte cIndex after the header, the same shape as LockMicReqDef,
    /// UnlockMicReqDef and JoinClubAndTakeMicReqDef. Only the ids distinguish them.
    /// </summary>
    public sealed class TakeMicReq : NetMsg
    {
        public const string LuaClass = "TakeMicReq";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13568;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public TakeMicReq()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// One SByte cIndex after the header, under id 13579, one above UnlockMicReqDef's 13578.
    /// </summary>
    public sealed class UnlockMicNoticeDef : NetMsg
    {
        public const string LuaClass = "UnlockMicNoticeDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13579;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public UnlockMicNoticeDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }

    /// <summary>
    /// Header plus one SByte cIndex, written and read in that order, under id 13578.
    /// </summary>
    public sealed class UnlockMicReqDef : NetMsg
    {
        public const string LuaClass = "UnlockMicReqDef";
        public const string LuaModule = "ChatRoomMicMsgs.lua";
        public const ushort MsgID = 13578;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return stMsgHeadInfo; } }

        public MsgHeadDef stMsgHeadInfo = new MsgHeadDef();
        public sbyte cIndex;

        public UnlockMicReqDef()
        {
            stMsgHeadInfo.cVersion = 3;
            stMsgHeadInfo.iMsgType = MsgID;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(stMsgHeadInfo, "MsgHeadDef");
            w.SByte(cIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            stMsgHeadInfo = r.Struct(new MsgHeadDef());
            cIndex = r.SByte();
        }
    }
}
