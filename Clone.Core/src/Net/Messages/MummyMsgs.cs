/*
 * Defines two per-spin notice layouts and one configuration layout that share many field names but
 * order them differently. Every class writes and reads its values strictly in declaration order.
 * Before writing a fixed-size array it passes that array to CheckLength, and before reading one it
 * allocates a new array of that size. The two notice classes begin with a MsgHeadDef, which their
 * constructors stamp with version 3 and the message id, while the configuration class writes no
 * header at all. Because the layouts differ in both field order and field count, decoding bytes
 * with the wrong class shifts every later field.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
  public sealed class MummyBaseInfoNoticeDef : NetMsg
  {
    public const string LuaClass = "MummyBaseInfoNoticeDef";
    public const string LuaModule = "MummyMsgs.lua";
    public const ushort MsgID = 40980;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// baseInfo sits directly after the header on the wire. MummyInfoNoticeDef has no such struct,
    /// which is the first point where the two notice layouts diverge.
    /// </summary>
    public SlotBaseInfoBase baseInfo = new SlotBaseInfoBase();
    /// <summary>
    /// iResult and iPosFlags are each fixed at 40 i32 entries, 160 bytes apiece by field width, and
    /// that is the length expected when writing.
    /// </summary>
    public int[] iResult = new int[40];
    public int[] iPosFlags = new int[40];
    public int iRoundNum;
    public int iFreeTimes;
    public int iRoundAddMultiples;
    public int iAddMultiples;
    public int iHaveSpeClear;
    public int iClearScatterCount;
    public int[] iCoinRatios = new int[3];
    public int[] iFreeGetCounts = new int[4];
    public long iSpinWin;
    public long iRoundWin;
    public long iFreeTotalWin;
    /// <summary>
    /// llRemoveWin is fixed at 10 i64 slots, 80 bytes by field width.
    /// </summary>
    public long[] llRemoveWin = new long[10];
    public int iEpicWinGrade;
    public int iSpeClearCount;
    public int iSpeClearTimes;
    public long iShowWin;

    public MummyBaseInfoNoticeDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// The order here is the contract: header, baseInfo, the two 40-entry arrays, six i32 counters,
    /// the 3- and 4-entry arrays, three i64 wins, the 10-slot llRemoveWin, then iEpicWinGrade, two
    /// counters and iShowWin.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Struct(baseInfo, "SlotBaseInfoBase");
      // CheckLength receives the expected count and a qualified field name before the loop indexes
      // 40 entries of iResult.
      WireInit.CheckLength(iResult, 40, "MummyBaseInfoNoticeDef.iResult");
      for (int i = 0; i < 40; i++) w.Int32(iResult[i]); // i32
      WireInit.CheckLength(iPosFlags, 40, "MummyBaseInfoNoticeDef.iPosFlags");
      for (int i = 0; i < 40; i++) w.Int32(iPosFlags[i]); // i32
      w.Int32(iRoundNum); // i32
      w.Int32(iFreeTimes); // i32
      w.Int32(iRoundAddMultiples); // i32
      w.Int32(iAddMultiples); // i32
      w.Int32(iHaveSpeClear); // i32
      w.Int32(iClearScatterCount); // i32
      WireInit.CheckLength(iCoinRatios, 3, "MummyBaseInfoNoticeDef.iCoinRatios");
      for (int i = 0; i < 3; i++) w.Int32(iCoinRatios[i]); // i32
      WireInit.CheckLength(iFreeGetCounts, 4, "MummyBaseInfoNoticeDef.iFreeGetCounts");
      for (int i = 0; i < 4; i++) w.Int32(iFreeGetCounts[i]); // i32
      w.Int64(iSpinWin); // i64
      w.Int64(iRoundWin); // i64
      w.Int64(iFreeTotalWin); // i64
      WireInit.CheckLength(llRemoveWin, 10, "MummyBaseInfoNoticeDef.llRemoveWin");
      for (int i = 0; i < 10; i++) w.Int64(llRemoveWin[i]); // i64
      w.Int32(iEpicWinGrade); // i32
      w.Int32(iSpeClearCount); // i32
      w.Int32(iSpeClearTimes); // i32
      w.Int64(iShowWin); // i64
    }

    protected internal override void ReadFields(WireReader r)
    {
      // Each read replaces the header, baseInfo and every array with new instances, so outside
      // references to the old arrays do not see the new values.
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      baseInfo = r.Struct<SlotBaseInfoBase>(new SlotBaseInfoBase());
      iResult = new int[40];
      for (int i = 0; i < 40; i++) iResult[i] = r.Int32(); // i32
      iPosFlags = new int[40];
      for (int i = 0; i < 40; i++) iPosFlags[i] = r.Int32(); // i32
      iRoundNum = r.Int32(); // i32
      iFreeTimes = r.Int32(); // i32
      iRoundAddMultiples = r.Int32(); // i32
      iAddMultiples = r.Int32(); // i32
      iHaveSpeClear = r.Int32(); // i32
      iClearScatterCount = r.Int32(); // i32
      iCoinRatios = new int[3];
      for (int i = 0; i < 3; i++) iCoinRatios[i] = r.Int32(); // i32
      iFreeGetCounts = new int[4];
      for (int i = 0; i < 4; i++) iFreeGetCounts[i] = r.Int32(); // i32
      iSpinWin = r.Int64(); // i64
      iRoundWin = r.Int64(); // i64
      iFreeTotalWin = r.Int64(); // i64
      llRemoveWin = new long[10];
      for (int i = 0; i < 10; i++) llRemoveWin[i] = r.Int64(); // i64
      iEpicWinGrade = r.Int32(); // i32
      iSpeClearCount = r.Int32(); // i32
      iSpeClearTimes = r.Int32(); // i32
      iShowWin = r.Int64(); // i64
    }
  }

  public sealed class MummyInfoNoticeDef : NetMsg
  {
    public const string LuaClass = "MummyInfoNoticeDef";
    public const string LuaModule = "MummyMsgs.lua";
    public const ushort MsgID = 40978;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    public int[] iResult = new int[40];
    public int[] iPosFlags = new int[40];
    public int iRoundNum;
    /// <summary>
    /// Compared with MummyBaseInfoNoticeDef, this layout drops baseInfo, iCoinRatios and
    /// iFreeGetCounts, adds iGameType and iFreeTotalRound among the counters, and ends with
    /// llSpeClearWin.
    /// </summary>
    public int iGameType;
    public int iFreeTimes;
    public int iFreeTotalRound;
    public int iRoundAddMultiples;
    public int iAddMultiples;
    public int iHaveSpeClear;
    public int iClearScatterCount;
    public long iSpinWin;
    public long iRoundWin;
    public long iFreeTotalWin;
    public long[] llRemoveWin = new long[10];
    public int iSpeClearCount;
    public long llSpeClearWin;

    public MummyInfoNoticeDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// Eight i32 counters sit between the 40-entry arrays and the three i64 wins here, against six
    /// in MummyBaseInfoNoticeDef, so a payload written by one class misaligns when read by the
    /// other.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      WireInit.CheckLength(iResult, 40, "MummyInfoNoticeDef.iResult");
      for (int i = 0; i < 40; i++) w.Int32(iResult[i]); // i32
      WireInit.CheckLength(iPosFlags, 40, "MummyInfoNoticeDef.iPosFlags");
      for (int i = 0; i < 40; i++) w.Int32(iPosFlags[i]); // i32
      w.Int32(iRoundNum); // i32
      w.Int32(iGameType); // i32
      w.Int32(iFreeTimes); // i32
      w.Int32(iFreeTotalRound); // i32
      w.Int32(iRoundAddMultiples); // i32
      w.Int32(iAddMultiples); // i32
      w.Int32(iHaveSpeClear); // i32
      w.Int32(iClearScatterCount); // i32
      w.Int64(iSpinWin); // i64
      w.Int64(iRoundWin); // i64
      w.Int64(iFreeTotalWin); // i64
      WireInit.CheckLength(llRemoveWin, 10, "MummyInfoNoticeDef.llRemoveWin");
      for (int i = 0; i < 10; i++) w.Int64(llRemoveWin[i]); // i64
      // The layout closes with iSpeClearCount and llSpeClearWin, 12 bytes by field width, after
      // the 80-byte llRemoveWin block.
      w.Int32(iSpeClearCount); // i32
      w.Int64(llSpeClearWin); // i64
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      iResult = new int[40];
      for (int i = 0; i < 40; i++) iResult[i] = r.Int32(); // i32
      iPosFlags = new int[40];
      for (int i = 0; i < 40; i++) iPosFlags[i] = r.Int32(); // i32
      iRoundNum = r.Int32(); // i32
      iGameType = r.Int32(); // i32
      iFreeTimes = r.Int32(); // i32
      iFreeTotalRound = r.Int32(); // i32
      iRoundAddMultiples = r.Int32(); // i32
      iAddMultiples = r.Int32(); // i32
      iHaveSpeClear = r.Int32(); // i32
      iClearScatterCount = r.Int32(); // i32
      iSpinWin = r.Int64(); // i64
      iRoundWin = r.Int64(); // i64
      iFreeTotalWin = r.Int64(); // i64
      llRemoveWin = new long[10];
      for (int i = 0; i < 10; i++) llRemoveWin[i] = r.Int64(); // i64
      iSpeClearCount = r.Int32(); // i32
      llSpeClearWin = r.Int64(); // i64
    }
  }

  /// <summary>
  /// Although this class derives from NetMsg and defines a MsgID, it writes and reads no
  /// MsgHeadDef, so its byte stream starts directly at iBigWinGrade.
  /// </summary>
  public sealed class MummyRecordConfigInfoDef : NetMsg
  {
    public const string LuaClass = "MummyRecordConfigInfoDef";
    public const string LuaModule = "MummyMsgs.lua";
    public const ushort MsgID = 65534;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public int[] iBigWinGrade = new int[3];
    public int iEpicWinGrade;
    public int[] iCoinRatios = new int[3];
    public int[] iFreeGetCounts = new int[4];
    public long iBetJQ;
    public int iSpeClearTimes;

    public MummyRecordConfigInfoDef()
    {
    }

    /// <summary>
    /// Byte count by field width: 3×4 grades + 4 + 3×4 ratios + 4×4 counts + 8 + 4 = 56 bytes.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      WireInit.CheckLength(iBigWinGrade, 3, "MummyRecordConfigInfoDef.iBigWinGrade");
      for (int i = 0; i < 3; i++) w.Int32(iBigWinGrade[i]); // i32
      w.Int32(iEpicWinGrade); // i32
      WireInit.CheckLength(iCoinRatios, 3, "MummyRecordConfigInfoDef.iCoinRatios");
      for (int i = 0; i < 3; i++) w.Int32(iCoinRatios[i]); // i32
      WireInit.CheckLength(iFreeGetCounts, 4, "MummyRecordConfigInfoDef.iFreeGetCounts");
      for (int i = 0; i < 4; i++) w.Int32(iFreeGetCounts[i]); // i32
      w.Int64(iBetJQ); // i64
      w.Int32(iSpeClearTimes); // i32
    }

    /// <summary>
    /// The arrays are reallocated at their fixed sizes of 3, 3 and 4 before they are filled, so
    /// deserialization always yields exactly those lengths.
    /// </summary>
    protected internal override void ReadFields(WireReader r)
    {
      iBigWinGrade = new int[3];
      for (int i = 0; i < 3; i++) iBigWinGrade[i] = r.Int32(); // i32
      iEpicWinGrade = r.Int32(); // i32
      iCoinRatios = new int[3];
      for (int i = 0; i < 3; i++) iCoinRatios[i] = r.Int32(); // i32
      iFreeGetCounts = new int[4];
      for (int i = 0; i < 4; i++) iFreeGetCounts[i] = r.Int32(); // i32
      iBetJQ = r.Int64(); // i64
      iSpeClearTimes = r.Int32(); // i32
    }
  }
}
