/*
 * Packs and unpacks an undo-state record. It holds a header, three unsigned bytes and a fixed
 * block of 128 bytes. It derives from WireStruct and has no MsgID. Its constructor does not set
 * the header, so the header keeps MsgHeadDef's defaults until the caller or a read changes it.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class UndoStateMsgDef : WireStruct
    {
        public const string LuaClass = "UndoStateMsgDef";
        public const string LuaModule = "CommonMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public byte cRet;
        // 0, 1, 2, 3(道具余额不足)
        public byte cRemainingTimes;
        public byte cSecond;
        /// <summary>
        /// The array starts at 128 bytes, matching the 128 iterations in both wire methods.
        /// </summary>
        public byte[] cCostDiamondNum = new byte[128];

        public UndoStateMsgDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Byte(cRet);
            w.Byte(cRemainingTimes);
            w.Byte(cSecond);
            WireInit.CheckLength(cCostDiamondNum, 128, "UndoStateMsgDef.cCostDiamondNum");
            // The loop indexes exactly 128 elements, so an array shorter than that would fail on
            // indexing in any case.
            for (int i = 0; i < 128; ++i)
                w.Byte(cCostDiamondNum[i]);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            cRet = r.Byte();
            cRemainingTimes = r.Byte();
            cSecond = r.Byte();
            // ReadFields allocates a fresh 128-byte array before filling it, so after a read the
            // field always has that length, whatever array was assigned before.
            cCostDiamondNum = new byte[128];
            for (int i = 0; i < 128; ++i)
                cCostDiamondNum[i] = r.Byte();
        }
    }
}
