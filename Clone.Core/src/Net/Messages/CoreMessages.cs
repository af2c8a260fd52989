/*
 * Defines the common message types and one nested record, each class turning its fields into an
 * ordered stream through WireWriter and rebuilding them through WireReader. Every NetMsg subclass
 * here holds a MsgHeadDef in msgHeadInfo, and its constructor sets that header's cVersion to 3 and
 * its iMsgType to the same number as its MsgID. WriteFields writes the header first and then the
 * body fields, and ReadFields reads them back in exactly the same order and with the same calls.
 * The Wire* overrides report each class's Lua class name, module, id and live header.
 * ClientServerInfoDef is the only WireStruct; it has no header and no id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Request sent under id 65440 that carries a user id, a server id, a token of width 32 and six
    /// one-byte flags after the header. AuthenResDef below uses the next id, 65441.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class AuthenReqDef : NetMsg
    {
        /// <summary>
        /// WireName returns this string, so renaming the C# class does not change the name the
        /// message reports unless this constant changes as well.
        /// </summary>
        public const string LuaClass = "AuthenReqDef";
        /// <summary>
        /// Every class in this file reports this same module name through WireModule.
        /// </summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>
        /// The constructor writes this value into msgHeadInfo.iMsgType as a separate literal. If
        /// one is changed without the other, WireMsgId and the header that WriteFields sends
        /// disagree.
        /// </summary>
        public const ushort MsgID = 65440;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        /// <summary>
        /// Returns the field itself, not a value saved at construction. After ReadFields, or after
        /// a caller assigns a new MsgHeadDef, it reports the new header object.
        /// </summary>
        public override MsgHeadDef WireHeader => msgHeadInfo;

        /// <summary>
        /// Field initializers run before the constructor body, so the header already exists when
        /// the constructor sets cVersion and iMsgType on it. ReadFields later puts a different
        /// instance in its place.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iUserID;                                    // I
        public ushort iServerID;                               // H
        public sbyte cReconnect;                               // c
        public sbyte cRank;                                    // c
        /// <summary>
        /// Starts as an empty string rather than null, so a new request can be written without the
        /// caller setting a token. The width 32 is repeated in WriteFields and ReadFields, and the
        /// two must stay equal.
        /// </summary>
        public string szUserToken = "";                        // s[32]
        public sbyte cNetFlag;                                 // c
        public sbyte cVipType;                                 // c
        public sbyte cLoginType;                               // c
        public sbyte cNowVerType;                              // c

        /// <summary>
        /// Sets version 3 and this message's id so a new instance is ready to write. Reading does
        /// not depend on these values, because ReadFields replaces the whole header.
        /// </summary>
        public AuthenReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65440;
        }

        /// <summary>
        /// Writes the header, then each field in declaration order, with the call matching the
        /// field's C# type: Int32 for int, UInt16 for ushort, SByte for sbyte. ReadFields must
        /// mirror this sequence call for call. Inserting, dropping or reordering a call here
        /// without the same change there shifts every later field on the reading side.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The header goes first, with its type name passed along. ReadFields also reads it
            // before any body field.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.UInt16(iServerID);
            w.SByte(cReconnect);
            w.SByte(cRank);
            // The token is written with width 32, the same argument that ReadFields passes to
            // r.Str for this field.
            w.Str(szUserToken, 32);
            w.SByte(cNetFlag);
            w.SByte(cVipType);
            w.SByte(cLoginType);
            w.SByte(cNowVerType);
        }

        /// <summary>
        /// Rebuilds the message from the stream in the order WriteFields used and overwrites every
        /// field, the header included.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            // A new MsgHeadDef is passed to r.Struct and the result replaces msgHeadInfo. The
            // version and id set by the constructor therefore do not survive a read, and
            // WireHeader then reports the header that r.Struct returned.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            iServerID = r.UInt16();
            cReconnect = r.SByte();
            cRank = r.SByte();
            szUserToken = r.Str(32);
            cNetFlag = r.SByte();
            cVipType = r.SByte();
            cLoginType = r.SByte();
            cNowVerType = r.SByte();
        }
    }

    /// <summary>
    /// Message 65441: after the header come a signed error byte, ten int values, one long value and
    /// one final int, eleven Int32 calls and one Int64 call in all.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class AuthenResDef : NetMsg
    {
        public const string LuaClass = "AuthenResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65441;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public sbyte cError;                                   // c
        public int iUserID;                                    // I
        public int iGameID;                                    // I
        public int iPlayServerID;                              // I
        public int iCenterServerID;                            // I
        /// <summary>
        /// Held as a signed 32-bit int, so it can carry values only up to 2147483647.
        /// </summary>
        public int iServerTime;                                // I
        public int iBasePoint;                                 // I
        public int iMinPoint;                                  // I
        public int iMaxPoint;                                  // I
        public int iTableJQ;                                   // I
        public int iJQLimitMin;                                // I
        /// <summary>
        /// The only 64-bit field in this message, placed between two Int32 fields. WriteFields and
        /// ReadFields must both use Int64 at exactly this position, or iJQKickLimit is read from
        /// the wrong place.
        /// </summary>
        public long llJQLimitMax;                              // l
        public int iJQKickLimit;                               // I

        public AuthenResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65441;
        }

        /// <summary>
        /// cError goes first, then the run of ints, with llJQLimitMax second to last. ReadFields
        /// repeats this order exactly.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cError);
            w.Int32(iUserID);
            w.Int32(iGameID);
            w.Int32(iPlayServerID);
            w.Int32(iCenterServerID);
            w.Int32(iServerTime);
            w.Int32(iBasePoint);
            w.Int32(iMinPoint);
            w.Int32(iMaxPoint);
            w.Int32(iTableJQ);
            w.Int32(iJQLimitMin);
            w.Int64(llJQLimitMax);
            w.Int32(iJQKickLimit);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // This replaces the header as in every other ReadFields in this file, so cVersion and
            // iMsgType after a read are whatever r.Struct produced.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cError = r.SByte();
            iUserID = r.Int32();
            iGameID = r.Int32();
            iPlayServerID = r.Int32();
            iCenterServerID = r.Int32();
            iServerTime = r.Int32();
            iBasePoint = r.Int32();
            iMinPoint = r.Int32();
            iMaxPoint = r.Int32();
            iTableJQ = r.Int32();
            iJQLimitMin = r.Int32();
            llJQLimitMax = r.Int64();
            iJQKickLimit = r.Int32();
        }
    }

    /// <summary>
    /// Header-only message with id 36865: its body is just msgHeadInfo. The id in the header is all
    /// that tells it apart from the other header-only messages in this file.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class BGameExitMsgDef : NetMsg
    {
        public const string LuaClass = "BGameExitMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 36865;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        // fields
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public BGameExitMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 36865;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }
        /// <summary>
        /// Reads the header and nothing more, matching WriteFields, which writes nothing after it.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Message 4135 whose field part is the header followed by a single int, iPlayerNum. It also
    /// overrides the trailer methods.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class BigGameEndPlayerInfoNotice : NetMsg
    {
        public const string LuaClass = "BigGameEndPlayerInfoNotice";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4135;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iPlayerNum;                                 // I

        public BigGameEndPlayerInfoNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4135;
        }

        /// <summary>
        /// Writes only the header and iPlayerNum. The trailer overrides below are separate methods
        /// and are not called from here.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iPlayerNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iPlayerNum = r.Int32();
        }

        protected internal override void ReadTrailer(WireReader r) =>
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        protected internal override void WriteTrailer(WireWriter w) =>
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);

        public const string LuaCustomStream = "lua/CommonMsgs.lua:677";
    }

    /// <summary>
    /// Header-only request with id 4103. A new instance writes just the header that the constructor
    /// set.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CancelMatchReqDef : NetMsg
    {
        public const string LuaClass = "CancelMatchReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4103;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public CancelMatchReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4103;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Message 4132 that carries one signed byte, cPos, after the header. The neighbouring
    /// CancelReadyReqDef, id 4131, carries no body at all.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CancelReadyNoticeDef : NetMsg
    {
        public const string LuaClass = "CancelReadyNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4132;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        /// <summary>
        /// Signed byte, so only -128 to 127 fit. It passes through SByte unchanged in both
        /// directions.
        /// </summary>
        public sbyte cPos;                                     // c

        public CancelReadyNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4132;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
        }
    }

    /// <summary>
    /// Header-only request with id 4131. Its field stream is the MsgHeadDef struct alone.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CancelReadyReqDef : NetMsg
    {
        public const string LuaClass = "CancelReadyReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4131;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public CancelReadyReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4131;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Request 65442 carrying a user id, a token of width 32 and room options that alternate
    /// between 16-bit and 8-bit widths.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CenterCreateChooseRoomReqDef : NetMsg
    {
        public const string LuaClass = "CenterCreateChooseRoomReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65442;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iUserID;                                    // I
        public string szUserToken = "";                        // s[32]
        /// <summary>
        /// Declared ushort whatever its prefix says, and passed through UInt16, so it holds 0 to
        /// 65535. Changing its type means changing the write call and the read call together.
        /// </summary>
        public ushort iGameModeType;                           // H
        public ushort usPwd;                                   // H
        public sbyte cNeedPwd;                                 // c
        public sbyte cVipType;                                 // c
        /// <summary>
        /// usTemp, cTemp and usTemp1 are written and read like any other field. They keep their
        /// positions in the stream, so cFeeType and the fields after it stay aligned only while
        /// they remain in place.
        /// </summary>
        public ushort usTemp;                                  // H
        public sbyte cFeeType;                                 // c
        public sbyte cTemp;                                    // c
        public ushort usTemp1;                                 // H

        public CenterCreateChooseRoomReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65442;
        }

        /// <summary>
        /// This order differs from ChooseRoomInfoNoticeDef, which puts cNeedPwd before
        /// iGameModeType and usPwd. Each class keeps its own layout, and copying one into the other
        /// would misread the fields.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Str(szUserToken, 32);
            w.UInt16(iGameModeType);
            w.UInt16(usPwd);
            w.SByte(cNeedPwd);
            w.SByte(cVipType);
            w.UInt16(usTemp);
            w.SByte(cFeeType);
            w.SByte(cTemp);
            w.UInt16(usTemp1);
        }

        /// <summary>
        /// Mirrors WriteFields call for call: int, string of width 32, two ushorts, two sbytes,
        /// ushort, two sbytes, ushort.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            szUserToken = r.Str(32);
            iGameModeType = r.UInt16();
            usPwd = r.UInt16();
            cNeedPwd = r.SByte();
            cVipType = r.SByte();
            usTemp = r.UInt16();
            cFeeType = r.SByte();
            cTemp = r.SByte();
            usTemp1 = r.UInt16();
        }
    }

    /// <summary>
    /// Message 65298 whose field part is the header followed by one int, iNum. Like
    /// BigGameEndPlayerInfoNotice, it also overrides the trailer methods.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CenterServerResDef : NetMsg
    {
        public const string LuaClass = "CenterServerResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65298;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iNum;                                       // I

        public CenterServerResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65298;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iNum = r.Int32();
        }

        protected internal override void ReadTrailer(WireReader r) =>
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);
        protected internal override void WriteTrailer(WireWriter w) =>
            throw WireFormatException.NotPorted(LuaClass, LuaCustomStream);

        public const string LuaCustomStream = "lua/CommonMsgs.lua:59";
    }

    /// <summary>
    /// Message 4105 with the same body as ChangePlayerModeReqDef, id 4104: cPos then cMode, one
    /// signed byte each. Only the id in the header tells them apart.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ChangePlayerModeNoticeDef : NetMsg
    {
        public const string LuaClass = "ChangePlayerModeNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4105;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public sbyte cPos;                                     // c
        public sbyte cMode;                                    // c

        public ChangePlayerModeNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4105;
        }

        /// <summary>
        /// cPos is written before cMode. Swapping these two calls without swapping them in
        /// ReadFields would exchange the values on the reading side, so cPos 2 and cMode 1 would
        /// arrive as cPos 1 and cMode 2.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cMode);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cMode = r.SByte();
        }
    }

    /// <summary>
    /// Request 4104 whose body matches ChangePlayerModeNoticeDef. A field added to one class does
    /// not appear in the other unless it is added there as well.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ChangePlayerModeReqDef : NetMsg
    {
        public const string LuaClass = "ChangePlayerModeReqDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4104;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public sbyte cPos;                                     // c
        public sbyte cMode;                                    // c

        public ChangePlayerModeReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4104;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cMode);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cMode = r.SByte();
        }
    }

    /// <summary>
    /// Header-only message with id 4109. WriteFields and ReadFields handle only msgHeadInfo.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ChangeTableResDef : NetMsg
    {
        public const string LuaClass = "ChangeTableResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4109;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public ChangeTableResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4109;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Message 4126 with a long table id first, then an int room id, then a mix of signed bytes and
    /// 16-bit values, ending with usTemp1.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ChooseRoomInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "ChooseRoomInfoNoticeDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4126;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        /// <summary>
        /// The first body field, written with Int64. A reader must take it whole before
        /// iChooseRoomID, otherwise every later field shifts.
        /// </summary>
        public long llTableID;                                 // l
        public int iChooseRoomID;                              // I
        public sbyte cNeedPwd;                                 // c
        public sbyte cRoomOwnerPos;                            // c
        public ushort iGameModeType;                           // H
        public ushort usPwd;                                   // H
        public ushort usTemp;                                  // H
        /// <summary>
        /// Unsigned 16-bit, so 0 to 65535. A larger cost cannot be stored in this field.
        /// </summary>
        public ushort usCostDiamond;                           // H
        public sbyte cFeeType;                                 // c
        /// <summary>
        /// Signed byte, so the largest value it can hold is 127.
        /// </summary>
        public sbyte cAutoReadyTime;                           // c
        public ushort usTemp1;                                 // H

        public ChooseRoomInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4126;
        }

        /// <summary>
        /// Follows declaration order: long, int, two sbytes, four ushorts, two sbytes, ushort.
        /// ReadFields uses the same sequence.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llTableID);
            w.Int32(iChooseRoomID);
            w.SByte(cNeedPwd);
            w.SByte(cRoomOwnerPos);
            w.UInt16(iGameModeType);
            w.UInt16(usPwd);
            w.UInt16(usTemp);
            w.UInt16(usCostDiamond);
            w.SByte(cFeeType);
            w.SByte(cAutoReadyTime);
            w.UInt16(usTemp1);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llTableID = r.Int64();
            iChooseRoomID = r.Int32();
            cNeedPwd = r.SByte();
            cRoomOwnerPos = r.SByte();
            iGameModeType = r.UInt16();
            usPwd = r.UInt16();
            usTemp = r.UInt16();
            usCostDiamond = r.UInt16();
            cFeeType = r.SByte();
            cAutoReadyTime = r.SByte();
            usTemp1 = r.UInt16();
        }
    }

    /// <summary>
    /// Message 4133 carrying two signed bytes, cPos and then cPosState, after the header.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ChooseRoomMovePosMsgDef : NetMsg
    {
        public const string LuaClass = "ChooseRoomMovePosMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4133;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public sbyte cPos;                                     // c
        public sbyte cPosState;                                // c

        public ChooseRoomMovePosMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4133;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cPos);
            w.SByte(cPosState);
        }

        /// <summary>
        /// Reads cPos before cPosState, the same order WriteFields uses.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPos = r.SByte();
            cPosState = r.SByte();
        }
    }

    /// <summary>
    /// Message 4100 holding a player's profile: an int user id, a nickname of width 32, 64-bit and
    /// 32-bit counters, one-byte flags, a head URL of width 256 and a trailing long. It mixes
    /// string, 64-bit, 32-bit and 8-bit fields in one ordered run.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ClientPlayerInfoDef : NetMsg
    {
        public const string LuaClass = "ClientPlayerInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4100;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iUserID;                                    // I
        public string szNickName = "";                         // s[32]
        /// <summary>
        /// Declared long and passed through Int64 on both sides, like lExp right after it, whatever
        /// its prefix suggests.
        /// </summary>
        public long iJQ;                                       // q
        public long lExp;                                      // q
        public int iLoseNum;                                   // I
        public int iWinNum;                                    // I
        public int iVipExp;                                    // I
        public sbyte cTableNumExtra;                           // c
        public sbyte cSexType;                                 // c
        /// <summary>
        /// Width 256, eight times the nickname's 32. Both widths are repeated in WriteFields and
        /// ReadFields and must match there.
        /// </summary>
        public string szHeadUrl = "";                          // s[256]
        public int iChatFrame;                                 // I
        /// <summary>
        /// Declared int and passed through Int32 like iChatFrame, so it takes a full 32-bit slot
        /// whatever its prefix suggests.
        /// </summary>
        public int cHeadFrame;                                 // I
        /// <summary>
        /// The only unsigned byte in this message, written and read with Byte, so it holds 0 to
        /// 255. The sbyte fields around it hold -128 to 127.
        /// </summary>
        public byte cVipLv;                                    // B
        public sbyte cPlayerState;                             // c
        public sbyte cTemp;                                    // c
        public sbyte cRankLevel;                               // c
        public int iTemp;                                      // I
        public int iDiamond;                                   // I
        public sbyte cRobot;                                   // c
        public sbyte cPartnerFlag;                             // c
        public long llPlayVipExp;                              // l

        public ClientPlayerInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4100;
        }

        /// <summary>
        /// Writes the header, then all twenty fields in declaration order. ReadFields must use the
        /// same calls and widths in the same sequence.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Str(szNickName, 32);
            w.Int64(iJQ);
            w.Int64(lExp);
            w.Int32(iLoseNum);
            w.Int32(iWinNum);
            w.Int32(iVipExp);
            w.SByte(cTableNumExtra);
            w.SByte(cSexType);
            // The head URL sits between cSexType and iChatFrame. If its width argument here
            // differs from the one in ReadFields, every field after it is read from the wrong
            // place.
            w.Str(szHeadUrl, 256);
            w.Int32(iChatFrame);
            w.Int32(cHeadFrame);
            w.Byte(cVipLv);
            w.SByte(cPlayerState);
            w.SByte(cTemp);
            w.SByte(cRankLevel);
            w.Int32(iTemp);
            w.Int32(iDiamond);
            w.SByte(cRobot);
            w.SByte(cPartnerFlag);
            w.Int64(llPlayVipExp);
        }

        /// <summary>
        /// Reads the same twenty fields in the same order. r.Byte for cVipLv is the only unsigned
        /// one-byte read in this method.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            szNickName = r.Str(32);
            iJQ = r.Int64();
            lExp = r.Int64();
            iLoseNum = r.Int32();
            iWinNum = r.Int32();
            iVipExp = r.Int32();
            cTableNumExtra = r.SByte();
            cSexType = r.SByte();
            szHeadUrl = r.Str(256);
            iChatFrame = r.Int32();
            cHeadFrame = r.Int32();
            cVipLv = r.Byte();
            cPlayerState = r.SByte();
            cTemp = r.SByte();
            cRankLevel = r.SByte();
            iTemp = r.Int32();
            iDiamond = r.Int32();
            cRobot = r.SByte();
            cPartnerFlag = r.SByte();
            llPlayVipExp = r.Int64();
        }
    }

    /// <summary>
    /// Headerless record derived from WireStruct rather than NetMsg. It has no MsgID, WireMsgId or
    /// WireHeader, and its WriteFields writes only the four fields below.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ClientServerInfoDef : WireStruct
    {
        public const string LuaClass = "ClientServerInfoDef";
        public const string LuaModule = "CommonMsgs.lua";
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        /// <summary>
        /// iIP and iIP2 are unsigned and go through UInt32, while iPort and iPort2 are signed and
        /// go through Int32. Each pair is written as iIP value then port.
        /// </summary>
        public uint iIP;                                       // I
        public int iPort;                                      // i
        public uint iIP2;                                      // I
        public int iPort2;                                     // i

        /// <summary>
        /// Empty constructor: there is no header to set, so all four fields start at 0.
        /// </summary>
        public ClientServerInfoDef()
        {
        }

        /// <summary>
        /// Writes iIP, iPort, iIP2, iPort2 in that order, and ReadFields reads the same four in the
        /// same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.UInt32(iIP);
            w.Int32(iPort);
            w.UInt32(iIP2);
            w.Int32(iPort2);
        }

        protected internal override void ReadFields(WireReader r)
        {
            iIP = r.UInt32();
            iPort = r.Int32();
            iIP2 = r.UInt32();
            iPort2 = r.Int32();
        }
    }

    /// <summary>
    /// Message 65284 carrying two signed 16-bit values and then a 32-bit iErrorID after the header.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CommonClientResDef : NetMsg
    {
        public const string LuaClass = "CommonClientResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65284;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        /// <summary>
        /// A short, so -32768 to 32767, written with Int16. iResult and iFlag are the only 16-bit
        /// signed fields in this file.
        /// </summary>
        public short iResult;                                  // h
        public short iFlag;                                    // h
        public int iErrorID;                                   // I

        public CommonClientResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65284;
        }

        /// <summary>
        /// Writes the header, the two Int16 values and then the Int32 error id. ReadFields reads
        /// back in the same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int16(iResult);
            w.Int16(iFlag);
            w.Int32(iErrorID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = r.Int16();
            iFlag = r.Int16();
            iErrorID = r.Int32();
        }
    }

    /// <summary>
    /// Header-only message with id 4125. Its whole field stream is msgHeadInfo.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles", Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CommonGameStartMsgDef : NetMsg
    {
        public const string LuaClass = "CommonGameStartMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4125;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        // fields
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public CommonGameStartMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4125;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Header-only message with id 65281. With no body, its WriteFields output is the MsgHeadDef
    /// struct alone.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CommonKeepAliveMsgDef : NetMsg
    {
        public const string LuaClass = "CommonKeepAliveMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65281;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public CommonKeepAliveMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65281;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// Message 65285 with one int after the header. Its iResult is a 32-bit int, while
    /// CommonClientResDef's iResult is a 16-bit short, so the two are written with different calls
    /// and do not share a layout.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class CommonMsgDef : NetMsg
    {
        public const string LuaClass = "CommonMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 65285;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01
        public int iResult;                                    // I

        public CommonMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 65285;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iResult);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iResult = r.Int32();
        }
    }

    /// <summary>
    /// Header-only message with id 4110. Like the other header-only classes, only the iMsgType
    /// value set in its constructor sets it apart.
    /// </summary>
    [SuppressMessage("Style", "IDE1006:Naming Styles",
        Justification = "Generated names mirror the wire schema (def / Lua field names).")]
    public sealed class ContinueResDef : NetMsg
    {
        public const string LuaClass = "ContinueResDef";
        public const string LuaModule = "CommonMsgs.lua";
        public const ushort MsgID = 4110;
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();     // M-01

        public ContinueResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4110;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        /// <summary>
        /// Reads only the header. The MsgHeadDef instance set in the constructor is replaced here
        /// as well.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }
}
