/*
 * Serialisation classes for one group of game messages, each pairing a wire id and Lua class name
 * with code that writes and reads its fields in a fixed order. Each NetMsg subclass that has a
 * msgHeadInfo field stamps it in its constructor with version 3 and a type equal to MsgID.
 * WriteFields then emits that header followed by the body fields, and ReadFields consumes them in
 * the same order, replacing the header with the one received. RecordConfigInfoDef and
 * SlotGameInfoRecordMsgDef carry no header and use fixed-length arrays. DropPropNoticeDef sends a
 * count in its body and a trailer list of DropItemDef structs of that length, so its body must be
 * read before its trailer.
 */
using System.Collections.Generic;
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// 游戏逻辑服务推aMatch游戏结束消息 AMatchGameEndDef (4624)
    /// </summary>
    public sealed class AMatchGameEndDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "AMatchGameEndDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4624;

        /// <summary>
        /// Header that goes out before any body field. The constructor fills in cVersion and
        /// iMsgType, and ReadFields replaces the whole object with the one parsed from the stream,
        /// so a reference to the old header taken before a read goes stale.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public long llCurScore;
        ///<remarks/>
        public long llMaxScore;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="AMatchGameEndDef"/>.</summary>
        public AMatchGameEndDef()
        {
            // Version 3 and type 4624 only matter for outgoing messages, because a read overwrites
            // them. iMsgType repeats MsgID so the header and the routing id agree, and the two
            // have to change together.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4624;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Header first, then the current and maximum scores. ReadFields consumes exactly this
            // sequence, so any reordering here has to be mirrored there, or the scores would be
            // read into the wrong fields.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // Both scores go out as 64-bit signed values, matching the long fields, so nothing is
            // narrowed on write.
            w.Int64(this.llCurScore);
            w.Int64(this.llMaxScore);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // A fresh MsgHeadDef is handed in and filled from the stream, discarding the version
            // and type the constructor set in favour of what the sender put on the wire.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.llCurScore = r.Int64();
            this.llMaxScore = r.Int64();
        }
    }

    /// <summary>
    /// 游戏开始前的简单数据 AMatchPreInfoReqDef (4625)
    /// </summary>
    public sealed class AMatchPreInfoReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "AMatchPreInfoReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4625;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// 设备mac
        ///</remarks>
        public string szMacAddress = "";

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="AMatchPreInfoReqDef"/>.</summary>
        public AMatchPreInfoReqDef()
        {
            // Type 4625 matches MsgID. cVersion 3 is the same stamp that every header-carrying
            // class in this group uses.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4625;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // The MAC string is written with the width argument 64, and ReadFields passes the same
            // 64. The two values should change together so that writer and reader agree on the
            // field.
            w.Str(this.szMacAddress, 64);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.szMacAddress = r.Str(64);
        }
    }

    /// <summary>
    /// aMatch报名请求 AMatchSignUpReq (4159)
    /// </summary>
    public sealed class AMatchSignUpReq : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "AMatchSignUpReq";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4159;

        /// <summary>
        /// This request consists of the header alone, so WriteFields and ReadFields each touch only
        /// this struct and the message carries no body.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="AMatchSignUpReq"/>.</summary>
        public AMatchSignUpReq()
        {
            // Type 4159 sits apart from the neighbouring 462x ids, but the rule is the same:
            // iMsgType equals MsgID.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4159;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// 游戏逻辑服务推aMatch当前状态消息 AMatchStateMsg (4158)
    /// </summary>
    public sealed class AMatchStateMsg : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "AMatchStateMsg";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4158;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// 当前服务器显示的积分
        ///</remarks>
        public long iCurScore;
        ///<remarks>
        /// 赛季最大积分
        ///</remarks>
        public long iSeasonMaxScore;
        ///<remarks>
        /// 服务器剩余时间（小于0表示未在周期内）
        ///</remarks>
        public short iSecond;
        ///<remarks>
        /// -1: 未开赛; 0:游戏未结束; 1:期间已结束（待领取）; 2:已领取
        ///</remarks>
        public sbyte iRemainTime;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="AMatchStateMsg"/>.</summary>
        public AMatchStateMsg()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4158;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Layout after the header is two 64-bit scores, a 16-bit signed seconds value and a
            // signed byte, in that order. ReadFields below uses the identical sequence.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int64(this.iCurScore);
            w.Int64(this.iSeasonMaxScore);
            // iSecond is a short, so its value is bounded to -32768..32767 on both sides. Its
            // remark gives negative values a meaning, so the type has to stay signed.
            w.Int16(this.iSecond);
            // iRemainTime is a signed byte, so the -1 code listed in its remark survives the round
            // trip. An unsigned byte would read it back as 255.
            w.SByte(this.iRemainTime);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads mirror WriteFields field for field. With the header read first, the remaining
            // four values land in declaration order.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iCurScore = r.Int64();
            this.iSeasonMaxScore = r.Int64();
            this.iSecond = r.Int16();
            this.iRemainTime = r.SByte();
        }
    }

    /// <summary>
    /// 游戏逻辑服务推游戏中广告
    /// </summary>
    public sealed class AdServerMsg : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "AdServerMsg";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4154;

        /// <summary>Lua module + line of the unmapped custom field.</summary>
        public const string LuaCustomStream = "lua/CommonMsgs2.lua:61";

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public int iPropId;
        ///<remarks/>
        public int iPropNum;
        ///<remarks>
        /// 额外消息内容
        ///</remarks>
        public string szExtraMsg = "";
        ///<remarks>
        /// -1时表示下注返回
        ///</remarks>
        public ushort usBet;
        ///<remarks>
        /// 1表示快照，2表示PlaB，3表示WheelOfFortune，4表示Tournament
        ///</remarks>
        public ushort iWindowType;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="AdServerMsg"/>.</summary>
        public AdServerMsg()
        {
            // Stamps type 4154 to match MsgID. A later read replaces this header entirely.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4154;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Wire order differs from declaration order here: usBet and iWindowType are sent
            // before szExtraMsg. ReadFields follows the wire order, not the field list, so adding
            // a field means choosing its wire position explicitly.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iPropId);
            w.Int32(this.iPropNum);
            // usBet is an unsigned 16-bit value, so the -1 mentioned in its remark travels as
            // 0xFFFF and reads back as 65535.
            w.UInt16(this.usBet);
            w.UInt16(this.iWindowType);
            // The extra text goes last, with the width argument 256, which r.Str(256) below
            // repeats.
            w.Str(this.szExtraMsg, 256);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Same sequence as WriteFields: the props, then bet and window type, then the string.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iPropId = r.Int32();
            this.iPropNum = r.Int32();
            this.usBet = r.UInt16();
            this.iWindowType = r.UInt16();
            this.szExtraMsg = r.Str(256);
        }

        /// <inheritdoc/>
        protected internal override void ReadTrailer(WireReader r)
        {
            // lua/CommonMsgs2.lua:61
            throw WireFormatException.NotPorted("AdServerMsg", LuaCustomStream);
        }
        /// <inheritdoc/>
        protected internal override void WriteTrailer(WireWriter w)
        {
            throw WireFormatException.NotPorted("AdServerMsg", LuaCustomStream);
        }
    }

    /// <summary>
    /// Nested wire struct DropItemDef (lua/CommonMsgs2.lua:78).
    /// </summary>
    public sealed class DropItemDef : WireStruct
    {
        /// <summary>Lua struct name.</summary>
        public const string LuaClass = "DropItemDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";

        ///<remarks/>
        public ushort usPropId;
        ///<remarks/>
        public ushort usPropNum;
        ///<remarks>
        /// 0没出现。1出现
        ///</remarks>
        public sbyte cShow;
        ///<remarks>
        /// 表示第几个结果，显示在第几个图案上
        ///</remarks>
        public sbyte cGroup;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }

        /// <summary>Initialises a new <see cref="DropItemDef"/>.</summary>
        public DropItemDef() { usPropId = 0; usPropNum = 0; cShow = 0; cGroup = 0; }

        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Each DropItemDef is two unsigned 16-bit values followed by two signed bytes. Every
            // element of the DropPropNoticeDef trailer list uses this layout, and it has no header
            // of its own.
            w.UInt16(this.usPropId);
            w.UInt16(this.usPropNum);
            w.SByte(this.cShow);
            w.SByte(this.cGroup);
        }
        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Read order matches WriteFields. Because the element carries no length or header, any
            // change here shifts every following element in the trailer list.
            this.usPropId = r.UInt16();
            this.usPropNum = r.UInt16();
            this.cShow = r.SByte();
            this.cGroup = r.SByte();
        }
    }

    /// <summary>
    /// 游戏逻辑服务推物料掉落 DropPropNoticeDef (4165)
    /// </summary>
    public sealed class DropPropNoticeDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "DropPropNoticeDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4165;

        /// <summary>Lua module + line of the unmapped custom field.</summary>
        public const string LuaCustomStream = "lua/CommonMsgs2.lua:180";

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public sbyte cNum;
        ///<remarks>
        /// 不要的或者满了数据
        ///</remarks>
        public List<DropItemDef> DropProps = new List<DropItemDef>();

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="DropPropNoticeDef"/>.</summary>
        public DropPropNoticeDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4165;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Only the header and the count travel through WriteFields. The DropItemDef entries
            // themselves follow later, in WriteTrailer.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // cNum is the element count for the trailer list. As a signed byte it can express at
            // most 127 entries, and it is sent as stored, not recomputed from DropProps.Count.
            w.SByte(this.cNum);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            // cNum must be read here before ReadTrailer runs, because ReadTrailerPort uses
            // this.cNum as the number of entries to pull from the stream.
            this.cNum = r.SByte();
        }

        /// <inheritdoc/>
        protected internal override void ReadTrailer(WireReader r)
        {
            // lua/CommonMsgs2.lua:180
            var done = false;
            ReadTrailerPort(r, ref done);
            if (!done) throw WireFormatException.NotPorted("DropPropNoticeDef", LuaCustomStream);
        }
        /// <inheritdoc/>
        protected internal override void WriteTrailer(WireWriter w)
        {
            var done = false;
            WriteTrailerPort(w, ref done);
            if (!done) throw WireFormatException.NotPorted("DropPropNoticeDef", LuaCustomStream);
        }
        /// <summary>
        /// Replaces DropProps with a new list of cNum DropItemDef entries read from the stream. For
        /// example, with cNum 3 the reader consumes three element structs, each made of two 16-bit
        /// values and two signed bytes.
        /// </summary>
        private void ReadTrailerPort(WireReader r, ref bool done) { this.DropProps = TrailerList.Read<DropItemDef>(r, this.cNum); done = true; }
        /// <summary>
        /// Hands the list, cNum and the class name to TrailerList.Write. Callers set cNum to match
        /// DropProps before sending, for example cNum 2 for a two-entry list.
        /// </summary>
        private void WriteTrailerPort(WireWriter w, ref bool done) { TrailerList.Write<DropItemDef>(w, this.DropProps, this.cNum, LuaClass); done = true; }
    }

    /// <summary>
    /// hold on返回 HoldOnNoticeResDef (8223)
    /// </summary>
    public sealed class HoldOnNoticeResDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "HoldOnNoticeResDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 8223;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// hold 索引是true|move on 索引是false
        ///</remarks>
        public sbyte cHoldOn;
        ///<remarks>
        /// 等待倒计时秒数
        ///</remarks>
        public sbyte cSecond;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="HoldOnNoticeResDef"/>.</summary>
        public HoldOnNoticeResDef()
        {
            // Type 8223 equals MsgID. The version stamp is 3, as in the other classes in this
            // group.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8223;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Header, then cHoldOn and cSecond, each a signed byte. The countdown therefore fits
            // in -128..127 seconds.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.SByte(this.cHoldOn);
            w.SByte(this.cSecond);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads the two signed bytes in the same order they were written: the hold flag first,
            // then the countdown.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cHoldOn = r.SByte();
            this.cSecond = r.SByte();
        }
    }

    /// <summary>
    /// hold on请求(有倒计时) HoldOnReqDef (8462)
    /// </summary>
    public sealed class HoldOnReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "HoldOnReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 8462;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// 保留值
        ///</remarks>
        public int iTemp;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="HoldOnReqDef"/>.</summary>
        public HoldOnReqDef()
        {
            // Type 8462 equals MsgID. It is the only thing distinguishing this request from
            // MoveOnReqDef on the wire.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8462;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Same layout as MoveOnReqDef, the header plus one 32-bit reserved int. Only the ids
            // 8462 and 8224 tell the two messages apart.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iTemp);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iTemp = r.Int32();
        }
    }

    /// <summary>
    /// rooms随机互动表情响应 InteractiveEmoticonsNoticeDef (4147)
    /// </summary>
    public sealed class InteractiveEmoticonsNoticeDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "InteractiveEmoticonsNoticeDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4147;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public ushort usPropID;
        ///<remarks>
        /// 1~9
        ///</remarks>
        public byte cSendPos;
        ///<remarks>
        /// 1~9
        ///</remarks>
        public byte cAcceptPos;
        ///<remarks>
        /// 1:免费 2:付费
        ///</remarks>
        public byte cUseType;
        ///<remarks>
        /// 0成功 1数量不足 2找不到玩家
        ///</remarks>
        public byte cRet;
        ///<remarks>
        /// 1:金币 2:砖石
        ///</remarks>
        public byte cCostType;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="InteractiveEmoticonsNoticeDef"/>.</summary>
        public InteractiveEmoticonsNoticeDef()
        {
            // Type 4147 equals MsgID. The paired request uses 4146.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4147;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The notice is sent in this order: prop id, send position, accept position, use type,
            // result, cost type. The request class sends cost type before use type, so the two
            // layouts differ even though the field names overlap.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(this.usPropID);
            // Positions are plain bytes. Nothing here enforces the 1~9 range from the remarks, so
            // any value from 0 to 255 passes through unchanged.
            w.Byte(this.cSendPos);
            w.Byte(this.cAcceptPos);
            w.Byte(this.cUseType);
            w.Byte(this.cRet);
            w.Byte(this.cCostType);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Read order mirrors WriteFields exactly, including cRet sitting between use type and
            // cost type.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.usPropID = r.UInt16();
            this.cSendPos = r.Byte();
            this.cAcceptPos = r.Byte();
            this.cUseType = r.Byte();
            this.cRet = r.Byte();
            this.cCostType = r.Byte();
        }
    }

    /// <summary>
    /// rooms随机互动表情请求 InteractiveEmoticonsReqDef (4146)
    /// </summary>
    public sealed class InteractiveEmoticonsReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "InteractiveEmoticonsReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4146;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public ushort usPropID;
        ///<remarks>
        /// 1~9
        ///</remarks>
        public byte cSendPos;
        ///<remarks>
        /// 1~9
        ///</remarks>
        public byte cAcceptPos;
        ///<remarks>
        /// 1:金币 2:砖石
        ///</remarks>
        public byte cCostType;
        ///<remarks>
        /// 1:免费 2:付费
        ///</remarks>
        public byte cUseType;
        ///<remarks>
        /// 暂用
        ///</remarks>
        public ushort usTemp;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="InteractiveEmoticonsReqDef"/>.</summary>
        public InteractiveEmoticonsReqDef()
        {
            // Type 4146 equals MsgID. The response to this request arrives as
            // InteractiveEmoticonsNoticeDef with type 4147.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4146;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The request is laid out as prop id, both positions, cost type, use type, then a
            // 16-bit temp value, which is not the notice's order.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(this.usPropID);
            w.Byte(this.cSendPos);
            w.Byte(this.cAcceptPos);
            w.Byte(this.cCostType);
            w.Byte(this.cUseType);
            // usTemp has no counterpart in the notice, and the notice's cRet has none here. At
            // natural widths the request body is 8 bytes and the notice body is 7.
            w.UInt16(this.usTemp);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads follow the request's own order, with cost type before use type, unlike the
            // notice's reader.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.usPropID = r.UInt16();
            this.cSendPos = r.Byte();
            this.cAcceptPos = r.Byte();
            this.cCostType = r.Byte();
            this.cUseType = r.Byte();
            this.usTemp = r.UInt16();
        }
    }

    /// <summary>
    /// move on请求(有倒计时) MoveOnReqDef (8224)
    /// </summary>
    public sealed class MoveOnReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "MoveOnReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 8224;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// 保留值
        ///</remarks>
        public int iTemp;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="MoveOnReqDef"/>.</summary>
        public MoveOnReqDef()
        {
            // Type 8224 equals MsgID. The body is the same single reserved int that HoldOnReqDef
            // uses.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 8224;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The header is followed by one 32-bit reserved value and nothing else.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iTemp);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iTemp = r.Int32();
        }
    }

    /// <summary>
    /// 游戏结果数据库记录 RecordConfigInfoDef (65534)
    /// </summary>
    public sealed class RecordConfigInfoDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "RecordConfigInfoDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 65534;

        ///<remarks>
        /// 赢大钱的阀值
        ///</remarks>
        public int[] iBigWinGrade = new int[3];
        ///<remarks>
        /// 赢巨钱的阀值
        ///</remarks>
        public int iEpicWinGrade;
        ///<remarks>
        /// 庄JQ=押注值*10000
        ///</remarks>
        public long iBetJQ;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }

        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The array is checked against the fixed count of 3 before the loop indexes 0 through
            // 2. The wire carries no length prefix, so the count is implied by the layout.
            WireInit.CheckLength(this.iBigWinGrade, 3, "RecordConfigInfoDef.iBigWinGrade");
            // Three 32-bit grades are written back to back, then the epic grade and the 64-bit bet
            // value. No MsgHeadDef comes before them in this message.
            for (int i = 0; i < 3; i++) w.Int32(this.iBigWinGrade[i]);
            w.Int32(this.iEpicWinGrade);
            w.Int64(this.iBetJQ);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // A new array replaces the field on each read, so an array obtained from an earlier
            // read keeps its old values.
            this.iBigWinGrade = new int[3];
            for (int i = 0; i < 3; i++) this.iBigWinGrade[i] = r.Int32();
            this.iEpicWinGrade = r.Int32();
            // The bet value is read as 64 bits, matching the Int64 write. Reading it as 32 bits
            // would misalign any data that follows.
            this.iBetJQ = r.Int64();
        }
    }

    /// <summary>
    /// 游戏结果数据库记录 SlotGameInfoRecordMsgDef (65535)
    /// 弹窗展示需求
    /// </summary>
    public sealed class SlotGameInfoRecordMsgDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "SlotGameInfoRecordMsgDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 65535;

        ///<remarks>
        /// 0房间，1freegame，2Baseboard
        ///</remarks>
        public sbyte bGameType;
        ///<remarks>
        /// freegame总次数
        ///</remarks>
        public int iFreeTotalRound;
        ///<remarks>
        /// 剩余freegame次数
        ///</remarks>
        public int iFreeTimes;
        ///<remarks>
        /// 第几轮（用来控制弹窗展示）
        ///</remarks>
        public int iRoundNum;
        ///<remarks>
        /// 本轮max倍数
        ///</remarks>
        public int iRoundMultiple;
        ///<remarks>
        /// 当前倍数
        ///</remarks>
        public int iSpinMultiple;
        ///<remarks>
        /// Free Game额外倍数
        ///</remarks>
        public int iFreeGameMultiple;
        ///<remarks>
        /// 1-30轴上的结果
        ///</remarks>
        public sbyte[] iResult = new sbyte[30];
        ///<remarks>
        /// 水果活拉多
        ///</remarks>
        public sbyte[] iPosItems = new sbyte[30];
        ///<remarks>
        /// 1-30轴上中奖的分数  scatter的得分是BaseWin 比如传100那就是100
        ///</remarks>
        public int[] iNPosItems = new int[30];
        ///<remarks>
        /// 上面分数的总和-当前scatter得分
        ///</remarks>
        public long iSpinWin;
        ///<remarks>
        /// freegame一共得到的钱
        ///</remarks>
        public long iScatterWin;
        ///<remarks>
        /// 本轮赢钱数（可以是多轮的累计）
        ///</remarks>
        public long iFreeTotalWin;
        ///<remarks>
        /// 本次赢钱数（不累积说单轮）iRoundWin =spin得分+scatter得分
        ///</remarks>
        public long iRoundWin;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }

        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // There is no header, so the body starts directly with the game type byte, followed by
            // six 32-bit counters and multipliers.
            w.SByte(this.bGameType);
            w.Int32(this.iFreeTotalRound);
            w.Int32(this.iFreeTimes);
            w.Int32(this.iRoundNum);
            w.Int32(this.iRoundMultiple);
            w.Int32(this.iSpinMultiple);
            w.Int32(this.iFreeGameMultiple);
            // Each fixed array is checked against 30 right before its loop. Each loop writes
            // exactly 30 elements, and no count goes on the wire.
            WireInit.CheckLength(this.iResult, 30, "SlotGameInfoRecordMsgDef.iResult");
            for (int i = 0; i < 30; i++) w.SByte(this.iResult[i]);
            WireInit.CheckLength(this.iPosItems, 30, "SlotGameInfoRecordMsgDef.iPosItems");
            for (int i = 0; i < 30; i++) w.SByte(this.iPosItems[i]);
            // The four 64-bit totals go out as scatter, free total, round, spin, which is not
            // their declaration order. ReadFields repeats this same order.
            w.Int64(this.iScatterWin);
            w.Int64(this.iFreeTotalWin);
            w.Int64(this.iRoundWin);
            w.Int64(this.iSpinWin);
            WireInit.CheckLength(this.iNPosItems, 30, "SlotGameInfoRecordMsgDef.iNPosItems");
            // iNPosItems is sent last even though it is declared before the totals. At natural
            // widths the whole body is 1 + 6*4 + 30 + 30 + 4*8 + 30*4 = 237 bytes.
            for (int i = 0; i < 30; i++) w.Int32(this.iNPosItems[i]);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.bGameType = r.SByte();
            this.iFreeTotalRound = r.Int32();
            this.iFreeTimes = r.Int32();
            this.iRoundNum = r.Int32();
            this.iRoundMultiple = r.Int32();
            this.iSpinMultiple = r.Int32();
            this.iFreeGameMultiple = r.Int32();
            // Fresh arrays are allocated before each fill loop. The reader therefore does not
            // depend on the current field arrays being 30 long, and it never changes arrays handed
            // out earlier.
            this.iResult = new sbyte[30];
            for (int i = 0; i < 30; i++) this.iResult[i] = r.SByte();
            this.iPosItems = new sbyte[30];
            for (int i = 0; i < 30; i++) this.iPosItems[i] = r.SByte();
            // The totals are read in the same order WriteFields used: scatter, free total, round,
            // spin.
            this.iScatterWin = r.Int64();
            this.iFreeTotalWin = r.Int64();
            this.iRoundWin = r.Int64();
            this.iSpinWin = r.Int64();
            // The scores array is read last, 30 signed 32-bit values, matching its position at the
            // end of the write.
            this.iNPosItems = new int[30];
            for (int i = 0; i < 30; i++) this.iNPosItems[i] = r.Int32();
        }
    }

    /// <summary>
    /// 任务领取 UserTaskGetAwardReqDef (4163)
    /// </summary>
    public sealed class UserTaskGetAwardReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "UserTaskGetAwardReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4163;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks>
        /// 任务类型 Daily=1; Side=2; DailyRefresh=3; PassRefresh=4
        ///</remarks>
        public ushort usTaskType;
        ///<remarks>
        /// 任务id
        ///</remarks>
        public ushort usTaskId;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="UserTaskGetAwardReqDef"/>.</summary>
        public UserTaskGetAwardReqDef()
        {
            // Type 4163 equals MsgID. The response to this request uses 4164.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4163;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The request sends task type before task id, while UserTaskGetAwardResDef sends id
            // before type. The two cannot share serialisation code unchanged.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(this.usTaskType);
            w.UInt16(this.usTaskId);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Type then id, as written above. Swapping these two lines would silently exchange the
            // values, since both are 16-bit unsigned.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.usTaskType = r.UInt16();
            this.usTaskId = r.UInt16();
        }
    }

    /// <summary>
    /// 任务领取返回 UserTaskGetAwardResDef (4164)
    /// </summary>
    public sealed class UserTaskGetAwardResDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "UserTaskGetAwardResDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs2.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4164;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public ushort usTaskId;
        ///<remarks>
        /// 任务类型 Daily=1; Side=2; DailyRefresh=3; PassRefresh=4
        ///</remarks>
        public ushort usTaskType;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="UserTaskGetAwardResDef"/>.</summary>
        public UserTaskGetAwardResDef()
        {
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4164;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Id comes first here, the reverse of the request, and ReadFields below keeps that
            // reversed order.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.UInt16(this.usTaskId);
            w.UInt16(this.usTaskType);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads the id and then the type, matching this class's WriteFields rather than the
            // request's.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.usTaskId = r.UInt16();
            this.usTaskType = r.UInt16();
        }
    }
}
