/*
 * Builds the Apple auto-bet request: a header, a gear index, a 64-bit bet, a flat array of six
 * Int32 values and a difficulty level. ReadFields mirrors WriteFields field for field.
 */
#nullable enable

using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class AppleClientAutoBetReqDef : NetMsg
    {
        public const string LuaClass = "AppleClientAutoBetReqDef";
        public const string LuaModule = "AppleMsgs.lua";
        public const ushort MsgID = 8202;
        
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public int iGearIndex;
        /// <summary>
        /// This is the only Int64 in the message. Writing it with Int32 on one side would misalign
        /// iGridInfo and iDifficultLevel, which follow it.
        /// </summary>
        public long iBetGold;
        /// <summary>
        /// This array is one-dimensional with six values, unlike the 6-by-6 iGridInfo in the
        /// matching result message.
        /// </summary>
        public int[] iGridInfo = new int[6];
        public int iDifficultLevel;
        
        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        
        public AppleClientAutoBetReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = MsgID;
        }
        
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iGearIndex);
            w.Int64(iBetGold);
            WireInit.CheckLength(iGridInfo, 6, "AppleClientAutoBetReqDef.iGridInfo");
            for (int i = 0; i < 6; i++)
            {
                w.Int32(iGridInfo[i]);
            }
            w.Int32(iDifficultLevel);
        }
        
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iGearIndex = r.Int32();
            iBetGold = r.Int64();
            // The array is reallocated at its fixed length before filling, so the read never
            // depends on what the field held before.
            iGridInfo = new int[6];
            for (int i = 0; i < 6; i++)
            {
                iGridInfo[i] = r.Int32();
            }
            iDifficultLevel = r.Int32();
        }
    }
}
