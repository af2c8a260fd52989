/*
 * Declares the Limbo wire types: a record config struct, a base-info notice, and request and
 * response pairs for cashing out and for opening a card. Each type serializes through a
 * WriteFields and ReadFields pair that must list the same fields in the same order. Each message
 * writes its MsgHeadDef header first, and its constructor presets that header to version 3 and to
 * the message's own ID. The notice writes a nested SlotBaseInfoBase directly after the header. The
 * struct and the notice each carry a string written and read with the width 300.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    // ---------- Struct: LimboRecordConfigInfoDef ----------
    public sealed class LimboRecordConfigInfoDef : WireStruct
    {
        public const string LuaClass = "LimboRecordConfigInfoDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// The count 3 is repeated in CheckLength, the write loop and the read allocation, so all
        /// of them must change together.
        /// </summary>
        public int[]   iBigWinGrade  = new int[3]; // static count=3
        public int     iEpicWinGrade;
        /// <summary>
        /// Declared before llBetJQ, but written and read after it.
        /// </summary>
        public string  iRecordInfo   = "";         // char*300
        public long    llBetJQ;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// The layout is 3 Int32 grades, the Int32 epic grade, the Int64 bet, and then the string
        /// with width 300.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            // The loop writes exactly 3 values regardless of the array's length, so the length is
            // checked against 3 first.
            WireInit.CheckLength(iBigWinGrade, 3, "LimboRecordConfigInfoDef.iBigWinGrade");
            for (int i = 0; i < 3; i++) { w.Int32(iBigWinGrade[i]); }
            w.Int32(iEpicWinGrade);
            w.Int64(llBetJQ);
            // The width 300 here must match the width passed to r.Str in ReadFields for both sides
            // to agree on the field.
            w.Str(iRecordInfo, 300);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Allocates a new array, so an array previously taken from this field is left
            // unchanged.
            iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) { iBigWinGrade[i] = r.Int32(); }
            iEpicWinGrade = r.Int32();
            llBetJQ = r.Int64();
            iRecordInfo = r.Str(300);
        }
    }

    // ---------- Message: LimboBaseInfoNoticeDef ----------
    public sealed class LimboBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "LimboBaseInfoNoticeDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// Same numeric value as MineGoldBaseInfoNoticeDef's MsgID in MineGoldMsgs.cs; the
        /// constructor also stamps it into the header.
        /// </summary>
        public const ushort MsgID = 40980;

        public MsgHeadDef        msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The @ prefix lets the C# keyword base serve as a field name; it is serialized
        /// immediately after the header.
        /// </summary>
        public SlotBaseInfoBase  @base       = new SlotBaseInfoBase();
        public int    iRoundID;
        public int    iGameState;
        public int    iEpicWinGrade;
        public int    iBetIndex;
        /// <summary>
        /// Read and written with the same width, 300, as the record struct's string.
        /// </summary>
        public string iRecordInfo = "";   // char*300
        public int    iLeftDecideTimes;
        public long   llCurWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LimboBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// The layout is the header, the SlotBaseInfoBase, four Int32 values (round, state, epic
        /// grade, bet index), the string with width 300, the Int32 decide count and the Int64 win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            w.Int32(iGameState);
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
            // Placed between Int32 fields, so any change to how it is written affects every field
            // read after it.
            w.Str(iRecordInfo, 300);
            w.Int32(iLeftDecideTimes);
            w.Int64(llCurWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // The nested struct is replaced by a newly read instance, in the same slot it was
            // written in, right after the header.
            @base = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
            // Uses width 300, the same as the matching w.Str call.
            iRecordInfo = r.Str(300);
            iLeftDecideTimes = r.Int32();
            llCurWin = r.Int64();
        }
    }

    // ---------- Message: LimboClientCashOutReqDef ----------
    public sealed class LimboClientCashOutReqDef : NetMsg
    {
        public const string LuaClass = "LimboClientCashOutReqDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// Same value as MineGoldClientCashOutReqDef's MsgID; the constructor repeats it in the
        /// header.
        /// </summary>
        public const ushort MsgID = 8197;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The only body field, written straight after the header.
        /// </summary>
        public int iRoundID;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LimboClientCashOutReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The whole body is this one Int32.
            w.Int32(iRoundID);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }

    // ---------- Message: LimboClientCashOutResDef ----------
    public sealed class LimboClientCashOutResDef : NetMsg
    {
        public const string LuaClass = "LimboClientCashOutResDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// Paired with the 8197 cash-out request; the constructor repeats the value in the header.
        /// </summary>
        public const ushort MsgID = 8198;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iRoundID;
        public long   llWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LimboClientCashOutResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        /// <summary>
        /// After the header come the SByte success flag, two Int32 values (failure reason, round
        /// ID) and the Int64 win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int64(llWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Replaces the constructor's preset header with the one read from the wire.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            llWin = r.Int64();
        }
    }

    // ---------- Message: LimboClientOpenCardReqDef ----------
    public sealed class LimboClientOpenCardReqDef : NetMsg
    {
        public const string LuaClass = "LimboClientOpenCardReqDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// Same value as LegendPKClientShootingReq's MsgID in LegendPKMsgs.cs; it is also copied
        /// into the header below.
        /// </summary>
        public const ushort MsgID = 8195;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int   iRoundID;
        public int   iGearIndex;
        /// <summary>
        /// A 64-bit value sitting between Int32 fields; the write and read calls both use Int64 for
        /// it.
        /// </summary>
        public long  llBetGold;
        public int   iBetProbability;
        public sbyte cBetColor;
        public sbyte cBetType;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LimboClientOpenCardReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8195;
        }

        /// <summary>
        /// The layout is the header, two Int32 values, the Int64 bet, one Int32, and then two
        /// SBytes for colour and type.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
            w.Int32(iGearIndex);
            w.Int64(llBetGold);
            w.Int32(iBetProbability);
            w.SByte(cBetColor);
            w.SByte(cBetType);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // The header read first replaces the one the constructor preset.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
            iGearIndex = r.Int32();
            llBetGold = r.Int64();
            iBetProbability = r.Int32();
            cBetColor = r.SByte();
            cBetType = r.SByte();
        }
    }

    // ---------- Message: LimboClientOpenCardResDef ----------
    public sealed class LimboClientOpenCardResDef : NetMsg
    {
        public const string LuaClass = "LimboClientOpenCardResDef";
        public const string LuaModule = "LimboMsgs.lua";
        /// <summary>
        /// Paired with the 8195 open-card request; the value is repeated in the header.
        /// </summary>
        public const ushort MsgID = 8196;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iRoundID;
        public int    iLeftDecideTimes;
        public sbyte  cIsWin;
        public sbyte  cResultColor;
        public int    iResultColorMulti;
        public int    iBetProbability;
        public long   llCurWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public LimboClientOpenCardResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8196;
        }

        /// <summary>
        /// After the header come one SByte, three Int32 values, two SBytes, two Int32 values and
        /// the Int64 current win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iLeftDecideTimes);
            w.SByte(cIsWin);
            w.SByte(cResultColor);
            w.Int32(iResultColorMulti);
            w.Int32(iBetProbability);
            w.Int64(llCurWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // Reassigning the header discards the constructor's preset version and type in favour
            // of the received ones.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iLeftDecideTimes = r.Int32();
            cIsWin = r.SByte();
            cResultColor = r.SByte();
            iResultColorMulti = r.Int32();
            iBetProbability = r.Int32();
            llCurWin = r.Int64();
        }
    }
}
