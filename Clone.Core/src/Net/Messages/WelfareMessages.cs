/*
 * Serialisation classes for the welfare messages of the CommonMsgs.lua group, ids 4141 to 4145.
 * Each class stamps its header in the constructor with version 3 and a message type equal to its
 * MsgID, then writes and reads the header before its body in one fixed order. The two progress
 * messages share a body of two 32-bit ints and differ only in id. WelfareReqDef is header only,
 * WelfareResDef adds a signed result byte and two ints, and WelfareStartServerMsgDef adds a signed
 * countdown byte.
 */
using Clone.Core.Net.Wire;

namespace Clone.Core.Net.Messages
{
    /// <summary>
    /// 救济金状态 WelfareProgressServerMsgDef (4141)
    /// 请求救济金的状态，返回当前进度，是否可以领了
    /// </summary>
    public sealed class WelfareProgressServerMsgDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "WelfareProgressServerMsgDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4141;

        /// <summary>
        /// The header is written first. ReadFields swaps in a new MsgHeadDef parsed from the
        /// stream, so the constructor's values only matter for outgoing messages.
        /// </summary>
        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public int iCurProgress;
        ///<remarks/>
        public int iPrice;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="WelfareProgressServerMsgDef"/>.</summary>
        public WelfareProgressServerMsgDef()
        {
            // iMsgType 4141 repeats MsgID, and the two should change together.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4141;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The body is progress then price, two signed 32-bit ints, the same layout that
            // WelfareProgressUpdateServerMsgDef uses.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iCurProgress);
            w.Int32(this.iPrice);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads progress before price, mirroring the write. The values cannot be told apart by
            // type, so the order alone keeps them straight.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iCurProgress = r.Int32();
            this.iPrice = r.Int32();
        }
    }

    /// <summary>
    /// 救济金状态变化同步 WelfareProgressUpdateServerMsgDef (4145)
    /// 每次加注有变化或者救济金状态有变化时推送进度
    /// </summary>
    public sealed class WelfareProgressUpdateServerMsgDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "WelfareProgressUpdateServerMsgDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4145;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public int iCurProgress;
        ///<remarks/>
        public int iPrice;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="WelfareProgressUpdateServerMsgDef"/>.</summary>
        public WelfareProgressUpdateServerMsgDef()
        {
            // Type 4145 is the only thing on the wire that separates this push from
            // WelfareProgressServerMsgDef, since their bodies match.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4145;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // Same two-int body as the status message: progress first, then price.
            w.Struct(msgHeadInfo, "MsgHeadDef");
            w.Int32(this.iCurProgress);
            w.Int32(this.iPrice);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.iCurProgress = r.Int32();
            this.iPrice = r.Int32();
        }
    }

    /// <summary>
    /// 领取救济金 WelfareReqDef (4143)
    /// </summary>
    public sealed class WelfareReqDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "WelfareReqDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4143;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="WelfareReqDef"/>.</summary>
        public WelfareReqDef()
        {
            // Type 4143 equals MsgID. The reply comes back as WelfareResDef with 4144.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4143;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            // The request has no body, so only the header with type 4143 goes out.
            w.Struct(msgHeadInfo, "MsgHeadDef");
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
        }
    }

    /// <summary>
    /// 领取救济金返回 WelfareResDef (4144)
    /// 领取救济金的返回消息
    /// </summary>
    public sealed class WelfareResDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "WelfareResDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4144;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public sbyte cRet;
        ///<remarks/>
        public int iPropID;
        ///<remarks/>
        public int iPropNum;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="WelfareResDef"/>.</summary>
        public WelfareResDef()
        {
            // Type 4144 equals MsgID. This is the reply to the 4143 request.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4144;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // cRet is a signed byte placed before the prop pair, so result codes fit in -128..127.
            // ReadFields reads the same three values in the same order.
            w.SByte(this.cRet);
            w.Int32(this.iPropID);
            w.Int32(this.iPropNum);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Result byte first, then prop id and count as 32-bit ints. Reading an int first would
            // misalign all three fields.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cRet = r.SByte();
            this.iPropID = r.Int32();
            this.iPropNum = r.Int32();
        }
    }

    /// <summary>
    /// 游戏时间已露过15分钟后再开始游戏的推送 WelfareStartServerMsgDef (4142)
    /// </summary>
    public sealed class WelfareStartServerMsgDef : NetMsg
    {
        /// <summary>Lua class name.</summary>
        public const string LuaClass = "WelfareStartServerMsgDef";
        /// <summary>Lua module (common message group).</summary>
        public const string LuaModule = "CommonMsgs.lua";
        /// <summary>Wire message id (MsgId.lua).</summary>
        public const ushort MsgID = 4142;

        public MsgHeadDef msgHeadInfo = new MsgHeadDef();
        ///<remarks/>
        public sbyte cCountDown;

        /// <inheritdoc/>
        public override string WireName { get { return LuaClass; } }
        /// <inheritdoc/>
        public override string WireModule { get { return LuaModule; } }
        /// <inheritdoc/>
        public override ushort WireMsgId { get { return MsgID; } }
        /// <inheritdoc/>
        public override MsgHeadDef WireHeader { get { return msgHeadInfo; } }

        /// <summary>Initialises a new <see cref="WelfareStartServerMsgDef"/>.</summary>
        public WelfareStartServerMsgDef()
        {
            // Type 4142 equals MsgID, and the version stamp is 3, as in the rest of this group.
            msgHeadInfo.cVersion = 3;
            msgHeadInfo.iMsgType = 4142;
        }
        /// <inheritdoc/>
        protected internal override void WriteFields(WireWriter w)
        {
            w.Struct(msgHeadInfo, "MsgHeadDef");
            // cCountDown is a signed byte, which limits the countdown to at most 127.
            w.SByte(this.cCountDown);
        }

        /// <inheritdoc/>
        protected internal override void ReadFields(WireReader r)
        {
            // Reads the header and then the single countdown byte, mirroring WriteFields.
            this.msgHeadInfo = r.Struct<MsgHeadDef>(new MsgHeadDef());
            this.cCountDown = r.SByte();
        }
    }
}
