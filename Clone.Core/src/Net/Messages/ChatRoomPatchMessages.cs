/*
 * Defines one NetMsg subclass per chat-room message. Each pairs a ushort message ID with the class
 * and module names used on the wire and with a MsgHeadDef header. Every constructor stamps the
 * header with version 3 and the class's own MsgID, and the WireHeader override hands that same
 * header field to the base class. WriteFields always emits the header through w.Struct first and
 * then the payload fields in a fixed order, and ReadFields consumes them in the identical order,
 * so the two methods must always change together. Fixed-size arrays go out element by element with
 * a preset count, strings carry a per-field size bound, and the last class throws on any trailer
 * read or write.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages;

// =========================================================================
// Request/Response NetMsg classes.
// =========================================================================

// ---- ChatRoomInviteGuestReqDef (13339)
// struct MsgHeadDef stMsgHeadInfo; INT(iUserID)
public sealed class ChatRoomInviteGuestReqDef : NetMsg
{
    /// <summary>
    /// MsgID feeds both the header's iMsgType in the constructor and the WireMsgId override. Every
    /// class in this file uses a distinct value between 13312 and 13339, and reusing one would make
    /// two message classes carry the same ID.
    /// </summary>
    public const ushort MsgID = 13339;
    public const string LuaClass = "ChatRoomInviteGuestReqDef";
    /// <summary>
    /// Every class in this file uses this same module string, and WireModule returns it unchanged.
    /// </summary>
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    /// <summary>
    /// The initializer creates the header before the constructor body runs, so the body can assign
    /// cVersion and iMsgType straight away. ReadFields later replaces this object with a freshly
    /// decoded one.
    /// </summary>
    public MsgHeadDef stMsgHeadInfo = new();
    /// <summary>
    /// Written and read as a single Int32 after the header. That is the only payload field here.
    /// </summary>
    public int iUserID;

    /// <summary>
    /// These four overrides are how the NetMsg base identifies the message. WireHeader returns the
    /// current field each time, so after ReadFields it reports the decoded header rather than the
    /// one built in the constructor.
    /// </summary>
    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomInviteGuestReqDef()
    {
        // Version 3 and this class's MsgID are defaults for a message being built locally. After
        // ReadFields the header holds whatever values were decoded instead, which need not be 3 or
        // 13339.
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        // The header is always written first, tagged with the struct name "MsgHeadDef", before any
        // payload field.
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        // A new MsgHeadDef is passed as the target rather than the existing field, so the object
        // the constructor set up is not handed to the reader.
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
    }
}

// ---- ChatRoomKickMicReqDef (13312)
// struct MsgHeadDef; INT(iUserID) TINY(cIndex)
public sealed class ChatRoomKickMicReqDef : NetMsg
{
    public const ushort MsgID = 13312;
    public const string LuaClass = "ChatRoomKickMicReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    public int iUserID;
    /// <summary>
    /// cIndex is one signed byte on the wire, so only values from -128 to 127 can be sent or
    /// received.
    /// </summary>
    public sbyte cIndex;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomKickMicReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
        // The payload order is iUserID then cIndex, and ReadFields reads them in that same order.
        // Writing the sbyte before the Int32 on one side only would shift every later byte.
        w.SByte(cIndex);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
        cIndex = r.SByte();
    }
}

// ---- ChatRoomKickUserReqDef (13314)
// struct MsgHeadDef; INT(iUserID) TINY(cAddToBlackList)
public sealed class ChatRoomKickUserReqDef : NetMsg
{
    public const ushort MsgID = 13314;
    public const string LuaClass = "ChatRoomKickUserReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    public int iUserID;
    /// <summary>
    /// Any sbyte value passes through unchanged. This class does no range check on it.
    /// </summary>
    public sbyte cAddToBlackList;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomKickUserReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
        w.SByte(cAddToBlackList);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
        cAddToBlackList = r.SByte();
    }
}

// ---- ChatRoomMgrOpResDef (13322)
// struct MsgHeadDef; INT(iRet) INT(iOpReqMsgID)
public sealed class ChatRoomMgrOpResDef : NetMsg
{
    public const ushort MsgID = 13322;
    public const string LuaClass = "ChatRoomMgrOpResDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// iRet and iOpReqMsgID are plain 32-bit integers, and this class only carries them without
    /// interpreting either one. iOpReqMsgID is an int even though the MsgID constants in this file
    /// are ushort.
    /// </summary>
    public int iRet;
    public int iOpReqMsgID;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomMgrOpResDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iRet);
        w.Int32(iOpReqMsgID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // iRet must be read before iOpReqMsgID to mirror WriteFields. Both are Int32, so swapping
        // the reads would not raise an error; the two values would quietly trade places.
        iRet = r.Int32();
        iOpReqMsgID = r.Int32();
    }
}

// ---- ChatRoomModAutoDelReqDef (13318)
// struct MsgHeadDef; TINY(cOpen)
public sealed class ChatRoomModAutoDelReqDef : NetMsg
{
    public const ushort MsgID = 13318;
    public const string LuaClass = "ChatRoomModAutoDelReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// cOpen is a single sbyte after the header, which makes the whole payload one byte.
    /// </summary>
    public sbyte cOpen;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomModAutoDelReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // Only the header and this one byte are written, so the body has nothing else to keep in
        // order.
        w.SByte(cOpen);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cOpen = r.SByte();
    }
}

// ---- ChatRoomModBgSkinReqDef (13316)
// struct MsgHeadDef; INT(iBgSkinID)
public sealed class ChatRoomModBgSkinReqDef : NetMsg
{
    public const ushort MsgID = 13316;
    public const string LuaClass = "ChatRoomModBgSkinReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// iBgSkinID goes out as a signed Int32. No range check happens here, so 0 and negative values
    /// are sent as given.
    /// </summary>
    public int iBgSkinID;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomModBgSkinReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iBgSkinID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iBgSkinID = r.Int32();
    }
}

// ---- ChatRoomModClubFeeDef (13317)
// struct MsgHeadDef; INT(iFee)
public sealed class ChatRoomModClubFeeDef : NetMsg
{
    public const ushort MsgID = 13317;
    public const string LuaClass = "ChatRoomModClubFeeDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// iFee is a signed Int32, so a negative amount is representable and is not rejected by this
    /// class.
    /// </summary>
    public int iFee;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomModClubFeeDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iFee);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iFee = r.Int32();
    }
}

// ---- ChatRoomModGameReqDef (13315)
// struct MsgHeadDef; short[3] sGameIDs
public sealed class ChatRoomModGameReqDef : NetMsg
{
    public const ushort MsgID = 13315;
    public const string LuaClass = "ChatRoomModGameReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// The array is allocated with exactly three elements to match the fixed count used by
    /// WriteFields and ReadFields. Entries a caller never sets stay 0 and are still sent.
    /// </summary>
    public short[] sGameIDs = new short[3];

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomModGameReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // CheckLength is given the expected count 3 and a label naming this field before the loop.
        // The loop below always writes exactly three Int16 values. An array shorter than three
        // would throw IndexOutOfRangeException partway through, after the header was already
        // written. Elements past index 2 are ignored.
        WireInit.CheckLength(sGameIDs, 3, "ChatRoomModGameReqDef.sGameIDs");
        for (int i = 0; i < 3; i++) { w.Int16(sGameIDs[i]); }
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // A new array is allocated on every read instead of overwriting the old one. A caller
        // still holding the previous sGameIDs reference therefore keeps its old values.
        sGameIDs = new short[3];
        for (int i = 0; i < 3; i++) { sGameIDs[i] = r.Int16(); }
    }
}

// ---- ChatRoomModMemberMicReqDef (13330)
// struct MsgHeadDef; TINY(cOpen)
public sealed class ChatRoomModMemberMicReqDef : NetMsg
{
    public const ushort MsgID = 13330;
    public const string LuaClass = "ChatRoomModMemberMicReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// Same layout as ChatRoomModAutoDelReqDef: the header plus one sbyte. Only MsgID 13330 versus
    /// 13318 and the names tell them apart.
    /// </summary>
    public sbyte cOpen;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomModMemberMicReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.SByte(cOpen);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cOpen = r.SByte();
    }
}

// ---- ChatRoomModRoomAdminLockMicReqDef (13336)
// struct MsgHeadDef; INT(iOpen)
public sealed class ChatRoomModRoomAdminLockMicReqDef : NetMsg
{
    public const ushort MsgID = 13336;
    public const string LuaClass = "ChatRoomModRoomAdminLockMicReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    /// <summary>
    /// iOpen here is a full Int32, not a single sbyte like the cOpen fields elsewhere in this file.
    /// The two encodings are not interchangeable on the wire.
    /// </summary>
    public int iOpen;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomAdminLockMicReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        // The header is followed by just this Int32, so the payload is one 32-bit value.
        w.Int32(iOpen);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iOpen = r.Int32();
    }
}

// ---- ChatRoomModRoomAdminRoomBgReqDef (13337)
// struct MsgHeadDef; INT(iOpen)
public sealed class ChatRoomModRoomAdminRoomBgReqDef : NetMsg
{
    public const ushort MsgID = 13337;
    public const string LuaClass = "ChatRoomModRoomAdminRoomBgReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    /// <summary>
    /// Same layout as ChatRoomModRoomAdminLockMicReqDef, the header plus one Int32 iOpen. Only
    /// MsgID 13337 and the names differ.
    /// </summary>
    public int iOpen;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomAdminRoomBgReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        w.Int32(iOpen);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iOpen = r.Int32();
    }
}

// ---- ChatRoomModRoomIconReqDef (13332)
// struct MsgHeadDef stMsgHeadInfo; str(szRoomIcon)
public sealed class ChatRoomModRoomIconReqDef : NetMsg
{
    public const ushort MsgID = 13332;
    public const string LuaClass = "ChatRoomModRoomIconReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    /// <summary>
    /// The field starts as an empty string, so WriteFields passes a non-null value to Str unless a
    /// caller assigns null.
    /// </summary>
    public string szRoomIcon = "";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomIconReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        // 256 is the size bound for the icon string. ReadFields passes the same 256, so both
        // directions work to one limit.
        w.Str(szRoomIcon, 256);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // The bound passed here must match the one in WriteFields. Changing only one of the two
        // would leave the encoder and decoder using different limits for this field.
        szRoomIcon = r.Str(256);
    }
}

// ---- ChatRoomModRoomNameReqDef (13333)
// struct MsgHeadDef stMsgHeadInfo; str(szRoomName)
public sealed class ChatRoomModRoomNameReqDef : NetMsg
{
    public const ushort MsgID = 13333;
    public const string LuaClass = "ChatRoomModRoomNameReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    public string szRoomName = "";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomNameReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        // The room name uses a bound of 32, the smallest of the three room strings (the icon uses
        // 256 and the notice 512).
        w.Str(szRoomName, 32);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        szRoomName = r.Str(32);
    }
}

// ---- ChatRoomModRoomNoticeReqDef (13334)
// struct MsgHeadDef stMsgHeadInfo; str(szRoomNotice)
public sealed class ChatRoomModRoomNoticeReqDef : NetMsg
{
    public const ushort MsgID = 13334;
    public const string LuaClass = "ChatRoomModRoomNoticeReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    public string szRoomNotice = "";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomNoticeReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        // 512 is the largest string bound in this file, and ReadFields uses the same value.
        w.Str(szRoomNotice, 512);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        szRoomNotice = r.Str(512);
    }
}

// ---- ChatRoomModRoomPositionReqDef (13335)
// struct MsgHeadDef stMsgHeadInfo; INT(iUserID) INT(iPosition)
public sealed class ChatRoomModRoomPositionReqDef : NetMsg
{
    public const ushort MsgID = 13335;
    public const string LuaClass = "ChatRoomModRoomPositionReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    public int iUserID;
    /// <summary>
    /// iUserID comes before iPosition in both directions.
    /// </summary>
    public int iPosition;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomModRoomPositionReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
        // Both fields are Int32, so if the two methods disagreed on order, the values would
        // silently exchange rather than fail. For example, writing user 7 at position 2 and
        // reading in the opposite order would give user 2 at position 7.
        w.Int32(iPosition);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
        iPosition = r.Int32();
    }
}

// ---- ChatRoomRemoveBlackUserReqDef (13321)
// struct MsgHeadDef; INT[200](iUserID)
public sealed class ChatRoomRemoveBlackUserReqDef : NetMsg
{
    public const ushort MsgID = 13321;
    public const string LuaClass = "ChatRoomRemoveBlackUserReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// The array always has 200 slots. Unset slots stay 0 and are still transmitted, because the
    /// write loop covers every slot regardless of how many IDs a caller filled.
    /// </summary>
    public int[] iUserID = new int[200];

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomRemoveBlackUserReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // CheckLength receives the expected count 200 and a label naming this field before the
        // loop writes 200 Int32 values. For example, a caller that fills three IDs still produces
        // 200 entries, and the last 197 are 0.
        WireInit.CheckLength(iUserID, 200, "ChatRoomRemoveBlackUserReqDef.iUserID");
        for (int i = 0; i < 200; i++) { w.Int32(iUserID[i]); }
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // A fresh 200-element array replaces the old one, so earlier references to iUserID are
        // left untouched by decoding.
        iUserID = new int[200];
        for (int i = 0; i < 200; i++) { iUserID[i] = r.Int32(); }
    }
}

// ---- ChatRoomRemoveMemberReqDef (13319)
// struct MsgHeadDef; INT[200](iUserID)
public sealed class ChatRoomRemoveMemberReqDef : NetMsg
{
    public const ushort MsgID = 13319;
    public const string LuaClass = "ChatRoomRemoveMemberReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// Same layout as ChatRoomRemoveBlackUserReqDef: the header followed by exactly 200 Int32 IDs.
    /// Only MsgID 13319 and the names differ.
    /// </summary>
    public int[] iUserID = new int[200];

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomRemoveMemberReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // Before any ID is written, the array is checked against the fixed count of 200. The loop
        // then writes all 200 values, including trailing zeros.
        WireInit.CheckLength(iUserID, 200, "ChatRoomRemoveMemberReqDef.iUserID");
        for (int i = 0; i < 200; i++) { w.Int32(iUserID[i]); }
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = new int[200];
        // Every read consumes exactly 200 Int32 values, whatever the sender meant as filled. The
        // count is fixed, not read from the message.
        for (int i = 0; i < 200; i++) { iUserID[i] = r.Int32(); }
    }
}

// ---- ChatRoomRemoveSilentUserReqDef (13331)
// struct MsgHeadDef stMsgHeadInfo; INT(iUserID)
public sealed class ChatRoomRemoveSilentUserReqDef : NetMsg
{
    public const ushort MsgID = 13331;
    public const string LuaClass = "ChatRoomRemoveSilentUserReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    /// <summary>
    /// The payload is a single Int32 after the header.
    /// </summary>
    public int iUserID;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ChatRoomRemoveSilentUserReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
    }
}

// ---- ChatRoomSilentUserReqDef (13313)
// struct MsgHeadDef; INT(iUserID)
public sealed class ChatRoomSilentUserReqDef : NetMsg
{
    public const ushort MsgID = 13313;
    public const string LuaClass = "ChatRoomSilentUserReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// This class has the same layout as ChatRoomRemoveSilentUserReqDef and
    /// ChatRoomInviteGuestReqDef: the header plus one Int32. The MsgID and names alone separate
    /// them.
    /// </summary>
    public int iUserID;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomSilentUserReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iUserID);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        iUserID = r.Int32();
    }
}

// ---- ChatRoomUpgradeQualityReqDef (13326)
// struct MsgHeadDef; TINY(cToLv)
public sealed class ChatRoomUpgradeQualityReqDef : NetMsg
{
    public const ushort MsgID = 13326;
    public const string LuaClass = "ChatRoomUpgradeQualityReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// cToLv is a signed byte, so levels above 127 cannot be represented in this field.
    /// </summary>
    public sbyte cToLv;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomUpgradeQualityReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        // The header is written before the single-byte level, and ReadFields follows that same
        // order.
        w.SByte(cToLv);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        cToLv = r.SByte();
    }
}

// ---- ModFansTitleReqDef (13338)
// struct MsgHeadDef stMsgHeadInfo; str(szFansTitle)
public sealed class ModFansTitleReqDef : NetMsg
{
    public const ushort MsgID = 13338;
    public const string LuaClass = "ModFansTitleReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef stMsgHeadInfo = new();
    public string szFansTitle = "";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => stMsgHeadInfo;

    public ModFansTitleReqDef()
    {
        stMsgHeadInfo.cVersion = 3;
        stMsgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(stMsgHeadInfo, "MsgHeadDef");
        // The title uses the same bound of 32 as the room name, and ReadFields passes the matching
        // value.
        w.Str(szFansTitle, 32);
    }

    protected internal override void ReadFields(WireReader r)
    {
        stMsgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        szFansTitle = r.Str(32);
    }
}

// ---- ChatRoomGetRoomBgInfoReqDef (13327)
// struct MsgHeadDef msgHeadInfo
public sealed class ChatRoomGetRoomBgInfoReqDef : NetMsg
{
    public const ushort MsgID = 13327;
    public const string LuaClass = "ChatRoomGetRoomBgInfoReqDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";

    public MsgHeadDef msgHeadInfo = new();

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomGetRoomBgInfoReqDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        // The payload is empty, so the header is the whole message. WriteFields and ReadFields
        // each handle only MsgHeadDef.
        w.Struct(msgHeadInfo, "MsgHeadDef");
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
    }
}

// ---- ChatRoomGetRoomBgInfoResDef (13328)
// struct MsgHeadDef msgHeadInfo; INT(iNum); the trailing custom stream is not supported.
public sealed class ChatRoomGetRoomBgInfoResDef : NetMsg
{
    public const ushort MsgID = 13328;
    public const string LuaClass = "ChatRoomGetRoomBgInfoResDef";
    public const string LuaModule = "ChatRoomClientMgrMsg.lua";
    /// <summary>
    /// LuaCustomStream is never written to the wire. It only feeds the exception raised by the two
    /// trailer overrides below.
    /// </summary>
    public const string LuaCustomStream = "lua/ChatRoomClientMgrMsg.lua:327";

    public MsgHeadDef msgHeadInfo = new();
    /// <summary>
    /// iNum is carried as a plain Int32 after the header. This class decodes nothing after it,
    /// because both trailer methods throw.
    /// </summary>
    public int iNum;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public ChatRoomGetRoomBgInfoResDef()
    {
        msgHeadInfo.cVersion = 3;
        msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
        w.Struct(msgHeadInfo, "MsgHeadDef");
        w.Int32(iNum);
    }

    protected internal override void ReadFields(WireReader r)
    {
        msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        // ReadFields stops after iNum. Any further bytes are left for ReadTrailer, which refuses
        // them.
        iNum = r.Int32();
    }

    /// <summary>
    /// Any call to ReadTrailer throws a WireFormatException built from LuaClass and
    /// LuaCustomStream. A caller that decodes the trailer gets an exception rather than a value.
    /// </summary>
    protected internal override void ReadTrailer(WireReader r)
        => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);

    /// <summary>
    /// WriteTrailer throws the same way, so only the header and iNum from WriteFields can be
    /// encoded for this message.
    /// </summary>
    protected internal override void WriteTrailer(WireWriter w)
        => throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
}
