/*
 * Defines the wire layouts of the crash-game messages and of one record struct embedded in some of
 * them. Each class has a WriteFields and a ReadFields that walk the same fields in the same order,
 * so a value written by one is read back by the other. Eleven of the message classes begin with a
 * MsgHeadDef: the constructor sets it to version 3 and the class's type id, and ReadFields
 * replaces it with the header that was received. Fixed-size arrays always go over the wire as
 * exactly 9, 2, 75 or 60 elements with no count written, so both ends must agree on those counts.
 * Three record classes have no header and share id 65535.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// Sends a player count and a total bet, then a fixed block of 9 CrashClientBetInfoDef entries.
    /// All 9 slots are written whatever value iPlayerNum holds, because the loop count is the
    /// literal 9 and not the player count.
    /// </summary>
    public sealed class CrashClientBetInfoSync : NetMsg
    {
        public const string LuaClass = "CrashClientBetInfoSync";
        public const string LuaModule = "CrashMsgs.lua";
        /// <summary>
        /// The same id appears three times as separate literals: here, in WireMsgId, and in the
        /// header's iMsgType set by the constructor. Changing one without the other two would make
        /// the header disagree with the class id. Every headed class in this file repeats this
        /// pattern.
        /// </summary>
        public const ushort MsgID = 8202;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8202; } }

        /// <summary>
        /// Returns the live msgHeadInfo field. After ReadFields assigns a new header object, this
        /// property therefore reports the received header, not the one the constructor built.
        /// </summary>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iPlayerNum;
        public long llTotalBet;
        /// <summary>
        /// Starts as WireInit.Structs for a count of 9, which matches the fixed count that
        /// WriteFields and ReadFields loop over.
        /// </summary>
        public CrashClientBetInfoDef[] stBetInfos = WireInit.Structs<CrashClientBetInfoDef>(9);
        public const string LuaCustomStream = "lua/CrashMsgs.lua:234";

        public CrashClientBetInfoSync()
        {
            // These values only matter for outgoing messages. A later ReadFields replaces the
            // whole header object, so they do not survive a read.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8202;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            // The header is written before every body field, and ReadFields consumes it first in
            // the same way. Moving it would shift every field that follows.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iPlayerNum);
            w.Int64(llTotalBet);
            // The loop below indexes exactly 9 elements, so the array must hold at least 9.
            // CheckLength is given that count and a label naming the field before any element is
            // touched.
            WireInit.CheckLength(stBetInfos, 9, "CrashClientBetInfoSync.stBetInfos");
            for (int i = 0; i < 9; i++) {
                w.Struct(stBetInfos[i], "CrashClientBetInfoDef");
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iPlayerNum = r.Int32();
            llTotalBet = r.Int64();
            // ReadFields builds a new array on every read instead of filling the old one. Any
            // reference taken earlier to stBetInfos keeps the previous entries.
            stBetInfos = new CrashClientBetInfoDef[9];
            for (int i = 0; i < 9; i++) {
                // Each slot is given a fresh CrashClientBetInfoDef to read into, so no entry
                // shares an instance with another slot or with the array that was replaced.
                stBetInfos[i] = r.Struct<CrashClientBetInfoDef>(new CrashClientBetInfoDef());
            }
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

    /// <summary>
    /// Bet request whose body follows the header with one sbyte, four ints and a final 64-bit
    /// amount.
    /// </summary>
    public sealed class CrashClientBetReq : NetMsg
    {
        public const string LuaClass = "CrashClientBetReq";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8193;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8193; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cBetIndex;
        public int iConfigVersion;
        public int iRoundID;
        public int iGearIndex;
        public int iAutoRunRatio;
        /// <summary>
        /// Although its name starts with i, this is a long, and both WriteFields and ReadFields
        /// move it with Int64.
        /// </summary>
        public long iBetGold;
        public const string LuaCustomStream = "lua/CrashMsgs.lua:48";

        public CrashClientBetReq()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8193;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cBetIndex);
            w.Int32(iConfigVersion);
            w.Int32(iRoundID);
            w.Int32(iGearIndex);
            w.Int32(iAutoRunRatio);
            w.Int64(iBetGold);
        }

        protected internal override void ReadFields(WireReader r)
        {
            // The reads must follow WriteFields one for one. Swapping two Int32 reads would still
            // consume the right number of values but would put, say, the round id into iGearIndex
            // without any error.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cBetIndex = r.SByte();
            iConfigVersion = r.Int32();
            iRoundID = r.Int32();
            iGearIndex = r.Int32();
            iAutoRunRatio = r.Int32();
            iBetGold = r.Int64();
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

    /// <summary>
    /// Reply carrying two sbyte fields and then two int fields after the header.
    /// </summary>
    public sealed class CrashClientBetResDef : NetMsg
    {
        public const string LuaClass = "CrashClientBetResDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8194;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8194; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cSuccess;
        public sbyte cBetIndex;
        public int iFailedReason;
        public int iRoundID;

        public CrashClientBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8194;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // cSuccess is written before cBetIndex here, which is the reverse of
            // CrashClientRunResDef. The two replies are therefore not laid out alike even though
            // they share these field names.
            w.SByte(cSuccess);
            w.SByte(cBetIndex);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            cBetIndex = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
        }
    }

    /// <summary>
    /// Body is two ints after the header, iRatio then iRoundID, read back in that order.
    /// </summary>
    public sealed class CrashClientBoomMsgDef : NetMsg
    {
        public const string LuaClass = "CrashClientBoomMsgDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8197;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8197; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRatio;
        public int iRoundID;
        public const string LuaCustomStream = "lua/CrashMsgs.lua:133";

        public CrashClientBoomMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRatio);
            w.Int32(iRoundID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRatio = r.Int32();
            iRoundID = r.Int32();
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

    /// <summary>
    /// Game-start notice made of three int fields followed by three parallel arrays of 2 entries
    /// each.
    /// </summary>
    public sealed class CrashClientGameStartMsgDef : NetMsg
    {
        public const string LuaClass = "CrashClientGameStartMsgDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8195;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8195; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGameState;
        public int iValue;
        public int iRoundID;
        /// <summary>
        /// Each of these three arrays is sent as a fixed block of 2. Entry i of one array lines up
        /// with entry i of the others only by position, because no index is written.
        /// </summary>
        public sbyte[] cBetIndex = new sbyte[2];
        public sbyte[] cBetState = new sbyte[2];
        public int[] iAutoRunRatio = new int[2];
        public const string LuaCustomStream = "lua/CrashMsgs.lua:85";

        public CrashClientGameStartMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8195;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGameState);
            w.Int32(iValue);
            w.Int32(iRoundID);
            // Each array is written in full before the next one starts. The body order is
            // therefore cBetIndex[0], cBetIndex[1], cBetState[0], cBetState[1], iAutoRunRatio[0],
            // iAutoRunRatio[1], not the three values of one slot kept together.
            WireInit.CheckLength(cBetIndex, 2, "CrashClientGameStartMsgDef.cBetIndex");
            for (int i = 0; i < 2; i++) {
                w.SByte(cBetIndex[i]);
            }
            WireInit.CheckLength(cBetState, 2, "CrashClientGameStartMsgDef.cBetState");
            for (int i = 0; i < 2; i++) {
                w.SByte(cBetState[i]);
            }
            WireInit.CheckLength(iAutoRunRatio, 2, "CrashClientGameStartMsgDef.iAutoRunRatio");
            for (int i = 0; i < 2; i++) {
                w.Int32(iAutoRunRatio[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGameState = r.Int32();
            iValue = r.Int32();
            iRoundID = r.Int32();
            // Fresh arrays are allocated on read in the same grouped order. References to the old
            // arrays keep their old contents.
            cBetIndex = new sbyte[2];
            for (int i = 0; i < 2; i++) {
                cBetIndex[i] = r.SByte();
            }
            cBetState = new sbyte[2];
            for (int i = 0; i < 2; i++) {
                cBetState[i] = r.SByte();
            }
            iAutoRunRatio = new int[2];
            for (int i = 0; i < 2; i++) {
                iAutoRunRatio[i] = r.Int32();
            }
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

    /// <summary>
    /// History reply with three int fields followed by a fixed block of 75 ints in iRatios.
    /// </summary>
    public sealed class CrashClientHistoryInfoDef : NetMsg
    {
        public const string LuaClass = "CrashClientHistoryInfoDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8200;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8200; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iMyDayRunRatio;
        public int iDayMaxRatio;
        public int iCurIndex;
        /// <summary>
        /// All 75 entries are always sent. iCurIndex is an ordinary field written before the block
        /// and does not limit how many ratios are written or read.
        /// </summary>
        public int[] iRatios = new int[75];
        public const string LuaCustomStream = "lua/CrashMsgs.lua:186";

        public CrashClientHistoryInfoDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8200;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iMyDayRunRatio);
            w.Int32(iDayMaxRatio);
            w.Int32(iCurIndex);
            // Together with the three scalars, the body holds 78 Int32 values after the header (3
            // plus 75). The reader must consume all of them to stay aligned.
            WireInit.CheckLength(iRatios, 75, "CrashClientHistoryInfoDef.iRatios");
            for (int i = 0; i < 75; i++) {
                w.Int32(iRatios[i]);
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iMyDayRunRatio = r.Int32();
            iDayMaxRatio = r.Int32();
            iCurIndex = r.Int32();
            iRatios = new int[75];
            for (int i = 0; i < 75; i++) {
                iRatios[i] = r.Int32();
            }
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

    /// <summary>
    /// Request with no body: WriteFields writes only the MsgHeadDef, so the message is the header
    /// alone.
    /// </summary>
    public sealed class CrashClientHistoryReqDef : NetMsg
    {
        public const string LuaClass = "CrashClientHistoryReqDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8201;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8201; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public CrashClientHistoryReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8201;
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
    /// Ratio update whose wire order differs from the order its fields are declared in.
    /// </summary>
    public sealed class CrashClientRatioSyncMsgDef : NetMsg
    {
        public const string LuaClass = "CrashClientRatioSyncMsgDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8196;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8196; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRatio;
        public sbyte cTipType;
        public int iTimeDuring;
        public int iRoundID;
        public int iRunNum;
        public const string LuaCustomStream = "lua/CrashMsgs.lua:113";

        public CrashClientRatioSyncMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8196;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The wire order is cTipType, iRatio, iRoundID, iRunNum, iTimeDuring, while the fields
            // are declared as iRatio, cTipType, iTimeDuring, iRoundID, iRunNum. Reordering the
            // declarations changes nothing on the wire, but reordering these calls, or the
            // matching reads, changes the format.
            w.SByte(cTipType);
            w.Int32(iRatio);
            w.Int32(iRoundID);
            w.Int32(iRunNum);
            w.Int32(iTimeDuring);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The reads follow the write order above, not the declaration order, starting with the
            // single sbyte.
            cTipType = r.SByte();
            iRatio = r.Int32();
            iRoundID = r.Int32();
            iRunNum = r.Int32();
            iTimeDuring = r.Int32();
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

    /// <summary>
    /// Request body: an sbyte bet index, an int round id and a 64-bit llBetJQ written with Int64.
    /// </summary>
    public sealed class CrashClientRunReqDef : NetMsg
    {
        public const string LuaClass = "CrashClientRunReqDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8198;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8198; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cBetIndex;
        public int iRoundID;
        public long llBetJQ;

        public CrashClientRunReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cBetIndex);
            w.Int32(iRoundID);
            w.Int64(llBetJQ);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cBetIndex = r.SByte();
            iRoundID = r.Int32();
            llBetJQ = r.Int64();
        }
    }

    /// <summary>
    /// Reply body: cBetIndex and cSuccess as sbytes, then iRoundID and iFailedReason as ints, then
    /// a 64-bit llWinGold.
    /// </summary>
    public sealed class CrashClientRunResDef : NetMsg
    {
        public const string LuaClass = "CrashClientRunResDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8199;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8199; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte cBetIndex;
        public sbyte cSuccess;
        public int iRoundID;
        public int iFailedReason;
        public long llWinGold;

        public CrashClientRunResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8199;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // cBetIndex comes before cSuccess here, the opposite of CrashClientBetResDef.
            w.SByte(cBetIndex);
            w.SByte(cSuccess);
            w.Int32(iRoundID);
            w.Int32(iFailedReason);
            w.Int64(llWinGold);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cBetIndex = r.SByte();
            cSuccess = r.SByte();
            iRoundID = r.Int32();
            iFailedReason = r.Int32();
            llWinGold = r.Int64();
        }
    }

    /// <summary>
    /// Table configuration message: two int fields, a block of 60 64-bit gear values, then one more
    /// int.
    /// </summary>
    public sealed class CrashClientTableConfigDef : NetMsg
    {
        public const string LuaClass = "CrashClientTableConfigDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 8203;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 8203; } }

        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iConfigVersion;
        public int iRoundID;
        /// <summary>
        /// A long array despite the i prefix. Each of its 60 entries goes over the wire with Int64.
        /// </summary>
        public long[] iBetGears = new long[60];
        public int iMinAutoRunRatio;
        public const string LuaCustomStream = "lua/CrashMsgs.lua:15";

        public CrashClientTableConfigDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8203;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iConfigVersion);
            w.Int32(iRoundID);
            WireInit.CheckLength(iBetGears, 60, "CrashClientTableConfigDef.iBetGears");
            for (int i = 0; i < 60; i++) {
                w.Int64(iBetGears[i]);
            }
            // iMinAutoRunRatio follows all 60 gears. A reader therefore has to consume the whole
            // array before it reaches this field, and changing the gear count moves this field as
            // well.
            w.Int32(iMinAutoRunRatio);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iConfigVersion = r.Int32();
            iRoundID = r.Int32();
            // The array is allocated again at the fixed size of 60 on every read, whatever length
            // the field held before.
            iBetGears = new long[60];
            for (int i = 0; i < 60; i++) {
                iBetGears[i] = r.Int64();
            }
            iMinAutoRunRatio = r.Int32();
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

    /// <summary>
    /// Embedded record rather than a message: it has no header and no message id.
    /// CrashClientBetInfoSync and CrashClientBetRecordInfoDef write it through w.Struct as one of
    /// their 9 slots.
    /// </summary>
    public sealed class CrashClientBetInfoDef : WireStruct
    {
        public const string LuaClass = "CrashClientBetInfoDef";
        public const string LuaModule = "CrashMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public string szUserName = "";
        public sbyte cBetIndex;
        public int iRunRatio;
        public int iVipLv;
        public int iUserID;
        public long llWinGold;
        public long llBetGold;

        protected internal override void WriteFields(WireWriter w)
        {
            // The name uses a width of 32 on write, and ReadFields reads it back with the same
            // width. Both values must change together, or every field after the name is misread.
            w.Str(szUserName, 32);
            w.SByte(cBetIndex);
            w.Int32(iRunRatio);
            w.Int32(iVipLv);
            w.Int32(iUserID);
            w.Int64(llWinGold);
            w.Int64(llBetGold);
        }

        protected internal override void ReadFields(WireReader r)
        {
            szUserName = r.Str(32);
            cBetIndex = r.SByte();
            iRunRatio = r.Int32();
            iVipLv = r.Int32();
            iUserID = r.Int32();
            llWinGold = r.Int64();
            llBetGold = r.Int64();
        }
    }

    /// <summary>
    /// Headerless record: the body starts directly with cRecordType and ends with the same 9-slot
    /// CrashClientBetInfoDef block as CrashClientBetInfoSync. An extra iCurRatio sits before the
    /// total bet.
    /// </summary>
    public sealed class CrashClientBetRecordInfoDef : NetMsg
    {
        public const string LuaClass = "CrashClientBetRecordInfoDef";
        public const string LuaModule = "CrashMsgs.lua";
        /// <summary>
        /// 65535 is also the id of CrashClientRunRecordInfoDef and CrashRecordConfigInfoDef, so
        /// this value alone does not tell the three classes apart.
        /// </summary>
        public const ushort MsgID = 65535;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65535; } }

        public sbyte cRecordType;
        public int iPlayerNum;
        public int iCurRatio;
        public long llTotalBet;
        /// <summary>
        /// Starts with 9 entries from WireInit.Structs, the count WriteFields requires and
        /// ReadFields recreates.
        /// </summary>
        public CrashClientBetInfoDef[] stBetInfos = WireInit.Structs<CrashClientBetInfoDef>(9);

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cRecordType);
            w.Int32(iPlayerNum);
            w.Int32(iCurRatio);
            w.Int64(llTotalBet);
            WireInit.CheckLength(stBetInfos, 9, "CrashClientBetRecordInfoDef.stBetInfos");
            for (int i = 0; i < 9; i++) {
                w.Struct(stBetInfos[i], "CrashClientBetInfoDef");
            }
        }

        protected internal override void ReadFields(WireReader r)
        {
            cRecordType = r.SByte();
            iPlayerNum = r.Int32();
            iCurRatio = r.Int32();
            llTotalBet = r.Int64();
            // A new 9-slot array replaces the old one on each read.
            stBetInfos = new CrashClientBetInfoDef[9];
            for (int i = 0; i < 9; i++) {
                stBetInfos[i] = r.Struct<CrashClientBetInfoDef>(new CrashClientBetInfoDef());
            }
        }
    }

    /// <summary>
    /// Headerless record made of one sbyte followed by seven int fields, written and read in
    /// declaration order.
    /// </summary>
    public sealed class CrashClientRunRecordInfoDef : NetMsg
    {
        public const string LuaClass = "CrashClientRunRecordInfoDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 65535;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65535; } }

        public sbyte cBetIndex;
        public int iUserID;
        public int iRunRatio;
        public int iAutoRunRatio;
        public int iNRunRatio;
        public int iNAutoRunRatio;
        public int iBetGear;
        public int iNBetGear;

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cBetIndex);
            w.Int32(iUserID);
            w.Int32(iRunRatio);
            w.Int32(iAutoRunRatio);
            w.Int32(iNRunRatio);
            w.Int32(iNAutoRunRatio);
            w.Int32(iBetGear);
            w.Int32(iNBetGear);
        }

        protected internal override void ReadFields(WireReader r)
        {
            cBetIndex = r.SByte();
            iUserID = r.Int32();
            iRunRatio = r.Int32();
            iAutoRunRatio = r.Int32();
            iNRunRatio = r.Int32();
            iNAutoRunRatio = r.Int32();
            iBetGear = r.Int32();
            iNBetGear = r.Int32();
        }
    }

    /// <summary>
    /// Headerless record with the same 60-gear block and iMinAutoRunRatio as
    /// CrashClientTableConfigDef. It has no config version or round id before the gears, and
    /// iBoomRatio is appended after them.
    /// </summary>
    public sealed class CrashRecordConfigInfoDef : NetMsg
    {
        public const string LuaClass = "CrashRecordConfigInfoDef";
        public const string LuaModule = "CrashMsgs.lua";
        public const ushort MsgID = 65535;
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return 65535; } }

        public long[] iBetGears = new long[60];
        public int iMinAutoRunRatio;
        public int iBoomRatio;

        protected internal override void WriteFields(WireWriter w)
        {
            // The gear block comes first here because there is no header. Its 60 Int64 values
            // precede the two ints.
            WireInit.CheckLength(iBetGears, 60, "CrashRecordConfigInfoDef.iBetGears");
            for (int i = 0; i < 60; i++) {
                w.Int64(iBetGears[i]);
            }
            w.Int32(iMinAutoRunRatio);
            w.Int32(iBoomRatio);
        }

        protected internal override void ReadFields(WireReader r)
        {
            iBetGears = new long[60];
            for (int i = 0; i < 60; i++) {
                iBetGears[i] = r.Int64();
            }
            iMinAutoRunRatio = r.Int32();
            iBoomRatio = r.Int32();
        }
    }
}
