/*
 * A nested record describing a user's common profile: two bounded strings, five signed bytes and
 * six integers, one of which is 64-bit. It carries no header. WriteFields and ReadFields walk the
 * fields in declaration order and pass Str the same sizes in both directions (256 for szIcon, 32
 * for szName), so the record's extent stays in step.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class ChatRoomUserCommonInfoDef : WireStruct
    {
        public const string LuaClass = "ChatRoomUserCommonInfoDef";
        public const string LuaModule = "ChatRoomUser_RoomMsgs.lua";

        public override string WireName => LuaClass;
        public override string WireModule => LuaModule;
        /// <summary>
        /// Both strings start empty, so a new record can be written without assigning them.
        /// </summary>
        public string szIcon = "";
        public string szName = "";
        public sbyte cSex;
        public sbyte cPartner;
        public sbyte cPartnerFlag;
        public sbyte cCountry;
        public sbyte cRankLv;
        public int iRecommendRoom;
        public long llGameExp;
        public int iVipExp;
        public int iBgBannerID;
        public int iBgBannerExpire;
        public int iLobbyAvatarFrameID;

        protected internal override void WriteFields(WireWriter w)
        {
            w.Str(szIcon, 256);
            w.Str(szName, 32);
            w.SByte(cSex);
            w.SByte(cPartner);
            w.SByte(cPartnerFlag);
            w.SByte(cCountry);
            w.SByte(cRankLv);
            w.Int32(iRecommendRoom);
            w.Int64(llGameExp);
            w.Int32(iVipExp);
            w.Int32(iBgBannerID);
            w.Int32(iBgBannerExpire);
            w.Int32(iLobbyAvatarFrameID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            szIcon = r.Str(256);
            szName = r.Str(32);
            cSex = r.SByte();
            cPartner = r.SByte();
            cPartnerFlag = r.SByte();
            cCountry = r.SByte();
            cRankLv = r.SByte();
            iRecommendRoom = r.Int32();
            // This is the only 64-bit field in the record; it sits between iRecommendRoom and
            // iVipExp in both methods.
            llGameExp = r.Int64();
            iVipExp = r.Int32();
            iBgBannerID = r.Int32();
            iBgBannerExpire = r.Int32();
            iLobbyAvatarFrameID = r.Int32();
        }
    }
}
