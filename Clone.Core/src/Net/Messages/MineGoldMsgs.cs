/*
 * Declares the MineGold wire types: a boom record struct, a base-info notice, and request and
 * response pairs for betting, auto-betting and cashing out. Every type serializes through a
 * WriteFields and ReadFields pair, and the reader must consume fields in exactly the order the
 * writer emits them. Each message starts with a MsgHeadDef header, which its constructor presets
 * to version 3 and to its own ID. Several types carry 25-entry Int32 arrays; these are checked
 * with WireInit.CheckLength before writing and are allocated fresh on reading. The message IDs do
 * not pair by a fixed offset: bet is 8201/8194, auto-bet 8202/8200 and cash-out 8197/8198.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    // ---------- Struct: MineGoldBoomRecordMsgDef ----------
    public sealed class MineGoldBoomRecordMsgDef : WireStruct
    {
        /// <summary>
        /// WireName and WireModule return these two constants.
        /// </summary>
        public const string LuaClass = "MineGoldBoomRecordMsgDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        public int iRoundID;
        public int iBoomCount;
        public int iOpenGridCount;
        /// <summary>
        /// Always 25 entries on the wire, and the 25 is repeated in CheckLength, the write loop and
        /// the read allocation.
        /// </summary>
        public int[] iGridInfo = new int[25];     // static count=25
        /// <summary>
        /// Also 25 entries, written in full no matter what iOpenGridCount holds.
        /// </summary>
        public int[] iOpenGridIndex = new int[25]; // static count=25

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        /// <summary>
        /// The layout is three Int32 scalars, then 25 grid values, then 25 open-grid indexes: 53
        /// Int32 values in all.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Int32(iRoundID);
            w.Int32(iBoomCount);
            // The count is sent as its own field; it does not shorten iOpenGridIndex, which
            // follows with all 25 entries.
            w.Int32(iOpenGridCount);
            // The loop writes exactly 25 values, so each array's length is checked against 25
            // before its loop runs.
            WireInit.CheckLength(iGridInfo, 25, "MineGoldBoomRecordMsgDef.iGridInfo");
            for (int i = 0; i < 25; i++) { w.Int32(iGridInfo[i]); }
            // The second array is checked separately, under its own qualified name.
            WireInit.CheckLength(iOpenGridIndex, 25, "MineGoldBoomRecordMsgDef.iOpenGridIndex");
            for (int i = 0; i < 25; i++) { w.Int32(iOpenGridIndex[i]); }
        }
        protected internal override void ReadFields(WireReader r)
        {
            iRoundID = r.Int32();
            iBoomCount = r.Int32();
            iOpenGridCount = r.Int32();
            // A new array is allocated on each read, so arrays held by callers from earlier are
            // left untouched.
            iGridInfo = new int[25];
            for (int i = 0; i < 25; i++) { iGridInfo[i] = r.Int32(); }
            // Read after all 25 iGridInfo entries, matching the write order.
            iOpenGridIndex = new int[25];
            for (int i = 0; i < 25; i++) { iOpenGridIndex[i] = r.Int32(); }
        }
    }

    // ---------- Message: MineGoldBaseInfoNoticeDef ----------
    public sealed class MineGoldBaseInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "MineGoldBaseInfoNoticeDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// Same value as LimboBaseInfoNoticeDef's MsgID in LimboMsgs.cs; the constructor repeats it
        /// in the header.
        /// </summary>
        public const ushort MsgID = 40980;

        public MsgHeadDef        msgHeadInfo = new MsgHeadDef();
        /// <summary>
        /// The @ prefix lets the keyword base serve as a field name; this struct is written
        /// directly after the header.
        /// </summary>
        public SlotBaseInfoBase  @base       = new SlotBaseInfoBase();
        public int    iRoundID;
        public int    iGameState;
        public int    iBoomCount;
        public int    iLeftGoldCount;
        /// <summary>
        /// The grid is fixed at 25 entries, the same count used by the other MineGold grid arrays.
        /// </summary>
        public int[]  iGridInfo = new int[25]; // static count=25
        public int    iEpicWinGrade;
        public int    iBetIndex;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldBaseInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 40980;
        }

        /// <summary>
        /// The layout is the header, the SlotBaseInfoBase, four Int32 values, 25 grid values and
        /// two more Int32 values: 31 Int32 values after the nested struct.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Struct(@base, "SlotBaseInfoBase");
            w.Int32(iRoundID);
            w.Int32(iGameState);
            w.Int32(iBoomCount);
            w.Int32(iLeftGoldCount);
            // The grid length is checked against 25 because the loop below indexes positions 0 to
            // 24 unconditionally.
            WireInit.CheckLength(iGridInfo, 25, "MineGoldBaseInfoNoticeDef.iGridInfo");
            for (int i = 0; i < 25; i++) { w.Int32(iGridInfo[i]); }
            w.Int32(iEpicWinGrade);
            w.Int32(iBetIndex);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // Header and nested struct are both replaced by newly read instances, in write order.
            @base = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
            iRoundID = r.Int32();
            iGameState = r.Int32();
            iBoomCount = r.Int32();
            iLeftGoldCount = r.Int32();
            // Allocated fresh on each read, so earlier references keep their old contents.
            iGridInfo = new int[25];
            for (int i = 0; i < 25; i++) { iGridInfo[i] = r.Int32(); }
            // These two fields come after the grid on the wire, even though iEpicWinGrade is
            // declared after it too.
            iEpicWinGrade = r.Int32();
            iBetIndex = r.Int32();
        }
    }

    // ---------- Message: MineGoldClientBetReqDef ----------
    public sealed class MineGoldClientBetReqDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientBetReqDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// The matching response uses 8194, not the next number; the constructor copies this value
        /// into the header.
        /// </summary>
        public const ushort MsgID = 8201;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int  iGearIndex;
        /// <summary>
        /// Despite the i prefix, it is a long and goes on the wire through Int64.
        /// </summary>
        public long iBetGold;
        public int  iBoomCount;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8201;
        }

        /// <summary>
        /// The body is an Int32 gear index, the Int64 bet and an Int32 boom count.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iBoomCount);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iBoomCount = r.Int32();
        }
    }

    // ---------- Message: MineGoldClientBetResDef ----------
    public sealed class MineGoldClientBetResDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientBetResDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// Response to the 8201 bet request; the value is repeated in the header by the
        /// constructor.
        /// </summary>
        public const ushort MsgID = 8194;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iRoundID;
        public int    iBoomCount;
        public int    iGoldCount;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8194;
        }

        /// <summary>
        /// After the header come one SByte success flag and four Int32 values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iBoomCount);
            w.Int32(iGoldCount);
        }
        protected internal override void ReadFields(WireReader r)
        {
            // The received header replaces the preset one before the body fields are read.
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iBoomCount = r.Int32();
            iGoldCount = r.Int32();
        }
    }

    // ---------- Message: MineGoldClientAutoBetReqDef ----------
    public sealed class MineGoldClientAutoBetReqDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientAutoBetReqDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// The matching response uses 8200; the constructor repeats this value in the header.
        /// </summary>
        public const ushort MsgID = 8202;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int  iGearIndex;
        public long iBetGold;
        public int  iBoomCount;
        /// <summary>
        /// Sent in full, all 25 entries, after the three scalar fields.
        /// </summary>
        public int[] iGridInfo = new int[25]; // static count=25

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientAutoBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8202;
        }

        /// <summary>
        /// Same leading body as the plain bet request (Int32, Int64, Int32), followed by 25 Int32
        /// grid values.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            w.Int32(iBoomCount);
            // The length is checked against 25 before the fixed-count loop indexes the array.
            WireInit.CheckLength(iGridInfo, 25, "MineGoldClientAutoBetReqDef.iGridInfo");
            for (int i = 0; i < 25; i++) { w.Int32(iGridInfo[i]); }
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            iBoomCount = r.Int32();
            // Reading allocates a new 25-entry array instead of reusing the existing one.
            iGridInfo = new int[25];
            for (int i = 0; i < 25; i++) { iGridInfo[i] = r.Int32(); }
        }
    }

    // ---------- Message: MineGoldClientAutoBetResDef ----------
    public sealed class MineGoldClientAutoBetResDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientAutoBetResDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// Response to the 8202 auto-bet request; the value is repeated in the header.
        /// </summary>
        public const ushort MsgID = 8200;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iRoundID;
        public int    iBoomGridID;
        public int    iGoldNum;
        public int[]  iGridInfo = new int[25]; // static count=25
        public long   llWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientAutoBetResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8200;
        }

        /// <summary>
        /// After the header come one SByte, four Int32 values, 25 grid values and, last, the Int64
        /// win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            w.Int32(iBoomGridID);
            w.Int32(iGoldNum);
            // The loop always emits 25 values, so the array must be exactly that long.
            WireInit.CheckLength(iGridInfo, 25, "MineGoldClientAutoBetResDef.iGridInfo");
            for (int i = 0; i < 25; i++) { w.Int32(iGridInfo[i]); }
            w.Int64(llWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            iBoomGridID = r.Int32();
            iGoldNum = r.Int32();
            // A fresh array is allocated before the 25 reads, and the Int64 win is read after
            // them.
            iGridInfo = new int[25];
            for (int i = 0; i < 25; i++) { iGridInfo[i] = r.Int32(); }
            llWin = r.Int64();
        }
    }

    // ---------- Message: MineGoldClientCashOutReqDef ----------
    public sealed class MineGoldClientCashOutReqDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientCashOutReqDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// Same value as LimboClientCashOutReqDef's MsgID in LimboMsgs.cs; the constructor repeats
        /// it in the header.
        /// </summary>
        public const ushort MsgID = 8197;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iRoundID;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientCashOutReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8197;
        }

        /// <summary>
        /// The body is only the round ID, written after the header.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoundID);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iRoundID = r.Int32();
        }
    }

    // ---------- Message: MineGoldClientCashOutResDef ----------
    public sealed class MineGoldClientCashOutResDef : NetMsg
    {
        public const string LuaClass = "MineGoldClientCashOutResDef";
        public const string LuaModule = "MineGoldMsgs.lua";
        /// <summary>
        /// Response to the 8197 cash-out request; the value is copied into the header.
        /// </summary>
        public const ushort MsgID = 8198;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public sbyte  cSuccess;
        public int    iFailedReason;
        public int    iRoundID;
        /// <summary>
        /// Fixed at 25 entries; on the wire it sits between iRoundID and llWin.
        /// </summary>
        public int[]  iGridInfo = new int[25]; // static count=25
        public long   llWin;

        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }
        public override ushort WireMsgId { get { return MsgID; } }
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        public MineGoldClientCashOutResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8198;
        }

        /// <summary>
        /// After the header come one SByte, two Int32 values, 25 grid values and the Int64 win.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(cSuccess);
            w.Int32(iFailedReason);
            w.Int32(iRoundID);
            // The length is checked against 25 because the loop reads exactly indexes 0 through
            // 24.
            WireInit.CheckLength(iGridInfo, 25, "MineGoldClientCashOutResDef.iGridInfo");
            for (int i = 0; i < 25; i++) { w.Int32(iGridInfo[i]); }
            w.Int64(llWin);
        }
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cSuccess = r.SByte();
            iFailedReason = r.Int32();
            iRoundID = r.Int32();
            // A new array is allocated on each read, so the instance never shares its grid with an
            // earlier one.
            iGridInfo = new int[25];
            for (int i = 0; i < 25; i++) { iGridInfo[i] = r.Int32(); }
            llWin = r.Int64();
        }
    }
}
