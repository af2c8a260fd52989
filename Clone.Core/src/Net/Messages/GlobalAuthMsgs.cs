/*
 * Defines chat-room authentication messages: an auth request, its response, an alert notice and a
 * gold-change notice. Each constructor presets its header to version 3 and the class's own message
 * id, and the header is always written and read first. The remaining fields follow in one fixed
 * order that WriteFields and ReadFields both keep.
 */
#pragma warning disable 1591

namespace Clone.Core.Net.Messages
{
    using System;
    using Clone.Core.Net.Wire;

    /// <summary>
    /// Alert message 12290: after the header it carries two Int16 values, usAlertCode then usTemp.
    /// </summary>
    public sealed class ChatRoomAlertMsgDef : NetMsg
    {
        public const string LuaClass = "ChatRoomAlertMsgDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public const ushort MsgID = 12290;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 12290;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public Int16 usAlertCode;
        public Int16 usTemp;
        public ChatRoomAlertMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 12290;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int16(usAlertCode);
            w.Int16(usTemp);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            usAlertCode = r.Int16();
            usTemp = r.Int16();
        }
    }

    /// <summary>
    /// Auth request 12288, carrying the user id, a 32-width token string, two SByte fields, one
    /// Int16 field and the room id.
    /// </summary>
    public sealed class ChatRoomAuthenReqDef : NetMsg
    {
        public const string LuaClass = "ChatRoomAuthenReqDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public const ushort MsgID = 12288;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 12288;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public Int32 iUserID;
        /// <summary>
        /// Written and read with a width argument of 32, and both sides must use the same width to
        /// keep iEnterRoomID aligned.
        /// </summary>
        public String szUserToken = "";
        public SByte cVipType;
        public SByte cTemp;
        public Int16 sTemp;
        public Int32 iEnterRoomID;
        public ChatRoomAuthenReqDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 12288;
        }

        /// <summary>
        /// Layout is header, iUserID, the token, cVipType, cTemp, sTemp and iEnterRoomID;
        /// ReadFields reads back in this same order.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iUserID);
            w.Str(szUserToken, 32);
            w.SByte(cVipType);
            w.SByte(cTemp);
            w.Int16(sTemp);
            w.Int32(iEnterRoomID);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iUserID = r.Int32();
            szUserToken = r.Str(32);
            cVipType = r.SByte();
            cTemp = r.SByte();
            sTemp = r.Int16();
            iEnterRoomID = r.Int32();
        }
    }

    /// <summary>
    /// Auth response 12289. After the header it places iEnterRoomID before iUserID, the reverse of
    /// the order in the request.
    /// </summary>
    public sealed class ChatRoomAuthenResDef : NetMsg
    {
        public const string LuaClass = "ChatRoomAuthenResDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public const ushort MsgID = 12289;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 12289;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public Int32 iEnterRoomID;
        public Int32 iUserID;
        public ChatRoomAuthenResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 12289;
        }

        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(iEnterRoomID);
            w.Int32(iUserID);
        }

        /// <summary>
        /// Reads the room id before the user id, matching WriteFields; swapping the two reads would
        /// silently exchange their values.
        /// </summary>
        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            iEnterRoomID = r.Int32();
            iUserID = r.Int32();
        }
    }

    /// <summary>
    /// Gold notice 12291: two Int64 amounts followed by an Int32 iReason.
    /// </summary>
    public sealed class ChatRoomGoldMsgDef : NetMsg
    {
        public const string LuaClass = "ChatRoomGoldMsgDef";
        public const string LuaModule = "ChatRoomAuth_CommonMsgs.lua";
        public const ushort MsgID = 12291;
        public override String WireName
        {
            get
            {
                return LuaClass;
            }
        }

        public override String WireModule
        {
            get
            {
                return LuaModule;
            }
        }

        public override UInt16 WireMsgId
        {
            get
            {
                return 12291;
            }
        }

        public override MsgHeadDef WireHeader
        {
            get
            {
                return msgHeadInfo;
            }
        }

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        public Int64 llChangeGold;
        public Int64 llAfterGold;
        public Int32 iReason;
        public ChatRoomGoldMsgDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 12291;
        }

        /// <summary>
        /// Order is llChangeGold, llAfterGold, then iReason, matching the reads in ReadFields.
        /// </summary>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(llChangeGold);
            w.Int64(llAfterGold);
            w.Int32(iReason);
        }

        protected internal override void ReadFields(WireReader r)
        {
            msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            llChangeGold = r.Int64();
            llAfterGold = r.Int64();
            iReason = r.Int32();
        }
    }
}
#pragma warning restore 1591
