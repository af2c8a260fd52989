/*
 * Defines the game's message classes and one nested struct, each pairing a WriteFields that emits
 * fields in declaration order with a ReadFields that consumes them in exactly that order. Each
 * class with a MsgHeadDef stamps it in its constructor with version 3 and a message type equal to
 * its MsgID, and sends it first. Fixed-size arrays go out element by element with no length
 * prefix, so both sides must agree on every count, and 2D arrays go row by row.
 * PokerKingOtherBetInfoDef is nested into three messages through w.Struct and r.Struct. The three
 * record classes carry no header and share MsgID 65535.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{

    // 基础信息推送
    public sealed class PokerKingBaseInfoNotice : NetMsg
    {
        /// <summary>
        /// Matches the iMsgType literal that the constructor writes into the header, so the two
        /// values must be changed together.
        /// </summary>
        public const ushort MsgID = 40986;
        public const string LuaClass = "PokerKingBaseInfoNotice";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            /// <summary>
            /// Exposed as WireHeader and written before every other field. ReadFields swaps in the
            /// received header object.
            /// </summary>
            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Sent as exactly 100 signed bytes. WriteFields indexes only 0 to 99, so any extra
        /// elements are not sent, and ReadFields always rebuilds a 100-element array.
        /// </summary>
        public sbyte[] clast100Result = new sbyte[100];
        public PokerKingOtherBetInfoDef otherBetInfo = new PokerKingOtherBetInfoDef();
        /// <summary>
        /// 5 rows of 7, sent row-major as 35 UInt16 values: row 0 columns 0 to 6, then row 1, and
        /// so on. For example, element [2][3] is zero-based value 2*7+3 = 17.
        /// </summary>
        public ushort[][] usMyBetInfo = WireInit.Rows<ushort[]>(5, () => new ushort[7]);

        /// <summary>
        /// Stamps the header so a freshly built notice carries version 3 and its own type. A later
        /// ReadFields overwrites this header with the received one.
        /// </summary>
        public PokerKingBaseInfoNotice()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40986;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            // The loop below indexes 0 to 99 unconditionally, so the array must have at least 100
            // elements when this line runs.
            WireInit.CheckLength(clast100Result, 100, "PokerKingBaseInfoNotice.clast100Result");
            for (int i = 0; i < 100; i++) w.SByte(clast100Result[i]);
            // The nested struct writes its 60 by 7 table with no header of its own, between the
            // 100 results and this message's 35 bet values.
            w.Struct(otherBetInfo,"PokerKingOtherBetInfoDef");
            // The outer array and each row are checked separately, because the rows of a jagged
            // array can differ in length.
            WireInit.CheckLength(usMyBetInfo, 5, "PokerKingBaseInfoNotice.usMyBetInfo");
            for (int i = 0; i < 5; i++)
            {
                WireInit.CheckLength(usMyBetInfo[i], 7, "PokerKingBaseInfoNotice.usMyBetInfo");
                for (int v = 0; v < 7; v++)
                {
                    w.UInt16(usMyBetInfo[i][v]);
                }
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // New arrays are allocated rather than the old ones being filled, so any reference
            // taken to a previous array keeps the old contents.
            clast100Result = new sbyte[100];
            for (int i = 0; i < 100; i++) clast100Result[i] = r.SByte();
            // Consumes the struct's 420 values at the same position WriteFields put them: after
            // the results and before usMyBetInfo.
            otherBetInfo = r.Struct<PokerKingOtherBetInfoDef>(new PokerKingOtherBetInfoDef());
            // The shape is fixed here at 5 by 7, mirroring the write loops. Nothing on the wire
            // states the dimensions.
            usMyBetInfo = new ushort[5][];
            for (int i = 0; i < 5; i++)
            {
                usMyBetInfo[i] = new ushort[7];
                for (int v = 0; v < 7; v++)
                {
                    usMyBetInfo[i][v] = r.UInt16();
                }
            }
        }
    }

    // 玩家下注请求
    public sealed class PokerKingBetReqDef : NetMsg
    {
        public const ushort MsgID = 40981;
        public const string LuaClass = "PokerKingBetReqDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Written immediately after the header and before cBetArea. The response class sends the
        /// same two values in the opposite order.
        /// </summary>
        public sbyte iBetIndex;
        public sbyte cBetArea;
        /// <summary>
        /// The only 64-bit field, placed after the two single-byte fields.
        /// </summary>
        public long llBetJQ;

        public PokerKingBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40981;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.SByte(iBetIndex);
            w.SByte(cBetArea);
            w.Int64(llBetJQ);
        }

        /// <summary>
        /// Reads in write order. Reading cBetArea before iBetIndex would silently swap their
        /// values.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iBetIndex = r.SByte();
            cBetArea = r.SByte();
            llBetJQ = r.Int64();
        }
    }

    // 玩家下注应答
    public sealed class PokerKingBetResDef : NetMsg
    {
        public const ushort MsgID = 40982;
        public const string LuaClass = "PokerKingBetResDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Response order is area then index, the reverse of the request's index then area. Copying
        /// fields between the two classes by position would therefore swap them.
        /// </summary>
        public sbyte cBetArea;
        public sbyte cBetIndex;
        /// <summary>
        /// Written last as one signed byte, after the two echoed bet fields.
        /// </summary>
        public sbyte cSuccess;

        public PokerKingBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40982;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.SByte(cBetArea);
            w.SByte(cBetIndex);
            w.SByte(cSuccess);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cBetArea = r.SByte();
            cBetIndex = r.SByte();
            cSuccess = r.SByte();
        }
    }

    // 手牌信息推送
    public sealed class PokerKingHandPokerMsgDef : NetMsg
    {
        public const ushort MsgID = 40978;
        public const string LuaClass = "PokerKingHandPokerMsgDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Each hand holds exactly 2 entries. The payload after the header is 2 + 2 signed bytes,
        /// then 7 Int32 values: 11 values in all.
        /// </summary>
        public sbyte[] cP0Cards = new sbyte[2];
        public sbyte[] cP1Cards = new sbyte[2];
        public int[] iBetCardTypeRatio = new int[7];

        public PokerKingHandPokerMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40978;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            WireInit.CheckLength(cP0Cards, 2, "PokerKingHandPokerMsgDef.cP0Cards");
            for (int i = 0; i < 2; i++) w.SByte(cP0Cards[i]);
            WireInit.CheckLength(cP1Cards, 2, "PokerKingHandPokerMsgDef.cP1Cards");
            for (int i = 0; i < 2; i++) w.SByte(cP1Cards[i]);
            WireInit.CheckLength(iBetCardTypeRatio, 7, "PokerKingHandPokerMsgDef.iBetCardTypeRatio");
            for (int i = 0; i < 7; i++) w.Int32(iBetCardTypeRatio[i]);
        }

        /// <summary>
        /// Rebuilds all three arrays at their fixed sizes and fills them in the order they were
        /// written.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cP0Cards = new sbyte[2];
            for (int i = 0; i < 2; i++) cP0Cards[i] = r.SByte();
            cP1Cards = new sbyte[2];
            for (int i = 0; i < 2; i++) cP1Cards[i] = r.SByte();
            iBetCardTypeRatio = new int[7];
            for (int i = 0; i < 7; i++) iBetCardTypeRatio[i] = r.Int32();
        }
    }

    // 一键下注
    public sealed class PokerKingMultiBetReqDef : NetMsg
    {
        public const ushort MsgID = 40985;
        public const string LuaClass = "PokerKingMultiBetReqDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Same 5 by 7 shape and row-major order as usMyBetInfo in the base info notice: 35 UInt16
        /// values.
        /// </summary>
        public ushort[][] usBetDetail = WireInit.Rows<ushort[]>(5, () => new ushort[7]);
        public sbyte cMinBetIndex;
        public long llBetJQ;

        public PokerKingMultiBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40985;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            WireInit.CheckLength(usBetDetail, 5, "PokerKingMultiBetReqDef.usBetDetail");
            for (int i = 0; i < 5; i++)
            {
                WireInit.CheckLength(usBetDetail[i], 7, "PokerKingMultiBetReqDef.usBetDetail");
                for (int v = 0; v < 7; v++)
                {
                    w.UInt16(usBetDetail[i][v]);
                }
            }
            // The two scalars follow all 35 table values, so a reader must consume the full table
            // before it reaches cMinBetIndex.
            w.SByte(cMinBetIndex);
            w.Int64(llBetJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            usBetDetail = new ushort[5][];
            for (int i = 0; i < 5; i++)
            {
                usBetDetail[i] = new ushort[7];
                for (int v = 0; v < 7; v++)
                {
                    usBetDetail[i][v] = r.UInt16();
                }
            }
            cMinBetIndex = r.SByte();
            llBetJQ = r.Int64();
        }
    }

    // 一键下注响应
    public sealed class PokerKingMultiBetResDef : NetMsg
    {
        /// <summary>
        /// The IDs are not consecutive: the matching request uses 40985 and this response uses
        /// 40992.
        /// </summary>
        public const ushort MsgID = 40992;
        public const string LuaClass = "PokerKingMultiBetResDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Same 5 by 7 shape and order as the request's usBetDetail, followed by cSuccess as a
        /// single signed byte.
        /// </summary>
        public ushort[][] usBetDetail = WireInit.Rows<ushort[]>(5, () => new ushort[7]);
        public sbyte cSuccess;

        public PokerKingMultiBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40992;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            WireInit.CheckLength(usBetDetail, 5, "PokerKingMultiBetResDef.usBetDetail");
            for (int i = 0; i < 5; i++)
            {
                WireInit.CheckLength(usBetDetail[i], 7, "PokerKingMultiBetResDef.usBetDetail");
                for (int v = 0; v < 7; v++)
                {
                    w.UInt16(usBetDetail[i][v]);
                }
            }
            w.SByte(cSuccess);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            usBetDetail = new ushort[5][];
            for (int i = 0; i < 5; i++)
            {
                usBetDetail[i] = new ushort[7];
                for (int v = 0; v < 7; v++)
                {
                    usBetDetail[i][v] = r.UInt16();
                }
            }
            cSuccess = r.SByte();
        }
    }

    /// <summary>
    /// Inherits WireStruct rather than NetMsg and overrides neither WireMsgId nor WireHeader. It is
    /// therefore written and read only as part of an enclosing message's field sequence.
    /// </summary>
    public sealed class PokerKingOtherBetInfoDef : WireStruct
    {
        public const string LuaClass = "PokerKingOtherBetInfoDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;

        /// <summary>
        /// 60 rows of 7 UInt16 values, 420 in all, sent row-major. The last value, row 59 column 6,
        /// is zero-based value 59*7+6 = 419.
        /// </summary>
        public ushort[][] sBetTimes = WireInit.Rows<ushort[]>(60, () => new ushort[7]);

        public PokerKingOtherBetInfoDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // Checks the outer length here and each row's length inside the loop, before any row
            // is indexed.
            WireInit.CheckLength(sBetTimes, 60, "PokerKingOtherBetInfoDef.sBetTimes");
            for (int i = 0; i < 60; i++)
            {
                WireInit.CheckLength(sBetTimes[i], 7, "PokerKingOtherBetInfoDef.sBetTimes");
                for (int v = 0; v < 7; v++)
                {
                    w.UInt16(sBetTimes[i][v]);
                }
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Always consumes exactly 420 values, because nothing on the wire says how many
            // follow.
            sBetTimes = new ushort[60][];
            for (int i = 0; i < 60; i++)
            {
                sBetTimes[i] = new ushort[7];
                for (int v = 0; v < 7; v++)
                {
                    sBetTimes[i][v] = r.UInt16();
                }
            }
        }
    }

    // 其他玩家下注信息推送
    public sealed class PokerKingOtherBetNoticeDef : NetMsg
    {
        public const ushort MsgID = 40987;
        public const string LuaClass = "PokerKingOtherBetNoticeDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Same struct type as PokerKingBaseInfoNotice.otherBetInfo, but here it is the only field
        /// after the header.
        /// </summary>
        public PokerKingOtherBetInfoDef otherBetNotice = new PokerKingOtherBetInfoDef();

        public PokerKingOtherBetNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40987;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.Struct(otherBetNotice,"PokerKingOtherBetInfoDef");
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            otherBetNotice = r.Struct<PokerKingOtherBetInfoDef>(new PokerKingOtherBetInfoDef());
        }
    }

    // 公牌信息推送
    public sealed class PokerKingPoolCardMsgDef : NetMsg
    {
        public const ushort MsgID = 40980;
        public const string LuaClass = "PokerKingPoolCardMsgDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Pool cards and win cards are each exactly 5 signed bytes, followed by one
        /// cWinnerCardType byte: 11 values after the header.
        /// </summary>
        public sbyte[] cPoolCards = new sbyte[5];
        public sbyte[] cWinCards = new sbyte[5];
        public sbyte cWinnerCardType;

        public PokerKingPoolCardMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            WireInit.CheckLength(cPoolCards, 5, "PokerKingPoolCardMsgDef.cPoolCards");
            for (int i = 0; i < 5; i++) w.SByte(cPoolCards[i]);
            WireInit.CheckLength(cWinCards, 5, "PokerKingPoolCardMsgDef.cWinCards");
            for (int i = 0; i < 5; i++) w.SByte(cWinCards[i]);
            w.SByte(cWinnerCardType);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cPoolCards = new sbyte[5];
            for (int i = 0; i < 5; i++) cPoolCards[i] = r.SByte();
            cWinCards = new sbyte[5];
            for (int i = 0; i < 5; i++) cWinCards[i] = r.SByte();
            cWinnerCardType = r.SByte();
        }
    }

    /// <summary>
    /// Serializes with no MsgHeadDef and does not override WireHeader. Its MsgID of 65535 is shared
    /// with the other two record classes, so that ID alone cannot tell them apart.
    /// </summary>
    public sealed class PokerKingRecordInfoDef : NetMsg
    {
        public const ushort MsgID = 65535;
        public const string LuaClass = "PokerKingRecordInfoDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public sbyte[] cP0Cards = new sbyte[2];
        public sbyte[] cP1Cards = new sbyte[2];
        public int[] iBetAreaRatio = new int[7];
        public sbyte[] cPoolCards = new sbyte[5];
        public sbyte[] cWinCards = new sbyte[5];
        public sbyte cWinnerCardType;
        /// <summary>
        /// Same 60-element Int64 layout as PokerKingRoundConfigNoticeDef.iBetScopes.
        /// </summary>
        public long[] iBetScopes = new long[60];
        public int[] iSectionDuration = new int[4];
        public sbyte cMinBetIndex;
        public sbyte cBetIndex;
        /// <summary>
        /// Comes after the two bet index bytes and before llWinNum in both write and read.
        /// </summary>
        public sbyte[] cLast100Result = new sbyte[100];
        public long llWinNum;
        public int iSelfBetTimes;
        public int iOtherBetRefreshTimes;

        public PokerKingRecordInfoDef()
        {
        }

        /// <summary>
        /// Emits 2+2+7+5+5+1+60+4+1+1+100+1+1+1 = 191 values with no header. Nothing marks field
        /// boundaries, so reordering here requires the same change in ReadFields.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            WireInit.CheckLength(cP0Cards, 2, "PokerKingRecordInfoDef.cP0Cards");
            for (int i = 0; i < 2; i++) w.SByte(cP0Cards[i]);
            WireInit.CheckLength(cP1Cards, 2, "PokerKingRecordInfoDef.cP1Cards");
            for (int i = 0; i < 2; i++) w.SByte(cP1Cards[i]);
            WireInit.CheckLength(iBetAreaRatio, 7, "PokerKingRecordInfoDef.iBetAreaRatio");
            for (int i = 0; i < 7; i++) w.Int32(iBetAreaRatio[i]);
            WireInit.CheckLength(cPoolCards, 5, "PokerKingRecordInfoDef.cPoolCards");
            for (int i = 0; i < 5; i++) w.SByte(cPoolCards[i]);
            WireInit.CheckLength(cWinCards, 5, "PokerKingRecordInfoDef.cWinCards");
            for (int i = 0; i < 5; i++) w.SByte(cWinCards[i]);
            w.SByte(cWinnerCardType);
            WireInit.CheckLength(iBetScopes, 60, "PokerKingRecordInfoDef.iBetScopes");
            for (int i = 0; i < 60; i++) w.Int64(iBetScopes[i]);
            WireInit.CheckLength(iSectionDuration, 4, "PokerKingRecordInfoDef.iSectionDuration");
            for (int i = 0; i < 4; i++) w.Int32(iSectionDuration[i]);
            w.SByte(cMinBetIndex);
            w.SByte(cBetIndex);
            WireInit.CheckLength(cLast100Result, 100, "PokerKingRecordInfoDef.cLast100Result");
            for (int i = 0; i < 100; i++) w.SByte(cLast100Result[i]);
            w.Int64(llWinNum);
            w.Int32(iSelfBetTimes);
            w.Int32(iOtherBetRefreshTimes);
        }

        /// <summary>
        /// Mirrors WriteFields step for step. A mismatch in any count shifts every later field,
        /// down to iOtherBetRefreshTimes.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            cP0Cards = new sbyte[2];
            for (int i = 0; i < 2; i++) cP0Cards[i] = r.SByte();
            cP1Cards = new sbyte[2];
            for (int i = 0; i < 2; i++) cP1Cards[i] = r.SByte();
            iBetAreaRatio = new int[7];
            for (int i = 0; i < 7; i++) iBetAreaRatio[i] = r.Int32();
            cPoolCards = new sbyte[5];
            for (int i = 0; i < 5; i++) cPoolCards[i] = r.SByte();
            cWinCards = new sbyte[5];
            for (int i = 0; i < 5; i++) cWinCards[i] = r.SByte();
            cWinnerCardType = r.SByte();
            iBetScopes = new long[60];
            for (int i = 0; i < 60; i++) iBetScopes[i] = r.Int64();
            iSectionDuration = new int[4];
            for (int i = 0; i < 4; i++) iSectionDuration[i] = r.Int32();
            cMinBetIndex = r.SByte();
            cBetIndex = r.SByte();
            cLast100Result = new sbyte[100];
            for (int i = 0; i < 100; i++) cLast100Result[i] = r.SByte();
            llWinNum = r.Int64();
            iSelfBetTimes = r.Int32();
            iOtherBetRefreshTimes = r.Int32();
        }
    }

    public sealed class PokerKingRecordOtherBetInfoDef : NetMsg
    {
        public const ushort MsgID = 65535;
        public const string LuaClass = "PokerKingRecordOtherBetInfoDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        public PokerKingOtherBetInfoDef otherBetInfo = new PokerKingOtherBetInfoDef();
        /// <summary>
        /// Written after the nested 420-value table as a UInt16, so it holds 0 to 65535.
        /// </summary>
        public ushort usRefreshTime;

        public PokerKingRecordOtherBetInfoDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(otherBetInfo,"PokerKingOtherBetInfoDef");
            w.UInt16(usRefreshTime);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reads the nested table first and the UInt16 last, matching WriteFields.
            otherBetInfo = r.Struct<PokerKingOtherBetInfoDef>(new PokerKingOtherBetInfoDef());
            usRefreshTime = r.UInt16();
        }
    }

    public sealed class PokerKingRecordSelfBetInfoDef : NetMsg
    {
        public const ushort MsgID = 65535;
        public const string LuaClass = "PokerKingRecordSelfBetInfoDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;

        /// <summary>
        /// The payload is three scalars only: a UInt16, then two signed bytes, with no arrays and
        /// no header.
        /// </summary>
        public ushort usBetTime;
        public sbyte cBetIndex;
        public sbyte cBetArea;

        public PokerKingRecordSelfBetInfoDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.UInt16(usBetTime);
            w.SByte(cBetIndex);
            w.SByte(cBetArea);
        }

        protected internal override void ReadFields(WireReader r)
        {
            usBetTime = r.UInt16();
            cBetIndex = r.SByte();
            cBetArea = r.SByte();
        }
    }

    // 动态配置广播
    public sealed class PokerKingRoundConfigNoticeDef : NetMsg
    {
        public const ushort MsgID = 40988;
        public const string LuaClass = "PokerKingRoundConfigNoticeDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Exactly 60 Int64 values, followed by the two single-byte indexes.
        /// </summary>
        public long[] iBetScopes = new long[60];
        /// <summary>
        /// Both indexes are sbyte and go out as single signed bytes holding -128 to 127, with
        /// iMinBetIndex first.
        /// </summary>
        public sbyte iMinBetIndex;
        public sbyte iBetIndex;

        public PokerKingRoundConfigNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40988;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            WireInit.CheckLength(iBetScopes, 60, "PokerKingRoundConfigNoticeDef.iBetScopes");
            for (int i = 0; i < 60; i++) w.Int64(iBetScopes[i]);
            w.SByte(iMinBetIndex);
            w.SByte(iBetIndex);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iBetScopes = new long[60];
            for (int i = 0; i < 60; i++) iBetScopes[i] = r.Int64();
            iMinBetIndex = r.SByte();
            iBetIndex = r.SByte();
        }
    }

    // 结算通知
    public sealed class PokerKingRoundGameEndNoticeDef : NetMsg
    {
        public const ushort MsgID = 40984;
        public const string LuaClass = "PokerKingRoundGameEndNoticeDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The only payload after the header, written as one Int64.
        /// </summary>
        public long llWinNum;

        public PokerKingRoundGameEndNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40984;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.Int64(llWinNum);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llWinNum = r.Int64();
        }
    }

    // 状态广播
    public sealed class PokerKingStateSyncNoticeDef : NetMsg
    {
        public const ushort MsgID = 40977;
        public const string LuaClass = "PokerKingStateSyncNoticeDef";
        public const string LuaModule = "PokerKingMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;

            public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// Sent as one signed byte directly after the header, followed by iWaitMilliSeconds as an
        /// Int32.
        /// </summary>
        public sbyte cState;
        public int iWaitMilliSeconds;

        public PokerKingStateSyncNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40977;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo,"MsgHeadDef");
            w.SByte(cState);
            w.Int32(iWaitMilliSeconds);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // Reads the header, then cState, then the Int32 wait value, in the order WriteFields
            // produced them.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cState = r.SByte();
            iWaitMilliSeconds = r.Int32();
        }
    }
}
