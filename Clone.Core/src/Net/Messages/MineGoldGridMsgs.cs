/*
 * Defines the wire layouts for a grid-opening exchange and a headerless record configuration
 * block. Each message class writes its MsgHeadDef first and then its fields in declaration order,
 * and ReadFields consumes them in exactly that order, so any edit to one method has to be mirrored
 * in the other. The constructors stamp the header with version 3 and the class's MsgID so that
 * outgoing instances are ready to send.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
  public sealed class MineGoldClientOpenGridReqDef : NetMsg
  {
    public const string LuaClass = "MineGoldClientOpenGridReqDef";
    public const string LuaModule = "MineGoldMsgs.lua";
    public const ushort MsgID = 8195;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public int iRoundID;
    public int iGridID;

    /// <summary>
    /// These header defaults only matter when sending; ReadFields replaces msgHeadInfo with a new
    /// instance filled from the wire.
    /// </summary>
    public MineGoldClientOpenGridReqDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      // After the header the payload is two i32 values, iRoundID then iGridID, 8 bytes by field
      // width.
      w.Int32(iRoundID); // i32
      w.Int32(iGridID); // i32
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      iRoundID = r.Int32(); // i32
      iGridID = r.Int32(); // i32
    }
  }

  public sealed class MineGoldClientOpenGridResDef : NetMsg
  {
    public const string LuaClass = "MineGoldClientOpenGridResDef";
    public const string LuaModule = "MineGoldMsgs.lua";
    public const ushort MsgID = 8196;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;

    public sbyte cSuccess;
    public int iFailedReason;
    public int iGridID;
    public int iLeftGold;
    public int iRatio;
    public long llCurWin;

    public MineGoldClientOpenGridResDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    /// <summary>
    /// After the header the field widths sum to 25 bytes: 1 for cSuccess, 4 each for the four i32
    /// fields, and 8 for llCurWin.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.SByte(cSuccess); // i8
      w.Int32(iFailedReason); // i32
      w.Int32(iGridID); // i32
      w.Int32(iLeftGold); // i32
      w.Int32(iRatio); // i32
      w.Int64(llCurWin); // i64
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      cSuccess = r.SByte(); // i8
      iFailedReason = r.Int32(); // i32
      iGridID = r.Int32(); // i32
      iLeftGold = r.Int32(); // i32
      iRatio = r.Int32(); // i32
      llCurWin = r.Int64(); // i64
    }
  }

  public sealed class MineGoldRecordConfigInfoDef : WireStruct
  {
    public const string LuaClass = "MineGoldRecordConfigInfoDef";
    public const string LuaModule = "MineGoldMsgs.lua";

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;

    public int[] iBigWinGrade = new int[3];
    public int iEpicWinGrade;
    public long iBetJQ;

    public MineGoldRecordConfigInfoDef()
    {
    }

    /// <summary>
    /// There is no header here: the 3 grade slots come first, then iEpicWinGrade and iBetJQ, for
    /// 3×4+4+8 = 24 bytes by field width.
    /// </summary>
    protected internal override void WriteFields(WireWriter w)
    {
      WireInit.CheckLength(iBigWinGrade, 3, "MineGoldRecordConfigInfoDef.iBigWinGrade");
      for (int i = 0; i < 3; i++) w.Int32(iBigWinGrade[i]); // i32
      w.Int32(iEpicWinGrade); // i32
      w.Int64(iBetJQ); // i64
    }

    protected internal override void ReadFields(WireReader r)
    {
      // Every read allocates a new 3-element array, so the result has length 3 whatever array the
      // instance held before.
      iBigWinGrade = new int[3];
      for (int i = 0; i < 3; i++) iBigWinGrade[i] = r.Int32(); // i32
      iEpicWinGrade = r.Int32(); // i32
      iBetJQ = r.Int64(); // i64
    }
  }
}
