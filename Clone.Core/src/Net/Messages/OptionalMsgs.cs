/*
 * Defines the table-lobby messages: create and join requests, a join reply, a table-id notice,
 * list pull requests and replies for two table families, a per-table list entry, and a spectator
 * seating request. Every message class writes a MsgHeadDef first, stamped by its constructor with
 * version 3 and its MsgID, and then its fields in declaration order, and ReadFields consumes that
 * same sequence. The create and join requests carry the user token in a fixed 32-byte string slot,
 * so every field after it sits at a constant offset.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
  public sealed class CreatePublicTableReqDef : NetMsg
  {
    public const string LuaClass = "CreatePublicTableReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 65450;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// Per the inline width note, szUserToken occupies a fixed 32-byte slot on the wire whatever
    /// the length of the string held here.
    /// </summary>
    public string szUserToken = "";
    public sbyte cVipType;

    public CreatePublicTableReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// After the header the payload is the 32-byte token plus 1 byte for cVipType, 33 bytes by
    /// field width.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Str(szUserToken, 32); // szStr bytes[32]
      w.SByte(cVipType); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      szUserToken = r.Str(32); // szStr bytes[32]
      cVipType = r.SByte(); // i8
    }
  }

  public sealed class JoinPCPublicTableReqDef : NetMsg
  {
    public const string LuaClass = "JoinPCPublicTableReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 61186;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    public string szUserToken = "";
    public short sPublicTableID;
    public sbyte cVipType;
    /// <summary>
    /// The layout matches JoinPublicTableReqDef with one extra trailing i8, cIsSpectator, so the
    /// two requests differ by exactly one byte by field width.
    /// </summary>
    public sbyte cIsSpectator;

    public JoinPCPublicTableReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// Order and widths: token 32, sPublicTableID 2, cVipType 1, cIsSpectator 1, for 36 bytes after
    /// the header.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Str(szUserToken, 32); // szStr bytes[32]
      w.Int16(sPublicTableID); // i16
      w.SByte(cVipType); // i8
      w.SByte(cIsSpectator); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      szUserToken = r.Str(32); // szStr bytes[32]
      sPublicTableID = r.Int16(); // i16
      cVipType = r.SByte(); // i8
      cIsSpectator = r.SByte(); // i8
    }
  }

  public sealed class JoinPublicTableReqDef : NetMsg
  {
    public const string LuaClass = "JoinPublicTableReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 65451;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    public string szUserToken = "";
    /// <summary>
    /// sPublicTableID is a signed i16, so only ids from -32768 to 32767 can be sent.
    /// </summary>
    public short sPublicTableID;
    public sbyte cVipType;

    public JoinPublicTableReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// Order and widths: 32-byte token, i16 table id, i8 cVipType, for 35 bytes after the header.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Str(szUserToken, 32); // szStr bytes[32]
      w.Int16(sPublicTableID); // i16
      w.SByte(cVipType); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      szUserToken = r.Str(32); // szStr bytes[32]
      sPublicTableID = r.Int16(); // i16
      cVipType = r.SByte(); // i8
    }
  }

  public sealed class JoinPublicTableResDef : NetMsg
  {
    public const string LuaClass = "JoinPublicTableResDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 65452;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// cRet is the whole payload. This class copies it as one signed byte in each direction and
    /// does not interpret its value.
    /// </summary>
    public sbyte cRet;

    public JoinPublicTableResDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.SByte(cRet); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      cRet = r.SByte(); // i8
    }
  }

  public sealed class PublicTableInfoNoticeDef : NetMsg
  {
    public const string LuaClass = "PublicTableInfoNoticeDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 4176;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// The notice carries only the header and a signed 16-bit table id, 2 bytes of payload by field
    /// width.
    /// </summary>
    public short sPublicTableID;

    public PublicTableInfoNoticeDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Int16(sPublicTableID); // i16
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      sPublicTableID = r.Int16(); // i16
    }
  }

  /// <summary>
  /// Headerless 4-byte entry: an i16 table id and then two i8 values. Because cCurPlayerNum is a
  /// signed byte, it holds at most 127.
  /// </summary>
  public sealed class PublicTableListInfoDef : WireStruct
  {
    public const string LuaClass = "PublicTableListInfoDef";
    public const string LuaModule = "OptionalMsgs.lua";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;

    public short sPublicTableID;
    public sbyte cCurPlayerNum;
    public sbyte cTemp;

    public PublicTableListInfoDef()
    {
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Int16(sPublicTableID); // i16
      w.SByte(cCurPlayerNum); // i8
      w.SByte(cTemp); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      sPublicTableID = r.Int16(); // i16
      cCurPlayerNum = r.SByte(); // i8
      cTemp = r.SByte(); // i8
    }
  }

  public sealed class PullPCPublicTableListReqDef : NetMsg
  {
    public const string LuaClass = "PullPCPublicTableListReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 61184;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public PullPCPublicTableListReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// This is a header-only request: the payload is exactly the MsgHeadDef, with nothing after it.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
    }
  }

  public sealed class PullPCPublicTableListResDef : NetMsg
  {
    public const string LuaClass = "PullPCPublicTableListResDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 61185;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// The two i16 id bounds come before the two i32 counts, for 12 bytes after the header by field
    /// width.
    /// </summary>
    public short sStartPublicId;
    public short sEndPublicId;
    public int iMaxPlayerNum;
    public int iNum;
    public const string LuaCustomStream = "lua/OptionalMsgs.lua:112";

    public PullPCPublicTableListResDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      // Order: header, sStartPublicId, sEndPublicId, iMaxPlayerNum, iNum. The counts appear in the
      // reverse order from PullPublicTableListResDef.
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Int16(sStartPublicId); // i16
      w.Int16(sEndPublicId); // i16
      w.Int32(iMaxPlayerNum); // i32
      w.Int32(iNum); // i32
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      sStartPublicId = r.Int16(); // i16
      sEndPublicId = r.Int16(); // i16
      iMaxPlayerNum = r.Int32(); // i32
      iNum = r.Int32(); // i32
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

  public sealed class PullPublicTableListReqDef : NetMsg
  {
    public const string LuaClass = "PullPublicTableListReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 65448;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public PullPublicTableListReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      // Like PullPCPublicTableListReqDef, this request sends only its header, and the two differ
      // only in MsgID and class name.
      w.Struct(msgHeadInfo, "MsgHeadDef");
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
    }
  }

  public sealed class PullPublicTableListResDef : NetMsg
  {
    public const string LuaClass = "PullPublicTableListResDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 65449;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// Here iNum precedes iMaxPlayerNum and there are no id-range fields, so this reply and
    /// PullPCPublicTableListResDef cannot decode each other's bytes.
    /// </summary>
    public int iNum;
    public int iMaxPlayerNum;
    public const string LuaCustomStream = "lua/OptionalMsgs.lua:22";

    public PullPublicTableListResDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Int32(iNum); // i32
      w.Int32(iMaxPlayerNum); // i32
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      iNum = r.Int32(); // i32
      iMaxPlayerNum = r.Int32(); // i32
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

  public sealed class SpectatorSitDownReqDef : NetMsg
  {
    public const string LuaClass = "SpectatorSitDownReqDef";
    public const string LuaModule = "OptionalMsgs.lua";
    public const ushort MsgID = 4626;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// cIsSpectator and cPos are single signed bytes, 2 bytes after the header, and neither is
    /// range-checked in this class.
    /// </summary>
    public sbyte cIsSpectator;
    public sbyte cPos;

    public SpectatorSitDownReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.SByte(cIsSpectator); // i8
      w.SByte(cPos); // i8
    }

    protected internal override void ReadFields(WireReader r)
    {
      // Reading overwrites the constructor's version and MsgID stamp with whatever header arrived.
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      cIsSpectator = r.SByte(); // i8
      cPos = r.SByte(); // i8
    }
  }
}
