/*
 * Serializes a MsgHeadDef, stamped with version 3 and MsgID at construction, followed by a single
 * i64 value, llExp, and reads them back in the same order.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
  public sealed class PlayVipDataNoticeDef : NetMsg
  {
    public const string LuaClass = "PlayVipDataNoticeDef";
    public const string LuaModule = "PlayVipMsg.lua";
    public const ushort MsgID = 4630;

    public override string WireName => LuaClass;
    public override string WireModule => LuaModule;
    public override ushort WireMsgId => MsgID;

    public MsgHeadDef msgHeadInfo = new MsgHeadDef();
    public override MsgHeadDef WireHeader => msgHeadInfo;
    /// <summary>
    /// llExp is copied across the full i64 range without bounds checks, 8 bytes after the header.
    /// </summary>
    public long llExp;

    public PlayVipDataNoticeDef()
    {
      msgHeadInfo.cVersion = 3;
      msgHeadInfo.iMsgType = MsgID;
    }

    protected internal override void WriteFields(WireWriter w)
    {
      w.Struct(msgHeadInfo, "MsgHeadDef");
      w.Int64(llExp); // i64
    }

    protected internal override void ReadFields(WireReader r)
    {
      msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
      llExp = r.Int64(); // i64
    }
  }
}
