/*
 * Packs and unpacks a record describing one seated robot. It holds seat position, a flag, user id,
 * nickname, two 64-bit balances, win and loss counts, VIP data, sex, head image, chat and head
 * frame ids and a VIP level. Unlike the NetMsg classes here, it derives from WireStruct and has no
 * header or message id. WriteFields and ReadFields list the fields in identical order. The two
 * string fields use fixed widths passed to both the writer and the reader.
 */
using System;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    public sealed class RobotInfoStructDef : WireStruct
    {
        public const string LuaClass = "RobotInfoStructDef";
        public const string LuaModule = "CommonMsgs.lua";
        public override string WireName { get { return LuaClass; } }
        public override string WireModule { get { return LuaModule; } }

        public sbyte cPos;
        // 位置，对应牌桌上的位置
        public sbyte cPartnerFlag;
        // 赛事标识，0表示不是
        public int iUserID;
        // 用户id
        public string szNickName = "";
        // 用户昵称
        public long llJQ;
        public long llExp;
        // 经验值
        public int iLoseNum;
        // 输的盘数
        public int iWinNum;
        // 赢的盘数
        public int iVipExp;
        // vip经验值
        public sbyte cTableNumExtra;
        // 进入该房间时的用户牌桌数
        public sbyte cSexType;
        // 性别 0 不显示性别 1男 2女
        public string szHeadUrl = "";
        // 头像
        public int iChatFrame;
        // 聊天框ID
        public int iHeadFrame;
        // 头像框ID
        public byte cVipLv;
        // vip等级

        public RobotInfoStructDef()
        {
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.SByte(cPos);
            w.SByte(cPartnerFlag);
            w.Int32(iUserID);
            // The width 32 is repeated in ReadFields. Both sides must use the same number, or
            // every field after the nickname is read from the wrong offset.
            w.Str(szNickName, 32);
            w.Int64(llJQ);
            w.Int64(llExp);
            w.Int32(iLoseNum);
            w.Int32(iWinNum);
            w.Int32(iVipExp);
            w.SByte(cTableNumExtra);
            w.SByte(cSexType);
            // The head URL uses width 256, again matched in ReadFields. Changing one of the two
            // calls alone misaligns the frame ids and VIP level that follow.
            w.Str(szHeadUrl, 256);
            w.Int32(iChatFrame);
            w.Int32(iHeadFrame);
            // cVipLv is the only unsigned byte in the record, written with Byte rather than SByte,
            // so it holds 0 to 255 instead of -128 to 127.
            w.Byte(cVipLv);
        }

        protected internal override void ReadFields(WireReader r)
        {
            cPos = r.SByte();
            cPartnerFlag = r.SByte();
            iUserID = r.Int32();
            szNickName = r.Str(32);
            llJQ = r.Int64();
            llExp = r.Int64();
            iLoseNum = r.Int32();
            iWinNum = r.Int32();
            iVipExp = r.Int32();
            cTableNumExtra = r.SByte();
            cSexType = r.SByte();
            szHeadUrl = r.Str(256);
            iChatFrame = r.Int32();
            iHeadFrame = r.Int32();
            cVipLv = r.Byte();
        }
    }
}
