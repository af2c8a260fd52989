/*
 * A room description notice mixing integers, bounded strings, flag bytes and a fixed three-entry
 * array of 16-bit game IDs, behind a header that the constructor marks as version 3, type 13057.
 * WriteFields and ReadFields walk every field in the same order. They pass identical size
 * arguments to Str (32, 256 or 512 per field), so both sides agree on each string's extent. String
 * fields start empty, so a fresh instance can be written without setting them.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomRoomInfoNoticeDef : NetMsg
    {
        public const string LuaClass = "ChatRoomRoomInfoNoticeDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";
        public const ushort MsgID = 13057;
        public int iRoomID;
        public int iRoomOwnerID;

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        public override ushort WireMsgId => MsgID;
        public override MsgHeadDef WireHeader => msgHeadInfo;
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        public string szRoomName = "";
        public string szIcon = "";
        public sbyte cQuality;
        public sbyte cCountry;
        /// <summary>
        /// This array holds three entries; both methods index it from 0 through 2.
        /// </summary>
        public short[] sGameIDs = new short[3];
        public sbyte cOpenAutoDel;
        public sbyte cOpenMemberMic;
        public string szNotice = "";
        public string szSystemNotice = "";
        public int iMemberFee;
        public int iAdminPower;
        public string szCustomTitle = "";
        public int iBgSkinID;
        public int iBgSkinExpireTime;
        public ChatRoomRoomInfoNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 13057;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iRoomID);
            w.Int32(iRoomOwnerID);
            w.Str(szRoomName, 32);
            w.Str(szIcon, 256);
            w.SByte(cQuality);
            w.SByte(cCountry);
            // The loop below indexes 0 through 2 directly, so the array needs at least three
            // entries. Before that loop runs, the array is passed to WireInit.CheckLength with
            // count 3 and a label naming the field.
            WireInit.CheckLength(sGameIDs, 3, "ChatRoomRoomInfoNoticeDef.sGameIDs");
            for (int i = 0; i < 3; i++) w.Int16(sGameIDs[i]);
            w.SByte(cOpenAutoDel);
            w.SByte(cOpenMemberMic);
            w.Str(szNotice, 512);
            w.Str(szSystemNotice, 512);
            w.Int32(iMemberFee);
            w.Int32(iAdminPower);
            w.Str(szCustomTitle, 32);
            w.Int32(iBgSkinID);
            w.Int32(iBgSkinExpireTime);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct(new MsgHeadDef());
            iRoomID = r.Int32();
            iRoomOwnerID = r.Int32();
            szRoomName = r.Str(32);
            szIcon = r.Str(256);
            cQuality = r.SByte();
            cCountry = r.SByte();
            // A new three-element array is allocated on every read. It replaces whatever the
            // caller assigned, so reading never depends on the previous array's length.
            sGameIDs = new short[3];
            for (int i = 0; i < 3; i++) sGameIDs[i] = r.Int16();
            cOpenAutoDel = r.SByte();
            cOpenMemberMic = r.SByte();
            szNotice = r.Str(512);
            szSystemNotice = r.Str(512);
            iMemberFee = r.Int32();
            iAdminPower = r.Int32();
            szCustomTitle = r.Str(32);
            iBgSkinID = r.Int32();
            iBgSkinExpireTime = r.Int32();
        }
    }
}
